/*
 * Enumerations for coordinate axes, GPS fix quality, satellite fix type and the choice of time
 * source.
 */
namespace TormeTor.Enums
{
    public enum CoordinateType
    {
        Latitude,
        Longitude
    }

    public enum GpsFixQuality
    {
        /// <summary>
        /// The explicit numbers 0–8 let a parsed integer be cast straight to a fix quality.
        /// </summary>
        Invalid = 0,
        GpsFix = 1,
        DgpsFix = 2,
        PpsFix = 3,
        Rtk = 4,
        FloatRtk = 5,
        Estimated = 6,
        ManualInput = 7,
        Simulation = 8
    }

    public enum SatelliteFixType
    {
        NoFix = 0,
        TwoDFix = 1,
        ThreeDFix = 2
    }

    /// <summary>
    ///     Enum to hold different sources of time type for settings
    /// </summary>
    public enum TimeType
    {
        Manual,
        GPS,
        NTP,
        PC,
        IRIG_B,
        EXTERNAL_RS232_GPS
    }
}
