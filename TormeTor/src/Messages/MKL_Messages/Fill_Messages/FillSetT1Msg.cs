/*
 * Builds an outgoing command setting the T1 value in milliseconds. The four-byte value is written
 * into CommandData as space-separated hex, most significant byte first. InitializeVariables sets
 * the command value, name and four-byte limit and formats the zero default. The MillisecondValue
 * setter reformats CommandData only on a change.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetT1Msg : MessageBase
    {
        private uint _milliseconds;

        public uint MillisecondValue
        {
            get { return _milliseconds; }
            set
            {
                // An unchanged value needs no reformat, because CommandData already matches it.
                if (value != _milliseconds)
                {
                    _milliseconds = value;
                    SetCommandData();
                }
            }
        }

        public FillSetT1Msg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetT1Msg(uint millisecondValue)
            : base(0)
        {
            // Initialising first means that a value of 0, which the setter skips, still yields "00
            // 00 00 00".
            InitializeVariables();
            MillisecondValue = millisecondValue;
        }

        public void SetCommandData()
        {
            // GetBytes puts the low byte at index 0 on a little-endian host, so the output runs
            // from index 3 to 0. For example, 250 (0xFA) gives "00 00 00 FA".
            var ms = BitConverter.GetBytes(_milliseconds);
            CommandData = $"{ms[3]:X2} {ms[2]:X2} {ms[1]:X2} {ms[0]:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_T1;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_T1];
            MaxPayloadLength = 4;
            SetCommandData();
        }
    }
}
