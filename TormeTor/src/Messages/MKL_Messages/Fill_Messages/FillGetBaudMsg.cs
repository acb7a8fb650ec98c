/*
 * Builds an outgoing request for the current baud rate. The request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetBaudMsg : MessageBase
    {
        public FillGetBaudMsg()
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
            CommandValue = MklMessages.JAPPID_FILL_GET_BAUD;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_BAUD];
            MaxPayloadLength = 0;
            // Calling it here means CommandData is already empty right after construction.
            SetCommandData();
        }
    }
}
