/*
 * Holds the program's shared message vocabulary: byte message IDs, status codes, alert IDs and
 * sources, and routing values, plus static lookup tables that map those numbers to display names.
 * SetupLists is the entry point. It fills each table only while it is empty, seeds the test
 * adapter command list the same way, and rebuilds the two KIV test adapter info command objects on
 * every call. All tables and fields are public, static and mutable, so code that reads them
 * depends on SetupLists or the individual Setup methods having run first. SetupReceivedCommands
 * differs from the rest: it refills a list the caller passes in rather than a field.
 */
using System;
using System.Collections.Generic;
using TormeTor.Messages;
using TormeTor.Models;


namespace TormeTor
{
    /// <summary>
    /// Static, so there is one copy of every table and field for the whole process, shared by every
    /// caller.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Equals 0xFF, the same value as the ACK constants further down and NAK_ROUTING.
        /// </summary>
        public const byte ACK_MSG_MID = 255;
        /// <summary>
        /// Same value, 32, as RX_ROUTING in the routing group.
        /// </summary>
        public const byte USB_ROUTING = 32;

        public const byte MSG_HDR_BYTE_SIZE = 3;

        public const byte USB_FIELD = 126;

        //PL - Plaintext
        //PG - Protected Goods

        //Encrypted Request msg ( PL->PG )
        public const byte PG_INTERROGATION_ENCRYPT_REQUEST_MID = 0; //PG Interrogation Request
        /// <summary>
        /// The encrypt and decrypt request IDs sit in the low values 0x00 to 0x0A; zero is a valid
        /// message ID here, not an empty value.
        /// </summary>
        public const byte PG_REPORT_ENCRYPT_REQUEST_MID = 1; //PG Reply Request

        //Decrypted Request msg ( PG->PL )
        public const byte PG_INTERROGATION_DECRYPT_REQUEST_MID = 4; //PG Interrogation Response
        public const byte PG_REPORT_DECRYPT_REQUEST_MID = 5; //PG Reply Response

        //Encrypted Response msg ( PG->PL )
        public const byte ID_REPLY_ENCRYPT_REQUEST_MID = 8; //ID Reply Response
        public const byte DATA_REPLY_ENCRYPT_REQUEST_MID = 9; // Data Reply Response

        //Encrypted Decrypt ( PL->PG )
        public const byte REPLY_DECRYPT_REQUEST_MID = 10;	// Reply Decrypt 

        //Encrypted Message Acknowledgements
        public const byte PG_INTERROGATION_ENCRYPT_RESPONSE_MID = 0x10;
        /// <summary>
        /// Each response ID in this group is its request ID plus 0x10, e.g. 0x00 gives 0x10, 0x04
        /// gives 0x14 and 0x0A gives 0x1A.
        /// </summary>
        public const byte PG_REPORT_ENCRYPT_RESPONSE_MID = 0x11;
        public const byte PG_INTERROGATION_DECRYPT_RESPONSE_MID = 0x14;
        public const byte PG_REPORT_DECRYPT_RESPONSE_MID = 0x15;
        public const byte ID_REPLY_ENCRYPT_RESPONSE_MID = 0x18;
        public const byte DATA_REPLY_ENCRYPT_RESPONSE_MID = 0x19;
        public const byte REPLY_DECRYPT_RESPONSE_MID = 0x1A;		//Reply Decrypt Response

        ////Other
        public const byte TRANSEC_UPDATE_MID = 0x20;
        /// <summary>
        /// Follows the same plus-0x10 rule (0x21 gives 0x31); TRANSEC_UPDATE_MID 0x20 has no
        /// response ID of its own and is acknowledged through the shared 0xFF value.
        /// </summary>
        public const byte GENERATE_TRANSEC_REQUEST_MID = 0x21;
        public const byte GENERATE_TRANSEC_RESPONSE_MID = 0x31;

