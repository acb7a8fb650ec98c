/*
 * Builds an outgoing all-off command whose one-byte shield pass-thru value is held in CommandData
 * as two hex digits. InitializeVariables fixes the command value, name and one-byte limit, and
 * formats the zero default. The ShieldPassThru setter reformats CommandData only when the value
 * changes.
 */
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
                // An unchanged value needs no reformat, because CommandData already matches the
                // stored byte.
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
            // This must precede the property assignment, so that passing 0 (which the setter
            // skips) still leaves CommandData as "00".
            InitializeVariables();
            ShieldPassThru = shieldPassThru;
        }

        public void SetCommandData()
        {
            // For example, a value of 1 gives "01" and 0x80 gives "80".
            CommandData = $"{_shieldPassThru:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_ALL_OFF;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_ALL_OFF];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
