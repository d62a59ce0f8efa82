/*
 * Refreshes the license through ILicenseService.Update every four hours while the adapter is open,
 * using the inherited Timer. Open creates a LicenseService and starts the timer. Each tick stops
 * the timer while the update runs. Close stops the timer and drops the service.
 */
using Zalviria.Win.Core.Services;
using System;
using System.Timers;

namespace Zalviria.Alert.Services
{
    public class LicenseServiceAdapter : ServiceAdapter
    {
        private ILicenseService licenseService;

        public LicenseServiceAdapter()
        {
        }

        private void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Pausing the timer keeps a slow activation from overlapping with the next tick.
                Timer.Stop();

                licenseService.Update();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
            finally
            {
                // The restart is in finally, so a failed update keeps the schedule running.
                Timer.Start();
            }
        }

        public override void Open()
        {
            try
            {
                base.Open();

                licenseService = new LicenseService();

                // 1000 × 60 × 60 × 4 = 14,400,000 ms, which is four hours; Open itself never calls
                // Update.
                Timer.Interval = 1000 * 60 * 60 * 4;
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
                licenseService = null;
                base.Close();
            }
            catch (Exception exc)
            {
                Logging.LogHelper.WriteLog(exc);
            }
        }
    }
}
