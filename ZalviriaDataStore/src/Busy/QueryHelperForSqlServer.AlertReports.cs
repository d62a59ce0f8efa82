/*
 * Builds SQL Server query text for alert and report screens. Each public static method returns one
 * string and runs no SQL itself. Several reports are assembled from inner StringBuilder queries
 * that are formatted into an outer query as derived tables, so an inner builder must be complete
 * before it is embedded. Codes, limits and material-center filters are written into the text,
 * while dates and, in some methods, the account code stay as @-named parameters that the caller
 * must bind when executing the string. The methods share no state and can be called in any order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Zalviria.Data.Store.Busy {

    internal partial class QueryHelperForSqlServer {
        /// <summary>
        /// Return sql query as string.
        /// Generates a list of items, matching specified itemcodes,
        /// sorted by Date (desc)
        /// </summary>
        /// <param name="itemCodes">List of item codes</param>
        /// <returns>Sql query string</returns>
        public static string ListItemSale(List<long> itemCodes) {

            // Returns Date, item code and account code of the Tran2 rows with VchType 9 and
            // IsReturnQty 0 whose MasterCode1 is in itemCodes, newest first; no parameter is left
            // for the caller to bind.
            StringBuilder query = new StringBuilder();

            // Fragments are joined with no separator, so each carries its own spacing; a fragment
            // added later must start or end with whitespace or the keywords run together.
            query.Append("SELECT   ");
            query.Append("       [Date], ");
            query.Append("       [MasterCode1] As [ItemCode], ");
            query.Append("       [CM1] AS [AccountCode] ");
            query.Append("FROM");
            query.Append("  [Tran2] ");
            query.Append("WHERE");
            query.Append("            [VchType] = 9 ");
            query.Append("       AND  [IsReturnQty] = 0 ");
            // The codes are written as a comma list, so 101 and 205 become IN (101,205); a null
            // list makes string.Join throw ArgumentNullException.
            query.AppendFormat(" AND  [MasterCode1] IN ({0})",
                string.Join(",", itemCodes)
            );
            query.Append("   ORDER BY [DATE] DESC");

            return query.ToString();
        }

        /// <summary>
        /// Stock Status Report
        /// </summary>
        public static string StockStatusReport(
            string codes,
            long materialCenterCode,
            byte stockQuantity,
            double? limit,
            bool byGroup)
        {
            // Opening stock per item is the sum of D1 over Tran4 rows grouped by MasterCode1. When
            // materialCenterCode is positive only rows with that MasterCode2 count; zero or a
            // negative value takes every material center.
            StringBuilder openingQuery = new StringBuilder();

            openingQuery.Append("SELECT");
            openingQuery.Append("       T.[MasterCode1], ");
            openingQuery.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", 1);
            openingQuery.Append("FROM");
            openingQuery.Append("       [Tran4] T ");

            if (materialCenterCode > 0) {
                openingQuery.Append("WHERE");
                openingQuery.AppendFormat("       T.[MasterCode2] = {0} ", materialCenterCode);
            }

            openingQuery.Append("GROUP BY");
            openingQuery.Append("       T.[MasterCode1] ");

            // Running stock per item is the sum of Value1 over TRAN2 rows with RecType 2 dated on
            // or before @statusDate, which the caller must bind.
            StringBuilder runningQuery = new StringBuilder();

            runningQuery.Append("SELECT");
            runningQuery.Append("       T.[MasterCode1], ");
            runningQuery.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", 1);
            runningQuery.Append("FROM");
            runningQuery.Append("       [TRAN2] T ");
            runningQuery.Append("WHERE");

            if (materialCenterCode > 0) {
                // The material-center test ends with AND so it chains onto the RecType test; with
                // or without it the WHERE clause stays well-formed.
                runningQuery.AppendFormat(" T.[MasterCode2] = {0} AND ", materialCenterCode);
            }

            runningQuery.AppendFormat(" T.[RecType] = {0} AND ", 2);
            runningQuery.AppendFormat(" T.[Date] <= @statusDate ");

            runningQuery.Append("GROUP BY");
            runningQuery.Append("       T.[MasterCode1] ");

            // Yields one row per Master1 record of MasterType 6, with the names of its unit and
            // parent group. The INNER JOINs drop any item whose unit or group code has no Master1
            // row, while the LEFT JOINs keep items that have no stock rows.
            StringBuilder masterQuery = new StringBuilder();

            masterQuery.Append("SELECT");
            masterQuery.Append("       M1.[Code] as [ItemCode], ");
            masterQuery.Append("       M1.[Name] as [ItemName], ");
            masterQuery.Append("       MU.[Name] as [UnitName], ");
            masterQuery.Append("       MG.[Name] as [GroupName], ");

            masterQuery.Append("       T4.[OpeningStock], ");

            // ClosingStock treats a missing side as zero. Opening 10 and running -3 give 7. An
            // item with no Tran4 rows but running -3 gives -3, and one with neither gives 0.0,
            // while OpeningStock itself stays NULL.
            masterQuery.Append("       ( ");
            masterQuery.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            masterQuery.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            masterQuery.Append("       ) as [ClosingStock] ");

            masterQuery.Append("FROM");
            masterQuery.Append("       [Master1] M1 ");
            masterQuery.Append("INNER JOIN");
            masterQuery.Append("       [Master1] MU ");
            // CM1 on the item row holds the code of the Master1 record whose name is reported as
            // the unit.
            masterQuery.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", 1);
            masterQuery.Append("INNER JOIN");
            masterQuery.Append("       [Master1] MG ");
            masterQuery.Append("       ON MG.[Code] = M1.[ParentGrp] ");

            masterQuery.Append("LEFT JOIN");
            // The subquery text is copied in at this point, so anything appended to openingQuery
            // afterwards would not reach the master query.
            masterQuery.AppendFormat(" ({0}) T4 ", openingQuery);
            masterQuery.Append("       ON T4.[MasterCode1] = M1.[Code] ");

            masterQuery.Append("LEFT JOIN");
            masterQuery.AppendFormat(" ({0}) T2 ", runningQuery);
            masterQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");

            masterQuery.Append("WHERE");
            masterQuery.AppendFormat(" M1.[MasterType] = {0} AND ", 6);
            // The exact string "0" selects every item passing the B21 test; any other value is
            // read as a comma-separated list of codes.
            if (codes == "0") {
                masterQuery.Append("       M1.[B21] = 0 ");
            }
            else {
                List<long> codeValues = new List<long>();
                // Entries that do not parse as long are dropped, so "12, x ,15" becomes "12,15"; a
                // null codes string is treated as empty.
                foreach (string code in (codes ?? string.Empty).Split(',')) {
                    long codeValue;
                    if (long.TryParse(code.Trim(), out codeValue)) {
                        codeValues.Add(codeValue);
                    }
                }
                codes = string.Join(",", codeValues);

				masterQuery.Append("       M1.[B21] = 0 AND ");
                // byGroup decides whether the list is matched against each item's parent group or
                // against the item code itself.
                if (byGroup) {
                    masterQuery.AppendFormat("   M1.[ParentGrp] IN ({0}) ", codes);
                }
                else {
					masterQuery.AppendFormat(" M1.[Code] IN ({0}) ", codes);
                }
            }

            // Wrapping the master query as derived table D lets the WHERE below test the
            // ClosingStock alias, which a WHERE at the same SELECT level could not reference.
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", masterQuery);

            // With no limit the closing stock is not filtered. Otherwise stockQuantity 0, 1 and 2
            // choose >, = and <. Any other value writes 1 = 1, so the WHERE stays well-formed
            // while filtering nothing.
            if (limit.HasValue) {
                query.Append("WHERE");

                if (stockQuantity == 0) {
                    // InvariantCulture keeps a period as the decimal separator, so a limit of 2.5
                    // is written as 2.5 whatever the current culture is.
                    query.AppendFormat(CultureInfo.InvariantCulture, "       [ClosingStock] > {0} ", limit);
                }
                else if (stockQuantity == 1) {
                    query.AppendFormat(CultureInfo.InvariantCulture, "       [ClosingStock] = {0} ", limit);
                }
                else if (stockQuantity == 2) {
                    query.AppendFormat(CultureInfo.InvariantCulture, "       [ClosingStock] < {0} ", limit);
                }
                else
                {
                    query.Append("       1 = 1 ");
				}
			}

            query.Append("ORDER BY");
            query.Append("       [GroupName], [ItemName] ");

            return query.ToString();
        }

        /// <summary>
        /// Bills Receivable Report
        /// </summary>
        public static string BillsReceivableReport() {
            // Candidate bills for one account are Tran3 rows with RecType 1, Method 1, MasterCode2
            // 0 and a negative Value1, dated between @startDate and @endDate. The caller binds
            // @accountCode, @startDate, @endDate and @statusDate. The LEFT JOINs keep bills
            // without an address row or Tran1 voucher, leaving ContactNumber or Number NULL.
            StringBuilder refChildQuery = new StringBuilder();

            refChildQuery.Append("SELECT");
            refChildQuery.Append("       T3.[Date], ");
            refChildQuery.Append("       T3.[VchType] as [Type], ");
            refChildQuery.Append("       T1.[VchNo] as [Number], ");
            refChildQuery.Append("       T3.[Value1] as [TotalAmount] , ");
            refChildQuery.Append("       T3.[DueDate], ");
            refChildQuery.Append("       T3.[RefCode], ");
            // LTRIM strips leading spaces from the reference number before it is returned as
            // RefNo.
            refChildQuery.Append("       LTRIM(T3.[No]) as [RefNo], ");
            refChildQuery.Append("       MA.[Mobile] as [ContactNumber] ");
            refChildQuery.Append("FROM");
            refChildQuery.Append("       [Tran3] T3 ");
            refChildQuery.Append("LEFT JOIN");
            refChildQuery.Append("       [MasterAddressInfo] MA ");
            refChildQuery.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            refChildQuery.Append("LEFT JOIN");
            refChildQuery.Append("       [Tran1] T1 ");
            refChildQuery.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            refChildQuery.Append("WHERE");
            refChildQuery.Append("       T3.[RecType] = 1 AND ");
            refChildQuery.Append("       T3.[Method] = 1 AND ");
            refChildQuery.Append("       T3.[MasterCode1] = @accountCode AND ");
            refChildQuery.Append("       T3.[MasterCode2] = 0 AND ");
            refChildQuery.Append("       T3.[Value1] < 0 AND ");
            refChildQuery.AppendFormat("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            // Net amount per RefCode covers every RecType 1 row of the account up to @statusDate,
            // with no Method or sign filter, so later rows offset the original bill: a -500 bill
            // with a +200 row gives -300.
            StringBuilder settledChildQuery = new StringBuilder();

            settledChildQuery.Append("SELECT");
            settledChildQuery.Append("       T.[RefCode], ");
            settledChildQuery.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            settledChildQuery.Append("FROM");
            settledChildQuery.Append("       [TRAN3] T ");
            settledChildQuery.Append("WHERE");
            settledChildQuery.Append("       T.[RecType] = 1 AND ");
            settledChildQuery.Append("       T.[MasterCode1] = @accountCode AND ");
            settledChildQuery.AppendFormat(" T.[Date] <= @statusDate ");
            settledChildQuery.Append("GROUP BY");
            settledChildQuery.Append("       T.[RefCode] ");

            // The INNER JOIN keeps only bills whose RefCode has a net amount. The WHERE then drops
            // bills not yet due on @statusDate and those whose net is exactly 0.
            StringBuilder masterQuery = new StringBuilder();

            masterQuery.Append("SELECT");
            masterQuery.Append("       TV.*, ");
            // ExceededDay counts days from the due date to @statusDate, so a bill due on day 1
            // with status on day 11 gives 10; the DueDate filter below keeps it at zero or above.
            masterQuery.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
            masterQuery.AppendFormat("       TB.[PendingAmount] ");
            masterQuery.Append("FROM");
            masterQuery.AppendFormat(" ({0}) TV ", refChildQuery);

            masterQuery.Append("INNER JOIN");
            masterQuery.AppendFormat(" ({0}) TB ", settledChildQuery);
            masterQuery.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            masterQuery.Append("WHERE");
            masterQuery.Append("       TV.[DueDate] <= @statusDate AND ");
            masterQuery.Append("       TB.[PendingAmount] <> 0 ");

            // The outer wrapper only adds ordering by date and voucher type.
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", masterQuery);

            query.Append("ORDER BY");
            query.Append("       [Date], [Type] ");

            return query.ToString();
        }

        /// <summary>
        /// Bills Receivable Report
        /// </summary>
        public static string BillsReceivableReport(IList<long> accountsCode, bool summaryOnly) {
            // Uses the same bill selection as the single-account overload, but for every code in
            // accountsCode, which is written into the text, and adds the account name from
            // Master1. @accountCode is not used here; the date parameters still are.
            StringBuilder refChildQuery = new StringBuilder();

            refChildQuery.Append("SELECT");
            refChildQuery.Append("       M1.[Name] As [Account], ");
            refChildQuery.Append("       T3.[Date], ");
            refChildQuery.Append("       T3.[VchType] as [Type], ");
            refChildQuery.Append("       T1.[VchNo] as [Number], ");
            refChildQuery.Append("       T3.[Value1] as [TotalAmount] , ");
            refChildQuery.Append("       T3.[DueDate], ");
            refChildQuery.Append("       T3.[RefCode], ");
            refChildQuery.Append("       LTRIM(T3.[No]) as [RefNo], ");
            refChildQuery.Append("       MA.[Mobile] as [ContactNumber] ");
            refChildQuery.Append("FROM");
            refChildQuery.Append("       [Tran3] T3 ");
            refChildQuery.Append("LEFT JOIN");
            refChildQuery.Append("       [MasterAddressInfo] MA ");
            refChildQuery.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            refChildQuery.Append("LEFT JOIN");
            refChildQuery.Append("       [Master1] M1 ");
            refChildQuery.Append("       ON M1.[Code] = T3.[MasterCode1] ");
            refChildQuery.Append("LEFT JOIN");
            refChildQuery.Append("       [Tran1] T1 ");
            refChildQuery.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            refChildQuery.Append("WHERE");
            refChildQuery.Append("       T3.[RecType] = 1 AND ");
            refChildQuery.Append("       T3.[Method] = 1 AND ");
            // The same code list appears here and in the net-amount subquery, so net amounts are
            // computed for the same accounts whose bills are listed.
            refChildQuery.AppendFormat("       T3.[MasterCode1] IN ({0}) AND ", string.Join(",", accountsCode));
            refChildQuery.Append("       T3.[MasterCode2] = 0 AND ");
            refChildQuery.Append("       T3.[Value1] < 0 AND ");
            refChildQuery.AppendFormat("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            StringBuilder settledChildQuery = new StringBuilder();

            settledChildQuery.Append("SELECT");
            settledChildQuery.Append("       T.[RefCode], ");
            settledChildQuery.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            settledChildQuery.Append("FROM");
            settledChildQuery.Append("       [TRAN3] T ");
            settledChildQuery.Append("WHERE");
            settledChildQuery.Append("       T.[RecType] = 1 AND ");
            settledChildQuery.AppendFormat("       T.[MasterCode1] IN ({0}) AND ", string.Join(",", accountsCode));
            settledChildQuery.AppendFormat(" T.[Date] <= @statusDate ");
            settledChildQuery.Append("GROUP BY");
            settledChildQuery.Append("       T.[RefCode] ");

            StringBuilder masterQuery = new StringBuilder();

            masterQuery.Append("SELECT");
            masterQuery.Append("       TV.*, ");
            masterQuery.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
            masterQuery.AppendFormat("       TB.[PendingAmount] ");
            masterQuery.Append("FROM");
            masterQuery.AppendFormat(" ({0}) TV ", refChildQuery);

            masterQuery.Append("INNER JOIN");
            masterQuery.AppendFormat(" ({0}) TB ", settledChildQuery);
            masterQuery.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            masterQuery.Append("WHERE");
            masterQuery.Append("       TV.[DueDate] <= @statusDate AND ");
            masterQuery.Append("       TB.[PendingAmount] <> 0 ");

            StringBuilder query = new StringBuilder();

            // summaryOnly collapses the detail rows to one PendingAmount total per account name.
            // Otherwise every bill row is returned, ordered by account name.
            if (summaryOnly) {
                query.Append("SELECT");
                query.Append("       D.[Account], ");
                query.Append("       SUM(D.[PendingAmount]) as [PendingAmount] ");
                query.Append("FROM");
                query.AppendFormat(" ({0}) as D ", masterQuery);
                query.Append("GROUP BY");
                query.Append("       D.[Account] ");
            }
            else {
                query.Append("SELECT");
                query.Append("       * ");
                query.Append("FROM");
                query.AppendFormat(" ({0}) as D ", masterQuery);
                query.Append("ORDER BY");
                query.Append("       [Account]");
            }

            return query.ToString();
        }

        /// <summary>
        /// Account Ledger Report Query for Alert
        /// </summary>
        public static string AccountLedgerReportForAlert() {
            // Ledger rows of one account are Tran2 rows with RecType 1 for @accountCode between
            // @startDate and @endDate, with email and mobile from its address row. The caller
            // binds these three parameters.
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T2.[Date], ");
            query.Append("       T2.[VchType] as [Type], ");
            query.Append("       T2.[VchNo] as [Number], ");
            query.Append("       T2.[Value1] as [Amount], ");
            query.Append("       T2.[ShortNar] as [Narration], ");
            query.Append("       MA.[Email], ");
            query.Append("       MA.[Mobile], ");

            // Account names the other side of each voucher: the first Help1 NameAlias by SrNo
            // among RecType 1 rows of the same voucher whose MasterCode1 differs from @accountCode
            // and whose Help1 row has nameoralias 1. It is NULL when no such row exists.
            query.Append("      (Select top 1 h1.NameAlias from Tran2 as t22 inner join Help1 as h1 on h1.Code=t22.MasterCode1 ");
            query.Append("WHERE");
            query.Append("   t22.VchCode =T2.VchCode  And h1.nameoralias=1 and t22.rectype = 1  and t22.mastercode1 <> @accountCode order by t22.srno) as [Account],  ");

            // ShortNarr takes a non-empty ShortNar from a RecType 1 or 5 row of the same voucher.
            // The two OR branches together accept any such row whose MasterCode1 is not NULL, and
            // ISNULL turns no match into an empty string.
            query.Append("ISNULL((select Top 1 shortnar from tran2 where rectype IN(1,5) and ");
            query.AppendFormat("((MasterCode1= @accountCode and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>@accountCode)) and vchcode=T2.vchcode),'') as ShortNarr  ");
            query.Append("FROM");
            query.Append("       [TRAN2] T2 ");
            query.Append("LEFT JOIN");
            query.Append("       [MasterAddressInfo] MA ");
            query.Append("       ON MA.[MasterCode] = T2.[MasterCode1] ");
            query.Append("WHERE");
            query.Append("       T2.[Rectype] = 1 AND ");
            query.Append("       T2.[MasterCode1] = @accountCode AND ");
            query.Append("       ( T2.[Date] >= @startDate AND");
            query.Append("         T2.[Date] <= @endDate) ");
            query.Append("ORDER BY");
            // VchCode, as the last sort key, breaks ties between rows that share date, type and
            // number.
            query.Append("       T2.[Date], T2.[VchType], T2.[VchNo], T2.[VchCode] ");

            return query.ToString();
        }

        /// <summary>
        /// PDC Report 
        /// </summary>
        public static string PDCReport(long accCode, double? limit) {
            // Selects vouchers of type 14 with TranType 1 whose StockUpdationDate equals @Date,
            // joined to their SrNo 1 RecType 5 Tran2 row, and keeps those whose MasterCode1 is
            // accCode. Only @Date is left for the caller; accCode is written into the text.
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("  T1.[StockUpdationDate] as [Date], ");
            query.Append("  T2.[Value1] as [Amount], ");
            query.Append("  T2.[ShortNar] as [Narration], ");

            query.Append("ISNULL((select Top 1 shortnar from tran2 where rectype=5 and ");
            // accCode fills both {0} slots, so ShortNarr takes a non-empty ShortNar from a RecType
            // 5 row of the same voucher, or an empty string when there is none.
            query.AppendFormat("((MasterCode1= {0} and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>{0})) and vchcode=T2.vchcode),'') as ShortNarr  ", accCode);
            query.Append("FROM");
            query.Append("       [TRAN1] T1 ");
            query.Append("INNER JOIN");
            query.Append("  [Tran2] T2 ");
            query.Append("  ON T2.[VchCode] = T1.[VchCode] AND T2.[RecType] = 5 AND T2.[SrNo] = 1 ");
            query.Append(" WHERE");
            query.Append("        T1.[TranType] = 1 AND ");
            query.AppendFormat("  T1.[VchType] = {0} AND ", 14);
            query.Append("        T1.[StockUpdationDate] = @Date AND ");
            query.AppendFormat("  T2.[MasterCode1] = {0}  ", accCode);

            // A limit keeps only amounts at or above it, formatted with InvariantCulture so a
            // fractional limit is written with a period. Without a limit, all matching rows are
            // returned.
            if (limit.HasValue) {
                query.AppendFormat(CultureInfo.InvariantCulture, " AND T2.[Value1] >= {0}", limit);
            }

            return query.ToString();
        }

        /// <summary>
        /// Sales Analysis Item Wise Query
        /// </summary>
        /// <param name="codes">Item codes OR Item group code</param>
        /// <param name="isGroup">It decides whether 'codes' parameter has items codes or Item group code</param>
        /// <returns>string query</returns>
        public static string SaleAnalysisItemWise(List<long> codes, long materialCenterCode, bool isGroup) {
            // codes must hold at least one element, because codes[0] is read first and an empty
            // list throws ArgumentOutOfRangeException. A first element of 0 means no item filter.
            StringBuilder query = new StringBuilder();

            // Totals per item are returned when codes starts with 0, holds more than one code, or
            // isGroup is set. Only a single non-zero code with isGroup false gets voucher-level
            // detail. isGroup only chooses the branch; codes are matched against item codes in
            // both branches.
            if (codes[0] == 0 || codes.Count > 1 || isGroup) {
                query.Append("SELECT");
                query.Append("       M1.[Name] as [Item], ");
                query.Append("       MU.[Name] as [Unit], ");
                // Value1 is negated, so rows with -5 and -3 give a SaleQty of 8, while SaleAmt
                // sums Value3 as stored.
                query.Append("      (SUM(T2.[Value1]) * -1) as [SaleQty],");
                query.Append("       SUM(T2.[Value3]) as [SaleAmt] ");
                query.Append("FROM");
                query.Append("       [Master1] M1 ");
                query.Append("INNER JOIN");
                query.Append("       [Master1] MU ");
                query.Append("       ON MU.[Code] = M1.[CM1] ");
                query.Append("INNER JOIN");
                query.Append("      [Tran2] T2 ");
                query.Append("       ON T2.[MasterCode1] = M1.[Code] ");
                query.Append("WHERE");
                query.Append("      M1.[MasterType] = 6  AND ");
                query.Append("      (T2.[RecType]= 2 Or   T2.[RecType] = 7) AND ");
                query.Append("     ( T2.[VchType] = 9  OR T2.[VchType] = 3) AND ");
                // Rows where both Value1 and Value3 are zero are skipped.
                query.Append("     (T2.[Value1] != 0  OR T2.[Value3] != 0) AND  ");
                query.Append("      (T2.[DATE] >= @startDate AND T2.[Date] <= @endDate) ");

                if (codes[0] != 0) {
                    query.AppendFormat("  AND     M1.[Code] IN ({0}) ", string.Join(",", codes));
                }
                // A positive materialCenterCode restricts rows to that MasterCode2; zero or less
                // leaves every center in.
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }

                query.Append("GROUP BY");
                query.Append("       M1.[Name], MU.[Name] ");
            }
            else {
                // Detail rows for the single item take each qualifying Tran2 row with its party
                // from CM1, its unit from CM2, the negated Value1 as quantity and D5 as amount.
                // The INNER JOINs drop rows whose CM1 or CM2 has no Master1 record.
                query.Append("SELECT");
                query.Append("       T2.[Date], ");
                query.Append("       T2.[VchNo] as [BillNumber], ");
                query.Append("       M1.[Name] as [Party],");
                query.Append("       MU.[Name] as [Unit],");
                query.Append("       (T2.[Value1] * -1) as [SaleQty],");
                query.Append("       T2.[D5] as [SaleAmt]");
                query.Append("FROM");
                query.Append("       [TRAN2] T2 ");
                query.Append("INNER JOIN");
                query.Append("      [Master1] M1 ");
                query.Append("       ON M1.[Code] = T2.[CM1] ");
                query.Append("INNER JOIN");
                query.Append("       [Master1] MU ");
                query.Append("       ON MU.[Code] = T2.[CM2] ");
                query.Append("WHERE");
                query.AppendFormat("     T2.[MasterCode1] IN ({0}) AND ", string.Join(",", codes));
                query.Append("   ( T2.[RecType] = 2 OR  T2.[RecType] = 7) AND ");
                query.Append("   ( T2.[VchType] = 9 OR T2.[VchType] = 3 ) AND ");
                query.Append("     (T2.[Value1] != 0  OR T2.[Value3] != 0) AND  ");
                query.Append("   ( T2.[DATE] >= @startDate AND T2.[Date] <= @endDate) ");
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("ORDER BY");
                query.Append("        T2.[DATE],  T2.[VCHNO],  T2.[VCHCODE] ");
            }

            return query.ToString();
        }

        /// <summary>
        /// Sales Analysis Party Wise
        /// </summary>
        /// <param name="codes">Party codes OR Party group code</param>
        /// <param name="isGroup">>It decides whether 'codes' parameter has Party codes or Party group code</param>
        /// <returns>string query</returns>
        public static string SaleAnalysisPartyWise(List<long> codes, long materialCenterCode, bool isGroup) {
            // Uses the same precondition and branch choice as the item-wise method: codes needs at
            // least one element, a first element of 0 means every party, and only a single
            // non-zero code with isGroup false gets per-voucher detail.
            StringBuilder query = new StringBuilder();

            if (codes[0] == 0 || codes.Count > 1 || isGroup) {
                // Each Master1 row gets four correlated subqueries keyed by its Code. SaleQty
                // negates Value1 of VchType 9 Tran2 rows, SRQty sums Value1 of VchType 3 rows
                // without negation, and SaleAmt and SRAmt sum VchAmtBaseCur from Tran1 for types 9
                // and 3. A subquery with no matching rows yields NULL, not zero.
                query.Append("SELECT");
                query.Append("       [Name], ");
                query.Append("       (Select (Sum([Value1] )*(-1)) ");
                query.Append("FROM");
                query.Append("       [Tran2]");
                query.Append("WHERE");
                query.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");
                query.Append("       AND [VCHTYPE] = 9  ");
                query.Append("       AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append(" ) as [SaleQty],");
                query.Append("       (Select Sum([Value1]) ");
                query.Append("FROM");
                query.Append("       [Tran2]  ");
                query.Append("WHERE");
                query.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");
                query.Append("       AND [VCHTYPE] = 3  ");
                query.Append("       AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("  ) as [SRQty], ");
                // The Tran1 sums carry only the party, voucher type and date range, with no
                // material-center condition.
                query.Append("       (Select Sum([VchAmtBaseCur])");
                query.Append("FROM");
                query.Append("       [Tran1]");
                query.Append("WHERE");
                query.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 9 ");
                query.Append("      AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                query.Append("  ) as [SaleAmt], ");
                query.Append("       (Select Sum([VchAmtBaseCur])");
                query.Append("FROM");
                query.Append("       [Tran1] ");
                query.Append("WHERE");
                query.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 3 ");
                query.Append("      AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                query.Append("      ) as [SRAmt] ");
                query.Append("FROM");
                query.Append("       [MASTER1]");
                query.Append("WHERE");
                // Only Master1 rows that appear as CM1 on a qualifying Tran2 row in the range are
                // listed, so parties with no such rows are absent rather than shown with NULLs.
                query.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");
                query.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("   )");
                if (codes[0] != 0) {
                    query.AppendFormat("  AND  [Code] IN ({0}) ", string.Join(",", codes));
                }
                query.Append("ORDER BY");
                query.Append("       [Name]");
            }
            else {
                // Detail lists the parties' Tran1 vouchers of type 9 or 3 in the range. SaleQty is
                // the negated sum of Value1 over the voucher's RecType 2 and 7 Tran2 rows.
                query.Append("SELECT");
                query.Append("       [Date], ");
                query.Append("       [VchNo] as [BillNumber], ");
                query.Append("       [VchAmtBaseCur] as [SaleAmt],");
                query.Append("       (Select (Sum(Value1) * -1) from Tran2 Where");
                query.Append("       (Tran2.RecType = 2 Or Tran2.RecType = 7) And Tran2.VchCode = Tran1.VchCode) as SaleQty ");
                query.Append("FROM");
                query.Append("       [TRAN1]  ");
                query.Append("WHERE");
                query.AppendFormat(" (VchType=9 or VchType=3 )  AND  [MasterCode1] IN ({0}) AND ", string.Join(",", codes));
                query.Append("     ([DATE] >= @startDate AND [Date] <= @endDate) ");
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("ORDER BY");
                query.Append("       [DATE], [VCHTYPE], [VCHNO] ");
            }

            return query.ToString();
        }

        /// <summary>
        /// SaleAnalysis AllPartyGroup_ItemGroup
        /// </summary>
        /// <param name="codes">party codes OR party group code</param>
        /// <param name="isGroup">It decides whether 'codes' parameter has items codes or item group code</param>
        /// <returns>string query</returns>
        public static string SaleAnalysisAllPartyGroup_ItemGroup(List<long> codes, List<long> itemCode, long materialCenterCode, bool isGroup) {

            // Per party, SaleAmt sums Value3 and SaleQty negates the sum of Value1 over RecType 2
            // or 7 Tran2 rows of voucher type 9 or 3 in the range, counting only items listed in
            // itemCode. codes must be non-empty because codes[0] is read; a first element of 0
            // means all parties.
            StringBuilder query = new StringBuilder();

            if (codes[0] == 0 || codes.Count > 1 || isGroup) {
                query.Append("SELECT");
                query.Append(" [Name], ");
                query.Append(" ( Select Sum([Value3]) ");
                query.Append("FROM");
                query.Append("       [TRAN2]  ");
                query.Append("WHERE");
                query.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");
                query.Append("        AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                // itemCode goes through a Master1 lookup, so only listed codes that exist as
                // Master1 rows count. The same item and material-center conditions are repeated in
                // the second subquery and in the party filter below.
                query.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", string.Join(",",itemCode));
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("      ) as [SaleAmt], ");
                query.Append("  (Select (Sum([Value1] )*(-1))  ");
                query.Append("FROM");
                query.Append("       [TRAN2]  ");
                query.Append("WHERE");
                query.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");
                query.Append("        AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                query.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", string.Join(",", itemCode));
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("      ) as [SaleQty] ");
                query.Append("FROM");
                query.Append("       [MASTER1] ");
                query.Append("WHERE");
                // The party list is built from Tran2 rows that meet the same voucher, date, center
                // and item conditions, and is narrowed to codes when the first code is not 0.
                query.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");
                query.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0) {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.AppendFormat("   AND   [MasterCode1] IN (SELECT CODE FROM MASTER1 as M1 WHERE M1.[Code] IN ({0}) ) ", string.Join(",",itemCode));
                if (codes[0] != 0)
                {
                    query.AppendFormat("  AND CM1 IN ({0}) ", string.Join(",", codes));
                }
                query.Append("   )");
            }
           
            return query.ToString();
        }


        /// <summary>
        /// Amount Recivable Report
        /// </summary>
        public static string AmountRecivableReport(long accountCode) {

            // Balance is the sum of Value1 over the account's RecType 1 Tran2 rows, and MainOpBal
            // is the sum of d1 over its folio1 rows. Both are limited to the MasterType 2 Master1
            // row whose Code is accountCode.
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("      M1.[Name], ");
            query.Append("      M1.[Code], ");
            query.Append("      T2.[Balance], ");
            query.Append("      (SELECT Sum(d1) FROM folio1 where folio1.mastercode = M1.Code ) AS MainOpBal ");
            query.Append("FROM");
            query.Append("       [Master1] M1 ");
            query.Append("LEFT JOIN");
            query.Append(" (SELECT mastercode1, sum(value1) AS Balance From TRAN2 Where RecType = 1 GROUP BY Mastercode1) AS T2 ");
            query.Append("ON");
            query.Append(" (T2.Mastercode1 = M1.Code) ");
            query.Append("WHERE");
            query.Append("  M1.[MasterType] = 2  ");
            // string.Join given a single long formats just that number, so 42 yields IN (42).
            query.AppendFormat("  AND     M1.[Code] IN ({0}) ", string.Join("," , accountCode));

            // The outer query adds the two parts, treating NULL as 0: no Tran2 rows and a
            // MainOpBal of 1500 give an Amount of 1500.
            StringBuilder querynew = new StringBuilder();
            querynew.Append("SELECT");
            querynew.Append("      A.[Name], ");
            querynew.Append("      A.[Code], ");
            querynew.Append("      (ISNULL(A.Balance,0) + ISNULL(A.MainOpBal,0)) as Amount  ");
            querynew.Append("FROM");
            querynew.AppendFormat(" ({0}) as A ", query);

            return querynew.ToString();
        }
    }
}
