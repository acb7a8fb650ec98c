/*
 * Builds the request that asks the TTL device to clear its log; it carries a command code and name
 * but no payload data.
 */
namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Clear Ttl Log Message 
    /// </summary>
    public class ClearTtlLogMsg : TtlMessageBase
    {
        /// <summary>
        /// Construct Message
        /// </summary>
        public ClearTtlLogMsg() : base()
        {
            this.CommandValue = TtlMessages.CLEAR_TTL_LOG;
            // The name is looked up by the command code set just above, so these two assignments
            // must stay in this order.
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
