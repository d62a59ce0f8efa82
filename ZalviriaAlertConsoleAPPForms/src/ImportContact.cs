/*
 * Validates the input on a contact import form for three sources: an Excel workbook and two
 * sources whose controls carry the suffixes Busy and Tally. It also runs the Excel import itself.
 * ListSheets reads sheet names from the workbook's OLE DB schema, and ValidateDataExcel requires
 * an existing file and at least one ticked sheet. ImportFromExcel then walks the sheet grid,
 * checks each ticked sheet's columns with ValidateExcelSheetFormat, and passes the file and sheet
 * to BALContact.Import, recording a status colour and message on each row. The Busy and Tally
 * validators read the shared AccountsBusy/AccountsTally lists and the selection lists that
 * ListSelectedAccountCode and ListSelectedAccountName fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Entites;

using BALContact = Zalviria.Alert.Console.BAL.Contact;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// This class handles the logic to import the Contact from Excel and BusyPro/Tally
    /// This class also handles the filtering of the contact while reading them from BusyPro/Tally
    /// </summary>
    internal partial class ImportContact : FormBase, IDisposable
    {
        #region [ Controls ]

        private Button btnClose;
        private SplitContainer scImport;
        private Button btnImport;
        private Label label4;
        private ComboBox cmbDataConfigurationBusy;
        private Label lblCompanyBusy;
        private ComboBox cmbContactGroup;
        private ComboBox cmbCompanyBusy;
        private Button btnBrowse;
        private TextBox txtPath;
        private LinkLabel linklblSample;
        private TabControlEx tcImportContact;
        private TabPage tpExcel;
        private TabPage tpBusy;
        private TabPage tpTally;
        private GroupBox grpSheets;
        private DataGridView dgvSheets;
        private ContextMenuStrip cmnuOptions;
        private ToolStripMenuItem cmnuRefresh;
        private GroupBox grpFilterBusy;
        private GroupBox grpDataStoreBusy;
        private TabControl tcFilterBusy;
        private TabPage tpField;
        private TabPage tpOptionalField;
        private GroupBox grpSelctionAccountBusy;
        private SplitContainer scSub;
        private TreeView trvGroupBusy;
        private GridViewEx dgvAccountBusy;
        private GridViewEx dgvField;
        private GridViewEx dgvOptionalField;
        private LinkLabel linklblGroup;
        private LinkLabel linklblDataConfigurationBusy;
        private Button btnLoad;
        private Label lblSelectedCount;
        private TextBoxEx txtSearch;
        private Button btnContacts;
        private Panel panel1;
        private GridViewCheckBoxColumnEx clmnchkSheet;
        private DataGridViewTextBoxColumn clmnName;
        private DataGridViewTextBoxColumn clmnStatus;
        private DataGridViewTextBoxColumn ClmnMessage;
        private GridViewCheckBoxColumnEx clmnchkAccount;
        private DataGridViewTextBoxColumn clmnCode;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn clmnEmail;
        private DataGridViewTextBoxColumn ClmnMobile;
        private Panel pnlSearch;
        private DataGridViewTextBoxColumn clmnFieldName;
        private DataGridViewTextBoxColumn clmnFieldValue;
        private DataGridViewTextBoxColumn clmnFieldOperator;
        private DataGridViewTextBoxColumn clmnOpFieldName;
        private DataGridViewTextBoxColumn clmnOpFieldValue;
        private DataGridViewTextBoxColumn clmnOpFieldOperator;
        private LinkLabel linkLblClearSelction;
        private LinkLabel linklblClearFilter;
        private Label lblCount;
        private TabPage tpRelation;
        private ComboBox cmbRelation;
        private Label label3;
        private Label label2;
        private GroupBox groupBox5;
        private SplitContainer splitContainer1;
        private TreeView trvGroupTally;
        private GridViewEx dgvAccountTally;
        private Panel panel2;
        private TextBoxEx txtSearch1;
        private Panel panel3;
        private Label lblCount1;
        private LinkLabel linklblClearSelection1;
        private Label lblSelectedCount1;
        private GroupBox grpFilterTally;
        private LinkLabel linklblClearFilter1;
        private Button btnLoad1;
        private GroupBox grpDataStoreTally;
        private LinkLabel linklblDataConfigurationTally;
        private Label lblCompany1;
        private ComboBox cmbDataConfigurationTally;
        private ComboBox cmbCompanyTally;
        private LinkLabel linklblContactGroup1;
        private ComboBox cmbContactGroup1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GridViewEx dgvFilter1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private GridViewCheckBoxColumnEx chkclmnAccount1;
        private DataGridViewTextBoxColumn clmnCode1;
        private DataGridViewTextBoxColumn clmnName1;
        private DataGridViewTextBoxColumn clmnEmail1;
        private DataGridViewTextBoxColumn clmnMobile1;

        /// <summary>
        /// Designer-owned container for components that need disposal; it stays null until
        /// InitializeComponent assigns it.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Private Vaiables

        /// <summary>
        /// SelectedAccountNames starts null; ValidateDataTally reads its Count only after calling
        /// ListSelectedAccountName.
        /// </summary>
        List<string> GroupNames = null,
            SelectedAccountNames = null;

        /// <summary>
        /// A null value here means no account list has been loaded for the Tally side, and
        /// ValidateDataTally stops at that check before looking at selections.
        /// </summary>
        List<EAccount> AccountsTally = null;

        /// <summary>
        /// SelectedAccountCodes starts null; ValidateDataBusy reads its Count only after calling
        /// ListSelectedAccountCode.
        /// </summary>
        List<long> Groupcodes = null,
            SelectedAccountCodes = null;

        /// <summary>
        /// A null value here means no account list has been loaded for the Busy side, and
        /// ValidateDataBusy rejects the import at that point.
        /// </summary>
        List<EAccount> AccountsBusy = null;

        /// <summary>
        /// These start as empty strings, not null, so string operations on them need no null guard.
        /// </summary>
        string FilterQueryField = string.Empty,
            FilterQueryOptionalField = string.Empty;

        #endregion

        #region [ Constructor ]
        /// <summary>
        /// Constructor
        /// </summary>
        public ImportContact()
        {
            // Creates and wires every control declared above; no other method here may touch a
            // control before this has run.
            InitializeComponent();
        }
        #endregion

        #region [ Methods ]
        #region [ Validate Excel ]




        #region [ ValidateDataExcel ]
        /// <summary>
        /// This method validate the excel properties 
        /// </summary>
        /// <returns>Returns true if the validation succeeded</returns>
        private bool ValidateDataExcel()
        {
            // Becomes true at the first ticked row found in dgvSheets.
            var isSheetSelected = false;

            // The checks run in a fixed order. The first failure shows its warning, moves focus to
            // the offending control and returns false, so each call raises at most one message.
            if (string.IsNullOrWhiteSpace(txtPath.Text.Trim()))
            {
                this.ShowWarning(Resources.ValidationFilePathNotSpecified);
                this.txtPath.Focus();
                return false;
            }

            // The trimmed text is the path that ImportFromExcel later opens, so it is checked here
            // in exactly that form.
            if (!System.IO.File.Exists(txtPath.Text.Trim()))
            {
                this.ShowWarning(string.Format(Resources.CouldNotFindFile, txtPath.Text.Trim()));
                this.txtPath.Focus();
                return false;
            }

            // A checkbox cell the user has never touched can hold null, so such rows are skipped
            // rather than cast. The loop ends at the first ticked row because one selection is
            // enough.
            foreach (DataGridViewRow row in this.dgvSheets.Rows)
            {
                if (row.Cells[this.clmnchkSheet.Index].Value == null)
                    continue;

                // The cast assumes the check column only ever holds a bool once it has a value.
                var chk = ((bool)row.Cells[this.clmnchkSheet.Index].Value);
                if (chk)
                {
                    isSheetSelected = true;
                    break;
                }
            }

            // Without a ticked sheet, ImportFromExcel would only reset rows, so the grid is
            // focused to prompt a selection.
            if (!isSheetSelected)
            {
                this.ShowWarning(Resources.ValidatationExcelSheetIsNotSelected);
                this.dgvSheets.Focus();
                return false;
            }

            return true;
        }
        #endregion

        #region [ ValidateDataExcel1 ]
        /// <summary>
        /// This method validate the link file
        /// </summary>
        /// <returns>Returns true if the validation succeeded</returns>
        private bool ValidateDataExcel1()
        {
            // Makes the same two path checks as ValidateDataExcel but does not require any sheet
            // to be ticked.
            if (string.IsNullOrWhiteSpace(txtPath.Text.Trim()))
            {
                this.ShowWarning(Resources.ValidationFilePathNotSpecified);
                this.txtPath.Focus();
                return false;
            }

            if (!System.IO.File.Exists(txtPath.Text.Trim()))
            {
                this.ShowWarning(string.Format(Resources.CouldNotFindFile, txtPath.Text.Trim()));
                this.txtPath.Focus();
                return false;
            }

            return true;
        }
        #endregion
        #endregion

        #region [ Validate BusyPro ]

        #region [ ValidateDataBusy ]
        /// <summary>
        /// This method validate the busy properties 
        /// </summary>
        /// <returns>Returns true if the validation succeeded</returns>
        private bool ValidateDataBusy()
        {
            // Item 0 is never accepted as a choice, so the first entry in the list works as a
            // placeholder, and a null selection is refused as well.
            if (this.cmbDataConfigurationBusy.SelectedItem == null || this.cmbDataConfigurationBusy.SelectedIndex == 0)
            {
                this.ShowWarning(Resources.ValidationDataConfigIsNotSpecified);
                this.cmbDataConfigurationBusy.Focus();
                return false;
            }

            // Unlike the configuration combo, the company combo has no placeholder index, so only
            // a null selection is rejected.
            if (this.cmbCompanyBusy.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationCompanyIsNotSpecified);
                this.cmbCompanyBusy.Focus();
                return false;
            }

            // A null AccountsBusy means nothing was loaded, so there is nothing to select from.
            // The same warning is reused for the empty-selection case below.
            if (this.AccountsBusy == null)
            {
                this.ShowWarning(Resources.ValidationAccIsNotSelected);
                this.dgvAccountBusy.Focus();
                return false;
            }

            // SelectedAccountCodes is read only after ListSelectedAccountCode runs. A count of
            // zero sends focus back to the account grid.
            ListSelectedAccountCode();
            if (SelectedAccountCodes.Count <= 0)
            {
                this.ShowWarning(Resources.ValidationAccIsNotSelected);
                this.dgvAccountBusy.Focus();
                return false;
            }

            // The contact group is checked last, so account problems are reported before a missing
            // group.
            if (this.cmbContactGroup.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationGroupIsNotSpecified);
                this.cmbContactGroup.Focus();
                return false;
            }

            return true;
        }
        #endregion

        #region [ ValidateDataBusy1 ]
        /// <summary>
        /// This method validate the busy 1 properties 
        /// </summary>
        /// <returns>Returns true if the validation succeeded</returns>
        private bool ValidateDataBusy1()
        {
            // Only the configuration and company selections are required here; no loaded account
            // list is needed before the filter grids are checked.
            if (this.cmbDataConfigurationBusy.SelectedItem == null || this.cmbDataConfigurationBusy.SelectedIndex == 0)
            {
                this.ShowWarning(Resources.ValidationDataConfigIsNotSpecified);
                this.cmbDataConfigurationBusy.Focus();
                return false;
            }

            if (this.cmbCompanyBusy.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationCompanyIsNotSpecified);
                this.cmbCompanyBusy.Focus();
                return false;
            }

            // The dgvField rules: a non-empty operator must be "and" or "or", compared in lower
            // case so "AND" passes; an operator needs a value; and a connector on the row before
            // the last needs a value on the last row.
            DataGridViewRow CurRow;
            foreach (DataGridViewRow row in this.dgvField.Rows)
            {
                CurRow = row;
                // The final row gets its own rules only when it is not also the first row. A
                // single-row grid falls through to the general checks in the else branch.
                if (CurRow.Index == this.dgvField.Rows.Count - 1 && CurRow.Index > 0)
                {
                    if (!string.IsNullOrWhiteSpace(this.dgvField.Rows[CurRow.Index - 1].Cells[this.clmnFieldOperator.Name].Value as string))
                    {
                        // If the previous row ends with "and" or "or", something must follow it.
                        // For example, rows [value A, op "and"] and [value empty] fail with
                        // ValidationValueIsNotSpecified on the last row's value cell.
                        if ("and".Equals((this.dgvField.Rows[CurRow.Index - 1].Cells[this.clmnFieldOperator.Name].Value as string).ToLower()) || "or".Equals((this.dgvField.Rows[CurRow.Index - 1].Cells[this.clmnFieldOperator.Name].Value as string).ToLower()))
                        {
                            if (string.IsNullOrWhiteSpace(CurRow.Cells[this.clmnFieldValue.Name].Value as string))
                            {
                                this.ShowWarning(Resources.ValidationValueIsNotSpecified);
                                this.dgvField.CurrentCell = CurRow.Cells[this.clmnFieldValue.Name];
                                this.dgvField.Focus();
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // If the previous row has a value but no operator, and the last row also
                        // has a value, the two conditions have nothing joining them, so the
                        // missing operator is reported on the previous row.
                        if (!string.IsNullOrWhiteSpace(this.dgvField.Rows[CurRow.Index - 1].Cells[this.clmnFieldValue.Name].Value as string))
                        {
                            if (!string.IsNullOrWhiteSpace(CurRow.Cells[this.clmnFieldValue.Name].Value as string))
                            {
                                if (string.IsNullOrWhiteSpace(this.dgvField.Rows[CurRow.Index - 1].Cells[this.clmnFieldOperator.Name].Value as string))
                                {
                                    this.ShowWarning(Resources.ValidationOperatorIsNotSpecified);
                                    this.dgvField.CurrentCell = this.dgvField.Rows[CurRow.Index - 1].Cells[this.clmnFieldOperator.Name];
                                    this.dgvField.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // On rows other than the last, an operator is checked for validity only when a
                    // value is present. An operator with no value is caught by the next check.
                    if (!string.IsNullOrWhiteSpace(CurRow.Cells[this.clmnFieldValue.Name].Value as string))
                    {
                        if (!string.IsNullOrWhiteSpace(CurRow.Cells[this.clmnFieldOperator.Name].Value as string))
                        {
                            if (!"and".Equals((CurRow.Cells[this.clmnFieldOperator.Name].Value as string).ToLower()) && !"or".Equals((CurRow.Cells[this.clmnFieldOperator.Name].Value as string).ToLower()))
                            {
                                this.ShowWarning(Resources.ValidationOperatorIsNotValid);
                                this.dgvField.CurrentCell = CurRow.Cells[this.clmnFieldOperator.Name];
                                this.dgvField.Focus();
                                return false;
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(CurRow.Cells[this.clmnFieldOperator.Name].Value as string))
                    {
                        if (string.IsNullOrWhiteSpace(CurRow.Cells[this.clmnFieldValue.Name].Value as string))
                        {
                            this.ShowWarning(Resources.ValidationValueIsNotSpecified);
                            this.dgvField.CurrentCell = CurRow.Cells[this.clmnFieldValue.Name];
                            this.dgvField.Focus();
                            return false;
                        }
                    }
                }
            }

            // The dgvOptionalField rules: a name needs a value; an operator needs a value and must
            // be "and" or "or"; a row after an operator needs a name; and two consecutive named
            // rows need an operator on the first.
            foreach (DataGridViewRow row in this.dgvOptionalField.Rows)
            {
                CurRow = row;
                // Row 0 has no predecessor, so only its own name-needs-value rule applies before
                // the shared checks below.
                if (CurRow.Index == 0)
                {
                    if (!string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldName.Name].Value as string))
                    {
                        if (string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldValue.Name].Value as string))
                        {
                            this.ShowWarning(Resources.ValidationValueIsNotSpecified);
                            this.dgvOptionalField.CurrentCell = CurRow.Cells[clmnOpFieldValue.Name];
                            this.dgvOptionalField.Focus();
                            return false;
                        }
                    }
                }
                else
                {
                    // An operator on the previous row promises another condition, so this row must
                    // have a field name.
                    if (!string.IsNullOrWhiteSpace(this.dgvOptionalField.Rows[CurRow.Index - 1].Cells[clmnOpFieldOperator.Name].Value as string))
                    {
                        if (string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldName.Name].Value as string))
                        {
                            this.ShowWarning(Resources.ValidationNameIsNotSpecified);
                            this.dgvOptionalField.CurrentCell = CurRow.Cells[clmnOpFieldName.Name];
                            this.dgvOptionalField.Focus();
                            return false;
                        }
                    }
                }

                // The last row is excluded, which keeps Rows[Index + 1] in range. Example: row 0
                // has name N1 and value V1 with no operator, and row 1 has name N2; this reports
                // ValidationOperatorIsNotSpecified on row 0's operator cell.
                if (CurRow.Index != this.dgvOptionalField.Rows.Count - 1)
                {
                    if (!string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldName.Name].Value as string))
                    {
                        if (!string.IsNullOrWhiteSpace(this.dgvOptionalField.Rows[CurRow.Index + 1].Cells[clmnOpFieldName.Name].Value as string))
                        {
                            if (string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldOperator.Name].Value as string))
                            {
                                this.ShowWarning(Resources.ValidationOperatorIsNotSpecified);
                                this.dgvOptionalField.CurrentCell = CurRow.Cells[clmnOpFieldOperator.Name];
                                this.dgvOptionalField.Focus();
                                return false;
                            }
                        }
                    }
                }
                // This applies the name-needs-value rule to every row, including the one already
                // checked for row 0.
                if (!string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldName.Name].Value as string))
                {
                    if (string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldValue.Name].Value as string))
                    {
                        this.ShowWarning(Resources.ValidationValueIsNotSpecified);
                        this.dgvOptionalField.CurrentCell = CurRow.Cells[clmnOpFieldValue.Name];
                        this.dgvOptionalField.Focus();
                        return false;
                    }
                }
                // As in dgvField, an operator is validated only when a value is present, using a
                // lower-case comparison.
                if (!string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldValue.Name].Value as string))
                {
                    if (!string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldOperator.Name].Value as string))
                    {
                        if (!"and".Equals((CurRow.Cells[clmnOpFieldOperator.Name].Value as string).ToLower()) && !"or".Equals((CurRow.Cells[clmnOpFieldOperator.Name].Value as string).ToLower()))
                        {
                            this.ShowWarning(Resources.ValidationOperatorIsNotValid);
                            this.dgvOptionalField.CurrentCell = CurRow.Cells[clmnOpFieldOperator.Name];
                            this.dgvOptionalField.Focus();
                            return false;
                        }
                    }
                }

                // An operator with no value is rejected even when the row also has no name.
                if (!string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldOperator.Name].Value as string))
                {
                    if (string.IsNullOrWhiteSpace(CurRow.Cells[clmnOpFieldValue.Name].Value as string))
                    {
                        this.ShowWarning(Resources.ValidationValueIsNotSpecified);
                        this.dgvOptionalField.CurrentCell = CurRow.Cells[clmnOpFieldValue.Name];
                        this.dgvOptionalField.Focus();
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
        #endregion

        #region [ Validate Tally ]

        #region [ ValidateDataTally ]
        /// <summary>
        /// This method validate the tally properties 
        /// </summary>
        /// <returns>Returns true if the validation succeeded</returns>
        private bool ValidateDataTally()
        {
            // This mirrors ValidateDataBusy, but for the Tally controls and with selection tracked
            // by account name rather than code. Item 0 is again never accepted.
            if (this.cmbDataConfigurationTally.SelectedItem == null || this.cmbDataConfigurationTally.SelectedIndex == 0)
            {
                this.ShowWarning(Resources.ValidationDataConfigIsNotSpecified);
                this.cmbDataConfigurationTally.Focus();
                return false;
            }

            if (this.cmbCompanyTally.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationCompanyIsNotSpecified);
                this.cmbCompanyTally.Focus();
                return false;
            }

            // A null AccountsTally means no accounts were loaded, so the selection count is never
            // read.
            if (this.AccountsTally == null)
            {
                this.ShowWarning(Resources.ValidationAccIsNotSelected);
                this.dgvAccountTally.Focus();
                return false;
            }

            // SelectedAccountNames is read only after ListSelectedAccountName runs; zero names
            // focuses the account grid.
            ListSelectedAccountName();
            if (SelectedAccountNames.Count <= 0)
            {
                this.ShowWarning(Resources.ValidationAccIsNotSelected);
                this.dgvAccountTally.Focus();
                return false;
            }

            // The Tally tab's own group combo, cmbContactGroup1, is checked here, not the one used
            // by the Busy checks.
            if (this.cmbContactGroup1.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationGroupIsNotSpecified);
                this.cmbContactGroup1.Focus();
                return false;
            }

            return true;
        }
        #endregion

        #region [ ValidateDataTally1 ]
        /// <summary>
        /// This method validate the tally 1 properties 
        /// </summary>
        /// <returns>Returns true if the validation succeeded</returns>
        private bool ValidateDataTally1()
        {
            // Checks only the configuration (item 0 refused) and the company selection; it needs
            // no loaded accounts and no group.
            if (this.cmbDataConfigurationTally.SelectedItem == null || this.cmbDataConfigurationTally.SelectedIndex == 0)
            {
                this.ShowWarning(Resources.ValidationDataConfigIsNotSpecified);
                this.cmbDataConfigurationTally.Focus();
                return false;
            }

            if (this.cmbCompanyTally.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationCompanyIsNotSpecified);
                this.cmbCompanyTally.Focus();
                return false;
            }

            return true;
        }
        #endregion
        #endregion

        #region [ Validate Helpers ]
        /// <summary>
        /// This method validate the sheet format for the Excel file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sheet"></param>
        private void ValidateExcelSheetFormat(string file, string sheet)
        {
            // Throws ArgumentException when the sheet has no data rows or lacks any required
            // column; ImportFromExcel maps that to the invalid-format message.
            OleDbConnection con = null;
            DataSet ds = null;
            OleDbDataAdapter sda = null;

            try
            {
                var builder = new OleDbConnectionStringBuilder();
                builder.Provider = "Microsoft.ACE.OLEDB.12.0";
                builder.DataSource = file;
                // HDR=YES makes the first spreadsheet row supply the column names, which the name
                // lookups below depend on.
                builder["Extended Properties"] = "Excel 12.0 Xml;HDR=YES";
                con = new OleDbConnection(builder.ConnectionString);

                // Excel sheets are addressed as tables with a trailing '$', so sheet name S
                // becomes [S$].
                sda = new OleDbDataAdapter(string.Format("select * from [{0}$]", sheet), con);
                // The filled table is named Contact instead of the default Table; it is still read
                // by index 0 below.
                sda.TableMappings.Add("Table", "Contact");

                ds = new DataSet();
                // Fill opens the closed connection for the query and closes it again, so no
                // explicit Open is needed here.
                sda.Fill(ds);
                // A sheet with only a header row yields zero rows, and row 0 would not exist for
                // the column checks, so the same exception type is thrown here.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    throw new ArgumentException();
                }

                // Only the lookups matter; tmp is discarded. DataRow's string indexer throws
                // ArgumentException for an unknown column, so a missing column such as "Email"
                // lands in the same catch as an empty sheet.
                string tmp = ds.Tables[0].Rows[0]["Name"].ToString();
                tmp = ds.Tables[0].Rows[0]["Email"].ToString();
                tmp = ds.Tables[0].Rows[0]["Alternate Email"].ToString();
                tmp = ds.Tables[0].Rows[0]["Company"].ToString();
                tmp = ds.Tables[0].Rows[0]["Mobile"].ToString();
                tmp = ds.Tables[0].Rows[0]["Alternate Mobile"].ToString();
                tmp = ds.Tables[0].Rows[0]["Status"].ToString();
                tmp = ds.Tables[0].Rows[0]["DND"].ToString();
                tmp = ds.Tables[0].Rows[0]["Birthday"].ToString();
                tmp = ds.Tables[0].Rows[0]["Anniversary"].ToString();

                tmp = ds.Tables[0].Rows[0]["Address"].ToString();
                tmp = ds.Tables[0].Rows[0]["Description"].ToString();

                tmp = ds.Tables[0].Rows[0]["Group"].ToString();
            }
            finally
            {
                // Cleanup runs on success and on failure, and the exception still propagates to
                // the caller.
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }

                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }





        #endregion

        #region [ ListSheets ]
        /// <summary>
        /// Retrieves the list of sheet present in an excel file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private List<string> ListSheets(string file)
        {
            OleDbConnection con = null;
            DataTable schemaTable = null;
            List<string> lstSheets = null;

            // Any exception from opening the file or reading the schema propagates after cleanup,
            // so a list that is returned is never null, though it may be empty.
            try
            {
                var builder = new OleDbConnectionStringBuilder();
                builder.Provider = "Microsoft.ACE.OLEDB.12.0";
                builder.DataSource = file;
                builder["Extended Properties"] = "Excel 12.0 Xml;HDR=YES";
                con = new OleDbConnection(builder.ConnectionString);
                // Unlike the adapter path above, GetOleDbSchemaTable requires an open connection,
                // so it is opened explicitly.
                con.Open();
                schemaTable = con.GetOleDbSchemaTable(
                                    OleDbSchemaGuid.Tables,
                                    null);

                lstSheets = new List<string>();
                foreach (DataRow row in schemaTable.Rows)
                {
                    // Sheet table names come back as S$ or, when quoted, as 'S$'. Trimming quotes
                    // then taking the text before the first '$' gives S, for example "'My Sheet$'"
                    // becomes "My Sheet$" and then "My Sheet".
                    lstSheets.Add(row["TABLE_NAME"].ToString().Trim('\'').Split(new char[] { '$' })[0]);
                }
            }
            finally
            {
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }

                if (schemaTable != null)
                {
                    schemaTable.Dispose();
                }
            }

            return lstSheets;
        }
        #endregion

        #region [ ImportFromExcel ]
        /// <summary>
        /// This method imports the selected excel sheets into the alert database
        /// </summary>
        private void ImportFromExcel()
        {
            // One BALContact instance serves every selected sheet and is disposed after the loop
            // ends.
            using (BALContact BC = new BALContact())
            {
                bool flag;
                string sheet, message;
                long count;

                // Each row has its own try block, so a failure on one sheet marks only that row
                // red and the remaining sheets are still processed.
                foreach (DataGridViewRow row in this.dgvSheets.Rows)
                {
                    try
                    {
                        // Rows whose checkbox was never set are left untouched, keeping their
                        // previous status colour and message.
                        if (row.Cells[this.clmnchkSheet.Index].Value == null)
                            continue;

                        // The row is reset to white with an in-progress message before the work
                        // starts; unticked rows have that message cleared again below.
                        flag = ((bool)row.Cells[this.clmnchkSheet.Index].Value);
                        row.Cells[this.clmnStatus.Index].Style.BackColor = Color.White;
                        row.Cells[this.ClmnMessage.Index].Value = Resources.ImportingContacts;

                        // The import runs on the UI thread, so DoEvents lets the grid repaint the
                        // progress message before the long-running work begins.
                        Application.DoEvents();

                        if (flag)
                        {
                            // The sheet format is checked before BC.Import, so a sheet with
                            // missing columns is reported by the ArgumentException handler instead
                            // of being passed on for import.
                            sheet = row.Cells[this.clmnName.Index].Value.ToString();
                            ValidateExcelSheetFormat(this.txtPath.Text.Trim(), sheet);
                            // The count returned by Import is written into the row's success
                            // message.
                            count = BC.Import(this.txtPath.Text.Trim(), sheet);

                            row.Cells[this.clmnStatus.Index].Style.BackColor = Color.DarkGreen;
                            row.Cells[this.ClmnMessage.Index].Value = string.Format(Resources.ContactsImportedFromExcel, count);
                        }
                        else
                        {
                            // Unticked rows end up white with an empty message, which clears any
                            // result left by an earlier run.
                            row.Cells[this.clmnStatus.Index].Style.BackColor = Color.White;
                            row.Cells[this.ClmnMessage.Index].Value = string.Empty;
                        }

                        Application.DoEvents();
                    }
                    catch (OleDbException ex)
                    {
                        LogHelper.WriteLog(ex);
                        // Any OleDbException is reported as the file being in use; the message is
                        // built from the trimmed path and a newline.
                        message = string.Format(Resources.WarningFileIsBeingUsed, txtPath.Text.Trim(),Environment.NewLine);

                        row.Cells[this.clmnStatus.Index].Style.BackColor = Color.Red;
                        row.Cells[this.ClmnMessage.Index].Value = message;

                        Application.DoEvents();
                    }
                    catch (ArgumentException ex)
                    {
                        LogHelper.WriteLog(ex);

                        row.Cells[this.clmnStatus.Index].Style.BackColor = Color.Red;
                        row.Cells[this.ClmnMessage.Index].Value = Resources.ValidationSheetFormatIsNotValid;

                        Application.DoEvents();
                    }
                    catch (BusinessException ex)
                    {
                        LogHelper.WriteLog(ex);
                        row.Cells[this.clmnStatus.Index].Style.BackColor = Color.Red;
                        row.Cells[this.ClmnMessage.Index].Value = ex.Message;

                        Application.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteLog(ex);
                        row.Cells[this.clmnStatus.Index].Style.BackColor = Color.Red;
                        row.Cells[this.ClmnMessage.Index].Value = ex.Message;
                        Application.DoEvents();
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
