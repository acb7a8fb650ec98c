using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 35(0x23): Transfer Indication
    /// </summary>
    public class FillEventTransferIndicateMsg : MessageBase
    {
        /// <summary>
        /// Address is the PCL-assigned address in the range of 1-250 of the source station handling this transfer request
        /// </summary>
        public byte Address { get; set; }
        /// <summary>
        /// DataLength is the number of bytes of the data to be transferred
        /// </summary>
        public UInt32 DataLength { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                string retVal = base.MessageDetails;
                retVal += $"Transfer ResultValue Is: {this.Address}" + Environment.NewLine;
                retVal += $"Data Length: {this.DataLength}";
                if (this.DataLength > 0)
                {
                    retVal += Environment.NewLine + "Transferred Data:" + Environment.NewLine;
                    for (int i = 0; i < this.DataLength && i + 5 < this.lstHexValues.Count; i++)
                    {
                        retVal += $"0x{this.lstHexValues[i + 5]:X2} ";
                    }
                }
                return retVal;
            }
        }
        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventTransferIndicateMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count > 4)
            {
                this.Address = this.lstHexValues[0];
                byte[] uInt32ByteArray =
                {
                    this.lstHexValues[4],
                    this.lstHexValues[3],
                    this.lstHexValues[2],
                    this.lstHexValues[1]
                };
                this.DataLength = BitConverter.ToUInt32(uInt32ByteArray, 0);
            }
        }
        #endregion
    }
}
