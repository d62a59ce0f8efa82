/*
 * Reads and writes company data in OLE DB databases through the AccessBase helpers: godown and
 * series masters optionally filtered by a user's group code, single amounts such as cash, bank,
 * receivables, payables, expense, income, stock and pending orders, per-user download stamps,
 * notification formats, SMS, email, voucher, party and item settings, and the list of company
 * folders. Most methods point the shared connection string at the company database or the
 * financial-year database, build SQL with QueryHelperForAccess, bind parameters in placeholder
 * order, map reader columns onto entities and call DropCommand in a finally block. IsVoucherExist,
 * GetCallSubStatusName and GetItemConfiguration set no connection string, so they use whichever
 * database was selected last.
 */
#region using directives

using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
	    
	    #region Service Methods
	
	    /// <summary>
	    /// Returns one EDSMasterFull per row the godown query yields, mapped column by column; a
	    /// query with no rows gives an empty list, not null. The group code is read from the
	    /// company database and the rows from the year database, so the two SetConnectionString
	    /// calls must keep this order. When the group code is zero or less, the query is built
	    /// without the group filter and only the master type is bound.
	    /// </summary>
	    private IList<EDSMasterFull> ListGodowns(string username)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> godowns = null;

            try
            {
                godowns = new List<EDSMasterFull>();

                SetConnectionString(this.GetDatabase());
                long seriesGroupCode = GetMasterSeriesGroupCode(username);

                // Whether the query filters on the group code depends on the code, so it has to be
                // known before the command is built; it is then bound after the master type.
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                command = base.CreateCommand(QueryHelperForAccess.ListGodowns(this.Company.Version, seriesGroupCode));
                // OLE DB binds parameters by position, not by name, so the master type has to be
                // added before the optional group code to line up with the placeholders in the
                // generated SQL.
                base.AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Godown);
                if (seriesGroupCode > 0)
                    base.AddInParameter(command, "@masterSeriesGroupCode", OleDbType.Integer, seriesGroupCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Each row gets a new entity, so fields not assigned below keep whatever
                        // value a new EDSMasterFull starts with.
                        EDSMasterFull godown = new EDSMasterFull();
                        godown.Code         = base.GetValue<int>(reader, "Code");
                        // The Type column is read as a 16-bit value and narrowed to byte, so the
                        // stored values are expected to fall between 0 and 255.
                        godown.Type         = (byte)base.GetValue<Int16>(reader, "Type");
                        godown.Date         = base.GetValue<DateTime>(reader, "Date");

                        godown.Name         = base.GetValue<string>(reader, "Name");
                        godown.Alias        = base.GetValue<string>(reader, "Alias");
                        godown.Print        = base.GetValue<string>(reader, "Print");
                        godown.Group        = base.GetValue<int>(reader, "Group");
                        // A godown is enabled only when it is neither blocked nor deactivated;
                        // either flag being set turns Enabled off.
                        godown.Enabled      = ! base.GetValue<bool>(reader, "BlockedMaster") && ! base.GetValue<bool>(reader, "DeactiveMaster");

                        godown.B2           = base.GetValue<bool>(reader, "B2");
                        godown.B3           = base.GetValue<bool>(reader, "B3");
                        godown.B6           = base.GetValue<bool>(reader, "B6");
                        godown.B9           = base.GetValue<bool>(reader, "B9");
                        godown.B10          = base.GetValue<bool>(reader, "B10");
                        godown.B11          = base.GetValue<bool>(reader, "B11");
                        godown.B12          = base.GetValue<bool>(reader, "B12");
                        godown.B13          = base.GetValue<bool>(reader, "B13");
                        godown.B14          = base.GetValue<bool>(reader, "B14");
                        godown.B23          = base.GetValue<bool>(reader, "B23");
                        
                        godown.C1           = base.GetValue<string>(reader, "C1");
                        
                        godown.CM1          = base.GetValue<int>(reader, "CM1");
                        godown.CM2          = base.GetValue<int>(reader, "CM2");
                        godown.CM3          = base.GetValue<int>(reader, "CM3");
                        godown.CM4          = base.GetValue<int>(reader, "CM4");
                        godown.CM7          = base.GetValue<int>(reader, "CM7");
                        godown.CM10         = base.GetValue<int>(reader, "CM10");
                        godown.CM11         = base.GetValue<int>(reader, "CM11");
                        
                        godown.D1           = base.GetValue<double>(reader, "D1");
                        godown.D2           = base.GetValue<double>(reader, "D2");
                        godown.D3           = base.GetValue<double>(reader, "D3");
                        godown.D4           = base.GetValue<double>(reader, "D4");
                        
                        godown.I1           = base.GetValue<Int16>(reader, "I1");
                        godown.I2           = base.GetValue<Int16>(reader, "I2");
                        godown.I3           = base.GetValue<Int16>(reader, "I3");
                        godown.I5           = base.GetValue<Int16>(reader, "I5");
                        godown.I6           = base.GetValue<Int16>(reader, "I6");

                        godown.M1           = base.GetValue<string>(reader, "M1");
                        // Apart from Enabled, these two are the only fields whose entity names
                        // differ from their column names: DsStructure lands in PL1 and
                        // ItemDiscount in PB1.
                        godown.PL1          = base.GetValue<int>(reader, "DsStructure");
                        godown.PB1          = base.GetValue<bool>(reader, "ItemDiscount");

                        godowns.Add(godown);
                    }
                }
            }
            finally
            {
                // Runs on success and on any exception, so the command is handed to DropCommand on
                // every path; it is still null here when the failure came before CreateCommand.
                base.DropCommand(command, true);
            }

            return godowns;
        }
	
	    /// <summary>
	    /// Same flow and column mapping as ListGodowns, but the group code comes from
	    /// GetVoucherSeriesGroupCode and the rows are filtered by the Series master type. The two
	    /// mappings are copies of each other, so a column added to one usually has to be added to
	    /// the other.
	    /// </summary>
	    private IList<EDSMasterFull> ListSeries(string username)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> series = null;

            try
            {
                series = new List<EDSMasterFull>();

                SetConnectionString(this.GetDatabase());
                long seriesGroupCode = GetVoucherSeriesGroupCode(username);

                // As in ListGodowns, the group code has already been read from the company
                // database before this switch to the year database.
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                command = base.CreateCommand(QueryHelperForAccess.ListSeries(this.Company.Version, seriesGroupCode));
                // Bound before the optional voucher series group code because OLE DB matches
                // parameters by their position in the command.
                base.AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Series);
                if (seriesGroupCode > 0)
                    base.AddInParameter(command, "@voucherSeriesGroupCode", OleDbType.Integer, seriesGroupCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSMasterFull data = new EDSMasterFull();
                        data.Code         = base.GetValue<int>(reader, "Code");
                        data.Type         = (byte)base.GetValue<Int16>(reader, "Type");
                        data.Date         = base.GetValue<DateTime>(reader, "Date");

                        data.Name         = base.GetValue<string>(reader, "Name");
                        data.Alias        = base.GetValue<string>(reader, "Alias");
                        data.Print        = base.GetValue<string>(reader, "Print");
                        data.Group        = base.GetValue<int>(reader, "Group");
                        data.Enabled      = ! base.GetValue<bool>(reader, "BlockedMaster") && ! base.GetValue<bool>(reader, "DeactiveMaster");

                        data.B2           = base.GetValue<bool>(reader, "B2");
                        data.B3           = base.GetValue<bool>(reader, "B3");
                        data.B6           = base.GetValue<bool>(reader, "B6");
                        data.B9           = base.GetValue<bool>(reader, "B9");
                        data.B10          = base.GetValue<bool>(reader, "B10");
                        data.B11          = base.GetValue<bool>(reader, "B11");
                        data.B12          = base.GetValue<bool>(reader, "B12");
                        data.B13          = base.GetValue<bool>(reader, "B13");
                        data.B14          = base.GetValue<bool>(reader, "B14");
                        data.B23          = base.GetValue<bool>(reader, "B23");

                        data.C1           = base.GetValue<string>(reader, "C1");

                        data.CM1          = base.GetValue<int>(reader, "CM1");
                        data.CM2          = base.GetValue<int>(reader, "CM2");
                        data.CM3          = base.GetValue<int>(reader, "CM3");
                        data.CM4          = base.GetValue<int>(reader, "CM4");
                        data.CM7          = base.GetValue<int>(reader, "CM7");
                        data.CM10         = base.GetValue<int>(reader, "CM10");
                        data.CM11         = base.GetValue<int>(reader, "CM11");

                        data.D1           = base.GetValue<double>(reader, "D1");
                        data.D2           = base.GetValue<double>(reader, "D2");
                        data.D3           = base.GetValue<double>(reader, "D3");
                        data.D4           = base.GetValue<double>(reader, "D4");

                        data.I1           = base.GetValue<Int16>(reader, "I1");
                        data.I2           = base.GetValue<Int16>(reader, "I2");
                        data.I3           = base.GetValue<Int16>(reader, "I3");
                        data.I5           = base.GetValue<Int16>(reader, "I5");
                        data.I6           = base.GetValue<Int16>(reader, "I6");

                        data.M1           = base.GetValue<string>(reader, "M1");
                        data.PL1          = base.GetValue<int>(reader, "DsStructure");
                        data.PB1          = base.GetValue<bool>(reader, "ItemDiscount");

                        series.Add(data);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return series;
        }
	
	    /// <summary>
	    /// Right-aligns serialNumber in a field as wide as the space literal: Remove cuts
	    /// serialNumber.Length characters off the end of the spaces and the serial is appended. For
	    /// a literal of width N, the serial "42" gives N-2 spaces followed by "42", so the result
	    /// is N characters long whenever the serial fits. A serial longer than the literal makes
	    /// the start index of Remove negative and throws ArgumentOutOfRangeException.
	    /// </summary>
	    private string ResizeSerialNumber(string serialNumber)
        {
            string numbers = "                                                            ";
            string value = numbers.Remove(numbers.Length - serialNumber.Length, serialNumber.Length);
            value += serialNumber;
            return value;
        }
	
	    /// <summary>
	    /// Reports whether the lookup query returns at least one row for the voucher code; HasRows
	    /// is checked without reading any row. No connection string is set here, so the caller must
	    /// already have selected the database that holds the vouchers.
	    /// </summary>
	    private bool IsVoucherExist(long voucherCode)
        {
            OleDbCommand command = null;
            bool isExist = false;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.IsVoucherExist1());
                base.AddInParameter(command, "@code", OleDbType.Integer, voucherCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    isExist = reader.HasRows;
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return isExist;
        }
	
	    /// <summary>
	    /// Picks the master type used for the name lookup: Closed uses type 62, and every other
	    /// status uses 65.
	    /// </summary>
	    private string GetSubStatusMasterName(long Code, DSCallStatus callStatus)
        {
            return (callStatus == DSCallStatus.Closed)
                    ? GetCallSubStatusName(Code, 62)
                    : GetCallSubStatusName(Code, 65);
        }

        /// <summary>
        /// Fetches one master name by type and code with a scalar query against the database
        /// already selected by the caller. Type is bound before code to match the positional
        /// placeholders, and whatever ExecuteScalar&lt;string&gt; returns replaces the empty-string
        /// default.
        /// </summary>
        private string GetCallSubStatusName(long code, byte type)
        {
            OleDbCommand command = null;
            string statusName = string.Empty;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetMasterName());
                base.AddInParameter(command, "@type", OleDbType.SmallInt, type);
                base.AddInParameter(command, "@code", OleDbType.Integer, code);
                statusName = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return statusName;
        }
	
	    /// <summary>
	    /// Collects the account codes GetAllAccountCode returns for 111, builds the closing-balance
	    /// query over them and binds the GetDatePart value of the current time. If the query
	    /// returns several rows, each one overwrites amount and only the last row's ClosingBalance
	    /// is returned; with no rows the result is 0.0.
	    /// </summary>
	    private double GetCashAccountAmount()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                var codes = GetAllAccountCode(111L, 0);
                
                command = base.CreateCommand(QueryHelperForAccess.CashAccountAmount(codes));
                DateTime date = GetDatePart(DateTime.Now);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);
                
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Same pattern as GetCashAccountAmount with the codes for 112, except that DateTime.Now is
        /// bound directly, time of day included, rather than passed through GetDatePart. The last
        /// row read wins, and no rows give 0.0.
        /// </summary>
        private double GetBankAccountAmount()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                var codes = GetAllAccountCode(112L, 0);
                
                command = base.CreateCommand(QueryHelperForAccess.BankAccountAmount(codes));
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Needs no account-code list: the query from AmountReceivable takes only the current
        /// date-time. As in the other balance readers, a later row overwrites an earlier one, so
        /// the query is expected to return a single row.
        /// </summary>
        private double GetAmountReceivable()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                
                command = base.CreateCommand(QueryHelperForAccess.AmountReceivable());
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Mirror of GetAmountReceivable using the AmountPayable query; it returns the last
        /// ClosingBalance read, or 0.0 when no row comes back.
        /// </summary>
        private double GetAmountPayable()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                
                command = base.CreateCommand(QueryHelperForAccess.AmountPayable());
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Unlike the balance readers, this sums the expense column over every row rather than
        /// keeping the last one. The code lists for 124 and 125 are passed separately to the query
        /// builder, and the GetDatePart value of the current time is bound. Example: rows of 1500.0
        /// and 250.5 give 1750.5; no rows give 0.0.
        /// </summary>
        private double GetExpense()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                var directCodes = GetAllAccountCode(124L, 0);
                var indirectCodes = GetAllAccountCode(125L, 0);
                
                command = base.CreateCommand(QueryHelperForAccess.Expense(directCodes, indirectCodes));

                DateTime date = GetDatePart(DateTime.Now);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);
                string q = this.GetTargetQuery(command);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount += GetValue<double>(reader, "expense");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }
        
        /// <summary>
        /// Sums the Income column over all rows of the query built from the code lists for 126 and
        /// 127, binding the GetDatePart value of the current time; an empty result gives 0.0.
        /// </summary>
        private double GetIncome()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                var directCodes = GetAllAccountCode(126L, 0);
                var indirectCodes = GetAllAccountCode(127L, 0);
                
                command = base.CreateCommand(QueryHelperForAccess.Income(directCodes, indirectCodes));

                DateTime date = GetDatePart(DateTime.Now);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount += GetValue<double>(reader, "Income");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Reads the TotalStock column for the GetDatePart value of the current time; the last row
        /// read is returned, and 0.0 if the query returns none.
        /// </summary>
        private double GetTotalStock()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.TotalStock());

                DateTime date = GetDatePart(DateTime.Now);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "TotalStock");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Returns TotalPendingAmount from the purchase-order query for the current date-time;
        /// later rows overwrite earlier ones and no rows give 0.0.
        /// </summary>
        private double GetPurchaseOrders()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                command = base.CreateCommand(QueryHelperForAccess.PurchaseOrders());
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "TotalPendingAmount");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        /// <summary>
        /// Sale-order counterpart of GetPurchaseOrders with the same date binding and last-row-wins
        /// reading; no rows give 0.0.
        /// </summary>
        private double GetSaleOrders()
        {
            OleDbCommand command = null;
            double amount = 0.0;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                command = base.CreateCommand(QueryHelperForAccess.SaleOrders());
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount = GetValue<double>(reader, "TotalPendingAmount");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amount;
        }

        #endregion

        #region Interface Members
	    
	    /// <summary>
	    /// Replaces the user's stored account selection in two steps: every row for userID is
	    /// deleted, then a single insert covers all of masterCodes. UpgradeDatabase is called after
	    /// the year database is selected and before either statement runs.
	    /// </summary>
	    public void SaveAccountDownloadStamp(long userID, byte selectionType, IList<long> masterCodes)
        {
            OleDbCommand command = null;

            try
            {
                Int16 financialYear = this.GetFinancialYear();
                SetConnectionString(this.GetDatabase(financialYear));
                UpgradeDatabase();

                // The user's rows are deleted before the insert runs, so this call's codes are
                // written only after the old rows are gone.
                command = base.CreateCommand(QueryHelperForAccess.DeleteFromAccountDownload());
                base.AddInParameter(command, "@userID", OleDbType.Integer, userID);
                base.ExecuteQuery(command);

                // The selection type picks the column the codes are matched against; the user ID,
                // the master type and each code are bound, in that order.
                command = base.CreateCommand(QueryHelperForAccess.InsertIntoAccountDownload(selectionType, masterCodes));
                base.AddInParameter(command, "@userID", OleDbType.Integer, userID);
                base.AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Account);
                // Adds @code0, @code1 and so on in the same list order that was passed to the
                // query builder; codes {5, 9} bind @code0 = 5 and @code1 = 9. An empty list adds
                // no code parameters at all.
                for (int i = 0; i < masterCodes.Count; i++)
                    base.AddInParameter(command, "@code" + i, OleDbType.Integer, masterCodes[i]);
                base.ExecuteQuery(command);
            }
            finally
            {
                base.DropCommand(command, false);
            }
        }

        /// <summary>
        /// Item counterpart of SaveAccountDownloadStamp: it clears the user's item rows and then
        /// inserts masterCodes with the Item master type. User ID, master type and each code are
        /// bound in that order, because OLE DB matches parameters by position.
        /// </summary>
        public void SaveItemDownloadStamp(long userID, byte selectionType, IList<long> masterCodes)
        {
            OleDbCommand command = null;

            try
            {
                Int16 financialYear = this.GetFinancialYear();
                SetConnectionString(this.GetDatabase(financialYear));
                UpgradeDatabase();

                command = base.CreateCommand(QueryHelperForAccess.DeleteFromItemDownload());
                base.AddInParameter(command, "@userID", OleDbType.Integer, userID);
                base.ExecuteQuery(command);

                command = base.CreateCommand(QueryHelperForAccess.InsertIntoItemDownload(selectionType, masterCodes));
                base.AddInParameter(command, "@userID", OleDbType.Integer, userID);
                base.AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Item);
                for (int i = 0; i < masterCodes.Count; i++)
                    base.AddInParameter(command, "@code" + i, OleDbType.Integer, masterCodes[i]);
                base.ExecuteQuery(command);
            }
            finally
            {
                base.DropCommand(command, false);
            }
        }

        /// <summary>
        /// Returns the stored code and stamp pairs for userID from the year database once
        /// UpgradeDatabase has run. The list is created as soon as the reader opens, so a call that
        /// does not throw never returns null, and a user with no rows gets an empty list.
        /// </summary>
        public IList<EDSMasterLite> ListAccountDownloadStamp(long userID)
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> downloadStamps = null;

            try
            {
                Int16 financialYear = this.GetFinancialYear();
                SetConnectionString(this.GetDatabase(financialYear));
                UpgradeDatabase();

                command = base.CreateCommand(QueryHelperForAccess.ListAccountDownloadStamp());
                base.AddInParameter(command, "@userID", OleDbType.Integer, userID);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    downloadStamps = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite downloadStamp = new EDSMasterLite();
                        // Both columns are read as long here, while the godown and series mappings
                        // read Code as int.
                        downloadStamp.Code = base.GetValue<long>(reader, "Code");
                        downloadStamp.Stamp = base.GetValue<long>(reader, "Stamp");
                        downloadStamps.Add(downloadStamp);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return downloadStamps;
        }

        /// <summary>
        /// Item counterpart of ListAccountDownloadStamp, with the same upgrade-first order and the
        /// same empty-list result for a user with no rows.
        /// </summary>
        public IList<EDSMasterLite> ListItemDownloadStamp(long userID)
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> downloadStamps = null;

            try
            {
                Int16 financialYear = this.GetFinancialYear();
                SetConnectionString(this.GetDatabase(financialYear));
                UpgradeDatabase();

                command = base.CreateCommand(QueryHelperForAccess.ListItemDownloadStamp());
                base.AddInParameter(command, "@userID", OleDbType.Integer, userID);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    downloadStamps = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite downloadStamp = new EDSMasterLite();
                        downloadStamp.Code = base.GetValue<long>(reader, "Code");
                        downloadStamp.Stamp = base.GetValue<long>(reader, "Stamp");
                        downloadStamps.Add(downloadStamp);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return downloadStamps;
        }
	
	    /// <summary>
	    /// Reads notification formats from the company database (GetDatabase() with no year),
	    /// mapping Name, RepID and I12 of each row; no rows give an empty list.
	    /// </summary>
	    public IList<EDSNotificationFormat> ListEmailFormat()
        {
            OleDbCommand command = null;
            IList<EDSNotificationFormat> notificationFormats = null;

            try
            {
                SetConnectionString(this.GetDatabase());
                
                command = base.CreateCommand(QueryHelperForAccess.ListEmailFormat());
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    notificationFormats = new List<EDSNotificationFormat>();
                    while (reader.Read())
                    {
                        EDSNotificationFormat format = new EDSNotificationFormat();
                        format.Name = base.GetValue<string>(reader, "Name");
                        format.RepID = base.GetValue<Int16>(reader, "RepID");
                        format.I12 = base.GetValue<Int16>(reader, "I12");
                        notificationFormats.Add(format);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return notificationFormats;
        }

        /// <summary>
        /// Same as ListEmailFormat but runs the ListSmsFormat query; both methods share the entity
        /// type and the column mapping.
        /// </summary>
        public IList<EDSNotificationFormat> ListSmsFormat()
        {
            OleDbCommand command = null;
            IList<EDSNotificationFormat> notificationFormats = null;

            try
            {
                SetConnectionString(this.GetDatabase());

                command = base.CreateCommand(QueryHelperForAccess.ListSmsFormat());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    notificationFormats = new List<EDSNotificationFormat>();
                    while (reader.Read())
                    {
                        EDSNotificationFormat format = new EDSNotificationFormat();
                        format.Name = base.GetValue<string>(reader, "Name");
                        format.RepID = base.GetValue<Int16>(reader, "RepID");
                        format.I12 = base.GetValue<Int16>(reader, "I12");
                        notificationFormats.Add(format);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return notificationFormats;
        }

        /// <summary>
        /// Looks up the SMS settings for formatName in the year database. The result object is
        /// created before any row is read, so an unknown format name yields an object with default
        /// fields instead of null, and when several rows match, the last one's values are kept.
        /// </summary>
        public EDSSMSConfiguration GetSmsConfiguration(string formatName)
        {
            OleDbCommand command = null;
            EDSSMSConfiguration smsConfiguration = null;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                
                command = base.CreateCommand(QueryHelperForAccess.GetSmsConfiguration());
                base.AddInParameter(command, "@Formatname", OleDbType.VarChar, formatName);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    smsConfiguration = new EDSSMSConfiguration();
                    while (reader.Read())
                    {
                        smsConfiguration.ParameterUsername = base.GetValue<string>(reader, "ParameterUsername");
                        smsConfiguration.ParameterPassword = base.GetValue<string>(reader, "ParameterPassword");
                        smsConfiguration.ParameterReceipient = base.GetValue<string>(reader, "ParameterReceipient");
                        smsConfiguration.ParameterMessage = base.GetValue<string>(reader, "ParameterMessage");
                        smsConfiguration.ParameterSID = base.GetValue<string>(reader, "ParameterSID");
                        smsConfiguration.API = base.GetValue<string>(reader, "API");
                        smsConfiguration.UserName = base.GetValue<string>(reader, "UserName");
                        smsConfiguration.Password = base.GetValue<string>(reader, "Password");
                        smsConfiguration.SID = base.GetValue<string>(reader, "SID");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return smsConfiguration;
        }

        /// <summary>
        /// Takes no user argument: the user name it binds comes from GetSuperUser, so the row is
        /// chosen by that method's result, not by the caller. It reads the company database, not
        /// the year database; no matching row gives an object with default fields, and several rows
        /// leave the last one's values.
        /// </summary>
        public EDSEmailConfiguration GetEmailConfigurationForUser()
        {
            OleDbCommand command = null;
            EDSEmailConfiguration emailConfiguration = null;

            try
            {
                SetConnectionString(this.GetDatabase());

                command = base.CreateCommand(QueryHelperForAccess.GetEmailConfigurationForUser());
                base.AddInParameter(command, "@userName", OleDbType.VarChar, GetSuperUser());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    emailConfiguration = new EDSEmailConfiguration();
                    while (reader.Read())
                    {
                        emailConfiguration.SmtpServer = base.GetValue<string>(reader, "SmtpServer");
                        emailConfiguration.UserName = base.GetValue<string>(reader, "UserName");
                        emailConfiguration.Password = base.GetValue<string>(reader, "Password");
                        emailConfiguration.From = base.GetValue<string>(reader, "From");
                        emailConfiguration.ReplyTo = base.GetValue<string>(reader, "ReplyTo");
                        emailConfiguration.EmailHeader = base.GetValue<string>(reader, "EmailHeader");
                        emailConfiguration.EmailFooter = base.GetValue<string>(reader, "EmailFooter");
                        emailConfiguration.PortNo = base.GetValue<Int16>(reader, "PortNo");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return emailConfiguration;
        }

        /// <summary>
        /// Reads the series code from L1 and two on/off flags from the C27 and C28 strings for one
        /// voucher series in the year database. No row leaves an object with defaults, and a string
        /// shorter than two characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public EDSVoucherConfiguration GetVoucherConfiguration(long voucherSeriesCode)
        {
            OleDbCommand command = null;
            EDSVoucherConfiguration voucherConfiguration = null;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                command = base.CreateCommand(QueryHelperForAccess.GetVoucherConfiguration());
                base.AddInParameter(command, "@code", OleDbType.Integer, voucherSeriesCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    voucherConfiguration = new EDSVoucherConfiguration();
                    
                    while (reader.Read())
                    {
                        voucherConfiguration.SeriesCode = base.GetValue<int>(reader, "L1");
                        
                        string value = base.GetValue<string>(reader, "C27");
                        // Substring(1, 1) is the second character, so C27 "01" sets IsSendSms
                        // true, while "00" or "10" leave it false; C28 is read the same way for
                        // IsSendEmail.
                        voucherConfiguration.IsSendSms = value.Substring(1, 1) == "1" ? true : false;
                        
                        value = base.GetValue<string>(reader, "C28");
                        voucherConfiguration.IsSendEmail = value.Substring(1, 1) == "1" ? true : false;
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return voucherConfiguration;
        }

        /// <summary>
        /// Reads CM1, CM2, CM8, HSNCode, SENO and I9 for one item into a fresh EDSMasterFull,
        /// leaving every other field at its default. No connection string is set, so the caller
        /// must select the database first; when no row matches, the object comes back with default
        /// values, not null.
        /// </summary>
        private EDSMasterFull GetItemConfiguration(long itemCode)
        {
            OleDbCommand command = null;
            EDSMasterFull item = null;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetItemConfiguration());
                base.AddInParameter(command, "@itemCode", OleDbType.Integer, itemCode);
                item = new EDSMasterFull();
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        item.CM1 = base.GetValue<int>(reader, "CM1");
                        item.CM2 = base.GetValue<int>(reader, "CM2");
                        item.CM8 = base.GetValue<int>(reader, "CM8");
                        item.HsnCode = base.GetValue<string>(reader, "HSNCode");
                        item.SeNo = base.GetValue<string>(reader, "SENO");
                        item.I9 = base.GetValue<Int16>(reader, "I9");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return item;
        }

        /// <summary>
        /// Returns the party's code from MasterCode together with its mobile and email from the
        /// year database; a party with no row gives an EDSMasterLite with defaults, and several
        /// rows keep the last one.
        /// </summary>
        public EDSMasterLite GetPartyConfiguration(long partyCode)
        {
            OleDbCommand command = null;
            EDSMasterLite party = null;

            try
            {
                SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                command = base.CreateCommand(QueryHelperForAccess.GetPartyConfiguration());
                base.AddInParameter(command, "@code", OleDbType.Integer, partyCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    party = new EDSMasterLite();
                    while ( reader.Read() )
                    {
                        party.Code = base.GetValue<int>(reader, "MasterCode");
                        party.Mobile = base.GetValue<string>(reader, "Mobile");
                        party.Email = base.GetValue<string>(reader, "Email");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return party;
        }
	
	    /// <summary>
	    /// Builds the company list from folders under DataDirectory whose names match the COMP
	    /// pattern. A folder with no database file is skipped and never listed. A company whose
	    /// details cannot be read is still listed, with IsValid false, an empty Name and the
	    /// exception message in Desc, so one broken company does not stop the rest from loading.
	    /// </summary>
	    public IList<EDSCompanyLite> ListCompanies()
        {
            IList<EDSCompanyLite> companies = new List<EDSCompanyLite>();
            string[] compDirs = Directory.GetDirectories(DataDirectory, "COMP????*");
            
            foreach (string d in compDirs)
            {
                // Takes the last path segment; GetFileNameWithoutExtension also drops anything
                // after a final dot in the folder name.
                string comp = Path.GetFileNameWithoutExtension(d); //COMP-0001
                if ( ! File.Exists(GetDatabase(comp)) )
                {
                    // directory found but file not found
                    continue;
                }

                EDSCompanyLite company = new EDSCompanyLite();
                // The code is upper-cased only in the result, while the file check and
                // GetCompanyInfo use the name exactly as found on disk.
                company.Code = comp.ToUpper();

                try
                {
                    // Any exception from reading the company info is caught below and recorded on
                    // this entry instead of ending the loop.
                    EDSCompany c = GetCompanyInfo(comp);
                    company.Name = c.Name;
                    company.Desc = string.Empty;
                    company.IsValid = true;
                }
                catch (Exception ex)
                {
                    company.Name = string.Empty;
                    company.Desc = ex.Message;
                    company.IsValid = false;
                }

                companies.Add(company);
            }

            return companies;
        }

        #endregion

    }
}