        /// <summary>
        /// Commands in 0x40 to 0x46; only Set Time of Day has its own response ID (0x41 + 0x10 =
        /// 0x51), while the others map to a 0xFF ACK constant or to none.
        /// </summary>
        public const byte KEY_ROLLOVER_REQUEST = 0x40;
        public const byte SET_TIME_OF_DAY_REQUEST_MID = 0x41;
        public const byte SET_CRYPTO_OPERATING_MODE_MID = 0x42;
        public const byte ZEROIZE_REQUEST_MID = 0x43;
        public const byte RUN_IBIT_REQUEST_MID = 0x44;
        public const byte SET_CRYPTONET_REQUEST_MID = 0x45;
        public const byte RESET_CRYPTO_REQUEST_MID = 0x46;
        public const byte SET_TIME_OF_DAY_RESPONSE_MID = 0x51;

        /// <summary>
        /// Request and response differ by one here (0x56 and 0x57), not by 0x10;
        /// SetupKIVTestAdapterInfoCommands repeats these values as literals.
        /// </summary>
        public const byte GET_KIV_TESTADAPTER_INFO_REQUEST = 0x56;
        public const byte GET_KIV_TESTADAPTER_INFO_RESPONSE = 0x57;

        /// <summary>
        /// Get queries run 0x60 to 0x65, and each reply in the next group is the query plus 0x10,
        /// e.g. 0x65 gives 0x75.
        /// </summary>
        public const byte GET_TIME_OF_DAY_REQUEST_MID = 0x60;
        public const byte GET_MISSION_DATA_REQUEST_MID = 0x61;
        public const byte GET_KEY_AND_FILL_STATUS_REQUEST_MID = 0x62;
        public const byte GET_IBIT_RESULTS_REQUEST_MID = 0x63;
        public const byte GET_VERSIONS_REQUEST_MID = 0x64;
        public const byte GET_CRYPTO_STATUS_REQUEST_MID = 0x65;

        public const byte GET_TIME_OF_DAY_RESPONSE_MID = 0x70;
        public const byte GET_MISSION_DATA_RESPONSE_MID = 0x71;
        public const byte GET_KEY_AND_FILL_STATUS_RESPONSE_MID = 0x72;
        public const byte GET_IBIT_RESULTS_RESPONSE_MID = 0x73;
        public const byte GET_VERSIONS_RESPONSE_MID = 0x74;
        public const byte GET_CRYPTO_STATUS_RESPONSE_MID = 0x75;

        /// <summary>
        /// 0x80 is a key in both CommandMessages, as the alert itself, and AckMessages, as its
        /// acknowledgement.
        /// </summary>
        public const byte AVAILABLITY_ALERT_MID = 0x80;

        /// <summary>
        /// Test adapter control IDs in the 0xE0 range; all but SET_TIMESTAMP_MID get a name in
        /// CommandMessages.
        /// </summary>
        public const byte GET_STATUS_UPDATE_MID = 0xE1;
        public const byte SET_OUTPUTS_MID = 0xE2;
        public const byte SET_TIMESTAMP_MID = 0xE3;
        public const byte ZEROIZE_PULSE_MID = 0xE5;
        public const byte POWER_UP_WITH_ZERO_PULSE_MID = 0xE7;
        public const byte GO_NO_GO_LOOP_MID = 0xE8;

        /// <summary>
        /// Firmware version request 0xEA and response 0xEE differ by 4, not by the 0x10 used for
        /// the device messages.
        /// </summary>
        public const byte GET_FW_VERSION_REQUEST_MID = 0xEA;
        public const byte GET_FW_VERSION_RESPONSE_MID = 0xEE;

        //message identifier for an ACK used in several messages
        public const byte SET_CRYPTONET_ACK_MID = 0xFF; //In SPM's eyes, Hot Cacao Set Cryptonet can be ACK'd with a KIV Set Cryptonet ACK
        public const byte TRANSEC_UPDATE_ACK_MID = 0xFF; //No response is sent if TRANSEC loading mode is MANUAL
        public const byte RESET_CRYPTO_ACK_MID = 0xFF;
        public const byte KEY_ROLLOVER_RESPONSE = 0xFF; //Exception to the Rule -- not full enclosure
        public const byte ZEROIZE_ACK_MID = 0xFF;

        //Generic request or response message
        public const byte MANUAL_MESSAGE = 0xF0; // Generic Request or Response 

