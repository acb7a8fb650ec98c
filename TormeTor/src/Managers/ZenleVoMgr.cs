/*
 * Keeps two lists of ZenleVo hardware: devices that appear as serial ports ("initialized") and
 * devices that appear only as USB hubs ("uninitialized"). The constructor fills both lists with
 * WMI queries and then starts four WMI event watchers that keep the lists current. Serial-port
 * arrivals and removals update InitializedDevices one entry at a time and raise an event carrying
 * the device. USB-hub arrivals and removals rescan the whole uninitialized list and raise an event
 * with no arguments. The serial-port handlers and the uninitialized rescan are marked
 * Synchronized, so they lock this instance and do not run at the same time as each other.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using TormeTor.Models;
using System.Runtime.CompilerServices;

namespace TormeTor.Managers
{
    public class ZenleVoMgr
    {
        /// <summary>
        /// Holds one entry per ZenleVo COM port. Entries are matched by ComPortName when
        /// serial-port events arrive.
        /// </summary>
        public List<ZenleVoDevice> InitializedDevices { get; set; }
        /// <summary>
        /// Rebuilt from scratch on every scan. Each entry is created with an empty port name, so
        /// only the count of entries carries information.
        /// </summary>
        public List<ZenleVoDevice> UninitializedDevices { get; set; }

        /// <summary>
        /// USB-hub watchers, which drive the uninitialized list.
        /// </summary>
        private ManagementEventWatcher _uninitializedInsertWatcher = null;
        private ManagementEventWatcher _uninitializedRemoveWatcher = null;

        /// <summary>
        /// Serial-port watchers, which drive the initialized list.
        /// </summary>
        private ManagementEventWatcher _initializedInsertWatcher = null;
        private ManagementEventWatcher _initializedRemoveWatcher = null;                

        private static readonly ILog Log = LogManager.GetLogger("ZenleVoMgr");


        public delegate void InitializedZenleVoInsertedHandler(ZenleVoDevice zenleVoDevice);
        public event InitializedZenleVoInsertedHandler InitializedZenleVoInserted;

        public delegate void InitializedZenleVoRemovedHandler(ZenleVoDevice zenleVoDevice);
        public event InitializedZenleVoRemovedHandler InitializedZenleVoRemoved;

        public delegate void UninitializedZenleVoInsertedHandler();
        public event UninitializedZenleVoInsertedHandler UninitializedZenleVoInserted;

        public delegate void UninitializedZenleVoRemovedHandler();
        public event UninitializedZenleVoRemovedHandler UninitializedZenleVoRemoved;



        /// <summary>
        /// Both lists must exist before the scans run, because each scan starts by clearing its
        /// list.
        /// </summary>
        public ZenleVoMgr()
        {
            InitializedDevices = new List<ZenleVoDevice>();
            UninitializedDevices = new List<ZenleVoDevice>();

            // The initial scans run before any watcher starts, so event handlers always find
            // populated lists.
            GetInitializedUPhilsFromSystem();
            GetUninitializedUPhilsFromSystem();
            // Each WatchFor method creates its watcher only once, guarded by a null check, so a
            // repeated call does not add a second subscription.
            WatchForUninitializedZenleVoInsertion();
            WatchForUninitializedZenleVoRemoval();

            WatchForInitializedZenleVoInsertion();
            WatchForInitializedZenleVoRemoval();
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object. Each watcher that exists is
        /// stopped before its handler is detached.
        /// </summary>
        ~ZenleVoMgr()
        {
            if (_uninitializedInsertWatcher != null)
            {
                _uninitializedInsertWatcher.Stop();
                _uninitializedInsertWatcher.EventArrived -= new EventArrivedEventHandler(DeviceInsertedEvent);
            }

            if (_uninitializedRemoveWatcher != null)
            {
                _uninitializedRemoveWatcher.Stop();
                _uninitializedRemoveWatcher.EventArrived -= new EventArrivedEventHandler(DeviceRemovedEvent);
            }

            if (_initializedInsertWatcher != null)
            {
                _initializedInsertWatcher.Stop();
                _initializedInsertWatcher.EventArrived -= new EventArrivedEventHandler(InitializedDeviceInsertedEvent);
            }

            if (_initializedRemoveWatcher != null)
            {
                _initializedRemoveWatcher.Stop();
                _initializedRemoveWatcher.EventArrived -= new EventArrivedEventHandler(InitializedDeviceRemovedEvent);
            }
        }

        private void WatchForUninitializedZenleVoInsertion()
        {
            if (_uninitializedInsertWatcher == null)
            {
                // WITHIN 2 asks WMI to poll for new Win32_USBHub instances every 2 seconds.
                // Changes can therefore show up with up to that delay.
                var arrivalQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
                _uninitializedInsertWatcher = new ManagementEventWatcher(arrivalQuery);
                _uninitializedInsertWatcher.EventArrived += new EventArrivedEventHandler(DeviceInsertedEvent);
                _uninitializedInsertWatcher.Start();
            }
        }

        private void WatchForUninitializedZenleVoRemoval()
        {
            if (_uninitializedRemoveWatcher == null)
            {
                var removalQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
                _uninitializedRemoveWatcher = new ManagementEventWatcher(removalQuery);
                _uninitializedRemoveWatcher.EventArrived += new EventArrivedEventHandler(DeviceRemovedEvent);
                _uninitializedRemoveWatcher.Start();
            }
        }

        private void WatchForInitializedZenleVoInsertion()
        {
            if (_initializedInsertWatcher == null)
            {
                var arrivalQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");
                _initializedInsertWatcher = new ManagementEventWatcher(arrivalQuery);
                _initializedInsertWatcher.EventArrived += new EventArrivedEventHandler(InitializedDeviceInsertedEvent);
                _initializedInsertWatcher.Start();
            }
        }

        private void WatchForInitializedZenleVoRemoval()
        {
            if (_initializedRemoveWatcher == null)
            {
                var removalQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");
                _initializedRemoveWatcher = new ManagementEventWatcher(removalQuery);
                _initializedRemoveWatcher.EventArrived += new EventArrivedEventHandler(InitializedDeviceRemovedEvent);
                _initializedRemoveWatcher.Start();
            }
        }

        /// <summary>
        /// Synchronized locks this instance, so a removal cannot interleave with an insertion or a
        /// rescan while InitializedDevices is being changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void InitializedDeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            var instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (instance != null)
            {
                var pnpDeviceId = instance.Properties["PNPDeviceID"].Value.ToString();
                var comPort = instance.Properties["DeviceId"].Value.ToString();
                // The Caption test uses an ordinal, case-sensitive Contains. Ports whose caption
                // lacks the exact text "ZenleVo" are ignored.
                if (instance.Properties["Caption"].Value.ToString().Contains("ZenleVo") && (!String.IsNullOrEmpty(pnpDeviceId) && !String.IsNullOrEmpty(comPort)))
                {
                    // Removal is keyed on the port name from DeviceId, e.g. "COM7". If no entry
                    // has that name, nothing is removed and no event is raised.
                    var dev = InitializedDevices.FirstOrDefault(i => i.ComPortName == comPort);
                    if (dev != null)
                    {
                        InitializedDevices.Remove(dev);
                        InitializedZenleVoRemoved?.Invoke(dev);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void InitializedDeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            var instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (instance != null)
            {
                var pnpDeviceId = instance.Properties["PNPDeviceID"].Value.ToString();
                var comPort = instance.Properties["DeviceId"].Value.ToString();
                if (instance.Properties["Caption"].Value.ToString().Contains("ZenleVo") && (!String.IsNullOrEmpty(pnpDeviceId) && !String.IsNullOrEmpty(comPort)))
                {
                    // The duplicate check means a second arrival event for a port already in the
                    // list neither adds a second entry nor raises InitializedZenleVoInserted
                    // again.
                    var dev = InitializedDevices.FirstOrDefault(i => i.ComPortName == comPort);
                    if (dev == null)
                    {
                        dev = new ZenleVoDevice(comPort);
                        InitializedDevices.Add(dev);
                        InitializedZenleVoInserted?.Invoke(dev);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the serial-port handlers, this handler is not Synchronized. It reaches the lock
        /// only through GetUninitializedUPhilsFromSystem.
        /// </summary>
        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            var instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            var description = instance.Properties["Description"].Value.ToString();
            var devId = instance.Properties["DeviceID"].Value.ToString();
            // The hub description must contain "ZenleVo Device" (case-sensitive), and both the
            // description and the DeviceID must be non-empty.
            if ((!String.IsNullOrEmpty(description) && !String.IsNullOrEmpty(devId) && description.Contains("ZenleVo Device")))
            {
                // The list is rebuilt rather than edited, so subscribers to the argument-less
                // event should read UninitializedDevices afterwards.
                GetUninitializedUPhilsFromSystem();
                UninitializedZenleVoInserted?.Invoke();
            }
        }

        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            var instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            var description = instance.Properties["Description"].Value.ToString();
            var devId = instance.Properties["DeviceID"].Value.ToString();
            if ((!String.IsNullOrEmpty(description) && !String.IsNullOrEmpty(devId) && description.Contains("ZenleVo Device")))
            {
                GetUninitializedUPhilsFromSystem();
                UninitializedZenleVoRemoved?.Invoke();
            }
        }



        /// <summary>
        /// This scan is not Synchronized. It runs from the constructor before any watcher exists.
        /// </summary>
        private void GetInitializedUPhilsFromSystem()
        {
            InitializedDevices.Clear();

            // The LIKE pattern with % on both sides matches any description that contains "ZenleVo
            // COM".
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where Description Like \"%ZenleVo COM%\""))
            {
                var entities = searcher.Get();
                foreach (var entity in entities)
                {
                    // Only entities whose Status equals "OK", compared ignoring case, become
                    // devices. Devices in any other state are skipped.
                    var status = entity.Properties["Status"].Value.ToString();
                    if (String.Compare(status, "OK", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        var deviceId = entity.Properties["DeviceID"].Value.ToString();
                        var name = entity.Properties["Name"].Value.ToString();
                        var comPort = String.Empty;

                        // The port is taken from the text in parentheses in Name. For example,
                        // "ZenleVo COM Port (COM 7)" gives "COM 7", and removing the spaces gives
                        // "COM7". The name must contain '(' before ')' for Substring to get a
                        // valid range.
                        if (!String.IsNullOrEmpty(name))
                        {
                            var idx1 = name.IndexOf('(');
                            var idx2 = name.IndexOf(')');
                            // Removing spaces makes the name match the DeviceId form used in the
                            // serial-port event handlers.
                            comPort = name.Substring(idx1 + 1, idx2 - idx1 - 1);                            
                            comPort = comPort.Replace(" ", String.Empty);
                        }

                        var dev = new ZenleVoDevice(comPort);
                        InitializedDevices.Add(dev);
                    }
                }

                entities.Dispose();
            }
        }

        /// <summary>
        /// Synchronized because both the constructor and the two USB-hub event handlers call this
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void GetUninitializedUPhilsFromSystem()
        {
            UninitializedDevices.Clear();

            var wmiHelper = new ORMi.WMIHelper("root\\CimV2");
            wmiHelper.Query("SELECT * FROM Win32_PnPEntity WHERE Description = 'Zenlevo Device'");

            var query = "SELECT * FROM Win32_PnPEntity WHERE Description = 'ZenleVo Device'";
            using (var searcher = new ManagementObjectSearcher("root\\CIMV2", query))
            {
                var instances = searcher.Get();

                foreach (ManagementBaseObject instance in instances)
                {
                    // Every property of each matching entity is written to the debug log, with
                    // "Null" shown for missing values.
                    foreach (PropertyData data in instance.Properties)
                    {
                        var value = "Null";
                        if (data.Value != null)
                        {
                            value = data.Value.ToString();
                        }

                        Log.Debug("Name: " + data.Name + "; Value: " + value);
                    }

                    var deviceId = instance.Properties["DeviceID"].Value.ToString();
                    // The device is added with an empty port name, because an uninitialized device
                    // has no COM port yet.
                    var dev = new ZenleVoDevice(String.Empty);
                    UninitializedDevices.Add(dev);
                }

                instances.Dispose();
            }
        }
    }
}
