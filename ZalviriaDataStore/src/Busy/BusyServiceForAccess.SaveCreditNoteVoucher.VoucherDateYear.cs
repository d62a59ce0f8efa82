/*
 * Saves a credit note voucher into the Access database for the fiscal year its date falls in, and
 * writes the resulting code, number, currency and type name back onto the passed voucher. It first
 * checks the year's database file and date range, the series master and every account master. It
 * then uses the peddle voucher table to return early when this voucher was already synced. All
 * inserts run in one transaction: header row, optional narration, account rows with folio and
 * daily-sum balance updates, cost centre rows, reference rows, an optional checklist entry and the
 * peddle link row. A finally block always drops the last command and ends the transaction, passing
 * whether every write completed.
 */
namespace Zalviria.Data.Store.Busy
{
    #region Using Directives

    using Zalviria.Data.Access;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Resources;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.IO;
    using System.Linq;

    #endregion Using Directives

    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Private Properties

        /// <summary>
        /// Supplies the company code that prefixes each validation error message thrown by the save
        /// method.
        /// </summary>
        private EDSCompany Company { get; set; }

        #endregion Private Properties

        #region Save / InternalSave

        /// <summary>
        /// Returns nothing and reports failure by throwing Exception, so callers learn the result
        /// from the mutated voucherToSync. Validation happens before the transaction opens, so a
        /// bad series, account or voucher number throws before anything is written. Resending a
        /// voucher whose peddle record and voucher both exist only sets its Code.
        /// </summary>
        public void SaveCreditNoteVoucher(EDSCreditNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Initilize the primary objects
            OleDbTransaction sqlTransaction = null;
            // Becomes true only after the peddle row is inserted. Any exception thrown earlier
            // leaves it false when the finally block passes it to EndTransaction.
            bool isCommitted = false;
            // One variable is reused for every command. Each CreateCommand replaces it, so only
            // the last command created reaches DropCommand in the finally block.
            OleDbCommand dbCommand = null;

            // There is no catch, so validation and database exceptions reach the caller after the
            // finally cleanup runs.
            try
            {
                // Get the financial year into which the voucher is trying to sync
                short fiscalYear = GetFiscalYear(voucherToSync.Date);

                // Check if the database for that financial year exists
                if (!File.Exists(GetDatabase(fiscalYear)))
                {
                    // This check only tests whether the year's database file exists on disk,
                    // before any connection string is set.
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                // Get the beginning and ending date of the financial year
                DateTime startingDate = GetFinancialYearStartDate(fiscalYear);
                // The year's end date is derived from its start date rather than from the fiscal
                // year number.
                DateTime endingDate = GetFinancialYearEndDate(startingDate);

                // Check if the voucher date is fall under the calculated financial year
                if (!BusyUtility.ValidateFinancialYear(startingDate, endingDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, startingDate.ToString(LocalResources.DateFormat), endingDate.ToString(LocalResources.DateFormat)));
                }

                // Get the configurations for against vouchers
                BusyConfiguration seriesVoucherApprovalConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (short)BusyApprovalType.CreditNote, voucherToSync.Type);
                // The month offset of the voucher date within the financial year. Each folio
                // update below adds it to a debit or credit base field, so every month of the year
                // updates its own folio column.
                int financialMonth = BusyUtility.GetFinancialMonth(startingDate, voucherToSync.Date);

                // Opening the database connection
                SetConnectionString(GetDatabase(fiscalYear));

                // Upgrade the database schema if the voucher is generated from a newer version of software
                UpgradeDatabase();

                // Check if the trying to sync voucher is already exists as peddle voucher
                long peddleVoucherID;
                // The lookup key is type, UID, MID and username. When the peddle record exists and
                // the voucher it points to still exists, the method sets Code and returns before
                // any transaction begins, so the finally block receives a null transaction. When
                // the peddle record exists but its voucher is gone, execution falls through and a
                // new voucher and a new peddle row are written.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleVoucherID = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, peddleVoucherID))
                    {
                        voucherToSync.Code = peddleVoucherID;
                        return; // The voucher is already synced
                    }
                }

