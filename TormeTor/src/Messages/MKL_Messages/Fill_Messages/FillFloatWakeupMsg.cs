/*
 * Builds an outgoing float wakeup command that has no payload.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillFloatWakeupMsg : MessageBase
    {
        public FillFloatWakeupMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = string.Empty;
        }

        /// <summary>
        /// CommandData is left as the base set it, because this method does not call
        /// SetCommandData.
        /// </summary>
        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_FLOAT_WAKEUP;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_FLOAT_WAKEUP];
            MaxPayloadLength = 0;
        }
    }
}
