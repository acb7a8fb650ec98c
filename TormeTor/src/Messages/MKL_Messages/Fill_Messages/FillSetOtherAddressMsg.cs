/*
 * Builds an outgoing command setting the other side's one-byte address, held in CommandData as two
 * hex digits. InitializeVariables sets the command value, name and one-byte limit and formats the
 * zero default. The Address setter reformats CommandData whenever the address changes.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetOtherAddressMsg : MessageBase
    {
        private byte _address;

        public byte Address
        {
            get { return _address; }
            set
            {
                // An unchanged address is skipped, because CommandData already reflects it.
                if (value != _address)
                {
                    _address = value;
                    SetCommandData();
                }
            }
        }

        public FillSetOtherAddressMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetOtherAddressMsg(byte address)
            : base(0)
        {
            // This runs first, so that an address of 0 (which the setter ignores) still leaves
            // CommandData as "00".
            InitializeVariables();
            Address = address;
        }

        public void SetCommandData()
        {
            // For example, address 0x2B gives "2B" and address 4 gives "04".
            CommandData = $"{_address:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_OTHER_ADDRESS;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_OTHER_ADDRESS];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
