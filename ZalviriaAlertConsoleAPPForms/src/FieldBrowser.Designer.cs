using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Win.Core.Controls.Forms;
namespace Zalviria.Alert.Console.APP.Forms
{
    class FieldBrowser : FormBase
    {
        private AlertSubType AlertSubType;
        private SplitContainer splitContainer1;
        private Button btnClose;
        private ListView lvFields;
        private ColumnHeader clmnFileld;
        private ColumnHeader clmnFieldName;
        private Label label1;
        private bool _IsOwenertemplate;
        private IContainer components = null;
        //REMARK:Forms' constructors overloaded by 'AlertSubType' for fields loading. 
        public FieldBrowser()
        {
            InitializeComponent();
        }
        public FieldBrowser(AlertSubType subtype,bool isOwenertemplate)
        {
            InitializeComponent();
            AlertSubType = subtype;
            IsOwenertemplate = isOwenertemplate;
        }
        private bool IsOwenertemplate 
        {
            get { return _IsOwenertemplate; }
            set { _IsOwenertemplate = value; } 
        }
        private void AddFields(System.Collections.Generic.Dictionary<string, string> fields)
        {
            ListViewItem item;
            foreach (System.Collections.Generic.KeyValuePair<string, string> field in fields)
            {
                item = new ListViewItem();
                item.Text = field.Key;
                item.SubItems.Add(field.Value);
                lvFields.Items.Add(item);
            }
        }
        private void LoadFields()
        {
            Console.BAL.DataField df = new Console.BAL.DataField();
            switch (AlertSubType)
            {
                case AlertSubType.Regular:
                    AddFields(df.RegularFields);
                    break;
                case AlertSubType.Payment_Reminder:
                    AddFields(df.PaymentReminderFields);
                    break;
                case AlertSubType.PDC_Reminder:
                    AddFields(df.PDCFields);
                    break;
                case AlertSubType.Payment_Reminder_Group_Wise:
                    AddFields(df.PaymentReminderGroupWiseFields);
                    break;
                case AlertSubType.PDC_Reminder_Group_Wise:
                    AddFields(df.PDCReminderGroupWiseFields);
                    break;
                case AlertSubType.Stock_Status:
                    AddFields(df.StockStatusFields);
                    break;
                case AlertSubType.Account_Ledger:
                    AddFields(df.AccountLedgerFields);
                    break;
                case AlertSubType.Pending_Sale_Order:
                    AddFields(df.PendingSaleOrderFields);
                    break;
                case AlertSubType.Pending_Purchase_Order:
                    AddFields(df.PendingPurchaseOrderFields);
                    break;
                case AlertSubType.Sales_Analysis:
                    AddFields(df.SalesAnalysisFields);
                    break;
                case AlertSubType.Service_Reminder:
                    AddFields(df.ServiceReminderFields);
                    break;
                case AlertSubType.Amount_Receivable:
                    AddFields(df.AmountReceivableFields);
                    break;
                default:
                    break;
            }
        }

        private void Fields_Load(object sender, EventArgs e)
        {
            try
            {
                Text = Properties.Resources.FieldBrowserTitle;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch(System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            } 
        }

        private void Fields_Shown(object sender, EventArgs e)
        {
            try
            {
                LoadFields();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            } 
        }
 
        private void lvFields_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (lvFields.SelectedItems.Count > 0)
                {
                    if (IsOwenertemplate)
                    {
                        ((Template)Owner).AddFields(lvFields.SelectedItems[0].SubItems[1].Text);
                        lvFields.SelectedItems[0].ForeColor = Color.Blue;
                    }
                    else
                    {
                        ((ComposeAlert)Owner).InsertText(lvFields.SelectedItems[0].SubItems[1].Text);
                        lvFields.SelectedItems[0].ForeColor = Color.Blue;
                    } 
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            } 
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            } 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.lvFields = new ListView();
            this.clmnFileld = new ColumnHeader();
            this.clmnFieldName = new ColumnHeader();
            this.label1 = new Label();
            this.btnClose = new Button();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // splitContainer1
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.Location = new Point(5, 5);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lvFields);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.btnClose);
            this.splitContainer1.Size = new Size(329, 259);
            this.splitContainer1.SplitterDistance = 227;
            this.splitContainer1.TabIndex = 3;
            this.splitContainer1.TabStop = false;
            // lvFields
            this.lvFields.Activation = ItemActivation.OneClick;
            this.lvFields.BorderStyle = BorderStyle.FixedSingle;
            this.lvFields.Columns.AddRange(new ColumnHeader[] { this.clmnFileld, this.clmnFieldName });
            this.lvFields.Dock = DockStyle.Fill;
            this.lvFields.FullRowSelect = true;
            this.lvFields.GridLines = true;
            this.lvFields.HideSelection = false;
            this.lvFields.HoverSelection = true;
            this.lvFields.Location = new Point(0, 0);
            this.lvFields.MultiSelect = false;
            this.lvFields.Name = "lvFields";
            this.lvFields.Size = new Size(329, 227);
            this.lvFields.TabIndex = 1;
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = View.Details;
            this.lvFields.DoubleClick += new EventHandler(this.lvFields_DoubleClick);
            // clmnFileld
            this.clmnFileld.Text = "Field Title";
            this.clmnFileld.Width = 160;
            // clmnFieldName
            this.clmnFieldName.Text = "Field Name";
            this.clmnFieldName.Width = 160;
            // label1
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(-3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(140, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Double click to insert a field.";
            // btnClose
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(254, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // FieldBrowser
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(339, 269);
            this.Controls.Add(this.splitContainer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldBrowser";
            this.Padding = new Padding(5);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Field Browser";
            this.Load += new EventHandler(this.Fields_Load);
            this.Shown += new EventHandler(this.Fields_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
