/*
 * Decodes the payload of a TTL status reply into clock, battery, last-sync, estimated out-of-spec
 * drift, mission data, ECU bus address, firmware, serial number, time source and oscillator offset
 * fields. When the CRC checks out, ProcessMessageBuffer reads the first 33 bytes by fixed index.
 * It then passes the variable-length ECU address list to ProcessEcuDs101BusAddresses and reads the
 * trailing fields at offsets shifted by the ECU count. Fields in any section the payload is too
 * short for keep their defaults. The string and DateTime properties are recomputed from the stored
 * bytes on every read, and the DateTime ones count each year byte as years after 2000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeTor.Enums;
using TormeTor.Helpers;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Get TTL Status Response
    /// </summary>
    public class GetTtlStatusResponse : TtlMessageBase
    {
        /// <summary>
        /// CurrentYear
        /// </summary>
        public byte CurrentYear { get; set; }
        /// <summary>
        /// CurrentMonth
        /// </summary>
        public byte CurrentMonth { get; set; }
        /// <summary>
        /// CurrentDayOfMonth
        /// </summary>
        public byte CurrentDayOfMonth { get; set; }
        /// <summary>
        /// CurrentHour
        /// </summary>
        public byte CurrentHour { get; set; }
        /// <summary>
        /// CurrentMinute
        /// </summary>
        public byte CurrentMinute { get; set; }
        /// <summary>
        /// CurrentSecond
        /// </summary>
        public byte CurrentSecond { get; set; }
        /// <summary>
        /// CurrentTenthsOfSecond
        /// </summary>
        public byte CurrentTenthsOfSecond { get; set; }
        /// <summary>
        /// CurrentThousandsOfSecond
        /// </summary>
        public byte CurrentThousandsOfSecond { get; set; }
        /// <summary>
        /// BatteryLevel
        /// </summary>
        public byte BatteryLevel { get; set; }
        /// <summary>
        /// LastSyncYear
        /// </summary>
        public byte LastSyncYear { get; set; }
        /// <summary>
        /// LastSyncMonth
        /// </summary>
        public byte LastSyncMonth { get; set; }
        /// <summary>
        /// LastSyncDayOfMonth
        /// </summary>
        public byte LastSyncDayOfMonth { get; set; }
        /// <summary>
        /// LastSyncHour
        /// </summary>
        public byte LastSyncHour { get; set; }
        /// <summary>
        /// LastSyncMinute
        /// </summary>
        public byte LastSyncMinute { get; set; }
        /// <summary>
        /// LastSyncSecond
        /// </summary>
        public byte LastSyncSecond { get; set; }
        /// <summary>
        /// LastSyncTenthsOfSecond
        /// </summary>
        public byte LastSyncTenthsOfSecond { get; set; }
        /// <summary>
        /// LastSyncThousandsOfSecond
        /// </summary>
        public byte LastSyncThousandsOfSecond { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeYear
        /// </summary>
        public byte EstimatedOosDriftTimeYear { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeMonth
        /// </summary>
        public byte EstimatedOosDriftTimeMonth { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeDayOfMonth
        /// </summary>
        public byte EstimatedOosDriftTimeDayOfMonth { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeHour
        /// </summary>
        public byte EstimatedOosDriftTimeHour { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeMinute
        /// </summary>
        public byte EstimatedOosDriftTimeMinute { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeSecond
        /// </summary>
        public byte EstimatedOosDriftTimeSecond { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeTenthsOfSecond
        /// </summary>
        public byte EstimatedOosDriftTimeTenthsOfSecond { get; set; }
        /// <summary>
        /// EstimatedOosDriftTimeThousandsOfSecond
        /// </summary>
        public byte EstimatedOosDriftTimeThousandsOfSecond { get; set; }
        /// <summary>
        /// MissionDataField1Msb
        /// </summary>
        public byte MissionDataField1Msb { get; set; }
        /// <summary>
        /// MissionDataField1Lsb
        /// </summary>
        public byte MissionDataField1Lsb { get; set; }
        /// <summary>
        /// MissionDataField2Msb
        /// </summary>
        public byte MissionDataField2Msb { get; set; }
        /// <summary>
        /// MissionDataField2Lsb
        /// </summary>
        public byte MissionDataField2Lsb { get; set; }
        /// <summary>
        /// MissionDataField3Msb
        /// </summary>
        public byte MissionDataField3Msb { get; set; }
        /// <summary>
        /// MissionDataField3Lsb
        /// </summary>
        public byte MissionDataField3Lsb { get; set; }
        /// <summary>
        /// MissionDataTransmitEnabled
        /// </summary>
        public byte MissionDataTransmitEnabled { get; set; }
        /// <summary>
        /// NumberOfEcuDs101BusAddresses
        /// </summary>
        public byte NumberOfEcuDs101BusAddresses { get; set; }
        /// <summary>
        /// EcuAddresses
        /// </summary>
        public List<byte> EcuAddresses { get; set; } = new List<byte>();
        /// <summary>
        /// FirmwareVersion
        /// </summary>
        public byte FirmwareVersion { get; set; }
        /// <summary>
        /// SerialNumber
        /// </summary>
        public List<byte> SerialNumber { get; set; } = new List<byte>(14);
        /// <summary>
        /// SerialNumber
        /// </summary>
        public string SerialNumberAsString
        {
            get
            {
                // SerialNumber stays empty unless the payload was long enough for the trailing
                // fields, so this branch covers short replies.
                if (SerialNumber.Count > 0)
                {
                    // Zero bytes are dropped wherever they occur, not only at the end, and each
                    // remaining byte is cast straight to a char; for example 0x41 0x42 0x00 0x00
                    // gives "AB".
                    return new string(SerialNumber.ToArray().Where(b => b != (byte)0).Select(b => (char)b).ToArray());
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Firmware Version As String
        /// </summary>
        public string FirmwareVersionAsString => (FirmwareVersion / 10.0f).ToString(".0");
        /// <summary>
        /// TimeSource
        /// </summary>
        public byte TimeSource { get; set; }
        /// <summary>
        /// Time Source As String
        /// </summary>
        public string TimeSourceAsString => EnumHelper.GetNameForTimeSourceEnum((TimeType)TimeSource);
        /// <summary>
        /// OccillatorOffset
        /// </summary>
        public byte OccillatorOffset { get; set; }

        /// <summary>
        /// CurrentDateTime
        /// </summary>
        public DateTime CurrentDateTime => new DateTime(2000 + CurrentYear, CurrentMonth, CurrentDayOfMonth, CurrentHour, CurrentMinute, CurrentSecond);
        /// <summary>
        /// LastTimeSync
        /// </summary>
        public DateTime LastTimeSync => new DateTime(2000 + LastSyncYear, LastSyncMonth, LastSyncDayOfMonth, LastSyncHour, LastSyncMinute, LastSyncSecond);
        /// <summary>
        /// OutOfSpecDate
        /// </summary>
        public DateTime OutOfSpecDate => new DateTime(2000 + EstimatedOosDriftTimeYear, EstimatedOosDriftTimeMonth, EstimatedOosDriftTimeDayOfMonth, EstimatedOosDriftTimeHour, EstimatedOosDriftTimeMinute, EstimatedOosDriftTimeSecond);
        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public GetTtlStatusResponse(byte[] buffer) : base(buffer)
        {
            // On a CRC failure nothing is decoded, so every field keeps its default of zero or an
            // empty list.
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
                ProcessMessageBuffer();
            }
        }
        #region Private Functions
        /// <summary>
        /// The layout has a fixed 33-byte head, then the ECU address list, then 17 trailing bytes.
        /// The first two parts are read inside the index loop and the last part after it.
        /// </summary>
        private void ProcessMessageBuffer()
        {
            // A break inside the switch only leaves the switch, so this flag is what lets the
            // default case end the for loop.
            bool shouldBreakLoop = false;

            // The loop stops at the payload length, so a short payload fills only the leading
            // fields and the rest stay zero.
            for (int i = 0; i < this.lstHexValues.Count; i++)
            {
                byte messageByte = this.lstHexValues[i];
                // Each index maps to exactly one field. Indices 0-7 are the current time, 8 is the
                // battery, 9-16 the last sync and 17-24 the drift time.
                switch (i)
                {
                    case 0:
                        CurrentYear = messageByte;
                        break;
                    case 1:
                        CurrentMonth = messageByte;
                        break;
                    case 2:
                        CurrentDayOfMonth = messageByte;
                        break;
                    case 3:
                        CurrentHour = messageByte;
                        break;
                    case 4:
                        CurrentMinute = messageByte;
                        break;
                    case 5:
                        CurrentSecond = messageByte;
                        break;
                    case 6:
                        CurrentTenthsOfSecond = messageByte;
                        break;
                    case 7:
                        CurrentThousandsOfSecond = messageByte;
                        break;
                    case 8:
                        BatteryLevel = messageByte;
                        break;
                    case 9:
                        LastSyncYear = messageByte;
                        break;
                    case 10:
                        LastSyncMonth = messageByte;
                        break;
                    case 11:
                        LastSyncDayOfMonth = messageByte;
                        break;
                    case 12:
                        LastSyncHour = messageByte;
                        break;
                    case 13:
                        LastSyncMinute = messageByte;
                        break;
                    case 14:
                        LastSyncSecond = messageByte;
                        break;
                    case 15:
                        LastSyncTenthsOfSecond = messageByte;
                        break;
                    case 16:
                        LastSyncThousandsOfSecond = messageByte;
                        break;
                    case 17:
                        EstimatedOosDriftTimeYear = messageByte;
                        break;
                    case 18:
                        EstimatedOosDriftTimeMonth = messageByte;
                        break;
                    case 19:
                        EstimatedOosDriftTimeDayOfMonth = messageByte;
                        break;
                    case 20:
                        EstimatedOosDriftTimeHour = messageByte;
                        break;
                    case 21:
                        EstimatedOosDriftTimeMinute = messageByte;
                        break;
                    case 22:
                        EstimatedOosDriftTimeSecond = messageByte;
                        break;
                    case 23:
                        EstimatedOosDriftTimeTenthsOfSecond = messageByte;
                        break;
                    case 24:
                        EstimatedOosDriftTimeThousandsOfSecond = messageByte;
                        break;
                    // Indices 25-30 hold the three 16-bit mission data fields as MSB, LSB pairs,
                    // stored as separate bytes and not combined.
                    case 25:
                        MissionDataField1Msb = messageByte;
                        break;
                    case 26:
                        MissionDataField1Lsb = messageByte;
                        break;
                    case 27:
                        MissionDataField2Msb = messageByte;
                        break;
                    case 28:
                        MissionDataField2Lsb = messageByte;
                        break;
                    case 29:
                        MissionDataField3Msb = messageByte;
                        break;
                    case 30:
                        MissionDataField3Lsb = messageByte;
                        break;
                    case 31:
                        MissionDataTransmitEnabled = messageByte;
                        break;
                    // The count must be stored before index 33 is reached, because the ECU list
                    // reader and the trailing offsets all depend on it.
                    case 32:
                        NumberOfEcuDs101BusAddresses = messageByte;
                        break;
                    // Index 33 starts the whole ECU list, which is read in one call here rather
                    // than byte by byte.
                    case 33:
                        ProcessEcuDs101BusAddresses();
                        break;
                    // From index 34 on, positions depend on the ECU count, so the loop stops and
                    // the remaining fields are read by computed offset below.
                    default:
                        shouldBreakLoop = true;
                        break;
                }
                if (shouldBreakLoop) break;
            }
            // The trailing fields need NumberOfEcuDs101BusAddresses + 50 bytes: 33 fixed, N
            // addresses, 1 firmware, 14 serial, 1 time source and 1 oscillator offset. For example
            // N = 2 needs at least 52 bytes, or none of them are set.
            if (this.lstHexValues.Count < NumberOfEcuDs101BusAddresses + 50)
                return;

            // The firmware byte directly follows the ECU list. With N = 2 the addresses sit at
            // 33-34, so the firmware is at index 35.
            FirmwareVersion = this.lstHexValues[NumberOfEcuDs101BusAddresses + 33];
            // Exactly 14 serial bytes are appended, at N+34 through N+47. With N = 2 that is
            // indices 36-49.
            for (int i = 0; i < 14; i++)
            {
                SerialNumber.Add(this.lstHexValues[i + NumberOfEcuDs101BusAddresses + 34]);
            }
            // The time source sits right after the serial number, at N+48 (index 50 when N = 2).
            TimeSource = this.lstHexValues[NumberOfEcuDs101BusAddresses + 34 + 14];
            // The oscillator offset is the last byte read, at N+49 (index 51 when N = 2); any
            // bytes beyond it are ignored.
            OccillatorOffset = this.lstHexValues[NumberOfEcuDs101BusAddresses + 34 + 15];
        }

        /// <summary>
        /// This fills EcuAddresses from index 33 using the count already read at index 32. A count
        /// of zero adds nothing.
        /// </summary>
        private void ProcessEcuDs101BusAddresses()
        {
            // The addresses occupy indices 33 through N+32, so N+33 bytes are required. For a
            // shorter payload the list stays empty.
            if (this.lstHexValues.Count < NumberOfEcuDs101BusAddresses + 33)
                return;

            for (int i = 0; i < NumberOfEcuDs101BusAddresses; i++)
            {
                byte addr = this.lstHexValues[i + 33];
                EcuAddresses.Add(addr);
            }
        }
        #endregion
    }
}
