/*
 * Wraps an incoming message that carries no decoded payload, so its details text is the base text
 * unchanged.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventDisconnectConfirm : MessageBase
    {
        public override string MessageDetails => base.MessageDetails;

        public FillEventDisconnectConfirm(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
        }
    }
}
