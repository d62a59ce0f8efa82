using Zalviria.Alert.Console.APP.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Win.Core.AppContext;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Zalviria.Alert.Console.APP
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application: one copy at a time, the splash for five
        /// seconds, then the main window, whose closing ends the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                bool appNotRunning = true;

                // The mutex is named after the application title, so a second copy sees
                // createdNew as false.
                Mutex mutex = new Mutex(true, Resources.ApplicationTitle, out appNotRunning);

                if (appNotRunning && mutex.WaitOne())
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // The service calls run synchronously on the UI thread; under Mono a WCF call
                    // made there can wait forever for a completion posted to the WinForms
                    // synchronization context, so the UI thread keeps none.
                    WindowsFormsSynchronizationContext.AutoInstall = false;

                    SplashApplicationContext applicationContext = new SplashApplicationContext(new ApplicationManager(), new Splash(), 5);

                    Application.Run(applicationContext);

                    mutex.ReleaseMutex();
                }
                else
                    MessageBox.Show(string.Format("{0} is already running.", Resources.ApplicationTitle), Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
