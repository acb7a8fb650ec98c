namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetWakeupMsg : MessageBase
    {
        public FillGetWakeupMsg()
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
            CommandValue = 0x36;
            Name = MklMessages.MklMessageDefinitions[0x36];
            MaxPayloadLength = 0;
        }
    }
}
