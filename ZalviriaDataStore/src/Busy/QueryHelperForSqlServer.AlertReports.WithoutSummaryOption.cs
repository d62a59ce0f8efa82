/*
 * Builds SQL Server query text for alert reports: stock status, bills receivable, account ledger,
 * a PDC report and several sale analyses, plus a receivable balance. Each public static method
 * assembles nested SELECT statements in StringBuilder objects and embeds inner builders into outer
 * ones as derived tables through AppendFormat, returning the finished text. Dates and some account
 * codes appear as named parameters such as @startDate, @endDate, @statusDate, @accountCode and
 * @Date, which the caller must bind when running the query. Numeric codes, material centers and
 * limits are written straight into the text. The methods share no state; ToSafeCodeList is the
 * helper StockStatusReport uses to turn a code string into an IN list.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        public static string StockStatusReport(string codes, long materialCenterCode, byte stockQuantity, double? limit, bool byGroup)
        {
            StringBuilder innerQuery1 = new StringBuilder();

            // Keywords are appended with no trailing space, so every following fragment begins
            // with spaces; dropping them would run words together in the SQL text.
            innerQuery1.Append("SELECT");
            innerQuery1.Append("       T.[MasterCode1], ");
            // The format index fills in the column name, giving SUM(T.[D1]).
            innerQuery1.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", 1);
            innerQuery1.Append("FROM");
            innerQuery1.Append("       [Tran4] T ");

            // The WHERE clause is added only when a material center is given; a value of 0 or
            // below sums opening stock across all centers.
            if (materialCenterCode > 0)
            {
                innerQuery1.Append("WHERE");
                innerQuery1.AppendFormat("       T.[MasterCode2] = {0} ", materialCenterCode);
            }

            innerQuery1.Append("GROUP BY");
            innerQuery1.Append("       T.[MasterCode1] ");

            StringBuilder innerQuery2 = new StringBuilder();

            innerQuery2.Append("SELECT");
            innerQuery2.Append("       T.[MasterCode1], ");
            innerQuery2.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", 1);
            innerQuery2.Append("FROM");
            innerQuery2.Append("       [TRAN2] T ");
            // WHERE is always present here because the record-type condition follows
            // unconditionally; the optional center test ends with AND so it chains into it.
            innerQuery2.Append("WHERE");

            if (materialCenterCode > 0)
            {
                innerQuery2.AppendFormat(" T.[MasterCode2] = {0} AND ", materialCenterCode);
            }

            // The enum is cast to short so its numeric value, not its name, is written into the
            // SQL.
            innerQuery2.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.StockJournal);
            // The format has no arguments, so the text is appended as is; @statusDate caps the
            // running stock at the status date.
            innerQuery2.AppendFormat(" T.[Date] <= @statusDate ");
            innerQuery2.Append("GROUP BY");
            innerQuery2.Append("       T.[MasterCode1] ");


            StringBuilder innerQuery3 = new StringBuilder();

            innerQuery3.Append("SELECT");
            innerQuery3.Append("       M1.[Code] as [ItemCode], ");
            innerQuery3.Append("       M1.[Name] as [ItemName], ");
            innerQuery3.Append("       MU.[Name] as [UnitName], ");
            innerQuery3.Append("       MG.[Name] as [GroupName], ");
            innerQuery3.Append("       T4.[OpeningStock], ");

            // A missing side counts as zero, e.g. opening 40 and running -15 give 25; an item with
            // no rows in either table gets 0 while OpeningStock stays NULL.
            innerQuery3.Append("       ( ");
            innerQuery3.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            innerQuery3.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            innerQuery3.Append("       ) as [ClosingStock] ");

            innerQuery3.Append("FROM");
            innerQuery3.Append("       [Master1] M1 ");
            innerQuery3.Append("INNER JOIN");
            innerQuery3.Append("       [Master1] MU ");
            innerQuery3.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", 1);
            innerQuery3.Append("INNER JOIN");
            innerQuery3.Append("       [Master1] MG ");
            innerQuery3.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            // The LEFT JOINs keep every stock item even without opening or running rows; the INNER
            // JOINs above drop items whose unit or parent group code has no Master1 row.
            innerQuery3.Append("LEFT JOIN");
            innerQuery3.AppendFormat(" ({0}) T4 ", innerQuery1);
            innerQuery3.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            innerQuery3.Append("LEFT JOIN");
            innerQuery3.AppendFormat(" ({0}) T2 ", innerQuery2);
            innerQuery3.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            innerQuery3.Append("WHERE");
            innerQuery3.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.StockItem);

            // The string "0" is the no-filter case, so only the B21 test applies.
            if (codes == "0")
            {
                innerQuery3.Append("       M1.[B21] = 0 ");
            }
            else
            {
                innerQuery3.Append("       M1.[B21] = 0 AND ");

                // Codes pass through ToSafeCodeList, so only parsed integers reach the IN list.
                string safeCodes = ToSafeCodeList(codes);

                if (byGroup)
                    innerQuery3.AppendFormat("   M1.[ParentGrp] IN ({0}) ", safeCodes);
                else
                    innerQuery3.AppendFormat(" M1.[Code] IN ({0}) ", safeCodes);
            }

            // The outer SELECT wraps the item query as D so the ClosingStock alias can be filtered
            // and the rows sorted by group and item name.
            StringBuilder mainQuery = new StringBuilder();

            mainQuery.Append("SELECT");
            mainQuery.Append("       * ");
            mainQuery.Append("FROM");
            mainQuery.AppendFormat(" ({0}) as D ", innerQuery3);

            // With no limit the query has no WHERE and returns every row from D.
            if (limit != null)
            {
                mainQuery.Append("WHERE");

                // stockQuantity picks the comparison: 0 is greater than, 1 is equal and 2 is less
                // than. For example, limit 10 with 0 gives [ClosingStock] > 10. InvariantCulture
                // keeps a decimal point, so 2.5 is written as 2.5 whatever the current culture.
                if (stockQuantity == 0)
                {
                    mainQuery.AppendFormat(CultureInfo.InvariantCulture, "       [ClosingStock] > {0} ", limit);
                }
                else if (stockQuantity == 1)
                {
                    mainQuery.AppendFormat(CultureInfo.InvariantCulture, "       [ClosingStock] = {0} ", limit);
                }
                else if (stockQuantity == 2)
                {
                    mainQuery.AppendFormat(CultureInfo.InvariantCulture, "       [ClosingStock] < {0} ", limit);
                }
                else
                {
                    // Any other stockQuantity still needs a predicate because WHERE was already
                    // appended; 1 = 1 keeps all rows.
                    mainQuery.Append("       1 = 1 ");
                }
            }

            mainQuery.Append("ORDER BY");
            mainQuery.Append("       [GroupName], [ItemName] ");

            return mainQuery.ToString();
        }

        /// <summary>
        /// Splits on commas, trims each part and keeps only parts that parse as a long under the
        /// invariant culture, rewriting each in invariant form. For example, "12, x, 007" yields
        /// "12,7". A null input is treated as empty, and if nothing parses the result is an empty
        /// string.
        /// </summary>
        private static string ToSafeCodeList(string codes)
        {
            List<string> safeCodes = new List<string>();

            foreach (string part in (codes ?? string.Empty).Split(','))
            {
                long code;
                if (long.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                    safeCodes.Add(code.ToString(CultureInfo.InvariantCulture));
            }

            return string.Join(",", safeCodes);
        }

        public static string BillsReceivableReport()
        {
            // innerQuery1 picks the bill rows themselves: RecType 1, Method 1, MasterCode2 0 and a
            // negative Value1, with the voucher number from Tran1 and the mobile number from
            // MasterAddressInfo. The LEFT JOINs keep bills that lack either.
            StringBuilder innerQuery1 = new StringBuilder();

            innerQuery1.Append("SELECT");
            innerQuery1.Append("       T3.[Date], ");
            innerQuery1.Append("       T3.[VchType] as [Type], ");
            innerQuery1.Append("       T1.[VchNo] as [Number], ");
            innerQuery1.Append("       T3.[Value1] as [TotalAmount] , ");
            innerQuery1.Append("       T3.[DueDate], ");
            innerQuery1.Append("       T3.[RefCode], ");
            innerQuery1.Append("       LTRIM(T3.[No]) as [RefNo], ");
            innerQuery1.Append("       MA.[Mobile] as [ContactNumber] ");
            innerQuery1.Append("FROM");
            innerQuery1.Append("       [Tran3] T3 ");
            innerQuery1.Append("LEFT JOIN");
            innerQuery1.Append("       [MasterAddressInfo] MA ");
            innerQuery1.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            innerQuery1.Append("LEFT JOIN");
            innerQuery1.Append("       [Tran1] T1 ");
            innerQuery1.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            innerQuery1.Append("WHERE");
            innerQuery1.Append("       T3.[RecType] = 1 AND ");
            innerQuery1.Append("       T3.[Method] = 1 AND ");
            innerQuery1.Append("       T3.[MasterCode1] = @accountCode AND ");
            innerQuery1.Append("       T3.[MasterCode2] = 0 AND ");
            innerQuery1.Append("       T3.[Value1] < 0 AND ");
            innerQuery1.Append("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            // innerQuery2 sums every Tran3 RecType 1 amount per RefCode up to @statusDate, with no
            // Method filter, so later rows against the same reference reduce the pending amount.
            StringBuilder innerQuery2 = new StringBuilder();

            innerQuery2.Append("SELECT");
            innerQuery2.Append("       T.[RefCode], ");
            innerQuery2.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            innerQuery2.Append("FROM");
            innerQuery2.Append("       [TRAN3] T ");
            innerQuery2.Append("WHERE");
            innerQuery2.Append("       T.[RecType] = 1 AND ");
            innerQuery2.Append("       T.[MasterCode1] = @accountCode AND ");
            innerQuery2.AppendFormat(" T.[Date] <= @statusDate ");
            innerQuery2.Append("GROUP BY");
            innerQuery2.Append("       T.[RefCode] ");

            StringBuilder innerQuery3 = new StringBuilder();

            innerQuery3.Append("SELECT");
            innerQuery3.Append("       TV.*, ");
            // Days past due: a due date on the 1st and a status date on the 11th give 10.
            innerQuery3.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
            innerQuery3.Append("       TB.[PendingAmount] ");
            innerQuery3.Append("FROM");
            innerQuery3.AppendFormat(" ({0}) TV ", innerQuery1);
            // The INNER JOIN drops bills whose RefCode has no sum; the <> 0 test then removes
            // references whose rows sum to zero.
            innerQuery3.Append("INNER JOIN");
            innerQuery3.AppendFormat(" ({0}) TB ", innerQuery2);
            innerQuery3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            innerQuery3.Append("WHERE");
            innerQuery3.Append("       TV.[DueDate] <= @statusDate AND ");
            innerQuery3.Append("       TB.[PendingAmount] <> 0 ");

            StringBuilder mainQuery = new StringBuilder();

            mainQuery.Append("SELECT");
            mainQuery.Append("       * ");
            mainQuery.Append("FROM");
            mainQuery.AppendFormat(" ({0}) as D ", innerQuery3);
            mainQuery.Append("ORDER BY");
            mainQuery.Append("       [Date], [Type] ");

            return mainQuery.ToString();
        }

        public static string BillsReceivableReport(IList<long> accountsCode)
        {
            StringBuilder innerQuery1 = new StringBuilder();

            innerQuery1.Append("SELECT");
            innerQuery1.Append("       M1.[Name] As [Account], ");
            innerQuery1.Append("       T3.[Date], ");
            innerQuery1.Append("       T3.[VchType] as [Type], ");
            innerQuery1.Append("       T1.[VchNo] as [Number], ");
            innerQuery1.Append("       T3.[Value1] as [TotalAmount] , ");
            innerQuery1.Append("       T3.[DueDate], ");
            innerQuery1.Append("       T3.[RefCode], ");
            innerQuery1.Append("       LTRIM(T3.[No]) as [RefNo], ");
            innerQuery1.Append("       MA.[Mobile] as [ContactNumber] ");
            innerQuery1.Append("FROM");
            innerQuery1.Append("       [Tran3] T3 ");
            innerQuery1.Append("LEFT JOIN");
            innerQuery1.Append("       [MasterAddressInfo] MA ");
            innerQuery1.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            innerQuery1.Append("LEFT JOIN");
            innerQuery1.Append("       [Master1] M1 ");
            innerQuery1.Append("       ON M1.[Code] = T3.[MasterCode1] ");
            innerQuery1.Append("LEFT JOIN");
            innerQuery1.Append("       [Tran1] T1 ");
            innerQuery1.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            innerQuery1.Append("WHERE");
            innerQuery1.Append("       T3.[RecType] = 1 AND ");
            innerQuery1.Append("       T3.[Method] = 1 AND ");
            // String.Join over the longs gives a text list such as 101,102. The same list is used
            // in both inner queries, so bills and balances cover the same accounts.
            innerQuery1.AppendFormat("       T3.[MasterCode1] IN ({0}) AND ", String.Join(",", accountsCode));
            innerQuery1.Append("       T3.[MasterCode2] = 0 AND ");
            innerQuery1.Append("       T3.[Value1] < 0 AND ");
            innerQuery1.Append("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            StringBuilder innerQuery2 = new StringBuilder();

            innerQuery2.Append("SELECT");
            innerQuery2.Append("       T.[RefCode], ");
            innerQuery2.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            innerQuery2.Append("FROM");
            innerQuery2.Append("       [TRAN3] T ");
            innerQuery2.Append("WHERE");
            innerQuery2.Append("       T.[RecType] = 1 AND ");
            innerQuery2.AppendFormat("       T.[MasterCode1] IN ({0}) AND ", String.Join(",", accountsCode));
            innerQuery2.AppendFormat(" T.[Date] <= @statusDate ");
            innerQuery2.Append("GROUP BY");
            innerQuery2.Append("       T.[RefCode] ");

            StringBuilder innerQuery3 = new StringBuilder();

            innerQuery3.Append("SELECT");
            innerQuery3.Append("       TV.*, ");
            innerQuery3.Append("       DATEDIFF(day, TV.[Date], @statusDate) as [ExceededDay], ");
            innerQuery3.Append("       TB.[PendingAmount] ");
            innerQuery3.Append("FROM");
            innerQuery3.AppendFormat(" ({0}) TV ", innerQuery1);
            innerQuery3.Append("INNER JOIN");
            innerQuery3.AppendFormat(" ({0}) TB ", innerQuery2);
            innerQuery3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            innerQuery3.Append("WHERE");
            innerQuery3.Append("       TV.[Date] <= @statusDate AND ");
            innerQuery3.Append("       TB.[PendingAmount] <> 0 ");

            StringBuilder mainQuery = new StringBuilder();

            mainQuery.Append("SELECT");
            mainQuery.Append("       * ");
            mainQuery.Append("FROM");
            mainQuery.AppendFormat(" ({0}) as D ", innerQuery3);
            mainQuery.Append("ORDER BY");
            mainQuery.Append("       [Account]");

            return mainQuery.ToString();
        }

        public static string AccountLedgerReportForAlert()
        {
            StringBuilder queryJournalVouchers = new StringBuilder();

            queryJournalVouchers.Append("SELECT");
            queryJournalVouchers.Append("       T2.[Date], ");
            queryJournalVouchers.Append("       T2.[VchType] as [Type], ");
            queryJournalVouchers.Append("       T2.[VchNo] as [Number], ");
            queryJournalVouchers.Append("       T2.[Value1] as [Amount], ");
            queryJournalVouchers.Append("       T2.[ShortNar] as [Narration], ");
            queryJournalVouchers.Append("       MA.[Email], ");
            queryJournalVouchers.Append("       MA.[Mobile], ");
            // This correlated subquery takes, from the same voucher, the first RecType 1 row by
            // srno whose account differs from @accountCode. It shows that row by its Help1
            // NameAlias where nameoralias is 1, giving the counter account.
            queryJournalVouchers.Append("      (Select top 1 h1.NameAlias from Tran2 as t22 inner join Help1 as h1 on h1.Code=t22.MasterCode1 ");
            queryJournalVouchers.Append("WHERE");
            queryJournalVouchers.Append("   t22.VchCode =T2.VchCode  And h1.nameoralias=1 and t22.rectype = 1  and t22.mastercode1 <> @accountCode order by t22.srno) as [Account],  ");
            // ShortNarr takes a nonempty narration from a RecType 1 or 5 row of the same voucher.
            // The two OR branches together accept any nonempty ShortNar, and ISNULL turns no match
            // into an empty string.
            queryJournalVouchers.Append("ISNULL((select Top 1 shortnar from tran2 where rectype IN(1,5) and ");
            queryJournalVouchers.AppendFormat(@"((MasterCode1= @accountCode and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>@accountCode)) and vchcode=T2.vchcode),'') as ShortNarr  ");
            queryJournalVouchers.Append("FROM");
            queryJournalVouchers.Append("       [TRAN2] T2 ");
            queryJournalVouchers.Append("LEFT JOIN");
            queryJournalVouchers.Append("       [MasterAddressInfo] MA ");
            queryJournalVouchers.Append("       ON MA.[MasterCode] = T2.[MasterCode1] ");
            queryJournalVouchers.Append("WHERE");
            queryJournalVouchers.Append("       T2.[Rectype] = 1 AND ");
            queryJournalVouchers.Append("       T2.[MasterCode1] = @accountCode AND ");
            queryJournalVouchers.Append("       ( T2.[Date] >= @startDate AND  T2.[Date] <= @endDate) ");
            queryJournalVouchers.Append("ORDER BY");
            queryJournalVouchers.Append("       T2.[Date], T2.[VchType], T2.[VchNo], T2.[VchCode] ");

            return queryJournalVouchers.ToString();
        }

        public static string PDCReport(long accCode, double? limit)
        {
            StringBuilder pdcReportQuery = new StringBuilder();

            pdcReportQuery.Append("SELECT");
            pdcReportQuery.Append("  T1.[StockUpdationDate] as [Date], ");
            pdcReportQuery.Append("  T2.[Value1] as [Amount], ");
            pdcReportQuery.Append("  T2.[ShortNar] as [Narration], ");
            pdcReportQuery.Append("ISNULL((select Top 1 shortnar from tran2 where rectype=5 and ");
            pdcReportQuery.AppendFormat(@"((MasterCode1= {0} and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>{0})) and vchcode=T2.vchcode),'') as ShortNarr  ", accCode);
            pdcReportQuery.Append("FROM");
            pdcReportQuery.Append("       [TRAN1] T1 ");
            pdcReportQuery.Append("INNER JOIN");
            pdcReportQuery.Append("  [Tran2] T2 ");
            // Joining only SrNo 1 gives at most one Tran2 row per voucher, so each voucher appears
            // once.
            pdcReportQuery.Append("  ON T2.[VchCode] = T1.[VchCode] AND T2.[RecType] = 5 AND T2.[SrNo] = 1 ");
            pdcReportQuery.Append(" WHERE");
            pdcReportQuery.Append("        T1.[TranType] = 1 AND ");
            pdcReportQuery.AppendFormat("  T1.[VchType] = {0} AND ", (byte)VoucherType.JournalSuspense);
            pdcReportQuery.Append("        T1.[StockUpdationDate] = @Date AND ");
            pdcReportQuery.AppendFormat("  T2.[MasterCode1] = {0}  ", accCode);
            // An optional lower bound: limit 2500.5 appends AND T2.[Value1] >= 2500.5, with
            // InvariantCulture keeping the decimal point.
            if (limit != null)
            {
                pdcReportQuery.AppendFormat(CultureInfo.InvariantCulture, " AND T2.[Value1] >= {0}", limit);
            }
            return pdcReportQuery.ToString();
        }

        public static string SaleAnalysisItemWise(List<long> codes, long materialCenterCode, bool isGroup)
        {
            StringBuilder mainQuery = new StringBuilder();
            // The summary branch runs when codes[0] is 0 (meaning all items), when several codes
            // are given, or when isGroup is set. Only a single item code without isGroup gets the
            // per-bill detail.
            if (codes[0] == 0 || codes.Count > 1 || isGroup)
            {
                mainQuery.Append("SELECT");
                mainQuery.Append("       M1.[Name] as [Item], ");
                mainQuery.Append("       MU.[Name] as [Unit], ");
                // The sum of Value1 is negated for display: a sum of -30 shows as 30.
                mainQuery.Append("      (SUM(T2.[Value1]) * -1) as [SaleQty],");
                mainQuery.Append("       SUM(T2.[Value3]) as [SaleAmt] ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [Master1] M1 ");
                mainQuery.Append("INNER JOIN");
                mainQuery.Append("       [Master1] MU ");
                mainQuery.Append("       ON MU.[Code] = M1.[CM1] ");
                mainQuery.Append("INNER JOIN");
                mainQuery.Append("      [Tran2] T2 ");
                mainQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
                mainQuery.Append("WHERE");
                mainQuery.Append("      M1.[MasterType] = 6  AND ");
                mainQuery.Append("      (T2.[RecType]= 2 Or   T2.[RecType] = 7) AND ");
                mainQuery.Append("     ( T2.[VchType] = 9  OR T2.[VchType] = 3) AND ");
                mainQuery.Append("     (T2.[Value1] != 0  OR T2.[Value3] != 0) AND  ");
                mainQuery.Append("      (T2.[DATE] >= @startDate AND T2.[Date] <= @endDate) ");
                // A 0 in first place skips the IN filter, so all items with matching lines are
                // summed.
                if (codes[0] != 0)
                {
                    mainQuery.AppendFormat("  AND     M1.[Code] IN ({0}) ", string.Join<Int64>(",", codes));
                }

                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }



                // Rows are grouped by item name and unit name, so items sharing both names fall
                // into one row.
                mainQuery.Append("GROUP BY");
                mainQuery.Append("       M1.[Name], MU.[Name] ");
            }
            else
            {




                // Detail branch: one row per transaction line of the single item, with the party
                // from CM1, the unit from CM2 and the amount from D5, ordered by date, voucher
                // number and voucher code.
                mainQuery.Append("SELECT");
                mainQuery.Append("       T2.[Date], ");
                mainQuery.Append("       T2.[VchNo] as [BillNumber], ");
                mainQuery.Append("       M1.[Name] as [Party],");
                mainQuery.Append("       MU.[Name] as [Unit],");
                mainQuery.Append("       (T2.[Value1] * -1) as [SaleQty],");
                mainQuery.Append("       T2.[D5] as [SaleAmt]");
                mainQuery.Append("FROM");
                mainQuery.Append("       [TRAN2] T2 ");
                mainQuery.Append("INNER JOIN");
                mainQuery.Append("      [Master1] M1 ");
                mainQuery.Append("       ON M1.[Code] = T2.[CM1] ");
                mainQuery.Append("INNER JOIN");
                mainQuery.Append("       [Master1] MU ");
                mainQuery.Append("       ON MU.[Code] = T2.[CM2] ");
                mainQuery.Append("WHERE");
                mainQuery.AppendFormat("     T2.[MasterCode1] IN ({0}) AND ", string.Join<Int64>(",", codes));
                mainQuery.Append("   ( T2.[RecType] = 2 OR  T2.[RecType] = 7) AND ");
                mainQuery.Append("   ( T2.[VchType] = 9 OR T2.[VchType] = 3 ) AND ");
                mainQuery.Append("     (T2.[Value1] != 0  OR T2.[Value3] != 0) AND  ");
                mainQuery.Append("   ( T2.[DATE] >= @startDate AND T2.[Date] <= @endDate) ");

                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }

                mainQuery.Append("ORDER BY");
                mainQuery.Append("        T2.[DATE],  T2.[VCHNO],  T2.[VCHCODE] ");
            }

            return mainQuery.ToString();
        }

        public static string SaleAnalysisPartyWise(List<long> codes, long materialCenterCode, bool isGroup)
        {
            StringBuilder mainQuery = new StringBuilder();

            if (codes[0] == 0 || codes.Count > 1 || isGroup)
            {
                mainQuery.Append("SELECT");
                mainQuery.Append("       [Name], ");
                // Each party gets four correlated subqueries: sale quantity (VchType 9, negated),
                // return quantity (VchType 3, not negated), and sale and return amounts from Tran1
                // VchAmtBaseCur. The material center filter is added only to the Tran2-based
                // parts.
                mainQuery.Append("       (Select (Sum([Value1] )*(-1)) ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [Tran2]");
                mainQuery.Append("WHERE");
                mainQuery.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");
                mainQuery.Append("       AND [VCHTYPE] = 9  ");
                mainQuery.Append("       AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                mainQuery.Append(" ) as [SaleQty],");
                mainQuery.Append("       (Select Sum([Value1]) ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [Tran2]  ");
                mainQuery.Append("WHERE");
                mainQuery.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");
                mainQuery.Append("       AND [VCHTYPE] = 3  ");
                mainQuery.Append("       AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                mainQuery.Append("  ) as [SRQty], ");
                mainQuery.Append("       (Select Sum([VchAmtBaseCur])");
                mainQuery.Append("FROM");
                mainQuery.Append("       [Tran1]");
                mainQuery.Append("WHERE");
                mainQuery.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 9 ");
                mainQuery.Append("      AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                mainQuery.Append("  ) as [SaleAmt], ");
                mainQuery.Append("       (Select Sum([VchAmtBaseCur])");
                mainQuery.Append("FROM");
                mainQuery.Append("       [Tran1] ");
                mainQuery.Append("WHERE");
                mainQuery.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 3 ");
                mainQuery.Append("      AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                mainQuery.Append("      ) as [SRAmt] ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [MASTER1]");
                mainQuery.Append("WHERE");
                // Only parties that appear as CM1 on a matching item line in the period are
                // listed; the optional code list is ANDed after that subquery closes.
                mainQuery.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");
                mainQuery.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                mainQuery.Append("   )");

                if (codes[0] != 0)
                {
                    mainQuery.AppendFormat("  AND  [Code] IN ({0}) ", string.Join<Int64>(",", codes));
                }



                mainQuery.Append("ORDER BY");
                mainQuery.Append("       [Name]");
            }
            else
            {

                // Detail branch: one row per Tran1 sale or return voucher of the party, with
                // SaleQty as the negated sum of that voucher's item lines.
                mainQuery.Append("SELECT");
                mainQuery.Append("       [Date], ");
                mainQuery.Append("       [VchNo] as [BillNumber], ");
                mainQuery.Append("       [VchAmtBaseCur] as [SaleAmt],");
                mainQuery.Append("       (Select (Sum(Value1) * -1) from Tran2 Where");
                mainQuery.Append("       (Tran2.RecType = 2 Or Tran2.RecType = 7) And Tran2.VchCode = Tran1.VchCode) as SaleQty ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [TRAN1]  ");
                mainQuery.Append("WHERE");
                mainQuery.AppendFormat(" (VchType=9 or VchType=3 )  AND  [MasterCode1] IN ({0}) AND ", string.Join<Int64>(",", codes));
                mainQuery.Append("     ([DATE] >= @startDate AND [Date] <= @endDate) ");
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                mainQuery.Append("ORDER BY");
                mainQuery.Append("       [DATE], [VCHTYPE], [VCHNO] ");

            }



            return mainQuery.ToString();
        }

        public static string SaleAnalysisAllPartyGroup_ItemGroup(List<Int64> codes, List<Int64> itemCode, long materialCenterCode, bool isGroup)
        {
            StringBuilder mainQuery = new StringBuilder();

            if (codes[0] == 0 || codes.Count > 1 || isGroup)
            {
                mainQuery.Append("SELECT");
                mainQuery.Append(" [Name], ");
                mainQuery.Append(" ( Select Sum([Value3]) ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [TRAN2]  ");
                mainQuery.Append("WHERE");
                mainQuery.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");
                mainQuery.Append("        AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                // The item list restricts both sums and the party filter, so a party is listed
                // only when it has lines for those items.
                mainQuery.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", string.Join<long>(",", itemCode));
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                mainQuery.Append("      ) as [SaleAmt], ");

                mainQuery.Append("  (Select (Sum([Value1] )*(-1))  ");
                mainQuery.Append("FROM");
                mainQuery.Append("       [TRAN2]  ");
                mainQuery.Append("WHERE");
                mainQuery.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");
                mainQuery.Append("        AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                mainQuery.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", string.Join<long>(",", itemCode));
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                mainQuery.Append("      ) as [SaleQty] ");

                mainQuery.Append("FROM");
                mainQuery.Append("       [MASTER1] ");
                mainQuery.Append("WHERE");
                mainQuery.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");
                mainQuery.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND [DATE] >= @startDate AND [DATE] <= @endDate ");
                if (materialCenterCode > 0)
                {
                    mainQuery.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }

                // This filter and the party code filter sit inside the IN subquery opened by the
                // WHERE on Master1 Code; the parenthesis appended after them closes it.
                mainQuery.AppendFormat("   AND   [MasterCode1] IN (SELECT CODE FROM MASTER1 as M1 WHERE M1.[Code] IN ({0}) ) ", String.Join<Int64>(",", itemCode));
                if (codes[0] != 0)
                {
                    mainQuery.AppendFormat("  AND CM1 IN ({0}) ", string.Join<Int64>(",", codes));
                }



                mainQuery.Append("   )");
            }



            return mainQuery.ToString();
        }

        /// <summary>
        /// Builds the receivable amount for one account as its RecType 1 Tran2 balance plus its
        /// folio1 opening balance.
        /// </summary>
        public static string AmountRecivableReport(long accountCode)
        {
            StringBuilder query1 = new StringBuilder();

            query1.Append("SELECT");
            query1.Append("      M1.[Name], ");
            query1.Append("      M1.[Code], ");
            query1.Append("      T2.[Balance], ");
            // MainOpBal sums folio1.d1 for the account. The LEFT JOIN keeps the account even with
            // no Tran2 rows, leaving Balance NULL.
            query1.Append("      (SELECT Sum(d1) FROM folio1 where folio1.mastercode = M1.Code ) AS MainOpBal ");
            query1.Append("FROM");
            query1.Append("       [Master1] M1 ");
            query1.Append("LEFT JOIN");
            query1.Append(" (SELECT mastercode1, sum(value1) AS Balance From TRAN2 Where RecType = 1 GROUP BY Mastercode1) AS T2 ");
            query1.Append("ON");
            query1.Append(" (T2.Mastercode1 = M1.Code) ");
            query1.Append("WHERE");
            query1.Append("  M1.[MasterType] = 2  ");
            // String.Join here receives a single long, so the IN list holds just accountCode, e.g.
            // IN (1205). MasterType 2 limits the row to that kind of master.
            query1.AppendFormat("  AND     M1.[Code] IN ({0}) ", String.Join(",", accountCode));


            // The outer query wraps query1 as A to add the two balances per account.
            StringBuilder query2 = new StringBuilder();

            query2.Append("SELECT");
            query2.Append("      A.[Name], ");
            query2.Append("      A.[Code], ");
            // A missing Tran2 balance or MainOpBal counts as 0.
            // For example, a balance of 500 with MainOpBal 200 gives 700.
            query2.Append("      (ISNULL(A.Balance,0) + ISNULL(A.MainOpBal,0)) as Amount  ");
            query2.Append("FROM");
            query2.AppendFormat(" ({0}) as A ", query1);

            return query2.ToString();
        }
    }
}
