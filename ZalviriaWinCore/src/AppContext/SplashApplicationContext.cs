/*
 * Shows a splash form as the application context's main form and swaps in the real main form once
 * a timer fires. The timer closes the splash unless its Tag reads "Busy", and marks it with Tag
 * true. The close handler sees that mark and shows the main form instead of ending the
 * application.
 */
using System;
using System.Windows.Forms;

namespace Zalviria.Win.Core.AppContext
{
    /// <summary>
    /// This Context class will display a .Net form (Usually Splash) for splashDuration (seconds ).
    /// and afterwords it will put in place mainForm and display it.
    /// </summary>
    public sealed class SplashApplicationContext : ApplicationContext
    {
        System.Windows.Forms.Timer splashTimer = null;
        Form application = null;

        public SplashApplicationContext(Form mainForm, Form splashForm, int splashDuration)
            : base(splashForm)
        {
            application = mainForm;

            splashTimer = new System.Windows.Forms.Timer();
            splashTimer.Tick += new EventHandler(SplashTimeUp);
            // Converts seconds to milliseconds, so 3 gives 3000; zero or less gives an interval
            // the Windows Forms timer rejects.
            splashTimer.Interval = 1000 * splashDuration;
            splashTimer.Enabled = true;
        }

        private void SplashTimeUp(object sender, EventArgs e)
        {
            Form currForm = this.MainForm;
            // The timer stays enabled here, so closing is retried on the next tick.
            if (currForm.Tag != null && currForm.Tag.Equals("Busy"))
                return;

            splashTimer.Enabled = false;
            splashTimer.Dispose();

            currForm.Tag = true;
            currForm.Close();
        }

        protected override void OnMainFormClosed(object sender, EventArgs e)
        {
            Form currForm = (Form)sender;

            // Any other close ends the message loop, such as the user closing the splash early or
            // a splash caption other than "Splash".
            if (currForm.Text.Equals("Splash") && currForm.Tag != null && currForm.Tag.Equals(true))
            {
                this.MainForm = application;
                this.MainForm.Show();
            }
            else
            {
                // parent                
                base.OnMainFormClosed(sender, e);
            }
        }
    }
}
