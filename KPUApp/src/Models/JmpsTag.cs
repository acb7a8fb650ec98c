/*
 * Wraps one fixed 16-byte segment copied from a larger buffer and decodes five fields from it: a
 * 1-byte equipment id, 3 spare bytes, a 4-byte location shown as a string, and two 4-byte dates.
 * Each field has a plain getter and a hex getter, and both read the byte count and offset from
 * FieldsTable. The parsing constructor copies the segment and moves the caller's index past it.
 * The copy constructor clones the bytes and marks the copy with the jmps_hex type so it can be
 * told apart from the original.
 */
using System;
using System.Linq;

namespace KPUApp.Models
{
    internal class JmpsTag : TagInfo
    {
        private byte[] _buffer;
        /// <summary>
        /// Indexed directly by the month byte, so index 0 is the "NA" placeholder and 1 to 12 are
        /// the month names.
        /// </summary>
        private string[] MonthsAry = new string[] { "NA", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec", null };

        private static readonly int _numberBytes = 16;
        public static int NumberBytes() { return _numberBytes; }
        private static readonly TagItemKeyData[] FieldsTable = new TagItemKeyData[]
            {
                 new TagItemKeyData("Equip Id",8,1,0), 
                 new TagItemKeyData("Spare",24,3,1), 
                 new TagItemKeyData("Location",32,4,4), 
                 new TagItemKeyData("Effectivity Date",32,4,8), 
                 new TagItemKeyData("Expiration Date",32,4,12)
            };
        /// <summary>
        /// Each enum value is the position of its entry in FieldsTable, so a new field must go in
        /// the same position in both.
        /// </summary>
        internal enum Fields
        {
            enJmpsEcuId = 0,
            enJmpsSpare,
            enJmpsLocation,
            enJmpsKeyEffStart,
            enJmpsKeyExpiration
        };

        public int SegmentNumber { get; set; }

        public string EquipIdstr
        {
            get { return ConvertBytes2Int(_buffer, FieldsTable[(int)Fields.enJmpsEcuId].NumberBytes, FieldsTable[(int)Fields.enJmpsEcuId].IndexByte); }
        }

        public string EquipIdstrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.enJmpsEcuId].NumberBytes, FieldsTable[(int)Fields.enJmpsEcuId].IndexByte); }
        }

        public string Sparestr
        {
            get { return ConvertBytes2Int(_buffer, FieldsTable[(int)Fields.enJmpsSpare].NumberBytes, FieldsTable[(int)Fields.enJmpsSpare].IndexByte); }
        }

        public string SparestrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.enJmpsSpare].NumberBytes, FieldsTable[(int)Fields.enJmpsSpare].IndexByte); }
        }

        public string Locationstr
        {
            get { return ByteArrayToString(_buffer, FieldsTable[(int)Fields.enJmpsLocation].NumberBytes, FieldsTable[(int)Fields.enJmpsLocation].IndexByte); }
        }

        public string LocationstrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.enJmpsLocation].NumberBytes, FieldsTable[(int)Fields.enJmpsLocation].IndexByte); }
        }

        public string EffectivityDatestr
        {
            get { return GetDateFromBytes(_buffer, FieldsTable[(int)Fields.enJmpsKeyEffStart].NumberBytes, FieldsTable[(int)Fields.enJmpsKeyEffStart].IndexByte); }
        }

        public string EffectivityDatestrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.enJmpsKeyEffStart].NumberBytes, FieldsTable[(int)Fields.enJmpsKeyEffStart].IndexByte); }
        }

        public string ExpirationDatestr
        {
            get { return GetDateFromBytes(_buffer, FieldsTable[(int)Fields.enJmpsKeyExpiration].NumberBytes, FieldsTable[(int)Fields.enJmpsKeyExpiration].IndexByte); }
        }

        public string ExpirationDatestrAsHex
        {
            get { return GetHexBytes(_buffer, FieldsTable[(int)Fields.enJmpsKeyExpiration].NumberBytes, FieldsTable[(int)Fields.enJmpsKeyExpiration].IndexByte); }
        }

        public JmpsTag(int num, byte[] buf, ref int indexBuf, bool showHex = false)
        {
            _buffer = new byte[_numberBytes];
            // Array.Copy throws if fewer than 16 bytes remain after indexBuf, and in that case the
            // index is not advanced.
            Array.Copy(buf, indexBuf, _buffer, 0, _numberBytes);
            indexBuf += _numberBytes;
            SegmentNumber = num;
            TType = TagParser.TagType.jmps;
        }

        public JmpsTag(JmpsTag fTag, bool showHex = true)
        {
            _buffer = fTag._buffer.ToArray();
            SegmentNumber = fTag.SegmentNumber;
            TType = TagParser.TagType.jmps_hex;
        }

        /// <summary>
        /// Reads the date as the day in the first byte, the month in the second and the year in the
        /// last two. For example, a month byte of 3 gives the day, then "Mar", then the year,
        /// separated by spaces.
        /// </summary>
        private string GetDateFromBytes(byte[] buffer, int numBytes, int startIdx)
        {
          string dtDay = "";
            string dtMonth = "";
            string dtYear = "";
            int imnth = buffer[startIdx + 1];
            // A byte is never negative, so in practice only values above 12 fall back to index 0.
            if ( imnth <0 || imnth >12)
            {
                imnth = 0;
            }

            dtMonth = MonthsAry[imnth];
            // A zero or out-of-range month returns just "NA", and the day and year bytes are not
            // read.
            if (imnth == 0)
            {
                return dtMonth;
            }
            dtDay = ConvertBytes2Int(buffer, 1, startIdx);
            dtYear = ConvertBytes2Int(buffer, 2, startIdx + 2);
            return dtDay + " " + dtMonth + " " + dtYear;       }
    }
}
