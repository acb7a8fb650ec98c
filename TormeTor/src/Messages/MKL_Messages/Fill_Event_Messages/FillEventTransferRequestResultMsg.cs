using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 32: Transfer Request Result
    /// </summary>
    public class FillEventTransferRequestResultMsg : MessageBase
    {
        /// <summary>
        /// Result
        /// </summary>
        public UInt32 ResultValue { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"Transfer Request Result: {this.ResultValue}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventTransferRequestResultMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count == 4)
            {
                byte[] uInt32ByteArray =
                {
                    this.lstHexValues[3],
                    this.lstHexValues[2],
                    this.lstHexValues[1],
                    this.lstHexValues[0]
                };
                this.ResultValue = BitConverter.ToUInt32(uInt32ByteArray, 0);
            }
        }
        #endregion
    }
}
