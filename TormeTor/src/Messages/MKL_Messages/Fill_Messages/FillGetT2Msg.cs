/*
 * Builds an outgoing request for the T2 value, with no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetT2Msg : MessageBase
    {
        public FillGetT2Msg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// Because SetCommandData is not called here, CommandData is cleared only on an explicit
        /// call.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_T2;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_T2];
            MaxPayloadLength = 0;
        }
    }
}
