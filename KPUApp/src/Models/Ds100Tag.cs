/*
 * A DS-100 key tag: the fields the form sends as -dstag.* (short title, edition, text id, key use,
 * classification, register number, start and total segments, TrKEK id), in that order.
 */
using System;
using System.Linq;

namespace KPUApp.Models
{
    internal class Ds100Tag : TagInfo
    {
        private byte[] _buffer;

        /// <summary>
        /// The sum of the field widths, 8+4+4+1+1+4+2+2+8 = 34, which is the number of bytes each
        /// tag copies.
        /// </summary>
        private static readonly int _numberBytes = 34;
        public static int NumberBytes() { return _numberBytes; }
        /// <summary>
        /// The accessors read only each entry's NumberBytes and IndexByte, and the offsets run back
        /// to back.
        /// </summary>
        private static readonly TagItemKeyData[] FieldsTable = new TagItemKeyData[]
            {
                 new TagItemKeyData("Short Title",64,8,0),
                 new TagItemKeyData("Edition",32,4,8),
                 new TagItemKeyData("Text Id",32,4,12),
                 new TagItemKeyData("Key Use",8,1,16),
                 new TagItemKeyData("Classification",8,1,17),
                 new TagItemKeyData("Register Number",32,4,18),
                 new TagItemKeyData("Start Segment",16,2,22),
                 new TagItemKeyData("Total Segments",16,2,24),
                 new TagItemKeyData("TrKEK Id",64,8,26)
            };

        public int SegmentNumber { get; set; }

        /// <summary>
        /// Each field can be read three ways: as ASCII text, as a number through Bytes2Int, or as
        /// spaced lowercase hex.
        /// </summary>
        private string Text(int field) => ByteArrayToString(_buffer, FieldsTable[field].NumberBytes, FieldsTable[field].IndexByte);
        private string Number(int field) => ConvertBytes2Int(_buffer, FieldsTable[field].NumberBytes, FieldsTable[field].IndexByte);
        private string Hex(int field) => GetHexBytes(_buffer, FieldsTable[field].NumberBytes, FieldsTable[field].IndexByte);

        public string ShortTitlestr => Text(0);
        public string ShortTitlestrAsHex => Hex(0);
        /// <summary>
        /// Edition and Text Id are shown as four ASCII characters, not as numbers.
        /// </summary>
        public string Editionstr => Text(1);
        public string EditionstrAsHex => Hex(1);
        public string TextIdstr => Text(2);
        public string TextIdstrAsHex => Hex(2);
        public string KeyUsestr => Number(3);
        public string KeyUsestrAsHex => Hex(3);
        public string Classificationstr => Number(4);
        public string ClassificationstrAsHex => Hex(4);
        /// <summary>
        /// This is a four-byte big-endian signed read, so 00 00 01 00 gives "256".
        /// </summary>
        public string RegisterNumberstr => Number(5);
        public string RegisterNumberstrAsHex => Hex(5);
        /// <summary>
        /// The two-byte segment fields are sign-extended: 00 03 gives "3" and ff ff gives "-1".
        /// </summary>
        public string StartSegmentstr => Number(6);
        public string StartSegmentstrAsHex => Hex(6);
        public string TotalSegmentsstr => Number(7);
        public string TotalSegmentsstrAsHex => Hex(7);
        public string TrKekIdstr => Text(8);
        public string TrKekIdstrAsHex => Hex(8);

        /// <summary>
        /// Copies the next 34 bytes of buf from indexBuf and advances indexBuf past them for the
        /// next tag. Fewer than 34 remaining bytes make Array.Copy throw.
        /// </summary>
        public Ds100Tag(int num, byte[] buf, ref int indexBuf, bool showHex = false)
        {
            _buffer = new byte[_numberBytes];
            Array.Copy(buf, indexBuf, _buffer, 0, _numberBytes);
            indexBuf += _numberBytes;
            SegmentNumber = num;
            TType = TagParser.TagType.ds100;
        }

        /// <summary>
        /// ToArray clones the source buffer for the hex-view copy, which is marked ds100_hex.
        /// </summary>
        public Ds100Tag(Ds100Tag fTag, bool showHex = true)
        {
            _buffer = fTag._buffer.ToArray();
            SegmentNumber = fTag.SegmentNumber;
            TType = TagParser.TagType.ds100_hex;
        }
    }
}
