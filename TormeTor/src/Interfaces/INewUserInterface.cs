/*
 * Declares matching contracts for two device managers, one for monitors and one for PSOC devices.
 * Each keeps a device list, can fill it from the system, can start separate insertion and removal
 * watchers, and exposes Inserted and Removed events typed by delegates nested in the implementing
 * manager class.
 */
#region

using System.Collections.Generic;
using TormeTor.Managers;
using TormeTor.Models;

#endregion

namespace TormeTor.Interfaces
{
    /// <summary>
    ///     Interface to define the structure MonitorManager class
    /// </summary>
    public interface IMonitorMgr
    {
        #region Events

        event MonitorMgr.MonitorInsertedHandler MonitorInserted;

        event MonitorMgr.MonitorRemovedHandler MonitorRemoved;

        #endregion

        #region Properties

        /// <summary>
        ///     Monitor Configurations
        /// </summary>
        List<MonitorDevice> MonitorDevices { get; set; }

        #endregion

        #region Methods

        void GetMonitorsFromSystem();

        void WatchForMonitorInsertion();

        /// <summary>
        /// Has the sender and EventArrivedEventArgs parameters of a System.Management event-arrived
        /// handler, so it can be attached directly to a ManagementEventWatcher's EventArrived
        /// event.
        /// </summary>
        void MonitorInsertedEvent(object sender, System.Management.EventArrivedEventArgs e);

        void WatchForMonitorRemoval();

        void MonitorRemovedEvent(object sender, System.Management.EventArrivedEventArgs e);

        #endregion
    }

    /// <summary>
    ///     Interface to define the structure for PSOC Manager class
    /// </summary>
    public interface IPsocMgr
    {
        #region Events

        event PSOCMgr.PSOCInsertedHandler PSOCInserted;

        event PSOCMgr.PSOCRemovedHandler PSOCRemoved;

        #endregion

        #region Properties

        List<PSOCDevice> PSOCDevices { get; set; }

        #endregion

        #region Methods

        void GetPSOCsFromSystem();

        void WatchForPSOCInsertion();

        /// <summary>
        /// Same handler shape as the monitor interface.
        /// </summary>
        void PSOCInsertedEvent(object sender, System.Management.EventArrivedEventArgs e);

        void WatchForPSOCRemoval();

        void PSOCRemovedEvent(object sender, System.Management.EventArrivedEventArgs e);

        #endregion
    }
}
