/*
 * Wraps an incoming message that carries no decoded payload, so it adds nothing to the base
 * details text.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventDisconnectIndicateMsg : MessageBase
    {
        public override string MessageDetails => base.MessageDetails;

        public FillEventDisconnectIndicateMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
        }
    }
}
