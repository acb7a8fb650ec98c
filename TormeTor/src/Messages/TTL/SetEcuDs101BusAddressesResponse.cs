namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Ecu Ds 101 Bus Addresses Response
    /// </summary>
    public class SetEcuDs101BusAddressesResponse : TtlMessageBase
    {
        /// <summary>
        /// Status of whether ECU Addresses were set
        /// </summary>
        public bool SetEcuAddressesStatus { get; set; }

        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SetEcuDs101BusAddressesResponse(byte[] buffer)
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
                this.SetEcuAddressesStatus = false;
            }
            else
            {
                this.SetEcuAddressesStatus = this.lstHexValues[0] == 0x01;
            }
        }
        #endregion
    }
}
