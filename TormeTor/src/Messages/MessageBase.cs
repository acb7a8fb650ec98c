/*
 * Builds and parses framed binary messages for the serial protocol and keeps a message's fields,
 * hex payload text, frame bytes and CRC-32 in step. Outgoing frames come from setting CommandData:
 * the hex text is parsed into lstHexValues, PayloadLength is set, and CalculateCrc32 rebuilds
 * commandBuffer through PopulateCommandBuffer and appends the checksum. Incoming frames go the
 * other way: MapByteArrayToProperties reads the header and payload from a received buffer, then
 * calls CalculateCrc32 on the rebuilt frame to set CRCError. The display properties format these
 * same shared fields.
 */
namespace TormeTor.Messages
{
	#region Using Statements
	using RJCP.IO.Ports;
	using System;
	using System.Collections.Generic;
	using InvertedTomato.IO;
	using TormeTor.Helpers;
	using TormeTor.Messages.MKL_Messages;
	using static MKL_Messages.MklMessages;
	#endregion
	public class MessageBase
	{
		#region Public Properties

		public bool ReceiveCommand { get; set; }

		public MklMessages.MessageCategory MessageCategory { get; set; }

		public string Name { get; set; }
		public string FilterName
		{
			// CommandValue is padded to at least two hex digits, so Name "Foo" with CommandValue
			// 0x1A gives "Foo (1A)".
			get { return string.Format("{0} ({1:X2})", Name, CommandValue); }
		}
		public ushort CommandValue { get; set; }

		public byte Destination { get; set; }
		public byte Flags { get; set; }
		string commandData = string.Empty;
		public string CommandData
		{
			get { return commandData; }
			// The hex text is parsed before the CRC is computed, because CalculateCrc32 builds the
			// frame from lstHexValues and PayloadLength.
			set
			{
				commandData = value;
				if (string.IsNullOrEmpty(commandData))
				{
					PayloadLength = 0;
				}
				CalculateValueFromHexCharacters();
				CalculateCrc32();
			}
		}

		public uint Crc32 { get; set; }

		public virtual ushort PayloadLength
		{
			get
			{
				return payloadLength;
			}
			set
			{
				payloadLength = value;
				// A frame is 7 header bytes, the payload and 4 CRC bytes, so a 3-byte payload
				// gives a CommandSize of 14.
				commandSize = value + 11;
			}
		}

		public int CommandSize { get { return commandSize; } }
		public UInt32 CRC { get; set; }

		public byte[] CommandBuffer
		{
			// Returns a copy, so callers can't change the stored frame.
			get { return commandBuffer.ToArray(); }
		}

		public string CommandBufferAsString
		{
			get
			{
				string strBuffBytes = string.Empty;

				// A buffer built here comes from PopulateCommandBuffer alone, so it has no CRC
				// bytes unless CalculateCrc32 has run.
				if (commandBuffer.Count == 0)
				{
					PopulateCommandBuffer();
				}

				foreach (var buffByte in commandBuffer)
				{
					strBuffBytes += buffByte.ToString("X2") + " ";
				}
				strBuffBytes = strBuffBytes.Trim();
				return strBuffBytes;
			}
		}
		public string CommandBufferAsHexString
		{
			get
			{
				string strBuffBytes = string.Empty;

				if (commandBuffer.Count == 0)
				{
					PopulateCommandBuffer();
				}

				foreach (var buffByte in commandBuffer)
				{
					strBuffBytes += "0x" + buffByte.ToString("X2") + " ";
				}
				strBuffBytes = strBuffBytes.Trim();
				return strBuffBytes;
			}
		}

		ushort maxPayloadLength;

		public ushort MaxPayloadLength
		{
			get { return maxPayloadLength; }
			set { maxPayloadLength = value;}
		}

		public string Payload
		{
			get
			{
				if (lstHexValues.Count > 0)
				{
					string strPayload = string.Empty;
					foreach (byte payloadByte in lstHexValues)
					{
						strPayload += payloadByte.ToString("X2");
						strPayload += " ";
					}
					return strPayload.Trim();
				}
				return string.Empty;
			}
		}

		public string ID
		{
			get { return string.Format("{0:X2}", CommandValue); }
		}
		public string Length
		{
			get { return string.Format("{0:X2}", PayloadLength); }
		}
		public string PayloadAsString
		{
			get
			{
				if (lstHexValues.Count > 0)
				{
					string strPayload = string.Empty;
					foreach (byte payloadByte in lstHexValues)
					{
						strPayload += string.Format("{0:X2} ", payloadByte);
					}
					return strPayload.Trim();
				}
				return string.Empty;
			}
		}

		public virtual string MessageAsString
		{
			get
			{

				try
				{
					string tempMessage;
					// Any lookup failure, including an exception, gives "Unknown Command".
					if (MklMessageDefinitions.TryGetValue(CommandValue, out tempMessage))
					{
						return tempMessage;
					}

					return ("Unknown Command");
				}
				catch (Exception)
				{
					return ("Unknown Command");
				}
			}
		}
		bool crcError;
		public bool CRCError
		{
			get { return crcError; }
			set { crcError = value; }
		}

		public byte[] PayloadBytes
		{
			get; set;
		}

		public virtual string MessageDetails
		{
			get
			{
				return Name + Environment.NewLine + CommandBufferAsHexString + Environment.NewLine;
			}
		}
		#endregion

		#region Protected Fields

		protected List<byte> commandBuffer = new List<byte>();
		public List<byte> lstHexValues = new List<byte>();

		protected uint receivedCrc32;
		protected uint swapReceivedCrc32;
		protected ushort payloadLength;
		protected int commandSize;

		#endregion

		#region Public Constructors

