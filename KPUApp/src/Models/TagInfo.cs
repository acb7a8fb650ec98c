/*
 * Provides TagInfo, the base type that the parser stores FciTag and the other decoded tags as. It
 * holds a TagType and helpers that read fields out of a byte buffer at a given start index. The
 * byte helpers return hex text, integers or ASCII, and the bit helpers take the high or low bits
 * of a single byte.
 */
using System;
using System.Text;
using KPUApp.Helpers;

namespace KPUApp.Models
{
    class TagInfo
    {
        public TagInfo() {}
        public TagParser.TagType TType { get; set; }
        /// <summary>
        /// Each byte becomes two lowercase hex digits and a space, so 0a ff gives "0a ff " with a
        /// trailing space. The capacity is only a starting size.
        /// </summary>
        public string GetHexBytes(byte[] buffer, int numBytes, int startIdx)
        {
            StringBuilder sb = new StringBuilder(numBytes);
            for (int i = startIdx; i < (startIdx + numBytes); i++)
                sb.AppendFormat("{0:x2} ", buffer[i]);
            return sb.ToString();
        }
        /// <summary>
        /// Keeps the top numBits of one byte: 0xB4 with numBits 3 is shifted right by 5 and gives
        /// "05".
        /// </summary>
        public string GetHexBitsLeft(byte[] buffer, int numBits, int startIdx)
        {
            byte mask = buffer[startIdx];
            mask >>= (8 - numBits);
            StringBuilder sb = new StringBuilder(2);
            sb.AppendFormat("{0:x2}", mask);
            return sb.ToString();
        }
        /// <summary>
        /// Keeps the low numBits by masking with 0xFF shifted right: 0xB4 with numBits 3 is masked
        /// with 0x07 and gives "04".
        /// </summary>
        public string GetHexBitsRight(byte[] buffer, int numBits, int startIdx)
        {
            byte mask = buffer[startIdx];
            int invMask = 0xFF;
            invMask >>= (8 - numBits);
            mask = (byte)(mask & invMask);
            StringBuilder sb = new StringBuilder(2);
            sb.AppendFormat("{0:x2}", mask);
            return sb.ToString();
        }

        /// <summary>
        /// Only sizes 1, 2 and 4 are handled, and any other size returns 0; the byte shuffles
        /// assume BitConverter runs little-endian. Two bytes are read big-endian and sign-extended,
        /// so 01 02 gives 258 and ff fe gives -2. Four bytes are read big-endian too, so 00 01 02
        /// 03 gives 0x00010203.
        /// </summary>
        public int Bytes2Int(byte[] buffer, int numBytes, int startIdx)
        {
            int val = 0;
            switch(numBytes)
            {
                case 1:
                    val = buffer[startIdx];
                    break;

                case 2:
                    byte[] bytes2 = { buffer[startIdx + 1], buffer[startIdx] }; // reverse stream from BE to LE
                    val = BitConverter.ToInt16(bytes2, 0);
                    break;

                case 4:
                    byte[] bytes4 = { buffer[startIdx+3], buffer[startIdx+2], buffer[startIdx+1], buffer[startIdx] };
                    val = BitConverter.ToInt32(bytes4, 0);
                    break;
            }
            return val;
        }

        /// <summary>
        /// numBytes is ignored and four bytes are always read big-endian. Four 0xFF bytes return -1.
        /// Otherwise the upper half stays zero, so the result is never negative; for example,
        /// 00 01 02 03 gives 0x00010203 = 66051.
        /// </summary>
        public long Bytes2Int64(byte[] buffer, int numBytes, int startIdx)
        {
            byte[] aryBytes = new byte[8];

            if (buffer[startIdx + 0] == 0xFF && buffer[startIdx + 1] == 0xFF && buffer[startIdx + 2] == 0xFF && buffer[startIdx + 3] == 0xFF)
                return -1;

            aryBytes[0] = buffer[startIdx + 3];
            aryBytes[1] = buffer[startIdx + 2];
            aryBytes[2] = buffer[startIdx + 1];
            aryBytes[3] = buffer[startIdx];
            aryBytes[4] = 0x0;
            aryBytes[5] = 0x0;
            aryBytes[6] = 0x0;
            aryBytes[7] = 0x0;

            return BitConverter.ToInt64(aryBytes, 0);
        }

        protected int BitsLeft2Int(byte[] buffer, int numBits, int startIdx)
        {
            byte mask = buffer[startIdx];
            mask >>= (8 - numBits);
            return mask;
        }
        protected int BitsRight2Int(byte[] buffer, int numBits, int startIdx)
        {
            byte mask = buffer[startIdx];
            int invMask = 0xFF;
            invMask >>= (8 - numBits);
            mask = (byte)(mask & invMask);
            return mask;
        }

        public string ConvertBytes2Int(byte[] buffer, int numBytes, int startIdx)
        {
            int val = Bytes2Int(buffer, numBytes, startIdx);
            return val.ToString();
        }

        protected string ConvertBitsLeft2Int(byte[] buffer, int numBits, int startIdx)
        {
            int val = BitsLeft2Int(buffer, numBits, startIdx);
            return val.ToString();
        }

        protected string ConvertBitsRight2Int(byte[] buffer, int numBits, int startIdx)
        {
            int val = BitsRight2Int(buffer, numBits, startIdx);
            return val.ToString();
        }

        /// <summary>
        /// Bytes above 0x7F decode to '?' under the ASCII encoding.
        /// </summary>
        public string ByteArrayToString(byte[] buffer, int numBytes, int startIdx)
        {
            byte[] ascii = new byte[numBytes];
            Array.Copy(buffer, startIdx, ascii, 0, numBytes);
            return System.Text.Encoding.ASCII.GetString(ascii);
        }
    }
}
