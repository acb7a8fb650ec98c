/*
 * Builds an outgoing command setting the one-byte my-turn value, held in CommandData as two hex
 * digits. InitializeVariables sets the command value, name and one-byte limit and formats the zero
 * default. The MyTurnValue setter reformats CommandData only when the value changes.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillSetMyTurnMsg : MessageBase
    {
        private byte _myTurnValue;

        public byte MyTurnValue
        {
            get { return _myTurnValue; }
            set
            {
                // An equal value needs no reformat, because CommandData already reflects the
                // stored byte.
                if (value != _myTurnValue)
                {
                    _myTurnValue = value;
                    SetCommandData();
                }
            }
        }

        public FillSetMyTurnMsg()
            : base(0)
        {
            InitializeVariables();
        }

        public FillSetMyTurnMsg(byte myTurnValue)
            : base(0)
        {
            // This precedes the assignment so that a value of 0, which the setter skips, still
            // yields "00".
            InitializeVariables();
            MyTurnValue = myTurnValue;
        }

        public void SetCommandData()
        {
            // For example, a value of 1 gives "01" and 0xFF gives "FF".
            CommandData = $"{_myTurnValue:X2}";
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_SET_MY_TURN;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_SET_MY_TURN];
            MaxPayloadLength = 1;
            SetCommandData();
        }
    }
}
