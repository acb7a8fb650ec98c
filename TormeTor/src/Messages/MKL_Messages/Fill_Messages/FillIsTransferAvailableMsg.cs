/*
 * Builds an outgoing query asking whether a transfer is available. The query carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillIsTransferAvailableMsg : MessageBase
    {
        public FillIsTransferAvailableMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData is not touched here, so it becomes empty only after SetCommandData is
        /// called.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_IS_TRANSFER_AVAILABLE;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_IS_TRANSFER_AVAILABLE];
            MaxPayloadLength = 0;
        }
    }
}
