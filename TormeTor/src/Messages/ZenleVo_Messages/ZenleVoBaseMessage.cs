/*
 * Holds the command text shared by ZenleVo messages. Subclasses fill CommandData in their
 * constructors, and senders read it back as characters.
 */
namespace TormeTor.Messages.ZenleVo_Messages
{
    public class ZenleVoBaseMessage
    {
        /// <summary>
        /// Starts at -1, which none of the subclasses here change.
        /// </summary>
        public int DataValue { get; set; } = -1;

        public byte CommandValue { get; set; }
        public string CommandData { get; set; }
        public char[] CommandBuffer
        {
            get
            {
                // A new array is built on each read. While CommandData is still null, as on a bare
                // base instance, this throws NullReferenceException.
                return CommandData.ToCharArray();
            }
        }
    }
}
