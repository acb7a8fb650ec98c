/*
 * Builds an outgoing request for the other side's address, with no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetOtherAddressMsg : MessageBase
    {
        public FillGetOtherAddressMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// Without a call to SetCommandData here, CommandData becomes empty only when a caller
        /// clears it.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_OTHER_ADDRESS;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_OTHER_ADDRESS];
            MaxPayloadLength = 0;
        }
    }
}
