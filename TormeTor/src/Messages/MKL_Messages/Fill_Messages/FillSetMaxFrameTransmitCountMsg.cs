/*
 * Builds an outgoing command setting the maximum frame transmit count. The four-byte count is
 * written into CommandData as space-separated hex, most significant byte first.
 * InitializeVariables sets the command value, name and four-byte limit and formats the zero count.
 * The MaxFrameCount setter reformats CommandData only when the count changes.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetMaxFrameTransmitCountMsg : MessageBase
    {
        private uint _maxFrameCount;

        public uint MaxFrameCount
        {
            get { return _maxFrameCount; }
            set
            {
                // Equal values are skipped, and CommandData already reflects the stored count.
                if (value != _maxFrameCount)
                {
                    _maxFrameCount = value;
                    SetCommandData();
                }
            }
        }

        public FillSetMaxFrameTransmitCountMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetMaxFrameTransmitCountMsg(uint maxFrameCount)
            : base(0)
        {
            // This comes before the assignment so that a count of 0, which the setter skips, still
            // leaves "00 00 00 00".
            InitializeVariables();
            MaxFrameCount = maxFrameCount;
        }

        public void SetCommandData()
        {
            // Indices 3 down to 0 run from high byte to low byte on a little-endian host. For
            // example, 3 gives "00 00 00 03" and 300 (0x12C) gives "00 00 01 2C".
            var maxFrameCountBytes = BitConverter.GetBytes(_maxFrameCount);
            CommandData = $"{maxFrameCountBytes[3]:X2} {maxFrameCountBytes[2]:X2} {maxFrameCountBytes[1]:X2} {maxFrameCountBytes[0]:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_MAX_FRAME_TRANSMIT_COUNT;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_MAX_FRAME_TRANSMIT_COUNT];
            MaxPayloadLength = 4;
            SetCommandData();
        }
    }
}
