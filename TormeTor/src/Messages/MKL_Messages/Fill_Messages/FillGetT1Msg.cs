/*
 * Builds an outgoing request for the T1 value, with no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetT1Msg : MessageBase
    {
        public FillGetT1Msg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// SetCommandData is not invoked, so CommandData keeps the base value until a caller clears
        /// it.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_T1;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_T1];
            MaxPayloadLength = 0;
        }
    }
}
