/*
 * Builds an outgoing request for the current fill mode. The request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetModeMsg : MessageBase
    {
        public FillGetModeMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = "";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_MODE;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_MODE];
            MaxPayloadLength = 0;
            // Invoking it during initialisation leaves CommandData empty from construction
            // onwards.
            SetCommandData();
        }
    }
}
