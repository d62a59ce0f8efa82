/*
 * Builds Microsoft Access (Jet SQL) statements and returns them as strings. Nothing here opens a
 * connection, runs a query or keeps state, so the methods can be called in any order and the
 * caller executes the text. The first group pairs a probe query with a CREATE TABLE statement for
 * each Peddle_ table, meant to be run probe first and create only when the table is absent. The
 * rest are read queries over existing tables; some carry named @ parameters the caller must bind,
 * and some have enum or byte values written straight into the text. Each statement is joined from
 * fragments whose own leading or trailing spaces keep keywords apart, because Append inserts no
 * separator.
 */
using Zalviria.Data.Store.Enumerations;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        /// <summary>
        /// Probes for [Peddle_AccountClosingBalance] by selecting a constant from it. The statement
        /// can only run when the table exists, so whether it runs, not how many rows it returns,
        /// shows the table's state: an existing but empty table still runs and yields zero rows. It
        /// comes before UpgradeDatabaseForAccountClosingBalance, whose CREATE TABLE fails on an
        /// Access database that already has the table.
        /// </summary>
        public static string IsUpgradeRequiredForAccountClosingBalance()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_AccountClosingBalance]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Creates the account closing balance table: an account [Code], a required [Name] of at
        /// most 56 characters, two nullable DOUBLE balances and a required [LastUpdatedOn]. No
        /// primary key or index is declared, so the table itself accepts two rows with the same
        /// [Code]. The last column has no trailing comma because the closing parenthesis follows; a
        /// column added after it needs a comma on the old last line.
        /// </summary>
        public static string UpgradeDatabaseForAccountClosingBalance()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_AccountClosingBalance]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [Code] INT NOT NULL, ");
            sqlQuery.Append("       [Name] TEXT(56) NOT NULL, ");
            sqlQuery.Append("       [MainClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [AltClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [LastUpdatedOn] DATETIME NOT NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Same probe as IsUpgradeRequiredForAccountClosingBalance, aimed at
        /// [Peddle_AccountClosingBalanceCCWise]. Each table has its own probe and create pair, so
        /// one table can be added to a database that already has the others.
        /// </summary>
        public static string IsUpgradeRequiredForAccountClosingBalanceCCWise()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_AccountClosingBalanceCCWise]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Same layout as the plain account balance table plus a required [CCCode] in third place,
        /// so balances are held per pair of [Code] and [CCCode]. As there, nothing in the DDL keeps
        /// a pair unique.
        /// </summary>
        public static string UpgradeDatabaseForAccountClosingBalanceCCWise()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_AccountClosingBalanceCCWise]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [Code] INT NOT NULL, ");
            sqlQuery.Append("       [Name] TEXT(56) NOT NULL, ");
            sqlQuery.Append("       [CCCode] INT NOT NULL, ");
            sqlQuery.Append("       [MainClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [AltClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [LastUpdatedOn] DATETIME NOT NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Probe for [Peddle_ItemClosingBalance]; run it before
        /// UpgradeDatabaseForItemClosingBalance for the same reason as the account probe.
        /// </summary>
        public static string IsUpgradeRequiredForItemClosingBalance()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_ItemClosingBalance]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Column for column the same as the account closing balance table, only under the item
        /// table name, so one row mapping can read both. [Code], [Name] and [LastUpdatedOn] are
        /// required; the two balances may be null.
        /// </summary>
        public static string UpgradeDatabaseForItemClosingBalance()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_ItemClosingBalance]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [Code] INT NOT NULL, ");
            sqlQuery.Append("       [Name] TEXT(56) NOT NULL, ");
            sqlQuery.Append("       [MainClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [AltClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [LastUpdatedOn] DATETIME NOT NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Probe for [Peddle_ItemClosingBalanceMCWise], the partner of
        /// UpgradeDatabaseForItemClosingBalanceMCWise.
        /// </summary>
        public static string IsUpgradeRequiredForItemClosingBalanceMCWise()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_ItemClosingBalanceMCWise]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Item balance table with an extra required [MCCode] placed third, after [Name], in the
        /// same position [CCCode] has in the CCWise account table.
        /// </summary>
        public static string UpgradeDatabaseForItemClosingBalanceMCWise()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_ItemClosingBalanceMCWise]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [Code] INT NOT NULL, ");
            sqlQuery.Append("       [Name] TEXT(56) NOT NULL, ");
            sqlQuery.Append("       [MCCode] INT NOT NULL, ");
            sqlQuery.Append("       [MainClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [AltClosingBal] DOUBLE NULL, ");
            sqlQuery.Append("       [LastUpdatedOn] DATETIME NOT NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }
        
        /// <summary>
        /// Probe for [Peddle_AccountDownload]. Like the other probes it selects a constant, so no
        /// column list has to stay in step with the create statement.
        /// </summary>
        public static string IsUpgradeRequiredForAccountDownload()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_AccountDownload]");
            
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Creates the account download table. It starts with an AUTOINCREMENT [ID] primary key
        /// that Access fills on insert, then nullable created and edited columns (TEXT(24) for the
        /// By columns) and three required integers: [UserID], [Code] and [Stamp]. It ends with 45
        /// nullable generic columns, nine each of TEXT(255), INT, DOUBLE, BYTE and DATETIME, named
        /// S1 to S9, I1 to I9, D1 to D9, B1 to B9 and DT1 to DT9. That makes 53 columns in all. Jet
        /// BYTE holds only 0 to 255.
        /// </summary>
        public static string UpgradeDatabaseForAccountDownload()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_AccountDownload]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [ID] AUTOINCREMENT PRIMARY KEY, ");
            sqlQuery.Append("       [CreatedOn] DATETIME NULL, ");
            sqlQuery.Append("       [CreatedBy] TEXT(24) NULL, ");
            sqlQuery.Append("       [EditedOn] DATETIME NULL, ");
            sqlQuery.Append("       [EditedBy] TEXT(24) NULL, ");
            sqlQuery.Append("       [UserID] INT NOT NULL, ");
            sqlQuery.Append("       [Code] INT NOT NULL, ");
            sqlQuery.Append("       [Stamp] INT NOT NULL, ");

            sqlQuery.Append("       [S1] TEXT(255) NULL, ");
            sqlQuery.Append("       [S2] TEXT(255) NULL, ");
            sqlQuery.Append("       [S3] TEXT(255) NULL, ");
            sqlQuery.Append("       [S4] TEXT(255) NULL, ");
            sqlQuery.Append("       [S5] TEXT(255) NULL, ");
            sqlQuery.Append("       [S6] TEXT(255) NULL, ");
            sqlQuery.Append("       [S7] TEXT(255) NULL, ");
            sqlQuery.Append("       [S8] TEXT(255) NULL, ");
            sqlQuery.Append("       [S9] TEXT(255) NULL, ");

            sqlQuery.Append("       [I1] INT NULL, ");
            sqlQuery.Append("       [I2] INT NULL, ");
            sqlQuery.Append("       [I3] INT NULL, ");
            sqlQuery.Append("       [I4] INT NULL, ");
            sqlQuery.Append("       [I5] INT NULL, ");
            sqlQuery.Append("       [I6] INT NULL, ");
            sqlQuery.Append("       [I7] INT NULL, ");
            sqlQuery.Append("       [I8] INT NULL, ");
            sqlQuery.Append("       [I9] INT NULL, ");

            sqlQuery.Append("       [D1] DOUBLE NULL, ");
            sqlQuery.Append("       [D2] DOUBLE NULL, ");
            sqlQuery.Append("       [D3] DOUBLE NULL, ");
            sqlQuery.Append("       [D4] DOUBLE NULL, ");
            sqlQuery.Append("       [D5] DOUBLE NULL, ");
            sqlQuery.Append("       [D6] DOUBLE NULL, ");
            sqlQuery.Append("       [D7] DOUBLE NULL, ");
            sqlQuery.Append("       [D8] DOUBLE NULL, ");
            sqlQuery.Append("       [D9] DOUBLE NULL, ");

            sqlQuery.Append("       [B1] BYTE NULL, ");
            sqlQuery.Append("       [B2] BYTE NULL, ");
            sqlQuery.Append("       [B3] BYTE NULL, ");
            sqlQuery.Append("       [B4] BYTE NULL, ");
            sqlQuery.Append("       [B5] BYTE NULL, ");
            sqlQuery.Append("       [B6] BYTE NULL, ");
            sqlQuery.Append("       [B7] BYTE NULL, ");
            sqlQuery.Append("       [B8] BYTE NULL, ");
            sqlQuery.Append("       [B9] BYTE NULL, ");

            sqlQuery.Append("       [DT1] DATETIME NULL, ");
            sqlQuery.Append("       [DT2] DATETIME NULL, ");
            sqlQuery.Append("       [DT3] DATETIME NULL, ");
            sqlQuery.Append("       [DT4] DATETIME NULL, ");
            sqlQuery.Append("       [DT5] DATETIME NULL, ");
            sqlQuery.Append("       [DT6] DATETIME NULL, ");
            sqlQuery.Append("       [DT7] DATETIME NULL, ");
            sqlQuery.Append("       [DT8] DATETIME NULL, ");
            // [DT9] is the last column, so it carries no comma before the closing parenthesis; the
            // same holds in every generic table below.
            sqlQuery.Append("       [DT9] DATETIME NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }
        
        /// <summary>
        /// Probe for [Peddle_ItemDownload], paired with UpgradeDatabaseForItemDownload.
        /// </summary>
        public static string IsUpgradeRequiredForItemDownload()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_ItemDownload]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Identical column list to UpgradeDatabaseForAccountDownload under the item table name.
        /// Both leave CreatedOn and CreatedBy nullable, whereas the master and voucher tables
        /// require them. Changing one download layout without the other gives the two tables
        /// different shapes.
        /// </summary>
        public static string UpgradeDatabaseForItemDownload()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_ItemDownload]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [ID] AUTOINCREMENT PRIMARY KEY, ");
            sqlQuery.Append("       [CreatedOn] DATETIME NULL, ");
            sqlQuery.Append("       [CreatedBy] TEXT(24) NULL, ");
            sqlQuery.Append("       [EditedOn] DATETIME NULL, ");
            sqlQuery.Append("       [EditedBy] TEXT(24) NULL, ");
            sqlQuery.Append("       [UserID] INT NOT NULL, ");
            sqlQuery.Append("       [Code] INT NOT NULL, ");
            sqlQuery.Append("       [Stamp] INT NOT NULL, ");

            sqlQuery.Append("       [S1] TEXT(255) NULL, ");
            sqlQuery.Append("       [S2] TEXT(255) NULL, ");
            sqlQuery.Append("       [S3] TEXT(255) NULL, ");
            sqlQuery.Append("       [S4] TEXT(255) NULL, ");
            sqlQuery.Append("       [S5] TEXT(255) NULL, ");
            sqlQuery.Append("       [S6] TEXT(255) NULL, ");
            sqlQuery.Append("       [S7] TEXT(255) NULL, ");
            sqlQuery.Append("       [S8] TEXT(255) NULL, ");
            sqlQuery.Append("       [S9] TEXT(255) NULL, ");

            sqlQuery.Append("       [I1] INT NULL, ");
            sqlQuery.Append("       [I2] INT NULL, ");
            sqlQuery.Append("       [I3] INT NULL, ");
            sqlQuery.Append("       [I4] INT NULL, ");
            sqlQuery.Append("       [I5] INT NULL, ");
            sqlQuery.Append("       [I6] INT NULL, ");
            sqlQuery.Append("       [I7] INT NULL, ");
            sqlQuery.Append("       [I8] INT NULL, ");
            sqlQuery.Append("       [I9] INT NULL, ");

            sqlQuery.Append("       [D1] DOUBLE NULL, ");
            sqlQuery.Append("       [D2] DOUBLE NULL, ");
            sqlQuery.Append("       [D3] DOUBLE NULL, ");
            sqlQuery.Append("       [D4] DOUBLE NULL, ");
            sqlQuery.Append("       [D5] DOUBLE NULL, ");
            sqlQuery.Append("       [D6] DOUBLE NULL, ");
            sqlQuery.Append("       [D7] DOUBLE NULL, ");
            sqlQuery.Append("       [D8] DOUBLE NULL, ");
            sqlQuery.Append("       [D9] DOUBLE NULL, ");

            sqlQuery.Append("       [B1] BYTE NULL, ");
            sqlQuery.Append("       [B2] BYTE NULL, ");
            sqlQuery.Append("       [B3] BYTE NULL, ");
            sqlQuery.Append("       [B4] BYTE NULL, ");
            sqlQuery.Append("       [B5] BYTE NULL, ");
            sqlQuery.Append("       [B6] BYTE NULL, ");
            sqlQuery.Append("       [B7] BYTE NULL, ");
            sqlQuery.Append("       [B8] BYTE NULL, ");
            sqlQuery.Append("       [B9] BYTE NULL, ");

            sqlQuery.Append("       [DT1] DATETIME NULL, ");
            sqlQuery.Append("       [DT2] DATETIME NULL, ");
            sqlQuery.Append("       [DT3] DATETIME NULL, ");
            sqlQuery.Append("       [DT4] DATETIME NULL, ");
            sqlQuery.Append("       [DT5] DATETIME NULL, ");
            sqlQuery.Append("       [DT6] DATETIME NULL, ");
            sqlQuery.Append("       [DT7] DATETIME NULL, ");
            sqlQuery.Append("       [DT8] DATETIME NULL, ");
            sqlQuery.Append("       [DT9] DATETIME NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Probe for [Peddle_Master], paired with UpgradeDatabaseForMaster.
        /// </summary>
        public static string IsUpgradeRequiredForMaster()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_Master]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Creates the master table: an AUTOINCREMENT [ID] key, then [CreatedOn] and [CreatedBy],
        /// which here must be supplied on every insert, and optional edit columns. Next come a
        /// required [UID] of up to 64 characters, required [MID], [SID] and SMALLINT [Type],
        /// optional DOUBLE coordinates and a TEXT(250) [Location]. It ends with the same 45 generic
        /// S, I, D, B and DT columns as the download tables, 57 columns in all.
        /// </summary>
        public static string UpgradeDatabaseForMaster()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_Master]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [ID] AUTOINCREMENT PRIMARY KEY, ");
            sqlQuery.Append("       [CreatedOn] DATETIME NOT NULL, ");
            sqlQuery.Append("       [CreatedBy] TEXT(24) NOT NULL, ");
            sqlQuery.Append("       [EditedOn] DATETIME NULL, ");
            sqlQuery.Append("       [EditedBy] TEXT(24) NULL, ");

            sqlQuery.Append("       [UID] TEXT(64) NOT NULL, ");
            sqlQuery.Append("       [MID] INT NOT NULL, ");
            sqlQuery.Append("       [SID] INT NOT NULL, ");
            sqlQuery.Append("       [Type] SMALLINT NOT NULL, ");
            // [Latitude] and [Longitude] are separate nullable columns, so the schema lets a row
            // carry one without the other.
            sqlQuery.Append("       [Latitude] DOUBLE NULL, ");
            sqlQuery.Append("       [Longitude] DOUBLE NULL, ");
            sqlQuery.Append("       [Location] TEXT(250) NULL, ");

            sqlQuery.Append("       [S1] TEXT(255) NULL, ");
            sqlQuery.Append("       [S2] TEXT(255) NULL, ");
            sqlQuery.Append("       [S3] TEXT(255) NULL, ");
            sqlQuery.Append("       [S4] TEXT(255) NULL, ");
            sqlQuery.Append("       [S5] TEXT(255) NULL, ");
            sqlQuery.Append("       [S6] TEXT(255) NULL, ");
            sqlQuery.Append("       [S7] TEXT(255) NULL, ");
            sqlQuery.Append("       [S8] TEXT(255) NULL, ");
            sqlQuery.Append("       [S9] TEXT(255) NULL, ");

            sqlQuery.Append("       [I1] INT NULL, ");
            sqlQuery.Append("       [I2] INT NULL, ");
            sqlQuery.Append("       [I3] INT NULL, ");
            sqlQuery.Append("       [I4] INT NULL, ");
            sqlQuery.Append("       [I5] INT NULL, ");
            sqlQuery.Append("       [I6] INT NULL, ");
            sqlQuery.Append("       [I7] INT NULL, ");
            sqlQuery.Append("       [I8] INT NULL, ");
            sqlQuery.Append("       [I9] INT NULL, ");

            sqlQuery.Append("       [D1] DOUBLE NULL, ");
            sqlQuery.Append("       [D2] DOUBLE NULL, ");
            sqlQuery.Append("       [D3] DOUBLE NULL, ");
            sqlQuery.Append("       [D4] DOUBLE NULL, ");
            sqlQuery.Append("       [D5] DOUBLE NULL, ");
            sqlQuery.Append("       [D6] DOUBLE NULL, ");
            sqlQuery.Append("       [D7] DOUBLE NULL, ");
            sqlQuery.Append("       [D8] DOUBLE NULL, ");
            sqlQuery.Append("       [D9] DOUBLE NULL, ");

            sqlQuery.Append("       [B1] BYTE NULL, ");
            sqlQuery.Append("       [B2] BYTE NULL, ");
            sqlQuery.Append("       [B3] BYTE NULL, ");
            sqlQuery.Append("       [B4] BYTE NULL, ");
            sqlQuery.Append("       [B5] BYTE NULL, ");
            sqlQuery.Append("       [B6] BYTE NULL, ");
            sqlQuery.Append("       [B7] BYTE NULL, ");
            sqlQuery.Append("       [B8] BYTE NULL, ");
            sqlQuery.Append("       [B9] BYTE NULL, ");

            sqlQuery.Append("       [DT1] DATETIME NULL, ");
            sqlQuery.Append("       [DT2] DATETIME NULL, ");
            sqlQuery.Append("       [DT3] DATETIME NULL, ");
            sqlQuery.Append("       [DT4] DATETIME NULL, ");
            sqlQuery.Append("       [DT5] DATETIME NULL, ");
            sqlQuery.Append("       [DT6] DATETIME NULL, ");
            sqlQuery.Append("       [DT7] DATETIME NULL, ");
            sqlQuery.Append("       [DT8] DATETIME NULL, ");
            sqlQuery.Append("       [DT9] DATETIME NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Probe for [Peddle_Voucher], paired with UpgradeDatabaseForVoucher.
        /// </summary>
        public static string IsUpgradeRequiredForVoucher()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT 1 FROM [Peddle_Voucher]");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Same 57 columns, in the same order and with the same nullability as
        /// UpgradeDatabaseForMaster, so a row shape built for one table fits the other; only the
        /// table name differs.
        /// </summary>
        public static string UpgradeDatabaseForVoucher()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("CREATE TABLE [Peddle_Voucher]");
            sqlQuery.Append("(");

            sqlQuery.Append("       [ID] AUTOINCREMENT PRIMARY KEY, ");
            sqlQuery.Append("       [CreatedOn] DATETIME NOT NULL, ");
            sqlQuery.Append("       [CreatedBy] TEXT(24) NOT NULL, ");
            sqlQuery.Append("       [EditedOn] DATETIME NULL, ");
            sqlQuery.Append("       [EditedBy] TEXT(24) NULL, ");

            sqlQuery.Append("       [UID] TEXT(64) NOT NULL, ");
            sqlQuery.Append("       [MID] INT NOT NULL, ");
            sqlQuery.Append("       [SID] INT NOT NULL, ");
            sqlQuery.Append("       [Type] SMALLINT NOT NULL, ");
            sqlQuery.Append("       [Latitude] DOUBLE NULL, ");
            sqlQuery.Append("       [Longitude] DOUBLE NULL, ");
            sqlQuery.Append("       [Location] TEXT(250) NULL, ");

            sqlQuery.Append("       [S1] TEXT(255) NULL, ");
            sqlQuery.Append("       [S2] TEXT(255) NULL, ");
            sqlQuery.Append("       [S3] TEXT(255) NULL, ");
            sqlQuery.Append("       [S4] TEXT(255) NULL, ");
            sqlQuery.Append("       [S5] TEXT(255) NULL, ");
            sqlQuery.Append("       [S6] TEXT(255) NULL, ");
            sqlQuery.Append("       [S7] TEXT(255) NULL, ");
            sqlQuery.Append("       [S8] TEXT(255) NULL, ");
            sqlQuery.Append("       [S9] TEXT(255) NULL, ");

            sqlQuery.Append("       [I1] INT NULL, ");
            sqlQuery.Append("       [I2] INT NULL, ");
            sqlQuery.Append("       [I3] INT NULL, ");
            sqlQuery.Append("       [I4] INT NULL, ");
            sqlQuery.Append("       [I5] INT NULL, ");
            sqlQuery.Append("       [I6] INT NULL, ");
            sqlQuery.Append("       [I7] INT NULL, ");
            sqlQuery.Append("       [I8] INT NULL, ");
            sqlQuery.Append("       [I9] INT NULL, ");

            sqlQuery.Append("       [D1] DOUBLE NULL, ");
            sqlQuery.Append("       [D2] DOUBLE NULL, ");
            sqlQuery.Append("       [D3] DOUBLE NULL, ");
            sqlQuery.Append("       [D4] DOUBLE NULL, ");
            sqlQuery.Append("       [D5] DOUBLE NULL, ");
            sqlQuery.Append("       [D6] DOUBLE NULL, ");
            sqlQuery.Append("       [D7] DOUBLE NULL, ");
            sqlQuery.Append("       [D8] DOUBLE NULL, ");
            sqlQuery.Append("       [D9] DOUBLE NULL, ");

            sqlQuery.Append("       [B1] BYTE NULL, ");
            sqlQuery.Append("       [B2] BYTE NULL, ");
            sqlQuery.Append("       [B3] BYTE NULL, ");
            sqlQuery.Append("       [B4] BYTE NULL, ");
            sqlQuery.Append("       [B5] BYTE NULL, ");
            sqlQuery.Append("       [B6] BYTE NULL, ");
            sqlQuery.Append("       [B7] BYTE NULL, ");
            sqlQuery.Append("       [B8] BYTE NULL, ");
            sqlQuery.Append("       [B9] BYTE NULL, ");

            sqlQuery.Append("       [DT1] DATETIME NULL, ");
            sqlQuery.Append("       [DT2] DATETIME NULL, ");
            sqlQuery.Append("       [DT3] DATETIME NULL, ");
            sqlQuery.Append("       [DT4] DATETIME NULL, ");
            sqlQuery.Append("       [DT5] DATETIME NULL, ");
            sqlQuery.Append("       [DT6] DATETIME NULL, ");
            sqlQuery.Append("       [DT7] DATETIME NULL, ");
            sqlQuery.Append("       [DT8] DATETIME NULL, ");
            sqlQuery.Append("       [DT9] DATETIME NULL ");

            sqlQuery.Append(")");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Reads [BegFY] from [Company] under the alias [FinancialYearStartDate]. There is no WHERE
        /// clause, so one row comes back for each row in [Company].
        /// </summary>
        public static string GetFinancialYearStartDate()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [BegFY] as [FinancialYearStartDate] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Company] ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Reads the company's identity fields from [Company], renaming [PrintName] to [Print] and
        /// [TelNo] to [Mobile]. Like the financial-year query it has no filter and returns every
        /// [Company] row.
        /// </summary>
        public static string GetCompanyInfo()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [Name], ");
            sqlQuery.Append("       [PrintName] as [Print], ");
            // Access STR leaves a leading space for the sign of a positive number, so Major 12
            // becomes " 12" and the trims turn it into "12"; RTRIM covers the other end.
            sqlQuery.Append("       LTRIM(RTRIM(STR(Major))) as [Version], ");
            sqlQuery.Append("       [GSTNo], ");
            sqlQuery.Append("       [Email],");
            sqlQuery.Append("       [TelNo] as [Mobile],");
            // The four address lines are joined in order with ';' between them, so parts A1 to A4
            // become "A1;A2;A3;A4". A reader can split on ';' to recover them only while no line
            // itself contains ';'.
            sqlQuery.Append("       ([Address1] + ';' + [Address2] + ';' + [Address3] + ';' + [Address4])  As [Address] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Company] ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Uses the same trimmed version expression as GetCompanyInfo, but reads [Major] from
        /// [Locks] instead of [Company]. Without a WHERE clause it returns one row per [Locks] row.
        /// </summary>
        public static string GetCompanyVersion()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       LTRIM(RTRIM(STR(Major))) as [Version] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Locks] ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns one [Name] from [UserPreferences] whose [SuperUser] is any nonzero value, which
        /// includes Access's -1 for a true Yes/No field. TOP 1 has no ORDER BY, so when several
        /// users qualify the query does not fix which name comes back. When none qualify it returns
        /// no rows.
        /// </summary>
        public static string GetSuperUser()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT TOP 1");
            sqlQuery.Append("       [Name] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [UserPreferences] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [SuperUser] <> 0 ");

            return sqlQuery.ToString();
        }

        public static string GetFormatValue()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [ScriptLine], ");
            sqlQuery.Append("       [RepID] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [PrinterReps] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [RepSubID]=2 AND ");
            sqlQuery.Append("       [RepID] = @repID AND ");
            sqlQuery.Append("       [Name] = @name ");

            return sqlQuery.ToString();
        }
        /// <summary>
        /// Lists distinct email formats from [PrinterReps]: rows with [REPSUBID] 1 and [I12] 2
        /// whose [RepID] is one of thirteen RepID members. DISTINCT applies to the whole selected
        /// row of [Name], [RepID] and [I12], not just the name, so one name used under two report
        /// ids yields two rows.
        /// </summary>
        public static string ListEmailFormat()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       DISTINCT Name, ");
            sqlQuery.Append("       [RepID], ");
            sqlQuery.Append("       [I12] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [PrinterReps] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [REPSUBID] = 1 AND ");
            sqlQuery.Append("       [I12]= 2 AND ");
            sqlQuery.Append("       [RepID] IN "); ;
            // Each enum member is cast to byte so that AppendFormat writes its number, not its
            // member name, into the IN list. Every entry but the last ends with a comma, so a new
            // member goes before JobOrder, or the comma has to move.
            sqlQuery.AppendFormat(" ( ");
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Sales);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Quotation);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Order);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Purchase);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Invoice);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.SalesReturn);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Receipt);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Credit);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Payment);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Debit);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Contra);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.DeliveryOrder);
            sqlQuery.AppendFormat("        {0} ", (byte)RepID.JobOrder);
            sqlQuery.AppendFormat(" ) ");
            return sqlQuery.ToString();
        }
        /// <summary>
        /// Same query as ListEmailFormat except that [I12] must be 1, so the two lists split the
        /// same [PrinterReps] rows by that value. The RepID list repeats the same thirteen members
        /// and is written out separately here.
        /// </summary>
        public static string ListSmsFormat()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       DISTINCT [Name], ");
            sqlQuery.Append("       [RepID], ");
            sqlQuery.Append("       [I12] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [PrinterReps] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [REPSUBID] = 1 AND ");
            sqlQuery.Append("       [I12] =1 AND ");
            sqlQuery.Append("       [RepID] IN ");
            sqlQuery.AppendFormat(" ( ");
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Sales);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Quotation);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Order);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Purchase);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Invoice);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.SalesReturn);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Receipt);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Credit);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Payment);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Debit);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.Contra);
            sqlQuery.AppendFormat("        {0}, ", (byte)RepID.DeliveryOrder);
            sqlQuery.AppendFormat("        {0} ", (byte)RepID.JobOrder);
            sqlQuery.AppendFormat(" ) ");
            return sqlQuery.ToString();
        }

        public static string GetSmsConfiguration()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("   Top 1 ");
            sqlQuery.Append("       [C1] AS [ParameterUsername], ");
            sqlQuery.Append("       [C2] AS [ParameterPassword],  ");
            sqlQuery.Append("       [C3] AS [ParameterReceipient],  ");
            sqlQuery.Append("       [C4] AS [ParameterMessage], ");
            sqlQuery.Append("       [C5] AS [ParameterSID], ");
            sqlQuery.Append("       [M1]  AS [API], ");
            sqlQuery.Append("       [C21] AS [Username], ");
            sqlQuery.Append("       [C22] AS [Password],  ");
            sqlQuery.Append("       [C25] AS [SID]  ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Config] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [RecType]= 57 ");
            sqlQuery.Append("  AND  [DocName] = @FormatName ");

            return sqlQuery.ToString();
        }

        public static string GetItemConfiguration()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM2], ");
            sqlQuery.Append("       [CM8], ");
            sqlQuery.Append("       [HSNCode], ");
            sqlQuery.Append("       [SENO], ");
            sqlQuery.Append("       [I9] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Master1] ");
            sqlQuery.Append("WHERE");
            sqlQuery.AppendFormat(" [MasterType] = {0} AND ",(byte)MasterType.Item);
            sqlQuery.Append("       [Code] = @itemCode ");

            return sqlQuery.ToString();
        }

        public static string GetEmailConfigurationForUser()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("      [C8] as [SmtpServer] , ");
            sqlQuery.Append("      [C9] as [UserName] , ");
            sqlQuery.Append("      [C10] as [Password] , ");
            sqlQuery.Append("      [C11] as [From] , ");
            sqlQuery.Append("      [C12] as [ReplyTo] , ");
            sqlQuery.Append("      [C13] as [EmailHeader] , ");
            sqlQuery.Append("      [C14] as [EmailFooter] , ");
            sqlQuery.Append("      [I9] as [PortNo] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [UserPreferences1] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       Name = @username ");

            return sqlQuery.ToString();
        }

        public static string GetVoucherConfiguration()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [L1], ");
            sqlQuery.Append("       [C27], ");
            sqlQuery.Append("       [C28] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [CONFIG] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       RECTYPE = 1 AND ");
            sqlQuery.Append("       L1 = @code ");

            return sqlQuery.ToString();
        }

        public static string GetPartyConfiguration()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       MA.[MasterCode], ");
            sqlQuery.Append("       MA.[Mobile], ");
            sqlQuery.Append("       MA.[Email] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [MasterAddressInfo] MA ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       MA.[MasterCode] = @code ");

            return sqlQuery.ToString();
        }

        public static string ListVoucherApprovalSeries(byte voucherType)
        {
             var sqlQuery = new StringBuilder();

             sqlQuery.Append("SELECT");
             sqlQuery.Append("       [L1] as [Series], ");
             sqlQuery.Append("       [I2] as [Type] ");
             sqlQuery.Append("FROM");
             sqlQuery.Append("       [UserControl] ");
             sqlQuery.Append("WHERE");
             sqlQuery.Append("       [RecType]= 6 ");
             sqlQuery.Append("  AND  [I1] = 2 ");
            if(voucherType!=0)
            {
                sqlQuery.AppendFormat("  AND  [I2] = {0} ", voucherType);
            }
             sqlQuery.Append("  AND  [Name] = @Username ");

             return sqlQuery.ToString();
        }

        /// <summary>
        /// Same [UserControl] lookup as ListVoucherApprovalSeries but for rows with [I1] 1,
        /// returning only [I2] as [Type]. masterType 0 again means all types; any other value is
        /// written in as a number.
        /// </summary>
        public static string ListMasterTypeForApproval(byte masterType)
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [I2] as [Type] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [UserControl] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [RecType]= 6 ");
            sqlQuery.Append("  AND  [I1] = 1 ");
            if (masterType != 0)
            {
                sqlQuery.AppendFormat("  AND  [I2] = {0} ", masterType);
            }
            sqlQuery.Append("  AND  [Name] = @Username ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Lists the [Code] of every [Master1] row of the series master type whose [I1] equals
        /// voucherType. Unlike the approval lists, 0 is not treated as "all": voucherType 0 yields
        /// the condition [I1] = 0. Both values are written into the text, so there is nothing to
        /// bind.
        /// </summary>
        public static string ListSeries(byte voucherType)
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [Code] as [Series] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Master1] ");
            sqlQuery.Append("WHERE");
            // voucherType is a byte, so [I1] can only be compared with a value from 0 to 255.
            sqlQuery.AppendFormat("     [I1] = {0} ", voucherType);
            sqlQuery.AppendFormat(" AND [MasterType] = {0} ", (byte)MasterType.Series);

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Lists user names from [UserPreferences] whose [SuperUser] is 0, sorted by name. This is
        /// the complement of GetSuperUser's nonzero test, so a user found there never appears here,
        /// and a row whose [SuperUser] is null matches neither.
        /// </summary>
        public static string ListUser()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       [Name] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [UserPreferences] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       [SuperUser] = 0 ");
            sqlQuery.Append("ORDER BY");
            sqlQuery.Append("       [Name] ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Lists broker masters from [Master1] that are neither blocked nor deactivated, sorted by
        /// name. The columns and aliases match ListExecutiveMaster and the first five columns of
        /// ListPartyMaster, so one reader can map all three results.
        /// </summary>
        public static string ListBrokerMaster()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       M1.[Code], ");
            sqlQuery.Append("       M1.[Name], ");
            sqlQuery.Append("       M1.[Alias], ");
            sqlQuery.Append("       M1.[ParentGrp] as [Group], ");
            sqlQuery.Append("       M1.[MasterType] as [Type] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Master1] M1 ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       M1.[BlockedMaster] = 0 AND ");
            sqlQuery.Append("       M1.[DeactiveMaster] = 0 AND ");
            sqlQuery.AppendFormat(" M1.[MasterType] = {0} ",(byte)MasterType.BrokerMaster);
            sqlQuery.Append("ORDER BY");
            sqlQuery.Append("       M1.[Name] ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Same as ListBrokerMaster apart from the master type written into the filter.
        /// </summary>
        public static string ListExecutiveMaster()
        {
            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       M1.[Code], ");
            sqlQuery.Append("       M1.[Name], ");
            sqlQuery.Append("       M1.[Alias], ");
            sqlQuery.Append("       M1.[ParentGrp] as [Group], ");
            sqlQuery.Append("       M1.[MasterType] as [Type] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Master1] M1 ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       M1.[BlockedMaster] = 0 AND ");
            sqlQuery.Append("       M1.[DeactiveMaster] = 0 AND ");
            sqlQuery.AppendFormat(" M1.[MasterType] = {0} ",(byte)MasterType.Executive);
            sqlQuery.Append("ORDER BY");
            sqlQuery.Append("       M1.[Name] ");

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Lists active, unblocked account masters that have a customer entry in [Help1], adding
        /// that entry's [RecType] as [SubType]. The INNER JOIN drops any account without such an
        /// entry.
        /// </summary>
        public static string ListPartyMaster()
        {
            var helpEntitySubQuery = new StringBuilder();

            // DISTINCT over [Code] and [RecType] collapses repeated [Help1] rows for one code.
            // Because [RecType] is fixed, each code appears once in the subquery, so the join
            // cannot repeat an account in the result.
            helpEntitySubQuery.Append("SELECT DISTINCT");
            helpEntitySubQuery.Append("       [Code], ");
            helpEntitySubQuery.Append("       [RecType] ");
            helpEntitySubQuery.Append("FROM");
            helpEntitySubQuery.Append("       [Help1] ");
            helpEntitySubQuery.Append("WHERE");
            // Only customer help entries are taken, so [SubType] in the result always holds the
            // HelpRecordType.Customer value.
            helpEntitySubQuery.AppendFormat(" [RecType] = {0} ",(short)HelpRecordType.Customer);

            var sqlQuery = new StringBuilder();

            sqlQuery.Append("SELECT");
            sqlQuery.Append("       M1.[Code], ");
            sqlQuery.Append("       M1.[Name], ");
            sqlQuery.Append("       M1.[Alias], ");
            sqlQuery.Append("       M1.[ParentGrp] as [Group], ");
            sqlQuery.Append("       M1.[MasterType] as [Type], ");
            sqlQuery.Append("       H1.[RecType] as [SubType] ");
            sqlQuery.Append("FROM");
            sqlQuery.Append("       [Master1] M1 ");
            sqlQuery.Append("INNER JOIN");
            // AppendFormat turns the subquery builder into its text and wraps it in parentheses as
            // the derived table H1, whose [Code] the ON clause compares with the master's code.
            sqlQuery.AppendFormat(" ({0}) H1 ",helpEntitySubQuery);
            sqlQuery.Append("       ON H1.[Code] = M1.[Code] ");
            sqlQuery.Append("WHERE");
            sqlQuery.Append("       M1.[BlockedMaster] = 0 AND ");
            sqlQuery.Append("       M1.[DeactiveMaster] = 0 AND ");
            sqlQuery.AppendFormat(" M1.[MasterType] = {0} ",(byte)MasterType.Account);
            sqlQuery.Append("ORDER BY");
            sqlQuery.Append("       M1.[Name] ");

            return sqlQuery.ToString();
        }
    }
}
