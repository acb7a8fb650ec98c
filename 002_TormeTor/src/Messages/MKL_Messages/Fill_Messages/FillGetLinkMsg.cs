namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetLinkMsg : MessageBase
    {
        public FillGetLinkMsg()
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
            CommandValue = 100;
            Name = MklMessages.MklMessageDefinitions[100];
            MaxPayloadLength = 0;
        }
    }
}
