/*
 * Builds Access SQL SELECT text for a set of reports and returns it as a string; nothing here runs
 * a query. Several methods build inner subqueries first and then inline them with AppendFormat as
 * derived tables in an outer query, so each inner builder must be complete before it is wrapped.
 * Dates, and in one overload the account code, stay as @-placeholders (dates wrapped in DATEVALUE)
 * for the caller to supply. Codes, limits and material-center numbers are written into the text as
 * literals. SanitizeCodes is the helper StockStatusReport uses to reduce a comma-separated code
 * string to whole numbers.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    partial class QueryHelperForAccess
    {
        public static string BillsReceivableReport()
        {
            StringBuilder sqlBillsReceivable = new StringBuilder();
            sqlBillsReceivable.Append("SELECT");
            sqlBillsReceivable.Append("       T3.[Date], ");
            sqlBillsReceivable.Append("       T3.[VchType] as [Type], ");
            sqlBillsReceivable.Append("       T1.[VchNo] as [Number], ");
            sqlBillsReceivable.Append("       T3.[Value1] as [TotalAmount], ");
            sqlBillsReceivable.Append("       T3.[DueDate], ");
            sqlBillsReceivable.Append("       T3.[RefCode], ");
            // LTRIM strips leading spaces from No before it is shown as RefNo.
            sqlBillsReceivable.Append("       LTRIM(T3.[No]) as [RefNo], ");
            sqlBillsReceivable.Append("       MA.[Mobile] as [ContactNumber] ");
            sqlBillsReceivable.Append("FROM");
            // Access SQL requires every join after the first to be nested in parentheses, so the
            // Tran3–MasterAddressInfo join is wrapped before Tran1 is joined. The LEFT joins keep
            // a bill even when it has no address row or voucher header, leaving ContactNumber or
            // Number null.
            sqlBillsReceivable.Append(" ( ");
            sqlBillsReceivable.Append("       [Tran3] T3 ");
            sqlBillsReceivable.Append("LEFT JOIN");
            sqlBillsReceivable.Append("       [MasterAddressInfo] MA ");
            sqlBillsReceivable.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            sqlBillsReceivable.Append(" ) ");
            sqlBillsReceivable.Append("LEFT JOIN");
            sqlBillsReceivable.Append("       [Tran1] T1 ");
            sqlBillsReceivable.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            sqlBillsReceivable.Append("WHERE");
            sqlBillsReceivable.Append("       T3.[RecType] = 1 AND ");
            sqlBillsReceivable.Append("       T3.[Method] = 1 AND ");
            sqlBillsReceivable.Append("       T3.[MasterCode1] = @accountCode AND ");
            sqlBillsReceivable.Append("       T3.[MasterCode2] = 0 AND ");
            // Only negative Value1 rows count as bills here; positive rows with the same RefCode
            // are picked up only by the pending-amount sum below.
            sqlBillsReceivable.Append("       T3.[Value1] < 0 AND ");
            sqlBillsReceivable.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");

            // Sums Value1 per RefCode for the account up to the status date, with no Method,
            // MasterCode2 or sign filter, so bill rows and settlement rows net out. Example: a
            // bill at -500 with a later +200 row gives PendingAmount -300 and is kept. A +500 row
            // instead gives 0, and the bill is dropped by the PendingAmount <> 0 condition.
            StringBuilder sqlBillsPendingAmount = new StringBuilder();
            sqlBillsPendingAmount.Append("SELECT");
            sqlBillsPendingAmount.Append("       T.[RefCode], ");
            sqlBillsPendingAmount.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            sqlBillsPendingAmount.Append("FROM");
            sqlBillsPendingAmount.Append("       [TRAN3] T ");
            sqlBillsPendingAmount.Append("WHERE");
            sqlBillsPendingAmount.Append("       T.[RecType] = 1 AND ");
            sqlBillsPendingAmount.Append("       T.[MasterCode1] = @accountCode AND ");
            sqlBillsPendingAmount.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            sqlBillsPendingAmount.Append("GROUP BY");
            sqlBillsPendingAmount.Append("       T.[RefCode] ");

            StringBuilder sqlQueryCombined = new StringBuilder();
            sqlQueryCombined.Append("SELECT");
            sqlQueryCombined.Append("       TV.*, ");
            // Counts days from the due date to the status date: due on the 10th with a status date
            // of the 25th gives 15. Bills due after the status date would give negative values,
            // but the DueDate condition below removes them.
            sqlQueryCombined.Append("       DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate)) as [ExceededDay], ");
            sqlQueryCombined.Append("       TB.[PendingAmount] ");
            sqlQueryCombined.Append("FROM");
            // AppendFormat calls ToString on the StringBuilder, so the whole inner query is
            // inlined as a derived table named TV.
            sqlQueryCombined.AppendFormat(" ({0}) TV ", sqlBillsReceivable);
            sqlQueryCombined.Append("INNER JOIN");
            sqlQueryCombined.AppendFormat(" ({0}) TB ", sqlBillsPendingAmount);
            sqlQueryCombined.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            sqlQueryCombined.Append("WHERE");
            sqlQueryCombined.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
            sqlQueryCombined.Append("       TB.[PendingAmount] <> 0 ");

            // Wraps the combined query so that ORDER BY can use the output aliases Date and Type.
            StringBuilder sqlQueryFinal = new StringBuilder();
            sqlQueryFinal.Append("SELECT");
            sqlQueryFinal.Append("       * ");
            sqlQueryFinal.Append("FROM");
            sqlQueryFinal.AppendFormat(" ({0}) as D ",sqlQueryCombined);
            sqlQueryFinal.Append("ORDER BY");
            sqlQueryFinal.Append("       [Date], [Type] ");

            return sqlQueryFinal.ToString();
        }

        public static string BillsReceivableReport(IList<long> accountsCode)
        {
            StringBuilder sqlBillsReceivable = new StringBuilder();
            sqlBillsReceivable.Append("SELECT");
            sqlBillsReceivable.Append("       M1.[Name] As [Account], ");
            sqlBillsReceivable.Append("       T3.[Date], ");
            sqlBillsReceivable.Append("       T3.[VchType] as [Type], ");
            sqlBillsReceivable.Append("       T1.[VchNo] as [Number], ");
            sqlBillsReceivable.Append("       T3.[Value1] as [TotalAmount], ");
            sqlBillsReceivable.Append("       T3.[DueDate], ");
            sqlBillsReceivable.Append("       T3.[RefCode], ");
            sqlBillsReceivable.Append("       LTRIM(T3.[No]) as [RefNo], ");
            sqlBillsReceivable.Append("       MA.[Mobile] as [ContactNumber] ");
            sqlBillsReceivable.Append("FROM");
            // Two nested parentheses are needed because three joins are chained; each closing
            // parenthesis ends one join, so the next LEFT JOIN applies to its result.
            sqlBillsReceivable.Append(" (( ");
            sqlBillsReceivable.Append("       [Tran3] T3 ");
            sqlBillsReceivable.Append("LEFT JOIN");
            sqlBillsReceivable.Append("       [MasterAddressInfo] MA ");
            sqlBillsReceivable.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            sqlBillsReceivable.Append(" ) ");
            sqlBillsReceivable.Append("LEFT JOIN");
            sqlBillsReceivable.Append("       [Master1] M1 ");
            sqlBillsReceivable.Append("       ON M1.[Code] = T3.[MasterCode1] ");
            sqlBillsReceivable.Append(" ) ");
            sqlBillsReceivable.Append("LEFT JOIN");
            sqlBillsReceivable.Append("       [Tran1] T1 ");
            sqlBillsReceivable.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            sqlBillsReceivable.Append("WHERE");
            sqlBillsReceivable.Append("       T3.[RecType] = 1 AND ");
            sqlBillsReceivable.Append("       T3.[Method] = 1 AND ");
            // String.Join renders the longs as a comma list, so [5, 9] becomes IN (5,9). The same
            // list is repeated in the pending-amount subquery so that both sides cover the same
            // accounts.
            sqlBillsReceivable.AppendFormat("       T3.[MasterCode1] IN ({0}) AND ", String.Join(",", accountsCode));
            sqlBillsReceivable.Append("       T3.[MasterCode2] = 0 AND ");
            sqlBillsReceivable.Append("       T3.[Value1] < 0 AND ");
            sqlBillsReceivable.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");

            StringBuilder sqlBillsPendingAmount = new StringBuilder();
            sqlBillsPendingAmount.Append("SELECT");
            sqlBillsPendingAmount.Append("       T.[RefCode], ");
            sqlBillsPendingAmount.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            sqlBillsPendingAmount.Append("FROM");
            sqlBillsPendingAmount.Append("       [TRAN3] T ");
            sqlBillsPendingAmount.Append("WHERE");
            sqlBillsPendingAmount.Append("       T.[RecType] = 1 AND ");
            sqlBillsPendingAmount.AppendFormat("       T.[MasterCode1]  IN ({0}) AND ", String.Join(",", accountsCode));
            sqlBillsPendingAmount.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            sqlBillsPendingAmount.Append("GROUP BY");
            sqlBillsPendingAmount.Append("       T.[RefCode] ");

            StringBuilder sqlQueryCombined = new StringBuilder();
            sqlQueryCombined.Append("SELECT");
            sqlQueryCombined.Append("       TV.*, ");
            // Measured from the bill Date here: a bill dated the 1st with a status date of the
            // 31st gives 30.
            sqlQueryCombined.Append("       DATEDIFF('d', TV.[Date], DATEVALUE(@statusDate)) as [ExceededDay], ");
            sqlQueryCombined.Append("       TB.[PendingAmount] ");
            sqlQueryCombined.Append("FROM");
            sqlQueryCombined.AppendFormat(" ({0}) TV ", sqlBillsReceivable);
            sqlQueryCombined.Append("INNER JOIN");
            sqlQueryCombined.AppendFormat(" ({0}) TB ", sqlBillsPendingAmount);
            sqlQueryCombined.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            sqlQueryCombined.Append("WHERE");
            sqlQueryCombined.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND  ");
            sqlQueryCombined.Append("       [PendingAmount] <> 0 ");

            StringBuilder sqlQueryFinal = new StringBuilder();
            sqlQueryFinal.Append("SELECT");
            sqlQueryFinal.Append("       * ");
            sqlQueryFinal.Append("FROM");
            sqlQueryFinal.AppendFormat(" ({0}) as D ", sqlQueryCombined);
            sqlQueryFinal.Append("ORDER BY");
            sqlQueryFinal.Append("       [Account]");

            return sqlQueryFinal.ToString();
        }

        public static string StockStatusReport(string codes, long materialCenterCode, byte stockQuantity, double? limit, bool byGroup)
        {
            // Opening stock per item is the sum of Tran4.D1. A materialCenterCode of 0 or less
            // leaves out the WHERE, so the sum covers all centers.
            StringBuilder sqlTran4 = new StringBuilder();
            sqlTran4.Append("SELECT");
            sqlTran4.Append("       T.[MasterCode1], ");
            sqlTran4.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", 1);
            sqlTran4.Append("FROM");
            sqlTran4.Append("       [Tran4] T ");
            if (materialCenterCode > 0)
            {
                sqlTran4.Append("WHERE");
                sqlTran4.AppendFormat("       T.[MasterCode2] = {0} ", materialCenterCode);
            }
            sqlTran4.Append("GROUP BY");
            sqlTran4.Append("       T.[MasterCode1] ");

            //Running Stock
            StringBuilder sqlTran2 = new StringBuilder();
            sqlTran2.Append("SELECT");
            sqlTran2.Append("       T.[MasterCode1], ");
            // RunningStock sums Value1 of RecType 2 lines dated up to @statusDate, so this
            // subquery is the only part that needs that placeholder.
            sqlTran2.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", 1);
            sqlTran2.Append("FROM");
            sqlTran2.Append("       [TRAN2] T ");
            // WHERE is emitted unconditionally because the RecType and date conditions always
            // follow it. The center condition, when present, ends in AND to join onto them.
            sqlTran2.Append("WHERE");
            if (materialCenterCode > 0)
            {
                sqlTran2.AppendFormat(" T.[MasterCode2] = {0} AND ", materialCenterCode);
            }
            sqlTran2.AppendFormat(" T.[RecType] = {0} AND ", (short)2);
            sqlTran2.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            sqlTran2.Append("GROUP BY");
            sqlTran2.Append("       T.[MasterCode1] ");

            // Combined
            StringBuilder sqlQueryCombined = new StringBuilder();
            sqlQueryCombined.Append("SELECT");
            sqlQueryCombined.Append("       M1.[Code] as [ItemCode], ");
            sqlQueryCombined.Append("       M1.[Name] as [ItemName], ");
            sqlQueryCombined.Append("       MU.[Name] as [UnitName], ");
            sqlQueryCombined.Append("       MG.[Name] as [GroupName], ");
            sqlQueryCombined.Append("       T4.[OpeningStock], ");
            // ISNULL with IIF turns a missing side of either LEFT JOIN into 0.0. Opening 10 and
            // running -3 give 7; no Tran4 row and running 4 give 4, while the OpeningStock column
            // itself stays null.
            sqlQueryCombined.Append("       ( ");
            sqlQueryCombined.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            sqlQueryCombined.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            sqlQueryCombined.Append("       ) as [ClosingStock] ");
            sqlQueryCombined.Append("FROM");
            // Three nested parentheses hold the four chained joins. The unit join (via CM1) and
            // group join (via ParentGrp) are INNER, so an item whose unit or group code has no
            // Master1 row is left out. The stock joins are LEFT, so items without movements still
            // appear.
            sqlQueryCombined.Append(" ((( ");
            sqlQueryCombined.Append("       [Master1] M1 ");
            sqlQueryCombined.Append("INNER JOIN");
            sqlQueryCombined.Append("       [Master1] MU ");
            sqlQueryCombined.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", 1);
            sqlQueryCombined.Append(" ) ");
            sqlQueryCombined.Append("INNER JOIN");
            sqlQueryCombined.Append("       [Master1] MG ");
            sqlQueryCombined.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            sqlQueryCombined.Append(" ) ");
            sqlQueryCombined.Append("LEFT JOIN");
            sqlQueryCombined.AppendFormat(" ({0}) T4 ", sqlTran4);
            sqlQueryCombined.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            sqlQueryCombined.Append(" ) ");
            sqlQueryCombined.Append("LEFT JOIN");
            sqlQueryCombined.AppendFormat(" ({0}) T2 ", sqlTran2);
            sqlQueryCombined.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sqlQueryCombined.Append("WHERE");
            sqlQueryCombined.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)6);
            // A codes value of exactly "0" selects every item. Any other value is passed through
            // SanitizeCodes and matched against ParentGrp when byGroup is true, or against the
            // item Code otherwise.
            if (codes == "0")
            {
                sqlQueryCombined.Append("       M1.[B21] = 0 ");
            }
            else
            {
                sqlQueryCombined.Append("       M1.[B21] = 0 AND ");
                if (byGroup)
                {
                    sqlQueryCombined.AppendFormat("   M1.[ParentGrp] IN ({0}) ", SanitizeCodes(codes));
                }
                else
                {
                    sqlQueryCombined.AppendFormat("   M1.[Code] IN ({0}) ", SanitizeCodes(codes));
                }
            }

            //Final
            StringBuilder sqlQueryFinal = new StringBuilder();
            sqlQueryFinal.Append("SELECT");
            sqlQueryFinal.Append("       * ");
            sqlQueryFinal.Append("FROM");
            sqlQueryFinal.AppendFormat(" ({0}) as D ", sqlQueryCombined);
            // With no limit, no WHERE is added and every row is returned. Otherwise stockQuantity
            // picks the comparison: 0 is greater-than, 1 is equal and 2 is less-than. Any other
            // value writes 1 = 1, which keeps all rows. Example: stockQuantity 2 with limit 5
            // gives [ClosingStock] < 5.
            if (limit != null)
            {
                sqlQueryFinal.Append("WHERE");
                if (stockQuantity == 0)
                {
                    sqlQueryFinal.AppendFormat("       [ClosingStock] > {0} ", limit);
                }
                else if (stockQuantity == 1)
                {
                    sqlQueryFinal.AppendFormat("       [ClosingStock] = {0} ", limit);
                }
                else if (stockQuantity == 2)
                {
                    sqlQueryFinal.AppendFormat("       [ClosingStock] < {0} ", limit);
                }
                else { sqlQueryFinal.Append("       1 = 1 "); }
            }
            sqlQueryFinal.Append("ORDER BY");
            sqlQueryFinal.Append("       [GroupName], [ItemName] ");

            return sqlQueryFinal.ToString();
        }

        /// <summary>
        /// Splits on commas, trims each part, and keeps only parts that parse as a whole number
        /// under the invariant culture, writing them back in invariant form. Example: " 12, x,007"
        /// becomes "12,7". Null or empty input is returned unchanged.
        /// </summary>
        private static string SanitizeCodes(string codes)
        {
            if (string.IsNullOrEmpty(codes))
            {
                return codes;
            }
            List<string> parts = new List<string>();
            foreach (string part in codes.Split(','))
            {
                long value;
                if (long.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    parts.Add(value.ToString(CultureInfo.InvariantCulture));
                }
            }
            return String.Join(",", parts);
        }

        public static string PDCReport(long accCode, double? limit)
        {
            StringBuilder sqlQueryPDC = new StringBuilder();
            sqlQueryPDC.Append("SELECT");
            sqlQueryPDC.Append("  T1.[StockUpdationDate] as [Date], ");
            sqlQueryPDC.Append("  T2.[Value1] as [Amount], ");
            sqlQueryPDC.Append("  T2.[ShortNar] as [Narration], ");
            // ShortNarr takes a nonempty ShortNar from any RecType 5 row of the same voucher; the
            // two OR branches together accept the row whether or not its MasterCode1 equals
            // accCode. TOP 1 has no ORDER BY, so when several rows match, the engine decides which
            // one is returned.
            sqlQueryPDC.Append(" (select Top 1 shortnar from tran2 where rectype=5 and ");
            sqlQueryPDC.AppendFormat("((MasterCode1= {0} and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>{0})) and vchcode=T2.vchcode) as ShortNarr  ", accCode);
            sqlQueryPDC.Append("FROM");
            sqlQueryPDC.Append(" ( ");
            sqlQueryPDC.Append("       [TRAN1] T1 ");
            sqlQueryPDC.Append("INNER JOIN");
            sqlQueryPDC.Append("  [Tran2] T2 ");
            sqlQueryPDC.Append("  ON (T2.[VchCode] = T1.[VchCode] AND T2.[RecType] = 5 AND T2.[SrNo] = 1)");
            sqlQueryPDC.Append(" ) ");
            sqlQueryPDC.Append(" WHERE");
            sqlQueryPDC.Append("        T1.[TranType] = 1 AND ");
            sqlQueryPDC.AppendFormat("  T1.[VchType] = {0} AND ", 14);
            sqlQueryPDC.Append("        T1.[StockUpdationDate] = DATEVALUE(@Date) AND ");
            sqlQueryPDC.AppendFormat("  T2.[MasterCode1] = {0}  ", accCode);
            if (limit != null)
            {
                // A non-null limit keeps only amounts of at least that value; for example, 1000
                // appends AND T2.[Value1] >= 1000.
                sqlQueryPDC.AppendFormat("  AND T2.[Value1] >= {0}", limit);
            }

            return sqlQueryPDC.ToString();
        }

        /// <summary>
        /// Reads code[0] first, so an empty list throws ArgumentOutOfRangeException. A first code
        /// of 0, more than one code, or isGroup gives the summary shape. A single nonzero item code
        /// without isGroup gives per-line detail rows.
        /// </summary>
        public static string SaleAnalysisItemWise(List<long> code, long materialCenterCode, bool isGroup)
        {
            StringBuilder sqlQueryItemWise = new StringBuilder();

            if (code[0] == 0 || code.Count > 1 || isGroup)
            {
                sqlQueryItemWise.Append("SELECT");
                sqlQueryItemWise.Append("       M1.[Name] as [Item], ");
                sqlQueryItemWise.Append("       MU.[Name] as [Unit], ");
                // Value1 is negated so that quantities stored as negatives show as positive: lines
                // of -4 and -6 give SaleQty 10. Value3 is summed as stored.
                sqlQueryItemWise.Append("      (SUM(T2.[Value1]) * -1) as [SaleQty],");
                sqlQueryItemWise.Append("       SUM(T2.[Value3]) as [SaleAmt] ");
                sqlQueryItemWise.Append("FROM");
                sqlQueryItemWise.Append("      ( [Master1] M1 ");
                sqlQueryItemWise.Append("INNER JOIN");
                sqlQueryItemWise.Append("       [Master1] MU ");
                sqlQueryItemWise.Append("       ON MU.[Code] = M1.[CM1] ) ");
                sqlQueryItemWise.Append("INNER JOIN");
                sqlQueryItemWise.Append("      [Tran2] t2 ");
                sqlQueryItemWise.Append("       ON t2.MasterCode1 = m1.Code ");
                sqlQueryItemWise.Append("WHERE");
                sqlQueryItemWise.Append("      M1.[MasterType] = 6  AND ");
                sqlQueryItemWise.Append("     (T2.[RecType]= 2 Or " +
                                        "  T2.[RecType] = 7) AND ");
                sqlQueryItemWise.Append("      (T2.[VchType] = 9   OR T2.[VchType] =3 )  AND ");
                sqlQueryItemWise.Append("  (T2.[DATE] >= DATEVALUE(@startDate) AND T2.[Date] <= DATEVALUE(@endDate)) ");
                // A first code of 0 means no item filter even if more codes follow, so [0, 5]
                // covers all items.
                if (code[0] != 0 )
                {
                    sqlQueryItemWise.AppendFormat("  AND     M1.[Code] IN ({0}) ", String.Join(",", code));
                }
                if (materialCenterCode > 0)
                {
                    sqlQueryItemWise.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryItemWise.Append("GROUP BY");
                // Rows are grouped by item and unit names rather than codes, so two items that
                // share both names merge into one row.
                sqlQueryItemWise.Append("       M1.[Name], MU.[Name] ");
            }
            else
            {
                // Detail branch: returns each TRAN2 line of the single item, taking the party from
                // the line's CM1 and the unit from its CM2. Lines where both quantity and amount
                // are zero are skipped.
                sqlQueryItemWise.Append("SELECT");
                sqlQueryItemWise.Append("       T2.[Date], ");
                sqlQueryItemWise.Append("       T2.[VchNo] as [BillNumber], ");
                sqlQueryItemWise.Append("       M1.[Name] as [Party],");
                sqlQueryItemWise.Append("       MU.[Name] as [Unit],");
                sqlQueryItemWise.Append("       (T2.[Value1] * -1) as [SaleQty],");
                sqlQueryItemWise.Append("       T2.[Value3] as [SaleAmt]");
                sqlQueryItemWise.Append("FROM");
                sqlQueryItemWise.Append("       ([TRAN2] T2 ");
                sqlQueryItemWise.Append("INNER JOIN");
                sqlQueryItemWise.Append("      [Master1] M1 ");
                sqlQueryItemWise.Append("      ON M1.[Code] = T2.[CM1] ) ");
                sqlQueryItemWise.Append("INNER JOIN");
                sqlQueryItemWise.Append("       [Master1] MU ");
                sqlQueryItemWise.Append("       ON MU.[Code] = T2.[CM2] ");
                sqlQueryItemWise.Append("WHERE");
                sqlQueryItemWise.AppendFormat(" T2.[MasterCode1] IN ({0}) AND ", String.Join(",", code));
                sqlQueryItemWise.Append("     (T2.[RecType] = 2 OR " +
                                        " T2.[RecType] = 7) AND ");
                sqlQueryItemWise.Append("     (T2.[VchType] = 9 OR T2.[VchType] =3 )  AND ");
                sqlQueryItemWise.Append("     (T2.[Value1] <> 0  OR T2.[Value3] <> 0) AND  ");
                sqlQueryItemWise.Append("     (T2.[DATE] >= DATEVALUE(@startDate) AND T2.[Date] <= DATEVALUE(@endDate)) ");
                if (materialCenterCode > 0)
                {
                    sqlQueryItemWise.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryItemWise.Append("ORDER BY");
                // VchCode is sorted last so that lines sharing a date and voucher number still
                // come out in a fixed order.
                sqlQueryItemWise.Append("        T2.[DATE],  T2.[VCHNO],  T2.[VCHCODE] ");
            }
            return sqlQueryItemWise.ToString();
        }

        /// <summary>
        /// Uses the same branch rule and empty-list behaviour as SaleAnalysisItemWise, but groups
        /// by party. The summary form lists Master1 rows that appear as CM1 on qualifying TRAN2
        /// lines. It computes each figure with a correlated subquery against the unaliased outer
        /// Master1 table.
        /// </summary>
        public static string SaleAnalysisPartyWise(List<long> code, long materialCenterCode, bool isGroup)
        {
            StringBuilder sqlQueryPartyWise = new StringBuilder();

            if (code[0] == 0 || code.Count > 1 || isGroup)
            {
                sqlQueryPartyWise.Append("SELECT");
                sqlQueryPartyWise.Append("       [Name], ");
                // SaleQty negates summed Value1 for VchType 9, while SRQty below sums VchType 3
                // without negation. Both honour the material center filter.
                sqlQueryPartyWise.Append("       (Select (Sum([Value1] )*(-1)) ");
                sqlQueryPartyWise.Append("FROM");
                sqlQueryPartyWise.Append("       [Tran2]  ");
                sqlQueryPartyWise.Append("WHERE");
                sqlQueryPartyWise.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");
                sqlQueryPartyWise.Append("       AND [VCHTYPE] = 9  ");
                sqlQueryPartyWise.Append("       AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyWise.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryPartyWise.Append("  ) as [SaleQty], ");
                sqlQueryPartyWise.Append("       (Select Sum([Value1]) ");
                sqlQueryPartyWise.Append("FROM");
                sqlQueryPartyWise.Append("       [Tran2]  ");
                sqlQueryPartyWise.Append("WHERE");
                sqlQueryPartyWise.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");
                sqlQueryPartyWise.Append("       AND [VCHTYPE] = 3  ");
                sqlQueryPartyWise.Append("       AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyWise.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryPartyWise.Append("  ) as [SRQty], ");
                // The two amount columns come from Tran1 voucher totals matched on MasterCode1 and
                // carry no material center condition. A center filter therefore narrows the
                // quantities but not the amounts.
                sqlQueryPartyWise.Append("     (Select  (Sum([VchAmtBaseCur])) ");
                sqlQueryPartyWise.Append("FROM");
                sqlQueryPartyWise.Append("       [Tran1] ");
                sqlQueryPartyWise.Append("WHERE");
                sqlQueryPartyWise.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 9 ");
                sqlQueryPartyWise.Append("      AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                sqlQueryPartyWise.Append("      ) as [SaleAmt], ");
                sqlQueryPartyWise.Append("       (Select Sum([VchAmtBaseCur])");
                sqlQueryPartyWise.Append("FROM");
                sqlQueryPartyWise.Append("       [Tran1] ");
                sqlQueryPartyWise.Append("WHERE");
                sqlQueryPartyWise.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 3 ");
                sqlQueryPartyWise.Append("      AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                sqlQueryPartyWise.Append("      ) as [SRAmt] ");
                sqlQueryPartyWise.Append("FROM");
                sqlQueryPartyWise.Append("       [MASTER1] ");
                sqlQueryPartyWise.Append("WHERE");
                // The center and party filters are appended inside this IN subquery, before its
                // closing parenthesis, so that parenthesis must stay after them.
                sqlQueryPartyWise.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");
                sqlQueryPartyWise.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate)");
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyWise.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                if (code[0] != 0)
                {
                    sqlQueryPartyWise.AppendFormat("  AND  [Code] IN ({0}) ", String.Join(",", code));
                }
                sqlQueryPartyWise.Append(   "   )");
                sqlQueryPartyWise.Append("ORDER BY");
                sqlQueryPartyWise.Append("       [Name] ");
            }
            else
            {
                // Detail form: returns one row per Tran1 voucher of VchType 9 or 3 for the party.
                // The quantity is summed from that voucher's RecType 2 or 7 TRAN2 lines and
                // negated.
                sqlQueryPartyWise.Append("SELECT");
                sqlQueryPartyWise.Append("       [Date], ");
                sqlQueryPartyWise.Append("       [VchNo] as [BillNumber], ");
                sqlQueryPartyWise.Append("       [VchAmtBaseCur] as [SaleAmt],");
                sqlQueryPartyWise.Append("       (Select (Sum(Value1) * -1)  from Tran2 Where");
                sqlQueryPartyWise.Append("       (Tran2.RecType = 2 Or Tran2.RecType = 7) And Tran2.VchCode = Tran1.VchCode) as [SaleQty] ");
                sqlQueryPartyWise.Append("FROM");
                sqlQueryPartyWise.Append("       [Tran1]  ");
                sqlQueryPartyWise.Append("WHERE");
                sqlQueryPartyWise.AppendFormat(" (VchType=9 or VchType=3) AND [MasterCode1] IN ({0}) AND ", String.Join(",", code));
                sqlQueryPartyWise.Append("     ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyWise.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryPartyWise.Append("ORDER BY");
                sqlQueryPartyWise.Append("       [DATE], [VCHTYPE], [VCHNO] ");
            }

            return sqlQueryPartyWise.ToString();
        }

        /// <summary>
        /// Lists parties (CM1 on TRAN2 lines) with amount and negated quantity, limited to the
        /// items in itemCode. It can also be narrowed to the parties in codes and to one material
        /// center. Only the summary condition builds SQL; a single nonzero code without isGroup
        /// returns an empty string.
        /// </summary>
        public static string SaleAnalysisAllPartyGroup_ItemGroup(List<long> codes, List<long> itemCode, long materialCenterCode, bool isGroup)
        {
            StringBuilder sqlQueryPartyGroup = new StringBuilder();

            if (codes[0] == 0 || codes.Count > 1 || isGroup)
            {
                sqlQueryPartyGroup.Append("SELECT");
                sqlQueryPartyGroup.Append(" [Name], ");
                sqlQueryPartyGroup.Append(" ( Select Sum([Value3]) ");
                sqlQueryPartyGroup.Append("FROM");
                sqlQueryPartyGroup.Append("       [TRAN2]  ");
                sqlQueryPartyGroup.Append("WHERE");
                sqlQueryPartyGroup.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");
                sqlQueryPartyGroup.Append("        AND ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                // The item restriction goes through Master1, so only item codes that exist there
                // count. itemCode is rendered as a literal IN list like the other code lists.
                sqlQueryPartyGroup.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", String.Join(",", itemCode));
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyGroup.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryPartyGroup.Append("      ) as [SaleAmt], ");
                sqlQueryPartyGroup.Append("  ( Select (Sum(Value1) * -1)  ");
                sqlQueryPartyGroup.Append("FROM");
                sqlQueryPartyGroup.Append("       [TRAN2]  ");
                sqlQueryPartyGroup.Append("WHERE");
                sqlQueryPartyGroup.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");
                sqlQueryPartyGroup.Append("        AND ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                sqlQueryPartyGroup.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", String.Join(",", itemCode));
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyGroup.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryPartyGroup.Append("      ) as [SaleQty] ");
                sqlQueryPartyGroup.Append("FROM");
                sqlQueryPartyGroup.Append("       [MASTER1] ");
                sqlQueryPartyGroup.Append("WHERE");
                sqlQueryPartyGroup.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");
                sqlQueryPartyGroup.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                if (materialCenterCode > 0)
                {
                    sqlQueryPartyGroup.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                sqlQueryPartyGroup.AppendFormat("   AND   [MasterCode1] IN (SELECT CODE FROM MASTER1 as M1 WHERE M1.[Code] IN ({0}) ) ", String.Join(",", itemCode));
                // The party filter compares CM1 inside the subquery; a first code of 0 means all
                // parties.
                if (codes[0] != 0)
                {
                    sqlQueryPartyGroup.AppendFormat("  AND CM1 IN ({0}) ", String.Join(",", codes));
                }
                sqlQueryPartyGroup.Append("   )");
                sqlQueryPartyGroup.Append("   ORDER BY [Name]");
            }
            return sqlQueryPartyGroup.ToString();
        }

        /// <summary>
        /// Builds one account's total from three parts. It selects the Master1 row of MasterType 2
        /// with the given code, takes the sum of its RecType 1 TRAN2 Value1 as Balance, and the sum
        /// of folio1.d1 as MainOpBal.
        /// </summary>
        public static string AmountRecivableReport(long accountCode)
        {
            StringBuilder sqlQueryReciveableAmount = new StringBuilder();
            sqlQueryReciveableAmount.Append("SELECT");
            sqlQueryReciveableAmount.Append("   M1.[Name], ");
            sqlQueryReciveableAmount.Append("   M1.[Code], ");
            sqlQueryReciveableAmount.Append("   T2.[Balance], ");
            sqlQueryReciveableAmount.Append("   (SELECT Sum(d1) FROM folio1 where folio1.mastercode = M1.Code ) AS MainOpBal ");
            sqlQueryReciveableAmount.Append("FROM");
            sqlQueryReciveableAmount.Append("   [Master1] M1 ");
            sqlQueryReciveableAmount.Append("LEFT JOIN");
            sqlQueryReciveableAmount.Append("   (SELECT mastercode1, sum(value1) AS Balance From TRAN2 Where RecType = 1 GROUP BY Mastercode1) AS T2 ");
            sqlQueryReciveableAmount.Append("ON");
            sqlQueryReciveableAmount.Append("   (T2.Mastercode1 = M1.Code) ");
            sqlQueryReciveableAmount.Append("WHERE");
            sqlQueryReciveableAmount.Append("      M1.[MasterType] = 2  ");
            // String.Join with a single long binds to its params object[] overload and yields just
            // that number, so the IN list holds one code.
            sqlQueryReciveableAmount.AppendFormat("  AND     M1.[Code] IN ({0}) ", String.Join(",", accountCode));
            // Example: Balance -1200 and MainOpBal 300 give Amount -900. An account with no TRAN2
            // rows but MainOpBal 300 gives 300.
            StringBuilder sqlQueryReciveableAmount1 = new StringBuilder();
            sqlQueryReciveableAmount1.Append("SELECT");
            sqlQueryReciveableAmount1.Append("      A.[Name], ");
            sqlQueryReciveableAmount1.Append("      A.[Code], ");
            // A missing Balance or MainOpBal counts as 0.
            sqlQueryReciveableAmount1.Append("      (IIF(ISNULL(A.Balance),0, A.Balance) + IIF(ISNULL(A.MainOpBal),0, A.MainOpBal)) as Amount  ");
            sqlQueryReciveableAmount1.Append("FROM");
            sqlQueryReciveableAmount1.AppendFormat(" ({0}) as A ", sqlQueryReciveableAmount);
            return sqlQueryReciveableAmount1.ToString();
        }
    }
}
