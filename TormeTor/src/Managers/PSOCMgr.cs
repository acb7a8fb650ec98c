/*
 * Tracks attached USB serial devices whose PNP identifier matches VendorID and ProductIDBlackPSOC,
 * keeping one PSOCDevice per COM port. The flow is the same as in the monitor manager: a WMI scan
 * at construction, then a serial-port creation watcher that adds a new matching port and raises
 * PSOCInserted. A PnP deletion watcher rebuilds the list and raises PSOCRemoved. Both managers
 * subscribe to the same WMI events, so each sees the other's devices and ignores them by product
 * ID. Unlike the monitor scan, this one makes no manufacturer check.
 */
using System;



using System.Collections.Generic;

using System.Linq;

using System.Management;



using TormeTor.Models;
using System.Runtime.CompilerServices;





namespace TormeTor.Managers

{

    public class PSOCMgr : Interfaces.IPsocMgr

    {

        const string VendorID = "VID_08A9";

        /// <summary>
        /// The only value that tells this device apart from the monitor, which shares VendorID;
        /// every path matches on both.
        /// </summary>
        const string ProductIDBlackPSOC = "PID_0305"; // "VID_08A9&PID_0305&REV_100#"



        public delegate void PSOCInsertedHandler(PSOCDevice pd);

        /// <summary>
        /// Raised after the device is already in PSOCDevices.
        /// </summary>
        public event PSOCInsertedHandler PSOCInserted;



        public delegate void PSOCRemovedHandler();

        /// <summary>
        /// Carries no device; PSOCDevices has been rebuilt before it fires.
        /// </summary>
        public event PSOCRemovedHandler PSOCRemoved;



        /// <summary>
        /// The insertion path adds at most one entry per ComPortName; the scan adds one per
        /// matching entity.
        /// </summary>
        public List<PSOCDevice> PSOCDevices { get; set; }



        /// <summary>
        /// Each watcher is created once; the null checks in the Watch methods make repeated calls
        /// do nothing.
        /// </summary>
        ManagementEventWatcher _insertWatcher = null;

        ManagementEventWatcher _removeWatcher = null;



        public PSOCMgr()

        {

            // Must be created before GetPSOCsFromSystem, which clears it.
            PSOCDevices = new List<PSOCDevice>();



            GetPSOCsFromSystem();

            WatchForPSOCInsertion();

            WatchForPSOCRemoval();



            Globals.SetupLists();

        }



        ~PSOCMgr()

        {

        }



        /// <summary>
        /// Clears and refills PSOCDevices from a WMI query for entities described as USB Serial
        /// Device, keeping those with status OK and a matching VID and PID. Runs at construction
        /// and after each matching removal.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void GetPSOCsFromSystem()

        {

            PSOCDevices.Clear();



            string comPort = string.Empty;



            ManagementClass mClass = new ManagementClass("Win32_PnPEntity");

            mClass.Options.UseAmendedQualifiers = true;





            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where Description Like \"%USB Serial Device%\""))

