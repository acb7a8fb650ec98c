namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillIsConnectedMsg : MessageBase
    {
        public FillIsConnectedMsg()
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
            CommandValue = 0x68;
            Name = MklMessages.MklMessageDefinitions[0x68];
            MaxPayloadLength = 0;
        }
    }
}
