using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 18(0x12): T2 Value Is
    /// </summary>
    public class FillEventT2IsMsg : MessageBase
    {
        /// <summary>
        /// T2 Value In ms
        /// </summary>
        public uint T2Value { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"T2 Value Is: {this.T2Value}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventT2IsMsg(byte[] buffer)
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
                this.T2Value = BitConverter.ToUInt32(uInt32ByteArray, 0);
            }
        }
        #endregion
    }
}
