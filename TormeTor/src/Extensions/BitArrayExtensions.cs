/*
 * Extracts a range of bits from a BitArray as a new array.
 */
#region

using System.Collections;

#endregion

namespace TormeTor.Extensions
{
    public static class BitArrayExtensions
    {
        #region Public Methods

        public static BitArray CopySlice(this BitArray source, int offset, int length)
        {
            var dest = new BitArray(length);
            // Source bits offset to offset + length − 1 land at 0 to length − 1, and the source is
            // left unchanged.
            for (var i = 0; i < length; i++) dest[i] = source[offset + i];

            return dest;
        }

        #endregion
    }
}
