namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetMyAddressMsg : MessageBase
    {
        public FillGetMyAddressMsg()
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
            CommandValue = 0x50;
            Name = MklMessages.MklMessageDefinitions[0x50];
            MaxPayloadLength = 0;
        }
    }
}
