/*
 * Decodes a TTL log reply by turning its payload bytes into a text string, but only when the base
 * reports no CRC error.
 */
using System.Linq;
using System.Text;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Get TTL Log Response
    /// </summary>
    public class GetTtlLogResponse : TtlMessageBase
    {
        /// <summary>
        /// LogData
        /// </summary>
        public string LogData { get; set; }

        /// <summary>
        /// Construct With Bytes 
        /// </summary>
        /// <param name="buffer"></param>
        public GetTtlLogResponse(byte[] buffer)
            : base(buffer)
        {
            if (!this.CRCError)
            {
                this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
                ProcessMessageBuffer();
            }
        }
        #region Private Functions
        private void ProcessMessageBuffer()
        {
            // With an empty payload LogData is not assigned and stays null, not an empty string.
            if (this.lstHexValues.Count > 0)
            {
                // Each payload byte becomes one character; the ASCII encoding replaces bytes above
                // 0x7F with '?'.
                this.LogData = System.Text.Encoding.ASCII.GetString(this.lstHexValues.ToArray());
            }
        }
        #endregion
    }
}
