/*
 * Builds a signed 16-bit value from a high byte and a low byte.
 */
namespace TormeTor.Extensions
{
    /// <summary>
    /// MSB Extension class for byte to short conversion for MSB and LSB
    /// </summary>
    public static class ShortExtension
    {
        /// <summary>
        /// Method to combine bytes to short
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="bMsb">Msb value</param>
        /// <param name="bLsb">Lsb Value</param>
        /// <returns>Combined short value</returns>
        public static short CombineBytes (this short source, byte bMsb, byte bLsb)
        {
            // source is never read. 0x12 and 0x34 give 0x1234, and a high byte of 0x80 or more
            // gives a negative result, e.g. 0xFF and 0xFE give −2.
            return (short) ((bMsb << 8) + bLsb);
        }
    }
}
