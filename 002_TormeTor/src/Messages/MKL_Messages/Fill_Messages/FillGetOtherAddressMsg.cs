namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetOtherAddressMsg : MessageBase
    {
        public FillGetOtherAddressMsg()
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
            CommandValue = 0x52;
            Name = MklMessages.MklMessageDefinitions[0x52];
            MaxPayloadLength = 0;
        }
    }
}
