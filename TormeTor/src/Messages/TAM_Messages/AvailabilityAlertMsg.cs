/*
 * Decodes an availability alert reply whose first payload byte carries seven status flags. The
 * base CommandMsg constructor parses the raw buffer into lstHexValues and sets CRCError.
 * ProcessMessageBuffer copies bits into the properties only when no CRC error is reported, so a
 * frame with a CRC error leaves every flag false.
 */
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class AvailabilityAlertMsg : CommandMsg
    {
        public bool MaintRequired { get; set; }
        public bool InitDone { get; set; }
        public bool Fill { get; set; }
        public bool KeyProcessing { get; set; }
        public bool IBit { get; set; }
        public bool Alarm { get; set; }
        public bool Zeroize { get; set; }

        public AvailabilityAlertMsg(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
                ProcessMessageBuffer();
        }

        private void ProcessMessageBuffer()
        {
            // Only index 0 is decoded. An empty payload sets nothing, and bytes after the first
            // are ignored.
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                var b = (byte)lstHexValues[i];
                if (i == 0)
                {
                    // A zero byte skips the reads, and the flags keep their false default.
                    if (b != 0)
                    {
                        MaintRequired = Utilities.GetBit(b, 1);
                        InitDone = Utilities.GetBit(b, 2);
                        Fill = Utilities.GetBit(b, 3);
                        KeyProcessing = Utilities.GetBit(b, 4);
                        IBit = Utilities.GetBit(b, 5);
                        Alarm = Utilities.GetBit(b, 6);
                        Zeroize = Utilities.GetBit(b, 7);
                    }
                }
            }
        }

    }
}
