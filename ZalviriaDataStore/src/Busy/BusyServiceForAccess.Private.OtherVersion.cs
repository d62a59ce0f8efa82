/*
 * Opens per-company Microsoft Access databases kept under a data directory and runs small lookup
 * and upgrade queries against them through the AccessBase helpers. The constructor stores the
 * directory and a connection-string template. When given a company code, it loads the company
 * record straight away. GetDatabase builds a file path from the company code and an optional
 * financial year, and SetConnectionString writes the formatted path into base.ConnectionString.
 * Most query helpers just use whatever database that shared base connection last pointed at, so
 * the order of calls decides which file they read. Each helper creates a command through the base
 * class, binds parameters in query order, reads the result and drops the command in a finally
 * block.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;

using Zalviria.Data.Access;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Constructor And Destructor

        /// <summary>
        /// Chains with an empty company code, so no company lookup runs and Company stays null.
        /// GetDatabase(short?) and GetFinancialYear dereference Company.Code and would throw
        /// NullReferenceException until a company is loaded.
        /// </summary>
        public BusyServiceForAccess(string databaseStore)
            : this(databaseStore, string.Empty)
        {
        }

        /// <summary>
        /// Makes repeated Dispose calls act only once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Only flips the disposed flag; nothing in this override releases a resource itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        #endregion

        #region Variable Declaration

        /// <summary>
        /// Composite format pattern whose two placeholders are concatenated before the extension;
        /// for example string.Format(VOUCHER_IMAGE_NAME, "img\\", 42) yields "img\\42.jpg".
        /// </summary>
        private string VOUCHER_IMAGE_NAME = "{0}{1}.jpg";

        private List<long> tempParentCodes = null;
        private IList<EDSMasterLite> tempAccountCodes = null;
        private IList<EDSMasterLite> tempItemCodes = null;

        #endregion

        #region Constructor And Destructor...

        /// <summary>
        /// Besides storing settings, a non-blank companyCode triggers GetCompanyInfo here. That
        /// call leaves base.ConnectionString pointing at the company's main database file once
        /// construction finishes.
        /// </summary>
        public BusyServiceForAccess(string databaseStore, string companyCode)
        {
            DataDirectory = databaseStore;
            // The {0} placeholder is deliberately left unformatted; SetConnectionString fills it
            // with a database file path each time the target database changes.
            ConnectionString = "Data Source={0}; Jet OLEDB:Database Password=<database-password>; Provider=Microsoft.Jet.OLEDB.4.0;";
            
            // Null, empty or whitespace-only codes leave Company null instead of querying.
            Company = string.IsNullOrWhiteSpace(companyCode)
                ? null : GetCompanyInfo(companyCode);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Shares its name with the base-class property. Code here reaches the unformatted template
        /// through this one and the live connection through base.ConnectionString.
        /// </summary>
        private string ConnectionString { get; set; }

        /// <summary>
        /// Root folder holding one subfolder per company code. GetDatabase and GetFinancialYear
        /// append a trailing backslash to this property in place, so the change persists for later
        /// calls.
        /// </summary>
        private string DataDirectory { get; set; }

        /// <summary>
        /// Company loaded by the constructor; null when it was built without a code.
        /// </summary>
        private EDSCompany Company { get; set; }
        
        #endregion

        #region Private Interface

        /// <summary>
        /// Requires Company to be set, because it reads Company.Code.
        /// </summary>
        private string GetDatabase(short? financialYear)
        {
            return this.GetDatabase(Company.Code, financialYear);
        }

        /// <summary>
        /// Builds the path from directory, company code and year. With DataDirectory "D:\Data",
        /// code "C01" and year 2023 it gives "D:\Data\C01\db12023.mdb"; with a null year it gives
        /// "D:\Data\C01\db.mdb".
        /// </summary>
        private string GetDatabase(string companyCode, short? financialYear)
        {
            string database = string.Empty;

            #region Add slash

            // Normalises the stored directory itself, so the separator is added at most once
            // across calls.
            if (!this.DataDirectory.EndsWith(@"\"))
                this.DataDirectory += @"\";

            #endregion

            #region Fetch database file name

            if (financialYear == null)
                database = string.Format("{0}{1}\\db.mdb", this.DataDirectory, companyCode);
            else
                database = string.Format("{0}{1}\\db1{2}.mdb", this.DataDirectory, companyCode, financialYear);

            // When the .mdb file is absent, the same name with a .bds extension is returned
            // whether or not that file exists. A wrong path therefore surfaces only when the
            // connection is opened.
            if (!File.Exists(database))
            {
                database = database.Replace(".mdb", ".bds");
            }

            #endregion

            return database;
        }

        /// <summary>
        /// Every later base.CreateCommand uses this connection, so this call must come before the
        /// queries meant for the chosen database.
        /// </summary>
        private void SetConnectionString(string database)
        {
            base.ConnectionString = string.Format(this.ConnectionString, database);
        }

        /// <summary>
        /// Probe based on exceptions. If the check query runs, no upgrade is needed; any exception
        /// from creating or running it is taken to mean the master upgrade is required.
        /// </summary>
        private bool IsUpgradeRequiredForMaster()
        {
            OleDbCommand command = null;
            bool required = false;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForMaster());
                base.ExecuteQuery(command);

                required = false;
            }
            catch
            {
                required = true;
            }
            finally
            {
                // Can receive null when CreateCommand itself threw before assignment.
                base.DropCommand(command, true);
            }

            return required;
        }

        /// <summary>
        /// Uses the opposite sense from the other two probes: successful execution means the
        /// upgrade is required, and any exception means it is not.
        /// </summary>
        private bool IsUpgradeRequiredForVoucher1()
        {
            OleDbCommand command = null;
            bool required = false;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForVoucher1());
                base.ExecuteQuery(command);

                required = true;
            }
            catch
            {
                required = false;
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return required;
        }

        /// <summary>
        /// Same sense as the master probe: success means up to date, and an exception means the
        /// upgrade is required.
        /// </summary>
        private bool IsUpgradeRequiredForVoucher()
        {
            OleDbCommand command = null;
            bool required = false;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForVoucher());
                base.ExecuteQuery(command);

                required = false;
            }
            catch
            {
                required = true;
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return required;
        }

        /// <summary>
        /// Runs the probes and upgrades in a fixed order: master, voucher1, then voucher. Each
        /// upgrade statement runs on the current base connection right after its probe. Probe
        /// exceptions are swallowed inside the probes, but an exception from an upgrade statement
        /// propagates. No transaction is used, so upgrades that already ran stay applied.
        /// </summary>
        private void UpgradeDatabase()
        {
            OleDbCommand command = null;

            try
            {
                if (IsUpgradeRequiredForMaster())
                {
                    command = base.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForMaster());
                    base.ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForVoucher1())
                {
                    command = base.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForVoucher1());
                    base.ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForVoucher())
                {
                    command = base.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForVoucher());
                    base.ExecuteQuery(command);
                }
            }
            finally
            {
                // The command variable is reassigned for each upgrade, so this receives whichever
                // command was created last, or null when none was.
                base.DropCommand(command, true);
            }
        }

        /// <summary>
        /// Returns the latest financial year found on disk for the loaded company. It scans the
        /// company folder for db1????.mdb files, falls back to .bds when none match, and keeps the
        /// largest year. For example, db12021.mdb and db12023.mdb give 2023. Directory.GetFiles
        /// throws if the company folder does not exist.
        /// </summary>
        private short GetFinancialYear()
        {
            short year = 0;
            short temp = 0;

            #region Add slash

            if (!this.DataDirectory.EndsWith(@"\"))
                this.DataDirectory += @"\";

            #endregion

            #region Fetch database file name

            string temporaryDirectory = string.Format("{0}{1}",
                this.DataDirectory, this.Company.Code);

            // Is it mdb
            string[] databases = Directory.GetFiles(temporaryDirectory, "db1????.mdb");

            // Is it bds
            if (databases == null || databases.Count() <= 0)
            {
                databases = Directory.GetFiles(temporaryDirectory, "db1????.bds");
            }

            foreach (string database in databases)
            {
                string fileName = Path.GetFileNameWithoutExtension(database);
                // The file name without extension looks like "db12023", and Substring(3, 4) takes
                // "2023". Because the ? wildcard matches any character, a non-digit there makes
                // Convert.ToInt16 throw FormatException.
                year = Convert.ToInt16(fileName.Substring(3, 4));

                if (year > temp)
                {
                    temp = year;
                }
            }

            // temp starts at 0, so when no matching file exists the method returns 0.
            year = temp;

            #endregion

            return year;
        }

        /// <summary>
        /// Reads the stored start date from the company's main (year-less) database and keeps only
        /// its month and day with the given year. A stored 2019-04-01 with financialYear 2023 gives
        /// 2023-04-01. The DateTime constructor throws for a stored 29 February paired with a
        /// non-leap year, or for year 0.
        /// </summary>
        private DateTime GetFinancialYearStartDate(short financialYear)
        {
            OleDbCommand command = null;
            DateTime startDate = DateTime.MinValue;

            try
            {
                // Switches the shared base connection to the main database as a side effect that
                // outlasts this call.
                SetConnectionString(GetDatabase(null));

                command = base.CreateCommand(QueryHelperForAccess.GetFinancialYearStartDate());
                startDate = base.ExecuteScalar<DateTime>(command);
                startDate = new DateTime(financialYear, startDate.Month, startDate.Day);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return startDate;
        }

        /// <summary>
        /// Adds twelve months and steps back a day: 2023-04-01 becomes 2024-04-01, then 2024-03-31.
        /// </summary>
        private DateTime GetFinancialYearEndDate(DateTime financialYearStartDate)
        {
            DateTime endDate = financialYearStartDate.AddMonths(12).AddDays(-1);
            return endDate;
        }

        /// <summary>
        /// Runs the same start-date query as GetFinancialYearStartDate but returns the stored value
        /// unchanged, including its original year. It also switches the base connection to the main
        /// database.
        /// </summary>
        private DateTime GetBeginningYear()
        {
            OleDbCommand command = null;
            DateTime beginningYear = DateTime.MinValue;

            try
            {
                SetConnectionString(GetDatabase(null));

                command = base.CreateCommand(QueryHelperForAccess.GetFinancialYearStartDate());
                beginningYear = base.ExecuteScalar<DateTime>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return beginningYear;
        }

        /// <summary>
        /// Takes the code explicitly because the constructor calls it before Company is assigned.
        /// It points the base connection at that company's main database.
        /// </summary>
        private EDSCompany GetCompanyInfo(string code)
        {
            OleDbCommand command = null;
            EDSCompany company = null;

            try
            {
                SetConnectionString(GetDatabase(code, null));

                command = base.CreateCommand(QueryHelperForAccess.GetCompanyInfo());
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    // The object is created before reading, so the method returns a non-null
                    // company even when the query yields no rows. If several rows come back, the
                    // last row's values win.
                    company = new EDSCompany();

                    while (reader.Read())
                    {
                        company.Name = base.GetValue<string>(reader, "Name");
                        company.Print = base.GetValue<string>(reader, "Print");
                        company.Version = base.GetValue<string>(reader, "Version");
                        company.GSTIN = base.GetValue<string>(reader, "GSTNo");
                        company.Email = base.GetValue<string>(reader, "Email");
                        company.Mobile = base.GetValue<string>(reader, "Mobile");
                        company.Address = base.GetValue<string>(reader, "Address");
                    }

                    // Set after the loop, so Code is filled from the argument even when no row was
                    // read.
                    company.Code = code;
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return company;
        }

        /// <summary>
        /// Switches the base connection to the main database before reading the single scalar
        /// value.
        /// </summary>
        private string GetSuperUser()
        {
            OleDbCommand command = null;
            string username = string.Empty;

            try
            {
                SetConnectionString(GetDatabase(null));

                command = base.CreateCommand(QueryHelperForAccess.GetSuperUser());
                username = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return username;
        }

        /// <summary>
        /// With treatZeroAsAll set and code 0, returns the localized all-records text without
        /// querying. Otherwise it looks the name up.
        /// </summary>
        private string GetMasterName(byte type, long code, bool treatZeroAsAll)
        {
            return (treatZeroAsAll && (code == 0))
                ? LocalResources.AllRecords : GetMasterName(type, code);
        }

        private string GetMasterName(byte type, long code)
        {
            OleDbCommand command = null;
            string value = string.Empty;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetMasterName());

                base.AddInParameter(command, "@type", OleDbType.SmallInt, type);
                base.AddInParameter(command, "@code", OleDbType.Integer, code);

                value = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// The scalar is read as int and widened to long on return.
        /// </summary>
        private long GetMasterCode(byte type, string name)
        {
            OleDbCommand command = null;
            long value = 0;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetMasterCode());

                base.AddInParameter(command, "@type", OleDbType.SmallInt, type);
                base.AddInParameter(command, "@name", OleDbType.VarChar, name);

                value = base.ExecuteScalar<int>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// Existence is decided by whether the reader has any row; no row is actually read.
        /// </summary>
        private bool IsMasterExist(byte type, long code)
        {
            OleDbCommand command = null;
            bool value = false;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.IsMasterExist());

                base.AddInParameter(command, "@type", OleDbType.SmallInt, type);
                base.AddInParameter(command, "@code", OleDbType.Integer, code);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    value = reader.HasRows;
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return value;
        }

        private bool IsMasterExist(byte type, string name)
        {
            OleDbCommand command = null;
            bool value = false;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.IsMasterExistByName());

                base.AddInParameter(command, "@type", OleDbType.SmallInt, type);
                base.AddInParameter(command, "@name", OleDbType.VarChar, name);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    value = reader.HasRows;
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// Reads every returned row, keeps the last Code and adds one. The query's row order
        /// therefore decides the result: a last code of 120 gives 121, and no rows gives 1.
        /// </summary>
        private long GetNextMasterCode()
        {
          OleDbCommand command = null;
          int value = 0;

          try
          {
            command = base.CreateCommand(QueryHelperForAccess.GetLastMasterCode());

            using (OleDbDataReader reader = base.ExecuteReader(command))
            {
              while (reader.Read())
              {
                value = base.GetValue<int>(reader, "Code");
              }
            }
          }
          finally
          {
            base.DropCommand(command, true);
          }

          return value + 1;
        }

        /// <summary>
        /// Keeps the L3 value of the last row returned for the user, or 0 when there is none.
        /// </summary>
        private long GetMasterSeriesGroupCode(string username)
        {
          OleDbCommand command = null;
          long value = 0;

          try
          {
            command = base.CreateCommand(QueryHelperForAccess.GetMasterSeriesGroupCode());

            base.AddInParameter(command, "@username", OleDbType.VarChar, username);

            using (OleDbDataReader reader = base.ExecuteReader(command))
            {
              while (reader.Read())
              {
                value = base.GetValue<int>(reader, "L3");
                  }
            }
          }
          finally
          {
            base.DropCommand(command, true);
          }

          return value;
        }

        /// <summary>
        /// Mirrors GetMasterSeriesGroupCode but reads column L2, returning 0 when the user has no
        /// row.
        /// </summary>
        private long GetVoucherSeriesGroupCode(string username)
        {
          OleDbCommand command = null;
          long value = 0;

          try
          {
            command = base.CreateCommand(QueryHelperForAccess.GetVoucherSeriesGroupCode());

            base.AddInParameter(command, "@username", OleDbType.VarChar, username);

            using (OleDbDataReader reader = base.ExecuteReader(command))
            {
              while (reader.Read())
              {
                value = base.GetValue<int>(reader, "L2");
                  }
            }
          }
          finally
          {
            base.DropCommand(command, true);
          }

          return value;
        }

        /// <summary>
        /// Only DSUnitType.Main uses the main-unit query; every other value takes the alternate
        /// one.
        /// </summary>
        private string GetUnitName(long itemCode, DSUnitType unitType)
        {
            return (unitType == DSUnitType.Main) ?
                GetUnitNameMain(itemCode): GetUnitNameAlt(itemCode);
        }

        private string GetUnitNameMain(long itemCode)
        {
            OleDbCommand command = null;
            string value = string.Empty;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetUnitNameMain());

                base.AddInParameter(command, "@itemCode", OleDbType.Integer, itemCode);

                value = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return value;
        }

        private string GetUnitNameAlt(long itemCode)
        {
            OleDbCommand command = null;
            string value = string.Empty;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetUnitNameAlt());

                base.AddInParameter(command, "@itemCode", OleDbType.Integer, itemCode);

                value = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// Dispatches on unit type the same way as GetUnitName: Main selects the main-unit stock
        /// query, and anything else selects the alternate one.
        /// </summary>
        private double GetItemClosingStock(long godownCode, long code, DateTime date, DSUnitType unitType)
        {
            return (unitType == DSUnitType.Main) ?
                GetItemClosingStockMain(godownCode, code, date)
                : GetItemClosingStockAlt(godownCode, code, date);
        }

        /// <summary>
        /// Sums ClosingStock over all returned rows, so stock spread across several rows adds up,
        /// and no rows yields 0.
        /// </summary>
        private double GetItemClosingStockMain(long godownCode, long code, DateTime date)
        {
            OleDbCommand command = null;
            double quantity = 0;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetItemClosingStockMain());

                // Parameters are added in the query's placeholder order, godown, item, then date,
                // because OleDb binds by position.
                base.AddInParameter(command, "@godownCode", OleDbType.Integer, godownCode);
                base.AddInParameter(command, "@code", OleDbType.Integer, code);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        quantity += base.GetValue<double>(reader, "ClosingStock");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return quantity;
        }

        /// <summary>
        /// Same as the main-unit version but uses the alternate-unit query, summing every returned
        /// row.
        /// </summary>
        private double GetItemClosingStockAlt(long godownCode, long code, DateTime date)
        {
            OleDbCommand command = null;
            double quantity = 0;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetItemClosingStockAlt());

                base.AddInParameter(command, "@godownCode", OleDbType.Integer, godownCode);
                base.AddInParameter(command, "@code", OleDbType.Integer, code);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        quantity += base.GetValue<double>(reader, "ClosingStock");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return quantity;
        }

        /// <summary>
        /// Overload for use inside a caller's open transaction. It works on the caller's command
        /// instead of creating and dropping its own through the base class.
        /// </summary>
        private double GetItemClosingStock(OleDbCommand cmd, OleDbTransaction trans,
            long godownCode, long code, DateTime date, DSUnitType unitType)
        {
            return (unitType == DSUnitType.Main) ?
                GetItemClosingStockMain(cmd, trans, godownCode, code, date)
                : GetItemClosingStockAlt(cmd, trans, godownCode, code, date);
        }

        /// <summary>
        /// The caller must pass a command whose connection is already open, since this runs it
        /// directly without the base helpers.
        /// </summary>
        private double GetItemClosingStockMain(OleDbCommand cmd, OleDbTransaction trans,
            long godownCode, long code, DateTime date)
        {
            double quantity = 0;

            // The caller's command is reused inside the caller's transaction; its text and
            // parameters are replaced, and the caller remains responsible for dropping it.
            cmd.CommandText = QueryHelperForAccess.GetItemClosingStockMain();
            // Clearing removes the caller's earlier parameters so the three added below line up
            // with the positional placeholders.
            cmd.Parameters.Clear();
            // OleDb refuses to execute a command on a connection with a pending local transaction
            // unless the command is enlisted in it.
            cmd.Transaction = trans;

            base.AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
            base.AddInParameter(cmd, "@code", OleDbType.Integer, code);
            base.AddInParameter(cmd, "@date", OleDbType.DBDate, date);

            // The reader is closed before returning, which frees the connection for the caller's
            // next command in the same transaction.
            using (OleDbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    quantity += base.GetValue<double>(reader, "ClosingStock");
                }
            }

            return quantity;
        }

        /// <summary>
        /// Alternate-unit counterpart of the transactional main-unit method, with the same command
        /// reuse, enlistment and positional binding.
        /// </summary>
        private double GetItemClosingStockAlt(OleDbCommand cmd, OleDbTransaction trans,
            long godownCode, long code, DateTime date)
        {
            double quantity = 0;

            // The caller's command is reused inside the caller's transaction; its text and
            // parameters are replaced, and the caller remains responsible for dropping it.
            cmd.CommandText = QueryHelperForAccess.GetItemClosingStockAlt();
            cmd.Parameters.Clear();
            cmd.Transaction = trans;

            base.AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
            base.AddInParameter(cmd, "@code", OleDbType.Integer, code);
            base.AddInParameter(cmd, "@date", OleDbType.DBDate, date);

            using (OleDbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    quantity += base.GetValue<double>(reader, "ClosingStock");
                }
            }

            return quantity;
        }

        /// <summary>
        /// Sums ClosingBalance across all returned rows for the account up to the date, returning 0
        /// when none.
        /// </summary>
        private double GetAccountClosingBalanceMain(long code, DateTime date)
        {
            OleDbCommand command = null;
            double amount = 0;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetAccountClosingBalanceMain());

                base.AddInParameter(command, "@code", OleDbType.Integer, code);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount += base.GetValue<double>(reader, "ClosingBalance");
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
        /// Same summing as the main variant but uses the alternate balance query.
        /// </summary>
        private double GetAccountClosingBalanceAlt(long code, DateTime date)
        {
            OleDbCommand command = null;
            double amount = 0;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetAccountClosingBalanceAlt());

                base.AddInParameter(command, "@code", OleDbType.Integer, code);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amount += base.GetValue<double>(reader, "ClosingBalance");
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
        /// Record type defaults to 5. The configuration object exists before reading, so a missing
        /// row returns an object holding default values, and with several rows the last one wins.
        /// </summary>
        private BusyConfiguration GetCompanyConfiguration(int rectype = 5)
        {
            OleDbCommand command = null;
            BusyConfiguration configuration = null;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetCompanyConfiguration());

                base.AddInParameter(command, "@recType", OleDbType.SmallInt, rectype);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    configuration = new BusyConfiguration();

                    while (reader.Read())
                    {
                        configuration.B3 = base.GetValue<bool>(reader, "B3");
                        configuration.B8 = base.GetValue<bool>(reader, "B8");
                        configuration.B9 = base.GetValue<bool>(reader, "B9");
                        configuration.B10 = base.GetValue<bool>(reader, "B10");
                        configuration.B14 = base.GetValue<bool>(reader, "B14");
                        configuration.B15 = base.GetValue<bool>(reader, "B15");
                        configuration.B22 = base.GetValue<bool>(reader, "B22");
                        configuration.B32 = base.GetValue<bool>(reader, "B32");
                        configuration.B26 = base.GetValue<bool>(reader, "B26");
                        configuration.B47 = base.GetValue<bool>(reader, "B47");
                        configuration.B49 = base.GetValue<bool>(reader, "B49");
                        configuration.B54 = base.GetValue<bool>(reader, "B54");
                        configuration.B55 = base.GetValue<bool>(reader, "B55");
                        configuration.B68 = base.GetValue<bool>(reader, "B68");
                        configuration.B69 = base.GetValue<bool>(reader, "B69");
                        // The only inverted flag: a true value in the database becomes false in
                        // the configuration, and a false value becomes true.
                        configuration.B78 = !base.GetValue<bool>(reader, "B78");
                        configuration.B81 = base.GetValue<bool>(reader, "B81");
                        configuration.B86 = base.GetValue<bool>(reader, "B86");
                        configuration.B94 = base.GetValue<bool>(reader, "B94");
                        configuration.B112 = base.GetValue<bool>(reader, "B112");
                        configuration.B116 = base.GetValue<bool>(reader, "B116");
                        configuration.B117 = base.GetValue<bool>(reader, "B117");
                        configuration.B121 = base.GetValue<bool>(reader, "B121");
                        configuration.B136 = base.GetValue<bool>(reader, "B136");
                        configuration.C1 = base.GetValue<string>(reader, "C1");
                        configuration.C21 = base.GetValue<string>(reader, "C21");
                        configuration.I1 = base.GetValue<short>(reader, "I1");
                        configuration.I3 = base.GetValue<short>(reader, "I3");
                        configuration.I9 = base.GetValue<short>(reader, "I9");
                        configuration.I13 = base.GetValue<short>(reader, "I13");
                        configuration.I15 = base.GetValue<short>(reader, "I15");
                        configuration.I21 = base.GetValue<short>(reader, "I21");
                        configuration.I22 = base.GetValue<short>(reader, "I22");
                        configuration.I24 = base.GetValue<short>(reader, "I24");
                        configuration.PricingMode = base.GetValue<short>(reader, "PricingMode");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return configuration;
        }
        
        #endregion
    }
}
