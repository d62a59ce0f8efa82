/*
 * Saves a credit note voucher that arrives as an EDSCreditNoteVoucher into the company's Access
 * database for the voucher's financial year, and writes the new voucher code and number back onto
 * that object. The year is resolved and the connection switched first, then a record keyed by
 * type, UID, MID and username lets a resent voucher return the code it already has instead of
 * being written again. All masters, series and numbering rules are checked before a transaction is
 * opened. Inside it the voucher header, account lines with their folio and daily sums, cost
 * centres, bill references, checklist and that record are inserted.
 */
namespace Zalviria.Data.Store.Busy
{
    using Zalviria.Data.Access;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Resources;
    using Zalviria.Win.Core;
    using Zalviria.Win.Core.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.Linq;

    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Throws an Exception on any failed check, and the finally block then ends the transaction
        /// without the commit flag. On a resent voucher it only sets voucherToSync.Code and
        /// returns. On success voucherToSync.Code, Number, CurrencyName and TypeName are filled in
        /// for the caller.
        /// </summary>
        public void SaveCreditNoteVoucher(EDSCreditNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Stays null until the transaction is begun just before the header insert, so failures
            // during validation reach EndTransaction with no transaction.
            OleDbTransaction tran = null;
            // Set to true only after every insert has run, and passed to EndTransaction in the
            // finally block.
            bool isCommit = false;
            // Reassigned for every statement; only the last command created reaches DropCommand in
            // the finally block.
            OleDbCommand command = null;

            try
            {
                // The year bounds are worked out from the currently connected database, before the
                // connection is switched to that year's database.
                short financialYear = GetFinancialYear();

                DateTime fromDate = GetFinancialYearStartDate(financialYear);
                DateTime toDate = GetFinancialYearEndDate(fromDate);

                // A voucher dated outside fromDate to toDate is rejected before anything is read
                // from or written to the year's database.
                if (!BusyUtility.ValidateFinancialYear(fromDate, toDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, fromDate.ToString(LocalResources.DateFormat), toDate.ToString(LocalResources.DateFormat)));
                }

                // The voucher's month position within the financial year, as GetFinancialMonth
                // computes it, is added to the folio column number for every account and cost
                // centre line further down.
                int month = BusyUtility.GetFinancialMonth(fromDate, voucherToSync.Date);

                // Read before the connection switch; its B2 flag decides whether account lines go
                // to the Shadow or the Normal book.
                BusyConfiguration seriesConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (int)VoucherType.CreditNote);

                // From here on every check and insert runs against the database for the voucher's
                // financial year, upgraded first by UpgradeDatabase.
                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();

                long peddleVoucherCode;