        /// <summary>
        /// NAK IDs run 0xFA to 0xFE, directly below the 0xFF ACK value; SetupReceivedCommands lists
        /// each of them by literal value.
        /// </summary>
        public const byte UNAVAILABLE_NAK_MID = 0xFA;	//Unavailable
        public const byte ILLEGAL_OP_NAK_MID = 0xFB;	//Illegal Operation
        public const byte BUSY_NAK_MID = 0xFC;			//Busy
        public const byte MESSAGE_ERROR_NAK_MID = 0xFD; //Message Error
        public const byte CRC_ERROR_NAK_MID = 0xFE;		//CRC Error

        /// <summary>
        /// Status codes keyed into KivStatusMessages. Values such as 16 (0x10) and 20 (0x14)
        /// overlap the 0x10 to 0x1A response IDs, but they live in a separate table, so the same
        /// byte means different things depending on which table is consulted.
        /// </summary>
        public const byte FP2PS_COMMAND_CRCERROR = 16;
        public const byte FP2PS_COMMAND_INIT_COMPLETE = 17;
        public const byte FP2PS_COMMAND_RGMII_TIMEOUT = 18;
        public const byte FP2PS_COMMAND_ALERT_EXCEPTION = 19;
        public const byte FP2PS_COMMAND_STATUS_UPDATE = 20;
        public const byte FP2PS_HOST_ZEROIZE_A_PULSE_WIDTH = 25;
        public const byte FP2PS_COMMAND_PTDACTIVE = 48;

        //Alert identifiers
        public const ushort ALERT_ZEROIZE = 10;
        /// <summary>
        /// Alert IDs are ushort keys of AlertIds and the values are sparse, so an ID not listed
        /// here, such as 2, has no entry in that table.
        /// </summary>
        public const ushort ALERT_INVALID_MSG = 1;
        public const ushort ALERT_BYPASS_THRES_REACHED = 3;
        public const ushort ALERT_CIRCUIT_CREATED = 4;
        public const ushort ALERT_CIRCUIT_DELETED = 5;
        public const ushort ALERT_KEY_FILLED = 7;
        public const ushort ALERT_INVALID_PDU_SEQUENCE = 12;
        public const ushort ALERT_PORT_ERROR = 13;
        public const ushort ALERT_SYSTEM_ALARM_OCCURRED = 15;
        public const ushort ALERT_STARTUP = 16;
        public const ushort ALERT_BYPASS_CONTENT_FAILURE = 17;
        public const ushort ALERT_BYPASS_CONTENT_THRES = 18;
        public const ushort ALERT_BYPASS_BANDWIDTH_FAIL = 19;
        public const ushort ALERT_BYPASS_BANDWIDTH_THRES_FAIL = 20;
        public const ushort ALERT_BYPASS_PROCESSING_FAIL = 21;
        public const ushort ALERT_BYPASS_FILL_FAILED = 22;
        public const ushort ALERT_PT2CM_FILE_DOWNLOAD = 25;
        public const ushort ALERT_ALARM_CHECK_SEQ_COMPLETED = 26;
        public const ushort ALERT_VC_ACCESS_CTRL_VIOLATION = 29;
        public const ushort ALERT_FILL_BUS_LOAD_FAIL = 31;
        public const ushort ALERT_MULTIPART_CTRL_PDU_TOO_LRG = 34;
        public const ushort ALERT_ROLLBACK_CHECK_VAL = 42;
        public const ushort ALERT_FILL_PORT_CONFIG_CHANGED = 46;
        public const ushort ALERT_BOOT_FALLBACK_OCCURRED = 47;
        public const ushort ALERT_BOOT_IMAGE_ACTIVITY = 78;
        public const ushort ALERT_FILL_DEVICE_SET_TIME = 85;
        public const ushort ALERT_FILL_DEVICE_PACKAGE_STORE = 86;

        //Alert sources
        public const uint ALERT_SOURCE_SPM = 1;
        /// <summary>
        /// Alert sources are uint keys of AlertSources; the order in which SetupAlertSources adds
        /// them does not affect lookups.
        /// </summary>
        public const uint ALERT_SOURCE_FP = 2;

