/*
 * Decodes a time-of-day reply when the CRC check passed. Bytes 0–7 give the current year, a
 * day-of-year pair and the time down to hundredths, and bytes 8–13 give the load year, a
 * day-of-year pair and the time. Both day-of-year pairs are then joined into 16-bit values.
 */
using System;

namespace TormeTor.Messages.TAM_Messages
{
	public class GetTimeOfDayMsg : CommandMsg
	{
		
		public byte CurrentYear { get; set; }
		public byte CurrentDayOfYearMSB { get; set; }
		public byte CurrentDayOfYearLSB { get; set; }
		public byte CurrentHour { get; set; }
		public byte CurrentMinute { get; set; }
		public byte CurrentSecond { get; set; }
		public byte CurrentTenths { get; set; }
		public byte CurrentHundreths { get; set; }
		public byte LoadYear { get; set; }
		public byte LoadDayOfYearMSB { get; set; }
		public byte LoadDayOfYearLSB { get; set; }
		public UInt16 LoadDayOfYear { get; set; }
		public byte LoadHour { get; set; }
		public byte LoadMinute { get; set; }
		public byte LoadSecond { get; set; }


		public Int16 CurrentDayOfYear { get; set; }

		public GetTimeOfDayMsg(byte[] buffer) : base(buffer)
		{
			if (CRCError == false) ProcessMessageBuffer();
		}

		private void ProcessMessageBuffer()
		{

			for (int i = 0; i < lstHexValues.Count; i++)
			{
				byte data = lstHexValues[i];

				// Bytes past index 13 match no branch and are dropped, and a short payload leaves
				// the missing fields zero.
				if (i == 0) CurrentYear = data;
				else if (i == 1) CurrentDayOfYearMSB = data;
				else if (i == 2) CurrentDayOfYearLSB = data;
				else if (i == 3) CurrentHour = data;
				else if (i == 4) CurrentMinute = data;
				else if (i == 5) CurrentSecond = data;
				else if (i == 6) CurrentTenths = data;
				else if (i == 7) CurrentHundreths = data;
				else if (i == 8) LoadYear = data;
				else if (i == 9) LoadDayOfYearMSB = data;
				else if (i == 10) LoadDayOfYearLSB = data;
				else if (i == 11) LoadHour = data;
				else if (i == 12) LoadMinute = data;
				else if (i == 13) LoadSecond = data;
			}
			// CurrentDayOfYear is a signed Int16 and LoadDayOfYear an unsigned ushort. For day
			// numbers up to 366 both give the same value, e.g. 0x01 and 0x6E give 366.
			CurrentDayOfYear = (Int16)((CurrentDayOfYearMSB << 8) + CurrentDayOfYearLSB);
			LoadDayOfYear = (ushort)((LoadDayOfYearMSB << 8) + LoadDayOfYearLSB);
			var currentDateTime = DateTime.Now;
			var currentDate = new DateTime(currentDateTime.Year, 1, 1);
			currentDate.AddDays(CurrentDayOfYear - 1);
		}
		
	}
}
