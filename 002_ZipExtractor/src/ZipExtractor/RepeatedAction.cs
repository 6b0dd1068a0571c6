/*
 * Runs a callback on a thread-pool thread every interval until Stop is called, which clears the
 * callback and disposes the timer; a null callback creates no timer.
 */
using System.Timers;

namespace ZipExtractor {
    public class RepeatedAction {
        public delegate void Act();

        Act act;
        public System.Timers.Timer timer;

        public RepeatedAction(Act _act, double _wait) {
            if (_act == null) return;
            act = _act;

            timer = new System.Timers.Timer();
            timer.Interval = _wait;
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e) {
            if (act != null) act();
        }

        public void Stop() {
            // Clearing the callback first makes a tick that is already running skip the call.
            act = null;
            timer.AutoReset = true;
            timer.Elapsed -= Timer_Elapsed;
            timer.Stop();
            timer.Dispose();
            timer = null;
        }
    }
}
