/*
 * Holds a static catalogue of preset CommandMsg entries, one for each named request. Seed rebuilds
 * the catalogue from scratch and sorts it by Name. Each entry fixes a command code from Globals, a
 * routing byte, the Host-to-Crypto direction, and default data bytes written as space-separated
 * hex in CommandData.
 */
using System.Collections.Generic;
using System.Linq;
using TormeTor.Messages;

namespace TormeTor.Models
{
    public static class TestAdapterCommands
    {
        /// <summary>
        /// Public and mutable, and empty until Seed runs. Seed replaces this reference at the end,
        /// so code holding the earlier list sees it cleared and refilled but not sorted.
        /// </summary>
        public static List<CommandMsg> TACommands = new List<CommandMsg>();

        /// <summary>
        /// Calling Seed again gives the same entries without duplicates, because the list is
        /// cleared first.
        /// </summary>
        public static void Seed()
        {
            TACommands.Clear();

            // CommandRouting takes five values in this catalogue. 0x10, 0x20 and 0x30 are spread
            // over most entries. 0xEE appears only on the outputs, zeroize-pulse, power-up and
            // loop entries, and 0xFF only on TRANSEC Update ACK.
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Crypto Status", CommandValue = Globals.GET_CRYPTO_STATUS_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Set Cryptonet", CommandValue = Globals.SET_CRYPTONET_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x02) { Name = "Set Crypto Operation Mode", CommandValue = Globals.SET_CRYPTO_OPERATING_MODE_MID, CommandRouting = 0x30, Source = "Host", Destination = "Crypto", CommandData = "02 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "PG Interrogation Decrypt", CommandValue = Globals.PG_INTERROGATION_DECRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "DE B0 D8 81 70 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "ID Reply Encrypt", CommandValue = Globals.ID_REPLY_ENCRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "FB 00 3E C0 00 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Data Reply Encrypt", CommandValue = Globals.DATA_REPLY_ENCRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "81 70 29 3E 20 00" });
            TACommands.Add(new CommandMsg(0x0C) { Name = "PG Report Encrypt", CommandValue = Globals.PG_REPORT_ENCRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "CA FE BA BE FA CE DB AD DE C8 FF EE" });
            TACommands.Add(new CommandMsg(0x0E) { Name = "PG Report Decrypt", CommandValue = Globals.PG_REPORT_DECRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00 00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Generate TRANSEC", CommandValue = Globals.GENERATE_TRANSEC_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "00 00 07 80 FD 00" });
            TACommands.Add(new CommandMsg(0x02) { Name = "TRANSEC Update ACK", CommandValue = Globals.TRANSEC_UPDATE_ACK_MID, CommandRouting = 0xFF, Source = "Host", Destination = "Crypto", CommandData = "03 20" });
            // SET_TIME_OF_DAY_REQUEST_MID is also one of the codes MonitorDevice decodes, into
            // SetTimeOfDayMsg.
            TACommands.Add(new CommandMsg(0x08) { Name = "Set Time of Day", CommandValue = Globals.SET_TIME_OF_DAY_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Time of Day", CommandValue = Globals.GET_TIME_OF_DAY_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Mission Data", CommandValue = Globals.GET_MISSION_DATA_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Key and Fill Status", CommandValue = Globals.GET_KEY_AND_FILL_STATUS_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Versions", CommandValue = Globals.GET_VERSIONS_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Zeroize", CommandValue = Globals.ZEROIZE_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Reset Crypto", CommandValue = Globals.RESET_CRYPTO_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Set Test Adapter Outputs", CommandValue = Globals.SET_OUTPUTS_MID, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x02) { Name = "Power Zeroize Pulse", CommandValue = Globals.ZEROIZE_PULSE_MID, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = "00 28" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Power Up With Zeroize Pulse", CommandValue = Globals.POWER_UP_WITH_ZERO_PULSE_MID, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Load Test Loop", CommandValue = Globals.GO_NO_GO_LOOP_MID, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00" });
            // TestAdapterDevice.SendCommand recognizes this entry by the Name "User Defined
            // Message" and skips the payload-length check for it, so changing this name changes
            // that behaviour.
            TACommands.Add(new CommandMsg(0x00) { Name = "User Defined Message", CommandValue = Globals.MANUAL_MESSAGE, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Key Rollover", CommandValue = Globals.KEY_ROLLOVER_REQUEST, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Run IBIT", CommandValue = Globals.RUN_IBIT_REQUEST_MID, CommandRouting = 0x30, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            // MonitorDevice maps this same code to PGInterrogationEncryptRequestMsg when such a
            // message appears on the monitor port.
            TACommands.Add(new CommandMsg(0x04) { Name = "PG Interrogation Encrypt", CommandValue = Globals.PG_INTERROGATION_ENCRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "02 1D 70 00" });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get IBIT Results", CommandValue = Globals.GET_IBIT_RESULTS_REQUEST_MID, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            // The only entry that sets PayloadLength and MaxPayloadLength explicitly, both to 6,
            // matching its six data bytes. MaxPayloadLength is the value SendCommand quotes in its
            // length error.
            TACommands.Add(new CommandMsg(0x00) { Name = "Reply Decrypt", CommandValue = Globals.REPLY_DECRYPT_REQUEST_MID, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00", PayloadLength = 6, MaxPayloadLength = 6 });

            // OrderBy uses the default culture-sensitive string comparison. For example, "Data
            // Reply Encrypt" comes before "Generate TRANSEC".
            TACommands = TACommands.OrderBy(ci => ci.Name).ToList();
        }
    }
}
