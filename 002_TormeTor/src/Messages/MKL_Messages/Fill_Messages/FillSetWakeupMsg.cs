namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetWakeupMsg : MessageBase
    {
        private byte _wakeupValue;

        public byte WakeupValue
        {
            get { return _wakeupValue; }
            set
            {
                if (value != _wakeupValue)
                {
                    _wakeupValue = value;
                    SetCommandData();
                }
            }
        }

        public FillSetWakeupMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetWakeupMsg(byte wakeupValue)
            : base(0)
        {
            InitializeVariables();
            WakeupValue = wakeupValue;
        }

        public void SetCommandData()
        {
            CommandData = $"{_wakeupValue:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = 0x34;
            Name = MklMessages.MklMessageDefinitions[0x34];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