                // The user-preference flags read later are B136 for approval, B116 for signatures,
                // B47 for the checklist and C1 for the currency name.
                BusyConfiguration companyConfiguration = GetCompanyConfiguration((byte)BusyConfigurationCategory.UserPreference);

                // Check if the provided credit note series exists
                if (!IsMasterExist((byte)BusyMasterCategory.CreditNote, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }

                // Check if the voucher has account and its valid in database
                if (voucherToSync.CreditNotes == null || voucherToSync.CreditNotes.Count <= 0)
                {
                    // At least one account line is required. The header insert reads
                    // accounts[0].Code, so this check also keeps that index valid.
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }

                // Every account master is checked before any write. The copies normalise a null
                // ShortNarration to an empty string, so the account rows never bind null for it.
                List<EDSAccount> accounts = new List<EDSAccount>();
                EDSAccount account;
                foreach (EDSAccount debitNote in voucherToSync.CreditNotes)
                {
                    if (!IsMasterExist((byte)BusyMasterCategory.Account, debitNote.Code))
                    {
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, debitNote.Code));
                    }

                    account = new EDSAccount();
                    account.Code = debitNote.Code;
                    account.Amount = debitNote.Amount;
                    account.SerialNo = debitNote.SerialNo;
                    account.ShortNarration = debitNote.ShortNarration ?? string.Empty;
                    accounts.Add(account);
                }

                // Get the configurations for series
                BusyConfiguration seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)BusyConfigurationCategory.GeneralSeriesInformation);
                // The I1 value of this narration configuration picks the numbering mode in the
                // switch below, and I2 is passed to the auto-number lookup.
                BusyConfiguration seriesNarrationConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)BusyConfigurationCategory.SeriesNarration);

                // Getting the primary values to be used
                long voucherCode = GetNextVoucherCode();
                // Both codes are fetched before the transaction begins. referenceCode is then
                // post-incremented once per new reference, so three new references use
                // referenceCode, referenceCode+1 and referenceCode+2.
                long referenceCode = GetNextReferenceCode();

                // If I1 is neither 1 nor 2, these defaults are kept: auto number 0 and an empty
                // voucher number, which is then stored in every row and in the write-back.
                int voucherAutoNumber = 0;
                string voucherNumber = string.Empty;

                switch (seriesNarrationConfiguration.I1)
                {
                    // Automatic numbering: the next auto number for the series and date is
                    // formatted into the voucher number using the narration configuration and the
                    // fiscal year.
                    case 1:
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesNarrationConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesNarrationConfiguration, voucherAutoNumber, fiscalYear);
                        break;

                    // Manual numbering keeps the incoming number, but rejects it when the same
                    // series and voucher type already hold that number.
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher date is split into a time part and a date part. tran1 stores both as
                // creation time and date, and the other rows use only the date part.
                DateTime timePart = GetTimePart(voucherToSync.Date);
                DateTime datePart = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();

                // Beginning the transcation
                sqlTransaction = BeginTransaction();

                // Insert the voucher into tran1
                dbCommand = CreateCommand(QueryHelperForAccess.InsertCreditNoteIntoTran1(), sqlTransaction);
                // OleDb binds parameters by position, so the order of these AddInParameter calls
                // must match the placeholder order in the tran1 query text.
                AddInParameter(dbCommand, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(dbCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                AddInParameter(dbCommand, "@autoVchNo", OleDbType.Integer, voucherAutoNumber);
                AddInParameter(dbCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(dbCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                // The header's master code is the first account line's code, in the order given by
                // CreditNotes.
                AddInParameter(dbCommand, "@masterCode1", OleDbType.Integer, accounts[0].Code);
                AddInParameter(dbCommand, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(dbCommand, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(dbCommand, "@tranType", OleDbType.SmallInt, 0);
                AddInParameter(dbCommand, "@stockUpdationDate", OleDbType.Date, GetMinDate());
                AddInParameter(dbCommand, "@stamp", OleDbType.SmallInt, 1);
                // The voucher goes for approval only when both the company flag B136 and the
                // series approval flag B10 are true. Otherwise it is stored as already approved.
                AddInParameter(dbCommand, "@approvalStatus", OleDbType.SmallInt, (short)(companyConfiguration.B136 && seriesVoucherApprovalConfiguration.B10 ? BusyVoucherApprovalStatus.ForApproval : BusyVoucherApprovalStatus.Approved));
                AddInParameter(dbCommand, "@status", OleDbType.SmallInt, (short)BusyVoucherStatus.Active);
                AddInParameter(dbCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(dbCommand, "@creationTime", OleDbType.Date, timePart);
                AddInParameter(dbCommand, "@creationDate", OleDbType.Date, datePart);
                ExecuteQuery(dbCommand);

                // Insert the narration into other information
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    // This row is written only when Narration is non-empty, so GrNo, Transport,
                    // Station and VechileNo are not stored for a voucher without a narration.
                    dbCommand = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), sqlTransaction);
                    AddInParameter(dbCommand, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(dbCommand, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(dbCommand, "@date", OleDbType.Date, minDate);
                    AddInParameter(dbCommand, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(dbCommand, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(dbCommand, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(dbCommand, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    ExecuteQuery(dbCommand);
                }

                // Add the signature if the signature is present
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B116) {
                    // The image goes to disk using the series setting C23 and the voucher number.
                    // It is not a database command, so it is not part of the transaction.
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }

                List<long> parentGroupExtendList;

                // Mark the voucher as against voucher
                foreach (EDSAccount account2 in accounts)
                {
                    account = account2;

                    // Each account line gets its own tran2 row, a folio update for itself and all
                    // its parent groups, and a daily-sum update or insert.
                    dbCommand = CreateCommand(QueryHelperForAccess.InsertCreditNoteIntoTran2(), sqlTransaction);

                    // Are cost centres enabled
                    if (!seriesVoucherApprovalConfiguration.B2)
                    {
                        // When B2 of the series approval configuration is false, the row is typed
                        // as a transaction record, and when true as an accounting record.
                        AddInParameter(dbCommand, "@recType", OleDbType.SmallInt, (short)BusyRecordType.TransactionRecord);
                    }
                    else
                    {
                        AddInParameter(dbCommand, "@recType", OleDbType.SmallInt, (short)BusyRecordType.AccountingRecord);
                    }

                    AddInParameter(dbCommand, "@tranType", OleDbType.SmallInt, 0);
                    AddInParameter(dbCommand, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(dbCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                    AddInParameter(dbCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(dbCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(dbCommand, "@masterCode1", OleDbType.Integer, account.Code);
                    AddInParameter(dbCommand, "@srNo", OleDbType.SmallInt, account.SerialNo);
                    AddInParameter(dbCommand, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? string.Empty);
                    AddInParameter(dbCommand, "@value1", OleDbType.Double, account.Amount);
                    AddInParameter(dbCommand, "@creationDate", OleDbType.Date, datePart);
                    ExecuteQuery(dbCommand);

                    // Update the account balances to folio
                    parentGroupExtendList = null;
                    // The account's own code is appended to its parent groups. The list is joined
                    // with commas and formatted into the query text together with the folio
                    // column, so one statement adds the same amount to every listed master.
                    parentGroupExtendList = GetParentGrouplist(account.Code, 0, sqlTransaction);
                    parentGroupExtendList.Add(account.Code);
                    // A positive amount selects the debit base and anything else, zero included,
                    // the credit base, and the month offset is added. For example, Amount -500
                    // with financialMonth 2 updates the credit base plus 2 column by 500, since
                    // the bound amount is Math.Abs.
                    int folioType = (account.Amount > 0 ? (short)BusyFieldExtend.AuxilaryFolioDebitValue1 : (short)BusyFieldExtend.AuxilaryFolioCreditValue1) + financialMonth;
                    dbCommand = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioType, string.Join(",", parentGroupExtendList)), sqlTransaction);
                    AddInParameter(dbCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                    ExecuteQuery(dbCommand);

                    // Update the account balances to auxilary daily sum
                    if (CheckAccountingEnteryExistInDailySum(account.Code, datePart, sqlTransaction))
                    {
                        // The query helpers receive the signed amount to choose their query text,
                        // while the bound @amount is always the absolute value.
                        dbCommand = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), sqlTransaction);
                        AddInParameter(dbCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        AddInParameter(dbCommand, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(dbCommand, "@date", OleDbType.Date, datePart);
                        ExecuteQuery(dbCommand);
                    }
                    else
                    {
                        // No daily-sum row exists yet for this account and date, so a new one is
                        // created with masterCode2 0 and the account master type.
                        dbCommand = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), sqlTransaction);
                        AddInParameter(dbCommand, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(dbCommand, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(dbCommand, "@masterType", OleDbType.Integer, (byte)BusyMasterCategory.Account);
                        AddInParameter(dbCommand, "@date", OleDbType.Date, datePart);
                        AddInParameter(dbCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(dbCommand);
                    }
                }

                // Insert the cost centre allocations and update the cost centre balances
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        // Each cost centre row records both the cost centre code and the account
                        // code it belongs to, along with its serial number and the voucher's
                        // number, type and series.
                        dbCommand = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), sqlTransaction);
                        AddInParameter(dbCommand, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(dbCommand, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(dbCommand, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(dbCommand, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(dbCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(dbCommand, "@creationDate", OleDbType.Date, datePart);
                        AddInParameter(dbCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(dbCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(dbCommand, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(dbCommand, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(dbCommand);

                        // Update the cost centre balances to folio
                        parentGroupExtendList = null;
                        // Cost centre amounts are added to the folio of the cost centre itself
                        // (CostCentreCode), with the same debit/credit and month rule as the account
                        // rows above.
                        parentGroupExtendList = GetParentGrouplist(costCentre.CostCentreCode, 0, sqlTransaction);
                        parentGroupExtendList.Add(costCentre.CostCentreCode);
                        // As with account rows, a positive amount goes to the debit column and
                        // zero or negative to the credit column, offset by the month.
                        int costCentreFolioType = (costCentre.Amount > 0 ? (short)BusyFieldExtend.AuxilaryFolioDebitValue1 : (short)BusyFieldExtend.AuxilaryFolioCreditValue1) + financialMonth;
                        dbCommand = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), costCentreFolioType, string.Join(",", parentGroupExtendList)), sqlTransaction);
                        AddInParameter(dbCommand, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(dbCommand);
                    }
                }

                // Add the reference (against) value for the account
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference reference in voucherToSync.AccountReferences)
                    {
                        // A new reference must not already exist for the account. It takes the
                        // next generated reference code and the Normal type.
                        if (reference.AdjustmentMethodType == (short)BusyAccountAdjustmentMethod.NewReference)
                        {
                            if (IsReferenceNumberExist(dbCommand, sqlTransaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)BusyMasterCategory.Account, reference.AccountCode), reference.RefNumber));
                            }

                            dbCommand = CreateCommand(QueryHelperForAccess.InsertCreditNoteVoucherIntoTran3(), sqlTransaction);
                            AddInParameter(dbCommand, "@refCode", OleDbType.Integer, referenceCode++);
                            AddInParameter(dbCommand, "@method", OleDbType.SmallInt, (short)BusyAccountAdjustmentMethod.NewReference);
                            AddInParameter(dbCommand, "@type", OleDbType.SmallInt, (short)BusyAccountReferenceType.Normal);
                            AddInParameter(dbCommand, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(dbCommand, "@value1", OleDbType.Double, reference.Amount);
                        }
                        else
                        {
                            // Any other adjustment method must refer to an existing reference
                            // number. It keeps the caller's ReferenceCode and method, and is
                            // stored with the Audit type.
                            if (!IsReferenceNumberExist(dbCommand, sqlTransaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)BusyMasterCategory.Account, reference.AccountCode), reference.RefNumber));
                            }

                            dbCommand = CreateCommand(QueryHelperForAccess.InsertCreditNoteVoucherIntoTran3(), sqlTransaction);
                            AddInParameter(dbCommand, "@refCode", OleDbType.Integer, reference.ReferenceCode);
                            AddInParameter(dbCommand, "@method", OleDbType.SmallInt, reference.AdjustmentMethodType);
                            AddInParameter(dbCommand, "@type", OleDbType.SmallInt, (byte)BusyAccountReferenceType.Audit);
                            AddInParameter(dbCommand, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(dbCommand, "@value1", OleDbType.Double, reference.Amount);
                        }

                        // These shared parameters are appended after the branch-specific ones, so
                        // their position in the query follows the five added inside each branch.
                        AddInParameter(dbCommand, "@recType", OleDbType.SmallInt, (short)BusyRecordType.AccountingRecord);
                        AddInParameter(dbCommand, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(dbCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(dbCommand, "@masterCode1", OleDbType.Integer, reference.AccountCode);
                        AddInParameter(dbCommand, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(dbCommand, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(dbCommand, "@srNo", OleDbType.SmallInt, reference.SerialNo);
                        AddInParameter(dbCommand, "@date", OleDbType.DBDate, datePart);
                        // The due date is reduced to its date part, and the manufacturing date
                        // reuses the voucher's date part.
                        AddInParameter(dbCommand, "@dueDate", OleDbType.DBDate, GetDatePart(reference.DueDate));
                        AddInParameter(dbCommand, "@status", OleDbType.SmallInt, (short)BusyForeignKeyStatus.None);
                        AddInParameter(dbCommand, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(dbCommand, "@mfgDate", OleDbType.DBDate, datePart);
                        AddInParameter(dbCommand, "@cm1", OleDbType.Integer, 0);
                        ExecuteQuery(dbCommand);
                    }
                }

                // Should we add the voucher to check list for approvals
                if (companyConfiguration.B47)
                {
                    // This checklist entry is added only when company flag B47 is set, and is
                    // marked as pending approval.
                    dbCommand = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), sqlTransaction);
                    AddInParameter(dbCommand, "@objectType", OleDbType.SmallInt, (byte)BusyMasterCategory.Voucher); // Object type 2 identifies the object as voucher
                    AddInParameter(dbCommand, "@actionType", OleDbType.SmallInt, (short)BusyCheckListActionType.ApprovalPending);
                    AddInParameter(dbCommand, "@vchCode", OleDbType.BigInt, voucherCode);
                    AddInParameter(dbCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    // Checklist creation time is the server clock at save time, not the voucher's
                    // date.
                    AddInParameter(dbCommand, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(dbCommand, "@mainQty", OleDbType.Double, 0);
                    AddInParameter(dbCommand, "@vchAltQty", OleDbType.Double, 0);
                    AddInParameter(dbCommand, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(dbCommand, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(dbCommand, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(dbCommand);
                }

                // Adding peddle voucher definition
                dbCommand = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), sqlTransaction);
                AddInParameter(dbCommand, "@createdOn", OleDbType.Date, DateTime.Now);
                AddInParameter(dbCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(dbCommand, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(dbCommand, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(dbCommand, "@sId", OleDbType.Integer, voucherCode);
                AddInParameter(dbCommand, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(dbCommand, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(dbCommand, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(dbCommand, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(dbCommand);

                // Updating back the primary values
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // This is set before the notification is sent, so an exception from SendSmsOrEmail
                // still reaches the finally block with isCommitted true.
                isCommitted = true;

                // Notification configuration
                if (notificationConfiguration != null)
                {
                    // A notification is sent only when a configuration is given. It uses the
                    // voucher's party, series and user.
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // Closing any open connections and saving the changes
                DropCommand(dbCommand, false);
                // After the early return for an already-synced voucher, sqlTransaction is still
                // null here and isCommitted is false.
                EndTransaction(sqlTransaction, isCommitted, true);
            }
        }

        #endregion Save / InternalSave
    }
}
