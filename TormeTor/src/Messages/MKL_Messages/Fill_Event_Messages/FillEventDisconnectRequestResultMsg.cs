/*
 * Decodes an incoming message whose four-byte payload is read as the unsigned ResultValue and
 * shown as the disconnect value.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventDisconnectRequestResultMsg : MessageBase
    {
        public uint ResultValue { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Disconnect Value: {ResultValue}";

        public FillEventDisconnectRequestResultMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // Payloads shorter or longer than four bytes leave ResultValue at 0.
            if (lstHexValues.Count == 4)
            {
                // Reversing the bytes puts lstHexValues[0] in the most significant position on a
                // little-endian host. For example, 00 00 00 02 gives 2.
                var resultBytes = new byte[] {lstHexValues[3], lstHexValues[2], lstHexValues[1], lstHexValues[0]};
                ResultValue = BitConverter.ToUInt32(resultBytes, 0);
            }
        }
    }
}
