/*
 * Builds the firmware version request, which has no payload, so CommandData is empty and
 * PayloadLength is zero. Its display name comes from the Globals.CommandMessages table.
 */
namespace TormeTor.Messages.TAM_Messages
{
    public class GetFirmwareVersionRequestMsg : CommandMsg
    {
        public GetFirmwareVersionRequestMsg() : base(0x00)
        {
            CommandValue = Globals.GET_FW_VERSION_REQUEST_MID;
            CommandRouting = 0xEE;
            Name = Globals.CommandMessages[0xEA];
            PayloadLength = 0;
            CommandData = string.Empty;
        }
    }
}
