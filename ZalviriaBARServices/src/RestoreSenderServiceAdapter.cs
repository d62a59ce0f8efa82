/*
 * Polls every 90 seconds to send queued restore sets through RestoreSenderService. It creates the
 * service on Open, processes the queue on each timer tick and drops the service on Close.
 */
using System;
using System.Timers;

namespace Zalviria.BAR.Services
{
    public class RestoreSenderServiceAdapter : Zalviria.Win.Core.Services.ServiceAdapter
    {
        private RestoreSenderService restoreSenderService;

        public RestoreSenderServiceAdapter()
        {

        }

        /// <summary>
        /// The timer is paused while the queue is processed so ticks cannot pile up. Any exception
        /// is logged, and polling resumes in finally.
        /// </summary>
        private void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                base.Timer.Stop();
                restoreSenderService.SendRestoreSetFromQueueProcess();
            }
            catch(Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
            finally
            {
                base.Timer.Start();
            }
        }

        public override void Open()
        {
            try
            {
                base.Open();
                this.restoreSenderService = new RestoreSenderService();
                // 90000 ms is 90 seconds. Startup errors are logged rather than rethrown, so a
                // failed Open can leave the adapter without a running timer.
                base.Timer.Interval = 90000;
                base.Timer.Elapsed += new ElapsedEventHandler(Process);
                base.Timer.Start();
            }
            catch(Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
        }

        public override void Close()
        {
            try
            {
                base.Timer.Stop();
                this.restoreSenderService = null;
                base.Close();
            }
            catch(Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
        }
    }
}
