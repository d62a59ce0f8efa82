/*
 * Posts one journal voucher into the database for the financial year that holds its date, and
 * writes back its code and number. The year is found first and the connection is switched to that
 * year's database. A row in the peddle voucher table, keyed by type, UID, MID and username, makes
 * a repeated call return the code already saved instead of posting again. All header, narration,
 * account, folio, daily sum, cost centre, reference, checklist and peddle rows are written inside
 * one transaction. A commit flag, set only after the last write, tells the finally block how to
 * end that transaction.
 */
#region Referenced Assemblies
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Private Properties
        /// <summary>
        /// Company whose Code starts most error messages raised while saving.
        /// </summary>
        private EDSCompany Company { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Checks that the voucher's masters exist and allocates the voucher's code and number
        /// before opening the transaction. Then it inserts every row for the voucher and fills
        /// Code, Number, CurrencyName and TypeName on voucherToSync. Any exception leaves commit
        /// false, so EndTransaction is called with false. A null notificationConfiguration skips
        /// the SMS or email step.
        /// </summary>
        public void SaveJournalVoucher(EDSJournalVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            SqlTransaction sqlTransaction = null;
            bool commit = false;
            SqlCommand sqlCommand = null;
            try
            {
                // The year, start date and end date are read on the current connection, before it
                // is switched to that year's database.
                short year = GetFinancialYear();

                DateTime startDate = GetFinancialYearStartDate(year);
                DateTime endDate = GetFinancialYearEndDate(startDate);

                // The voucher date must fall inside the year from startDate to endDate, or nothing
                // is written.
                if (!BusyUtility.ValidateFinancialYear(startDate, endDate, voucherToSync.Date))
                {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date, startDate.ToString(LocalResources.DateFormat), endDate.ToString(LocalResources.DateFormat)));
                }

                // Month offset of the voucher date within the year. It is added to the folio
                // column index for every account and cost centre row below.
                int shortCutYear = BusyUtility.GetFinancialMonth(startDate, voucherToSync.Date);

                // Only B2 of this configuration is used. It decides whether account rows are
                // stored as pending or normal.
                BusyConfiguration config = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6);

                // Every query from here on, including the upgrade and the duplicate check, runs
                // against the database for this year.
                this.SetConnectionString(GetDatabase(year));

                this.UpgradeDatabase();

                long code;
                // Skips a repeat post. If a peddle row already maps this type, UID, MID and
                // username to a voucher that still exists, its code is returned. Commit stays
                // false and the finally block gets a null transaction. If the mapped voucher is
                // gone, the voucher is posted again.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    code = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, code))
                    {
                        voucherToSync.Code = code;
                        return;
                    }
                }

                // Company configuration read here supplies B26, B136, B116, B47 and C1 for the
                // steps below.
                BusyConfiguration config1 = this.GetCompanyConfiguration(5);

                // Check series master exists in database.
                if (!IsMasterExist((byte)21, voucherToSync.SeriesCode))
                {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", this.Company.Code, voucherToSync.SeriesCode));
                }

                // Validate journal accounts exist.
                if (voucherToSync.Journals == null || voucherToSync.Journals.Count <= 0)
                {
                    throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.", this.Company.Code));
                }

                // Copies of the incoming accounts with a null ShortNarration turned into an empty
                // string. Every account master is checked before any row is written.
                List<EDSAccount> journal = new List<EDSAccount>();

                foreach (var account in voucherToSync.Journals)
                {
                    // Check account master exists in database.
                    if (!IsMasterExist((byte)2, account.Code))
                    {
                        throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.", this.Company.Code, account.Code));
                    }

                    EDSAccount journalAccount = new EDSAccount();
                    journalAccount.Code = account.Code;
                    journalAccount.Amount = account.Amount;
                    journalAccount.SerialNo = account.SerialNo;
                    journalAccount.ShortNarration = account.ShortNarration ?? String.Empty;

                    journal.Add(journalAccount);
                }

                // Series settings: C23 of the first is handed to the signature save, and I1 and I2
                // of the second control numbering.
                BusyConfiguration seriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration busyConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are fetched before the transaction starts. referenceCode is only
                // used, and incremented, for new references.
                long voucherCode = GetNextVoucherCode();
                long referenceCode = GetNextReferenceCode();

                int number = 0;
                string voucherNumber = string.Empty;
                // I1 of 1 takes the next auto number for the series and date and formats it. I1 of
                // 2 keeps the caller's number but rejects one already used in the series and type.
                // Any other value leaves number at 0 and voucherNumber empty.
                switch (busyConfiguration.I1)
                {
                    case 1:
                        number = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, busyConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(busyConfiguration, number);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", this.Company.Code, voucherNumber));
                        }
                        break;
                }
                // The voucher date is split so creation time and creation date are stored in
                // separate columns.
                DateTime time = GetTimePart(voucherToSync.Date);
                DateTime date = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();

                // The transaction begins only after all checks and lookups, so a validation
                // failure never reaches the insert statements.
                sqlTransaction = base.BeginTransaction();

                // Header row. masterCode1 takes the first journal account, which exists because an
                // empty Journals list was rejected above, unless config1.B26 is set, in which case
                // 0 is stored.
                sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran1(), sqlTransaction);

                base.AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, voucherCode);
                base.AddInParameter(sqlCommand, "@vchNo", SqlDbType.VarChar, voucherNumber);
                base.AddInParameter(sqlCommand, "@autoVchNo", SqlDbType.Int, number);
                base.AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(sqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                base.AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, config1.B26 ? 0L : journal[0].Code);
                base.AddInParameter(sqlCommand, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(sqlCommand, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(sqlCommand, "@tranType", SqlDbType.SmallInt, 0);
                base.AddInParameter(sqlCommand, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
                base.AddInParameter(sqlCommand, "@stamp", SqlDbType.SmallInt, 1);
                // approvalStatus is 2 when config1.B136 is set and 0 otherwise.
                base.AddInParameter(sqlCommand, "@approvalStatus", SqlDbType.SmallInt, config1.B136 ? 2 : 0);
                base.AddInParameter(sqlCommand, "@status", SqlDbType.SmallInt, 0);
                base.AddInParameter(sqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                base.AddInParameter(sqlCommand, "@creationTime", SqlDbType.DateTime, time);
                base.AddInParameter(sqlCommand, "@creationDate", SqlDbType.DateTime, date);

                base.ExecuteQuery(sqlCommand);

                // Narration, GR number, transport, station and vehicle number are stored only when
                // a narration is given. A voucher without narration gets no row here even if the
                // other fields are filled.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), sqlTransaction);

                    base.AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, voucherCode);
                    base.AddInParameter(sqlCommand, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    base.AddInParameter(sqlCommand, "@date", SqlDbType.DateTime, minDate);
                    base.AddInParameter(sqlCommand, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    base.AddInParameter(sqlCommand, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    base.AddInParameter(sqlCommand, "@station", SqlDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    base.AddInParameter(sqlCommand, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);

                    base.ExecuteQuery(sqlCommand);
                }

                // The signature is saved only when one is supplied and config1.B116 is set, and it
                // is named by the voucher number chosen above.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && config1.B116)
                {
                    this.SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }

                // Save Accounting Entries of Cash or Cheque

                foreach (var account in journal)
                {
                    // Each account gets a detail row, a folio update for itself and all its parent
                    // groups, and a daily sum update for the voucher date.
                    EDSAccount eDSAccount = account;

                    sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran2(), sqlTransaction);

                    // When config.B2 is false the row is stored as pending, otherwise as normal.
                    if (!config.B2)
                    {
                        base.AddInParameter(sqlCommand, "@recType", SqlDbType.SmallInt, RecordType.Pending);
                    }
                    else
                    {
                        base.AddInParameter(sqlCommand, "@recType", SqlDbType.SmallInt, RecordType.Normal);
                    }

                    base.AddInParameter(sqlCommand, "@tranType", SqlDbType.SmallInt, 0);
                    base.AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, voucherCode);
                    base.AddInParameter(sqlCommand, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    base.AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    base.AddInParameter(sqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    base.AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, eDSAccount.Code);
                    base.AddInParameter(sqlCommand, "@srNo", SqlDbType.SmallInt, eDSAccount.SerialNo);
                    base.AddInParameter(sqlCommand, "@shortNarration", SqlDbType.VarChar, eDSAccount.ShortNarration ?? string.Empty);
                    base.AddInParameter(sqlCommand, "@value1", SqlDbType.Float, eDSAccount.Amount);
                    base.AddInParameter(sqlCommand, "@creationDate", SqlDbType.DateTime, date);

                    base.ExecuteQuery(sqlCommand);

                    // Codes of the account and all its parent groups, joined into the folio query.
                    // For example, parents 10 and 4 of account 57 give "10,4,57", and the whole
                    // chain gets the same amount.
                    List<long> accountCodes = GetParentGrouplist(eDSAccount.Code, 0, sqlTransaction);
                    accountCodes.Add(eDSAccount.Code);
                    // The sign picks the column base: 500 gives DebitBalance plus the month
                    // offset, while -500 or 0 gives CreditBalance plus the offset. The amount
                    // itself is then added as an absolute value.
                    int folioTransactionType = ((eDSAccount.Amount > 0 ? (int)FolioTransactionType.DebitBalance : (int)FolioTransactionType.CreditBalance)) + shortCutYear;

                    sqlCommand = base.CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioTransactionType, String.Join(",", accountCodes)), sqlTransaction);

                    base.AddInParameter(sqlCommand, "@value", SqlDbType.Float, Math.Abs(eDSAccount.Amount));

                    base.ExecuteQuery(sqlCommand);

                    // One daily sum row per account and date. An existing row is updated,
                    // otherwise a new row is inserted. The signed amount goes to the query builder
                    // and the absolute amount goes in as a parameter.
                    if (CheckAccountingEnteryExistInDailySum(eDSAccount.Code, date, sqlTransaction))
                    {
                        sqlCommand = base.CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(eDSAccount.Amount), sqlTransaction);

                        base.AddInParameter(sqlCommand, "@amount", SqlDbType.Float, Math.Abs(eDSAccount.Amount));
                        base.AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, eDSAccount.Code);
                        base.AddInParameter(sqlCommand, "@date", SqlDbType.Date, date);

                        base.ExecuteQuery(sqlCommand);
                    }
                    else
                    {
                        sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(eDSAccount.Amount), sqlTransaction);

                        base.AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, eDSAccount.Code);
                        base.AddInParameter(sqlCommand, "@masterCode2", SqlDbType.Int, 0);
                        // masterCode2 is 0 and masterType is 2, the same type code used above when
                        // checking account masters.
                        base.AddInParameter(sqlCommand, "@masterType", SqlDbType.Int, (byte)2);
                        base.AddInParameter(sqlCommand, "@date", SqlDbType.Date, date);
                        base.AddInParameter(sqlCommand, "@amount", SqlDbType.Float, Math.Abs(eDSAccount.Amount));

                        base.ExecuteQuery(sqlCommand);
                    }
                }

                // Check for cost centres exists

                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Cost centre rows carry the cost centre code in masterCode1 and the account
                    // code in masterCode2. Their folio update follows the same sign and parent
                    // chain rule as the accounts, but they get no daily sum row.
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), sqlTransaction);

                        base.AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, voucherCode);
                        base.AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        base.AddInParameter(sqlCommand, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        base.AddInParameter(sqlCommand, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        base.AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(sqlCommand, "@creationDate", SqlDbType.DateTime, date);
                        base.AddInParameter(sqlCommand, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        base.AddInParameter(sqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        base.AddInParameter(sqlCommand, "@value1", SqlDbType.Float, costCentre.Amount);
                        base.AddInParameter(sqlCommand, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);

                        base.ExecuteQuery(sqlCommand);

                        List<long> accountCodes = GetParentGrouplist(costCentre.CostCentreCode, 0, sqlTransaction);
                        accountCodes.Add(costCentre.CostCentreCode);
                        int folioTransactionType = ((costCentre.Amount > 0 ? (int)FolioTransactionType.DebitBalance : (int)FolioTransactionType.CreditBalance)) + shortCutYear;

                        sqlCommand = base.CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioTransactionType, String.Join(",", accountCodes)), sqlTransaction);

                        base.AddInParameter(sqlCommand, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));

                        base.ExecuteQuery(sqlCommand);
                    }
                }

                // Check for bill by bill exists

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
                    {
                        // A method type of 1 opens a new reference. Its number must not exist yet
                        // for the account, it gets the next code from referenceCode, and it is
                        // stored as type 1. Any other method type refers to an existing reference.
                        // That number must exist, the caller's ReferenceCode and method are kept,
                        // and it is stored as type 2.
                        if (accountReference.AdjustmentMethodType == 1)
                        {
                            if (this.IsReferenceNumberExist(sqlCommand, sqlTransaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName((byte)2, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran3(), sqlTransaction);

                            // Post increment: with a starting code of 900, the first new reference
                            // gets 900 and the next gets 901.
                            base.AddInParameter(sqlCommand, "@refCode", SqlDbType.Int, referenceCode++);
                            base.AddInParameter(sqlCommand, "@method", SqlDbType.SmallInt, (short)1);
                            base.AddInParameter(sqlCommand, "@type", SqlDbType.SmallInt, 1);
                            base.AddInParameter(sqlCommand, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            base.AddInParameter(sqlCommand, "@value1", SqlDbType.Float, accountReference.Amount);
                        }
                        else
                        {
                            if (!this.IsReferenceNumberExist(sqlCommand, sqlTransaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName((byte)2, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran3(), sqlTransaction);

                            base.AddInParameter(sqlCommand, "@refCode", SqlDbType.Int, accountReference.ReferenceCode);
                            base.AddInParameter(sqlCommand, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType);
                            base.AddInParameter(sqlCommand, "@type", SqlDbType.SmallInt, 2);
                            base.AddInParameter(sqlCommand, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            base.AddInParameter(sqlCommand, "@value1", SqlDbType.Float, accountReference.Amount);
                        }

                        // Both kinds of reference rows are stored as normal records, with status 2
                        // and a zero balance. Their date and mfgDate are the voucher date, and
                        // their due date has the time stripped.
                        base.AddInParameter(sqlCommand, "@recType", SqlDbType.SmallInt, RecordType.Normal);
                        base.AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, voucherCode);
                        base.AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
                        base.AddInParameter(sqlCommand, "@masterCode2", SqlDbType.Int, 0);
                        base.AddInParameter(sqlCommand, "@refGrp", SqlDbType.Int, 0);
                        base.AddInParameter(sqlCommand, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
                        base.AddInParameter(sqlCommand, "@date", SqlDbType.DateTime, date);
                        base.AddInParameter(sqlCommand, "@dueDate", SqlDbType.DateTime, GetDatePart(accountReference.DueDate));
                        base.AddInParameter(sqlCommand, "@status", SqlDbType.SmallInt, 2);
                        base.AddInParameter(sqlCommand, "@balance1", SqlDbType.Float, 0.00);
                        base.AddInParameter(sqlCommand, "@itemSrNo", SqlDbType.SmallInt, 0);
                        base.AddInParameter(sqlCommand, "@mfgDate", SqlDbType.DateTime, date);
                        base.AddInParameter(sqlCommand, "@cm1", SqlDbType.Int, 0);

                        base.ExecuteQuery(sqlCommand);
                    }
                }

                // A checklist row is written only when config1.B47 is set. Its creation time is
                // the current clock time, not the voucher time.
                if (config1.B47)
                {
                    sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), sqlTransaction);

                    base.AddInParameter(sqlCommand, "@objectType", SqlDbType.SmallInt, StockActionObjectType.Voucher);
                    base.AddInParameter(sqlCommand, "@actionType", SqlDbType.SmallInt, 1);
                    base.AddInParameter(sqlCommand, "@vchCode", SqlDbType.BigInt, voucherCode);
                    base.AddInParameter(sqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    base.AddInParameter(sqlCommand, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    base.AddInParameter(sqlCommand, "@mainQty", SqlDbType.Float, 0);
                    base.AddInParameter(sqlCommand, "@vchAltQty", SqlDbType.Float, 0);
                    base.AddInParameter(sqlCommand, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    base.AddInParameter(sqlCommand, "@approvalNotes", SqlDbType.VarChar, "");
                    base.AddInParameter(sqlCommand, "@computerName", SqlDbType.VarChar, voucherToSync.Device);

                    base.ExecuteQuery(sqlCommand);
                }

                // This row maps the caller's UID, MID, type and username to voucherCode, which
                // lets the duplicate check at the top find the voucher on a later call.
                sqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), sqlTransaction);
                base.AddInParameter(sqlCommand, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                base.AddInParameter(sqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                base.AddInParameter(sqlCommand, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                base.AddInParameter(sqlCommand, "@mId", SqlDbType.Int, voucherToSync.MID);
                base.AddInParameter(sqlCommand, "@sId", SqlDbType.Int, voucherCode);
                base.AddInParameter(sqlCommand, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(sqlCommand, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                base.AddInParameter(sqlCommand, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                base.AddInParameter(sqlCommand, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);

                base.ExecuteQuery(sqlCommand);

                // Results are written back into the caller's object only after every insert has
                // succeeded.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;

                voucherToSync.CurrencyName = config1.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The flag is set before notifications, so an exception from SendSmsOrEmail still
                // reaches EndTransaction with commit true.
                commit = true;

                if (notificationConfiguration != null)
                {
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // Only the command held in sqlCommand, the last one created, is passed to
                // DropCommand. The transaction is ended with the flag: true only when every write
                // above finished.
                base.DropCommand(sqlCommand, false);
                base.EndTransaction(sqlTransaction, commit, true);
            }
        }
        #endregion
    }
}
