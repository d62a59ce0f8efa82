/*
 * Builds SQL Server command text for two jobs: a per-godown stock analysis of one item, and the
 * inserts and lookups for call records kept in Tran1, Tran2 and Tran11, with names joined from
 * Master1. Every method is static, keeps no state and only returns text, so the methods can be
 * called in any order. The caller must bind the named @ parameters before running a command; these
 * include @startDate, @endDate, @executive, @CallNo, @date and the insert values. Values known
 * while building, such as the item code, the unit column and enum codes, are formatted straight
 * into the text. The stock query nests four grouped subqueries inside a main query over Master1,
 * then wraps that in an outer filter on closing stock.
 */
using Zalviria.Data.Store.Enumerations;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        public static string GetGodownStockAnalysis(long itemCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            #region Openings 

            // The year-opening part sums Tran4 quantities for the item per godown, where
            // MasterCode2 is the column joined to the godown code below. It has no date filter, so
            // every Tran4 row of the item counts toward the opening.
            StringBuilder queryWithYearOpening = new StringBuilder();
            queryWithYearOpening.Append("SELECT");
            queryWithYearOpening.Append("       T.[MasterCode1], ");
            queryWithYearOpening.Append("       T.[MasterCode2], ");
            // A unitType of Alt selects column 2 and any other value selects column 1. For
            // example, Alt gives "SUM(T.[D2])". Tran4 is read through D1/D2, while the Tran2
            // subqueries below read Value1/Value2.
            queryWithYearOpening.AppendFormat(" SUM(T.[D{0}]) as [YearOpeningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            // Keywords are appended without a trailing space, and the next fragment supplies the
            // separating space. Dropping the leading blanks would run tokens together, for example
            // "GROUP BYT.[MasterCode1]".
            queryWithYearOpening.Append("FROM");
            queryWithYearOpening.Append("       [Tran4] T ");
            queryWithYearOpening.Append("WHERE");
            queryWithYearOpening.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            queryWithYearOpening.Append("GROUP BY");
            queryWithYearOpening.Append(" T.[MasterCode1], T.[MasterCode2] ");

            #endregion

            #region Runnings

            // This part holds item movements in Tran2 dated before the period. Added to the Tran4
            // figure, it gives the balance at @startDate.
            StringBuilder queryWithYearRunningStock = new StringBuilder();
            queryWithYearRunningStock.Append("SELECT");
            queryWithYearRunningStock.Append("       T.[MasterCode1], ");
            queryWithYearRunningStock.Append("       T.[MasterCode2], ");
            queryWithYearRunningStock.AppendFormat(" SUM(T.[Value{0}]) as [YearRunningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            queryWithYearRunningStock.Append("FROM");
            queryWithYearRunningStock.Append("       [TRAN2] T ");
            queryWithYearRunningStock.Append("WHERE");
            // The RecType filter keeps only item rows of the voucher tables. The enum is cast to
            // short so that its number, not its name, is written into the text.
            queryWithYearRunningStock.AppendFormat(" T.[RecType] = {0} AND ", (short)DSVchRecordType.Item);
            // The strict less-than keeps a movement dated exactly on @startDate out of the
            // opening, so it is counted once, in incoming or outgoing.
            queryWithYearRunningStock.AppendFormat(" T.[Date] < @startDate AND ");
            queryWithYearRunningStock.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            queryWithYearRunningStock.Append("GROUP BY");
            queryWithYearRunningStock.Append(" T.[MasterCode1], T.[MasterCode2] ");

            #endregion

            #region Incoming

            // Incoming covers non-negative movements inside the period. Both bounds are inclusive,
            // so rows dated on @startDate and on @endDate are included.
            StringBuilder queryWithIncoming = new StringBuilder();
            queryWithIncoming.Append("SELECT");
            queryWithIncoming.Append("       T.[MasterCode1], ");
            queryWithIncoming.Append("       T.[MasterCode2], ");
            queryWithIncoming.AppendFormat(" SUM(T.[Value{0}]) as [IncomingStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            queryWithIncoming.Append("FROM");
            queryWithIncoming.Append("       [TRAN2] T ");
            queryWithIncoming.Append("WHERE");
            // The sign of the value decides the direction: >= 0 here and < 0 in the outgoing part.
            // Each Tran2 row in the range therefore lands in exactly one of the two sums, and
            // zero-quantity rows fall harmlessly into incoming.
            queryWithIncoming.AppendFormat(" T.[Value{0}] >= 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
            queryWithIncoming.AppendFormat(" T.[RecType] = {0} AND ", (short)DSVchRecordType.Item);
            queryWithIncoming.AppendFormat(" T.[MasterCode1] = {0} AND ", itemCode);
            queryWithIncoming.AppendFormat(" (T.[Date] >= @startDate AND T.[Date] <= @endDate) ");
            queryWithIncoming.Append("GROUP BY");
            queryWithIncoming.Append(" T.[MasterCode1], T.[MasterCode2] ");

            #endregion

            #region Outgoing

            // Outgoing sums only negative values, so OutgoingStock is negative or missing. That is
            // why the closing figure adds it rather than subtracting it.
            StringBuilder queryWithOutgoing = new StringBuilder();
            queryWithOutgoing.Append("SELECT");
            queryWithOutgoing.Append("       T.[MasterCode1], ");
            queryWithOutgoing.Append("       T.[MasterCode2], ");
            queryWithOutgoing.AppendFormat(" SUM(T.[Value{0}]) as [OutgoingStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            queryWithOutgoing.Append("FROM");
            queryWithOutgoing.Append("       [TRAN2] T ");
            queryWithOutgoing.Append("WHERE");
            queryWithOutgoing.AppendFormat(" T.[Value{0}] < 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
            queryWithOutgoing.AppendFormat(" T.[RecType] = {0} AND ", (short)DSVchRecordType.Item);
            queryWithOutgoing.AppendFormat(" T.[MasterCode1] = {0} AND ", itemCode);
            queryWithOutgoing.AppendFormat(" (T.[Date] >= @startDate AND T.[Date] <= @endDate) ");
            queryWithOutgoing.Append("GROUP BY");
            queryWithOutgoing.Append(" T.[MasterCode1], T.[MasterCode2] ");

            #endregion

            #region Main

            // The main query starts from Master1, so every godown appears even with no movement.
            // The LEFT JOINs keep such godowns, and ISNULL turns their missing sums into 0.0.
            // Example: Tran4 10, earlier movements 5, incoming 8 and outgoing -3 give OpeningStock
            // 15 and ClosingStock 20.
            StringBuilder queryWithMainResult = new StringBuilder();
            queryWithMainResult.Append("SELECT");
            queryWithMainResult.Append("       M1.[Code], ");
            queryWithMainResult.Append("       M1.[Name] as [GodownName], ");
            queryWithMainResult.Append("       ( ");
            queryWithMainResult.Append("          ISNULL(T4.[YearOpeningStock], 0.0) + ");
            queryWithMainResult.Append("          ISNULL(T2.[YearRunningStock], 0.0)   ");
            queryWithMainResult.Append("       ) as [OpeningStock], ");
            // IncomingStock and OutgoingStock are returned without ISNULL. A godown with no
            // movement in the period therefore shows NULL in these two columns, while ClosingStock
            // still treats them as zero.
            queryWithMainResult.Append("       T2I.[IncomingStock], ");
            queryWithMainResult.Append("       T2O.[OutgoingStock], ");
            queryWithMainResult.Append("       ( ");
            queryWithMainResult.Append("          ISNULL(T4.[YearOpeningStock], 0.0) + ");
            queryWithMainResult.Append("          ISNULL(T2.[YearRunningStock], 0.0) +  ");
            queryWithMainResult.Append("          ISNULL(T2I.[IncomingStock],   0.0) + ");
            queryWithMainResult.Append("          ISNULL(T2O.[OutgoingStock],   0.0)   ");
            queryWithMainResult.Append("       ) as [ClosingStock] ");
            queryWithMainResult.Append("FROM");
            queryWithMainResult.Append("       [Master1] M1 ");
            queryWithMainResult.Append("LEFT JOIN");
            // Each subquery is filtered to one MasterCode1 and grouped by MasterCode1 and
            // MasterCode2, so it yields at most one row per godown code. The joins therefore never
            // multiply godown rows. AppendFormat inserts each builder's text through its ToString.
            queryWithMainResult.AppendFormat(" ({0}) T4 ", queryWithYearOpening);
            queryWithMainResult.Append("       ON T4.[MasterCode2] = M1.[Code] ");
            queryWithMainResult.Append("LEFT JOIN");
            queryWithMainResult.AppendFormat(" ({0}) T2 ", queryWithYearRunningStock);
            queryWithMainResult.Append("       ON T2.[MasterCode2] = M1.[Code] ");
            queryWithMainResult.Append("LEFT JOIN");
            queryWithMainResult.AppendFormat(" ({0}) T2I ", queryWithIncoming);
            queryWithMainResult.Append("       ON T2I.[MasterCode2] = M1.[Code] ");
            queryWithMainResult.Append("LEFT JOIN");
            queryWithMainResult.AppendFormat(" ({0}) T2O ", queryWithOutgoing);
            queryWithMainResult.Append("       ON T2O.[MasterCode2] = M1.[Code] ");
            queryWithMainResult.Append("WHERE");
            // Only masters of godown type are kept. The enum is cast to byte so that its numeric
            // code is written.
            queryWithMainResult.AppendFormat(" M1.[MasterType] = {0}  ", (byte)MasterType.Godown);

            // ClosingStock is an alias computed in the SELECT list, and the same SELECT's WHERE
            // cannot refer to it. Wrapping the main query as derived table D lets the outer WHERE
            // filter on it.
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", queryWithMainResult);
            query.Append("WHERE");

            // GreaterThanZero, EqualsToZero and LessThanToZero each add a comparison on
            // ClosingStock. Godowns with no rows at all have a ClosingStock of 0.0, so they match
            // EqualsToZero.
            if(stockQuantity == DSStockQuantity.GreaterThanZero)
            {
                query.Append("       [ClosingStock] > 0 ");
            }
            else if(stockQuantity == DSStockQuantity.EqualsToZero)
            {
                query.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == DSStockQuantity.LessThanToZero)
            {
                query.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                // Any other DSStockQuantity value appends "1 = 1". This keeps every row and still
                // completes the WHERE that was already appended.
                query.Append("       1 = 1 ");
            }
                        
            // The final rows are sorted by godown name. This sort sits on the outer query, because
            // ORDER BY is not allowed inside the derived table.
            query.Append("ORDER BY");
            query.Append("       [GodownName] ");

            #endregion

            return query.ToString();
        }
        public static string InsertContactmasterIntoTran1()
        {
            StringBuilder query = new StringBuilder();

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
        public static string InsertContactmasterIntoTran2()
        {
            StringBuilder query = new StringBuilder();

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
        public static string InsertContactmasterIntoTran11()
        {
            StringBuilder query = new StringBuilder();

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
        public static string InsertContactAllcationIntoTran1()
        {
            StringBuilder query = new StringBuilder();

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
        public static string InsertContactAllcationIntoTran11()
        {
            StringBuilder query = new StringBuilder();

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
        public static string ListOfCallReceipts()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T11.[VCHNO] as [VoucherNo] , ");
            query.Append("       T11.[TranType], ");
            query.Append("       Mcp.[Name] as [ContactOrPartyName], ");
            query.Append("       T11.[DATE] ,");
            query.Append("       T11.[Date1], ");
            query.Append("       T11.[mastercode1] as [ContactOrPartyCode] , ");
            query.Append("       T2.[MasterCode1] as [itemCode], ");
            query.Append("       T11.[cm3] as [ExecutiveCode] , ");
            query.Append("       Me.[Name] as [ExecutiveName],");
            query.Append("       T11.[I1], ");
            query.Append("       T11.[cm4], ");
            query.Append("       T11.[CM1], ");
            query.Append("       T11.[MASTERCODE2] AS [NextActionCode], ");
            query.Append("       M1.[Name] as [NextActionName],");
            query.Append("       T11.[DATE2], ");
            query.Append("       T11.[DATE3], ");
            query.Append("       T11.[M1], ");
            query.Append("       T11.[M2], ");
            query.Append("       T11.[C2], ");
            query.Append("       T11.[VCHTYPE], ");
            query.Append("       T11.[VCHCODE] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            // The INNER JOIN to Tran2 on VchCode drops receipts whose voucher has no Tran2 row. It
            // also repeats a receipt once for each Tran2 row of its voucher, giving one row per
            // itemCode.
            query.Append("INNER JOIN");
            query.Append("       [Tran2] as [T2] ");
            query.Append("       ON T2.[VCHCODE] = T11.[VchCode] ");
            query.Append("Left JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T11.[MasterCode2] ");
            query.Append("Left JOIN");
            query.Append("       [Master1] Me ");
            query.Append("       ON Me.[Code] = T11.[cm3] ");
            query.Append("Left JOIN");
            query.Append("       [Master1] Mcp ");
            query.Append("       ON Mcp.[Code] = T11.[MasterCode1] ");
            query.Append("WHERE");
            // VchType is compared with the CallRegister code and RecType with the CallReports
            // code. Both codes are cast to byte, so their numbers are written into the text.
            query.AppendFormat(" T11.[vchtype] = {0} AND ", (byte)VoucherType.CallRegister);
            query.AppendFormat(" T11.[RecType] = {0} AND ", (byte)VoucherType.CallReports);
            query.Append("       (T11.[DATE] <= @endDate and T11.[Date] >= @startDate) AND ");
            query.Append("        (T11.[cm3]= @executive)  ");
            query.Append("ORDER BY ");
            query.Append("       T11.[DATE], T11.[VCHCODE] ");

            return query.ToString();
        }
        /// <summary>
        /// Lists call allocation rows for one executive in the date range, with the names of the
        /// next action, substatus and executive. The contact or party name comes from a correlated
        /// subquery, matched through the call number C1.
        /// </summary>
        public static string ListOfCallAllocations()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T11.[VCHNO] as VoucherNo, ");
            query.Append("       T11.[TranType], ");
            // For each outer row, the subquery picks the Tran11 register row with the same C1. It
            // returns a supplier name when the outer TranType is 1 and a customer name when it is
            // 2, or NULL otherwise. It must produce at most one row per C1, because SQL Server
            // raises an error when a scalar subquery returns more.
            query.Append("(select");
            query.Append("       (CASE T11.[TranType]  ");
            query.AppendFormat(" WHEN 1 THEN (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0})", (byte)MasterType.Supplier);
            query.AppendFormat(" WHEN 2 THEN (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0})", (byte)MasterType.Customer);
            query.Append("       else null END ) from Tran11 ");
            query.Append("WHERE");
            query.AppendFormat(" [vchtype] = {0} AND [RecType] = {1} and ", (byte)VoucherType.CallRegister, (byte)VoucherType.CallReports);
            query.Append("       c1=T11.C1 ) as [ContactOrPartyName], ");
            query.Append("       T11.[C1] as [CallNo] , ");
            query.Append("       T11.[VCHCODE] as [VoucherCode], ");
            query.Append("       T11.[cm4] as [SubstatusCode], ");
            query.Append("       Mna.[Name] as [NextActionName],");
            query.Append("       Msn.[Name] as [SubstatusName],");
            query.Append("       Men.[Name] as [ExecutiveName],");
            query.Append("       T11.[MASTERCODE2] as [NextActionCode] , ");
            query.Append("       T11.[DATE], ");
            query.Append("       T11.[DATE1], ");
            query.Append("       T11.[DATE2], ");
            query.Append("       T11.[DATE3], ");
            query.Append("       T11.[cm3] as [ExecutiveCode] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            // These are INNER JOINs, unlike those in ListOfCallReceipts. A row whose next-action,
            // substatus or executive code has no Master1 row is left out of the list.
            query.Append("INNER JOIN");
            query.Append("       [Master1] Mna ");
            query.Append("       ON Mna.[Code] = T11.[MasterCode2] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] Msn ");
            query.Append("       ON Msn.Code=T11.CM4 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] Men ");
            query.Append("       ON Men.[Code] = T11.[CM3] ");
            query.Append("WHERE");
            // Both VchType and RecType are compared with the CallReports code here.
            query.AppendFormat(" T11.[vchtype] = {0} AND ", (byte)VoucherType.CallReports);
            query.AppendFormat(" T11.[RecType] = {0} AND ", (byte)VoucherType.CallReports);
            query.Append("       (T11.[DATE] <= @endDate and T11.[Date] >= @startDate) AND ");
            query.Append("        (T11.[cm3]= @executive) ");
            query.Append("ORDER BY ");
            // After date and voucher code, the rows are ordered by srno, so the lines of one
            // voucher keep their sequence.
            query.Append("       T11.[DATE], T11.[VCHCODE],T11.[srno] ");

            return query.ToString();
        }
        public static string ListOfCallReports()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T11.[DATE] ,");
            query.Append("       T11.[Date1], ");
            query.Append("       T11.[VCHNO], ");
            query.Append("       T11.[C1], ");
            query.Append("       T11.[M1], ");
            query.Append("       T11.[I1], ");
            query.Append("       T11.[CM1], ");
            query.Append("       T11.[Cm4], ");
            query.Append("       T11.[VCHCODE], ");
            query.Append("       T11.[trantype], ");
            query.Append("       T11.[C2] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            query.Append("WHERE");
            query.Append("       T11.[vchtype] = @vchtype AND ");
            query.Append("       (T11.[DATE] <=@endDate and T11.[Date] >=@startDate) ");
            query.Append("ORDER BY ");
            query.Append("       T11.[DATE], T11.[VCHCODE],T11.[VCHNO] ");
            return query.ToString();
        }
        /// <summary>
        /// Uses the same columns, name subquery and inner joins as ListOfCallAllocations. The WHERE
        /// clause is wider on voucher and record type and narrower on status, so it returns only
        /// allocations still open for the executive.
        /// </summary>
        public static string ListOfPendingCallAllocations()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T11.[VCHNO] as VoucherNo, ");
            query.Append("       T11.[TranType], ");
            query.Append("(select");
            query.Append("       (CASE T11.[TranType]  ");
            query.AppendFormat(" WHEN 1 THEN (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0})", (byte)MasterType.Supplier);
            query.AppendFormat(" WHEN 2 THEN (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0})", (byte)MasterType.Customer);
            query.Append("       else null END ) from Tran11 ");
            query.Append("WHERE");
            query.AppendFormat(" [vchtype] = {0} AND [RecType] = {1} and ", (byte)VoucherType.CallRegister, (byte)VoucherType.CallReports);
            query.Append("       c1=T11.C1 ) as [ContactOrPartyName], ");
            query.Append("       T11.[C1] as [CallNo] , ");
            query.Append("       T11.[VCHCODE] as [VoucherCode], ");
            query.Append("       T11.[cm4] as [SubstatusCode], ");
            query.Append("       Mna.[Name] as [NextActionName],");
            query.Append("       Msn.[Name] as [SubstatusName],");
            query.Append("       Men.[Name] as [ExecutiveName],");
            query.Append("       T11.[MASTERCODE2] as [NextActionCode] , ");
            query.Append("       T11.[DATE], ");
            query.Append("       T11.[DATE1], ");
            query.Append("       T11.[DATE2], ");
            query.Append("       T11.[DATE3], ");
            query.Append("       T11.[cm3] as [ExecutiveCode] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] Mna ");
            query.Append("       ON Mna.[Code] = T11.[MasterCode2] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] Msn ");
            query.Append("       ON Msn.Code=T11.CM4 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] Men ");
            query.Append("       ON Men.[Code] = T11.[CM3] ");
            query.Append("WHERE");
            // A row qualifies when its VchType is the CallReports code, or when VchType is 1 and
            // I2 holds the CallReports code. The same formatted number fills both {0} slots.
            query.AppendFormat(" (T11.[vchtype] = {0} OR (T11.VCHTYPE = 1 AND T11.I2 = {0})) AND ", (byte)VoucherType.CallReports);
            query.Append("       (T11.[DATE] <= @endDate and T11.[Date] >= @startDate) AND ");
            // RecType may be either the CallReports code or the literal 31.
            query.AppendFormat(" (T11.RECTYPE = {0} OR T11.RECTYPE = 31 ) and  ", (byte)VoucherType.CallReports);
            query.Append("       (T11.[cm3]= @executive) and ");
            // Only rows with I1 = 0 are kept, and only if their call number C1 is absent from the
            // C1 values of Campaign-type rows with I1 = 1. If that inner list ever contains a NULL
            // C1, NOT IN is never true and no rows come back.
            query.Append("       T11.[i1] = 0  AND T11.C1 ");
            query.Append("NOT in ");
            query.Append("(SELECT");
            // Campaign is cast to short here, while the other codes are cast to byte. Either cast
            // formats as the same digits.
            query.AppendFormat("  C1 FROM TRAN11 WHERE I1 = 1 AND  VCHTYPE = {0}) ",(short)VoucherType.Campaign);
            query.Append("ORDER BY ");
            query.Append("       T11.[DATE], T11.[VCHCODE],T11.[srno] ");

            return query.ToString();
        }
        public static string GetCreationCallInfo()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       T11.[DATE] as [CreationDate] ,");
            query.Append("       T11.[M1] as [ReceiptRemark], ");
            query.Append("       T11.[M2] as [ActionRemark], ");
            query.Append("       M1.[Name] as [ContactOrPartyName],");
            query.Append("       T11.[Date1] as [CreationTime], ");
            query.Append("       T11.[MasterCode1] as [ContactOrPartyCode], ");
            query.Append("       T11.[VchSeriesCode] as [SeriesCode], ");
            query.Append("       Ms.[Name] as [SeriesName] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T11.[MasterCode1] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] Ms ");
            query.Append("       ON Ms.[Code] = T11.[VchSeriesCode] ");
            query.Append("WHERE");
            query.AppendFormat(" ( T11.VCHTYPE = {0} OR T11.VCHTYPE = 1  ) AND ", (byte)VoucherType.CallRegister);
            query.Append("       T11.[VCHNO] = @CallNo AND T11.[DATE] <=@date ");
            query.Append("ORDER BY ");
            query.Append("       T11.DATE , T11.VCHCODE ");

            return query.ToString();
        }
        public static string GetNextActionCallInfo()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       TOP 1  T11.[vchcode], ");
            query.Append("       T11.[MasterCode2] AS [NextActionCode], ");
            query.Append("       M1.[Name] as [NextActionName],");
            query.Append("       T11.[DATE2] AS [NextActionDate], ");
            query.Append("       T11.[Date3] as [NextActionTime] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T11.[MasterCode2] ");
            query.Append("WHERE");
            query.Append("      ( T11.RECTYPE = 30 or t11.rectype = 31  ) AND ");
            query.Append("      (T11.VCHTYPE = 30 or t11.vchtype = 32 ) AND ");
            query.Append("      T11.C1 = @CallNo AND T11.DATE <= @date ");
            query.Append("ORDER BY ");
            query.Append("      T11.[vchcode] Desc ");

            return query.ToString();
        }
        public static string GetAllocatedCallInfo()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       TOP 1  T11.[date] AS [Allocationdate] , ");
            query.Append("       T11.[mastercode1] AS [ExecutiveCode], ");
            query.Append("       M1.[Name] as [ExecutiveName],");
            query.Append("       T11.[date1] as [AllocationTime] ");
            query.Append("FROM");
            query.Append("       [TRAN11] AS [T11] ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T11.[MasterCode1] ");
            query.Append("WHERE");
            // Two record shapes qualify: RecType 30 with VchType 30, or RecType 31 with I2 equal
            // to 30. The inner parentheses keep the OR from escaping the AND that follows.
            query.Append("      (( T11.[RECTYPE] = 30 and T11.[vchtype] = 30 ) or ");
            query.Append("      (T11.[rectype] = 31 and t11.[i2] = 30   )) AND");
            query.Append("      T11.[C1] = @CallNo AND T11.[DATE] <= @date ");
            query.Append("ORDER BY ");
            query.Append("      T11.[date] desc ,t11.[vchcode] desc ");

            return query.ToString();
        }
        public static string InsertCallReportsIntoTran11()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran11] ( ");
            query.Append("       [VchCode], ");
            query.Append("       [RecType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [SrNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [Date], ");
            query.Append("       [Date1], ");
            query.Append("       [Date2], ");
            query.Append("       [Date3], ");
            query.Append("       [Date4], ");
            query.Append("       [Date5], ");
            query.Append("       [CM1], ");
            query.Append("       [CM2], ");
            query.Append("       [CM3], ");
            query.Append("       [SHORTNAR],");
            query.Append("       [TranType], ");
            query.Append("       [C1], ");
            query.Append("       [I1], ");
            query.Append("       [CM4], ");
            query.Append("       [CM5], ");
            query.Append("       [M1], ");
            query.Append("       [M2], ");
            query.Append("       [C2]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @recType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @srNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @creationDate, ");
            query.Append("       @creationTime, ");
            query.Append("       @actionDate, ");
            query.Append("       @actionTime, ");
            query.Append("       @currentDate, ");
            query.Append("       @currentTime, ");
            query.Append("       @cm1, ");
            query.Append("       @cm2, ");
            query.Append("       @cm3, ");
            query.Append("       @shortnarration, ");
            query.Append("       @trantype, ");
            query.Append("       @c1, ");
            query.Append("       @i1, ");
            query.Append("       @cm4, ");
            query.Append("       @cm5, ");
            query.Append("       @m1, ");
            query.Append("       @m2, ");
            query.Append("       @c2) ");

            return query.ToString();
        }
        public static string InsertCallReportsIntoTran1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran1] ( ");
            query.Append("       [CreationTime], ");
            query.Append("       [VchCode], ");
            query.Append("       [Stamp], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [Date], ");
            query.Append("       [StockUpdationDate], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [Cancelled], ");
            query.Append("       [TranType], ");
            query.Append("       [CM2], ");
            query.Append("       [C1], ");
            query.Append("       [CM3]) ");
            query.Append(" VALUES ( ");
            query.Append("       @creationTime, ");
            query.Append("       @vchCode, ");
            query.Append("       @stamp, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @creationDate, ");
            query.Append("       @stockUpdationDate, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @masterCode2, ");
            query.Append("       @cancelled, ");
            query.Append("       @trantype, ");
            query.Append("       @cm2, ");
            query.Append("       @c1, ");
            query.Append("       @cm3) ");

            return query.ToString();
        }

    }
}
