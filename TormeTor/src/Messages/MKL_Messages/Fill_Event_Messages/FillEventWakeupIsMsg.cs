using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 49(0x31): Wakeup 
    /// </summary>
    public class FillEventWakeupIsMsg : MessageBase
    {
        /// <summary>
        /// WakeUp
        /// </summary>
        public byte WakeUp { get; set; }

        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"Wakeup Is: {this.WakeUp}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventWakeupIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count > 0)
            {
                this.WakeUp = this.lstHexValues[0];
            }
        }
        #endregion
    }
}
