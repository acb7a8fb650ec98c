/*
 * Builds an outgoing request for the link value, and the request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetLinkMsg : MessageBase
    {
        public FillGetLinkMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData is untouched here, and SetCommandData clears it only when called explicitly.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_LINK;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_LINK];
            MaxPayloadLength = 0;
        }
    }
}
