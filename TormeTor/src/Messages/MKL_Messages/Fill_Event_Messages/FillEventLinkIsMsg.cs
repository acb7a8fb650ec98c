/*
 * Decodes an incoming message whose first payload byte is exposed as LinkValue and appended to the
 * base details text.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventLinkIsMsg : MessageBase
    {
        public byte LinkValue { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Link Is: {LinkValue}";

        public FillEventLinkIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // An empty payload leaves LinkValue at 0, and any bytes after the first are ignored.
            if (lstHexValues.Count > 0)
            {
                LinkValue = lstHexValues[0];
            }
        }
    }
}
