namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetCourtesyDelayMsg : MessageBase
    {
        public FillGetCourtesyDelayMsg()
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
            CommandValue = 0x5E;
            Name = MklMessages.MklMessageDefinitions[0x5E];
            MaxPayloadLength = 0;
        }
    }
}
