/*
 * Builds a ZenleVo command that sets an LED color from a WPF Color's red, green and blue bytes;
 * the alpha channel is not passed on.
 */
using System.Windows.Media;

namespace TormeTor.Messages.ZenleVo_Messages
{
    public class LedColorMsg : ZenleVoBaseMessage
    {
        public LedColorMsg(Color color)
        {
            CommandData = ZenleVoMessageHelper.LedColorCommand(color.R, color.G, color.B);
        }
    }
}
