/*
 * Saves a receipt voucher into the Access database file for the fiscal year of the voucher date.
 * It first runs its checks: the year, the masters, the cheque date, the receipt lines and the
 * voucher number. Then, inside one OleDb transaction, it writes the header, the optional
 * narration, one ledger line per account, cost centres, bill references, an optional checklist row
 * and a sync record. Monthly folio totals and daily sums are updated as each line is written. A
 * voucher already recorded under the same type, UID, MID and username is not written again. On
 * success the generated code, number, currency and type name are copied back onto the input
 * object, and a notification may then be sent.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// voucherToSync is both input and output: Code, Number, CurrencyName and TypeName are set
        /// on success, while the duplicate path sets only Code. Any failure surfaces as an
        /// exception to the caller. A null notificationConfiguration skips the notification.
        /// </summary>
        public void SaveReceiptVoucher(EDSReceiptVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These are declared outside the try so that the finally block can release them.
            // tranSuccess stays false; the commit is made in the try block, so an exception before
            // it, or an early return, commits nothing.
            OleDbTransaction trans = null; OleDbCommand cmd = null; var tranSuccess = false;
            try
            {
                // The fiscal year picks the database file, so a date whose year has no file on
                // disk is rejected before any connection change.
                var year = GetFiscalYear(voucherToSync.Date);
                if (!File.Exists(GetDatabase(year)))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                var startDate = GetFinancialYearStartDate(year);
                // A second check requires the date to fall within the year that begins at
                // startDate. Both year failures throw the same message.
                if (!BusyUtility.ValidateFinancialYear(startDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // config1 is used twice. Its B10 flag, together with config2.B136, decides the
                // approval status. Its B2 flag picks the record type of the ledger lines.
                var config1 = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (int)BusyConfigurationScreen.VoucherSeries_Configuration__Receipt_Cheques, voucherToSync.Type);
                // month is later added to the MonthlyInflow or MonthlyOutflow base to choose the
                // folio column.
                var month = BusyUtility.GetFinancialMonth(startDate, voucherToSync.Date);

                // From here on, every read and write, including those inside the transaction, goes
                // to the selected year's file. UpgradeDatabase runs on every save.
                SetConnectionString(GetDatabase(year));
                UpgradeDatabase();

                long id;
                // A sync record alone is not enough to skip the save. If its voucher no longer
                // exists, the method goes on to create a new voucher and another sync row.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    id = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, id))
                    {
                        // This return skips the write-back of Number, CurrencyName and TypeName,
                        // and sends no notification. The finally block runs with nothing to
                        // release.
                        voucherToSync.Code = id;
                        return;
                    }
                }
                // config2 flags used below: B81 gates the cheque-date check, B26 orders serial
                // numbers, B136 affects approval, B116 gates the signature image, B47 gates the
                // checklist row, and C1 supplies the currency name.
                var config2 = GetCompanyConfiguration((int)BusyConfigurationScreen.Compulsory_Input_Fields);

                if (!IsMasterExist((byte)BusyMasterType.SeriesMaster, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                if (!IsMasterExist((byte)BusyMasterType.LegderMaster, voucherToSync.PartyCode))
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                // The cheque-date rule is enforced only when config2.B81 is set.
                if (config2.B81 && !IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.", Company.Code, voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));

                // A null or empty Receipts list is rejected, so the account list always has at
                // least one receipt line plus the party line.
                if (voucherToSync.Receipts == null || voucherToSync.Receipts.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));

                // Each receipt amount is negated, while the party line carries
                // +voucherToSync.Amount. For example, a 500 cash receipt becomes -500 for the cash
                // account and +500 for the party. The sign later chooses the folio column and the
                // cash-flow value.
                var accounts = new List<EDSAccount>();
                foreach (var entry in voucherToSync.Receipts)
                {
                    if (!IsMasterExist((byte)BusyMasterType.LegderMaster, entry.Code))
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, entry.Code));

                    // With config2.B26 set, receipt serials shift up by one to leave serial 1 for
                    // the party. Receipts numbered 1 and 2 become 2 and 3.
                    accounts.Add(new EDSAccount
                    {
                        Code = entry.Code,
                        Amount = entry.Amount * -1,
                        SerialNo = config2.B26 ? entry.SerialNo + 1 : entry.SerialNo,
                        ShortNarration = entry.ShortNarration ?? string.Empty
                    });
                }

                // The party amount is taken from voucherToSync.Amount rather than summed from the
                // receipt lines.
                var firstEntry = new EDSAccount { Code = voucherToSync.PartyCode, Amount = voucherToSync.Amount, ShortNarration = string.Empty };
                if (config2.B26)
                {
                    firstEntry.SerialNo = 1;
                    accounts.Insert(0, firstEntry);
                }
                else
                {
                    // Without B26, the party goes last with serial Count + 1. Two receipts give
                    // the party serial 3.
                    firstEntry.SerialNo = voucherToSync.Receipts.Count + 1;
                    accounts.Add(firstEntry);
                }

                // config3 is used only for its C23 value, which is passed to the signature save.
                // config4.I1 picks the numbering mode, and config4.I2 feeds auto numbering.
                var config3 = GetSeriesConfiguration(voucherToSync.SeriesCode, (int)BusyConfigurationScreen.Main_Series_Configuration__Numbering);
                var config4 = GetSeriesConfiguration(voucherToSync.SeriesCode, (int)BusyConfigurationScreen.VoucherSeries_Configuration__Receipt_Cheques);

                // The voucher and reference codes are read before the transaction starts.
                var vchCode = GetNextVoucherCode();
                var vchAutoNo = 0;
                var vchNo = string.Empty;
                var refCode = GetNextReferenceCode();
                // If I1 is neither Auto nor Manual, vchAutoNo stays 0 and vchNo stays an empty
                // string.
                switch (config4.I1)
                {
                    case (int)EDSVoucherNumberGenerationType.Auto:
                        // The auto number depends on the series, the voucher date and config4.I2.
                        // GetVoucherNumber then formats it with config4 and the fiscal year.
                        vchAutoNo = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, config4.I2);
                        vchNo = BusyUtility.GetVoucherNumber(config4, vchAutoNo, year);
                        break;
                    case (int)EDSVoucherNumberGenerationType.Manual:
                        vchNo = voucherToSync.Number;
                        // A manual number must be unique within its series and voucher type. This
                        // check runs before the transaction.
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, vchNo))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, vchNo));
                        break;
                }

                // date is used for creation dates, daily sums and reference dates, and time is
                // used for the header's creation time. minDate is used for the narration row and
                // for the stock date of cheques that are not post-dated.
                var time = GetTimePart(voucherToSync.Date);
                var date = GetDatePart(voucherToSync.Date);
                var minDate = GetMinDate();
                // Any exception after this point leaves trans non-null, so the finally block ends
                // it with tranSuccess false.
                trans = BeginTransaction();

                #region Insert master into Tran1 table
                cmd = CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran1(), trans);
                // OleDb binds parameters by position, not by name, so the order of the
                // AddInParameter calls must match the placeholder order in the
                // InsertReceiptIntoTran1 query. The same holds for every command below.
                AddInParameter(cmd, "@vchCode", OleDbType.Integer, vchCode);
                AddInParameter(cmd, "@vchNo", OleDbType.VarChar, vchNo);
                AddInParameter(cmd, "@autoVchNo", OleDbType.Integer, vchAutoNo);
                AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                // With B26 the header stores 0. Otherwise it stores accounts[0].Code, which is the
                // first receipt line, because the party was appended at the end.
                AddInParameter(cmd, "@masterCode1", OleDbType.Integer, config2.B26 ? 0 : accounts[0].Code);
                AddInParameter(cmd, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(cmd, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                // A post-dated cheque stores its cheque date as the stock updation date. Any other
                // cheque type stores the minimum date.
                AddInParameter(cmd, "@tranType", OleDbType.SmallInt, voucherToSync.ChequeType);
                if (voucherToSync.ChequeType == DSChequeType.PostDated)
                    AddInParameter(cmd, "@stockUpdationDate", OleDbType.Date, voucherToSync.ChequeDate);
                else
                    AddInParameter(cmd, "@stockUpdationDate", OleDbType.Date, GetMinDate());

                AddInParameter(cmd, "@stamp", OleDbType.SmallInt, 1);
                // The voucher is marked Pending only when both config2.B136 and config1.B10 are
                // set. Otherwise it is Approved.
                AddInParameter(cmd, "@approvalStatus", OleDbType.SmallInt, config2.B136 && config1.B10 ? (short)EDSVoucherRequestStatus.Pending : (short)EDSVoucherRequestStatus.Approved);
                AddInParameter(cmd, "@status", OleDbType.SmallInt, BusyUtility.ZERO);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@creationTime", OleDbType.Date, time);
                AddInParameter(cmd, "@creationDate", OleDbType.Date, date);
                ExecuteQuery(cmd);
                #endregion

                #region Insert narration into OtherInfo table
                // No narration row is written for a null or empty narration.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    cmd = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), trans);
                    AddInParameter(cmd, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(cmd, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(cmd, "@date", OleDbType.Date, minDate);
                    ExecuteQuery(cmd);
                }
                #endregion

                // The image is written only for a non-blank signature when config2.B116 is set.
                // config3.C23 and the voucher number are passed to the save.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && config2.B116)
                    SaveImageToDisk(voucherToSync.Signature, config3.C23, vchNo);

                #region Insert account entries into Tran2 table
                // Each account line gets a Tran2 row, a monthly folio update covering the account
                // and its parent groups, and a daily-sum update or insert. All of these share the
                // transaction.
                foreach (var account in accounts)
                {
                    cmd = CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran2(), trans);
                    // recType is always the first parameter of this command. A post-dated cheque
                    // gives RecType.PostDated in both branches. Any other cheque type gives
                    // PostDatedCheq when config1.B2 is false and PurOrder when it is true.
                    if (!config1.B2)
                    {
                        if (voucherToSync.ChequeType == DSChequeType.PostDated)
                            AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecType.PostDated);
                        else
                            AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecType.PostDatedCheq);
                    }
                    else
                    {
                        if (voucherToSync.ChequeType == DSChequeType.PostDated)
                            AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecType.PostDated);
                        else
                            AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecType.PurOrder);
                    }
                    AddInParameter(cmd, "@tranType", OleDbType.SmallInt, voucherToSync.ChequeType);
                    AddInParameter(cmd, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(cmd, "@vchNo", OleDbType.VarChar, vchNo);
                    AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(cmd, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(cmd, "@masterCode1", OleDbType.Integer, account.Code);
                    AddInParameter(cmd, "@srNo", OleDbType.SmallInt, account.SerialNo);
                    AddInParameter(cmd, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? string.Empty);
                    AddInParameter(cmd, "@value1", OleDbType.Double, account.Amount);
                    // Only positive amounts count as cash flow. With the sign rule above, receipt
                    // lines write 0 and the party line writes its amount.
                    AddInParameter(cmd, "@cashFlow", OleDbType.Double, account.Amount > 0 ? account.Amount : BusyUtility.ZERO);
                    AddInParameter(cmd, "@creationDate", OleDbType.Date, date);
                    ExecuteQuery(cmd);

                    // The account is appended to its parent-group list so that one statement
                    // updates every level. For example, account 501 under groups 20 and 3 gives
                    // "20,3,501", which is formatted into the query text.
                    var accountCodes = GetParentGrouplist(account.Code, BusyUtility.ZERO, trans);
                    accountCodes.Add(account.Code);

                    // A positive amount picks the inflow base and anything else, zero included,
                    // picks the outflow base, with month added to either. For example, -500 in
                    // month 3 updates column MonthlyOutflow+3 by 500.
                    var columnIndex = (account.Amount > 0 ? (byte)BusyReportColumnType.MonthlyInflow : (byte)BusyReportColumnType.MonthlyOutflow) + month;
                    cmd = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), columnIndex, string.Join(",", accountCodes)), trans);
                    AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                    ExecuteQuery(cmd);

                    // The signed amount goes into the query builder to pick the query text, while
                    // the @amount parameter is always the absolute value.
                    if (CheckAccountingEnteryExistInDailySum(account.Code, date, trans))
                    {
                        cmd = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), trans);
                        AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        AddInParameter(cmd, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(cmd, "@date", OleDbType.Date, date);
                        ExecuteQuery(cmd);
                    }
                    else
                    {
                        cmd = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), trans);
                        AddInParameter(cmd, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(cmd, "@masterCode2", OleDbType.Integer, BusyUtility.ZERO);
                        AddInParameter(cmd, "@masterType", OleDbType.Integer, (byte)BusyMasterType.LegderMaster);
                        AddInParameter(cmd, "@date", OleDbType.Date, date);
                        AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(cmd);
                    }
                }
                #endregion

                #region Insert cost center entries into Tran5 table
                // Cost centres update Tran5 and the monthly totals of the cost centre and its
                // groups, but not the daily totals. The account's totals come from its own line.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var centre in voucherToSync.CostCentre)
                    {
                        cmd = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), trans);
                        AddInParameter(cmd, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(cmd, "@masterCode1", OleDbType.Integer, centre.CostCentreCode);
                        AddInParameter(cmd, "@masterCode2", OleDbType.Integer, centre.AccountCode);
                        AddInParameter(cmd, "@srNo", OleDbType.SmallInt, centre.SerialNo);
                        AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@creationDate", OleDbType.Date, date);
                        AddInParameter(cmd, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(cmd, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(cmd, "@value1", OleDbType.Double, centre.Amount);
                        AddInParameter(cmd, "@shortNarration", OleDbType.VarChar, centre.ShortNarration ?? string.Empty);
                        ExecuteQuery(cmd);

                        // Cost centres roll up through their own parent groups, just as accounts
                        // do. The same sign rule picks the inflow or outflow column.
                        var accountCodes = GetParentGrouplist(centre.CostCentreCode, BusyUtility.ZERO, trans);
                        accountCodes.Add(centre.CostCentreCode);

                        var columnIndex = (centre.Amount > 0 ? (byte)BusyReportColumnType.MonthlyInflow : (byte)BusyReportColumnType.MonthlyOutflow) + month;
                        cmd = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), columnIndex, string.Join(",", accountCodes)), trans);
                        AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(centre.Amount));
                        ExecuteQuery(cmd);
                    }
                }
                #endregion

                #region Insert account reference into Tran3 table
                // A reference with method New must not already exist for its account, and takes
                // the next refCode. Any other method must refer to an existing reference number
                // and reuses the supplied ReferenceCode.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var reference in voucherToSync.AccountReferences)
                    {
                        if (reference.AdjustmentMethodType == (short)AdjustmentMethodType.New)
                        {
                            if (IsReferenceNumberExist(cmd, trans, reference.AccountCode, reference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)BusyMasterType.LegderMaster, reference.AccountCode), reference.RefNumber));

                            cmd = CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran3(), trans);
                            // The post-increment writes the current value and then advances it. If
                            // GetNextReferenceCode returned 40, two new references get 40 and 41.
                            AddInParameter(cmd, "@refCode", OleDbType.Integer, refCode++);
                            AddInParameter(cmd, "@method", OleDbType.SmallInt, (short)AdjustmentMethodType.New);
                            AddInParameter(cmd, "@type", OleDbType.SmallInt, (short)RefType.Original);
                            AddInParameter(cmd, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(cmd, "@value1", OleDbType.Double, reference.Amount);
                        }
                        else
                        {
                            if (!IsReferenceNumberExist(cmd, trans, reference.AccountCode, reference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)BusyMasterType.LegderMaster, reference.AccountCode), reference.RefNumber));

                            cmd = CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran3(), trans);
                            AddInParameter(cmd, "@refCode", OleDbType.Integer, reference.ReferenceCode);
                            AddInParameter(cmd, "@method", OleDbType.SmallInt, reference.AdjustmentMethodType);
                            // A New reference is stored as RefType.Original. Every other method is
                            // stored as RefType.New.
                            AddInParameter(cmd, "@type", OleDbType.SmallInt, (short)RefType.New);
                            AddInParameter(cmd, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(cmd, "@value1", OleDbType.Double, reference.Amount);
                        }
                        // These parameters follow the ones added in either branch, so both
                        // branches must add the same parameters in the same order.
                        AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)Tran3RecType.Voucher);
                        AddInParameter(cmd, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@masterCode1", OleDbType.Integer, reference.AccountCode);
                        AddInParameter(cmd, "@masterCode2", OleDbType.Integer, BusyUtility.ZERO);
                        AddInParameter(cmd, "@refGrp", OleDbType.Integer, BusyUtility.ZERO);
                        AddInParameter(cmd, "@srNo", OleDbType.SmallInt, reference.SerialNo);
                        // The reference dates use DBDate. mfgDate is set to the voucher date, and
                        // the due date is cut to its date part.
                        AddInParameter(cmd, "@date", OleDbType.DBDate, date);
                        AddInParameter(cmd, "@dueDate", OleDbType.DBDate, GetDatePart(reference.DueDate));
                        AddInParameter(cmd, "@status", OleDbType.SmallInt, (short)RefStatus.NotAdjusted);
                        AddInParameter(cmd, "@itemSrNo", OleDbType.SmallInt, BusyUtility.ZERO);
                        AddInParameter(cmd, "@mfgDate", OleDbType.DBDate, date);
                        AddInParameter(cmd, "@cm1", OleDbType.Integer, BusyUtility.ZERO);
                        ExecuteQuery(cmd);
                    }
                }
                #endregion

                if (config2.B47)
                {
                    // The checklist row is written only when config2.B47 is set. Its creation time
                    // is the current clock time, not the voucher time, and it records the voucher
                    // amount and the device.
                    cmd = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), trans);
                    AddInParameter(cmd, "@objectType", OleDbType.SmallInt, (short)BusyObjectType.Voucher);
                    AddInParameter(cmd, "@actionType", OleDbType.SmallInt, (short)BusyActionType.NewAdd);
                    AddInParameter(cmd, "@vchCode", OleDbType.BigInt, vchCode);
                    AddInParameter(cmd, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(cmd, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(cmd, "@mainQty", OleDbType.Double, BusyUtility.ZERO);
                    AddInParameter(cmd, "@vchAltQty", OleDbType.Double, BusyUtility.ZERO);
                    AddInParameter(cmd, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(cmd, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(cmd, "@computerName", OleDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(cmd);
                }

                #region Insert data into PeddleVoucher table
                // The sync row stores vchCode as sId, next to the type, UID, MID and username that
                // the duplicate check at the top looks up on a later resubmission.
                cmd = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), trans);
                AddInParameter(cmd, "@createdOn", OleDbType.Date, DateTime.Now);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(cmd, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(cmd, "@sId", OleDbType.Integer, vchCode);
                AddInParameter(cmd, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(cmd, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(cmd, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(cmd);
                #endregion

                // The voucher is committed before notifying, so a failed notification cannot roll
                // it back.
                DropCommand(cmd, false);
                // Clearing cmd and trans stops the finally block from dropping the command or
                // ending the transaction a second time.
                cmd = null;
                EndTransaction(trans, true, true);
                trans = null;

                // These values are written back only after the commit. On the duplicate path only
                // Code is set.
                voucherToSync.Code = vchCode;
                voucherToSync.Number = vchNo;
                voucherToSync.CurrencyName = config2.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The notification is sent after the commit. If it throws, the voucher stays saved.
                if (notificationConfiguration != null)
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
            finally
            {
                // This runs on success, on the duplicate return and on exceptions, and cmd is null
                // on the first two. After an exception, the last command is dropped and the open
                // transaction is ended with tranSuccess, which is still false.
                DropCommand(cmd, false);
                // After the commit and on the early duplicate return, trans is null here.
                EndTransaction(trans, tranSuccess, true);
            }
        }
    }
}
