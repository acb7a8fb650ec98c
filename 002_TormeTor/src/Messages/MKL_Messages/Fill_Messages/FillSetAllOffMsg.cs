namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetAllOffMsg : MessageBase
    {
        private byte _shieldPassThru;

        public byte ShieldPassThru
        {
            get { return _shieldPassThru; }
            set
            {
                if (value != _shieldPassThru)
                {
                    _shieldPassThru = value;
                    SetCommandData();
                }
            }
        }

        public FillSetAllOffMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetAllOffMsg(byte shieldPassThru)
            : base(0)
        {
            InitializeVariables();
            ShieldPassThru = shieldPassThru;
        }

        public void SetCommandData()
        {
            CommandData = $"{_shieldPassThru:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = 0x2A;
            Name = MklMessages.MklMessageDefinitions[0x2A];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
