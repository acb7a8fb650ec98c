namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetBaudMsg : MessageBase
    {
        public FillGetBaudMsg()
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
            CommandValue = 0x29;
            Name = MklMessages.MklMessageDefinitions[0x29];
            MaxPayloadLength = 0;
            SetCommandData();
        }
    }
}
