namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetMaxOutstandingMsg : MessageBase
    {
        public FillGetMaxOutstandingMsg()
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
            CommandValue = 0x56;
            Name = MklMessages.MklMessageDefinitions[0x56];
            MaxPayloadLength = 0;
        }
    }
}
