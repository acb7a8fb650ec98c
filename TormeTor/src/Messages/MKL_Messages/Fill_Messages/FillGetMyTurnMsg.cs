/*
 * Builds an outgoing request for the my-turn value, and the request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetMyTurnMsg : MessageBase
    {
        public FillGetMyTurnMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData stays as the base set it, because SetCommandData is not invoked here.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_MY_TURN;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_MY_TURN];
            MaxPayloadLength = 0;
        }
    }
}
