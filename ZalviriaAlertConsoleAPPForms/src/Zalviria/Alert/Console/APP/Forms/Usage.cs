/*
 * Shows how many messages one account sent per day over a date range, for either e-mail or SMS.
 * The radio buttons choose the kind of account, and LoadAccounts fills the account combo from the
 * matching configuration list. It runs when the window is shown and whenever a radio becomes
 * checked. Show runs LoadUsage, which binds a projected list to the grid and sums the counts for
 * the total label. Both steps go through Run, which shows the wait cursor and logs and reports any
 * error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Shows how many messages an SMTP account or an SMS account sent per day between two dates.
    /// </summary>
    internal class Usage : FormBase
    {
        private RadioButton rbtnEmail;
        private RadioButton rbtnSms;
        private ComboBox cmbAccount;
        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTo;
        private GridViewEx dgvUsage;
        private Label lblTotal;

        public Usage()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.rbtnEmail = new RadioButton();
            this.rbtnSms = new RadioButton();
            this.cmbAccount = new ComboBox();
            this.dtpFrom = new DateTimePicker();
            this.dtpTo = new DateTimePicker();
            this.dgvUsage = new GridViewEx();
            this.lblTotal = new Label();
            this.SuspendLayout();
            this.ClientSize = new Size(640, 420);
            this.StartPosition = FormStartPosition.CenterParent;
            this.rbtnEmail.Text = "E-mail";
            this.rbtnEmail.Location = new Point(12, 12);
            this.rbtnEmail.Width = 80;
            this.rbtnEmail.Checked = true;
            this.rbtnEmail.CheckedChanged += (s, e) => { if (this.rbtnEmail.Checked) this.Run(this.LoadAccounts); };
            this.rbtnSms.Text = "SMS";
            this.rbtnSms.Location = new Point(96, 12);
            this.rbtnSms.Width = 70;
            this.rbtnSms.CheckedChanged += (s, e) => { if (this.rbtnSms.Checked) this.Run(this.LoadAccounts); };
            this.cmbAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAccount.Location = new Point(172, 12);
            this.cmbAccount.Width = 250;
            this.cmbAccount.DisplayMember = "Value";
            this.cmbAccount.ValueMember = "Key";
            this.dtpFrom.Location = new Point(12, 42);
            this.dtpFrom.Value = DateTime.Today.AddDays(-30);
            this.dtpTo.Location = new Point(222, 42);
            this.dtpTo.Value = DateTime.Today;
            Button btnShow = new Button();
            btnShow.Text = "Show";
            btnShow.Location = new Point(432, 40);
            btnShow.Click += (s, e) => this.Run(this.LoadUsage);
            this.dgvUsage.Location = new Point(12, 74);
            this.dgvUsage.Size = new Size(616, 296);
            this.dgvUsage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvUsage.AllowUserToAddRows = false;
            this.dgvUsage.ReadOnly = true;
            this.dgvUsage.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.lblTotal.Location = new Point(12, 384);
            this.lblTotal.AutoSize = true;
            this.lblTotal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.AddRange(new Control[] { this.rbtnEmail, this.rbtnSms, this.cmbAccount, this.dtpFrom, this.dtpTo, btnShow, this.dgvUsage, this.lblTotal });
            FormLayout.AddButton(this, "Close", 12, 380, (s, e) => this.Close());
            this.Icon = Resources.App;
            this.Name = "Usage";
            this.Text = Resources.UsageTitle;
            this.Shown += (s, e) => this.Run(this.LoadAccounts);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Both radios raise CheckedChanged when switching, but each handler acts only when its
        /// radio is checked, so a switch loads the accounts once.
        /// </summary>
        private void LoadAccounts()
        {
            List<KeyValuePair<long, string>> accounts;
            if (this.rbtnEmail.Checked)
            {
                using (BAL.SmtpConfiguration business = new BAL.SmtpConfiguration())
                {
                    // Each SMTP account is listed under its e-mail address and each SMS account
                    // under its SID, both keyed by ID.
                    accounts = business.List(string.Empty, string.Empty).Select(t => new KeyValuePair<long, string>(t.ID, t.Email)).ToList();
                }
            }
            else
            {
                using (BAL.SmsConfiguration business = new BAL.SmsConfiguration())
                {
                    accounts = business.List().Select(t => new KeyValuePair<long, string>(t.ID, t.SID)).ToList();
                }
            }
            // The grid and total are cleared because the usage shown belonged to the previous
            // account list.
            this.cmbAccount.DataSource = accounts;
            this.dgvUsage.DataSource = null;
            this.lblTotal.Text = string.Empty;
        }

        private void LoadUsage()
        {
            // Nothing is loaded when no account is selected, e.g. when the list is empty.
            if (this.cmbAccount.SelectedItem == null)
                return;
            // The cast holds because the combo is bound to a list of KeyValuePair<long, string>.
            long id = ((KeyValuePair<long, string>)this.cmbAccount.SelectedItem).Key;
            DateTime fromDate = this.dtpFrom.Value.Date;
            // Date drops the time part; the upper bound is midnight after the To day, e.g. To = 31
            // Mar sends 1 Apr 00:00.
            DateTime toDate = this.dtpTo.Value.Date.AddDays(1);
            IList usages;
            long total;
            if (this.rbtnEmail.Checked)
            {
                List<ESmtpUsages> smtpUsages;
                using (BAL.SmtpConfiguration business = new BAL.SmtpConfiguration())
                {
                    smtpUsages = business.ListSmtpUsage(id, fromDate, toDate);
                }
                // The projection decides the grid's columns: Date, Count and From for e-mail,
                // Date, Count and SID for SMS.
                usages = smtpUsages.Select(t => new { t.Date, t.Count, t.From }).ToList();
                // The sum is held as a long, whatever the row count.
                total = smtpUsages.Sum(t => t.Count);
            }
            else
            {
                List<ESmsUsages> smsUsages;
                using (BAL.SmsConfiguration business = new BAL.SmsConfiguration())
                {
                    smsUsages = business.ListSmsUsage(id, fromDate, toDate);
                }
                usages = smsUsages.Select(t => new { t.Date, t.Count, t.SID }).ToList();
                total = smsUsages.Sum(t => t.Count);
            }
            this.dgvUsage.DataSource = usages;
            this.lblTotal.Text = string.Format(Resources.TotalUsageText, total);
        }

        /// <summary>
        /// The finally block restores the default cursor even when the action throws.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                action();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
