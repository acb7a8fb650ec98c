/*
 * Builds the request that asks the TTL device for its log; only the command code and its name are
 * set, and there is no payload.
 */
namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Get TTL Log Message 
    /// </summary>
    public class GetTtlLogMsg : TtlMessageBase
    {
        /// <summary>
        /// Construct Message
        /// </summary>
        public GetTtlLogMsg() : base()
        {
            this.CommandValue = TtlMessages.GET_TTL_LOG;
            // The lookup is keyed by CommandValue, so the code must be assigned first.
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            this.CommandData = string.Empty;
        }
        #endregion
    }
}
