/*
 * Builds the request that sets the TTL oscillator offset; the one offset byte passed to the
 * constructor becomes the whole payload.
 */
namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Oscillator Offset Message 
    /// </summary>
    public class SetOscillatorOffsetMsg : TtlMessageBase
    {
        private byte _offsetValue;
        /// <summary>
        /// Construct Message 
        /// </summary>
        /// <param name="offsetValue">oscillator offset value </param>
        public SetOscillatorOffsetMsg(byte offsetValue) : base()
        {
            this.CommandValue = TtlMessages.SET_OSCILLATOR_OFFET_VALUE;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            // The offset must be stored before ProcessData runs, because ProcessData formats this
            // field.
            this._offsetValue = offsetValue;
            ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            // The payload is the offset as two uppercase hex digits, for example 5 gives "05" and
            // 200 gives "C8".
            this.CommandData = $"{this._offsetValue:X2}";
        }
        #endregion
    }
}
