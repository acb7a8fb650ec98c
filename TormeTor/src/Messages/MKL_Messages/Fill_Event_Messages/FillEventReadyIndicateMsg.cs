using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 50(0x32): Ready Indication
    /// </summary>
    public class FillEventReadyIndicateMsg : MessageBase
    {
        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails;
            }
        }
        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventReadyIndicateMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
        }
        #endregion
    }
}
