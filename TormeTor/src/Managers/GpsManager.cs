/*
 * Keeps a list of serial ports that answer with parseable NMEA text, and updates it as ports come
 * and go. The constructor fills the list once by querying WMI for USB serial devices and probing
 * each one with CheckForGpsDevice. It then starts two WMI watchers: one probes newly created
 * serial ports, the other drops deleted ones. The rescan and both watcher handlers are marked
 * Synchronized, so they lock on the same instance and never change GpsDevices at the same time.
 * The handlers run on WMI threads, so subscribers to the two events are called from those threads
 * while that lock is held.
 */
using RJCP.IO.Ports;
using System;
using System.Collections.Generic;
using TormeTor.Models;
using System.Linq;
using System.Management;
using TormeTor.NMEAMessages;
using System.Runtime.CompilerServices;

namespace TormeTor.Managers
{
    public class GpsManager
    {
        #region Delegates
        /// <summary>
        /// Raised only after a newly created port has passed the GPS probe and been added to
        /// GpsDevices.
        /// </summary>
        public delegate void GpsDeviceInsertedHandler(GpsDevice gps);
        /// <summary>
        /// Receives the WMI DeviceID of the deleted serial port, such as "COM5", whether or not
        /// that port was a GPS.
        /// </summary>
        public delegate void DeviceRemovedHandler(string deviceId);
        #endregion

        #region Events
        public event GpsDeviceInsertedHandler GpsDeviceInserted;
        public event DeviceRemovedHandler DeviceRemoved;
        #endregion

        #region Properties
        /// <summary>
        /// DiscoverGpsDevices clears and refills whatever list this property holds. If the setter
        /// swaps in another list, both handlers then work on the new one.
        /// </summary>
        public List<GpsDevice> GpsDevices { get; set; }
        #endregion

        #region Private Variables
        private readonly List<Int32> _baudRateList = new List<int>() { 115200, 57600, 38400, 19200, 9600, 4800 };

        private ManagementEventWatcher _insertGPSWatcher;
        private ManagementEventWatcher _removeWatcher;
        #endregion

