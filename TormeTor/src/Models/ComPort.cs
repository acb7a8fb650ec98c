using RJCP.IO.Ports;

namespace TormeTor.Models
{
    // Serial line settings of a device's port; callers set only Name, the rest are the defaults.
    public class ComPort
    {
        public string Name { get; set; }
        public int Speed { get; set; } = 9600;
        public int Data { get; set; } = 8;
        public Parity Parity { get; set; } = Parity.None;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Handshake Handshake { get; set; } = Handshake.None;
    }
}
