namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillDisconnectRequestMsg : MessageBase
    {
        public FillDisconnectRequestMsg()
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
            CommandValue = 0x66;
            Name = MklMessages.MklMessageDefinitions[0x66];
            MaxPayloadLength = 0;
        }
    }
}
