/*
 * Builds an outgoing query asking whether a connection exists, with no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillIsConnectedMsg : MessageBase
    {
        public FillIsConnectedMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// This method leaves CommandData unset, so SetCommandData must be called for it to become
        /// empty.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_IS_CONNECTED;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_IS_CONNECTED];
            MaxPayloadLength = 0;
        }
    }
}
