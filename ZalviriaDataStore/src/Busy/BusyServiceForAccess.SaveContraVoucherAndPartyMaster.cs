/*
 * Writes a contra voucher or a party master from a synced entity into one financial year's Access
 * database over OleDb, each inside a single transaction. Both save methods follow the same path:
 * pick the financial year, point the shared connection string at that year's database file and
 * upgrade it, then look in the peddle mapping tables to see whether this UID, MID, Username and
 * type were already saved. If they were, the method returns at once; if not, it checks the
 * referenced masters, allocates codes, writes the rows, records the peddle mapping and copies the
 * new code back onto the input object. The finally block drops the last command and ends the
 * transaction with a success flag that is set only after all inserts have run.
 */
namespace Zalviria.Data.Store.Busy
{
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.IO;
    using Zalviria.Data.Access;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Resources;

    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Copies the assigned voucher code, number, currency name and type name back onto
        /// voucherToSync instead of returning a value. Validation failures throw plain exceptions
        /// with no catch, so the caller sees them after the finally block has run with success
        /// still false.
        /// </summary>
        public void SaveContraVoucher(EDSContraVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These are declared outside the try so the finally block can reach them; transaction
            // stays null when an exception or early return happens before the transaction begins.
            OleDbTransaction transaction = null;
            bool success = false;
            OleDbCommand command = null;

            try
            {
                // The fiscal year comes from the voucher date, and that year's database file must
                // exist on disk before anything else is read from it.
                short financialYear = this.GetFiscalYear(voucherToSync.Date);
                if (!File.Exists(this.GetDatabase(financialYear)))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date));
                }

                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                DateTime financialYearEndDate = this.GetFinancialYearEndDate(financialYearStartDate);

                // This second check confirms that the date falls between the computed start and
                // end of that year, not merely that a file exists for it.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, financialYearEndDate, voucherToSync.Date))
                {
                    throw new Exception(
                        string.Format(
                            "{0}: Financial year \"{1}\" is not valid.",
                            this.Company.Code,
                            voucherToSync.Date,
                            financialYearStartDate.ToString(LocalResources.DateFormat),
                            financialYearEndDate.ToString(LocalResources.DateFormat)));
                }

                // Only config.B10 (approval status of the header) and config.B2 (record type of
                // each account line) are read from this series configuration.
                BusyConfiguration config = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // financialMonth is added to a base folio column number further down, so the
                // monthly balances of every posted account land in this month's column.
                int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // The connection string is held on the instance, so every later query in this
                // call, and any later call on the same instance, goes to this year's database
                // until it is set again.
                this.SetConnectionString(this.GetDatabase(financialYear));
                this.UpgradeDatabase();

                long voucherCode;

                // The peddle table makes a resync of the same device record idempotent. When the
                // mapping exists and the voucher it names is still present, the stored code is
                // returned and nothing is written. When the mapping exists but the voucher has
                // gone, execution falls through and a new voucher is created.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (this.IsVoucherExist(voucherToSync.Type, voucherCode))
                    {
                        voucherToSync.Code = voucherCode;
                        return;
                    }
                }

                // The company configuration supplies B136 (approval), B116 (whether signatures are
                // saved), B47 (checklist row) and C1 (currency name written back to the voucher).
                var config1 = this.GetCompanyConfiguration(5);

                // The series must exist as a master of type 21 before a voucher can be numbered in
                // it.
                if (!this.IsMasterExist((byte)21, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", this.Company.Code, voucherToSync.SeriesCode));
                }

                // At least one account line is required, because the header insert below reads
                // accounts[0].Code.
                if (voucherToSync.Amounts == null || voucherToSync.Amounts.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", this.Company.Code));
                }

                // Every account is checked against masters of type 2 and copied before the
                // transaction begins, so one missing account aborts the save with nothing written.
                // A null ShortNarration is stored as empty.
                List<EDSAccount> accounts = new List<EDSAccount>();
                EDSAccount account;

                foreach (EDSAccount item in voucherToSync.Amounts)
                {
                    if (!this.IsMasterExist(2, item.Code))
                    {
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", this.Company.Code, item.Code));
                    }

                    account = new EDSAccount();
                    account.Code = item.Code;
                    account.Amount = item.Amount;
                    account.SerialNo = item.SerialNo;
                    account.ShortNarration = item.ShortNarration ?? string.Empty;

                    accounts.Add(account);
                }

                // config2 is read only for the folder passed to SaveImageToDisk. config3 selects
                // the numbering mode and the auto-number settings.
                BusyConfiguration config2 = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration config3 = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are fetched before the transaction begins. nextReferenceCode is then
                // raised once for each new reference written below.
                long nextVoucherCode = this.GetNextVoucherCode();
                long nextReferenceCode = this.GetNextReferenceCode();

                int voucherAutoNumber = 0;
                string voucherNumber = string.Empty;

                // When I1 is 1, the next auto number is fetched and formatted into a voucher
                // number. When it is 2, the number supplied by the device is used and rejected if
                // it already exists for this series and type. Any other value leaves the number
                // empty and the auto number at 0.
                switch (config3.I1)
                {
                    case 1:
                        voucherAutoNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, config3.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(config3, voucherAutoNumber, financialYear);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", this.Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher date is split into separate time and date values for the creation
                // columns. minDate fills the date columns that have no real value here.
                DateTime creationTime = this.GetTimePart(voucherToSync.Date);
                DateTime creationDate = this.GetDatePart(voucherToSync.Date);
                DateTime minDate = this.GetMinDate();

                // All validation and code allocation has already finished at this point, so a
                // validation failure never leaves a transaction open.
                transaction = this.BeginTransaction();

                // The Tran1 header row carries the voucher total and takes masterCode1 from the
                // first account line. Approval status is 2 only when company flag B136 and series
                // flag B10 are both set; otherwise it is 0.
                command = this.CreateCommand(QueryHelperForAccess.InsertContraIntoTran1(), transaction);
                this.AddInParameter(command, "@vchCode", OleDbType.Integer, nextVoucherCode);
                this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                this.AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherAutoNumber);
                this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                this.AddInParameter(command, "@masterCode1", OleDbType.Integer, accounts[0].Code);
                this.AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(command, "@tranType", OleDbType.SmallInt, 0);
                this.AddInParameter(command, "@stockUpdationDate", OleDbType.Date, this.GetMinDate());
                this.AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, (config1.B136 && config.B10) ? 2 : 0);
                this.AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(command, "@creationTime", OleDbType.Date, creationTime);
                this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                this.ExecuteQuery(command);

                // The OtherInfo row, which holds the narration and transport details, is written
                // only when a narration is present.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, nextVoucherCode);
                    this.AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    this.AddInParameter(command, "@date", OleDbType.Date, minDate);
                    this.AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    this.AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    this.AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    this.AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    this.ExecuteQuery(command);
                }

                // The signature is stored only when one was sent and company flag B116 is set, and
                // it is named after the new voucher number.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && config1.B116)
                {
                    this.SaveImageToDisk(voucherToSync.Signature, config2.C23, voucherNumber);
                }

                List<long> parentGroupList;
                int columnIndex;

                // Each account line produces three writes: a Tran2 detail row, a folio update for
                // the account and all its parent groups, and a daily summary entry for the account
                // on the creation date.
                foreach (EDSAccount item in accounts)
                {
                    account = item;

                    command = this.CreateCommand(QueryHelperForAccess.InsertContraIntoTran2(), transaction);
                    // The record type is 8 when series flag B2 is off and 1 when it is on.
                    if (!config.B2)
                    {
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (short)8);
                    }
                    else
                    {
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);
                    }
                    this.AddInParameter(command, "@tranType", OleDbType.SmallInt, 0);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, nextVoucherCode);
                    this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, account.SerialNo);
                    this.AddInParameter(command, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? string.Empty);
                    this.AddInParameter(command, "@value1", OleDbType.Double, account.Amount);
                    this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                    this.ExecuteQuery(command);

                    parentGroupList = null;
                    // The account's own code is added to its parent group chain, so a single folio
                    // update raises the account and every group above it. The comma-joined codes
                    // are formatted directly into the query text.
                    parentGroupList = this.GetParentGrouplist(account.Code, 0, transaction);
                    parentGroupList.Add(account.Code);

                    // The sign of the amount selects the column and the absolute value is added to
                    // it. For example, with financialMonth 3, an amount of 500 gives column 25 and
                    // an amount of -500 gives column 13. A zero amount takes the 10-based column.
                    columnIndex = ((account.Amount > 0) ? 22 : 10) + financialMonth;
                    command = this.CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), columnIndex, string.Join(",", parentGroupList)), transaction);
                    this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                    this.ExecuteQuery(command);

                    // An existing daily summary row for this account and date is updated;
                    // otherwise a new row is inserted with masterCode2 0 and masterType 2. In both
                    // cases the signed amount goes to the query helper that builds the SQL text,
                    // while the parameter holds only its absolute value.
                    if (this.CheckAccountingEnteryExistInDailySum(account.Code, creationDate, transaction))
                    {
                        command = this.CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), transaction);
                        this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        this.AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        this.ExecuteQuery(command);
                    }
                    else
                    {
                        command = this.CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), transaction);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@masterType", OleDbType.Integer, (byte)2);
                        this.AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        this.ExecuteQuery(command);
                    }
                }

                // Cost centre lines post to the folio of their cost centre code, not of the
                // AccountCode, whose folio comes from its own line. The daily summary is not
                // touched for them.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre item1 in voucherToSync.CostCentre)
                    {
                        // Each Tran5 row links the cost centre, as masterCode1, to its account, as
                        // masterCode2, under this voucher's code, number and series.
                        command = this.CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), transaction);
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, nextVoucherCode);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, item1.CostCentreCode);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, item1.AccountCode);
                        this.AddInParameter(command, "@srNo", OleDbType.SmallInt, item1.SerialNo);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                        this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(command, "@value1", OleDbType.Double, item1.Amount);
                        this.AddInParameter(command, "@shortNarration", OleDbType.VarChar, item1.ShortNarration ?? string.Empty);
                        this.ExecuteQuery(command);

                        parentGroupList = null;
                        parentGroupList = this.GetParentGrouplist(item1.CostCentreCode, 0, transaction);
                        parentGroupList.Add(item1.CostCentreCode);

                        // The same sign-to-column rule as for account lines applies here, keyed on
                        // the cost centre's own amount.
                        columnIndex = ((item1.Amount > 0) ? 22 : 10) + financialMonth;
                        command = this.CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), columnIndex, string.Join(",", parentGroupList)), transaction);
                        this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(item1.Amount));
                        this.ExecuteQuery(command);
                    }
                }

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    // Adjustment method 1 opens a new reference, whose number must not already
                    // exist for the account. It takes the next reference code, post-incremented so
                    // that, for example, two new references starting at 100 get 100 and 101. Any
                    // other method settles against a reference that must already exist, using the
                    // reference code and method sent with the item.
                    foreach (EDSAccountReference item2 in voucherToSync.AccountReferences)
                    {
                        if (item2.AdjustmentMethodType == 1)
                        {
                            if (this.IsReferenceNumberExist(command, transaction, item2.AccountCode, item2.RefNumber))
                            {
                                // This message starts with the account's master name rather than
                                // the company code, so the user can see which account holds the
                                // clashing reference.
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName(2, item2.AccountCode), item2.RefNumber));
                            }

                            command = this.CreateCommand(QueryHelperForAccess.InsertContraIntoTran3(), transaction);
                            this.AddInParameter(command, "@refCode", OleDbType.Integer, nextReferenceCode++);
                            this.AddInParameter(command, "@method", OleDbType.SmallInt, (short)1);
                            this.AddInParameter(command, "@type", OleDbType.SmallInt, (short)ReferenceType.NewReference);
                            this.AddInParameter(command, "@No", OleDbType.VarChar, item2.RefNumber);
                            this.AddInParameter(command, "@value1", OleDbType.Double, item2.Amount);
                        }
                        else
                        {
                            if (!this.IsReferenceNumberExist(command, transaction, item2.AccountCode, item2.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName(2, item2.AccountCode), item2.RefNumber));
                            }

                            command = this.CreateCommand(QueryHelperForAccess.InsertContraIntoTran3(), transaction);
                            this.AddInParameter(command, "@refCode", OleDbType.Integer, item2.ReferenceCode);
                            this.AddInParameter(command, "@method", OleDbType.SmallInt, item2.AdjustmentMethodType);
                            this.AddInParameter(command, "@type", OleDbType.SmallInt, (short)ReferenceType.SettleAgainstReference);
                            this.AddInParameter(command, "@No", OleDbType.VarChar, item2.RefNumber);
                            this.AddInParameter(command, "@value1", OleDbType.Double, item2.Amount);
                        }
                        // These common parameters follow the type-specific ones, so both branches
                        // produce the same parameter order. The order of these calls has to stay
                        // in step with the query text, because OleDb binds parameters by position.
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, nextVoucherCode);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, item2.AccountCode);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@srNo", OleDbType.SmallInt, item2.SerialNo);
                        this.AddInParameter(command, "@date", OleDbType.DBDate, creationDate);
                        this.AddInParameter(command, "@dueDate", OleDbType.DBDate, this.GetDatePart(item2.DueDate));
                        this.AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        this.AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        this.AddInParameter(command, "@mfgDate", OleDbType.DBDate, creationDate);
                        this.AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                        this.ExecuteQuery(command);
                    }
                }

                // When company flag B47 is set, a checklist row records this contra insert with
                // the voucher total and the device name, or empty when the device is null.
                if (config1.B47)
                {
                    command = this.CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    this.AddInParameter(command, "@objectType", OleDbType.SmallInt, (short)BusyObjectType.Contra);
                    this.AddInParameter(command, "@actionType", OleDbType.SmallInt, (short)BusyActionType.Insert);
                    this.AddInParameter(command, "@vchCode", OleDbType.BigInt, nextVoucherCode);
                    this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    this.AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    this.AddInParameter(command, "@mainQty", OleDbType.Double, 0);
                    this.AddInParameter(command, "@vchAltQty", OleDbType.Double, 0);
                    this.AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    this.AddInParameter(command, "@approvalNotes", OleDbType.VarChar, string.Empty);
                    this.AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    this.ExecuteQuery(command);
                }

                // This mapping row is what the existence check near the top finds on a resync. It
                // is written in the same transaction as the voucher rows, with the new voucher
                // code as sId.
                command = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                this.AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                this.AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                this.AddInParameter(command, "@sId", OleDbType.Integer, nextVoucherCode);
                this.AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                this.AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                this.AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                this.ExecuteQuery(command);

                // The input entity is updated only after every insert has run, so a failed save
                // leaves its code and number as they were.
                voucherToSync.Code = nextVoucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = config1.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // success is set before notifications are sent, so EndTransaction still receives
                // true if SendSmsOrEmail throws. The caller then sees that exception even though
                // the voucher rows were written.
                success = true;

                if (notificationConfiguration != null)
                {
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // This also runs after the early return for an already synced voucher, when both
                // command and transaction are still null.
                this.DropCommand(command, false);
                this.EndTransaction(transaction, success, true);
            }
        }

        /// <summary>
        /// This overload always applies the financial year date check.
        /// </summary>
        public void SavePartyMaster(EDSPartyMaster masterToSync)
        {
            this.SavePartyMaster(masterToSync, true);
        }

        /// <summary>
        /// Unlike the voucher save, the year here comes from GetFinancialYear rather than from the
        /// entity's date, and no check is made that the database file exists. Passing false for
        /// validateFinancialYear skips the date check.
        /// </summary>
        public void SavePartyMaster(EDSPartyMaster masterToSync, bool validateFinancialYear)
        {
            OleDbTransaction transaction = null;
            bool success = false;
            OleDbCommand command = null;

            try
            {
                short financialYear = this.GetFinancialYear();
                DateTime financialYearStartDate;

                if (validateFinancialYear)
                {
                    financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                    // This overload of ValidateFinancialYear receives only the start date and the
                    // master's date.
                    if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, masterToSync.Date))
                    {
                        throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, masterToSync.Date));
                    }
                }

                this.SetConnectionString(this.GetDatabase(financialYear));
                this.UpgradeDatabase();

                long masterCode;

                // Resyncing a master works the same way as for vouchers: if a mapping exists and
                // the master it names still exists, the stored code is copied back and nothing is
                // written.
                if (this.IsPeddleMasterExist(masterToSync.Type, masterToSync.UID, masterToSync.MID, masterToSync.Username))
                {
                    masterCode = this.GetPeddleMasterID(masterToSync.Type, masterToSync.UID, masterToSync.MID, masterToSync.Username);
                    if (this.IsMasterExist(masterToSync.Type, masterCode))
                    {
                        masterToSync.Code = masterCode;
                        return;
                    }
                }

                // Company flags B112 and B47 and folder C21 are read from this configuration
                // further down.
                var config1 = this.GetCompanyConfiguration(5);

                // The parent group must exist before the new master can be attached to it.
                if (!this.IsMasterExist((byte)MasterType.Group, masterToSync.GroupCode))
                {
                    throw new Exception(string.Format("{0}: Group master \"{1}\" does not exists.", this.Company.Code, masterToSync.GroupCode));
                }
                
                // The new master code is allocated before the transaction begins and is used as
                // the key for every row written below.
                long nextMasterCode = this.GetNextMasterCode();
                DateTime creationTime = this.GetTimePart(masterToSync.Date);
                DateTime creationDate = this.GetDatePart(masterToSync.Date);
                DateTime minDate = this.GetMinDate();

                transaction = this.BeginTransaction();

                // The Master1 row stores the name, alias, print name, type and parent group, with
                // I6 and stamp both set to 1.
                command = this.CreateCommand(QueryHelperForAccess.InsertMasterIntoMaster1(), transaction);
                this.AddInParameter(command, "@code", OleDbType.Integer, nextMasterCode);
                this.AddInParameter(command, "@name", OleDbType.VarChar, masterToSync.Name);
                this.AddInParameter(command, "@alias", OleDbType.VarChar, masterToSync.Alias);
                this.AddInParameter(command, "@print", OleDbType.VarChar, masterToSync.Print);
                this.AddInParameter(command, "@type", OleDbType.SmallInt, masterToSync.Type);
                this.AddInParameter(command, "@parent", OleDbType.Integer, masterToSync.GroupCode);
                this.AddInParameter(command, "@I6", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, masterToSync.Username);
                this.AddInParameter(command, "@creationTime", OleDbType.Date, creationDate);
                this.ExecuteQuery(command);

                // Each new master also gets a folio row of master type 2, which the voucher save
                // later updates by master code.
                command = this.CreateCommand(QueryHelperForAccess.InsertMasterIntoFolio1(), transaction);
                this.AddInParameter(command, "@masterCode", OleDbType.Integer, nextMasterCode);
                this.AddInParameter(command, "@masterType", OleDbType.SmallInt, (byte)2);
                this.ExecuteQuery(command);

                // The signature is saved only when company flag B112 is set, into folder C21, and
                // is named after the master's name.
                if (!string.IsNullOrWhiteSpace(masterToSync.Signature) && config1.B112)
                {
                    this.SaveImageToDisk(masterToSync.Signature, config1.C21, masterToSync.Name);
                }

                // Help1 entries and address information are added only when the group chain ends
                // at root 116 or 117, and both roots receive the same six Help1 entries and one
                // address row. Masters under any other root get neither.
                long rootParentGroupCode = this.GetRootParentGroup(masterToSync.GroupCode);

                switch (rootParentGroupCode)
                {
                    case 116:
                        {
                            this.AddMasterToHelp1(transaction, (byte)MasterType.Group, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.GeneralPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.TransporterPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.BrokerPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.AgentPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.TaxInformationLedger, nextMasterCode, masterToSync);
                            this.AddMasterToAddressInfo(transaction, nextMasterCode, masterToSync);
                        }
                        break;
                        
                    case 117:
                        {
                            this.AddMasterToHelp1(transaction, (byte)MasterType.Group, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.GeneralPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.TransporterPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.BrokerPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.AgentPropertiesLedger, nextMasterCode, masterToSync);
                            this.AddMasterToHelp1(transaction, (byte)MasterType.TaxInformationLedger, nextMasterCode, masterToSync);
                            this.AddMasterToAddressInfo(transaction, nextMasterCode, masterToSync);
                        }
                        break;
                }

                // When B47 is set, the checklist row is written as a ledger insert with a zero
                // amount, and Device is passed as it stands.
                if (config1.B47)
                {
                    command = this.CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    this.AddInParameter(command, "@objectType", OleDbType.SmallInt, (short)BusyObjectType.Ledger);
                    this.AddInParameter(command, "@actionType", OleDbType.SmallInt, (short)BusyActionType.Insert);
                    this.AddInParameter(command, "@vchCode", OleDbType.BigInt, nextMasterCode);
                    this.AddInParameter(command, "@createdBy", OleDbType.VarChar, masterToSync.Username);
                    this.AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    this.AddInParameter(command, "@mainQty", OleDbType.Double, 0);
                    this.AddInParameter(command, "@vchAltQty", OleDbType.Double, 0);
                    this.AddInParameter(command, "@vchAmt", OleDbType.Double, 0);
                    this.AddInParameter(command, "@approvalNotes", OleDbType.VarChar, string.Empty);
                    this.AddInParameter(command, "@computerName", OleDbType.VarChar, masterToSync.Device);
                    this.ExecuteQuery(command);
                }

                // This mapping row records the new master code as sId for the device's UID, MID
                // and username, so a resync of the same record finds it.
                command = this.CreateCommand(QueryHelperForAccess.InsertMasterIntoPeddleMaster(), transaction);
                this.AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, masterToSync.Username);
                this.AddInParameter(command, "@uId", OleDbType.VarChar, masterToSync.UID);
                this.AddInParameter(command, "@mId", OleDbType.Integer, masterToSync.MID);
                this.AddInParameter(command, "@sId", OleDbType.Integer, nextMasterCode);
                this.AddInParameter(command, "@type", OleDbType.SmallInt, masterToSync.Type);
                this.AddInParameter(command, "@latitude", OleDbType.Double, masterToSync.Latitude);
                this.AddInParameter(command, "@longitude", OleDbType.Double, masterToSync.Longitude);
                this.AddInParameter(command, "@location", OleDbType.VarChar, masterToSync.Location ?? string.Empty);
                this.ExecuteQuery(command);

                // The new code is written back only after every insert has run.
                masterToSync.Code = nextMasterCode;

                success = true;
            }
            finally
            {
                // Ends the transaction with the success flag, which is still false if any step
                // above threw; after the early return both values are null.
                this.DropCommand(command, false);
                this.EndTransaction(transaction, success, true);
            }
        }

        /// <summary>
        /// Delegates to the overload with validation turned on, passing true.
        /// </summary>
        public void SaveAccountMaster(EDSAccountMaster masterToSync)
        {
            this.SaveAccountMaster(masterToSync, true);
        }
    }
}
