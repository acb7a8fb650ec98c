/*
 * Wraps a ZenleVo protocol selection as a command whose text comes from
 * ZenleVoMessageHelper.GetProtocolCommand; CommandValue stays 0.
 */
namespace TormeTor.Messages.ZenleVo_Messages
{
    public class ProtocolMsg : ZenleVoBaseMessage
    {
        public ProtocolMsg(ZenleVoMessageHelper.ZenleVoProtocol protocol)
        {
            this.CommandData = ZenleVoMessageHelper.GetProtocolCommand(protocol);
        }
    }
}