        //Routing
        public const byte MONITOR_TO_TESTADAPTER = 238;
        /// <summary>
        /// Routing bytes; RX_ROUTING shares 32 with USB_ROUTING, and MONITOR_TO_TESTADAPTER (238)
        /// is the routing value SetupKIVTestAdapterInfoCommands writes as a literal.
        /// </summary>
        public const byte RX_ROUTING = 32;
        public const byte RX_ROUTING_MODE = 48;
        public const byte RX_TRANSEC_ROUTING = 16;
        public const byte TX_FROM_CRYPTO_ENGINE_ROUTING = 1;
        public const byte TX_FROM_STATUS_CRYPTO_ROUTING = 2;
        public const byte TX_TRANSEC_ROUTING = 3;
        /// <summary>
        /// Declared as a byte, so this size limit can never exceed 255, even though it sits among
        /// the routing values.
        /// </summary>
        public const byte KIV_MAX_PACKET_SIZE = 200;
        /// <summary>
        /// Shares 255 with ACK_MSG_MID and the 0xFF ACK IDs; which meaning applies depends on
        /// whether the byte is read as routing or as a message ID.
        /// </summary>
        public const byte NAK_ROUTING = 255;

        /// <summary>
        /// Keys are mostly the IDs of the request or alert being acknowledged, each paired with an
        /// ACK name. This lets code label an acknowledgement by the message it answers instead of
        /// by the shared 0xFF byte.
        /// </summary>
        public static Dictionary<byte, string> AckMessages = new Dictionary<byte, string>();
        /// <summary>
        /// Main ID-to-name table covering requests, responses, NAKs and test adapter commands;
        /// filled by SetupCommandMessages.
        /// </summary>
        public static Dictionary<byte, string> CommandMessages = new Dictionary<byte, string>();
        /// <summary>
        /// Keyed by the FP2PS status codes rather than by message IDs.
        /// </summary>
        public static Dictionary<byte, string> KivStatusMessages = new Dictionary<byte, string>();
        /// <summary>
        /// Keyed by ushort alert IDs and uint sources, so these two tables never share a key space
        /// with the byte-keyed tables.
        /// </summary>
        public static Dictionary<UInt16, string> AlertIds = new Dictionary<UInt16, string>();
        public static Dictionary<UInt32, string> AlertSources = new Dictionary<UInt32, string>();
        /// <summary>
        /// Starts at 0; this file never changes it.
        /// </summary>
        public static int CommandItemIdentifier = 0;
        /// <summary>
        /// Starts at DateTime.MinValue; this file never sets it.
        /// </summary>
        public static DateTime DataSystemTime = DateTime.MinValue;
        /// <summary>
        /// Both stay null until SetupKIVTestAdapterInfoCommands runs, which SetupLists does on
        /// every call.
        /// </summary>
        public static CommandMsg KIVTestAdapterInfoRequest = null;
        public static CommandMsg KIVTestAdapterInfoResponse = null;

        //Keep track of the amount of time that has elapsed.  We want a timestamp that is just increasing the rx relative timestamp caused during setup (KIV, PS, or PT)
        //We are resetting the timestamp

        // Calculate the time difference between now and message received
        public static ulong DeltaTime = 0;
        // Setup the previous time
        public static ulong PrevTimeABS = 0;


        /// <summary>
        /// Both flags start true and this file never changes them.
        /// </summary>
        public static bool SystemTimeOffsetNeeded = true;

        public static bool SystemTimeIsNeeded = true;

        //Setup the TestAdapterInfo and global variables to store the information
        #region Configuration Setup

