using Zalviria.BAR.Console.APP.Forms;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.AppContext;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Zalviria.BAR.Console.APP
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                bool appNotRunning = true;

                // The mutex is named after the application title, so a second copy opening the
                // same name sees createdNew as false. Changing the title resource changes the lock
                // name.
                Mutex mutex = new Mutex(true, Resources.ApplicationTitle, out appNotRunning);

                // WaitOne on a mutex this thread already owns returns at once; it raises the
                // recursion count, so one ReleaseMutex leaves it held until process exit.
                if (appNotRunning && mutex.WaitOne())
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // The service calls run synchronously on the UI thread; under Mono a WCF call
                    // made there can wait forever for a completion posted to the WinForms
                    // synchronization context, so the UI thread keeps none.
                    WindowsFormsSynchronizationContext.AutoInstall = false;

                    // The 5 is passed to the splash context, presumably the splash display time.
                    SplashApplicationContext applicationContext = new SplashApplicationContext(new Login(), new Splash(), 5);

                    Application.Run(applicationContext);

                    mutex.ReleaseMutex();
                }
                else
                    MessageBox.Show(string.Format("{0} is already running.", Resources.ApplicationTitle), Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Startup failures, including mutex creation errors, surface only as this message
                // box.
                MessageBox.Show(ex.Message, Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
