using System;
using RJCP.IO.Ports;
using TormeTor.Messages.TAM_Messages;

namespace TormeTor.Services
{
    public static class MessageService
    {
        // Sends the TAM set-time-of-day frame for the given time on the port.
        public static void SendDateTime(DateTime dt, SerialPortStream port)
        {
            var msg = new SetTimeOfDayMsg { TimeToSet = dt };
            port.Write(msg.CommandBuffer, 0, msg.CommandSize);
        }
    }
}
