/*
 * Decodes an incoming message whose payload carries a four-byte baud rate. The rate is exposed as
 * BaudRate and appended to the base details text.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventBaudIsMsg : MessageBase
    {
        public uint BaudRate { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Baud Rate: {BaudRate}";

        public FillEventBaudIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // Any payload that is not exactly four bytes leaves BaudRate at 0.
            if (lstHexValues.Count == 4)
            {
                // The bytes are reversed so that lstHexValues[0] is the most significant byte on a
                // little-endian host. For example, 00 00 25 80 gives 9600.
                var baudBytes = new byte[] {lstHexValues[3], lstHexValues[2], lstHexValues[1], lstHexValues[0]};
                BaudRate = BitConverter.ToUInt32(baudBytes, 0);
            }
        }
    }
}
