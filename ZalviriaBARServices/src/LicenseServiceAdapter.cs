/*
 * Runs the license refresh on the base adapter's timer every four hours, creating the service on
 * Open and releasing it on Close.
 */
using System;
using System.Timers;

namespace Zalviria.BAR.Services
{
    public class LicenseServiceAdapter : Zalviria.Win.Core.Services.ServiceAdapter
    {
        private ILicenseService licenseService;

        public LicenseServiceAdapter()
        {

        }

        /// <summary>
        /// Stopping the timer first keeps a slow update from overlapping the next tick, and finally
        /// restarts the timer even after a failure.
        /// </summary>
        private void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                base.Timer.Stop();
                licenseService.Update();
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
                this.licenseService = new LicenseService();
                // 4 * 60 * 60 * 1000 = 14,400,000 ms, which is four hours. The service is created
                // before the handler is attached, so the first tick finds it set.
                base.Timer.Interval = 4 * 60 * 60 * 1000;
                base.Timer.Elapsed += new ElapsedEventHandler(Process);
                base.Timer.Start();
            }
            catch (Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
        }

        public override void Close()
        {
            try
            {
                base.Timer.Stop();
                this.licenseService = null;
                base.Close();
            }
            catch (Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
        }
    }
}
