/*
 * Reads company details, financial-year dates, master records, unit names and item closing stock
 * from per-company SQL Server databases, and brings those databases' schema up to date. All
 * queries run through the inherited ConnectionString, which SetConnectionString rebuilds from a
 * template, the stored credentials and a database name, so this is state shared by every method.
 * Some methods pick their database first, while others, such as the master and stock lookups, run
 * against whichever database was selected last. The constructor loads the company from its base
 * database and then its version from the database for the current financial year. That load has to
 * happen before any method that calls the parameterless GetDatabase.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Tally;
using Zalviria.Win.Core;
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
        /// Set on the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool disposed = false;
        private string VOUCHER_IMAGE_NAME = "{0}{1}.jpg";
        private List<long> tempParentCodes = null;
        private IList<EDSMasterLite> tempAccountCodes = null;
        private IList<EDSMasterLite> tempItemCodes = null;
        #region Internal Properties

        /// <summary>
        /// Holds a format template with four placeholders (server, user, password, database), not a
        /// usable connection string, and SetConnectionString fills it in.
        /// </summary>
        private string ConnectionString { get; set; }
        private string SqlServer { get; set; }
        private string SqlUsername { get; set; }
        private string SqlPassword { get; set; }
        /// <summary>
        /// Fixed in the constructor and used as the first part of every per-company database name
        /// built by GetDatabase.
        /// </summary>
        private string DatabasePrefix { get; set; }
        /// <summary>
        /// Null when the constructor gets an empty or whitespace company code, and then any call to
        /// the parameterless GetDatabase throws a NullReferenceException.
        /// </summary>
        private EDSCompany Company { get; set; }

        #endregion

        #region Constructor and Destructor

        public BusyServiceForSqlServer(string databaseStore)
            : this(databaseStore, string.Empty) { }

        /// <summary>
        /// databaseStore must hold at least three semicolon-separated parts: server, user name and
        /// password, in that order. Fewer parts throw IndexOutOfRangeException, and extra parts are
        /// ignored.
        /// </summary>
        public BusyServiceForSqlServer(string databaseStore, string companyCode)
        {
            string[] data = databaseStore.Split(';');

            SqlServer = data[0];
            SqlUsername = data[1];
            SqlPassword = data[2];
            DatabasePrefix = "Busy";

            ConnectionString = "Server={0}; UID={1}; PWD={2}; Database={3}; Pooling=false;";
            // GetCompanyInfo must run before GetCompanyVersion because GetFinancialYear reads
            // Company.Code. The version found there replaces the one GetCompanyInfo read from the
            // base database.
            Company = string.IsNullOrWhiteSpace(companyCode) ? null : GetCompanyInfo(companyCode);
            if (Company != null)
                Company.Version = GetCompanyVersion(companyCode);
        }

        /// <summary>
        /// Only records that disposal happened, and the disposing branch releases nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                this.disposed = true;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Uses the loaded company's code, so it needs a non-null Company.
        /// </summary>
        private string GetDatabase(short? financialYear = null)
        {
            return GetDatabase(Company.Code, financialYear);
        }

        /// <summary>
        /// With no year the name is the prefix, the code and "_db". With a year, "_db1" and the
        /// year follow the code. For example, code C1 and year 2023 give the prefix followed by
        /// C1_db12023.
        /// </summary>
        private string GetDatabase(string companyCode, short? financialYear)
        {
            string database = string.Empty;
            if (financialYear == null)
                database = string.Format("{0}{1}_db", DatabasePrefix, companyCode);
            else
                database = string.Format("{0}{1}_db1{2}", DatabasePrefix, companyCode, financialYear);

            return database;
        }

        /// <summary>
        /// Runs on the database currently set in the connection string. Any non-zero scalar counts
        /// as existing, and zero means it does not exist.
        /// </summary>
        private bool IsDatabaseExists(string dataBase)
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetDatabase(dataBase));
                result = ExecuteScalar<int>(command) == 0 ? false : true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Every later command opens against this database until another call changes it, so
        /// callers must switch before querying a different database.
        /// </summary>
        private void SetConnectionString(string database)
        {
            base.ConnectionString = string.Format(this.ConnectionString,
                                            this.SqlServer, this.SqlUsername, this.SqlPassword, database);
        }

        /// <summary>
        /// Runs a probe query and reports an upgrade as needed when the probe throws for any
        /// reason, including a lost connection. A probe that succeeds means no upgrade. The seven
        /// methods below follow the same pattern, each with its own probe.
        /// </summary>
        private bool IsUpgradeRequiredForAccountClosingBalance()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForAccountClosingBalance());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForAccountClosingBalanceCCWise()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForAccountClosingBalanceCCWise());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForItemClosingBalance()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForItemClosingBalance());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForItemClosingBalanceMCWise()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForItemClosingBalanceMCWise());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForAccountDownload()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForAccountDownload());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForItemDownload()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForItemDownload());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForMaster()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForMaster());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsUpgradeRequiredForVoucher()
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsUpgradeRequiredForVoucher());
                ExecuteQuery(command);

                result = false;
            }
            catch
            {
                result = true;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Runs on the current database. Each upgrade script runs only if its probe failed, so
        /// calling this again on an upgraded database runs only the probes.
        /// </summary>
        private void UpgradeDatabase()
        {
            SqlCommand command = null;

            try
            {
                // The steps run in a fixed order. An exception from any upgrade script stops the
                // remaining steps and reaches the caller, and the finally block still runs.
                if (IsUpgradeRequiredForAccountClosingBalance())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForAccountClosingBalance());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForAccountClosingBalanceCCWise())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForAccountClosingBalanceCCWise());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForItemClosingBalance())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForItemClosingBalance());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForItemClosingBalanceMCWise())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForItemClosingBalanceMCWise());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForAccountDownload())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForAccountDownload());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForItemDownload())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForItemDownload());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForMaster())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForMaster());
                    ExecuteQuery(command);
                }

                if (IsUpgradeRequiredForVoucher())
                {
                    command = CreateCommand(QueryHelperForSqlServer.UpgradeDatabaseForVoucher());
                    ExecuteQuery(command);
                }
            }
            finally
            {
                DropCommand(command, true);
            }
        }


        /// <summary>
        /// Works out which financial year a date falls in, labelled by the calendar year in which
        /// that financial year starts. With a stored start of 1 April, the year ends on 31 March of
        /// the next calendar year, so 10 Feb 2024 maps to 2023 and 1 May 2024 maps to 2024. With a
        /// 1 January start the date's own year is returned.
        /// </summary>
        private short GetFiscalYear(DateTime date)
        {
            short fiscalYear = 0;
            // Also switches the connection string to the company's base database as a side effect.
            DateTime financialYearStartDate = GetFinancialYearStartDate((short)date.Year);
            DateTime financialYearEndDate = financialYearStartDate.AddMonths(12).AddDays(-1);
            // The start and end years match only when the financial year runs from January to
            // December, and then no shift is needed.
            if (financialYearStartDate.Year != financialYearEndDate.Year)
            {
                if (date.Month < financialYearStartDate.Month)
                {
                    fiscalYear = (short)(date.AddYears(-1).Year);
                }
                else
                {
                    fiscalYear = (short)(date.Year);
                }
            }
            else
            {
                fiscalYear = (short)(date.Year);
            }

            return fiscalYear;
        }
        /// <summary>
        /// Reads the company's current financial year from the Master database by formatting
        /// Company.Code into the query text. It leaves the connection pointed at Master.
        /// </summary>
        private short GetFinancialYear()
        {
            SqlCommand command = null;
            short financialYear = 0;

            try
            {
                SetConnectionString("Master");

                command = CreateCommand(string.Format(QueryHelperForSqlServer.GetFinancialYear(), Company.Code));
                financialYear = this.ExecuteScalar<short>(command);
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return financialYear;
        }

        /// <summary>
        /// Takes only the month and day from the stored start date, read from the base database,
        /// and pairs them with the given year. A stored 1 April with 2025 gives 1 April 2025.
        /// </summary>
        private DateTime GetFinancialYearStartDate(short financialYear)
        {
            SqlCommand command = null;
            DateTime financialYearStartDate = DateTime.MinValue;

            try
            {
                SetConnectionString(GetDatabase(null));

                command = CreateCommand(QueryHelperForSqlServer.GetFinancialYearStartDate());
                financialYearStartDate = this.ExecuteScalar<DateTime>(command);

                // A stored day that the given year lacks (29 February in a non-leap year) makes
                // this constructor throw ArgumentOutOfRangeException.
                financialYearStartDate = new DateTime(financialYear, financialYearStartDate.Month, financialYearStartDate.Day);
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return financialYearStartDate;
        }

        /// <summary>
        /// Goes forward twelve months and back one day. A start of 1 April 2023 gives 2 April? No:
        /// it moves to 1 April 2024 and then to 31 March 2024.
        /// </summary>
        private DateTime GetFinancialYearEndDate(DateTime financialYearStartDate)
        {
            DateTime financialYearEndDate = financialYearStartDate.AddMonths(12).AddDays(-1);
            return financialYearEndDate;
        }

        /// <summary>
        /// Returns the stored start date exactly as held, year included, unlike
        /// GetFinancialYearStartDate, which replaces the year.
        /// </summary>
        private DateTime GetBeginningYear()
        {
            SqlCommand command = null;
            DateTime financialYearStartDate = DateTime.MinValue;

            try
            {
                SetConnectionString(GetDatabase(null));

                command = CreateCommand(QueryHelperForSqlServer.GetFinancialYearStartDate());
                financialYearStartDate = this.ExecuteScalar<DateTime>(command);
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return financialYearStartDate;
        }

        /// <summary>
        /// Reads from the base database for the given code. It does not use Company, so the
        /// constructor can call it before Company is set.
        /// </summary>
        private EDSCompany GetCompanyInfo(string code)
        {
            SqlCommand command = null;
            EDSCompany company = null;

            try
            {
                SetConnectionString(GetDatabase(code, null));

                command = CreateCommand(QueryHelperForSqlServer.GetCompanyInfo());

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    // A company object is returned even when the query gives no rows, with only
                    // Code filled in. If there are several rows, the last row's values win.
                    company = new EDSCompany();
                    while (reader.Read())
                    {
                        company.Name = GetValue<string>(reader, "Name");
                        company.Print = GetValue<string>(reader, "Print");
                        company.Version = GetValue<string>(reader, "Version");
                        company.GSTIN = GetValue<string>(reader, "GSTNo");
                        company.Email = GetValue<string>(reader, "Email");
                        company.Mobile = GetValue<string>(reader, "Mobile");
                        company.Address = GetValue<string>(reader, "Address");
                    }

                    company.Code = code;
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return company;
        }

        /// <summary>
        /// Looks up the version in the database for the company's current financial year.
        /// </summary>
        private string GetCompanyVersion(string code)
        {
            SqlCommand command = null;
            string version = string.Empty;

            try
            {
                // GetFinancialYear runs first as an argument and points the connection at Master.
                // The connection then switches to the year database, so the connection is left
                // there afterwards.
                SetConnectionString(GetDatabase(code, GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.GetCompanyVersion());

                version = ExecuteScalar<string>(command);
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return version;
        }

        /// <summary>
        /// Reads a user name from the company's base database and leaves the connection pointed
        /// there.
        /// </summary>
        private string GetSuperUser()
        {
            SqlCommand command = null;
            string user = string.Empty;

            try
            {
                SetConnectionString(GetDatabase(null));

                command = CreateCommand(QueryHelperForSqlServer.GetSuperUser());

                user = ExecuteScalar<string>(command);
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return user;
        }

        /// <summary>
        /// Collects every descendant group code of groupCode, depth-first: each child is followed
        /// by its own descendants. groupCode itself is included only if the query returns it. For
        /// children 11 and 12 where 11 has child 13, the result is 11, 13, 12.
        /// </summary>
        private List<long> GetChildGroups(long groupCode, byte groupType)
        {
            SqlCommand command = null;
            List<long> result = new List<long>();

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetChildGroups());

                AddInParameter(command, "@type", SqlDbType.SmallInt, (int)groupType);
                AddInParameter(command, "@code", SqlDbType.Int, groupCode);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        long code = GetValue<long>(reader, "Code");
                        result.Add(code);

                        // Recurses once for each child row while this reader is still open. Union
                        // drops codes already collected, so a group reached twice appears once.
                        List<long> childGroups = GetChildGroups(code, groupType);
                        result = result.Union(childGroups).ToList();
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// A zero code with treatZeroAsAll returns the localized all-records text without querying,
        /// and any other case looks up the name.
        /// </summary>
        private string GetMasterName(byte type, long code, bool treatZeroAsAll)
        {
            return (treatZeroAsAll && code == 0) ? LocalResources.AllRecords : GetMasterName(type, code);
        }

        private string GetMasterName(byte type, long code)
        {
            SqlCommand command = null;
            string result = string.Empty;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetMasterName());

                AddInParameter(command, "@type", SqlDbType.SmallInt, type);
                AddInParameter(command, "@code", SqlDbType.Int, code);

                result = ExecuteScalar<string>(command);
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// The scalar is read as int and widened to long, so the codes handled here stay within int
        /// range.
        /// </summary>
        private long GetMasterCode(byte type, string name)
        {
            SqlCommand command = null;
            long result = 0;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetMasterCode());

                AddInParameter(command, "@type", SqlDbType.SmallInt, type);
                AddInParameter(command, "@name", SqlDbType.VarChar, name);

                result = ExecuteScalar<int>(command);
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// A master exists when the query returns at least one row, whatever the row holds.
        /// </summary>
        private bool IsMasterExist(byte type, long code)
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsMasterExist());
                AddInParameter(command, "@type", SqlDbType.SmallInt, type);
                AddInParameter(command, "@code", SqlDbType.Int, code);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    result = reader.HasRows;
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private bool IsMasterExist(byte type, string name)
        {
            SqlCommand command = null;
            bool result = false;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.IsMasterExistByName());
                AddInParameter(command, "@type", SqlDbType.SmallInt, type);
                AddInParameter(command, "@name", SqlDbType.VarChar, name);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    result = reader.HasRows;
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }
        /// <summary>
        /// Keeps the Code of the last row read, so the result depends on the query's row order.
        /// With no rows the method returns 1, and with a last code of 57 it returns 58.
        /// </summary>
        private long GetNextMasterCode()
        {
            SqlCommand command = null;
            long result = 0;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetLastMasterCode());

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        result = GetValue<int>(reader, "Code");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result + 1;
        }

        /// <summary>
        /// Returns L3 from the last row for the user, or 0 when the user has no row.
        /// </summary>
        private long GetMasterSeriesGroupCode(string username)
        {
            SqlCommand command = null;
            long masterSeriesCode = 0;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetMasterSeriesGroupCode());
                AddInParameter(command, "@username", SqlDbType.VarChar, username);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        masterSeriesCode = GetValue<int>(reader, "L3");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return masterSeriesCode;
        }

        /// <summary>
        /// Same as the master series lookup but reads L2, again from the last row, with 0 for no
        /// rows.
        /// </summary>
        private long GetVouchrerSeriesGroupCode(string username)
        {
            SqlCommand command = null;
            long masterSeriesCode = 0;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GeVoucherSeriesGroupCode());
                AddInParameter(command, "@username", SqlDbType.VarChar, username);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        masterSeriesCode = GetValue<int>(reader, "L2");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return masterSeriesCode;
        }

        /// <summary>
        /// Only an underlying value of 0 picks the main unit, and any other unit type value picks
        /// the alternate unit.
        /// </summary>
        private string GetUnitName(long itemCode, DSUnitType unitType)
        {
            return (byte)unitType == 0 ? GetUnitNameMain(itemCode) : GetUnitNameAlt(itemCode);
        }
        private string GetUnitNameMain(long itemCode)
        {
            SqlCommand command = null;
            string result = string.Empty;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetUnitNameMain());
                AddInParameter(command, "@itemCode", SqlDbType.Int, itemCode);

                result = ExecuteScalar<string>(command);
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        private string GetUnitNameAlt(long itemCode)
        {
            SqlCommand command = null;
            string result = string.Empty;

            try
            {
                command = CreateCommand(QueryHelperForSqlServer.GetUnitNameAlt());
                AddInParameter(command, "@itemCode", SqlDbType.Int, itemCode);

                result = ExecuteScalar<string>(command);
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Chooses between the two lookups with the same rule as GetUnitName: byte value 0 means
        /// main, anything else means alternate.
        /// </summary>
        private double GetItemClosingStock(long godownCode, long code, DateTime date, DSUnitType unitType)
        {
            return (byte)unitType == 0 ? GetItemClosingStockMain(godownCode, code, date) : GetItemClosingStockAlt(godownCode, code, date);
        }

        /// <summary>
        /// Closing stock for an item as of the given date, in the main unit.
        /// </summary>
        private double GetItemClosingStockMain(long godownCode, long code, DateTime date)
        {
            SqlCommand command = null;
            double result = 0;

            try
            {
                // A godownCode of 0 or less leaves the godown filter out of the SQL text; SQL Server
                // binds by name, so @godownCode is bound either way.
                command = CreateCommand(QueryHelperForSqlServer.GetItemClosingStockMain(godownCode));
                AddInParameter(command, "@godownCode", SqlDbType.Int, godownCode);
                AddInParameter(command, "@code", SqlDbType.Int, code);
                AddInParameter(command, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Adds ClosingStock over all returned rows, for example across godowns
                        // when no godown filter applies. With no rows the result is 0.
                        result += GetValue<double>(reader, "ClosingStock");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }
        #endregion
    }
}
