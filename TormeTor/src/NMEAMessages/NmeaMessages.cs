/*
 * The NMEA sentences a GPS sends. Each class reads its fields (fields[0] is the identifier);
 * an empty field reads as zero.
 */
using System;
using System.Globalization;
using System.Linq;
using TormeTor.Enums;

namespace TormeTor.NMEAMessages
{
    public abstract class NmeaBaseMessage
    {
        public abstract void Parse(string[] fields);

        /// <summary>
        /// An index past the end reads as an empty string, so short sentences parse with zeros
        /// instead of throwing.
        /// </summary>
        protected static string Field(string[] fields, int index) => index < fields.Length ? fields[index] : string.Empty;

        /// <summary>
        /// Parsing uses the invariant culture, so the decimal separator is always a dot. Text that
        /// fails to parse reads as 0.
        /// </summary>
        protected static float ParseFloat(string[] fields, int index) =>
            float.TryParse(Field(fields, index), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0f;

        protected static int ParseInt(string[] fields, int index) =>
            int.TryParse(Field(fields, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;

        // hhmmss.ss
        protected static TimeSpan ParseTime(string[] fields, int index)
        {
            // Example: "123519.50" gives 12 hours and 35 minutes. The seconds "19.50" are then
            // added, giving 12:35:19.5.
            var text = Field(fields, index);
            // Guards the fixed substrings below. Text of six or more characters whose first four
            // are not digits still throws from int.Parse.
            if (text.Length < 6)
                return TimeSpan.Zero;
            double.TryParse(text.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds);
            return new TimeSpan(int.Parse(text.Substring(0, 2)), int.Parse(text.Substring(2, 2)), 0) + TimeSpan.FromSeconds(seconds);
        }

        // ddmm.mmmm (latitude) or dddmm.mmmm (longitude) and its hemisphere, to signed degrees.
        protected static double ParseCoordinate(string[] fields, int index, CoordinateType type)
        {
            var text = Field(fields, index);
            var degreeDigits = type == CoordinateType.Latitude ? 2 : 3;
            if (text.Length < degreeDigits)
                return 0;
            // Example latitude "4807.038" with "N": 48 + 7.038 / 60 is about 48.1173. Longitude
            // "01131.000" with "E": 11 + 31 / 60 is about 11.5167.
            var degrees = double.Parse(text.Substring(0, degreeDigits), CultureInfo.InvariantCulture);
            double.TryParse(text.Substring(degreeDigits), NumberStyles.Float, CultureInfo.InvariantCulture, out var minutes);
            var value = degrees + minutes / 60.0;
            var hemisphere = Field(fields, index + 1);
            // The hemisphere letter is read from the field just after the coordinate. Any letter
            // other than S or W keeps the value positive.
            return hemisphere == "S" || hemisphere == "W" ? -value : value;
        }
    }

    public class GpggaMessage : NmeaBaseMessage
    {
        public TimeSpan FixTime { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public GpsFixQuality FixQuality { get; set; }
        public int NumberOfSatellites { get; set; }
        public float Hdop { get; set; }
        public float Altitude { get; set; }
        public string AltitudeUnits { get; set; }
        public float HeightOfGeoId { get; set; }
        public string HeightOfGeoIdUnits { get; set; }
        public int TimeSpanSinceDgpsUpdate { get; set; }
        public int? DgpsStationId { get; set; }

        /// <summary>
        /// Indices follow GGA order. Unit fields at 10 and 12 are kept as raw text, and the
        /// hemisphere letters at 3 and 5 are consumed by ParseCoordinate.
        /// </summary>
        public override void Parse(string[] fields)
        {
            FixTime = ParseTime(fields, 1);
            Latitude = ParseCoordinate(fields, 2, CoordinateType.Latitude);
            Longitude = ParseCoordinate(fields, 4, CoordinateType.Longitude);
            // The integer is cast without a range check, so an undeclared number still becomes a
            // GpsFixQuality value.
            FixQuality = (GpsFixQuality)ParseInt(fields, 6);
            NumberOfSatellites = ParseInt(fields, 7);
            Hdop = ParseFloat(fields, 8);
            Altitude = ParseFloat(fields, 9);
            AltitudeUnits = Field(fields, 10);
            HeightOfGeoId = ParseFloat(fields, 11);
            HeightOfGeoIdUnits = Field(fields, 12);
            TimeSpanSinceDgpsUpdate = ParseInt(fields, 13);
            // Distinguishes an absent station from station 0: an empty field yields null, and a
            // present but unparsable one yields 0.
            DgpsStationId = Field(fields, 14).Length > 0 ? ParseInt(fields, 14) : (int?)null;
        }
    }

    public class GpgsaMessage : NmeaBaseMessage
    {
        public bool GpsStatusAuto { get; set; }
        public SatelliteFixType SatelliteFix { get; set; }
        public string Pnrs { get; set; }
        public float Pdop { get; set; }
        public float Hdop { get; set; }
        public float Vdop { get; set; }

        public override void Parse(string[] fields)
        {
            GpsStatusAuto = Field(fields, 1) == "A";
            // The sentence gives 1 (no fix), 2 (2D) or 3 (3D).
            SatelliteFix = (SatelliteFixType)Math.Max(ParseInt(fields, 2) - 1, 0);
            // Fields 3 through 14 are twelve satellite slots. Empty slots are skipped, so
            // "04,05,,,09" becomes "04,05,09".
            Pnrs = string.Join(",", Enumerable.Range(3, 12).Select(i => Field(fields, i)).Where(p => p.Length > 0));
            Pdop = ParseFloat(fields, 15);
            Hdop = ParseFloat(fields, 16);
            Vdop = ParseFloat(fields, 17);
        }
    }

    public class GprmcMessage : NmeaBaseMessage
    {
        public TimeSpan FixTime { get; set; }
        public bool IsActive { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Speed { get; set; }
        public float Course { get; set; }
        public DateTime UpdateDate { get; set; }
        public float MagneticVariation { get; set; }
        public string MagneticVariationUnit { get; set; }

        /// <summary>
        /// FixTime is assigned before the date is parsed because UpdateDate adds it to the date.
        /// Moving the date step earlier would add a stale time.
        /// </summary>
        public override void Parse(string[] fields)
        {
            FixTime = ParseTime(fields, 1);
            IsActive = Field(fields, 2) == "A";
            Latitude = ParseCoordinate(fields, 3, CoordinateType.Latitude);
            Longitude = ParseCoordinate(fields, 5, CoordinateType.Longitude);
            Speed = ParseFloat(fields, 7);
            Course = ParseFloat(fields, 8);
            // ddmmyy
            if (DateTime.TryParseExact(Field(fields, 9), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                UpdateDate = date + FixTime;
            MagneticVariation = ParseFloat(fields, 10);
            MagneticVariationUnit = Field(fields, 11);
        }
    }

    public class GpvtgMessage : NmeaBaseMessage
    {
        public float TrackDegrees { get; set; }
        public float MagneticTrack { get; set; }
        public float GroundSpeetKnots { get; set; }
        public float GroundSpeed { get; set; }

        /// <summary>
        /// Only the odd indices are read; the even fields after each number are unit letters.
        /// </summary>
        public override void Parse(string[] fields)
        {
            TrackDegrees = ParseFloat(fields, 1);
            MagneticTrack = ParseFloat(fields, 3);
            GroundSpeetKnots = ParseFloat(fields, 5);
            GroundSpeed = ParseFloat(fields, 7);
        }
    }

    // Known sentences whose fields nothing reads.
    public class GptxtMessage : NmeaBaseMessage
    {
        /// <summary>
        /// Leaves the instance empty so the parser can still return an object for these
        /// identifiers.
        /// </summary>
        public override void Parse(string[] fields)
        {
        }
    }

    /// <summary>
    /// Inherits the empty Parse, so none of its fields are read.
    /// </summary>
    public class GpgsvMessage : GptxtMessage
    {
    }

    /// <summary>
    /// Inherits the empty Parse, so none of its fields are read.
    /// </summary>
    public class GpgllMessage : GptxtMessage
    {
    }
}
