/*
 * Builds the request that asks the TTL device for its status; the reply is decoded by the matching
 * status response class.
 */
namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Get Ttl Status Message 
    /// </summary>
    public class GetTtlStatusMsg : TtlMessageBase
    {
        /// <summary>
        /// Construct Message
        /// </summary>
        public GetTtlStatusMsg() : base()
        {
            this.CommandValue = TtlMessages.GET_TTL_STATUS;
            // CommandValue must be set before this line, because it is the key for the name
            // lookup.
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
