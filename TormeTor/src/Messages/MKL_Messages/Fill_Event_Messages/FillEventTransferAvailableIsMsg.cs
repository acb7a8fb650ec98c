using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32, Command 30 - Transfer Available Is
    /// </summary>
    public class FillEventTransferAvailableIsMsg : MessageBase
    {
        /// <summary>
        /// Result
        /// </summary>
        public byte ResultValue { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"Transfer Available Is: {this.ResultValue}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventTransferAvailableIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count > 0)
            {
                this.ResultValue = this.lstHexValues[0];
            }
        }
        #endregion
    }
}
