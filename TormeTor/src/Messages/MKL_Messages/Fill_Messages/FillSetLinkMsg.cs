/*
 * Builds an outgoing set-link command whose one-byte link value is kept in CommandData as two hex
 * digits. InitializeVariables sets the command value, name and one-byte limit and formats the zero
 * default. The Link setter reformats CommandData whenever the value changes.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetLinkMsg : MessageBase
    {
        private byte _link;

        public byte Link
        {
            get { return _link; }
            set
            {
                // An unchanged link needs no reformat, because CommandData already matches it.
                if (value != _link)
                {
                    _link = value;
                    SetCommandData();
                }
            }
        }

        public FillSetLinkMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetLinkMsg(byte link)
            : base(0)
        {
            // Runs first so that a link of 0, which the setter ignores, still gives "00".
            InitializeVariables();
            Link = link;
        }

        public void SetCommandData()
        {
            // For example, a link of 3 gives "03" and 0x2C gives "2C".
            CommandData = $"{_link:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_LINK;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_LINK];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
