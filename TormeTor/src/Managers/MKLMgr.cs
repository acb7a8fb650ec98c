/*
 * Tracks attached devices whose USB vendor and product IDs match the two constants below, with one
 * MKLDevice per COM port. Construction scans WMI Win32_PnPEntity entries described as USB serial
 * devices, then starts watchers that poll for Win32_SerialPort creation and deletion. Finally it
 * fills the shared MklMessages tables if they are still empty. The watcher handlers run on WMI
 * threads under the instance lock, update MKLDevices by port name, and raise MKLDeviceInserted or
 * MKLDeviceRemoved. IDs are read from the second segment of each PNP device ID, the same way in
 * every path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using TormeTor.Messages.MKL_Messages;
using TormeTor.Models;
using System.Runtime.CompilerServices;

namespace TormeTor.Managers
{
    public class MKLMgr
    {
        #region Fields
        /// <summary>
        /// Matched case-insensitively against the first '&amp;'-separated piece of the PNP ID's
        /// second segment; the product ID is matched against the second piece.
        /// </summary>
        public const string MKLVendorID = "VID_08A9";
        public const string MKLProductID = "PID_030A";

        /// <summary>
        /// Created at most once each; the null checks in the register methods prevent a second
        /// watcher and handler.
        /// </summary>
        private ManagementEventWatcher _insertWatcher;
        private ManagementEventWatcher _removeWatcher;

        #endregion

        #region Constructors
        /// <summary>
        /// Devices already attached are listed before the watchers start, so the insert handler's
        /// port-name check skips any port discovery already added when the names match.
        /// </summary>
        public MKLMgr()
        {
            MKLDevices = new List<MKLDevice>();
            DiscoverMKLDevices();
            RegisterManagementEventWatcherForSerialDeviceInsertion();
            RegisterManagementEventWatcherForSerialDeviceRemoved();

            // The message tables are filled only while empty, so creating more managers does not
            // fill them again; the fill-mode table has its own check.
            if (MklMessages.MklMessageDefinitions.Count == 0)
            {
                MklMessages.SetupMklMessageDefinitions();
                MklMessages.SetupMklMessageList();
            }
            if (MklMessages.MklFillModeDefinitions.Count == 0)
            {
                MklMessages.SetupMklFillModeDefinitions();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Populated by discovery and then changed only by the synchronized event handlers, keyed
        /// by ComPortName.
        /// </summary>
        public List<MKLDevice> MKLDevices { get; set; }

        #endregion


        #region Private Methods
        /// <summary>
        /// Runs once from the constructor; unlike the handlers it takes no lock, since the watchers
        /// are not yet started when it runs.
        /// </summary>
        private void DiscoverMKLDevices()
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
                    // Only entries whose Status equals "OK", ignoring case, are examined further.
                    if (string.Compare(result.Properties["Status"].Value.ToString(), "OK", System.StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        string name = result.Properties["Name"].Value.ToString();
                        string pnpDevices = result.Properties["PNPDeviceID"].Value.ToString();

                        string vendorId = string.Empty;
                        string productId = string.Empty;

                        if (!string.IsNullOrEmpty(pnpDevices))
                        {
                            var split1 = pnpDevices.Split('\\');
                            // Fewer than three '\' segments leaves both IDs empty, and the entry
                            // is skipped by the check below.
                            if (split1.Length > 2)
                            {
                                // Example: "USB\VID_08A9&PID_030A\X" gives middle segment
                                // "VID_08A9&PID_030A", which splits into the vendor and product
                                // IDs compared below.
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
                            if (string.Compare(MKLVendorID, vendorId, System.StringComparison.CurrentCultureIgnoreCase) == 0 && string.Compare(MKLProductID, productId, System.StringComparison.CurrentCultureIgnoreCase) == 0)
                            {

                                // Takes the text between the first '(' and first ')' of the
                                // friendly name and removes blanks, so "USB Serial Device (COM4)"
                                // yields "COM4".
                                int pos1 = name.IndexOf('(');
                                int pos2 = name.IndexOf(')');
                                comPortName = name.Substring(pos1 + 1, pos2 - pos1 - 1);
                                comPortName = comPortName.Replace(" ", string.Empty);

                                MKLDevices.Add(new MKLDevice(comPortName));
                            }
                        }

                    }

                }
                // Disposes the result collection; the using block disposes the searcher.
                results.Dispose();
            }
        }

        private void RegisterManagementEventWatcherForSerialDeviceInsertion()
        {
            if (_insertWatcher == null)
            {
                // WITHIN 2 sets a 2-second WMI polling interval, so insertions are reported with
                // up to about that much delay.
                WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");
                _insertWatcher = new ManagementEventWatcher(insertQuery);
                _insertWatcher.EventArrived += new EventArrivedEventHandler(SerialDeviceInsertedEvent);
                _insertWatcher.Start();
            }
        }

        /// <summary>
        /// Synchronized locks this instance, serialising this handler with the removal handler;
        /// MKLDeviceInserted subscribers run inside that lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void SerialDeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (instance != null)
            {
                string pnpDevices = instance.Properties["PNPDeviceID"].Value.ToString();
                // DeviceID of a Win32_SerialPort, such as "COM4", becomes the port name and lookup
                // key without trimming.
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
                    string.Compare(MKLVendorID, vendorId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    string.Compare(MKLProductID, productId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    !string.IsNullOrEmpty(comPort))
                {

                    // Case-sensitive exact comparison on port name; a port already listed produces
                    // no new device and no event.
                    var testForExisting = MKLDevices.FirstOrDefault(c => c.ComPortName == comPort);
                    if (testForExisting == null)
                    {
                        var newMKLDevice = new MKLDevice(comPort);
                        MKLDevices.Add(newMKLDevice);
                        // Subscribers see the device only after it has been added to MKLDevices.
                        MKLDeviceInserted?.Invoke(newMKLDevice);
                    }
                }

            }

        }
        private void RegisterManagementEventWatcherForSerialDeviceRemoved()
        {
            if (_removeWatcher == null)
            {
                // Polls every 2 seconds for deleted Win32_SerialPort instances.
                WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");
                _removeWatcher = new ManagementEventWatcher(removeQuery);
                _removeWatcher.EventArrived += new EventArrivedEventHandler(SerialDeviceRemovedEvent);
                _removeWatcher.Start();
            }

        }

        /// <summary>
        /// Holds the same instance lock as the insertion handler while it looks up and removes the
        /// device.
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
                    string.Compare(MKLVendorID, vendorId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    string.Compare(MKLProductID, productId, System.StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    !string.IsNullOrEmpty(comPort))
                {
                    var testForExisting = MKLDevices.FirstOrDefault(c => c.ComPortName == comPort);
                    if (testForExisting != null)
                    {
                        // The device is removed from the list before MKLDeviceRemoved fires, so
                        // subscribers no longer find it in MKLDevices; ports not in the list are
                        // ignored.
                        MKLDevices.Remove(testForExisting);
                        MKLDeviceRemoved?.Invoke(testForExisting);
                    }
                }
            }
        }

        #endregion

        #region Events Defined
        /// <summary>
        /// Invoked on the WMI watcher's callback thread rather than the thread that constructed the
        /// manager.
        /// </summary>
        public event MKLDeviceInsertedHandler MKLDeviceInserted;

        public event MKLDeviceRemovedHandler MKLDeviceRemoved;

        public delegate void MKLDeviceInsertedHandler(MKLDevice mklDevice);

        public delegate void MKLDeviceRemovedHandler(MKLDevice mklDevice);

        #endregion
    }
}
