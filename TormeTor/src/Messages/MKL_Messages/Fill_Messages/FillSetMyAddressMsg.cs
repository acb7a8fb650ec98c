/*
 * Builds an outgoing command setting this side's one-byte address, kept in CommandData as two hex
 * digits. InitializeVariables sets the command value, name and one-byte limit and formats the zero
 * default. The MyAddress setter reformats CommandData whenever the address changes.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetMyAddressMsg : MessageBase
    {
        private byte _myAddress;

        public byte MyAddress
        {
            get { return _myAddress; }
            set
            {
                // Skipping an unchanged address is harmless, because CommandData already holds it.
                if (value != _myAddress)
                {
                    _myAddress = value;
                    SetCommandData();
                }
            }
        }

        public FillSetMyAddressMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetMyAddressMsg(byte myAddress)
            : base(0)
        {
            // This runs before MyAddress is set, so that passing 0 (which the setter ignores)
            // still leaves "00".
            InitializeVariables();
            MyAddress = myAddress;
        }

        public void SetCommandData()
        {
            // For example, address 0x1A gives "1A" and address 7 gives "07".
            CommandData = $"{_myAddress:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_MY_ADDRESS;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_MY_ADDRESS];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
