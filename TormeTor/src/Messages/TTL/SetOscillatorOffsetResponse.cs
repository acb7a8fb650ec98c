namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Oscillator Offset Response
    /// </summary>
    public class SetOscillatorOffsetResponse : TtlMessageBase
    {
        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public SetOscillatorOffsetResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            }
        }
    }
}
