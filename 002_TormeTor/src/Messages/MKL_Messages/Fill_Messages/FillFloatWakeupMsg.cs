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

        private void InitializeVariables()
        {
            CommandValue = 0x35;
            Name = MklMessages.MklMessageDefinitions[0x35];
            MaxPayloadLength = 0;
        }
    }
}
