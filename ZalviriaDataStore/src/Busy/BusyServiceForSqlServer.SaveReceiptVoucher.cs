/*
 * Saves a receipt voucher into the SQL Server database for the voucher's financial year.
 * SaveReceiptVoucher resolves the financial year from the voucher date, points the connection at
 * that year's database and upgrades it, then returns early if the same voucher was already synced.
 * It checks the series, party, cheque date and receipt accounts, builds the posting lines and
 * picks a voucher number, all before a transaction is opened. Inside one transaction it writes the
 * header, narration, posting lines with folio and daily-sum updates, cost-centre lines, bill
 * references, an optional approval entry and the sync record. The finally block ends the
 * transaction with a commit flag, and a notification is sent only after a commit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Results go back through voucherToSync, whose Code, Number, CurrencyName and TypeName are
        /// set on success. On the already-synced path only Code is set. Every validation failure
        /// throws before any row is written, and the exception passes out after the finally block
        /// runs.
        /// </summary>
        public void SaveReceiptVoucher(EDSReceiptVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            SqlTransaction transaction = null;
            // Set to true only as the last step of the try block, so any exception along the way
            // leaves it false and the transaction is ended without committing.
            Boolean commitTransaction = false;
            SqlCommand cmd = null;

            try
            {
                // The financial year is read before the connection string is switched, so it comes
                // from whatever database the connection pointed at on entry.
                var financialYear      = GetFinancialYear();
                var yearStart          = GetFinancialYearStartDate(financialYear);

                // A date outside the resolved year stops the save here, before the connection is
                // switched or the database is upgraded.
                if (!BusyUtility.ValidateFinancialYear(yearStart, voucherToSync.Date))
                {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                // This month offset is added to a folio column type below to pick the per-month
                // folio column for each posted amount.
                var financialMonth = BusyUtility.GetFinancialMonth(yearStart, voucherToSync.Date);

                // Every later lookup, insert and update runs against the year-specific database
                // chosen here, so this call must stay ahead of them.
                SetConnectionString(GetDatabase(financialYear));

                UpgradeDatabase();

                //Caution -> "Bypass voucher check process if it is already exist"

                long voucherCode;

                // This makes a retried sync a no-op. A sync record matching the same type, UID,
                // MID and username, whose voucher also still exists, only copies the stored code
                // back and returns. No transaction is started on this path, and commitTransaction
                // stays false, so no notification goes out. If the sync record exists but the
                // voucher is gone, the save continues as new.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    if (IsVoucherExist((byte)voucherToSync.Type, voucherCode))
                    {
                        voucherToSync.Code = voucherCode;
                        return;
                    }
                }

                var companyConfiguration = GetCompanyConfiguration(5);

                if (!IsMasterExist((int)MasterType.Series, voucherToSync.SeriesCode))
                {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }

                if (!IsMasterExist((int)MasterType.Account, voucherToSync.PartyCode))
                {
                    throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }

                // The cheque-date check runs only when companyConfiguration.B81 is set; otherwise
                // any cheque date is accepted.
                if (companyConfiguration.B81 && !IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date))
                {
                    throw new Exception(String.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.", Company.Code, voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));
                }

                // A voucher needs at least one receipt line; a null or empty list is rejected
                // rather than saving a voucher with only the party line.
                if (voucherToSync.Receipts == null || voucherToSync.Receipts.Count <= 0)
                {
                    throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }

                var accounts = new List<EDSAccount>();

                // Receipt lines are negated and the party line carries the positive total. For
                // example, a party amount of 500 with cash 300 and cheque 200 gives lines of -300,
                // -200 and +500. Each receipt account must already exist or the whole save is
                // rejected.
                foreach (var receiptAccount in voucherToSync.Receipts)
                {
                    if (!IsMasterExist((int)MasterType.Account, receiptAccount.Code))
                    {
                        throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, receiptAccount.Code));
                    }

                    var voucherAccount = new EDSAccount();
                    voucherAccount.Code = receiptAccount.Code;
                    voucherAccount.Amount = receiptAccount.Amount * -1;
                    // When B26 is set, receipt serials shift up by one to leave serial 1 for the
                    // party line; receipt serials 1 and 2 become 2 and 3.
                    voucherAccount.SerialNo = (companyConfiguration.B26) ? receiptAccount.SerialNo + 1 : receiptAccount.SerialNo;
                    voucherAccount.ShortNarration = receiptAccount.ShortNarration ?? string.Empty;
                    accounts.Add(voucherAccount);
                }

                var partyAccount = new EDSAccount();
                partyAccount.Code = voucherToSync.PartyCode;
                partyAccount.Amount = voucherToSync.Amount;
                partyAccount.ShortNarration = string.Empty;

                // With B26 the party line goes first with serial 1. Without it, the party line
                // goes last with serial Receipts.Count + 1, so two receipts give the party serial
                // 3. Later steps rely on this order, because accounts[0] feeds the header's
                // masterCode1.
                if (companyConfiguration.B26)
                {
                    partyAccount.SerialNo = 1;
                    accounts.Insert(0, partyAccount);
                }
                else
                {
                    partyAccount.SerialNo = voucherToSync.Receipts.Count + 1;
                    accounts.Add(partyAccount);
                }

                var seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var numberingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // The voucher code is taken before the transaction begins and is used as the key
                // for every row written below.
                var vchCode = GetNextVoucherCode();
                var autoVchNo = 0;
                var vchNo = string.Empty;

                // A value of 1 draws the next automatic number from the series and formats it. A
                // value of 2 uses the caller's number and rejects a duplicate. Any other value
                // leaves vchNo empty and autoVchNo zero.
                switch (numberingConfiguration.I1)
                {
                    case 1: //auto
                        {
                            autoVchNo = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, Convert.ToByte(numberingConfiguration.I2));
                            vchNo = BusyUtility.GetVoucherNumber(numberingConfiguration, autoVchNo);
                            break;
                        }
                    case 2: //manual
                        {
                            vchNo = voucherToSync.Number;
                            if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, vchNo))
                            {
                                throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, vchNo));
                            }
                            break;
                        }
                }

                var creationTime = GetTimePart(voucherToSync.Date);
                var creationDate = GetDatePart(voucherToSync.Date);
                var minDate = GetMinDate();

                // All inserts and updates from here on are passed this transaction, so they commit
                // or roll back together.
                transaction = BeginTransaction();

                //Insert master data into voucher table
                cmd = CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran1(), transaction);
                AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
                AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
                AddInParameter(cmd, "@autoVchNo", SqlDbType.Int, autoVchNo);
                AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                // Without B26 the header's masterCode1 is the first receipt account, because the
                // party line was appended at the end. With B26 it is 0.
                AddInParameter(cmd, "@masterCode1", SqlDbType.Int, (companyConfiguration.B26) ? 0 : accounts[0].Code);
                AddInParameter(cmd, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(cmd, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(cmd, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);

                // A post-dated cheque stores its cheque date in this column; every other cheque
                // type stores the minimum date.
                if (voucherToSync.ChequeType == DSChequeType.PostDated)
                {
                    AddInParameter(cmd, "@stockUpdationDate", SqlDbType.DateTime, voucherToSync.ChequeDate);
                }
                else
                {
                    AddInParameter(cmd, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
                }

                AddInParameter(cmd, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(cmd, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@creationTime", SqlDbType.DateTime, creationTime);
                AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, creationDate);
                ExecuteQuery(cmd);

                //Insert narration into vchOtherInfo table
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    // This row is written only when a narration is present; a null or empty
                    // narration adds no row for the voucher.
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
                    AddInParameter(cmd, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(cmd, "@date", SqlDbType.DateTime, minDate);
                    ExecuteQuery(cmd);
                }

                //Upload Signature
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B116)
                {
                    // The signature is written only when it is not blank and B116 is set. It
                    // receives seriesConfiguration.C23 and the voucher number, so the stored image
                    // is tied to the number chosen above.
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, vchNo);
                }

                //insert master data into tran2 table.
                foreach (var account in accounts)
                {
                    var accountData = account;

                    // Each posting line gets its own tran2 row, then a folio update and a
                    // daily-sum update. All three use the signed amount from the account list.
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran2(), transaction);
                    if (voucherToSync.ChequeType == DSChequeType.PostDated)
                    {
                        // The record type depends only on the cheque type: 5 for a post-dated
                        // cheque and 1 otherwise, the same for every line of the voucher.
                        AddInParameter(cmd, "@recType", SqlDbType.SmallInt, (short)5);
                    }
                    else
                    {
                        AddInParameter(cmd, "@recType", SqlDbType.SmallInt, (short)1);
                    }

                    AddInParameter(cmd, "@tranType", SqlDbType.SmallInt ,voucherToSync.ChequeType);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
                    AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
                    AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(cmd, "@masterCode1", SqlDbType.Int, accountData.Code);
                    AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, accountData.SerialNo);
                    AddInParameter(cmd, "@shortNarration", SqlDbType.VarChar, accountData.ShortNarration ?? string.Empty);
                    AddInParameter(cmd, "@value1", SqlDbType.Float, accountData.Amount);
                    // Cash flow holds only positive amounts. In the 500 example, the +500 party
                    // line stores 500 and the -300 and -200 receipt lines store 0.
                    AddInParameter(cmd, "@cashFlow", SqlDbType.Float, (accountData.Amount > 0) ? accountData.Amount : 0);
                    AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, creationDate);
                    ExecuteQuery(cmd); 

                    var masters = new List<long>();

                    // The folio update covers the codes returned by GetParentGrouplist plus the
                    // account's own code, all in a single statement whose IN-style list is
                    // formatted into the query text.
                    masters = GetParentGrouplist(accountData.Code, 0, transaction);
                    masters.Add(accountData.Code);

                    // The sign picks the column and the magnitude is added. A +500 line in month
                    // offset 3 targets AdjustmentCredit + 3 and adds 500, while a -300 line
                    // targets AdjustmentDebit + 3 and also adds 300.
                    var folio = (accountData.Amount > 0 ? (int)FolioColumnType.AdjustmentCredit : (int)FolioColumnType.AdjustmentDebit) + financialMonth;

                    cmd = CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folio, string.Join(",", masters)), transaction);
                    AddInParameter(cmd, "@value", SqlDbType.Float, Math.Abs(accountData.Amount));
                    ExecuteQuery(cmd);

                    // Daily sums hold one row per account and date. An existing row is updated and
                    // a missing one is inserted. The query text is chosen from the signed amount,
                    // but the parameter always carries its absolute value.
                    if (CheckAccountingEnteryExistInDailySum(account.Code, creationDate, transaction))
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(accountData.Amount), transaction);
                        AddInParameter(cmd, "@amount", SqlDbType.Float, Math.Abs(accountData.Amount));
                        AddInParameter(cmd, "@masterCode1", SqlDbType.Int, accountData.Code);
                        AddInParameter(cmd, "@date", SqlDbType.Date, creationDate);
                        ExecuteQuery(cmd);
                    }
                    else
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(accountData.Amount), transaction);
                        AddInParameter(cmd, "@masterCode1", SqlDbType.Int, accountData.Code);
                        AddInParameter(cmd, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(cmd, "@masterType", SqlDbType.Int, (int)MasterType.Account);
                        AddInParameter(cmd, "@date", SqlDbType.Date, creationDate);
                        AddInParameter(cmd, "@amount", SqlDbType.Float, Math.Abs(accountData.Amount));
                        ExecuteQuery(cmd);
                    }
                }

                #region "Cost Centre"

                // Cost-centre lines update the cost centre's own folio, not the folio of the
                // account they belong to.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Cost-centre lines are written to tran5 and their folios updated, but unlike
                    // account lines they get no daily-sum entry.
                    foreach (var costCentre in voucherToSync.CostCentre)
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
                        AddInParameter(cmd, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter(cmd, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, creationDate);
                        AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
                        AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(cmd, "@value1", SqlDbType.Float, costCentre.Amount);
                        AddInParameter(cmd, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(cmd);

                        var costCentreMasters = new List<long>();

                        costCentreMasters = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        costCentreMasters.Add(costCentre.CostCentreCode);

                        // The column is chosen the same way as for account lines: a positive
                        // amount selects the credit column and any other amount the debit column,
                        // both offset by the financial month.
                        var costCentreFolio = (costCentre.Amount > 0 ? (int)FolioColumnType.AdjustmentCredit : (int)FolioColumnType.AdjustmentDebit) + financialMonth;

                        cmd = CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), costCentreFolio, string.Join(",", costCentreMasters)), transaction);
                        AddInParameter(cmd, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        ExecuteQuery(cmd);
                    }
                }

                #endregion

                #region "Bill Wise Adjestment"

                // One starting code is fetched per voucher and advanced locally for each new
                // reference, so two new references with a starting code of 40 get codes 40 and 41.
                var referenceCode = GetNextReferenceCode();

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var reference in voucherToSync.AccountReferences)
                    {
                        // Method 1 creates a new reference, so its number must not exist yet. It
                        // is saved with type 1 and the next local reference code.
                        if (reference.AdjustmentMethodType == 1)
                        {

                            if (IsReferenceNumberExist(cmd, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((int)MasterType.Account, reference.AccountCode), reference.RefNumber));
                            }

                            cmd = CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran3(), transaction);
                            AddInParameter(cmd, "@refCode", SqlDbType.Int, referenceCode++);
                            AddInParameter(cmd, "@method", SqlDbType.SmallInt, (short)1);
                            AddInParameter(cmd, "@type", SqlDbType.SmallInt, 1);
                            AddInParameter(cmd, "@No", SqlDbType.VarChar, reference.RefNumber);
                            AddInParameter(cmd, "@value1", SqlDbType.Float, reference.Amount);
                        }
                        else
                        {
                            // Any other method adjusts against an existing reference, so the
                            // number must already exist. It reuses the caller's ReferenceCode and
                            // method and is saved with type 2.
                            if (!IsReferenceNumberExist(cmd, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((int)MasterType.Account, reference.AccountCode), reference.RefNumber));
                            }

                            cmd = CreateCommand(QueryHelperForSqlServer.InsertReceiptIntoTran3(), transaction);
                            AddInParameter(cmd, "@refCode", SqlDbType.Int, reference.ReferenceCode);
                            AddInParameter(cmd, "@method", SqlDbType.SmallInt, reference.AdjustmentMethodType);
                            AddInParameter(cmd, "@type", SqlDbType.SmallInt, 2);
                            AddInParameter(cmd, "@No", SqlDbType.VarChar, reference.RefNumber);
                            AddInParameter(cmd, "@value1", SqlDbType.Float, reference.Amount);
                        }

                        // These parameters are common to both branches and are added to whichever
                        // command the branch just created, before it runs.
                        AddInParameter(cmd, "@recType", SqlDbType.SmallInt, (short)1);
                        AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
                        AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@masterCode1", SqlDbType.Int, reference.AccountCode);
                        AddInParameter(cmd, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(cmd, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, reference.SerialNo);
                        AddInParameter(cmd, "@date", SqlDbType.DateTime, creationDate);
                        // Only the date part of the due date is stored, which matches the creation
                        // date passed beside it.
                        AddInParameter(cmd, "@dueDate", SqlDbType.DateTime, GetDatePart(reference.DueDate));
                        AddInParameter(cmd, "@status", SqlDbType.SmallInt, 2);
                        AddInParameter(cmd, "@balance1", SqlDbType.Float, 0d);
                        AddInParameter(cmd, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(cmd, "@mfgDate", SqlDbType.DateTime, creationDate);
                        AddInParameter(cmd, "@cm1", SqlDbType.Int, 0);
                        ExecuteQuery(cmd);
                    }
                }

                #endregion

                //Insert voucher into approval check list.
                if (companyConfiguration.B47)
                {
                    // The approval checklist entry is written only when B47 is set. It records the
                    // voucher amount and the caller's device, with zero quantities and empty
                    // notes.
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    AddInParameter(cmd, "@objectType", SqlDbType.SmallInt, 2);
                    AddInParameter(cmd, "@actionType", SqlDbType.SmallInt, 1);
                    AddInParameter(cmd, "@vchCode", SqlDbType.BigInt, vchCode);
                    AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(cmd, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(cmd, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter(cmd, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter(cmd, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(cmd, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(cmd, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(cmd);
                }

                // This sync record stores the same type, UID, MID and username that the early
                // check looks up, together with the new voucher code. A later retry of the same
                // voucher can then return at that check instead of saving it again.
                cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(cmd, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(cmd, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(cmd, "@sId", SqlDbType.Int, vchCode);
                AddInParameter(cmd, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(cmd, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(cmd, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(cmd);

                // The caller's object is filled in while still inside the try block. If an
                // exception is thrown before this point, it keeps its incoming values, apart from
                // Code on the early-return path.
                voucherToSync.Code = vchCode;
                voucherToSync.Number = vchNo;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // This is reached only after every write above has succeeded, so it is the single
                // point that decides the transaction is ended with a commit.
                commitTransaction = true;
            }
            finally
            {
                // This runs on success, on failure and on the early return alike. On the early
                // return, both cmd and transaction are still null here.
                DropCommand(cmd);
                EndTransaction(transaction, commitTransaction);
            }

            // When the sync record already matched and the method returned early,
            // commitTransaction is false, so no second notification goes out. A null
            // notificationConfiguration also skips the send.
            if (commitTransaction && notificationConfiguration != null)
            {
                // The notification runs only after the commit, so a failure here leaves the
                // voucher saved.
                SendSmsOrEmail<EDSReceiptVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
        }
    }
}
