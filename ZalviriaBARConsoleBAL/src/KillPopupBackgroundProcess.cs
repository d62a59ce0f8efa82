using System;
using System.ComponentModel;
using System.Diagnostics;
using Zalviria.Win.Core.Workers;

namespace Zalviria.BAR.Console.BAL
{
    /// <summary>
    /// Timed worker run while a set is edited: on each tick it closes the browser window that the
    /// Google Drive sign-in leaves open once its result page (titled "Success code=..." or
    /// "Denied error=...") is shown. Only one instance exists, reached through Instance; a
    /// disposed instance is replaced on the next read.
    /// </summary>
    public class KillPopupBackgroundProcess : TimedBackgroundProcess
    {
        static KillPopupBackgroundProcess killPopupBackgroundProcess;

        bool disposed = false;

        KillPopupBackgroundProcess()
        {
        }

        public static KillPopupBackgroundProcess Instance
        {
            get
            {
                if (killPopupBackgroundProcess == null || killPopupBackgroundProcess.disposed)
                    killPopupBackgroundProcess = new KillPopupBackgroundProcess();
                return killPopupBackgroundProcess;
            }
        }

        protected override void Execute()
        {
            if (!IsBusy)
            {
                RunWorkerAsync();
            }
        }

        protected override void Cancel()
        {
            if (IsBusy)
            {
                CancelAsync();
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    string title = process.MainWindowTitle;
                    if (title.StartsWith("Success code=", StringComparison.OrdinalIgnoreCase)
                        || title.StartsWith("Denied error=", StringComparison.OrdinalIgnoreCase))
                    {
                        process.CloseMainWindow();
                    }
                }
                catch (Exception)
                {
                    // A process that ended or that may not be read is skipped.
                }
                finally
                {
                    process.Dispose();
                }
            }

            base.OnDoWork(e);
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            base.Dispose(disposing);
        }
    }
}
