/*
 * Builds SQL Server query text for dashboard totals (bank balance, receivables, payables, income,
 * expense, stock, pending orders) and for lookups of masters, contacts and sales. Each public
 * method fills a StringBuilder and returns its text. The caller runs that text and binds any named
 * parameters it contains: @date, @groupCode, @accountCode or @statusDate. Code lists are written
 * into the text as comma-joined integers, and enumeration values are cast to numbers and written
 * inline. The private helpers at the end escape or re-parse some string inputs before they are
 * embedded. No state is shared, so the methods can be called in any order.
 */
namespace Zalviria.Data.Store.Busy
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using BDbe = Zalviria.Data.Store.Enumerations;

    internal partial class QueryHelperForSqlServer
    {


        #region :: Reports ::

        public static string BankAccountAmount(IList<long> accountCode)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       (OpBal+RunningBal) as ClosingBalance ");
            query.Append("FROM");
            query.Append("(SELECT ");
            query.Append("(SELECT ");
            query.Append("       [D1] ");
            query.Append("FROM");
            query.Append("      [Folio1] ");
            query.Append("WHERE");
            query.Append("      MasterCode = M1.Code) as OpBal, ");
            query.Append("(SELECT ");
            query.Append("       Sum(Value1) ");
            query.Append("FROM");
            query.Append("       [Tran2] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND RecType = 1   ");

            // A null or empty list is replaced by a match on code 0, because an empty IN () list
            // is a syntax error in SQL Server.
            if (accountCode == null || accountCode.Count <= 0)
            {
                query.Append("        AND [MasterCode1] =0) as RunningBal ");
            }
            else
            {
                // string.Join on longs writes plain integers, so {101, 102} becomes "IN (101,102)"
                // with no quoting needed.
                query.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ", string.Join(",", accountCode));
            }
            
            query.Append("FROM");
            query.Append("       [Master1] M1 ");
            query.Append("WHERE");


            // The derived table D holds the single bank-master row, so the outer SELECT can add
            // its two computed columns.
            query.AppendFormat("       M1.Code={0}) D", (byte)BDbe.MasterBankCash.BankAccount);

            return query.ToString();
        }
        public static string AmountReceivable()
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       SUM(Amount) as ClosingBalance  ");
            query.Append("FROM");
            query.Append("(SELECT ");
            // DISTINCT collapses the repeated rows that appear when one Code has several Help1
            // rows. Without it, such an account's amount would be added more than once.
            query.Append("         Distinct M.Code,M.Name,");
            query.Append("         ISNULL(S1.MTB,0) AS MainTransBal,");
            query.Append("         F.MainOpBal,(ISNULL(S1.MTB,0) + MainOpBal) Amount ");
            query.Append("FROM");
            query.Append("       [Master1] M ");
            query.Append("INNER JOIN");
            query.Append("       [Help1] H1 ");
            query.Append("       ON M.[Code]=H1.[Code] ");
            query.Append("INNER JOIN");
            query.Append("(SELECT ");
            query.Append("      MasterCode, SUM(D1) as MainOpBal ");
            query.Append("FROM");
            query.Append("      [Folio1] ");
            query.Append("Group By ");
            query.Append("      MasterCode) as F ");
            query.Append("      ON F.mastercode=  M.Code ");
            query.Append("LEFT JOIN");
            query.Append("(SELECT ");
            query.Append("      mastercode1, Sum(Value1)  AS MTB ");
            query.Append("FROM");
            query.Append("       [Tran2] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND   ");
            query.Append("       RecType = 1  ");
            query.Append("Group By ");
            query.Append("      MasterCode1) as S1 ");
            query.Append("      ON (S1.Mastercode1 = M.Code) ");
            query.Append("WHERE");
            query.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)BDbe.HelpRecordType.Party);
            query.AppendFormat(" M.[MasterType] = {0} ", (byte)BDbe.MasterType.Account);
            query.Append("       ) D ");
            query.Append("WHERE");
            query.Append("        Amount<0");

            return query.ToString();
        }

        /// <summary>
        /// Matches AmountReceivable line for line except for the final filter, which keeps positive
        /// amounts. Edit both methods together so the two totals stay comparable. For example, an
        /// opening of 400 and transactions of -100 give 300, which is counted here.
        /// </summary>
        public static string AmountPayable()
        {
            var query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       SUM(Amount) as ClosingBalance  ");
            query.Append("FROM");
            query.Append("(SELECT ");
            query.Append("         Distinct M.Code,M.Name,");
            query.Append("         ISNULL(S1.MTB,0) AS MainTransBal,");
            query.Append("         F.MainOpBal,(ISNULL(S1.MTB,0) + MainOpBal) Amount ");
            query.Append("FROM");
            query.Append("       [Master1] M ");
            query.Append("INNER JOIN");
            query.Append("       [Help1] H1 ");
            query.Append("       ON M.[Code]=H1.[Code] ");
            query.Append("INNER JOIN");
            query.Append("(SELECT ");
            query.Append("      MasterCode, SUM(D1) as MainOpBal ");
            query.Append("FROM");
            query.Append("      [Folio1] ");
            query.Append("Group By ");
            query.Append("      MasterCode) as F ");
            query.Append("      ON F.mastercode=  M.Code ");
            query.Append("LEFT JOIN");
            query.Append("(SELECT ");
            query.Append("      mastercode1, Sum(Value1)  AS MTB ");
            query.Append("FROM");
            query.Append("       [Tran2] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND   ");
            query.Append("       RecType = 1  ");
            query.Append("Group By ");
            query.Append("      MasterCode1) as S1 ");
            query.Append("      ON (S1.Mastercode1 = M.Code) ");
            query.Append("WHERE");
            query.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)BDbe.HelpRecordType.Party);
            query.AppendFormat(" M.[MasterType] = {0} ", (byte)BDbe.MasterType.Account);
            query.Append("       ) D ");
            query.Append("WHERE");
            query.Append("        Amount>0");

            return query.ToString();
        }


        public static string Income(IList<long> directIncomeAccount, IList<long> indirectIncomeAccount)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as Income ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

            // The same empty-list fallback as BankAccountAmount, applied separately to each
            // branch, so one empty list does not affect the other.
            if (directIncomeAccount == null || directIncomeAccount.Count <= 0)
            {
                query.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                query.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", directIncomeAccount));
            }

            query.Append(" UNION ALL ");
            
            query.Append("SELECT ");
            query.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as Income ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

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
        /// Has the same two-row UNION ALL shape as Income, one row for direct and one for indirect
        /// expense accounts. The sign is still CR1 - DR1, so a total with more debit than credit
        /// comes out negative. For example, DR1 900 and CR1 100 give -800.
        /// </summary>
        public static string Expense(IList<long> directExpenseAccount, IList<long> indirectExpenseAccount)
        {
            var query = new StringBuilder();


            /*Direct Expense */
            query.Append("SELECT ");
            query.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as expense ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

            if (directExpenseAccount == null || directExpenseAccount.Count <= 0)
            {
                query.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                query.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", directExpenseAccount));
            }

            query.Append(" UNION ALL ");

            /*Indirect Expense */
            query.Append("SELECT ");
            query.Append("      ISNULL(SUM(CR1 - DR1 ),0.0) as expense ");
            query.Append("FROM");
            query.Append("      [DAILYSUM] D ");
            query.Append("INNER JOIN");
            query.Append("      [MASTER1] M1 ");
            query.Append("       ON D.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       Date <= @date AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");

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


        public static string TotalStock()
        {
            //-------------------------------------------
            // TRAN4
            //-------------------------------------------
            var q4 = new StringBuilder();

            q4.Append("SELECT");
            q4.Append("       T.[MasterCode1], ");
            q4.Append(" SUM(T.[D1]) as [OpeningStock] ");
            q4.Append("FROM");
            q4.Append("       [Tran4] T ");
            q4.Append("GROUP BY");
            q4.Append("       T.[MasterCode1] ");

            //-------------------------------------------
            // TRAN2
            //-------------------------------------------
            var q2 = new StringBuilder();

            q2.Append("SELECT");
            q2.Append("       T.[MasterCode1], ");
            q2.Append(" SUM(T.[Value1]) as [RunningStock] ");
            q2.Append("FROM");
            q2.Append("       [TRAN2] T ");

            q2.Append("WHERE");
            // The Stock record type is cast to short so the number, not the enumeration name, is
            // written into the text.
            q2.AppendFormat(" T.[RecType] = {0} AND ", (short)BDbe.RecordType.Stock);
            q2.AppendFormat(" T.[Date] <= @date ");

            q2.Append("GROUP BY");
            q2.Append("       T.[MasterCode1] ");
            //------------------------------------------

            var query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       T4.[OpeningStock], ");
            query.Append("       ( ");
            query.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            query.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            query.Append("       ) as [ClosingStock] ");
            query.Append("FROM");
            query.Append("       [Master1] M1 ");
            query.Append("LEFT JOIN");
            // Passing a StringBuilder to AppendFormat inserts its current text. Both subqueries
            // reuse the alias T internally, which is allowed because each one is scoped inside its
            // own parentheses.
            query.AppendFormat(" ({0}) T4 ", q4);
            query.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" ({0}) T2 ", q2);
            query.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)BDbe.MasterType.Stock);
            query.Append("       M1.[B21] = 0 ");



            var queryMain = new StringBuilder();
            queryMain.Append("SELECT");
            queryMain.Append("      sum(ClosingStock) as TotalStock ");
            queryMain.Append("FROM");
            // SQL Server requires an alias on a derived table, so D must stay even though nothing
            // refers to it.
            queryMain.AppendFormat(" ({0}) as D ", query);

            return queryMain.ToString();
        }


        public static string PurchaseOrders()
        {
            var query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            query.Append("FROM");
            query.Append("(SELECT");
            // Because of the self join, each T3 row is counted once for every Tr3 row that shares
            // its RefCode and passes the WHERE filter.
            query.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            query.Append("FROM");
            query.Append("       [Tran3] T3 ");
            query.Append("INNER JOIN");
            query.Append("       [Tran3] Tr3 ");
            query.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            query.Append("INNER JOIN");
            query.Append("       [MASTER1] M1 ");
            query.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            query.Append("WHERE");
            query.Append("       Tr3.[Method] = 1 AND ");
            query.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)BDbe.VoucherType.PurchaseOrder);
            query.Append("      Tr3.[Date] <= @date AND ");
            query.Append("      Tr3.[RECTYPE] = 4 AND ");
            query.Append("      T3.[Date] <= @date  ");
            query.Append("GROUP BY");
            query.Append("       M1.[Name],T3.[MasterCode2] ");
            query.Append("HAVING");
            query.Append("       SUM(T3.VALUE1)<>0 )D");

            return query.ToString();
        }


        /// <summary>
        /// Mirrors PurchaseOrders but uses the SaleOrder voucher type and its own vchcode
        /// alternative. Change both methods together to keep them consistent.
        /// </summary>
        public static string SaleOrders()
        {
            var query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            query.Append("FROM");
            query.Append("(SELECT");
            query.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            query.Append("FROM");
            query.Append("       [Tran3] T3 ");
            query.Append("INNER JOIN");
            query.Append("       [Tran3] Tr3 ");
            query.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            query.Append("INNER JOIN");
            query.Append("       [MASTER1] M1 ");
            query.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            query.Append("WHERE");
            query.Append("       Tr3.[Method] = 1 AND ");
            query.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (byte)BDbe.VoucherType.SaleOrder);
            query.Append("      Tr3.[Date] <= @date AND ");
            query.Append("      Tr3.[RECTYPE] = 4 AND ");
            query.Append("      T3.[Date] <= @date  ");
            query.Append("GROUP BY");
            query.Append("       M1.[Name],T3.[MasterCode2] ");
            query.Append("HAVING");
            query.Append("       SUM(T3.VALUE1)<>0 )D");

            return query.ToString();
        }

        #endregion


        public static string GetAllAccountCode()
        {
            var query = new StringBuilder();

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



        /// <summary>
        /// A constant one-row SELECT that touches no table, so it succeeds whenever the connection
        /// and login do.
        /// </summary>
        public static string TestConnection()
        {
            var query = new StringBuilder();
            query.Append("SELECT   1 ");

            return query.ToString();
        }


        /// <summary>
        /// Returns all account groups, including deactivated ones. DeactiveMaster is returned as a
        /// column instead of being filtered on.
        /// </summary>
        public static string ListAccountGroup()
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");

            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)BDbe.MasterType.AccountGroup);

            return query.ToString();
        }

        /// <summary>
        /// Unlike the other list methods here, this one filters out deactivated material centers
        /// and does not return the flag.
        /// </summary>
        public static string ListMaterialCenter()
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");

            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)BDbe.MasterType.MaterialCenter);
            query.Append("       AND [DeactiveMaster] = 0  ");

            return query.ToString();
        }

        /// <summary>
        /// Limits the groups to direct children of the given code. The long is written inline, so
        /// no parameter needs binding.
        /// </summary>
        public static string ListAccountGroup(long code)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");

            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)BDbe.MasterType.AccountGroup);
            query.AppendFormat(" AND [ParentGrp] = {0} ", code);

            return query.ToString();
        }

        /// <summary>
        /// The string "0" means all accounts. Any other value goes through JoinCodes, so "12, 15"
        /// becomes "IN (12,15)", and a non-numeric part throws before any text is returned. The
        /// LEFT JOIN keeps accounts that have no MasterAddressInfo row, with Email and Mobile then
        /// NULL.
        /// </summary>
        public static string ListAccount(string codes)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[DeactiveMaster], ");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[MasterNotes], ");
            query.Append("       M.[Email], ");
            query.Append("       M.[Mobile] ");
            query.Append("FROM");
            query.Append("       [Master1] M1 ");
            query.Append("LEFT JOIN");
            query.Append("       [MasterAddressInfo] M ");
            query.Append("       ON M.[MasterCode] = M1.[Code] ");
            
            query.Append("WHERE");
            query.AppendFormat(" M1.[Mastertype] = {0} ", (byte)BDbe.MasterType.Account);

            if (codes != "0")
            {
                query.AppendFormat("   AND M1.[Code] IN ({0}) ", JoinCodes(codes));
            }

            return query.ToString();
        }

        /// <summary>
        /// The same join as the string overload, but with no code filter and with ParentGrp added
        /// to the columns.
        /// </summary>
        public static string ListAccount()
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[DeactiveMaster], ");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[ParentGrp], ");
            query.Append("       M1.[MasterNotes], ");
            query.Append("       M.[Email], ");
            query.Append("       M.[Mobile] ");
            query.Append("FROM");
            query.Append("       [Master1] M1 ");
            query.Append("LEFT JOIN");
            query.Append("       [MasterAddressInfo] M ");
            query.Append("       ON M.[MasterCode] = M1.[Code] ");

            query.Append("WHERE");
            query.AppendFormat(" M1.[Mastertype] = {0} ", (byte)BDbe.MasterType.Account);

            return query.ToString();
        }


        /// <summary>
        /// Lists active accounts under the given parent groups, together with an address string and
        /// the OF1 to OF10 columns. The caller's filter fragments are applied to those columns. The
        /// inner query is wrapped as A so the filters can use the Address alias and the OF columns,
        /// since a column alias cannot be used in the WHERE clause of the SELECT that defines it.
        /// </summary>
        public static string ListAccount(List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField)
        {
            var innerQ = new StringBuilder();

            innerQ.Append("SELECT ");
            innerQ.Append("       M1.[Name], ");
            innerQ.Append("       M1.[DeactiveMaster], ");
            innerQ.Append("       M1.[Code], ");
            innerQ.Append("       M1.[ParentGrp], ");

            // For an account with no address row, the Ma columns are NULL, and under the default
            // concatenation setting the whole Address is then NULL. Only the looked-up city, state
            // and country names are wrapped in isnull.
            innerQ.Append("       Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' + isnull(MC.[Name],'') + ' '+ isnull(MS.[Name],'') + ' '+ isnull(MCo.[Name],'')  As [Address],");
            innerQ.Append("       Ma.[Email], ");
            innerQ.Append("       Ma.[Mobile], ");
            //---------------------------------------
            //FIELDS ONLY TO BE USED FOR FILTER
            //---------------------------------------
            innerQ.Append("       Ma.[OF1], ");
            innerQ.Append("       Ma.[OF2], ");
            innerQ.Append("       Ma.[OF3], ");
            innerQ.Append("       Ma.[OF4], ");
            innerQ.Append("       Ma.[OF5], ");
            innerQ.Append("       Ma.[OF6], ");
            innerQ.Append("       Ma.[OF7], ");
            innerQ.Append("       Ma.[OF8], ");
            innerQ.Append("       Ma.[OF9], ");
            innerQ.Append("       Ma.[OF10] ");

            innerQ.Append("FROM");
            innerQ.Append("       [MasterAddressInfo] Ma ");
            // The RIGHT JOIN keeps every Master1 row. The three later joins back to Master1 turn
            // the stored city, state and country codes into names.
            innerQ.Append("RIGHT JOIN");
            innerQ.Append("       [Master1] M1 ");
            innerQ.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            innerQ.Append("LEFT JOIN");
            innerQ.AppendFormat(" [Master1] MC ");
            innerQ.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            innerQ.Append("LEFT JOIN");
            innerQ.AppendFormat(" [Master1] MS ");
            innerQ.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            innerQ.Append("LEFT JOIN");
            innerQ.AppendFormat(" [Master1] MCo ");
            innerQ.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            innerQ.Append("WHERE");
            innerQ.AppendFormat(" M1.[Mastertype] = {0} ", (byte)BDbe.MasterType.Account);

            innerQ.Append("         AND M1.[DeactiveMaster] = 0 ");

            // Restricts by parent group, not by account code. string.Join writes the longs as
            // plain integers.
            innerQ.AppendFormat("   AND M1.[ParentGrp] IN ({0}) ", string.Join(",", codes));
          
            //---------------------------------------
            //MAIN
            //---------------------------------------
            var q = new StringBuilder();
            q.Append("SELECT");
            q.Append("       A.* ");
            q.Append("FROM");
            q.AppendFormat(" ({0}) A ", innerQ);

            // Filter combinations: with only the first fragment, it becomes the WHERE; with only
            // the optional one, that becomes the WHERE; with both, they are joined by
            // relationOperator. For example, "[OF2] = 'North'", "OR" and "[OF5] = 'Gold'" give
            // "WHERE [OF2] = 'North' OR [OF5] = 'Gold'". The fragments are inserted as raw SQL.
            if (!string.IsNullOrWhiteSpace(filterQueryField))
            {
                q.AppendFormat("   WHERE {0} ", filterQueryField);
            }

           
            if (!string.IsNullOrWhiteSpace(filterQueryOptionalField))
            {
                if (string.IsNullOrWhiteSpace(filterQueryField))
                {
                    q.AppendFormat(" WHERE {0} ", filterQueryOptionalField);
                }
                else
                {
                    // relationOperator is used only when both fragments are present, so it is
                    // ignored otherwise.
                    q.AppendFormat("  {0} {1} ", relationOperator, filterQueryOptionalField);
                }
            }
            
            return q.ToString();
        }

        
        /// <summary>
        /// Returns every stock item, deactivated ones included, with the flag as a column.
        /// </summary>
        public static string ListItems()
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");

            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0}  ", (byte)BDbe.MasterType.Stock);

            return query.ToString();
        }

        /// <summary>
        /// Returns every stock group, deactivated ones included, with the flag as a column.
        /// </summary>
        public static string ListItemGroups()
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [Name], ");
            query.Append("       [DeactiveMaster], ");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");

            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0}  ", (byte)BDbe.MasterType.StockGroup);

            return query.ToString();
        }

        /// <summary>
        /// Returns each Tran2 Value1 row for the account separately, not summed and not limited by
        /// date or record type. An IN list with a single code behaves like an equality test.
        /// </summary>
        public static string BalanceOnly(long accCode)
        {
            var query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [Value1] as [Amount] ");
            query.Append("FROM");
            query.Append("       [Tran2]  ");

            query.Append("WHERE");
            query.AppendFormat("    [MasterCode1] IN ({0}) ", accCode);
            return query.ToString();
        }

        /// <summary>
        /// Returns stock item codes. "0" means every item; otherwise the items whose ParentGrp is
        /// among the codes parsed by JoinCodes.
        /// </summary>
        public static string ListItemCode(string codes)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("    [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");

            query.Append("WHERE");
            query.AppendFormat(" [Mastertype] = {0} ", (byte)BDbe.MasterType.Stock);

            if (codes!="0")
            {
                query.AppendFormat("   AND [ParentGrp] IN ({0}) ", JoinCodes(codes));
            }
            

            return query.ToString();
        }


        /// <summary>
        /// Maps a configured display name to the OF column that holds it, using the CONFIG row with
        /// RECTYPE 2 and TYPE 2, whose C1 to C10 contain the names. CASE returns the first matching
        /// WHEN, so if two slots share a name the lower-numbered OF wins. No match returns NULL.
        /// </summary>
        public static string GetAccountMasterOptionalField(string fieldName)
        {
            var query = new StringBuilder();
            // Doubling apostrophes keeps a name such as "Owner's Day" inside one string literal.
            fieldName = EscapeLiteral(fieldName);

            query.Append("SELECT FieldName=(CASE ");
            query.AppendFormat(" WHEN C1  = '{0}' THEN 'OF1' ", fieldName);
            query.AppendFormat(" WHEN C2  =  '{0}' THEN 'OF2' ", fieldName);
            query.AppendFormat(" WHEN C3 =  '{0}' THEN 'OF3' ", fieldName);
            query.AppendFormat(" WHEN C4   =  '{0}' THEN 'OF4'", fieldName);
            query.AppendFormat(" WHEN C5   =  '{0}' THEN 'OF5' ", fieldName);
            query.AppendFormat(" WHEN C6  =  '{0}' THEN 'OF6' ", fieldName);
            query.AppendFormat(" WHEN C7  =  '{0}' THEN 'OF7' ", fieldName);
            query.AppendFormat(" WHEN C8  =  '{0}' THEN 'OF8' ", fieldName);
            query.AppendFormat(" WHEN C9 =  '{0}' THEN 'OF9' ", fieldName);
            query.AppendFormat(" WHEN C10 =  '{0}' THEN 'OF10' ", fieldName);
            query.Append(" ELSE NULL  ");
            query.Append(" END)     ");
            query.Append("FROM");
            query.Append("    CONFIG  ");
            query.Append("WHERE");
            query.Append(" RECTYPE = 2 AND TYPE = 2 ");

            return query.ToString();
        }


        /// <summary>
        /// The same mapping as GetAccountMasterOptionalField, but read from the CONFIG row with
        /// TYPE 6.
        /// </summary>
        public static string GetItemMasterOptionalField(string fieldName)
        {
            var query = new StringBuilder();
            fieldName = EscapeLiteral(fieldName);

            query.Append("SELECT FieldName=(CASE ");
            query.AppendFormat(" WHEN C1  = '{0}' THEN 'OF1' ", fieldName);
            query.AppendFormat(" WHEN C2  =  '{0}' THEN 'OF2' ", fieldName);
            query.AppendFormat(" WHEN C3 =  '{0}' THEN 'OF3' ", fieldName);
            query.AppendFormat(" WHEN C4   =  '{0}' THEN 'OF4'", fieldName);
            query.AppendFormat(" WHEN C5   =  '{0}' THEN 'OF5' ", fieldName);
            query.AppendFormat(" WHEN C6  =  '{0}' THEN 'OF6' ", fieldName);
            query.AppendFormat(" WHEN C7  =  '{0}' THEN 'OF7' ", fieldName);
            query.AppendFormat(" WHEN C8  =  '{0}' THEN 'OF8' ", fieldName);
            query.AppendFormat(" WHEN C9 =  '{0}' THEN 'OF9' ", fieldName);
            query.AppendFormat(" WHEN C10 =  '{0}' THEN 'OF10' ", fieldName);
            query.Append(" ELSE NULL  ");
            query.Append(" END)     ");
            query.Append("FROM");
            query.Append("    CONFIG  ");
            query.Append("WHERE");
            query.Append(" RECTYPE = 2 AND TYPE = 6 ");

            return query.ToString();
        }

        /// <summary>
        /// Returns contact details for active masters in codes, with optional Birthday and
        /// Anniversary columns taken from the named address columns. Although the join is a RIGHT
        /// JOIN, masters with no address row still drop out. Their Email and Mobile are NULL, so
        /// the != '' tests are not true for them.
        /// </summary>
        public static string ListContact(List<long> codes, string birthayField, string anniversaryField)
        {
            var query = new StringBuilder();
            // Doubling ] keeps each name inside the single bracketed identifier built below. Null
            // passes through, and the IsNullOrWhiteSpace checks then skip that column.
            birthayField = EscapeIdentifier(birthayField);
            anniversaryField = EscapeIdentifier(anniversaryField);

            query.Append("SELECT ");
            query.Append("       Ma.[Email], ");
            query.Append("       Ma.[Mobile], ");
            // LTRIM removes the leading spaces left when Address1 is blank.
            query.Append("       LTRIM(Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' + isnull(MC.[Name],'') + ' '+isnull(MS.[Name],'') + ' '+isnull(MCo.[Name],''))  As [Address],");
            query.Append("       M1.[Name] ");

            if (!string.IsNullOrWhiteSpace(birthayField))
            {
                query.AppendFormat(",       Ma.[{0}] As [Birthday] ", birthayField);
            }

            if (!string.IsNullOrWhiteSpace(anniversaryField))
            {
                query.AppendFormat(",       Ma.[{0}] As [Anniversary] ", anniversaryField);
            }
            
            
            query.Append("FROM");
            query.Append("       [MasterAddressInfo] Ma ");
            query.Append("RIGHT JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" [Master1] MC ");
            query.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" [Master1] MS ");
            query.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" [Master1] MCo ");
            query.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            query.Append("WHERE");
            query.Append("    M1.[DeactiveMaster] = 0  ");

            query.Append("  AND   (Ma.[Email] != '' OR  Ma.[Mobile] != '') ");
            query.AppendFormat("   AND M1.[Code] IN ({0}) ", string.Join(",", codes));

            return query.ToString();
        }

        public static string GetPendingAmount()
        {
            var query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T.[RefCode], ");
            query.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            query.Append("FROM");
            query.Append("       [TRAN3] T ");

            query.Append("WHERE");
            query.Append("       T.[RecType] = 1 AND ");
            query.Append("       T.[MasterCode1] = @accountCode AND ");
            query.AppendFormat(" T.[Date] <=  @statusDate ");

            query.Append("GROUP BY");
            query.Append("       T.[RefCode] ");

            return query.ToString();
        }


        /// <summary>
        /// Returns stock items from itemCodes that have a non-empty value in the named address
        /// column, exposed as Cycle. The INNER JOIN leaves out items that have no MasterAddressInfo
        /// row. The escaped name is used both in the select list and in the filter, so the two
        /// always refer to the same column.
        /// </summary>
        public static string GetAllItemWithCycle(string optinalFieldName,List<long> itemCodes)
        {
            var query = new StringBuilder();
            optinalFieldName = EscapeIdentifier(optinalFieldName);

            query.Append("SELECT ");
            query.Append("       M1.[Code] AS [ItemCode], ");
            query.Append("       M1.[Name], ");
            query.AppendFormat(" MA.[{0}] AS [Cycle]", optinalFieldName);

            query.Append("FROM");
            query.Append("  [Master1] M1 ");

            query.Append("INNER JOIN");
            query.Append("    [MasterAddressInfo] MA ON ");
            query.Append(" M1.[Code] = MA.[MasterCode]");

            query.Append("WHERE");
            query.AppendFormat("      M1.[MasterType] = {0} AND M1.[Code] IN ({1}) ",(byte)BDbe.MasterType.Stock, string.Join(",", itemCodes));
            query.AppendFormat("  AND MA.[{0}] != '' ", optinalFieldName);

            return query.ToString();
        }

        /// <summary>
        /// Returns the matching Tran2 rows with VchType 9 and IsReturnQty = 0 for the listed items,
        /// newest date first. CM1 is returned as AccountCode.
        /// </summary>
        public static string ListItemSale(List<long> itemCodes)
        {
            var query = new StringBuilder();

            query.Append("SELECT   ");
            query.Append("       [Date], ");
            query.Append("       [MasterCode1] As [ItemCode], ");
            query.Append("       [CM1] AS [AccountCode] ");
            query.Append("FROM");
            query.Append("  [Tran2] ");

            query.Append("WHERE");
            query.Append("            [VchType] = 9 ");
            query.Append("       AND  [IsReturnQty] = 0 ");
            query.AppendFormat(" AND  [MasterCode1] IN ({0})", string.Join(",", itemCodes));
            
            query.Append("   ORDER BY [DATE] DESC");

            return query.ToString();
        }

        /// <summary>
        /// Doubling a single quote is how T-SQL writes a quote inside a quoted literal. For
        /// example, Owner's becomes Owner''s. Null is returned unchanged.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubling ] is how T-SQL writes a closing bracket inside a bracketed identifier. For
        /// example, a]b becomes a]]b. The result is only meaningful when placed between [ and ].
        /// </summary>
        private static string EscapeIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// Turns a comma-separated code string into a normalized list of integers, so "7, 8 ,9"
        /// becomes "7,8,9". Null returns null. An empty string or an empty part between commas
        /// makes long.Parse throw FormatException, and a value outside the long range throws
        /// OverflowException.
        /// </summary>
        private static string JoinCodes(string codes)
        {
            if (codes == null)
            {
                return null;
            }

            var parts = codes.Split(',');
            var values = new List<string>(parts.Length);
            foreach (var part in parts)
            {
                // NumberStyles.Integer allows only surrounding white space and a leading sign.
                // Writing the parsed value back with the invariant culture means only digits and a
                // minus sign reach the SQL text. For example, "+5" becomes "5".
                var code = long.Parse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                values.Add(code.ToString(CultureInfo.InvariantCulture));
            }

            return string.Join(",", values);
        }
    }
}
