/*
 * Runs the backup sender on the base ServiceAdapter's timer. Open creates a BackupSenderService
 * and wires Process to fire every 60000 ms. Process has that service pick a backup set from the
 * queue, and Close stops the timer and drops the service. Errors in all three are logged and not
 * rethrown.
 */
using System;
using System.Timers;
using Zalviria.Logging;
using Zalviria.Win.Core.Services;

namespace Zalviria.BAR.Services
{
    public class BackupSenderServiceAdapter : ServiceAdapter
    {
        private BackupSenderService backupSenderService;
        public BackupSenderServiceAdapter()
        {

        }

        private void Process(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Stopping the timer first keeps a long pick from overlapping the next tick. The
                // finally block restarts it even after a failure, so the pick is tried again a
                // minute later.
                base.Timer.Stop();
                backupSenderService.PickBackupSetFromQueue();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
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
                backupSenderService = new BackupSenderService();

                base.Timer.Interval = 60000; //1 minute interval
                base.Timer.Elapsed += new System.Timers.ElapsedEventHandler(Process);
                base.Timer.Start();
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
                base.Timer.Stop();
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
