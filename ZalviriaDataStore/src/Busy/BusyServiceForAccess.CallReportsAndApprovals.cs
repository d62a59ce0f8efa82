/*
 * Reads and writes call-tracking and approval data in Access databases through OleDb, using
 * helpers inherited from AccessBase. The public methods set Company.Code where they receive a
 * company, call GetFinancialYear, and point the shared connection string at the database from
 * GetDatabase before any command is created; the private approval helpers switch that same
 * connection themselves. GetReceiptCallInfo and ListOfCallReports read call data into result
 * objects. SyncCallReportVoucher checks the voucher against masters first, then writes three rows
 * inside one transaction. The approval helpers turn a user's configured series or master types
 * into code lists and read voucher lines, accounts and taxes by voucher code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System.Data.OleDb;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region ISyncService

        /// <summary>
        /// Runs three queries with the same normalised call number and date and fills one
        /// EDSCallInfo from them: creation details, then the next action, then the allocation. The
        /// result is never null. If a query returns no rows, its fields keep their defaults. If it
        /// returns several rows, each row overwrites the last, so the final row wins.
        /// </summary>
        public EDSCallInfo GetReceiptCallInfo(string CallNo, DateTime date)
        {
            OleDbCommand command = null;
            EDSCallInfo callinfo = null;

            try
            {
                callinfo = new EDSCallInfo();
                // Normalises the call number to exactly 25 characters. A longer string keeps the
                // 25 characters starting at index 1, so a 30-character number loses its first
                // character and its last four. A shorter one is padded with leading spaces, so
                // "A12" becomes 22 spaces followed by "A12". A 25-character value is unchanged. A
                // null CallNo throws before any query runs.
                if (CallNo.Length > 25)
                    CallNo = CallNo.Substring(1, 25);
                else  CallNo = CallNo.PadLeft(25, ' ');

                #region callTrans
                // The command variable is reassigned for each of the three queries, so the finally
                // block receives whichever command was created last.
                command = CreateCommand(QueryHelperForAccess.GetCreationCallInfo());

                // The same call number and date are bound to all three queries, in the same order.
                AddInParameter(command, "@CallNo", OleDbType.VarChar, CallNo);
                AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        callinfo.CreationDate = GetValue<DateTime>(reader, "CreationDate");
                        callinfo.CreationTime = GetValue<DateTime>(reader, "CreationTime");
                        callinfo.ReceiptRemark = GetValue<string>(reader, "ReceiptRemark");
                        callinfo.ActionRemark = GetValue<string>(reader, "ActionRemark");
                        callinfo.SeriesCode = GetValue<int>(reader, "SeriesCode");
                        string sname = GetValue<string>(reader, "SeriesName");
                        // Drops the first two characters of the series name, so "xxMain" becomes
                        // "Main". A null name or one shorter than two characters throws here, and
                        // the method returns nothing.
                        callinfo.SeriesName = sname.Substring(2, sname.Length - 2).ToString();
                        callinfo.ContactOrPartyCode = GetValue<int>(reader, "ContactOrPartyCode");
                        callinfo.ContactOrPartyName = GetValue<string>(reader, "ContactOrPartyName");
                    }
                }
                #endregion callTrans

                #region nextActionCall
                // Fills only the next-action fields. The creation fields read above are left as
                // they are.
                command = CreateCommand(QueryHelperForAccess.GetNextActionCallInfo());

                AddInParameter(command, "@CallNo", OleDbType.VarChar, CallNo);
                AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        callinfo.NextActionCode = GetValue<int>(reader, "NextActionCode");
                        callinfo.NextActionName = GetValue<string>(reader, "NextActionName");
                        callinfo.NextActionDate = GetValue<DateTime>(reader, "NextActionDate");
                        callinfo.NextActionTime = GetValue<DateTime>(reader, "NextActionTime");
                    }
                }
                #endregion nextActionCall

                #region AllocatedCallInfo
                // Fills only the allocation fields, with the executive code and name and the
                // allocation date and time.
                command = CreateCommand(QueryHelperForAccess.GetAllocatedCallInfo());

                AddInParameter(command, "@CallNo", OleDbType.VarChar, CallNo);
                AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        callinfo.Allocationdate = GetValue<DateTime>(reader, "Allocationdate");
                        callinfo.ExecutiveCode = GetValue<int>(reader, "ExecutiveCode");
                        callinfo.ExecutiveName = GetValue<string>(reader, "ExecutiveName");
                        callinfo.AllocationTime = GetValue<DateTime>(reader, "AllocationTime");
                    }
                }
            #endregion AllocatedCallInfo
            }
            finally
            {
                // Runs on success and on exception. If the first CreateCommand throws, command is
                // still null here.
                DropCommand(command, false);
            }

            return callinfo;
        }
        #endregion ISyncService

        #region ISyncReport

        /// <summary>
        /// Lists call report rows of voucher type SE between the two dates from the company's
        /// financial-year database. The result always holds a ReportsList, which is empty when no
        /// rows match.
        /// </summary>
        public EDSCall ListOfCallReports(string companyCode, DateTime startDate, DateTime endDate)
        {
            OleDbCommand command = null;
            EDSCall callReport = null;

            try
            {
                callReport = new EDSCall();

                // Company.Code must be set before GetFinancialYear and GetDatabase, because this
                // method passes nothing else to identify the company.
                Company.Code = companyCode;
                short financialYear = GetFinancialYear();
                SetConnectionString(GetDatabase(companyCode, financialYear));


                command = CreateCommand(QueryHelperForAccess.ListOfCallReports());

                // OleDb binds parameters by position, not by name. This order, voucher type then
                // end date then start date, must match the placeholders in the query text.
                // Swapping the two dates would change the range that is searched.
                AddInParameter(command, "@vchtype", OleDbType.SmallInt, (short)VoucherType.SE);
                AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);
                AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);


                IList<EDSCallReports> reports = new List<EDSCallReports>();
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSCallReports report = new EDSCallReports();
                        report.Date = GetValue<DateTime>(reader, "DATE");
                        // The time of day comes from the column aliased Date1; the date comes from
                        // DATE.
                        report.Time = GetValue<DateTime>(reader, "Date1");
                        report.VoucherNumber = GetValue<string>(reader, "VCHNO");
                        report.CallNo = GetValue<string>(reader, "c1");
                        report.ActionTakenRemark = GetValue<string>(reader, "M1");
                        // The I1 column is read directly as the DSCallStatus enum.
                        report.CallStatus = GetValue<DSCallStatus>(reader, "I1");
                        report.ClosedCallSubStatus = GetValue<int>(reader, "CM1");
                        // Both sub-status names are looked up with the row's own CallStatus, once
                        // with the closed code CM1 and once with the open code cm4.
                        report.ClosedCallSubStatusName = GetSubStatusMasterName(report.ClosedCallSubStatus,report.CallStatus);
                        report.OpenCallSubStatus = GetValue<int>(reader, "cm4");
                        report.OpenCallSubStatusName = GetSubStatusMasterName(report.OpenCallSubStatus,report.CallStatus);
                        report.VoucherCode = GetValue<int>(reader, "VCHCODE");
                        report.Trantype = GetValue<short>(reader, "trantype");
                        report.ClosureRemark = GetValue<string>(reader, "C2");

                        reports.Add(report);
                    }


                    // Assigned after the loop. If ExecuteReader or a row read throws, ReportsList
                    // stays unset and the exception propagates.
                    callReport.ReportsList = reports;
                }
            }
            finally
            {
                DropCommand(command, false);
            }

            return callReport;
        }

        #endregion ISyncService

        #region Call Entry

        /// <summary>
        /// Records a call report as a voucher of type SE. It validates the date, the series and the
        /// action and sub-status masters first, and only then opens a transaction for three
        /// inserts. A failed check therefore throws before anything is written. On success the new
        /// voucher code is written back into voucherToSync.Code.
        /// </summary>
        public void SyncCallReportVoucher(string companyCode, EDSCallReportVoucher voucherToSync)
        {
            OleDbTransaction transaction = null;
            bool isCommitTransaction = false;
            OleDbCommand command = null;

            try
            {
                //Set company information for external database.
                Company.Code = companyCode;

                // The financial year is resolved after Company.Code is set, and its start date
                // drives the date check that follows.
                short financialYear = GetFinancialYear();
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                //validate voucher date, is it belongs to financial year or not?
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", companyCode, voucherToSync.Date));


                // The connection is switched only after the date check passes. UpgradeDatabase and
                // the master lookups below then run against this company's financial-year
                // database.
                SetConnectionString(GetDatabase(companyCode,financialYear));

                // Upgrade database if it is not upgraded.
                UpgradeDatabase();

                //validate voucher seriesCode for voucher Type select, is it exist in busy ?
                if (!IsMasterExist((byte) MasterType.SeriesSE, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", companyCode,
                        voucherToSync.SeriesCode));
                //for Open Call validate Action Taken
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                   // An open call needs CallNextAction to exist as a SubStatus master and
                   // CallSubStatus to exist as an OpenSubStatus master.
                   if(!IsMasterExist((byte)MasterType.SubStatus,voucherToSync.CallNextAction))
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode,
                        voucherToSync.CallNextAction));

                   if (!IsMasterExist((byte)MasterType.OpenSubStatus, voucherToSync.CallSubStatus))
                       throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode,
                       voucherToSync.CallNextAction));
                }
                else
                {
                    // Every status other than Open takes this branch, and only the closed
                    // sub-status is checked.
                    if (!IsMasterExist((byte)MasterType.ClosedSubStatus, voucherToSync.CallSubStatus))
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode,
                        voucherToSync.CallNextAction));
                }       


                //Set bill configuration
                BusyConfiguration configuration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)VoucherType.SE);

                // Both codes are fetched before the transaction begins. voucherCode becomes the
                // key shared by all three inserts.
                long voucherCode = GetNextVoucherCode();
                long referenceCode = GetNextReferenceCode();

                // Same 25-character normalisation as GetReceiptCallInfo, but here it changes the
                // caller's object. After this call, voucherToSync.CallNo holds the padded or
                // trimmed value.
                if (voucherToSync.CallNo.Length > 25)
                    voucherToSync.CallNo = voucherToSync.CallNo.Substring(1, 25);
                else voucherToSync.CallNo = voucherToSync.CallNo.PadLeft(25, ' ');

                DateTime dueDateTime = GetTimePart(voucherToSync.Date);//for stockupdationdate 
                DateTime dueDate = GetDatePart(voucherToSync.Date);//creationdate and Date1

                DateTime currentDateTime = GetTimePart(voucherToSync.CurrentDate);// for time fields like currenttime,actiontime and Creationtime
                DateTime currentdate = GetDatePart(voucherToSync.CurrentDate);//for Currentdate
                // Closed calls keep DateTime.MinValue for the action date and time that are bound
                // to the second insert.
                DateTime actiondate = DateTime.MinValue;
                DateTime action = DateTime.MinValue;
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    actiondate = GetDatePart(voucherToSync.ActionDate);
                    action = GetTimePart(voucherToSync.ActionDate);
                }

                #region BeginTransaction


                // All reads and validations are done by now. Each command below is created with
                // this transaction, so the three inserts succeed or fail as a unit.
                transaction = BeginTransaction();

                #region Transaction1 Table
                command = CreateCommand(QueryHelperForAccess.InsertCallReportsIntoTran1(), transaction);
              
                AddInParameter(command, "@creationTime", OleDbType.Date, currentDateTime);               
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                // The voucher number is stored empty, with auto numbering 0, in this row and in
                // the next insert.
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, 0);
                AddInParameter(command, "@vchType", OleDbType.SmallInt,(short)VoucherType.SE );
                AddInParameter(command, "@creationDate", OleDbType.Date, dueDate);
                AddInParameter(command, "@stockUpdationDate", OleDbType.Date, dueDateTime);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, string.Empty);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                AddInParameter(command, "@cancelled", OleDbType.Integer, 0);
                AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);
                AddInParameter(command, "@cm2", OleDbType.Integer, 0);
                AddInParameter(command, "@c1", OleDbType.VarChar, voucherToSync.CallNo);
                // The cm3 column carries the next action only for open calls; closed calls store
                // 0.
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    AddInParameter(command, "@cm3", OleDbType.Integer, voucherToSync.CallNextAction);
                }
                else
                    AddInParameter(command, "@cm3", OleDbType.Integer, 0);

                ExecuteQuery(command);
                #endregion Transaction1 Table

                #region Transaction2 Table
                     
                command = CreateCommand(QueryHelperForAccess.InsertCallReportsIntoTran11(), transaction);

                // The record type is cast to byte and bound as SmallInt.
                AddInParameter(command, "@recType", OleDbType.SmallInt, (byte)RecordType.CallTransaction);//30
                AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, 0);
                AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, (short)VoucherType.SE);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, string.Empty);             
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@creationDate", OleDbType.Date, dueDate);
                AddInParameter(command, "@creationTime", OleDbType.Date, dueDateTime);
                AddInParameter(command, "@currentDate", OleDbType.Date, currentdate);
                AddInParameter(command, "@currentTime", OleDbType.Date, currentDateTime);
                AddInParameter(command, "@cm2", OleDbType.Integer, 0);
                AddInParameter(command, "@cm3", OleDbType.Integer, 0);
                AddInParameter(command, "@shortnarration", OleDbType.VarChar, string.Empty);
                AddInParameter(command, "@c1", OleDbType.VarChar, voucherToSync.CallNo);

                AddInParameter(command, "@i1", OleDbType.SmallInt, voucherToSync.CallStatus);
                // Closed calls store the closure remark and put the sub-status in cm1, with cm4
                // and masterCode2 set to 0. Open calls put the sub-status in cm4 and the next
                // action in masterCode2, with an empty remark and cm1 set to 0.
                if (voucherToSync.CallStatus == DSCallStatus.Closed)
                {
                    AddInParameter(command, "@c2", OleDbType.VarChar, voucherToSync.ClosureRemarks);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.CallSubStatus);
                    AddInParameter(command, "@cm4", OleDbType.Integer, 0);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                }
                else
                {
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.CallSubStatus);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.CallNextAction);
                    AddInParameter(command, "@c2", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                }
               
                // These hold the values computed before the transaction, which are MinValue for
                // closed calls.
                AddInParameter(command, "@actionDate", OleDbType.Date, actiondate);
                AddInParameter(command, "@actionTime", OleDbType.Date, action); 
                AddInParameter(command, "@cm5", OleDbType.Integer, 0);
                AddInParameter(command, "@m1", OleDbType.VarChar, voucherToSync.ActionTakenRemarks);
                AddInParameter(command, "@m2", OleDbType.VarChar, string.Empty);

                ExecuteQuery(command);
                #endregion Transaction2 Table

                #region PeddleVoucher

                // Links the new voucher code to the call number and to the sender's user, MID,
                // type and position. The call number is stored as both the master number and the
                // voucher number.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);

                // The creation stamp uses the local clock of the machine running this code, not
                // the voucher's own dates.
                AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(command, "@mNumber", OleDbType.VarChar, voucherToSync.CallNo);
                AddInParameter(command, "@vId", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vNumber", OleDbType.VarChar, voucherToSync.CallNo);
                AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                // A null location is stored as an empty string.
                AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location??string.Empty);
         
                ExecuteQuery(command);    
                #endregion

                // Set only after all three inserts have run without throwing. On any failure the
                // caller's Code keeps its earlier value.
                voucherToSync.Code = voucherCode;

                #endregion EndTransaction


                // This is the last step in the try block, so any exception above leaves the flag
                // false when EndTransaction runs.
                isCommitTransaction = true;
            }
            finally
            {
                // Runs whether the method succeeds or throws. The command is dropped first, then
                // the transaction is ended with the commit flag.
                DropCommand(command);
                EndTransaction(transaction, isCommitTransaction);
            }
        }
    

        #endregion Call Entry

        #region Approval

        /// <summary>
        /// Expands (type, value) pairs into a flat list of codes. A pair whose Value is 1 is
        /// replaced by every Series code that the ListSeries query returns for its Key; any other
        /// Value is added as it is. For example, [(9,1),(9,42)] yields the series listed for type 9
        /// followed by 42. Duplicates are kept, and an empty input returns an empty list without
        /// running a query.
        /// </summary>
        private List<long> ListVoucherApprovalSeries(List<KeyValuePair<byte, long>> listSeries)
        {
            OleDbCommand command = null;
            List<long> seriesOrMasterCode = new List<long>();

            try
            {
                // Switches the shared connection to the financial-year database, and it stays
                // switched after this method returns.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                for (int i = 0; i < listSeries.Count; i++)
                {
                    KeyValuePair<byte, long> series = listSeries[i];

                    if (series.Value == 1)
                    {
                        // A new command is created for each pair that needs expanding, and the
                        // query text depends on that pair's key.
                        command = CreateCommand(QueryHelperForAccess.ListSeries(series.Key));
                        using (OleDbDataReader reader = ExecuteReader(command))
                        {
                            while (reader.Read())
                                seriesOrMasterCode.Add(GetValue<int>(reader, "Series"));
                        }
                    }
                    else seriesOrMasterCode.Add(series.Value);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return seriesOrMasterCode;
        }

        /// <summary>
        /// Reads the (Type, Series) pairs configured for the user and voucher type from the
        /// database returned by GetDatabase() and expands them with the overload above. For a
        /// non-zero voucher type, a non-zero seriesCode narrows the list. With expanded codes
        /// [5,7,9], seriesCode 7 gives [7], seriesCode 8 gives an empty list, and seriesCode 0
        /// gives all three.
        /// </summary>
        private List<long> ListVoucherApprovalSeries(string userName, byte voucherType, long seriesCode)
        {
            OleDbCommand command = null;
            List<long> seriesOrMasterCode = null;
            List<KeyValuePair<byte, long>> series = null;

            try
            {
                // The user's settings are read from this database. The expansion that follows then
                // switches the connection to the financial-year database.
                SetConnectionString(GetDatabase());

                command = CreateCommand(QueryHelperForAccess.ListVoucherApprovalSeries(voucherType));
                AddInParameter(command, "@Username", OleDbType.VarChar, userName);

                series = new List<KeyValuePair<byte, long>>();
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                        series.Add(new KeyValuePair<byte, long>((byte)GetValue<short>(reader, "Type"), GetValue<int>(reader, "Series")));
                }

                seriesOrMasterCode = new List<long>();

                if (voucherType == 0)
                {
                    seriesOrMasterCode = ListVoucherApprovalSeries(series);
                }
                else
                {
                    seriesOrMasterCode = ListVoucherApprovalSeries(series);
                    // The filter is skipped when voucherType is 0 or seriesCode is 0.
                    if (seriesCode != 0)
                        seriesOrMasterCode = seriesOrMasterCode.Where(c => c == seriesCode).ToList();
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return seriesOrMasterCode;
        }

        /// <summary>
        /// Lists the item lines of a voucher for one record type from the financial-year database.
        /// Quantity, AltQuantity, Amount and AmountWithTax are stored as absolute values, so a
        /// stored quantity of -3 is returned as 3. Price keeps its sign. The result is empty when
        /// there are no lines.
        /// </summary>
        private IList<EDSItem> ListItemsLite(long voucherCode, byte recType)
        {
            OleDbCommand command = null;
            IList<EDSItem> items = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                items = new List<EDSItem>();

                command = CreateCommand(QueryHelperForAccess.ListVoucherItemsLite());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, recType);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSItem item = new EDSItem();
                        
                        item.ItemName = GetValue<string>(reader, "ItemName");
                        item.ItemPrintName = GetValue<string>(reader, "ItemPrintName");
                        item.Quantity = Math.Abs(GetValue<double>(reader, "Quantity"));
                        item.AltQuantity = Math.Abs(GetValue<double>(reader, "AltQuantity"));
                        item.Price = GetValue<double>(reader, "Price");
                        item.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        item.AmountWithTax = Math.Abs(GetValue<double>(reader, "AmountWithTax"));
                        item.UnitName = GetValue<string>(reader, "UnitName");
                        item.UnitPrintName = GetValue<string>(reader, "UnitPrintName");
                        
                        items.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return items;
        }

        /// <summary>
        /// Lists the account lines of a voucher for one record type. Unlike the item amounts,
        /// Amount keeps its sign here.
        /// </summary>
        private IList<EDSAccount> ListTransactionLite(long voucherCode, byte recType)
        {
            OleDbCommand command = null;
            IList<EDSAccount> accounts = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                accounts = new List<EDSAccount>();

                // This query names its voucher parameter @vchCode, while the item and tax queries
                // use @voucherCode.
                command = CreateCommand(QueryHelperForAccess.ListTransactions());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, recType);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAccount account = new EDSAccount();

                        account.AccountName = GetValue<string>(reader, "AccountName");
                        account.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        account.Amount = GetValue<double>(reader, "Amount");
                        account.ShortNarration = GetValue<string>(reader, "ShortNarration");

                        accounts.Add(account);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return accounts;
        }

        /// <summary>
        /// Lists the bill sundry (tax) lines of a voucher for one record type. Amount and Rate keep
        /// their signs, and TaxNature is read as a short.
        /// </summary>
        private IList<EDSVoucherTax> ListVoucherTaxLite(long voucherCode, byte recType)
        {
            OleDbCommand command = null;
            IList<EDSVoucherTax> taxes = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                taxes = new List<EDSVoucherTax>();

                command = CreateCommand(QueryHelperForAccess.ListVoucherTax());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, recType);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSVoucherTax tax = new EDSVoucherTax();

                        tax.BillSundryName = GetValue<string>(reader, "BillSundryName");
                        tax.BillSundryPrintName = GetValue<string>(reader, "BillSundryPrintName");
                        tax.Amount = GetValue<double>(reader, "Amount");
                        tax.Rate = GetValue<double>(reader, "Rate");
                        tax.TaxNature = GetValue<short>(reader, "TaxNature");

                        taxes.Add(tax);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return taxes;
        }

        #endregion Approval

        #region Master Approval

        /// <summary>
        /// Returns the Type values the user may approve for the given master type, read from the
        /// database returned by GetDatabase(). Each short is widened to long. The result is an
        /// empty list, never null, when nothing is configured.
        /// </summary>
        private List<long> ListMasterTypeForApproval(string userName, byte masterType)
        {
            OleDbCommand command = null;
            List<long> seriesOrMasterCode = null;

            try
            {
                SetConnectionString(GetDatabase());

                command = CreateCommand(QueryHelperForAccess.ListMasterTypeForApproval(masterType));
                AddInParameter(command, "@Username", OleDbType.VarChar, userName);

                seriesOrMasterCode = new List<long>();
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                        seriesOrMasterCode.Add(GetValue<short>(reader, "Type"));
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return seriesOrMasterCode;
        }

        /// <summary>
        /// Lists masters still awaiting approval that match the user's allowed types within the
        /// date range, optionally including rejected ones. The result is never null and always
        /// carries the company name and the dates. When the user has no allowed types, no master
        /// query runs and Masters is left unset.
        /// </summary>
        public EDSUnapprovedMaster ListUnapprovedMaster(string username, byte masterType, DateTime startDate, DateTime endDate, bool includeRejected)
        {
            OleDbCommand command = null;
            EDSUnapprovedMaster result = null;

            try
            {
                result = new EDSUnapprovedMaster();
                result.CompanyName = Company.Name;
                result.FromDate = startDate;
                result.ToDate = endDate;

                List<long> masterTypes = ListMasterTypeForApproval(username, masterType);
                if (masterTypes == null || masterTypes.Count <= 0)
                    return result;

                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The rejected flag shapes the query text. The dates are bound, start before end,
                // then each allowed master type.
                command = CreateCommand(QueryHelperForAccess.ListUnapprovedMaster(masterTypes, includeRejected));
                AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);
                // Adds one parameter per allowed type, in list order. For example, [3,5] binds
                // @masterType0=3 and @masterType1=5 after the two dates.
                for (int i = 0; i < masterTypes.Count; i++)
                    AddInParameter(command, "@masterType" + i, OleDbType.Integer, masterTypes[i]);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSMasterEx> masters = new List<EDSMasterEx>();
                    while (reader.Read())
                    {
                        EDSMasterEx master = new EDSMasterEx();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        // Type is read as a short and narrowed to byte before being used for the
                        // display name.
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.TypeName = BusyUtility.GetMasterName(master.Type, false);
                        master.Date = GetValue<DateTime>(reader, "CreationTime");
                        master.CreatedBy = GetValue<string>(reader, "CreatedBy");
                        master.RejectedBy = GetValue<string>(reader, "RejectedBy");
                        // The rejection fields are read for every row, whether or not it was
                        // rejected.
                        master.RejectionDate = GetValue<DateTime>(reader, "RejectionDate");
                        master.RejectionReason = GetValue<string>(reader, "RejectionReason");
                        master.RejectionStatus = GetValue<bool>(reader, "RejectionStatus");

                        masters.Add(master);
                    }
                    result.Masters = masters;
                }
            }
            finally
            {
                // Also runs on the early return above, when command is still null.
                DropCommand(command, true);
            }

            return result;
        }

        #endregion Master Approval
    }
}
