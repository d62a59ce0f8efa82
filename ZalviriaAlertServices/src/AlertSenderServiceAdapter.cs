/*
 * Sends queued alerts and deletes temporary files about once a minute while the adapter is open,
 * driving AlertSenderService from the inherited Timer. Open creates the service, calls
 * UpdateQueueDetailStatus once and then starts the timer. Close stops the timer and releases the
 * service.
 */
using Zalviria.Win.Core.Services;
using System;

namespace Zalviria.Alert.Services
{
    public class AlertSenderServiceAdapter : ServiceAdapter
    {
        private AlertSenderService sendAlertService;

        public AlertSenderServiceAdapter()
        {
        }

        private void Process(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The timer is paused while this tick runs, so a slow send cannot overlap with the
                // next tick.
                Timer.Stop();

                sendAlertService.SendAlertFromQueueProcess();
                // This runs after sending in the same tick, so if sending throws, cleanup waits
                // for a later tick.
                sendAlertService.DeleteTempFiles();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
            finally
            {
                // The restart is in finally, so the schedule survives a failed tick.
                Timer.Start();
            }
        }

        public override void Open()
        {
            try
            {
                base.Open();

                sendAlertService = new AlertSenderService();
                // This runs once per Open, before the timer starts, so it finishes before any send
                // tick.
                sendAlertService.UpdateQueueDetailStatus();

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
                sendAlertService = null;
                base.Close();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
        }
    }
}
