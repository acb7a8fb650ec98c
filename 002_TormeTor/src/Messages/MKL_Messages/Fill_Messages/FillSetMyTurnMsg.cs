namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetMyTurnMsg : MessageBase
    {
        private byte _myTurnValue;

        public byte MyTurnValue
        {
            get { return _myTurnValue; }
            set
            {
                if (value != _myTurnValue)
                {
                    _myTurnValue = value;
                    SetCommandData();
                }
            }
        }

        public FillSetMyTurnMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetMyTurnMsg(byte myTurnValue)
            : base(0)
        {
            InitializeVariables();
            MyTurnValue = myTurnValue;
        }

        public void SetCommandData()
        {
            CommandData = $"{_myTurnValue:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = 0x5F;
            Name = MklMessages.MklMessageDefinitions[0x5F];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
