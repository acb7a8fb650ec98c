/*
 * Decodes a key-fill status reply into properties. When the inherited CRCError flag is false, each
 * byte of the inherited lstHexValues list is mapped by its position. Bytes 0 and 11 hold bit
 * flags, bytes 1–10 are stored whole, and later bytes are ignored. After the loop the two MSB/LSB
 * pairs are joined into the day-of-year values.
 */
using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
	public class GetKeyFillMsg : CommandMsg
	{

		public bool NewColdKeyFill { get; set; }
		public bool NewColdTimeFill { get; set; }
		public bool NewColdMissionFill { get; set; }
		public bool NewWarmKeyFill { get; set; }
		public bool NewWarmTimeFill { get; set; }
		public bool NewWarmMissionFill { get; set; }
		public byte M4KeyCount { get; set; }
		public byte M4OldestKeyYear  { get; set; }
		public byte M4OldestKeyDayOfYearMSB { get; set; }
		public byte M4OldestKeyDayOfYearLSB { get; set; }
		public byte M5KeyCount { get; set; }
		public byte M5OldestKeyYear  { get; set; }
		public byte M5OldestKeyDayOfYearMSB { get; set; }
		public byte M5OldestKeyDayOfYearLSB { get; set; }
		public byte M4UsableCount { get; set; }
		public byte M5UsableCount { get; set; }
		public bool Josekia { get; set; }
		public bool QkekStatus { get; set; }
		public bool M5Black { get; set; }
		public bool M4Black { get; set; }
		public byte KekCount { get; set; }
		public Int16 M5OldestKeyDayOfYear { get; set; }
		public Int16 M4OldestKeyDayOfYear { get; set; }

		public GetKeyFillMsg(byte[] buffer) : base(buffer)
		{
			// On a CRC error no property is set, so every flag reads false and every count reads
			// zero.
			if (CRCError == false) ProcessMessageBuffer();
		}

		private void ProcessMessageBuffer()
		{

			for (int i = 0; i < lstHexValues.Count; i++)
			{
				byte data = lstHexValues[i];

				switch (i)
				{
					// A zero flag byte skips decoding, so all six fill flags keep their default of
					// false.
					case 0: if (data == 0) continue;
						NewColdKeyFill = Utilities.GetBit(data, 1);
						NewColdTimeFill = Utilities.GetBit(data, 2);
						NewColdMissionFill = Utilities.GetBit(data, 3);

						NewWarmKeyFill = Utilities.GetBit(data, 4);
						NewWarmTimeFill = Utilities.GetBit(data, 5);
						NewWarmMissionFill = Utilities.GetBit(data, 6);
						continue;

					case 1: M4KeyCount = data;
						continue;

					case 2: M4OldestKeyYear = data;
						continue;

					case 3: M4OldestKeyDayOfYearMSB = data;
						continue;

					case 4: M4OldestKeyDayOfYearLSB = data;
						continue;

					case 5: M5KeyCount = data;
						continue;

					case 6: M5OldestKeyYear = data;
						continue;

					case 7: M5OldestKeyDayOfYearMSB = data;
						continue;

					case 8: M5OldestKeyDayOfYearLSB = data;
						continue;

					case 9: M4UsableCount = data;
						continue;

					case 10: M5UsableCount = data;
						continue;

					case 11:
						if (data != 0)
						{
							Josekia = Utilities.GetBit(data, 1);
							QkekStatus = Utilities.GetBit(data, 2);
							M5Black = Utilities.GetBit(data, 5);
							M4Black = Utilities.GetBit(data, 6);

							// Bits 7 and 8 together encode the KEK count: both set gives 3, only 8
							// gives 2, and only 7 gives 1. With neither bit set, or a zero byte,
							// KekCount stays 0.
							if (Utilities.GetBit(data, 7) && Utilities.GetBit(data, 8))
								KekCount = 3;
							else if (Utilities.GetBit(data, 8))
								KekCount = 2;
							else if (Utilities.GetBit(data, 7))
								KekCount = 1;

						}

						// This break leaves only the switch, so the loop still goes on to any
						// later bytes, which fall to default.
						break;

					default:
						continue;
				}
			}

			// Shifts the MSB up one byte and adds the LSB, e.g. MSB 0x01 and LSB 0x2C give 256 +
			// 44 = 300. Sums above 32767 turn negative under the Int16 cast.
			M5OldestKeyDayOfYear = (Int16)((M5OldestKeyDayOfYearMSB << 8) + M5OldestKeyDayOfYearLSB);
			M4OldestKeyDayOfYear = (Int16)((M4OldestKeyDayOfYearMSB << 8) + M4OldestKeyDayOfYearLSB);
		}

	}
}
