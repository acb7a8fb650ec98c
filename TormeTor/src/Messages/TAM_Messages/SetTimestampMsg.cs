using System;

namespace TormeTor.Messages.TAM_Messages
{
    /// <summary>
    /// Message class for Command code E3, response code not defined
    /// </summary>
    public class SetTimestampMsg : CommandMsg
    {
        #region Private Fields

        private UInt64 _microsecondsSinceMidnight;

        #endregion

        #region Public Properties

        /// <summary>
        /// Current timestamp in microseconds since midnight
        /// </summary>
        public UInt64 MicrosecondsSinceMidnight
        {
            get { return _microsecondsSinceMidnight; }
            set
            {
                if (value != _microsecondsSinceMidnight)
                {
                    _microsecondsSinceMidnight = value;
                    var bytes = BitConverter.GetBytes(_microsecondsSinceMidnight);
                    CommandData = string.Format("{0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2} {6:x2} {7:x2}"
                        , bytes[7], bytes[6], bytes[5], bytes[4], bytes[3], bytes[2], bytes[1], bytes[0]);
                }
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Constructor for CS message to send
        /// </summary>
        public SetTimestampMsg() : base(0)
        {
            CommandValue = Globals.SET_TIMESTAMP_MID;
            CommandRouting = 0xEE;
            MaxPayloadLength = 8;
        }

        #endregion
    }
}
