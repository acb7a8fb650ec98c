namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Send Time of Day To Ecus Message 
    /// </summary>
    public class SendTimeOfDayToEcusMsg : TtlMessageBase
    {
        /// <summary>
        /// Construct Message
        /// </summary>
        public SendTimeOfDayToEcusMsg() : base()
        {
            this.CommandValue = TtlMessages.SET_TIME_OF_DAY_TO_ECUS;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            this.CommandData = string.Empty;
        }
        #endregion
    }
}
