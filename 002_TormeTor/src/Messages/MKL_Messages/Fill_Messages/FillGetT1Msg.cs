namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetT1Msg : MessageBase
    {
        public FillGetT1Msg()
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
            CommandValue = 90;
            Name = MklMessages.MklMessageDefinitions[90];
            MaxPayloadLength = 0;
        }
    }
}
