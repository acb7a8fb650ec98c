/*
 * Turns the WPF wait cursor on and off for the whole application, guarded by one static flag so
 * that repeated calls with the same state do nothing. Setting busy also schedules a zero-interval
 * DispatcherTimer at ApplicationIdle priority on the application dispatcher. The busy state
 * therefore clears itself once the dispatcher has drained higher-priority work, without the caller
 * having to call SetNonBusyState.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace KPUApp.Helpers
{
    public static class UIServices
    {
        #region Public methods
        /// <summary>
        /// A static method to set the non-busy state of the app
        /// Despite being static, the method is a no-op unless 
        /// the state is actually changed
        /// </summary>
        public static void SetNonBusyState()
        {
            SetBusyState(false);
        }

        /// <summary>
        /// A static method to set the busy state of the app 
        /// Despite being static, the method is a no-op unless 
        /// the state is actually changed
        /// </summary>
        public static void SetBusyState()
        {
            SetBusyState(true);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A private method that sets the app's state to busy or non-busy
        /// </summary>
        /// <param name="busy">true for busy, false for non-busy</param>
        private static void SetBusyState(bool busy)
        {
            // Check if the passed state is different then the current global state
            if (busy != IsBusy)
            {
                // update the state
                IsBusy = busy;
                
                // Set the app's cursor
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;

                // If busy, also set a dispatcher timer to reset the state
                // when all pending dispatcher events are completed
                if (IsBusy)
                {
                    // Constructing the timer with a callback starts it, and ApplicationIdle
                    // priority delays the tick until pending higher-priority dispatcher work is
                    // done; Application.Current must exist at this point.
                    var dispatcherTimer = new DispatcherTimer(
                        TimeSpan.FromSeconds(0),
                        DispatcherPriority.ApplicationIdle,
                        dispatcherTimer_Tick,
                        Application.Current.Dispatcher
                    );
                }
            }
        }

        /// <summary>
        /// An internal callback method that is invoked when 
        /// all pending dispatcher events are completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var dispatcherTimer = sender as DispatcherTimer;
            if (dispatcherTimer != null)
            {
                // Reset the state and stop the dispatcher timer
                SetBusyState(false);
                // Stopping after the first tick makes the timer fire only once per busy period.
                dispatcherTimer.Stop();
            }
        }
        #endregion

        #region Data members
        /// <summary>
        /// Starts false; SetBusyState compares against it so the cursor is only touched on a real
        /// change.
        /// </summary>
        private static bool IsBusy;
        #endregion

    }
}
