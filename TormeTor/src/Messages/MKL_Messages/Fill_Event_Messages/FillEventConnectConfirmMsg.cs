/*
 * Decodes an incoming message whose first payload byte is exposed as Address and appended to the
 * base details text.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventConnectConfirmMsg : MessageBase
    {
        public byte Address { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Connect ConnectedValue Is: {Address}";

        public FillEventConnectConfirmMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // An empty payload leaves Address at 0, and bytes after the first are ignored.
            if (lstHexValues.Count > 0)
            {
                Address = lstHexValues[0];
            }
        }
    }
}
