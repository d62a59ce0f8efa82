/*
 * Builds SQL Server query text and returns it as strings; no method here opens a connection or
 * runs anything. The first eight pairs of methods go together: an IsUpgradeRequired probe selects
 * from one Peddle_ table, and the matching UpgradeDatabase method returns a CREATE TABLE for it,
 * which should only be run when the probe has failed. The remaining methods return read queries
 * against the server catalog and the company database's own tables. Values are placed in the text
 * only when they are enum bytes, byte arguments or a quote-escaped name. Every other input is a
 * named parameter such as @code, which the caller must bind, and GetFinancialYear leaves a {0}
 * placeholder for the caller to format. Each call builds a fresh StringBuilder and the class has
 * no fields, so calls share no state.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    partial class QueryHelperForSqlServer
    {
        /// <summary>
        /// The probe reports existence by success or failure, not by rows. SQL Server raises an
        /// invalid-object-name error when [Peddle_AccountClosingBalance] is missing, while an
        /// existing but empty table returns zero rows without error. The error is therefore the
        /// signal, and a row count of zero still means the table is present.
        /// </summary>
        public static string IsUpgradeRequiredForAccountClosingBalance()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_AccountClosingBalance]");

            return query.ToString();
        }

        /// <summary>
        /// The CREATE TABLE has no existence guard, so running it against a database that already
        /// has the table fails with an error. It must come after the matching probe has failed. The
        /// table gets no primary key or unique constraint, so nothing in the schema stops two rows
        /// with the same [Code].
        /// </summary>
        public static string UpgradeDatabaseForAccountClosingBalance()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_AccountClosingBalance]");
            query.Append("(");
            // [Code], [Name] and [LastUpdatedOn] are NOT NULL, so every insert must supply all
            // three; only the two balance columns may be left NULL.
            query.Append("       [Code] INT NOT NULL, ");
            // With SQL Server's default ANSI_WARNINGS setting, a name longer than 56 characters is
            // rejected with a truncation error rather than cut short.
            query.Append("       [Name] VARCHAR(56) NOT NULL, ");
            // FLOAT is approximate double precision, so stored balances can carry binary rounding:
            // 0.1 + 0.2 comes back as 0.30000000000000004, not exactly 0.3.
            query.Append("       [MainClosingBal] FLOAT NULL, ");
            query.Append("       [AltClosingBal] FLOAT NULL, ");
            // This column has no trailing comma because the next Append closes the list; adding a
            // column after it means adding a comma here first.
            query.Append("       [LastUpdatedOn] DATETIME NOT NULL ");
           
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Same probe pattern as the account balance table, aimed at
        /// [Peddle_AccountClosingBalanceCCWise]; a missing table shows up as an error, not as zero
        /// rows.
        /// </summary>
        public static string IsUpgradeRequiredForAccountClosingBalanceCCWise()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_AccountClosingBalanceCCWise]");

            return query.ToString();
        }

        /// <summary>
        /// Same columns as Peddle_AccountClosingBalance plus a NOT NULL [CCCode] placed between
        /// [Name] and the balances. With no key, one [Code] can hold a row per [CCCode], and
        /// repeated (Code, CCCode) pairs are not blocked either.
        /// </summary>
        public static string UpgradeDatabaseForAccountClosingBalanceCCWise()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_AccountClosingBalanceCCWise]");
            query.Append("(");
            query.Append("       [Code] INT NOT NULL, ");
            query.Append("       [Name] VARCHAR(56) NOT NULL, ");
            query.Append("       [CCCode] INT NOT NULL, ");
            query.Append("       [MainClosingBal] FLOAT NULL, ");
            query.Append("       [AltClosingBal] FLOAT NULL, ");
            query.Append("       [LastUpdatedOn] DATETIME NOT NULL ");
            
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Existence probe for [Peddle_ItemClosingBalance]; as with the other probes, the outcome
        /// is carried by whether the query errors.
        /// </summary>
        public static string IsUpgradeRequiredForItemClosingBalance()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_ItemClosingBalance]");

            return query.ToString();
        }

        /// <summary>
        /// Column for column the same shape as Peddle_AccountClosingBalance, under a different
        /// table name, with no key and no existence guard.
        /// </summary>
        public static string UpgradeDatabaseForItemClosingBalance()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_ItemClosingBalance]");
            query.Append("(");
            query.Append("       [Code] INT NOT NULL, ");
            query.Append("       [Name] VARCHAR(56) NOT NULL, ");
            query.Append("       [MainClosingBal] FLOAT NULL, ");
            query.Append("       [AltClosingBal] FLOAT NULL, ");
            query.Append("       [LastUpdatedOn] DATETIME NOT NULL ");
            
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Existence probe for [Peddle_ItemClosingBalanceMCWise], to be checked before running the
        /// matching CREATE.
        /// </summary>
        public static string IsUpgradeRequiredForItemClosingBalanceMCWise()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_ItemClosingBalanceMCWise]");

            return query.ToString();
        }

        /// <summary>
        /// Mirrors the CCWise account table, with a NOT NULL [MCCode] where that table has
        /// [CCCode]. Again there is no key, so uniqueness of (Code, MCCode) is left to whatever
        /// writes the rows.
        /// </summary>
        public static string UpgradeDatabaseForItemClosingBalanceMCWise()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_ItemClosingBalanceMCWise]");
            query.Append("(");
            query.Append("       [Code] INT NOT NULL, ");
            query.Append("       [Name] VARCHAR(56) NOT NULL, ");
            query.Append("       [MCCode] INT NOT NULL, ");
            query.Append("       [MainClosingBal] FLOAT NULL, ");
            query.Append("       [AltClosingBal] FLOAT NULL, ");
            query.Append("       [LastUpdatedOn] DATETIME NOT NULL ");
          
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Existence probe for [Peddle_AccountDownload]; it succeeds on an empty table and errors
        /// only when the table is absent.
        /// </summary>
        public static string IsUpgradeRequiredForAccountDownload()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_AccountDownload]");

            return query.ToString();
        }

        /// <summary>
        /// Builds a 53-column table: an identity key, four audit columns, three required integers
        /// ([UserID], [Code], [Stamp]) and 45 generic slots. The slots come as nine columns of each
        /// of five types: strings S, integers I, floats D, bits B and date-times DT. All four audit
        /// columns are nullable here, unlike in Peddle_Master and Peddle_Voucher.
        /// </summary>
        public static string UpgradeDatabaseForAccountDownload()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_AccountDownload]");
            query.Append("(");

            // IDENTITY(1,1) numbers rows 1, 2, 3 and so on. Inserts must leave [ID] out of their
            // column list, since explicit values are refused unless IDENTITY_INSERT is switched
            // on. Numbers consumed by failed or rolled-back inserts are not handed out again, so
            // gaps can appear.
            query.Append("       [ID] INT PRIMARY KEY IDENTITY(1,1), ");
            query.Append("       [CreatedOn] DATETIME  NULL, ");
            query.Append("       [CreatedBy] VARCHAR(24)  NULL, ");
            query.Append("       [EditedOn] DATETIME NULL, ");
            query.Append("       [EditedBy] VARCHAR(24) NULL, ");

            // These three are the only NOT NULL columns apart from [ID]; an insert that omits any
            // of them fails.
            query.Append("       [UserID] INT NOT NULL, ");
            query.Append("       [Code] INT NOT NULL, ");
            query.Append("       [Stamp] INT NOT NULL, ");

            // Each string slot holds up to 255 characters; under default settings a longer value
            // is rejected rather than truncated.
            query.Append("       [S1] VARCHAR(255) NULL, ");
            query.Append("       [S2] VARCHAR(255) NULL, ");
            query.Append("       [S3] VARCHAR(255) NULL, ");
            query.Append("       [S4] VARCHAR(255) NULL, ");
            query.Append("       [S5] VARCHAR(255) NULL, ");
            query.Append("       [S6] VARCHAR(255) NULL, ");
            query.Append("       [S7] VARCHAR(255) NULL, ");
            query.Append("       [S8] VARCHAR(255) NULL, ");
            query.Append("       [S9] VARCHAR(255) NULL, ");

            query.Append("       [I1] INT NULL, ");
            query.Append("       [I2] INT NULL, ");
            query.Append("       [I3] INT NULL, ");
            query.Append("       [I4] INT NULL, ");
            query.Append("       [I5] INT NULL, ");
            query.Append("       [I6] INT NULL, ");
            query.Append("       [I7] INT NULL, ");
            query.Append("       [I8] INT NULL, ");
            query.Append("       [I9] INT NULL, ");

            query.Append("       [D1] FLOAT NULL, ");
            query.Append("       [D2] FLOAT NULL, ");
            query.Append("       [D3] FLOAT NULL, ");
            query.Append("       [D4] FLOAT NULL, ");
            query.Append("       [D5] FLOAT NULL, ");
            query.Append("       [D6] FLOAT NULL, ");
            query.Append("       [D7] FLOAT NULL, ");
            query.Append("       [D8] FLOAT NULL, ");
            query.Append("       [D9] FLOAT NULL, ");

            // BIT slots accept 0, 1 or NULL; any non-zero integer written to them is stored as 1.
            query.Append("       [B1] BIT NULL, ");
            query.Append("       [B2] BIT NULL, ");
            query.Append("       [B3] BIT NULL, ");
            query.Append("       [B4] BIT NULL, ");
            query.Append("       [B5] BIT NULL, ");
            query.Append("       [B6] BIT NULL, ");
            query.Append("       [B7] BIT NULL, ");
            query.Append("       [B8] BIT NULL, ");
            query.Append("       [B9] BIT NULL, ");           

            query.Append("       [DT1] DATETIME NULL, ");
            query.Append("       [DT2] DATETIME NULL, ");
            query.Append("       [DT3] DATETIME NULL, ");
            query.Append("       [DT4] DATETIME NULL, ");
            query.Append("       [DT5] DATETIME NULL, ");
            query.Append("       [DT6] DATETIME NULL, ");
            query.Append("       [DT7] DATETIME NULL, ");
            query.Append("       [DT8] DATETIME NULL, ");
            // The last slot has no trailing comma because the closing parenthesis follows; adding
            // a column after it needs a comma here.
            query.Append("       [DT9] DATETIME NULL ");

            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Existence probe for [Peddle_ItemDownload], used the same way as the other probes.
        /// </summary>
        public static string IsUpgradeRequiredForItemDownload()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_ItemDownload]");

            return query.ToString();
        }

        /// <summary>
        /// The column list matches Peddle_AccountDownload name for name, type for type and
        /// nullability for nullability. Only the table name and some whitespace inside the
        /// fragments differ.
        /// </summary>
        public static string UpgradeDatabaseForItemDownload()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_ItemDownload]");
            query.Append("(");

            query.Append("       [ID] INT PRIMARY KEY IDENTITY(1,1), ");
            query.Append("       [CreatedOn] DATETIME NULL, ");
            query.Append("       [CreatedBy] VARCHAR(24) NULL, ");
            query.Append("       [EditedOn] DATETIME NULL, ");
            query.Append("       [EditedBy] VARCHAR(24) NULL, ");

            query.Append("       [UserID] INT NOT NULL, ");
            query.Append("       [Code] INT NOT NULL, ");
            query.Append("       [Stamp] INT NOT NULL, ");

            query.Append("       [S1] VARCHAR(255) NULL, ");
            query.Append("       [S2] VARCHAR(255) NULL, ");
            query.Append("       [S3] VARCHAR(255) NULL, ");
            query.Append("       [S4] VARCHAR(255) NULL, ");
            query.Append("       [S5] VARCHAR(255) NULL, ");
            query.Append("       [S6] VARCHAR(255) NULL, ");
            query.Append("       [S7] VARCHAR(255) NULL, ");
            query.Append("       [S8] VARCHAR(255) NULL, ");
            query.Append("       [S9] VARCHAR(255) NULL, ");

            query.Append("       [I1] INT NULL, ");
            query.Append("       [I2] INT NULL, ");
            query.Append("       [I3] INT NULL, ");
            query.Append("       [I4] INT NULL, ");
            query.Append("       [I5] INT NULL, ");
            query.Append("       [I6] INT NULL, ");
            query.Append("       [I7] INT NULL, ");
            query.Append("       [I8] INT NULL, ");
            query.Append("       [I9] INT NULL, ");

            query.Append("       [D1] FLOAT NULL, ");
            query.Append("       [D2] FLOAT NULL, ");
            query.Append("       [D3] FLOAT NULL, ");
            query.Append("       [D4] FLOAT NULL, ");
            query.Append("       [D5] FLOAT NULL, ");
            query.Append("       [D6] FLOAT NULL, ");
            query.Append("       [D7] FLOAT NULL, ");
            query.Append("       [D8] FLOAT NULL, ");
            query.Append("       [D9] FLOAT NULL, ");

            query.Append("       [B1] BIT NULL, ");
            query.Append("       [B2] BIT NULL, ");
            query.Append("       [B3] BIT NULL, ");
            query.Append("       [B4] BIT NULL, ");
            query.Append("       [B5] BIT NULL, ");
            query.Append("       [B6] BIT NULL, ");
            query.Append("       [B7] BIT NULL, ");
            query.Append("       [B8] BIT NULL, ");
            query.Append("       [B9] BIT NULL, ");               

            query.Append("       [DT1] DATETIME NULL, ");
            query.Append("       [DT2] DATETIME NULL, ");
            query.Append("       [DT3] DATETIME NULL, ");
            query.Append("       [DT4] DATETIME NULL, ");
            query.Append("       [DT5] DATETIME NULL, ");
            query.Append("       [DT6] DATETIME NULL, ");
            query.Append("       [DT7] DATETIME NULL, ");
            query.Append("       [DT8] DATETIME NULL, ");
            query.Append("       [DT9] DATETIME NULL ");
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Existence probe for [Peddle_Master]; a missing table raises an error and an empty one
        /// does not.
        /// </summary>
        public static string IsUpgradeRequiredForMaster()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_Master]");

            return query.ToString();
        }

        /// <summary>
        /// Builds a 57-column table: twelve fixed columns followed by the same 45 typed slots used
        /// by the download tables. Here [CreatedOn] and [CreatedBy] are NOT NULL, so inserts must
        /// supply creation details, while the edit columns stay optional.
        /// </summary>
        public static string UpgradeDatabaseForMaster()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_Master]");
            query.Append("(");
            query.Append("       [ID] INT PRIMARY KEY IDENTITY(1,1), ");
            query.Append("       [CreatedOn] DATETIME NOT NULL, ");
            query.Append("       [CreatedBy] VARCHAR(24) NOT NULL, ");
            query.Append("       [EditedOn] DATETIME NULL, ");
            query.Append("       [EditedBy] VARCHAR(24) NULL, ");
            // [UID] is required but carries no unique constraint, so the table itself accepts
            // repeated values.
            query.Append("       [UID] VARCHAR(64) NOT NULL, ");
            query.Append("       [MID] INT NOT NULL, ");
            query.Append("       [SID] INT NOT NULL, ");
            // SMALLINT limits [Type] to the range -32768 to 32767; a value outside it fails on
            // insert with an arithmetic overflow error.
            query.Append("       [Type] SMALLINT NOT NULL, ");
            // Latitude and longitude are nullable FLOAT pairs with no range check, so the table
            // accepts any number, including 500, in either column.
            query.Append("       [Latitude] FLOAT NULL, ");
            query.Append("       [Longitude] FLOAT NULL, ");
            query.Append("       [Location] VARCHAR(250) NULL, ");

            query.Append("       [S1] VARCHAR(255) NULL, ");
            query.Append("       [S2] VARCHAR(255) NULL, ");
            query.Append("       [S3] VARCHAR(255) NULL, ");
            query.Append("       [S4] VARCHAR(255) NULL, ");
            query.Append("       [S5] VARCHAR(255) NULL, ");
            query.Append("       [S6] VARCHAR(255) NULL, ");
            query.Append("       [S7] VARCHAR(255) NULL, ");
            query.Append("       [S8] VARCHAR(255) NULL, ");
            query.Append("       [S9] VARCHAR(255) NULL, ");

            query.Append("       [I1] INT NULL, ");
            query.Append("       [I2] INT NULL, ");
            query.Append("       [I3] INT NULL, ");
            query.Append("       [I4] INT NULL, ");
            query.Append("       [I5] INT NULL, ");
            query.Append("       [I6] INT NULL, ");
            query.Append("       [I7] INT NULL, ");
            query.Append("       [I8] INT NULL, ");
            query.Append("       [I9] INT NULL, ");

            query.Append("       [D1] FLOAT NULL, ");
            query.Append("       [D2] FLOAT NULL, ");
            query.Append("       [D3] FLOAT NULL, ");
            query.Append("       [D4] FLOAT NULL, ");
            query.Append("       [D5] FLOAT NULL, ");
            query.Append("       [D6] FLOAT NULL, ");
            query.Append("       [D7] FLOAT NULL, ");
            query.Append("       [D8] FLOAT NULL, ");
            query.Append("       [D9] FLOAT NULL, ");

            query.Append("       [B1] BIT NULL, ");
            query.Append("       [B2] BIT NULL, ");
            query.Append("       [B3] BIT NULL, ");
            query.Append("       [B4] BIT NULL, ");
            query.Append("       [B5] BIT NULL, ");
            query.Append("       [B6] BIT NULL, ");
            query.Append("       [B7] BIT NULL, ");
            query.Append("       [B8] BIT NULL, ");
            query.Append("       [B9] BIT NULL, ");

            query.Append("       [DT1] DATETIME NULL, ");
            query.Append("       [DT2] DATETIME NULL, ");
            query.Append("       [DT3] DATETIME NULL, ");
            query.Append("       [DT4] DATETIME NULL, ");
            query.Append("       [DT5] DATETIME NULL, ");
            query.Append("       [DT6] DATETIME NULL, ");
            query.Append("       [DT7] DATETIME NULL, ");
            query.Append("       [DT8] DATETIME NULL, ");
            query.Append("       [DT9] DATETIME NULL ");
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Existence probe for [Peddle_Voucher]; run it before the matching CREATE.
        /// </summary>
        public static string IsUpgradeRequiredForVoucher()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT 1 FROM [Peddle_Voucher]");

            return query.ToString();
        }

        /// <summary>
        /// The column list is identical to Peddle_Master's, including the NOT NULL creation columns
        /// and the 45 typed slots; only the table name differs.
        /// </summary>
        public static string UpgradeDatabaseForVoucher()
        {
            StringBuilder query = new StringBuilder();

            query.Append("CREATE TABLE [Peddle_Voucher]");
            query.Append("(");
            query.Append("       [ID] INT PRIMARY KEY IDENTITY(1,1), ");
            query.Append("       [CreatedOn] DATETIME NOT NULL, ");
            query.Append("       [CreatedBy] VARCHAR(24) NOT NULL, ");
            query.Append("       [EditedOn] DATETIME NULL, ");
            query.Append("       [EditedBy] VARCHAR(24) NULL, ");
            query.Append("       [UID] VARCHAR(64) NOT NULL, ");
            query.Append("       [MID] INT NOT NULL, ");
            query.Append("       [SID] INT NOT NULL, ");
            query.Append("       [Type] SMALLINT NOT NULL, ");
            query.Append("       [Latitude] FLOAT NULL, ");
            query.Append("       [Longitude] FLOAT NULL, ");
            query.Append("       [Location] VARCHAR(250) NULL, ");

            query.Append("       [S1] VARCHAR(255) NULL, ");
            query.Append("       [S2] VARCHAR(255) NULL, ");
            query.Append("       [S3] VARCHAR(255) NULL, ");
            query.Append("       [S4] VARCHAR(255) NULL, ");
            query.Append("       [S5] VARCHAR(255) NULL, ");
            query.Append("       [S6] VARCHAR(255) NULL, ");
            query.Append("       [S7] VARCHAR(255) NULL, ");
            query.Append("       [S8] VARCHAR(255) NULL, ");
            query.Append("       [S9] VARCHAR(255) NULL, ");

            query.Append("       [I1] INT NULL, ");
            query.Append("       [I2] INT NULL, ");
            query.Append("       [I3] INT NULL, ");
            query.Append("       [I4] INT NULL, ");
            query.Append("       [I5] INT NULL, ");
            query.Append("       [I6] INT NULL, ");
            query.Append("       [I7] INT NULL, ");
            query.Append("       [I8] INT NULL, ");
            query.Append("       [I9] INT NULL, ");

            query.Append("       [D1] FLOAT NULL, ");
            query.Append("       [D2] FLOAT NULL, ");
            query.Append("       [D3] FLOAT NULL, ");
            query.Append("       [D4] FLOAT NULL, ");
            query.Append("       [D5] FLOAT NULL, ");
            query.Append("       [D6] FLOAT NULL, ");
            query.Append("       [D7] FLOAT NULL, ");
            query.Append("       [D8] FLOAT NULL, ");
            query.Append("       [D9] FLOAT NULL, ");

            query.Append("       [B1] BIT NULL, ");
            query.Append("       [B2] BIT NULL, ");
            query.Append("       [B3] BIT NULL, ");
            query.Append("       [B4] BIT NULL, ");
            query.Append("       [B5] BIT NULL, ");
            query.Append("       [B6] BIT NULL, ");
            query.Append("       [B7] BIT NULL, ");
            query.Append("       [B8] BIT NULL, ");
            query.Append("       [B9] BIT NULL, ");

            query.Append("       [DT1] DATETIME NULL, ");
            query.Append("       [DT2] DATETIME NULL, ");
            query.Append("       [DT3] DATETIME NULL, ");
            query.Append("       [DT4] DATETIME NULL, ");
            query.Append("       [DT5] DATETIME NULL, ");
            query.Append("       [DT6] DATETIME NULL, ");
            query.Append("       [DT7] DATETIME NULL, ");
            query.Append("       [DT8] DATETIME NULL, ");
            query.Append("       [DT9] DATETIME NULL ");
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Lists the catalog names that match a company-database pattern, sorted alphabetically. It
        /// takes no input, so the text is fixed.
        /// </summary>
        public static string GetCompanies()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [Name] ");
            query.Append("FROM");
            query.Append("       [SysDatabases] ");
            query.Append("WHERE");
            // In LIKE, % matches any run of characters and _ matches exactly one. A match must
            // start with BusyComp, end with db, and have at least one character between them. For
            // example, BusyCompXdb matches, BusyCompdb does not, and the underscore need not be a
            // literal underscore.
            query.Append("       [NAME] LIKE 'BusyComp%_db' ");
            query.Append("ORDER BY");
            query.Append("       [Name] ");

            return query.ToString();
        }

        /// <summary>
        /// The returned text still contains a literal {0}, because Append does not format. The
        /// caller must fill it, for example with string.Format, before running the query. No other
        /// braces appear, so no escaping is needed when formatting.
        /// </summary>
        public static string GetFinancialYear()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            // SUBSTRING starting at LEN - 3 for 4 characters takes the last four characters of the
            // name. For a 13-character name, LEN - 3 = 10, giving characters 10 to 13. CONVERT to
            // SMALLINT fails if those four are not digits, and the alias lets ORDER BY sort
            // numerically, so TOP 1 with DESC returns the largest value.
            query.Append("       CONVERT(SMALLINT, SUBSTRING([Name], LEN([Name]) - 3, 4)) as [FinancialYear] ");
            query.Append("FROM");
            query.Append("       [SysDatabases] ");
            query.Append("WHERE");
            // After formatting, the pattern needs the filled-in value right after Busy, then any
            // single character (the _ wildcard), then db1, then anything.
            query.Append("       [Name] LIKE 'Busy{0}_db1%' ");
            query.Append("ORDER BY");
            query.Append("       [FinancialYear] DESC ");

            return query.ToString();
        }

        /// <summary>
        /// Has no WHERE clause, so every row of [Company] in the current database is returned, with
        /// [BegFY] renamed to FinancialYearStartDate.
        /// </summary>
        public static string GetFinancialYearStartDate()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [BegFY] as [FinancialYearStartDate] ");
            query.Append("FROM");
            query.Append("       [Company] ");

            return query.ToString();
        }

        /// <summary>
        /// Returns a count of 0 or 1 rather than a row. The three-part name master.sys.databases
        /// makes it work whatever database the connection currently points at.
        /// </summary>
        public static string GetDatabase(string database)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("      Count(*) ");
            query.Append("FROM");
            query.Append("       master.sys.databases ");
            query.Append("WHERE");
            // A null name becomes an empty string, and each single quote is doubled so the value
            // cannot end the literal early. For example, ab'c becomes [Name] = 'ab''c'.
            query.AppendFormat("     [Name] = '{0}'", (database ?? string.Empty).Replace("'", "''"));

            return query.ToString();
        }

        /// <summary>
        /// Reads the company's identity and contact details from [Company], with several columns
        /// renamed for the caller. No filter is applied, so each row of the table comes back.
        /// </summary>
        public static string GetCompanyInfo()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [Name], ");
            query.Append("       [PrintName] as [Print], ");
            // STR turns Major into a right-aligned text of length 10, rounded to a whole number,
            // and LTRIM/RTRIM strip the padding. For example, 18 becomes '        18' and then
            // '18'.
            query.Append("       LTRIM(RTRIM(STR(Major))) as [Version], ");
            query.Append("       [GSTNo], ");
            query.Append("       [Email],");
            query.Append("       [TelNo] as [Mobile],");
            // Under SQL Server's default null handling, a NULL in any of the four address parts
            // makes the whole [Address] NULL. Empty parts keep their separators, so lines A and B
            // with two empty lines give A;B;;.
            query.Append("       ([Address1] + ';' + [Address2] + ';' + [Address3] + ';' + [Address4])  As [Address]");
            // The alias before this fragment ends with a closing bracket, which ends the token, so
            // FROM can follow with no space; an unbracketed alias there would run into FROM.
            query.Append("FROM");
            query.Append("       [Company] ");

            return query.ToString();
        }

        /// <summary>
        /// Uses the same STR and trim conversion as GetCompanyInfo, but reads Major from [Locks],
        /// again with no filter.
        /// </summary>
        public static string GetCompanyVersion()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       LTRIM(RTRIM(STR(Major))) as [Version] ");
            query.Append("FROM");
            query.Append("       [Locks] ");

            return query.ToString();
        }

        /// <summary>
        /// Without an ORDER BY, TOP 1 does not fix which super user is returned when several rows
        /// have a non-zero [SuperUser].
        /// </summary>
        public static string GetSuperUser()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            query.Append("       [Name] ");
            query.Append("FROM");
            query.Append("       [UserPreferences] ");
            query.Append("WHERE");
            query.Append("       [SuperUser] <> 0 ");

            return query.ToString();
        }

        public static string GetChildGroups()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [ParentGrp] = @code ");

            return query.ToString();
        }

        public static string GetSmsFormatValue()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [ScriptLine], ");
            query.Append("       [RepID] ");
            query.Append("FROM");
            query.Append("       [PrinterReps] ");
            query.Append("WHERE");
            query.Append("       [RepSubID]=2 AND ");
            query.Append("       [RepID] = @repID AND ");
            query.Append("       [Name] = @name ");

            return query.ToString();
        }

        /// <summary>
        /// Differs from ListSmsFormat only in the [I12] value it filters on (2 here, 1 there). Both
        /// share the same fixed list of thirteen RepID values.
        /// </summary>
        public static string ListEmailFormat()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            // DISTINCT applies to the whole selected row (Name, RepID, I12), not to Name alone, so
            // one name can still appear once per RepID.
            query.Append("       DISTINCT Name, ");
            query.Append("       [RepID], ");
            query.Append("       [I12] ");
            query.Append("FROM");
            query.Append("       [PrinterReps] ");
            query.Append("WHERE");
            query.Append("       [REPSUBID] = 1 AND ");
            query.Append("       [I12]= 2 AND ");
            query.Append("       [RepID] IN ");
            // AppendFormat with no placeholders just appends the text, so this behaves like
            // Append.
            query.AppendFormat(" ( ");
            // Casting to byte writes the enum's numeric value, not its name, so the IN list
            // contains plain numbers that need no quoting.
            query.AppendFormat("        {0}, ", (byte)RepID.Slip);
            query.AppendFormat("        {0}, ", (byte)RepID.Voucher);
            query.AppendFormat("        {0}, ", (byte)RepID.QuotationOrder);
            query.AppendFormat("        {0}, ", (byte)RepID.InwardOutwardChallan);
            query.AppendFormat("        {0}, ", (byte)RepID.CCInvoice);
            query.AppendFormat("        {0}, ", (byte)RepID.SalesDebitCreditNote);
            query.AppendFormat("        {0}, ", (byte)RepID.BankPaymentSlip);
            query.AppendFormat("        {0}, ", (byte)RepID.BillAgainstRef);
            query.AppendFormat("        {0}, ", (byte)RepID.TrialBalance);
            query.AppendFormat("        {0}, ", (byte)RepID.Ledger);
            query.AppendFormat("        {0}, ", (byte)RepID.Inventory);
            query.AppendFormat("        {0}, ", (byte)RepID.DayBook);
            // The final entry has no trailing comma; adding a report type means adding a comma to
            // this line and putting the new entry after it.
            query.AppendFormat("        {0} ", (byte)RepID.OrderStatus);
            query.AppendFormat(" ) ");
            return query.ToString();
        }

        /// <summary>
        /// Same query as ListEmailFormat apart from the [I12] filter, and it also returns distinct
        /// rows across name, RepID and I12.
        /// </summary>
        public static string ListSmsFormat()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       DISTINCT [Name], ");
            query.Append("       [RepID], ");
            query.Append("       [I12] ");
            query.Append("FROM");
            query.Append("       [PrinterReps] ");
            query.Append("WHERE");
            query.Append("       [REPSUBID] = 1 AND ");
            // This single predicate is the only difference between the SMS list and the email
            // list.
            query.Append("       [I12] =1 AND ");
            query.Append("       [RepID] IN ");
            query.AppendFormat(" ( ");
            query.AppendFormat("        {0}, ", (byte)RepID.Slip);
            query.AppendFormat("        {0}, ", (byte)RepID.Voucher);
            query.AppendFormat("        {0}, ", (byte)RepID.QuotationOrder);
            query.AppendFormat("        {0}, ", (byte)RepID.InwardOutwardChallan);
            query.AppendFormat("        {0}, ", (byte)RepID.CCInvoice);
            query.AppendFormat("        {0}, ", (byte)RepID.SalesDebitCreditNote);
            query.AppendFormat("        {0}, ", (byte)RepID.BankPaymentSlip);
            query.AppendFormat("        {0}, ", (byte)RepID.BillAgainstRef);
            query.AppendFormat("        {0}, ", (byte)RepID.TrialBalance);
            query.AppendFormat("        {0}, ", (byte)RepID.Ledger);
            query.AppendFormat("        {0}, ", (byte)RepID.Inventory);
            query.AppendFormat("        {0}, ", (byte)RepID.DayBook);
            query.AppendFormat("        {0} ", (byte)RepID.OrderStatus);
            query.AppendFormat(" ) ");
            return query.ToString();
        }

        public static string GetSmsConfiguration()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            // Without an ORDER BY, TOP 1 leaves the choice unfixed when several configuration rows
            // share the same format name.
            query.Append("   Top 1 ");
            query.Append("       [C1]  AS [ParameterUsername], ");
            query.Append("       [C2]  AS [ParameterPassword],  ");
            query.Append("       [C3]  AS [ParameterReceipient],  ");
            query.Append("       [C4]  AS [ParameterMessage], ");
            query.Append("       [C5]  AS [ParameterSID], ");
            query.Append("       [M1]  AS [API], ");
            query.Append("       [C21] AS [Username], ");
            query.Append("       [C22] AS [Password],  ");
            query.Append("       [C25] AS [SID]  ");
            query.Append("FROM");
            query.Append("       [Config] ");
            query.Append("WHERE");
            query.Append("       [RecType]= 57 ");
            query.Append("  AND  [DocName] = @FormatName ");

            return query.ToString();
        }

        public static string GetEmailConfigurationForUser()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("      [C8] as [SmtpServer] , ");
            query.Append("      [C9] as [UserName] , ");
            query.Append("      [C10] as [Password] , ");
            query.Append("      [C11] as [From] , ");
            query.Append("      [C12] as [ReplyTo] , ");
            query.Append("      [C13] as [EmailHeader] , ");
            query.Append("      [C14] as [EmailFooter] , ");
            query.Append("      [I9] as [PortNo] ");
            query.Append("FROM");
            query.Append("       [UserPreferences1] ");
            query.Append("WHERE");
            query.Append("       Name = @username ");

            return query.ToString();
        }

        public static string GetVoucherConfiguration()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [L1], ");
            query.Append("       [C27], ");
            query.Append("       [C28] ");
            query.Append("FROM");
            query.Append("       [CONFIG] ");
            query.Append("WHERE");
            query.Append("       RECTYPE = 1 AND ");
            query.Append("       L1 = @code ");

            return query.ToString();
        }

        public static string GetPartyConfiguration()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       MA.[MasterCode], ");
            query.Append("       MA.[Mobile], ");
            query.Append("       MA.[Email] ");
            query.Append("FROM");
            query.Append("       [MasterAddressInfo] MA ");
            query.Append("WHERE");
            query.Append("       MA.[MasterCode] = @code ");

            return query.ToString();
        }

        /// <summary>
        /// Fetches item details from [Master1], so the type filter is needed to keep the code
        /// lookup from hitting a master of another type that shares the same [Code].
        /// </summary>
        public static string GetItemConfiguration()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [CM1], ");
            query.Append("       [CM2], ");
            query.Append("       [CM8], ");
            query.Append("       [HSNCode], ");
            query.Append("       [SENO], ");
            query.Append("       [I9] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            // The enum byte is written into the text as a number, while the item code itself stays
            // a bound parameter.
            query.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Item);
            query.Append("       [Code] = @itemCode ");

            return query.ToString();
        }

        public static string ListVoucherApprovalSeries(byte voucherType)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [L1] as [Series], ");
            query.Append("       [I2] as [Type] ");
            query.Append("FROM");
            query.Append("       [UserControl] ");
            query.Append("WHERE");
            query.Append("       [RecType] = 6  ");
            query.Append("  AND  [I1] = 2 ");
            // A voucherType of 0 adds no type filter, so series for every type come back. Any
            // other value adds a filter on that value; for example, 9 yields AND [I2] = 9.
            if (voucherType != 0)
            {
                query.AppendFormat("  AND  [I2] = {0} ", voucherType);
            }
            query.Append("  AND  [Name] = @Username ");

            return query.ToString();
        }

        /// <summary>
        /// Follows the same pattern as ListVoucherApprovalSeries, but with [I1] = 1 and returning
        /// only the type column.
        /// </summary>
        public static string ListMasterTypeForApproval(byte masterType)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [I2] as [Type] ");
            query.Append("FROM");
            query.Append("       [UserControl] ");
            query.Append("WHERE");
            query.Append("       [RecType]= 6 ");
            query.Append("  AND  [I1] = 1 ");
            // Zero means no [I2] filter and returns all types for the user; any other byte
            // restricts the rows to that one value.
            if (masterType != 0)
            {
                query.AppendFormat("  AND  [I2] = {0} ", masterType);
            }
            query.Append("  AND  [Name] = @Username ");

            return query.ToString();
        }

        /// <summary>
        /// Unlike the approval lists, this one does not treat 0 as "all types". A voucherType of 0
        /// still adds [I1] = 0 and returns only series stored with that value.
        /// </summary>
        public static string ListSeries(byte voucherType)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [Code] as [Series] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat("     [I1] = {0} ", voucherType);
            query.AppendFormat(" AND [MasterType] = {0} ", (byte)MasterType.Series);

            return query.ToString();
        }
        /// <summary>
        /// Returns the complement of GetSuperUser's filter: every user whose [SuperUser] is exactly
        /// 0, sorted by name.
        /// </summary>
        public static string ListUser()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [Name] ");
            query.Append("FROM");
            query.Append("       [UserPreferences] ");
            query.Append("WHERE");
            query.Append("       [SuperUser] = 0 ");
            query.Append("ORDER BY");
            query.Append("       [Name] ");

            return query.ToString();
        }

        /// <summary>
        /// Returns the code, name, alias, parent group and type of the matching masters, with the
        /// parent group renamed to [Group] and the master type to [Type].
        /// </summary>
        public static string ListBrokerMaster()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[Alias], ");
            // GROUP is a reserved word in T-SQL, so this alias must stay bracketed.
            query.Append("       M1.[ParentGrp] as [Group], ");
            query.Append("       M1.[MasterType] as [Type] ");
            query.Append("FROM");
            query.Append("       [Master1] M1 ");
            query.Append("WHERE");
            query.Append("       M1.[BlockedMaster] = 0 AND ");
            query.Append("       M1.[DeactiveMaster] = 0 AND ");
            // Keeps only masters of type MasterType.Division that are neither blocked nor
            // deactivated, sorted by name.
            query.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Division);
            query.Append("ORDER BY");
            query.Append("       M1.[Name] ");
            return query.ToString();
        }
    }
}