        public static void SetupAckMessages()
        {
            // Clearing first lets the method run again without Dictionary.Add throwing on keys
            // already present.
            AckMessages.Clear();
            // Keys are the IDs of the messages being acknowledged, e.g. 0x42 for Set Crypto
            // Operating Mode, not the ACK byte itself. The exception is KEY_ROLLOVER_RESPONSE,
            // which is 0xFF.
            AckMessages.Add(AVAILABLITY_ALERT_MID, "Availability Alert ACK");
            AckMessages.Add(SET_CRYPTO_OPERATING_MODE_MID, "Crypto Operating Mode ACK");
            AckMessages.Add(RUN_IBIT_REQUEST_MID, "Run IBIT ACK");
            AckMessages.Add(SET_CRYPTONET_REQUEST_MID, "Cryptonet ACK");
            AckMessages.Add(TRANSEC_UPDATE_MID, "TRANSEC Update ACK");
            AckMessages.Add(KEY_ROLLOVER_RESPONSE, "Key Rollover Response");
            AckMessages.Add(ZEROIZE_REQUEST_MID, "Zeroize ACK");
            AckMessages.Add(RESET_CRYPTO_REQUEST_MID, "Reset Crypto ACK");
            AckMessages.Add(GET_IBIT_RESULTS_REQUEST_MID, "Get IBIT ACK");
        }
        public static void SetupCommandMessages()
        {
            // Cleared first for the same reason as in SetupAckMessages; every key added below must
            // be distinct, or Add throws.
            CommandMessages.Clear();

            CommandMessages.Add(GET_CRYPTO_STATUS_REQUEST_MID, "Get Crypto Status");
            CommandMessages.Add(SET_CRYPTONET_REQUEST_MID, "Set Cryptonet");
            CommandMessages.Add(SET_CRYPTO_OPERATING_MODE_MID, "Set Crypto Operation Mode");

            CommandMessages.Add(PG_INTERROGATION_ENCRYPT_REQUEST_MID, "PG Interrogation Encrypt");
            CommandMessages.Add(PG_INTERROGATION_DECRYPT_REQUEST_MID, "PG Interrogation Decrypt");
            CommandMessages.Add(PG_REPORT_DECRYPT_REQUEST_MID, "PG Report Decrypt");
            CommandMessages.Add(ID_REPLY_ENCRYPT_REQUEST_MID, "ID Reply Encrypt");
            CommandMessages.Add(DATA_REPLY_ENCRYPT_REQUEST_MID, "Data Reply Encrypt");
            CommandMessages.Add(PG_REPORT_ENCRYPT_REQUEST_MID, "PG Report Encrypt");
            CommandMessages.Add(GENERATE_TRANSEC_REQUEST_MID, "Generate TRANSEC");
            // Takes the single 0xFF slot in this table, so no other 0xFF constant can be added
            // after it.
            CommandMessages.Add(TRANSEC_UPDATE_ACK_MID, "TRANSEC Update ACK");	   //It is used as an ACK but not included in the ICD
            CommandMessages.Add(SET_TIME_OF_DAY_REQUEST_MID, "Set Time of Day");
            CommandMessages.Add(GET_TIME_OF_DAY_REQUEST_MID, "Get Time of Day");
            CommandMessages.Add(GET_MISSION_DATA_REQUEST_MID, "Get Mission Data");
            CommandMessages.Add(GET_KEY_AND_FILL_STATUS_REQUEST_MID, "Get Key and Fill Status");
            CommandMessages.Add(GET_VERSIONS_REQUEST_MID, "Get Versions");

            CommandMessages.Add(GET_CRYPTO_STATUS_RESPONSE_MID, "Get Crypto Status Response");
            CommandMessages.Add(AVAILABLITY_ALERT_MID, "Availability Alert");
            CommandMessages.Add(SET_TIME_OF_DAY_RESPONSE_MID, "Set Time of Day Response");
            CommandMessages.Add(GET_TIME_OF_DAY_RESPONSE_MID, "Get Time of Day Response");
            CommandMessages.Add(GET_MISSION_DATA_RESPONSE_MID, "Get Mission Data Response");
            CommandMessages.Add(PG_REPORT_ENCRYPT_RESPONSE_MID, "PG Report Encrypt Response");
            CommandMessages.Add(PG_INTERROGATION_DECRYPT_RESPONSE_MID, "PG Interrogation Decrypt Response");
            CommandMessages.Add(PG_INTERROGATION_ENCRYPT_RESPONSE_MID, "PG Interrogation Encrypt Response");
            CommandMessages.Add(ID_REPLY_ENCRYPT_RESPONSE_MID, "ID Reply Encrpyt Response");
            CommandMessages.Add(DATA_REPLY_ENCRYPT_RESPONSE_MID, "Data Reply Encrpyt Response");
            CommandMessages.Add(PG_REPORT_DECRYPT_RESPONSE_MID, "PG Report Decrypt Response");
            CommandMessages.Add(TRANSEC_UPDATE_MID, "TRANSEC Update");
            CommandMessages.Add(GENERATE_TRANSEC_RESPONSE_MID, "Generate TRANSEC Response");
            CommandMessages.Add(GET_KEY_AND_FILL_STATUS_RESPONSE_MID, "Get Key and Fill Status Response");
            CommandMessages.Add(GET_VERSIONS_RESPONSE_MID, "Get Versions Response");
            CommandMessages.Add(GET_IBIT_RESULTS_RESPONSE_MID, "Get IBIT Results Response");
            CommandMessages.Add(UNAVAILABLE_NAK_MID, "Unavailable NAK");
            CommandMessages.Add(ILLEGAL_OP_NAK_MID, "Illegal Operation NAK");
            CommandMessages.Add(BUSY_NAK_MID, "Busy NAK");
            CommandMessages.Add(MESSAGE_ERROR_NAK_MID, "Message Error NAK");
            CommandMessages.Add(CRC_ERROR_NAK_MID, "Crc16 Error NAK");
            CommandMessages.Add(RUN_IBIT_REQUEST_MID, "Run IBIT");
            CommandMessages.Add(GET_IBIT_RESULTS_REQUEST_MID, "Get IBIT Results");
            CommandMessages.Add(ZEROIZE_REQUEST_MID, "Zeroize");
            CommandMessages.Add(RESET_CRYPTO_REQUEST_MID, "Reset Crypto");
            CommandMessages.Add(GET_KIV_TESTADAPTER_INFO_REQUEST, "Get KIV TestAdapter Info");
            CommandMessages.Add(GET_KIV_TESTADAPTER_INFO_RESPONSE, "Get KIV TestAdapter Info Response");
            CommandMessages.Add(GET_STATUS_UPDATE_MID, "Get Status Update");
            CommandMessages.Add(SET_OUTPUTS_MID, "Set Test Adapter Outputs");
            CommandMessages.Add(ZEROIZE_PULSE_MID, "Set Power Zeroize Pulse");
            CommandMessages.Add(POWER_UP_WITH_ZERO_PULSE_MID, "Power Up With Zeroize Pulse");
            CommandMessages.Add(GO_NO_GO_LOOP_MID, "Go No Go Loop");
            CommandMessages.Add(MANUAL_MESSAGE, "User Defined Message");
            CommandMessages.Add(GET_FW_VERSION_REQUEST_MID, "Get Firmware Version");
            CommandMessages.Add(GET_FW_VERSION_RESPONSE_MID, "Get Firmware Version Response");
            // Key Rollover Request (0x40) and the two Reply Decrypt IDs (0x0A, 0x1A) come last;
            // position in a dictionary does not affect lookups.
            CommandMessages.Add(KEY_ROLLOVER_REQUEST, "Key Rollover Request");
            CommandMessages.Add(REPLY_DECRYPT_REQUEST_MID, "Reply Decrypt");
            CommandMessages.Add(REPLY_DECRYPT_RESPONSE_MID, "Reply Decrypt Response");
        }

