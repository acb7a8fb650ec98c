/*
 * A WSSerialDevice opened on the named port, adding nothing of its own.
 */
namespace TormeTor.Models
{
    public class EasyDS101Device : WSSerialDevice
    {
        public EasyDS101Device(string comPortName) : base(comPortName)
        {
        }
    }
}
