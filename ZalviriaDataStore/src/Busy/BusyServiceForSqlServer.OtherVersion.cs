/*
 * Reads company data from SQL Server databases whose names are built from a prefix, a company code
 * and an optional financial year. The constructor splits a semicolon-separated server, user and
 * password string and keeps a connection-string template. Helpers fill that template into the base
 * class's live connection string, so the database a later query hits depends on which helper last
 * called SetConnectionString. Most helpers follow one shape: create a command from a
 * QueryHelperForSqlServer query, add typed parameters, run it as a scalar, reader or plain query,
 * and drop the command in a finally block. Reader-based helpers either keep the last row's value
 * or sum across rows, so an empty result yields the starting default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Initialization and Destruction
        /// <summary>
        /// Delegating with an empty company code leaves Company null, so helpers that go through
        /// GetDatabase(short?) cannot be used on an instance built this way.
        /// </summary>
        public BusyServiceForSqlServer(string databaseStore)
            : this(databaseStore, string.Empty)
        {
        }

        /// <summary>
        /// Two placeholders are joined directly before the extension; for example ("V", "12") gives
        /// "V12.jpg".
        /// </summary>
        private string VOUCHER_IMAGE_NAME = "{0}{1}.jpg";
        private List<long> tempParentCodes = null;
        private IList<EDSMasterLite> tempAccountCodes = null;
        private IList<EDSMasterLite> tempItemCodes = null;

        /// <summary>
        /// databaseStore must hold at least three ';'-separated parts (server, user, password);
        /// fewer make the array index throw IndexOutOfRangeException, and extra parts are ignored.
        /// When a company code is given its info is loaded at once, which also leaves the live
        /// connection string pointing at that company's yearless database.
        /// </summary>
        public BusyServiceForSqlServer(string databaseStore, string companyCode)
        {
            string[] parts = databaseStore.Split(new char[] { ';' });
            this.SqlServer = parts[0];
            this.SqlUsername = parts[1];
            this.SqlPassword = parts[2];
            this.DatabasePrefix = "Busy";
            // This must be assigned before GetCompanyInfo runs on the next line, because that call
            // formats this template. The four placeholders take server, user, password and
            // database, in that order.
            this.ConnectionString = "Server={0}; UID={1}; PWD={2}; Database={3}; Pooling=false;";
            this.Company = string.IsNullOrWhiteSpace(companyCode) ? null : this.GetCompanyInfo(companyCode);
        }

        #region Dispose
        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes every call after the first do nothing; no resources are released
        /// in either branch.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                this.disposed = true;
            }
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// This private property hides the base class ConnectionString: this one holds the unfilled
        /// template, while base.ConnectionString is the string commands actually use.
        /// </summary>
        private string ConnectionString { get; set; }
        private string SqlServer { get; set; }
        private string SqlUsername { get; set; }
        private string SqlPassword { get; set; }

        private string DatabasePrefix { get; set; }
        /// <summary>
        /// Null when constructed without a company code; GetDatabase(short?) and GetFinancialYear
        /// read its Code.
        /// </summary>
        private EDSCompany Company { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Resolves the database for the current company; with Company null this throws
        /// NullReferenceException.
        /// </summary>
        private string GetDatabase(short? financialYear)
        {
            return this.GetDatabase(this.Company.Code, financialYear);
        }

        /// <summary>
        /// Without a year the name is prefix + code + "_db"; with a year, the year is appended
        /// after "_db1". For code "0001" and year 2023 this gives the prefix followed by
        /// "0001_db12023", and with no year the prefix followed by "0001_db".
        /// </summary>
        private string GetDatabase(string companyCode, short? financialYear)
        {
            string dtabase = string.Empty;

            if (!financialYear.HasValue)
                dtabase = string.Format("{0}{1}_db", this.DatabasePrefix, companyCode);
            else
                dtabase = string.Format("{0}{1}_db1{2}", this.DatabasePrefix, companyCode, financialYear);

            return dtabase;
        }

        /// <summary>
        /// Runs against whatever database the live connection string currently names; any nonzero
        /// scalar counts as present and zero as absent.
        /// </summary>
        private bool IsDatabaseExists(string dataBase)
        {
            SqlCommand cmd = null;
            bool isExists = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetDatabase(dataBase));
                isExists = this.ExecuteScalar<int>(cmd) == 0 ? false : true;
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return isExists;
        }

        /// <summary>
        /// Changes shared state: every later command created through the base class uses this
        /// database until the next call, so callers must select the database before the queries
        /// that depend on it.
        /// </summary>
        private void SetConnectionString(string database)
        {
            base.ConnectionString = string.Format(this.ConnectionString, new object[] { this.SqlServer, this.SqlUsername, this.SqlPassword, database });
        }

        /// <summary>
        /// Probes the schema by running a query; any exception is taken to mean an upgrade is
        /// needed, and a successful run means none is.
        /// </summary>
        private bool IsUpgradeRequiredForMaster()
        {
            SqlCommand cmd = null;
            bool isUpgraded = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForMaster());
                this.ExecuteQuery(cmd);
                isUpgraded = false;
            }
            catch
            {
                isUpgraded = true;
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return isUpgraded;

        }

        /// <summary>
        /// Opposite sense to the other two probes: a successful probe query returns true and any
        /// exception returns false.
        /// </summary>
        private bool IsUpgradeRequiredForVoucher1()
        {
            SqlCommand cmd = null;
            bool isUpgraded = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForVoucher1());
                this.ExecuteQuery(cmd);
                isUpgraded = true;
            }
            catch
            {
                isUpgraded = false;
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return isUpgraded;

        }

        /// <summary>
        /// Same rule as the master probe: success means no upgrade, and any exception means an
        /// upgrade is needed.
        /// </summary>
        private bool IsUpgradeRequiredForVoucher()
        {
            SqlCommand cmd = null;
            bool isUpgraded = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForVoucher());
                this.ExecuteQuery(cmd);
                isUpgraded = false;
            }
            catch
            {
                isUpgraded = true;
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return isUpgraded;
        }

        /// <summary>
        /// Runs the master script, then the two voucher scripts, each only when its own probe asks
        /// for it. Probes and scripts use the current live connection string, so the target
        /// database must already be selected. An exception from a script reaches the caller after
        /// the finally block runs.
        /// </summary>
        private void UpgradeDatabase()
        {
            SqlCommand cmd = null;

            try
            {
                if (this.IsUpgradeRequiredForMaster())
                {
                    cmd = this.CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForMaster());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForVoucher1())
                {
                    cmd = this.CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForVoucher1());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForVoucher())
                {
                    cmd = this.CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForVoucher());
                    this.ExecuteQuery(cmd);
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Switches the live connection to the Master database and leaves it there, so callers must
        /// select a company database again before querying company data.
        /// </summary>
        private short GetFinancialYear()
        {
            SqlCommand cmd = null;
            short financialYear = 0;

            try
            {
                this.SetConnectionString("Master");
                // The query text is a format string whose placeholder receives the current company
                // code.
                cmd = this.CreateCommand(string.Format(QueryHelperForSqlServer.GetFinancialYear(), this.Company.Code));
                financialYear = this.ExecuteScalar<short>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return financialYear;
        }

        /// <summary>
        /// Reads the stored start date from the company's yearless database and keeps only its
        /// month and day, replacing the year. For a stored 2019-04-01 and financialYear 2023 the
        /// result is 2023-04-01. The live connection is left on the yearless database.
        /// </summary>
        private DateTime GetFinancialYearStartDate(short financialYear)
        {
            SqlCommand cmd = null;
            DateTime financialYearStartDate = DateTime.MinValue;

            try
            {
                this.SetConnectionString(this.GetDatabase(null));
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetFinancialYearStartDate());
                financialYearStartDate = this.ExecuteScalar<DateTime>(cmd);
                financialYearStartDate = new DateTime((int)financialYear, financialYearStartDate.Month, financialYearStartDate.Day);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return financialYearStartDate;
        }

        /// <summary>
        /// Adds twelve months and then steps back one day: a start of 2023-04-01 gives an end of
        /// 2024-03-31.
        /// </summary>
        private DateTime GetFinancialYearEndDate(DateTime financialYearStartDate)
        {
            DateTime financialYearEndDate = financialYearStartDate.AddMonths(12).AddDays(-1);
            return financialYearEndDate;
        }

        /// <summary>
        /// Runs the same query as GetFinancialYearStartDate but returns the stored date unchanged,
        /// year included.
        /// </summary>
        private DateTime GetBeginningYear()
        {
            SqlCommand cmd = null;
            DateTime financialYearStartDate = DateTime.MinValue;

            try
            {
                this.SetConnectionString(this.GetDatabase(null));
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetFinancialYearStartDate());
                financialYearStartDate = this.ExecuteScalar<DateTime>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return financialYearStartDate;
        }

        /// <summary>
        /// Takes the code explicitly because the constructor calls this while Company is still
        /// unassigned, and GetDatabase(short?) would read Company. The result is always a new
        /// object; if several rows come back, the last row's values win.
        /// </summary>
        private EDSCompany GetCompanyInfo(string code)
        {
            SqlCommand cmd = null;
            EDSCompany eStkCoMn = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(code, null));

                cmd = this.CreateCommand(QueryHelperForSqlServer.GetCompanyInfo());
                SqlDataReader dr = this.ExecuteReader(cmd);

                using (dr)
                {
                    eStkCoMn = new EDSCompany();

                    while (dr.Read())
                    {
                        eStkCoMn.Name = this.GetValue<string>(dr, "Name");
                        eStkCoMn.Print = this.GetValue<string>(dr, "Print");
                        eStkCoMn.Version = this.GetValue<string>(dr, "Version");
                        eStkCoMn.GSTIN = this.GetValue<string>(dr, "GSTNo");
                        eStkCoMn.Email = this.GetValue<string>(dr, "Email");
                        eStkCoMn.Mobile = this.GetValue<string>(dr, "Mobile");
                        eStkCoMn.Address = this.GetValue<string>(dr, "Address");
                    }

                    // Set after the loop, so Code is filled even when the reader returned no rows
                    // and every other field keeps its default.
                    eStkCoMn.Code = code;
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return eStkCoMn;
        }

        /// <summary>
        /// Reads a single scalar from the company's yearless database and leaves the live
        /// connection there.
        /// </summary>
        private string GetSuperUser()
        {
            SqlCommand cmd = null;
            string superUser = string.Empty;

            try
            {
                this.SetConnectionString(this.GetDatabase(null));
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetSuperUser());
                superUser = this.ExecuteScalar<string>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return superUser;
        }

        /// <summary>
        /// With treatZeroAsAll set, code 0 returns LocalResources.AllRecords without any query.
        /// (type, 0, true) gives that label, while (type, 0, false) looks up code 0 like any other
        /// code.
        /// </summary>
        private string GetMasterName(byte type, long code, bool treatZeroAsAll)
        {
            return treatZeroAsAll && code == 0 ? LocalResources.AllRecords : GetMasterName(type, code);
        }

        /// <summary>
        /// Queries whatever database the live connection currently names, so the caller must have
        /// selected it beforehand.
        /// </summary>
        private string GetMasterName(byte type, long code)
        {
            SqlCommand cmd = null;
            string name = string.Empty;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetMasterName());
                base.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                base.AddInParameter(cmd, "@code", SqlDbType.Int, code);

                name = this.ExecuteScalar<string>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return name;
        }

        /// <summary>
        /// Looks a master up by type and name and returns the code read through
        /// ExecuteScalar&lt;int&gt;, widened to long.
        /// </summary>
        private long GetMasterCode(byte type, string name)
        {
            SqlCommand cmd = null;
            long code = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetMasterCode());
                base.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                base.AddInParameter(cmd, "@name", SqlDbType.VarChar, name);

                code = this.ExecuteScalar<int>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return code;
        }

        /// <summary>
        /// Existence is judged only by whether the reader returns any row, not by the content of
        /// that row.
        /// </summary>
        private bool IsMasterExist(byte type, long code)
        {
            SqlCommand cmd = null;
            bool isExists = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsMasterExist());
                base.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                base.AddInParameter(cmd, "@code", SqlDbType.Int, code);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    isExists = dr.HasRows;
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return isExists;
        }

        /// <summary>
        /// Name-based counterpart of the code lookup, with the same rule that any returned row
        /// means the master exists.
        /// </summary>
        private bool IsMasterExist(byte type, string name)
        {
            SqlCommand cmd = null;
            bool isExists = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsMasterExistByName());
                base.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                base.AddInParameter(cmd, "@name", SqlDbType.VarChar, name);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    isExists = dr.HasRows;
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return isExists;
        }

        /// <summary>
        /// The loop keeps the Code of the final row, so the query's row order decides which value
        /// is used. One is then added: a last code of 412 gives 413, and no rows gives 1.
        /// </summary>
        private long GetNextMasterCode()
        {
            SqlCommand cmd = null;
            long code = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetLastMasterCode());
                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        code = this.GetValue<int>(dr, "Code");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return code + 1;
        }

        /// <summary>
        /// Returns the L3 column of the last row for the given user, or 0 when the query returns no
        /// row.
        /// </summary>
        private long GetMasterSeriesGroupCode(string username)
        {
            SqlCommand cmd = null;
            long code = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetMasterSeriesGroupCode());
                base.AddInParameter(cmd, "@username", SqlDbType.VarChar, username);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        code = this.GetValue<int>(dr, "L3");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return code;
        }

        /// <summary>
        /// Same pattern as the master series lookup but reads column L2, returning 0 when there is
        /// no row.
        /// </summary>
        private long GetVouchrerSeriesGroupCode(string username)
        {
            SqlCommand cmd = null;
            long code = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GeVoucherSeriesGroupCode());
                base.AddInParameter(cmd, "@username", SqlDbType.VarChar, username);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        code = this.GetValue<int>(dr, "L2");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return code;
        }

        /// <summary>
        /// Only DSUnitType.Main takes the main-unit query; every other unit type takes the
        /// alternate one.
        /// </summary>
        private string GetUnitName(long itemCode, DSUnitType unitType)
        {
            return unitType == DSUnitType.Main ? GetUnitNameMain(itemCode) : GetUnitNameAlt(itemCode);
        }

        private string GetUnitNameMain(long itemCode)
        {
            SqlCommand cmd = null;
            string unitName = string.Empty;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetUnitNameMain());
                base.AddInParameter(cmd, "@itemCode", SqlDbType.Int, itemCode);
                unitName = this.ExecuteScalar<string>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return unitName;
        }

        private string GetUnitNameAlt(long itemCode)
        {
            SqlCommand cmd = null;
            string unitName = string.Empty;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetUnitNameAlt());
                base.AddInParameter(cmd, "@itemCode", SqlDbType.Int, itemCode);
                unitName = this.ExecuteScalar<string>(cmd);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return unitName;
        }

        /// <summary>
        /// Dispatches on unit type by the same rule as GetUnitName: Main goes to the main query and
        /// anything else to the alternate query.
        /// </summary>
        private double GetItemClosingStock(long godownCode, long code, DateTime date, DSUnitType unitType)
        {
            return unitType == DSUnitType.Main ? GetItemClosingStockMain(godownCode, code, date) : GetItemClosingStockAlt(godownCode, code, date);
        }

        /// <summary>
        /// Sums ClosingStock over every returned row, so stock spread across several rows adds up;
        /// for example, rows of 10.5 and 4 give 14.5, and no rows gives 0.
        /// </summary>
        private double GetItemClosingStockMain(long godownCode, long code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingStock = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockMain());
                base.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
                base.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                base.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        closingStock = closingStock + this.GetValue<double>(dr, "ClosingStock");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return closingStock;
        }

        /// <summary>
        /// Alternate-unit counterpart, summing ClosingStock over the rows in the same way.
        /// </summary>
        private double GetItemClosingStockAlt(long godownCode, long code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingStock = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockAlt());
                base.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
                base.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                base.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        closingStock = closingStock + this.GetValue<double>(dr, "ClosingStock");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return closingStock;
        }

        /// <summary>
        /// Overload that builds its command on the caller's transaction, so the stock read runs
        /// inside that transaction.
        /// </summary>
        private double GetItemClosingStock(SqlCommand cmd, SqlTransaction trans, long godownCode, long code, DateTime date, DSUnitType unitType)
        {
            return unitType == DSUnitType.Main ? GetItemClosingStockMain(cmd, trans, godownCode, code, date) : GetItemClosingStockAlt(cmd, trans, godownCode, code, date);
        }

        /// <summary>
        /// Unlike the standalone overload there is no try/finally here, so an exception goes
        /// straight to the caller, whose transaction handling decides what follows.
        /// </summary>
        private double GetItemClosingStockMain(SqlCommand cmd, SqlTransaction trans, long godownCode, long code, DateTime date)
        {
            double closingStock = 0;

            cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockMain(), trans);
            base.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
            base.AddInParameter(cmd, "@code", SqlDbType.Int, code);
            base.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

            using (SqlDataReader dr = this.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    closingStock = closingStock + this.GetValue<double>(dr, "ClosingStock");
                }
            }

            return closingStock;
        }

        /// <summary>
        /// Same summing as the main-unit version, run under the caller's transaction.
        /// </summary>
        private double GetItemClosingStockAlt(SqlCommand cmd, SqlTransaction trans, long godownCode, long code, DateTime date)
        {
            double closingStock = 0;

            cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockAlt(), trans);
            base.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
            base.AddInParameter(cmd, "@code", SqlDbType.Int, code);
            base.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

            using (SqlDataReader dr = this.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    closingStock = closingStock + this.GetValue<double>(dr, "ClosingStock");
                }
            }

            return closingStock;
        }

        /// <summary>
        /// Sums ClosingBalance across all rows returned for the account up to the given date,
        /// giving 0 when there are none.
        /// </summary>
        private double GetAccountClosingBalanceMain(long code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingBalance = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetAccountClosingBalanceMain());
                base.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                base.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        closingBalance = closingBalance + this.GetValue<double>(dr, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return closingBalance;
        }

        /// <summary>
        /// Counterpart to the main balance using the alternate query, summed the same way.
        /// </summary>
        private double GetAccountClosingBalanceAlt(long code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingBalance = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetAccountClosingBalanceAlt());
                base.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                base.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        closingBalance = closingBalance + this.GetValue<double>(dr, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return closingBalance;
        }

        #region Configurations
        /// <summary>
        /// Reads the configuration record chosen by recType into a new object. With no rows the
        /// object keeps its defaults; with several rows the last row wins.
        /// </summary>
        BusyConfiguration GetCompanyConfiguration(int recType = 5)
        {
            SqlCommand cmd = null;
            BusyConfiguration busyDSS = null;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetCompanyConfiguration());
                base.AddInParameter(cmd, "@recType", SqlDbType.SmallInt, recType);

                using (SqlDataReader dr = this.ExecuteReader(cmd))
                {
                    busyDSS = new BusyConfiguration();

                    while (dr.Read())
                    {
                        busyDSS.B3 = this.GetValue<bool>(dr, "B3");
                        busyDSS.B8 = this.GetValue<bool>(dr, "B8");
                        busyDSS.B9 = this.GetValue<bool>(dr, "B9");
                        busyDSS.B10 = this.GetValue<bool>(dr, "B10");
                        busyDSS.B14 = this.GetValue<bool>(dr, "B14");
                        busyDSS.B15 = this.GetValue<bool>(dr, "B15");
                        busyDSS.B22 = this.GetValue<bool>(dr, "B22");
                        busyDSS.B26 = this.GetValue<bool>(dr, "B26");
                        busyDSS.B32 = this.GetValue<bool>(dr, "B32");
                        busyDSS.B47 = this.GetValue<bool>(dr, "B47");
                        busyDSS.B54 = this.GetValue<bool>(dr, "B54");
                        busyDSS.B55 = this.GetValue<bool>(dr, "B55");
                        busyDSS.B68 = this.GetValue<bool>(dr, "B68");
                        busyDSS.B69 = this.GetValue<bool>(dr, "B69");
                        // This flag is stored inverted: a true column value becomes false on the
                        // object, and a false value becomes true.
                        busyDSS.B78 = !this.GetValue<bool>(dr, "B78");
                        busyDSS.B81 = this.GetValue<bool>(dr, "B81");
                        busyDSS.B86 = this.GetValue<bool>(dr, "B86");
                        busyDSS.B94 = this.GetValue<bool>(dr, "B94");
                        busyDSS.B112 = this.GetValue<bool>(dr, "B112");
                        busyDSS.B116 = this.GetValue<bool>(dr, "B116");
                        busyDSS.B117 = this.GetValue<bool>(dr, "B117");
                        busyDSS.B121 = this.GetValue<bool>(dr, "B121");
                        busyDSS.B136 = this.GetValue<bool>(dr, "B136");
                        busyDSS.C1 = this.GetValue<string>(dr, "C1");
                        busyDSS.C21 = this.GetValue<string>(dr, "C21");
                        busyDSS.I1 = this.GetValue<short>(dr, "I1");
                        busyDSS.I3 = this.GetValue<short>(dr, "I3");
                        busyDSS.I9 = this.GetValue<short>(dr, "I9");
                        busyDSS.I13 = this.GetValue<short>(dr, "I13");
                        busyDSS.I15 = this.GetValue<short>(dr, "I15");
                        busyDSS.I21 = this.GetValue<short>(dr, "I21");
                        busyDSS.I22 = this.GetValue<short>(dr, "I22");
                        busyDSS.I24 = this.GetValue<short>(dr, "I24");
                        busyDSS.PricingMode = this.GetValue<short>(dr, "PricingMode");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return busyDSS;
        }

        #endregion
        #endregion

    }
}
