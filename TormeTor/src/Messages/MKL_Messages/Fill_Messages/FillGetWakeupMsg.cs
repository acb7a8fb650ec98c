/*
 * Builds an outgoing request for the wakeup value, and the request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetWakeupMsg : MessageBase
    {
        public FillGetWakeupMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData is not reset here, and calling SetCommandData is what empties it.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_WAKEUP;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_WAKEUP];
            MaxPayloadLength = 0;
        }
    }
}
