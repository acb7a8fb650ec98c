/*
 * Builds an outgoing command setting a one-byte wakeup value, held in CommandData as two hex
 * digits. InitializeVariables sets the command value, name and one-byte limit and formats the zero
 * default. The WakeupValue setter reformats CommandData whenever the value changes.
 */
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
                // An unchanged value is skipped, because CommandData already reflects it.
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
            // This runs first, so that a wakeup value of 0 (ignored by the setter) still yields
            // "00".
            InitializeVariables();
            WakeupValue = wakeupValue;
        }

        public void SetCommandData()
        {
            // For example, a value of 1 gives "01" and 0x10 gives "10".
            CommandData = $"{_wakeupValue:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_WAKEUP;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_WAKEUP];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
