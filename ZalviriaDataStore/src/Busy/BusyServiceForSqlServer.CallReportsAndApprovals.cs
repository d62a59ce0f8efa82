/*
 * Reads and writes call-report vouchers and handles approval work against the company's SQL Server
 * databases, on the same partial class as the rest of the Busy service. Every public method first
 * points the shared connection string at a database picked from the company code and financial
 * year, then runs queries built by QueryHelperForSqlServer and maps reader rows into EDS entity
 * objects. SyncCallReportVoucher validates its input against master tables, then writes three
 * linked rows inside one transaction that is committed only when all inserts finish. The listing
 * methods for unapproved masters and vouchers first look up what the user may approve, and return
 * an empty result object when nothing qualifies. ApproveMaster updates two master tables and logs
 * the action, all in one transaction.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.Store.Enumerations;
using System.Linq;


namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Busy 7.7 database connectivity for SqlServer database
    /// </summary>
    /// <remarks>
    /// 1. This class should have only data connectivity code (Busy7.7 database integration). And all methods should be perform only one task.
    /// <para>
    /// 2. All unhandled errors should be handled in the parent class.
    /// </para>
    /// </remarks>
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Voucher
        /// <summary>
        /// Returns every call-type voucher dated in the given range for one company, with a
        /// readable name for each open and closed sub-status. The result object is created before
        /// any query runs, but ReportsList is assigned only after the reader has been fully read,
        /// so a failure part way through leaves no partial list; the exception propagates after the
        /// command is dropped.
        /// </summary>
        public EDSCall ListOfCallReports(string companyCode, DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSCall edsCall = null;
            try
            {
                edsCall = new EDSCall();
                // Company is shared instance state, and it is set here before the financial year
                // and database are looked up, so each call on this instance works against the
                // company it was given.
                Company.Code = companyCode;
                short financialYear = GetFinancialYear();
                // The query runs against the database for this company and the current financial
                // year, not the general database, so the date range only reaches vouchers stored
                // in that year's database.
                SetConnectionString(GetDatabase(companyCode, financialYear));

                command = CreateCommand(QueryHelperForSqlServer.ListOfCallReports());

                AddInParameter(command, "@vchtype", System.Data.SqlDbType.SmallInt, (short)BusyVoucherType.Call);
                AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                IList<EDSCallReports> callReportlist = new List<EDSCallReports>();
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSCallReports item = new EDSCallReports();
                        item.Date = GetValue<DateTime>(reader, "DATE");
                        item.Time = GetValue<DateTime>(reader, "Date1");
                        item.VoucherNumber = GetValue<string>(reader, "VCHNO");
                        item.CallNo = GetValue<string>(reader, "c1");
                        item.ActionTakenRemark = GetValue<string>(reader, "M1");

                        // The status is read before the two sub-status names are resolved, because
                        // GetSubStatusMasterName is given the status along with each sub-status
                        // code.
                        item.CallStatus = GetValue<DSCallStatus>(reader, "I1");

                        // Closed calls keep their sub-status in CM1 and open calls in cm4,
                        // matching what SyncCallReportVoucher writes; the name for each is still
                        // resolved with the row's single CallStatus.
                        item.ClosedCallSubStatus = GetValue<int>(reader, "CM1");
                        item.ClosedCallSubStatusName = GetSubStatusMasterName(item.ClosedCallSubStatus, item.CallStatus);
                        item.OpenCallSubStatus = GetValue<int>(reader, "cm4");
                        item.OpenCallSubStatusName = GetSubStatusMasterName(item.OpenCallSubStatus, item.CallStatus);

                        item.VoucherCode = GetValue<int>(reader, "VCHCODE");
                        item.Trantype = GetValue<short>(reader, "trantype");
                        item.ClosureRemark = GetValue<string>(reader, "C2");
                        callReportlist.Add(item);
                    }
                    edsCall.ReportsList = callReportlist;
                }
            }
            finally
            {
                // Runs whether the read succeeds or fails; command may still be null if an earlier
                // step threw, and it is passed to DropCommand as it stands.
                DropCommand(command);
            }
            return edsCall;
        }

        #endregion

        #region SyncData

        /// <summary>
        /// Writes one call report as a new voucher, in three inserts that share one transaction,
        /// and on success stores the new voucher code back into voucherToSync.Code. All checks
        /// (financial year, series master, action and sub-status masters) run before the
        /// transaction begins, so a rejected voucher throws without writing anything.
        /// </summary>
        public void SyncCallReportVoucher(string companyCode, EDSCallReportVoucher voucherToSync)
        {
            SqlTransaction tran = null;
            bool isCommit = false;
            SqlCommand command = null;

            try
            {
                Company.Code = companyCode;

                short financialYear = GetFinancialYear();

                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                // The voucher date is checked against the start of the company's current financial
                // year before any database switch, so a voucher outside that year is rejected
                // early with an exception naming the company.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", companyCode, voucherToSync.Date));
                }

                SetConnectionString(GetDatabase(companyCode, financialYear));

                // UpgradeDatabase runs on the year database before any master lookup or insert, so
                // the checks and inserts below run against the database as it stands after that
                // call.
                UpgradeDatabase();

                #region Validate Voucher Series Master
                if (!IsMasterExist((byte)SglMasterType.VoucherSerise, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", companyCode, voucherToSync.SeriesCode));
                }
                #endregion

                #region Validate Help Masters
                // Open calls must name an existing call-action master and an open sub-status
                // master; any status other than Open is checked only against the closed sub-status
                // master.
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    if (!IsMasterExist((byte)SglMasterType.CallActions, voucherToSync.CallNextAction))
                    {
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode, voucherToSync.CallNextAction));
                    }

                    if (!IsMasterExist((byte)SglMasterType.Open_Calls_Sub_Status, voucherToSync.CallSubStatus))
                    {
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode, voucherToSync.CallNextAction));
                    }
                }
                else
                {
                    if (!IsMasterExist((byte)SglMasterType.Close_Calls_Sub_Status, voucherToSync.CallSubStatus))
                    {
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode, voucherToSync.CallNextAction));
                    }
                }

                #endregion

                BusyConfiguration configuration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)BusyVoucherType.Call);
                // Both codes are drawn before the transaction starts; voucherCode becomes the key
                // shared by all three inserts below.
                long voucherCode = GetNextVoucherCode();
                long RefrenceCode = GetNextReferenceCode();

                // CallNo is forced to exactly 25 characters. A longer value keeps 25 characters
                // starting at index 1, so a 30-character number keeps its 2nd through 26th
                // characters; a shorter one is padded on the left with spaces, so "42" becomes 23
                // spaces followed by "42". The fitted value then goes into c1 of both voucher rows
                // and into mNumber and vNumber.
                if (voucherToSync.CallNo.Length > 25)
                {
                    voucherToSync.CallNo = voucherToSync.CallNo.Substring(1, 25);
                }
                else
                {
                    voucherToSync.CallNo = voucherToSync.CallNo.PadLeft(25, ' ');
                }

                // The voucher date is split into a date part and a time part, and so is
                // CurrentDate, because the insert queries take date and time as separate DateTime
                // parameters.
                DateTime tStockUpdationTime = GetTimePart(voucherToSync.Date);
                DateTime dCreationDate = GetDatePart(voucherToSync.Date);
                DateTime stockCreationTime = GetTimePart(voucherToSync.CurrentDate);
                DateTime stockCurrentDate = GetDatePart(voucherToSync.CurrentDate);


                // Closed calls carry no action date, so they get the value from GetMinDate and the
                // time part of DateTime.MinValue; only open calls take their date and time from
                // ActionDate.
                DateTime dActionDate = GetMinDate();
                DateTime dActionTime = GetTimePart(DateTime.MinValue);

                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    dActionDate = GetDatePart(voucherToSync.ActionDate);
                    dActionTime = GetTimePart(voucherToSync.ActionDate);
                }

                // From here on every command is enlisted in tran, so the header row, the detail
                // row and the tracking row are committed or ended together in the finally block.
                tran = BeginTransaction();
                // First insert writes the voucher header keyed by voucherCode. The voucher number
                // is sent empty and @cm3 carries the next action only for open calls, 0 otherwise.
                command = CreateCommand(QueryHelperForSqlServer.InsertCallReportsIntoTran1(), tran);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, stockCreationTime);
                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, 0);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, (short)BusyVoucherType.Call);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, dCreationDate);
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, tStockUpdationTime);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, string.Empty);
                AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                AddInParameter(command, "@cancelled", SqlDbType.Int, 0);
                AddInParameter(command, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);
                AddInParameter(command, "@cm2", SqlDbType.Int, 0);
                AddInParameter(command, "@c1", SqlDbType.VarChar, voucherToSync.CallNo);
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    AddInParameter(command, "@cm3", SqlDbType.Int, voucherToSync.CallNextAction);
                }
                else
                {
                    AddInParameter(command, "@cm3", SqlDbType.Int, 0);
                }
                ExecuteQuery(command);

                // Second insert writes the call-report detail row for the same voucherCode with
                // serial number 1. The sub-status goes to @cm1 for closed calls and to @cm4 for
                // any other status, with the next action in @masterCode2 only in that second case;
                // this is the layout ListOfCallReports reads back.
                command = CreateCommand(QueryHelperForSqlServer.InsertCallReportsIntoTran11(), tran);
                AddInParameter(command, "@recType", SqlDbType.SmallInt, (byte)BusyRecordType.CallReport);
                AddInParameter(command, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);
                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@masterCode1", SqlDbType.Int, 0);
                AddInParameter(command, "@srNo", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, (short)BusyVoucherType.Call);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, string.Empty);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, dCreationDate);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, tStockUpdationTime);
                AddInParameter(command, "@currentDate", SqlDbType.DateTime, stockCurrentDate);
                AddInParameter(command, "@currentTime", SqlDbType.DateTime, stockCreationTime);
                AddInParameter(command, "@cm2", SqlDbType.Int, 0);
                AddInParameter(command, "@cm3", SqlDbType.Int, 0);
                AddInParameter(command, "@shortnarration", SqlDbType.VarChar, string.Empty);
                AddInParameter(command, "@c1", SqlDbType.VarChar, voucherToSync.CallNo);
                AddInParameter(command, "@i1", SqlDbType.SmallInt, voucherToSync.CallStatus);
                if (voucherToSync.CallStatus == DSCallStatus.Closed)
                {
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.CallSubStatus);
                    AddInParameter(command, "@cm4", SqlDbType.Int, 0);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                }
                else
                {
                    AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.CallSubStatus);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.CallNextAction);
                    AddInParameter(command, "@cm1", SqlDbType.Int, 0);
                }
                // A null closure remark is sent as an empty string; ActionTakenRemarks is passed
                // as it is.
                AddInParameter(command, "@c2", SqlDbType.VarChar, voucherToSync.ClosureRemarks ?? string.Empty);
                AddInParameter(command, "@actionDate", SqlDbType.DateTime, dActionDate);
                AddInParameter(command, "@actionTime", SqlDbType.DateTime, dActionTime);
                AddInParameter(command, "@cm5", SqlDbType.Int, 0);
                AddInParameter(command, "@m1", SqlDbType.VarChar, voucherToSync.ActionTakenRemarks);
                AddInParameter(command, "@m2", SqlDbType.VarChar, string.Empty);
                ExecuteQuery(command);

                // Third insert records the synced voucher with the user, the caller's MID, the new
                // voucherCode, the fitted call number as both numbers, and the device position,
                // stamped with the local time DateTime.Now.
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), tran);
                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@mNumber", SqlDbType.VarChar, voucherToSync.CallNo);
                AddInParameter(command, "@vId", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vNumber", SqlDbType.VarChar, voucherToSync.CallNo);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);

                // The code is written back to the caller before the commit flag is set, and the
                // commit itself happens only in the finally block.
                voucherToSync.Code = voucherCode;

                // Reached only when all three inserts have run; any exception leaves isCommit
                // false, and that false is what EndTransaction receives.
                isCommit = true;
            }
            finally
            {
                DropCommand(command);
                EndTransaction(tran, isCommit);
            }
        }
        #endregion

        #region Busy 7.7 methods to list unapproved master & voucher

        /// <summary>
        /// Expands (type, value) pairs into a flat list of series codes. A pair whose value is 1 is
        /// replaced by every "Series" row returned by ListSeries for its type key; any other value
        /// is added as it is. For example, pairs (9, 1) and (2, 44) give all series returned for
        /// type 9 followed by 44. An empty input gives an empty list.
        /// </summary>
        private List<long> ListVoucherApprovalSeries(List<KeyValuePair<byte, long>> listSeries)
        {
            SqlCommand command = null;
            List<long> returnValue = new List<long>();
            try
            {
                // Series rows are read from the current financial year's database, while the
                // caller read the pairs from the database GetDatabase returns with no year.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                for (int idx = 0; idx < listSeries.Count; idx++)
                {
                    KeyValuePair<byte, long> item = listSeries[idx];
                    if (item.Value == 1)
                    {
                        // A new command is created for each pair that needs expanding, and the
                        // variable is overwritten on each pass; only the last one is in command
                        // when the finally block runs.
                        command = CreateCommand(QueryHelperForSqlServer.ListSeries(item.Key));
                        using (SqlDataReader reader = ExecuteReader(command))
                        {
                            while (reader.Read())
                            {
                                returnValue.Add(GetValue<int>(reader, "Series"));
                            }
                        }
                    }
                    else
                    {
                        returnValue.Add(item.Value);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return returnValue;
        }
        /// <summary>
        /// Lists the series codes the user may approve for one voucher type, reading (Type, Series)
        /// pairs for the user and expanding them through the other overload. A nonzero voucherType
        /// together with a nonzero seriesCode narrows the result to that one code, which leaves an
        /// empty list when the user has no right to it; with voucherType 0 the seriesCode is not
        /// applied.
        /// </summary>
        private List<long> ListVoucherApprovalSeries(string userName, byte voucherType, long seriesCode)
        {
            SqlCommand command = null;
            List<long> returnValue = null;
            List<KeyValuePair<byte, long>> listSeries = null;

            try
            {
                SetConnectionString(GetDatabase());

                command = CreateCommand(QueryHelperForSqlServer.ListVoucherApprovalSeries(voucherType));
                AddInParameter(command, "@Username", SqlDbType.VarChar, userName);
                listSeries = new List<KeyValuePair<byte, long>>();
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // The smallint Type column is cast to byte and the int Series column is
                        // widened to long to form each pair.
                        listSeries.Add(new KeyValuePair<byte, long>((byte)GetValue<short>(reader, "Type"), GetValue<int>(reader, "Series")));
                    }
                }

                returnValue = new List<long>();

                // Both branches expand the same pairs; they differ only in whether the seriesCode
                // filter below is applied.
                if (voucherType == 0)
                {
                    returnValue = ListVoucherApprovalSeries(listSeries);
                }
                else
                {
                    returnValue = ListVoucherApprovalSeries(listSeries);
                    if (seriesCode != 0)
                    {
                        returnValue = returnValue.Where(t => t == seriesCode).ToList();
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return returnValue;
        }
        /// <summary>
        /// Loads the item lines of one voucher for a given record type. Quantity, alternate
        /// quantity, amount and amount with tax are made positive with Math.Abs, so a stored
        /// quantity of -5 is returned as 5, while Price keeps its sign.
        /// </summary>
        private IList<EDSItem> ListItemsLite(long voucherCode, byte recType)
        {
            SqlCommand command = null;
            IList<EDSItem> listOff = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                listOff = new List<EDSItem>();

                command = CreateCommand(QueryHelperForSqlServer.ListVoucherItemsLite());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@recType", SqlDbType.SmallInt, recType);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSItem item = new EDSItem();
                        item.ItemName = GetValue<string>(reader, "ItemName");
                        item.ItemPrintName = GetValue<string>(reader, "ItemPrintName");
                        item.Code = GetValue<int>(reader, "ItemCode");
                        item.Quantity = Math.Abs(GetValue<double>(reader, "Quantity"));
                        item.AltQuantity = Math.Abs(GetValue<double>(reader, "AltQuantity"));
                        item.Price = GetValue<double>(reader, "Price");
                        item.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        item.AmountWithTax = Math.Abs(GetValue<double>(reader, "AmountWithTax"));
                        item.UnitName = GetValue<string>(reader, "UnitName");
                        item.UnitPrintName = GetValue<string>(reader, "UnitPrintName");

                        listOff.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return listOff;
        }
        /// <summary>
        /// Loads the account lines of one voucher with their amounts and short narrations. The
        /// query is always run with the Principal record type, whatever recType the caller passes,
        /// and amounts keep their stored sign.
        /// </summary>
        private IList<EDSAccount> ListTransactionLite(long voucherCode, byte recType)
        {
            SqlCommand command = null;
            IList<EDSAccount> lisOft = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                lisOft = new List<EDSAccount>();

                command = CreateCommand(QueryHelperForSqlServer.ListTransactions());

                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)BusyRecordType.Principal);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAccount item = new EDSAccount();
                        item.AccountName = GetValue<string>(reader, "AccountName");
                        item.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        item.Amount = GetValue<double>(reader, "Amount");
                        item.ShortNarration = GetValue<string>(reader, "ShortNarration");
                        lisOft.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return lisOft;
        }
        /// <summary>
        /// Loads the bill-sundry (tax) rows of one voucher for the given record type, keeping each
        /// row's amount, rate and tax nature as stored.
        /// </summary>
        private IList<EDSVoucherTax> ListVoucherTaxLite(long voucherCode, byte recType)
        {
            SqlCommand command = null;
            IList<EDSVoucherTax> listOff = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                listOff = new List<EDSVoucherTax>();

                command = CreateCommand(QueryHelperForSqlServer.ListVoucherTax());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@recType", SqlDbType.SmallInt, recType);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSVoucherTax item = new EDSVoucherTax();
                        item.BillSundryName = GetValue<string>(reader, "BillSundryName");
                        item.BillSundryPrintName = GetValue<string>(reader, "BillSundryPrintName");
                        item.Amount = GetValue<double>(reader, "Amount");
                        item.Rate = GetValue<double>(reader, "Rate");
                        item.TaxNature = GetValue<short>(reader, "TaxNature");
                        listOff.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return listOff;
        }
        /// <summary>
        /// Returns the master type codes the user may approve, read from the database GetDatabase
        /// returns with no year. The "Type" column is read as a short and widened to long for each
        /// row.
        /// </summary>
        private List<long> ListMasterTypeForApproval(string userName, byte masterType)
        {
            SqlCommand command = null;
            List<long> returnValue = null;
            try
            {
                SetConnectionString(GetDatabase());

                command = CreateCommand(QueryHelperForSqlServer.ListMasterTypeForApproval(masterType));
                AddInParameter(command, "@Username", SqlDbType.VarChar, userName);
                returnValue = new List<long>();
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        returnValue.Add(GetValue<short>(reader, "Type"));
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return returnValue;
        }
        /// <summary>
        /// Lists masters waiting for approval in the date range, for the types the user may
        /// approve. The result always carries the company name and the two dates; when the user may
        /// approve no type, it is returned at once with Masters left unset and no query against the
        /// year database.
        /// </summary>
        public EDSUnapprovedMaster ListUnapprovedMaster(string userName, byte masterType, DateTime startDate, DateTime endDate, bool includeRejected)
        {
            SqlCommand command = null;
            EDSUnapprovedMaster unapprovedMaster = null;
            try
            {
                unapprovedMaster = new EDSUnapprovedMaster();
                unapprovedMaster.CompanyName = Company.Name;
                unapprovedMaster.FromDate = startDate;
                unapprovedMaster.ToDate = endDate;

                List<long> masterTypes = ListMasterTypeForApproval(userName, masterType);
                if (masterTypes == null || masterTypes.Count <= 0)
                {
                    return unapprovedMaster;
                }

                // ListMasterTypeForApproval left the connection on the database without a year, so
                // it has to be moved to the financial-year database before the master query.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.ListUnapprovedMaster(masterTypes, includeRejected));
                AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    IList<EDSMasterEx> masterList = new List<EDSMasterEx>();
                    while (reader.Read())
                    {
                        EDSMasterEx item = new EDSMasterEx();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Name = GetValue<string>(reader, "Name");
                        item.Type = (byte)GetValue<short>(reader, "Type");
                        // The type name is derived from the type code read from the row, not
                        // stored in the table.
                        item.TypeName = BusyUtility.GetMasterName(item.Type, false);
                        item.Date = GetValue<DateTime>(reader, "CreationTime");
                        item.CreatedBy = GetValue<string>(reader, "CreatedBy");
                        item.RejectedBy = GetValue<string>(reader, "RejectedBy");
                        item.RejectionDate = GetValue<DateTime>(reader, "RejectionDate");
                        item.RejectionReason = GetValue<string>(reader, "RejectionReason");
                        item.RejectionStatus = GetValue<bool>(reader, "RejectionStatus");
                        masterList.Add(item);
                    }
                    unapprovedMaster.Masters = masterList;
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return unapprovedMaster;
        }
        /// <summary>
        /// Lists vouchers waiting for approval in the date range, limited to the series the user
        /// may approve, and loads each voucher's lines according to its type. As with masters, an
        /// empty series list returns the header-only object with Vouchers unset.
        /// </summary>
        public EDSUnapprovedVoucher ListUnapprovedVoucher(string username, byte voucherType, long seriesCode, DateTime startDate, DateTime endDate, bool includeRejected)
        {
            SqlCommand command = null;
            EDSUnapprovedVoucher unapprovedVoucher = null;
            try
            {
                unapprovedVoucher = new EDSUnapprovedVoucher();
                unapprovedVoucher.CompanyName = Company.Name;
                unapprovedVoucher.FromDate = startDate;
                unapprovedVoucher.ToDate = endDate;

                List<long> seriesList = ListVoucherApprovalSeries(username, voucherType, seriesCode);
                if (seriesList == null || seriesList.Count <= 0)
                {
                    return unapprovedVoucher;
                }

                // Set again after the series lookup, so the voucher query and the per-voucher line
                // queries all run against the current financial year's database.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.ListUnapprovedVoucher(voucherType, seriesList, includeRejected));
                AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);
                AddInParameter(command, "@voucherType", SqlDbType.SmallInt, voucherType);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    IList<EDSVoucherEx> voucherList = new List<EDSVoucherEx>();
                    while (reader.Read())
                    {
                        EDSVoucherEx item = new EDSVoucherEx();
                        item.SeriesCode = GetValue<int>(reader, "SeriesCode");
                        // The first two characters of the series name are dropped, so the name
                        // must be at least two characters long.
                        item.Series = GetValue<string>(reader, "SeriesName").Substring(2);
                        item.Party = GetValue<string>(reader, "Party");
                        item.Godown = GetValue<string>(reader, "Godown");
                        item.Type = GetValue<short>(reader, "VoucherType");
                        item.TypeName = BusyUtility.GetVoucherName(item.Type, true);
                        item.Number = GetValue<string>(reader, "VoucherNumber");
                        item.Amount = GetValue<double>(reader, "Amount");
                        item.Narration = GetValue<string>(reader, "Narration1");
                        item.Code = GetValue<int>(reader, "VoucherCode");
                        item.Date = GetValue<DateTime>(reader, "Date");
                        item.CreationTime = GetValue<DateTime>(reader, "CreationTime");
                        item.CreatedBy = GetValue<string>(reader, "CreatedBy");
                        item.RejectedBy = GetValue<string>(reader, "RejectedBy");
                        item.RejectionDate = GetValue<DateTime>(reader, "RejectionDate");
                        item.RejectionReason = GetValue<string>(reader, "RejectionReason");
                        item.RejectionStatus = GetValue<bool>(reader, "RejectionStatus");

                        // Voucher types 12 and 13 load item lines with record type 15, and types
                        // 2, 3, 5, 9 and 10 load item lines with record type 9; both groups also
                        // load tax rows with record type 10. Types 14 to 19 load account
                        // transactions instead, and any other type gets no lines. Each load is a
                        // separate query run while this reader is still open.
                        switch (item.Type)
                        {
                            case 12:
                            case 13:
                                item.Items = ListItemsLite(item.Code, 15);
                                item.VoucherTaxes = ListVoucherTaxLite(item.Code, 10);
                                break;
                            case 2:
                            case 3:
                            case 5:
                            case 9:
                            case 10:
                                item.Items = ListItemsLite(item.Code, 9);
                                item.VoucherTaxes = ListVoucherTaxLite(item.Code, 10);
                                break;
                            case 14:
                            case 15:
                            case 16:
                            case 17:
                            case 18:
                            case 19:
                                item.Transactions = ListTransactionLite(item.Code, (byte)BusyRecordType.Principal);
                                break;
                        }
                        voucherList.Add(item);
                    }
                    unapprovedVoucher.Vouchers = voucherList;
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return unapprovedVoucher;
        }
        #endregion

        #region Approval

        /// <summary>
        /// Approves one master in a single transaction: it marks the master approved with the
        /// approving user, resets its status in the help table to 0, and adds an action-log row
        /// with type 1 and action 3 plus the user, time, device and remarks. The three statements
        /// run in this order and are committed together only when all of them finish.
        /// </summary>
        public void ApproveMaster(EDSApprovalInfo approvalInfo)
        {
            bool isCommit = false;
            SqlCommand command = null;
            SqlTransaction tran = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                tran = BeginTransaction();
                command = CreateCommand(QueryHelperForSqlServer.UpdateApproveMasterIntoMaster1(), tran);
                AddInParameter(command, "@authorisedBy", SqlDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@approvalStatus", SqlDbType.TinyInt, 1);
                AddInParameter(command, "@masterCode", SqlDbType.Int, approvalInfo.Code);
                AddInParameter(command, "@masterType", SqlDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelperForSqlServer.UpdateApproveMasterIntoHelp1(), tran);
                AddInParameter(command, "@status", SqlDbType.TinyInt, 0);
                AddInParameter(command, "@masterCode", SqlDbType.Int, approvalInfo.Code);
                AddInParameter(command, "@masterType", SqlDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelperForSqlServer.InsertApprovalInfoIntoCheckList(), tran);
                AddInParameter(command, "@Type", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@code", SqlDbType.Int, approvalInfo.Code);
                AddInParameter(command, "@action", SqlDbType.SmallInt, 3);
                AddInParameter(command, "@userName", SqlDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@actionTime", SqlDbType.DateTime, approvalInfo.ActionTime);
                AddInParameter(command, "@device", SqlDbType.VarChar, approvalInfo.Device);
                AddInParameter(command, "@notes", SqlDbType.VarChar, approvalInfo.Remarks);
                ExecuteQuery(command);

                // Set only after the log insert succeeds; a failure in any of the three statements
                // leaves it false when EndTransaction runs, and only the last command is dropped.
                isCommit = true;
            }
            finally
            {
                DropCommand(command);
                EndTransaction(tran, isCommit);
            }
        }
        #endregion
    }
}
