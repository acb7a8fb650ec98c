using System;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Time Of Day Message
    /// </summary>
    public class SetTimeOfDayMsg : TtlMessageBase
    {
        private byte _currentYear;
        private byte _currentMonth;
        private byte _currentDayOfMonth;
        private byte _currentHour;
        private byte _currentMinute;
        private byte _currentSecond;
        private byte _currentTenthsOfSecond;
        private byte _currentThousandsOfSecond;
        private byte _timeSource;
        /// <summary>
        /// Construct Message 
        /// </summary>
        /// <param name="dtToSet"> Date and time to set</param>
        /// <param name="timeSource">source of the time</param>
        public SetTimeOfDayMsg(DateTime dtToSet, byte timeSource=0)
        {
            this.CommandValue = TtlMessages.SET_TIME_OF_DAY;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            this._currentYear = (byte)(dtToSet.Year % 100);
            this._currentMonth = (byte)(dtToSet.Month);
            this._currentDayOfMonth = (byte)(dtToSet.Day);
            this._currentHour = (byte)(dtToSet.Hour);
            this._currentMinute = (byte)(dtToSet.Minute);
            this._currentSecond = (byte)(dtToSet.Second);
            this._currentTenthsOfSecond = (byte)(dtToSet.Millisecond / 100);
            this._currentThousandsOfSecond = (byte)(dtToSet.Millisecond % 100);
            this._timeSource = timeSource;
            this.MaxPayloadLength = 9;  // Max payload length has to be set before calling ProcessData since that function is dependent on paylaod length.
            ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            this.CommandData = $"{this._currentYear:X2} {this._currentMonth:X2} {this._currentDayOfMonth:X2} {this._currentHour:X2} {this._currentMinute:X2} {this._currentSecond:X2} {this._currentTenthsOfSecond:X2} {this._currentThousandsOfSecond:X2} {this._timeSource:X2}";
        }
        #endregion
    }
}
