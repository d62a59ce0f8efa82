/*
 * Builds SQL Server query text for order and bill reports over the Tran1, Tran2, Tran3, Master1,
 * MasterAddressInfo and FOLIO1 tables; each static method only returns a string and executes
 * nothing. Enum arguments choose column numbers and filter fragments while the text is built.
 * Dates, and the account in the order detail reports, are left as named parameters (@startDate,
 * @endDate, @statusDate, @accountCode, @reportDate) that the caller binds before running the
 * query. The order reports derive remaining balances by grouping every Tran3 row that shares a
 * RefCode with a matching order row, and the bill reports sum Value1 per RefCode up to
 * @statusDate. No method keeps state, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Query helper for Sql Server. This class contains all queries for performing
    /// various complex and/or frequently used queries.
    /// </summary>
    internal partial class QueryHelperForSqlServer
    {
        public static string PendingSaleOrdersForSpecificAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       T3.[Date], ");
            queryBuilder.Append("       T3.[VchType] as [Type], ");
            queryBuilder.Append("       T3.[VchCode] as [Code], ");
            queryBuilder.Append("       T3.[DueDate], ");
            queryBuilder.Append("       T3.[RefCode], ");
            queryBuilder.Append("       LTRIM(T3.[No]) as [RefNo], ");
            queryBuilder.Append("       MA.[Code] as [AccountCode], ");
            queryBuilder.Append("       MA.[Name] as [AccountName], ");
            // DSUnitType.Alt picks the VALUE2 column and any other unit type picks VALUE1, so Alt
            // yields " T3.[VALUE2] as [Quantity], ". The same choice is repeated for Amount and
            // for both BL sums, and all of them must stay in step.
            queryBuilder.AppendFormat(" T3.[VALUE{0}] as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("       T3.[VALUE3] as [Price], ");
            // Amount is the row's quantity times its price; for example VALUE1 = 5 and VALUE3 =
            // 12.5 give 62.5 in the main unit.
            queryBuilder.AppendFormat(" T3.[VALUE{0}] * T3.[VALUE3] as [Amount], ", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("       BL.[PendingQuantity], ");
            queryBuilder.Append("       BL.[PendingAmount], ");
            queryBuilder.Append("       M1.[Name] as [ItemName], ");
            // Correlated lookup evaluated for each output row: it finds the MASTER1 row whose CODE
            // equals the item's CM1 value and returns its NAME, or NULL when none matches. More
            // than one match makes SQL Server raise an error for a scalar subquery.
            queryBuilder.Append("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM1) AS UnitName ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] T3 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] M1 ");
            queryBuilder.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] MA ");
            queryBuilder.Append("       ON MA.[CODE]=T3.[MasterCode2] ");
            queryBuilder.Append("INNER JOIN");
            // BL holds one row per RefCode, with quantity and amount summed over every Tran3 row
            // that carries that RefCode and not just the order rows, so later rows on the same
            // reference change the balance. For example, an order row of 10 and a later row of -4
            // give PendingQuantity 6.
            queryBuilder.Append("(SELECT");
            queryBuilder.Append("       [REFCODE], ");
            queryBuilder.AppendFormat(" SUM(VALUE{0}) [PendingQuantity],", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [REFCODE] IN ");
            // The IN list picks the RefCodes of this account's order rows. Its filters repeat the
            // outer WHERE, so BL covers only references that can also appear in the result.
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("       [REFCODE] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] ");
            queryBuilder.Append("WHERE");
            // RecType 4 and Method 1 are written as literals both here and in the outer WHERE;
            // changing only one place would let BL and the detail rows disagree.
            queryBuilder.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            queryBuilder.Append("       [MasterCode2] = @accountCode AND ");
            queryBuilder.Append("       (");
            // Three voucher shapes are accepted: voucher type 1 with VCHCODE -1200, the SaleOrder
            // type with VCHCODE -1200, or any SaleOrder voucher. The enum is cast to Byte so its
            // numeric value goes into the text.
            queryBuilder.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
            queryBuilder.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", (Byte)VoucherType.SaleOrder);
            queryBuilder.AppendFormat("        ([VchType] = {0})", (Byte)VoucherType.SaleOrder);
            queryBuilder.Append("       ) AND ");
            // Each case ends with two closing parentheses, one for the date group and one for the
            // IN subquery, so both strings must keep them. Due also limits rows to a DueDate on or
            // before @statusDate.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate)) ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate) ) ");
                    break;
            }
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       [RefCode] ");
            queryBuilder.Append("HAVING");
            // HAVING drops references whose VALUE1 total is exactly zero. It tests VALUE1 even
            // when Alt made the summed columns VALUE2, so whether a reference is kept depends on
            // its VALUE1 balance.
            queryBuilder.Append("       SUM(VALUE1)<>0) AS BL ");
            queryBuilder.Append("       ON BL.[RefCode]=T3.[RefCode] ");
            // The outer filter repeats the account, voucher and date rules so that only this
            // account's order rows are listed. Each row carries its reference's BL totals, so a
            // reference with several order lines shows the same totals on each line.
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            queryBuilder.Append("       [MasterCode2] = @accountCode AND ");
            queryBuilder.Append("       (");
            queryBuilder.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
            queryBuilder.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", (Byte)VoucherType.SaleOrder);
            queryBuilder.AppendFormat("        ([VchType] = {0})", (Byte)VoucherType.SaleOrder);
            queryBuilder.Append("       ) AND ");
            // Unlike the inner switch, these strings close only the date group, because no
            // subquery is left open in the outer WHERE.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate) ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ) ");
                    break;
            }
            // Rows come back ordered by account name, then by date, type, number and due date.
            queryBuilder.Append("ORDER BY");
            queryBuilder.Append("       MA.[Name], T3.[Date], T3.[Type], ");
            queryBuilder.Append("       T3.[NO], T3.[DueDate] ");

            return queryBuilder.ToString();
        }

        public static string PendingSaleOrdersForAllAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       M1.[Name] as [AccountName], ");
            queryBuilder.Append("       T3.[MasterCode2] as [AccountCode], ");
            // The quantity is summed over T3, which is every Tran3 row sharing a RefCode with a
            // qualifying order row in Tr3, not only the order rows themselves.
            queryBuilder.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ", unitType == DSUnitType.Alt ? 2 : 1);

            // PendingAmount is a correlated subquery evaluated for each outer account group. It
            // joins that account's qualifying order rows (Tr5) to the per-reference balances in
            // Tr4 and sums Bal times Cost over the joined rows.
            queryBuilder.Append("(SELECT");
            queryBuilder.Append("       SUM(Tr4.Bal*Tr4.cost) ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] as Tr5 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("(SELECT");
            queryBuilder.Append("       [MasterCode2] as [MCode], ");
            queryBuilder.Append("       [REFCODE] as [RCode], ");
            // Bal totals VALUE1 and Cost averages VALUE3 per account and reference, so VALUE1 is
            // used here whatever unitType is. For example, rows with VALUE1 of 10 and -4 and
            // prices of 10 and 12 give Bal 6 and Cost 11, adding 66 for each joined Tr5 row.
            queryBuilder.Append("       sum(value1) as Bal,avg(value3) as Cost ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [RecType] = 4 AND ");
            // Tr4 sees only RecType 4 rows inside the date range, so rows outside the range do not
            // change the balance used for the amount; Due also limits them by DueDate.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append("       [DATE] >= @startDate AND [Date] <= @endDate ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append("       [DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ");
                    break;
            }
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       [MasterCode2],[REFCODE] ");
            queryBuilder.Append("HAVING");
            // A reference enters Tr4 only while its VALUE1 total is above zero, so zero or
            // negative balances add nothing to PendingAmount.
            queryBuilder.Append("       SUM(VALUE1)>0) AS Tr4 ");
            queryBuilder.Append("       ON Tr4.[RCode]=Tr5.[RefCode] AND ");
            queryBuilder.Append("       Tr5.[MasterCode2]=Tr4.[MCode] ");
            queryBuilder.Append("WHERE");
            // This condition ties the subquery to the outer group's account; without it every
            // account would get the same total.
            queryBuilder.Append("       Tr5.[MasterCode2]=T3.[MasterCode2] AND ");
            queryBuilder.Append("       Tr5.[Method]=1 and Tr5.[RECTYPE]=4 and ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate AND ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate and Tr5.[DueDate]<=@statusDate AND ");
                    break;
            }
            // Closes the subquery. Tr5 rows must be SaleOrder vouchers or voucher type 1 with
            // VCHCODE -1200.
            queryBuilder.AppendFormat(" (Tr5.[VCHTYPE]={0} or (Tr5.vchtype=1 and Tr5.vchcode=-1200)) ) as [PendingAmount] ", (Byte)VoucherType.SaleOrder);

            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] T3 ");
            // Self join: Tr3 is the qualifying order row and T3 is any Tran3 row on the same
            // RefCode. T3 itself has no filter, and each T3 row appears once for every matching
            // Tr3 row.
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Tran3] Tr3 ");
            queryBuilder.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] M1 ");
            queryBuilder.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            // The order filters apply only to Tr3: Method 1, the voucher shapes, the date range
            // and RecType 4.
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Tr3.[Method] = 1 AND ");
            queryBuilder.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (Byte)VoucherType.SaleOrder);
            // These strings end with AND because the RecType test follows them.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate AND ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate and Tr3.[DueDate]<=@statusDate AND ");
                    break;
            }
            queryBuilder.Append("      Tr3.[RECTYPE] = 4  ");
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       M1.[Name],T3.[MasterCode2] ");
            // Accounts whose joined VALUE1 total is zero or negative are dropped; the purchase
            // version keeps any nonzero total instead.
            queryBuilder.Append("HAVING");
            queryBuilder.Append("       SUM(T3.VALUE1)>0 ");


            return queryBuilder.ToString();
        }


        /// <summary>
        /// Purchase version of the specific-account sale report, with the same columns, parameters
        /// and balance logic. VoucherType.PurchaseOrder and VCHCODE -1100 take the place of the
        /// sale values.
        /// </summary>
        public static string PendingPurchaseOrdersForSpecificAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       T3.[Date], ");
            queryBuilder.Append("       T3.[VchType] as [Type], ");
            queryBuilder.Append("       T3.[VchCode] as [Code], ");
            queryBuilder.Append("       T3.[DueDate], ");
            queryBuilder.Append("       T3.[RefCode], ");
            queryBuilder.Append("       LTRIM(T3.[No]) as [RefNo], ");
            queryBuilder.Append("       MA.[Code] as [AccountCode], ");
            queryBuilder.Append("       MA.[Name] as [AccountName], ");
            // Alt again selects VALUE2 for quantity and amount; any other unit type selects
            // VALUE1.
            queryBuilder.AppendFormat(" T3.[VALUE{0}] as [Quantity], ", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("       T3.[VALUE3] as [Price], ");
            queryBuilder.AppendFormat(" T3.[VALUE{0}] * T3.[VALUE3] as [Amount], ", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("       BL.[PendingQuantity], ");
            queryBuilder.Append("       BL.[PendingAmount], ");
            queryBuilder.Append("       M1.[Name] as [ItemName], ");
            queryBuilder.Append("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM1) AS UnitName ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] T3 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] M1 ");
            queryBuilder.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] MA ");
            queryBuilder.Append("       ON MA.[CODE]=T3.[MasterCode2] ");
            // BL sums every Tran3 row that shares the RefCode of this account's purchase order
            // rows. The HAVING below keeps a reference only while its VALUE1 total is nonzero.
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("(SELECT");
            queryBuilder.Append("       [REFCODE], ");
            queryBuilder.AppendFormat(" SUM(VALUE{0}) [PendingQuantity],", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ", unitType == DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [REFCODE] IN ");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("       [REFCODE] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            queryBuilder.Append("       [MasterCode2] = @accountCode AND ");
            queryBuilder.Append("       (");
            queryBuilder.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
            queryBuilder.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (Byte)VoucherType.PurchaseOrder);
            queryBuilder.AppendFormat("        ([VchType] = {0})", (Byte)VoucherType.PurchaseOrder);
            queryBuilder.Append("       ) AND ");
            // As in the sale version, each case closes both the date group and the IN subquery.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate)) ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate) ) ");
                    break;
            }
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       [RefCode] ");
            queryBuilder.Append("HAVING");
            queryBuilder.Append("       SUM(VALUE1)<>0) AS BL ");
            queryBuilder.Append("       ON BL.[RefCode]=T3.[RefCode] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [RecType] = 4 AND [Method] = 1 AND ");
            queryBuilder.Append("       [MasterCode2] = @accountCode AND ");
            queryBuilder.Append("       (");
            queryBuilder.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
            queryBuilder.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (Byte)VoucherType.PurchaseOrder);
            queryBuilder.AppendFormat("        ([VchType] = {0})", (Byte)VoucherType.PurchaseOrder);
            queryBuilder.Append("       ) AND ");
            // In the outer filter only the date group is closed.
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate) ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append("       ([DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ) ");
                    break;
            }

            queryBuilder.Append("ORDER BY");
            queryBuilder.Append("       Ma.[Name], T3.[Date], T3.[Type], ");
            queryBuilder.Append("       T3.[NO], T3.[DueDate] ");

            return queryBuilder.ToString();
        }


        /// <summary>
        /// Purchase version of the all-account sale summary, using PurchaseOrder and VCHCODE -1100.
        /// Unlike the sale version, both HAVING tests keep any nonzero VALUE1 total, so negative
        /// balances count as well.
        /// </summary>
        public static string PendingPurchaseOrdersForAllAccountReport(DSOrderStatus orderStatus, DSUnitType unitType)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       M1.[Name] as [AccountName], ");
            queryBuilder.Append("       T3.[MasterCode2] as [AccountCode], ");
            queryBuilder.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ", unitType == DSUnitType.Alt ? 2 : 1);

            queryBuilder.Append("(SELECT");
            queryBuilder.Append("       SUM(Tr4.Bal*Tr4.cost) ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] as Tr5 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("(SELECT");
            queryBuilder.Append("       [MasterCode2] as [MCode], ");
            queryBuilder.Append("       [REFCODE] as [RCode], ");
            // Bal and Cost are derived as in the sale summary; for example Bal -3 and Cost 20 add
            // -60, because negative balances pass the HAVING here.
            queryBuilder.Append("       sum(value1) as Bal,avg(value3) as Cost ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [RecType] = 4 AND ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append("       [DATE] >= @startDate AND [Date] <= @endDate ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append("       [DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate ");
                    break;
            }
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       [MasterCode2],[REFCODE] ");
            queryBuilder.Append("HAVING");
            // The test is nonzero rather than positive, so a reference with a VALUE1 total of -3
            // stays in Tr4.
            queryBuilder.Append("       SUM(VALUE1)<>0) AS Tr4 ");
            queryBuilder.Append("       ON Tr4.[RCode]=Tr5.[RefCode] AND ");
            queryBuilder.Append("       Tr5.[MasterCode2]=Tr4.[MCode] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Tr5.[MasterCode2]=T3.[MasterCode2] AND ");
            queryBuilder.Append("       Tr5.[Method]=1 and Tr5.[RECTYPE]=4 and ");
            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate AND ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate and Tr5.[DueDate]<=@statusDate AND ");
                    break;
            }

            // Closes the PendingAmount subquery using the purchase voucher shapes.
            queryBuilder.AppendFormat(" (Tr5.[VCHTYPE]={0} or (Tr5.vchtype=1 and Tr5.vchcode=-1100)) ) as [PendingAmount] ", (Byte)VoucherType.PurchaseOrder);

            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran3] T3 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Tran3] Tr3 ");
            queryBuilder.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] M1 ");
            queryBuilder.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Tr3.[Method] = 1 AND ");
            // Order-row filters apply to Tr3 for the purchase vouchers; T3 stays unfiltered.
            queryBuilder.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (Byte)VoucherType.PurchaseOrder);

            switch (orderStatus)
            {
                case DSOrderStatus.Pending:
                    queryBuilder.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate AND ");
                    break;
                case DSOrderStatus.Due:
                    queryBuilder.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate and Tr3.[DueDate]<=@statusDate AND ");
                    break;
            }
            queryBuilder.Append("      Tr3.[RECTYPE] = 4  ");
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       M1.[Name],T3.[MasterCode2] ");
            queryBuilder.Append("HAVING");
            // Keeps accounts whose VALUE1 total over the joined rows is nonzero.
            queryBuilder.Append("       SUM(T3.VALUE1)<>0 ");
            return queryBuilder.ToString();
        }

        public static string BillsReceivableReport(long accountCode, DSBillStatus billStatus)
        {
            StringBuilder SQLresult1 = new StringBuilder();

            // Bill rows are RecType 1, Method 1 Tran3 rows with MasterCode2 of 0, a negative
            // Value1 and a Date inside the range.
            SQLresult1.Append("SELECT");
            SQLresult1.Append("       T3.[MasterCode1] as [AccountCode], ");
            SQLresult1.Append("       T3.[Date], ");
            SQLresult1.Append("       T3.[VchType] as [Type], ");
            SQLresult1.Append("       T3.[VchCode] as [Code], ");
            SQLresult1.Append("       T1.[VchNo] as [Number], ");
            SQLresult1.Append("       T3.[Value1] as [TotalAmount], ");
            SQLresult1.Append("       T3.[DueDate], ");
            SQLresult1.Append("       T3.[RefCode], ");
            SQLresult1.Append("       LTRIM(T3.[No]) as [RefNo], ");
            SQLresult1.Append("       MA.[Mobile] as [ContactNumber] ");
            SQLresult1.Append("FROM");
            SQLresult1.Append("       [Tran3] T3 ");
            // LEFT JOINs keep a bill even when it has no MasterAddressInfo or Tran1 row, leaving
            // ContactNumber or Number NULL.
            SQLresult1.Append("LEFT JOIN");
            SQLresult1.Append("       [MasterAddressInfo] MA ");
            SQLresult1.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            SQLresult1.Append("LEFT JOIN");
            SQLresult1.Append("       [Tran1] T1 ");
            SQLresult1.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            SQLresult1.Append("WHERE");
            SQLresult1.Append("       T3.[RecType] = 1 AND ");
            SQLresult1.Append("       T3.[Method] = 1 AND ");
            if (accountCode > 0)
            {
                SQLresult1.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
            }
            SQLresult1.Append("       T3.[MasterCode2] = 0 AND ");
            // Receivable bills are the rows with a negative Value1; the payable report selects
            // positive ones.
            SQLresult1.Append("       T3.[Value1] < 0 AND ");
            SQLresult1.Append("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            // The balance for each RefCode is Value1 summed over every RecType 1 row dated up to
            // @statusDate, with no Method, MasterCode2 or start-date filter, so later rows on the
            // reference offset the bill. For example, a bill of -500 and a later 200 give
            // PendingAmount -300.
            StringBuilder SQLresult2 = new StringBuilder();

            SQLresult2.Append("SELECT");
            SQLresult2.Append("       T.[RefCode], ");
            SQLresult2.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            SQLresult2.Append("FROM");
            SQLresult2.Append("       [TRAN3] T ");
            SQLresult2.Append("WHERE");
            SQLresult2.Append("       T.[RecType] = 1 AND ");
            if (accountCode > 0)
            {
                SQLresult2.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
            }
            // AppendFormat without arguments writes the text unchanged because it contains no
            // braces.
            SQLresult2.AppendFormat(" T.[Date] <= @statusDate ");
            SQLresult2.Append("GROUP BY");
            SQLresult2.Append("       T.[RefCode] ");

            StringBuilder SQLresult3 = new StringBuilder();

            // billStatus selects both the row filter and the way ExceededDay is computed. TV and
            // TB are joined on RefCode with an INNER JOIN, so a bill without a balance row is
            // dropped.
            switch (billStatus)
            {
                case DSBillStatus.Pending:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    // Pending counts days from the bill date, so a bill dated 30 days before
                    // @statusDate shows 30. It keeps every bill dated up to @statusDate whose
                    // balance is nonzero.
                    SQLresult3.Append("       DATEDIFF(day, TV.[Date], @statusDate) as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[Date] <= @statusDate AND ");
                    SQLresult3.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case DSBillStatus.Due:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    // Due counts days from DueDate and keeps only bills already due by
                    // @statusDate, so ExceededDay is zero or more.
                    SQLresult3.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[DueDate] <= @statusDate AND ");
                    SQLresult3.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case DSBillStatus.Cleared:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    // Cleared bills show 0 days and keep only references whose balance is exactly
                    // zero; a bill of -500 followed by +500 on the same reference ends up here.
                    SQLresult3.Append("       0 as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[Date] <= @statusDate AND ");
                    SQLresult3.Append("       TB.[PendingAmount] = 0 ");
                    break;
                case DSBillStatus.All:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    // All lists every bill dated up to @statusDate. Cleared bills get 0 days and
                    // open bills count from DueDate, which goes negative when DueDate is after
                    // @statusDate, for example -5 for a bill due five days later.
                    SQLresult3.Append("       CASE TB.[PendingAmount] WHEN 0 THEN 0 ELSE DATEDIFF(day, TV.[DueDate], @statusDate) END as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[Date] <= @statusDate ");
                    break;
            }

            // The outer SELECT wraps the chosen query so the sort can use the AccountCode, Date
            // and Type aliases exposed through TV.*.
            StringBuilder SQLresult4 = new StringBuilder();
            SQLresult4.Append("SELECT");
            SQLresult4.Append("       * ");
            SQLresult4.Append("FROM");
            SQLresult4.AppendFormat(" ({0}) as D ", SQLresult3);
            SQLresult4.Append("ORDER BY");
            SQLresult4.Append("        [AccountCode], [Date], [Type] ");

            return SQLresult4.ToString();
        }

        /// <summary>
        /// Payable version of the receivable report, with the same balance and status logic, except
        /// that bill rows must have a positive Value1.
        /// </summary>
        public static string BillsPayableReport(long accountCode, DSBillStatus billStatus)
        {
            StringBuilder SQLresult1 = new StringBuilder();

            SQLresult1.Append("SELECT");
            SQLresult1.Append("       T3.[MasterCode1] as [AccountCode], ");
            SQLresult1.Append("       T3.[Date], ");
            SQLresult1.Append("       T3.[VchType] as [Type], ");
            SQLresult1.Append("       T3.[VchCode] as [Code], ");
            SQLresult1.Append("       T1.[VchNo] as [Number], ");
            SQLresult1.Append("       T3.[Value1] as [TotalAmount], ");
            SQLresult1.Append("       T3.[DueDate], ");
            SQLresult1.Append("       T3.[RefCode], ");
            SQLresult1.Append("       LTRIM(T3.[No]) as [RefNo], ");
            SQLresult1.Append("       MA.[Mobile] as [ContactNumber] ");
            SQLresult1.Append("FROM");
            SQLresult1.Append("       [Tran3] T3 ");
            SQLresult1.Append("LEFT JOIN");
            SQLresult1.Append("       [MasterAddressInfo] MA ");
            SQLresult1.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            SQLresult1.Append("LEFT JOIN");
            SQLresult1.Append("       [Tran1] T1 ");
            SQLresult1.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            SQLresult1.Append("WHERE");
            SQLresult1.Append("       T3.[RecType] = 1 AND ");
            SQLresult1.Append("       T3.[Method] = 1 AND ");
            if (accountCode > 0)
            {
                SQLresult1.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
            }
            SQLresult1.Append("       T3.[MasterCode2] = 0 AND ");
            // A positive Value1 marks payable bills here, so a bill of 500 with a later -200 on
            // the same reference leaves PendingAmount 300.
            SQLresult1.Append("       T3.[Value1] > 0 AND ");
            SQLresult1.Append("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            StringBuilder SQLresult2 = new StringBuilder();

            SQLresult2.Append("SELECT");
            SQLresult2.Append("       T.[RefCode], ");
            SQLresult2.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            SQLresult2.Append("FROM");
            SQLresult2.Append("       [TRAN3] T ");
            SQLresult2.Append("WHERE");
            SQLresult2.Append("       T.[RecType] = 1 AND ");
            if (accountCode > 0)
            {
                SQLresult2.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
            }
            SQLresult2.AppendFormat(" T.[Date] <= @statusDate ");
            SQLresult2.Append("GROUP BY");
            SQLresult2.Append("       T.[RefCode] ");

            StringBuilder SQLresult3 = new StringBuilder();

            // The four status branches match the receivable report; Due and All again count days
            // from DueDate, and Pending from the bill date.
            switch (billStatus)
            {
                case DSBillStatus.Pending:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    SQLresult3.Append("       DATEDIFF(day, TV.[Date], @statusDate) as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[Date] <= @statusDate AND ");
                    SQLresult3.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case DSBillStatus.Due:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    SQLresult3.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[DueDate] <= @statusDate AND ");
                    SQLresult3.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case DSBillStatus.Cleared:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    SQLresult3.Append("       0 as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[Date] <= @statusDate AND ");
                    SQLresult3.Append("       TB.[PendingAmount] = 0 ");
                    break;
                case DSBillStatus.All:
                    SQLresult3.Append("SELECT");
                    SQLresult3.Append("       TV.*, ");
                    SQLresult3.Append("       CASE TB.[PendingAmount] WHEN 0 THEN 0 ELSE DATEDIFF(day, TV.[DueDate], @statusDate) END as [ExceededDay], ");
                    SQLresult3.Append("       TB.[PendingAmount] ");
                    SQLresult3.Append("FROM");
                    SQLresult3.AppendFormat(" ({0}) TV ", SQLresult1);
                    SQLresult3.Append("INNER JOIN");
                    SQLresult3.AppendFormat(" ({0}) TB ", SQLresult2);
                    SQLresult3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    SQLresult3.Append("WHERE");
                    SQLresult3.Append("       TV.[Date] <= @statusDate ");
                    break;
            }

            // Final ordering is by account code, then bill date and voucher type.
            StringBuilder SQLresult4 = new StringBuilder();
            SQLresult4.Append("SELECT");
            SQLresult4.Append("       * ");
            SQLresult4.Append("FROM");
            SQLresult4.AppendFormat(" ({0}) as D ", SQLresult3);
            SQLresult4.Append("ORDER BY");
            SQLresult4.Append("        [AccountCode], [Date], [Type] ");

            return SQLresult4.ToString();
        }

        public static string AmountReceivableReport(IList<Int64> groupCodes)
        {
            // D totals Value1 per account over RecType 1 Tran2 rows dated up to @reportDate.
            StringBuilder SQLResult1 = new StringBuilder();
            SQLResult1.Append("SELECT");
            SQLResult1.Append("       T2.[MasterCode1] as MCode, ");
            SQLResult1.Append("       SUM(T2.[Value1]) as [TotalAmount] ");
            SQLResult1.Append("FROM");
            SQLResult1.Append("     TRAN2 T2 ");
            SQLResult1.Append("WHERE");
            SQLResult1.Append("       T2.[RecType] = 1 ");
            SQLResult1.Append("       AND T2.[DATE] <= @reportDate ");
            SQLResult1.Append("GROUP BY T2.[MasterCode1] ");

            StringBuilder Result = new StringBuilder();
            Result.Append("SELECT");
            Result.Append("       M1.[Code], ");
            Result.Append("       M1.[Name], ");
            Result.Append("       MA.[Mobile], ");
            // Amount adds the Tran2 total to F1.[D1]; for example a total of -800 and a D1 of 300
            // give -500.
            Result.Append("       (ISNULL(D.[TotalAmount], 0.0)+F1.[D1]) As Amount ");
            Result.Append("FROM");
            Result.Append("      Master1 M1 ");
            // The INNER JOINs drop accounts that lack a MasterAddressInfo or FOLIO1 row, while the
            // LEFT JOIN below keeps accounts with no Tran2 rows.
            Result.Append("      INNER JOIN ");
            Result.Append("      MasterAddressInfo MA  ");
            Result.Append("      ON MA.[MasterCode]=M1.[Code] ");
            Result.Append("      INNER JOIN ");
            Result.Append("      FOLIO1 F1  ");
            Result.Append("      ON F1.[MasterCode]=M1.[Code] ");
            Result.Append("      LEFT JOIN ");
            Result.AppendFormat(" ({0}) as D ", SQLResult1);
            Result.Append("      ON D.[MCode]=M1.[Code] ");
            Result.Append(" WHERE M1.[MasterType] = 2 ");
            // An account without Tran2 rows counts its total as 0. If D1 is null, the sum is null
            // and the comparison is not true, so the account is dropped.
            Result.Append(" AND (ISNULL(D.[TotalAmount], 0.0)+F1.[D1])<0 ");
            // An empty list adds no group filter. A list of 12 and 45 appends " AND M1.[PARENTGRP]
            // IN (12,45)".
            if (groupCodes.Count > 0)
            {
                Result.Append(" AND M1.[PARENTGRP] IN (" + string.Join(",", groupCodes) + ")");
            }
            Result.Append("ORDER BY");
            Result.Append("       M1.[Name] ");
            return Result.ToString();
        }
    }
}
