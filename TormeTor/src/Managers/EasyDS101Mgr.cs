/*
 * Keeps a live list of attached devices whose USB vendor and product IDs match the two constants
 * below, with one EasyDS101Device per COM port. The constructor first builds the list by scanning
 * WMI Win32_PnPEntity entries described as USB serial devices. It then starts two WMI watchers
 * that poll for Win32_SerialPort creation and deletion. Their handlers run on watcher threads and
 * share the list under the instance lock. They add or remove the matching device by port name and
 * raise EasyDeviceInserted or EasyDeviceRemoved. Discovery and both handlers extract the IDs from
 * the PNP device ID in the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using TormeTor.Models;
using System.Runtime.CompilerServices;

namespace TormeTor.Managers
{
    public class EasyDS101Mgr
    {
        #region Fields
        /// <summary>
        /// Compared case-insensitively against the first two '&amp;'-separated pieces of the second
        /// '\'-separated segment of a PNP device ID.
        /// </summary>
        public const string EasyVendorID = "VID_08A9";
        public const string EasyProductID = "PID_0303";

        /// <summary>
        /// Each watcher is created at most once per manager, because the register methods check for
        /// null before creating one.
        /// </summary>
        private ManagementEventWatcher _insertWatcher;
        private ManagementEventWatcher _removeWatcher;

        #endregion

        #region Constructors
        /// <summary>
        /// Discovery runs before the watchers start, so the list already holds attached devices
        /// when the first event arrives; the insert handler's port-name check then keeps an already
        /// discovered port from being added twice when the names match.
        /// </summary>
        public EasyDS101Mgr()
        {
            EasyDs101Devices = new List<EasyDS101Device>();
            DiscoverEasyDS101Devices();
            RegisterManagementEventWatcherForSerialDeviceInsertion();
            RegisterManagementEventWatcherForSerialDeviceRemoved();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Filled by discovery in the constructor and afterwards changed only by the two event
        /// handlers, which treat ComPortName as the key.
        /// </summary>
        public List<EasyDS101Device> EasyDs101Devices { get; set; }

        #endregion


        #region Private Methods
        /// <summary>
        /// Scans present devices once and appends a device for each entry whose Status is "OK" and
        /// whose vendor and product IDs both match.
        /// </summary>
        private void DiscoverEasyDS101Devices()
        {
            string comPortName = string.Empty;

            ManagementClass management = new ManagementClass("Win32_PnPEntity");
            management.Options.UseAmendedQualifiers = true;

            using (ManagementObjectSearcher mos =
                new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where Description Like \"%USB Serial Device%\""))
            {
                var results = mos.Get();
                foreach (var result in results)
                {
                    // Entries with any status other than "OK" (compared without regard to case)
                    // are skipped entirely.
                    if (string.Compare(result.Properties["Status"].Value.ToString(), "OK", System.StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        string name = result.Properties["Name"].Value.ToString();
                        string pnpDevices = result.Properties["PNPDeviceID"].Value.ToString();

                        string vendorId = string.Empty;
                        string productId = string.Empty;

                        if (!string.IsNullOrEmpty(pnpDevices))
                        {
                            var split1 = pnpDevices.Split('\\');
                            // At least three segments are needed (enumerator, IDs, instance); with
                            // fewer, vendorId and productId stay empty and the entry is skipped
                            // below.
                            if (split1.Length > 2)
                            {
                                // Example: "USB\VID_08A9&PID_0303\X" splits into three segments,
                                // and the middle one into "VID_08A9" and "PID_0303"; extra pieces
                                // such as "&MI_00" are ignored because only the first two are
                                // read.
                                var split2 = split1[1].Split('&');
                                if (split2.Length > 1)
                                {
                                    vendorId = split2[0];
                                    productId = split2[1];
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(vendorId) && !string.IsNullOrEmpty(productId) && !string.IsNullOrEmpty(name))
                        {
                            if (string.Compare(EasyVendorID, vendorId, System.StringComparison.CurrentCultureIgnoreCase) == 0 && string.Compare(EasyProductID, productId, System.StringComparison.CurrentCultureIgnoreCase) == 0)
                            {

                                // The port name is the text between the first '(' and the first
                                // ')' of the friendly name, so "USB Serial Device (COM3)" gives
                                // "COM3"; blanks are then stripped.
                                int pos1 = name.IndexOf('(');
                                int pos2 = name.IndexOf(')');
                                comPortName = name.Substring(pos1 + 1, pos2 - pos1 - 1);
                                comPortName = comPortName.Replace(" ", string.Empty);

                                EasyDs101Devices.Add(new EasyDS101Device(comPortName));
                            }
                        }

                    }

                }
                // Disposes the result collection; the searcher itself is disposed by the using
                // block.
                results.Dispose();
            }
        }

        private void RegisterManagementEventWatcherForSerialDeviceInsertion()
        {
            if (_insertWatcher == null)
            {
                // WITHIN 2 makes WMI poll every 2 seconds, so an insertion can be reported up to
                // about that long after it happens.
                WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");
                _insertWatcher = new ManagementEventWatcher(insertQuery);
                _insertWatcher.EventArrived += new EventArrivedEventHandler(SerialDeviceInsertedEvent);
                _insertWatcher.Start();
            }
        }

        /// <summary>
        /// Synchronized locks this manager instance, so insertion and removal handling never run at
        /// the same time, and EasyDeviceInserted subscribers run while that lock is held.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void SerialDeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (instance != null)
            {
                string pnpDevices = instance.Properties["PNPDeviceID"].Value.ToString();
                // The Win32_SerialPort DeviceID, such as "COM3", is used unchanged as the port
                // name and list key.
                string comPort = instance.Properties["DeviceId"].Value.ToString();

                string vendorId = string.Empty;
                string productId = string.Empty;

                if (!string.IsNullOrEmpty(pnpDevices))
                {
                    var split1 = pnpDevices.Split('\\');
                    if (split1.Length > 2)
                    {
                        var split2 = split1[1].Split('&');
                        if (split2.Length > 1)
                        {
                            vendorId = split2[0];
                            productId = split2[1];
                        }
                    }
                }

                if (!string.IsNullOrEmpty(vendorId) && !string.IsNullOrEmpty(productId) &&
                    string.Compare(EasyVendorID, vendorId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    string.Compare(EasyProductID, productId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    !string.IsNullOrEmpty(comPort))
                {

                    // The lookup is an exact, case-sensitive match on port name; a port already in
                    // the list is neither added again nor reported.
                    var testForExisting = EasyDs101Devices.FirstOrDefault(c => c.ComPortName == comPort);
                    if (testForExisting == null)
                    {
                        var newEasyDevice = new EasyDS101Device(comPort);
                        EasyDs101Devices.Add(newEasyDevice);
                        // Raised only for a newly added device, after it is already in the list.
                        EasyDeviceInserted?.Invoke(newEasyDevice);
                    }
                }

            }

        }
        private void RegisterManagementEventWatcherForSerialDeviceRemoved()
        {
            if (_removeWatcher == null)
            {
                // Same 2-second polling as the insertion query, but for deleted serial port
                // instances.
                WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");
                _removeWatcher = new ManagementEventWatcher(removeQuery);
                _removeWatcher.EventArrived += new EventArrivedEventHandler(SerialDeviceRemovedEvent);
                _removeWatcher.Start();
            }

        }

        /// <summary>
        /// Shares the instance lock with the insertion handler, so the list is never changed by
        /// both at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void SerialDeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (instance != null)
            {
                string pnpDevices = instance.Properties["PNPDeviceID"].Value.ToString();
                string comPort = instance.Properties["DeviceId"].Value.ToString();

                string vendorId = string.Empty;
                string productId = string.Empty;

                if (!string.IsNullOrEmpty(pnpDevices))
                {
                    var split1 = pnpDevices.Split('\\');
                    if (split1.Length > 2)
                    {
                        var split2 = split1[1].Split('&');
                        if (split2.Length > 1)
                        {
                            vendorId = split2[0];
                            productId = split2[1];
                        }
                    }
                }

                if (!string.IsNullOrEmpty(vendorId) && !string.IsNullOrEmpty(productId) &&
                    string.Compare(EasyVendorID, vendorId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    string.Compare(EasyProductID, productId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    !string.IsNullOrEmpty(comPort))
                {
                    var testForExisting = EasyDs101Devices.FirstOrDefault(c => c.ComPortName == comPort);
                    if (testForExisting != null)
                    {
                        // CloseCommunications is called before the device leaves the list and
                        // before subscribers are notified; a port not in the list is ignored.
                        testForExisting.CloseCommunications();
                        EasyDs101Devices.Remove(testForExisting);
                            EasyDeviceRemoved?.Invoke(testForExisting);
                    }
                }
            }
        }

        #endregion

        #region Events Defined
        /// <summary>
        /// Raised from the WMI watcher's callback thread, not from the thread that created the
        /// manager.
        /// </summary>
        public event EasyDS101DeviceInsertedHandler EasyDeviceInserted;

        public event EasyDS101DeviceRemovedHandler EasyDeviceRemoved;

        public delegate void EasyDS101DeviceInsertedHandler(EasyDS101Device easyDevice);

        public delegate void EasyDS101DeviceRemovedHandler(EasyDS101Device easyDevice);

        #endregion
    }
}
