namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Send Time ofDay To Ecus Response
    /// </summary>
    public class SendTimeOfDayToEcusResponse : TtlMessageBase
    {
        /// <summary>
        /// Status of whether time was set in the ecus
        /// </summary>
        public bool SetTimeOfDayToEcusStatus { get; set; }

        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SendTimeOfDayToEcusResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                ProcessMessageBuffer();
            }
        }
        #region Private Functions
        private void ProcessMessageBuffer()
        {
            if (this.lstHexValues.Count > 1)
            {
                this.SetTimeOfDayToEcusStatus = false;
            }
            else
            {
                this.SetTimeOfDayToEcusStatus = this.lstHexValues[0] == 0x01;
            }
        }
        #endregion
    }
}