        public static void SetupKivStatusMessages()
        {
            // Cleared and refilled; these keys, 16 to 48, are status codes and never collide with
            // CommandMessages because the tables are separate.
            KivStatusMessages.Clear();
            KivStatusMessages.Add(FP2PS_COMMAND_CRCERROR, "Crc16 Error");
            KivStatusMessages.Add(FP2PS_COMMAND_RGMII_TIMEOUT, "RGMII Timeout");
            KivStatusMessages.Add(FP2PS_COMMAND_ALERT_EXCEPTION, "Alert Exception");
            KivStatusMessages.Add(FP2PS_COMMAND_INIT_COMPLETE, "Initialization Complete");
            KivStatusMessages.Add(FP2PS_COMMAND_PTDACTIVE, "PTD Active");
            KivStatusMessages.Add(FP2PS_COMMAND_STATUS_UPDATE, "Status Update");
            KivStatusMessages.Add(FP2PS_HOST_ZEROIZE_A_PULSE_WIDTH, "Host Zeroize Pulse Width");
        }

        public static void SetupAlertIds()
        {
            // Cleared and refilled with one name per alert constant declared above.
            AlertIds.Clear();
            AlertIds.Add(ALERT_ZEROIZE, "Zeroize");
            AlertIds.Add(ALERT_INVALID_MSG, "Invalid Message");
            AlertIds.Add(ALERT_BYPASS_THRES_REACHED, "Bypass Threshold Reached");
            AlertIds.Add(ALERT_CIRCUIT_CREATED, "Circuit Created");
            AlertIds.Add(ALERT_CIRCUIT_DELETED, "Circuit Deleted");
            AlertIds.Add(ALERT_KEY_FILLED, "Key Filled");
            AlertIds.Add(ALERT_INVALID_PDU_SEQUENCE, "Invalid PDU Sequence");
            AlertIds.Add(ALERT_PORT_ERROR, "Port Error");
            AlertIds.Add(ALERT_SYSTEM_ALARM_OCCURRED, "System Alarm Occurred");
            AlertIds.Add(ALERT_STARTUP, "Startup");
            AlertIds.Add(ALERT_BYPASS_CONTENT_FAILURE, "Bypass Content Failure");
            AlertIds.Add(ALERT_BYPASS_CONTENT_THRES, "Bypass Content Threshold");
            AlertIds.Add(ALERT_BYPASS_BANDWIDTH_FAIL, "Bypass Bandwidth Failure");
            AlertIds.Add(ALERT_BYPASS_BANDWIDTH_THRES_FAIL, "Bypass Bandwidth Threshold Failure");
            AlertIds.Add(ALERT_BYPASS_PROCESSING_FAIL, "Bypass Processing Failure");
            AlertIds.Add(ALERT_BYPASS_FILL_FAILED, "Bypass Fill Failed");
            AlertIds.Add(ALERT_PT2CM_FILE_DOWNLOAD, "PT2CM File Download");
            AlertIds.Add(ALERT_ALARM_CHECK_SEQ_COMPLETED, "Alarm Check Sequence Completed");
            AlertIds.Add(ALERT_VC_ACCESS_CTRL_VIOLATION, "VC Access Control Violation");
            AlertIds.Add(ALERT_FILL_BUS_LOAD_FAIL, "Fill BUS Load Failure");
            AlertIds.Add(ALERT_MULTIPART_CTRL_PDU_TOO_LRG, "Multipart Control PDU Too Large");
            AlertIds.Add(ALERT_ROLLBACK_CHECK_VAL, "Rollback Check Val");
            AlertIds.Add(ALERT_FILL_PORT_CONFIG_CHANGED, "Fillport Configuration Changed");
            AlertIds.Add(ALERT_BOOT_FALLBACK_OCCURRED, "Boot Fallback Occurred");
            AlertIds.Add(ALERT_BOOT_IMAGE_ACTIVITY, "Boot Image Activity");
            AlertIds.Add(ALERT_FILL_DEVICE_SET_TIME, "Fill Device Set Time");
            AlertIds.Add(ALERT_FILL_DEVICE_PACKAGE_STORE, "Fill Device Package Store");
        }

