/*
 * Builds an outgoing LED command whose three colour bytes are written into CommandData as
 * space-separated hex in red, green, blue order. Each colour setter rebuilds the whole string when
 * its own value changes, and InitializeVariables sets the command value, name and three-byte limit
 * before formatting all three.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetLedMsg : MessageBase
    {
        private byte _red;
        private byte _green;
        private byte _blue;

        public byte Red
        {
            get { return _red; }
            set
            {
                // The same change check guards all three colours. A repeated value costs nothing,
                // because CommandData already holds it.
                if (value != _red)
                {
                    _red = value;
                    SetCommandData();
                }
            }
        }

        public byte Green
        {
            get { return _green; }
            set
            {
                if (value != _green)
                {
                    _green = value;
                    SetCommandData();
                }
            }
        }

        public byte Blue
        {
            get { return _blue; }
            set
            {
                if (value != _blue)
                {
                    _blue = value;
                    SetCommandData();
                }
            }
        }

        public FillSetLedMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetLedMsg(byte red,
            byte green,
            byte blue)
            : base(0)
        {
            // The colours are assigned before InitializeVariables here, so each nonzero colour
            // rebuilds CommandData early. The final SetCommandData inside InitializeVariables then
            // formats all three together, which also covers colours left at 0 that the setters
            // skipped.
            Red = red;
            Green = green;
            Blue = blue;
            InitializeVariables();
        }

        public void SetCommandData()
        {
            // For example, red 255, green 0 and blue 16 give "FF 00 10".
            CommandData = $"{Red:X2} {Green:X2} {Blue:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_LED;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_LED];
            MaxPayloadLength = 3;
            SetCommandData();
        }
    }
}
