/*
 * Keeps a list of attached USB serial devices whose PNP identifier carries the VendorID and
 * ProductIDMonitor values, one MonitorDevice per COM port name. The constructor fills the list
 * with a WMI query of present devices, then starts two WMI event watchers. A creation watcher on
 * serial ports adds a newly seen matching port and raises MonitorInserted. A deletion watcher on
 * PnP entities rebuilds the whole list for a matching device and raises MonitorRemoved. The same
 * parsing of vendor and product from the PNP identifier is repeated in all three paths.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Management;

using TormeTor.Models;
using System.Runtime.CompilerServices;

namespace TormeTor.Managers

{

    public class MonitorMgr : Interfaces.IMonitorMgr

    {

        const string VendorID = "VID_08A9";

        /// <summary>
        /// Together with VendorID, this must match for a device to count as a monitor; the scan and
        /// both event handlers all test it.
        /// </summary>
        const string ProductIDMonitor = "PID_0307"; // "VID_08A9&PID_0307&REV_101#"

        /// <summary>
        /// Checked only by the startup scan, not by the insertion or removal handlers, so a port
        /// picked up by the insertion watcher is accepted on VID and PID alone.
        /// </summary>
        const string Manufacturer = "Microsoft";



        public delegate void MonitorInsertedHandler(MonitorDevice md);

        /// <summary>
        /// Raised from the insertion handler after the device has been added to MonitorDevices, so
        /// listeners already find it in the list.
        /// </summary>
        public event MonitorInsertedHandler MonitorInserted;



        public delegate void MonitorRemovedHandler();

        /// <summary>
        /// Carries no device; listeners read MonitorDevices, which has already been rebuilt when
        /// this fires.
        /// </summary>
        public event MonitorRemovedHandler MonitorRemoved;



        /// <summary>
        /// Each watcher is created once; the null checks in the Watch methods make repeated calls
        /// do nothing.
        /// </summary>
        ManagementEventWatcher _insertWatcher = null;

        ManagementEventWatcher _removeWatcher = null;



        /// <summary>
        /// The insertion handler refuses a second entry with the same ComPortName.
        /// </summary>
        public List<MonitorDevice> MonitorDevices { get; set; }



        public MonitorMgr()

        {

            // Must exist before GetMonitorsFromSystem, which clears it first.
            MonitorDevices = new List<MonitorDevice>();



            GetMonitorsFromSystem();

            // The scan runs before the watchers start, and the ComPortName check in the insertion
            // handler keeps any port already listed from being added twice.
            WatchForMonitorInsertion();

            WatchForMonitorRemoval();



            Globals.SetupLists();

        }



        ~MonitorMgr()

        {

        }



        /// <summary>
        /// Rebuilds MonitorDevices from scratch. It clears the list, asks WMI for every PnP entity
        /// whose description contains USB Serial Device, and adds one MonitorDevice per entity that
        /// has status OK and matches vendor, product and manufacturer. Called at construction and
        /// again whenever a matching device is removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void GetMonitorsFromSystem()

        {

            MonitorDevices.Clear();



            string comPort = string.Empty;



            ManagementClass mClass = new ManagementClass("Win32_PnPEntity");

            mClass.Options.UseAmendedQualifiers = true;



            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where Description Like \"%USB Serial Device%\""))

            {

                ManagementObjectCollection mObjects = searcher.Get();

                foreach (ManagementObject mObject in mObjects)

                {

                    string status = mObject.Properties["Status"].Value.ToString();

                    // Entities in any other status are skipped entirely.
                    if (String.Compare(status, "OK", StringComparison.CurrentCultureIgnoreCase) == 0)

                    {

                        string name = mObject.Properties["Name"].Value.ToString();

                        string manufacturer = mObject.Properties["Manufacturer"].Value.ToString();

                        string pnpId = mObject.Properties["PNPDeviceID"].Value.ToString();



                        string vid = string.Empty;

                        string pid = string.Empty;



                        if ( !string.IsNullOrEmpty( pnpId ) )

                        {

                            // A PNP ID such as USB\VID_08A9&PID_0307\5&1A2B&0&1 splits into three
                            // parts. At least three are required, and the middle one holds vendor
                            // and product.
                            string[] main = pnpId.Split( '\\' );

                            if( main.Length > 2)

                            {

                                // For the middle part VID_08A9&PID_0307, details[0] is VID_08A9
                                // and details[1] is PID_0307, and any further segments are
                                // ignored. With fewer than two segments, vid and pid stay empty
                                // and the device is rejected below.
                                string[] details = main[1].Split( '&' );

                                if( details.Length > 1 )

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

                            !string.IsNullOrEmpty(manufacturer) &&

                            String.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0 &&

                            String.Compare(ProductIDMonitor, pid, StringComparison.CurrentCultureIgnoreCase) == 0 &&

                            String.Compare(Manufacturer, manufacturer, StringComparison.CurrentCultureIgnoreCase) == 0)

                        {

                            // The port is taken from between the first '(' and the first ')' of
                            // the friendly name. For USB Serial Device (COM5), firstParen points
                            // just past '(', and the substring is COM5 with any spaces removed.
                            int firstParen = name.IndexOf( '(' ) + 1;

                            int secondParen = name.IndexOf( ')' );

                            comPort = name.Substring( firstParen, secondParen - firstParen ).Replace( " ", string.Empty );



                            MonitorDevice device = new MonitorDevice( comPort );

                            MonitorDevices.Add( device );

                        }

                    }

                }

                // Releases the collection's WMI objects; the searcher itself is released by the
                // using block.
                mObjects.Dispose();

            }

        }





        public void WatchForMonitorInsertion()

        {

            if (_insertWatcher == null)

            {

                // WITHIN 2 makes WMI poll for new Win32_SerialPort instances every two seconds, so
                // an insertion can be reported up to about two seconds late.
                WqlEventQuery query = new WqlEventQuery($"SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SerialPort'");

                _insertWatcher = new ManagementEventWatcher(query);

                _insertWatcher.EventArrived += MonitorInsertedEvent;

                _insertWatcher.Start();

            }

        }



        /// <summary>
        /// Runs on a WMI callback thread for every new serial port, not just monitors, and filters
        /// by VID and PID. Unlike the scan, it takes the COM port directly from the serial port's
        /// DeviceId (for example COM5) rather than parsing it from the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void MonitorInsertedEvent(object sender, EventArrivedEventArgs e)

        {

            // Seems to always happen, but only serial equipment required

            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            if ( instance != null )

            {

                string pnpId = instance.Properties["PNPDeviceID"].Value.ToString();

                string comPort = instance.Properties["DeviceId"].Value.ToString();

                string vid = string.Empty;

                string pid = string.Empty;

                string name = instance.Properties["Name"].Value.ToString();



                if ( !string.IsNullOrEmpty( pnpId ) )

                {

                    string[] main = pnpId.Split( '\\' );

                    if ( main.Length > 2 )

                    {

                        string[] details = main[1].Split( '&' );

                        if ( details.Length > 1 )

                        {

                            vid = details[0];

                            pid = details[1];

                        }

                    }

                }



                // Verify this is a valid ZenleVo Device and get the COM port

                if ( !string.IsNullOrEmpty( vid ) &&

                    !string.IsNullOrEmpty( pid ) &&

                    String.Compare( VendorID, vid, StringComparison.CurrentCultureIgnoreCase ) == 0 &&

                    String.Compare( ProductIDMonitor, pid, StringComparison.CurrentCultureIgnoreCase ) == 0 &&

                    // This would occur if the user inserted a PSOC first Dev/console, then the Monitor would be inserted

                    !string.IsNullOrEmpty( comPort ) &&

                    // Make sure we aren't already aware of this device

                    (MonitorDevices.FirstOrDefault( c => c.ComPortName == comPort ) == null) )

                {

                    // Found it

                    MonitorDevice device = new MonitorDevice( comPort );

                    // Added before MonitorInserted fires, so the duplicate check rejects the same
                    // port if it is reported again.
                    MonitorDevices.Add( device );



                    // Notify client

                    MonitorInserted?.Invoke( device );

                }

            }

        }



        public void WatchForMonitorRemoval()

        {

            if (_removeWatcher == null)

            {

                // Watches PnP entity deletions rather than serial port deletions, so every removed
                // device reaches the handler, which filters by VID and PID.
                WqlEventQuery query = new WqlEventQuery($"SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");

                _removeWatcher = new ManagementEventWatcher(query);

                _removeWatcher.EventArrived += MonitorRemovedEvent;

                _removeWatcher.Start();

            }

        }



        /// <summary>
        /// Does not remove a single entry. On a matching removal it re-queries the present devices,
        /// so the list holds only what WMI still reports as OK, and then notifies listeners.
        /// </summary>
        public void MonitorRemovedEvent(object sender, EventArrivedEventArgs e)

        {

            ManagementBaseObject instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            if (instance != null)

            {

                string pnpId = instance.Properties["PNPDeviceID"].Value.ToString();

                string vid = string.Empty;

                string pid = string.Empty;



                if ( !string.IsNullOrEmpty( pnpId ) )

                {

                    string[] main = pnpId.Split( '\\' );

                    if ( main.Length > 2)

                    {

                        string[] details = main[1].Split( '&' );

                        if( details.Length > 1 )

                        {

                            vid = details[0];

                            pid = details[1];

                        }

                    }

                }



                if ((!string.IsNullOrEmpty(vid)) &&

                    (!string.IsNullOrEmpty(pid)) &&

                     (String.Compare(VendorID, vid, StringComparison.CurrentCultureIgnoreCase) == 0) &&

                    (String.Compare(ProductIDMonitor, pid, StringComparison.CurrentCultureIgnoreCase) == 0) )

                {

                    // Must run before MonitorRemoved so that listeners see the updated list.
                    GetMonitorsFromSystem();

                    MonitorRemoved?.Invoke();

                }

            }

        }

    }

}
