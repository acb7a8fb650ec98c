/*
 * Decodes an incoming message whose first payload byte is exposed as MaxOutstanding and appended
 * to the base details text.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventMaxOutstandingIsMsg : MessageBase
    {
        public byte MaxOutstanding { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Max Outstanding Is: {MaxOutstanding}";

        public FillEventMaxOutstandingIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // An empty payload leaves MaxOutstanding at 0, and bytes past the first are ignored.
            if (lstHexValues.Count > 0)
            {
                MaxOutstanding = lstHexValues[0];
            }
        }
    }
}
