/*
 * Decodes an incoming message whose four-byte payload is read as the unsigned
 * MaxFrameTransmitCount and appended to the base details text.
 */
using System;

namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventMaxFrameTransmitCountIsMsg : MessageBase
    {
        public uint MaxFrameTransmitCount { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Max Frame Transmit Count Is: {MaxFrameTransmitCount}";

        public FillEventMaxFrameTransmitCountIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // Payloads of any other length leave MaxFrameTransmitCount at 0.
            if (lstHexValues.Count == 4)
            {
                // lstHexValues[0] becomes the most significant byte on a little-endian host. For
                // example, 00 00 00 05 gives 5 and 00 00 01 00 gives 256.
                var maxFrameCountBytes = new byte[] { lstHexValues[3], lstHexValues[2], lstHexValues[1], lstHexValues[0] };
                MaxFrameTransmitCount = BitConverter.ToUInt32(maxFrameCountBytes, 0);
            }
        }
    }
}
