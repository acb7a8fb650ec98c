/*
 * Builds an outgoing request for the maximum outstanding value, with no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetMaxOutstandingMsg : MessageBase
    {
        public FillGetMaxOutstandingMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData is not set here, and it becomes empty only after SetCommandData is called.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_MAX_OUTSTANDING;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_MAX_OUTSTANDING];
            MaxPayloadLength = 0;
        }
    }
}
