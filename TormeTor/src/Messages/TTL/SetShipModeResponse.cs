namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Ship Mode Response
    /// </summary>
    public class SetShipModeResponse : TtlMessageBase
    {
        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SetShipModeResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            }
        }
    }
}