        #region Constructors
        /// <summary>
        /// The list must exist before discovery runs. Discovery blocks the constructor while it
        /// probes, which takes at least a second for each port that sends nothing, and the watchers
        /// start only afterwards.
        /// </summary>
        public GpsManager()
        {
            GpsDevices = new List<GpsDevice>();

            DiscoverGpsDevices();

            RegisterManagementEventWatcherForGpsInsertion();
            RegisterManagementEventWatcherForGpsRemoved();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Synchronized locks on this instance, the same lock the two watcher handlers take.
        /// Clearing first means a device that no longer probes successfully drops out of the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void DiscoverGpsDevices()
        {
            GpsDevices.Clear();

            try
            {
                ManagementClass mc = new ManagementClass("Win32_PnPEntity");
                mc.Options.UseAmendedQualifiers = true;

                // The WQL filter keeps only PnP entities whose Description contains "USB Serial
                // Device". Other serial adapters are not scanned here, although the insertion
                // watcher sees every Win32_SerialPort.
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where Description Like \"%USB Serial Device%\""))
                {
                    ManagementObjectCollection moc = mos.Get();

                    foreach (ManagementBaseObject entity in moc)
                    {
                        // Devices whose Status is not "OK" are skipped. A null Status, Name,
                        // Manufacturer or PNPDeviceID makes ToString throw, and the outer catch
                        // then ends the whole scan, keeping only the devices added so far.
                        if (string.Compare(entity.Properties["Status"].Value.ToString(), "OK", StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            // Get device name...
                            string devName = entity.Properties["Name"].Value.ToString();
                            string manf = entity.Properties["Manufacturer"].Value.ToString();
                            string pnpId = entity.Properties["PNPDeviceID"].Value.ToString();

                            // Get vendor id and product id...
                            string vendorId = string.Empty;
                            string productId = string.Empty;

                            if (!String.IsNullOrEmpty(pnpId))
                            {
                                // For example, "USB\VID_1234&PID_5678\0001" splits into three
                                // parts, and the middle part splits on '&' into "VID_1234" and
                                // "PID_5678". Fewer parts leave both IDs empty, and the device is
                                // skipped.
                                string[] desc = pnpId.Split('\\');

                                if (desc.Length > 2)
                                {
                                    string[] deets = desc[1].Split('&');

                                    if (deets.Length > 1)
                                    {
                                        vendorId = deets[0];
                                        productId = deets[1];
                                    }
                                }
                            }

                            if (!string.IsNullOrEmpty(vendorId) && !string.IsNullOrEmpty(productId) && 
                                !string.IsNullOrEmpty(devName) && !string.IsNullOrEmpty(manf))
                            {
                                // Extract the COM port name
                                var start = devName.IndexOf('(');
                                var end = devName.IndexOf(')');

                                var portName = devName.Substring(start + 1, end - start - 1);

                                portName = portName.Replace(" ", string.Empty);

                                ComPort comPort = new ComPort() { Name = portName };

                                // Any failure while opening or reading the port counts as "not a
                                // GPS", so the port is not listed.
                                if (CheckForGpsDevice(comPort))
                                {
                                    GpsDevice gps = new GpsDevice(comPort);
                                    GpsDevices.Add(gps);
                                }
                            }
                        }
                    }
                    moc.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the port with the ComPort's settings, reads five lines with a one-second timeout
        /// each, closes the port, then tries to parse those lines. The first line NmeaParser
        /// accepts returns true, and lines that throw UnknownTypeException are skipped. A read
        /// timeout, a failure to open, or any other exception from Parse falls to the outer catch
        /// and returns false.
        /// </summary>
        public bool CheckForGpsDevice(ComPort cp)
        {
            try
            {
                var ndx = 0;
                List<string> gpsData = new List<string>();
                NmeaParser parser = new NmeaParser();

                using (SerialPortStream port = new SerialPortStream(cp.Name, cp.Speed, cp.Data, cp.Parity, cp.StopBits)
                {
                    Handshake = cp.Handshake
                })
                {
                    if (port.IsOpen)
                    {
                        return false;
                    }

                    // Get the 5 lines of data from the GPS device...
                    port.ReadTimeout = 1000;
                    port.Open();
                    // All five lines must arrive. If one is still missing when the timeout runs
                    // out, ReadLine throws and the port is treated as not a GPS.
                    for (; ndx < 5; ++ndx)
                    {
                        string txt = port.ReadLine();
                        gpsData.Add(txt);
                    }
                    port.Close();

                    foreach (var line in gpsData)
                    {
                        try
                        {
                            parser.Parse(line);

                            // We've found a GPS!
                            return true;
                        }
                        catch (UnknownTypeException)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        private void RegisterManagementEventWatcherForGpsInsertion()
        {
            // WITHIN 2 makes WMI poll for new Win32_SerialPort instances every two seconds, so an
            // insertion can be reported up to about two seconds late.
            var eventQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 " + 
                "WHERE TargetInstance ISA 'Win32_SerialPort'");

            // Change WithinInterval at your own risk!
            _insertGPSWatcher = new ManagementEventWatcher(eventQuery);

            _insertGPSWatcher.EventArrived += new EventArrivedEventHandler(GpsDeviceInsertedEvent);
            _insertGPSWatcher.Start();
        }

        private void RegisterManagementEventWatcherForGpsRemoved()
        {
            // Uses the same two-second polling as the insertion watcher, here for deleted
            // Win32_SerialPort instances.
            var eventQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 " + 
                "WHERE TargetInstance ISA 'Win32_SerialPort'");

            // Change WithinInterval at your own risk!
            _removeWatcher = new ManagementEventWatcher(eventQuery);

            _removeWatcher.EventArrived += new EventArrivedEventHandler(DeviceRemovedEvent);
            _removeWatcher.Start();
        }

        /// <summary>
        /// Runs on a WMI thread and holds the instance lock while probing, so a concurrent rescan
        /// or removal waits several seconds. Only DeviceID values containing "COM" are probed. No
        /// check for an existing entry is made, so a port already listed is added again if it
        /// probes successfully.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void GpsDeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            foreach (PropertyData pd in e.NewEvent.Properties)
            {
                if (string.Compare(pd.Name, "TargetInstance", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var comPortName = ((ManagementBaseObject)pd.Value).Properties["DeviceID"].Value.ToString();
                    if (comPortName.Contains("COM"))
                    {
                        // Check to see if the device is a GPS...
                        ComPort cp = new ComPort() { Name = comPortName };

                        if (CheckForGpsDevice(cp))
                        {
                            GpsDevice gps = new GpsDevice(cp);
                            GpsDevices.Add(gps);

                            // Subscribers run on the watcher thread while the instance lock is
                            // still held.
                            GpsDeviceInserted?.Invoke(gps);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the listed device whose PortName equals the deleted DeviceID, if there is one.
        /// DeviceRemoved fires for every deleted serial port, listed or not, so subscribers see IDs
        /// of ports that never were GPS devices.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            foreach (PropertyData pd in e.NewEvent.Properties)
            {
                if (string.Compare(pd.Name, "TargetInstance", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    ManagementBaseObject mbo = (ManagementBaseObject)pd.Value;

                    String deviceId = mbo.Properties["DeviceID"].Value.ToString();

                    GpsDevice gps = GpsDevices.FirstOrDefault(x => x.PortName == deviceId);

                    if (gps != null)
                    {
                        GpsDevices.Remove(gps);
                    }

                    DeviceRemoved?.Invoke(deviceId);
                }
            }
        }
        #endregion
    }
}
