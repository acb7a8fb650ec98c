/*
 * Reads NMEA sentences from a serial port and keeps the latest GPS fix, accuracy and motion values
 * as public properties. The constructor builds a SerialPortStream from the ComPort settings and
 * hooks its DataReceived event, but the port is opened only by ActivateGps and closed by
 * DeactivateGps or the finalizer. Each DataReceived call drains buffered lines and hands each one
 * to the NmeaParser; fields from a GGA, GSA, RMC or VTG result are copied into the properties.
 * GpsDataChanged fires after each recognised sentence, while GpsTimeChanged fires only when the
 * fix time changes.
 */
using TormeTor.Enums;
using TormeTor.Models;
using RJCP.IO.Ports;
using System;
using TormeTor.NMEAMessages;

namespace TormeTor
{
    public class GpsDevice
    {
        #region Constructor and Destructor
        /// <summary>
        /// Raised after a recognised sentence updates the properties; it carries no data, so
        /// handlers read the properties they need.
        /// </summary>
        public delegate void GpsDataChangedHandler();

        public event GpsDataChangedHandler GpsDataChanged;

        /// <summary>
        /// Receives the current UTC date plus the sentence's fix time, e.g. a fix time of 12:34:56
        /// gives today's UTC date at 12:34:56.
        /// </summary>
        public delegate void GpsTimeChangeHandler(DateTime gpsTime);
        public event GpsTimeChangeHandler GpsTimeChanged;

        /// <summary>
        /// Holds the port settings; PortName reads its Name and returns an empty string while it is
        /// null.
        /// </summary>
        private ComPort _comPort = null;
        /// <summary>
        /// Created in the constructor and set back to null only by the finalizer.
        /// </summary>
        private SerialPortStream _serialPortStream = null;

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
        public bool GpsStatusAuto { get; set; }
        public SatelliteFixType SatelliteFix { get; set; }
        public string Pnrs { get; set; }
        public float Pdop { get; set; }
        public float Vdop { get; set; }
        public bool IsActive { get; set; }
        public float Speed { get; set; }
        public float Course { get; set; }
        public DateTime UpdateDate { get; set; }
        public float MagneticVariation { get; set; }
        public string MagneticVariationUnit { get; set; }
        public float TrackDegrees { get; set; }
        public float MagneticTrack { get; set; }
        public float GroundSpeetKnots { get; set; }
        public float GroundSpeed { get; set; }

        public string PortName { get { return (_comPort != null) ? _comPort.Name : string.Empty; } }

        /// <summary>
        /// comPort must not be null, because its Name, Speed, Data, Parity, StopBits and Handshake
        /// are read here. The stream is created closed, so no data arrives until ActivateGps opens
        /// it.
        /// </summary>
        public GpsDevice(ComPort comPort)
        {
            _comPort = comPort;

            _serialPortStream = new SerialPortStream(_comPort.Name, _comPort.Speed, _comPort.Data, _comPort.Parity, _comPort.StopBits) { Handshake = _comPort.Handshake };
            _serialPortStream.DataReceived += GpsDataReceived;
        }

        /// <summary>
        /// Closes the port if it is still open, disposes the stream and clears the field, so the
        /// null checks in ActivateGps and DeactivateGps skip it afterwards.
        /// </summary>
        ~GpsDevice()
        {
            if (_serialPortStream != null)
            {
                if (_serialPortStream.IsOpen)
                {
                    _serialPortStream.Close();
                }

                _serialPortStream.Dispose();
                _serialPortStream = null;
            }
        }
        #endregion Constructor and Destructor

        /// <summary>
        /// One parser instance serves every sentence read from this device.
        /// </summary>
        private readonly NmeaParser _parser = new NmeaParser();
        /// <summary>
        /// Opens the stream only when it is closed, so repeat calls do nothing.
        /// </summary>
        public void ActivateGps()
        {
            if (_serialPortStream != null)
            {
                if (!_serialPortStream.IsOpen)
                {
                    _serialPortStream.Open();
                }
            }
        }

        /// <summary>
        /// Closes the stream only when it is open and keeps the object, so ActivateGps can reopen
        /// the same stream later.
        /// </summary>
        public void DeactivateGps()
        {
            if (_serialPortStream != null)
            {
                if (_serialPortStream.IsOpen)
                {
                    _serialPortStream.Close();
                }
            }
        }

        public bool IsGpsActive()
        {
            return _serialPortStream.IsOpen;
        }

