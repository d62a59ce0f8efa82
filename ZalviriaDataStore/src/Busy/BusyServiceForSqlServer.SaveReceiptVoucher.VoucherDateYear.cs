/*
 * Saves one receipt voucher into the company's database for the fiscal year of the voucher date,
 * with every SQL write inside one transaction. SaveReceiptVoucher first finds the year from the
 * voucher date and checks the year, the series, the party and the cheque date. It then moves the
 * connection to that year's database and returns early when a peddle record shows the voucher was
 * already saved. Next it builds the ledger lines (the receipt accounts with their sign flipped,
 * plus the party line) and assigns a voucher number. It then writes the header, narration, lines,
 * folio and daily totals, cost centres, references, checklist and peddle record through one shared
 * transaction and command variable. The notification is sent after the finally block, and only
 * when recordsAffected reached true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Busy service for SQL Server.
    /// </summary>
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Action Methods

        /// <summary>
        /// Save receipt voucher.
        /// </summary>
        /// <param name="voucherToSync">A "EDSReceiptVoucher" containing receipt voucher to save.</param>
        /// <param name="notificationConfiguration">Notification configuration.</param>
        public void SaveReceiptVoucher(EDSReceiptVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // transaction stays null until the insert section begins, so every validation failure
            // and the early return reach the finally block with no transaction begun and
            // recordsAffected still false.
            SqlTransaction transaction = null;
            bool recordsAffected = false;
            // One command variable is reused for each statement, so the finally block drops only
            // the command that was created last.
            SqlCommand command = null;

            try
            {
                // The fiscal year taken from the voucher date picks both the database name and the
                // year start date used below.
                short financialYear = this.GetFiscalYear(voucherToSync.Date);

                #region Validate Data

                // The year's database must exist before anything else is read, and this throw
                // happens before the connection is switched.
                if (!this.IsDatabaseExists(this.GetDatabase(financialYear)))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date));
                }

                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);

                // The voucher date is checked against the start of its fiscal year; a false result
                // throws the same message as a missing database.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date));
                }

                // Read before the connection moves to the year's database; its B10 later affects
                // approval status and its B2 affects the receipt type of each line.
                BusyConfiguration busyConfigurationForSynvronization = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (byte)BSConfiguration.Synchronization, voucherToSync.Type);

                // Month position of the voucher date within the fiscal year, counted from
                // financialYearStartDate; it is added to the debit or credit column base when
                // folio totals are posted.
                int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                #endregion

                #region Move to company database

                // From here on, every read and write targets the year's database, so the series,
                // ledger and peddle lookups below see that year's data.
                this.SetConnectionString(this.GetDatabase(financialYear));

                #endregion

                #region Update Database

                // Called on every save, after the switch, so it acts on the year's database rather
                // than on the connection used at the start.
                this.UpgradeDatabase();

                #endregion

                #region Validate Peddle Voucher

                // Resend guard: a peddle row that matches type, UID, MID and username, together
                // with an existing voucher carrying the stored code, means the voucher was already
                // saved; the caller gets that code back and nothing is written. If the peddle row
                // exists but the voucher does not, the save goes ahead.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    long code = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    if (this.IsVoucherExist(voucherToSync.Type, code))
                    {
                        voucherToSync.Code = code;

                        // Returning here also skips the notification, because recordsAffected is
                        // still false.
                        return;
                    }
                }

                #endregion

                // Company configuration read once; its flags B81, B26, B136, B116 and B47 and its
                // value C1 steer the steps below.
                BusyConfiguration busyConfigurationForGeneratePDCAccountingEffect = this.GetCompanyConfiguration(BCConfiguration.GeneratePDCAccountingEffect);

                #region Validate Series, Party & Cheque Date

                // The series code is checked as a Group master, while the party and the accounts
                // are checked as Ledger masters.
                if (!this.IsMasterExist((byte)MasterType.Group, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", this.Company.Code, voucherToSync.SeriesCode));
                }

                if (!this.IsMasterExist((byte)MasterType.Ledger, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", this.Company.Code, voucherToSync.PartyCode));
                }

                // The cheque date test applies only when B81 is set; otherwise any cheque date is
                // accepted.
                if (busyConfigurationForGeneratePDCAccountingEffect.B81 && !this.IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.", this.Company.Code, voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));
                }

                #endregion

                #region Validate Account Entries

                // A null or empty receipt list is rejected, so at least one account line besides
                // the party is always present.
                if (voucherToSync.Receipts == null || voucherToSync.Receipts.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", this.Company.Code));
                }

                // accounts holds the full set of ledger lines, one per receipt plus the party
                // line, and it drives the line, folio and daily sum loop.
                List<EDSAccount> accounts = new List<EDSAccount>();

                foreach (EDSAccount entry in voucherToSync.Receipts)
                {
                    // Each receipt account is checked before its line is built, so an unknown code
                    // stops the save before any transaction starts.
                    if (!this.IsMasterExist((byte)MasterType.Ledger, entry.Code))
                    {
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", this.Company.Code, entry.Code));
                    }

                    EDSAccount account = new EDSAccount();

                    account.Code = entry.Code;
                    // Receipt lines are stored with the sign flipped, while the party line keeps
                    // the voucher amount as given. A receipt of 500 becomes -500 against a party
                    // line of +500, which later picks the credit column for the account and the
                    // debit column for the party.
                    account.Amount = entry.Amount * -1;
                    // When B26 is set, receipt serials shift up by one to leave serial 1 free for
                    // the party, so serials 1 and 2 become 2 and 3.
                    account.SerialNo = busyConfigurationForGeneratePDCAccountingEffect.B26 ? entry.SerialNo + 1 : entry.SerialNo;
                    // A null narration is replaced with an empty string for the VarChar parameter.
                    account.ShortNarration = entry.ShortNarration ?? string.Empty;

                    accounts.Add(account);
                }

                EDSAccount accountParty = new EDSAccount();

                accountParty.Code = voucherToSync.PartyCode;
                accountParty.Amount = voucherToSync.Amount;
                accountParty.ShortNarration = string.Empty;

                // The same flag places the party line. With B26 set it goes first with serial 1;
                // otherwise it goes last with serial Receipts.Count + 1, so two receipts with
                // serials 1 and 2 give the party serial 3.
                if (busyConfigurationForGeneratePDCAccountingEffect.B26)
                {
                    accountParty.SerialNo = 1;
                    accounts.Insert(0, accountParty);
                }
                else
                {
                    accountParty.SerialNo = voucherToSync.Receipts.Count + 1;
                    accounts.Add(accountParty);
                }

                #endregion

                // The general series configuration supplies C23 for the signature save; in the
                // numbering configuration, I1 chooses auto or manual numbering and I2 is passed to
                // the auto-number lookup.
                BusyConfiguration busyConfigurationForSeries = this.GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)SDSConfiguration.General);
                BusyConfiguration busyConfigurationForSeriesForVoucherNumbering = this.GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)SDSConfiguration.VoucherNumbering);

                // voucherCode becomes the vchCode of every row inserted below and is handed back
                // to the caller on success.
                long voucherCode = this.GetNextVoucherCode();
                int autoVchNo = 0;
                string number = string.Empty;

                // Auto takes the next auto number for the series and date and formats it with the
                // fiscal year. Manual uses the caller's number and rejects it when it already
                // exists for the series and type. Any other I1 value leaves number empty and
                // autoVchNo at 0.
                switch (busyConfigurationForSeriesForVoucherNumbering.I1)
                {
                    case (int)SDSVoucherNumberingType.Auto:
                        autoVchNo = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, busyConfigurationForSeriesForVoucherNumbering.I2);
                        number = BusyUtility.GetVoucherNumber(busyConfigurationForSeriesForVoucherNumbering, autoVchNo, financialYear);
                        break;
                    case (int)SDSVoucherNumberingType.Manual:
                        number = voucherToSync.Number;

                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, number))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", this.Company.Code, number));
                        }

                        break;
                }

                // The voucher date is split into a time part and a date part; the header stores
                // both, and the lines, daily sums, cost centres and references use the date part.
                DateTime timePart = this.GetTimePart(voucherToSync.Date);
                DateTime datePart = this.GetDatePart(voucherToSync.Date);

                // minDate is the date stored with the narration row.
                DateTime minDate = this.GetMinDate();

                #region Insertion of master receipt voucher

                // Every insert and update from here on runs inside this one transaction; all the
                // validation throws above happen before it starts.
                transaction = base.BeginTransaction();

                command = base.CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran1(), transaction);

                base.AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                base.AddInParameter(command, "@autoVchNo", SqlDbType.Int, autoVchNo);
                base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                // The header's master code is 0 when B26 is set; otherwise it is accounts[0],
                // which is then the first receipt account because the party line was appended
                // last.
                base.AddInParameter(command, "@masterCode1", SqlDbType.Int, busyConfigurationForGeneratePDCAccountingEffect.B26 ? 0 : accounts[0].Code);
                base.AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(command, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);

                // Post-dated cheques store the cheque date in stockUpdationDate; every other
                // cheque type stores the minimum date.
                if (voucherToSync.ChequeType == DSChequeType.PostDated)
                {
                    base.AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, voucherToSync.ChequeDate);
                }
                else
                {
                    base.AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, this.GetMinDate());
                }

                base.AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                base.AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
                // The header is pending approval only when company B136 and synchronization B10
                // are both set; otherwise approval is NotRequired.
                base.AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, busyConfigurationForGeneratePDCAccountingEffect.B136 && busyConfigurationForSynvronization.B10 ? (short)SDSApprovalStatus.PendingForApproval : (short)SDSApprovalStatus.NotRequired);
                base.AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                base.AddInParameter(command, "@creationTime", SqlDbType.DateTime, timePart);
                base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);

                base.ExecuteQuery(command);

                #endregion

                #region Insertion of narration in "tran7_otherInfo"

                // The narration row is written only for a non-empty narration.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);

                    base.AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    base.AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    base.AddInParameter(command, "@date", SqlDbType.DateTime, minDate);

                    base.ExecuteQuery(command);
                }

                #endregion

                #region Insertion of signature

                // The signature image is written to disk rather than through the SQL transaction,
                // and only when the signature is not blank and B116 is set; the voucher number is
                // passed along with series value C23.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && busyConfigurationForGeneratePDCAccountingEffect.B116)
                {
                    this.SaveImageToDisk(voucherToSync.Signature, busyConfigurationForSeries.C23, number);
                }

                #endregion

                #region Insertion of account entries

                // Each ledger line gets three writes: the line row, the folio totals for the
                // account and its parent groups, and the daily sum row for the account on the
                // voucher date.
                foreach (EDSAccount entry in accounts)
                {
                    #region Insertion in "tran1_cashorbankborder"

                    command = base.CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran2(), transaction);

                    // The receipt type is Account when synchronization B2 is unset. When B2 is
                    // set, it is PostDatedCheque for post-dated cheques and Cash for every other
                    // cheque type.
                    if (!busyConfigurationForSynvronization.B2)
                    {
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)ReceiptType.Account);
                    }
                    else
                    {
                        if (voucherToSync.ChequeType == DSChequeType.PostDated)
                        {
                            base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)ReceiptType.PostDatedCheque);
                        }
                        else
                        {
                            base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)ReceiptType.Cash);
                        }
                    }

                    base.AddInParameter(command, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);
                    base.AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                    base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    base.AddInParameter(command, "@masterCode1", SqlDbType.Int, entry.Code);
                    base.AddInParameter(command, "@srNo", SqlDbType.SmallInt, entry.SerialNo);
                    base.AddInParameter(command, "@shortNarration", SqlDbType.VarChar, entry.ShortNarration ?? string.Empty);
                    base.AddInParameter(command, "@value1", SqlDbType.Float, entry.Amount);
                    // Only positive amounts count as cash flow, so a party line of 500 stores 500
                    // while a receipt line of -500 stores 0.
                    base.AddInParameter(command, "@cashFlow", SqlDbType.Float, entry.Amount > 0 ? entry.Amount : 0);
                    base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);

                    base.ExecuteQuery(command);

                    #endregion

                    #region Updating groupFolio amount

                    List<long> parentGroups = null;

                    // The account's parents are read inside the transaction, then the account
                    // itself is appended so one command updates them all. For example, parents 12
                    // and 3 of account 205 give "12,3,205", in the order returned.
                    parentGroups = this.GetParentGrouplist(entry.Code, 0, transaction);
                    parentGroups.Add(entry.Code);

                    // Column index = debit or credit base + month offset; -500 in month offset 3
                    // gives CreditAmount + 3. A zero amount goes to the credit column because it
                    // is not above 0. The value is stored as an absolute amount, so the column
                    // carries the sign.
                    int index = (entry.Amount > 0 ? (int)FolioColumn.DebitAmount : (int)FolioColumn.CreditAmount) + financialMonth;

                    // The column index and the code list are formatted into the query text; only
                    // the amount is passed as a parameter.
                    command = base.CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), index, string.Join(",", parentGroups)), transaction);

                    base.AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(entry.Amount));

                    base.ExecuteQuery(command);

                    #endregion

                    #region Updating accounting enteries in "DailySum"

                    // An existing daily row for the account and date is updated, otherwise a new
                    // one is inserted. In both cases the query text is chosen from the signed
                    // amount and the parameter holds the absolute value.
                    if (this.CheckAccountingEnteryExistInDailySum(entry.Code, datePart, transaction))
                    {
                        command = base.CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(entry.Amount), transaction);

                        base.AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(entry.Amount));
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, entry.Code);
                        base.AddInParameter(command, "@date", SqlDbType.Date, datePart);

                        base.ExecuteQuery(command);
                    }
                    else
                    {
                        command = base.CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(entry.Amount), transaction);

                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, entry.Code);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        base.AddInParameter(command, "@masterType", SqlDbType.Int, (byte)MasterType.Ledger);
                        base.AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(entry.Amount));

                        base.ExecuteQuery(command);
                    }

                    #endregion
                }

                #endregion

                #region Insertion of cost centre

                // Cost centres are optional; a null or empty list skips this section.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        #region Insertion in "tran5_costcentre"

                        command = base.CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);

                        base.AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        base.AddInParameter(command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                        base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                        base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        base.AddInParameter(command, "@value1", SqlDbType.Float, costCentre.Amount);
                        base.AddInParameter(command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);

                        base.ExecuteQuery(command);

                        #endregion

                        #region Updating groupFolio amount

                        List<long> parentGroups = null;

                        // Same parent-group posting as for account lines, but keyed on the cost
                        // centre code; the month offset and the sign rule are the same.
                        parentGroups = this.GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        parentGroups.Add(costCentre.CostCentreCode);

                        // Cost centre amounts are posted to the folio of the cost centre and its
                        // groups.
                        int index = (costCentre.Amount > 0 ? (int)FolioColumn.DebitAmount : (int)FolioColumn.CreditAmount) + financialMonth;

                        command = base.CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), index, string.Join(",", parentGroups)), transaction);

                        base.AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));

                        base.ExecuteQuery(command);

                        #endregion
                    }
                }

                #endregion

                #region Insertion of account references

                // nextReferenceCode is fetched once and raised for each new reference, so two new
                // references starting at 40 get codes 40 and 41; adjusted references keep their
                // own ReferenceCode.
                long nextReferenceCode = this.GetNextReferenceCode();

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference reference in voucherToSync.AccountReferences)
                    {
                        // Method 1 creates a new reference: its number must not yet exist for the
                        // account, and it is stored with method 1 and type 1. Any other method
                        // adjusts an existing reference: its number must exist, and it is stored
                        // with the given method and type 2.
                        if (reference.AdjustmentMethodType == 1)
                        {
                            if (this.IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName((byte)MasterType.Ledger, reference.AccountCode), reference.RefNumber));
                            }

                            #region Insertion in "tran3_ref"

                            command = base.CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran3(), transaction);

                            base.AddInParameter(command, "@refCode", SqlDbType.Int, nextReferenceCode++);
                            base.AddInParameter(command, "@method", SqlDbType.SmallInt, (short)1);
                            base.AddInParameter(command, "@type", SqlDbType.SmallInt, 1);
                            base.AddInParameter(command, "@No", SqlDbType.VarChar, reference.RefNumber);
                            base.AddInParameter(command, "@value1", SqlDbType.Float, reference.Amount);

                            #endregion
                        }
                        else
                        {
                            if (!this.IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName((byte)MasterType.Ledger, reference.AccountCode), reference.RefNumber));
                            }

                            #region Insertion in "tran3_ref"

                            command = base.CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran3(), transaction);

                            base.AddInParameter(command, "@refCode", SqlDbType.Int, reference.ReferenceCode);
                            base.AddInParameter(command, "@method", SqlDbType.SmallInt, reference.AdjustmentMethodType);
                            base.AddInParameter(command, "@type", SqlDbType.SmallInt, 2);
                            base.AddInParameter(command, "@No", SqlDbType.VarChar, reference.RefNumber);
                            base.AddInParameter(command, "@value1", SqlDbType.Float, reference.Amount);
                        }

                        #endregion

                        #region Insert in "tran2_reference"

                        // Both branches leave a command created but not yet run; these shared
                        // parameters complete it, and a single execute writes the reference row.
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)ReceiptType.Cash);
                        base.AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, reference.AccountCode);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        base.AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        base.AddInParameter(command, "@srNo", SqlDbType.SmallInt, reference.SerialNo);
                        base.AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        // The due date is cut to its date part, in the same way as the voucher
                        // date.
                        base.AddInParameter(command, "@dueDate", SqlDbType.DateTime, this.GetDatePart(reference.DueDate));
                        base.AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
                        base.AddInParameter(command, "@balance1", SqlDbType.Float, 0d);
                        base.AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        base.AddInParameter(command, "@mfgDate", SqlDbType.DateTime, datePart);
                        base.AddInParameter(command, "@cm1", SqlDbType.Int, 0);
                        base.ExecuteQuery(command);

                        #endregion
                    }
                }

                #endregion

                #region Insertion in "tran29_checkList"

                // The checklist row is written only when B47 is set; it records the voucher code,
                // user, amount, device and the current time.
                if (busyConfigurationForGeneratePDCAccountingEffect.B47)
                {
                    command = base.CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);

                    base.AddInParameter(command, "@objectType", SqlDbType.SmallInt, 2);
                    base.AddInParameter(command, "@actionType", SqlDbType.SmallInt, 1);
                    base.AddInParameter(command, "@vchCode", SqlDbType.BigInt, voucherCode);
                    base.AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    base.AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    base.AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    base.AddInParameter(command, "@mainQty", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@vchAltQty", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    base.AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);

                    base.ExecuteQuery(command);
                }

                #endregion

                #region Insert in "other3_peddleVoucher"

                // The peddle row ties type, UID, MID and username to the new voucher code as sId;
                // the resend lookup near the start searches on these same values.
                command = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);

                base.AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                base.AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                base.AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                base.AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                base.AddInParameter(command, "@sId", SqlDbType.Int, voucherCode);
                base.AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                base.AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                base.AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);

                base.ExecuteQuery(command);

                #endregion

                // The generated code and number, the currency name from C1 and the type name are
                // written back to the caller's object; this happens before the commit in the
                // finally block.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = number;

                voucherToSync.CurrencyName = busyConfigurationForGeneratePDCAccountingEffect.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The flag passed to EndTransaction becomes true only here, after every insert
                // and update has run. Any exception thrown earlier leaves it false.
                recordsAffected = true;
            }
            finally
            {
                // Runs on success, on any exception and on the early return; it drops the last
                // command and passes recordsAffected to EndTransaction, with transaction still
                // null when the exit came before the transaction began.
                base.DropCommand(command, false);
                base.EndTransaction(transaction, recordsAffected, true);
            }

            // Notification is optional. When it is sent, it happens only after the save has
            // been committed.
            if (recordsAffected && notificationConfiguration != null)
            {
                // Passes the party code, series, username and the updated voucher, whose code and
                // number are now set.
                this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
        }

        #endregion
    }
}
