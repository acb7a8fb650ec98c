namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Clear TTL Log Response
    /// </summary>
    public class ClearTtlLogResponse : TtlMessageBase
    {
        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public ClearTtlLogResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            }
        }
    }
}