        /// <summary>
        /// A null parse result, or a message type not listed below, changes nothing and raises no
        /// event. Exceptions are caught and written to the console, so one bad line does not stop
        /// the read loop in GpsDataReceived.
        /// </summary>
        private void ProcessGpsData(string gpsData)
        {
            try
            {
                NmeaBaseMessage baseMessage = _parser.Parse(gpsData);
                if (baseMessage != null)
                {
                    // Exact type comparison, so a subclass of one of these message types would
                    // match no branch.
                    if (baseMessage.GetType() == typeof(GpggaMessage))
                    {
                        GpggaMessage gpggaMessage = (GpggaMessage)baseMessage;

                        // The time event fires only when the fix time changes, so several
                        // sentences carrying the same time raise it once; GGA and RMC both feed
                        // this check through the shared FixTime property.
                        if (FixTime != gpggaMessage.FixTime)
                        {
                            FixTime = gpggaMessage.FixTime;
                            // The date part comes from the local clock's UTC date, not from the
                            // sentence.
                            DateTime gpsDateTime = DateTime.UtcNow.Date + FixTime;
                            GpsTimeChanged?.Invoke(gpsDateTime);
                        }

                        Latitude = gpggaMessage.Latitude;
                        Longitude = gpggaMessage.Longitude;
                        FixQuality = gpggaMessage.FixQuality;
                        NumberOfSatellites = gpggaMessage.NumberOfSatellites;
                        Hdop = gpggaMessage.Hdop;
                        Altitude = gpggaMessage.Altitude;
                        AltitudeUnits = gpggaMessage.AltitudeUnits;
                        HeightOfGeoId = gpggaMessage.HeightOfGeoId;
                        HeightOfGeoIdUnits = gpggaMessage.HeightOfGeoIdUnits;
                        TimeSpanSinceDgpsUpdate = gpggaMessage.TimeSpanSinceDgpsUpdate;
                        DgpsStationId = gpggaMessage.DgpsStationId;

                        GpsDataChanged?.Invoke();
                    }
                    else if (baseMessage.GetType() == typeof(GpgsaMessage))
                    {
                        GpgsaMessage gpgsaMessage = (GpgsaMessage)baseMessage;
                        GpsStatusAuto = gpgsaMessage.GpsStatusAuto;
                        SatelliteFix = gpgsaMessage.SatelliteFix;
                        Pnrs = gpgsaMessage.Pnrs;
                        Pdop = gpgsaMessage.Pdop;
                        // Hdop is written by both GGA and GSA, so it holds whichever of the two
                        // arrived last.
                        Hdop = gpgsaMessage.Hdop;
                        Vdop = gpgsaMessage.Vdop;
                       
                        GpsDataChanged?.Invoke();
                    }
                    else if (baseMessage.GetType() == typeof(GprmcMessage))
                    {
                        GprmcMessage gprmcMessage = (GprmcMessage)baseMessage;
                        if (FixTime != gprmcMessage.FixTime)
                        {
                            FixTime = gprmcMessage.FixTime;
                            DateTime gpsDateTime = DateTime.UtcNow.Date + FixTime;
                            GpsTimeChanged?.Invoke(gpsDateTime);
                        }
                        // Latitude and Longitude are also written by GGA; the latest sentence of
                        // either type wins.
                        IsActive = gprmcMessage.IsActive;
                        Latitude = gprmcMessage.Latitude;
                        Longitude = gprmcMessage.Longitude;
                        Speed = gprmcMessage.Speed;
                        Course = gprmcMessage.Course;
                        UpdateDate = gprmcMessage.UpdateDate;
                        MagneticVariation = gprmcMessage.MagneticVariation;
                        MagneticVariationUnit = gprmcMessage.MagneticVariationUnit;

                        GpsDataChanged?.Invoke();
                    }
                    else if (baseMessage.GetType() == typeof(GpvtgMessage))
                    {
                        GpvtgMessage gpvtgMessage = (GpvtgMessage)baseMessage;
                        TrackDegrees = gpvtgMessage.TrackDegrees;
                        MagneticTrack = gpvtgMessage.MagneticTrack;
                        GroundSpeetKnots = gpvtgMessage.GroundSpeetKnots;
                        GroundSpeed = gpvtgMessage.GroundSpeed;

                        GpsDataChanged?.Invoke();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);                
            }
        }

        /// <summary>
        /// Serial event handler: each call reads every line buffered so far, so one event may yield
        /// several sentences.
        /// </summary>
        private void GpsDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                string gpsMessage = string.Empty;

                // Loops while bytes remain buffered; each ReadLine returns the text up to the next
                // line ending.
                while (_serialPortStream.BytesToRead > 0)
                {
                    gpsMessage = _serialPortStream.ReadLine();
                    ProcessGpsData(gpsMessage);
                }

            }
            catch (Exception ex)
            {
                // A read error ends the loop for this event and is only written to the console.
                Console.WriteLine(ex);
            }
        }



    }
}
