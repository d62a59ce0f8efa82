using System.ComponentModel;
using System.Timers;

namespace Zalviria.Win.Core.Workers
{
    /// <summary>
    /// A background worker driven by a timer: every Interval milliseconds between Start and Stop
    /// the timer calls Execute, which a subclass uses to run the worker (RunWorkerAsync).
    /// </summary>
    public abstract class TimedBackgroundProcess : BackgroundWorker
    {
        private readonly Timer timer;

        protected TimedBackgroundProcess()
        {
            WorkerSupportsCancellation = true;
            timer = new Timer();
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Milliseconds between two calls of Execute.
        /// </summary>
        public double Interval
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        /// <summary>
        /// Called on each tick of the timer.
        /// </summary>
        protected abstract void Execute();

        /// <summary>
        /// Called when the process is disposed, to end a running work.
        /// </summary>
        protected abstract void Cancel();

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Execute();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Stop();
                Cancel();
                timer.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
