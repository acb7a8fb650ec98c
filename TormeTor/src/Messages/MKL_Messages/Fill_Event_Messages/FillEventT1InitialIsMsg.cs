using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 20(0x14): T1 Initial Is
    /// </summary>
    public class FillEventT1InitialIsMsg : MessageBase
    {
        /// <summary>
        /// T1Initial
        /// </summary>
        public uint T1Initial { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"T1 Initial Is: {this.T1Initial}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventT1InitialIsMsg(byte[] buffer)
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
                this.T1Initial = BitConverter.ToUInt32(uInt32ByteArray, 0);
            }
        }
        #endregion
    }
}
