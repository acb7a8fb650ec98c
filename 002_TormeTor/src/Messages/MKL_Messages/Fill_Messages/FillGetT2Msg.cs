namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetT2Msg : MessageBase
    {
        public FillGetT2Msg()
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
            CommandValue = 92;
            Name = MklMessages.MklMessageDefinitions[92];
            MaxPayloadLength = 0;
        }
    }
}
