using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    /// <summary>
    /// PCL Event Type 32 - Cmd 3: My Turn Is
    /// </summary>
    public class FillEventMyTurnIsMsg : MessageBase
    {
        /// <summary>
        /// Indicates the value of “MyTurn” which is 0-99. 
        /// </summary>
        public byte MyTurnValue { get; set; }
        /// <summary>
        /// Get the PCL message details as a string
        /// </summary>
        public override string MessageDetails
        {
            get
            {
                return base.MessageDetails + $"My Turn Is: {this.MyTurnValue}";
            }
        }

        /// <summary>
        /// Construct With A Byte Buffer
        /// </summary>
        /// <param name="buffer"></param>
        public FillEventMyTurnIsMsg(byte[] buffer) : base(buffer)
        {
            ProcessPayload();
        }
        #region Private Methods
        private void ProcessPayload()
        {
            if (this.lstHexValues.Count > 0)
            {
                this.MyTurnValue = this.lstHexValues[0];
            }
        }
        #endregion
    }
}
