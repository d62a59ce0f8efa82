/*
 * Runs AlertMakerService.AddToQueueProcess about once a minute while the adapter is open, using
 * the Timer inherited from ServiceAdapter. Open creates the service and starts the timer. Each
 * tick pauses the timer while the work runs. Close stops the timer and drops the service.
 */
using Zalviria.Win.Core.Services;
using System;
using System.Timers;

namespace Zalviria.Alert.Services
{
    public class AlertMakerServiceAdapter : ServiceAdapter
    {
        private AlertMakerService sendDataService;

        public AlertMakerServiceAdapter()
        {
        }

        private void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Stopping first means a run that takes longer than the interval cannot overlap
                // with the next tick.
                Timer.Stop();
                sendDataService.AddToQueueProcess();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
            finally
            {
                // The restart is in finally so that an exception does not end the schedule; the
                // next run starts one interval after this one finishes.
                Timer.Start();
            }
        }

        public override void Open()
        {
            try
            {
                base.Open();

                sendDataService = new AlertMakerService();

                // 60000 ms is one minute.
                Timer.Interval = 60000;
                Timer.Elapsed += Process;
                Timer.Start();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
        }

        public override void Close()
        {
            try
            {
                Timer.Stop();
                sendDataService = null;
                base.Close();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
        }
    }
}
