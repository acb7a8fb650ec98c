using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 1: Indication Of Other Station Address
    /// </summary>
    public class FillEventOtherAddressIsMsg : MessageBase
    {
        /// <summary>
        /// Address is the PCL-assigned address in the range of 1-250 of the station that sent this event
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"Other MaxFrameTransmitCount Is: {this.Address}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventOtherAddressIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count > 0)
            {
                this.Address = this.lstHexValues[0];
            }
        }
        #endregion
    }
}
