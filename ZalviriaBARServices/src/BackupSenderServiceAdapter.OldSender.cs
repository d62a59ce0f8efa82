/*
 * Runs the backup sender on a timer. Open starts a one-minute timer whose handler calls
 * BackupSenderService.SendBackupSetFromQueueProcess, and Close stops the timer and drops the
 * service.
 */
using System;
using Zalviria.Win.Core.Services;
using Zalviria.Logging;

namespace Zalviria.BAR.Services
{
    public class BackupSenderServiceAdapter : ServiceAdapter
    {
        private BackupSenderService backupSenderService;
        public BackupSenderServiceAdapter()
            : base()
        {

        }

        private void Process(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopping first keeps ticks from starting while a send runs. The exception is
                // logged, not rethrown, and finally restarts the timer, so the next tick comes a
                // full interval after this run ends, even after a failure.
                this.Timer.Stop();
                backupSenderService.SendBackupSetFromQueueProcess();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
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
                backupSenderService = new BackupSenderService();
                // The interval is in milliseconds, so 60000 is one minute.
                this.Timer.Interval = 60000;
                this.Timer.Elapsed += Process;
                this.Timer.Start();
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
                this.Timer.Stop();
                backupSenderService = null;
                base.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }
    }
}
