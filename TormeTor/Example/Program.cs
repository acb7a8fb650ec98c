// Example: finds the devices TormeTor knows, prints what they report and their arrivals and
// removals, until standard input ends.
using System;
using System.Collections.Generic;
using TormeTor;
using TormeTor.Managers;
using TormeTor.Models;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // Each manager's device lists are read just after it is constructed, before any insert
            // or remove handler is attached below.
            var testAdapters = new TestAdapterMgr();
            var monitors = new MonitorMgr();
            var psocs = new PSOCMgr();
            var mkls = new MKLMgr();
            var easyDs101s = new EasyDS101Mgr();
            var gpses = new GpsManager();
            var zenleVos = new ZenleVoMgr();

            // Test adapters, monitors, PSOCs and GPS receivers are opened and subscribed to, while
            // MKL, EasyDS101 and ZenleVo devices are only printed.
            testAdapters.TestAdapterDevices.ForEach(Open);
            monitors.MonitorDevices.ForEach(Open);
            psocs.PSOCDevices.ForEach(Open);
            mkls.MKLDevices.ForEach(d => Print("MKL fill device", d.ComPortName));
            easyDs101s.EasyDs101Devices.ForEach(d => Print("EasyDS101 adapter", d.ComPortName));
            gpses.GpsDevices.ForEach(Open);
            zenleVos.InitializedDevices.ForEach(d => Print("ZenleVo", d.ComPortName));
            // The uninitialized ZenleVo list is only counted.
            Print("uninitialized ZenleVos", zenleVos.UninitializedDevices.Count.ToString());

            testAdapters.TestAdapterInserted += d => { Print("test adapter inserted", d.ComPortName); Open(d); };
            // Removal events for these managers carry no device, so the handler prints the ports
            // the manager still lists.
            testAdapters.TestAdapterRemoved += () => Print("test adapter removed", Ports(testAdapters.TestAdapterDevices));
            monitors.MonitorInserted += d => { Print("monitor inserted", d.ComPortName); Open(d); };
            monitors.MonitorRemoved += () => Print("monitor removed", Ports(monitors.MonitorDevices));
            psocs.PSOCInserted += d => { Print("PSOC inserted", d.ComPortName); Open(d); };
            psocs.PSOCRemoved += () => Print("PSOC removed", Ports(psocs.PSOCDevices));
            mkls.MKLDeviceInserted += d => Print("MKL fill device inserted", d.ComPortName);
            mkls.MKLDeviceRemoved += d => Print("MKL fill device removed", d.ComPortName);
            easyDs101s.EasyDeviceInserted += d => Print("EasyDS101 adapter inserted", d.ComPortName);
            easyDs101s.EasyDeviceRemoved += d => Print("EasyDS101 adapter removed", d.ComPortName);
            gpses.GpsDeviceInserted += d => { Print("GPS inserted", d.PortName); Open(d); };
            // GPS removal passes only an id, printed as given.
            gpses.DeviceRemoved += id => Print("serial port removed", id);
            zenleVos.InitializedZenleVoInserted += d => Print("ZenleVo inserted", d.ComPortName);
            zenleVos.InitializedZenleVoRemoved += d => Print("ZenleVo removed", d.ComPortName);
            zenleVos.UninitializedZenleVoInserted += () => Print("uninitialized ZenleVo inserted", "");
            zenleVos.UninitializedZenleVoRemoved += () => Print("uninitialized ZenleVo removed", "");

            // Reading standard input until it ends keeps the process alive, so the handlers above
            // can keep printing.
            while (Console.ReadLine() != null)
            {
            }
        }

        private static void Print(string what, string detail) => Console.WriteLine($"{what}: {detail}");

        /// <summary>
        /// Joins the port names with ", "; an empty list gives an empty detail.
        /// </summary>
        private static string Ports(IEnumerable<WSSerialDevice> devices) => string.Join(", ", System.Linq.Enumerable.Select(devices, d => d.ComPortName));

        /// <summary>
        /// A port that fails to open is reported with the exception's message, and the program
        /// carries on with the other devices.
        /// </summary>
        private static void OpenPort(WSSerialDevice device)
        {
            try { device.OpenCommunications(); }
            catch (Exception e) { Print("cannot open " + device.ComPortName, e.Message); }
        }

        private static void Open(TestAdapterDevice device)
        {
            Print("test adapter", device.ComPortName);
            // The handler is attached before OpenPort, so messages the device sends after opening
            // reach it.
            device.TAMessageReceived += m => Print("test adapter status " + device.ComPortName,
                $"KIV power {m.KIVPower}, transponder power {m.TransponderPower}, alarm {m.Alarm}, battery good {m.BatteryGood}");
            OpenPort(device);
        }

        private static void Open(MonitorDevice device)
        {
            Print("monitor", device.ComPortName);
            device.CmdMessageReceived += m => Print("monitor " + device.ComPortName, $"{m.Source} -> {m.Destination}: {m.Name} {m.MessageAsString}");
            OpenPort(device);
        }

        private static void Open(PSOCDevice device)
        {
            Print("PSOC", device.ComPortName);
            device.StatusMessageReceived += m => Print("PSOC KIV status " + device.ComPortName, m.MessageAsString);
            OpenPort(device);
        }

        /// <summary>
        /// A GPS receiver is started with ActivateGps rather than OpenPort, so an exception here is
        /// not caught by OpenPort's handler.
        /// </summary>
        private static void Open(GpsDevice device)
        {
            Print("GPS", device.PortName);
            device.GpsDataChanged += () => Print("GPS position " + device.PortName, $"{device.Latitude:F5}, {device.Longitude:F5}, {device.NumberOfSatellites} satellites");
            // The "u" format writes year-month-day hour:minute:second followed by Z.
            device.GpsTimeChanged += t => Print("GPS time " + device.PortName, t.ToString("u"));
            device.ActivateGps();
        }
    }
}
