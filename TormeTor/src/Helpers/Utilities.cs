/*
 * Stateless helpers used across the library: a WMI check for the attached device, byte and bit
 * manipulation, conversions of microsecond counts into milliseconds or text, and time since
 * midnight. Only the logger is shared. GetBit and SetBit number bits from 1 at the low end, while
 * GetByte and ConvertToByte read a BitArray in opposite bit orders.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using log4net;
using TormeTor.Extensions;

#endregion

namespace TormeTor.Helpers
{
    public static class Utilities
    {
        #region Constant

        /// <summary>
        ///     Logger object
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Utilities");

        #endregion

        #region Public Methods

        /// <summary>
        ///     Method to check if ZenleVo is attached to system
        /// </summary>
        /// <returns>true if attached, false otherwise</returns>
        public static bool IsZenleVoAttached()
        {
            var result = false;
            // Any exception from the queries or the property reads lands in the catch and yields
            // false.
            try
            {
                ManagementObjectCollection MyCollection;
                using (var searcher = new ManagementObjectSearcher(
                    "SELECT * FROM Win32_PnPEntity where Description Like \"ZenleVo Device%\""))
                {
                    MyCollection = searcher.Get();
                }

                // A match on a Description starting with "ZenleVo Device" counts as attached, and
                // its Status is not read.
                if (MyCollection.Count > 0)
                    result = true;
                MyCollection.Dispose();

                // Reached only when the first query found nothing. An entity whose Description
                // contains "ZenleVo COM" counts only if its Status equals OK, ignoring case, and the
                // first such match ends the loop.
                if (!result)
                    using (var searcher =
                        new ManagementObjectSearcher(
                            "SELECT * FROM Win32_PnPEntity where Description Like \"%ZenleVo COM%\""))
                    {
                        MyCollection = searcher.Get();
                        foreach (var queryObj in MyCollection)
                        {
                            var status = queryObj.Properties["Status"].Value?.ToString();
                            if (string.Compare(status, @"OK", StringComparison.CurrentCultureIgnoreCase) == 0
                            ) //see if status returns OK
                            {
                                result = true;
                                break;
                            }
                        }

                        MyCollection.Dispose();
                    }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        ///     Method to swap 16 bit value
        /// </summary>
        /// <param name="i">UInt16 type</param>
        /// <returns>Reversed bytes of passed UInt16</returns>
        public static ushort Swap16(ushort i)
        {
            // i << 8 is computed as an int, and the cast drops its upper byte: 0x1234 gives
            // 0x123400 + 0x12 = 0x123412, truncated to 0x3412.
            return (ushort) ((i << 8) + (i >> 8));
        }

        /// <summary>
        ///     Method to swap 32 bits
        /// </summary>
        /// <param name="i">UInt32 value</param>
        /// <returns>Reversed bytes of passed UInt32</returns>
        public static uint Swap32(uint i)
        {
            // Each mask isolates one byte and the shift moves it to the mirrored position, so
            // 0x11223344 becomes 0x44332211.
            return ((i & 0xff) << 24) |
                   ((i & 0xff00) << 8) |
                   ((i & 0xff0000) >> 8) |
                   ((i & 0xff000000) >> 24);
        }

        public static string GetFormattedTime(TimeSpan ts)
        {
            var format = string.Empty;
            // The format starts at the largest nonzero component, so 1 min 5.25 s gives "01min
            // 05sec 250ms" and 45 ms gives "045ms".
            if (ts.Days > 0)
            {
                format = "dd'days 'hh'hrs 'mm'min 'ss'sec 'fff'ms'";
            }
            else if (ts.Hours > 0)
            {
                format = "hh'hrs 'mm'min 'ss'sec 'fff'ms'";
            }
            else if (ts.Minutes > 0)
            {
                format = "mm'min 'ss'sec 'fff'ms'";
            }
            else if (ts.Seconds > 0)
            {
                format = "ss'sec 'fff'ms '";
            }
            else
            {
                format = "fff'ms'";
            }

            return ts.ToString(format);
        }

        public static string GetFormattedDelta(TimeSpan ts)
        {
            var format = string.Empty;
            // Same cascade as GetFormattedTime in a clock style: 1 h 2 min 3.004 s gives
            // "01h:02m:03.004s" and 3.5 s gives "03.500s".
            if (ts.Days > 0)
            {
                format = "dd'd 'hh'h:'mm'm:'ss'.'fff's'";
            }
            else if (ts.Hours > 0)
            {
                format = "hh'h:'mm'm:'ss'.'fff's'";
            }
            else if (ts.Minutes > 0)
            {
                format = "mm'm:'ss'.'fff's'";
            }
            else if (ts.Seconds > 0)
            {
                format = "ss'.'fff's'";
            }
            else
            {
                format = "fff'ms'";
            }

            return ts.ToString(format);
        }

        public static int GetMillisecondsFromMicroseconds(ulong uTime)
        {
            var divider = 1000000.0;
            // All branches truncate to whole milliseconds. The upper three go through a double,
            // e.g. 2,500,700 µs / 1,000,000 × 1000 = 2500.7, giving 2500.
            if (uTime < 1000)
                return 0;
            if (uTime >= 3600000000) // hours
                return (int) ((uTime / divider) * 1000);
            if (uTime >= 60000000) // minutes
                return (int) ((uTime / divider) * 1000);
            if (uTime >= 1000000) // seconds
                return (int) ((uTime / divider) * 1000);
            if (uTime >= 1000) // milliseconds
                return (int) (uTime / 1000);

            return 0;
        }

        public static string GetFormattedTimeFromMicroSeconds(ulong uTime)
        {
            var ts = TimeSpan.FromMilliseconds(uTime / 1000.0);
            // ts.Hours is the hour within a day, so whole days are not shown. 3,723,004,000 µs
            // prints "01h:02m:03s:004ms", and under an hour the hours field is left out.
            if (ts.Hours > 0)
                return $"{ts.Hours:D2}h:{ts.Minutes:D2}m:{ts.Seconds:D2}s:{ts.Milliseconds:D3}ms";
            return $"{ts.Minutes:D2}m:{ts.Seconds:D2}s:{ts.Milliseconds:D3}ms";
        }

        public static string GetFormattedTimeMicroSeconds(ulong uTime)
        {
            var rtVal = string.Empty;
            var seconds = 0.0;
            ulong minutes;
            ulong hours;
            var divider = 1000000.0;
            if (uTime < 1000)
            {
                // Counts under 1000 are printed as they are, e.g. 750 gives "750µs".
                rtVal = $"{uTime:0.###}" + "µs";
                return rtVal;
            }

            if (uTime >= 3600000000) // in hours
            {
                // Seconds stay fractional while minutes and hours are whole counts, and each
                // subtraction leaves a remainder. For 3,725,500,000 µs, seconds are 3725.5 − 62 ×
                // 60 = 5.5, hours are 1 and minutes are 62 − 60 = 2, giving "1h:2m:5.5s". Days are
                // not split out.
                seconds = uTime / divider;
                minutes = uTime / 60000000;
                seconds -= minutes * 60;
                hours = uTime / 3600000000;
                minutes -= hours * 60;
                rtVal = $"{hours}h:{minutes}m:{seconds:0.######}s";
            }
            else if (uTime >= 60000000) // in minutes 
            {
                // 90,250,000 µs gives 90.25 − 60 = 30.25 s, so the result is "1m:30.25s".
                seconds = uTime / divider;
                minutes = uTime / 60000000;
                seconds -= minutes * 60;
                rtVal = $"{minutes}m:{seconds:0.######}s";
            }
            else if (uTime >= 1000000) // in seconds
            {
                seconds = uTime / divider;
                rtVal = $"{seconds}s";
            }
            else if (uTime >= 1000) // in milliseconds with no microseconds
            {
                // Integer division drops the leftover microseconds, so 45,678 gives "45ms".
                var milliSeconds = uTime / 1000;
                rtVal = $"{milliSeconds}ms";
            }

            return rtVal;
        }

        public static IEnumerable<T> GetValues<T>()
        {
            // T must be an enum type. There is no generic constraint, so for any other type
            // Enum.GetValues throws ArgumentException at run time.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        ///     Convert 16bit value into bytes
        /// </summary>
        /// <param name="value">16 bit value</param>
        /// <returns>Msb</returns>
        public static byte GetMsbFor16Bit(ushort value)
        {
            return (byte) ((value >> 8) & 0xFF);
        }

        /// <summary>
        ///     Convert 16bit value into bytes
        /// </summary>
        /// <param name="value">16 bit value</param>
        /// <returns>Lsb</returns>
        public static byte GetLsbFor16Bit(ushort value)
        {
            return (byte) (value & 0xFF);
        }

        /// <summary>
        ///     Convert 32bit value into 16b for Msbits
        /// </summary>
        /// <param name="value">32 bit value</param>
        /// <returns>bitwise and with 65535</returns>
        public static ushort GetMsbFor32Bit(uint value)
        {
            // 0x12345678 gives 0x1234 here and 0x5678 from GetLsbFor32Bit.
            return (ushort) ((value >> 16) & 65535);
        }

        /// <summary>
        ///     Convert 32bit value into 16bits for Lsbits
        /// </summary>
        /// <param name="value">32 bit value</param>
        /// <returns>bitwise 65535</returns>
        public static ushort GetLsbFor32Bit(uint value)
        {
            return (ushort) (value & 65535);
        }

        /// <summary>
        ///     Method to check if any bit is set using Bit as index
        /// </summary>
        /// <param name="b">byte source</param>
        /// <param name="bitNumber">Bit indicator position</param>
        /// <returns>True if bit was set, false other wise</returns>
        public static bool GetBit(this byte b, int bitNumber)
        {
            // bitNumber counts from 1 at the least significant bit: b = 0x04 with bitNumber 3
            // tests 1 << 2 and returns true. Numbers 9 to 32 test bits outside the byte and return
            // false.
            return (b & (1 << (bitNumber - 1))) != 0;
        }

        /// <summary>
        ///     Method to set the bit using Bit as index
        /// </summary>
        /// <param name="b">byte source</param>
        /// <param name="bitNumber">Bit indicator position</param>
        /// <param name="value">True if bit was set, false other wise</param>
        /// <returns>Bit setted byte value</returns>
        public static byte SetBit(this byte b, int bitNumber, bool value)
        {
            // Uses the same 1-based numbering as GetBit. The byte is a value parameter, so the
            // caller sees the change only through the return value; SetBit(0x00, 1, true) gives
            // 0x01.
            if (value)
            {
                var bitVal = (byte) (1 << (bitNumber - 1));
                return (byte) (b | bitVal);
            }

            // The inverted mask is cut to a byte before the AND. bitNumber 8 gives mask 0x7F, so
            // 0xFF becomes 0x7F.
            var bitVal1 = (byte) ~(1 << (bitNumber - 1));
            return b &= bitVal1;
        }

        /// <summary>
        ///     Method to get time in microseconds since midnight
        /// </summary>
        /// <returns>Microseconds since midnight UTC time</returns>
        public static ulong GetTotalMicrosecondsFromMidnightUtc()
        {
            var now = DateTime.UtcNow; //time now:
            // Built from hour, minute and second only, so the fraction of the current second is
            // dropped: 13:05:07.8 gives 47,107 s, returned as 47,107,000,000. Reading the clock
            // once keeps the three components consistent.
            var timeSoFar = new TimeSpan(now.Hour, now.Minute, now.Second); //time passed since midnight:
            return Convert.ToUInt64(timeSoFar.TotalMilliseconds * 1000);
        }

        /// <summary>
        ///     Method to get time in microseconds since midnight
        /// </summary>
        /// <returns>Microseconds since midnight with local time</returns>
        public static ulong GetTotalMicrosecondsFromMidnightLocal()
        {
            var now = DateTime.Now; //time now:
            // Same calculation from the local clock, so the result follows the machine's time
            // zone.
            var timeSoFar = new TimeSpan(now.Hour, now.Minute, now.Second); //time passed since midnight:
            return Convert.ToUInt64(timeSoFar.TotalMilliseconds * 1000);
        }

        /// <summary>
        ///     Convert ByteArray to String
        /// </summary>
        /// <param name="ba">Byte array to convert</param>
        /// <returns>String value for passed bytes</returns>
        public static string ByteArrayToString(this byte[] ba)
        {
            var hex = new System.Text.StringBuilder(ba.Length * 2);
            // Each byte becomes two lowercase hex digits and a space, the last byte included, so
            // {0x0A, 0xFF} gives "0a ff ".
            foreach (var b in ba)
                hex.AppendFormat("{0:x2} ", b);
            return hex.ToString();
        }

        /// <summary>
        ///     Method to convert bit array to byte
        /// </summary>
        /// <param name="bits"></param>
        /// <returns>Byte value of bit array</returns>
        public static byte ConvertToByte(BitArray bits)
        {
            try
            {
                var bytes = new byte[1];
                // CopyTo puts index 0 in the least significant bit, so [true, true, false] gives
                // 3. If the bits don't fit in one byte, the copy throws, the exception is logged
                // at debug level, and 0 is returned.
                bits.CopyTo(bytes, 0);
                return bytes[0];
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
            }

            return 0;
        }

        /// <summary>
        ///     Converts an array of 8 bits to an 8 bit byte.
        /// </summary>
        /// <param name="input">8 bit array to convert</param>
        /// <returns>returns am converted byte</returns>
        public static byte GetByte(BitArray input)
        {
            var len = input.Length > 8 ? 8 : input.Length;
            var result = 0;

            // Index 0 becomes the most significant of the bits read, so [true, true, false] gives
            // (1 << 2) + (1 << 1) = 6. Only the first 8 bits are read.
            for (var i = 0; i < len; i++)
                if (input.Get(i))
                    result += 1 << len - 1 - i;

            return (byte) result;
        }

        #endregion
    }
}
