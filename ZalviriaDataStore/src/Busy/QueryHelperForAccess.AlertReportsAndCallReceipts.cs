/*
 * Builds Access SQL text for stock, post-dated and sales reports, a receivable-balance lookup,
 * inserts of contact records and a call-receipt listing, with each static method returning a
 * string and executing nothing itself. Each query is assembled piece by piece in a StringBuilder,
 * and nested SELECTs are formatted into an outer one as derived tables. Codes, material-centre
 * codes and limits are written into the text as literals, while dates, the executive and every
 * inserted value are left as @-named parameters that the caller binds before running the query.
 * The methods share no state, so they can be called in any order.
 */
using System;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        #region Stock Status Report

        /// <summary>
        /// To Get Sql Query For Stock Status Report.
        /// </summary>
        /// <param name="codes">Codes of items or groups</param>
        /// <param name="materialCenterCode">Code of MaterialCentres</param>
        /// <param name="stockQuantity">Stock Quantity</param>
        /// <param name="limit">Limit of the quantity</param>
        /// <param name="byGroup">Report by Group</param>
        public static string StockStatusReport(string codes, long materialCenterCode, byte stockQuantity, double? limit, bool byGroup)
        {
            // Opening stock per item sums column D1 of Tran4, grouped by MasterCode1. The {0}
            // placeholder is always filled with 1. A material-centre code of zero or less leaves
            // out the WHERE, so every centre counts.
            var openingStockQuery = new StringBuilder();

            openingStockQuery.Append("SELECT");
            openingStockQuery.Append("       T.[MasterCode1], ");
            openingStockQuery.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", 1);
            openingStockQuery.Append("FROM");
            openingStockQuery.Append("       [Tran4] T ");
            if (materialCenterCode > 0)
            {
                openingStockQuery.Append("WHERE");
                openingStockQuery.AppendFormat("       T.[MasterCode2] = {0} ", materialCenterCode);
            }
            openingStockQuery.Append("GROUP BY");
            openingStockQuery.Append("       T.[MasterCode1] ");

            // Running stock per item sums Value1 of Tran2 rows with RecType 2 dated on or before
            // @statusDate. WHERE is always written because the RecType test is always present. The
            // optional centre test comes first and ends in AND, so the two conditions join
            // correctly.
            var runningStockQuery = new StringBuilder();

            runningStockQuery.Append("SELECT");
            runningStockQuery.Append("       T.[MasterCode1], ");
            runningStockQuery.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", 1);
            runningStockQuery.Append("FROM");
            runningStockQuery.Append("       [TRAN2] T ");
            runningStockQuery.Append("WHERE");
            if (materialCenterCode > 0)
            {
                runningStockQuery.AppendFormat(" T.[MasterCode2] = {0} AND ", materialCenterCode);
            }
            runningStockQuery.AppendFormat(" T.[RecType] = {0} AND ", 2);
            runningStockQuery.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            runningStockQuery.Append("GROUP BY");
            runningStockQuery.Append("       T.[MasterCode1] ");

            // The inner query gives one row per item, joined in Master1 to its unit through CM1
            // and to its parent group. It then left-joins the two sums, so items with no stock
            // rows still appear.
            var subQuery = new StringBuilder();

            subQuery.Append("SELECT");
            subQuery.Append("       M1.[Code] as [ItemCode], ");
            subQuery.Append("       M1.[Name] as [ItemName], ");
            subQuery.Append("       MU.[Name] as [UnitName], ");
            subQuery.Append("       MG.[Name] as [GroupName], ");
            subQuery.Append("       T4.[OpeningStock], ");
            // ClosingStock adds the two sums and reads a missing side as 0.0, while OpeningStock
            // is passed through and may be null. Example: opening 10 and running -4 give 6. No
            // Tran4 row and a running sum of 3 give a null OpeningStock and a ClosingStock of 3.
            subQuery.Append("       ( ");
            subQuery.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            subQuery.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            subQuery.Append("       ) as [ClosingStock] ");
            subQuery.Append("FROM");
            // Access requires every join after the first to sit in its own parentheses. These
            // three opening brackets are each closed after one of the joins below.
            subQuery.Append(" ((( ");
            subQuery.Append("       [Master1] M1 ");
            subQuery.Append("INNER JOIN");
            subQuery.Append("       [Master1] MU ");
            subQuery.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", 1);//[CMUnitRef1]

            subQuery.Append(" ) ");
            subQuery.Append("INNER JOIN");
            subQuery.Append("       [Master1] MG ");
            subQuery.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            subQuery.Append(" ) ");
            subQuery.Append("LEFT JOIN");
            // The builder is formatted through its ToString, so the whole opening-stock SELECT
            // becomes derived table T4. The running-stock SELECT is embedded as T2 the same way.
            subQuery.AppendFormat(" ({0}) T4 ", openingStockQuery);
            subQuery.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            subQuery.Append(" ) ");
            subQuery.Append("LEFT JOIN");
            subQuery.AppendFormat(" ({0}) T2 ", runningStockQuery);
            subQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            subQuery.Append("WHERE");
            // Rows are restricted to MasterType 6 here, and both branches below add B21 = 0.
            subQuery.AppendFormat(" M1.[MasterType] = {0} AND ", 6);

            // Only the exact string "0" selects every item. Anything else is read as a
            // comma-separated list of codes.
            if (codes == "0") // consider all materials
            {
                subQuery.Append("       M1.[B21] = 0 ");
            }
            else //consider only selected materials
            {
                if (codes != null)
                {
                    // Only pieces that parse as long after trimming are kept, so " 12, abc ,7"
                    // becomes "12,7". A null codes skips this step.
                    codes = string.Join(",", codes.Split(',').Select(c => c.Trim()).Where(c => { long value; return long.TryParse(c, out value); }));
                }
                subQuery.Append("       M1.[B21] = 0 AND ");
                // byGroup decides whether the list is matched against the parent group code or
                // against the item code itself.
                if (byGroup)
                {
                    subQuery.AppendFormat("   M1.[ParentGrp] IN ({0}) ", codes);
                }
                else
                {
                    subQuery.AppendFormat("   M1.[Code] IN ({0}) ", codes);
                }
            }

            // The outer query wraps the item rows as D so the limit test can refer to the computed
            // ClosingStock alias, since a SELECT's own aliases are not visible in its WHERE.
            var query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", subQuery);
            // With no limit, the WHERE is omitted and every row is returned. With a limit,
            // stockQuantity picks the comparison, and any value above 2 writes 1 = 1, which
            // ignores the limit. Example: a limit of 5 with stockQuantity 2 keeps rows whose
            // ClosingStock is below 5.
            if (limit.HasValue)
            {
                query.Append("WHERE");
                if (stockQuantity == 0) //ClosingStock > Limit Value
                {
                    query.AppendFormat("       [ClosingStock] > {0} ", limit);
                }
                else if (stockQuantity == 1) //ClosingStock = Limit Value
                {
                    query.AppendFormat("       [ClosingStock] = {0} ", limit);
                }
                else if (stockQuantity == 2) //ClosingStock < Limit Value
                {
                    query.AppendFormat("       [ClosingStock] < {0} ", limit);
                }
                else
                {
                    query.Append("       1 = 1 ");
                }

            }
            // Sorting is by group name, then item name, whatever filter was applied.
            query.Append("ORDER BY");
            query.Append("       [GroupName], [ItemName] ");
            return query.ToString();
        }
        #endregion

        #region PDCReport
        /// <summary>
        /// To Get PDC Report.
        /// </summary>
        /// <param name="accCode">Account code</param>
        /// <param name="limit">Amount</param>
        public static string PDCReport(long accCode, double? limit)
        {
            // Lists Tran1 vouchers with TranType 1 and VchType 14 whose StockUpdationDate equals
            // the bound @Date. Each voucher is joined to its Tran2 row with RecType 5 and SrNo 1,
            // and a voucher is kept only when that row's MasterCode1 is accCode.
            var query = new StringBuilder();

            query.Append("SELECT");
            query.Append("  T1.[StockUpdationDate] as [Date], ");
            query.Append("  T2.[Value1] as [Amount], ");
            query.Append("  T2.[ShortNar] as [Narration], ");
            // ShortNarr is a correlated lookup of one RecType 5 row in the same voucher with a
            // non-empty ShortNar. The two OR branches together accept that row whether or not its
            // MasterCode1 equals accCode.
            query.Append(" (select Top 1 shortnar from tran2 where rectype=5 and ");
            query.AppendFormat(@"((MasterCode1= {0} and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>{0})) and vchcode=T2.vchcode) as ShortNarr  ", accCode);
            query.Append("FROM");
            query.Append(" ( ");
            query.Append("       [TRAN1] T1 ");
            query.Append("INNER JOIN");
            query.Append("  [Tran2] T2 ");
            // The join uses only the Tran2 row numbered 1 among the voucher's RecType 5 rows, and
            // Amount and Narration come from that row.
            query.Append("  ON (T2.[VchCode] = T1.[VchCode] AND T2.[RecType] = 5 AND T2.[SrNo] = 1)");
            query.Append(" ) ");
            query.Append(" WHERE");
            query.Append("        T1.[TranType] = 1 AND ");
            query.AppendFormat("  T1.[VchType] = {0} AND ", 14);
            query.Append("        T1.[StockUpdationDate] = DATEVALUE(@Date) AND ");
            query.AppendFormat("  T2.[MasterCode1] = {0}  ", accCode);
            // A limit adds an inclusive lower bound on the amount: a limit of 500 keeps amounts of
            // 500 and above.
            if (limit.HasValue)
            {
                query.AppendFormat("  AND T2.[Value1] >= {0}", limit);
            }
            return query.ToString();
        }
        #endregion

        #region Sale Analysis Item Wise
        /// <summary>
        /// To Get Sql Query For Sale Analysis Item Wise Report.
        /// </summary>
        /// <param name="code">Item codes</param>
        /// <param name="materialCenterCode"> Material Center Code</param>
        /// <param name="isGroup">Is Group Selected</param>
        public static string SaleAnalysisItemWise(System.Collections.Generic.List<long> code, long materialCenterCode, bool isGroup)
        {
            // Chooses between a per-item summary and a line-by-line listing. The summary is used
            // when the first code is 0, when more than one code is given, or when isGroup is set.
            // Only a single non-zero item code with isGroup false gets the listing. code[0] is
            // read first, so an empty list throws ArgumentOutOfRangeException.
            var query = new StringBuilder();
            if (code[0] == 0 || code.Count > 1 || isGroup)
            {
                query.Append("SELECT");
                query.Append("       M1.[Name] as [Item], ");
                query.Append("       MU.[Name] as [Unit], ");
                // Value1 is negated, so a summed -12 shows as a SaleQty of 12. SaleAmt is the
                // plain sum of Value3 over the same lines.
                query.Append("      (SUM(T2.[Value1]) * -1) as [SaleQty],");
                query.Append("       SUM(T2.[Value3]) as [SaleAmt] ");
                query.Append("FROM");
                // The unit join is bracketed so the second join to Tran2 follows Access's nested
                // join syntax.
                query.Append("      ( [Master1] M1 ");
                query.Append("INNER JOIN");
                query.Append("       [Master1] MU ");
                query.Append("       ON MU.[Code] = M1.[CM1] ) ");//[CMUnitRef1]
                query.Append("INNER JOIN");
                query.Append("      [Tran2] t2 ");
                query.Append("       ON t2.MasterCode1 = m1.Code ");
                query.Append("WHERE");
                query.Append("      M1.[MasterType] = 6  AND ");//General
                query.Append("     (T2.[RecType]= 2 Or   T2.[RecType] = 7) AND ");//INV_VoucherType.SBIL.RecordType.InventoryItems
                query.Append("      (T2.[VchType] = 9   OR T2.[VchType] =3 )  AND "); //INV_VoucherType.Sales.Code
                query.Append("  (T2.[DATE] >= DATEVALUE(@startDate) AND T2.[Date] <= DATEVALUE(@endDate)) ");
                // The item filter depends on the first element only: [0, 5, 9] still reports every
                // item, while [5, 9] limits the rows to those two codes. string.Join writes the
                // list as plain numbers, for example "5,9".
                if (code[0] != 0)
                {
                    query.AppendFormat("  AND     M1.[Code] IN ({0}) ", string.Join(",", code));
                }
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }
                // Grouping is by item name and unit name, so items that share both names are
                // merged into one row.
                query.Append("GROUP BY");
                query.Append("       M1.[Name], MU.[Name] ");
            }
            else
            {
                // The listing branch gives one row per matching Tran2 line. The party comes from
                // T2.CM1 and the unit from T2.CM2, not from the item master.
                query.Append("SELECT");
                query.Append("       T2.[Date], ");
                query.Append("       T2.[VchNo] as [BillNumber], ");
                query.Append("       M1.[Name] as [Party],");
                query.Append("       MU.[Name] as [Unit],");
                query.Append("       (T2.[Value1] * -1) as [SaleQty],");
                query.Append("       T2.[Value3] as [SaleAmt]");
                query.Append("FROM");
                query.Append("       ([TRAN2] T2 ");
                query.Append("INNER JOIN");
                query.Append("      [Master1] M1 ");
                query.Append("      ON M1.[Code] = T2.[CM1] ) ");
                query.Append("INNER JOIN");
                query.Append("       [Master1] MU ");
                query.Append("       ON MU.[Code] = T2.[CM2] ");//[CMUnitRef]
                query.Append("WHERE");
                // Only one code can reach this branch, so the IN list holds a single value.
                query.AppendFormat(" T2.[MasterCode1] IN ({0}) AND ", string.Join(",", code));
                // This branch takes RecType 2 or 7, as the summary branch does.
                query.Append("     (T2.[RecType] = 2 OR  T2.[RecType] = 7) AND ");
                query.Append("     (T2.[VchType] = 9 OR T2.[VchType] =3 )  AND "); //INV_VoucherType.Sales
                // Lines with both zero quantity and zero amount are dropped. A line where either
                // value is non-zero stays.
                query.Append("     (T2.[Value1] <> 0  OR T2.[Value3] <> 0) AND  ");
                query.Append("     (T2.[DATE] >= DATEVALUE(@startDate) AND T2.[Date] <= DATEVALUE(@endDate)) ");
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   T2.[MasterCode2] = {0} ", materialCenterCode);
                }
                // VchCode breaks ties between lines that share a date and voucher number.
                query.Append("ORDER BY");
                query.Append("        T2.[DATE],  T2.[VCHNO],  T2.[VCHCODE] ");//ASC
            }
            return query.ToString();
        }
        #endregion

        #region Sale Analysis Party Wise
        /// <summary>
        /// To Get Sql Query For Sale Analysis Party Wise Report.
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="materialCenterCode">Material Centre</param>
        /// <param name="isGroup">Is Group Selected</param>
        public static string SaleAnalysisPartyWise(System.Collections.Generic.List<long> code, long materialCenterCode, bool isGroup)
        {
            // Uses the same branching rule as the item-wise report, applied to party codes.
            // code[0] on an empty list throws ArgumentOutOfRangeException.
            var query = new StringBuilder();

            if (code[0] == 0 || code.Count > 1 || isGroup) // For All Parties /group
            {
                query.Append("SELECT");
                query.Append("       [Name], ");
                // SaleQty, SRQty, SaleAmt and SRAmt are correlated subqueries keyed on
                // Master1.Code. Each is null rather than 0 for a party with no matching rows,
                // because SUM over no rows gives null. This subquery negates the Value1 sum of
                // VchType 9 lines.
                query.Append("       (Select (Sum([Value1] )*(-1)) ");
                query.Append("FROM");
                query.Append("       [Tran2]  ");
                query.Append("WHERE");
                query.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");//[CMMainMaterial], Tran2.[RecType] = 7(POD)
                query.Append("       AND [VCHTYPE] = 9  ");//Sales
                query.Append("       AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                // When a centre is given, its filter is repeated inside each Tran2 subquery, so
                // the quantities and the party list cover the same centres.
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("  ) as [SaleQty], ");
                // The returns quantity keeps the raw Value1 sum of VchType 3 lines, without
                // negation.
                query.Append("       (Select Sum([Value1]) ");
                query.Append("FROM");
                query.Append("       [Tran2]  ");
                query.Append("WHERE");
                query.Append("       Tran2.[CM1] = Master1.[Code] And ([RECTYPE] = 2 OR [RECTYPE] = 7)");//[CMMainMaterial]
                query.Append("       AND [VCHTYPE] = 3  ");//SalesReturns
                query.Append("       AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("  ) as [SRQty], ");

                // Amounts come from Tran1 voucher totals matched on Tran1.MasterCode1, not from
                // Tran2 lines. These two subqueries carry no centre condition.
                query.Append("     (Select  (Sum([VchAmtBaseCur])) ");
                query.Append("FROM");
                query.Append("       [Tran1] ");
                query.Append("WHERE");
                query.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 9 ");//Sales
                query.Append("      AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                query.Append("      ) as [SaleAmt], ");
                query.Append("       (Select Sum([VchAmtBaseCur])");
                query.Append("FROM");
                query.Append("       [Tran1] ");
                query.Append("WHERE");
                query.Append("      Tran1.[MasterCode1] = Master1.[Code]   AND [VCHTYPE] = 3 ");//SalesReturns
                query.Append("      AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate) ");
                query.Append("      ) as [SRAmt] ");
                query.Append("FROM");
                query.Append("       [MASTER1] ");
                query.Append("WHERE");
                // The parties listed are those that appear as CM1 on sales or return lines in the
                // period. A party with no such line is absent even if its code was passed in.
                query.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");//[CMMainMaterial]
                query.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND [DATE] >= DATEVALUE(@startDate) AND [DATE] <= DATEVALUE(@endDate)");//VchType--> INV_VoucherType.Sales
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                // The same first-element rule applies: the party list is narrowed only when
                // code[0] is non-zero.
                if (code[0] != 0)
                {
                    query.AppendFormat("  AND  [Code] IN ({0}) ", string.Join(",", code));
                }
                query.Append("   )");
                query.Append("ORDER BY");
                query.Append("       [Name] "); //ASC
            }
            else
            {
                // The listing branch gives one row per sales or return voucher of the party.
                // SaleQty is summed from that voucher's RecType 2 or 7 lines and negated.
                query.Append("SELECT");
                query.Append("       [Date], ");
                query.Append("       [VchNo] as [BillNumber], ");
                query.Append("       [VchAmtBaseCur] as [SaleAmt],");
                query.Append("       (Select (Sum(Value1) * -1)  from Tran2 Where");
                query.Append("       (Tran2.RecType = 2 Or Tran2.RecType = 7) And Tran2.VchCode = Tran1.VchCode) as [SaleQty] ");
                query.Append("FROM");
                query.Append("       [Tran1]  ");
                query.Append("WHERE");
                // Tran1.MasterCode1 is matched against the codes, and the centre filter at the end
                // tests Tran1.MasterCode2.
                query.AppendFormat(" (VchType=9 or VchType=3) AND [MasterCode1] IN ({0}) AND ", string.Join(",", code));
                query.Append("     ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("ORDER BY");
                // Because VchType sorts ascending within each date, VchType 3 vouchers come before
                // VchType 9.
                query.Append("       [DATE], [VCHTYPE], [VCHNO] "); //ASC
            }
            return query.ToString();
        }
        #endregion

        #region "Sale Analysis Party-Group/Item-Group Wise"
        /// <summary>
        /// To Get Sql Query For Sale Analysis Party-Group/Item-Group Wise Report.
        /// </summary>
        /// <param name="codes">Ccodes</param>
        /// <param name="itemCode">item code</param>
        /// <param name="materialCenterCode">Material Center Code</param>
        /// <param name="isGroup">IsGroup Selected</param>
        public static string SaleAnalysisAllPartyGroup_ItemGroup(System.Collections.Generic.List<long> codes, System.Collections.Generic.List<long> itemCode, long materialCenterCode, bool isGroup)
        {
            // Only the summary form is built. When the first code is non-zero, there is exactly
            // one code and isGroup is false, nothing is appended and an empty string is returned.
            // codes[0] on an empty list throws ArgumentOutOfRangeException.
            var query = new StringBuilder();
            if (codes[0] == 0 || codes.Count > 1 || isGroup) // For All Parties /group
            {
                query.Append("SELECT");
                query.Append(" [Name], ");
                // SaleAmt sums Value3 over VchType 9 and VchType 3 lines together, without a
                // separate returns column. SaleQty below negates the Value1 sum of the same lines.
                query.Append(" ( Select Sum([Value3]) ");
                query.Append("FROM");
                query.Append("       [TRAN2]  ");
                query.Append("WHERE");
                query.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");// Sales - SalesReturn
                query.Append("        AND ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                // A line counts only when its MasterCode1 is in itemCode and that code exists in
                // Master1. itemCode is joined as plain numbers, so [3, 8] gives "3,8".
                query.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", string.Join(",", itemCode));
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("      ) as [SaleAmt], ");
                query.Append("  ( Select (Sum(Value1) * -1)  ");
                query.Append("FROM");
                query.Append("       [TRAN2]  ");
                query.Append("WHERE");
                query.Append("      Tran2.[CM1] = Master1.[Code] AND (Tran2.[RecType] = 2 Or Tran2.[RecType] = 7)  AND ([VCHTYPE] = 9 OR  [VCHTYPE] = 3) ");// Sales - SalesReturn
                query.Append("        AND ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                query.AppendFormat("  AND MasterCode1 in (SELECT CODE FROM MASTER1 as  M1 WHERE M1.[Code] IN ({0})) ", string.Join(",", itemCode));
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.Append("      ) as [SaleQty] ");
                query.Append("FROM");
                query.Append("       [MASTER1] ");
                query.Append("WHERE");
                // The party list applies the same period, voucher types, centre and item filters,
                // so only parties with at least one such line appear.
                query.Append("    [Code] IN (SELECT DISTINCT [CM1] FROM TRAN2 WHERE ([RECTYPE] = 2 OR [RECTYPE] = 7) ");//[CMMainMaterial]
                query.Append("    AND ([VCHTYPE] = 9 OR [VCHTYPE] = 3) AND ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                if (materialCenterCode > 0)
                {
                    query.AppendFormat("   AND   [MasterCode2] = {0} ", materialCenterCode);
                }
                query.AppendFormat("   AND   [MasterCode1] IN (SELECT CODE FROM MASTER1 as M1 WHERE M1.[Code] IN ({0}) ) ", string.Join(",", itemCode));
                // The party filter applies only when the first code is non-zero, and it is tested
                // against CM1 of the lines.
                if (codes[0] != 0)
                {
                    query.AppendFormat("  AND CM1 IN ({0}) ", string.Join(",", codes));
                }
                query.Append("   )");
                query.Append("   ORDER BY [Name]"); //ASC
            }

            return query.ToString();

        }
        #endregion

        #region GetReceivableAmount
        /// <summary>
        /// To Get Sql Query For Getting Receivable Amount.
        /// </summary>
        /// <param name="accountCode">Account code</param>
        public static string GetReceivableAmount(long accountCode)
        {
            // The inner query works per account. Balance is the summed Value1 of the account's
            // RecType 1 Tran2 rows, left-joined so an account without rows keeps a null Balance.
            // MainOpBal is the summed d1 of its folio1 rows and is null when there are none.
            var query1 = new StringBuilder();
            query1.Append("SELECT");
            query1.Append("   M1.[Name], ");
            query1.Append("   M1.[Code], ");
            query1.Append("   T2.[Balance], ");
            query1.Append("   (SELECT Sum(d1) FROM folio1 where folio1.mastercode = M1.Code ) AS MainOpBal ");
            query1.Append("FROM");
            query1.Append("   [Master1] M1 ");
            query1.Append("LEFT JOIN");
            query1.Append("   (SELECT mastercode1, sum(value1) AS Balance From TRAN2 Where RecType = 1 GROUP BY Mastercode1) AS T2 ");
            query1.Append("ON");
            query1.Append("   (T2.Mastercode1 = M1.Code) ");
            query1.Append("WHERE");
            query1.Append("      M1.[MasterType] = 2  ");//FIN_MasterType.Account
            // The single code is written through string.Join over a one-element array, which gives
            // just the number, for example 1042.
            query1.AppendFormat("  AND     M1.[Code] IN ({0}) ",string.Join(",",new object[] { accountCode}));

            var queryMain = new StringBuilder();

            queryMain.Append("SELECT");
            queryMain.Append("      A.[Name], ");
            queryMain.Append("      A.[Code], ");
            // Amount adds both parts with null read as 0, so a Balance of 250 and no folio1 rows
            // give 250. A code that is not a MasterType 2 account yields no row at all.
            queryMain.Append("      (IIF(ISNULL(A.Balance),0, A.Balance) + IIF(ISNULL(A.MainOpBal),0, A.MainOpBal)) as Amount  ");
            queryMain.Append("FROM");
            queryMain.AppendFormat(" ({0}) as A ", query1);
            return queryMain.ToString();
        }
        #endregion

        #region InsertContactIntoTran1(ContactMaster)
        /// <summary>
        /// To Get Sql Query For Inserting Contact In ContactMaster
        /// </summary>
        public static string InsertContactmasterIntoTran1()
        {
            // Parameterised INSERT of one Tran1 row, where every value is a named parameter.
            // [Date] takes @creationDate, so the caller binds that name for the voucher date.
            var query = new StringBuilder();

            query.Append("INSERT INTO [Tran1] ( ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [TranType], ");
            query.Append("       [CM3], ");
            query.Append("       [Stamp], ");
            query.Append("       [Status], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date], ");
            query.Append("       [c1], ");
            query.Append("       [StockUpdationDate]) ");
            // The VALUES list pairs with the column list by position, not by name. A new column
            // needs its parameter added at the matching place here.
            query.Append(" VALUES ( ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @trantype, ");
            query.Append("       @cm3, ");
            query.Append("       @stamp, ");
            query.Append("       @status, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime, ");
            query.Append("       @creationDate, ");
            query.Append("       @c1, ");
            query.Append("       @stockUpdationDate) ");
            return query.ToString();
        }
        #endregion

        #region InsertContactIntoTran2(ContactMaster)
        /// <summary>
        /// To Get Sql Query For Inserting Contact In ContactMaster.
        /// </summary>
        public static string InsertContactmasterIntoTran2()
        {
            // Inserts one Tran2 row. [Date] is fed from @creationDate and [ShortNar] from
            // @shortnarration.
            var query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [ShortNar],");
            query.Append("       [SrNo], ");
            query.Append("       [TranType], ");
            query.Append("       [D1], ");
            query.Append("       [CM2], ");
            query.Append("       [CM3], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");

            // These thirteen values follow the column order above one for one.
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @shortnarration, ");
            query.Append("       @srNo, ");
            query.Append("       @trantype, ");
            query.Append("       @d1, ");
            query.Append("       @cm2, ");
            query.Append("       @cm3, ");
            query.Append("       @creationDate) ");
            return query.ToString();
        }
        #endregion

        #region InsertContactIntoTran11(ContactMaster)
        /// <summary>
        /// To Get Sql Query For Inserting Contact In Tran11.
        /// </summary>
        public static string InsertContactmasterIntoTran11()
        {
            // Inserts one Tran11 row. Several parameter names differ from their columns: [VchNo]
            // takes @no, [Date1] takes @creationTime, [Date2] takes @actionDate and [Date3] takes
            // @actionTime.
            var query = new StringBuilder();

            query.Append("INSERT INTO [Tran11](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [TranType], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [Date], ");
            query.Append("       [Date1], ");
            query.Append("       [Date2], ");
            query.Append("       [Date3], ");
            query.Append("       [SrNo], ");
            query.Append("       [I1], ");
            query.Append("       [CM1], ");
            query.Append("       [CM4], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [C2], ");
            query.Append("       [CM2], ");
            query.Append("       [CM3], ");
            query.Append("       [CM5], ");
            query.Append("       [C1], ");
            query.Append("       [M1], ");
            query.Append("       [M2]) ");
            query.Append("VALUES(");

            // These twenty-three values follow the column order above one for one, so the renamed
            // parameters must stay in these positions.
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @trantype, ");
            query.Append("       @no, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @creationDate, ");
            query.Append("       @creationTime, ");
            query.Append("       @actionDate, ");
            query.Append("       @actionTime, ");
            query.Append("       @srNo, ");
            query.Append("       @i1, ");
            query.Append("       @cm1, ");
            query.Append("       @cm4, ");
            query.Append("       @masterCode2, ");
            query.Append("       @c2, ");
            query.Append("       @cm2, ");
            query.Append("       @cm3, ");
            query.Append("       @cm5, ");
            query.Append("       @c1, ");
            query.Append("       @m1, ");
            query.Append("       @m2) ");
            return query.ToString();
        }
        #endregion

        #region InserContactAllocationIntoTran1(ContactAllocation)
        /// <summary>
        /// To Get Sql Query For Inserting Contact Allcation In Tran1.
        /// </summary>
        public static string InsertContactAllcationIntoTran1()
        {
            // Works like the contact Tran1 insert but adds MasterCode2, CM1, CM2 and CM4 and has
            // no CreatedBy column. [Date] again takes @creationDate.
            var query = new StringBuilder();

            query.Append("INSERT INTO [Tran1] ( ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [C1], ");
            query.Append("       [TranType], ");
            query.Append("       [CM3], ");
            query.Append("       [CM2], ");
            query.Append("       [CM4], ");
            query.Append("       [CM1], ");
            query.Append("       [Stamp], ");
            query.Append("       [Status], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date], ");
            query.Append("       [StockUpdationDate]) ");
            query.Append(" VALUES ( ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @c1, ");
            query.Append("       @trantype, ");
            query.Append("       @cm3, ");
            query.Append("       @cm2, ");
            query.Append("       @cm4, ");
            query.Append("       @cm1, ");
            query.Append("       @stamp, ");
            query.Append("       @status, ");
            query.Append("       @creationTime, ");
            query.Append("       @creationDate, ");
            query.Append("       @stockUpdationDate) ");
            return query.ToString();
        }
        #endregion

        #region InserContactAllocationIntoTran11(ContactAllocation)
        /// <summary>
        /// To Get Sql Query For Inserting Contact Allcation In Tran11.
        /// </summary>
        public static string InsertContactAllcationIntoTran11()
        {
            // Uses the same columns and parameters as the contact Tran11 insert, plus [ShortNar]
            // from @shortnarration, placed before [SrNo] in both lists.
            var query = new StringBuilder();

            query.Append("INSERT INTO [Tran11](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [TranType], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [Date], ");
            query.Append("       [Date1], ");
            query.Append("       [Date2], ");
            query.Append("       [Date3], ");
            query.Append("       [ShortNar],");
            query.Append("       [SrNo], ");
            query.Append("       [I1], ");
            query.Append("       [CM1], ");
            query.Append("       [CM4], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [C2], ");
            query.Append("       [CM2], ");
            query.Append("       [CM3], ");
            query.Append("       [CM5], ");
            query.Append("       [C1], ");
            query.Append("       [M1], ");
            query.Append("       [M2]) ");
            query.Append("VALUES(");

            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @trantype, ");
            query.Append("       @no, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @creationDate, ");
            query.Append("       @creationTime, ");
            query.Append("       @actionDate, ");
            query.Append("       @actionTime, ");
            query.Append("       @shortnarration, ");
            query.Append("       @srNo, ");
            query.Append("       @i1, ");
            query.Append("       @cm1, ");
            query.Append("       @cm4, ");
            query.Append("       @masterCode2, ");
            query.Append("       @c2, ");
            query.Append("       @cm2, ");
            query.Append("       @cm3, ");
            query.Append("       @cm5, ");
            query.Append("       @c1, ");
            query.Append("       @m1, ");
            query.Append("       @m2) ");
            return query.ToString();
        }
        #endregion

        #region ListOfCallReceipts
        /// <summary>
        /// To Get Sql Query For List Of Call Receipts.
        /// </summary>
        public static string ListOfCallReceipts()
        {
            // Lists Tran11 records of voucher type 29 and record type 30 for one executive within
            // a date range, with names looked up in Master1.
            var query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       T11.[VCHNO] as [VoucherNo] , ");
            query.Append("       T11.[TranType], ");
            query.Append("       Mcp.[Name] as [ContactOrPartyName], ");
            query.Append("       T11.[DATE] ,");
            query.Append("       T11.[date1], ");
            query.Append("       T11.[mastercode1] as [ContactOrPartyCode], ");
            query.Append("       T2.[MasterCode1] as [itemCode], ");
            query.Append("       T11.[cm3] as [ExecutiveCode], ");
            query.Append("       Me.[Name] as [ExecutiveName],");
            query.Append("       T11.[I1], ");
            query.Append("       T11.[cm4], ");
            query.Append("       T11.[CM1], ");
            query.Append("       T11.[MASTERCODE2] AS [NextActionCode], ");
            query.Append("       M1.[Name] as [NextAction],");
            query.Append("       T11.[DATE2], ");
            query.Append("       T11.[DATE3], ");
            query.Append("       T11.[M1], ");
            query.Append("       T11.[M2], ");
            query.Append("       T11.[C2], ");
            query.Append("       T11.[VCHTYPE], ");
            query.Append("       T11.[VCHCODE] ");
            query.Append("FROM");
            // The four opening brackets close after each join, as Access's nested join syntax
            // requires.
            query.Append("      (((( ");
            query.Append("       [TRAN11] AS [T11] ");
            // The inner join to Tran2 on VchCode repeats a Tran11 row once per Tran2 row of the
            // same voucher, each with its own itemCode. Tran11 rows whose voucher has no Tran2 row
            // are dropped.
            query.Append("INNER JOIN");
            query.Append("       [Tran2] as [T2] ");
            query.Append("       ON T2.[VCHCODE] = T11.[VchCode] ");
            query.Append("      ) ");
            // The three left joins only supply names. A code missing from Master1 leaves
            // NextAction, ExecutiveName or ContactOrPartyName null without dropping the row.
            query.Append("Left JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T11.[MasterCode2] ");
            query.Append("      ) ");
            query.Append("Left JOIN");
            query.Append("       [Master1] Me ");
            query.Append("       ON Me.[Code] = T11.[cm3] ");
            query.Append("      ) ");
            query.Append("Left JOIN");
            query.Append("       [Master1] Mcp ");
            query.Append("       ON Mcp.[Code] = T11.[MasterCode1] ");
            query.Append("      ) ");
            query.Append("WHERE");
            query.AppendFormat(" T11.[vchtype] = {0} AND ", 29);  //CTI_VoucherType.ContactAction.Code
            query.AppendFormat(" T11.[RecType] = {0} AND ", 30);  //CTI_RecordType.ContactActionInformation.Code
            // Both ends of the range are inclusive. The caller binds @endDate, @startDate and
            // @executive, and @executive is compared with cm3.
            query.Append("       (T11.[DATE] <= DATEVALUE(@endDate) and T11.[Date] >= DATEVALUE(@startDate)) AND ");
            query.Append("        (T11.[cm3]= @executive)  ");
            query.Append("ORDER BY ");
            // Within a date, VchCode orders the records and keeps the repeated rows of one voucher
            // together.
            query.Append("       T11.[DATE], T11.[VCHCODE] "); //ASC

            return query.ToString();
        }
        #endregion

    }
}
