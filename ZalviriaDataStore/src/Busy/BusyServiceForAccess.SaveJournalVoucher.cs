/*
 * Saves a journal voucher into an Access company database and returns its new code and number on
 * the voucher object. It first checks the voucher date against the current financial year, points
 * the connection at that year's database and upgrades it. A voucher whose peddle-voucher record
 * already leads to a stored voucher is not written again. Otherwise every master is checked before
 * one OleDb transaction writes the header, optional narration, journal lines with their folio and
 * daily-sum totals, cost-centre lines, bill references, an optional checklist row and a
 * peddle-voucher row. The finally block drops the last command and passes the result flag to
 * EndTransaction; the flag is set only after the last write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Save Journal Voucher

        public void SaveJournalVoucher(EDSJournalVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These start as null and false so the finally block can run even when an exception or
            // early return comes before the transaction or any command is created.
            OleDbTransaction transaction = null;
            bool result = false;
            OleDbCommand command = null;

            try
            {
                //Get Financial Years
                Int16 finYear = GetFinancialYear();
                // The financial year start date is derived from the year number, and the end date
                // is derived from that start date.
                DateTime dtFsFrom = GetFinancialYearStartDate(finYear);
                DateTime dtFsTo = GetFinancialYearEndDate(dtFsFrom);

                //Check Voucher date's financial year validation
                if (!BusyUtility.ValidateFinancialYear(dtFsFrom, dtFsTo, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date, dtFsFrom.ToString(LocalResources.DateFormat), dtFsTo.ToString(LocalResources.DateFormat)));

                //Get Financial Month
                int month = BusyUtility.GetFinancialMonth(dtFsFrom, voucherToSync.Date);

                //Get Voucher Series Configuration
                BusyConfiguration cfgVou = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6);

                //Get Database
                this.SetConnectionString(this.GetDatabase(finYear));

                //Upgrade Database
                this.UpgradeDatabase();

                #region Check Peddle Voucher

                // Repeat-sync guard: a peddle-voucher record matched on type, UID, MID and
                // username marks a voucher already saved. This check runs before any transaction
                // is begun, so the early return reaches the finally block with a null transaction
                // and a false result.
                long peddleVoucherCode;

                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleVoucherCode = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // If the peddle record exists but its voucher is gone, control falls through
                    // and a new voucher is created.
                    if (this.IsVoucherExist(voucherToSync.Type, peddleVoucherCode))
                    {
                        // The existing voucher code is copied back so the caller sees the same
                        // result as a fresh save. Number, currency and type name are not filled on
                        // this path.
                        voucherToSync.Code = peddleVoucherCode;
                        return;
                    }
                }

                #endregion

                #region Common Configuration

                // Its B26, B136, B116 and B47 flags and its C1 value are read in the steps below.
                BusyConfiguration cfgCom = this.GetCompanyConfiguration(5);

                #endregion

                #region Check Masters and Actual Account

                // All master checks run before the transaction begins, so a failure here leaves
                // nothing written.
                if (!this.IsMasterExist(21, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", this.Company.Code, voucherToSync.SeriesCode));

                // A null or empty list is rejected here, which also guarantees that accounts[0]
                // exists when the header row is built.
                if (voucherToSync.Journals == null || voucherToSync.Journals.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", this.Company.Code));

                // Each journal line is copied into an account entry, with a null short narration
                // replaced by an empty string.
                List<EDSAccount> accounts = new List<EDSAccount>();
                EDSAccount account;

                foreach (EDSAmount item in voucherToSync.Journals)
                {
                    // The first missing account aborts the whole save; no earlier account has been
                    // written yet.
                    if (!IsMasterExist(2, item.Code))
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", this.Company.Code, item.Code));

                    account = new EDSAccount();
                    account.Code = item.Code;
                    account.Amount = item.Amount;
                    account.SerialNo = item.SerialNo;
                    account.ShortNarration = item.ShortNarration ?? string.Empty;
                    accounts.Add(account);
                }

                #endregion

                #region Series Configuration

                // cfgSer supplies C23 for the signature image, and cfgVchSer supplies I1 and I2
                // for voucher numbering.
                BusyConfiguration cfgSer = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration cfgVchSer = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                #endregion

                #region Config And Voucher Number Settings

                // Both codes are read before the transaction begins. refCode is only a starting
                // value and is incremented once for each new bill reference.
                long vchCode = this.GetNextVoucherCode();
                long refCode = this.GetNextReferenceCode();
                int autoVarchNo = 0;
                string vchNo = string.Empty;
                // I1 selects the numbering mode. With 1 the number is built from the series' next
                // auto number for the date. With 2 the caller's number is kept but rejected if
                // already used in that series and type. Any other value leaves vchNo empty and
                // autoVarchNo at 0.
                switch (cfgVchSer.I1)
                {
                    case 1:
                        autoVarchNo = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, cfgVchSer.I2);
                        vchNo = BusyUtility.GetVoucherNumber(cfgVchSer, autoVarchNo);
                        break;
                    case 2:
                        vchNo = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, vchNo))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", this.Company.Code, vchNo));
                        break;
                }

                #endregion

                // The voucher date is split into a time part and a date part. noneDate, the
                // minimum date, fills the date column of the other-info row.
                DateTime creationTime = this.GetTimePart(voucherToSync.Date);
                DateTime creationDate = this.GetDatePart(voucherToSync.Date);
                DateTime noneDate = this.GetMinDate();

                //Begin Transaction
                transaction = BeginTransaction();

                #region tran1

                // Header row. masterCode1 is 0 when company flag B26 is set, otherwise the first
                // journal account. Approval status is 2 when B136 is set, otherwise 0.
                command = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran1(), transaction);
                AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoVarchNo);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, cfgCom.B26 ? 0 : accounts[0].Code);
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@tranType", OleDbType.SmallInt, 0);
                AddInParameter(command, "@stockUpdationDate", OleDbType.Date, this.GetMinDate());
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, cfgCom.B136 ? 2 : 0);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", OleDbType.Date, creationTime);
                AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                ExecuteQuery(command);

                #endregion

                #region tran13

                // The other-info row is written only when there is a narration. GR number,
                // transport, station and vehicle number are saved only on that path.
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.Date, noneDate);
                    AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                #endregion

                #region Add Signature

                // The signature image is saved only when it is non-blank and company flag B116 is
                // set. It is stored under series setting C23 and named by the voucher number. The
                // call takes no transaction, so it runs outside the database transaction.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && cfgCom.B116)
                    this.SaveImageToDisk(voucherToSync.Signature, cfgSer.C23, vchNo);

                #endregion

                #region tran2

                // One tran2 row per journal line. Each row also adds the line's absolute amount to
                // the folio of the account and its parent groups and to the account's daily sum.
                foreach (EDSAccount item in accounts)
                {
                    account = item;
                    command = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran2(), transaction);
                    // The record type is 8 unless the voucher-approval flag B2 is set, in which
                    // case it is 1.
                    if (!cfgVou.B2)
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)8);
                    else
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);
                    AddInParameter(command, "@tranType", OleDbType.SmallInt, 0);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, account.SerialNo);
                    AddInParameter(command, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? string.Empty);
                    AddInParameter(command, "@value1", OleDbType.Double, account.Amount);
                    AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                    ExecuteQuery(command);

                    #region Update Folio and Daily Amount

                    // The parent groups are read through the open transaction and the account
                    // itself is appended, so one folio update covers the whole chain.
                    List<long> parents = null;
                    parents = this.GetParentGrouplist(account.Code, 0, transaction);
                    parents.Add(account.Code);
                    // The amount's sign chooses a debit or credit block of monthly columns. For
                    // example, month 3 with amount 500 gives column 25, and amount -500 gives
                    // column 13 with 500 added. A zero amount falls into the 10-based block.
                    int col = (account.Amount > 0 ? 22 : 10) + month;

                    // The column number and the comma-joined codes, for example "10,45,1203", are
                    // formatted into the query text. Only the amount is bound as a parameter.
                    command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), col, string.Join(",", parents)), transaction);
                    AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                    ExecuteQuery(command);

                    // The existence check runs inside the same transaction, so it sees rows
                    // inserted by earlier lines of this voucher. A second line for the same
                    // account and date therefore updates the row the first line inserted.
                    if (this.CheckAccountingEnteryExistInDailySum(account.Code, creationDate, transaction))
                    {
                        // The query builder receives the signed amount, while the bound parameter
                        // is always its absolute value.
                        command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // A new daily-sum row has masterCode2 set to 0 and masterType set to 2.
                        command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), transaction);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@masterType", OleDbType.Integer, (byte)2);
                        AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(command);
                    }

                    #endregion
                }

                #endregion

                #region tran5

                // Cost-centre lines update the folio of their cost centre and its parent groups,
                // but not the daily sums. The account's folio comes from its own line.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each cost-centre line is written against the cost-centre code, and the
                    // journal account it belongs to goes in masterCode2.
                    foreach (EDSCostCentre item in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, item.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, item.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        #region Update Folio and Daily Amount

                        // This uses the same parent chain and column rule as the journal lines,
                        // applied to the cost-centre code and its amount.
                        List<long> parents = null;
                        parents = this.GetParentGrouplist(item.CostCentreCode, 0, transaction);
                        parents.Add(item.CostCentreCode);
                        int col = (item.Amount > 0 ? 22 : 10) + month;

                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), col, string.Join(",", parents)), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(item.Amount));
                        ExecuteQuery(command);

                        #endregion
                    }
                }

                #endregion

                #region tran3

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    // Adjustment method 1 creates a new reference, whose number must not already
                    // exist for the account. Any other method adjusts an existing reference, which
                    // must exist. Error messages name the account master rather than the company.
                    foreach (EDSAccountReference item in voucherToSync.AccountReferences)
                    {
                        // The existence check receives the current command and the open
                        // transaction, so references inserted earlier in this loop count as
                        // existing.
                        if (item.AdjustmentMethodType == 1 && this.IsReferenceNumberExist(command, transaction, item.AccountCode, item.RefNumber))
                            throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName(2, item.AccountCode), item.RefNumber));

                        if (item.AdjustmentMethodType != 1 && !this.IsReferenceNumberExist(command, transaction, item.AccountCode, item.RefNumber))
                            throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName(2, item.AccountCode), item.RefNumber));

                        // A new reference takes the current refCode and then advances it, so two
                        // new references get refCode and refCode + 1. It is stored with method 1
                        // and type 1.
                        if (item.AdjustmentMethodType == 1)
                        {
                            command = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, refCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, (short)1);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                            AddInParameter(command, "@No", OleDbType.VarChar, item.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, item.Amount);
                        }
                        else
                        {
                            // An adjustment keeps the caller's reference code and adjustment
                            // method and is stored with type 2.
                            command = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, item.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, item.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 2);
                            AddInParameter(command, "@No", OleDbType.VarChar, item.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, item.Amount);
                        }

                        // OleDb binds parameters by position. Both branches must add their five
                        // parameters in the same order, and these shared parameters must follow in
                        // the order the query expects.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                        // Dates here are bound as DBDate. The due date is cut to its date part,
                        // and the creation date also fills the mfgDate column.
                        AddInParameter(command, "@date", OleDbType.DBDate, creationDate);
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, this.GetDatePart(item.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, creationDate);
                        AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                        ExecuteQuery(command);
                    }
                }

                #endregion

                #region BillCheckList

                // A checklist row is added only when company flag B47 is set. It records the
                // creator, the current time, the voucher amount and the device name, with zero
                // quantities.
                if (cfgCom.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);
                    AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@vchCode", OleDbType.BigInt, vchCode);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(command, "@mainQty", OleDbType.Double, 0);
                    AddInParameter(command, "@vchAltQty", OleDbType.Double, 0);
                    AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(command);
                }

                #endregion

                #region Peddle Voucher

                // The peddle-voucher row is always written. It links the caller's UID, MID,
                // username and type to vchCode, which is what the repeat-sync guard finds on a
                // later call.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(command, "@sId", OleDbType.Integer, vchCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);

                #endregion

                // The voucher object is filled only after every write has run. The result flag
                // follows, so any exception above leaves it false.
                voucherToSync.Code = vchCode;
                voucherToSync.Number = vchNo;
                voucherToSync.CurrencyName = cfgCom.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                result = true;

                // Notification is sent only when a configuration is supplied. It runs after the
                // result flag is set and before the finally block ends the transaction.
                if (notificationConfiguration != null)
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
            finally
            {
                // command holds only the last command created, because each step reassigns it. The
                // transaction is ended with the result flag whether the method returned, finished
                // or threw.
                DropCommand(command, false);
                EndTransaction(transaction, result, true);
            }
        }

        #endregion
    }
}
