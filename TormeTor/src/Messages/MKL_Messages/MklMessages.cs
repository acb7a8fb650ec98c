/*
 * Builds lookup tables that turn 16-bit MKL message identifiers into display names, plus a sorted
 * list of command messages ready to send. The identifiers are constants numbered 1 to 212 in four
 * consecutive blocks. SetupMklMessageDefinitions fills one dictionary per block and then merges
 * the four into MklMessageDefinitions. SetupMklMessageList reads names from that merged table, so
 * it must run afterwards or its first lookup throws KeyNotFoundException. A separate FillMode enum
 * gets its names from a table that SetupMklFillModeDefinitions fills and GetFillMode reads. All
 * state is in public static fields, shared by every caller, with no lock around any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeTor.Messages.MKL_Messages
{
    /// <summary>
    /// Static class, so it is never instantiated. Every dictionary and list below starts empty and
    /// gets content only when its setup method runs. Code that reads a table before its setup
    /// method has run sees no entries, and an indexer lookup on it throws KeyNotFoundException.
    /// </summary>
    public static class MklMessages
    {
        /// <summary>
        /// Merged table of all four category tables, holding 212 entries after setup (39 + 67 + 69
        /// + 37). SetupMklMessageDefinitions replaces this field with a new Dictionary object
        /// rather than filling the existing one in place. Read the field after setup instead of
        /// keeping a reference from before it.
        /// </summary>
        public static Dictionary<UInt16, String> MklMessageDefinitions = new Dictionary<UInt16, String>();
        /// <summary>
        /// Holds the Fill block, identifiers 40 to 106, which is 67 entries. Keys are the constants
        /// and values are the display text.
        /// </summary>
        public static Dictionary<UInt16, String> MklFillMessageDefinitions = new Dictionary<UInt16, String>();
        /// <summary>
        /// Holds the AppEvents block, identifiers 107 to 175, which is 69 entries.
        /// </summary>
        public static Dictionary<UInt16, String> MklAppEventMessageDefinitions = new Dictionary<UInt16, String>();
        /// <summary>
        /// Holds the FillEvents block, identifiers 176 to 212, which is 37 entries.
        /// </summary>
        public static Dictionary<UInt16, String> MklFillEventMessageDefinitions = new Dictionary<UInt16, String>();
        /// <summary>
        /// Holds identifiers 1 to 39 (39 entries), covering both the Transparent and the
        /// Terminating-only groups declared below.
        /// </summary>
        public static Dictionary<UInt16, String> MklOtherMessageDefinitions = new Dictionary<UInt16, String>();

        //Transparent
        public const ushort JAPPID_BAUD_IS = 1;
        /// <summary>
        /// The constants run from 1 to 212 with no gaps and no repeats across all four blocks, so
        /// each identifier lands in exactly one category table. A new constant needs a value not
        /// already used. If two constants share a value but carry different names, the merge in
        /// SetupMklMessageDefinitions throws ArgumentException.
        /// </summary>
        public const ushort JAPPID_MODE_IS = 2;
        public const ushort JAPPID_WAKEUP_IS = 3;
        public const ushort JAPPID_CTS_IS = 4;
        /// <summary>
        /// Identifiers 5 to 9 name one line each, B through F. For every line the Fill block has a
        /// set, float and get command (for example 60, 61 and 62 for line B), and the FillEvents
        /// block has a matching entry at this value plus 175 (5 becomes 180, 9 becomes 184).
        /// </summary>
        public const ushort JAPPID_LINE_B_IS = 5;
        public const ushort JAPPID_LINE_C_IS = 6;
        public const ushort JAPPID_LINE_D_IS = 7;
        public const ushort JAPPID_LINE_E_IS = 8;
        public const ushort JAPPID_LINE_F_IS = 9;
        /// <summary>
        /// Identifiers 10 and 11 close the Transparent group, which is 1 to 11. Their FillEvents
        /// counterparts are 185 and 186, again this value plus 175.
        /// </summary>
        public const ushort JAPPID_LATCHED_0_ARE = 10;
        public const ushort JAPPID_LATCHED_1_ARE = 11;

        //Terminating only
        public const ushort JAPPID_MY_ADDRESS_IS = 12;
        /// <summary>
        /// The Terminating-only group is 12 to 39. In SetupMklMessageDefinitions it goes into the
        /// same Other table as the Transparent group, so the table itself does not distinguish the
        /// two.
        /// </summary>
        public const ushort JAPPID_OTHER_ADDRESS_IS = 13;
        public const ushort JAPPID_MAX_FRAME_TRANSMIT_COUNT_IS = 14;
        public const ushort JAPPID_MAX_OUTSTANDING_IS = 15;
        /// <summary>
        /// The three timer entries 16, 17 and 18 each have a set/get pair in the Fill block (87 to
        /// 92) and a FillEvents counterpart (191 to 193).
        /// </summary>
        public const ushort JAPPID_T1_INITIAL_IS = 16;
        public const ushort JAPPID_T1_IS = 17;
        public const ushort JAPPID_T2_IS = 18;
        public const ushort JAPPID_COURTESY_DELAY_IS = 19;
        public const ushort JAPPID_MY_TURN_IS = 20;
        public const ushort JAPPID_READY_IS = 21;
        public const ushort JAPPID_LINK_IS = 22;
        /// <summary>
        /// Identifiers 23 to 29 are the connect and disconnect results. Each one plus 175 gives its
        /// FillEvents counterpart: 23 becomes 198 and 29 becomes 204.
        /// </summary>
        public const ushort JAPPID_CONNECT_CONFIRM = 23;
        public const ushort JAPPID_CONNECT_INDICATE = 24;
        public const ushort JAPPID_CONNECT_REQUEST_RESULT = 25;
        /// <summary>
        /// Identifier 26 pairs with FillEvents 201. The Fill block offers the query 104 for it.
        /// </summary>
        public const ushort JAPPID_CONNECTED_IS = 26;
        public const ushort JAPPID_DISCONNECT_CONFIRM = 27;
        public const ushort JAPPID_DISCONNECT_INDICATE = 28;
        public const ushort JAPPID_DISCONNECT_REQUEST_RESULT = 29;
        /// <summary>
        /// Identifiers 30 and 31 have no FillEvents counterpart, so the plus-175 rule stops at 29.
        /// From 32 onward the FillEvents value is this value plus 173: 32 becomes 205, 33 becomes
        /// 206, and 39 becomes 212.
        /// </summary>
        public const ushort JAPPID_KEY_FILL_INDICATE = 30;
        public const ushort JAPPID_KEY_ISSUE_INDICATE = 31;
        /// <summary>
        /// Identifier 32 pairs with FillEvents 205, whose constant and display text drop the word
        /// Data. Lookups go by number, so the text difference does not affect them.
        /// </summary>
        public const ushort JAPPID_DATA_TRANSFER_INDICATE = 32;
        public const ushort JAPPID_TRANSFER_COMPLETE = 33;
        public const ushort JAPPID_TRANSFER_CANCELED = 34;
        public const ushort JAPPID_TRANSFER_REQUEST_RESULT = 35;
        /// <summary>
        /// Identifier 36 pairs with FillEvents 209. The Fill block offers the query 105 for it.
        /// </summary>
        public const ushort JAPPID_TRANSFER_AVAILABLE_IS = 36;
        public const ushort JAPPID_READY_INDICATE = 37;
        public const ushort JAPPID_SEND_RESULT = 38;
        /// <summary>
        /// Identifier 39 is the last in the Other range. The Fill block starts at 40 immediately
        /// after it, which keeps the ranges disjoint.
        /// </summary>
        public const ushort JAPPID_RECEIVE_INDICATE = 39;

        //Commands
        //JAPPID_SET_BAUD
        public const ushort JAPPID_FILL_SET_BAUD = 40;
        //JAPPID_GET_BAUD
        public const ushort JAPPID_FILL_GET_BAUD = 41;
        //JAPPID_SET_ALL_OFF
        public const ushort JAPPID_FILL_SET_ALL_OFF = 42;
        //JAPPID_SET_DS101
        public const ushort JAPPID_FILL_SET_DS101 = 43;
        //JAPPID_SET_DS102
        public const ushort JAPPID_FILL_SET_DS102 = 44;
        //JAPPID_SET_RS232
        public const ushort JAPPID_FILL_SET_RS232 = 45;
        //JAPPID_GET_MODE
        public const ushort JAPPID_FILL_GET_MODE = 46;
        //JAPPID_SET_STOP_BITS
        public const ushort JAPPID_FILL_SET_STOP_BITS = 47;
        //JAPPID_SET_PARITY
        public const ushort JAPPID_FILL_SET_PARITY = 48;
        //JAPPID_SET_DATA_BITS
        public const ushort JAPPID_FILL_SET_DATA_BITS = 49;
        //JAPPID_SET_LED
        public const ushort JAPPID_FILL_SET_LED = 50;
        //JAPPID_SET_INVERTED_POLARITY
        public const ushort JAPPID_FILL_SET_INVERTED_POLARITY = 51;
        //JAPPID_SET_WAKEUP
        public const ushort JAPPID_FILL_SET_WAKEUP = 52;
        //JAPPID_FLOAT_WAKEUP
        public const ushort JAPPID_FILL_FLOAT_WAKEUP = 53;
        //JAPPID_GET_WAKEUP
        public const ushort JAPPID_FILL_GET_WAKEUP = 54;
        //JAPPID_SET_CTS
        public const ushort JAPPID_FILL_SET_CTS = 55;
        //JAPPID_GET_CTS
        public const ushort JAPPID_FILL_GET_CTS = 56;
        //JAPPID_SET_AUTO_CTS
        public const ushort JAPPID_FILL_SET_AUTO_CTS = 57;
        //JAPPID_SET_DATA_ON_B
        public const ushort JAPPID_FILL_SET_DATA_ON_B = 58;
        //JAPPID_SET_DATA_ON_D
        public const ushort JAPPID_FILL_SET_DATA_ON_D = 59;
        //JAPPID_SET_LINE_B
        public const ushort JAPPID_FILL_SET_LINE_B = 60;
        //JAPPID_FLOAT_LINE_B
        public const ushort JAPPID_FILL_FLOAT_LINE_B = 61;
        //JAPPID_GET_LINE_B
        public const ushort JAPPID_FILL_GET_LINE_B = 62;
        //JAPPID_SET_LINE_C
        public const ushort JAPPID_FILL_SET_LINE_C = 63;
        //JAPPID_FLOAT_LINE_C
        public const ushort JAPPID_FILL_FLOAT_LINE_C = 64;
        //JAPPID_GET_LINE_C
        public const ushort JAPPID_FILL_GET_LINE_C = 65;
        //JAPPID_SET_LINE_D
        public const ushort JAPPID_FILL_SET_LINE_D = 66;
        //JAPPID_FLOAT_LINE_D
        public const ushort JAPPID_FILL_FLOAT_LINE_D = 67;
        //JAPPID_GET_LINE_D
        public const ushort JAPPID_FILL_GET_LINE_D = 68;
        //JAPPID_SET_LINE_E
        public const ushort JAPPID_FILL_SET_LINE_E = 69;
        //JAPPID_FLOAT_LINE_E
        public const ushort JAPPID_FILL_FLOAT_LINE_E = 70;
        //JAPPID_GET_LINE_E
        public const ushort JAPPID_FILL_GET_LINE_E = 71;
        //JAPPID_SET_LINE_F
        public const ushort JAPPID_FILL_SET_LINE_F = 72;
        //JAPPID_FLOAT_LINE_F
        public const ushort JAPPID_FILL_FLOAT_LINE_F = 73;
        //JAPPID_GET_LINE_F
        public const ushort JAPPID_FILL_GET_LINE_F = 74;
        //JAPPID_CLEAR_LATCHED_0
        public const ushort JAPPID_FILL_CLEAR_LATCHED_0 = 75;
        //JAPPID_GET_LATCHED_0
        public const ushort JAPPID_FILL_GET_LATCHED_0 = 76;
        //JAPPID_CLEAR_LATCHED_1
        public const ushort JAPPID_FILL_CLEAR_LATCHED_1 = 77;
        //JAPPID_GET_LATCHED_1
        public const ushort JAPPID_FILL_GET_LATCHED_1 = 78;
        //JAPPID_SET_MY_ADDRESS
        public const ushort JAPPID_FILL_SET_MY_ADDRESS = 79;
        //JAPPID_GET_MY_ADDRESS
        public const ushort JAPPID_FILL_GET_MY_ADDRESS = 80;
        //JAPPID_SET_OTHER_ADDRESS
        public const ushort JAPPID_FILL_SET_OTHER_ADDRESS = 81;
        //JAPPID_GET_OTHER_ADDRESS
        public const ushort JAPPID_FILL_GET_OTHER_ADDRESS = 82;
        //JAPPID_SET_MAX_FRAME_TRANSMIT_COUNT
        public const ushort JAPPID_FILL_SET_MAX_FRAME_TRANSMIT_COUNT = 83;
        //JAPPID_GET_MAX_FRAME_TRANSMIT_COUNT
        public const ushort JAPPID_FILL_GET_MAX_FRAME_TRANSMIT_COUNT = 84;
        //JAPPID_SET_MAX_OUTSTANDING
        public const ushort JAPPID_FILL_SET_MAX_OUTSTANDING = 85;
        //JAPPID_GET_MAX_OUTSTANDING
        public const ushort JAPPID_FILL_GET_MAX_OUTSTANDING = 86;
        //JAPPID_SET_T1_INITIAL
        public const ushort JAPPID_FILL_SET_T1_INITIAL = 87;
        //JAPPID_GET_T1_INITIAL
        public const ushort JAPPID_FILL_GET_T1_INITIAL = 88;
        //JAPPID_SET_T1
        public const ushort JAPPID_FILL_SET_T1 = 89;
        //JAPPID_GET_T1
        public const ushort JAPPID_FILL_GET_T1 = 90;
        //JAPPID_SET_T2
        public const ushort JAPPID_FILL_SET_T2 = 91;
        //JAPPID_GET_T2
        public const ushort JAPPID_FILL_GET_T2 = 92;
        //JAPPID_SET_COURTESY_DELAY
        public const ushort JAPPID_FILL_SET_COURTESY_DELAY = 93;
        //JAPPID_GET_COURTESY_DELAY
        public const ushort JAPPID_FILL_GET_COURTESY_DELAY = 94;
        //JAPPID_SET_MY_TURN
        public const ushort JAPPID_FILL_SET_MY_TURN = 95;
        //JAPPID_GET_MY_TURN
        public const ushort JAPPID_FILL_GET_MY_TURN = 96;
        //JAPPID_SET_READY
        public const ushort JAPPID_FILL_SET_READY = 97;
        //JAPPID_GET_READY
        public const ushort JAPPID_FILL_GET_READY = 98;
        //JAPPID_SET_LINK
        public const ushort JAPPID_FILL_SET_LINK = 99;
        //JAPPID_GET_LINK
        public const ushort JAPPID_FILL_GET_LINK = 100;
        //JAPPID_CONNECT_REQUEST
        public const ushort JAPPID_FILL_CONNECT_REQUEST = 101;
        //JAPPID_DISCONNECT_REQUEST
        public const ushort JAPPID_FILL_DISCONNECT_REQUEST = 102;
        //JAPPID_TRANSFER_REQUEST
        public const ushort JAPPID_FILL_TRANSFER_REQUEST = 103;
        //JAPPID_IS_CONNECTED
        public const ushort JAPPID_FILL_IS_CONNECTED = 104;
        //JAPPID_IS_TRANSFER_AVAILABLE
        public const ushort JAPPID_FILL_IS_TRANSFER_AVAILABLE = 105;
        //JAPPID_SEND
        public const ushort JAPPID_FILL_SEND = 106;
        //JAPPID_SET_BAUD
        public const ushort JAPPID_APPEVENTS_SET_BAUD = 107;
        //JAPPID_GET_BAUD
        public const ushort JAPPID_APPEVENTS_GET_BAUD = 108;
        //JAPPID_SET_ALL_OFF
        public const ushort JAPPID_APPEVENTS_SET_ALL_OFF = 109;
        //JAPPID_SET_DS101
        public const ushort JAPPID_APPEVENTS_SET_DS101 = 110;
        //JAPPID_SET_DS102
        public const ushort JAPPID_APPEVENTS_SET_DS102 = 111;
        //JAPPID_SET_RS232
        public const ushort JAPPID_APPEVENTS_SET_RS232 = 112;
        //JAPPID_GET_MODE
        public const ushort JAPPID_APPEVENTS_GET_MODE = 113;
        //JAPPID_SET_STOP_BITS
        public const ushort JAPPID_APPEVENTS_SET_STOP_BITS = 114;
        //JAPPID_SET_PARITY
        public const ushort JAPPID_APPEVENTS_SET_PARITY = 115;
        //JAPPID_SET_DATA_BITS
        public const ushort JAPPID_APPEVENTS_SET_DATA_BITS = 116;
        //JAPPID_SET_LED
        public const ushort JAPPID_APPEVENTS_SET_LED = 117;
        //JAPPID_SET_INVERTED_POLARITY
        public const ushort JAPPID_APPEVENTS_SET_INVERTED_POLARITY = 118;
        //JAPPID_SET_WAKEUP
        public const ushort JAPPID_APPEVENTS_SET_WAKEUP = 119;
        //JAPPID_FLOAT_WAKEUP
        public const ushort JAPPID_APPEVENTS_FLOAT_WAKEUP = 120;
        //JAPPID_GET_WAKEUP
        public const ushort JAPPID_APPEVENTS_GET_WAKEUP = 121;
        //JAPPID_SET_CTS
        public const ushort JAPPID_APPEVENTS_SET_CTS = 122;
        //JAPPID_GET_CTS
        public const ushort JAPPID_APPEVENTS_GET_CTS = 123;
        //JAPPID_SET_AUTO_CTS
        public const ushort JAPPID_APPEVENTS_SET_AUTO_CTS = 124;
        //JAPPID_SET_DATA_ON_B
        public const ushort JAPPID_APPEVENTS_SET_DATA_ON_B = 125;
        //JAPPID_SET_DATA_ON_D
        public const ushort JAPPID_APPEVENTS_SET_DATA_ON_D = 126;
        //JAPPID_SET_LINE_B
        public const ushort JAPPID_APPEVENTS_SET_LINE_B = 127;
        //JAPPID_FLOAT_LINE_B
        public const ushort JAPPID_APPEVENTS_FLOAT_LINE_B = 128;
        //JAPPID_GET_LINE_B
        public const ushort JAPPID_APPEVENTS_GET_LINE_B = 129;
        //JAPPID_SET_LINE_C
        public const ushort JAPPID_APPEVENTS_SET_LINE_C = 130;
        //JAPPID_FLOAT_LINE_C
        public const ushort JAPPID_APPEVENTS_FLOAT_LINE_C = 131;
        //JAPPID_GET_LINE_C
        public const ushort JAPPID_APPEVENTS_GET_LINE_C = 132;
        //JAPPID_SET_LINE_D
        public const ushort JAPPID_APPEVENTS_SET_LINE_D = 133;
        //JAPPID_FLOAT_LINE_D
        public const ushort JAPPID_APPEVENTS_FLOAT_LINE_D = 134;
        //JAPPID_GET_LINE_D
        public const ushort JAPPID_APPEVENTS_GET_LINE_D = 135;
        //JAPPID_SET_LINE_E
        public const ushort JAPPID_APPEVENTS_SET_LINE_E = 136;
        //JAPPID_FLOAT_LINE_E
        public const ushort JAPPID_APPEVENTS_FLOAT_LINE_E = 137;
        //JAPPID_GET_LINE_E
        public const ushort JAPPID_APPEVENTS_GET_LINE_E = 138;
        //JAPPID_SET_LINE_F
        public const ushort JAPPID_APPEVENTS_SET_LINE_F = 139;
        //JAPPID_FLOAT_LINE_F
        public const ushort JAPPID_APPEVENTS_FLOAT_LINE_F = 140;
        //JAPPID_GET_LINE_F
        public const ushort JAPPID_APPEVENTS_GET_LINE_F = 141;
        //JAPPID_CLEAR_LATCHED_0
        public const ushort JAPPID_APPEVENTS_CLEAR_LATCHED_0 = 142;
        //JAPPID_GET_LATCHED_0
        public const ushort JAPPID_APPEVENTS_GET_LATCHED_0 = 143;
        //JAPPID_CLEAR_LATCHED_1
        public const ushort JAPPID_APPEVENTS_CLEAR_LATCHED_1 = 144;
        //JAPPID_GET_LATCHED_1
        public const ushort JAPPID_APPEVENTS_GET_LATCHED_1 = 145;
        //JAPPID_SET_MY_ADDRESS
        public const ushort JAPPID_APPEVENTS_SET_MY_ADDRESS = 146;
        //JAPPID_GET_MY_ADDRESS
        public const ushort JAPPID_APPEVENTS_GET_MY_ADDRESS = 147;
        //JAPPID_SET_OTHER_ADDRESS
        public const ushort JAPPID_APPEVENTS_SET_OTHER_ADDRESS = 148;
        //JAPPID_GET_OTHER_ADDRESS
        public const ushort JAPPID_APPEVENTS_GET_OTHER_ADDRESS = 149;
        //JAPPID_SET_MAX_FRAME_TRANSMIT_COUNT
        public const ushort JAPPID_APPEVENTS_SET_MAX_FRAME_TRANSMIT_COUNT = 150;
        //JAPPID_GET_MAX_FRAME_TRANSMIT_COUNT
        public const ushort JAPPID_APPEVENTS_GET_MAX_FRAME_TRANSMIT_COUNT = 151;
        //JAPPID_SET_MAX_OUTSTANDING
        public const ushort JAPPID_APPEVENTS_SET_MAX_OUTSTANDING = 152;
        //JAPPID_GET_MAX_OUTSTANDING
        public const ushort JAPPID_APPEVENTS_GET_MAX_OUTSTANDING = 153;
        //JAPPID_SET_T1_INITIAL
        public const ushort JAPPID_APPEVENTS_SET_T1_INITIAL = 154;
        //JAPPID_GET_T1_INITIAL
        public const ushort JAPPID_APPEVENTS_GET_T1_INITIAL = 155;
        //JAPPID_SET_T1
        public const ushort JAPPID_APPEVENTS_SET_T1 = 156;
        //JAPPID_GET_T1
        public const ushort JAPPID_APPEVENTS_GET_T1 = 157;
        //JAPPID_SET_T2
        public const ushort JAPPID_APPEVENTS_SET_T2 = 158;
        //JAPPID_GET_T2
        public const ushort JAPPID_APPEVENTS_GET_T2 = 159;
        //JAPPID_SET_COURTESY_DELAY
        public const ushort JAPPID_APPEVENTS_SET_COURTESY_DELAY = 160;
        //JAPPID_GET_COURTESY_DELAY
        public const ushort JAPPID_APPEVENTS_GET_COURTESY_DELAY = 161;
        //JAPPID_SET_MY_TURN
        public const ushort JAPPID_APPEVENTS_SET_MY_TURN = 162;
        //JAPPID_GET_MY_TURN
        public const ushort JAPPID_APPEVENTS_GET_MY_TURN = 163;
        //JAPPID_SET_READY
        public const ushort JAPPID_APPEVENTS_SET_READY = 164;
        //JAPPID_GET_READY
        public const ushort JAPPID_APPEVENTS_GET_READY = 165;
        //JAPPID_SET_LINK
        public const ushort JAPPID_APPEVENTS_SET_LINK = 166;
        //JAPPID_GET_LINK
        public const ushort JAPPID_APPEVENTS_GET_LINK = 167;
        //JAPPID_CONNECT_REQUEST
        public const ushort JAPPID_APPEVENTS_CONNECT_REQUEST = 168;
        //JAPPID_DISCONNECT_REQUEST
        public const ushort JAPPID_APPEVENTS_DISCONNECT_REQUEST = 169;
        //JAPPID_KEY_TRANSFER_REQUEST
        public const ushort JAPPID_APPEVENTS_KEY_TRANSFER_REQUEST = 170;
        //JAPPID_DATA_TRANSFER_REQUEST
        public const ushort JAPPID_APPEVENTS_DATA_TRANSFER_REQUEST = 171;
        //NOT JAPPID_IS_CONNECTED
        public const ushort JAPPID_APPEVENTS_IS_CONNECTED = 172;
        //NOT JAPPID_IS_TRANSFER_AVAILABLE
        public const ushort JAPPID_APPEVENTS_IS_TRANSFER_AVAILABLE = 173;
        //JAPPID_SEND_KEY
        public const ushort JAPPID_APPEVENTS_SEND_KEY = 174;
        //JAPPID_SEND_DATA
        public const ushort JAPPID_APPEVENTS_SEND_DATA = 175;

        //Responses
        //JAPPID_BAUD_IS_IND
        public const ushort JAPPID_FILLEVENTS_BAUD_IS = 176;
        //JAPPID_MODE_IS_IND
        public const ushort JAPPID_FILLEVENTS_MODE_IS = 177;
        //JAPPID_WAKEUP_IS_IND
        public const ushort JAPPID_FILLEVENTS_WAKEUP_IS = 178;
        //JAPPID_CTS_IS_IND
        public const ushort JAPPID_FILLEVENTS_CTS_IS = 179;
        //JAPPID_LINE_B_IS_IND
        public const ushort JAPPID_FILLEVENTS_LINE_B_IS = 180;
        //JAPPID_LINE_C_IS_IND
        public const ushort JAPPID_FILLEVENTS_LINE_C_IS = 181;
        //JAPPID_LINE_D_IS_IND
        public const ushort JAPPID_FILLEVENTS_LINE_D_IS = 182;
        //JAPPID_LINE_E_IS_IND
        public const ushort JAPPID_FILLEVENTS_LINE_E_IS = 183;
        //JAPPID_LINE_F_IS_IND
        public const ushort JAPPID_FILLEVENTS_LINE_F_IS = 184;
        //JAPPID_LATCHED_0_ARE_IND
        public const ushort JAPPID_FILLEVENTS_LATCHED_0_ARE = 185;
        //JAPPID_LATCHED_1_ARE_IND
        public const ushort JAPPID_FILLEVENTS_LATCHED_1_ARE = 186;
        //NOT JAPPID_MY_ADDRESS_IS_IND
        public const ushort JAPPID_FILLEVENTS_MY_ADDRESS_IS = 187;
        //NOT JAPPID_OTHER_ADDRESS_IS_IND
        public const ushort JAPPID_FILLEVENTS_OTHER_ADDRESS_IS = 188;
        //NOT JAPPID_MAX_FRAME_TRANSMIT_COUNT_IS_IND
        public const ushort JAPPID_FILLEVENTS_MAX_FRAME_TRANSMIT_COUNT_IS = 189;
        //NOT JAPPID_MAX_OUTSTANDING_IS_IND
        public const ushort JAPPID_FILLEVENTS_MAX_OUTSTANDING_IS = 190;
        //NOT JAPPID_T1_INITIAL_IS_IND
        public const ushort JAPPID_FILLEVENTS_T1_INITIAL_IS = 191;
        //NOT JAPPID_T1_IS_IND
        public const ushort JAPPID_FILLEVENTS_T1_IS = 192;
        //NOT JAPPID_T2_IS_IND
        public const ushort JAPPID_FILLEVENTS_T2_IS = 193;
        //NOT JAPPID_COURTESY_DELAY_IS_IND
        public const ushort JAPPID_FILLEVENTS_COURTESY_DELAY_IS = 194;
        //NOT JAPPID_MY_TURN_IS_IND
        public const ushort JAPPID_FILLEVENTS_MY_TURN_IS = 195;
        //NOT JAPPID_READY_IS_IND
        public const ushort JAPPID_FILLEVENTS_READY_IS = 196;
        //NOT JAPPID_LINK_IS_IND
        public const ushort JAPPID_FILLEVENTS_LINK_IS = 197;
        //NOT JAPPID_CONNECT_CONFIRM_IND
        public const ushort JAPPID_FILLEVENTS_CONNECT_CONFIRM = 198;
        //NOT JAPPID_CONNECT_INDICATE_IND
        public const ushort JAPPID_FILLEVENTS_CONNECT_INDICATE = 199;
        //NOT JAPPID_CONNECT_REQUEST_RESULT_IND
        public const ushort JAPPID_FILLEVENTS_CONNECT_REQUEST_RESULT = 200;
        //NOT JAPPID_CONNECTED_IS_IND
        public const ushort JAPPID_FILLEVENTS_CONNECTED_IS = 201;
        //NOT JAPPID_DISCONNECT_CONFIRM_IND
        public const ushort JAPPID_FILLEVENTS_DISCONNECT_CONFIRM = 202;
        //NOT JAPPID_DISCONNECT_INDICATE_IND
        public const ushort JAPPID_FILLEVENTS_DISCONNECT_INDICATE = 203;
        //NOT JAPPID_DISCONNECT_REQUEST_RESULT_IND
        public const ushort JAPPID_FILLEVENTS_DISCONNECT_REQUEST_RESULT = 204;
        //NOT JAPPID_DATA_TRANSFER_INDICATE_IND
        public const ushort JAPPID_FILLEVENTS_TRANSFER_INDICATE = 205;
        //NOT JAPPID_TRANSFER_COMPLETE_IND
        public const ushort JAPPID_FILLEVENTS_TRANSFER_COMPLETE = 206;
        //NOT JAPPID_TRANSFER_CANCELED_IND
        public const ushort JAPPID_FILLEVENTS_TRANSFER_CANCELED = 207;
        //NOT JAPPID_TRANSFER_REQUEST_RESULT_IND
        public const ushort JAPPID_FILLEVENTS_TRANSFER_REQUEST_RESULT = 208;
        //NOT JAPPID_TRANSFER_AVAILABLE_IS_IND
        public const ushort JAPPID_FILLEVENTS_TRANSFER_AVAILABLE_IS = 209;
        //NOT JAPPID_READY_INDICATE_IND
        public const ushort JAPPID_FILLEVENTS_READY_INDICATE = 210;
        //NOT JAPPID_SEND_RESULT_IND
        public const ushort JAPPID_FILLEVENTS_SEND_RESULT = 211;
        //JAPPID_RECEIVE_INDICATE_IND
        public const ushort JAPPID_FILLEVENTS_RECEIVE_INDICATE = 212;

        /// <summary>
        /// Clears all five tables, refills the four category tables from the constants, and
        /// rebuilds the merged table from them. Because every table is cleared first, the method
        /// can be called more than once without a duplicate-key error from Add. It is the required
        /// first step before SetupMklMessageList.
        /// </summary>
        public static void SetupMklMessageDefinitions()
        {
            // This clears the object the field points to right now. The merge at the end then
            // points the field at a brand-new dictionary. Any reference to the merged table taken
            // before this call is left holding the cleared, empty object.
            MklMessageDefinitions.Clear();
            // The four category tables must be cleared before the Add calls below. Dictionary.Add
            // throws ArgumentException when the key is already present, so a second call without
            // these clears would fail on its first Add.
            MklOtherMessageDefinitions.Clear();
            MklFillMessageDefinitions.Clear();
            MklAppEventMessageDefinitions.Clear();
            MklFillEventMessageDefinitions.Clear();

            // The Other table gets 39 entries, one per constant from 1 to 39, in numeric order.
            // The key is the constant and the value is the text a caller would display.
            MklOtherMessageDefinitions.Add(JAPPID_BAUD_IS, "Baud Is");
            MklOtherMessageDefinitions.Add(JAPPID_MODE_IS, "Mode Is");
            MklOtherMessageDefinitions.Add(JAPPID_WAKEUP_IS, "Wakeup Is");
            MklOtherMessageDefinitions.Add(JAPPID_CTS_IS, "CTS Is");
            MklOtherMessageDefinitions.Add(JAPPID_LINE_B_IS, "Line B Is");
            MklOtherMessageDefinitions.Add(JAPPID_LINE_C_IS, "Line C Is");
            MklOtherMessageDefinitions.Add(JAPPID_LINE_D_IS, "Line D Is");
            MklOtherMessageDefinitions.Add(JAPPID_LINE_E_IS, "Line E Is");
            MklOtherMessageDefinitions.Add(JAPPID_LINE_F_IS, "Line F Is");
            MklOtherMessageDefinitions.Add(JAPPID_LATCHED_0_ARE, "Latched 0 Are");
            MklOtherMessageDefinitions.Add(JAPPID_LATCHED_1_ARE, "Latched 1 Are");
            // From here the entries come from the Terminating-only group (12 and up). They go into
            // the same table as the Transparent group above, with nothing to mark the boundary.
            MklOtherMessageDefinitions.Add(JAPPID_MY_ADDRESS_IS, "My Address Is");
            MklOtherMessageDefinitions.Add(JAPPID_OTHER_ADDRESS_IS, "Other Address Is");
            MklOtherMessageDefinitions.Add(JAPPID_MAX_FRAME_TRANSMIT_COUNT_IS, "Max Frame Transmit Count Is");
            MklOtherMessageDefinitions.Add(JAPPID_MAX_OUTSTANDING_IS, "Mas Outstanding Is");
            MklOtherMessageDefinitions.Add(JAPPID_T1_INITIAL_IS, "T1 Initial Is");
            MklOtherMessageDefinitions.Add(JAPPID_T1_IS, "T1 Is");
            MklOtherMessageDefinitions.Add(JAPPID_T2_IS, "T2 Is");
            MklOtherMessageDefinitions.Add(JAPPID_COURTESY_DELAY_IS, "Courtesy Delay Is");
            MklOtherMessageDefinitions.Add(JAPPID_MY_TURN_IS, "My Turn Is");
            MklOtherMessageDefinitions.Add(JAPPID_READY_IS, "Ready Is");
            MklOtherMessageDefinitions.Add(JAPPID_LINK_IS, "Link Is");
            MklOtherMessageDefinitions.Add(JAPPID_CONNECT_CONFIRM, "Connect Confirm");
            MklOtherMessageDefinitions.Add(JAPPID_CONNECT_INDICATE, "Connect Indicate");
            MklOtherMessageDefinitions.Add(JAPPID_CONNECT_REQUEST_RESULT, "Connect Request Result");
            MklOtherMessageDefinitions.Add(JAPPID_CONNECTED_IS, "Connected Is");
            MklOtherMessageDefinitions.Add(JAPPID_DISCONNECT_CONFIRM, "Disconnect Confirm");
            MklOtherMessageDefinitions.Add(JAPPID_DISCONNECT_INDICATE, "Disconnect Indicate");
            MklOtherMessageDefinitions.Add(JAPPID_DISCONNECT_REQUEST_RESULT, "Disconnect Request Result");
            // Keys 30 and 31 appear only in this table. Neither the Fill block nor the FillEvents
            // block has an entry with the same name.
            MklOtherMessageDefinitions.Add(JAPPID_KEY_FILL_INDICATE, "Key Fill Indicate");
            MklOtherMessageDefinitions.Add(JAPPID_KEY_ISSUE_INDICATE, "Key Issue Indicate");
            MklOtherMessageDefinitions.Add(JAPPID_DATA_TRANSFER_INDICATE, "Data Transfer Indicate");
            MklOtherMessageDefinitions.Add(JAPPID_TRANSFER_COMPLETE, "Transfer Complete");
            MklOtherMessageDefinitions.Add(JAPPID_TRANSFER_CANCELED, "Transfer Canceled");
            MklOtherMessageDefinitions.Add(JAPPID_TRANSFER_REQUEST_RESULT, "Transfer Request Result");
            MklOtherMessageDefinitions.Add(JAPPID_TRANSFER_AVAILABLE_IS, "Transfer Available Is");
            MklOtherMessageDefinitions.Add(JAPPID_READY_INDICATE, "Ready Indicate");
            MklOtherMessageDefinitions.Add(JAPPID_SEND_RESULT, "Send Result");
            // Key 39 is the final Other entry, so after this line the table holds 39 entries.
            MklOtherMessageDefinitions.Add(JAPPID_RECEIVE_INDICATE, "Receive Indicate");

            // The Fill table gets 67 entries, keys 40 to 106. Many of its texts match AppEvents
            // texts word for word; for example, "Set Baud" is the value for both 40 and 107. A
            // display name alone therefore does not identify a message; only the numeric key does.
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_BAUD, "Set Baud");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_BAUD, "Get Baud");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_ALL_OFF, "Set All Off");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_DS101, "Set DS101");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_DS102, "Set DS102");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_RS232, "Set RS232");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_MODE, "Get Mode");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_STOP_BITS, "Set Stop Bits");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_PARITY, "Set Parity");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_DATA_BITS, "Set Data Bits");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LED, "Set LED");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_INVERTED_POLARITY, "Set Inverted Polarity");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_WAKEUP, "Set Wakeup");
            MklFillMessageDefinitions.Add(JAPPID_FILL_FLOAT_WAKEUP, "Float Wakeup");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_WAKEUP, "Get Wakeup");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_CTS, "Set CTS");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_CTS, "Get CTS");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_AUTO_CTS, "Set Auto CTS");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_DATA_ON_B, "Set Data On B");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_DATA_ON_D, "Set Data On D");
            // Lines B to F each get three consecutive keys in the order set, float, get. Line B is
            // 60, 61, 62, and line F is 72, 73, 74.
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LINE_B, "Set Line B");
            MklFillMessageDefinitions.Add(JAPPID_FILL_FLOAT_LINE_B, "Float Line B");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LINE_B, "Get Line B");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LINE_C, "Set Line C");
            MklFillMessageDefinitions.Add(JAPPID_FILL_FLOAT_LINE_C, "Float Line C");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LINE_C, "Get Line C");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LINE_D, "Set Line D");
            MklFillMessageDefinitions.Add(JAPPID_FILL_FLOAT_LINE_D, "Float Line D");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LINE_D, "Get Line D");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LINE_E, "Set Line E");
            MklFillMessageDefinitions.Add(JAPPID_FILL_FLOAT_LINE_E, "Float Line E");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LINE_E, "Get Line E");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LINE_F, "Set Line F");
            MklFillMessageDefinitions.Add(JAPPID_FILL_FLOAT_LINE_F, "Float Line F");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LINE_F, "Get Line F");
            MklFillMessageDefinitions.Add(JAPPID_FILL_CLEAR_LATCHED_0, "Clear Latched 0");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LATCHED_0, "Get Latched 0");
            MklFillMessageDefinitions.Add(JAPPID_FILL_CLEAR_LATCHED_1, "Clear Latched 1");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LATCHED_1, "Get Latched 1");
            // From 79 to 100 the keys come in set/get pairs with the set at the odd number. For
            // example, Set My Address is 79 and Get My Address is 80. SetupMklMessageList takes
            // most of its entries from this run.
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_MY_ADDRESS, "Set My Address");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_MY_ADDRESS, "Get My Address");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_OTHER_ADDRESS, "Set Other Address");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_OTHER_ADDRESS, "Get Other Address");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_MAX_FRAME_TRANSMIT_COUNT, "Set Max Frame Transmit Count");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_MAX_FRAME_TRANSMIT_COUNT, "Get Max Frame Transmit Count");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_MAX_OUTSTANDING, "Set Max Outstanding");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_MAX_OUTSTANDING, "Get Max Outstanding");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_T1_INITIAL, "Set T1 Initial");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_T1_INITIAL, "Get T1 Initial");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_T1, "Set T1");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_T1, "Get T1");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_T2, "Set T2");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_T2, "Get T2");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_COURTESY_DELAY, "Set Courtesy Delay");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_COURTESY_DELAY, "Get Courtesy Delay");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_MY_TURN, "Set My Turn");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_MY_TURN, "Get My Turn");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_READY, "Set Ready");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_READY, "Get Ready");
            MklFillMessageDefinitions.Add(JAPPID_FILL_SET_LINK, "Set Link");
            MklFillMessageDefinitions.Add(JAPPID_FILL_GET_LINK, "Get Link");
            // Keys 101 to 105 are the request and query commands. Each has an Other identifier
            // named like its answer: 101 matches the connect results 23 to 25, and 104 matches 26.
            MklFillMessageDefinitions.Add(JAPPID_FILL_CONNECT_REQUEST, "Connect Request");
            MklFillMessageDefinitions.Add(JAPPID_FILL_DISCONNECT_REQUEST, "Disconnect Request");
            MklFillMessageDefinitions.Add(JAPPID_FILL_TRANSFER_REQUEST, "Transfer Request");
            MklFillMessageDefinitions.Add(JAPPID_FILL_IS_CONNECTED, "Is Connected");
            MklFillMessageDefinitions.Add(JAPPID_FILL_IS_TRANSFER_AVAILABLE, "Is Transfer Available");
            // Key 106 is the last Fill entry, bringing the table to 67 entries. AppEvents has no
            // single Send counterpart; it has a key variant (174) and a data variant (175).
            MklFillMessageDefinitions.Add(JAPPID_FILL_SEND, "Send");

            // The AppEvents table gets 69 entries, keys 107 to 175. From 107 up to 169, each key
            // equals its Fill counterpart plus 67: Fill 40 "Set Baud" becomes 107, and Fill 102
            // "Disconnect Request" becomes 169. After that the two blocks no longer line up one to
            // one.
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_BAUD, "Set Baud");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_BAUD, "Get Baud");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_ALL_OFF, "Set All Off");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_DS101, "Set DS101");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_DS102, "Set DS102");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_RS232, "Set RS232");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_MODE, "Get Mode");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_STOP_BITS, "Set Stop Bits");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_PARITY, "Set Parity");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_DATA_BITS, "Set Data Bits");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LED, "Set LED");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_INVERTED_POLARITY, "Set Inverted Polarity");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_WAKEUP, "Set Wakeup");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_FLOAT_WAKEUP, "Float Wakeup");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_WAKEUP, "Get Wakeup");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_CTS, "Set CTS");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_CTS, "Get CTS");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_AUTO_CTS, "Set Auto CTS");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_DATA_ON_B, "Set Data On B");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_DATA_ON_D, "Set Data On D");
            // Here too, lines B to F get set, float and get in that order. Each key is 67 above
            // its Fill counterpart, so Set Line B is 60 in Fill and 127 here.
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LINE_B, "Set Line B");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_FLOAT_LINE_B, "Float Line B");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LINE_B, "Get Line B");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LINE_C, "Set Line C");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_FLOAT_LINE_C, "Float Line C");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LINE_C, "Get Line C");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LINE_D, "Set Line D");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_FLOAT_LINE_D, "Float Line D");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LINE_D, "Get Line D");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LINE_E, "Set Line E");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_FLOAT_LINE_E, "Float Line E");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LINE_E, "Get Line E");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LINE_F, "Set Line F");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_FLOAT_LINE_F, "Float Line F");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LINE_F, "Get Line F");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_CLEAR_LATCHED_0, "Clear Latched 0");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LATCHED_0, "Get Latched 0");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_CLEAR_LATCHED_1, "Clear Latched 1");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LATCHED_1, "Get Latched 1");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_MY_ADDRESS, "Set My Address");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_MY_ADDRESS, "Get My Address");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_OTHER_ADDRESS, "Set Other Address");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_OTHER_ADDRESS, "Get Other Address");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_MAX_FRAME_TRANSMIT_COUNT, "Set Max Frame Transmit Count");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_MAX_FRAME_TRANSMIT_COUNT, "Get Max Frame Transmit Count");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_MAX_OUTSTANDING, "Set Max Outstanding");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_MAX_OUTSTANDING, "Get Max Outstanding");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_T1_INITIAL, "Set T1 Initial");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_T1_INITIAL, "Get T1 Initial");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_T1, "Set T1");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_T1, "Get T1");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_T2, "Set T2");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_T2, "Get T2");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_COURTESY_DELAY, "Set Courtesy Delay");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_COURTESY_DELAY, "Get Courtesy Delay");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_MY_TURN, "Set My Turn");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_MY_TURN, "Get My Turn");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_READY, "Set Ready");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_READY, "Get Ready");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SET_LINK, "Set Link");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_GET_LINK, "Get Link");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_CONNECT_REQUEST, "Connect Request");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_DISCONNECT_REQUEST, "Disconnect Request");
            // AppEvents splits the single Fill transfer request (103) into 170 for keys and 171
            // for data. From this point the plus-67 relation to the Fill block no longer holds.
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_KEY_TRANSFER_REQUEST, "Key Transfer Request");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_DATA_TRANSFER_REQUEST, "Data Transfer Request");
            // Keys 172 and 173 carry the same names as Fill keys 104 and 105 but sit 68 above
            // them, because of the extra transfer entry just before.
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_IS_CONNECTED, "Is Connected");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_IS_TRANSFER_AVAILABLE, "Is Transfer Available");
            // Keys 174 and 175 split the single Fill Send (106) into a key variant and a data
            // variant. Key 175 is the last AppEvents entry, giving 69 entries in all.
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SEND_KEY, "Send Key");
            MklAppEventMessageDefinitions.Add(JAPPID_APPEVENTS_SEND_DATA, "Send Data");

            // The FillEvents table gets 37 entries, keys 176 to 212. Each entry mirrors an Other
            // identifier: key 176 mirrors 1 (offset 175), and key 205 mirrors 32 (offset 173),
            // because Other 30 and 31 have no entry here.
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_BAUD_IS, "Baud Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_MODE_IS, "Mode Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_WAKEUP_IS, "Wakeup Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_CTS_IS, "CTS Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LINE_B_IS, "Line B Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LINE_C_IS, "Line C Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LINE_D_IS, "Line D Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LINE_E_IS, "Line E Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LINE_F_IS, "Line F Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LATCHED_0_ARE, "Latched 0 Are");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LATCHED_1_ARE, "Latched 1 Are");
            // Key 187 mirrors Other 12, still at offset 175, and the offset stays 175 through key
            // 204.
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_MY_ADDRESS_IS, "My Address Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_OTHER_ADDRESS_IS, "Other Address Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_MAX_FRAME_TRANSMIT_COUNT_IS, "Max Frame Transmit Count Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_MAX_OUTSTANDING_IS, "Max Outstanding Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_T1_INITIAL_IS, "T1 Initial Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_T1_IS, "T1 Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_T2_IS, "T2 Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_COURTESY_DELAY_IS, "Courtesy Delay Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_MY_TURN_IS, "My Turn Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_READY_IS, "Ready Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_LINK_IS, "Link Is");
            // Keys 198 to 204 mirror Other 23 to 29, the connect and disconnect results.
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_CONNECT_CONFIRM, "Connect Confirm");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_CONNECT_INDICATE, "Connect Indicate");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_CONNECT_REQUEST_RESULT, "Connect Request Result");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_CONNECTED_IS, "Connect Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_DISCONNECT_CONFIRM, "Disconnect Confirm");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_DISCONNECT_INDICATE, "Disconnect Indicate");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_DISCONNECT_REQUEST_RESULT, "Disconnect Request Result");
            // This is where the offset changes. Key 205 mirrors Other 32 at offset 173, since no
            // key here stands for Other 30 or 31.
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_TRANSFER_INDICATE, "Transfer Indicate");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_TRANSFER_COMPLETE, "Transfer Complete");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_TRANSFER_CANCELED, "Transfer Canceled");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_TRANSFER_REQUEST_RESULT, "Transfer Request Result");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_TRANSFER_AVAILABLE_IS, "Transfer Available Is");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_READY_INDICATE, "Ready Indicate");
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_SEND_RESULT, "Send Result");
            // Key 212 mirrors Other 39 and ends both the FillEvents table and the whole identifier
            // range.
            MklFillEventMessageDefinitions.Add(JAPPID_FILLEVENTS_RECEIVE_INDICATE, "Receive Indicate");

            // Enumerable.Union compares KeyValuePair items by default equality, so it drops a pair
            // only when both key and value equal an earlier pair. The four tables use disjoint key
            // ranges, so all 212 pairs survive, and ToDictionary copies them into a new Dictionary
            // assigned to the field. If two tables ever held the same key with different text,
            // Union would keep both pairs and ToDictionary would throw ArgumentException.
            MklMessageDefinitions = MklOtherMessageDefinitions.Union(MklFillMessageDefinitions).Union(MklAppEventMessageDefinitions).Union(MklFillEventMessageDefinitions).ToDictionary(k => k.Key, v => v.Value);
        }

        /// <summary>
        /// List of command messages ready to send. SetupMklMessageList fills it and then replaces
        /// it with a new, name-sorted List object, so keep no reference to it from before that
        /// call.
        /// </summary>
        public static List<MessageBase> MklCommandMessagesToSend = new List<MessageBase>();

        /// <summary>
        /// Builds 35 MessageBase entries, each for an identifier from the Fill block. Every entry
        /// gets its display name from the merged table, and the list is then sorted by that name.
        /// SetupMklMessageDefinitions must run first; otherwise the first indexer lookup throws
        /// KeyNotFoundException and the list is left partly built.
        /// </summary>
        public static void SetupMklMessageList()
        {
            // Clearing first stops a second call from doubling the entries. The list object
            // cleared here is the one the field points to now. The sort at the end assigns a new
            // list, so references taken before this call keep the emptied list.
            MklCommandMessagesToSend.Clear();
            // Each entry copies the constant into CommandValue and looks up Name through the
            // merged table. Because the lookup uses the indexer rather than TryGetValue, an
            // identifier with no table entry throws instead of producing an entry without a name.
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_BAUD], CommandValue = JAPPID_FILL_SET_BAUD, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_BAUD], CommandValue = JAPPID_FILL_GET_BAUD, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_ALL_OFF], CommandValue = JAPPID_FILL_SET_ALL_OFF, CommandData = String.Empty });
            // Entries are not added in numeric order: Set Wakeup (52) comes before Get Mode (46).
            // Insertion order does not matter because the list is sorted by Name at the end.
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_WAKEUP], CommandValue = JAPPID_FILL_SET_WAKEUP, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_MODE], CommandValue = JAPPID_FILL_GET_MODE, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_LED], CommandValue = JAPPID_FILL_SET_LED, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_FLOAT_WAKEUP], CommandValue = JAPPID_FILL_FLOAT_WAKEUP, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_WAKEUP], CommandValue = JAPPID_FILL_GET_WAKEUP, CommandData = String.Empty });
            // From here the entries follow the Fill set/get pairs from 79 to 100 in numeric order,
            // two lines per setting.
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_MY_ADDRESS], CommandValue = JAPPID_FILL_SET_MY_ADDRESS, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_MY_ADDRESS], CommandValue = JAPPID_FILL_GET_MY_ADDRESS, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_OTHER_ADDRESS], CommandValue = JAPPID_FILL_SET_OTHER_ADDRESS, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_OTHER_ADDRESS], CommandValue = JAPPID_FILL_GET_OTHER_ADDRESS, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_MAX_FRAME_TRANSMIT_COUNT], CommandValue = JAPPID_FILL_SET_MAX_FRAME_TRANSMIT_COUNT, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_MAX_FRAME_TRANSMIT_COUNT], CommandValue = JAPPID_FILL_GET_MAX_FRAME_TRANSMIT_COUNT, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_MAX_OUTSTANDING], CommandValue = JAPPID_FILL_SET_MAX_OUTSTANDING, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_MAX_OUTSTANDING], CommandValue = JAPPID_FILL_GET_MAX_OUTSTANDING, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_T1_INITIAL], CommandValue = JAPPID_FILL_SET_T1_INITIAL, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_T1_INITIAL], CommandValue = JAPPID_FILL_GET_T1_INITIAL, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_T1], CommandValue = JAPPID_FILL_SET_T1, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_T1], CommandValue = JAPPID_FILL_GET_T1, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_T2], CommandValue = JAPPID_FILL_SET_T2, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_T2], CommandValue = JAPPID_FILL_GET_T2, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_COURTESY_DELAY], CommandValue = JAPPID_FILL_SET_COURTESY_DELAY, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_COURTESY_DELAY], CommandValue = JAPPID_FILL_GET_COURTESY_DELAY, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_MY_TURN], CommandValue = JAPPID_FILL_SET_MY_TURN, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_MY_TURN], CommandValue = JAPPID_FILL_GET_MY_TURN, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_READY], CommandValue = JAPPID_FILL_SET_READY, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_READY], CommandValue = JAPPID_FILL_GET_READY, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_SET_LINK], CommandValue = JAPPID_FILL_SET_LINK, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_GET_LINK], CommandValue = JAPPID_FILL_GET_LINK, CommandData = String.Empty });
            // Keys 101 to 105 add the connect, disconnect, transfer and status requests. The other
            // Fill identifiers that do not appear in these lines (for example, 43 Set DS101 and
            // 106 Send) remain named in the tables but are not entries of this list.
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_CONNECT_REQUEST], CommandValue = JAPPID_FILL_CONNECT_REQUEST, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_DISCONNECT_REQUEST], CommandValue = JAPPID_FILL_DISCONNECT_REQUEST, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_TRANSFER_REQUEST], CommandValue = JAPPID_FILL_TRANSFER_REQUEST, CommandData = String.Empty });
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_IS_CONNECTED], CommandValue = JAPPID_FILL_IS_CONNECTED, CommandData = String.Empty });
            // This is the 35th and last entry before sorting.
            MklCommandMessagesToSend.Add(new MessageBase { Name = MklMessageDefinitions[JAPPID_FILL_IS_TRANSFER_AVAILABLE], CommandValue = JAPPID_FILL_IS_TRANSFER_AVAILABLE, CommandData = String.Empty });
            // OrderBy sorts on Name with the default string comparer and ToList creates a new list
            // that replaces the field. Since no two Names in the list are equal, the result
            // depends only on the text. It starts "Connect Request", "Disconnect Request", "Float
            // Wakeup", "Get Baud", places "Is Connected" after all "Get" names and before all
            // "Set" names, and ends with "Transfer Request".
            MklCommandMessagesToSend = MklCommandMessagesToSend.OrderBy(ci => ci.Name).ToList();

        }

        /// <summary>
        /// Fill-mode byte values. The low bits pick the base mode and bit 0x80 marks the shield
        /// pass-through variant. For example, 0x84 is 0x80 | 0x04, which is DS102 with
        /// pass-through. The base values 0x01, 0x02, 0x04 and 0x08 are single bits, but the enum
        /// has no Flags attribute. A combined value such as 0x03 has no member and no entry in
        /// MklFillModeDefinitions.
        /// </summary>
        public enum FillMode
        {
            /// <summary>
            /// ALL_OFF is 0, so default(FillMode) and any fill-mode field not yet assigned read as
            /// All Off, not Unknown.
            /// </summary>
            ALL_OFF = 0x00,				//<! Shield, pin 19 and pin 31-46 are all high impedance (Announced mode)
            RS232_NULL_MODEM = 0x01,			//<! RS232 with pin 20 and pin 37 cross-connected (Announced mode)
            DS101 = 0x02,					//<! DS-101 with pin 31 driving pin 37 (Announced mode)
            DS102 = 0x04,  					//<! DS-102 with pin 46 driving pin 37 (Announced mode)
            RS232 = 0x08,					//<! RS232 with pin 20 and pin 37 as standard (Announced mode)

            /// <summary>
            /// 0x80 on its own is ALL_OFF plus the pass-through bit. Each member from here to 0x88
            /// equals its base member from above with 0x80 added.
            /// </summary>
            ALL_OFF_WITH_SHIELD_PASS_THRU = 0x80,//<! Shield and BS2462 DCE Local V.24 pins have shield pass through
            RS232_NULL_MODEM_WITH_SHIELD_PASS_THRU = 0x81, //<! Shield and BS2462 DCE Local V.24 pins have shield pass through
            DS101_WITH_SHIELD_PASS_THRU = 0x82,			//<! Shield and BS2462 DCE Local V.24 pins have shield pass through
            DS102_WITH_SHIELD_PASS_THRU = 0x84, 			//<! Shield and BS2462 DCE Local V.24 pins have shield pass through
            RS232_WITH_SHIELD_PASS_THRU = 0x88,			//<! Shield and BS2462 DCE Local V.24 pins have shield pass through
            /// <summary>
            /// UNKNOWN is 0xFF, with every low bit set. A test that masks for 0x80 would therefore
            /// also report pass-through for it, so compare against UNKNOWN before doing any bit
            /// test.
            /// </summary>
            UNKNOWN = 0xFF			//<! mode unknown yet
        };

        /// <summary>
        /// Display names for the FillMode members. The table is empty until
        /// SetupMklFillModeDefinitions runs and is read through GetFillMode.
        /// </summary>
        public static Dictionary<FillMode, String> MklFillModeDefinitions = new Dictionary<FillMode, String>();

        /// <summary>
        /// Adds one entry for each of the 11 FillMode members. Unlike SetupMklMessageDefinitions,
        /// this method clears nothing first, so a second call throws ArgumentException on its first
        /// Add because ALL_OFF is already a key. Call it exactly once before any GetFillMode call.
        /// </summary>
        public static void SetupMklFillModeDefinitions()
        {
            // Keys are enum values, so a number read from the device and cast to FillMode finds
            // its text directly. For example, (FillMode)0x02 finds "DS-101".
            MklFillModeDefinitions.Add(FillMode.ALL_OFF, "All Off");
            MklFillModeDefinitions.Add(FillMode.RS232_NULL_MODEM, "RS-232 Null Modem");
            MklFillModeDefinitions.Add(FillMode.DS101, "DS-101");
            MklFillModeDefinitions.Add(FillMode.DS102, "DS-102");
            MklFillModeDefinitions.Add(FillMode.RS232, "RS-232");
            // Each pass-through name is its base name followed by " With Shield Pass Thru",
            // matching the 0x80 bit added to the base value.
            MklFillModeDefinitions.Add(FillMode.ALL_OFF_WITH_SHIELD_PASS_THRU, "All Off With Shield Pass Thru");
            MklFillModeDefinitions.Add(FillMode.RS232_NULL_MODEM_WITH_SHIELD_PASS_THRU, "RS-232 Null Modem With Shield Pass Thru");
            MklFillModeDefinitions.Add(FillMode.DS101_WITH_SHIELD_PASS_THRU, "DS-101 With Shield Pass Thru");
            MklFillModeDefinitions.Add(FillMode.DS102_WITH_SHIELD_PASS_THRU, "DS-102 With Shield Pass Thru");
            MklFillModeDefinitions.Add(FillMode.RS232_WITH_SHIELD_PASS_THRU, "RS-232 With Shield Pass Thru");
            // UNKNOWN gets an entry too, so GetFillMode(FillMode.UNKNOWN) returns "Unknown" rather
            // than throwing.
            MklFillModeDefinitions.Add(FillMode.UNKNOWN, "Unknown");
        }

        /// <summary>
        /// Its four members use the same words as the four category tables (Other, Fill, AppEvent,
        /// FillEvent). They take the implicit values 0 to 3.
        /// </summary>
        public enum MessageCategory
        {
            /// <summary>
            /// As the first member, Other has value 0 and is the default of the enum.
            /// </summary>
            Other,
            Fill,
            AppEvent,
            FillEvent
        }

        /// <summary>
        /// Returns the display text for a fill mode by indexing MklFillModeDefinitions. It gives no
        /// fallback text: it throws KeyNotFoundException if SetupMklFillModeDefinitions has not
        /// run, or if the value has no member, such as (FillMode)0x03.
        /// </summary>
        public static String GetFillMode(FillMode fm)
        {
            // Worked example: FillMode.DS102_WITH_SHIELD_PASS_THRU is 0x84, and the lookup returns
            // "DS-102 With Shield Pass Thru". For (FillMode)0x05 no key matches, so this line
            // throws.
            return MklFillModeDefinitions[fm];
        }
    }
}
