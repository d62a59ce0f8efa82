/*
 * Static methods of a partial class that each build a SQL Server statement as text and return it
 * without running it. The class holds no state, so the methods can be called in any order. Input
 * is named in the text as @-parameters (such as @repID, @code or @username) that the caller binds.
 * Enum members and fixed record-type numbers are written into the text as literal numbers. The
 * schema methods pair a probe query with a create or drop statement, and the master-list methods
 * nest one built statement inside another as a derived table.
 */
using System;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        public static string GetSmsFormatValue()
        {
            StringBuilder builder = new StringBuilder();

            // "SELECT" has no trailing space; the leading spaces of the next fragment keep it
            // apart from the column list. The same holds after every FROM and WHERE in this class,
            // so any new fragment needs its own leading or trailing whitespace.
            builder.Append("SELECT");
            builder.Append("       [ScriptLine], ");
            builder.Append("       [RepID] ");
            builder.Append("FROM");
            builder.Append("       [PrinterReps] ");
            builder.Append("WHERE");
            builder.Append("       [RepSubID]=2 AND ");
            builder.Append("       [RepID] = @repID AND ");
            builder.Append("       [Name] = @name ");

            return builder.ToString();
        }

        /// <summary>
        /// Lists distinct (Name, RepID, I12) triples from RepSubID 1 rows of PrinterReps whose I12
        /// is 2 and whose RepID is one of thirteen RepType members. It differs from ListSmsFormat
        /// only in that I12 value.
        /// </summary>
        public static string ListEmailFormat()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       DISTINCT Name, ");
            builder.Append("       [RepID], ");
            builder.Append("       [I12] ");
            builder.Append("FROM");
            builder.Append("       [PrinterReps] ");
            builder.Append("WHERE");
            builder.Append("       [REPSUBID] = 1 AND ");
            builder.Append("       [I12]= 2 AND ");
            builder.Append("       [RepID] IN ");
            // The IN list is written from RepType members cast to byte, so the SQL sees their
            // numeric values. Every entry but the last ends in a comma, and an added member must
            // keep that pattern or the statement will not parse.
            builder.AppendFormat(" ( ");
            builder.AppendFormat("        {0}, ", (byte)RepType.SaleInvoice);
            builder.AppendFormat("        {0}, ", (byte)RepType.CreditNote);
            builder.AppendFormat("        {0}, ", (byte)RepType.SaleOrder);
            builder.AppendFormat("        {0}, ", (byte)RepType.RepairNote);
            builder.AppendFormat("        {0}, ", (byte)RepType.ChallanOut);
            builder.AppendFormat("        {0}, ", (byte)RepType.ChallanIn);
            builder.AppendFormat("        {0}, ", (byte)RepType.Payment);
            builder.AppendFormat("        {0}, ", (byte)RepType.Receipt);
            builder.AppendFormat("        {0}, ", (byte)RepType.DebitNote);
            builder.AppendFormat("        {0}, ", (byte)RepType.PurchaseOrder);
            builder.AppendFormat("        {0}, ", (byte)RepType.PurchaseInvoice);
            builder.AppendFormat("        {0}, ", (byte)RepType.TransferIn);
            builder.AppendFormat("        {0} ", (byte)RepType.TransferOut);
            builder.AppendFormat(" ) ");
            return builder.ToString();
        }

        /// <summary>
        /// Same shape as ListEmailFormat but filtered on I12 = 1. The two RepID lists are separate
        /// copies, so a change to the set of report types has to be made in both.
        /// </summary>
        public static string ListSmsFormat()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       DISTINCT [Name], ");
            builder.Append("       [RepID], ");
            builder.Append("       [I12] ");
            builder.Append("FROM");
            builder.Append("       [PrinterReps] ");
            builder.Append("WHERE");
            builder.Append("       [REPSUBID] = 1 AND ");
            builder.Append("       [I12] =1 AND ");
            builder.Append("       [RepID] IN ");
            builder.AppendFormat(" ( ");
            builder.AppendFormat("        {0}, ", (byte)RepType.SaleInvoice);
            builder.AppendFormat("        {0}, ", (byte)RepType.CreditNote);
            builder.AppendFormat("        {0}, ", (byte)RepType.SaleOrder);
            builder.AppendFormat("        {0}, ", (byte)RepType.RepairNote);
            builder.AppendFormat("        {0}, ", (byte)RepType.ChallanOut);
            builder.AppendFormat("        {0}, ", (byte)RepType.ChallanIn);
            builder.AppendFormat("        {0}, ", (byte)RepType.Payment);
            builder.AppendFormat("        {0}, ", (byte)RepType.Receipt);
            builder.AppendFormat("        {0}, ", (byte)RepType.DebitNote);
            builder.AppendFormat("        {0}, ", (byte)RepType.PurchaseOrder);
            builder.AppendFormat("        {0}, ", (byte)RepType.PurchaseInvoice);
            builder.AppendFormat("        {0}, ", (byte)RepType.TransferIn);
            builder.AppendFormat("        {0} ", (byte)RepType.TransferOut);
            builder.AppendFormat(" ) ");

            return builder.ToString();
        }

        public static string GetSmsConfiguration()
        {
            StringBuilder builder = new StringBuilder();
         
            builder.Append("SELECT");
            // TOP 1 with no ORDER BY means that when several rows match, the query does not define
            // which one is returned. No match gives an empty result.
            builder.Append("   Top 1 ");
            builder.Append("       [C1]  AS [ParameterUsername], ");
            builder.Append("       [C2]  AS [ParameterPassword],  ");
            builder.Append("       [C3]  AS [ParameterReceipient],  ");
            builder.Append("       [C4]  AS [ParameterMessage], ");
            builder.Append("       [C5]  AS [ParameterSID], ");
            builder.Append("       [M1]  AS [API], ");
            builder.Append("       [C21] AS [Username], ");
            builder.Append("       [C22] AS [Password],  ");
            builder.Append("       [C25] AS [SID]  ");
            builder.Append("FROM");
            builder.Append("       [Config] ");
            builder.Append("WHERE");
            builder.Append("       [RecType]= 57 ");
            builder.Append("  AND  [DocName] = @FormatName ");

            return builder.ToString();
        }

        public static string GetEmailConfigurationForUser()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("      [C8] as [SmtpServer] , ");
            builder.Append("      [C9] as [UserName] , ");
            builder.Append("      [C10] as [Password] , ");
            builder.Append("      [C11] as [From] , ");
            builder.Append("      [C12] as [ReplyTo] , ");
            builder.Append("      [C13] as [EmailHeader] , ");
            builder.Append("      [C14] as [EmailFooter] , ");
            builder.Append("      [I9] as [PortNo] ");
            builder.Append("FROM");
            builder.Append("       [UserPreferences1] ");
            builder.Append("WHERE");
            builder.Append("       Name = @username ");

            return builder.ToString();
        }

        public static string GetVoucherConfiguration()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [L1], ");
            builder.Append("       [C27], ");
            builder.Append("       [C28] ");
            builder.Append("FROM");
            builder.Append("       [CONFIG] ");
            builder.Append("WHERE");
            builder.Append("       RECTYPE = 1 AND ");
            builder.Append("       L1 = @code ");
            return builder.ToString();
        }

        public static string GetPartyConfiguration()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       MA.[MasterCode], ");
            builder.Append("       MA.[Mobile], ");
            builder.Append("       MA.[Email] ");
            builder.Append("FROM");
            builder.Append("       [MasterAddressInfo] MA ");
            builder.Append("WHERE");
            builder.Append("       MA.[MasterCode] = @code ");

            return builder.ToString();
        }

        public static string GetItemConfiguration()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [CM1], ");
            builder.Append("       [CM2], ");
            builder.Append("       [CM8], ");
            builder.Append("       [HSNCode], ");
            builder.Append("       [SENO], ");
            builder.Append("       [I9] ");
            builder.Append("FROM");
            builder.Append("       [Master1] ");
            builder.Append("WHERE");
            // This fragment opens with a single space rather than the usual padding, and that
            // space is what separates it from the preceding WHERE.
            builder.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Item);
            builder.Append("       [Code] = @itemCode ");

            return builder.ToString();
        }

        /// <summary>
        /// Probe for the Peddle_Master table. SQL Server raises an error when the table does not
        /// exist, while an existing table yields one row per stored record, possibly none. So only
        /// the error, not the row count, shows whether the table is present.
        /// </summary>
        public static string IsUpgradeRequiredForMaster()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT 1 FROM [Peddle_Master]");

            return builder.ToString();
        }

        /// <summary>
        /// Creates Peddle_Master. SQL Server reports an error if a table of that name already
        /// exists, so this is run only when the probe above has failed.
        /// </summary>
        public static string UpgradeDatabaseForMaster()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("CREATE TABLE [Peddle_Master]");
            builder.Append("(");
            // ID is an identity column that starts at 1 and rises by 1 per insert, so inserts
            // leave it out and the database assigns it.
            builder.Append("       [ID] INT PRIMARY KEY IDENTITY(1,1), ");
            builder.Append("       [CreatedOn] DATETIME NOT NULL, ");
            builder.Append("       [CreatedBy] VARCHAR(24) NOT NULL, ");
            builder.Append("       [EditedOn] DATETIME NULL, ");
            builder.Append("       [EditedBy] VARCHAR(24) NULL, ");
            builder.Append("       [UID] VARCHAR(64) NOT NULL, ");
            builder.Append("       [MID] INT NOT NULL, ");
            builder.Append("       [SID] INT NOT NULL, ");
            builder.Append("       [Type] SMALLINT NOT NULL, ");
            builder.Append("       [Latitude] FLOAT NULL, ");
            builder.Append("       [Longitude] FLOAT NULL, ");
            builder.Append("       [Location] VARCHAR(250) NULL, ");
            builder.Append("       [S1] VARCHAR(255) NULL, ");
            builder.Append("       [S2] VARCHAR(255) NULL, ");
            builder.Append("       [S3] VARCHAR(255) NULL, ");
            builder.Append("       [S4] VARCHAR(255) NULL, ");
            builder.Append("       [S5] VARCHAR(255) NULL, ");
            builder.Append("       [S6] VARCHAR(255) NULL, ");
            builder.Append("       [S7] VARCHAR(255) NULL, ");
            builder.Append("       [S8] VARCHAR(255) NULL, ");
            builder.Append("       [S9] VARCHAR(255) NULL, ");
            builder.Append("       [I1] INT NULL, ");
            builder.Append("       [I2] INT NULL, ");
            builder.Append("       [I3] INT NULL, ");
            builder.Append("       [I4] INT NULL, ");
            builder.Append("       [I5] INT NULL, ");
            builder.Append("       [I6] INT NULL, ");
            builder.Append("       [I7] INT NULL, ");
            builder.Append("       [I8] INT NULL, ");
            builder.Append("       [I9] INT NULL, ");
            builder.Append("       [D1] FLOAT NULL, ");
            builder.Append("       [D2] FLOAT NULL, ");
            builder.Append("       [D3] FLOAT NULL, ");
            builder.Append("       [D4] FLOAT NULL, ");
            builder.Append("       [D5] FLOAT NULL, ");
            builder.Append("       [D6] FLOAT NULL, ");
            builder.Append("       [D7] FLOAT NULL, ");
            builder.Append("       [D8] FLOAT NULL, ");
            builder.Append("       [D9] FLOAT NULL, ");
            builder.Append("       [B1] BIT NULL, ");
            builder.Append("       [B2] BIT NULL, ");
            builder.Append("       [B3] BIT NULL, ");
            builder.Append("       [B4] BIT NULL, ");
            builder.Append("       [B5] BIT NULL, ");
            builder.Append("       [B6] BIT NULL, ");
            builder.Append("       [B7] BIT NULL, ");
            builder.Append("       [B8] BIT NULL, ");
            builder.Append("       [B9] BIT NULL, ");
            builder.Append("       [DT1] DATETIME NULL, ");
            builder.Append("       [DT2] DATETIME NULL, ");
            builder.Append("       [DT3] DATETIME NULL, ");
            builder.Append("       [DT4] DATETIME NULL, ");
            builder.Append("       [DT5] DATETIME NULL, ");
            builder.Append("       [DT6] DATETIME NULL, ");
            builder.Append("       [DT7] DATETIME NULL, ");
            builder.Append("       [DT8] DATETIME NULL, ");
            builder.Append("       [DT9] DATETIME NULL ");
            builder.Append(")");

            return builder.ToString();
        }

        /// <summary>
        /// Selects the mNumber column from Peddle_Voucher. It raises an error if either the table
        /// or that column is missing, and the table built by UpgradeDatabaseForVoucher has no
        /// mNumber column.
        /// </summary>
        public static string IsUpgradeRequiredForVoucher1()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1 mNumber FROM [Peddle_Voucher]");

            return builder.ToString();
        }

        /// <summary>
        /// Drops Peddle_Voucher together with all its rows, and errors if the table is absent. When
        /// the table exists, this drop must run before UpgradeDatabaseForVoucher, because that
        /// CREATE TABLE fails on an existing name.
        /// </summary>
        public static string UpgradeDatabaseForVoucher1()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("DROP TABLE [Peddle_Voucher]");

            return builder.ToString();
        }

        /// <summary>
        /// Existence probe for Peddle_Voucher in the same form as IsUpgradeRequiredForMaster. A
        /// missing table raises an error, while an empty one returns no rows without error.
        /// </summary>
        public static string IsUpgradeRequiredForVoucher()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT 1 FROM [Peddle_Voucher]");

            return builder.ToString();
        }

        /// <summary>
        /// Creates Peddle_Voucher with the same columns as Peddle_Master, again with ID as an
        /// identity column starting at 1. It fails if the table is already there.
        /// </summary>
        public static string UpgradeDatabaseForVoucher()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("CREATE TABLE [Peddle_Voucher]");
            builder.Append("(");
            builder.Append("       [ID] INT PRIMARY KEY IDENTITY(1,1), ");
            builder.Append("       [CreatedOn] DATETIME NOT NULL, ");
            builder.Append("       [CreatedBy] VARCHAR(24) NOT NULL, ");
            builder.Append("       [EditedOn] DATETIME NULL, ");
            builder.Append("       [EditedBy] VARCHAR(24) NULL, ");
            builder.Append("       [UID] VARCHAR(64) NOT NULL, ");
            builder.Append("       [MID] INT NOT NULL, ");
            builder.Append("       [SID] INT NOT NULL, ");
            builder.Append("       [Type] SMALLINT NOT NULL, ");
            builder.Append("       [Latitude] FLOAT NULL, ");
            builder.Append("       [Longitude] FLOAT NULL, ");
            builder.Append("       [Location] VARCHAR(250) NULL, ");
            builder.Append("       [S1] VARCHAR(255) NULL, ");
            builder.Append("       [S2] VARCHAR(255) NULL, ");
            builder.Append("       [S3] VARCHAR(255) NULL, ");
            builder.Append("       [S4] VARCHAR(255) NULL, ");
            builder.Append("       [S5] VARCHAR(255) NULL, ");
            builder.Append("       [S6] VARCHAR(255) NULL, ");
            builder.Append("       [S7] VARCHAR(255) NULL, ");
            builder.Append("       [S8] VARCHAR(255) NULL, ");
            builder.Append("       [S9] VARCHAR(255) NULL, ");
            builder.Append("       [I1] INT NULL, ");
            builder.Append("       [I2] INT NULL, ");
            builder.Append("       [I3] INT NULL, ");
            builder.Append("       [I4] INT NULL, ");
            builder.Append("       [I5] INT NULL, ");
            builder.Append("       [I6] INT NULL, ");
            builder.Append("       [I7] INT NULL, ");
            builder.Append("       [I8] INT NULL, ");
            builder.Append("       [I9] INT NULL, ");
            builder.Append("       [D1] FLOAT NULL, ");
            builder.Append("       [D2] FLOAT NULL, ");
            builder.Append("       [D3] FLOAT NULL, ");
            builder.Append("       [D4] FLOAT NULL, ");
            builder.Append("       [D5] FLOAT NULL, ");
            builder.Append("       [D6] FLOAT NULL, ");
            builder.Append("       [D7] FLOAT NULL, ");
            builder.Append("       [D8] FLOAT NULL, ");
            builder.Append("       [D9] FLOAT NULL, ");
            builder.Append("       [B1] BIT NULL, ");
            builder.Append("       [B2] BIT NULL, ");
            builder.Append("       [B3] BIT NULL, ");
            builder.Append("       [B4] BIT NULL, ");
            builder.Append("       [B5] BIT NULL, ");
            builder.Append("       [B6] BIT NULL, ");
            builder.Append("       [B7] BIT NULL, ");
            builder.Append("       [B8] BIT NULL, ");
            builder.Append("       [B9] BIT NULL, ");
            builder.Append("       [DT1] DATETIME NULL, ");
            builder.Append("       [DT2] DATETIME NULL, ");
            builder.Append("       [DT3] DATETIME NULL, ");
            builder.Append("       [DT4] DATETIME NULL, ");
            builder.Append("       [DT5] DATETIME NULL, ");
            builder.Append("       [DT6] DATETIME NULL, ");
            builder.Append("       [DT7] DATETIME NULL, ");
            builder.Append("       [DT8] DATETIME NULL, ");
            builder.Append("       [DT9] DATETIME NULL ");
            builder.Append(")");

            return builder.ToString();
        }

        /// <summary>
        /// Lists database names from the SysDatabases catalog view that match the LIKE pattern,
        /// sorted by name.
        /// </summary>
        public static string GetCompanies()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT ");
            builder.Append("       [Name] ");
            builder.Append("FROM");
            builder.Append("       [SysDatabases] ");
            builder.Append("WHERE");
            // In LIKE, % matches any run of characters and _ matches exactly one. A name therefore
            // passes when it starts with the literal prefix, ends in db, and has at least one
            // character in between.
            builder.Append("       [NAME] LIKE 'BusyComp%_db' ");
            builder.Append("ORDER BY");
            builder.Append("       [Name] ");

            return builder.ToString();
        }

        /// <summary>
        /// Finds the largest four-character numeric suffix among matching database names and
        /// returns it as a SMALLINT column named FinancialYear.
        /// </summary>
        public static string GetFinancialYear()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            // LEN([Name]) - 3 is where the last four characters start: a 12-character name gives
            // start 9, so SUBSTRING returns characters 9 to 12. CONVERT to SMALLINT raises an
            // error if those four characters are not a number.
            builder.Append("       CONVERT(SMALLINT, SUBSTRING([Name], LEN([Name]) - 3, 4)) as [FinancialYear] ");
            builder.Append("FROM");
            builder.Append("       [SysDatabases] ");
            builder.Append("WHERE");
            // Append is used here, not AppendFormat, so the format item {0} stays in the returned
            // text and has to be filled in before the statement runs. The _ in the pattern is a
            // single-character wildcard, not a literal underscore.
            builder.Append("       [Name] LIKE 'Busy{0}_db1%' ");
            builder.Append("ORDER BY");
            // Sorting by the alias in descending order with TOP 1 keeps only the largest suffix.
            // With no matching database the result is empty.
            builder.Append("       [FinancialYear] DESC ");

            return builder.ToString();
        }

        /// <summary>
        /// Reads BegFY from Company with no WHERE clause, so it returns one row per row in that
        /// table.
        /// </summary>
        public static string GetFinancialYearStartDate()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [BegFY] as [FinancialYearStartDate] ");
            builder.Append("FROM");
            builder.Append("       [Company] ");

            return builder.ToString();
        }
      
        /// <summary>
        /// Counts master.sys.databases rows whose name equals the given database. Database names
        /// are unique there, so the count is 0 or 1.
        /// </summary>
        public static string GetDatabase(string database)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("      Count(*) ");
            builder.Append("FROM");
            builder.Append("       master.sys.databases ");
            builder.Append("WHERE");
            // The name goes in as a literal rather than a parameter, so single quotes are doubled
            // to keep it one string: a'b becomes a''b. A null argument is formatted as empty text,
            // which gives [Name] = ''.
            builder.AppendFormat("     [Name] = '{0}'", database == null ? null : database.Replace("'", "''"));

            return builder.ToString();
        }

        /// <summary>
        /// Reads company details from Company with no filter, renaming PrintName and TelNo and
        /// joining the address lines into one column.
        /// </summary>
        public static string GetCompanyInfo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [Name], ");
            builder.Append("       [PrintName] as [Print], ");
            // STR turns Major into right-aligned text ten characters wide, so 17 becomes eight
            // spaces followed by 17. LTRIM and RTRIM then reduce that to "17".
            builder.Append("       LTRIM(RTRIM(STR(Major))) as [Version], ");
            builder.Append("       [GSTNo], ");
            builder.Append("       [Email],");
            builder.Append("       [TelNo] as [Mobile],");
            // Under SQL Server's default null handling, + on strings yields NULL when any of the
            // four lines is NULL, so Address is then NULL instead of partly filled. Otherwise the
            // lines are joined with ';', as in A;B;C;D. FROM follows the closing bracket directly,
            // which still parses because the bracket ends the alias.
            builder.Append("       ([Address1] + ';' + [Address2] + ';' + [Address3] + ';' + [Address4])  As [Address]");
            builder.Append("FROM");
            builder.Append("       [Company] ");

            return builder.ToString();
        }

        /// <summary>
        /// Picks the name of one user whose SuperUser flag is nonzero. TOP 1 without ORDER BY
        /// leaves the choice among several such users undefined, and no such user gives an empty
        /// result.
        /// </summary>
        public static string GetSuperUser()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [Name] ");
            builder.Append("FROM");
            builder.Append("       [UserPreferences] ");
            builder.Append("WHERE");
            builder.Append("       [SuperUser] <> 0 ");
            
            return builder.ToString();
        }

        /// <summary>
        /// Lists users whose SuperUser is exactly 0, sorted by name. Together with GetSuperUser
        /// this splits users by that flag, and rows where it is NULL fall into neither query.
        /// </summary>
        public static string ListUser()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [Name] ");
            builder.Append("FROM");
            builder.Append("       [UserPreferences] ");
            builder.Append("WHERE");
            builder.Append("       [SuperUser] = 0 ");
            builder.Append("ORDER BY");
            builder.Append("       [Name] ");
            
            return builder.ToString();
        }

        /// <summary>
        /// Lists brokers in Master1 that are neither blocked nor deactivated, sorted by name, with
        /// ParentGrp and MasterType exposed as Group and Type.
        /// </summary>
        public static string ListBrokerMaster()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       M1.[Code], ");
            builder.Append("       M1.[Name], ");
            builder.Append("       M1.[Alias], ");
            builder.Append("       M1.[ParentGrp] as [Group], ");
            builder.Append("       M1.[MasterType] as [Type] ");
            builder.Append("FROM");
            builder.Append("       [Master1] M1 ");
            builder.Append("WHERE");
            builder.Append("       M1.[BlockedMaster] = 0 AND ");
            builder.Append("       M1.[DeactiveMaster] = 0 AND ");
            builder.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Broker);
            builder.Append("ORDER BY");
            builder.Append("       M1.[Name] ");

            return builder.ToString();
        }

        /// <summary>
        /// Lists unblocked, active masters of type MasterType.SundayCreditors that have a Help1 row
        /// with RecType 103, adding that RecType as SubType.
        /// </summary>
        public static string ListPartyMaster()
        {
            // The DISTINCT subquery yields each Code at most once, because its filter fixes
            // RecType. Joining to it therefore cannot repeat a master row, even when Help1 holds
            // several such rows for one code.
            StringBuilder hlep1sub = new StringBuilder();

            hlep1sub.Append("SELECT DISTINCT");
            hlep1sub.Append("       [Code], ");
            hlep1sub.Append("       [RecType] ");
            hlep1sub.Append("FROM");
            hlep1sub.Append("       [Help1] ");
            hlep1sub.Append("WHERE");
            hlep1sub.AppendFormat(" [RecType] = {0} ", (short)103);

            StringBuilder master = new StringBuilder();

            master.Append("SELECT");
            master.Append("       M1.[Code], ");
            master.Append("       M1.[Name], ");
            master.Append("       M1.[Alias], ");
            master.Append("       M1.[ParentGrp] as [Group], ");
            master.Append("       M1.[MasterType] as [Type], ");
            master.Append("       H1.[RecType] as [SubType] ");
            master.Append("FROM");
            master.Append("       [Master1] M1 ");
            master.Append("INNER JOIN");
            // AppendFormat calls ToString on the inner builder, pasting its text inside the
            // parentheses as a derived table aliased H1. The INNER JOIN then drops any master with
            // no matching Help1 row.
            master.AppendFormat(" ({0}) H1 ", hlep1sub);
            master.Append("       ON H1.[Code] = M1.[Code] ");
            master.Append("WHERE");
            master.Append("       M1.[BlockedMaster] = 0 AND ");
            master.Append("       M1.[DeactiveMaster] = 0 AND ");
            master.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.SundayCreditors);
            master.Append("ORDER BY");
            master.Append("       M1.[Name] ");
                
            return master.ToString();
        }

        /// <summary>
        /// Lists items by name, excluding only deactivated ones. Unlike the account lists it has no
        /// BlockedMaster filter, so blocked items are included.
        /// </summary>
        public static string ListItemMaster()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       M1.[Code], ");
            builder.Append("       M1.[Name], ");
            builder.Append("       M1.[Alias], ");
            builder.Append("       M1.[ParentGrp] as [Group], ");
            builder.Append("       M1.[MasterType] as [Type] ");
            builder.Append("FROM");
            builder.Append("       [Master1] M1 ");
            builder.Append("WHERE");
            builder.Append("       M1.[DeactiveMaster] = 0 AND ");
            builder.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Item);
            builder.Append("ORDER BY");
            builder.Append("       M1.[Name] ");
            
            return builder.ToString();
        }

        /// <summary>
        /// Returns masters that have a RecType 101 Help1 row but no RecType 108 row, built as an
        /// anti-join of two filtered sets.
        /// </summary>
        public static string ListCashMaster()
        {
            // Cash/Bank
            StringBuilder hlep1sub1 = new StringBuilder();

            hlep1sub1.Append("SELECT DISTINCT");
            hlep1sub1.Append("       [Code], ");
            hlep1sub1.Append("       [RecType] ");
            hlep1sub1.Append("FROM");
            hlep1sub1.Append("       [Help1] ");
            hlep1sub1.Append("WHERE");
            hlep1sub1.AppendFormat(" [RecType] = {0} ", (short)101); // Cash

            // Bank
            StringBuilder hlep1sub2 = new StringBuilder();

            hlep1sub2.Append("SELECT DISTINCT");
            hlep1sub2.Append("       [Code], ");
            hlep1sub2.Append("       [RecType] ");
            hlep1sub2.Append("FROM");
            hlep1sub2.Append("       [Help1] ");
            hlep1sub2.Append("WHERE");
            hlep1sub2.AppendFormat(" [RecType] = {0} ", (short)108); // Bank

            // hlep1 is the candidate set. Its columns keep their raw names and are renamed only in
            // the outer query. Neither inner query has an ORDER BY, because SQL Server rejects
            // ORDER BY in a derived table without TOP.
            StringBuilder hlep1 = new StringBuilder();

            hlep1.Append("SELECT");
            hlep1.Append("       M1.[Code], ");
            hlep1.Append("       M1.[Name], ");
            hlep1.Append("       M1.[Alias], ");
            hlep1.Append("       M1.[ParentGrp], ");
            hlep1.Append("       M1.[MasterType], ");
            hlep1.Append("       H1.[RecType] ");
            hlep1.Append("FROM");
            hlep1.Append("       [Master1] M1 ");
            hlep1.Append("INNER JOIN");
            hlep1.AppendFormat(" ({0}) H1 ", hlep1sub1);
            hlep1.Append("       ON H1.[Code] = M1.[Code] ");
            hlep1.Append("WHERE");
            hlep1.Append("       M1.[BlockedMaster] = 0 AND ");
            hlep1.Append("       M1.[DeactiveMaster] = 0 AND ");
            hlep1.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.SundayCreditors);

            // hlep2 has the same shape, built on the 108 codes, and serves only as the set to
            // exclude.
            StringBuilder hlep2 = new StringBuilder();
            hlep2.Append("SELECT");
            hlep2.Append("       M1.[Code], ");
            hlep2.Append("       M1.[Name], ");
            hlep2.Append("       M1.[Alias], ");
            hlep2.Append("       M1.[ParentGrp], ");
            hlep2.Append("       M1.[MasterType], ");
            hlep2.Append("       H1.[RecType] ");
            hlep2.Append("FROM");
            hlep2.Append("       [Master1] M1 ");
            hlep2.Append("INNER JOIN");
            hlep2.AppendFormat(" ({0}) H1 ", hlep1sub2);
            hlep2.Append("       ON H1.[Code] = M1.[Code] ");
            hlep2.Append("WHERE");
            hlep2.Append("       M1.[BlockedMaster] = 0 AND ");
            hlep2.Append("       M1.[DeactiveMaster] = 0 AND ");
            hlep2.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.SundayCreditors);

            StringBuilder master = new StringBuilder();

            master.Append("SELECT");
            master.Append("       CB.[Code], ");
            master.Append("       CB.[Name], ");
            master.Append("       CB.[Alias], ");
            master.Append("       CB.[ParentGrp] as [Group], ");
            master.Append("       CB.[MasterType] as [Type], ");
            master.Append("       CB.[RecType] as [SubType] ");
            master.Append("FROM");
            master.AppendFormat(" ({0}) CB ", hlep1);
            // LEFT JOIN followed by BO.[Code] IS NULL keeps only the CB rows with no partner in
            // BO. For example, a code with both a 101 and a 108 row is dropped, while a code with
            // only a 101 row is kept.
            master.Append("LEFT JOIN");
            master.AppendFormat(" ({0}) BO ", hlep2);
            master.Append("       ON BO.[Code] = CB.[Code] ");
            master.Append("WHERE");
            master.Append("       BO.[Code] IS NULL ");
            master.Append("ORDER BY");
            master.Append("       CB.[Name] ");

            return master.ToString();
        }

        /// <summary>
        /// Lists unblocked, active SundayCreditors masters that have a Help1 row with RecType 108,
        /// in the same form as ListPartyMaster. Masters that also have a 101 row are listed here,
        /// since this query excludes nothing.
        /// </summary>
        public static string ListBankMaster()
        {
            StringBuilder hlep1sub1 = new StringBuilder();

            hlep1sub1.Append("SELECT DISTINCT");
            hlep1sub1.Append("       [Code], ");
            hlep1sub1.Append("       [RecType] ");
            hlep1sub1.Append("FROM");
            hlep1sub1.Append("       [Help1] ");
            hlep1sub1.Append("WHERE");
            hlep1sub1.AppendFormat(" [RecType] = {0} ", (short)108); // Bank

            StringBuilder master = new StringBuilder();

            master.Append("SELECT");
            master.Append("       M1.[Code], ");
            master.Append("       M1.[Name], ");
            master.Append("       M1.[Alias], ");
            master.Append("       M1.[ParentGrp] as [Group], ");
            master.Append("       M1.[MasterType] as [Type], ");
            master.Append("       H1.[RecType] as [SubType] ");
            master.Append("FROM");
            master.Append("       [Master1] M1 ");
            master.Append("INNER JOIN");
            master.AppendFormat(" ({0}) H1 ", hlep1sub1);
            master.Append("       ON H1.[Code] = M1.[Code] ");
            master.Append("WHERE");
            master.Append("       M1.[BlockedMaster] = 0 AND ");
            master.Append("       M1.[DeactiveMaster] = 0 AND ");
            master.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.SundayCreditors);
            master.Append("ORDER BY");
            master.Append("       M1.[Name] ");

            return master.ToString();
        }

        /// <summary>
        /// Returns detail rows for every SundayCreditors master, including blocked or deactivated
        /// ones, because both flags are returned as columns rather than filtered. With no ORDER BY
        /// the row order is not defined.
        /// </summary>
        public static string ListAccountMaster()
        {
            StringBuilder hlep1 = new StringBuilder();

            hlep1.Append("SELECT DISTINCT");
            hlep1.Append("       [Code], ");
            hlep1.Append("       [RecType] ");
            hlep1.Append("FROM");
            hlep1.Append("       [Help1] ");
            hlep1.Append("WHERE");
            hlep1.AppendFormat(" [RecType] = {0} ", (short)103); // Party

            StringBuilder master = new StringBuilder();

            master.Append("SELECT");
            master.Append("       M1.[Code], ");
            master.Append("       M1.[MasterType] as [Type], ");
            master.Append("       H1.[RecType] as [SubType], ");
            master.Append("       M1.[CreationTime] as [Date], ");
            master.Append("       M1.[Name], ");
            master.Append("       M1.[Alias], ");
            master.Append("       M1.[PrintName] as [Print], ");
            master.Append("       M1.[ParentGrp] as [Group], ");
            master.Append("       M1.[BlockedMaster], ");
            master.Append("       M1.[DeactiveMaster], ");
            master.Append("       M1.[CM1], ");
            master.Append("       M1.[CM2], ");
            master.Append("       M1.[CM3], ");
            master.Append("       M1.[CM4], ");
            master.Append("       M1.[D1], ");
            master.Append("       M1.[D2], ");
            master.Append("       M1.[D3], ");
            master.Append("       M1.[I1], ");
            master.Append("       M1.[I2], ");
            master.Append("       M1.[I3], ");
            master.Append("       M1.[B2], ");
            master.Append("       M1.[B11], ");
            master.Append("       MA.[StateCodeLong] as [StateCode], ");
            master.Append("       MA.[Mobile], ");
            master.Append("       MA.[Email], ");
            // As with the company address, this concatenation is NULL when any of the four lines
            // is NULL, which includes the case where no address row was joined.
            master.Append("      (MA.[Address1] + ';' + MA.[Address2] + ';' + MA.[Address3] + ';' + MA.[Address4])  As [Address] ");
            master.Append("FROM");
            master.Append("       [Master1] M1 ");
            // Both joins are LEFT JOINs. A master with no RecType 103 Help1 row gets a NULL
            // SubType, and one with no MasterAddressInfo row gets NULL StateCode, Mobile, Email
            // and Address. A master with several address rows appears once per row.
            master.Append("LEFT JOIN");
            master.AppendFormat(" ({0}) H1 ", hlep1);
            master.Append("       ON H1.[Code] = M1.[Code] ");
            master.Append("LEFT JOIN");
            master.Append("       [MasterAddressInfo] MA ");
            master.Append("       ON MA.[MasterCode] = M1.[Code] ");
            master.Append("WHERE");
            master.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.SundayCreditors);

            return master.ToString();
        }
        
        /// <summary>
        /// Version-aware overload of ListItemMaster that returns a wider column set for every Item
        /// master. It applies no blocked or deactivated filter and no ORDER BY.
        /// </summary>
        public static string ListItemMaster(string version)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       M1.[Code], ");
            builder.Append("       M1.[MasterType] as [Type], ");
            builder.Append("       M1.[CreationTime] as [Date], ");
            builder.Append("       M1.[Name], ");
            builder.Append("       M1.[Alias], ");
            builder.Append("       M1.[PrintName] as [Print], ");
            builder.Append("       M1.[ParentGrp] as [Group], ");
            builder.Append("       M1.[BlockedMaster], ");
            builder.Append("       M1.[DeactiveMaster], ");
            builder.Append("       M1.[C3], ");
            builder.Append("       M1.[CM1], ");
            builder.Append("       M1.[CM2], ");
            builder.Append("       M1.[CM3], ");
            builder.Append("       M1.[CM8], ");
            builder.Append("       M1.[D1], ");
            builder.Append("       M1.[D2], ");
            builder.Append("       M1.[D3], ");
            builder.Append("       M1.[D4], ");
            builder.Append("       M1.[D16], ");

            // Only "17" reads the real D21, D22 and HSNCode columns. "16" reads D21 and D22 but
            // supplies an empty HSNCode, and any other value, null included, supplies 0.0 for both
            // numbers and an empty HSNCode. The comparison is exact, so "17.0" or " 17" takes the
            // last branch. Each branch yields the same column names in the same position and ends
            // with a comma, since I1 follows.
            if (version == "17")
            {
                builder.Append("       M1.[D21], ");
                builder.Append("       M1.[D22], ");
                builder.Append("       M1.[HSNCode], ");
            }
            else if (version == "16")
            {
                builder.Append("       M1.[D21], ");
                builder.Append("       M1.[D22], ");
                builder.Append("       CONVERT(VARCHAR, '') as [HSNCode], ");
            }
            else
            {
                // CONVERT fixes the types of these constant columns as FLOAT and VARCHAR. A
                // VARCHAR with no length in CONVERT defaults to 30 characters.
                builder.Append("       CONVERT(FLOAT, 0.0) as [D21], ");
                builder.Append("       CONVERT(FLOAT, 0.0) as [D22], ");
                builder.Append("       CONVERT(VARCHAR, '') as [HSNCode], ");
            }

            builder.Append("       M1.[I1], ");
            builder.Append("       M1.[I2], ");
            builder.Append("       M1.[I3], ");
            builder.Append("       M1.[I7], ");
            builder.Append("       M1.[I8], ");
            builder.Append("       M1.[B16], ");
            builder.Append("       M1.[B20], ");
            builder.Append("       M1.[B25] ");
            builder.Append("FROM");
            builder.Append("       [Master1] M1 ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Item);

            return builder.ToString();
        }
    }
}
