/*
 * Reads a company's data from a password-protected Jet/Access database kept in a per-company
 * folder under a data directory. The constructor fills in the connection template and loads the
 * company record. GetDatabase builds the file path for the company's base database or for one
 * financial year, and SetConnectionString points the base class at that file. The query helpers
 * create a command, run it, and drop it in a finally block. Most helpers query whatever connection
 * was set last, so the caller must set the right database first. UpgradeDatabase runs each probe
 * query and applies the matching upgrade query wherever the probe fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.OleDb;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Fields
        /// <summary>
        /// Set once Dispose has run, so a repeated call does nothing further.
        /// </summary>
        private Boolean disposed = false;
        /// <summary>
        /// Composite format for an image file name that joins its two arguments with no separator
        /// and adds .jpg; for example, A and 7 give A7.jpg.
        /// </summary>
        private String VOUCHER_IMAGE_NAME = "{0}{1}.jpg";
        /// <summary>
        /// Working lists that start as null.
        /// </summary>
        private List<Int64> tempParentCodes = null;
        private IList<EDSMasterLite> tempAccountCodes = null;
        private IList<EDSMasterLite> tempItemCodes = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes an empty company code, which the main constructor treats as no company, so
        /// Company stays null and any path that reads Company.Code throws.
        /// </summary>
        public BusyServiceForAccess(string databaseStore) :
            this(databaseStore, string.Empty)
        { }
        /// <summary>
        /// DataDirectory and the connection template must be set before GetCompanyInfo runs,
        /// because it calls GetDatabase and SetConnectionString; a whitespace-only code counts as
        /// none.
        /// </summary>
        public BusyServiceForAccess(string databaseStore, string companyCode)
        {
            this.DataDirectory = databaseStore;

            // Template whose {0} is replaced with a database file path by SetConnectionString; it
            // is never used as a live connection string itself.
            this.ConnectionString = "Data Source={0}; Jet OLEDB:Database Password=<database-password>; Provider=Microsoft.Jet.OLEDB.4.0;";

            this.Company = string.IsNullOrWhiteSpace(companyCode) ? null : this.GetCompanyInfo(companyCode);
            // Company must already be assigned here, because GetCompanyVersion calls
            // GetFinancialYear, which reads Company.Code. This replaces the Version read from the
            // base database with the one stored in the latest financial-year database.
            if (this.Company != null) this.Company.Version = this.GetCompanyVersion(companyCode);
        }

        /// <summary>
        /// Only records that disposal happened; the disposing branch releases nothing.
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

        #region Properties
        /// <summary>
        /// Hides the base member; this one holds the template, while base.ConnectionString holds
        /// the live string written by SetConnectionString.
        /// </summary>
        private String ConnectionString { get; set; }

        /// <summary>
        /// Root folder holding one subfolder per company code; GetDatabase and GetFinancialYear
        /// append a trailing backslash to it in place.
        /// </summary>
        private String DataDirectory { get; set; }

        /// <summary>
        /// Null when no company code was given to the constructor.
        /// </summary>
        private EDSCompany Company { get; set; }

        #endregion

        #region Methods

        #region Plumbing Methods
        /// <summary>
        /// Uses the loaded company's code, so Company must not be null.
        /// </summary>
        private String GetDatabase(Int16? financialYear = null)
        {
            return this.GetDatabase(this.Company.Code, financialYear);
        }
        /// <summary>
        /// With DataDirectory D:\Data and code C1, a null year gives D:\Data\C1\db.mdb and year
        /// 2024 gives D:\Data\C1\db12024.mdb. If that .mdb file is missing, the path is returned
        /// with .bds instead, without checking that the .bds file exists.
        /// </summary>
        private String GetDatabase(String companyCode, Int16? financialYear = null)
        {
            String db = String.Empty;
            
            // Normalising the folder here keeps the format strings below from running the folder
            // and company code together.
            if (!this.DataDirectory.EndsWith("\\")) this.DataDirectory += "\\";

            if (financialYear == null)
                db = String.Format("{0}{1}\\db.mdb", this.DataDirectory, companyCode);
            else
                db = String.Format("{0}{1}\\db1{2}.mdb", this.DataDirectory, companyCode, financialYear);

            if (!File.Exists(db))
            {
                // Replace acts on every ".mdb" in the whole path string, not only the extension.
                db = db.Replace(".mdb", ".bds");
            }
            return db;
        }

        /// <summary>
        /// Every later CreateCommand uses base.ConnectionString, so this must run before the
        /// queries meant for that database.
        /// </summary>
        private void SetConnectionString(String database)
        {
            base.ConnectionString = String.Format(this.ConnectionString, database);
        }

        /// <summary>
        /// Runs a probe query on the current connection: success means no upgrade, and any
        /// exception, whatever its cause, is read as an upgrade being needed.
        /// </summary>
        private Boolean IsUpgradeRequiredForAccountClosingBalance()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForAccountClosingBalance());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Same probe-by-failure test as above, using the probe query for the cost-centre-wise
        /// account closing balance.
        /// </summary>
        private Boolean IsUpgradeRequiredForAccountClosingBalanceCCWise()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForAccountClosingBalanceCCWise());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Probe-by-failure test using the probe query for the item closing balance; a thrown
        /// exception returns true.
        /// </summary>
        private Boolean IsUpgradeRequiredForItemClosingBalance()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForItemClosingBalance());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Probe-by-failure test using the probe query for the item closing balance by the MC
        /// split.
        /// </summary>
        private Boolean IsUpgradeRequiredForItemClosingBalanceMCWise()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForItemClosingBalanceMCWise());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Probe-by-failure test using the account download probe query.
        /// </summary>
        private Boolean IsUpgradeRequiredForAccountDownload()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForAccountDownload());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Probe-by-failure test using the item download probe query.
        /// </summary>
        private Boolean IsUpgradeRequiredForItemDownload()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForItemDownload());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Probe-by-failure test using the master probe query.
        /// </summary>
        private Boolean IsUpgradeRequiredForMaster()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForMaster());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }
        /// <summary>
        /// Probe-by-failure test using the voucher probe query.
        /// </summary>
        private Boolean IsUpgradeRequiredForVoucher()
        {
            OleDbCommand cmd = null;
            Boolean IsUpgradeRequired = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsUpgradeRequiredForVoucher());
                this.ExecuteQuery(cmd);
                IsUpgradeRequired = false;
            }
            catch
            {
                IsUpgradeRequired = true;
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return IsUpgradeRequired;
        }

        /// <summary>
        /// Runs the eight probe/upgrade pairs in fixed order on the current connection, so the
        /// caller must set the target database first. There is no catch, so an exception from an
        /// upgrade query stops the remaining steps and reaches the caller.
        /// </summary>
        private void UpgradeDatabase()
        {
            OleDbCommand cmd = null;

            try
            {
                if (this.IsUpgradeRequiredForAccountClosingBalance())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForAccountClosingBalance());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForAccountClosingBalanceCCWise())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForAccountClosingBalanceCCWise());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForItemClosingBalance())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForItemClosingBalance());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForItemClosingBalanceMCWise())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForItemClosingBalanceMCWise());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForAccountDownload())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForAccountDownload());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForItemDownload())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForItemDownload());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForMaster())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForMaster());
                    this.ExecuteQuery(cmd);
                }

                if (this.IsUpgradeRequiredForVoucher())
                {
                    cmd = this.CreateCommand(QueryHelperForAccess.UpgradeDatabaseForVoucher());
                    this.ExecuteQuery(cmd);
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
        }
		
		
        /// <summary>
        /// With a stored start of 1 April and a date of 10 Feb 2024, the start is 2024-04-01 and
        /// the end is 2025-03-31. Those years differ and February is before April, so the result is
        /// 2023. When the stored start is 1 January, the start and end fall in the same year and
        /// the date's own year is returned. This resets the connection to the base database through
        /// GetFinancialYearStartDate.
        /// </summary>
        private Int16 GetFiscalYear(DateTime date)
        {
            Int16 fy = 0;

            DateTime fyStart = this.GetFinancialYearStartDate((Int16)date.Year);
            DateTime fyEnd = fyStart.AddMonths(12).AddDays(-1);

            if (fyStart.Year != fyEnd.Year && date.Month < fyStart.Month)
            {
                fy = (Int16)(date.AddYears(-1).Year);
            }
            else
            {
                fy = (Int16)date.Year;
            }

            return fy;
        }
        /// <summary>
        /// Scans the company folder for db1 plus four characters. It looks for .bds files only when
        /// no .mdb file matches, and returns the largest year found, or 0 when none is found.
        /// </summary>
        private Int16 GetFinancialYear()
        {
            Int16 fy = 0;
            Int16 maxFY = 0;


            if (!this.DataDirectory.EndsWith(@"\")) this.DataDirectory += @"\";
            String folder = String.Format(@"{0}{1}", this.DataDirectory, this.Company.Code);
            // GetFiles throws if the company folder does not exist.
            String[] dbFileNames = Directory.GetFiles(folder, "db1????.mdb");

            if (dbFileNames == null || dbFileNames.Count() == 0)
            {
                dbFileNames = Directory.GetFiles(folder, "db1????.bds");
            }

            foreach (String dbFileName in dbFileNames)
            {
                String fileName = Path.GetFileNameWithoutExtension(dbFileName);

                // For db12024 the name without extension gives Substring(3, 4) = 2024; four
                // non-digit characters in that position make Convert throw a FormatException.
                fy = Convert.ToInt16(fileName.Substring(3, 4));
                if (fy > maxFY)
                {
                    maxFY = fy;
                }
            }

            fy = maxFY;

            return fy;
        }

        /// <summary>
        /// Switches the connection to the base database, replacing whatever the caller had set. It
        /// keeps the month and day of the stored start date and puts the requested year on them;
        /// for example, a stored 2019-04-01 with year 2024 gives 2024-04-01. A stored 29 February
        /// combined with a non-leap year makes the DateTime constructor throw.
        /// </summary>
        private DateTime GetFinancialYearStartDate(Int16 financialYear)
        {
            OleDbCommand cmd = null;
            DateTime startDate = DateTime.MinValue;

            try
            {
                this.SetConnectionString(this.GetDatabase(null));

                cmd = this.CreateCommand(QueryHelperForAccess.GetFinancialYearStartDate());
                startDate = this.ExecuteScalar<DateTime>(cmd);
                startDate = new DateTime(financialYear, startDate.Month, startDate.Day);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return startDate;
        }
        /// <summary>
        /// Start 2024-04-01 plus 12 months is 2025-04-01, and minus one day gives 2025-03-31.
        /// </summary>
        private DateTime GetFinancialYearEndDate(DateTime financialYearStartDate)
        {
            DateTime endDate = financialYearStartDate.AddMonths(12).AddDays(-1);

            return endDate;
        }
        /// <summary>
        /// Runs the same query as GetFinancialYearStartDate on the base database but returns the
        /// stored date unchanged, year included.
        /// </summary>
        private DateTime GetBeginningYear()
        {
            OleDbCommand cmd = null;
            DateTime startDate = DateTime.MinValue;

            try
            {
                this.SetConnectionString(this.GetDatabase(null));

                cmd = this.CreateCommand(QueryHelperForAccess.GetFinancialYearStartDate());
                startDate = this.ExecuteScalar<DateTime>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return startDate;
        }

        /// <summary>
        /// Leaves the connection on the company's base database. A company object is created even
        /// when no row comes back, so the result is not null unless a call throws. With several
        /// rows, the last row's values remain, and Code is always taken from the argument.
        /// </summary>
        private EDSCompany GetCompanyInfo(String code)
        {
            OleDbCommand cmd = null;
            EDSCompany company = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(code, null));

                cmd = this.CreateCommand(QueryHelperForAccess.GetCompanyInfo());

                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    company = new EDSCompany();

                    while (rdr.Read())
                    {
                        company.Name = this.GetValue<String>(rdr, "Name");
                        company.Print = this.GetValue<String>(rdr, "Print");
                        company.Version = this.GetValue<String>(rdr, "Version");
                        company.GSTIN = this.GetValue<String>(rdr, "GSTNo");
                        company.Email = this.GetValue<String>(rdr, "Email");
                        company.Mobile = this.GetValue<String>(rdr, "Mobile");
                        company.Address = this.GetValue<String>(rdr, "Address");
                    }
                    company.Code = code;
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return company;
        }

        /// <summary>
        /// Points the connection at the latest financial-year database. If no year files are found,
        /// the year is 0 and the path becomes db10.mdb, or db10.bds if that .mdb file is missing.
        /// </summary>
        private String GetCompanyVersion(String code)
        {
            OleDbCommand cmd = null;
            String version = String.Empty;

            try
            {
                this.SetConnectionString(this.GetDatabase(code, this.GetFinancialYear()));

                cmd = this.CreateCommand(QueryHelperForAccess.GetCompanyVersion());
                version = this.ExecuteScalar<String>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return version;
        }

        /// <summary>
        /// Reads one value from the company's base database, which stays the current connection
        /// afterwards.
        /// </summary>
        private String GetSuperUser()
        {
            OleDbCommand cmd = null;
            String username = String.Empty;

            try
            {
                this.SetConnectionString(this.GetDatabase(null));

                cmd = this.CreateCommand(QueryHelperForAccess.GetSuperUser());
                username = this.ExecuteScalar<String>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return username;
        }

        /// <summary>
        /// Collects every descendant group code depth-first on the current connection, recursing
        /// once per child row; Union drops codes already collected. A cycle in the group data would
        /// recurse without end.
        /// </summary>
        private List<Int64> GetChildGroups(Int64 groupCode, Byte groupType)
        {
            OleDbCommand cmd = null;
            List<Int64> codes = new List<long>();

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetChildGroups());
                // The group type is widened to Int32 for the SmallInt parameter; OLE DB binds
                // parameters by position, so this order must match the query's placeholders.
                this.AddInParameter(cmd, "@type", OleDbType.SmallInt, (Int32)groupType);
                this.AddInParameter(cmd, "@code", OleDbType.Integer, groupCode);

                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        Int64 code = this.GetValue<Int64>(rdr, "Code");
                        codes.Add(code);

                        List<Int64> cds = this.GetChildGroups(code, groupType);
                        codes = codes.Union(cds).ToList();
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return codes;
        }

        /// <summary>
        /// When treatZeroAsAll is set, code 0 returns the shared all-records text without a query;
        /// otherwise the name is looked up.
        /// </summary>
        private String GetMasterName(Byte type, Int64 code, Boolean treatZeroAsAll)
        {
            return (treatZeroAsAll && code == 0) ? LocalResources.AllRecords : this.GetMasterName(type, code);
        }
        /// <summary>
        /// Looks up a master's name by type and code on the current connection.
        /// </summary>
        private String GetMasterName(Byte type, Int64 code)
        {
            OleDbCommand cmd = null;
            String name = String.Empty;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetMasterName());
                this.AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                this.AddInParameter(cmd, "@code", OleDbType.Integer, code);
                name = this.ExecuteScalar<String>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return name;
        }
        /// <summary>
        /// Reads the code as Int32 and widens it to Int64 on return.
        /// </summary>
        private Int64 GetMasterCode(Byte type, String name)
        {
            OleDbCommand cmd = null;
            Int64 code = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetMasterCode());
                this.AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                this.AddInParameter(cmd, "@name", OleDbType.VarChar, name);
                code = this.ExecuteScalar<Int32>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return code;
        }

        /// <summary>
        /// Checks HasRows only, without reading, so any matching row counts as existing.
        /// </summary>
        private Boolean IsMasterExist(Byte type, Int64 code)
        {
            OleDbCommand cmd = null;
            Boolean exists = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsMasterExist());
                this.AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                this.AddInParameter(cmd, "@code", OleDbType.Integer, code);
                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    exists = rdr.HasRows;
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return exists;
        }
        /// <summary>
        /// Same existence test as above, matched on name instead of code.
        /// </summary>
        private Boolean IsMasterExist(Byte type, String name)
        {
            OleDbCommand cmd = null;
            Boolean exists = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.IsMasterExistByName());
                this.AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                this.AddInParameter(cmd, "@name", OleDbType.VarChar, name);
                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    exists = rdr.HasRows;
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return exists;
        }

        /// <summary>
        /// Keeps the Code of the last row read and adds one, so an empty result gives 1.
        /// </summary>
        private Int64 GetNextMasterCode()
        {
            OleDbCommand cmd = null;
            Int32 lastMasterCode = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetLastMasterCode());
                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        lastMasterCode = this.GetValue<Int32>(rdr, "Code");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return lastMasterCode + 1;
        }

        /// <summary>
        /// Returns the L3 value of the last row read for the user, or 0 when there is no row.
        /// </summary>
        private Int64 GetMasterSeriesGroupCode(String username)
        {
            OleDbCommand cmd = null;
            Int64 groupCode = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetMasterSeriesGroupCode());
                this.AddInParameter(cmd, "@username", OleDbType.VarChar, username);


                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        groupCode = this.GetValue<Int32>(rdr, "L3");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return groupCode;
        }
        /// <summary>
        /// Returns the L2 value of the last row read for the user, or 0 when there is no row.
        /// </summary>
        private Int64 GetVoucherSeriesGroupCode(String username)
        {
            OleDbCommand cmd = null;
            Int64 groupCode = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetVoucherSeriesGroupCode());
                this.AddInParameter(cmd, "@username", OleDbType.VarChar, username);


                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        groupCode = this.GetValue<Int32>(rdr, "L2");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return groupCode;
        }


        /// <summary>
        /// Any unit type other than Main takes the alternate-unit lookup.
        /// </summary>
        private String GetUnitName(Int64 itemCode, DSUnitType unitType)
        {
            return unitType == DSUnitType.Main ?
                this.GetUnitNameMain(itemCode) :
                this.GetUnitNameAlt(itemCode);
        }
        /// <summary>
        /// Returns the main unit name for an item on the current connection.
        /// </summary>
        private String GetUnitNameMain(Int64 itemCode)
        {
            OleDbCommand cmd = null;
            String unitName = String.Empty;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetUnitNameMain());
                this.AddInParameter(cmd, "@itemCode", OleDbType.Integer, itemCode);
                unitName = this.ExecuteScalar<String>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return unitName;
        }
        /// <summary>
        /// Returns the alternate unit name for an item, with the same query pattern as the main
        /// lookup.
        /// </summary>
        private String GetUnitNameAlt(Int64 itemCode)
        {
            OleDbCommand cmd = null;
            String unitName = String.Empty;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetUnitNameAlt());
                this.AddInParameter(cmd, "@itemCode", OleDbType.Integer, itemCode);
                unitName = this.ExecuteScalar<String>(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return unitName;
        }

        /// <summary>
        /// Any unit type other than Main is computed with the alternate-unit query.
        /// </summary>
        private Double GetItemClosingStock(Int64 godownCode, Int64 code, DateTime date, DSUnitType unitType)
        {
            return (unitType == DSUnitType.Main) ?
                this.GetItemClosingStockMain(godownCode, code, date) :
                this.GetItemClosingStockAlt(godownCode, code, date);
        }
        /// <summary>
        /// Adds up ClosingStock over every returned row, so no row gives 0.
        /// </summary>
        private Double GetItemClosingStockMain(Int64 godownCode, Int64 code, DateTime date)
        {
            OleDbCommand cmd = null;
            Double closingStock = 0;

            try
            {
                // A godownCode of 0 or less leaves the godown filter out of the query text;
                // a greater one is bound first.
                cmd = this.CreateCommand(QueryHelperForAccess.GetItemClosingStockMain(godownCode));
                // OLE DB binds parameters by position, so the optional godown parameter must be
                // added before the code and date to line up with the query text.
                if (godownCode > 0)
                    this.AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
                this.AddInParameter(cmd, "@code", OleDbType.Integer, code);
                this.AddInParameter(cmd, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        closingStock += this.GetValue<Double>(rdr, "ClosingStock");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return closingStock;
        }
        /// <summary>
        /// Mirrors the main-unit version with the alternate-unit query, using the same positional
        /// parameter order and summing across rows.
        /// </summary>
        private Double GetItemClosingStockAlt(Int64 godownCode, Int64 code, DateTime date)
        {
            OleDbCommand cmd = null;
            Double closingStock = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForAccess.GetItemClosingStockAlt(godownCode));
                if (godownCode > 0)
                    this.AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
                this.AddInParameter(cmd, "@code", OleDbType.Integer, code);
                this.AddInParameter(cmd, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader rdr = this.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        closingStock += this.GetValue<Double>(rdr, "ClosingStock");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return closingStock;
        }

        /// <summary>
        /// Routes to the Main or Alt overload that takes the caller's command and transaction
        /// instead of opening its own; any unit type other than Main goes to Alt.
        /// </summary>
        private Double GetItemClosingStock(OleDbCommand cmd, OleDbTransaction trans, Int64 godownCode, Int64 code, DateTime date, DSUnitType unitType)
        {
            return (unitType == DSUnitType.Main) ?
                this.GetItemClosingStockMain(cmd, trans, godownCode, code, date) :
                this.GetItemClosingStockAlt(cmd, trans, godownCode, code, date);
        }
        #endregion
        #endregion
    }
}
