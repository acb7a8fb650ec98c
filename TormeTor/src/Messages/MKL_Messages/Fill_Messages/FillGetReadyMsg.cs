/*
 * Builds an outgoing request for the ready value, and the request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetReadyMsg : MessageBase
    {
        public FillGetReadyMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// This method does not call SetCommandData, so CommandData is not cleared during
        /// construction.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_READY;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_READY];
            MaxPayloadLength = 0;
        }
    }
}
