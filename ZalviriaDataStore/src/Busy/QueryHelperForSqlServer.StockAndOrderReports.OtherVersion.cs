/*
 * Builds SQL Server query text for stock and order reports, plus one parameterised insert, and
 * returns each query as a string for the caller to execute. The report methods build aggregate
 * subqueries in separate StringBuilders. They embed them as derived tables that are left-joined to
 * the Master1 rows, then wrap the result in an outer SELECT that filters and orders it. The unit
 * type picks between the "1" and "2" column variants throughout. Godown codes, item codes and enum
 * values are formatted into the text as literals. Dates, account, item and voucher values are left
 * as named parameters (@startDate, @endDate, @statusDate, @accountCode and so on) that the caller
 * must bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Helper class for SqlServer that contains all query methods that are specific to this package only.
    /// (Any other class can't access this class.)
    /// </summary>
    internal partial class QueryHelperForSqlServer
    {
        /// <summary>
        /// Returns a fixed INSERT statement with 27 columns and 27 matching parameters. No
        /// arguments are formatted in, so every call yields the same text. Columns and VALUES
        /// entries pair up by position, so a new column needs a line in both lists at the same
        /// position. The caller must supply every parameter name listed, or execution fails.
        /// </summary>
        public static string InsertSaleReturnIntoVchGSTSumItemWise()
        {
            StringBuilder strBuilder = new StringBuilder();

            // The opening parenthesis here is closed by the last column entry, "[ItemAltQty])", so
            // any column appended after it must move that closing parenthesis.
            strBuilder.Append("INSERT INTO [VchGSTSumItemWise](");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [VchType], ");
            strBuilder.Append("       [VchSeriesCode], ");
            strBuilder.Append("       [VchNo], ");
            strBuilder.Append("       [OrgVchNo], ");
            strBuilder.Append("       [OrgVchDate], ");
            strBuilder.Append("       [ItemCode], ");
            strBuilder.Append("       [ItemSrNo], ");
            strBuilder.Append("       [PartyCode], ");
            strBuilder.Append("       [TaxCatCode], ");
            strBuilder.Append("       [STPTCode], ");
            strBuilder.Append("       [HSNCode], ");
            strBuilder.Append("       [SENo], ");
            strBuilder.Append("       [PartyStateTinDigit], ");
            strBuilder.Append("       [PartyStateCode], ");
            strBuilder.Append("       [BDStateTinDigit], ");
            strBuilder.Append("       [BDStateCode], ");
            strBuilder.Append("       [TaxableAmt], ");
            strBuilder.Append("       [TaxRate], ");
            strBuilder.Append("       [TaxRate1], ");
            strBuilder.Append("       [TaxAmt], ");
            strBuilder.Append("       [TaxAmt1], ");
            strBuilder.Append("       [LocType], ");
            strBuilder.Append("       [ZeroTaxType], ");
            strBuilder.Append("       [ActualSaleAmt], ");
            strBuilder.Append("       [ItemMainQty], ");
            strBuilder.Append("       [ItemAltQty]) ");
            // The order of these parameters must mirror the column list above exactly, because SQL
            // Server matches them by position, not by name.
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @vchSeriesCode, ");
            strBuilder.Append("       @vchNo, ");
            strBuilder.Append("       @orgVchNo, ");
            strBuilder.Append("       @orgVchDate, ");
            strBuilder.Append("       @itemCode, ");
            strBuilder.Append("       @itemSrNo, ");
            strBuilder.Append("       @partyCode, ");
            strBuilder.Append("       @taxCatCode, ");
            strBuilder.Append("       @stptCode, ");
            strBuilder.Append("       @hsnCode, ");
            strBuilder.Append("       @seNo, ");
            strBuilder.Append("       @partyStateTinDigit, ");
            strBuilder.Append("       @partyStateCode, ");
            strBuilder.Append("       @bdStateTinDigit, ");
            strBuilder.Append("       @bdStateCode, ");
            strBuilder.Append("       @taxableAmt, ");
            strBuilder.Append("       @taxRate, ");
            strBuilder.Append("       @taxRate1, ");
            strBuilder.Append("       @taxAmt, ");
            strBuilder.Append("       @taxAmt1, ");
            strBuilder.Append("       @locType, ");
            strBuilder.Append("       @zeroTaxType, ");
            strBuilder.Append("       @actualSaleAmt, ");
            strBuilder.Append("       @itemMainQty, ");
            strBuilder.Append("       @itemAltQty) ");

            return strBuilder.ToString();
        }

        public static string StockStatusReport(IList<long> itemCode, long godownCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            // Opening Stock
            StringBuilder strBuilderT4 = new StringBuilder();
            strBuilderT4.Append("SELECT");
            strBuilderT4.Append("       T.[MasterCode1], ");
            // Alt selects column D2 and any other unit type selects D1, so Alt yields "SUM(T.[D2])
            // as [OpeningStock]".
            strBuilderT4.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderT4.Append("FROM");
            strBuilderT4.Append("       [Tran4] T ");
            // This subquery has no other conditions, so WHERE is written only when a godown filter
            // applies and needs no trailing AND.
            if (godownCode > 0)
            {
                strBuilderT4.Append("WHERE");
                strBuilderT4.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }
            strBuilderT4.Append("GROUP BY");
            strBuilderT4.Append("       T.[MasterCode1] ");

            // Running Stock
            StringBuilder strBuilderR2 = new StringBuilder();
            strBuilderR2.Append("SELECT");
            strBuilderR2.Append("       T.[MasterCode1], ");
            // Sums Value1 or Value2 by the same unit rule. The movements are signed, so this is
            // the net change, not the gross traffic.
            strBuilderR2.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderR2.Append("FROM");
            strBuilderR2.Append("       [TRAN2] T ");
            strBuilderR2.Append("WHERE");
            // Each condition ends in AND so the optional godown test can be slotted in; the date
            // test on the following lines always closes the WHERE.
            strBuilderR2.AppendFormat(" T.[RecType] = {0} AND ", (short)DSRecTypes.Stock);
            if (godownCode > 0)
            {
                strBuilderR2.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }
            // The date bound is inclusive, so movements dated on the status date count toward
            // closing stock. AppendFormat has no placeholders here and simply appends.
            strBuilderR2.AppendFormat(" T.[Date] <= @statusDate ");
            strBuilderR2.Append("GROUP BY");
            strBuilderR2.Append("       T.[MasterCode1] ");

            // The main query starts from Master1 item rows and pulls the unit name and group name
            // by joining Master1 to itself twice.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT");
            strBuilder.Append("       M1.[Code] as [ItemCode], ");
            strBuilder.Append("       M1.[Name] as [ItemName], ");
            strBuilder.Append("       MU.[Name] as [UnitName], ");
            strBuilder.Append("       MG.[Name] as [GroupName], ");
            // OpeningStock is passed through raw, so it is NULL for items with no Tran4 row.
            // ClosingStock wraps both terms in ISNULL: opening NULL and running 5 give 5.0, and
            // both missing give 0.0.
            strBuilder.Append("       T4.[OpeningStock], ");
            strBuilder.Append("       ( ");
            strBuilder.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            strBuilder.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            strBuilder.Append("       ) as [ClosingStock] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [Master1] M1 ");
            // These are inner joins, so an item whose unit code or ParentGrp has no matching
            // Master1 row drops out of the report entirely.
            strBuilder.Append("INNER JOIN");
            strBuilder.Append("       [Master1] MU ");
            // The unit-name column follows the quantity columns: Alt joins on CM2, otherwise CM1.
            strBuilder.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilder.Append("INNER JOIN");
            strBuilder.Append("       [Master1] MG ");
            strBuilder.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            // Left joins keep items that have no opening or movement rows; their stock figures
            // come out NULL or zero as described above.
            strBuilder.Append("LEFT JOIN");
            // AppendFormat calls ToString on the StringBuilder, which embeds the whole subquery
            // text in parentheses as derived table T4.
            strBuilder.AppendFormat(" ({0}) T4 ", strBuilderT4);
            strBuilder.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            strBuilder.Append("LEFT JOIN");
            strBuilder.AppendFormat(" ({0}) T2 ", strBuilderR2);
            strBuilder.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            strBuilder.Append("WHERE");
            // The trailing AND is completed by either branch below, both of which add the B21 = 0
            // condition.
            strBuilder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)DSMasterTypes.Item);
            // A non-empty list becomes a literal IN list, for example items 3 and 7 give
            // "M1.[Code] IN (3,7)". Null or empty skips item filtering.
            if (itemCode != null && itemCode.Count > 0)
            {
                strBuilder.Append("       M1.[B21] = 0 AND ");
                strBuilder.AppendFormat(" M1.[Code] IN ({0}) ", string.Join(",", itemCode));
            }
            else
            {
                strBuilder.Append("       M1.[B21] = 0 ");
            }

            // Filter concern details according to stock quantity filter
            StringBuilder strBuilderFinal = new StringBuilder();
            strBuilderFinal.Append("SELECT");
            strBuilderFinal.Append("       * ");
            strBuilderFinal.Append("FROM");
            strBuilderFinal.AppendFormat(" ({0}) as D ", strBuilder);
            strBuilderFinal.Append("WHERE");
            // GreaterThanZero yields "[ClosingStock] > 0". Since ClosingStock is ISNULL-protected,
            // items with no stock rows match only the EqualsToZero case.
            if (stockQuantity == DSStockQuantity.GreaterThanZero)
            {
                strBuilderFinal.Append("       [ClosingStock] > 0 ");
            }
            else if (stockQuantity == DSStockQuantity.EqualsToZero)
            {
                strBuilderFinal.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == DSStockQuantity.LessThanToZero)
            {
                strBuilderFinal.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                // Any other enum value gives an always-true predicate, so the WHERE keyword
                // appended above always has a condition after it.
                strBuilderFinal.Append("       1 = 1 ");
            }
            // Ordering is applied on the outer query, grouping rows by group name and then item
            // name.
            strBuilderFinal.Append("ORDER BY");
            strBuilderFinal.Append("       [GroupName], [ItemName] ");

            return strBuilderFinal.ToString();
        }

        public static string StockAnalysisReport(IList<long> itemCode, long godownCode, DSUnitType unitType)
        {
            // Opening Stock
            StringBuilder strBuilderT4 = new StringBuilder();
            strBuilderT4.Append("SELECT");
            strBuilderT4.Append("       T.[MasterCode1], ");
            // Named YearOpeningStock because it becomes only one part of the period's opening
            // figure, combined with YearRunningStock below.
            strBuilderT4.AppendFormat(" SUM(T.[D{0}]) as [YearOpeningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderT4.Append("FROM");
            strBuilderT4.Append("       [Tran4] T ");
            if (godownCode > 0)
            {
                strBuilderT4.Append("WHERE");
                strBuilderT4.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }
            strBuilderT4.Append("GROUP BY");
            strBuilderT4.Append("       T.[MasterCode1] ");


            StringBuilder strBuilderR2 = new StringBuilder();
            strBuilderR2.Append("SELECT");
            strBuilderR2.Append("       T.[MasterCode1], ");
            strBuilderR2.AppendFormat(" SUM(T.[Value{0}]) as [YearRunningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderR2.Append("FROM");
            strBuilderR2.Append("       [TRAN2] T ");
            strBuilderR2.Append("WHERE");
            strBuilderR2.AppendFormat(" T.[RecType] = {0} AND ", (short)DSRecTypes.Stock);
            if (godownCode > 0)
            {
                strBuilderR2.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }
            // The bound is strictly before @startDate, so a movement dated on the start date
            // counts in the period columns and not in the opening figure.
            strBuilderR2.AppendFormat(" T.[Date] < @startDate ");
            strBuilderR2.Append("GROUP BY");
            strBuilderR2.Append("       T.[MasterCode1] ");

            // Incoming Stock
            StringBuilder strBuilderT2For = new StringBuilder();
            strBuilderT2For.Append("SELECT");
            strBuilderT2For.Append("       T.[MasterCode1], ");
            strBuilderT2For.AppendFormat(" SUM(T.[Value{0}]) as [IncomingStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderT2For.Append("FROM");
            strBuilderT2For.Append("       [TRAN2] T ");
            strBuilderT2For.Append("WHERE");
            // Rows with a zero quantity fall into incoming, where they add nothing; together with
            // the < 0 test in the outgoing query, every row in the period lands in exactly one of
            // the two.
            strBuilderT2For.AppendFormat(" T.[Value{0}] >= 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderT2For.AppendFormat(" T.[RecType] = {0} AND ", (short)DSRecTypes.Stock);
            if (godownCode > 0)
            {
                strBuilderT2For.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }
            // Both ends of the period are inclusive.
            strBuilderT2For.AppendFormat(" (T.[Date] >= @startDate AND T.[Date] <= @endDate) ");
            strBuilderT2For.Append("GROUP BY");
            strBuilderT2For.Append("       T.[MasterCode1] ");

            // Outgoing Stock
            StringBuilder strBuilderT2Out = new StringBuilder();
            strBuilderT2Out.Append("SELECT");
            strBuilderT2Out.Append("       T.[MasterCode1], ");
            strBuilderT2Out.AppendFormat(" SUM(T.[Value{0}]) as [OutgoingStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderT2Out.Append("FROM");
            strBuilderT2Out.Append("       [TRAN2] T ");
            strBuilderT2Out.Append("WHERE");
            // Outgoing sums only negative values, so OutgoingStock is itself negative, and the
            // closing formula adds it rather than subtracting.
            strBuilderT2Out.AppendFormat(" T.[Value{0}] < 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderT2Out.AppendFormat(" T.[RecType] = {0} AND ", (short)DSRecTypes.Stock);
            if (godownCode > 0)
            {
                strBuilderT2Out.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }
            strBuilderT2Out.AppendFormat(" (T.[Date] >= @startDate AND T.[Date] <= @endDate) ");
            strBuilderT2Out.Append("GROUP BY");
            strBuilderT2Out.Append("       T.[MasterCode1] ");

            
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT");
            strBuilder.Append("       M1.[Code] as [ItemCode], ");
            strBuilder.Append("       M1.[Name] as [ItemName], ");
            strBuilder.Append("       MU.[Name] as [UnitName], ");
            strBuilder.Append("       MG.[Name] as [GroupName], ");
            // Unlike StockStatusReport, OpeningStock here is ISNULL-protected and never NULL.
            // IncomingStock and OutgoingStock stay NULL for items with no movement in the period.
            strBuilder.Append("       ( ");
            strBuilder.Append("          ISNULL(T4.[YearOpeningStock], 0.0) + ");
            strBuilder.Append("          ISNULL(T2.[YearRunningStock], 0.0)   ");
            strBuilder.Append("       ) as [OpeningStock], ");
            strBuilder.Append("       T2I.[IncomingStock], ");
            strBuilder.Append("       T2O.[OutgoingStock], ");
            // For example, opening 10 (8 from Tran4 plus 2 earlier movement), incoming 5 and
            // outgoing -3 give a closing stock of 12.
            strBuilder.Append("       ( ");
            strBuilder.Append("          ISNULL(T4.[YearOpeningStock], 0.0) + ");
            strBuilder.Append("          ISNULL(T2.[YearRunningStock], 0.0) +  ");
            strBuilder.Append("          ISNULL(T2I.[IncomingStock],   0.0) + ");
            strBuilder.Append("          ISNULL(T2O.[OutgoingStock],   0.0)   ");
            strBuilder.Append("       ) as [ClosingStock] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [Master1] M1 ");
            strBuilder.Append("INNER JOIN");
            strBuilder.Append("       [Master1] MU ");
            strBuilder.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilder.Append("INNER JOIN");
            strBuilder.Append("       [Master1] MG ");
            strBuilder.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            strBuilder.Append("LEFT JOIN");
            strBuilder.AppendFormat(" ({0}) T4 ", strBuilderT4);
            strBuilder.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            strBuilder.Append("LEFT JOIN");
            strBuilder.AppendFormat(" ({0}) T2 ", strBuilderR2);
            strBuilder.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            strBuilder.Append("LEFT JOIN");
            strBuilder.AppendFormat(" ({0}) T2I ", strBuilderT2For);
            strBuilder.Append("       ON T2I.[MasterCode1] = M1.[Code] ");
            strBuilder.Append("LEFT JOIN");
            strBuilder.AppendFormat(" ({0}) T2O ", strBuilderT2Out);
            strBuilder.Append("       ON T2O.[MasterCode1] = M1.[Code] ");
            strBuilder.Append("WHERE");
            strBuilder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)DSMasterTypes.Item);
            if (itemCode != null && itemCode.Count > 0)
            {
                strBuilder.Append("       M1.[B21] = 0 AND ");
                strBuilder.AppendFormat(" M1.[Code] IN ({0}) ", string.Join(",", itemCode));
            }
            else
            {
                strBuilder.Append("       M1.[B21] = 0 ");
            }

            // The outer wrapper here only orders the rows; no quantity filter is applied.
            StringBuilder strBuilderFinal = new StringBuilder();
            strBuilderFinal.Append("SELECT");
            strBuilderFinal.Append("       * ");
            strBuilderFinal.Append("FROM");
            strBuilderFinal.AppendFormat(" ({0}) as D ", strBuilder);
            strBuilderFinal.Append("ORDER BY");
            strBuilderFinal.Append("       [GroupName], [ItemName] ");

            return strBuilderFinal.ToString();
        }

        public static string StockLedgerReport(DSUnitType unitType)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT");
            strBuilder.Append("       [Date], ");
            strBuilder.Append("       [VchCode] as [Code] , ");
            strBuilder.Append("       [VchType] as [Type], ");
            strBuilder.Append("       [VchNo] as [Number], ");
            // Quantity reads Value1 or Value2 by the usual unit rule, while Amount always reads
            // Value3.
            strBuilder.AppendFormat(" [Value{0}]  as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilder.Append("       [Value3]  as [Amount] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [TRAN2] ");
            strBuilder.Append("WHERE");
            strBuilder.AppendFormat(" [RecType] = {0} AND ", (short)DSRecTypes.Stock);
            strBuilder.Append("       [MasterCode2] = @godownCode AND ");
            strBuilder.Append("       [MasterCode1] = @itemCode AND ");
            strBuilder.Append("       ([Date] >= @startDate AND [Date] <= @endDate) ");
            strBuilder.Append("ORDER BY");
            // SrNo comes last in the sort, so rows of the same voucher on the same date keep a
            // fixed order.
            strBuilder.Append("       [Date], [VchType], [VchNo], [VchCode], [SrNo] ");

            return strBuilder.ToString();
        }

        public static string PendingSaleOrdersForSpecificAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            // Build query for pending sale orders bills for specific account.
            StringBuilder strBuilderMain = new StringBuilder();
            strBuilderMain.Append("SELECT");
            strBuilderMain.Append("       T3.[Date], ");
            strBuilderMain.Append("       T3.[VchType] as [Type], ");
            strBuilderMain.Append("       T3.[VchCode] as [Code], ");
            strBuilderMain.Append("       T3.[DueDate], ");
            strBuilderMain.Append("       T3.[RefCode], ");
            // LTRIM removes leading spaces from the stored number before it is returned as RefNo.
            strBuilderMain.Append("       LTRIM(T3.[No]) as [RefNo], ");
            strBuilderMain.Append("       MA.[Code] as [AccountCode], ");
            strBuilderMain.Append("       MA.[Name] as [AccountName], ");
            strBuilderMain.AppendFormat(" T3.[VALUE{0}] as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("       T3.[VALUE3] as [Price], ");
            // Amount is the line quantity in the chosen unit times Value3, for example 4 × 25 =
            // 100.
            strBuilderMain.AppendFormat(" T3.[VALUE{0}] * T3.[VALUE3] as [Amount], ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("       BL.[PendingQuantity], ");
            strBuilderMain.Append("       BL.[PendingAmount], ");
            strBuilderMain.Append("       M1.[Name] as [ItemName], ");
            strBuilderMain.Append("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM1) AS UnitName ");
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] T3 ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("       [MASTER1] M1 ");
            strBuilderMain.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("       [MASTER1] MA ");
            strBuilderMain.Append("       ON MA.[CODE]=T3.[MasterCode2] ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("(SELECT");
            strBuilderMain.Append("       [REFCODE], ");
            // These totals cover every Tran3 row with a selected RefCode, whatever its account,
            // type or date, so other rows recorded against the same reference net into the pending
            // figures.
            strBuilderMain.AppendFormat(" SUM(VALUE{0}) [PendingQuantity],", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] ");
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       [REFCODE] IN ");
            strBuilderMain.Append("(SELECT ");
            strBuilderMain.Append("       [REFCODE] ");
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] ");
            strBuilderMain.Append("WHERE");
            // The voucher-type group below accepts three alternatives: type 1 with VCHCODE -1200,
            // the sale-order type with VCHCODE -1200, or any sale-order voucher.
            strBuilderMain.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            strBuilderMain.Append("       [MasterCode2] = @accountCode AND ");
            strBuilderMain.Append("       (");
            strBuilderMain.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
            strBuilderMain.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", (byte)DSVchTypes.SaleOrder);
            strBuilderMain.AppendFormat("        ([VchType] = {0})", (byte)DSVchTypes.SaleOrder);
            strBuilderMain.Append("       ) AND ");
            // Each case string here also closes the IN subquery with its final parenthesis. A new
            // status case must do the same, or the BL derived table will not parse. Due adds the
            // cap DueDate <= @statusDate.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate)) ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate) ) ");
                    break;
            }
            strBuilderMain.Append("GROUP BY");
            strBuilderMain.Append("       [RefCode] ");
            strBuilderMain.Append("HAVING");
            // The HAVING drops references whose Value1 total is exactly zero and then closes the
            // BL derived table.
            strBuilderMain.Append("       SUM(VALUE1)<>0) AS BL ");
            strBuilderMain.Append("       ON BL.[RefCode]=T3.[RefCode] ");
            // Repeating the filters here restricts the output to the account's own qualifying
            // lines. Without this, every row that shares a pending reference would be listed.
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            strBuilderMain.Append("       [MasterCode2] = @accountCode AND ");
            strBuilderMain.Append("       (");
            strBuilderMain.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
            strBuilderMain.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", (byte)DSVchTypes.SaleOrder);
            strBuilderMain.AppendFormat("        ([VchType] = {0})", (byte)DSVchTypes.SaleOrder);
            strBuilderMain.Append("       ) AND ");
            // Same date choice as above, but without the extra closing parenthesis, because no
            // subquery is open at this point.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate) ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ) ");
                    break;
            }
            // Sorted by account name, then date, type, number and due date.
            strBuilderMain.Append("ORDER BY");
            strBuilderMain.Append("       MA.[Name], T3.[Date], T3.[Type], ");
            strBuilderMain.Append("       T3.[NO], T3.[DueDate] ");

            return strBuilderMain.ToString();
        }

        /// <summary>
        /// Summarises pending sale orders per account, returning one row per account. T3 has no
        /// filter of its own: its rows enter through the RefCode join to Tr3, which carries the
        /// method, voucher-type, date and record-type conditions. PendingQuantity sums T3 across
        /// those join rows. PendingAmount comes from a correlated subquery keyed on the account.
        /// </summary>
        public static string PendingSaleOrdersForAllAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            // Build query for pending sale orders bills for all accounts.
            StringBuilder strBuilderMain = new StringBuilder();
            strBuilderMain.Append("SELECT");
            strBuilderMain.Append("       M1.[Name] as [AccountName], ");
            strBuilderMain.Append("       T3.[MasterCode2] as [AccountCode], ");
            strBuilderMain.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("(SELECT");
            // The PendingAmount subquery works in three steps. Tr4 groups RecType 4 rows in the
            // period by account and reference, with Bal as the Value1 total and Cost as the
            // average Value3. It keeps groups whose Bal is positive. The subquery then sums Bal ×
            // Cost for Tr5 rows of the same account and reference that pass the sale-order
            // filters, so one reference with Bal 4 and Cost 25 adds 100 per matching Tr5 row.
            strBuilderMain.Append("       SUM(Tr4.Bal*Tr4.cost) ");
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] as Tr5 ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("(SELECT");
            strBuilderMain.Append("       [MasterCode2] as [MCode], ");
            strBuilderMain.Append("       [REFCODE] as [RCode], ");
            strBuilderMain.Append("       sum(value1) as Bal,avg(value3) as Cost ");
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] ");
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       [RecType] = 4 AND ");
            // Pending limits Tr4 to the date range; Due also caps DueDate at @statusDate.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append("       [DATE] >= @startDate AND [Date] <= @endDate ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append("       [DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ");
                    break;
            }
            strBuilderMain.Append("GROUP BY");
            strBuilderMain.Append("       [MasterCode2],[REFCODE] ");
            strBuilderMain.Append("HAVING");
            // This HAVING requires a positive balance, whereas the specific-account reports keep
            // any non-zero balance.
            strBuilderMain.Append("       SUM(VALUE1)>0) AS Tr4 ");
            strBuilderMain.Append("       ON Tr4.[RCode]=Tr5.[RefCode] AND ");
            strBuilderMain.Append("       Tr5.[MasterCode2]=Tr4.[MCode] ");
            strBuilderMain.Append("WHERE");
            // The subquery is correlated to the outer row through the account code, so each
            // account gets its own PendingAmount.
            strBuilderMain.Append("       Tr5.[MasterCode2]=T3.[MasterCode2] AND ");
            strBuilderMain.Append("       Tr5.[Method]=1 and Tr5.[RECTYPE]=4 and ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate AND ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate and Tr5.[DueDate]<=@statusDate AND ");
                    break;
            }
            // This closing parenthesis ends the correlated subquery and names its result
            // PendingAmount.
            strBuilderMain.AppendFormat(" (Tr5.[VCHTYPE]={0} or (Tr5.vchtype=1 and Tr5.vchcode=-1200)) ) as [PendingAmount] ", (byte)DSVchTypes.SaleOrder);
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] T3 ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("       [Tran3] Tr3 ");
            strBuilderMain.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("       [MASTER1] M1 ");
            strBuilderMain.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       Tr3.[Method] = 1 AND ");
            // Tr3 accepts any sale-order voucher or a type-1 voucher with VCHCODE -1200; unlike
            // the specific-account reports, this list has no sale-order-with--1200 alternative.
            strBuilderMain.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (byte)DSVchTypes.SaleOrder);
            // Each case ends in AND because the RecType test appended next is always the last
            // condition.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate AND ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate and Tr3.[DueDate]<=@statusDate AND ");
                    break;
            }
            strBuilderMain.Append("      Tr3.[RECTYPE] = 4  ");
            strBuilderMain.Append("GROUP BY");
            strBuilderMain.Append("       M1.[Name],T3.[MasterCode2] ");
            strBuilderMain.Append("HAVING");
            // Accounts whose summed T3 Value1 is not positive are left out of the summary.
            strBuilderMain.Append("       SUM(T3.VALUE1)>0 ");

            return strBuilderMain.ToString();
        }

        /// <summary>
        /// Same shape as the sale-order version for a specific account, but it matches
        /// purchase-order vouchers and VCHCODE -1100 instead of sale orders and -1200. The BL
        /// totals, the HAVING on a non-zero Value1 total, and the duplicated outer filters work the
        /// same way.
        /// </summary>
        public static string PendingPurchaseOrdersForSpecificAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            // Build query for pending purchase orders bills for specific account.
            StringBuilder strBuilderMain = new StringBuilder();
            strBuilderMain.Append("SELECT");
            strBuilderMain.Append("       T3.[Date], ");
            strBuilderMain.Append("       T3.[VchType] as [Type], ");
            strBuilderMain.Append("       T3.[VchCode] as [Code], ");
            strBuilderMain.Append("       T3.[DueDate], ");
            strBuilderMain.Append("       T3.[RefCode], ");
            strBuilderMain.Append("       LTRIM(T3.[No]) as [RefNo], ");
            strBuilderMain.Append("       MA.[Code] as [AccountCode], ");
            strBuilderMain.Append("       MA.[Name] as [AccountName], ");
            strBuilderMain.AppendFormat(" T3.[VALUE{0}] as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("       T3.[VALUE3] as [Price], ");
            strBuilderMain.AppendFormat(" T3.[VALUE{0}] * T3.[VALUE3] as [Amount], ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("       BL.[PendingQuantity], ");
            strBuilderMain.Append("       BL.[PendingAmount], ");
            strBuilderMain.Append("       M1.[Name] as [ItemName], ");
            strBuilderMain.Append("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM1) AS UnitName ");
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] T3 ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("       [MASTER1] M1 ");
            strBuilderMain.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("       [MASTER1] MA ");
            strBuilderMain.Append("       ON MA.[CODE]=T3.[MasterCode2] ");
            strBuilderMain.Append("INNER JOIN");
            strBuilderMain.Append("(SELECT");
            strBuilderMain.Append("       [REFCODE], ");
            strBuilderMain.AppendFormat(" SUM(VALUE{0}) [PendingQuantity],", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ", unitType == DSUnitType.Alt ? 2 : 1);
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] ");
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       [REFCODE] IN ");
            strBuilderMain.Append("(SELECT ");
            strBuilderMain.Append("       [REFCODE] ");
            strBuilderMain.Append("FROM");
            strBuilderMain.Append("       [Tran3] ");
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            strBuilderMain.Append("       [MasterCode2] = @accountCode AND ");
            strBuilderMain.Append("       (");
            // The voucher-type group accepts three alternatives: type 1 with VCHCODE -1100, the
            // purchase-order type with VCHCODE -1100, or any purchase-order voucher.
            strBuilderMain.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
            strBuilderMain.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (byte)DSVchTypes.PurchaseOrder);
            strBuilderMain.AppendFormat("        ([VchType] = {0})", (byte)DSVchTypes.PurchaseOrder);
            strBuilderMain.Append("       ) AND ");
            // As in the sale-order version, these strings close the IN subquery with their final
            // parenthesis, so any added case must close it too.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate)) ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate) ) ");
                    break;
            }
            strBuilderMain.Append("GROUP BY");
            strBuilderMain.Append("       [RefCode] ");
            strBuilderMain.Append("HAVING");
            // References whose Value1 total nets to zero are dropped before BL is joined back to
            // the account's lines.
            strBuilderMain.Append("       SUM(VALUE1)<>0) AS BL ");
            strBuilderMain.Append("       ON BL.[RefCode]=T3.[RefCode] ");
            strBuilderMain.Append("WHERE");
            strBuilderMain.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            strBuilderMain.Append("       [MasterCode2] = @accountCode AND ");
            strBuilderMain.Append("       (");
            strBuilderMain.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
            strBuilderMain.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (byte)DSVchTypes.PurchaseOrder);
            strBuilderMain.AppendFormat("        ([VchType] = {0})", (byte)DSVchTypes.PurchaseOrder);
            strBuilderMain.Append("       ) AND ");
            // Same date choice without the extra parenthesis, since only the outer WHERE is open
            // here.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate) ");
                    break;
                case DSOrderStatus.Due:
                    strBuilderMain.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ) ");
                    break;
            }
            strBuilderMain.Append("ORDER BY");
            strBuilderMain.Append("       Ma.[Name], T3.[Date], T3.[Type], ");
            strBuilderMain.Append("       T3.[NO], T3.[DueDate] ");

            return strBuilderMain.ToString();
        }
    }
}
