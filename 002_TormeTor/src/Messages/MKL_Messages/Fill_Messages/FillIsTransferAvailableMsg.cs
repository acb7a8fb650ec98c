namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillIsTransferAvailableMsg : MessageBase
    {
        public FillIsTransferAvailableMsg()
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
            CommandValue = 0x69;
            Name = MklMessages.MklMessageDefinitions[0x69];
            MaxPayloadLength = 0;
        }
    }
}
