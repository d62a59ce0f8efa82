/*
 * Builds the text of SQL Server SELECT statements over master, configuration, transaction and
 * user-control tables. Every method is static, keeps no shared state and only returns a string for
 * a caller to run. Most list queries read Master1 rows of chosen MasterType values, some
 * left-joined to Config or to grouped sums from Tran2, Tran4 and Folio1. The single-value lookups
 * leave @-prefixed placeholders such as @code, @type, @name, @date and @username, which the caller
 * must bind before running. Enum members are cast to byte or short before formatting, so their
 * numeric values, not their member names, land in the SQL text.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        /// <summary>
        /// Returns one row per Master1 record whose MasterType is one of twelve listed kinds, with
        /// its general columns plus two Config fields. No parameter needs binding; the version
        /// argument only changes how CM11 is produced.
        /// </summary>
        public static string ListOtherMaster(string version)
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[MasterType] as [Type], ");
            ___sqlFormat.Append("       M1.[CreationTime] as [Date], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias], ");
            ___sqlFormat.Append("       M1.[PrintName] as [Print], ");
            ___sqlFormat.Append("       M1.[ParentGrp] as [Group], ");
            ___sqlFormat.Append("       M1.[BlockedMaster], ");
            ___sqlFormat.Append("       M1.[DeactiveMaster], ");
            ___sqlFormat.Append("       M1.[B2], ");
            ___sqlFormat.Append("       M1.[B3], ");
            ___sqlFormat.Append("       M1.[B6], ");
            ___sqlFormat.Append("       M1.[B9], ");
            ___sqlFormat.Append("       M1.[B11], ");
            ___sqlFormat.Append("       M1.[B12], ");
            ___sqlFormat.Append("       M1.[B13], ");
            ___sqlFormat.Append("       M1.[B23], ");
            ___sqlFormat.Append("       M1.[C1], ");
            ___sqlFormat.Append("       M1.[CM1], ");
            ___sqlFormat.Append("       M1.[CM2], ");
            ___sqlFormat.Append("       M1.[CM3], ");
            ___sqlFormat.Append("       M1.[CM4], ");
            ___sqlFormat.Append("       M1.[CM7], ");

            // For version "17" or "16" the real CM11 column is read. For any other string,
            // including null, a constant INT zero aliased as CM11 is selected instead, so readers
            // of the result always find a CM11 column under the same name.
            if (version == "17")
            {
                ___sqlFormat.Append("       M1.[CM11], ");
            }
            else if (version == "16")
            {
                ___sqlFormat.Append("       M1.[CM11], ");
            }
            else
            {
                ___sqlFormat.Append("       CONVERT(INT, 0) as [CM11], ");
            }

            ___sqlFormat.Append("       M1.[D1], ");
            ___sqlFormat.Append("       M1.[D2], ");
            ___sqlFormat.Append("       M1.[D3], ");
            ___sqlFormat.Append("       M1.[D4], ");
            ___sqlFormat.Append("       M1.[I1], ");
            ___sqlFormat.Append("       M1.[I2], ");
            ___sqlFormat.Append("       M1.[I3], ");
            ___sqlFormat.Append("       M1.[I5], ");
            ___sqlFormat.Append("       M1.[I6], ");
            ___sqlFormat.Append("       M1.[M1], ");
            // ItemDiscount and DsStructure come from the joined Config row. When a master has no
            // Config row with Rectype 1, both are NULL.
            ___sqlFormat.Append("       C.[B3] as [ItemDiscount], ");
            ___sqlFormat.Append("       C.[L18] as [DsStructure] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.Append("       [Config]  C ");
            ___sqlFormat.Append(" ON ");
            // The Rectype = 1 test sits in the ON clause rather than in WHERE, so masters without
            // a matching Config row still appear. Moved to WHERE, the test would discard them,
            // because their C columns are NULL.
            ___sqlFormat.Append("    M1.[Code] =  C.[L1] AND C.[Rectype] = 1 ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[MasterType] IN ");
            ___sqlFormat.AppendFormat(" ( ");
            // Casting to byte makes AppendFormat write the enum's numeric value. Formatting the
            // enum itself would write its member name, which SQL Server would read as an unknown
            // column.
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.AccountGroup);
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.ItemGroup);
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.Unit);
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.VoucherClass);
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.Vehicle1);
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.Vehicle2);
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.VoucherClassGroup);
            ___sqlFormat.AppendFormat("        {0},  ", (byte)MasterType.PriceListMaster);
            ___sqlFormat.AppendFormat("        {0},  ", (byte)MasterType.City);
            ___sqlFormat.AppendFormat("        {0},  ", (byte)MasterType.TaxType);
            ___sqlFormat.AppendFormat("        {0},  ", (byte)MasterType.Area);
            // The last value carries no trailing comma, so an added type must go before it, or
            // this line must gain a comma.
            ___sqlFormat.AppendFormat("        {0}  ", (byte)MasterType.State);
            ___sqlFormat.AppendFormat(" ) ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Uses the same column list as ListOtherMaster, restricted to godown masters, with an
        /// optional filter on the MasterSeriesGrp text.
        /// </summary>
        public static string ListGodowns(string version, long masterSeriesGroupCode)
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[MasterType] as [Type], ");
            ___sqlFormat.Append("       M1.[CreationTime] as [Date], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias], ");
            ___sqlFormat.Append("       M1.[PrintName] as [Print], ");
            ___sqlFormat.Append("       M1.[ParentGrp] as [Group], ");
            ___sqlFormat.Append("       M1.[BlockedMaster], ");
            ___sqlFormat.Append("       M1.[DeactiveMaster], ");
            ___sqlFormat.Append("       M1.[B2], ");
            ___sqlFormat.Append("       M1.[B3], ");
            ___sqlFormat.Append("       M1.[B6], ");
            ___sqlFormat.Append("       M1.[B9], ");
            ___sqlFormat.Append("       M1.[B11], ");
            ___sqlFormat.Append("       M1.[B12], ");
            ___sqlFormat.Append("       M1.[B13], ");
            ___sqlFormat.Append("       M1.[B23], ");
            ___sqlFormat.Append("       M1.[C1], ");
            ___sqlFormat.Append("       M1.[CM1], ");
            ___sqlFormat.Append("       M1.[CM2], ");
            ___sqlFormat.Append("       M1.[CM3], ");
            ___sqlFormat.Append("       M1.[CM4], ");
            ___sqlFormat.Append("       M1.[CM7], ");

            // Versions "17" and "16" read CM11; any other value, including null, yields an INT
            // zero under the same alias.
            if(version == "17")
            {
                ___sqlFormat.Append("       M1.[CM11], ");
            }
            else if (version == "16")
            {
                ___sqlFormat.Append("       M1.[CM11], ");
            }
            else
            {
                ___sqlFormat.Append("       CONVERT(INT, 0) as [CM11], ");
            }


            ___sqlFormat.Append("       M1.[D1], ");
            ___sqlFormat.Append("       M1.[D2], ");
            ___sqlFormat.Append("       M1.[D3], ");
            ___sqlFormat.Append("       M1.[D4], ");
            ___sqlFormat.Append("       M1.[I1], ");
            ___sqlFormat.Append("       M1.[I2], ");
            ___sqlFormat.Append("       M1.[I3], ");
            ___sqlFormat.Append("       M1.[I5], ");
            ___sqlFormat.Append("       M1.[I6], ");
            ___sqlFormat.Append("       M1.[M1], ");
            // ItemDiscount and DsStructure are NULL for godowns with no Config row of Rectype 1.
            ___sqlFormat.Append("       C.[B3] as [ItemDiscount], ");
            ___sqlFormat.Append("       C.[L18] as [DsStructure] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("LEFT JOIN");
            // Config is filtered to Rectype 1 inside a derived table before the left join. This
            // keeps godowns without such a row in the result, with NULL Config fields.
            ___sqlFormat.Append("    ( SELECT [B3], [L1], [L18] FROM [Config]  WHERE [Rectype] = 1 ) AS C ");
            ___sqlFormat.Append(" ON ");
            ___sqlFormat.Append("   C.[L1] =  M1.[Code]");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[MasterType] IN ");
            ___sqlFormat.AppendFormat(" ( ");
            ___sqlFormat.AppendFormat("        {0} ", (byte)MasterType.Godown);
            ___sqlFormat.AppendFormat(" ) ");

            // A code of zero or below applies no series-group filter, so every godown is returned.
            if (masterSeriesGroupCode > 0)
            {
                // The number is matched as a substring of MasterSeriesGrp. With 12, any value
                // containing the characters 12, such as 112 or 120, matches.
                ___sqlFormat.AppendFormat(" AND M1.[MasterSeriesGrp] LIKE '%{0}%' ", masterSeriesGroupCode);
            }

            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns Series masters with the same column set, optionally limited to those linked to a
        /// voucher series group through Tran10.
        /// </summary>
        public static string ListSeries(string version, long voucherSeriesGroupCode)
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[MasterType] as [Type], ");
            ___sqlFormat.Append("       M1.[CreationTime] as [Date], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias], ");
            ___sqlFormat.Append("       M1.[PrintName] as [Print], ");
            ___sqlFormat.Append("       M1.[ParentGrp] as [Group], ");
            ___sqlFormat.Append("       M1.[BlockedMaster], ");
            ___sqlFormat.Append("       M1.[DeactiveMaster], ");
            ___sqlFormat.Append("       M1.[B2], ");
            ___sqlFormat.Append("       M1.[B3], ");
            ___sqlFormat.Append("       M1.[B6], ");
            ___sqlFormat.Append("       M1.[B9], ");
            ___sqlFormat.Append("       M1.[B11], ");
            ___sqlFormat.Append("       M1.[B12], ");
            ___sqlFormat.Append("       M1.[B13], ");
            ___sqlFormat.Append("       M1.[B23], ");
            ___sqlFormat.Append("       M1.[C1], ");
            ___sqlFormat.Append("       M1.[CM1], ");
            ___sqlFormat.Append("       M1.[CM2], ");
            ___sqlFormat.Append("       M1.[CM3], ");
            ___sqlFormat.Append("       M1.[CM4], ");
            ___sqlFormat.Append("       M1.[CM7], ");

            // Versions "17" and "16" read CM11; any other value selects an INT zero named CM11.
            if(version == "17")
            {
                ___sqlFormat.Append("       M1.[CM11], ");
            }
            else if (version == "16")
            {
                ___sqlFormat.Append("       M1.[CM11], ");
            }
            else
            {
                ___sqlFormat.Append("       CONVERT(INT, 0) as [CM11], ");
            }

            ___sqlFormat.Append("       M1.[D1], ");
            ___sqlFormat.Append("       M1.[D2], ");
            ___sqlFormat.Append("       M1.[D3], ");
            ___sqlFormat.Append("       M1.[D4], ");
            ___sqlFormat.Append("       M1.[I1], ");
            ___sqlFormat.Append("       M1.[I2], ");
            ___sqlFormat.Append("       M1.[I3], ");
            ___sqlFormat.Append("       M1.[I5], ");
            ___sqlFormat.Append("       M1.[I6], ");
            ___sqlFormat.Append("       M1.[M1], ");
            ___sqlFormat.Append("       C.[B3] as [ItemDiscount], ");
            ___sqlFormat.Append("       C.[L18] as [DsStructure] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.Append("    ( SELECT [B3], [L1], [L18] FROM [Config]  WHERE [Rectype] = 1 ) AS C ");
            ___sqlFormat.Append(" ON ");
            ___sqlFormat.Append("   C.[L1] =  M1.[Code]");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[MasterType] IN ");
            ___sqlFormat.AppendFormat(" ( ");
            ___sqlFormat.AppendFormat("        {0} ", (byte)MasterType.Series);
            ___sqlFormat.AppendFormat(" ) ");

            // Only a positive group code applies the link filter; otherwise every Series master is
            // listed.
            if (voucherSeriesGroupCode > 0)
            {
                // Keeps a Series master only when some Tran10 row with Rectype 7 has this group
                // code in Mastercode1 and the master's code in Mastercode2. The long is written
                // into the SQL as a plain number.
                ___sqlFormat.AppendFormat(" AND M1.[Code] IN (SELECT [Mastercode2] FROM [Tran10] WHERE [Rectype] = 7 AND [Mastercode1] = {0})", voucherSeriesGroupCode);
            }

            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Reads MasterSupport rows for City and Item masters, exposing RecType as SubType. There
        /// is no join and no parameter to bind.
        /// </summary>
        public static string ListMasterSupport(string version)
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("     [MasterCode], ");
            ___sqlFormat.Append("     [MasterType] As [Type], ");
            ___sqlFormat.Append("     [RecType] AS [SubType], ");
            ___sqlFormat.Append("     [Date], ");
            ___sqlFormat.Append("     [C1], ");
            ___sqlFormat.Append("     [CM1], ");
            ___sqlFormat.Append("     [CM2], ");
            ___sqlFormat.Append("     [CM3], ");

            // As in the Master1 lists, versions "17" and "16" read CM4, and any other value gets a
            // constant INT zero named CM4.
            if(version == "17")
            {
                ___sqlFormat.Append("       [CM4], ");
            }
            else if (version == "16")
            {
                ___sqlFormat.Append("       [CM4], ");
            }
            else
            {
                ___sqlFormat.Append("       CONVERT(INT, 0) as [CM4], ");
            }

            ___sqlFormat.Append("     [D1], ");
            ___sqlFormat.Append("     [D2], ");
            ___sqlFormat.Append("     [D3], ");
            ___sqlFormat.Append("     [D4], ");
            ___sqlFormat.Append("     [D5], ");
            ___sqlFormat.Append("     [D8], ");
            ___sqlFormat.Append("     [I1], ");
            ___sqlFormat.Append("     [I2], ");
            ___sqlFormat.Append("     [I3] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [MasterSupport] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [MasterType] IN ");
            ___sqlFormat.AppendFormat(" ( ");
            ___sqlFormat.AppendFormat("        {0}, ", (byte)MasterType.City);
            ___sqlFormat.AppendFormat("        {0} ", (byte)MasterType.Item);
            ___sqlFormat.AppendFormat(" ) ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns one row per Account master with its closing balance, credit limit, mobile and
        /// email, and a Help1 user record type when one exists. Three subqueries are built first in
        /// separate builders and then inlined as derived tables.
        /// </summary>
        public static string ListAccountUpdates()
        {
            // Opening balance per master is the sum of all Folio1 D1 values for that code.
            // Grouping gives one row per code, so the later join cannot repeat an account.
            StringBuilder OpeningBalanceQuery = new StringBuilder();
            OpeningBalanceQuery.Append("SELECT");
            OpeningBalanceQuery.Append("       F.[MasterCode], ");
            OpeningBalanceQuery.Append("       SUM(F.[D1]) as [OpeningBalance] ");
            OpeningBalanceQuery.Append("FROM");
            OpeningBalanceQuery.Append("       [Folio1] F ");
            OpeningBalanceQuery.Append("GROUP BY");
            OpeningBalanceQuery.Append("       F.[MasterCode] ");

            // Running balance per master sums TRAN2 Value1 over ledger-type rows only, again
            // giving one row per MasterCode1.
            StringBuilder RunningBalanceQuery = new StringBuilder();
            RunningBalanceQuery.Append("SELECT");
            RunningBalanceQuery.Append("       T.[MasterCode1], ");
            RunningBalanceQuery.Append("       SUM(T.[Value1]) as [RunningBalance] ");
            RunningBalanceQuery.Append("FROM");
            RunningBalanceQuery.Append("       [TRAN2] T ");
            RunningBalanceQuery.Append("WHERE");
            // The short cast writes the record type as a number for comparison with RecType.
            RunningBalanceQuery.AppendFormat(" T.[RecType] = {0} ", (short)RecordType.Ledger);
            RunningBalanceQuery.Append("GROUP BY");
            RunningBalanceQuery.Append("       T.[MasterCode1] ");


            //Help Security
            StringBuilder HelpSecurityQuery = new StringBuilder();
            // DISTINCT over Code with a single fixed RecType yields at most one row per code. The
            // left join can therefore add SubType without duplicating accounts.
            HelpSecurityQuery.Append("SELECT DISTINCT");
            HelpSecurityQuery.Append("       [Code], ");
            HelpSecurityQuery.Append("       [RecType] ");
            HelpSecurityQuery.Append("FROM");
            HelpSecurityQuery.Append("       [Help1] ");
            HelpSecurityQuery.Append("WHERE");
            HelpSecurityQuery.AppendFormat(" [RecType] = {0} ", (short)HelpRecordType.User);

            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[MasterType] as [Type], ");
            // SubType is NULL for accounts that have no Help1 row of the user record type.
            ___sqlFormat.Append("       H1.[RecType] as [SubType], ");
            ___sqlFormat.Append("       M1.[BlockedMaster], ");
            ___sqlFormat.Append("       M1.[DeactiveMaster], ");
            // ClosingBalance is opening plus running, with a missing side counted as 0.0. An
            // opening of 500 and a ledger sum of -200 give 300; an account with no Folio1 or TRAN2
            // rows gives 0.0 rather than NULL.
            ___sqlFormat.Append("       ( ");
            ___sqlFormat.Append("          ISNULL(F1.[OpeningBalance], 0.0) + ");
            ___sqlFormat.Append("          ISNULL(T2.[RunningBalance], 0.0)   ");
            ___sqlFormat.Append("       ) as [ClosingBalance], ");
            ___sqlFormat.Append("       M1.[D1] as [CreditLimit], ");
            ___sqlFormat.Append("       MA.[Mobile], ");
            ___sqlFormat.Append("       MA.[Email] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("LEFT JOIN");
            // Passing a StringBuilder to AppendFormat inserts its ToString text. Each subquery is
            // thus embedded in parentheses, followed by its alias.
            ___sqlFormat.AppendFormat(" ({0}) H1 ", HelpSecurityQuery);
            ___sqlFormat.Append("       ON H1.[Code] = M1.[Code] ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.AppendFormat(" ({0}) F1 ", OpeningBalanceQuery);
            ___sqlFormat.Append("       ON F1.[MasterCode] = M1.[Code] ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.AppendFormat(" ({0}) T2 ", RunningBalanceQuery);
            ___sqlFormat.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            // Mobile and Email are NULL for accounts with no MasterAddressInfo row.
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.Append("       [MasterAddressInfo] MA ");
            ___sqlFormat.Append("       ON MA.[MasterCode] = M1.[Code] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Account);
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns one row per Item master with B21 = 0, with closing stock, sale and purchase
        /// prices and a few extra columns. The version decides whether D21 and D22 are real
        /// columns.
        /// </summary>
        public static string ListItemUpdates(string version)
        {
            // Opening stock per item is the sum of Tran4 D1 with no record-type filter, grouped so
            // each item joins to at most one row.
            StringBuilder OpeningStockQuery = new StringBuilder();
            OpeningStockQuery.Append("SELECT");
            OpeningStockQuery.Append("       T.[MasterCode1], ");
            OpeningStockQuery.Append("       SUM(T.[D1]) as [OpeningStock] ");
            OpeningStockQuery.Append("FROM");
            OpeningStockQuery.Append("       [Tran4] T ");
            OpeningStockQuery.Append("GROUP BY");
            OpeningStockQuery.Append("       T.[MasterCode1] ");

            // Running stock sums TRAN2 Value1 over stock-type rows only, one row per MasterCode1.
            StringBuilder RunningStockQuery = new StringBuilder();
            RunningStockQuery.Append("SELECT");
            RunningStockQuery.Append("       T.[MasterCode1], ");
            RunningStockQuery.Append("       SUM(T.[Value1]) as [RunningStock] ");
            RunningStockQuery.Append("FROM");
            RunningStockQuery.Append("       [TRAN2] T ");
            RunningStockQuery.Append("WHERE");
            RunningStockQuery.AppendFormat(" T.[RecType] = {0} ", (short)RecordType.Stock);
            RunningStockQuery.Append("GROUP BY");
            RunningStockQuery.Append("       T.[MasterCode1] ");

            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[MasterType] as [Type], ");
            ___sqlFormat.Append("       M1.[BlockedMaster], ");
            ___sqlFormat.Append("       M1.[DeactiveMaster], ");
            // Missing opening or running stock counts as 0.0. An opening of 40 with movements
            // summing to -15 gives a ClosingStock of 35.
            ___sqlFormat.Append("       ( ");
            ___sqlFormat.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            ___sqlFormat.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            ___sqlFormat.Append("       ) as [ClosingStock], ");
            ___sqlFormat.Append("       M1.[D3] as [SalePrice], ");
            ___sqlFormat.Append("       M1.[D4] as [PurchasePrice], ");
            ___sqlFormat.Append("       M1.[B20], ");
            ___sqlFormat.Append("       M1.[I7], ");
            ___sqlFormat.Append("       M1.[I8], ");

            // Versions "17" and "16" read D21 and D22; any other value selects FLOAT zero
            // constants under the same names. D22 has no trailing comma because it is the last
            // column before FROM.
            if (version == "17")
            {
                ___sqlFormat.Append("       M1.[D21], ");
                ___sqlFormat.Append("       M1.[D22] ");
            }
            else if (version == "16")
            {
                ___sqlFormat.Append("       M1.[D21], ");
                ___sqlFormat.Append("       M1.[D22] ");
            }
            else
            {
                ___sqlFormat.Append("       CONVERT(FLOAT, 0.0) as [D21], ");
                ___sqlFormat.Append("       CONVERT(FLOAT, 0.0) as [D22] ");
            }
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.AppendFormat(" ({0}) T4 ", OpeningStockQuery);
            ___sqlFormat.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.AppendFormat(" ({0}) T2 ", RunningStockQuery);
            ___sqlFormat.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            ___sqlFormat.Append("WHERE");
            // Items with a non-zero B21 are left out. A NULL B21 also fails the equality test, so
            // such rows are excluded as well.
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            ___sqlFormat.Append("       M1.[B21] = 0 ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns Config rows of the container record type. Each row carries the I2 column, named
        /// NoOfParameters, of the Master1 row whose Code equals L1; it is NULL when no such master
        /// exists.
        /// </summary>
        public static string ListItemParameters()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       C.[C1], ");
            ___sqlFormat.Append("       C.[C2], ");
            ___sqlFormat.Append("       C.[C3], ");
            ___sqlFormat.Append("       C.[I1], ");
            ___sqlFormat.Append("       C.[I2], ");
            ___sqlFormat.Append("       C.[I3], ");
            ___sqlFormat.Append("       C.[M1], ");
            ___sqlFormat.Append("       C.[L1], ");
            ___sqlFormat.Append("       M.[I2] as [NoOfParameters] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Config] C ");
            ___sqlFormat.Append("LEFT JOIN");
            ___sqlFormat.Append("       [Master1] as M  ");
            // The join matches on code alone, not MasterType, so any master with that code
            // supplies I2.
            ___sqlFormat.Append("       ON M.[Code] = C.[L1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" C.[RecType] = {0} ", (byte)ConfigRecordType.Countainer);
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns Tran10 rows whose VchType is the item price list type, with SrNo renamed
        /// SerialNumber. No parameters need binding.
        /// </summary>
        public static string ListItemPrices()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [VchType], ");
            ___sqlFormat.Append("       [RecType], ");
            ___sqlFormat.Append("       [SrNo] as [SerialNumber], ");
            ___sqlFormat.Append("       [MasterCode1], ");
            ___sqlFormat.Append("       [MasterCode2], ");
            ___sqlFormat.Append("       [Date], ");
            ___sqlFormat.Append("       [C1], ");
            ___sqlFormat.Append("       [D1], ");
            ___sqlFormat.Append("       [D2], ");
            ___sqlFormat.Append("       [D3], ");
            ___sqlFormat.Append("       [D4], ");
            ___sqlFormat.Append("       [D7], ");
            ___sqlFormat.Append("       [I1] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Tran10] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [VchType] IN ");
            ___sqlFormat.AppendFormat(" ( ");
            ___sqlFormat.AppendFormat("        {0} ", (byte)VoucherType.ItemPriceList);
            ___sqlFormat.AppendFormat(" ) ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns code, name and alias of accounts that are neither blocked nor deactivated, have
        /// a Help1 user row, and whose MasterSeriesGrp text contains the given code.
        /// </summary>
        public static string ListPartiesByUser(long masterSeriesGroupCode)
        {
            StringBuilder HelpSecurityQuery = new StringBuilder();
            HelpSecurityQuery.Append("SELECT DISTINCT");
            HelpSecurityQuery.Append("       [Code], ");
            HelpSecurityQuery.Append("       [RecType] ");
            HelpSecurityQuery.Append("FROM");
            HelpSecurityQuery.Append("       [Help1] ");
            HelpSecurityQuery.Append("WHERE");
            HelpSecurityQuery.AppendFormat(" [RecType] = {0} ", (short)HelpRecordType.User);


            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            // This inner join drops accounts with no Help1 user row, unlike the left join in
            // ListAccountUpdates.
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.AppendFormat(" ({0}) H1 ", HelpSecurityQuery);
            ___sqlFormat.Append("       ON H1.[Code] = M1.[Code] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[BlockedMaster] = 0 AND ");
            ___sqlFormat.Append("       M1.[DeactiveMaster] = 0 AND ");
            // Unlike ListGodowns, the filter is always applied. A code of 0 still requires
            // MasterSeriesGrp to contain the digit 0, and 7 also matches 17 or 70.
            ___sqlFormat.AppendFormat(" M1.[MasterSeriesGrp] LIKE '%{0}%' AND ", masterSeriesGroupCode);
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Account);
            return ___sqlFormat.ToString();
        }

        public static string ListPartiesByBroker()
        {
            StringBuilder HelpSecurityQuery = new StringBuilder();
            HelpSecurityQuery.Append("SELECT DISTINCT");
            HelpSecurityQuery.Append("       [Code], ");
            HelpSecurityQuery.Append("       [RecType] ");
            HelpSecurityQuery.Append("FROM");
            HelpSecurityQuery.Append("       [Help1] ");
            HelpSecurityQuery.Append("WHERE");
            HelpSecurityQuery.AppendFormat(" [RecType] = {0} ", (short)HelpRecordType.User);


            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.AppendFormat(" ({0}) H1 ", HelpSecurityQuery);
            ___sqlFormat.Append("       ON H1.[Code] = M1.[Code] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[BlockedMaster] = 0 AND ");
            ___sqlFormat.Append("       M1.[DeactiveMaster] = 0 AND ");
            // AppendFormat with no arguments and no braces writes the text unchanged, so
            // @brokerCode stays a parameter placeholder.
            ___sqlFormat.AppendFormat(" M1.[CM3] = @brokerCode AND ");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Account);
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Item counterpart of ListPartiesByUser: Help1 rows of the item record type gate the list.
        /// Only DeactiveMaster is checked, so blocked items still appear.
        /// </summary>
        public static string ListItemsByUser(long masterSeriesGroupCode)
        {
            StringBuilder HelpSecurityQuery = new StringBuilder();
            HelpSecurityQuery.Append("SELECT DISTINCT");
            HelpSecurityQuery.Append("       [Code], ");
            HelpSecurityQuery.Append("       [RecType] ");
            HelpSecurityQuery.Append("FROM");
            HelpSecurityQuery.Append("       [Help1] ");
            HelpSecurityQuery.Append("WHERE");
            HelpSecurityQuery.AppendFormat(" [RecType] = {0} ", (short)HelpRecordType.Item);


            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.AppendFormat(" ({0}) H1 ", HelpSecurityQuery);
            ___sqlFormat.Append("       ON H1.[Code] = M1.[Code] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[DeactiveMaster] = 0 AND ");
            // The series filter is applied for every code, including 0, by substring match.
            ___sqlFormat.AppendFormat(" M1.[MasterSeriesGrp] LIKE '%{0}%' AND ", masterSeriesGroupCode);
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Item);
            return ___sqlFormat.ToString();
        }

        public static string ListItemsByBroker()
        {
            StringBuilder HelpSecurityQuery = new StringBuilder();
            HelpSecurityQuery.Append("SELECT DISTINCT");
            HelpSecurityQuery.Append("       [Code], ");
            HelpSecurityQuery.Append("       [RecType] ");
            HelpSecurityQuery.Append("FROM");
            HelpSecurityQuery.Append("       [Help1] ");
            HelpSecurityQuery.Append("WHERE");
            HelpSecurityQuery.AppendFormat(" [RecType] = {0} ", (short)HelpRecordType.Item);


            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       M1.[Code], ");
            ___sqlFormat.Append("       M1.[Name], ");
            ___sqlFormat.Append("       M1.[Alias] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.AppendFormat(" ({0}) H1 ", HelpSecurityQuery);
            ___sqlFormat.Append("       ON H1.[Code] = M1.[Code] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       M1.[DeactiveMaster] = 0 AND ");
            ___sqlFormat.AppendFormat(" M1.[CM3] = @brokerCode AND ");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.Item);
            return ___sqlFormat.ToString();
        }

        public static string GetMasterSeriesGroupCode()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [L3] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [UserControl] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [RecType] = 7 AND ");
            ___sqlFormat.Append("       [Name]= @username ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Performs the same UserControl lookup as GetMasterSeriesGroupCode but returns L2.
        /// </summary>
        public static string GeVoucherSeriesGroupCode()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [L2] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [UserControl] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [RecType] = 7 AND ");
            ___sqlFormat.Append("       [Name]= @username ");
            return ___sqlFormat.ToString();
        }

        public static string GetMasterName()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [Name] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [MasterType] = @type AND ");
            ___sqlFormat.Append("       [Code] = @code ");
            return ___sqlFormat.ToString();
        }

        public static string GetMasterCode()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [Code] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [MasterType] = @type AND ");
            ___sqlFormat.Append("       [Name] = @name ");
            return ___sqlFormat.ToString();
        }

        public static string IsMasterExist()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       1 ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [MasterType] = @type AND ");
            ___sqlFormat.Append("       [Code] = @code ");
            return ___sqlFormat.ToString();
        }

        public static string IsMasterExistByName()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       1 ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.Append("       [MasterType] = @type AND ");
            ___sqlFormat.Append("       [Name] = @name ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Returns the highest Code in Master1 across all master types, or no row on an empty
        /// table. Sorting descending and taking TOP 1 is what picks the maximum.
        /// </summary>
        public static string GetLastMasterCode()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT TOP 1");
            ___sqlFormat.Append("      [Code] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("      [Master1] ");
            ___sqlFormat.Append("ORDER BY");
            ___sqlFormat.Append("      [Code] Desc ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Resolves an item's main unit name in one statement. The inner query reads the item's CM1
        /// unit code, and the outer query reads the Unit master with that code.
        /// </summary>
        public static string GetUnitNameMain()
        {
            StringBuilder MainUnitQuery = new StringBuilder();
            MainUnitQuery.Append("SELECT");
            MainUnitQuery.Append("       [CM1] ");
            MainUnitQuery.Append("FROM");
            MainUnitQuery.Append("       [Master1] ");
            MainUnitQuery.Append("WHERE");
            MainUnitQuery.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Item);
            MainUnitQuery.Append("       [Code] = @itemCode ");

            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [Name] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Unit);
            // The inner query is a scalar subquery, so it must yield at most one row or SQL Server
            // raises an error. If the item is missing or CM1 is NULL, Code = NULL matches nothing
            // and the result is empty.
            ___sqlFormat.AppendFormat(" [Code] = ({0}) ", MainUnitQuery);
            return ___sqlFormat.ToString();
        }

        public static string GetUnitNameAlt()
        {
            StringBuilder AltUnitQuery = new StringBuilder();
            AltUnitQuery.Append("SELECT");
            // ISNULL falls back to CM1 when CM2 is NULL, so an item without a CM2 value reports
            // the name of its CM1 unit.
            AltUnitQuery.Append("       ISNULL([CM2], [CM1]) ");
            AltUnitQuery.Append("FROM");
            AltUnitQuery.Append("       [Master1] ");
            AltUnitQuery.Append("WHERE");
            AltUnitQuery.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Item);
            AltUnitQuery.Append("       [Code] = @itemCode ");


            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       [Name] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Master1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Unit);
            ___sqlFormat.AppendFormat(" [Code] = ({0}) ", AltUnitQuery);
            return ___sqlFormat.ToString();
        }

        public static string GetItemClosingStockMain()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       SUM(T2.[Value1]) as [ClosingStock] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Tran2] T2 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            ___sqlFormat.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Stock);
            ___sqlFormat.Append("       T2.[MasterCode2] = @godownCode AND ");
            ___sqlFormat.Append("       T2.[MasterCode1] = @code AND ");
            ___sqlFormat.Append("       T2.[Date] <= @date ");
            // UNION ALL rather than UNION keeps both rows even when the two sums are equal; UNION
            // would merge them and the total would lose one part. Example: movements 10 and -3
            // with a Tran4 sum of 5 give rows 7 and 5, total 12.
            ___sqlFormat.Append(" UNION ALL ");
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       SUM(T4.[D1]) as [ClosingStock] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Tran4] T4 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("       ON M1.[Code] = T4.[MasterCode1] ");
            // The Tran4 part has no date filter, so its rows count whatever @date is.
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            ___sqlFormat.Append("       T4.[MasterCode2] = @godownCode AND ");
            ___sqlFormat.Append("       T4.[MasterCode1] = @code ");
            return ___sqlFormat.ToString();
        }

        /// <summary>
        /// Has the same two-row shape as GetItemClosingStockMain, but sums Tran2 Value2 and Tran4
        /// D2 instead of Value1 and D1.
        /// </summary>
        public static string GetItemClosingStockAlt()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       SUM(T2.[Value2]) as [ClosingStock] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Tran2] T2 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            ___sqlFormat.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Stock);
            ___sqlFormat.Append("       T2.[MasterCode2] = @godownCode AND ");
            ___sqlFormat.Append("       T2.[MasterCode1] = @code AND ");
            ___sqlFormat.Append("       T2.[Date] <= @date ");
            ___sqlFormat.Append(" UNION ALL ");
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       SUM(T4.[D2]) as [ClosingStock] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Tran4] T4 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("       ON M1.[Code] = T4.[MasterCode1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            ___sqlFormat.Append("       T4.[MasterCode2] = @godownCode AND ");
            ___sqlFormat.Append("       T4.[MasterCode1] = @code ");
            return ___sqlFormat.ToString();
        }

        public static string GetAccountClosingBalanceMain()
        {
            StringBuilder ___sqlFormat = new StringBuilder();
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       SUM(T2.[Value1]) as [ClosingBalance] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Tran2] T2 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Account);
            ___sqlFormat.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Ledger);
            ___sqlFormat.Append("       T2.[MasterCode1] = @code AND ");
            ___sqlFormat.Append("       T2.[Date] <= @date ");
            ___sqlFormat.Append(" UNION ALL ");
            ___sqlFormat.Append("SELECT");
            ___sqlFormat.Append("       SUM(F1.[D1]) as [ClosingBalance] ");
            ___sqlFormat.Append("FROM");
            ___sqlFormat.Append("       [Folio1] F1 ");
            ___sqlFormat.Append("INNER JOIN");
            ___sqlFormat.Append("       [Master1] M1 ");
            ___sqlFormat.Append("       ON M1.[Code] = F1.[MasterCode] ");
            ___sqlFormat.Append("WHERE");
            ___sqlFormat.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Account);
            ___sqlFormat.Append("       F1.[MasterCode] = @code ");
            return ___sqlFormat.ToString();
        }
    }
}
