/*
 * Builds Microsoft Access SQL text: balance and stock totals, pending order amounts, account, item
 * and contact lists, and ledger rows over the Master1, Tran2, Tran3 and related tables. Each
 * method is static, keeps no shared state and only returns a string. The caller runs that text and
 * binds the @-named parameters it contains, such as @date, @statusDate, @code or @accountCode.
 * Enum values and caller-supplied code lists are written into the text as numbers. The OFn column
 * name returned by the two optional-field-name queries is the kind of name that
 * GetAllItemWithCycle and ListContact place inside brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalviria.Data.SqlServer;
namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        #region Home

        public static string AmountPayable()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       SUM(Amount) as ClosingBalance  ");
            query.Append("FROM");
            query.Append("(SELECT ");
            // DISTINCT collapses the identical rows produced when several Help1 rows share one
            // Master1 code; F and S1 are already grouped to one row per code.
            query.Append("         Distinct M.Code,M.Name,");
            query.Append("         S1.MTB  AS MainTransBal,");
            query.Append("         F.MainOpBal, ");
            // ISNULL here is Access's one-argument test, so IIF turns a missing total into 0.0
            // before adding. Without it, Null + number yields Null and the account would drop out
            // of the sum.
            query.Append("         (IIF(ISNULL(S1.MTB), 0.0, S1.MTB) +IIF(ISNULL(F.MainOpBal), 0.0, F.MainOpBal))as [Amount] ");
            query.Append("FROM");
            // Access SQL requires nested parentheses when more than two tables are joined, so each
            // join closes one of these open brackets.
            query.Append(" ((( ");
            query.Append("       [Master1] M ");
            query.Append("INNER JOIN");
            query.Append("       [Help1] H1 ");
            query.Append("       ON M.[Code]=H1.[Code] ");
            query.Append(" ) ");
            // This is an inner join, so an account with no Folio1 row is excluded even if it has
            // Tran2 movements.
            query.Append("INNER JOIN");
            query.Append("(SELECT ");
            query.Append("      MasterCode, SUM(D1) as MainOpBal ");
            query.Append("FROM");
            query.Append("      [Folio1] ");
            query.Append("Group By ");
            query.Append("      MasterCode) as F ");
            query.Append("      ON F.mastercode=  M.Code ");
            query.Append(" ) ");
            // This is a left join, so accounts with no matching Tran2 rows up to @date stay in the
            // result with a null MTB.
            query.Append("LEFT JOIN");
            query.Append("(SELECT ");
            query.Append("      mastercode1, Sum(Value1)  AS MTB ");
            query.Append("FROM");
            query.Append("       [Tran2] ");
            query.Append("WHERE");
            query.Append("       Date <= DATEVALUE(@date) AND   ");
            query.Append("       RecType = 1  ");
            query.Append("Group By ");
            query.Append("      MasterCode1) as S1 ");
            query.Append("      ON (S1.Mastercode1 = M.Code) ");
            query.Append(" ) ");
            query.Append("WHERE");
            // Enum values are cast and written as plain numbers, so the SQL compares against the
            // enum's underlying value.
            query.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)AccountGroup.SundryCreditor);
            query.AppendFormat(" M.[MasterType] = {0} ", (byte)MasterType.Account);
            query.Append("       ) D ");
            query.Append("WHERE");
            query.Append("        Amount>0");

            return query.ToString();
        }

        #endregion

        #region Atlas

        public static string Income(IList<long> directIncomeAccount, IList<long> indirectIncomeAccount)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as Income ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND  ");
            // A null or empty list writes [MasterCode1] = 0 instead of an empty IN () list, which
            // is not valid SQL. The branch still returns its one row.
            if (directIncomeAccount == null || directIncomeAccount.Count <= 0)
            {
                query.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                // Codes are joined as plain numbers, e.g. {101, 205} becomes IN (101,205).
                query.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", directIncomeAccount));
            }
            query.Append(" UNION ALL ");
            query.Append("SELECT ");
            query.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as expense ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");
            if (indirectIncomeAccount == null || indirectIncomeAccount.Count <= 0)
            {
                query.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                query.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", indirectIncomeAccount));
            }
            return query.ToString();
        }

        /// <summary>
        /// Same shape as Income, with the direct list feeding the first row and the indirect list
        /// the second. Both branches compute CR1 - DR1 and are named expense.
        /// </summary>
        public static string Expense(IList<long> directExpenseAccount, IList<long> indirectExpenseAccount)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as expense ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND  ");
            // A null or empty list falls back to [MasterCode1] = 0 here as well, keeping the SQL
            // valid.
            if (directExpenseAccount == null || directExpenseAccount.Count <= 0)
            {
                query.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                query.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", directExpenseAccount));
            }
            query.Append(" UNION ALL ");
            query.Append("SELECT ");
            query.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as expense ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");
            if (indirectExpenseAccount == null || indirectExpenseAccount.Count <= 0)
            {
                query.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                query.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", indirectExpenseAccount));
            }
            return query.ToString();
        }

        #endregion

        #region Quasar

        public static string TotalStock()
        {
            // Per-item opening total taken from Tran4 D1, with no date filter.
            StringBuilder openingBalanceQuery = new StringBuilder();
            openingBalanceQuery.Append("SELECT");
            openingBalanceQuery.Append("       T.[MasterCode1], ");
            openingBalanceQuery.Append(" SUM(T.[D1]) as [OpeningStock] ");
            openingBalanceQuery.Append("FROM");
            openingBalanceQuery.Append("       [Tran4] T ");
            openingBalanceQuery.Append("GROUP BY");
            openingBalanceQuery.Append("       T.[MasterCode1] ");

            // Per-item movement total from Tran2, limited to the Stock transaction type and to
            // @statusDate, which the caller must bind.
            StringBuilder runningBalanceQuery = new StringBuilder();
            runningBalanceQuery.Append("SELECT");
            runningBalanceQuery.Append("       T.[MasterCode1], ");
            // AppendFormat with no arguments is used like Append here. It would throw if the
            // literal ever contained a brace.
            runningBalanceQuery.AppendFormat(" SUM(T.[Value1]) as [RunningStock] ");
            runningBalanceQuery.Append("FROM");
            runningBalanceQuery.Append("       [TRAN2] T ");
            runningBalanceQuery.Append("WHERE");
            runningBalanceQuery.AppendFormat(" T.[RecType] = {0} AND ", (short)TransactionType.Stock);
            runningBalanceQuery.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            runningBalanceQuery.Append("GROUP BY");
            runningBalanceQuery.Append("       T.[MasterCode1] ");

            // Left joins from Master1 keep items that have no opening or movement rows, and the
            // IIF/ISNULL pairs turn those gaps into 0.0. OpeningStock is selected but only
            // ClosingStock is summed by the outer query.
            StringBuilder finalDataQuery = new StringBuilder();
            finalDataQuery.Append("SELECT");
            finalDataQuery.Append("       T4.[OpeningStock], ");
            finalDataQuery.Append("       ( ");
            finalDataQuery.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            finalDataQuery.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            finalDataQuery.Append("       ) as [ClosingStock] ");
            finalDataQuery.Append("FROM");
            finalDataQuery.Append(" ( ");
            finalDataQuery.Append("       [Master1] M1 ");
            finalDataQuery.Append("LEFT JOIN");
            // The inner StringBuilder is passed as a format argument, so its ToString text is
            // inserted verbatim and any braces in it are not parsed as placeholders.
            finalDataQuery.AppendFormat(" ({0}) T4 ", openingBalanceQuery);
            finalDataQuery.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            finalDataQuery.Append(" ) ");
            finalDataQuery.Append("LEFT JOIN");
            finalDataQuery.AppendFormat(" ({0}) T2 ", runningBalanceQuery);
            finalDataQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            finalDataQuery.Append("WHERE");
            finalDataQuery.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            finalDataQuery.Append("       M1.[B21] = 0 ");

            // The outer SUM collapses the per-item closing stocks into a single row.
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       sum(ClosingStock) as TotalStock ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", finalDataQuery);
            return query.ToString();
        }

        #endregion

        #region JazzyPurchase.cs

        public static string PurchaseOrders()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            query.Append("FROM");
            query.Append("(SELECT");
            query.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            query.Append("FROM");
            query.Append(" (( ");
            query.Append("       [Tran3] T3 ");
            query.Append("INNER JOIN");
            query.Append("       [Tran3] Tr3 ");
            // This self-join on RefCode ties every row of a reference to its qualifying header
            // row. A T3 row contributes once for each qualifying Tr3 row with the same RefCode.
            query.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            query.Append(" ) ");
            query.Append("INNER JOIN");
            query.Append("       [MASTER1] M1 ");
            query.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            query.Append(" ) ");
            query.Append("WHERE");
            query.Append("       Tr3.[Method] = 1 AND ");
            query.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)VoucherType.PurchaseOrder);
            query.Append("      Tr3.[Date] <= DATEVALUE(@date) AND ");
            query.Append("      Tr3.[RECTYPE] = 4 AND ");
            query.Append("      T3.[Date] <= DATEVALUE(@date)  ");
            query.Append("GROUP BY");
            query.Append("       M1.[Name],T3.[MasterCode2] ");
            // HAVING tests the VALUE1 total, not the product, so a party with a non-zero VALUE1
            // sum is kept even if its PendingAmount comes out as 0.
            query.Append("HAVING");
            query.Append("       SUM(T3.VALUE1)<>0 )D");

            return query.ToString();
        }

        #endregion

        #region JazzySales.cs

        /// <summary>
        /// Same calculation as PurchaseOrders, but the header rows are SalesOrder vouchers or the
        /// listed vchtype/vchcode pair for this side. Anything changed in one of the two queries
        /// likely needs the same change in the other.
        /// </summary>
        public static string SaleOrders()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            query.Append("FROM");
            query.Append("(SELECT");
            query.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            query.Append("FROM");
            query.Append(" (( ");
            query.Append("       [Tran3] T3 ");
            query.Append("INNER JOIN");
            query.Append("       [Tran3] Tr3 ");
            query.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            query.Append(" ) ");
            query.Append("INNER JOIN");
            query.Append("       [MASTER1] M1 ");
            query.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            query.Append(" ) ");
            query.Append("WHERE");
            query.Append("       Tr3.[Method] = 1 AND ");
            query.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (byte)VoucherType.SalesOrder);
            query.Append("      Tr3.[Date] <= DATEVALUE(@date) AND ");
            query.Append("      Tr3.[RECTYPE] = 4 AND ");
            query.Append("      T3.[Date] <= DATEVALUE(@date)  ");
            query.Append("GROUP BY");
            query.Append("       M1.[Name],T3.[MasterCode2] ");
            query.Append("HAVING");
            query.Append("       SUM(T3.VALUE1)<>0 )D");


            return query.ToString();
        }

        #endregion

        #region MasterControl.cs

        public static string GetAllMasterCode()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("        [Code], ");
            query.Append("        [MasterType] as [Type],");
            query.Append("        [ParentGrp] as [Group] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [ParentGrp] = @groupCode");

            return query.ToString();
        }


        public static string IsMasterDeActivated()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [DeactiveMaster] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [Code] = @code ");

            return query.ToString();
        }

        /// <summary>
        /// Returns one Amount row per Tran2 row whose MasterCode1 equals accCode. Rows are not
        /// filtered by RecType or date, and they are not summed.
        /// </summary>
        public static string AmountOnly(long accCode)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [Value1] as [Amount] ");
            query.Append("FROM");
            query.Append("       [Tran2]  ");
            query.Append("WHERE");
            query.AppendFormat("    [MasterCode1] IN ({0}) ", accCode);
            return query.ToString();
        }


        #endregion

        #region Services.cs

        public static string GetMasterPrintName()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [PrintName] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [Code] = @code ");

            return query.ToString();
        }

        /// <summary>
        /// Lists every account group, deactivated ones included, with Name, DeactiveMaster and Code
        /// so the caller can filter or mark them.
        /// </summary>
        public static string ListAccountGroup()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.AccountGroup);

            return query.ToString();
        }

        /// <summary>
        /// Lists material centres, and unlike the group and item lists it excludes deactivated ones
        /// in SQL.
        /// </summary>
        public static string ListMaterialCenter()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.MaterialCenter);
            query.Append("       AND [DeactiveMaster] = 0  ");

            return query.ToString();
        }

        /// <summary>
        /// Lists account groups whose ParentGrp equals code, so only direct subgroups are returned.
        /// </summary>
        public static string ListAccountGroup(long code)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.AccountGroup);
            query.AppendFormat(" AND [ParentGrp] = {0} ", code);

            return query.ToString();
        }

        /// <summary>
        /// Lists Account masters with notes, email and mobile. The left join keeps accounts that
        /// have no MasterAddressInfo row, with null Email and Mobile.
        /// </summary>
        public static string ListAccount(string codes)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[DeactiveMaster], ");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[MasterNotes], ");
            query.Append("       M.[Email], ");
            query.Append("       M.[Mobile] ");
            query.Append("FROM");
            query.Append(" ( ");
            query.Append("       [Master1] M1 ");
            query.Append("Left JOIN");
            query.Append("       [MasterAddressInfo] M ");
            query.Append("       ON M.[MasterCode] = M1.[Code] ");
            query.Append(" ) ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[Mastertype] = {0} ", (byte)MasterType.Account);
            // The exact string "0" means no code filter, so every account is returned.
            if (codes != "0")
            {
                // The list is split on commas, each piece is trimmed, and only pieces that parse
                // as long are kept, e.g. " 12, x ,7" becomes "12,7". A null string is passed
                // through as null.
                string safeCodes = codes == null
                    ? codes
                    : string.Join(",", codes.Split(',').Select(c => c.Trim()).Where(c => { long value; return long.TryParse(c, out value); }));
                query.AppendFormat("   AND M1.[Code] IN ({0}) ", safeCodes);
            }
            return query.ToString();
        }

        /// <summary>
        /// Lists every Account master with ParentGrp added and no code filter. Deactivated accounts
        /// are included, and the left join keeps accounts without address rows.
        /// </summary>
        public static string ListAccount()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[DeactiveMaster], ");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[ParentGrp], ");
            query.Append("       M.[Email], ");
            query.Append("       M.[Mobile] ");
            query.Append("FROM");
            query.Append(" ( ");
            query.Append("       [Master1] M1 ");
            query.Append("Left JOIN");
            query.Append("       [MasterAddressInfo] M ");
            query.Append("       ON M.[MasterCode] = M1.[Code] ");
            query.Append(" ) ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[Mastertype] = {0} ", (byte)MasterType.Account);

            return query.ToString();
        }

        /// <summary>
        /// Returns active Account masters under the parent groups in codes, with a built Address
        /// string, Email, Mobile and the OF1 to OF10 columns. Caller-supplied filter text can then
        /// be applied to that result. The inner query is wrapped as derived table A, so the filters
        /// can refer to A's output names such as Address or OF3 instead of the underlying joins.
        /// </summary>
        public static string ListAccount(List<long> codes, string filterQueryOnField, string relationOperator, string filterQueryOnOptionalField)
        {
            StringBuilder innerQuery = new StringBuilder();
            innerQuery.Append("SELECT ");
            innerQuery.Append("       M1.[Name], ");
            innerQuery.Append("       M1.[DeactiveMaster], ");
            innerQuery.Append("       M1.[Code], ");
            innerQuery.Append("       M1.[ParentGrp], ");
            innerQuery.Append("       ( ");
            // In Access, + between strings yields Null if any operand is Null. The IIF wrappers
            // turn missing city, state or country names into empty strings, while a null Address1,
            // Address2 or Address3 still makes the whole Address null.
            innerQuery.Append("       Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' +");
            innerQuery.Append("        IIF(ISNULL(MC.[Name]),'', MC.[Name]) + ' '+");
            innerQuery.Append("        IIF(ISNULL(MS.[Name]),'', MS.[Name]) + ' '+");
            innerQuery.Append("        IIF(ISNULL(MCo.[Name]),'', MCo.[Name]) ");
            innerQuery.Append("       ) as [Address], ");
            innerQuery.Append("       Ma.[Email], ");
            innerQuery.Append("       Ma.[Mobile], ");
            innerQuery.Append("       Ma.[OF1], ");
            innerQuery.Append("       Ma.[OF2], ");
            innerQuery.Append("       Ma.[OF3], ");
            innerQuery.Append("       Ma.[OF4], ");
            innerQuery.Append("       Ma.[OF5], ");
            innerQuery.Append("       Ma.[OF6], ");
            innerQuery.Append("       Ma.[OF7], ");
            innerQuery.Append("       Ma.[OF8], ");
            innerQuery.Append("       Ma.[OF9], ");
            innerQuery.Append("       Ma.[OF10] ");
            innerQuery.Append("FROM");
            innerQuery.Append("  ((( ");
            innerQuery.Append("       [MasterAddressInfo] Ma ");
            // The right join keeps every Master1 row even without an address record; the three
            // Master1 aliases then resolve city, state and country codes to names.
            innerQuery.Append("RIGHT JOIN");
            innerQuery.Append("       [Master1] M1 ");
            innerQuery.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            innerQuery.Append(" ) ");
            innerQuery.Append("LEFT JOIN");
            innerQuery.AppendFormat(" [Master1] MC ");
            innerQuery.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            innerQuery.Append(" ) ");
            innerQuery.Append("LEFT JOIN");
            innerQuery.AppendFormat(" [Master1] MS ");
            innerQuery.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            innerQuery.Append(" ) ");
            innerQuery.Append("LEFT JOIN");
            innerQuery.AppendFormat(" [Master1] MCo ");
            innerQuery.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            innerQuery.Append("WHERE");
            innerQuery.AppendFormat(" M1.[Mastertype] = {0} ", (byte)MasterType.Account);
            innerQuery.Append("         AND M1.[DeactiveMaster] = 0 ");
            // The codes are parent group codes written as plain numbers, e.g. {3, 9} gives IN
            // (3,9).
            innerQuery.AppendFormat("   AND M1.[ParentGrp] IN ({0}) ", string.Join(",", codes));

            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       A.* ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) A ", innerQuery);

            // The filter strings are inserted as written. relationOperator is used only when both
            // filters are present, e.g. "A.[OF1]='x'", "OR", "A.[Email]<>''" gives WHERE
            // A.[OF1]='x' OR A.[Email]<>''.
            if (!string.IsNullOrWhiteSpace(filterQueryOnField))
            {
                query.AppendFormat("   WHERE {0} ", filterQueryOnField);
            }

            if (!string.IsNullOrWhiteSpace(filterQueryOnOptionalField))
            {
                // With only the optional filter present, it becomes the sole WHERE clause and
                // relationOperator is ignored.
                if (string.IsNullOrWhiteSpace(filterQueryOnField))
                {
                    query.AppendFormat(" WHERE {0} ", filterQueryOnOptionalField);
                }
                else
                {
                    query.AppendFormat("  {0} {1} ", relationOperator, filterQueryOnOptionalField);
                }
            }
            return query.ToString();
        }

        /// <summary>
        /// Lists every item master with Name, DeactiveMaster and Code, deactivated items included.
        /// </summary>
        public static string ListItems()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0}  ", (byte)MasterType.Item);

            return query.ToString();
        }

        /// <summary>
        /// Lists every item group master, deactivated ones included.
        /// </summary>
        public static string ListItemGroups()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0}  ", (byte)MasterType.ItemGroup);

            return query.ToString();
        }

        /// <summary>
        /// Returns Email, Mobile and Name for every active master of any MasterType. The left join
        /// keeps masters without an address row, with null contact fields.
        /// </summary>
        public static string GetAccountMail()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       M.[Email], ");
            query.Append("       M.[Mobile], ");
            query.Append("       M1.[Name] ");
            query.Append("FROM");
            query.Append(" ( ");
            query.Append("       [Master1] M1 ");
            query.Append("Left JOIN");
            query.Append("       [MasterAddressInfo] M ");
            query.Append("       ON M.[MasterCode] = M1.[Code] ");
            query.Append(" ) ");
            query.Append("WHERE");
            query.Append("  M1.[DeactiveMaster] = 0  ");
            return query.ToString();
        }

        /// <summary>
        /// Looks up which optional column holds the caption fieldName in the CONFIG row with
        /// RECTYPE 2 and TYPE 2. Access's Switch returns the OFn label of the first caption column
        /// C1 to C10 that equals the name, or Null if none match. For example, if C3 holds the
        /// caption and C1 and C2 do not, FieldName is 'OF3'. That value names a MasterAddressInfo
        /// column.
        /// </summary>
        public static string GetAccountMasterOptionalFieldName(string fieldName)
        {
            // A null name becomes an empty string, and each single quote is doubled so the value
            // stays one SQL string literal, e.g. Cust's Day becomes Cust''s Day.
            string escapedFieldName = (fieldName ?? string.Empty).Replace("'", "''");
            StringBuilder query = new StringBuilder();
            query.Append("SELECT  Switch( ");
            query.AppendFormat(" C1  = '{0}' , 'OF1', ", escapedFieldName);
            query.AppendFormat(" C2  = '{0}' , 'OF2', ", escapedFieldName);
            query.AppendFormat(" C3 = '{0}' , 'OF3' ,", escapedFieldName);
            query.AppendFormat(" C4   = '{0}' , 'OF4', ", escapedFieldName);
            query.AppendFormat(" C5   = '{0}' , 'OF5' , ", escapedFieldName);
            query.AppendFormat(" C6  = '{0}' , 'OF6' , ", escapedFieldName);
            query.AppendFormat(" C7  = '{0}' , 'OF7' , ", escapedFieldName);
            query.AppendFormat(" C8  = '{0}' , 'OF8' , ", escapedFieldName);
            query.AppendFormat(" C9 = '{0}' , 'OF9' , ", escapedFieldName);
            query.AppendFormat(" C10 = '{0}' , 'OF10' ", escapedFieldName);
            query.AppendFormat(" )  AS FieldName   ");
            query.Append("FROM");
            query.Append("    [CONFIG]  ");
            query.Append("WHERE");
            query.Append(" [RECTYPE] = 2 AND [TYPE] = 2 ");

            return query.ToString();
        }

        /// <summary>
        /// Same lookup as the account version, but against the CONFIG row with TYPE 6, so it
        /// resolves captions defined for item masters.
        /// </summary>
        public static string GetItemMasterOptionalFieldName(string fieldName)
        {
            string escapedFieldName = (fieldName ?? string.Empty).Replace("'", "''");
            StringBuilder query = new StringBuilder();
            query.Append("SELECT  Switch( ");
            query.AppendFormat(" C1  = '{0}' , 'OF1', ", escapedFieldName);
            query.AppendFormat(" C2  = '{0}' , 'OF2', ", escapedFieldName);
            query.AppendFormat(" C3 = '{0}' , 'OF3' ,", escapedFieldName);
            query.AppendFormat(" C4   = '{0}' , 'OF4', ", escapedFieldName);
            query.AppendFormat(" C5   = '{0}' , 'OF5' , ", escapedFieldName);
            query.AppendFormat(" C6  = '{0}' , 'OF6' , ", escapedFieldName);
            query.AppendFormat(" C7  = '{0}' , 'OF7' , ", escapedFieldName);
            query.AppendFormat(" C8  = '{0}' , 'OF8' , ", escapedFieldName);
            query.AppendFormat(" C9 = '{0}' , 'OF9' , ", escapedFieldName);
            query.AppendFormat(" C10 = '{0}' , 'OF10' ", escapedFieldName);
            query.AppendFormat(" )  AS FieldName   ");
            query.Append("FROM");
            query.Append("    [CONFIG]  ");
            query.Append("WHERE");
            query.Append(" [RECTYPE] = 2 AND [TYPE] = 6 ");

            return query.ToString();
        }

        /// <summary>
        /// Returns ItemCode, Name and the value of one MasterAddressInfo column as Cycle, for the
        /// items in itemCodes whose value in that column is not empty. The column name is normally
        /// an OFn value from GetItemMasterOptionalFieldName. The inner join drops items that have
        /// no address row.
        /// </summary>
        public static string GetAllItemWithCycle(string optinalFieldName, List<long> itemCodes)
        {
            // Removing ']' keeps the supplied name inside the bracketed identifier [ ... ]. A null
            // name becomes an empty string.
            string safeFieldName = (optinalFieldName ?? string.Empty).Replace("]", string.Empty);
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       M1.[Code] AS [ItemCode], ");
            query.Append("       M1.[Name], ");
            query.AppendFormat(" MA.[{0}] AS [Cycle]", safeFieldName);
            query.Append("FROM");
            query.Append("  [Master1] M1 ");
            query.Append("INNER JOIN");
            query.Append("    [MasterAddressInfo] MA ON ");
            query.Append(" M1.[Code] = MA.[MasterCode]");
            query.Append("WHERE");
            query.AppendFormat("      M1.[MasterType] = {0} AND M1.[Code] IN ({1}) ", (byte)MasterType.Item, string.Join(",", itemCodes));
            // The same column is tested against '' here, so rows with an empty value are skipped.
            // Rows with a Null value also drop out, because comparing Null matches nothing.
            query.AppendFormat("  AND MA.[{0}] <> '' ", safeFieldName);

            return query.ToString();
        }

        /// <summary>
        /// Returns Date, item code and the CM1 value as AccountCode from Tran2 rows with VchType 9
        /// and IsReturnQty 0, for the given items, newest first. The caller can take the first row
        /// per item as its latest.
        /// </summary>
        public static string ListItemSale(List<long> itemCodes)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT   ");
            query.Append("       [Date], ");
            query.Append("       [MasterCode1] As [ItemCode], ");
            query.Append("       [CM1] AS [AccountCode] ");
            query.Append("FROM");
            query.Append("  [Tran2] ");
            query.Append("WHERE");
            query.Append("            [VchType] = 9 ");
            query.Append("       AND  [IsReturnQty] = 0 ");
            query.AppendFormat(" AND  [MasterCode1] IN ({0}) ", string.Join(",", itemCodes));
            query.Append("   ORDER BY [DATE] DESC");

            return query.ToString();
        }

        /// <summary>
        /// Returns contact rows (email, mobile, built address and name) for the active masters in
        /// codes that have a non-empty email or mobile. Optional Birthday and Anniversary columns
        /// are read from the named MasterAddressInfo fields.
        /// </summary>
        public static string ListContact(List<long> codes, string birthayField, string anniversaryField)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       Ma.[Email], ");
            query.Append("       Ma.[Mobile], ");
            query.Append("       ( ");
            // LTRIM strips the leading spaces left when the first address parts are empty, e.g.
            // Address1 '' and Address2 'Main St' yield text starting with 'Main St'.
            query.Append("       LTRIM(Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' +");
            query.Append("        IIF(ISNULL(MC.[Name]),'', MC.[Name]) + ' '+");
            query.Append("        IIF(ISNULL(MS.[Name]),'', MS.[Name]) + ' '+");
            query.Append("        IIF(ISNULL(MCo.[Name]),'', MCo.[Name])) ");
            query.Append("       ) as [Address], ");
            query.Append("       M1.[Name] ");
            // Each optional column is appended with its own leading comma only when a field name
            // is given, so the select list stays valid with none, one or both. ']' is removed to
            // keep the name inside its brackets.
            if (!string.IsNullOrWhiteSpace(birthayField))
            {
                query.AppendFormat(",      Ma.[{0}] As [Birthday]", birthayField.Replace("]", string.Empty));
            }

            if (!string.IsNullOrWhiteSpace(anniversaryField))
            {
                query.AppendFormat(",       Ma.[{0}] As [Anniversary] ", anniversaryField.Replace("]", string.Empty));
            }
            query.Append("FROM");
            query.Append("  ((( ");
            query.Append("       [MasterAddressInfo] Ma ");
            query.Append("RIGHT JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            query.Append(" ) ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" [Master1] MC ");
            query.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            query.Append(" ) ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" [Master1] MS ");
            query.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            query.Append(" ) ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" [Master1] MCo ");
            query.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            query.Append("WHERE");
            query.Append("  M1.[DeactiveMaster] = 0  ");
            // Although Master1 is right-joined, masters without an address record drop out here,
            // because their null Email and Mobile make both comparisons fail.
            query.Append("  AND   (Ma.[Email] <> '' OR  Ma.[Mobile] <> '') ");
            query.AppendFormat("   AND M1.[Code] IN ({0}) ", string.Join(",", codes));

            return query.ToString();
        }

        #endregion

        #region Splendid.cs

        public static string GetPendingAmount()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       T.[RefCode], ");
            query.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            query.Append("FROM");
            query.Append("       [TRAN3] T ");
            query.Append("WHERE");
            query.Append("       T.[RecType] = 1 AND ");
            query.Append("       T.[MasterCode1] = @accountCode AND ");
            query.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            query.Append("GROUP BY");
            query.Append("       T.[RefCode] ");

            return query.ToString();
        }

        #endregion

        #region Thena.cs

        public static string AccountLedgerReportForAlert()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       T2.[Date], ");
            query.Append("       T2.[VchType] as [Type], ");
            query.Append("       T2.[VchNo] as [Number], ");
            query.Append("       T2.[Value1] as [Amount], ");
            query.Append("       T2.[ShortNar] as [Narration], ");
            query.Append("       MA.[Email], ");
            query.Append("       MA.[Mobile],");
            // Account is the NameAlias of another RecType 1 row on the same voucher, where
            // nameoralias is 1. With TOP 1 and no ORDER BY, the query does not fix which row is
            // chosen when several match, and a voucher with no such row gives Null.
            query.Append("      (Select top 1 h1.NameAlias from  Tran2 as t22 inner join Help1 as h1 on h1.Code=t22.MasterCode1 ");
            query.Append("WHERE");
            query.Append("   t22.VchCode =T2.VchCode And h1.nameoralias=1 and t22.rectype = 1  and t22.mastercode1 <> @accountCode ) as [Account], ");
            // The two OR branches both require a non-empty ShortNar and together cover rows both
            // on and off @accountCode. In effect, this picks some non-empty narration from a
            // RecType 1 or 5 row of the same voucher, with the row order not fixed.
            query.Append(" (select Top 1 shortnar from tran2 where rectype IN (1,5) and ");
            query.AppendFormat("((MasterCode1= @accountCode and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>@accountCode)) and vchcode=T2.vchcode) as ShortNarr  ");
            query.Append("FROM");
            query.Append(" ( ");
            query.Append("       [Tran2] T2 ");
            // The left join keeps ledger rows whose account has no address record, with null Email
            // and Mobile.
            query.Append("LEFT JOIN");
            query.Append("       [MasterAddressInfo] MA ");
            query.Append("       ON MA.[MasterCode] = T2.[MasterCode1] ");
            query.Append(" ) ");
            query.Append("WHERE");
            query.Append("       T2.[Rectype] = 1 AND ");
            query.Append("       (T2.[Date] >= DATEVALUE(@startDate) AND T2.[Date] <= DATEVALUE(@endDate)) AND ");
            query.AppendFormat("    T2.[MasterCode1] = @accountCode ");
            // Sorting by date, then voucher type, number and code keeps entries in a repeatable
            // chronological order, even when several vouchers fall on the same day.
            query.Append("ORDER BY");
            query.Append("       T2.[Date], T2.[VchType], T2.[VchNo], T2.[VchCode] ");

            return query.ToString();
        }

        #endregion
    }

}
