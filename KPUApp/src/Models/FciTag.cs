/*
 * Wraps one fixed 4-byte segment copied out of a larger byte buffer and exposes its two fields,
 * CMD and Length, as decimal and hex strings. Field byte counts and offsets come from FieldsTable,
 * indexed by the Fields enum. The parsing constructor advances the caller's index so tags can be
 * read one after another from the same buffer. The copy constructor clones the bytes and tags the
 * copy as the hex variant.
 */
using System;
using System.Linq;

namespace KPUApp.Models
{
    internal class FciTag : TagInfo
    {
        private byte[] _buffer;

        private static readonly int _numberBytes = 4;
        public static int NumberBytes() { return _numberBytes; }
        private static readonly TagItemKeyData[] FieldsTable = new TagItemKeyData[]
            {
            new TagItemKeyData("CMD",16,2,0), 
            new TagItemKeyData("Length",16,2,2), 
            };
        /// <summary>
        /// Each enum value is the position of its entry in FieldsTable, so the two must keep the
        /// same order.
        /// </summary>
        private enum Fields
        {
            eCmd = 0,
            eLength
        };

        public int SegmentNumber { get; set; }


        public string Cmdstr
        {
            // Formats each of the two command bytes as its own number, separated by a space,
            // rather than as one 2-byte value.
            get { return ConvertBytes2Int(_buffer, 1, FieldsTable[(int)Fields.eCmd].IndexByte) + " " + ConvertBytes2Int(_buffer, 1, FieldsTable[(int)Fields.eCmd].IndexByte + 1); }
        }

        public string CmdstrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.eCmd].NumberBytes, FieldsTable[(int)Fields.eCmd].IndexByte); }
        }

        public string Lengthstr
        {
            get { return ConvertBytes2Int(_buffer, FieldsTable[(int)Fields.eLength].NumberBytes, FieldsTable[(int)Fields.eLength].IndexByte); }
        }

        public string LengthstrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.eLength].NumberBytes, FieldsTable[(int)Fields.eLength].IndexByte); }
        }

        /// <summary>
        /// Array.Copy throws if fewer than 4 bytes remain after indexBuf, and in that case the
        /// index is not advanced.
        /// </summary>
        public FciTag(int num, byte[] buf, ref int indexBuf, bool showHex = false)
        {
            _buffer = new byte[_numberBytes];
            Array.Copy(buf, indexBuf, _buffer, 0, _numberBytes);
            // Advancing the shared index leaves it at the start of the next segment, so the caller
            // can construct the following tag directly.
            indexBuf += _numberBytes;
            SegmentNumber = num;
            TType = TagParser.TagType.none;
        }

        public FciTag(FciTag fTag, bool showHex = true)
        {
            // ToArray gives the copy its own array, so the two tags do not share bytes.
            _buffer = fTag._buffer.ToArray();
            SegmentNumber = fTag.SegmentNumber;
            TType = TagParser.TagType.none_hex;
        }


    }
}
