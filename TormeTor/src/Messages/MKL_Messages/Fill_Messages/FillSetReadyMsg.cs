/*
 * Builds an outgoing command setting a one-byte ready value, kept in CommandData as two hex
 * digits. InitializeVariables sets the command value, name and one-byte limit and formats the zero
 * default. The Ready setter reformats CommandData only on a change.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetReadyMsg : MessageBase
    {
        private byte _ready;

        public byte Ready
        {
            get { return _ready; }
            set
            {
                // Skipping an equal value is harmless, because CommandData already matches _ready.
                if (value != _ready)
                {
                    _ready = value;
                    SetCommandData();
                }
            }
        }

        public FillSetReadyMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetReadyMsg(byte ready)
            : base(0)
        {
            // Initialising first ensures that a ready value of 0, skipped by the setter, still
            // gives "00".
            InitializeVariables();
            Ready = ready;
        }

        public void SetCommandData()
        {
            // For example, a ready value of 1 gives "01".
            CommandData = $"{_ready:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_READY;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_READY];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
