/*
 * Builds SQL text for balances, totals, order values and master lists from an accounting database.
 * Each public static method returns one query string and keeps no state, so the methods can be
 * called in any order. Queries that use @date, @groupCode, @accountCode or @statusDate leave these
 * as named parameters for the caller to bind before running. Account and group codes are written
 * directly into the text, either with string.Join over long lists or through JoinCodes for
 * comma-separated strings, and enum members are cast to numbers before formatting. The
 * optional-field lookups return column names of the form OF1 to OF10, the same names that the
 * filtered ListAccount overload selects from MasterAddressInfo.
 */
using Zalviria.Data.Store.Enumerations;
using System;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    /// <SUMMARY>
    /// This class is used for getting queries for getting data from busy accounting software.
    /// </SUMMARY>
    internal partial class QueryHelperForSqlServer
    {
        /// <SUMMARY>
        /// Get the query for retriveing the closing balance of cash accounts.
        /// </SUMMARY>
        /// <param name="accountCode">Account code list.</param>
        /// <returns>Autogenetared query string</returns>
        public static string CashAccountAmount(IList<long> accountCode)
        {
            
            // Builds a query that returns one ClosingBalance row. The inner derived table D picks
            // the Master1 row whose Code is the CashAccount value and computes OpBal and
            // RunningBal for it, and the outer SELECT adds the two. The caller must bind @date. If
            // no Master1 row has that code, the result has no rows.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       (OpBal+RunningBal) as ClosingBalance ");
            queryString.Append("FROM");
            queryString.Append("(SELECT ");

            // OpBal is a correlated scalar subquery on Folio1 keyed by M1.Code. Because it is
            // scalar, it must yield at most one row per code, or SQL Server raises an error when
            // the query runs.
            queryString.Append("(SELECT ");
            queryString.Append("       [D1] ");
            queryString.Append("FROM");
            queryString.Append("      [Folio1] ");
            queryString.Append("WHERE");
            queryString.Append("      MasterCode = M1.Code) as OpBal, ");

            // RunningBal sums Value1 over Tran2 rows dated on or before @date with RecType 1. It
            // is restricted to the given account codes, not to M1.Code. In SQL a SUM over no
            // matching rows is NULL, and NULL plus OpBal is NULL, so ClosingBalance can come back
            // NULL.
            queryString.Append("(SELECT ");
            queryString.Append("       Sum(Value1) ");
            queryString.Append("FROM");
            queryString.Append("       [Tran2] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND RecType = 1 ");
            // A list of 101 and 205 yields "AND [MasterCode1] IN (101,205)". A null or empty list
            // takes the else branch, which filters on MasterCode1 = 0 so that an empty IN list is
            // never written.
            if ((accountCode != null) && (accountCode.Count > 0))
            {
                // The closing parenthesis and the alias here end the RunningBal subquery, so both
                // branches must close it the same way.
                queryString.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ", string.Join<long>(",", accountCode));
            }
            else
            {
                queryString.Append("        AND [MasterCode1] =0) as RunningBal ");
            }

            queryString.Append("FROM");
            queryString.Append("       [Master1] M1 ");
            queryString.Append("WHERE");
            // The enum is cast to byte so that its numeric value, not its name, is formatted into
            // the SQL.
            queryString.AppendFormat("       M1.Code={0}) D ", (byte)MasterBankCash.CashAccount);


            return queryString.ToString();

        }

        /// <SUMMARY>
        /// Get the query for retriveing the closing balance of bank accounts.
        /// </SUMMARY>
        /// <param name="accountCode">Account code list.</param>
        /// <returns>Autogenetared query string</returns>
        public static string BankAccountAmount(IList<long> accountCode)
        {

            // Same query as CashAccountAmount, except that D selects the Master1 row whose Code is
            // the BankAccount value. The same @date binding, empty-list fallback and NULL result
            // apply.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       (OpBal+RunningBal) as ClosingBalance ");
            queryString.Append("FROM");
            queryString.Append("(SELECT ");

            queryString.Append("(SELECT ");
            queryString.Append("       [D1] ");
            queryString.Append("FROM");
            queryString.Append("      [Folio1] ");
            queryString.Append("WHERE");
            queryString.Append("      MasterCode = M1.Code) as OpBal, ");

            queryString.Append("(SELECT ");
            queryString.Append("       Sum(Value1) ");
            queryString.Append("FROM");
            queryString.Append("       [Tran2] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND RecType = 1   ");
            if ((accountCode != null) && (accountCode.Count > 0))
            {
                // The codes are longs joined by string.Join, so the IN list holds only their
                // decimal text.
                queryString.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ", string.Join<long>(",", accountCode));
            }
            else
            {
                queryString.Append("        AND [MasterCode1] =0) as RunningBal ");
            }

            queryString.Append("FROM");
            queryString.Append("       [Master1] M1 ");
            queryString.Append("WHERE");
            queryString.AppendFormat("       M1.Code={0}) D", (byte)MasterBankCash.BankAccount);
         

            return queryString.ToString();

        }

        /// <SUMMARY>
        /// Get the query for retriveing distinct account names from the 
        /// master table those are to recevie amount.
        /// </SUMMARY>
        /// <returns>Autogenetared query string</returns>
        public static string AmountReceivable()
        {
            // Builds a query that returns a single SUM over accounts whose computed balance is
            // negative. AmountPayable is identical except for the final sign test, so an account
            // with Amount exactly 0 is counted by neither. The caller binds @date.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       SUM(Amount) as ClosingBalance  ");
            queryString.Append("FROM");
            queryString.Append("(SELECT ");
            // DISTINCT collapses the repeated rows that appear when an account matches more than
            // one Help1 row, because every selected column depends only on the account.
            queryString.Append("         Distinct M.Code,M.Name,");
            queryString.Append("         ISNULL(S1.MTB,0) AS MainTransBal,");
            // Amount is the account's opening sum plus its transaction sum, with ISNULL turning
            // "no Tran2 rows" into 0. For example, MainOpBal -500 and MTB 200 give -300, which
            // passes the Amount<0 filter. MainOpBal 100 with no transactions gives 100 and is
            // excluded.
            queryString.Append("         F.MainOpBal,(ISNULL(S1.MTB,0) + MainOpBal) Amount ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] M ");
            queryString.Append("INNER JOIN");
            queryString.Append("       [Help1] H1 ");
            queryString.Append("       ON M.[Code]=H1.[Code] ");

            // Folio1 is pre-aggregated per MasterCode, so each account joins to exactly one
            // opening row. Because this is an INNER JOIN, accounts with no Folio1 row drop out
            // entirely.
            queryString.Append("INNER JOIN");
            queryString.Append("(SELECT ");
            queryString.Append("      MasterCode, SUM(D1) as MainOpBal ");
            queryString.Append("FROM");
            queryString.Append("      [Folio1] ");
            queryString.Append("Group By ");
            queryString.Append("      MasterCode) as F ");
            queryString.Append("      ON F.mastercode=  M.Code ");

            // The LEFT JOIN keeps accounts that have no qualifying Tran2 rows. Their MTB is NULL,
            // and the ISNULL above turns it into 0.
            queryString.Append("LEFT JOIN");
            queryString.Append("(SELECT ");
            queryString.Append("      mastercode1, Sum(Value1)  AS MTB ");
            queryString.Append("FROM");
            queryString.Append("       [Tran2] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND   ");
            queryString.Append("       RecType = 1  ");
            queryString.Append("Group By ");
            queryString.Append("      MasterCode1) as S1 ");
            queryString.Append("      ON (S1.Mastercode1 = M.Code) ");

            queryString.Append("WHERE");
            // The literal 103 is cast to short and formatted into the Help1 RecType test. Only
            // Account master rows with I10 equal to 0 are included.
            queryString.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)103);
            queryString.AppendFormat(" M.[MasterType] = {0} ", (byte)MasterType.Account);


            queryString.Append("       ) D ");
            queryString.Append("WHERE");
            // If no account passes this filter, SUM over the empty set makes ClosingBalance NULL.
            queryString.Append("        Amount<0");


            return queryString.ToString();
        }

        /// <SUMMARY>
        /// Get the query for retriveing distinct account names those to pay amount.
        /// </SUMMARY>
        /// <returns>Autogenetared query string</returns>
        public static string AmountPayable()
        {
            // Mirror of AmountReceivable with the final filter Amount>0. It uses the same joins,
            // the same per-account Amount and the same @date parameter.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       SUM(Amount) as ClosingBalance  ");
            queryString.Append("FROM");
            queryString.Append("(SELECT ");
            queryString.Append("         Distinct M.Code,M.Name,");
            queryString.Append("         ISNULL(S1.MTB,0) AS MainTransBal,");
            queryString.Append("         F.MainOpBal,(ISNULL(S1.MTB,0) + MainOpBal) Amount ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] M ");
            queryString.Append("INNER JOIN");
            queryString.Append("       [Help1] H1 ");
            queryString.Append("       ON M.[Code]=H1.[Code] ");

            queryString.Append("INNER JOIN");
            queryString.Append("(SELECT ");
            queryString.Append("      MasterCode, SUM(D1) as MainOpBal ");
            queryString.Append("FROM");
            queryString.Append("      [Folio1] ");
            queryString.Append("Group By ");
            queryString.Append("      MasterCode) as F ");
            queryString.Append("      ON F.mastercode=  M.Code ");

            queryString.Append("LEFT JOIN");
            queryString.Append("(SELECT ");
            queryString.Append("      mastercode1, Sum(Value1)  AS MTB ");
            queryString.Append("FROM");
            queryString.Append("       [Tran2] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND   ");
            queryString.Append("       RecType = 1  ");
            queryString.Append("Group By ");
            queryString.Append("      MasterCode1) as S1 ");
            queryString.Append("      ON (S1.Mastercode1 = M.Code) ");

            queryString.Append("WHERE");
            queryString.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)103);
            queryString.AppendFormat(" M.[MasterType] = {0} ", (byte)MasterType.Account);


            queryString.Append("       ) D ");
            queryString.Append("WHERE");
            // Only strictly positive balances are summed here; negative ones fall into
            // AmountReceivable's result instead.
            queryString.Append("        Amount>0");


            return queryString.ToString();

        }

        /// <SUMMARY>
        /// Get the query to get income amount.
        /// </SUMMARY>
        /// <param name="directIncomeAccount">List of direct income account code(s).</param>
        /// <param name="indirectIncomeAccount">List of indirect income account code(s).</param>
        /// <returns>Query string.</returns>
        public static string Income(IList<long> directIncomeAccount, IList<long> indirectIncomeAccount)
        {
            // Builds a two-row result. The first SELECT totals CR1 - DR1 for the direct account
            // list and the second does the same for the indirect list. Both read DAILYSUM rows up
            // to @date with MASTERCODE2 = 0 whose joined Master1 row has CM5 = 0.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            // ISNULL makes the total 0.0 rather than NULL when no DAILYSUM row matches, so each
            // half always yields exactly one row.
            queryString.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as Income ");
            queryString.Append("FROM");
            queryString.Append("      [DAILYSUM] D ");
            queryString.Append("INNER JOIN");
            queryString.Append("      [MASTER1] M1 ");
            queryString.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

            // A null or empty list becomes MasterCode1 = 0. This completes the trailing AND of the
            // preceding WHERE text and matches no listed account.
            if ((directIncomeAccount != null) && (directIncomeAccount.Count > 0))
            {
                queryString.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join<long>(",", directIncomeAccount));
            }
            else
            {
                queryString.Append("       [MasterCode1] = 0 ");
            }

            // UNION ALL keeps both rows even when the two totals are equal. A plain UNION would
            // merge identical rows into one, and the caller would get a single value.
            queryString.Append(" UNION ALL ");

            queryString.Append("SELECT ");
            queryString.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as Income ");
            queryString.Append("FROM");
            queryString.Append("      [DAILYSUM] D ");
            queryString.Append("INNER JOIN");
            queryString.Append("      [MASTER1] M1 ");
            queryString.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

            if ((indirectIncomeAccount != null) && (indirectIncomeAccount.Count > 0))
            {
                queryString.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join<long>(",", indirectIncomeAccount));
            }
            else
            {
                queryString.Append("       [MasterCode1] = 0 ");
            }
          
            return queryString.ToString();
        }

        /// <SUMMARY>
        /// Get the query to get expenste amount.
        /// </SUMMARY>
        /// <param name="directExpenseAccount">List of direct expense account code.</param>
        /// <param name="indirectExpenseAccount">List of indirect expense account code.</param>
        /// <returns>Query string.</returns>
        public static string Expense(IList<long> directExpenseAccount, IList<long> indirectExpenseAccount)
        {

            // Same shape as Income: two ISNULL-wrapped CR1 - DR1 totals, direct list first and
            // indirect list second, joined by UNION ALL so that two rows always come back. Only
            // the column alias differs.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as expense ");
            queryString.Append("FROM");
            queryString.Append("      [DAILYSUM] D ");
            queryString.Append("INNER JOIN");
            queryString.Append("      [MASTER1] M1 ");
            queryString.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

            if ((directExpenseAccount != null) && (directExpenseAccount.Count > 0))
            {
                queryString.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join<long>(",", directExpenseAccount));
            }
            else
            {
                queryString.Append("       [MasterCode1] = 0 ");
            }

            queryString.Append(" UNION ALL ");

            queryString.Append("SELECT ");
            queryString.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as expense ");
            queryString.Append("FROM");
            queryString.Append("      [DAILYSUM] D ");
            queryString.Append("INNER JOIN");
            queryString.Append("      [MASTER1] M1 ");
            queryString.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryString.Append("WHERE");
            queryString.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

            if ((indirectExpenseAccount != null) && (indirectExpenseAccount.Count > 0))
            {
                queryString.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join<long>(",", indirectExpenseAccount));
            }
            else
            {
                queryString.Append("       [MasterCode1] = 0 ");
            }

            return queryString.ToString();
        }

        /// <summary>
        /// Get the query for retriving total stock.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string TotalStock()
        {

            // Three inner queries are built separately and then nested as derived tables.
            // AppendFormat calls ToString on each StringBuilder when substituting it.
            StringBuilder stockOpBalAmt = new StringBuilder();

            // Opening stock per MasterCode1 is the sum of D1 over all Tran4 rows, with no date
            // filter.
            stockOpBalAmt.Append("SELECT");
            stockOpBalAmt.Append("       T.[MasterCode1], ");
            stockOpBalAmt.Append(" SUM(T.[D1]) as [OpeningStock] ");
            stockOpBalAmt.Append("FROM");
            stockOpBalAmt.Append("       [Tran4] T ");
            stockOpBalAmt.Append("GROUP BY");
            stockOpBalAmt.Append("       T.[MasterCode1] ");

            StringBuilder stockRunningBalAmt = new StringBuilder();

            // Running stock per MasterCode1 sums Value1 over TRAN2 rows of the Stock record type
            // dated on or before @date, which the caller must bind.
            stockRunningBalAmt.Append("SELECT");
            stockRunningBalAmt.Append("       T.[MasterCode1], ");
            stockRunningBalAmt.Append(" SUM(T.[Value1]) as [RunningStock] ");
            stockRunningBalAmt.Append("FROM");
            stockRunningBalAmt.Append("       [TRAN2] T ");
            stockRunningBalAmt.Append("WHERE");
            stockRunningBalAmt.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Stock);
            stockRunningBalAmt.AppendFormat(" T.[Date] <= @date ");
            stockRunningBalAmt.Append("GROUP BY");
            stockRunningBalAmt.Append("       T.[MasterCode1] ");

            StringBuilder itemWiseStock = new StringBuilder();

            // For each Master1 item row with B21 = 0, ClosingStock adds opening and running stock,
            // treating a missing side as 0.0. For example, opening 40 and running -15 give 25, and
            // an item with neither gives 0.0.
            itemWiseStock.Append("SELECT");
            itemWiseStock.Append("       T4.[OpeningStock], ");
            itemWiseStock.Append("       ( ");
            itemWiseStock.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            itemWiseStock.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            itemWiseStock.Append("       ) as [ClosingStock] ");
            itemWiseStock.Append("FROM");
            itemWiseStock.Append("       [Master1] M1 ");
            // The LEFT JOINs keep items with no Tran4 or TRAN2 rows. Each inner query is grouped
            // by MasterCode1, so each item has at most one match per join and no item is repeated.
            itemWiseStock.Append("LEFT JOIN");
            itemWiseStock.AppendFormat(" ({0}) T4 ", stockOpBalAmt);
            itemWiseStock.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            itemWiseStock.Append("LEFT JOIN");
            itemWiseStock.AppendFormat(" ({0}) T2 ", stockRunningBalAmt);
            itemWiseStock.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            itemWiseStock.Append("WHERE");
            itemWiseStock.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            itemWiseStock.Append("       M1.[B21] = 0 ");
            
            StringBuilder queryString = new StringBuilder();

            // The outer SELECT sums ClosingStock across all qualifying items into one TotalStock
            // value.
            queryString.Append("SELECT");
            queryString.Append("      sum(ClosingStock) as TotalStock ");
            queryString.Append("FROM");
            queryString.AppendFormat(" ({0}) as D ", itemWiseStock);


            return queryString.ToString();
        }

        /// <summary>
        /// Get the query for retriving total purchase order.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string PurchaseOrders()
        {
            // Builds a query that returns one TotalPendingAmount. A pending value per party is
            // computed in derived table D, and the outer SELECT sums those values. The caller
            // binds @date, which limits both joined copies of Tran3.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT");
            queryString.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            queryString.Append("FROM");
            queryString.Append("(SELECT");
            queryString.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            queryString.Append("FROM");
            // Tran3 is joined to itself on RefCode. Tr3 rows select the references that pass the
            // WHERE tests, and T3 rows supply every row that shares such a reference. When several
            // Tr3 rows match one RefCode, each T3 row appears once per match.
            queryString.Append("       [Tran3] T3 ");
            queryString.Append("INNER JOIN");
            queryString.Append("       [Tran3] Tr3 ");
            queryString.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            queryString.Append("INNER JOIN");
            queryString.Append("       [MASTER1] M1 ");
            // The party comes from MasterCode2 on the T3 row. The inner join drops rows whose
            // MasterCode2 has no Master1 row.
            queryString.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            queryString.Append("WHERE");
            queryString.Append("       Tr3.[Method] = 1 AND ");
            // A reference qualifies either through the PurchaseOrder voucher type or through the
            // literal vchtype and vchcode pair shown. The enum is cast to byte before formatting.
            queryString.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)VoucherType.PurchaseOrder);
            queryString.Append("      Tr3.[Date] <= @date AND ");
            queryString.Append("      Tr3.[RECTYPE] = 4 AND ");
            queryString.Append("      T3.[Date] <= @date  ");
            // Grouping by MasterCode2 and Name gives one pending amount per party. HAVING drops
            // parties whose summed VALUE1 is exactly 0, even when their VALUE1 * VALUE3 total is
            // not 0.
            queryString.Append("GROUP BY");
            queryString.Append("       M1.[Name],T3.[MasterCode2] ");
            queryString.Append("HAVING");
            queryString.Append("       SUM(T3.VALUE1)<>0 )D");

            return queryString.ToString();
        }

        /// <summary>
        /// Get the query for retriving total sale order.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string SaleOrders()
        {
            // Same query as PurchaseOrders, but a reference qualifies through the SalesOrder
            // voucher type or through the vchtype and vchcode pair with -1200.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT");
            queryString.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            queryString.Append("FROM");
            queryString.Append("(SELECT");
            queryString.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            queryString.Append("FROM");
            queryString.Append("       [Tran3] T3 ");
            queryString.Append("INNER JOIN");
            queryString.Append("       [Tran3] Tr3 ");
            queryString.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            queryString.Append("INNER JOIN");
            queryString.Append("       [MASTER1] M1 ");
            queryString.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            queryString.Append("WHERE");
            queryString.Append("       Tr3.[Method] = 1 AND ");
            queryString.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (byte)VoucherType.SalesOrder);
            queryString.Append("      Tr3.[Date] <= @date AND ");
            queryString.Append("      Tr3.[RECTYPE] = 4 AND ");
            queryString.Append("      T3.[Date] <= @date  ");
            queryString.Append("GROUP BY");
            queryString.Append("       M1.[Name],T3.[MasterCode2] ");
            queryString.Append("HAVING");
            queryString.Append("       SUM(T3.VALUE1)<>0 )D");

            return queryString.ToString();
        }

        /// <SUMMARY>
        /// Get the query for all master table ids,master type and matser group.
        /// </SUMMARY>
        /// <returns>Autogenetared query string</returns>
        public static string GetAllAccountCode()
        {
            // Lists Code, MasterType and ParentGrp for the Master1 rows directly under one group;
            // the caller binds @groupCode. The aliases are bracketed because GROUP is a reserved
            // word in SQL.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("        [Code], ");
            queryString.Append("        [MasterType] as [Type],");
            queryString.Append("        [ParentGrp] as [Group] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.Append("       [ParentGrp] = @groupCode");

            return queryString.ToString();
        }

        /// <summary>
        /// Get the query for testing database connection.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string TestConnection()
        {
            // Returns a constant query; any returned row shows that the connection can run a
            // statement.
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT   1 ");
            return builder.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of account groups.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string ListAccountGroup()
        {
            // Lists every account group, including deactivated ones, sorted by name.
            // DeactiveMaster is returned so the caller can tell active and deactivated groups
            // apart.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       [Name], ");
            queryString.Append("       [DeactiveMaster], ");
            queryString.Append("       [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.AccountGroup);
            queryString.Append(" ORDER BY NAME ");

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of active material centres.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string ListMaterialCenter()
        {
            // Unlike the group lists, this query filters out deactivated material centres and has
            // no ORDER BY, so rows come back in whatever order the server returns them.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       [Name], ");
            queryString.Append("       [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.MaterialCenter);
            queryString.Append("       AND [DeactiveMaster] = 0  ");

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of account group related to the given account group.
        /// </summary>
        /// <param name="code">Account group code.</param>
        /// <returns>Query string.</returns>
        public static string ListAccountGroup(long code)
        {
            // Returns only the direct children of the given group, matched on ParentGrp, not
            // deeper descendants. The code is formatted as a number, so it needs no quoting.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       [Name], ");
            queryString.Append("       [DeactiveMaster], ");
            queryString.Append("       [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.AccountGroup);
            queryString.AppendFormat(" AND [ParentGrp] = {0} ", code);
            queryString.Append(" ORDER BY NAME ");

            return queryString.ToString();
        }



        /// <summary>
        /// Create the query for getting the list of accounts.
        /// </summary>
        /// <param name="codes">Account codes</param>
        /// <returns>Query string.</returns>
        public static string ListAccount(string codes)
        {
            // Lists Account masters with their notes plus Email and Mobile from MasterAddressInfo.
            // The LEFT JOIN keeps accounts without an address row, giving them NULL Email and
            // Mobile. An account with several address rows appears once per row.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       M1.[Name], ");
            queryString.Append("       M1.[DeactiveMaster], ");
            queryString.Append("       M1.[Code], ");
            queryString.Append("       M1.[MasterNotes], ");
            queryString.Append("       M.[Email], ");
            queryString.Append("       M.[Mobile] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] M1 ");
            queryString.Append("LEFT JOIN");
            queryString.Append("       [MasterAddressInfo] M ");
            queryString.Append("       ON M.[MasterCode] = M1.[Code] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" M1.[Mastertype] = {0} ", (byte)MasterType.Account);

            // The string "0" means no code filter. Any other value goes through JoinCodes, so "
            // 12, ,7" becomes "IN (12,7)", and a non-numeric entry throws before any SQL is
            // produced.
            if (codes != "0")
            {
                queryString.AppendFormat("   AND M1.[Code] IN ({0}) ", JoinCodes(codes));
            }


            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of accounts.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string ListAccount()
        {
            // Unfiltered variant of ListAccount that also returns ParentGrp and includes
            // deactivated accounts.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       M1.[Name], ");
            queryString.Append("       M1.[DeactiveMaster], ");
            queryString.Append("       M1.[Code], ");
            queryString.Append("       M1.[ParentGrp], ");
            queryString.Append("       M1.[MasterNotes], ");
            queryString.Append("       M.[Email], ");
            queryString.Append("       M.[Mobile] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] M1 ");
            queryString.Append("LEFT JOIN");
            queryString.Append("       [MasterAddressInfo] M ");
            queryString.Append("       ON M.[MasterCode] = M1.[Code] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" M1.[Mastertype] = {0} ", (byte)MasterType.Account);

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of accounts.
        /// </summary>
        /// <param name="codes">List of account group codes</param>
        /// <param name="filterQueryField">Filter query field.</param>
        /// <param name="relationOperator">Operator joining the two filters.</param>
        /// <param name="filterQueryOptionalField">Filter on optional fields.</param>
        /// <returns>Query string</returns>
        public static string ListAccount(List<long> codes,string filterQueryField,string relationOperator,string filterQueryOptionalField)
        {
            // The inner query returns active Account masters whose ParentGrp is in codes, with
            // address, email, mobile and the ten OF columns from MasterAddressInfo. The RIGHT JOIN
            // keeps accounts with no address row. City, state and country names come from further
            // Master1 lookups.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       M1.[Name], ");
            queryString.Append("       M1.[DeactiveMaster], ");
            queryString.Append("       M1.[Code], ");
            queryString.Append("       M1.[ParentGrp], ");
            // ISNULL wraps only the looked-up city, state and country names, so a missing lookup
            // adds an empty segment. The parts are separated by single spaces.
            queryString.Append("       Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' + isnull(MC.[Name],'') + ' '+ isnull(MS.[Name],'') + ' '+ isnull(MCo.[Name],'')  As [Address],");
            queryString.Append("       Ma.[Email], ");
            queryString.Append("       Ma.[Mobile], ");
            queryString.Append("       Ma.[OF1], ");
            queryString.Append("       Ma.[OF2], ");
            queryString.Append("       Ma.[OF3], ");
            queryString.Append("       Ma.[OF4], ");
            queryString.Append("       Ma.[OF5], ");
            queryString.Append("       Ma.[OF6], ");
            queryString.Append("       Ma.[OF7], ");
            queryString.Append("       Ma.[OF8], ");
            queryString.Append("       Ma.[OF9], ");
            queryString.Append("       Ma.[OF10] ");
            queryString.Append("FROM");
            queryString.Append("       [MasterAddressInfo] Ma ");
            queryString.Append("RIGHT JOIN");
            queryString.Append("       [Master1] M1 ");
            queryString.Append("       ON Ma.[MasterCode] = M1.[Code] ");


            queryString.Append("LEFT JOIN");
            queryString.AppendFormat(" [Master1] MC ");
            queryString.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            queryString.Append("LEFT JOIN");
            queryString.AppendFormat(" [Master1] MS ");
            queryString.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            queryString.Append("LEFT JOIN");
            queryString.AppendFormat(" [Master1] MCo ");
            queryString.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");

            queryString.Append("WHERE");
            queryString.AppendFormat(" M1.[Mastertype] = {0} ", (byte)MasterType.Account);
            queryString.Append("         AND M1.[DeactiveMaster] = 0 ");
            // The codes are written with string.Join; for example, 3 and 9 give "IN (3,9)".
            queryString.AppendFormat("   AND M1.[ParentGrp] IN ({0}) ", string.Join<long>(",", codes));


            // The inner query is wrapped as derived table A so that the filter strings can refer
            // to its output columns, such as Address or OF1 to OF10, by their alias names.
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       A.* ");
            builder.Append("FROM");
            builder.AppendFormat(" ({0}) A ", queryString);

            // The filter strings are inserted as given, so each must be a complete SQL condition
            // over A's columns.
            if (!string.IsNullOrWhiteSpace(filterQueryField))
            {
                builder.AppendFormat("   WHERE {0} ", filterQueryField);

            }

            // With both filters present the clause is "WHERE field relation optional". For
            // example, relation "AND" gives "WHERE A.[Email] <> '' AND A.[OF2] = 'X'". With only
            // the optional filter, that filter alone becomes the WHERE clause. relationOperator is
            // used only when both filters are non-blank, and with neither filter all rows of A are
            // returned.
            if (!string.IsNullOrWhiteSpace(filterQueryOptionalField))
            {
                if (string.IsNullOrWhiteSpace(filterQueryField))
                {
                    builder.AppendFormat(" WHERE {0} ", filterQueryOptionalField);

                }
                else { builder.AppendFormat("  {0} {1} ", relationOperator, filterQueryOptionalField); }


            }

            return builder.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of  items.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string ListItems()
        {
            // Lists every Item master, including deactivated ones, sorted by name.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       [Name], ");
            queryString.Append("       [DeactiveMaster], ");
            queryString.Append("       [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0}  ", (byte)MasterType.Item);
            queryString.Append(" ORDER BY NAME ");

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of item groups.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string ListItemGroups()
        {
            // Lists every item group, including deactivated ones, sorted by name.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       [Name], ");
            queryString.Append("       [DeactiveMaster], ");
            queryString.Append("       [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0}  ", (byte)MasterType.ItemGroup);
            queryString.Append(" ORDER BY NAME ");

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the list of item group related to the given item group.
        /// </summary>
        /// <param name="code">Item group code.</param>
        /// <returns>Query string.</returns>
        public static string ListItemGroup(long code)
        {
            // Returns only the direct child item groups of code, one level down through ParentGrp.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       [Name], ");
            queryString.Append("       [DeactiveMaster], ");
            queryString.Append("       [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.ItemGroup);
            queryString.AppendFormat(" AND [ParentGrp] = {0} ", code);
            queryString.Append(" ORDER BY NAME ");

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query for getting the amount.
        /// </summary>
        /// <param name="accCode">Account code.</param>
        /// <returns>Query string.</returns>
        public static string BalanceOnly(long accCode)
        {
            // Returns each matching Tran2 row's Value1 separately, not a sum, across all record
            // types and dates; the caller totals them if needed. An IN list with one value acts as
            // an equality test.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT");
            queryString.Append("       [Value1] as [Amount] ");
            queryString.Append("FROM");
            queryString.Append("       [Tran2]  ");
            queryString.Append("WHERE");
            queryString.AppendFormat("    [MasterCode1] IN ({0}) ", accCode);

            return queryString.ToString();
        }


        /// <summary>
        /// Create the query for getting the list of item.
        /// </summary>
        /// <param name="codes">Item group codes</param>
        /// <returns>Query string.</returns>
        public static string ListItemCode(string codes)
        {
            // Returns only item codes. "0" means every item; any other value is treated as
            // comma-separated group codes, normalised by JoinCodes and matched on ParentGrp.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("    [Code] ");
            queryString.Append("FROM");
            queryString.Append("       [Master1] ");
            queryString.Append("WHERE");
            queryString.AppendFormat(" [Mastertype] = {0} ", (byte)MasterType.Item);

            if (codes != "0")
            {
                queryString.AppendFormat("   AND [ParentGrp] IN ({0}) ", JoinCodes(codes));
            }


            return queryString.ToString();
        }

        /// <summary>
        /// Parses a comma separated list of codes and joins the numeric values again.
        /// </summary>
        /// <param name="codes">Comma separated codes.</param>
        /// <returns>Comma separated numeric codes.</returns>
        private static string JoinCodes(string codes)
        {
            // Null becomes an empty string, and empty or whitespace-only entries are dropped. The
            // remaining entries are trimmed and parsed with the invariant culture, which allows a
            // leading sign. For example, "5, 17,,-3" gives "5,17,-3". Text that is not an integer
            // throws FormatException, and a value outside the long range throws OverflowException,
            // so only parsed numbers reach the IN list.
            return string.Join<long>(",", (codes ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(c => c.Trim().Length > 0)
                .Select(c => long.Parse(c.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Create the query to get the optional field name for account master.
        /// </summary>
        /// <param name="fieldName">Field name.</param>
        /// <returns>Query string.</returns>
        public static string GetAccountMasterOptionalField(string fieldName)
        {
            StringBuilder queryString = new StringBuilder();
            // Single quotes are doubled so the name can sit inside a SQL string literal, and null
            // is treated as an empty name.
            fieldName = (fieldName ?? string.Empty).Replace("'", "''");

            // The CASE tests C1 to C10 in order and returns the first matching position's name,
            // OF1 to OF10, which are the OF column names selected from MasterAddressInfo. With no
            // match, FieldName is NULL. For example, a name stored in C3 returns 'OF3'.
            queryString.Append("SELECT FieldName=(CASE ");
            queryString.AppendFormat(" WHEN C1  = '{0}' THEN 'OF1' ", fieldName);
            queryString.AppendFormat(" WHEN C2  =  '{0}' THEN 'OF2' ", fieldName);
            queryString.AppendFormat(" WHEN C3 =  '{0}' THEN 'OF3' ", fieldName);
            queryString.AppendFormat(" WHEN C4   =  '{0}' THEN 'OF4'", fieldName);
            queryString.AppendFormat(" WHEN C5   =  '{0}' THEN 'OF5' ", fieldName);
            queryString.AppendFormat(" WHEN C6  =  '{0}' THEN 'OF6' ", fieldName);
            queryString.AppendFormat(" WHEN C7  =  '{0}' THEN 'OF7' ", fieldName);
            queryString.AppendFormat(" WHEN C8  =  '{0}' THEN 'OF8' ", fieldName);
            queryString.AppendFormat(" WHEN C9 =  '{0}' THEN 'OF9' ", fieldName);
            queryString.AppendFormat(" WHEN C10 =  '{0}' THEN 'OF10' ", fieldName);
            queryString.Append(" ELSE NULL  ");
            queryString.Append(" END)     ");
            queryString.Append("FROM");
            queryString.Append("    CONFIG  ");
            queryString.Append("WHERE");
            // The CONFIG row is chosen by RECTYPE 2 and TYPE 2; GetItemMasterOptionalField differs
            // only in using TYPE 6.
            queryString.Append(" RECTYPE = 2 AND TYPE = 2 ");



            return queryString.ToString();
        }



        /// <summary>
        /// Create the query to get the optional field name for item master.
        /// </summary>
        /// <param name="fieldName">Field name.</param>
        /// <returns>Query string.</returns>
        public static string GetItemMasterOptionalField(string fieldName)
        {
            StringBuilder queryString = new StringBuilder();
            // Same lookup as GetAccountMasterOptionalField, with the same quote doubling and
            // first-match CASE order, but reading the CONFIG row with TYPE 6.
            fieldName = (fieldName ?? string.Empty).Replace("'", "''");

            queryString.Append("SELECT FieldName=(CASE ");
            queryString.AppendFormat(" WHEN C1  = '{0}' THEN 'OF1' ", fieldName);
            queryString.AppendFormat(" WHEN C2  =  '{0}' THEN 'OF2' ", fieldName);
            queryString.AppendFormat(" WHEN C3 =  '{0}' THEN 'OF3' ", fieldName);
            queryString.AppendFormat(" WHEN C4   =  '{0}' THEN 'OF4'", fieldName);
            queryString.AppendFormat(" WHEN C5   =  '{0}' THEN 'OF5' ", fieldName);
            queryString.AppendFormat(" WHEN C6  =  '{0}' THEN 'OF6' ", fieldName);
            queryString.AppendFormat(" WHEN C7  =  '{0}' THEN 'OF7' ", fieldName);
            queryString.AppendFormat(" WHEN C8  =  '{0}' THEN 'OF8' ", fieldName);
            queryString.AppendFormat(" WHEN C9 =  '{0}' THEN 'OF9' ", fieldName);
            queryString.AppendFormat(" WHEN C10 =  '{0}' THEN 'OF10' ", fieldName);
            queryString.Append(" ELSE NULL  ");
            queryString.Append(" END)     ");
            queryString.Append("FROM");
            queryString.Append("    CONFIG  ");
            queryString.Append("WHERE");
            queryString.Append(" RECTYPE = 2 AND TYPE = 6 ");

            return queryString.ToString();
        }

        /// <summary>
        /// Create the query to get the list of contact details.
        /// </summary>
        /// <param name="codes">Account master codes.</param>
        /// <param name="birthayField">Optional filed name to get birthay.</param>
        /// <param name="anniversaryField">Optional field name to get annivarsary.</param>
        /// <returns>Query string.</returns>
        public static string ListContact(List<long> codes, string birthayField, string anniversaryField)
        {
            // Builds one row per contactable active master in codes, with email, mobile, a
            // space-joined address and the name, plus optional Birthday and Anniversary columns.
            StringBuilder queryString = new StringBuilder();

            queryString.Append("SELECT ");
            queryString.Append("       Ma.[Email], ");
            queryString.Append("       Ma.[Mobile], ");
            // LTRIM removes the leading spaces produced when Address1 is empty.
            queryString.Append("       LTRIM(Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' + isnull(MC.[Name],'') + ' '+isnull(MS.[Name],'') + ' '+isnull(MCo.[Name],''))  As [Address],");
            queryString.Append("       M1.[Name] ");
            // Each extra column is added only for a non-blank field name, and doubling "]" keeps
            // the name inside its bracket-quoted identifier. A blank name omits that column, so
            // the shape of the result set depends on the arguments.
            if (!string.IsNullOrWhiteSpace(birthayField))
            {
                queryString.AppendFormat(",       Ma.[{0}] As [Birthday] ", birthayField.Replace("]", "]]"));
            }
            if (!string.IsNullOrWhiteSpace(anniversaryField))
            {
                queryString.AppendFormat(",       Ma.[{0}] As [Anniversary] ", anniversaryField.Replace("]", "]]"));
            }
            queryString.Append("FROM");
            queryString.Append("       [MasterAddressInfo] Ma ");
            queryString.Append("RIGHT JOIN");
            queryString.Append("       [Master1] M1 ");
            queryString.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            queryString.Append("LEFT JOIN");
            queryString.AppendFormat(" [Master1] MC ");
            queryString.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            queryString.Append("LEFT JOIN");
            queryString.AppendFormat(" [Master1] MS ");
            queryString.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            queryString.Append("LEFT JOIN");
            queryString.AppendFormat(" [Master1] MCo ");
            queryString.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            queryString.Append("WHERE");
            queryString.Append("    M1.[DeactiveMaster] = 0  ");
            // Rows with no MasterAddressInfo match have NULL Email and Mobile. Comparisons with
            // NULL are not true, so this test drops those rows despite the RIGHT JOIN.
            queryString.Append("  AND   (Ma.[Email] != '' OR  Ma.[Mobile] != '') ");
            // The codes are formatted with string.Join; for example, 11 and 42 become "IN
            // (11,42)".
            queryString.AppendFormat("   AND M1.[Code] IN ({0}) ", string.Join<long>(",", codes));

            return queryString.ToString();
        }


        /// <summary>
        /// Create the query for getting the amount to be paid for specefied 
        /// account and bill.
        /// </summary>
        /// <returns>Query string.</returns>
        public static string GetPendingAmount()
        {
            // Groups the RecType 1 Tran3 rows of one account by RefCode and sums Value1 per
            // reference up to the status date. The caller binds @accountCode and @statusDate.
            // References whose sum is 0 are still returned, because there is no HAVING clause.
            StringBuilder queryString = new StringBuilder();
            queryString.Append("SELECT");
            queryString.Append("       T.[RefCode], ");
            queryString.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            queryString.Append("FROM");
            queryString.Append("       [TRAN3] T ");
            queryString.Append("WHERE");
            queryString.Append("       T.[RecType] = 1 AND ");
            queryString.Append("       T.[MasterCode1] = @accountCode AND ");
            queryString.AppendFormat(" T.[Date] <=  @statusDate ");
            queryString.Append("GROUP BY");
            queryString.Append("       T.[RefCode] ");

            return queryString.ToString();
        }

        /// <summary>
        /// Crate the query for getting all ITEM name and ITEM code with cycle.
        /// </summary>
        /// <param name="optinalFieldName">OptionanFieldName</param>
        /// <param name="itemCodes">List of item code.</param>
        /// <returns>Query string.</returns>
        public static string GetAllItemWithCycle(string optinalFieldName, List<long> itemCodes)
        {
            StringBuilder queryString = new StringBuilder();
            // Doubling "]" keeps the field name inside the bracketed identifier. The same escaped
            // name is used both to select the Cycle column and to filter on it.
            optinalFieldName = (optinalFieldName ?? string.Empty).Replace("]", "]]");

            queryString.Append("SELECT ");
            queryString.Append("       M1.[Code] AS [ItemCode], ");
            queryString.Append("       M1.[Name], ");
            queryString.AppendFormat(" MA.[{0}] AS [Cycle]", optinalFieldName);
            queryString.Append("FROM");
            queryString.Append("  [Master1] M1 ");
            // Because this is an INNER JOIN, items without a MasterAddressInfo row are not
            // returned.
            queryString.Append("INNER JOIN");
            queryString.Append("    [MasterAddressInfo] MA ON ");
            queryString.Append(" M1.[Code] = MA.[MasterCode]");
            queryString.Append("WHERE");
            // The item codes are joined with commas; for example, 7 and 8 give "IN (7,8)".
            queryString.AppendFormat("      M1.[MasterType] = {0} AND M1.[Code] IN ({1}) ",
                                                                                        (byte)MasterType.Item,
                                                                                        string.Join(",", itemCodes));
            // Items whose cycle field is empty are excluded. Items where it is NULL are excluded
            // too, because the comparison is then not true.
            queryString.AppendFormat("  AND MA.[{0}] != '' ", optinalFieldName);

            return queryString.ToString();
        }

    }
}
