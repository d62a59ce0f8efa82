/*
 * Saves a credit-note voucher into the fiscal-year database picked by the voucher date, using one
 * SQL transaction, and reports the result back through the voucher object that was passed in. The
 * method first checks the year and switches the connection to that year's database. It returns
 * early if a Peddle voucher row already points to an existing voucher. It then checks masters and
 * numbers the voucher. Inside the transaction it writes the header, the optional narration, the
 * account lines with folio and daily-sum updates, cost-centre lines, references, an optional
 * checklist row and the Peddle row. cmd and tran are shared by every step, and the finally block
 * ends the transaction with the transactionCommited flag.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Requires a non-empty CreditNotes list and existing series and account masters; any
        /// failed check throws an Exception whose message starts with the company code (reference
        /// errors start with the account name instead). On success the method fills in
        /// voucherToSync.Code, Number, CurrencyName and TypeName. If notificationConfiguration is
        /// null, no notification is sent.
        /// </summary>
        public void SaveCreditNoteVoucher(EDSCreditNoteVoucher voucherToSync,
            EDSNotificationConfiguration notificationConfiguration)
        {
            // These are declared outside the try so the finally block can reach them.
            // transactionCommited stays false on every exception thrown before the end of the
            // inserts, so EndTransaction then receives false.
            SqlTransaction tran = null; bool transactionCommited = false; SqlCommand cmd = null;
            try
            {
                // The year code picks the database name, both for the existence check and for the
                // connection switch further down.
                var yearCode = GetFiscalYear(voucherToSync.Date);

                // This throws before any transaction is begun, so tran is still null when the
                // finally block runs.
                if (!IsDatabaseExists(GetDatabase(yearCode)))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // The end date is derived from the start date, and both bound the range that
                // ValidateFinancialYear checks the voucher date against.
                var fyStartDate = GetFinancialYearStartDate(yearCode);
                var fyEndDate = GetFinancialYearEndDate(fyStartDate);

                if (!BusyUtility.ValidateFinancialYear(fyStartDate, fyEndDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, fyStartDate.ToString(LocalResources.DateFormat), fyEndDate.ToString(LocalResources.DateFormat)));

                // This lookup and the fiscal-month calculation run before SetConnectionString, so
                // they use whatever connection is current at that point rather than the year
                // database.
                var rejectedVoucherConfig = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (int)VoucherApprovalConfig.Rejected, voucherToSync.Type);
                // fiscalMonth is added later to a debit or credit base to choose the folio column
                // for each amount.
                var fiscalMonth = BusyUtility.GetFinancialMonth(fyStartDate, voucherToSync.Date);
                // From here on, every query goes to the year database, and UpgradeDatabase runs
                // straight after the switch.
                SetConnectionString(GetDatabase(yearCode)); UpgradeDatabase();

                // This makes repeated syncs idempotent. If a Peddle row with the same Type, UID,
                // MID and Username maps to a voucher that still exists, only Code is set and the
                // method returns without writing anything or notifying. If the mapped voucher is
                // gone, execution falls through and a new voucher is created.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    var existingVoucherID = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, existingVoucherID))
                    {
                        voucherToSync.Code = existingVoucherID;
                        return;
                    }
                }

                // The Common configuration later drives the approval status, signature saving, the
                // checklist row and the returned currency name.
                var companyConfiguration = GetCompanyConfiguration((int)ConfigurationType.Common);

                if (!IsMasterExist((byte)Master.VoucherSeries, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                // An empty or null list is rejected here because the header insert reads
                // accounts[0].Code as its master code.
                if (voucherToSync.CreditNotes == null || voucherToSync.CreditNotes.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));

                var accounts = new List<EDSAccount>();

                // Each line's account must exist; the first missing one throws before anything is
                // written. A null ShortNarration becomes an empty string in the copy.
                foreach (var voucherAccount in voucherToSync.CreditNotes)
                {
                    if (!IsMasterExist((byte)Master.Account, voucherAccount.Code))
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, voucherAccount.Code));

                    var account = new EDSAccount();
                    account.Code = voucherAccount.Code;
                    account.Amount = voucherAccount.Amount;
                    account.SerialNo = voucherAccount.SerialNo;
                    account.ShortNarration = voucherAccount.ShortNarration ?? string.Empty;
                    accounts.Add(account);
                }

                // The Series configuration supplies C23 for the signature call, and the Voucher
                // configuration drives the numbering switch below.
                var seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (int)ConfigurationType.Series);
                var seriesVoucherConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (int)ConfigurationType.Voucher);

                // Both codes are obtained before the transaction begins. referenceCode is then
                // post-incremented once for each new reference written further down.
                var voucherCode = GetNextVoucherCode();
                var referenceCode = GetNextReferenceCode();

                var voucherAutoNumber = 0; var voucherNumber = string.Empty;

                // When I1 is 1, the number is generated. When it is 2, the caller's Number is used
                // after a duplicate check. Any other value leaves voucherNumber empty and
                // voucherAutoNumber 0.
                switch (seriesVoucherConfiguration.I1)
                {
                    case 1: //Automatic
                        // The auto number depends on the series, the voucher date and I2, and is
                        // then formatted into a voucher number together with the year code.
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesVoucherConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesVoucherConfiguration, voucherAutoNumber, yearCode);
                        break;

                    case 2: //Manual
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        break;
                }

                // The time and date parts of the voucher date are split once here; creationDate is
                // reused as the date on every row written below.
                var creationTime = GetTimePart(voucherToSync.Date);
                var creationDate = GetDatePart(voucherToSync.Date);
                var minimumDate = GetMinDate();

                //Transaction
                tran = BeginTransaction();

                #region Insert Voucher in TRAN1

                // The header row takes the voucher's own Amount for both amount columns rather
                // than a sum of the lines, and takes the first account as its master code.
                cmd = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran1(), tran);
                AddInParameter(cmd, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(cmd, "@vchNo", System.Data.SqlDbType.VarChar, voucherNumber);
                AddInParameter(cmd, "@autoVchNo", System.Data.SqlDbType.Int, voucherAutoNumber);
                AddInParameter(cmd, "@vchType", System.Data.SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@vchSeriesCode", System.Data.SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(cmd, "@masterCode1", System.Data.SqlDbType.Int, accounts[0].Code);
                AddInParameter(cmd, "@vchAmtBaseCur", System.Data.SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(cmd, "@orgVchAmtBaseCur", System.Data.SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(cmd, "@tranType", System.Data.SqlDbType.SmallInt, (int)VoucherTransactionType.Accounting);
                AddInParameter(cmd, "@stockUpdationDate", System.Data.SqlDbType.DateTime, GetMinDate());
                AddInParameter(cmd, "@stamp", System.Data.SqlDbType.SmallInt, 1);
                // The status is Pending only when both B136 and B10 are true; in every other case
                // it is Authorized.
                AddInParameter(cmd, "@approvalStatus", System.Data.SqlDbType.SmallInt, (companyConfiguration.B136 && rejectedVoucherConfig.B10 ? (int)VoucherApprovalConfig.Pending : (int)VoucherApprovalConfig.Authorized));
                AddInParameter(cmd, "@status", System.Data.SqlDbType.SmallInt, 0);
                AddInParameter(cmd, "@createdBy", System.Data.SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@creationTime", System.Data.SqlDbType.DateTime, creationTime);
                AddInParameter(cmd, "@creationDate", System.Data.SqlDbType.DateTime, creationDate);
                ExecuteQuery(cmd);

                #endregion

                #region Insert Item in TRAN2OTHER

                // The narration row, together with GrNo, Transport, Station and VechileNo, is
                // written only when Narration is non-empty. Without a narration those other fields
                // are not stored at all.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), tran);
                    AddInParameter(cmd, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                    AddInParameter(cmd, "@narration", System.Data.SqlDbType.VarChar, (voucherToSync.Narration ?? string.Empty));
                    AddInParameter(cmd, "@date", System.Data.SqlDbType.DateTime, minimumDate);
                    AddInParameter(cmd, "@grNo", System.Data.SqlDbType.VarChar, (voucherToSync.GrNo ?? string.Empty));
                    AddInParameter(cmd, "@transport", System.Data.SqlDbType.VarChar, (voucherToSync.Transport ?? string.Empty));
                    AddInParameter(cmd, "@station", System.Data.SqlDbType.VarChar, (voucherToSync.Station ?? string.Empty));
                    AddInParameter(cmd, "@vechileNo", System.Data.SqlDbType.VarChar, (voucherToSync.VechileNo ?? string.Empty));
                    ExecuteQuery(cmd);
                }

                #endregion

                #region Save Signature

                // Runs only for a non-blank Signature with B116 true. It passes the series C23
                // value and the voucher number, and it is not a command on tran.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B116)
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);

                #endregion

                #region Insert Item in TRAN2

                // For each account line, in order: a TRAN2 row is written, the folio amounts for
                // the account and its parent groups are updated, and then the daily sum is
                // inserted or updated.
                foreach (var currAccount in accounts)
                {
                    var account = currAccount;
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran2(), tran);
                    // recType is User when B2 is false and System when it is true.
                    if (!rejectedVoucherConfig.B2)
                        AddInParameter(cmd, "@recType", System.Data.SqlDbType.SmallInt, (short)RecordType.User);
                    else
                        AddInParameter(cmd, "@recType", System.Data.SqlDbType.SmallInt, (short)RecordType.System);
                    AddInParameter(cmd, "@tranType", System.Data.SqlDbType.SmallInt, (int)VoucherTransactionType.Accounting);
                    AddInParameter(cmd, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                    AddInParameter(cmd, "@vchNo", System.Data.SqlDbType.VarChar, voucherNumber);
                    AddInParameter(cmd, "@vchType", System.Data.SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(cmd, "@vchSeriesCode", System.Data.SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(cmd, "@masterCode1", System.Data.SqlDbType.Int, account.Code);
                    AddInParameter(cmd, "@srNo", System.Data.SqlDbType.SmallInt, account.SerialNo);
                    AddInParameter(cmd, "@shortNarration", System.Data.SqlDbType.VarChar, (account.ShortNarration ?? string.Empty));
                    AddInParameter(cmd, "@value1", System.Data.SqlDbType.Float, account.Amount);
                    AddInParameter(cmd, "@creationDate", System.Data.SqlDbType.DateTime, creationDate);
                    ExecuteQuery(cmd);

                    #region Update Parent Level Amount

                    List<long> parentGroup;

                    parentGroup = null;
                    // The account's own code is appended to its parent groups so that one folio
                    // update covers the account and every group above it.
                    parentGroup = GetParentGrouplist(account.Code, 0, tran);
                    parentGroup.Add(account.Code);
                    // A positive amount selects the DebitAmount base, and zero or a negative
                    // amount selects CreditAmount; fiscalMonth is then added. For example, with
                    // fiscalMonth 3 and an amount of -500, folioNo is CreditAmount + 3 and the
                    // value passed is 500.
                    int folioNo = ((account.Amount > 0) ? (int)VoucherFolioAmountType.DebitAmount : (int)VoucherFolioAmountType.CreditAmount) + fiscalMonth;
                    // The folio number and the comma-joined code list are formatted into the SQL
                    // text, while the amount goes in as a parameter.
                    cmd = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioNo, string.Join(",", parentGroup)), tran);
                    AddInParameter(cmd, "@value", System.Data.SqlDbType.Float, Math.Abs(account.Amount));
                    ExecuteQuery(cmd);

                    #endregion

                    #region Daily Sum

                    // This is an upsert keyed on account code and date. The signed amount is given
                    // to the query builder, while the @amount parameter is always the absolute
                    // value.
                    if (CheckAccountingEnteryExistInDailySum(account.Code, creationDate, tran))
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.Amount), tran);
                        AddInParameter(cmd, "@amount", System.Data.SqlDbType.Float, Math.Abs(account.Amount));
                        AddInParameter(cmd, "@masterCode1", System.Data.SqlDbType.Int, account.Code);
                        AddInParameter(cmd, "@date", System.Data.SqlDbType.Date, creationDate);
                        ExecuteQuery(cmd);
                    }
                    else
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(account.Amount), tran);
                        AddInParameter(cmd, "@masterCode1", System.Data.SqlDbType.Int, account.Code);
                        AddInParameter(cmd, "@masterCode2", System.Data.SqlDbType.Int, 0);
                        AddInParameter(cmd, "@masterType", System.Data.SqlDbType.Int, (byte)Master.Account);
                        AddInParameter(cmd, "@date", System.Data.SqlDbType.Date, creationDate);
                        AddInParameter(cmd, "@amount", System.Data.SqlDbType.Float, Math.Abs(account.Amount));
                        ExecuteQuery(cmd);
                    }

                    #endregion
                }

                // Each cost-centre entry gets a TRAN5 row linked to its account and a folio
                // rollup, with the same sign rule as the accounts; no daily-sum row is written for
                // cost centres.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var costCentre in voucherToSync.CostCentre)
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), tran);
                        AddInParameter(cmd, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                        AddInParameter(cmd, "@masterCode1", System.Data.SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter(cmd, "@masterCode2", System.Data.SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter(cmd, "@srNo", System.Data.SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(cmd, "@vchType", System.Data.SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@creationDate", System.Data.SqlDbType.DateTime, creationDate);
                        AddInParameter(cmd, "@vchNo", System.Data.SqlDbType.VarChar, voucherNumber);
                        AddInParameter(cmd, "@vchSeriesCode", System.Data.SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(cmd, "@value1", System.Data.SqlDbType.Float, costCentre.Amount);
                        AddInParameter(cmd, "@shortNarration", System.Data.SqlDbType.VarChar, (costCentre.ShortNarration ?? string.Empty));
                        ExecuteQuery(cmd);

                        #region Update Parent Level Amount

                        List<long> parentGroup;

                        parentGroup = null;
                        // Same parent-group rollup as for the voucher accounts, keyed on the cost
                        // centre code.
                        parentGroup = GetParentGrouplist(costCentre.CostCentreCode, 0, tran);
                        parentGroup.Add(costCentre.CostCentreCode);
                        // As with the accounts, a positive amount uses the DebitAmount base and
                        // zero or a negative amount uses CreditAmount, with fiscalMonth added.
                        int folioNo = ((costCentre.Amount > 0) ? (int)VoucherFolioAmountType.DebitAmount : (int)VoucherFolioAmountType.CreditAmount) + fiscalMonth;
                        cmd = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioNo, string.Join(",", parentGroup)), tran);
                        AddInParameter(cmd, "@value", System.Data.SqlDbType.Float, Math.Abs(costCentre.Amount));
                        ExecuteQuery(cmd);

                        #endregion
                    }
                }

                // Each reference is checked against the account's existing reference numbers and
                // then written as a TRAN3 row.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var voucherReference in voucherToSync.AccountReferences)
                    {
                        // A new reference must not already exist. It receives the next generated
                        // reference code and the Net type.
                        if (voucherReference.AdjustmentMethodType == (short)AdjustmentMethod.NewRef)
                        {
                            if (IsReferenceNumberExist(cmd, tran, voucherReference.AccountCode, voucherReference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)Master.Account, voucherReference.AccountCode), voucherReference.RefNumber));

                            cmd = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran3(), tran);
                            AddInParameter(cmd, "@refCode", System.Data.SqlDbType.Int, referenceCode++);
                            AddInParameter(cmd, "@method", System.Data.SqlDbType.SmallInt, (short)AdjustmentMethod.NewRef);
                            AddInParameter(cmd, "@type", System.Data.SqlDbType.SmallInt, (int)AdjustmentType.Net);
                            AddInParameter(cmd, "@No", System.Data.SqlDbType.VarChar, voucherReference.RefNumber);
                            AddInParameter(cmd, "@value1", System.Data.SqlDbType.Float, voucherReference.Amount);
                        }
                        else
                        {
                            // Any other adjustment method needs an existing reference number. It
                            // keeps the caller's ReferenceCode and method, and uses the OnAccount
                            // type.
                            if (!IsReferenceNumberExist(cmd, tran, voucherReference.AccountCode, voucherReference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)Master.Account, voucherReference.AccountCode), voucherReference.RefNumber));

                            cmd = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran3(), tran);
                            AddInParameter(cmd, "@refCode", System.Data.SqlDbType.Int, voucherReference.ReferenceCode);
                            AddInParameter(cmd, "@method", System.Data.SqlDbType.SmallInt, voucherReference.AdjustmentMethodType);
                            AddInParameter(cmd, "@type", System.Data.SqlDbType.SmallInt, (int)AdjustmentType.OnAccount);
                            AddInParameter(cmd, "@No", System.Data.SqlDbType.VarChar, voucherReference.RefNumber);
                            AddInParameter(cmd, "@value1", System.Data.SqlDbType.Float, voucherReference.Amount);
                        }

                        // These shared parameters are added after the branch to whichever command
                        // it created. Every reference row is marked fully adjusted with a zero
                        // balance.
                        AddInParameter(cmd, "@recType", System.Data.SqlDbType.SmallInt, (short)RecordType.System);
                        AddInParameter(cmd, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                        AddInParameter(cmd, "@vchType", System.Data.SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@masterCode1", System.Data.SqlDbType.Int, voucherReference.AccountCode);
                        AddInParameter(cmd, "@masterCode2", System.Data.SqlDbType.Int, 0);
                        AddInParameter(cmd, "@refGrp", System.Data.SqlDbType.Int, 0);
                        AddInParameter(cmd, "@srNo", System.Data.SqlDbType.SmallInt, voucherReference.SerialNo);
                        AddInParameter(cmd, "@date", System.Data.SqlDbType.DateTime, creationDate);
                        AddInParameter(cmd, "@dueDate", System.Data.SqlDbType.DateTime, GetDatePart(voucherReference.DueDate));
                        AddInParameter(cmd, "@status", System.Data.SqlDbType.SmallInt, (int)AdjustmentStatus.FullyAdjusted);
                        AddInParameter(cmd, "@balance1", System.Data.SqlDbType.Float, 0d);
                        AddInParameter(cmd, "@itemSrNo", System.Data.SqlDbType.SmallInt, 0);
                        AddInParameter(cmd, "@mfgDate", System.Data.SqlDbType.DateTime, creationDate);
                        AddInParameter(cmd, "@cm1", System.Data.SqlDbType.Int, 0);
                        ExecuteQuery(cmd);
                    }
                }

                // The checklist row is written only when B47 is true. Its time is the current
                // clock time rather than the voucher date.
                if (companyConfiguration.B47)
                {
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), tran);
                    AddInParameter(cmd, "@objectType", System.Data.SqlDbType.SmallInt, (int)ListType.Accounting);
                    AddInParameter(cmd, "@actionType", System.Data.SqlDbType.SmallInt, (int)ActionType.VoucherCreated);
                    AddInParameter(cmd, "@vchCode", System.Data.SqlDbType.BigInt, voucherCode);
                    AddInParameter(cmd, "@createdBy", System.Data.SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(cmd, "@creationTime", System.Data.SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(cmd, "@mainQty", System.Data.SqlDbType.Float, 0);
                    AddInParameter(cmd, "@vchAltQty", System.Data.SqlDbType.Float, 0);
                    AddInParameter(cmd, "@vchAmt", System.Data.SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(cmd, "@approvalNotes", System.Data.SqlDbType.VarChar, "");
                    AddInParameter(cmd, "@computerName", System.Data.SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(cmd);
                }

                // This stores the same Type, UID, MID and Username that the duplicate check at the
                // start is called with, along with voucherCode as sId. A later sync of the same
                // voucher therefore returns early instead of creating it again.
                cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), tran);
                AddInParameter(cmd, "@createdOn", System.Data.SqlDbType.DateTime, DateTime.Now);
                AddInParameter(cmd, "@createdBy", System.Data.SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@uId", System.Data.SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(cmd, "@mId", System.Data.SqlDbType.Int, voucherToSync.MID);
                AddInParameter(cmd, "@sId", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(cmd, "@type", System.Data.SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@latitude", System.Data.SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(cmd, "@longitude", System.Data.SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(cmd, "@location", System.Data.SqlDbType.VarChar, (voucherToSync.Location ?? string.Empty));
                ExecuteQuery(cmd);

                // The results are written back only after every insert has succeeded. CurrencyName
                // comes from the C1 value of the company configuration.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // The flag is set before the notification call, so if SendSmsOrEmail throws,
                // EndTransaction still receives true.
                transactionCommited = true;

                // Notification is skipped when no configuration is passed. The party code, series,
                // user and voucher type go along with the saved voucher.
                if (notificationConfiguration != null)
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode,
                        voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);

                #endregion
            }
            finally
            {
                // cmd holds only the last command created, or null if execution stopped before any
                // command was made. tran is null on the early return and on validation failures.
                DropCommand(cmd, false); EndTransaction(tran, transactionCommited, true);
            }
        }

        #endregion
    }
}
