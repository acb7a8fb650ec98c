/*
 * Builds an outgoing request for the maximum frame transmit count. The request has no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetMaxFrameTransmitCountMsg : MessageBase
    {
        public FillGetMaxFrameTransmitCountMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// This method does not call SetCommandData, so CommandData stays as the base left it until
        /// a caller does.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_GET_MAX_FRAME_TRANSMIT_COUNT;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_GET_MAX_FRAME_TRANSMIT_COUNT];
            MaxPayloadLength = 0;
        }
    }
}
