/*
 * Posts a journal voucher into the Access database for the fiscal year that contains the voucher's
 * date, with all of its rows written inside one OleDb transaction. The method resolves the year,
 * checks the database file and the date range, points the connection at that file and upgrades it.
 * It then returns early if an earlier peddle-voucher mapping for the same type, UID, MID and
 * username still points to an existing voucher. Otherwise it validates the series and account
 * masters, picks a voucher number, and writes the header, the optional narration, the account
 * lines with folio and daily-sum updates, the cost-centre lines, the references, an optional
 * checklist row and the mapping row. The assigned code and number are written back onto the passed
 * voucher, and the finally block ends the transaction, committing only when every write succeeded.
 */
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Every master, journal and voucher-number check runs before the transaction begins, so
        /// those failures throw before any row is written. The reference-number checks run inside
        /// the transaction, after the header and lines have already been inserted.
        /// </summary>
        public void SaveJournalVoucher(EDSJournalVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These three locals are shared with the finally block. The transaction and command
            // stay null if an exception or the early return happens before the transaction begins.
            OleDbTransaction accessTransaction = null;
            bool isCommitted = false;
            OleDbCommand accessCommand = null;
            try
            {
                // The fiscal year comes from the voucher date, and each year has its own database
                // file, so a date in a year with no file is rejected.
                var fiscalYear = GetFiscalYear(voucherToSync.Date);
                var accessDatabase = GetDatabase(fiscalYear);
                if (!File.Exists(accessDatabase))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                // A database file can exist and still not cover the date, so the date is also
                // checked against the computed start and end of the year.
                var financialYearStartDate = GetFinancialYearStartDate(fiscalYear);
                var financialYearEndDate = GetFinancialYearEndDate(financialYearStartDate);
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, financialYearEndDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date,
                        financialYearStartDate.ToString(LocalResources.DateFormat), financialYearEndDate.ToString(LocalResources.DateFormat)));
                }
                // This series configuration later decides the approval status (through B10) and
                // the record type of each account line (through B2).
                var seriesConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // This month index is added to the folio column base numbers further down, so each
                // month's totals go to a different column.
                var financialMonthNumber = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);
                // Every later lookup and write uses this connection, so it must be set before any
                // query that touches this year's data.
                SetConnectionString(accessDatabase);
                UpgradeDatabase();
                var peddleVoucherCode = 0L;
                // This lookup makes the method safe to retry. If a mapping exists and its voucher
                // still exists, only Code is set and nothing is written. If the mapping exists but
                // the voucher is gone, a new voucher is created.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleVoucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, peddleVoucherCode))
                    {
                        voucherToSync.Code = peddleVoucherCode;
                        return;
                    }
                }
                // The company flags read here control the header's masterCode1 (B26), approval
                // (B136), the signature image (B116), the checklist row (B47) and the currency
                // name (C1).
                var companyConfiguration = GetCompanyConfiguration(5);
                if (!IsMasterExist(21, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }
                // A null list and an empty list are both rejected. This also guarantees that
                // accounts[0] exists when the header is built.
                if (voucherToSync.Journals == null || voucherToSync.Journals.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }
                // Every account code is validated before anything is written, so one unknown
                // account rejects the whole voucher. Each line is copied with a null short
                // narration turned into an empty string.
                List<EDSAccount> accounts = new List<EDSAccount>();
                foreach (var account in voucherToSync.Journals)
                {
                    if (!IsMasterExist(2, account.Code))
                    {
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, account.Code));
                    }
                    EDSAccount temp = new EDSAccount();
                    temp.Code = account.Code;
                    temp.Amount = account.Amount;
                    temp.SerialNo = account.SerialNo;
                    temp.ShortNarration = account.ShortNarration ?? string.Empty;
                    accounts.Add(temp);
                }
                // The accounting configuration supplies C23 for the signature image. The numbering
                // configuration's I1 picks the numbering mode and I2 feeds the auto-number lookup.
                var accountingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var seriesNumberingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);
                // Both codes are read before the transaction begins. The reference code is then
                // incremented locally for each new reference, not fetched again.
                var voucherCode = GetNextVoucherCode();
                var referenceCode = GetNextReferenceCode();
                var tempVoucherAutoNumber = 0;
                var voucherNumber = string.Empty;
                // Mode 1 generates the number from the next auto number. Mode 2 takes the client's
                // number and rejects a duplicate within the series and type. Any other value
                // leaves the number empty and the auto number at 0.
                switch (seriesNumberingConfiguration.I1)
                {
                    case 1:
                        tempVoucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesNumberingConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesNumberingConfiguration, tempVoucherAutoNumber, fiscalYear);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher's timestamp is split into separate time and date values. The date
                // part is used as the date of every row below.
                var voucherCreationTime = GetTimePart(voucherToSync.Date);
                var voucherCreationDate = GetDatePart(voucherToSync.Date);
                var minDate = GetMinDate();
                // From here on, every command joins this transaction, so a failure rolls back the
                // header together with all the lines.
                accessTransaction = BeginTransaction();
                accessCommand = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran1(), accessTransaction);
                // OleDb binds parameters by position, not by name, so the order of each
                // AddInParameter sequence must match the placeholder order in its query text.
                AddInParameter(accessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(accessCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                AddInParameter(accessCommand, "@autoVchNo", OleDbType.Integer, tempVoucherAutoNumber);
                AddInParameter(accessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(accessCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                // When company flag B26 is set, the header carries no master code (0). Otherwise
                // it carries the first journal line's account code.
                AddInParameter(accessCommand, "@masterCode1", OleDbType.Integer, companyConfiguration.B26 ? 0 : accounts[0].Code);
                AddInParameter(accessCommand, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(accessCommand, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(accessCommand, "@tranType", OleDbType.SmallInt, 0);
                AddInParameter(accessCommand, "@stockUpdationDate", OleDbType.Date, GetMinDate());
                AddInParameter(accessCommand, "@stamp", OleDbType.SmallInt, 1);
                // The status is 2 only when both the company's B136 and the series' B10 are true.
                // In every other case it is 0.
                AddInParameter(accessCommand, "@approvalStatus", OleDbType.SmallInt, companyConfiguration.B136 && seriesConfiguration.B10 ? 2 : 0);
                AddInParameter(accessCommand, "@status", OleDbType.SmallInt, 0);
                AddInParameter(accessCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(accessCommand, "@creationTime", OleDbType.Date, voucherCreationTime);
                AddInParameter(accessCommand, "@creationDate", OleDbType.Date, voucherCreationDate);
                ExecuteQuery(accessCommand);
                // The other-info row is written only when a narration exists. A voucher with a GR
                // number or transport details but no narration stores none of them.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    accessCommand = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), accessTransaction);
                    AddInParameter(accessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(accessCommand, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(accessCommand, "@date", OleDbType.Date, minDate);
                    AddInParameter(accessCommand, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(accessCommand, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(accessCommand, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(accessCommand, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    ExecuteQuery(accessCommand);
                }

                // The image is saved only when a non-blank signature is sent and company flag B116
                // is set. It is keyed by voucherNumber, which in mode 2 is the client's number.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B116)
                {
                    SaveImageToDisk(voucherToSync.Signature, accountingConfiguration.C23, voucherNumber);
                }

                foreach (var account in accounts)
                {
                    accessCommand = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran2(), accessTransaction);
                    // The record type is 8 when the series' B2 is false and 1 when it is true. No
                    // other value is used.
                    if (!seriesConfiguration.B2)
                    {
                        AddInParameter(accessCommand, "@recType", OleDbType.SmallInt, (short)8);
                    }
                    else
                    {
                        AddInParameter(accessCommand, "@recType", OleDbType.SmallInt, (short)1);
                    }
                    AddInParameter(accessCommand, "@tranType", OleDbType.SmallInt, 0);
                    AddInParameter(accessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(accessCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                    AddInParameter(accessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(accessCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(accessCommand, "@masterCode1", OleDbType.Integer, account.Code);
                    AddInParameter(accessCommand, "@srNo", OleDbType.SmallInt, account.SerialNo);
                    AddInParameter(accessCommand, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? string.Empty);
                    AddInParameter(accessCommand, "@value1", OleDbType.Double, account.Amount);
                    AddInParameter(accessCommand, "@creationDate", OleDbType.Date, voucherCreationDate);
                    ExecuteQuery(accessCommand);

                    // The folio is updated for the account and for every parent group returned for
                    // it, so group totals stay in step with their members.
                    var parentGroupCodeList = GetParentGrouplist(account.Code, 0, accessTransaction);
                    parentGroupCodeList.Add(account.Code);
                    // Positive amounts go to column 22 plus the month, and zero or negative
                    // amounts go to column 10 plus the month. For example, month 3 with an amount
                    // of -500 updates column 13 by 500, because Math.Abs is applied.
                    var folioColumn = (account.Amount > 0 ? 22 : 10) + financialMonthNumber;
                    // The column number and the code list are formatted into the SQL text itself.
                    // Only the amount is a parameter.
                    accessCommand = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(),
                        folioColumn, string.Join(",", parentGroupCodeList)), accessTransaction);
                    AddInParameter(accessCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                    ExecuteQuery(accessCommand);

                    // The daily-sum row for this account and date is updated if it exists and
                    // inserted otherwise. Because the check runs in the same transaction, a second
                    // line for the same account on the same voucher finds the row the first line
                    // inserted.
                    if (CheckAccountingEnteryExistInDailySum(account.Code, voucherCreationDate, accessTransaction))
                    {
                        // The signed amount picks the query text, while the parameter is always
                        // the absolute value.
                        accessCommand = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), accessTransaction);
                        AddInParameter(accessCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        AddInParameter(accessCommand, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(accessCommand, "@date", OleDbType.Date, voucherCreationDate);
                        ExecuteQuery(accessCommand);
                    }
                    else
                    {
                        accessCommand = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), accessTransaction);
                        AddInParameter(accessCommand, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(accessCommand, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(accessCommand, "@masterType", OleDbType.Integer, 2);
                        AddInParameter(accessCommand, "@date", OleDbType.Date, voucherCreationDate);
                        AddInParameter(accessCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(accessCommand);
                    }
                }
                // Cost-centre amounts update the folio of their cost centre and its parent groups,
                // but not the daily sums. The account's folio comes from its own line.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each cost-centre row records both the cost centre and its account, together
                    // with the voucher's number, series and date.
                    foreach (var costCentre in voucherToSync.CostCentre)
                    {
                        accessCommand = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), accessTransaction);
                        AddInParameter(accessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(accessCommand, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(accessCommand, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(accessCommand, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(accessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(accessCommand, "@creationDate", OleDbType.Date, voucherCreationDate);
                        AddInParameter(accessCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(accessCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(accessCommand, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(accessCommand, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(accessCommand);

                        var parentGroupCodeList = GetParentGrouplist(costCentre.CostCentreCode, 0, accessTransaction);
                        parentGroupCodeList.Add(costCentre.CostCentreCode);
                        // The column rule is the same as for accounts. For example, month 5 with
                        // an amount of 200 updates column 27.
                        var folioColumn = (costCentre.Amount > 0 ? 22 : 10) + financialMonthNumber;
                        accessCommand = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(),
                            folioColumn, string.Join(",", parentGroupCodeList)), accessTransaction);
                        AddInParameter(accessCommand, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(accessCommand);
                    }
                }
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var accountReference in voucherToSync.AccountReferences)
                    {
                        // A new reference must not already exist for the account. It takes the
                        // next local reference code, so if the starting code was 40, two new
                        // references get 40 and 41.
                        if (accountReference.AdjustmentMethodType == 1) //New
                        {
                            if (IsReferenceNumberExist(accessCommand, accessTransaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.",
                                    GetMasterName(2, accountReference.AccountCode), accountReference.RefNumber));
                            }
                            accessCommand = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran3(), accessTransaction);
                            AddInParameter(accessCommand, "@refCode", OleDbType.Integer, referenceCode++);
                            AddInParameter(accessCommand, "@method", OleDbType.SmallInt, (short)1);
                            AddInParameter(accessCommand, "@type", OleDbType.SmallInt, 1);
                            AddInParameter(accessCommand, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(accessCommand, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        else //M.Off - R.Off - Adj
                        {
                            // Any other method must name an existing reference. The
                            // client-supplied ReferenceCode is used and the row is stored with
                            // type 2.
                            if (!IsReferenceNumberExist(accessCommand, accessTransaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.",
                                    GetMasterName(2, accountReference.AccountCode), accountReference.RefNumber));
                            }
                            accessCommand = CreateCommand(QueryHelperForAccess.InsertJournalIntoTran3(), accessTransaction);
                            AddInParameter(accessCommand, "@refCode", OleDbType.Integer, accountReference.ReferenceCode);
                            AddInParameter(accessCommand, "@method", OleDbType.SmallInt, accountReference.AdjustmentMethodType);
                            AddInParameter(accessCommand, "@type", OleDbType.SmallInt, 2);
                            AddInParameter(accessCommand, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(accessCommand, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        // These shared parameters come after the branch-specific ones because of
                        // positional binding. Moving them would shift every value in
                        // InsertJournalIntoTran3.
                        AddInParameter(accessCommand, "@recType", OleDbType.SmallInt, (short)1);
                        AddInParameter(accessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(accessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(accessCommand, "@masterCode1", OleDbType.Integer, accountReference.AccountCode);
                        AddInParameter(accessCommand, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(accessCommand, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(accessCommand, "@srNo", OleDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter(accessCommand, "@date", OleDbType.DBDate, voucherCreationDate);
                        // The due date is reduced to its date part, just as the voucher date is.
                        AddInParameter(accessCommand, "@dueDate", OleDbType.DBDate, GetDatePart(accountReference.DueDate));
                        AddInParameter(accessCommand, "@status", OleDbType.SmallInt, 2);
                        AddInParameter(accessCommand, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(accessCommand, "@mfgDate", OleDbType.DBDate, voucherCreationDate);
                        AddInParameter(accessCommand, "@cm1", OleDbType.Integer, 0);
                        ExecuteQuery(accessCommand);
                    }
                }

                // The checklist row is written only when company flag B47 is set. It is stamped
                // with the current clock time, not the voucher's creation time.
                if (companyConfiguration.B47)
                {
                    accessCommand = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), accessTransaction);
                    AddInParameter(accessCommand, "@objectType", OleDbType.SmallInt, 2);
                    AddInParameter(accessCommand, "@actionType", OleDbType.SmallInt, 1);
                    AddInParameter(accessCommand, "@vchCode", OleDbType.BigInt, voucherCode);
                    AddInParameter(accessCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(accessCommand, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(accessCommand, "@mainQty", OleDbType.Double, 0);
                    AddInParameter(accessCommand, "@vchAltQty", OleDbType.Double, 0);
                    AddInParameter(accessCommand, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(accessCommand, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(accessCommand, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(accessCommand);
                }

                // This mapping row is what the lookup near the top finds when the same voucher is
                // sent again, so it must be written in the same transaction as the voucher itself.
                accessCommand = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), accessTransaction);
                AddInParameter(accessCommand, "@createdOn", OleDbType.Date, DateTime.Now);
                AddInParameter(accessCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(accessCommand, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(accessCommand, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(accessCommand, "@sId", OleDbType.Integer, voucherCode);
                AddInParameter(accessCommand, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(accessCommand, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(accessCommand, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(accessCommand, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(accessCommand);

                // Code and Number are written back only on this path. On the early-return path
                // only Code changes.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // The flag is set before the notification, so if SendSmsOrEmail throws, the
                // finally block still receives true and the exception then propagates to the
                // caller.
                isCommitted = true;

                // No notification is attempted when no configuration is passed.
                if (notificationConfiguration != null)
                {
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode,
                        voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // The finally block also runs on the early return, when accessCommand and
                // accessTransaction are both still null and isCommitted is false.
                DropCommand(accessCommand, false);
                EndTransaction(accessTransaction, isCommitted, true);
            }
        }
    }
}
