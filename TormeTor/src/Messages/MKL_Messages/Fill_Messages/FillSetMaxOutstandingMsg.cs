/*
 * Builds an outgoing command setting the maximum outstanding value. The value is a four-byte
 * unsigned number written into CommandData as space-separated hex, most significant byte first.
 * InitializeVariables sets the command value, name and four-byte limit and formats the zero
 * default. The MaxOutstanding setter reformats CommandData only on a change.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetMaxOutstandingMsg : MessageBase
    {
        private uint _maxOutstanding;

        public uint MaxOutstanding
        {
            get { return _maxOutstanding; }
            set
            {
                // An equal value is ignored, because CommandData was already built from it.
                if (value != _maxOutstanding)
                {
                    _maxOutstanding = value;
                    SetCommandData();
                }
            }
        }

        public FillSetMaxOutstandingMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetMaxOutstandingMsg(uint maxOutstanding)
            : base(0)
        {
            // Initialising first means that passing 0, which the setter skips, still yields "00 00
            // 00 00".
            InitializeVariables();
            MaxOutstanding = maxOutstanding;
        }

        public void SetCommandData()
        {
            // GetBytes gives the low byte at index 0 on a little-endian host, so the string runs
            // from index 3 to 0. For example, 8 gives "00 00 00 08".
            var maxOutstandingBytes = BitConverter.GetBytes(_maxOutstanding);
            CommandData = $"{maxOutstandingBytes[3]:X2} {maxOutstandingBytes[2]:X2} {maxOutstandingBytes[1]:X2} {maxOutstandingBytes[0]:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_MAX_OUTSTANDING;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_MAX_OUTSTANDING];
            MaxPayloadLength = 4;
            SetCommandData();
        }
    }
}
