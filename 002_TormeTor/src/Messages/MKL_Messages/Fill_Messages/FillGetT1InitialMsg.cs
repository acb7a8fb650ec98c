namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetT1InitialMsg : MessageBase
    {
        public FillGetT1InitialMsg()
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
            CommandValue = 88;
            Name = MklMessages.MklMessageDefinitions[88];
            MaxPayloadLength = 0;
        }
    }
}
