/*
 * Builds an outgoing request for the initial T1 value. The request carries no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetT1InitialMsg : MessageBase
    {
        public FillGetT1InitialMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData is left alone here, and SetCommandData must be called to empty it.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_T1_INITIAL;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_T1_INITIAL];
            MaxPayloadLength = 0;
        }
    }
}
