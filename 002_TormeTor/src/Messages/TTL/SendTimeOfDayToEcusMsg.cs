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
            this.CommandValue = 0x04;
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
