/*
 * Base form that gives derived forms message boxes captioned with the application title,
 * single-instance showing of other forms by exact type, UI-thread invocation and a notification on
 * close. A derived form sets DataUpdated when it changes data. On close, DataChanged subscribers
 * receive the shared DataChangedEventArgs instance, but only if that flag is set. Forms shown
 * through ShowForm are either owned by this form or looked up among all open application forms.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Win.Core.Controls.Forms
{
    public class FormBase : System.Windows.Forms.Form
    {
        const string CHECK_LOG_MSG = "\r\n\r\nPlease check the application log for more details.";

        public event DataChangedEventHandler DataChanged;


        private string _applicationTitle;
        private bool _dataUpdated;


        /// <summary>
        /// Public so callers can fill it before the form closes; this instance is what DataChanged
        /// receives.
        /// </summary>
        public DataChangedEventArgs DataChangedEventArgs = new DataChangedEventArgs();


        protected FormBase()
        {
            // With no title given, every message box from this form gets an empty caption.
            this.ApplicationTitle = string.Empty;
        }

        protected FormBase(string applicationTitle)
        {
            this.ApplicationTitle = applicationTitle;
        }


        private string ApplicationTitle
        {
            get { return _applicationTitle; }
            set { _applicationTitle = value; }
        }

        protected bool DataUpdated
        {
            get { return _dataUpdated; }
            set { _dataUpdated = value; }
        }


        protected void ShowError(BusinessException ex)
        {
            this.ShowError(ex.Message);
        }

        protected void ShowError(Exception ex)
        {
            this.ShowError(ex.Message);
        }

        /// <summary>
        /// Every error message gets the log hint appended, including those passed in through the
        /// exception overloads.
        /// </summary>
        protected void ShowError(string message)
        {
            System.Windows.Forms.MessageBox.Show(message + CHECK_LOG_MSG, ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected void ShowWarning(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Offers the same Yes/No choice as ShowQuestion but with a warning icon; callers compare
        /// the result with DialogResult.Yes.
        /// </summary>
        protected DialogResult ShowWarningAsQuestion(string message)
        {
            var result = System.Windows.Forms.MessageBox.Show(message, ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return result;
        }

        protected void ShowInformation(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected DialogResult ShowQuestion(string message)
        {
            var result = System.Windows.Forms.MessageBox.Show(message, ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return result;
        }



        /// <summary>
        /// Example: with showAsOwnedForm true and an owned form of type T already open, the passed
        /// form is not shown. Instead the existing one is restored and activated, unless
        /// closeExisting is true, in which case it is closed and the passed form is shown.
        /// </summary>
        protected void ShowForm<T>(T form, bool showAsOwnedForm, bool closeExisting = false) where T : Form
        {
            if (showAsOwnedForm)
            {
                this.ShowOwnedForm<T>(form, closeExisting);
            }
            else
            {
                this.ShowNormalForm<T>(form, closeExisting);
            }
        }

        private void ShowOwnedForm<T>(T form, bool closeExisting = false) where T : Form
        {
            // Matches only an exact runtime type equal to T, so instances of derived types don't
            // count as already open.
            Form openedForm = OwnedForms.FirstOrDefault(t => t.GetType() == typeof(T));

            if (closeExisting && openedForm != null)
            {
                openedForm.Close();
                openedForm = null;
            }

            if (openedForm == null)
            {
                openedForm = (Form)form;

                // Registering ownership before Show puts the form in OwnedForms, which is how
                // later calls find it.
                AddOwnedForm(openedForm);

                openedForm.Show();
            }
            else
            {
                openedForm.WindowState = FormWindowState.Normal;
                openedForm.Activate();
            }
        }

        private void ShowNormalForm<T>(T form, bool closeExisting = false) where T : Form
        {
            Form openedForm = null;
            // Searches every open form of the application, not just those owned here, and takes
            // the first whose exact type is T.
            foreach (Form f in System.Windows.Forms.Application.OpenForms)
            {
                if (f.GetType() == typeof(T))
                {
                    openedForm = f;
                    break;
                }
            }

            if (closeExisting && openedForm != null)
            {
                openedForm.Close();
                openedForm = null;
            }

            if (openedForm == null)
            {
                openedForm = (Form)form;
                openedForm.Show();
            }
            else
            {
                openedForm.WindowState = FormWindowState.Normal;
                openedForm.Activate();
            }
        }


        /// <summary>
        /// Runs the action on the form's UI thread, waiting for it when called from another thread.
        /// </summary>
        protected void InvokeMethod(Action action)
        {
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        protected override void OnShown(EventArgs e)
        {
			// Processes pending window messages before the Shown handlers run.
			System.Windows.Forms.Application.DoEvents();
            base.OnShown(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Raised after the base close logic, and only when a derived form has marked its data
            // as updated.
            if (DataChanged != null && DataUpdated)
            {
                DataChanged(this, DataChangedEventArgs);
            }
        }
    }
}
