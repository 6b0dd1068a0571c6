/*
 * Runs a callback once after a delay, using a System.Timers.Timer whose Elapsed event fires on a
 * thread-pool thread; a null callback creates no timer.
 */
using System.Timers;

namespace ZipExtractor {
    public class DelayedAction {
        public delegate void Act();

        Act act;
        public System.Timers.Timer timer;

        public DelayedAction(Act _act, double _wait) {
            if (_act == null) return;
            act = _act;

            timer = new System.Timers.Timer();
            timer.AutoReset = true;
            timer.Interval = _wait;
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e) {
            // Unhooking and stopping before the call keeps the auto-resetting timer from running
            // the action again.
            timer.Elapsed -= Timer_Elapsed;
            timer.Stop();

            act();
        }
    }
}
