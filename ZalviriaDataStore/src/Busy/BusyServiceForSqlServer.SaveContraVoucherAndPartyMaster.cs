/*
 * Writes contra vouchers and party masters from a sync source into a SQL Server company database
 * chosen per financial year, as part of the partial BusyServiceForSqlServer class. Each save first
 * resolves the year database, points the connection at it and upgrades it. It then looks up a
 * Peddle record keyed by type, UID, MID and username, so a resubmitted item gets back its existing
 * code instead of being written twice. All validation and code allocation happen before
 * BeginTransaction, and every insert after that shares the one transaction. A local isCommitted
 * flag, set only after the last insert, is handed to EndTransaction in the finally block, and the
 * generated code is written back onto the caller's object.
 */
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Tally;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Saves one contra voucher. It writes a Tran1 header and one Tran2 row per account, plus
        /// optional narration, cost-centre, reference and checklist rows. It also updates folio and
        /// DailySum balances and records a PeddleVoucher link. Every failed check throws before the
        /// transaction opens.
        /// </summary>
        public void SaveContraVoucher(EDSContraVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            SqlTransaction _t = null;
            SqlCommand _c = null;

            // Stays false on every path that throws or returns early, so EndTransaction receives
            // false unless every insert has run.
            var isCommitted = false;

            try
            {
                // The year comes from the voucher's own date, and the database for that year must
                // already exist; no database is created here.
                var financialYear = GetFiscalYear(voucherToSync.Date);

                if (!IsDatabaseExists(GetDatabase(financialYear)))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                var fyStartDate = GetFinancialYearStartDate(financialYear);
                var fyEndDate = GetFinancialYearEndDate(fyStartDate);

                if (!BusyUtility.ValidateFinancialYear(fyStartDate, fyEndDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, fyStartDate.ToString(LocalResources.DateFormat), fyEndDate.ToString(LocalResources.DateFormat)));

                // Series approval settings for this voucher type: B10 feeds the header's approval
                // status and B2 picks the record type of each Tran2 row.
                var voucherApprovalConfig = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // Month index within the financial year, later added to the debit or credit enum
                // value to form the first format argument of the folio update query.
                var fiscalMonth = BusyUtility.GetFinancialMonth(fyStartDate, voucherToSync.Date);

                // Every query after this point runs against the financial-year database, and
                // UpgradeDatabase runs on it before any voucher data is read or written.
                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();

                long _vchCode;

                //Check PeddleVoucher exist
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    // Resubmission guard: if this UID/MID/username already produced a voucher of
                    // this type and that voucher still exists, its code is returned. If the Peddle
                    // link exists but the voucher is gone, execution falls through and a new
                    // voucher is created.
                    _vchCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    if (IsVoucherExist(voucherToSync.Type, _vchCode))
                    {
                        // Early return with no transaction opened; the finally block still runs,
                        // with _t and _c null and isCommitted false.
                        voucherToSync.Code = _vchCode;

                        return;
                    }
                }

                // Company configuration group 5 supplies the flags used below: B136 for approval,
                // B116 for signatures, B47 for the checklist, and C1 for the currency name.
                var _CCompConfig = GetCompanyConfiguration(5);

                if (!IsMasterExist((byte)MasterType.Series, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                // Null and empty amount lists are rejected alike, which also guarantees that
                // _ldlAccount[0] exists when the header is written.
                if ((voucherToSync.Amounts == null) || (voucherToSync.Amounts.Count <= 0))
                    throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));

                var _ldlAccount = new List<EDSAccount>();

                // Every account master is checked in this loop before any row is inserted, so one
                // unknown account code aborts the whole voucher with nothing written.
                foreach (var _vItem in voucherToSync.Amounts)
                {
                    if (!IsMasterExist((byte)MasterType.Account, _vItem.Code))
                        throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, _vItem.Code));

                    var _vDLAccount = new EDSAccount();

                    _vDLAccount.Code = _vItem.Code;
                    _vDLAccount.Amount = _vItem.Amount;
                    _vDLAccount.SerialNo = _vItem.SerialNo;
                    _vDLAccount.ShortNarration = _vItem.ShortNarration ?? string.Empty;

                    _ldlAccount.Add(_vDLAccount);
                }

                // Series group 1 supplies C23 for the signature image; group 6 supplies the
                // numbering mode I1 and the I2 value passed to auto-numbering.
                var _cSerieConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var _cConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                //Initialize Variable
                var _vchCode1 = GetNextVoucherCode();
                var _refCode = GetNextReferenceCode();
                var _vchAutoNo = 0;
                var _vchNo = string.Empty;

                // Mode 1 builds an automatic number from the series, date and I2. Mode 2 takes the
                // caller's number and rejects a duplicate within the series and type. Any other
                // mode leaves the auto number at 0 and the voucher number empty.
                switch (_cConfig.I1)
                {
                    case 1:
                        _vchAutoNo = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, _cConfig.I2);
                        _vchNo = BusyUtility.GetVoucherNumber(_cConfig, _vchAutoNo, financialYear);

                        break;
                    case 2:
                        _vchNo = voucherToSync.Number;

                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, _vchNo))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, _vchNo));

                        break;
                }

                var _vchTime = GetTimePart(voucherToSync.Date);
                var _vchDate = GetDatePart(voucherToSync.Date);
                var _minDate = GetMinDate();

                //Begin Transaction
                _t = BeginTransaction();

                // Tran1 header row: masterCode1 is the first account in the list, and both amount
                // parameters take the voucher's own Amount rather than a total computed from the
                // rows here.
                _c = CreateCommand(QueryHelperForSqlServer.InsertContraIntoTran1(), _t);
                AddInParameter(_c, "@vchCode", SqlDbType.Int, _vchCode1);
                AddInParameter(_c, "@vchNo", SqlDbType.VarChar, _vchNo);
                AddInParameter(_c, "@autoVchNo", SqlDbType.Int, _vchAutoNo);
                AddInParameter(_c, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(_c, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(_c, "@masterCode1", SqlDbType.Int, _ldlAccount[0].Code);
                AddInParameter(_c, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(_c, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(_c, "@tranType", SqlDbType.SmallInt, 0);
                AddInParameter(_c, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
                AddInParameter(_c, "@stamp", SqlDbType.SmallInt, 1);
                // Approval status is 2 only when company flag B136 and series flag B10 are both
                // set; otherwise it is 0.
                AddInParameter(_c, "@approvalStatus", SqlDbType.SmallInt, (_CCompConfig.B136 && voucherApprovalConfig.B10) ? 2 : 0);
                AddInParameter(_c, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(_c, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(_c, "@creationTime", SqlDbType.DateTime, _vchTime);
                AddInParameter(_c, "@creationDate", SqlDbType.DateTime, _vchDate);

                ExecuteQuery(_c);

                //Insert Narration
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    // Narration, GR number, transport, station and vehicle number share one
                    // OtherInfo row, which is written only when a narration is present.
                    _c = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), _t);
                    AddInParameter(_c, "@vchCode", SqlDbType.Int, _vchCode1);
                    AddInParameter(_c, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(_c, "@date", SqlDbType.DateTime, _minDate);
                    AddInParameter(_c, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(_c, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(_c, "@station", SqlDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(_c, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);

                    ExecuteQuery(_c);
                }

                //Insert Signature
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && _CCompConfig.B116)
                {
                    // Needs both a non-blank signature and company flag B116; the image is written
                    // to disk, named by the voucher number, at a place taken from series value
                    // C23.
                    SaveImageToDisk(voucherToSync.Signature, _cSerieConfig.C23, _vchNo);
                }

                // For each account this writes one Tran2 row, one folio update for the account and
                // its parent groups, and one DailySum update or insert. The sign of Amount chooses
                // debit or credit, while the stored values use its absolute value.
                foreach (var _vItem in _ldlAccount)
                {
                    var _vDLAccount = _vItem;

                    //Insert Amount
                    _c = CreateCommand(QueryHelperForSqlServer.InsertContraIntoTran2(), _t);

                    // Record type is 8 when series approval flag B2 is off and 1 when it is on.
                    if (!voucherApprovalConfig.B2)
                        AddInParameter(_c, "@recType", SqlDbType.SmallInt, (short)8);
                    else
                        AddInParameter(_c, "@recType", SqlDbType.SmallInt, (short)1);

                    AddInParameter(_c, "@tranType", SqlDbType.SmallInt, 0);
                    AddInParameter(_c, "@vchCode", SqlDbType.Int, _vchCode1);
                    AddInParameter(_c, "@vchNo", SqlDbType.VarChar, _vchNo);
                    AddInParameter(_c, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(_c, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(_c, "@masterCode1", SqlDbType.Int, _vDLAccount.Code);
                    AddInParameter(_c, "@srNo", SqlDbType.SmallInt, _vDLAccount.SerialNo);
                    AddInParameter(_c, "@shortNarration", SqlDbType.VarChar, _vDLAccount.ShortNarration ?? string.Empty);
                    AddInParameter(_c, "@value1", SqlDbType.Float, _vDLAccount.Amount);
                    AddInParameter(_c, "@creationDate", SqlDbType.DateTime, _vchDate);

                    ExecuteQuery(_c);

                    //Update Folio
                    var _dPgroupList = new List<long>();
                    // Parent groups are read inside the transaction and the account itself is
                    // appended, so one statement updates the account and each ancestor group.
                    _dPgroupList = GetParentGrouplist(_vDLAccount.Code, 0, _t);

                    _dPgroupList.Add(_vDLAccount.Code);

                    // A positive amount picks Debit, and zero or a negative amount picks Credit,
                    // before fiscalMonth is added. For example, -250 selects Credit, and the folio
                    // gets 250 through Math.Abs.
                    var _v = ((_vDLAccount.Amount > 0) ? (int)ContraEntryType.Debit : (int)ContraEntryType.Credit) + fiscalMonth;

                    // The computed value and the code list are formatted into the SQL text itself;
                    // with parents 10 and 20 and account 501 the list reads "10,20,501". Only the
                    // amount travels as a parameter.
                    _c = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), _v, string.Join(",", _dPgroupList)), _t);
                    AddInParameter(_c, "@value", SqlDbType.Float, System.Math.Abs(_vDLAccount.Amount));

                    ExecuteQuery(_c);

                    //Update Accounting Entry Into DailySum
                    if (CheckAccountingEnteryExistInDailySum(_vDLAccount.Code, _vchDate, _t))
                    {
                        // An existing DailySum row for this account and date is updated, and
                        // otherwise one is inserted. The signed amount goes to the query builder
                        // while the parameter carries the absolute value.
                        _c = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(_vDLAccount.Amount), _t);
                        AddInParameter(_c, "@amount", SqlDbType.Float, System.Math.Abs(_vDLAccount.Amount));
                        AddInParameter(_c, "@masterCode1", SqlDbType.Int, _vDLAccount.Code);
                        AddInParameter(_c, "@date", SqlDbType.Date, _vchDate);

                        ExecuteQuery(_c);
                    }

                    else
                    {
                        _c = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(_vDLAccount.Amount), _t);
                        AddInParameter(_c, "@masterCode1", SqlDbType.Int, _vDLAccount.Code);
                        AddInParameter(_c, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(_c, "@masterType", SqlDbType.Int, (byte)MasterType.Account);
                        AddInParameter(_c, "@date", SqlDbType.Date, _vchDate);
                        AddInParameter(_c, "@amount", SqlDbType.Float, System.Math.Abs(_vDLAccount.Amount));

                        ExecuteQuery(_c);
                    }
                }

                //Insert Cost Center

                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each cost-centre row links to its account through masterCode2 and carries
                    // its own serial number and amount.
                    foreach (var _vItem in voucherToSync.CostCentre)
                    {
                        _c = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), _t);
                        AddInParameter(_c, "@vchCode", SqlDbType.Int, _vchCode1);
                        AddInParameter(_c, "@masterCode1", SqlDbType.Int, _vItem.CostCentreCode);
                        AddInParameter(_c, "@masterCode2", SqlDbType.Int, _vItem.AccountCode);
                        AddInParameter(_c, "@srNo", SqlDbType.SmallInt, _vItem.SerialNo);
                        AddInParameter(_c, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(_c, "@creationDate", SqlDbType.DateTime, _vchDate);
                        AddInParameter(_c, "@vchNo", SqlDbType.VarChar, _vchNo);
                        AddInParameter(_c, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(_c, "@value1", SqlDbType.Float, _vItem.Amount);
                        AddInParameter(_c, "@shortNarration", SqlDbType.VarChar, _vItem.ShortNarration ?? string.Empty);

                        ExecuteQuery(_c);

                        //Update Folio
                        var _dPgroupList = new List<long>();
                        // Cost-centre rows post the folio against the cost-centre code, not the
                        // account code.
                        _dPgroupList = GetParentGrouplist(_vItem.CostCentreCode, 0, _t);

                        // Same folio posting as for accounts, but the code list is built from the
                        // cost centre and its parent groups.
                        _dPgroupList.Add(_vItem.CostCentreCode);

                        var _v = ((_vItem.Amount > 0) ? (int)ContraEntryType.Debit : (int)ContraEntryType.Credit) + fiscalMonth;

                        _c = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), _v, string.Join(",", _dPgroupList)), _t);
                        AddInParameter(_c, "@value", SqlDbType.Float, System.Math.Abs(_vItem.Amount));

                        ExecuteQuery(_c);
                    }
                }


                //Insert Reference

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    // Method 1 creates a new reference, which must not yet exist for the account,
                    // and takes the next allocated reference code. Any other method adjusts
                    // against an existing reference, which must exist, and uses the caller's
                    // ReferenceCode with type 2.
                    foreach (var _vItem in voucherToSync.AccountReferences)
                    {
                        if (_vItem.AdjustmentMethodType == 1)
                        {
                            if (IsReferenceNumberExist(_c, _t, _vItem.AccountCode, _vItem.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)MasterType.Account, _vItem.AccountCode), _vItem.RefNumber));

                            _c = CreateCommand(QueryHelperForSqlServer.InsertContraIntoTran3(), _t);
                            // Postfix increment: if GetNextReferenceCode returned 40, the first
                            // new reference is stored as 40 and the next as 41.
                            AddInParameter(_c, "@refCode", SqlDbType.Int, _refCode++);
                            AddInParameter(_c, "@method", SqlDbType.SmallInt, (short)1);
                            AddInParameter(_c, "@type", SqlDbType.SmallInt, 1);
                            AddInParameter(_c, "@No", SqlDbType.VarChar, _vItem.RefNumber);
                            AddInParameter(_c, "@value1", SqlDbType.Float, _vItem.Amount);
                        }

                        else
                        {
                            if (!IsReferenceNumberExist(_c, _t, _vItem.AccountCode, _vItem.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)MasterType.Account, _vItem.AccountCode), _vItem.RefNumber));

                            _c = CreateCommand(QueryHelperForSqlServer.InsertContraIntoTran3(), _t);
                            AddInParameter(_c, "@refCode", SqlDbType.Int, _vItem.ReferenceCode);
                            AddInParameter(_c, "@method", SqlDbType.SmallInt, _vItem.AdjustmentMethodType);
                            AddInParameter(_c, "@type", SqlDbType.SmallInt, 2);
                            AddInParameter(_c, "@No", SqlDbType.VarChar, _vItem.RefNumber);
                            AddInParameter(_c, "@value1", SqlDbType.Float, _vItem.Amount);
                        }

                        // Parameters shared by both branches are appended to whichever Tran3
                        // command was just created; every reference row gets status 2 and balance
                        // 0.
                        AddInParameter(_c, "@recType", SqlDbType.SmallInt, (short)1);
                        AddInParameter(_c, "@vchCode", SqlDbType.Int, _vchCode1);
                        AddInParameter(_c, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(_c, "@masterCode1", SqlDbType.Int, _vItem.AccountCode);
                        AddInParameter(_c, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(_c, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(_c, "@srNo", SqlDbType.SmallInt, _vItem.SerialNo);
                        AddInParameter(_c, "@date", SqlDbType.DateTime, _vchDate);
                        AddInParameter(_c, "@dueDate", SqlDbType.DateTime, GetDatePart(_vItem.DueDate));
                        AddInParameter(_c, "@status", SqlDbType.SmallInt, 2);
                        AddInParameter(_c, "@balance1", SqlDbType.Float, 0D);
                        AddInParameter(_c, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(_c, "@mfgDate", SqlDbType.DateTime, _vchDate);
                        AddInParameter(_c, "@cm1", SqlDbType.Int, 0);

                        ExecuteQuery(_c);
                    }
                }

                //Insert Check List
                if (_CCompConfig.B47)
                {
                    // Checklist row, written only when company flag B47 is set, records the
                    // voucher as a new object with its total and the device name.
                    _c = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), _t);
                    AddInParameter(_c, "@objectType", SqlDbType.SmallInt, (short)ObjectType.Voucher);
                    AddInParameter(_c, "@actionType", SqlDbType.SmallInt, (short)ObjectActionType.New);
                    AddInParameter(_c, "@vchCode", SqlDbType.BigInt, _vchCode1);
                    AddInParameter(_c, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(_c, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(_c, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter(_c, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter(_c, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(_c, "@approvalNotes", SqlDbType.VarChar, string.Empty);
                    AddInParameter(_c, "@computerName", SqlDbType.VarChar, voucherToSync.Device);

                    ExecuteQuery(_c);
                }

                //Insert Voucher Into PeddleVoucher
                _c = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), _t);
                AddInParameter(_c, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(_c, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(_c, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(_c, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(_c, "@sId", SqlDbType.Int, _vchCode1);
                AddInParameter(_c, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(_c, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(_c, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(_c, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);

                ExecuteQuery(_c);

                // Results written back to the caller: the generated code, the final number,
                // currency name C1, and the voucher type's display name.
                voucherToSync.Code = _vchCode1;
                voucherToSync.Number = _vchNo;
                voucherToSync.CurrencyName = _CCompConfig.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // Set before the notification, so a throw from SendSmsOrEmail still reaches
                // EndTransaction with true.
                isCommitted = true;

                if (notificationConfiguration != null)
                {
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }

            finally
            {
                // Runs on every exit: it disposes the command held in _c and hands isCommitted to
                // EndTransaction.
                DropCommand(_c, false);

                EndTransaction(_t, isCommitted, true);
            }
        }

        /// <summary>
        /// Convenience overload that always validates the date against the financial year.
        /// </summary>
        public void SavePartyMaster(EDSPartyMaster masterToSync)
        {
            SavePartyMaster(masterToSync, true);
        }
        /// <summary>
        /// Creates one party master: a Master1 row, a Folio1 row, help and address rows for certain
        /// root groups, an optional checklist row, and a PeddleMaster link. Passing false skips
        /// only the date check; the database is still chosen from the current financial year.
        /// </summary>
        public void SavePartyMaster(EDSPartyMaster masterToSync, bool validateFinancialYear)
        {
            SqlTransaction _t = null;
            SqlCommand _c = null;

            var isCommitted = false;

            try
            {
                // Unlike the voucher save, the year comes from the service's current financial
                // year, not from the master's date.
                var financialYear = GetFinancialYear();

                if (validateFinancialYear)
                {
                    var fyStartDate = GetFinancialYearStartDate(financialYear);

                    if (!BusyUtility.ValidateFinancialYear(fyStartDate, masterToSync.Date))
                        throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, masterToSync.Date));
                }

                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();

                long _mstCode;

                //Check PeddleMaster Exist
                if (IsPeddleMasterExist(masterToSync.Type, masterToSync.UID, masterToSync.MID, masterToSync.Username))
                {
                    // Same resubmission guard as for vouchers: a known UID/MID/username whose
                    // master still exists returns that master's code without writing anything.
                    _mstCode = GetPeddleMasterID(masterToSync.Type, masterToSync.UID, masterToSync.MID, masterToSync.Username);

                    if (IsMasterExist(masterToSync.Type, _mstCode))
                    {
                        masterToSync.Code = _mstCode;

                        return;
                    }
                }

                var _CCompConfig = GetCompanyConfiguration(5);

                // The parent group must exist before a code is allocated and the transaction
                // starts.
                if (!IsMasterExist((byte)MasterType.Group, masterToSync.GroupCode))
                    throw new Exception(string.Format("{0}: Group master \"{1}\" does not exists.", Company.Code, masterToSync.GroupCode));

                var _mstCode1 = GetNextMasterCode();

                //Initialize Variable
                var _vchTime = GetTimePart(masterToSync.Date);
                var _vchDate = GetDatePart(masterToSync.Date);
                var _minDate = GetMinDate();

                //Begin Transaction
                _t = BeginTransaction();

                _c = CreateCommand(QueryHelperForSqlServer.InsertMasterIntoMaster1(), _t);
                AddInParameter(_c, "@code", SqlDbType.VarChar, _mstCode1);
                AddInParameter(_c, "@name", SqlDbType.VarChar, masterToSync.Name);
                AddInParameter(_c, "@alias", SqlDbType.VarChar, masterToSync.Alias);
                AddInParameter(_c, "@print", SqlDbType.VarChar, masterToSync.Print);
                AddInParameter(_c, "@type", SqlDbType.SmallInt, masterToSync.Type);
                AddInParameter(_c, "@parent", SqlDbType.Int, masterToSync.GroupCode);
                AddInParameter(_c, "@I6", SqlDbType.SmallInt, 1);
                AddInParameter(_c, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(_c, "@createdBy", SqlDbType.VarChar, masterToSync.Username);
                AddInParameter(_c, "@creationTime", SqlDbType.DateTime, _vchDate);

                ExecuteQuery(_c);

                // Creates the Folio1 row for the new master code, passing the account master type.
                _c = CreateCommand(QueryHelperForSqlServer.InsertMasterIntoFolio1(), _t);
                AddInParameter(_c, "@masterCode", SqlDbType.Int, _mstCode1);
                AddInParameter(_c, "@masterType", SqlDbType.SmallInt, (byte)MasterType.Account);
                ExecuteQuery(_c);

                //Insert Signature
                if (!string.IsNullOrWhiteSpace(masterToSync.Signature) && _CCompConfig.B112)
                {
                    // When company flag B112 is set, the signature image is saved under the
                    // master's name at a place taken from company value C21.
                    SaveImageToDisk(masterToSync.Signature, _CCompConfig.C21, masterToSync.Name);
                }

                //Insert Entery Into Help1
                var _mstParent = GetRootParentGroup(masterToSync.GroupCode);

                // Help1 entries for six folders and an address info row are added only when the
                // root group code is 116 or 117; other roots get neither.
                switch (_mstParent)
                {
                    case 116:
                    case 117:
                        AddMasterToHelp1(_t, (byte)BusyHelpFolder.ReportConfiguration, _mstCode1, masterToSync);
                        AddMasterToHelp1(_t, (byte)BusyHelpFolder.StatementConfiguration, _mstCode1, masterToSync);
                        AddMasterToHelp1(_t, (byte)BusyHelpFolder.MenuConfiguration, _mstCode1, masterToSync);
                        AddMasterToHelp1(_t, (byte)BusyHelpFolder.DisplayConfiguration, _mstCode1, masterToSync);
                        AddMasterToHelp1(_t, (byte)BusyHelpFolder.OtherConfiguration, _mstCode1, masterToSync);
                        AddMasterToHelp1(_t, (byte)BusyHelpFolder.PartyDetails, _mstCode1, masterToSync);

                        AddMasterToAddressInfo(_t, _mstCode1, masterToSync);

                        break;
                }

                //Insert Check List
                if (_CCompConfig.B47)
                {
                    _c = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), _t);
                    AddInParameter(_c, "@objectType", SqlDbType.SmallInt, (short)ObjectType.Master);
                    AddInParameter(_c, "@actionType", SqlDbType.SmallInt, (short)ObjectActionType.New);
                    // Here the checklist's vchCode parameter carries the new master code, with
                    // zero quantities and amount.
                    AddInParameter(_c, "@vchCode", SqlDbType.BigInt, _mstCode1);
                    AddInParameter(_c, "@createdBy", SqlDbType.VarChar, masterToSync.Username);
                    AddInParameter(_c, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(_c, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter(_c, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter(_c, "@vchAmt", SqlDbType.Float, 0);
                    AddInParameter(_c, "@approvalNotes", SqlDbType.VarChar, string.Empty);
                    AddInParameter(_c, "@computerName", SqlDbType.VarChar, masterToSync.Device);

                    ExecuteQuery(_c);
                }

                //Insert Master Into PeddleMaster
                _c = CreateCommand(QueryHelperForSqlServer.InsertMasterIntoPeddleMaster(), _t);
                AddInParameter(_c, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(_c, "@createdBy", SqlDbType.VarChar, masterToSync.Username);
                AddInParameter(_c, "@uId", SqlDbType.VarChar, masterToSync.UID);
                AddInParameter(_c, "@mId", SqlDbType.Int, masterToSync.MID);
                AddInParameter(_c, "@sId", SqlDbType.Int, _mstCode1);
                AddInParameter(_c, "@type", SqlDbType.SmallInt, masterToSync.Type);
                AddInParameter(_c, "@latitude", SqlDbType.Float, masterToSync.Latitude);
                AddInParameter(_c, "@longitude", SqlDbType.Float, masterToSync.Longitude);
                AddInParameter(_c, "@location", SqlDbType.VarChar, masterToSync.Location ?? string.Empty);

                ExecuteQuery(_c);

                // Only the code is written back, and isCommitted becomes true once every insert
                // has run.
                masterToSync.Code = _mstCode1;

                isCommitted = true;
            }

            finally
            {
                DropCommand(_c, false);

                EndTransaction(_t, isCommitted, true);
            }
        }

        /// <summary>
        /// Forwards to the overload that takes the validation flag, passing true.
        /// </summary>
        public void SaveAccountMaster(EDSAccountMaster masterToSync)
        {
            SaveAccountMaster(masterToSync, true);
        }
    }
}