		/// <summary>
		/// A maximum of 0 turns off zero padding in CalculateValueFromHexCharacters.
		/// </summary>
		public MessageBase(byte maxPayload = 0)
		{
			maxPayloadLength = maxPayload;
		}


		/// <summary>
		/// Copies the fields but not the frame buffer, CommandData or Crc32. The payloadLength and
		/// commandSize fields are assigned directly, so the PayloadLength setter is not run.
		/// </summary>
		public MessageBase(MessageBase ci)
		{
			if (ci.lstHexValues.Count > 0) this.lstHexValues = new List<byte>(ci.lstHexValues);
			this.maxPayloadLength = ci.maxPayloadLength;
			this.Name = ci.Name;
			this.CommandValue = ci.CommandValue;
			this.Destination = ci.Destination;
			this.Flags = ci.Flags;
			this.payloadLength = ci.PayloadLength;
			this.CRC = ci.CRC;
			this.commandSize = ci.CommandSize;
		}

		public MessageBase(byte[] buffer)
		{
			MapByteArrayToProperties(buffer);

		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Covers header and payload (PayloadLength + 7 bytes) and appends the CRC least
		/// significant byte first. A 3-byte payload puts the CRC at indices 10 to 13.
		/// </summary>
		protected virtual void CalculateCrc32()
		{
			PopulateCommandBuffer();
			Crc crc32 = CrcAlgorithm.CreateCrc32();
			crc32.Append(commandBuffer.ToArray(), 0, PayloadLength + 7);
			Crc32 = Convert.ToUInt32(crc32.ToUInt64());

			commandBuffer.Add((byte)(Crc32 & 0x000000FF));
			commandBuffer.Add((byte)(Crc32 >> 8));
			commandBuffer.Add((byte)(Crc32 >> 16));
			commandBuffer.Add((byte)(Crc32 >> 24));
		}
		#endregion
		#region Misc Functions
		/// <summary>
		/// Each space-separated token must be valid hex that fits in a byte, or Convert.ToByte
		/// throws. If MaxPayloadLength is 4, the text "01 02" becomes 01 02 00 00 and PayloadLength
		/// becomes 4.
		/// </summary>
		public void CalculateValueFromHexCharacters()
		{
			if (!string.IsNullOrEmpty(CommandData))
			{
				if (lstHexValues.Count > 0)
					lstHexValues.Clear();
				string[] strBytes = CommandData.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				foreach (string value in strBytes)
				{
					byte tempValue = Convert.ToByte(value, 16);
					lstHexValues.Add(tempValue);
				}
				for (int i = strBytes.Length; i < MaxPayloadLength; i++)
				{
					lstHexValues.Add(0); //Default to 0x00 if we haven't received enough data
				}

				PayloadLength = Convert.ToUInt16(lstHexValues.Count);
			}
		}

		/// <summary>
		/// Starts a new list, so any CRC bytes appended earlier are dropped. Byte 1 is written as
		/// 0x00 and the 16-bit fields are written most significant byte first.
		/// </summary>
		public virtual void PopulateCommandBuffer()
		{
			commandBuffer = new List<byte>();
			commandBuffer.Add(0x7E);

			commandBuffer.Add(0x00);

			commandBuffer.Add(Utilities.GetMsbFor16Bit(CommandValue));
			commandBuffer.Add(Utilities.GetLsbFor16Bit(CommandValue));
			commandBuffer.Add(Utilities.GetMsbFor16Bit(PayloadLength));
			commandBuffer.Add(Utilities.GetLsbFor16Bit(PayloadLength));
			commandBuffer.Add(Flags);

			if (PayloadLength > 0)
				foreach (byte value in lstHexValues)
				{
					commandBuffer.Add(value);
				}
		}

		/// <summary>
		/// Byte 0 is skipped. A buffer that is too short sets CRCError and returns. An empty buffer
		/// leaves every field unchanged except ReceiveCommand.
		/// </summary>
		public virtual void MapByteArrayToProperties(byte[] buffer)
		{
			ReceiveCommand = true;
			if (buffer.Length != 0)
			{
				int index = 1;

				if (buffer.Length < 7)
				{
					CRCError = true;
					return;
				}

				Destination = buffer[index];
				index++;
				// Reversing the two bytes before BitConverter reads the field big-endian on a
				// little-endian machine, so 0x01 0x02 becomes 0x0102.
				byte[] temp = { buffer[index + 1], buffer[index] };
				CommandValue = BitConverter.ToUInt16(temp, 0);
				string definitionName;
				Name = MklMessageDefinitions.TryGetValue(CommandValue, out definitionName) ? definitionName : "Unknown Command";
				index += 2;
				byte[] temp2 = { buffer[index + 1], buffer[index] };
				PayloadLength = BitConverter.ToUInt16(temp2, 0);
				index += 2;
				Flags = buffer[index];
				index++;

				// The buffer must hold the 7 header bytes, PayloadLength payload bytes and 4 CRC
				// bytes before any of them are read.
				if (buffer.Length < index + PayloadLength + 4)
				{
					CRCError = true;
					return;
				}

				for (int i = 0; i < PayloadLength; i++)
				{
					lstHexValues.Add(buffer[index + i]);
				}
				index += PayloadLength;
				// The four CRC bytes are read most significant first and passed through
				// Utilities.Swap32 before the comparison.
				receivedCrc32 = (UInt32)((buffer[index++] << 24) | (buffer[index++] << 16) | buffer[index++] << 8 | buffer[index]);
				swapReceivedCrc32 = Utilities.Swap32(receivedCrc32);
				// Recomputes the CRC over the frame rebuilt from the parsed fields and compares it
				// with the received value.
				CalculateCrc32();
				CRCError = (swapReceivedCrc32 != Crc32);
			}

		}
		#endregion

	}
}
