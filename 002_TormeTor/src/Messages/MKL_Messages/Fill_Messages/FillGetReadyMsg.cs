namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetReadyMsg : MessageBase
    {
        public FillGetReadyMsg()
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
            CommandValue = 98;
            Name = MklMessages.MklMessageDefinitions[98];
            MaxPayloadLength = 0;
        }
    }
}
