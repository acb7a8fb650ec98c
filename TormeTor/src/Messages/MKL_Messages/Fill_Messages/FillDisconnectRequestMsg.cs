/*
 * Builds an outgoing disconnect request that carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillDisconnectRequestMsg : MessageBase
    {
        public FillDisconnectRequestMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// SetCommandData is not called here, so CommandData becomes empty only when a caller
        /// invokes it.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_DISCONNECT_REQUEST;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_DISCONNECT_REQUEST];
            MaxPayloadLength = 0;
        }
    }
}
