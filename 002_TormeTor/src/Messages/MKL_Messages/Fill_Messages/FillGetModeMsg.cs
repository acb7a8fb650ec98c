namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetModeMsg : MessageBase
    {
        public FillGetModeMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public void SetCommandData()
        {
            CommandData = "";
        }

        private void InitializeVariables()
        {
            CommandValue = 0x2E;
            Name = MklMessages.MklMessageDefinitions[0x2E];
            MaxPayloadLength = 0;
            SetCommandData();
        }
    }
}
