/*
 * Builds Access SQL text for stock and order reports and returns it as a string for the caller to
 * run. The stock methods first build grouped per-item subqueries in separate StringBuilders. They
 * then embed those subqueries as LEFT JOINed derived tables against the Master1 item rows, and
 * finally wrap the result to filter and sort it. The order methods pick order rows from Tran3 for
 * one account or for all accounts and work out balances per RefCode. Calls share no state. The
 * caller must supply each @-named placeholder the returned text uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    partial class QueryHelperForAccess
    {
        public static String StockStatusReport(IList<long> itemCode, long godownCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            // Opening quantity per item from Tran4. The column suffix follows unitType: Alt reads
            // D2 and any other value reads D1. There is no date condition, so every Tran4 row of
            // the item is added, and of the godown too when one is given.
            StringBuilder sbfOpeningStock = new StringBuilder();
            sbfOpeningStock.Append("SELECT");
            sbfOpeningStock.Append("       T.[MasterCode1], ");
            sbfOpeningStock.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfOpeningStock.Append("FROM");
            sbfOpeningStock.Append("       [Tran4] T ");
            // A godownCode of 0 or less adds no filter, so the quantities of all godowns are added
            // together. WHERE is written only inside this branch because this subquery has no
            // other condition.
            if (godownCode > 0)
            {
                sbfOpeningStock.Append("WHERE");
                sbfOpeningStock.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }
            sbfOpeningStock.Append("GROUP BY");
            sbfOpeningStock.Append("       T.[MasterCode1] ");

            // Per-item sum of TRAN2 stock-entry quantities. The sum is signed, so rows with
            // negative values lower the total.
            StringBuilder sbfRunningStock = new StringBuilder();
            sbfRunningStock.Append("SELECT");
            sbfRunningStock.Append("       T.[MasterCode1], ");
            sbfRunningStock.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfRunningStock.Append("FROM");
            sbfRunningStock.Append("       [TRAN2] T ");
            // WHERE is always present here because the RecType test is unconditional. Each
            // optional condition ends in AND so that the date test closes the clause. For example,
            // godown 3 gives "RecType = n AND MasterCode2 = 3 AND Date <= ...".
            sbfRunningStock.Append("WHERE");
            sbfRunningStock.AppendFormat(" T.[RecType] = {0} AND ", (short)DSTran2RecType.StockEntries);
            if (godownCode > 0) sbfRunningStock.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            // The test uses <=, so movements dated on the status date itself are counted.
            sbfRunningStock.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            sbfRunningStock.Append("GROUP BY");
            sbfRunningStock.Append("       T.[MasterCode1] ");

            // Item rows come from Master1. Master1 is joined twice more under other aliases to
            // look up the unit name and the group name.
            StringBuilder sbfStockReport = new StringBuilder();
            sbfStockReport.Append("SELECT");
            sbfStockReport.Append("       M1.[Code] as [ItemCode], ");
            sbfStockReport.Append("       M1.[Name] as [ItemName], ");
            sbfStockReport.Append("       MU.[Name] as [UnitName], ");
            sbfStockReport.Append("       MG.[Name] as [GroupName], ");
            sbfStockReport.Append("       T4.[OpeningStock], ");
            // ISNULL turns a missing subquery value into 0. For example, opening 10 with no
            // movements gives 10 + 0 = 10, and opening 10 with movements of -3 gives 7.
            sbfStockReport.Append("       ( ");
            sbfStockReport.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            sbfStockReport.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            sbfStockReport.Append("       ) as [ClosingStock] ");
            sbfStockReport.Append("FROM");
            // Access needs nested joins in parentheses. Three are opened here, and one closes
            // after each join except the last.
            sbfStockReport.Append(" ((( ");
            sbfStockReport.Append("       [Master1] M1 ");
            sbfStockReport.Append("INNER JOIN");
            sbfStockReport.Append("       [Master1] MU ");
            // These are INNER JOINs, so an item without a matching unit row (CM1 or CM2, following
            // unitType) or group row is left out of the report.
            sbfStockReport.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("INNER JOIN");
            sbfStockReport.Append("       [Master1] MG ");
            sbfStockReport.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            sbfStockReport.Append(" ) ");
            // The LEFT JOINs keep items that have no Tran4 or TRAN2 rows. For such an item the
            // OpeningStock column is null, but ClosingStock is 0.
            sbfStockReport.Append("LEFT JOIN");
            // AppendFormat writes the builder's current text, so the subquery must be complete
            // before this call.
            sbfStockReport.AppendFormat(" ({0}) T4 ", sbfOpeningStock);
            sbfStockReport.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("LEFT JOIN");
            sbfStockReport.AppendFormat(" ({0}) T2 ", sbfRunningStock);
            sbfStockReport.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sbfStockReport.Append("WHERE");
            // Only stock-item master rows with B21 = 0 are listed. The trailing AND is written
            // only when the IN list follows it.
            sbfStockReport.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)DSMasterType.StockItems);
            // A null or empty list selects all items. A list of 5 and 9 produces "M1.[Code] IN
            // (5,9)".
            if (itemCode != null && itemCode.Count > 0)
            {
                sbfStockReport.Append("       M1.[B21] = 0 AND ");
                sbfStockReport.AppendFormat(" M1.[Code] IN ({0}) ", String.Join(",", itemCode));
            }
            else sbfStockReport.Append("       M1.[B21] = 0 ");

            // The wrapper exists because ClosingStock is an alias of a computed column and cannot
            // be named in the WHERE of the same SELECT.
            StringBuilder sbfStockReportAll = new StringBuilder();
            sbfStockReportAll.Append("SELECT");
            sbfStockReportAll.Append("       * ");
            sbfStockReportAll.Append("FROM");
            sbfStockReportAll.AppendFormat(" ({0}) as D ", sbfStockReport);
            sbfStockReportAll.Append("WHERE");
            // Any other stockQuantity value writes "1 = 1". This keeps the WHERE valid while
            // filtering nothing.
            if (stockQuantity == DSStockQuantity.GreaterThanZero) sbfStockReportAll.Append("       [ClosingStock] > 0 ");
            else if (stockQuantity == DSStockQuantity.EqualsToZero) sbfStockReportAll.Append("       [ClosingStock] = 0 ");
            else if (stockQuantity == DSStockQuantity.LessThanToZero) sbfStockReportAll.Append("       [ClosingStock] < 0 ");
            else sbfStockReportAll.Append("       1 = 1 ");
            sbfStockReportAll.Append("ORDER BY");
            sbfStockReportAll.Append("       [GroupName], [ItemName] ");
            return sbfStockReportAll.ToString();
        }

        public static String StockAnalysisReport(IList<long> itemCode, long godownCode, DSUnitType unitType)
        {
            // This is built the same way as the opening subquery of StockStatusReport: Tran4
            // summed per item, with an optional godown filter.
            StringBuilder sbfYearOpeningStock = new StringBuilder();
            sbfYearOpeningStock.Append("SELECT");
            sbfYearOpeningStock.Append("       T.[MasterCode1], ");
            sbfYearOpeningStock.AppendFormat(" SUM(T.[D{0}]) as [YearOpeningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfYearOpeningStock.Append("FROM");
            sbfYearOpeningStock.Append("       [Tran4] T ");
            if (godownCode > 0)
            {
                sbfYearOpeningStock.Append("WHERE");
                sbfYearOpeningStock.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }
            sbfYearOpeningStock.Append("GROUP BY");
            sbfYearOpeningStock.Append("       T.[MasterCode1] ");

            // The test is strictly before @startDate. A movement dated on the start date therefore
            // falls in the incoming or outgoing sums rather than in the opening.
            StringBuilder sbfYearRunningStock = new StringBuilder();
            sbfYearRunningStock.Append("SELECT");
            sbfYearRunningStock.Append("       T.[MasterCode1], ");
            sbfYearRunningStock.AppendFormat(" SUM(T.[Value{0}]) as [YearRunningStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfYearRunningStock.Append("FROM");
            sbfYearRunningStock.Append("       [TRAN2] T ");
            sbfYearRunningStock.Append("WHERE");
            sbfYearRunningStock.AppendFormat(" T.[RecType] = {0} AND ", (short)DSTran2RecType.StockEntries);
            if (godownCode > 0) sbfYearRunningStock.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            sbfYearRunningStock.AppendFormat(" T.[Date] < DATEVALUE(@startDate) ");
            sbfYearRunningStock.Append("GROUP BY");
            sbfYearRunningStock.Append("       T.[MasterCode1] ");

            // Rows whose quantity is 0 or more count as incoming, and rows below 0 as outgoing.
            // Each stock-entry row in the period therefore lands in exactly one of the two sums.
            StringBuilder sbfIncomingStock = new StringBuilder();
            sbfIncomingStock.Append("SELECT");
            sbfIncomingStock.Append("       T.[MasterCode1], ");
            sbfIncomingStock.AppendFormat(" SUM(T.[Value{0}]) as [IncomingStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfIncomingStock.Append("FROM");
            sbfIncomingStock.Append("       [TRAN2] T ");
            sbfIncomingStock.Append("WHERE");
            sbfIncomingStock.AppendFormat(" T.[Value{0}] >= 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfIncomingStock.AppendFormat(" T.[RecType] = {0} AND ", (short)DSTran2RecType.StockEntries);
            if (godownCode > 0) sbfIncomingStock.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            sbfIncomingStock.AppendFormat(" (T.[Date] >= DATEVALUE(@startDate) AND T.[Date] <= DATEVALUE(@endDate)) ");
            sbfIncomingStock.Append("GROUP BY");
            sbfIncomingStock.Append("       T.[MasterCode1] ");

            // Only negative quantities are summed here, so OutgoingStock is below 0. Adding it to
            // the closing figure lowers that figure.
            StringBuilder sbfOutgoingStock = new StringBuilder();
            sbfOutgoingStock.Append("SELECT");
            sbfOutgoingStock.Append("       T.[MasterCode1], ");
            sbfOutgoingStock.AppendFormat(" SUM(T.[Value{0}]) as [OutgoingStock] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfOutgoingStock.Append("FROM");
            sbfOutgoingStock.Append("       [TRAN2] T ");
            sbfOutgoingStock.Append("WHERE");
            sbfOutgoingStock.AppendFormat(" T.[Value{0}] < 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfOutgoingStock.AppendFormat(" T.[RecType] = {0} AND ", (short)DSTran2RecType.StockEntries);
            if (godownCode > 0) sbfOutgoingStock.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            sbfOutgoingStock.AppendFormat(" (T.[Date] >= DATEVALUE(@startDate) AND T.[Date] <= DATEVALUE(@endDate)) ");
            sbfOutgoingStock.Append("GROUP BY");
            sbfOutgoingStock.Append("       T.[MasterCode1] ");

            StringBuilder sbfStockReport = new StringBuilder();
            sbfStockReport.Append("SELECT");
            sbfStockReport.Append("       M1.[Code] as [ItemCode], ");
            sbfStockReport.Append("       M1.[Name] as [ItemName], ");
            sbfStockReport.Append("       MU.[Name] as [UnitName], ");
            sbfStockReport.Append("       MG.[Name] as [GroupName], ");
            // The opening for the period is the Tran4 quantity plus the movements before
            // @startDate, with missing values taken as 0.
            sbfStockReport.Append("       ( ");
            sbfStockReport.Append("          IIF(ISNULL(T4.[YearOpeningStock]),   0.0, T4.[YearOpeningStock]) + ");
            sbfStockReport.Append("          IIF(ISNULL(T2.[YearRunningStock]),   0.0, T2.[YearRunningStock])   ");
            sbfStockReport.Append("       ) as [OpeningStock], ");
            // These columns stay null for items with no movement in the period, while the closing
            // calculation treats them as 0.
            sbfStockReport.Append("       T2I.[IncomingStock], ");
            sbfStockReport.Append("       T2O.[OutgoingStock], ");
            // For example, YearOpening 50 and YearRunning 5 give Opening 55. Incoming 20 and
            // Outgoing -12 then give Closing 55 + 20 - 12 = 63.
            sbfStockReport.Append("       ( ");
            sbfStockReport.Append("          IIF(ISNULL(T4.[YearOpeningStock]),   0.0, T4.[YearOpeningStock]) + ");
            sbfStockReport.Append("          IIF(ISNULL(T2.[YearRunningStock]),   0.0, T2.[YearRunningStock]) + ");
            sbfStockReport.Append("          IIF(ISNULL(T2I.[IncomingStock]),     0.0, T2I.[IncomingStock]  ) + ");
            sbfStockReport.Append("          IIF(ISNULL(T2O.[OutgoingStock]),     0.0, T2O.[OutgoingStock]  )   ");
            sbfStockReport.Append("       ) as [ClosingStock] ");
            sbfStockReport.Append("FROM");
            // There are six joins, and the five parentheses close after each join except the last,
            // as Access requires.
            sbfStockReport.Append(" ((((( ");
            sbfStockReport.Append("       [Master1] M1 ");
            sbfStockReport.Append("INNER JOIN");
            sbfStockReport.Append("       [Master1] MU ");
            sbfStockReport.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("INNER JOIN");
            sbfStockReport.Append("       [Master1] MG ");
            sbfStockReport.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("LEFT JOIN");
            sbfStockReport.AppendFormat(" ({0}) T4 ", sbfYearOpeningStock);
            sbfStockReport.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("LEFT JOIN");
            sbfStockReport.AppendFormat(" ({0}) T2 ", sbfYearRunningStock);
            sbfStockReport.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("LEFT JOIN");
            sbfStockReport.AppendFormat(" ({0}) T2I ", sbfIncomingStock);
            sbfStockReport.Append("       ON T2I.[MasterCode1] = M1.[Code] ");
            sbfStockReport.Append(" ) ");
            sbfStockReport.Append("LEFT JOIN");
            sbfStockReport.AppendFormat(" ({0}) T2O ", sbfOutgoingStock);
            sbfStockReport.Append("       ON T2O.[MasterCode1] = M1.[Code] ");
            sbfStockReport.Append("WHERE");
            sbfStockReport.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)DSMasterType.StockItems);
            if (itemCode != null && itemCode.Count > 0)
            {
                sbfStockReport.Append("       M1.[B21] = 0 AND ");
                sbfStockReport.AppendFormat(" M1.[Code] IN ({0}) ", String.Join(",", itemCode));
            }
            else sbfStockReport.Append("       M1.[B21] = 0 ");

            // The wrapper only sorts. Unlike StockStatusReport, no closing-quantity filter is
            // applied.
            StringBuilder sbfStockReportAll = new StringBuilder();
            sbfStockReportAll.Append("SELECT");
            sbfStockReportAll.Append("       * ");
            sbfStockReportAll.Append("FROM");
            sbfStockReportAll.AppendFormat(" ({0}) as D ", sbfStockReport);
            sbfStockReportAll.Append("ORDER BY");
            sbfStockReportAll.Append("       [GroupName], [ItemName] ");
            return sbfStockReportAll.ToString();
        }


        public static String StockLedgerReport(DSUnitType unitType)
        {
            StringBuilder sbfStockledger = new StringBuilder();
            sbfStockledger.Append("SELECT");
            sbfStockledger.Append("       [Date], ");
            sbfStockledger.Append("       [VchCode] as [Code] , ");
            sbfStockledger.Append("       [VchType] as [Type], ");
            sbfStockledger.Append("       [VchNo] as [Number], ");
            sbfStockledger.AppendFormat(" [Value{0}]  as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfStockledger.Append("       [Value3]  as [Amount] ");
            sbfStockledger.Append("FROM");
            sbfStockledger.Append("       [TRAN2] ");
            sbfStockledger.Append("WHERE");
            sbfStockledger.AppendFormat(" [RecType] = {0} AND ", (short)DSTran2RecType.StockEntries);
            sbfStockledger.Append("       [MasterCode2] = @godownCode AND ");
            sbfStockledger.Append("       [MasterCode1] = @itemCode AND ");
            sbfStockledger.Append("       ([Date] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
            // Sorting by date, then the voucher fields, then SrNo keeps the lines of one voucher
            // together.
            sbfStockledger.Append("ORDER BY");
            sbfStockledger.Append("       [Date], [VchType], [VchNo], [VchCode], [SrNo] ");
            return sbfStockledger.ToString();
        }

        public static String PendingSaleOrdersForSpecificAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder sbfPndSales = new StringBuilder();
            sbfPndSales.Append("SELECT");
            sbfPndSales.Append("       T3.[Date], ");
            sbfPndSales.Append("       T3.[VchType] as [Type], ");
            sbfPndSales.Append("       T3.[VchCode] as [Code], ");
            sbfPndSales.Append("       T3.[DueDate], ");
            sbfPndSales.Append("       T3.[RefCode], ");
            sbfPndSales.Append("       LTRIM(T3.[No]) as [RefNo], ");
            sbfPndSales.Append("       MA.[Code] as [AccountCode], ");
            sbfPndSales.Append("       MA.[Name] as [AccountName], ");
            sbfPndSales.AppendFormat(" T3.[VALUE{0}] as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndSales.Append("       T3.[VALUE3] as [Price], ");
            // For example, a quantity of 4 at price 25 gives an Amount of 100. With Alt the
            // quantity comes from VALUE2 while the price is still VALUE3.
            sbfPndSales.AppendFormat(" (T3.[VALUE{0}] * T3.[VALUE3]) as [Amount], ", unitType == DSUnitType.Alt ? 2 : 1);
            // These are per-RefCode totals, so every line sharing a RefCode shows the same pending
            // figures.
            sbfPndSales.Append("       BL.[PendingQuantity], ");
            sbfPndSales.Append("       BL.[PendingAmount], ");
            sbfPndSales.Append("       M1.[Name] as [ItemName] , ");
            // The unit name follows unitType, as the quantity does: CM1 for main, CM2 for alt.
            sbfPndSales.AppendFormat("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM{0}) AS UnitName ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndSales.Append("FROM");
            sbfPndSales.Append(" (( ");
            sbfPndSales.Append("       [Tran3] T3 ");
            sbfPndSales.Append("INNER JOIN");
            sbfPndSales.Append("       [MASTER1] M1 ");
            sbfPndSales.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
            sbfPndSales.Append(" ) ");
            sbfPndSales.Append("INNER JOIN");
            sbfPndSales.Append("       [MASTER1] MA ");
            sbfPndSales.Append("       ON MA.[CODE]=T3.[MasterCode2] ");
            sbfPndSales.Append(" ) ");
            // BL first collects the RefCodes of the qualifying order rows. It then sums every
            // Tran3 row carrying one of those RefCodes, without a RecType or account test, so
            // other rows with the same RefCode are netted in. For example, rows of 10 and -4 give
            // PendingQuantity 6.
            sbfPndSales.Append("INNER JOIN");
            sbfPndSales.Append("(SELECT");
            sbfPndSales.Append("       [REFCODE], ");
            sbfPndSales.AppendFormat(" SUM(VALUE{0}) as [PendingQuantity],", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndSales.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndSales.Append("FROM");
            sbfPndSales.Append("       [Tran3] ");
            sbfPndSales.Append("WHERE");
            sbfPndSales.Append("       [REFCODE] IN ");
            sbfPndSales.Append("(SELECT ");
            sbfPndSales.Append("       [REFCODE] ");
            sbfPndSales.Append("FROM");
            sbfPndSales.Append("       [Tran3] ");
            sbfPndSales.Append("WHERE");
            // A qualifying row has RecType 4, Method 1, the given account, and one of three forms:
            // VchType 1 with VchCode -1200, the sales-order voucher type with VchCode -1200, or
            // the sales-order transaction type alone.
            sbfPndSales.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            sbfPndSales.Append("       [MasterCode2] = @accountCode AND ");
            sbfPndSales.Append("       (");
            sbfPndSales.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
            sbfPndSales.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", (byte)DSVoucherType.SalesOrder);
            sbfPndSales.AppendFormat("        ([VchType] = {0})", (byte)DSTransactionType.SalesOrder);
            sbfPndSales.Append("       ) AND ");
            // The text for each case ends with the parenthesis that closes the IN subquery. Only
            // Pending and Due are handled.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndSales.Append("       [DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");//Pending
                    break;
                case DSOrderStatus.Due:
                    sbfPndSales.Append("       [DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate) and [DueDate]<=DATEVALUE(@statusDate) ) ");//Due
                    break;
            }

            sbfPndSales.Append("GROUP BY");
            sbfPndSales.Append("       [RefCode] ");
            // The HAVING test keeps only RefCodes whose VALUE1 total is not zero, and it reads
            // VALUE1 whatever unitType is. Rows of 10 and -10 give 0, so that RefCode is dropped.
            sbfPndSales.Append("HAVING");
            sbfPndSales.Append("       SUM(VALUE1)<>0) AS BL ");
            sbfPndSales.Append("       ON BL.[RefCode]=T3.[RefCode] ");
            // The outer WHERE repeats the inner conditions. This lists only the account's own
            // order rows, not the other rows that share their RefCodes.
            sbfPndSales.Append("WHERE");
            sbfPndSales.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            sbfPndSales.Append("       [MasterCode2] = @accountCode AND ");
            sbfPndSales.Append("       (");
            sbfPndSales.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
            sbfPndSales.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", (byte)DSVoucherType.SalesOrder);
            sbfPndSales.AppendFormat("        ([VchType] = {0})", (byte)DSTransactionType.SalesOrder);
            sbfPndSales.Append("       ) AND ");
            // Due also requires a DueDate on or before @statusDate. The inner and outer text
            // match, so the listed lines and the balances cover the same orders.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndSales.Append("       ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
                    break;
                case DSOrderStatus.Due:
                    sbfPndSales.Append("       ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate) and [DueDate]<=DATEVALUE(@statusDate) ) ");

                    break;
            }
            sbfPndSales.Append("ORDER BY");
            sbfPndSales.Append("       MA.[Name], T3.[Date], T3.[Type], ");
            sbfPndSales.Append("       T3.[NO], T3.[DueDate] ");
            return sbfPndSales.ToString();
        }

        /// <summary>
        /// Gives one row per account, with the summed quantity and amount of Tran3 rows linked by
        /// RefCode to qualifying sales-order rows. Accounts whose VALUE1 total is zero are left
        /// out.
        /// </summary>
        public static String PendingSaleOrdersForAllAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder sbfPndSalesAll = new StringBuilder();
            sbfPndSalesAll.Append("SELECT");
            sbfPndSalesAll.Append("       M1.[Name] as [AccountName], ");
            sbfPndSalesAll.Append("       T3.[MasterCode2] as [AccountCode], ");
            sbfPndSalesAll.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            // The amount multiplies VALUE1 by VALUE3 whatever unitType is, while PendingQuantity
            // follows unitType.
            sbfPndSalesAll.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            sbfPndSalesAll.Append("FROM");
            sbfPndSalesAll.Append(" (( ");
            sbfPndSalesAll.Append("       [Tran3] T3 ");
            // This self join pairs each T3 row with every qualifying Tr3 row that has the same
            // RefCode. A T3 row is therefore summed once per such pair.
            sbfPndSalesAll.Append("INNER JOIN");
            sbfPndSalesAll.Append("       [Tran3] Tr3 ");
            sbfPndSalesAll.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            sbfPndSalesAll.Append(" ) ");
            sbfPndSalesAll.Append("INNER JOIN");
            sbfPndSalesAll.Append("       [MASTER1] M1 ");
            sbfPndSalesAll.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            sbfPndSalesAll.Append(" ) ");
            sbfPndSalesAll.Append("WHERE");
            // Tr3 carries the order conditions: Method 1, voucher type, date range and RecType 4.
            // T3 is limited only by its own date and due-date test.
            sbfPndSalesAll.Append("       Tr3.[Method] = 1 AND ");
            // This matches the sales-order voucher type, or VchType 1 with VchCode -1200. Unlike
            // the single-account query, it has no transaction-type alternative.
            sbfPndSalesAll.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (byte)DSVoucherType.SalesOrder);
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndSalesAll.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND Tr3.[Date] <= DATEVALUE(@endDate) AND ");//Pending
                    break;
                case DSOrderStatus.Due:
                    sbfPndSalesAll.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND Tr3.[Date] <= DATEVALUE(@endDate) and Tr3.[DueDate]<=DATEVALUE(@statusDate) AND "); //Due
                    break;
            }

            sbfPndSalesAll.Append("      Tr3.[RECTYPE] = 4 AND ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndSalesAll.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)  ");
                    break;
                case DSOrderStatus.Due:
                    sbfPndSalesAll.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate) and T3.[DueDate]<=DATEVALUE(@statusDate) ");
                    break;
            }
            sbfPndSalesAll.Append("GROUP BY");
            sbfPndSalesAll.Append("       M1.[Name],T3.[MasterCode2] ");
            // The HAVING test drops accounts whose VALUE1 total is zero. No ORDER BY is written,
            // so the row order is left to the database.
            sbfPndSalesAll.Append("HAVING");
            sbfPndSalesAll.Append("       SUM(T3.VALUE1)<>0 ");
            return sbfPndSalesAll.ToString();
        }

        /// <summary>
        /// This follows the same construction as PendingSaleOrdersForSpecificAccountReport. The
        /// voucher conditions use the purchase-order types and VchCode -1100.
        /// </summary>
        public static String PendingPurchaseOrdersForSpecificAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder sbfPndPurchase = new StringBuilder();
            sbfPndPurchase.Append("SELECT");
            sbfPndPurchase.Append("       T3.[Date], ");
            sbfPndPurchase.Append("       T3.[VchType] as [Type], ");
            sbfPndPurchase.Append("       T3.[VchCode] as [Code], ");
            sbfPndPurchase.Append("       T3.[DueDate], ");
            sbfPndPurchase.Append("       T3.[RefCode], ");
            sbfPndPurchase.Append("       LTRIM(T3.[No]) as [RefNo], ");
            // MA is joined on MasterCode2, so this column always equals AccountCode.
            sbfPndPurchase.Append("       T3.[MasterCode2], ");
            sbfPndPurchase.Append("       MA.[Code] as [AccountCode], ");
            sbfPndPurchase.Append("       MA.[Name] as [AccountName], ");
            sbfPndPurchase.AppendFormat(" T3.[VALUE{0}] as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndPurchase.Append("       T3.[VALUE3] as [Price], ");
            sbfPndPurchase.AppendFormat(" (T3.[VALUE{0}] * T3.[VALUE3]) as [Amount], ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndPurchase.Append("       BL.[PendingQuantity], ");
            sbfPndPurchase.Append("       BL.[PendingAmount], ");
            sbfPndPurchase.Append("       M1.[Name] as [ItemName] , ");
            sbfPndPurchase.AppendFormat("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM{0}) AS UnitName ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndPurchase.Append("FROM");
            sbfPndPurchase.Append(" (( ");
            sbfPndPurchase.Append("       [Tran3] T3 ");
            sbfPndPurchase.Append("INNER JOIN");
            sbfPndPurchase.Append("       [MASTER1] M1 ");
            sbfPndPurchase.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
            sbfPndPurchase.Append(" ) ");
            sbfPndPurchase.Append("INNER JOIN");
            sbfPndPurchase.Append("       [MASTER1] Ma ");
            sbfPndPurchase.Append("       ON Ma.[CODE]=T3.[MasterCode2] ");
            sbfPndPurchase.Append(" ) ");
            sbfPndPurchase.Append("INNER JOIN");
            sbfPndPurchase.Append("(SELECT");
            sbfPndPurchase.Append("       [REFCODE], ");
            sbfPndPurchase.AppendFormat(" SUM(VALUE{0}) as [PendingQuantity],", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndPurchase.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndPurchase.Append("FROM");
            sbfPndPurchase.Append("       [Tran3] ");
            sbfPndPurchase.Append("WHERE");
            sbfPndPurchase.Append("       [REFCODE] IN ");
            sbfPndPurchase.Append("(SELECT ");
            sbfPndPurchase.Append("       [REFCODE] ");
            sbfPndPurchase.Append("FROM");
            sbfPndPurchase.Append("       [Tran3] ");
            sbfPndPurchase.Append("WHERE");
            sbfPndPurchase.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            sbfPndPurchase.Append("       [MasterCode2] = @accountCode AND ");
            sbfPndPurchase.Append("       (");
            // A qualifying row has VchType 1 with VchCode -1100, the purchase-order voucher type
            // with VchCode -1100, or the purchase-order transaction type alone.
            sbfPndPurchase.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
            sbfPndPurchase.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (byte)DSVoucherType.PurchaseOrder);
            sbfPndPurchase.AppendFormat("        ([VchType] = {0})", (byte)DSTransactionType.PurchaseOrder);
            sbfPndPurchase.Append("       ) AND ");
            // As in the sales query, each case's text also closes the IN subquery. Only Pending
            // and Due are handled.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndPurchase.Append("       [DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");//Pending
                    break;
                case DSOrderStatus.Due:
                    sbfPndPurchase.Append("       [DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate) and [DueDate]<=DATEVALUE(@statusDate) ) ");//Due
                    break;
            }
            sbfPndPurchase.Append("GROUP BY");
            sbfPndPurchase.Append("       [RefCode] ");
            sbfPndPurchase.Append("HAVING");
            // BL keeps RefCodes whose VALUE1 total is not zero, whatever unitType is, and joins
            // back on RefCode.
            sbfPndPurchase.Append("       SUM(VALUE1)<>0) AS BL ");
            sbfPndPurchase.Append("       ON BL.[RefCode]=T3.[RefCode] ");
            sbfPndPurchase.Append("WHERE");
            
            // These conditions repeat the inner selection, so only the account's qualifying
            // purchase-order rows are listed.
            sbfPndPurchase.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            sbfPndPurchase.Append("       [MasterCode2] = @accountCode AND ");
            sbfPndPurchase.Append("       (");
            sbfPndPurchase.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
            sbfPndPurchase.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (byte)DSVoucherType.PurchaseOrder);
            sbfPndPurchase.AppendFormat("        ([VchType] = {0})", (byte)DSTransactionType.PurchaseOrder);
            sbfPndPurchase.Append("       ) AND ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndPurchase.Append("       ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");    //Pending
                    break;
                case DSOrderStatus.Due:
                    sbfPndPurchase.Append("       ([DATE] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate) and [DueDate]<=DATEVALUE(@statusDate) ) ");                 //Due
                    break;
            }
            sbfPndPurchase.Append("ORDER BY");
            sbfPndPurchase.Append("       Ma.[Name], T3.[Date], T3.[Type], ");
            sbfPndPurchase.Append("       T3.[NO], T3.[DueDate] ");
            return sbfPndPurchase.ToString();
        }

        /// <summary>
        /// Gives per-account purchase-order totals, built like PendingSaleOrdersForAllAccountReport
        /// with VchCode -1100 and the purchase-order voucher type.
        /// </summary>
        public static String PendingPurchaseOrdersForAllAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder sbfPndPurchaseAll = new StringBuilder();
            sbfPndPurchaseAll.Append("SELECT");
            sbfPndPurchaseAll.Append("       M1.[Name] as [AccountName], ");
            sbfPndPurchaseAll.Append("       T3.[MasterCode2] as [AccountCode], ");
            sbfPndPurchaseAll.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            sbfPndPurchaseAll.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            sbfPndPurchaseAll.Append("FROM");
            sbfPndPurchaseAll.Append(" (( ");
            sbfPndPurchaseAll.Append("       [Tran3] T3 ");
            sbfPndPurchaseAll.Append("INNER JOIN");
            // Each T3 row is summed once for each qualifying Tr3 row sharing its RefCode.
            sbfPndPurchaseAll.Append("       [Tran3] Tr3 ");
            sbfPndPurchaseAll.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            sbfPndPurchaseAll.Append(" ) ");
            sbfPndPurchaseAll.Append("INNER JOIN");
            sbfPndPurchaseAll.Append("       [MASTER1] M1 ");
            sbfPndPurchaseAll.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            sbfPndPurchaseAll.Append(" ) ");
            sbfPndPurchaseAll.Append("WHERE");
            sbfPndPurchaseAll.Append("       Tr3.[Method] = 1 AND ");
            // There is no transaction-type alternative here. Only the voucher type, or VchType 1
            // with VchCode -1100, qualifies a row.
            sbfPndPurchaseAll.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)DSVoucherType.PurchaseOrder);
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndPurchaseAll.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND Tr3.[Date] <= DATEVALUE(@endDate) AND ");//Pending
                    break;
                case DSOrderStatus.Due:
                    sbfPndPurchaseAll.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND Tr3.[Date] <= DATEVALUE(@endDate) and Tr3.[DueDate]<=DATEVALUE(@statusDate) AND "); //Due
                    break;
            }

            sbfPndPurchaseAll.Append("      Tr3.[RECTYPE] = 4 AND ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    sbfPndPurchaseAll.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)  ");
                    break;
                case DSOrderStatus.Due:
                    sbfPndPurchaseAll.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate) and T3.[DueDate]<=DATEVALUE(@statusDate) ");
                    break;
            }
            // Grouping by both name and code gives one row per account. The HAVING test on VALUE1
            // then drops the accounts that net to zero.
            sbfPndPurchaseAll.Append("GROUP BY");
            sbfPndPurchaseAll.Append("       M1.[Name],T3.[MasterCode2] ");
            sbfPndPurchaseAll.Append("HAVING");
            sbfPndPurchaseAll.Append("       SUM(T3.VALUE1)<>0 ");
            return sbfPndPurchaseAll.ToString();
        }
    }
}