            {

                ManagementObjectCollection mObjects = searcher.Get();

                foreach (ManagementObject mObject in mObjects)

                {

                    string status = mObject.Properties["Status"].Value.ToString();

                    if (String.Compare(status, "OK", StringComparison.CurrentCultureIgnoreCase) == 0)

                    {

                        string name = mObject.Properties["Name"].Value.ToString();

                        string pnpId = mObject.Properties["PNPDeviceID"].Value.ToString();



                        string vid = string.Empty;

                        string pid = string.Empty;



                        if (!string.IsNullOrEmpty(pnpId))

                        {

                            // For USB\VID_08A9&PID_0305\<instance>, main has three parts and
                            // main[1] is VID_08A9&PID_0305. With fewer than three parts, vid and
                            // pid stay empty and the device is skipped.
                            string[] main = pnpId.Split('\\');

                            if (main.Length > 2)

                            {

                                // details[0] is the vendor segment and details[1] the product
                                // segment; a trailing segment such as a revision is not used.
                                string[] details = main[1].Split('&');

                                if (details.Length > 1)

                                {

                                    vid = details[0];

                                    pid = details[1];

                                }

                            }

                        }



                        // Verify this is a valid ZenleVo Device and get the COM port

                        if (!string.IsNullOrEmpty(vid) &&

                            !string.IsNullOrEmpty(pid) &&

                            !string.IsNullOrEmpty(name) &&

                            String.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0 &&

                            String.Compare(ProductIDBlackPSOC, pid, StringComparison.CurrentCultureIgnoreCase) == 0)

                        {

                            // Extracts the port from between the first parentheses of the friendly
                            // name: USB Serial Device (COM7) yields COM7, with spaces removed.
                            int firstParen = name.IndexOf('(') + 1;

                            int secondParen = name.IndexOf(')');

                            comPort = name.Substring(firstParen, secondParen - firstParen).Replace(" ", string.Empty);



                            PSOCDevice device = new PSOCDevice(comPort);

                            PSOCDevices.Add(device);

                        }

                    }

                }

                mObjects.Dispose();

            }

        }



        public void WatchForPSOCInsertion()

        {

            if (_insertWatcher == null)

            {

                // WITHIN 2 sets a two-second polling interval, so a new port can take up to about
                // that long to be reported.
                WqlEventQuery query = new WqlEventQuery($"SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");

                _insertWatcher = new ManagementEventWatcher(query);

                _insertWatcher.EventArrived += PSOCInsertedEvent;

                _insertWatcher.Start();

            }

        }



        /// <summary>
        /// Handles every new serial port on a WMI callback thread. It takes the port name from the
        /// serial port's DeviceId, such as COM7, and ignores a port already in PSOCDevices.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void PSOCInsertedEvent(object sender, EventArrivedEventArgs e)

        {

            // Seems to always happen, but only serial equipment required

            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            if (instance != null)

            {

                string pnpId = instance.Properties["PNPDeviceID"].Value.ToString();

                string comPort = instance.Properties["DeviceId"].Value.ToString();

                string vid = string.Empty;

                string pid = string.Empty;



                if (!string.IsNullOrEmpty(pnpId))

                {

                    string[] main = pnpId.Split('\\');

                    if (main.Length > 2)

                    {

                        string[] details = main[1].Split('&');

                        if (details.Length > 1)

                        {

                            vid = details[0];

                            pid = details[1];

                        }

                    }

                }



                // Verify this is a valid ZenleVo Device and get the COM port

                if (!string.IsNullOrEmpty(vid) &&

                    !string.IsNullOrEmpty(pid) &&

                    String.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0 &&

                    String.Compare(ProductIDBlackPSOC, pid, StringComparison.CurrentCultureIgnoreCase) == 0 &&

                    // This would occur if the user inserted a PSOC first Dev/console, then the Monitor would be inserted

                    !string.IsNullOrEmpty(comPort) &&

                    // Make sure we aren't already aware of this device

                    (PSOCDevices.FirstOrDefault(c => c.ComPortName == comPort) == null))

                {

                    // Found it

                    PSOCDevice device = new PSOCDevice(comPort);

                    // Stored before PSOCInserted fires, so a repeated report of the same port
                    // fails the duplicate check.
                    PSOCDevices.Add(device);



                    // Notify client

                    PSOCInserted?.Invoke(device);

                }

            }

        }



        public void WatchForPSOCRemoval()

        {

            if (_removeWatcher == null)

            {

                // Deletion events come from all PnP entities, not only serial ports, so the
                // handler filters by VID and PID.
                WqlEventQuery query = new WqlEventQuery($"SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");

                _removeWatcher = new ManagementEventWatcher(query);

                _removeWatcher.EventArrived += PSOCRemovedEvent;

                _removeWatcher.Start();

            }

        }



        /// <summary>
        /// On a matching removal, it re-runs the full scan instead of deleting one entry, so every
        /// PSOC still present stays listed and the removed one drops out.
        /// </summary>
        public void PSOCRemovedEvent(object sender, EventArrivedEventArgs e)

        {

            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            if (instance != null)

            {

                string pnpId = instance.Properties["PNPDeviceID"].Value.ToString();

                string vid = string.Empty;

                string pid = string.Empty;



                if (!string.IsNullOrEmpty(pnpId))

                {

                    string[] main = pnpId.Split('\\');

                    if (main.Length > 2)

                    {

                        string[] details = main[1].Split('&');

                        if (details.Length > 1)

                        {

                            vid = details[0];

                            pid = details[1];

                        }

                    }

                }



                if ((!string.IsNullOrEmpty(vid)) &&

                    (!string.IsNullOrEmpty(pid)) &&

                     (String.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0) &&

                    (String.Compare(ProductIDBlackPSOC, pid, StringComparison.CurrentCultureIgnoreCase) == 0))

                {

                    // Runs before PSOCRemoved so that listeners read the refreshed list.
                    GetPSOCsFromSystem();

                    PSOCRemoved?.Invoke();

                }

            }

        }

    }

}
