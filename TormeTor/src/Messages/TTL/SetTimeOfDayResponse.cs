namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Time Of Day Response
    /// </summary>
    public class SetTimeOfDayResponse : TtlMessageBase
    {
        /// <summary>
        /// Status of whether time was set
        /// </summary>
        public bool SetTimeStatus { get; set; }

        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SetTimeOfDayResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
                ProcessMessageBuffer();
            }
        }
        #region Private Functions
        private void ProcessMessageBuffer()
        {
            if (this.lstHexValues.Count > 1)
            {
                this.SetTimeStatus = false;
            }
            else
            {
                this.SetTimeStatus = this.lstHexValues[0] == 0x01;
            }
        }
        #endregion
    }
}
