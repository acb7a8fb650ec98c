/*
 * Wraps a ZenleVo mode selection as a command, with the command text produced by
 * ZenleVoMessageHelper.GetModeCommand.
 */
namespace TormeTor.Messages.ZenleVo_Messages
{
    public class ModeMsg : ZenleVoBaseMessage
    {
        public ModeMsg(ZenleVoMessageHelper.ZenleVoMode mode)
        {
            CommandData = ZenleVoMessageHelper.GetModeCommand(mode);
        }
    }
}
