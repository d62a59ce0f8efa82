/*
 * Runs the scheduled backup queueing once a minute inside a service host. Open creates the
 * BackupMakerService, sets the inherited Timer to 60,000 ms and subscribes Process, and Close
 * stops the timer and drops the service.
 */
using System;
using Zalviria.Win.Core.Services;
using Zalviria.Logging;

using System.Timers;


namespace Zalviria.BAR.Services
{
    public class BackupMakerServiceAdapter : ServiceAdapter
    {

        BackupMakerService backupMakerService;

        public BackupMakerServiceAdapter()
        {

        }
      
        private void Process(object sender, System.Timers.ElapsedEventArgs e)
        {

            try
            {
                // Stopping the timer for the whole pass keeps passes from overlapping, and the
                // finally block restarts it even after an error, so the next pass comes one minute
                // after this one ends.
                Timer.Stop();

                this.backupMakerService.AddToQueueProcess();


            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the timer keeps running.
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

                backupMakerService = new BackupMakerService();

                Timer.Interval = 60 * 1000;
                Timer.Elapsed += new System.Timers.ElapsedEventHandler(Process);
                Timer.Start();
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        public override void Close()
        {
            try
            {
                Timer.Stop();

                backupMakerService = null;

                base.Close();
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }
    }
}
