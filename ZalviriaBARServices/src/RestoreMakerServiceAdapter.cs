/*
 * Runs scheduled restore queuing on the Timer of the ServiceAdapter base. Open creates the service
 * and starts the timer, each tick calls AddToQueueProcess, and Close stops the timer and drops the
 * service.
 */
#region Using Directives


using System;
using Zalviria.Win.Core.Services;
using System.Timers;
using Zalviria.Logging;
#endregion

namespace Zalviria.BAR.Services
{
    public class RestoreMakerServiceAdapter : ServiceAdapter
    {
        private RestoreMakerService restoreMakerService;
        public RestoreMakerServiceAdapter()
        {

        }

        /// <summary>
        /// The timer is stopped for the pass and restarted in finally, so ticks do not overlap. A
        /// failing pass is only logged and does not end the schedule.
        /// </summary>
        private void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                Timer.Stop();
                restoreMakerService.AddToQueueProcess();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            finally
            {
                Timer.Start();
            }
        }

        public override void Open()
        {
            try
            {
                base.Open();
                restoreMakerService = new RestoreMakerService();

                //Every 1 minute 30 sec
                Timer.Interval = 1.5 * 60000;
                // The interval set above is 1.5 * 60000 = 90000 ms between ticks.
                Timer.Elapsed += new ElapsedEventHandler(Process);
                Timer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        public override void Close()
        {
            try
            {
                Timer.Stop();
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
