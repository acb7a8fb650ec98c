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

        private void InitializeVariables()
        {
            CommandValue = 0x54;
            Name = MklMessages.MklMessageDefinitions[0x54];
            MaxPayloadLength = 0;
        }
    }
}
