using System.Collections.Generic;
using System.Linq;
using TormeTor.Messages;

namespace TormeTor.Models
{
    public static class TestAdapterCommands
    {
        public static List<CommandMsg> TACommands = new List<CommandMsg>();

        public static void Seed()
        {
            TACommands.Clear();

            TACommands.Add(new CommandMsg(0x00) { Name = "Get Crypto Status", CommandValue = 0x65, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Set Cryptonet", CommandValue = 0x45, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x02) { Name = "Set Crypto Operation Mode", CommandValue = 0x42, CommandRouting = 0x30, Source = "Host", Destination = "Crypto", CommandData = "02 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "PG Interrogation Decrypt", CommandValue = 0x04, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "DE B0 D8 81 70 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "ID Reply Encrypt", CommandValue = 0x08, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "FB 00 3E C0 00 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Data Reply Encrypt", CommandValue = 0x09, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "81 70 29 3E 20 00" });
            TACommands.Add(new CommandMsg(0x0C) { Name = "PG Report Encrypt", CommandValue = 0x01, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "CA FE BA BE FA CE DB AD DE C8 FF EE" });
            TACommands.Add(new CommandMsg(0x0E) { Name = "PG Report Decrypt", CommandValue = 0x05, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00 00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Generate TRANSEC", CommandValue = 0x21, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "00 00 07 80 FD 00" });
            TACommands.Add(new CommandMsg(0x02) { Name = "TRANSEC Update ACK", CommandValue = 0xFF, CommandRouting = 0xFF, Source = "Host", Destination = "Crypto", CommandData = "03 20" });
            TACommands.Add(new CommandMsg(0x08) { Name = "Set Time of Day", CommandValue = 0x41, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Time of Day", CommandValue = 0x60, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Mission Data", CommandValue = 0x61, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Key and Fill Status", CommandValue = 0x62, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get Versions", CommandValue = 0x64, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Zeroize", CommandValue = 0x43, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Reset Crypto", CommandValue = 0x46, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Set Test Adapter Outputs", CommandValue = 0xE2, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x02) { Name = "Power Zeroize Pulse", CommandValue = 0xE5, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = "00 28" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Power Up With Zeroize Pulse", CommandValue = 0xE7, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x06) { Name = "Load Test Loop", CommandValue = 0xE8, CommandRouting = 0xEE, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00" });
            TACommands.Add(new CommandMsg(0x00) { Name = "User Defined Message", CommandValue = 0xF0, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Key Rollover", CommandValue = 0x40, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Run IBIT", CommandValue = 0x44, CommandRouting = 0x30, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x04) { Name = "PG Interrogation Encrypt", CommandValue = 0x00, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "02 1D 70 00" });
            TACommands.Add(new CommandMsg(0x00) { Name = "Get IBIT Results", CommandValue = 0x63, CommandRouting = 0x20, Source = "Host", Destination = "Crypto", CommandData = string.Empty });
            TACommands.Add(new CommandMsg(0x00) { Name = "Reply Decrypt", CommandValue = 0x0A, CommandRouting = 0x10, Source = "Host", Destination = "Crypto", CommandData = "00 00 00 00 00 00", PayloadLength = 6, MaxPayloadLength = 6 });

            TACommands = TACommands.OrderBy(ci => ci.Name).ToList();
        }
    }
}
