using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 51(0x33): Ready 
    /// </summary>
    public class FillEventReadyIsMsg : MessageBase
    {
        /// <summary>
        /// Ready
        /// </summary>
        public byte ReadyValue { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"Ready Is: {this.ReadyValue}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventReadyIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count > 0)
            {
                this.ReadyValue = this.lstHexValues[0];
            }
        }
        #endregion
    }
}
