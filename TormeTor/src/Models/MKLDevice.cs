/*
 * A WSSerialDevice opened on the named port, adding nothing of its own.
 */
namespace TormeTor.Models
{
    public class MKLDevice : WSSerialDevice
    {
        public MKLDevice(string comPortName) : base(comPortName)
        {
        }
    }
}