                // Looks for an earlier save of the same voucher by type, UID, MID and username, as
                // recorded by the insert at the end of this method.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleVoucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // If the recorded voucher is gone, the method carries on and saves the voucher
                    // again with a fresh code.
                    if (IsVoucherExist(voucherToSync.Type, peddleVoucherCode))
                    {
                        voucherToSync.Code = peddleVoucherCode;

                        return;
                    }
                }

                // Company inventory settings: B136 sets the approval status, B116 allows the
                // signature image, B47 turns on the checklist entry and C1 becomes the currency
                // name.
                BusyConfiguration stockConfiguration = GetCompanyConfiguration((int)ConfigurationArea.S05Inventory);

                //Check series
                if (!IsMasterExist((byte)Area.S21Series, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }

                // The header insert takes its first account from accounts[0], so at least one
                // credit note line must exist.
                if (voucherToSync.CreditNotes == null || voucherToSync.CreditNotes.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }

                List<EDSAccount> accounts = new List<EDSAccount>();

                // Every account is checked against the account masters before any write, so one
                // unknown code stops the whole voucher. Each line is copied into an EDSAccount,
                // and a null short narration becomes an empty string.
                foreach (EDSAmount account in voucherToSync.CreditNotes)
                {
                    if (!IsMasterExist((byte)Area.S02Account, account.Code))
                    {
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, account.Code));
                    }

                    EDSAccount objAccount = new EDSAccount();

                    objAccount.Code = account.Code;
                    objAccount.Amount = account.Amount;
                    objAccount.SerialNo = account.SerialNo;
                    objAccount.ShortNarration = account.ShortNarration ?? string.Empty;

                    accounts.Add(objAccount);
                }
                // stampConfiguration supplies C23 for the signature image, and
                // numberingConfiguration supplies I1 (auto or manual) and I2 for auto numbering.
                BusyConfiguration stampConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (int)SeriesArea.S01Common);
                BusyConfiguration numberingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (int)SeriesArea.S06VoucherNumbering);



                // Both codes are taken before the transaction opens. referenceCode is later handed
                // out in sequence to new bill references.
                long voucherCode = GetNextVoucherCode();
                long referenceCode = GetNextReferenceCode();


                int voucherAutoNumber = 0;
                string voucherNumber = string.Empty;

                // If I1 is neither Auto nor Manual, the voucher number stays empty and the auto
                // number stays 0.
                switch (numberingConfiguration.I1)
                {
                    case (int)AutoManual.Auto:

                        // The next auto number for the series and date is formatted into the
                        // printed voucher number by BusyUtility.GetVoucherNumber.
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, numberingConfiguration.I2);

                        voucherNumber = BusyUtility.GetVoucherNumber(numberingConfiguration, voucherAutoNumber);

                        break;

                    case (int)AutoManual.Manual:

                        // A manual number is taken from the incoming voucher, and a duplicate
                        // within the series and type is rejected.
                        voucherNumber = voucherToSync.Number;

                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }

                        break;
                }

                // The voucher date is split into a time part and a date part. The header stores
                // both, while all line tables store only the date part.
                DateTime time = GetTimePart(voucherToSync.Date);
                DateTime date = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();

                //*****************************************************
                //Start -Voucher Entry 
                //*****************************************************
                tran = BeginTransaction();

                // The transaction has just been started, and every statement from here to the end
                // carries it.
                command = CreateCommand(QueryHelperForAccess.InsertCreditNoteIntoTran1(), tran);

                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherAutoNumber);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                // The first account line stands as the voucher's main account in the header, and
                // the header amount is voucherToSync.Amount rather than a sum of the lines.
                AddInParameter(command, "@masterCode1", OleDbType.Integer, accounts[0].Code);
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@tranType", OleDbType.SmallInt, 0);
                AddInParameter(command, "@stockUpdationDate", OleDbType.Date, GetMinDate());
                AddInParameter(command, "@stamp", OleDbType.SmallInt, (int)Stamp.Available);
                //Approval status. If confuguration is to take credit note after approval then status will be 0
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, stockConfiguration.B136 ? (int)ApprovalStatus.Approved : (int)ApprovalStatus.Pending);
                AddInParameter(command, "@status", OleDbType.SmallInt, (int)EnableStatus.Enable);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", OleDbType.Date, time);
                AddInParameter(command, "@creationDate", OleDbType.Date, date);

                ExecuteQuery(command);





                // Other-info is inserted only when a narration is present, so GR number,
                // transport, station and vehicle number are saved only together with a narration.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), tran);

                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.Date, minDate);
                    AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);

                    ExecuteQuery(command);
                }


                // The signature is written through SaveImageToDisk under the voucher number
                // without being given the transaction. It is written only when the voucher carries
                // a signature and the company flag B116 is on.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && stockConfiguration.B116)
                {
                    SaveImageToDisk(voucherToSync.Signature, stampConfiguration.C23, voucherNumber);
                }

                //*****************************************************
                //END - Voucher Entry 
                //*****************************************************


                //*****************************************************
                //START - Insert Account Entry
                //*****************************************************
                foreach (EDSAccount account in accounts)
                {
                    // Each account line adds one row for the line, one folio update across its
                    // group hierarchy, and either an update or an insert in the daily sum.
                    EDSAccount objAccount = account;

                    command = CreateCommand(QueryHelperForAccess.InsertCreditNoteIntoTran2(), tran);

                    // When series flag B2 is off, account lines are recorded in the Shadow book.
                    // Bill references further down are always Normal.
                    if (!seriesConfiguration.B2)
                    {
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (int)AccountingBook.Shadow);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (int)AccountingBook.Normal);
                    }

                    AddInParameter(command, "@tranType", OleDbType.SmallInt, 0);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, objAccount.Code);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, objAccount.SerialNo);
                    AddInParameter(command, "@shortNarration", OleDbType.VarChar, objAccount.ShortNarration ?? string.Empty);
                    AddInParameter(command, "@value1", OleDbType.Double, objAccount.Amount);
                    AddInParameter(command, "@creationDate", OleDbType.Date, date);

                    ExecuteQuery(command);

                    //Update Folio Summary for account code
                    List<long> group2Hirarchy = GetParentGrouplist(objAccount.Code, 0, tran);
                    // The account itself is added after its parent groups, so one update covers
                    // all of them. For example, parents 10 and 20 and account 35 give the list
                    // "10,20,35".
                    group2Hirarchy.Add(objAccount.Code);

                    // A positive amount goes to the credit entry total column and zero or negative
                    // to the debit one, offset by month. For example, month 3 and amount -250
                    // target AccountDrEntryTotal + 3.
                    int field = ((objAccount.Amount > 0 ? (int)AccountFields.AccountCrEntryTotal : (int)AccountFields.AccountDrEntryTotal)) + month;

                    command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), field, string.Join(",", group2Hirarchy)), tran);
                    // The column already carries the sign, so only the absolute amount is added;
                    // -250 adds 250.
                    AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(objAccount.Amount));
                    ExecuteQuery(command);

                    // There is one daily sum row per account and date. An existing row is updated
                    // and a missing one is inserted with masterCode2 0 and the account master
                    // type.
                    if (CheckAccountingEnteryExistInDailySum(objAccount.Code, date, tran))
                    {
                        // The signed amount goes to the query builder while the bound parameter is
                        // its absolute value, as in the folio update.
                        command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(objAccount.Amount), tran);

                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(objAccount.Amount));
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, objAccount.Code);
                        AddInParameter(command, "@date", OleDbType.Date, date);

                        ExecuteQuery(command);
                    }
                    else
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(objAccount.Amount), tran);

                        AddInParameter(command, "@masterCode1", OleDbType.Integer, objAccount.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@masterType", OleDbType.Integer, (byte)Area.S02Account);
                        AddInParameter(command, "@date", OleDbType.Date, date);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(objAccount.Amount));

                        ExecuteQuery(command);
                    }
                }
                //*****************************************************
                //END - Insert Account Entry
                //*****************************************************


                //*****************************************************
                //START - Insert Cost Centre Entry
                //*****************************************************
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each cost centre row is linked to its account through masterCode2. Its group
                    // hierarchy folio totals are updated with the same credit or debit column rule
                    // as accounts, but no daily sum is kept.
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), tran);

                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, date);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);

                        ExecuteQuery(command);

                        //Update Folio Summary for cost centre code
                        List<long> group2Hirarchy = GetParentGrouplist(costCentre.CostCentreCode, 0, tran);
                        group2Hirarchy.Add(costCentre.CostCentreCode);

                        int field = ((costCentre.Amount > 0 ? (int)AccountFields.AccountCrEntryTotal : (int)AccountFields.AccountDrEntryTotal)) + month;

                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), field, string.Join(",", group2Hirarchy)), tran);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }
                //*****************************************************
                //END - Insert Cost Centre Entry
                //*****************************************************

                //*****************************************************
                //START - Insert Account Reference Entry
                //*****************************************************
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    // Each bill reference is checked against the references already kept for its
                    // account, and the check must pass before its row is inserted.
                    foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
                    {
                        //If new
                        if (accountReference.AdjustmentMethodType == (short)AdjustmentDetail.New)
                        {
                            //Check account bill wise
                            if (IsReferenceNumberExist(command, tran, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)Area.S02Account, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForAccess.InsertCreditNoteVoucherIntoTran3(), tran);

                            AddInParameter(command, "@refCode", OleDbType.Integer, referenceCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, (int)AdjustmentMethodType.New);
                            AddInParameter(command, "@type", OleDbType.SmallInt, (int)AdjustmentDetails.AccountReference.Reference);
                            AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        else
                        {
                            //Check account bill wise
                            if (!IsReferenceNumberExist(command, tran, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                // For any other method the reference must already exist, and the
                                // row reuses the incoming ReferenceCode and method with type
                                // VoucherNo.
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)Area.S02Account, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForAccess.InsertCreditNoteVoucherIntoTran3(), tran);

                            AddInParameter(command, "@refCode", OleDbType.Integer, accountReference.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, accountReference.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, (int)AdjustmentDetails.AccountReference.VoucherNo);
                            AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
                        }

                        // These parameters are common to both branches and are added after the
                        // branch-specific ones on the same command.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (int)AccountingBook.Normal);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, accountReference.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter(command, "@date", OleDbType.DBDate, date);
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(accountReference.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, (int)EnableStatus.Enable);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, date);
                        AddInParameter(command, "@cm1", OleDbType.Integer, 0);

                        ExecuteQuery(command);
                    }
                }
                //*****************************************************
                //END - Insert Account Reference Entry
                //*****************************************************

                //*****************************************************
                //START - Insert Checklist Entry
                //*****************************************************

                if (stockConfiguration.B47)
                {
                    // The checklist row records the voucher as converted, carrying its amount and
                    // the device name, and is written only when company flag B47 is on.
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), tran);

                    AddInParameter(command, "@objectType", OleDbType.SmallInt, (int)ObjectType.Voucher);
                    AddInParameter(command, "@actionType", OleDbType.SmallInt, (int)ActionType.Converted);
                    AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(command, "@mainQty", OleDbType.Double, 0);
                    AddInParameter(command, "@vchAltQty", OleDbType.Double, 0);
                    AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);

                    ExecuteQuery(command);
                }
                //*****************************************************
                //END - Insert Checklist Entry
                //*****************************************************

                //*****************************************************
                //START - Insert mobile voucher number 
                //*****************************************************
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), tran);

                // This row maps the incoming UID, MID, type and username to the new voucher code
                // (sId), which the duplicate check near the top reads on a later resend.
                AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(command, "@sId", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);

                ExecuteQuery(command);
                //*****************************************************
                //END - Insert mobile voucher number 
                //*****************************************************

                voucherToSync.Code = voucherCode;
                // The number written back is the generated one in Auto mode, so the caller sees
                // the number actually stored.
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = stockConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type);

                // Set before the notification call, so the flag passed to EndTransaction stays
                // true even if SendSmsOrEmail throws.
                isCommit = true;

                if (notificationConfiguration != null)
                {
                    // The notification is sent only when a configuration is supplied, addressed
                    // through the voucher's PartyCode and series.
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // Runs on success, on the early return for a resent voucher, and on every
                // exception, so the last command and the transaction are always ended here.
                DropCommand(command, false);
                EndTransaction(tran, isCommit, true);
            }
        }
    }
}
