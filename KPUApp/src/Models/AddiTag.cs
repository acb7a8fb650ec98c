/*
 * An ADDI key tag, laid out after the form's tier-3 tag fields (-t3tag.*): suffix, data type, key
 * type, effective and expiration dates (day, month, two-byte year), key source and decryption
 * location, in that order.
 */
using System;
using System.Linq;

namespace KPUApp.Models
{
    internal class AddiTag : TagInfo
    {
        private byte[] _buffer;

        /// <summary>
        /// The sum of the field widths in FieldsTable, 4+1+1+4+4+1+4 = 19, which is the number of
        /// bytes each tag copies.
        /// </summary>
        private static readonly int _numberBytes = 19;
        public static int NumberBytes() { return _numberBytes; }
        /// <summary>
        /// The accessors read only each entry's NumberBytes and IndexByte. The offsets run back to
        /// back, each one the previous offset plus its byte count.
        /// </summary>
        private static readonly TagItemKeyData[] FieldsTable = new TagItemKeyData[]
            {
                 new TagItemKeyData("Suffix",32,4,0),
                 new TagItemKeyData("Data Type",8,1,4),
                 new TagItemKeyData("Key Type",8,1,5),
                 new TagItemKeyData("Effective Date",32,4,6),
                 new TagItemKeyData("Expiration Date",32,4,10),
                 new TagItemKeyData("Key Source",8,1,14),
                 new TagItemKeyData("Decryption Location",32,4,15)
            };

        public int SegmentNumber { get; set; }

        private string Hex(int field) => GetHexBytes(_buffer, FieldsTable[field].NumberBytes, FieldsTable[field].IndexByte);
        /// <summary>
        /// Reads day and month as one byte each, then a two-byte big-endian year. Bytes 05 07 01 00
        /// at the field's offset give "5/7/256".
        /// </summary>
        private string Date(int field) =>
            ConvertBytes2Int(_buffer, 1, FieldsTable[field].IndexByte) + "/" + ConvertBytes2Int(_buffer, 1, FieldsTable[field].IndexByte + 1) + "/" +
            ConvertBytes2Int(_buffer, 2, FieldsTable[field].IndexByte + 2);

        public string Suffixstr => ByteArrayToString(_buffer, FieldsTable[0].NumberBytes, FieldsTable[0].IndexByte);
        public string SuffixstrAsHex => Hex(0);
        /// <summary>
        /// One-byte fields go through ConvertBytes2Int as unsigned values from 0 to 255.
        /// </summary>
        public string DataTypestr => ConvertBytes2Int(_buffer, FieldsTable[1].NumberBytes, FieldsTable[1].IndexByte);
        public string DataTypestrAsHex => Hex(1);
        public string KeyTypestr => ConvertBytes2Int(_buffer, FieldsTable[2].NumberBytes, FieldsTable[2].IndexByte);
        public string KeyTypestrAsHex => Hex(2);
        public string EffectiveDatestr => Date(3);
        public string EffectiveDatestrAsHex => Hex(3);
        public string ExpirationDatestr => Date(4);
        public string ExpirationDatestrAsHex => Hex(4);
        public string KeySourcestr => ConvertBytes2Int(_buffer, FieldsTable[5].NumberBytes, FieldsTable[5].IndexByte);
        public string KeySourcestrAsHex => Hex(5);
        /// <summary>
        /// This four-byte field is shown as four ASCII characters, not as a number.
        /// </summary>
        public string DecryptionLocationstr => ByteArrayToString(_buffer, FieldsTable[6].NumberBytes, FieldsTable[6].IndexByte);
        public string DecryptionLocationstrAsHex => Hex(6);

        /// <summary>
        /// Copies the next 19 bytes of buf starting at indexBuf and advances indexBuf past them, so
        /// a caller can read consecutive tags with the same index variable. Fewer than 19 remaining
        /// bytes make Array.Copy throw.
        /// </summary>
        public AddiTag(int num, byte[] buf, ref int indexBuf, bool showHex = false)
        {
            _buffer = new byte[_numberBytes];
            Array.Copy(buf, indexBuf, _buffer, 0, _numberBytes);
            indexBuf += _numberBytes;
            SegmentNumber = num;
            TType = TagParser.TagType.addi;
        }

        /// <summary>
        /// Builds the hex-view copy of a tag: ToArray clones the buffer so the two tags share no
        /// bytes, and the copy is marked addi_hex.
        /// </summary>
        public AddiTag(AddiTag fTag, bool showHex = true)
        {
            _buffer = fTag._buffer.ToArray();
            SegmentNumber = fTag.SegmentNumber;
            TType = TagParser.TagType.addi_hex;
        }
    }
}
