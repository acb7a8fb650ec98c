namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Mission Data Response
    /// </summary>
    public class SetMissionDataResponse : TtlMessageBase
    {
        /// <summary>
        /// Status of whether Mission Data was set
        /// </summary>
        public bool SetMissionDataStatus { get; set; }

        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SetMissionDataResponse(byte[] buffer)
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
                this.SetMissionDataStatus = false;
            }
            else
            {
                this.SetMissionDataStatus = this.lstHexValues[0] == 0x01;
            }
        }
        #endregion
    }
}
