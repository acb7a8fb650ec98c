/*
 * Builds an empty user-defined message with no payload, fixed routing and names, and a preset
 * Crc16 of 0x04 * 256 + 0x57 = 0x0457 (1111) that is not derived from any data.
 */
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class SendManualMsg : CommandMsg
    {

        public SendManualMsg() : base(0x00)
        {
            PayloadLength = 0x00;           
            
            Name = "User Defined Message";
            CommandValue = Globals.MANUAL_MESSAGE;
            CommandRouting = 0x20;
            Source = "Host";
            Destination = "Crypto";
            MaxPayloadLength = 0x00;
            Crc16 = 0x04 * 256 + 0x57;
            CommandData = string.Empty;
        }
    }
}
