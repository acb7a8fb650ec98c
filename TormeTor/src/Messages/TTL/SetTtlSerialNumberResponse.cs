namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Ttl Serial Number Response
    /// </summary>
    public class SetTtlSerialNumberResponse : TtlMessageBase
    {
        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SetTtlSerialNumberResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            }
        }
    }
}
