/*
 * Turns a TimeType value into the text label shown for a time source.
 */
#region

using TormeTor.Enums;

#endregion

namespace TormeTor.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        ///     Method to get enum value for time source type
        /// </summary>
        /// <param name="timeSource">Time source enum</param>
        /// <returns>String value for the passed enum value</returns>
        public static string GetNameForTimeSourceEnum(TimeType timeSource)
        {
            // Each declared member has its own label. Any other value, such as (TimeType)42 from a
            // cast, falls to default and returns an empty string rather than throwing.
            switch (timeSource)
            {
                case TimeType.Manual:
                    return "Manual";
                case TimeType.GPS:
                    return "PC Connected GPS";
                case TimeType.NTP:
                    return "NTP Server";
                case TimeType.PC:
                    return "PC";
                case TimeType.EXTERNAL_RS232_GPS:
                    return "External RS-232 GPS";
                case TimeType.IRIG_B:
                    return "IRIG-B";
                default:
                    return string.Empty;
            }
        }
    }
}
