/*
 * Decodes an incoming message whose four-byte payload is a delay in milliseconds. The value is
 * exposed as Milleseconds and shown with an "ms" suffix.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventCourtesyDelayIsMsg : MessageBase
    {
        public uint Milleseconds { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Courtesy Delay Is: {Milleseconds} ms";

        public FillEventCourtesyDelayIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // A payload that is not exactly four bytes leaves Milleseconds at 0.
            if (lstHexValues.Count == 4)
            {
                // lstHexValues[0] is taken as the most significant byte on a little-endian host.
                // For example, 00 00 03 E8 gives 1000 ms.
                var msBytes = new byte[] {lstHexValues[3], lstHexValues[2], lstHexValues[1], lstHexValues[0]};
                Milleseconds = BitConverter.ToUInt32(msBytes, 0);
            }
        }
    }
}
