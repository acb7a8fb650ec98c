/*
 * Builds an outgoing set-baud command whose four-byte rate is written into CommandData as
 * space-separated hex, most significant byte first. InitializeVariables sets the command value,
 * name and four-byte limit, and formats the zero rate. The BaudRate setter reformats CommandData
 * only when the rate changes.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetBaudMsg : MessageBase
    {
        private uint _baudRate;

        public uint BaudRate
        {
            get { return _baudRate; }
            set
            {
                // Skipping equal values keeps CommandData consistent, because it was already built
                // from the current rate.
                if (value != _baudRate)
                {
                    _baudRate = value;
                    SetCommandData();
                }
            }
        }

        public FillSetBaudMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetBaudMsg(uint baudRate)
            : base(0)
        {
            // This runs first, so a rate of 0 (which the setter ignores) still yields "00 00 00
            // 00".
            InitializeVariables();
            BaudRate = baudRate;
        }

        public void SetCommandData()
        {
            // On a little-endian host, GetBytes puts the low byte at index 0, so indices 3 to 0
            // are emitted high to low. For example, 9600 (0x2580) gives "00 00 25 80".
            var baudBytes = BitConverter.GetBytes(_baudRate);
            CommandData = $"{baudBytes[3]:X2} {baudBytes[2]:X2} {baudBytes[1]:X2} {baudBytes[0]:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_BAUD;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_BAUD];
            MaxPayloadLength = 4;
            SetCommandData();
        }
    }
}
