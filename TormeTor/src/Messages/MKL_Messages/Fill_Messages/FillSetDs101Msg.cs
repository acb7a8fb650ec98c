/*
 * Builds an outgoing set-DS101 command whose one-byte shield pass-thru value is held in
 * CommandData as two hex digits. InitializeVariables sets the command value, name and one-byte
 * limit, and formats the zero default. The ShieldPassThru setter reformats CommandData whenever
 * the value changes.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetDs101Msg : MessageBase
    {
        private byte _shieldPassThru;

        public byte ShieldPassThru
        {
            get { return _shieldPassThru; }
            set
            {
                // Nothing is reformatted when the value is unchanged, because CommandData already
                // reflects it.
                if (value != _shieldPassThru)
                {
                    _shieldPassThru = value;
                    SetCommandData();
                }
            }
        }

        public FillSetDs101Msg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetDs101Msg(byte shieldPassThru)
            : base(0)
        {
            // This precedes the assignment, so that a value of 0 (ignored by the setter) still
            // leaves CommandData as "00".
            InitializeVariables();
            ShieldPassThru = shieldPassThru;
        }

        public void SetCommandData()
        {
            // For example, a value of 0x80 gives "80" and a value of 1 gives "01".
            CommandData = $"{_shieldPassThru:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_DS101;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_DS101];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
