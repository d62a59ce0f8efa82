using System;
using System.Windows.Forms;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Follows the splash: initialises the application (registry, cache) as BAL.ApplicationManager
    /// does, then hides itself and opens the main window, whose closing ends the program. A
    /// failed initialisation is shown, and the main window still opens to show what it can.
    /// </summary>
    internal class Login : FormBase
    {
        public Login()
            : base(Resources.ApplicationTitle)
        {
            this.Text = Resources.ApplicationTitle;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = new System.Drawing.Size(1, 1);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                Cursor = Cursors.WaitCursor;
                BAL.ApplicationManager.Initialize();
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            Hide();
            new ApplicationManager().Show();
        }
    }
}
