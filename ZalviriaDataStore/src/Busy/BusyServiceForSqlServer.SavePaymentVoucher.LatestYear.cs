/*
 * Records one payment voucher in the company's database for the voucher's financial year. The
 * voucher date is first checked against that year, the connection is switched to the year's
 * database and upgraded, and the method returns early if a peddle record already points to an
 * existing voucher. Next the masters are checked and the list of lines is built, with the party
 * line holding the negated voucher amount. A voucher code and number are then taken, and one
 * transaction writes the header, narration, lines, folio totals, daily sums, cost centres,
 * references, checklist and peddle link. A flag set only at the end of the try decides how the
 * finally block ends the transaction, and notification happens only after that.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Busy;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Failed checks throw plain Exception messages prefixed with the company code. On success,
        /// or on the duplicate early return, the caller's voucherToSync object is changed. A null
        /// notificationConfiguration skips the SMS or email step.
        /// </summary>
        public void SavePaymentVoucher(EDSPaymentVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These are declared outside the try so the finally block can always reach them, even
            // when an exception comes before they are assigned and they are still null.
            SqlTransaction transaction = null;
            // This stays false unless the last statement of the try runs, so any throw, and the
            // early duplicate return, reach EndTransaction with false.
            var isTransactionCommited = false;
            SqlCommand command = null;
            try
            {
                #region Validation

                // The year's start date drives both the date check here and the month offset used
                // later for folio columns.
                var financialYear = GetFinancialYear();
                var financialYearStartDate = GetFinancialYearStartDate(financialYear);
                if (BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date) == false)
                {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                // The month offset is added to a folio base column. With an offset of 3, a debit
                // line updates column BusyFolioColumn.DrAmount + 3.
                var financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                #endregion

                // This must run before every later query, because the masters, codes and all
                // inserts come from the selected year's database.
                SetConnectionString(GetDatabase(financialYear));

                UpgradeDatabase();

                // This check keeps a re-sent voucher from being written twice. If a peddle record
                // for this Type, UID, MID and Username maps to a voucher that still exists, its
                // code is copied back and the method returns before any transaction starts.
                // Because the flag stays false, no notification is sent. If the peddle record
                // exists but the voucher does not, a new voucher is created.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    var voucherID = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, voucherID))
                    {
                        voucherToSync.Code = voucherID;
                        return;
                    }
                }

                #region Validation

                // The company flags B26, B81, B116, B47 and the value C1 all come from this one
                // read.
                var busyConfiguration = GetCompanyConfiguration(BusyGroupType.CompanyInformation);

                if (IsMasterExist(BusyMasterType.Series, voucherToSync.SeriesCode) == false)
                {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }

                if (IsMasterExist(BusyMasterType.Account, voucherToSync.PartyCode) == false)
                {
                    throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }

                // The cheque date is checked only when B81 is set. Otherwise any cheque date is
                // accepted.
                if (busyConfiguration.B81 && IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date) == false)
                {
                    throw new Exception(String.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.", Company.Code, voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));
                }

                // Rejecting an empty Payments list means the accounts list always holds the
                // payment lines plus the party line.
                if (voucherToSync.Payments == null || voucherToSync.Payments.Count <= 0)
                {
                    throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }

                #endregion

                #region Fill Accounts List

                var accounts = new List<EDSAccount>();
                EDSAccount account;
                foreach (var amount in voucherToSync.Payments)
                {
                    // Each payment account is checked before anything is written, so the first
                    // missing master stops the whole save.
                    if (IsMasterExist(BusyMasterType.Account, amount.Code) == false)
                    {
                        throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, amount.Code));
                    }

                    account = new EDSAccount();
                    account.Code = amount.Code;
                    account.Amount = amount.Amount;
                    // With B26 set, each serial moves up by one to leave serial 1 free for the
                    // party line placed at the front. For example, payment serials 1 and 2 become
                    // 2 and 3.
                    account.SerialNo = busyConfiguration.B26 ? amount.SerialNo + 1 : amount.SerialNo;
                    account.ShortNarration = (amount.ShortNarration ?? String.Empty);
                    accounts.Add(account);
                }

                var lastAccount = new EDSAccount();
                lastAccount.Code = voucherToSync.PartyCode;
                // The party line holds the negated voucher total; for example, an Amount of 500
                // gives -500. That sign later sends it to the credit folio column and gives it a
                // cashFlow of 0.
                lastAccount.Amount = voucherToSync.Amount * (-1);
                lastAccount.ShortNarration = String.Empty;
                // Without B26 the party line is appended with serial Count + 1. For example, two
                // payments give the party line serial 3 at the end of the list.
                if (busyConfiguration.B26)
                {
                    lastAccount.SerialNo = 1;
                    accounts.Insert(0, lastAccount);
                }
                else
                {
                    lastAccount.SerialNo = voucherToSync.Payments.Count + 1;
                    accounts.Add(lastAccount);
                }

                #endregion

                // Two configuration groups of the same series are read. Printing supplies C23 for
                // the signature image, and VoucherNumberSetting supplies I1 and I2 for numbering.
                var seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, BusyGroupType.Printing);
                var locationSetting = GetSeriesConfiguration(voucherToSync.SeriesCode, BusyGroupType.VoucherNumberSetting);

                // The voucher code, and any auto number, are taken here, before the transaction
                // begins.
                var voucherCode = GetNextVoucherCode();
                var voucherAutoNumber = 0;
                var voucherNumber = String.Empty;
                // When I1 is 1, a number is generated from the series, the date and I2. When I1 is
                // 2, the caller's Number is used and must not already exist for this series and
                // type. Any other value leaves the number empty and the auto number 0.
                switch (locationSetting.I1)
                {
                    case 1:
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, locationSetting.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(locationSetting, voucherAutoNumber);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }

                // The header stores both the time part and the date part. Every other row uses
                // only the date part.
                var time = GetTimePart(voucherToSync.Date);
                var date = GetDatePart(voucherToSync.Date);
                // The narration row gets this minimum date rather than the voucher date.
                var defaultGroupDate = GetMinDate();

                //Begin Transaction...
                transaction = BeginTransaction();

                //Master (*)
                command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran1(), transaction);
                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, voucherAutoNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                // Without B26, accounts[0] is the first payment line, because the party line was
                // appended at the end. With B26 the header gets 0 instead.
                AddInParameter(command, "@masterCode1", SqlDbType.Int, busyConfiguration.B26 ? 0 : accounts[0].Code);
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);
                // A post-dated cheque stores its cheque date in the header, and each line below
                // gets the Pending record type. Every other cheque type uses the minimum date and
                // Normal.
                if (voucherToSync.ChequeType == DSChequeType.PostDated)
                {
                    AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, voucherToSync.ChequeDate);
                }
                else
                {
                    AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
                }
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, time);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, date);
                ExecuteQuery(command);

                //Other Info (*)
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? String.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, defaultGroupDate);
                    ExecuteQuery(command);
                }

                #region Signature (*)

                // The image is saved only when a signature is present and B116 is set. The file is
                // named by series setting C23 and the voucher number, not the voucher code.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && busyConfiguration.B116)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }

                #endregion

                // These working variables are reused by both the line loop and the cost-centre
                // loop.
                List<long> accountParents;
                int folioColumn;
                long referenceCode;
                // Each line, including the party line, gets its own row, a folio update and a
                // daily-sum entry, all inside the transaction.
                foreach (var item in accounts)
                {
                    account = item;

                    command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran2(), transaction);
                    if (voucherToSync.ChequeType == DSChequeType.PostDated)
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, RecordType.Pending);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, RecordType.Normal);
                    }
                    AddInParameter(command, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, account.SerialNo);
                    AddInParameter(command, "@shortNarration", SqlDbType.VarChar, account.ShortNarration ?? String.Empty);
                    AddInParameter(command, "@value1", SqlDbType.Float, account.Amount);
                    // Only positive amounts count as cash flow. For example, 500 gives 500, and
                    // the party line's -500 gives 0.
                    AddInParameter(command, "@cashFlow", SqlDbType.Float, account.Amount > 0 ? account.Amount : 0);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, date);
                    ExecuteQuery(command);

                    #region Update Balances, Folios, Reference & Cost

                    //Update Balances
                    accountParents = null;
                    // The account's own code is added to its parent groups so that one UPDATE
                    // raises the totals of the account and of every group above it.
                    accountParents = GetParentGrouplist(account.Code, 0, transaction);
                    accountParents.Add(account.Code);

                    //Update Folios
                    folioColumn = (account.Amount > 0 ? BusyFolioColumn.DrAmount : BusyFolioColumn.CrAmount) + financialMonth;
                    // The column number and the comma-joined code list are formatted into the SQL
                    // text; only the amount is passed as a parameter.
                    command = CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioColumn, String.Join(",", accountParents)), transaction);
                    AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(account.Amount));
                    ExecuteQuery(command);

                    #region Accounting Entery (Use for Reports only)

                    // A daily-sum row is kept per account and date. An existing row is updated,
                    // and otherwise one is inserted. Both query texts are built from the signed
                    // amount, while the parameter carries the absolute value.
                    if (CheckAccountingEnteryExistInDailySum(account.Code, date, transaction))
                    {
                        command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.Amount), transaction);
                        AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(account.Amount));
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                        AddInParameter(command, "@date", SqlDbType.Date, date);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum((account.Amount)), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                        // Account entries in the daily sum carry no second master code.
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@masterType", SqlDbType.Int, BusyMasterType.Account);
                        AddInParameter(command, "@date", SqlDbType.Date, date);
                        AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(account.Amount));
                        ExecuteQuery(command);
                    }

                    #endregion

                    #endregion
                }

                //Cost Centre (O)
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var item in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, item.CostCentreCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, item.AccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, date);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", SqlDbType.Float, item.Amount);
                        AddInParameter(command, "@shortNarration", SqlDbType.VarChar, item.ShortNarration ?? String.Empty);
                        ExecuteQuery(command);

                        #region Update Balances & Folios

                        //Update Balances
                        accountParents = null;
                        // Cost centre amounts roll up into the folios of the cost centre and
                        // its groups the same way as the voucher lines.
                        accountParents = GetParentGrouplist(item.CostCentreCode, 0, transaction);
                        // As with the lines, the cost centre's own code joins its parent list so
                        // that it is updated along with its groups.
                        accountParents.Add(item.CostCentreCode);

                        //Update Folios
                        folioColumn = (item.Amount > 0 ? BusyFolioColumn.DrAmount : BusyFolioColumn.CrAmount) + financialMonth;
                        command = CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioColumn, String.Join(",", accountParents)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(item.Amount));
                        ExecuteQuery(command);

                        #endregion
                    }
                }

                #region Reference (O)

                // A new reference code is fetched once. Each new reference takes the next value,
                // so with a fetched code of 40, two new references in this voucher get 40 and 41.
                referenceCode = GetNextReferenceCode();
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var item in voucherToSync.AccountReferences)
                    {
                        // With method 1 the reference number must not already exist for the
                        // account, and the row gets type 1 and a freshly allocated code. Any other
                        // method must match an existing reference number and reuses the item's
                        // ReferenceCode with type 2.
                        if (item.AdjustmentMethodType == 1)
                        {
                            if (IsReferenceNumberExist(command, transaction, item.AccountCode, item.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName(BusyMasterType.Account, item.AccountCode), item.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, 1);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 1);
                            AddInParameter(command, "@No", SqlDbType.VarChar, item.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, item.Amount);
                        }
                        else
                        {
                            if (IsReferenceNumberExist(command, transaction, item.AccountCode, item.RefNumber) == false)
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName(BusyMasterType.Account, item.AccountCode), item.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, item.ReferenceCode);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, item.AdjustmentMethodType);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 2);
                            AddInParameter(command, "@No", SqlDbType.VarChar, item.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, item.Amount);
                        }

                        //Common
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, RecordType.Normal);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, item.AccountCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.DateTime, date);
                        AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(item.DueDate));
                        AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
                        AddInParameter(command, "@balance1", SqlDbType.Float, 0d);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", SqlDbType.DateTime, date);
                        AddInParameter(command, "@cm1", SqlDbType.Int, 0);
                        ExecuteQuery(command);
                    }
                }

                #endregion

                #region CheckList (O)

                // A checklist entry is written only when B47 is set. It is stamped with the
                // current clock time, not the voucher date.
                if (busyConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, BusyObjectType.Voucher);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, BusyActionType.Create);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(command, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(command);
                }

                #endregion

                //Peddle Voucher (*)
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? String.Empty);
                ExecuteQuery(command);

                #region Fill Values For Email & SMS

                // These values are written back to the caller's object, so both the caller and the
                // notification below see the generated code and number.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = busyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                #endregion

                // This is the last statement of the try, so the flag is true only when every step
                // before it has succeeded without throwing.
                isTransactionCommited = true;
            }
            finally
            {
                // The last command is dropped, and EndTransaction gets the flag. This runs on
                // success, on an exception and on the early duplicate return, when the transaction
                // is still null.
                DropCommand(command, false);
                EndTransaction(transaction, isTransactionCommited, true);
            }

            // This is also skipped on the early duplicate return and on any exception, because the
            // flag is false in those cases.
            if (isTransactionCommited && notificationConfiguration != null)
            {
                // The notification is sent only after the voucher has been committed.
                SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
        }
    }
}
