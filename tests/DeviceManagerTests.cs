/*
 * Checks that each device manager lists the matching ports in the WMI device table at start and
 * follows the table as lines are added and removed. AssertTracks runs the shared scenario: one
 * matching port and one with another product id at start, then a second matching port added, then
 * the first removed, with each change awaited by WaitFor for up to eight seconds. Each test hands
 * it callbacks that build its manager, record the manager's events in local variables and read
 * them back. The ZenleVo test also adds a device with no COM port and expects it reported as
 * uninitialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TormeTor;
using TormeTor.Helpers;
using TormeTor.Managers;
using TormeTor.Messages.MKL_Messages.Fill_Messages;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Classes in the WMI collection run one at a time, since their managers all query the same WMI
    /// device table.
    /// </summary>
    [CollectionDefinition("WMI", DisableParallelization = true)]
    public class WmiCollection
    {
    }

    [Collection("WMI")]
    public class DeviceManagerTests
    {
        /// <summary>
        /// Checks every 100 ms, ms / 100 times (80 for the default 8000), then once more, so a
        /// condition met during the last sleep still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> done, int ms = 8000)
        {
            for (int i = 0; i < ms / 100 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }

        // A device at start is listed, one added to the table is reported inserted, and one taken
        // from the table is reported removed and dropped from the list.
        private static void AssertTracks(string pid, string description, Func<IEnumerable<string>> create,
            Func<string> inserted, Func<bool> removed)
        {
            using (var table = new DeviceTable())
            {
                var first = table.Dir + "/COM5";
                var second = table.Dir + "/COM6";
                // The PID_0999 line is a second USB serial port, which the Equal below requires
                // the manager to leave out.
                table.Add(DeviceTable.UsbSerial(first, pid, description) + DeviceTable.UsbSerial(table.Dir + "/COM9", "PID_0999"));
                var listed = create();
                Assert.Equal(new[] { first }, listed.ToArray());

                table.Add(DeviceTable.UsbSerial(second, pid, description));
                Assert.True(WaitFor(() => inserted() == second), "no insertion of " + second);

                // Remove is given the exact text that was added, since the WMI event watcher tells
                // devices apart by whole table lines.
                table.Remove(DeviceTable.UsbSerial(first, pid, description));
                Assert.True(WaitFor(removed), "no removal");
            }
        }

        [Fact]
        public void TestAdapterMgr_tracks_test_adapters()
        {
            TestAdapterMgr mgr = null;
            string inserted = null;
            var removed = false;
            AssertTracks("PID_0306", "USB Serial Device", () =>
            {
                mgr = new TestAdapterMgr();
                mgr.TestAdapterInserted += d => inserted = d.ComPortName;
                mgr.TestAdapterRemoved += () => removed = true;
                return mgr.TestAdapterDevices.Select(d => d.ComPortName).ToList();
            }, () => inserted, () => removed && mgr.TestAdapterDevices.Count == 1);
        }

        [Fact]
        public void MonitorMgr_tracks_monitors()
        {
            MonitorMgr mgr = null;
            string inserted = null;
            var removed = false;
            AssertTracks("PID_0307", "USB Serial Device", () =>
            {
                mgr = new MonitorMgr();
                mgr.MonitorInserted += d => inserted = d.ComPortName;
                mgr.MonitorRemoved += () => removed = true;
                return mgr.MonitorDevices.Select(d => d.ComPortName).ToList();
            }, () => inserted, () => removed && mgr.MonitorDevices.Count == 1);
        }

        [Fact]
        public void PSOCMgr_tracks_psocs()
        {
            PSOCMgr mgr = null;
            string inserted = null;
            var removed = false;
            AssertTracks("PID_0305", "USB Serial Device", () =>
            {
                mgr = new PSOCMgr();
                mgr.PSOCInserted += d => inserted = d.ComPortName;
                mgr.PSOCRemoved += () => removed = true;
                return mgr.PSOCDevices.Select(d => d.ComPortName).ToList();
            }, () => inserted, () => removed && mgr.PSOCDevices.Count == 1);
        }

        [Fact]
        public void MKLMgr_tracks_fill_devices_and_sets_up_the_fill_messages()
        {
            MKLMgr mgr = null;
            string inserted = null, removed = null;
            AssertTracks("PID_030A", "USB Serial Device", () =>
            {
                mgr = new MKLMgr();
                mgr.MKLDeviceInserted += d => inserted = d.ComPortName;
                mgr.MKLDeviceRemoved += d => removed = d.ComPortName;
                return mgr.MKLDevices.Select(d => d.ComPortName).ToList();
            }, () => inserted, () => removed != null && mgr.MKLDevices.All(d => d.ComPortName != removed));

            // A second MKLMgr built after the table is gone must still leave FillGetBaudMsg named
            // Get Baud.
            new MKLMgr();
            Assert.Equal("Get Baud", new FillGetBaudMsg().Name);
        }

        [Fact]
        public void EasyDS101Mgr_tracks_adapters()
        {
            EasyDS101Mgr mgr = null;
            string inserted = null, removed = null;
            AssertTracks("PID_0303", "USB Serial Device", () =>
            {
                mgr = new EasyDS101Mgr();
                mgr.EasyDeviceInserted += d => inserted = d.ComPortName;
                mgr.EasyDeviceRemoved += d => removed = d.ComPortName;
                return mgr.EasyDs101Devices.Select(d => d.ComPortName).ToList();
            }, () => inserted, () => removed != null && mgr.EasyDs101Devices.All(d => d.ComPortName != removed));
        }

        [Fact]
        public void ZenleVoMgr_tracks_initialised_and_uninitialised_devices()
        {
            ZenleVoMgr mgr = null;
            string inserted = null, removed = null;
            // ZenleVo ports are matched with the description ZenleVo COM Port rather than USB
            // Serial Device.
            AssertTracks("PID_0400", "ZenleVo COM Port", () =>
            {
                mgr = new ZenleVoMgr();
                mgr.InitializedZenleVoInserted += d => inserted = d.ComPortName;
                mgr.InitializedZenleVoRemoved += d => removed = d.ComPortName;
                return mgr.InitializedDevices.Select(d => d.ComPortName).ToList();
            }, () => inserted, () => removed != null && mgr.InitializedDevices.All(d => d.ComPortName != removed));

            using (var table = new DeviceTable())
            {
                mgr = new ZenleVoMgr();
                // Nothing matches before the two lines below are added, so the later true comes
                // from them.
                Assert.False(Utilities.IsZenleVoAttached());
                var uninitializedInserted = false;
                mgr.UninitializedZenleVoInserted += () => uninitializedInserted = true;
                // One line per WMI class for the same USB device id, described as ZenleVo Device
                // and with no COM port; the C# escapes give single backslashes in the id and a
                // newline between the lines.
                table.Add("Win32_USBHub|DeviceID=USB\\VID_1234&PID_0001\\9|Description=ZenleVo Device\n" +
                          "Win32_PnPEntity|DeviceID=USB\\VID_1234&PID_0001\\9|Description=ZenleVo Device|Status=OK\n");
                Assert.True(WaitFor(() => uninitializedInserted));
                Assert.Single(mgr.UninitializedDevices);
                Assert.True(Utilities.IsZenleVoAttached());
                Assert.True(new ZenleVoLoader().IsZenleVoAttached());
            }
        }
    }
}
