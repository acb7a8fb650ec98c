/*
 * Exercises the GPS side of the library against pseudo-terminals and a file-backed device table.
 * One test lets GpsManager pick out the listed port that actually sends NMEA sentences, notice a
 * port added to the table later, and read time and position through GpsDevice. The other feeds
 * each sentence kind straight to NmeaParser. The serial test needs DeviceTable to set WMI_DEVICES
 * before the manager is built, and the players must keep writing until the assertions finish.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TormeTor;
using TormeTor.Enums;
using TormeTor.Managers;
using TormeTor.NMEAMessages;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the WMI collection share the process-wide WMI_DEVICES variable, and xUnit does not
    /// run tests of one collection in parallel, so their device tables cannot overwrite each other.
    /// </summary>
    [Collection("WMI")]
    public class GpsTests
    {
        /// <summary>
        /// Both sentences describe 4807.038 and 01131.000, which the assertions expect as 48 +
        /// 7.038/60 = 48.1173 and 11 + 31/60 = 11.516667; the RMC copy uses S and W, so the same
        /// numbers come back negative.
        /// </summary>
        private const string Gga = "$GPGGA,123519.50,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r\n";
        private const string Rmc = "$GPRMC,123520,A,4807.038,S,01131.000,W,022.4,084.4,230394,003.1,W*6A\r\n";

        // Plays a GPS: writes sentences to the peer until stopped, each in two pieces as USB serial
        // delivers them, so a handler waiting for the rest of a line must not block the reader.
        private static Task Play(Pty gps, Func<bool> stop, string sentences) => Task.Run(() =>
        {
            while (!stop())
            {
                gps.Write(sentences.Substring(0, 20));
                Thread.Sleep(50);
                gps.Write(sentences.Substring(20));
                Thread.Sleep(100);
            }
        });

        [Fact]
        public void GpsManager_finds_gps_by_its_sentences_and_GpsDevice_reads_them()
        {
            using (var table = new DeviceTable())
            using (var gps = new Pty(table.Dir, "COM3"))
            using (var silent = new Pty(table.Dir, "COM4"))
            using (var later = new Pty(table.Dir, "COM7"))
            {
                var stop = false;
                var playing = Play(gps, () => stop, Gga);
                var playingLater = Play(later, () => stop, Rmc);
                // Only the GPS and the silent port are listed before the manager is built; COM7 is
                // already playing but absent from the table, so it can only turn up as an
                // insertion.
                table.Add(DeviceTable.UsbSerial(gps.Port, "PID_0100") + DeviceTable.UsbSerial(silent.Port, "PID_0101"));
                try
                {
                    var mgr = new GpsManager();
                    // The silent port is listed just like the GPS, yet exactly one device is
                    // expected, so the manager must reject it.
                    var device = Assert.Single(mgr.GpsDevices);
                    Assert.Equal(gps.Port, device.PortName);

                    GpsDevice inserted = null;
                    mgr.GpsDeviceInserted += g => inserted = g;
                    table.Add(DeviceTable.UsbSerial(later.Port, "PID_0102"));
                    // Polls up to 100 times 100 ms, about ten seconds, for the insertion event
                    // after the table grows.
                    for (int i = 0; i < 100 && inserted == null; i++)
                        Thread.Sleep(100);
                    Assert.Equal(later.Port, inserted?.PortName);

                    var changed = new ManualResetEventSlim();
                    DateTime? time = null;
                    device.GpsTimeChanged += t => time = t;
                    device.GpsDataChanged += () => changed.Set();
                    device.ActivateGps();
                    Assert.True(changed.Wait(5000));
                    // The GGA time field 123519.50 is expected as 12:35:19 plus 500 ms.
                    Assert.Equal(new TimeSpan(0, 12, 35, 19, 500), time?.TimeOfDay);
                    Assert.Equal(48.1173, device.Latitude, 4);
                    Assert.Equal(11.516667, device.Longitude, 5);
                    Assert.Equal(8, device.NumberOfSatellites);
                    device.DeactivateGps();
                }
                finally
                {
                    // Stopping and joining both players here, before the using blocks dispose the
                    // ptys, keeps them from writing to a closed peer.
                    stop = true;
                    playing.Wait();
                    playingLater.Wait();
                }
            }
        }

        [Fact]
        public void NmeaParser_reads_each_sentence_kind()
        {
            var parser = new NmeaParser();

            var gga = (GpggaMessage)parser.Parse(Gga);
            Assert.Equal(GpsFixQuality.GpsFix, gga.FixQuality);
            Assert.Equal(0.9f, gga.Hdop);
            Assert.Equal(545.4f, gga.Altitude);
            Assert.Equal("M", gga.AltitudeUnits);
            Assert.Equal(46.9f, gga.HeightOfGeoId);
            Assert.Null(gga.DgpsStationId);

            var rmc = (GprmcMessage)parser.Parse(Rmc);
            Assert.True(rmc.IsActive);
            Assert.Equal(-48.1173, rmc.Latitude, 4);
            Assert.Equal(-11.516667, rmc.Longitude, 5);
            Assert.Equal(22.4f, rmc.Speed);
            Assert.Equal(84.4f, rmc.Course);
            // The RMC date 230394 and time 123520 combine into 23 March 1994 at 12:35:20.
            Assert.Equal(new DateTime(1994, 3, 23, 12, 35, 20), rmc.UpdateDate);
            Assert.Equal(3.1f, rmc.MagneticVariation);
            Assert.Equal("W", rmc.MagneticVariationUnit);

            // Empty satellite fields are dropped, so 04,05,,09,12,,,24 comes back as
            // 04,05,09,12,24.
            var gsa = (GpgsaMessage)parser.Parse("$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39");
            Assert.True(gsa.GpsStatusAuto);
            Assert.Equal(SatelliteFixType.ThreeDFix, gsa.SatelliteFix);
            Assert.Equal("04,05,09,12,24", gsa.Pnrs);
            Assert.Equal(2.5f, gsa.Pdop);
            Assert.Equal(2.1f, gsa.Vdop);

            var vtg = (GpvtgMessage)parser.Parse("$GPVTG,054.7,T,034.4,M,005.5,N,010.2,K*48");
            Assert.Equal(54.7f, vtg.TrackDegrees);
            Assert.Equal(34.4f, vtg.MagneticTrack);
            Assert.Equal(5.5f, vtg.GroundSpeetKnots);
            Assert.Equal(10.2f, vtg.GroundSpeed);

            Assert.IsType<GpgsvMessage>(parser.Parse("$GPGSV,1,1,00*79"));
            Assert.Throws<UnknownTypeException>(() => parser.Parse("$GPZZZ,1,2*00"));
            Assert.Throws<UnknownTypeException>(() => parser.Parse("hello from a modem"));
        }
    }
}
