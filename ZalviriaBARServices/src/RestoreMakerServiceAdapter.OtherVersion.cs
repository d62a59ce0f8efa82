/*
 * Runs the scheduled restore pass on a timer for a hosted service. Open creates the
 * RestoreMakerService and starts a 90000 ms (90-second) timer whose ticks call AddToQueueProcess,
 * and Close stops the timer and drops the service.
 */
using System;
using Zalviria.Win.Core.Services;
using System.Timers;
using Zalviria.Logging;

namespace Zalviria.BAR.Services
{
    public class RestoreMakerServiceAdapter : ServiceAdapter
    {
        RestoreMakerService restoreMakerService;

        public RestoreMakerServiceAdapter()
        {
        }

        void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                try
                {
                    // The timer is stopped for the pass and restarted in finally, so ticks do not
                    // overlap, and failures, which are only logged, never stop the schedule.
                    this.Timer.Stop();
                    restoreMakerService.AddToQueueProcess();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                }
            }
            finally
            {
                this.Timer.Start();
            }
        }

        public override void Open()
        {
            try
            {
                base.Open();

                restoreMakerService = new RestoreMakerService();

                this.Timer.Interval = 90000;
                this.Timer.Elapsed += new ElapsedEventHandler(Process);
                this.Timer.Start();
            }
            catch (Exception ex)
            {
                // Failures while opening are logged, not rethrown.
                LogHelper.WriteLog(ex);
            }
        }

        public override void Close()
        {
            try
            {
                this.Timer.Stop();
                restoreMakerService = null;
                base.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }
    }
}
