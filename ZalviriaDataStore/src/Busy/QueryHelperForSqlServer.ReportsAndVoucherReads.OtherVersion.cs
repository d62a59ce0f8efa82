/*
 * Builds SQL Server query text for reports and for reading vouchers, returning each as a string
 * from a static method that shares no state with the others. Each method assembles its text in a
 * StringBuilder. The caller binds named parameters such as @startDate, @endDate, @statusDate,
 * @vchCode or @voucherCode when it runs the query. Some values are written into the text as
 * literals: enum values cast to byte, account codes and type codes. The bill reports nest three
 * levels: bill rows and per-reference sums are joined and filtered by status, then wrapped once
 * more for ordering.
 */
#region Using...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalviria.Data.Store.Enumerations;
#endregion
namespace Zalviria.Data.Store.Busy{
    internal partial class QueryHelperForSqlServer{
        #region Reports
        public static string PendingPurchaseOrdersForAllAccountReport(DSOrderStatus orderStatus,DSUnitType unitType){
            StringBuilder X=new StringBuilder();

            //Making the Query
            
            X.Append("SELECT");
            X.Append("       M1.[Name] as [AccountName], ");
            X.Append("       T3.[MasterCode2] as [AccountCode], ");
            // Alt sums VALUE2 and any other unit sums VALUE1, so Alt produces "SUM(T3.VALUE2)".
            // The HAVING at the end still tests VALUE1 whichever unit is chosen.
            X.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ",unitType==DSUnitType.Alt?2:1);

            // The correlated subquery Tr4 groups RecType 4 rows by MasterCode2 and RefCode. It
            // keeps only groups whose value1 total is positive, with Bal as that total and Cost as
            // the average value3. Each Tr5 row of the same account that joins a group adds
            // Bal*cost once. For example, a group with Bal 5 and Cost 10 matched by two Tr5 rows
            // adds 100.
            X.Append("(SELECT");
            X.Append("       SUM(Tr4.Bal*Tr4.cost) ");
            X.Append("FROM");
            X.Append("       [Tran3] as Tr5 ");
            X.Append("INNER JOIN");
            X.Append("(SELECT");
            X.Append("       [MasterCode2] as [MCode], ");
            X.Append("       [REFCODE] as [RCode], ");
            X.Append("       sum(value1) as Bal,avg(value3) as Cost ");
            X.Append("FROM");
            X.Append("       [Tran3] ");
            X.Append("WHERE");
            X.Append("       [RecType] = 4 AND ");
            switch (orderStatus) {
                // The columns are unqualified here, so they resolve to the inner Tran3 of this
                // derived table, not to Tr5 or T3.
                case DSOrderStatus.Pending: X.Append("       [DATE] >= @startDate AND [Date] <= @endDate "); break;
                case DSOrderStatus.Due: X.Append("       [DATE] >= @startDate AND [Date] <= @endDate and [DueDate]<=@statusDate "); break;
            }            
            X.Append("GROUP BY");
            X.Append("       [MasterCode2],[REFCODE] ");
            X.Append("HAVING");
            X.Append("       SUM(VALUE1)>0) AS Tr4 ");
            X.Append("       ON Tr4.[RCode]=Tr5.[RefCode] AND ");
            X.Append("       Tr5.[MasterCode2]=Tr4.[MCode] ");
            X.Append("WHERE");
            // This ties the subquery to the outer row's account, so it runs once per account
            // group.
            X.Append("       Tr5.[MasterCode2]=T3.[MasterCode2] AND ");
            X.Append("       Tr5.[Method]=1 and Tr5.[RECTYPE]=4 and ");
            switch (orderStatus) {
                case DSOrderStatus.Pending: X.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate AND "); break;
                case DSOrderStatus.Due: X.Append(" Tr5.[DATE] >= @startDate AND Tr5.[Date] <= @endDate and Tr5.[DueDate]<=@statusDate AND "); break;
            }
            // The voucher type is written in as the byte value of VoucherType.SalesOrder, or
            // vchtype 1 combined with the vchcode shown. The closing parenthesis ends the
            // correlated subquery.
            X.AppendFormat(" (Tr5.[VCHTYPE]={0} or (Tr5.vchtype=1 and Tr5.vchcode=-1200)) ) as [PendingAmount] ",(byte)VoucherType.SalesOrder);

            // T3 rows are summed, but the filters apply to Tr3 rows that share the same RefCode. A
            // T3 row is counted once for each qualifying Tr3 row. For example, a T3 value of 10
            // whose RefCode has two qualifying Tr3 rows contributes 20.
            X.Append("FROM");
            X.Append("       [Tran3] T3 ");
            X.Append("INNER JOIN");
            X.Append("       [Tran3] Tr3 ");
            X.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            X.Append("INNER JOIN");
            X.Append("       [MASTER1] M1 ");
            X.Append("       ON M1.[CODE]=T3.[MasterCode2] ");

            X.Append("WHERE");            
            X.Append("       Tr3.[Method] = 1 AND ");
            // Purchase orders are matched by the byte value of VoucherType.PurchaseOrder, or by
            // vchtype 1 combined with the vchcode shown.
            X.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)VoucherType.PurchaseOrder);
            switch (orderStatus) {
                case DSOrderStatus.Pending: X.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate AND "); break;
                case DSOrderStatus.Due: X.Append(" Tr3.[DATE] >= @startDate AND Tr3.[Date] <= @endDate and Tr3.[DueDate]<=@statusDate AND "); break;
            }
             // This clause has no trailing AND, so it closes the chain left open by the switch
             // above.
             X.Append("      Tr3.[RECTYPE] = 4  ");
            X.Append("GROUP BY");
            X.Append("       M1.[Name],T3.[MasterCode2] ");
            // Accounts whose VALUE1 total is zero or negative are dropped from the result.
            X.Append("HAVING");
            X.Append("       SUM(T3.VALUE1)>0 ");

