/*
 * Decodes the IBIT results reply, a single payload byte whose positions 1 to 4 give four pass
 * flags. Nothing is read when the base reports a CRC error.
 */
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class GetIbitResultsResponse : CommandMsg
    {
        public bool SierraBitPass { get; set; }
        public bool IFFWBitPass { get; set; }
        public bool CryptoCCABitPass { get; set; }
        public bool PowerCCABitPass { get; set; }

        public GetIbitResultsResponse(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
                ProcessMessageBuffer();
        }

        private void ProcessMessageBuffer()
        {
            // A payload of any length other than exactly one byte leaves all four flags false.
            if (lstHexValues.Count == 1)
            {
                var b = (byte)lstHexValues[0];
                // A zero byte skips the reads, and the flags stay at their false default.
                if (b != 0)
                {
                    PowerCCABitPass = Utilities.GetBit(b, 1);
                    CryptoCCABitPass = Utilities.GetBit(b, 2);
                    IFFWBitPass = Utilities.GetBit(b, 3);
                    SierraBitPass = Utilities.GetBit(b, 4);
                }
            }
        }
    }
}
