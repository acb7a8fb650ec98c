namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Ship Mode Message 
    /// </summary>
    public class SetShipModeMsg : TtlMessageBase
    {
        /// <summary>
        /// Construct Message
        /// </summary>
        public SetShipModeMsg() : base()
        {
            this.CommandValue = TtlMessages.ENTER_SHIP_MODE;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            this.MaxPayloadLength = 0; // PayLoadLength has to be set before we call process data, since it's dependent on payload length.
            ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            // No Data really to set for this message.
            this.CommandData = string.Empty;
        }
        #endregion
    }
}