            return X.ToString();
        }
        public static string BillsReceivableReport(long accountCode, DSBillStatus billStatus) {
            //Making the Bill Query
            StringBuilder B = new StringBuilder();
            B.Append("SELECT");
            B.Append("       T3.[MasterCode1] as [AccountCode], ");
            B.Append("       T3.[Date], ");
            B.Append("       T3.[VchType] as [Type], ");
            B.Append("       T1.[VchNo] as [Number], ");
            B.Append("       T3.[Value1] as [TotalAmount], ");
            B.Append("       T3.[DueDate], ");
            B.Append("       T3.[RefCode], ");
            B.Append("       LTRIM(T3.[No]) as [RefNo], ");
            B.Append("       MA.[Mobile] as [ContactNumber] ");
            B.Append("FROM");
            B.Append("       [Tran3] T3 ");
            B.Append("LEFT JOIN");
            B.Append("       [MasterAddressInfo] MA ");
            B.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            B.Append("LEFT JOIN");
            B.Append("       [Tran1] T1 ");
            B.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            B.Append("WHERE");
            B.Append("       T3.[RecType] = 1 AND ");
            B.Append("       T3.[Method] = 1 AND ");
            if (accountCode > 0) {
                // The account code is written into the text as a number, not bound as a parameter.
                B.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
            }
            B.Append("       T3.[MasterCode2] = 0 AND ");
            B.Append("       T3.[Value1] < 0 AND ");
            B.Append("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");

            //Making the Pending Amount Query
            StringBuilder E = new StringBuilder();
            E.Append("SELECT");
            E.Append("       T.[RefCode], ");
            E.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            E.Append("FROM");
            E.Append("       [TRAN3] T ");
            E.Append("WHERE");
            E.Append("       T.[RecType] = 1 AND ");
            if (accountCode > 0) {
                E.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
            }
            // Rows dated after @statusDate are excluded, so the pending amount reflects the
            // position on that date.
            E.AppendFormat(" T.[Date] <= @statusDate ");
            E.Append("GROUP BY");
            E.Append("       T.[RefCode] ");

            //Finalizing the Query
            StringBuilder X = new StringBuilder();
            // Each of the four cases reuses B as TV and E as TB. They differ only in how
            // ExceededDay is computed and in the filter on PendingAmount.
            switch (billStatus) {

                case DSBillStatus.Pending:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    // Pending counts days from the bill date. A bill dated on the 1st checked on
                    // the 31st of the same month gives 30.
                    X.Append("       DATEDIFF(day, TV.[Date], @statusDate) as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    // This excludes bills dated after @statusDate, even when @endDate is later
                    // than @statusDate.
                    X.Append("       TV.[Date] <= @statusDate AND ");
                    X.Append("       TB.[PendingAmount] <> 0 ");
                    break;

                case DSBillStatus.Due:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    // Due counts days from DueDate. The filter below keeps only rows with DueDate
                    // up to @statusDate, so the value is zero or more.
                    X.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[DueDate] <= @statusDate AND ");
                    X.Append("       TB.[PendingAmount] <> 0 ");
                    break;

                case DSBillStatus.Cleared:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    // Cleared rows report 0 and keep only references whose netted amount is
                    // exactly zero.
                    X.Append("       0 as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[Date] <= @statusDate AND ");
                    X.Append("       TB.[PendingAmount] = 0 ");
                    break;

                case DSBillStatus.All:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    // All reports 0 for cleared references and otherwise the days past DueDate. A
                    // bill due 10 days after @statusDate gives -10.
                    X.Append("       CASE TB.[PendingAmount] WHEN 0 THEN 0 ELSE DATEDIFF(day, TV.[DueDate], @statusDate) END as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[Date] <= @statusDate ");
                    break;
            }
            // The wrapper orders whichever variant was built by AccountCode, Date and Type. These
            // columns are the aliases exposed through TV.*.
            StringBuilder XX = new StringBuilder();
            XX.Append("SELECT");
            XX.Append("       * ");
            XX.Append("FROM");
            XX.AppendFormat(" ({0}) as D ", X);
            XX.Append("ORDER BY");
            XX.Append("        [AccountCode], [Date], [Type] ");

            //Return
            return XX.ToString();
        }
        /// <summary>
        /// Builds the same three-level query as BillsReceivableReport, with the same parameters and
        /// status cases. The only difference is that bill rows here need a positive Value1.
        /// </summary>
        public static string BillsPayableReport(long accountCode, DSBillStatus billStatus) {
            //Making the Bill Query
            StringBuilder B = new StringBuilder();
            B.Append("SELECT");
            B.Append("       T3.[MasterCode1] as [AccountCode], ");
            B.Append("       T3.[Date], ");
            B.Append("       T3.[VchType] as [Type], ");
            B.Append("       T1.[VchNo] as [Number], ");
            B.Append("       T3.[Value1] as [TotalAmount], ");
            B.Append("       T3.[DueDate], ");
            B.Append("       T3.[RefCode], ");
            B.Append("       LTRIM(T3.[No]) as [RefNo], ");
            B.Append("       MA.[Mobile] as [ContactNumber] ");
            B.Append("FROM");
            B.Append("       [Tran3] T3 ");
            B.Append("LEFT JOIN");
            B.Append("       [MasterAddressInfo] MA ");
            B.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            B.Append("LEFT JOIN");
            B.Append("       [Tran1] T1 ");
            B.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            B.Append("WHERE");
            B.Append("       T3.[RecType] = 1 AND ");
            B.Append("       T3.[Method] = 1 AND ");
            if (accountCode > 0) {
                B.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
            }
            B.Append("       T3.[MasterCode2] = 0 AND ");
            // A positive Value1 selects payable bills here, where the receivable report takes
            // negative values.
            B.Append("       T3.[Value1] > 0 AND ");
            B.Append("       (T3.[DATE] >= @startDate AND T3.[Date] <= @endDate) ");
            //Making the Pending Amount Query
            StringBuilder E = new StringBuilder();
            E.Append("SELECT");
            E.Append("       T.[RefCode], ");
            E.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            E.Append("FROM");
            E.Append("       [TRAN3] T ");
            E.Append("WHERE");
            E.Append("       T.[RecType] = 1 AND ");
            if (accountCode > 0) {
                E.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
            }
            E.AppendFormat(" T.[Date] <= @statusDate ");
            E.Append("GROUP BY");
            E.Append("       T.[RefCode] ");

            //Finalizing the Query
            StringBuilder X = new StringBuilder();
            switch (billStatus) {

                case DSBillStatus.Pending:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    X.Append("       DATEDIFF(day, TV.[Date], @statusDate) as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[Date] <= @statusDate AND ");
                    X.Append("       TB.[PendingAmount] <> 0 ");
                    break;

                case DSBillStatus.Due:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    X.Append("       DATEDIFF(day, TV.[DueDate], @statusDate) as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[DueDate] <= @statusDate AND ");
                    X.Append("       TB.[PendingAmount] <> 0 ");
                    break;

                case DSBillStatus.Cleared:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    X.Append("       0 as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[Date] <= @statusDate AND ");
                    X.Append("       TB.[PendingAmount] = 0 ");
                    break;

                case DSBillStatus.All:
                    X.Append("SELECT");
                    X.Append("       TV.*, ");
                    X.Append("       CASE TB.[PendingAmount] WHEN 0 THEN 0 ELSE DATEDIFF(day, TV.[DueDate], @statusDate) END as [ExceededDay], ");
                    X.Append("       TB.[PendingAmount] ");
                    X.Append("FROM");
                    X.AppendFormat(" ({0}) TV ", B);
                    X.Append("INNER JOIN");
                    X.AppendFormat(" ({0}) TB ", E);
                    X.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    X.Append("WHERE");
                    X.Append("       TV.[Date] <= @statusDate ");
                    break;
            }
            StringBuilder XX = new StringBuilder();
            XX.Append("SELECT");
            XX.Append("       * ");
            XX.Append("FROM");
            XX.AppendFormat(" ({0}) as D ", X);
            XX.Append("ORDER BY");
            XX.Append("        [AccountCode], [Date], [Type] ");

            return XX.ToString();
        }
        public static string AccountLedgerReport(long accountCode){
            StringBuilder X = new StringBuilder();
            X.Append("SELECT");
            X.Append("       T2.[Date], ");
            X.Append("       M1.[Name] as [AccountName],");
            X.Append("       T2.[MasterCode1] as [AccountCode], ");
            X.Append("       T2.[VchCode] as [Code] , ");
            X.Append("       T2.[VchType] as [Type], ");
            X.Append("       T2.[VchNo] as [Number], ");
            X.Append("       T2.[Value1] as [Amount], ");
            X.Append("       T2.[ShortNar] as [Narration] ");
            X.Append("FROM");
            X.Append("       [Tran2] T2 ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M1 ");
            X.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            X.Append("WHERE");
            if (accountCode > 0) {
                // This clause ends with AND, which the date range below completes.
                X.Append("       T2.[MasterCode1] = @accountCode AND ");
            }            
            X.Append("       (T2.[Date] >= @startDate AND T2.[Date] <= @endDate) ");
            X.Append("ORDER BY");
            X.Append("       T2.[Date], T2.[VchCode], T2.[VchNo] ");

            return X.ToString();
        }
        /// <summary>
        /// Returns one row for each RecType 1 line of each voucher in the range, with its account
        /// code and name. The range is tested on the voucher header date in Tran1. Rows whose
        /// account has no Master1 entry are dropped by the inner join.
        /// </summary>
        public static string DayBookReport() {
            StringBuilder X = new StringBuilder();
            X.Append("SELECT");
            X.Append("       T1.[Date], ");
            X.Append("       T1.[VchCode] as [Code] , ");
            X.Append("       T1.[VchType] as [Type], ");
            X.Append("       T1.[VchNo] as [Number], ");
            X.Append("       M1.[Code] as [AccountCode],");
            X.Append("       M1.[Name] as [AccountName],");
            X.Append("       T2.[Value1] as [Amount], ");
            X.Append("       T2.[ShortNar] as [Narration] ");
            X.Append("FROM");
            X.Append("       [Tran1] T1 ");
            X.Append("INNER JOIN");
            X.Append("       [Tran2] T2 ");
            X.Append("       ON T2.[VchCode] = T1.[VchCode] ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M1 ");
            X.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            X.Append("WHERE");
            X.Append("       T2.[RecType] = 1 AND ");
            X.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate) ");
            X.Append("ORDER BY");
            X.Append("      T1.[Date], T1.[VchType], T1.[VchNo], T1.[VchCode] ");

            return X.ToString();
        }
        public static string SaleRegisterReport(long accountCode,long seriesCode, long saleTypeCode) {
            StringBuilder X = new StringBuilder();
            X.Append("SELECT");
            X.Append("       T1.[Date], ");
            X.Append("       T1.[VchCode] as [Code] , ");
            X.Append("       T1.[VchType] as [Type], ");
            X.Append("       T1.[VchNo] as [Number], ");
            X.Append("       M1.[Code] as [AccountCode], ");
            X.Append("       M1.[Name] as [AccountName], ");
            X.Append("       T1.[VchSalePurcAmt] as [SaleAmount], ");
            X.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            X.Append("       M2.[Code] as [GodownCode], ");
            X.Append("       M2.[Name] as [GodownName] ");
            X.Append("FROM");
            X.Append("       [Tran1] T1 ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M1 ");
            X.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M2 ");
            X.Append("       ON M2.[Code] = T1.[MasterCode2] ");
            X.Append("WHERE");
            // The type is written in as the byte value of VoucherType.Sales.
            X.AppendFormat(" T1.[VchType] = {0} AND ", (byte)VoucherType.Sales);
            X.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate) ");

            if(accountCode>0) {
                // string.Join over the single code yields its digits alone, so 42 becomes IN (42).
                X.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", string.Join(",",accountCode));
            }
            if (saleTypeCode > 0) {
                // CM1 is the column that GetInventoryVoucher exposes as SaleTypeCode.
                X.AppendFormat("       AND T1.[CM1] = {0} ", saleTypeCode);
            }
            if (seriesCode > 0) {
                X.AppendFormat("       AND T1.[VchSeriesCode] = {0} ", seriesCode);
            }
            X.Append("ORDER BY");
            X.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");

            return X.ToString();
        }
        /// <summary>
        /// Builds the same query as SaleRegisterReport for the byte value of VoucherType.Purchase.
        /// It exposes PurchaseAmount in place of SaleAmount and has no series filter.
        /// </summary>
        public static string PurchaseRegisterReport(long accountCode, long purchaseTypeCode) {
            StringBuilder X = new StringBuilder();
            X.Append("SELECT");
            X.Append("       T1.[Date], ");
            X.Append("       T1.[VchCode] as [Code] , ");
            X.Append("       T1.[VchType] as [Type], ");
            X.Append("       T1.[VchNo] as [Number], ");
            X.Append("       M1.[Code] as [AccountCode], ");
            X.Append("       M1.[Name] as [AccountName], ");
            X.Append("       T1.[VchSalePurcAmt] as [PurchaseAmount], ");
            X.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            X.Append("       M2.[Code] as [GodownCode], ");
            X.Append("       M2.[Name] as [GodownName] ");
            X.Append("FROM");
            X.Append("       [Tran1] T1 ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M1 ");
            X.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M2 ");
            X.Append("       ON M2.[Code] = T1.[MasterCode2] ");
            X.Append("WHERE");
            X.AppendFormat(" T1.[VchType] = {0} AND ", (byte)VoucherType.Purchase);
            X.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate) ");

            if (accountCode > 0) {
                X.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", string.Join(",", accountCode));
            }
            if (purchaseTypeCode > 0) {
                X.AppendFormat("       AND T1.[CM1] = {0} ", purchaseTypeCode);
            }
            X.Append("ORDER BY");
            X.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");

            return X.ToString();
        }
        #endregion

        #region List...
        public static string ListCostCentre(){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       [MasterCode1],");
            X.Append("       [MasterCode2],");
            X.Append("       [SrNo],");
            X.Append("       [Value1],");
            X.Append("       [ShortNar]");
            X.Append("FROM");
            X.Append("       [Tran5] ");
            X.Append("WHERE");
            X.Append("         [VchCode]= @vchCode ");
            X.Append("    AND  [VchType]= @vchType ");
            X.Append("ORDER BY");
            X.Append("       [SrNo]");

            return X.ToString();
        }
        public static string ListTransactions(){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       [MasterCode1] as [AccountCode], ");
            X.Append("       [Value1] as [Amount],  ");
            X.Append("       [SrNo],  ");
            X.Append("       [ShortNar] as [ShortNarration] ");
            X.Append("FROM");
            X.Append("       [Tran2] ");
            X.Append("WHERE");
            X.Append("          [VchCode]= @vchCode ");
            X.Append("    AND   [VchType]= @vchType ");
            X.Append("ORDER BY");
            X.Append("       [SrNo]");

            return X.ToString();
        }
        public static string ListAccountReferences() {
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       [RefCode], ");
            X.Append("       [Method], ");
            X.Append("       [Type], ");
            X.Append("       [No], ");
            X.Append("       [SrNo], ");
            X.Append("       [Value1], ");
            X.Append("       [RecType], ");
            X.Append("       [VchCode], ");
            X.Append("       [VchType], ");
            X.Append("       [MasterCode1], ");
            X.Append("       [Date], ");
            X.Append("       [DueDate]  ");
            X.Append("FROM");
            X.Append("       [Tran3] ");
            X.Append("WHERE");
            X.Append("          [VchCode]=  @vchCode ");
            X.Append("    AND   [VchType] = @type ");
            X.Append("    AND   [RecType] = @recType ");
            X.Append("ORDER BY");
            X.Append("       [SrNo] ");

            return X.ToString();
        }
        public static string GetAccountingVoucher(){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       T1.[Date], ");
            X.Append("       T1.[VchType] as [Type], ");
            X.Append("       T1.[VchSeriesCode], ");
            X.Append("       T1.[MasterCode1] as [PartyCode], ");
            X.Append("       T1.[VchNo] as [Number], ");
            X.Append("       T1.[TranType] , ");
            X.Append("       T1.[StockUpdationDate] as [PDCDate], ");
            X.Append("       T1.[VchAmtBaseCur] as [Amount] , ");
            X.Append("       VO.[Narration1] as [Narration]  ");
            X.Append("FROM");
            X.Append("       [Tran1] T1 ");
            X.Append("LEFT JOIN");
            X.Append("       [VchOtherInfo] VO ");
            X.Append("       ON T1.[VchCode] = VO.[VchCode] ");
            X.Append("WHERE");
            X.Append("       T1.[VchCode]=@voucherCode ");

            return X.ToString();
        }
        public static string ListVoucherTax(){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       T2.[MasterCode1] as [Code], ");
            X.Append("       T2.[SrNo], ");
            X.Append("       T2.[Value1] as [Rate], ");
            X.Append("       T2.[Value3] as [Amount] , ");
            X.Append("       M1.[I1] as [TaxNature] ");
            X.Append("FROM");
            X.Append("       [Tran2] T2 ");
            X.Append("INNER JOIN");
            X.Append("       [Master1] M1 ");
            X.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            X.Append("WHERE");
            X.Append("        [VchCode] = @voucherCode");
            X.Append("    AND [Rectype] = @recType ");
            X.Append("ORDER BY");
            X.Append("       T2.[SrNo] ");

            return X.ToString();
        }
        public static string GetItemTax(string version){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       T2.[D11] as [TotalAmount], ");
            X.Append("       T2.[D12] as [Rate1], ");
            X.Append("       T2.[D14] as [Amount1], ");
            if (version == "17") {
                X.Append("       T2.[D33] as [Rate2], ");
                X.Append("       T2.[D34] as [Amount2] ");
            } else {
                X.Append("       CONVERT(FLOAT, 0.0)  as [Rate2], ");
                X.Append("       CONVERT(FLOAT, 0.0)  as [Amount2] ");
            }
            X.Append("FROM");
            X.Append("       [Tran2] T2 ");
            X.Append("WHERE");
            X.Append("           T2.[VchCode]= @voucherCode");
            X.Append("    AND    T2.[Rectype] = @rectype  ");
            X.Append("    AND    T2.[MasterCode1]= @itemCode ");

            return X.ToString();
        }
        public static string GetORGSalePurc() {
            StringBuilder X = new StringBuilder();
            X.Append("SELECT");
            X.Append("       [VchCode], ");
            X.Append("       [VchNo], ");
            X.Append("       [VchDate], ");
            X.Append("       [TaxableAmt], ");
            X.Append("       [TaxAmt], ");
            X.Append("       [RegType], ");
            X.Append("       [TaxAmt1], ");
            X.Append("       [SchgAmt] ");
            X.Append("FROM");
            X.Append("       [ORGSALEPURC] ");
            X.Append("WHERE");
            X.Append("       [VchCode]= @voucherCode ");

            return X.ToString();
        }
        public static string ListVoucherItems(){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       T2.[MasterCode1] as [ItemCode], ");
            X.Append("       T2.[Value1] as [Quantity], ");
            X.Append("       T2.[Value2] as [AltQuantity], ");
            X.Append("       T2.[Value3] as [Amount], ");
            X.Append("       T2.[CM2] as [UnitCode], ");
            X.Append("       T2.[D4] as [Price], ");
            X.Append("       T2.[D5] as [AmountWithTax], ");
            X.Append("       T2.[D6] as [ConversionFactor], ");
            X.Append("       T2.[D18] as [MRPPrice], ");
            X.Append("       T2.[SrNo] ");
            X.Append("FROM");
            X.Append("       [Tran2] T2 ");
            X.Append("WHERE");
            X.Append("           T2.[VchCode]= @voucherCode AND T2.[Rectype] = @rectype  ");
            X.Append("      AND  T2.[SrNo] >= 1 And T2.[SrNo] <= 1000 ");
            X.Append("ORDER BY");
            X.Append("       T2.[SrNo] ");

            return X.ToString();
        }
        #endregion

        #region Get...
        public static string GetInventoryVoucher(){
            StringBuilder X=new StringBuilder();
            X.Append("SELECT");
            X.Append("       T1.[Date], ");
            X.Append("       T1.[VchType] as [Type], ");
            X.Append("       T1.[VchSeriesCode], ");
            X.Append("       T1.[VchNo] as [Number], ");
            X.Append("       T1.[CM1] as [SaleTypeCode], ");
            X.Append("       T1.[CM6] as [SaleAccountCode], ");
            X.Append("       T1.[MasterCode1] as [PartyCode], ");
            X.Append("       T1.[MasterCode2] as [GodownCode], ");
            X.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            X.Append("       T1.[VchSalePurcAmt] as [SaleAmount], ");
            X.Append("       Vf.[Narration1] as [Narration] ");
            X.Append("FROM");
            X.Append("       [Tran1] T1 ");
            X.Append("LEFT JOIN");
            X.Append("       [VchOtherInfo] Vf ");
            X.Append("       ON T1.[VchCode] = Vf.[VchCode] ");
            X.Append("WHERE");
            X.Append("       T1.[VchCode]= @voucherCode ");

            return X.ToString();
        }
        public static string CashAccountAmount(IList<long> accountCode) {
            StringBuilder X = new StringBuilder();
            X.Append("SELECT ");
            X.Append("       (OpBal+RunningBal) as ClosingBalance ");
            X.Append("FROM");
            X.Append("(SELECT ");
            X.Append("(SELECT ");
            X.Append("       [D1] ");
            X.Append("FROM");
            X.Append("      [Folio1] ");
            X.Append("WHERE");
            X.Append("      MasterCode = M1.Code) as OpBal, ");

            X.Append("(SELECT ");
            X.Append("       Sum(Value1) ");
            X.Append("FROM");
            X.Append("       [Tran2] ");
            X.Append("WHERE");
            X.Append("       Date <= @date AND RecType = 1 ");
            // A null or empty list is replaced by MasterCode1 = 0. Otherwise the codes are joined,
            // so the list 3, 7 gives IN (3,7).
            if (accountCode == null || accountCode.Count <= 0) {
                X.Append("        AND [MasterCode1] =0) as RunningBal ");
            } else {
                X.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ", string.Join(",", accountCode));
            }
            X.Append("FROM");
            X.Append("       [Master1] M1 ");
            X.Append("WHERE");
            // The cash account code is written in as the byte value of DefaultAccount.CashInHand.
            // The closing parenthesis ends the derived table D that the outer SELECT adds up.
            X.AppendFormat("       M1.Code={0}) D ", (byte)DefaultAccount.CashInHand);
            return X.ToString();
        }
        #endregion
    }
}
