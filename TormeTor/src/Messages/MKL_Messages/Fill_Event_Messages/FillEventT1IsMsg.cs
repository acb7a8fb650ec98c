using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 17(0x11): T1 Value Is
    /// </summary>
    public class FillEventT1IsMsg : MessageBase
    {
        /// <summary>
        /// T1 Value in ms
        /// </summary>
        public uint T1Value { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"T1 Value Is: {this.T1Value}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventT1IsMsg(byte[] buffer)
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
                this.T1Value = BitConverter.ToUInt32(uInt32ByteArray, 0);
            }
        }
        #endregion
    }
}