        public static void SetupAlertSources()
        {
            // Cleared first so that a repeat call does not throw on the two existing keys.
            AlertSources.Clear();
            AlertSources.Add(ALERT_SOURCE_FP, "FP");
            AlertSources.Add(ALERT_SOURCE_SPM, "SPM");
        }

        public static void SetupKIVTestAdapterInfoCommands()
        {
            // Built with literals equal to GET_KIV_TESTADAPTER_INFO_REQUEST (0x56),
            // GET_KIV_TESTADAPTER_INFO_RESPONSE (0x57) and MONITOR_TO_TESTADAPTER (238), so
            // changing those constants does not change these objects.
            KIVTestAdapterInfoRequest = new CommandMsg() { Name = "Get KIV TestAdapter Info Request", CommandValue = 0x56, CommandRouting = 238, CommandData = string.Empty, Source = "Host", Destination = "Crypto" };
            // Mirrors the request, with Source and Destination swapped and the same empty
            // CommandData.
            KIVTestAdapterInfoResponse = new CommandMsg() { Name = "Get KIV TestAdapter Info Response", CommandValue = 0x57, CommandRouting = 238, CommandData = string.Empty, Source = "Crypto", Destination = "Host" };


        }

        /// <summary>
        /// Fills a list of received-message descriptions holding only value and name; unlike the
        /// other Setup methods, it writes to the caller's list and not to a Globals field.
        /// </summary>
        public static void SetupReceivedCommands(List<CommandMsg> lstCommandItems)
        {
            // A null list is ignored rather than created, so the caller must pass an existing list
            // to get it filled.
            if (lstCommandItems != null)
            {
                // Cleared first, so repeat calls replace the contents instead of appending a
                // second copy.
                lstCommandItems.Clear();

                // Literal values mirror the Globals constants, e.g. 0x75 is
                // GET_CRYPTO_STATUS_RESPONSE_MID. Unlike the dictionaries, a list accepts repeats,
                // so 0xFF appears twice, as Acknowledge Message and Key Rollover Response.
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x75, Name = "Get Crypto Status Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x80, Name = "Availablity Alert" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x51, Name = "Set Time of Day Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x70, Name = "Get Time of Day Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x71, Name = "Get Mission Data Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x01, Name = "PG Report Encrypt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x11, Name = "PG Report Encrypt Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x04, Name = "PG Interrogation Decrypt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x14, Name = "PG Interrogation Decrypt Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x00, Name = "PG Interrogation Encrypt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x10, Name = "PG Interrogation Encrypt Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x08, Name = "ID Reply Encrpyt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x18, Name = "ID Reply Encrpyt Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x09, Name = "Data Reply Encrpyt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x19, Name = "Data Reply Encrpyt Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x05, Name = "PG Report Decrypt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x15, Name = "PG Report Decrypt Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x20, Name = "TRANSEC Update" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x21, Name = "Generate TRANSEC" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x31, Name = "Generate TRANSEC Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x62, Name = "Get Key and Fill Status" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x72, Name = "Get Key and Fill Status Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x64, Name = "Get Versions" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x74, Name = "Get Versions Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x73, Name = "Get IBIT Results Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x63, Name = "Get IBIT Results Request" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFA, Name = "Unavailable NAK" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFB, Name = "Illegal Operation NAK" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFC, Name = "Busy NAK" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFD, Name = "Message Error NAK" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFE, Name = "Crc16 Error NAK" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x42, Name = "Set Crypto Operating Mode" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x41, Name = "Set Time of Day" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x60, Name = "Get Time of Day" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x61, Name = "Get Mission Data" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x65, Name = "Get Crypto Status" });
                // First of the two 0xFF entries, so any search that stops at the first match for
                // 0xFF finds this one, not Key Rollover Response.
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFF, Name = "Acknowledge Message" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x44, Name = "Run IBIT" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xFF, Name = "Key Rollover Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x43, Name = "Zeroize" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x46, Name = "Reset Crypto" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x45, Name = "Set CryptoNet" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xE2, Name = "Set Test Adapter Outputs" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xEA, Name = "Get Firmware Version" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xEE, Name = "Get Firmware Version Response" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0xF0, Name = "User Defined Message" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x40, Name = "Key Rollover Request" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x0A, Name = "Reply Decrypt" });
                lstCommandItems.Add(new CommandMsg() { CommandValue = 0x1A, Name = "Reply Decrypt Response" });

            }
        }


        #endregion Configuration Setup

        //Central location to setup the dictionaries and initialize TestAdapter states
        public static void SetupLists()
        {
            // Each table is seeded only while empty, so a second SetupLists call leaves existing
            // entries untouched, including any added by other code.
            if (Globals.AckMessages.Count == 0)
            {
                SetupAckMessages();
            }
            if (Globals.CommandMessages.Count == 0)
            {
                SetupCommandMessages();
            }
            // The test adapter command list follows the same empty-check rule; Seed runs only when
            // TACommands has no items.
            if (TestAdapterCommands.TACommands.Count == 0)
            {
                TestAdapterCommands.Seed();
            }


            if (Globals.KivStatusMessages.Count == 0)
            {
                SetupKivStatusMessages();
            }
            if (Globals.AlertIds.Count == 0)
            {
                SetupAlertIds();
            }
            if (Globals.AlertSources.Count == 0)
            {
                SetupAlertSources();
            }

            // Not guarded by a count check, so both info command objects are rebuilt on every call
            // and replace the instances held in the two fields.
            SetupKIVTestAdapterInfoCommands();
        }
    }
}
