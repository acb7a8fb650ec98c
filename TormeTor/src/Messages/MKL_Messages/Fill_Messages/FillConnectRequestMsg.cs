/*
 * Builds an outgoing connect request whose one-byte payload is the address, held in CommandData as
 * two upper-case hex digits. InitializeVariables sets the command value, name and payload limit,
 * then formats the default zero address. The Address setter reformats CommandData whenever the
 * value changes.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillConnectRequestMsg : MessageBase
    {
        private byte _address;

        public byte Address
        {
            get { return _address; }
            set
            {
                // Skipping an equal value is harmless, because CommandData already reflects the
                // stored address.
                if (value != _address)
                {
                    _address = value;
                    SetCommandData();
                }
            }
        }

        public FillConnectRequestMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillConnectRequestMsg(byte address)
            : base(0)
        {
            // This runs before Address is assigned, so passing 0 (which the setter ignores as
            // unchanged) still leaves CommandData as "00".
            InitializeVariables();
            Address = address;
        }

        public void SetCommandData()
        {
            // For example, address 0x1A gives "1A" and address 5 gives "05".
            CommandData = $"{_address:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_CONNECT_REQUEST;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_CONNECT_REQUEST];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
