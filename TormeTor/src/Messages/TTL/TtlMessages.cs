/*
 * Names the TTL message identifiers and maps each one to a display string. Thirteen request ids
 * run from 0x01 to 0x0D, and each acknowledgement id is its request id with bit 7 set, so 0x05 Get
 * TTL Status is answered by 0x85. The static constructor fills TtlMessageDefinitions once, before
 * the class is first used, giving 26 entries.
 */
using System.Collections.Generic;

namespace TormeTor.Messages.TTL
{
    public static class TtlMessages
    {
        public const byte SET_TIME_OF_DAY = 0x1;
        public const byte SET_MISSION_DATA = 0x2;
        public const byte SET_ECU_DS101_BUS_ADDRESSES = 0x3;
        public const byte SET_TIME_OF_DAY_TO_ECUS = 0x4;
        public const byte GET_TTL_STATUS = 0x5;
        public const byte GET_TTL_LOG = 0x6;
        public const byte CLEAR_TTL_LOG = 0x7;
        public const byte SAVE_TEXT_TO_LOG = 0x8;
        public const byte SET_TIME_SET_MODE = 0x9;
        public const byte SET_SERIAL_NUMBER = 0xA;
        public const byte SET_BNC_FUNCTION = 0xB;
        public const byte ENTER_SHIP_MODE = 0xC;
        public const byte SET_OSCILLATOR_OFFET_VALUE = 0xD;

        /// <summary>
        /// Each acknowledgement is its request value plus 0x80; for example, 0x0D Set Oscillator
        /// Offset pairs with 0x8D.
        /// </summary>
        public const byte SET_TIME_OF_DAY_ACK = 0x81;
        public const byte SET_MISSION_DATA_ACK = 0x82;
        public const byte SET_ECU_DS101_BUS_ADDRESSES_ACK = 0x83;
        public const byte SET_TIME_OF_DAY_TO_ECUS_ACK = 0x84;
        public const byte GET_TTL_STATUS_ACK = 0x85;
        public const byte GET_TTL_LOG_ACK = 0x86;
        public const byte GET_TTL_CLEAR_LOG_ACK = 0x87;
        public const byte GET_SAVE_TEXT_TO_LOG_ACK = 0x88;
        public const byte TIME_SET_MODE_ACK = 0x89;
        public const byte SET_SERIAL_NUMBER_ACK = 0x8A;
        public const byte SET_BNC_FUNCTION_ACK = 0x8B;
        public const byte ENTER_SHIP_MODE_ACK = 0x8C;
        public const byte SET_OSCILLATOR_OFFET_VALUE_ACK = 0x8D;

        /// <summary>
        /// Keyed by ushort although the ids are bytes; each byte constant widens implicitly on Add,
        /// and a lookup by byte widens the same way. Reading an unlisted id through the indexer
        /// throws KeyNotFoundException. The field is public and not readonly, so any code can
        /// replace or change the table.
        /// </summary>
        public static Dictionary<ushort, string> TtlMessageDefinitions;

        static TtlMessages()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so every constant added
            // here must stay distinct. Otherwise the static constructor fails and each later
            // access to the type throws TypeInitializationException.
            TtlMessageDefinitions = new Dictionary<ushort, string>();
            TtlMessageDefinitions.Add(SET_TIME_OF_DAY, "Set Time of Day");
            TtlMessageDefinitions.Add(SET_MISSION_DATA, "Set Mission Data");
            TtlMessageDefinitions.Add(SET_ECU_DS101_BUS_ADDRESSES, "Set ECU DS-101 Bus Addresses");
            TtlMessageDefinitions.Add(SET_TIME_OF_DAY_TO_ECUS, "Send Time of Day to ECUs");
            TtlMessageDefinitions.Add(GET_TTL_STATUS, "Get TTL Status");
            TtlMessageDefinitions.Add(GET_TTL_LOG, "Get TTL Log");
            TtlMessageDefinitions.Add(CLEAR_TTL_LOG, "Clear TTL Log");
            TtlMessageDefinitions.Add(SAVE_TEXT_TO_LOG, "Save Text To TTL Log");
            TtlMessageDefinitions.Add(SET_TIME_SET_MODE, "Set Time Mode");
            TtlMessageDefinitions.Add(SET_SERIAL_NUMBER, "Set TTL Serial Number");
            TtlMessageDefinitions.Add(SET_BNC_FUNCTION, "Set BNC Function");
            TtlMessageDefinitions.Add(ENTER_SHIP_MODE, "Enter Ship Mode");
            TtlMessageDefinitions.Add(SET_OSCILLATOR_OFFET_VALUE, "Set Oscillator Offset");

            // Acknowledgement names follow in the same order as the requests.
            TtlMessageDefinitions.Add(SET_TIME_OF_DAY_ACK, "Set Time Of Day Acknowledgement");
            TtlMessageDefinitions.Add(SET_MISSION_DATA_ACK, "Set Mission Data Acknowledgement");
            TtlMessageDefinitions.Add(SET_ECU_DS101_BUS_ADDRESSES_ACK, "Set ECU DS-101 Bus Addresses Acknowledgement");
            TtlMessageDefinitions.Add(SET_TIME_OF_DAY_TO_ECUS_ACK, "Send Time of Day to ECUs Acknowledgement");
            TtlMessageDefinitions.Add(GET_TTL_STATUS_ACK, "Get TTL Status Acknowledgement");
            TtlMessageDefinitions.Add(GET_TTL_LOG_ACK, "Get TTL Log Acknowledgement");
            TtlMessageDefinitions.Add(GET_TTL_CLEAR_LOG_ACK, "Clear TTL Log Acknowledgement");
            TtlMessageDefinitions.Add(GET_SAVE_TEXT_TO_LOG_ACK, "Save Text To TTL Log Acknowledgement");
            TtlMessageDefinitions.Add(TIME_SET_MODE_ACK, "Set Time Mode Acknowledgement");
            TtlMessageDefinitions.Add(SET_SERIAL_NUMBER_ACK, "Set TTL Serial Number Acknowledgement");
            TtlMessageDefinitions.Add(SET_BNC_FUNCTION_ACK, "Set BNC Function Acknowledgement");
            TtlMessageDefinitions.Add(ENTER_SHIP_MODE_ACK, "Enter Ship Mode Acknowledgement");
            TtlMessageDefinitions.Add(SET_OSCILLATOR_OFFET_VALUE_ACK, "Set Oscillator Offset Acknowledgement");
        }
    }
}
