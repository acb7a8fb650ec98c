/*
 * Builds an outgoing request for the courtesy delay. The request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetCourtesyDelayMsg : MessageBase
    {
        public FillGetCourtesyDelayMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// SetCommandData is not invoked here, so a caller must call it for CommandData to be
        /// cleared.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_COURTESY_DELAY;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_COURTESY_DELAY];
            MaxPayloadLength = 0;
        }
    }
}
