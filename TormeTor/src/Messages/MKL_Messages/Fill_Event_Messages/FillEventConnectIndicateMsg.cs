/*
 * Wraps an incoming message that has no decoded payload, so its details text is the base text
 * unchanged.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventConnectIndicateMsg : MessageBase
    {
        public override string MessageDetails => base.MessageDetails;

        public FillEventConnectIndicateMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
        }
    }
}
