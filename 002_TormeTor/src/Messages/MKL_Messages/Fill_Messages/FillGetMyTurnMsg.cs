namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillGetMyTurnMsg : MessageBase
    {
        public FillGetMyTurnMsg()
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
            CommandValue = 0x60;
            Name = MklMessages.MklMessageDefinitions[0x60];
            MaxPayloadLength = 0;
        }
    }
}
