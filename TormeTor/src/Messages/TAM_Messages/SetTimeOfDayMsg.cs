/*
 * Models the set-time-of-day command as eight bytes: two-digit year, day of year as high and low
 * bytes, hour, minute, second, tenths and hundredths. A message built for sending takes a DateTime
 * through TimeToSet, splits it into these fields and formats them as CommandData. A message built
 * from a received buffer reads the same fields from lstHexValues, provided the base found no CRC
 * error, and rebuilds a DateTime in Datetime.
 */
using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    /// <summary>
    /// Message class for Command code 41, response code not defined
    /// </summary>
    public class SetTimeOfDayMsg : CommandMsg
    {
        #region Private Fields

        private DateTime _timeToSet;
        private byte _currentYear;
        private UInt16 _currentDayOfYear;
        private byte _currentDayOfYearMsb;
        private byte _currentDayOfYearLsb;
        private byte _currentHour;
        private byte _currentMinute;
        private byte _currentSecond;
        private byte _currentTenths;
        private byte _currentHundredths;
        private readonly bool _sendInvalidTime;

        #endregion

        #region Public Properties

        /// <summary>
        /// Current Year to display (last two digits)
        /// </summary>
        public byte CurrentYear
        {
            get { return _currentYear; }
        }

        /// <summary>
        /// Current Day of Year (MSB)
        /// </summary>
        public byte CurrentDayOfYearMSB
        {
            get { return _currentDayOfYearMsb; }
        }

        /// <summary>
        /// Current Day of Year (LSB)
        /// </summary>
        public byte CurrentDayOfYearLSB
        {
            get { return _currentDayOfYearLsb; }
        }

        /// <summary>
        /// Current Hour to display
        /// </summary>
        public byte CurrentHour
        {
            get { return _currentHour; }
        }

        /// <summary>
        /// Current Minute to display
        /// </summary>
        public byte CurrentMinute
        {
            get { return _currentMinute; }
        }

        /// <summary>
        /// Current Second to display
        /// </summary>
        public byte CurrentSecond
        {
            get { return _currentSecond; }
        }

        /// <summary>
        /// Current Tenths of second to display
        /// </summary>
        public byte CurrentTenths
        {
            get { return _currentTenths; }
        }

        /// <summary>
        /// Current Hundredths of second to display
        /// </summary>
        public byte CurrentHundreths
        {
            get { return _currentHundredths; }
        }

        /// <summary>
        /// Day of year, sent as two bytes since not contained in an entire byte
        /// </summary>
        public Int16 CurrentDayOfYear
        {
            // Rejoins the two day bytes: high 0x01 and low 0x2C give 300.
            get { return (Int16)((CurrentDayOfYearMSB << 8) + CurrentDayOfYearLSB); }
        }

        /// <summary>
        /// Day to set along with time
        /// </summary>
        public DateTime TimeToSet
        {
            get { return _timeToSet; }
            set
            {
                // Assigning the current value again does nothing, which includes assigning
                // default(DateTime) on a new message.
                if (value != _timeToSet)
                {
                    _timeToSet = value;
                    // The fields must be filled before ProcessData formats them.
                    ProcessDateTimeIntoFields(_timeToSet);
                    ProcessData();
                }
            }
        }

        /// <summary>
        /// Holds the time decoded from a received message. On a message built for sending, or one
        /// that failed its CRC check, it keeps the time the object was created.
        /// </summary>
        public DateTime Datetime = DateTime.Now;
        #endregion

        #region Contructors

        /// <summary>
        /// Constructor for CS received message
        /// </summary>
        /// <param name="buffer"></param>
        public SetTimeOfDayMsg(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
            {
                ProcessMessageBuffer();
            }
        }

        /// <summary>
        /// Constructor for CS message to send
        /// </summary>
        /// <param name="sendInvalidTime"> </param>
        public SetTimeOfDayMsg(bool sendInvalidTime = false) : base(0)
        {
            // CommandData is not set here. It is built only when TimeToSet changes, and that
            // applies to the invalid-time option too.
            CommandValue = Globals.SET_TIME_OF_DAY_REQUEST_MID;
            CommandRouting = 0x10;
            MaxPayloadLength = 8;
            _sendInvalidTime = sendInvalidTime;
        }

        #endregion

        void ProcessDateTimeIntoFields(DateTime dt)
        {
            // Only the last two digits of the year are kept, and decoding adds 2000 back, so years
            // outside 2000–2099 do not survive a round trip.
            _currentYear = (byte)(dt.Year % 100);
            _currentDayOfYear = (UInt16)(dt.DayOfYear);
            _currentDayOfYearMsb = Utilities.GetMsbFor16Bit(_currentDayOfYear);
            _currentDayOfYearLsb = Utilities.GetLsbFor16Bit(_currentDayOfYear);
            _currentHour = (byte)dt.Hour;
            _currentMinute = (byte)dt.Minute;
            _currentSecond = (byte)dt.Second;
            // 456 ms gives tenths 4 and hundredths 56, and decoding adds back 4*100+56 = 456 ms.
            _currentTenths = (byte)(dt.Millisecond/100);
            _currentHundredths = (byte)(dt.Millisecond%100);
        }

        void ProcessMessageBuffer()
        {
            // Bytes are assigned by position. Bytes past the eighth are ignored, and a short
            // payload leaves the later fields at zero.
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                var b = lstHexValues[i];
                switch (i)
                {
                    case 0:
                        _currentYear = b;
                        break;
                    case 1:
                        _currentDayOfYearMsb = b;
                        break;
                    case 2:
                        _currentDayOfYearLsb = b;
                        break;
                    case 3:
                        _currentHour = b;
                        break;
                    case 4:
                        _currentMinute = b;
                        break;
                    case 5:
                        _currentSecond = b;
                        break;
                    case 6:
                        _currentTenths = b;
                        break;
                    case 7:
                        _currentHundredths = b;
                        break;
                }
            }
            // Starts at January 1 of 2000 plus the year byte, then adds the day of year minus one.
            // If both day bytes are zero, AddDays(-1) steps back a day. An hour over 23, or a
            // minute or second over 59, throws ArgumentOutOfRangeException.
            Datetime = new DateTime(2000 + CurrentYear, 1, 1, CurrentHour, CurrentMinute, CurrentSecond);
            Datetime = Datetime.AddDays(CurrentDayOfYear - 1);
            Datetime = Datetime.AddMilliseconds(_currentTenths*100 + _currentHundredths);
        }

        private void ProcessData()
        {
            // Each field becomes two lowercase hex digits separated by spaces, so hour 13 becomes
            // "0d". The invalid-time option sends eight zero bytes whatever TimeToSet holds.
            CommandData = _sendInvalidTime
                ? "00 00 00 00 00 00 00 00"
                : string.Format("{0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2} {6:x2} {7:x2}"
                , _currentYear
                , _currentDayOfYearMsb
                , _currentDayOfYearLsb
                , _currentHour
                , _currentMinute
                , _currentSecond
                , _currentTenths
                , _currentHundredths);
        }
    }
}
