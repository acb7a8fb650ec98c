/*
 * Keeps a list of attached test adapters, each identified by its COM port name, and keeps it
 * current while the program runs. The constructor fills the list with a WMI query over Plug and
 * Play entities. It then starts two WMI event watchers: one for newly created serial ports and one
 * for deleted Plug and Play entities. Every path picks adapters by parsing the vendor and product
 * segments out of the PNP device ID and matching them against the two constants. An insertion adds
 * one entry and passes it to listeners, while a removal rebuilds the whole list and tells
 * listeners with no argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using TormeTor.Models;
using System.Runtime.CompilerServices;

namespace TormeTor.Managers
{
    //Test Adapters are devices which are plugged into USB slots and plug into Coil Under Test.
    public class TestAdapterMgr
    {
        //Device used to identify Test Adapter USB to Serial Port devices.
        private const string VendorID = "VID_08A9";
        /// <summary>
        /// A device counts as a test adapter only if its PNP device ID carries both this vendor
        /// segment and this product segment, compared case-insensitively.
        /// </summary>
        private const string ProductIDTestAdapter = "PID_0306";

        //Objects to watch for Test Adapter insertions and removals while program is running. 
        private ManagementEventWatcher _insertWatcher;
        /// <summary>
        /// Both watchers are created once, started in the constructor and kept in these fields for
        /// the life of the manager.
        /// </summary>
        private ManagementEventWatcher _removeWatcher;

        /// <summary>
        /// Holds one entry per adapter, keyed by COM port name; the insert handler adds to it and
        /// the removal handler clears and refills it.
        /// </summary>
        public List<TestAdapterDevice> TestAdapterDevices
        {
            get;
            set;
        }
        /// <summary>
        /// Receives the adapter just added to the list; it is raised only for a COM port not
        /// already in it.
        /// </summary>
        public delegate void TestAdapterInsertedHandler(TestAdapterDevice tad);
        public event TestAdapterInsertedHandler TestAdapterInserted;
        /// <summary>
        /// Carries no device, so a listener must read TestAdapterDevices to see which adapters
        /// remain after the rescan.
        /// </summary>
        public delegate void TestAdapterRemovedHandler();
        public event TestAdapterRemovedHandler TestAdapterRemoved;

        //Constructor
        public TestAdapterMgr()
        {
            //Get any test adapters detected in system.
            TestAdapterDevices = new List<TestAdapterDevice>();
            // The list must exist before the scan, because the scan clears and fills it.
            GetTestAdaptersFromSystem();

            //SetUp routines to detect Test Adapters while our app is running.
            WatchForTestAdapterInsertion();
            // Watchers start only after the initial scan, so a device present at startup is
            // already listed and an insertion event for the same port is ignored as a duplicate.
            WatchForTestAdapterRemoval();

            // Called last, after the adapter list and both watchers are in place.
            Globals.SetupLists();
        }

        //Destructor for this class.
        ~TestAdapterMgr()
        {
        }

        //This function finds all Test Adapter devices which are currently plugged into a USB slot.
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void GetTestAdaptersFromSystem()
        {
            // Clearing first makes this a full rebuild, so calling it again drops adapters that
            // are no longer present.
            TestAdapterDevices.Clear();

            // Reused across the loop; each matching device overwrites it before the value is
            // stored.
            string comPortName = string.Empty;

            //Specify usage of amended qualifiers.
            //By Default, calling ManagementObject.Properties does not return the qualifier values.
            ManagementClass MClass = new ManagementClass("Win32_PnPEntity");
            MClass.Options.UseAmendedQualifiers = true;

            //Rather than check all PNP devices, we can used the description string of the device entry to get only test adapters
            using (ManagementObjectSearcher managementObjectSearcher =
                    new ManagementObjectSearcher(@"SELECT * FROM Win32_PnPEntity where Description Like ""%USB Serial Device%"""))
            {
                // Each result is a Win32_PnPEntity whose description contains the text "USB Serial
                // Device"; the vendor and product check below narrows these down to test adapters.
                using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
                {
                    foreach (ManagementObject managementObject in managementObjectCollection)
                    {
                        //Only process if status is OK
                        if (string.Compare(managementObject.Properties["Status"].Value.ToString(), "OK", StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            //Get name attribute from Device Description Attribute
                            var deviceName = managementObject.Properties["Name"].Value.ToString();

                            //Get the PNP device id, check to see if it is a USB device with correct VID which was delivered with the Test Adapter
                            var pnpDeviceId = managementObject.Properties["PNPDeviceID"].Value.ToString();
                            var vid = string.Empty;
                            var pid = string.Empty;
                            // Example: a PNP device ID of USB\VID_08A9&PID_0306\X splits on
                            // backslashes into three parts, and the middle part splits on the
                            // ampersand into VID_08A9 and PID_0306. An ID with fewer than three
                            // backslash parts or no ampersand leaves vid and pid empty, so the
                            // device is skipped.
                            if (!string.IsNullOrEmpty(pnpDeviceId))
                            {
                                string[] words = pnpDeviceId.Split('\\');
                                if (words.Length > 2)
                                {
                                    var vidPid = words[1].Split('&');
                                    if (vidPid.Length > 1)
                                    {
                                        vid = vidPid[0];
                                        pid = vidPid[1];
                                    }
                                }
                            }
                            // A device name is also required here because the COM port is read
                            // from it.
                            if (!string.IsNullOrEmpty(vid) && !string.IsNullOrEmpty(pid) && !string.IsNullOrEmpty(deviceName))
                            {
                                if (string.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0
                                    && string.Compare(ProductIDTestAdapter, pid, StringComparison.CurrentCultureIgnoreCase) == 0)
                                {
                                    //Get the COM port name from description attribute.
                                    var iStart = deviceName.IndexOf('(');
                                    var iEnd = deviceName.IndexOf(')');
                                    // The port is the text between the first opening and the first
                                    // closing parenthesis, with spaces removed, so a name ending
                                    // in "(COM 7)" yields COM7.
                                    comPortName = deviceName.Substring(iStart + 1, iEnd - iStart - 1).Replace(" ",string.Empty);

                                    //Add test adapter to our list of tAd
                                    var tad = new TestAdapterDevice(comPortName);
                                    TestAdapterDevices.Add(tad);
                                }
                            }
                        }
                    }
                }
            }

        }

        //This function sets up a watcher to watch for new TestAdapter insertions
        private void WatchForTestAdapterInsertion()
        {
            // The null check makes a second call a no-op, so only one insertion watcher ever
            // exists.
            if (_insertWatcher == null)
            {
                // WITHIN 2 makes WMI poll for new serial ports every two seconds, so an event may
                // arrive up to about two seconds after the device appears.
                WqlEventQuery insertQuery =
                    new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");

                _insertWatcher = new ManagementEventWatcher(insertQuery);
                _insertWatcher.EventArrived += new EventArrivedEventHandler(TestAdapterInsertedEvent);

                // Start listening for events
                _insertWatcher.Start();
            }
        }

        //The following function is called when a new TestAdapter is detected
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void TestAdapterInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            // The event's TargetInstance is the Win32_SerialPort that was created.
            var targetObject = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (targetObject != null)
            {
                //Get the PNP device id, check to see if it is a USB device with correct VID which was delivered with the Test Adapter
                var pnpDeviceId = targetObject.Properties["PNPDeviceID"].Value.ToString();
                // For a Win32_SerialPort, DeviceID is the port name such as COM7, the same form
                // the startup scan stores.
                var comPort = targetObject.Properties["DeviceId"].Value.ToString();
                var vid = string.Empty;
                var pid = string.Empty;
                if (!string.IsNullOrEmpty(pnpDeviceId))
                {
                    string[] words = pnpDeviceId.Split('\\');
                    if (words.Length > 2)
                    {
                        var vidPid = words[1].Split('&');
                        if (vidPid.Length > 1)
                        {
                            vid = vidPid[0];
                            pid = vidPid[1];
                        }
                    }
                }
                if (!string.IsNullOrEmpty(vid) && !string.IsNullOrEmpty(pid) && !string.IsNullOrEmpty(comPort))
                {
                    if (string.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0
                        && string.Compare(ProductIDTestAdapter, pid, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        //See if this test adapter might have previously been plugged in.
                        var tad = TestAdapterDevices.FirstOrDefault(c => c.ComPortName == comPort);
                        if (tad == null)
                        {
                            //Add test adapter to our list of tAd
                            tad = new TestAdapterDevice(comPort);
                            TestAdapterDevices.Add(tad);

                            //Tell parent if any we have a new Test Adapter.
                            TestAdapterInserted?.Invoke(tad);
                        }
                    }
                }
            }
        }

        //The following function sets up a watcher to watch for the removal of TestAdapters.
        private void WatchForTestAdapterRemoval()
        {
            if (_removeWatcher == null)
            {
                // This watcher polls for Win32_PnPEntity deletions, also at a two-second interval.
                WqlEventQuery removeQuery =
                    new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");

                _removeWatcher = new ManagementEventWatcher(removeQuery);
                _removeWatcher.EventArrived += new EventArrivedEventHandler(TestAdapterRemovedEvent);

                // Start listening for events
                _removeWatcher.Start();
            }
        }

        //The following function is called when a TestAdapter is removed
        private void TestAdapterRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            // TargetInstance here is the Plug and Play entity that was deleted; its PNP device ID
            // is parsed the same way as in the startup scan.
            var targetObject = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            if (targetObject != null)
            {
                //Get the PNP device id, check to see if it is a USB device with correct VID which was delivered with the Test Adapter
                var pnpDeviceId = targetObject.Properties["PNPDeviceID"].Value.ToString();
                var vid = string.Empty;
                var pid = string.Empty;
                if (!string.IsNullOrEmpty(pnpDeviceId))
                {
                    string[] words = pnpDeviceId.Split('\\');
                    if (words.Length > 2)
                    {
                        var vidPid = words[1].Split('&');
                        if (vidPid.Length > 1)
                        {
                            vid = vidPid[0];
                            pid = vidPid[1];
                        }
                    }
                }
                // No COM port is needed here, since the list is rebuilt rather than one entry
                // being removed.
                if (!string.IsNullOrEmpty(vid) && !string.IsNullOrEmpty(pid))
                {
                    if (string.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0
                        && string.Compare(ProductIDTestAdapter, pid, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        // Rescanning instead of removing by port keeps the list equal to what the
                        // system reports after the removal. The same List instance is cleared and
                        // refilled, so a listener holding a reference to it sees the new contents.
                        GetTestAdaptersFromSystem();

                        //Tell parent that a Test Adapter has been removed.
                        TestAdapterRemoved?.Invoke();
                    }
                }
            }
        }

    }
}
