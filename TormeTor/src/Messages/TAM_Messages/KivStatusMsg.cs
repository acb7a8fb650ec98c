/*
 * Parses a raw status frame into fields for display. The constructor reads a four-byte header
 * (routing, message id, payload length LSB then MSB) and then decodes the payload by message id.
 * Depending on the id, the payload is a two-byte value, an alert id and source, a status block of
 * voltage, clock temperature and flag bits, a four-byte pulse width, or raw bytes. The string
 * properties turn these fields into text through the Globals lookup tables, and the flag strings
 * are empty unless the message is a status update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    /// <summary>
    /// Does not derive from CommandMsg, so there is no CRC check and it keeps its own lstHexValues
    /// list.
    /// </summary>
    public class KivStatusMsg
    {
        public byte RoutingId { get; set; }
        /// <summary>
        /// Gives two uppercase hex digits, e.g. RoutingId 10 gives "0A".
        /// </summary>
        public string Routing { get { return string.Format("{0:X2}", RoutingId); } }
        public byte MessageId { get; set; }        

		/// <summary>
		/// Looks MessageId up in Globals.KivStatusMessages. Falls back to "Unknown Command" when
		/// the id is absent or the lookup throws.
		/// </summary>
		public string MessageAsString
		{
			get
			{
				try
				{
					string msgType;
					if (Globals.KivStatusMessages.TryGetValue(MessageId, out msgType))
						return msgType;
					return "Unknown Command";
				}
				catch (Exception)
				{
					return "Unknown Command";
				}
			}
		}

		public string MessageType
		{
			get
			{
				try
				{
					if (Globals.AlertIds.TryGetValue(MessageId, out string alertType))
						return alertType;
					return "Unknown Alert";
				}
				catch (Exception)
				{
					return "Unknown Alert";
				}
			}
		}

		public byte PayloadLengthLsb { get; set; }
        public byte PayloadLengthMsb { get; set; }
        /// <summary>
        /// Header length bytes are sent LSB first, e.g. LSB 0x08 and MSB 0x00 give 8.
        /// </summary>
        public UInt16 PayloadLength { get { return (UInt16)((PayloadLengthMsb << 8) + PayloadLengthLsb); } }
        public byte PayloadLsb { get; set; }
		public byte PayloadMsb { get; set; }
		public UInt16 Payload { get { return (UInt16)((PayloadMsb << 8) + PayloadLsb); } }


		public byte AlertIdLsb { get; set; }
        public byte AlertIdMsb { get; set; }
        public UInt16 AlertId { get { return (UInt16)((AlertIdMsb << 8) + AlertIdLsb); } }        
		public byte AlertSource1 { get; set; }
		public byte AlertSource2 { get; set; }
		public byte AlertSource3 { get; set; }
		public byte AlertSource4 { get; set; }
		/// <summary>
		/// Joins the four source bytes with AlertSource1 as the most significant, e.g. 00 00 01 02
		/// gives 258.
		/// </summary>
		public uint AlertSource { get { return ((uint)AlertSource1 << 24) + ((uint)AlertSource2 << 16) + ((uint)AlertSource3 << 8) + ((uint)AlertSource4); } }

		/// <summary>
		/// Empty for any message other than the alert exception, and for an alert id missing from
		/// Globals.AlertIds.
		/// </summary>
		public string AlertIdAsString
		{
			get
			{
				try
				{
					if (MessageId == Globals.FP2PS_COMMAND_ALERT_EXCEPTION)
					{
						string alertType;
						if (Globals.AlertIds.TryGetValue(AlertId, out alertType))
							return alertType;
						return string.Empty;
					}
					return string.Empty;
				}
				catch (Exception)
				{
					return "Unknown Alert";
				}
			}
		}

		public string AlertSourceAsString
		{
			get
			{
				try
				{
					string alertSource;
					if (Globals.AlertSources.TryGetValue(AlertSource, out alertSource))
						return alertSource;
					return string.Empty;
				}
				catch (Exception)
				{
					return "Unknown Source";
				}
			}
		}

		public byte BatteryVoltageLsb { get; set; }
        public byte BatteryVoltageMsb { get; set; }
        public UInt16 BatteryVoltage { get { return (UInt16)((BatteryVoltageMsb << 8) + BatteryVoltageLsb); } }

        public byte RealtimeClockTempLsb { get; set; }
        public byte RealtimeClockTempMsb { get; set; }
        /// <summary>
        /// The raw 16-bit value is divided by 100, e.g. MSB 0x09 and LSB 0xC4 give 2500 / 100 =
        /// 25.0. RtcTempAsString then shows "25", because the "0.##" format drops trailing zeros.
        /// </summary>
        public double RealTimeClockTemp { get { return ((RealtimeClockTempMsb << 8) + RealtimeClockTempLsb) / 100.0; } }
        public string RtcTempAsString { get { return string.Format("{0:0.##}", RealTimeClockTemp); } }

        public bool InterlockStatus { get; set; }

		/// <summary>
		/// This and each flag string below give "1" or "0" only for a status update, and an empty
		/// string for any other message.
		/// </summary>
		public string InterlockStatusAsString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return InterlockStatus == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool AccessStatus { get; set; }

		public string AccessStatusAsString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return AccessStatus == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool FaultStatus { get; set; }
		public string FaultStatusAsString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return FaultStatus == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool FaultClearA { get; set; }

		public string FaultClearAAsAString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return FaultClearA == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool FaultClearB { get; set; }
		public string FaultClearBAsAString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return FaultClearB == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool FaultCheckA { get; set; }


		public string FaultCheckAAsAString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return FaultCheckA == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool FaultCheckB { get; set; }

		public string FaultCheckBAsAString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return FaultCheckB == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool HealthStatus { get; set; }

		public string HealthStatusAsString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return HealthStatus == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public bool ZeroStatus { get; set; }

		public string ZeroStatusAsString
		{
			get
			{
				if (MessageId == Globals.FP2PS_COMMAND_STATUS_UPDATE)
				{
					return ZeroStatus == false ? "0" : "1";
				}
				return string.Empty;
			}
		}

		public string DataAsString
		{
			get
			{
				// Gives the stored payload bytes as space-separated uppercase hex, e.g. "0A 1B".
				// Header bytes are never in the list, and for ids 0x10 and 0x12 the result stays
				// empty.
				if (lstHexValues.Count > 0)
				{
					var data = string.Empty;

					foreach (byte b in lstHexValues)
					{
						data += string.Format("{0:X2} ", b);
					}
					return data.Trim();
				}
				return string.Empty;
			}
		}

		protected List<byte> lstHexValues = new List<byte>();

		/// <summary>
		/// Set to local time when the object is built, so it records the moment of parsing unless a
		/// caller assigns another time.
		/// </summary>
		private DateTime _msgDateTime = DateTime.Now;

		public DateTime MsgDateTime
		{
			get { return _msgDateTime; }
			set { _msgDateTime = value; }
		}

		public string MsgDateTimeAsString
		{
			get { return _msgDateTime.ToString("MM/dd/yyyy HH:mm:ss"); }
		}

		public byte PulseWidth1 { get; set; }
		public byte PulseWidth2 { get; set; }
		public byte PulseWidth3 { get; set; }
		public byte PulseWidth4 { get; set; }
		/// <summary>
		/// Big-endian like AlertSource: PulseWidth1 is the top byte.
		/// </summary>
		public uint PulseWidth { get { return ((uint)PulseWidth1 << 24) + ((uint)PulseWidth2 << 16) + ((uint)PulseWidth3 << 8) + ((uint)PulseWidth4); } }
        
        public string MessageData { get; set; }



		public KivStatusMsg(byte[] buffer)
        {
            ProcessMessageBuffer(buffer);
        }

        private void ProcessMessageBuffer(byte[] buffer)
        {
	        // A frame shorter than the header leaves every field at its default.
	        if (buffer.Length < 4) return;

	        var index = 0;
	        RoutingId = buffer[index++];
            MessageId = buffer[index++];
            PayloadLengthLsb = buffer[index++];
            PayloadLengthMsb = buffer[index++];

	        // Limits the payload to the bytes actually present, so a length field larger than the
	        // frame cannot read past its end. For example, a length of 10 in an 8-byte frame
	        // copies only 4 bytes.
	        var payloadCount = Math.Min(PayloadLength, buffer.Length - index);

			switch (MessageId)
            {
                case 0x10:
				case 0x12:

					// These ids read a two-byte value, LSB first, straight from the buffer,
					// without using payloadCount or filling lstHexValues.
					if (buffer.Length < index + 2) break;
					PayloadLsb = buffer[index++];
	                PayloadMsb = buffer[index++];
                    break;

                case 0x13:
                    for (var test = 0; test < payloadCount; test++)
                    {	                    
						var status = buffer[index + test];
                        lstHexValues.Add(status);
                    }
	                // Alert ids arrive MSB first, the opposite of the header. Bytes 2 and 3 are
	                // not decoded, and the source needs at least 8 payload bytes.
	                if (lstHexValues.Count <= 1) break;
                    {
                        AlertIdMsb = lstHexValues[0];
                        AlertIdLsb = lstHexValues[1];
                    }
					if (lstHexValues.Count <= 7) break;
					AlertSource1 = lstHexValues[4];
					AlertSource2 = lstHexValues[5];
					AlertSource3 = lstHexValues[6];
					AlertSource4 = lstHexValues[7];
					break;

					case 0x14:
                    for (var test = 0; test < payloadCount; test++)
                    {
						var status = buffer[index + test];
						lstHexValues.Add(status);
                    }

					for (var i = 0; i < lstHexValues.Count; i++)
					{
						var data = lstHexValues[i];

						if (i == 0) BatteryVoltageLsb = data;
						else if (i == 1) BatteryVoltageMsb = data;
						else if (i == 2) RealtimeClockTempLsb = data;
						else if (i == 3) RealtimeClockTempMsb = data;
						else if (i == 4)
						{
							// Reads the flags from bit positions 8 down to 1 of byte 4, as
							// numbered by Utilities.GetBit.
							InterlockStatus = Utilities.GetBit(data, 8);
							AccessStatus = Utilities.GetBit(data, 7);
							FaultStatus = Utilities.GetBit(data, 6);
							FaultClearA = Utilities.GetBit(data, 5);
							FaultClearB = Utilities.GetBit(data, 4);
							FaultCheckA = Utilities.GetBit(data, 3);
							FaultCheckB = Utilities.GetBit(data, 2);
							HealthStatus = Utilities.GetBit(data, 1);
						}
						else if (i == 5) ZeroStatus = Utilities.GetBit(data, 1);
					}
					break;

                case 0x19: // "Pulse Width to ILR"
                    for (var test = 0; test < payloadCount; test++)
                    {
						var status = buffer[index + test];
						lstHexValues.Add(status);
                    }

                    // Any count other than exactly four payload bytes leaves PulseWidth zero and
                    // MessageData null.
                    if (lstHexValues.Count != 4) break;
					PulseWidth1 = lstHexValues[0];
                    PulseWidth2 = lstHexValues[1];
                    PulseWidth3 = lstHexValues[2];
                    PulseWidth4 = lstHexValues[3];

                    // For example, bytes 00 00 01 F4 give "Pulse Width: 500ms".
                    MessageData = string.Format("Pulse Width: {0}ms", PulseWidth);
                    break;
                // Other ids keep only the raw bytes, which DataAsString shows.
                default:
                    for (var test = 0; test < payloadCount; test++)
                    {
						var status = buffer[index + test];
						lstHexValues.Add(status);
                    }
                    break;

            }            
        }

	    
    }
}
