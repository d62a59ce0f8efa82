/*
 * Builds Access SQL text for account reports and for reading a stored voucher's header, lines,
 * references, tax and balances. Each static method only returns a string and runs nothing. The
 * caller runs the string and binds the named parameters that method uses, such as @startDate,
 * @endDate, @statusDate, @date, @voucherCode, @vchType, @recType or @itemCode. The bill reports
 * nest three builders: a voucher-row query, a per-RefCode sum, and a status-specific join of the
 * two, all wrapped in an outer ordering SELECT. No method keeps state, so the methods can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        #region Reports

        /// <summary>
        /// Returns the receivable-bill query. With accountCode 0 or less no account clause is
        /// added, so bills of every account are listed. Each result row carries Date, Type, Number,
        /// TotalAmount, DueDate, RefCode, RefNo, ContactNumber, ExceededDay and PendingAmount,
        /// sorted by Date then Type.
        /// </summary>
        public static String BillsReceivableReport(Int64 accountCode, DSBillStatus billStatus)
        {
            // Inner voucher query TV gives one row per Tran3 row, with the voucher number from
            // Tran1 and the party's mobile from MasterAddressInfo. Both joins are LEFT, so a row
            // with no match still appears, with nulls in those columns.
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T3.[Date], ");
            builder.Append("       T3.[VchType] as [Type], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       T3.[Value1] as [TotalAmount], ");
            builder.Append("       T3.[DueDate], ");
            builder.Append("       T3.[RefCode], ");
            builder.Append("       LTRIM(T3.[No]) as [RefNo], ");
            builder.Append("       MA.[Mobile] as [ContactNumber] ");

            builder.Append("FROM");
            // Access requires the first join to be wrapped in parentheses before a second join can
            // follow in the same FROM clause.
            builder.Append(" ( ");
            builder.Append("       [Tran3] T3 ");
            builder.Append("LEFT JOIN");
            builder.Append("       [MasterAddressInfo] MA ");
            builder.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            builder.Append(" ) ");
            builder.Append("LEFT JOIN");
            builder.Append("       [Tran1] T1 ");
            builder.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            builder.Append("WHERE");
                // These fixed clauses each end in AND so that the optional account clause can sit
                // between them. The date clause comes last and carries no AND, which keeps the
                // WHERE valid whether or not the account clause is present.
                builder.Append("       T3.[RecType] = 1 AND ");
                builder.Append("       T3.[Method] = 1 AND ");
            // The if guards only the next line. The MasterCode2, Value1 and date clauses below it
            // are always appended.
            if(accountCode > 0L)
            builder.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
                builder.Append("       T3.[MasterCode2] = 0 AND ");
                // Only rows with negative Value1 enter TV. BillsPayableReport keeps positive rows
                // instead.
                builder.Append("       T3.[Value1] < 0 AND ");
                // Both ends of the range are inclusive.
                builder.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");

            // Query TB sums Value1 per RefCode over every RecType 1 Tran3 row up to @statusDate.
            // It has no Method, sign or start-date filter, so settling rows are counted too. For
            // example, a bill row of -500 and a later +500 row on the same RefCode give
            // PendingAmount 0.
            var bill = new StringBuilder();
            bill.Append("SELECT");
            bill.Append("       T.[RefCode], ");
            bill.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            bill.Append("FROM");
            bill.Append("       [TRAN3] T ");
            bill.Append("WHERE");
            bill.Append("       T.[RecType] = 1 AND ");
            if(accountCode > 0L)
            bill.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
                // Because the sum stops at @statusDate, a settlement dated after it still leaves
                // the bill's PendingAmount nonzero.
                bill.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            bill.Append("GROUP BY");
            bill.Append("       T.[RefCode] ");

            // Every case joins TV to TB on RefCode with an INNER JOIN, so a TV row whose RefCode
            // has no TB sum is dropped. The cases differ only in how ExceededDay is computed and
            // in the balance filter.
            var reports = new StringBuilder();
            switch (billStatus)
            {
                // Pending keeps nonzero balances and counts ExceededDay from the voucher date. A
                // bill dated ten days before @statusDate gives 10.
                case DSBillStatus.Pending:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       DATEDIFF('d', TV.[Date], DATEVALUE(@statusDate)) as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
                    reports.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                // Due keeps nonzero balances whose DueDate has already been reached, counting days
                // past DueDate. A due date three days before @statusDate gives 3, and one on
                // @statusDate gives 0.
                case DSBillStatus.Due:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate)) as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
                    reports.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                // Cleared keeps only RefCodes whose summed Value1 is exactly zero, and fixes
                // ExceededDay at 0.
                case DSBillStatus.Cleared:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       0 as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
                    reports.Append("       TB.[PendingAmount] = 0 ");
                    break;
                // All applies no balance filter. IIF sets ExceededDay to 0 for zero balances and
                // otherwise counts days from DueDate, which comes out negative when DueDate is
                // after @statusDate.
                case DSBillStatus.All:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       IIF (TB.[PendingAmount] = 0, 0, DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate))) as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[Date] <= DATEVALUE(@statusDate) ");
                    break;
            }

            // The outer SELECT lets ORDER BY sort the joined rows by the Date and Type aliases
            // carried from TV.
            var query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", reports);
            query.Append("ORDER BY");
            query.Append("       [Date], [Type] ");
            return query.ToString();
        }
        /// <summary>
        /// Builds the same query shape as BillsReceivableReport. The only difference in the text is
        /// that TV keeps Tran3 rows with positive Value1; columns, joins and status cases are
        /// otherwise identical.
        /// </summary>
        public static String BillsPayableReport(Int64 accountCode, DSBillStatus billStatus)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T3.[Date], ");
            builder.Append("       T3.[VchType] as [Type], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       T3.[Value1] as [TotalAmount], ");
            builder.Append("       T3.[DueDate], ");
            builder.Append("       T3.[RefCode], ");
            builder.Append("       LTRIM(T3.[No]) as [RefNo], ");
            builder.Append("       MA.[Mobile] as [ContactNumber] ");

            builder.Append("FROM");
            builder.Append(" ( ");
            builder.Append("       [Tran3] T3 ");
            builder.Append("LEFT JOIN");
            builder.Append("       [MasterAddressInfo] MA ");
            builder.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            builder.Append(" ) ");
            builder.Append("LEFT JOIN");
            builder.Append("       [Tran1] T1 ");
            builder.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            builder.Append("WHERE");
            builder.Append("       T3.[RecType] = 1 AND ");
            builder.Append("       T3.[Method] = 1 AND ");
            // Only the next line is guarded; the remaining clauses are always appended. The date
            // clause is last, so no trailing AND is left.
            if (accountCode > 0L)
                builder.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
                builder.Append("       T3.[MasterCode2] = 0 AND ");
                // A positive Value1 selects the opposite side from the receivable report, which
                // keeps negative rows.
                builder.Append("       T3.[Value1] > 0 AND ");
                builder.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");

            // TB sums both signs per RefCode. A payable bill of +800 with a -300 payment gives
            // PendingAmount 500.
            var bill = new StringBuilder();
            bill.Append("SELECT");
            bill.Append("       T.[RefCode], ");
            bill.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            bill.Append("FROM");
            bill.Append("       [TRAN3] T ");
            bill.Append("WHERE");
            bill.Append("       T.[RecType] = 1 AND ");
            if (accountCode > 0L)
                bill.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
            bill.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            bill.Append("GROUP BY");
            bill.Append("       T.[RefCode] ");

            var reports = new StringBuilder();
            // These are the same four cases as the receivable report. Pending and Due need a
            // nonzero TB sum, Cleared needs exactly zero, and All keeps every joined RefCode.
            switch (billStatus)
            {
                case DSBillStatus.Pending:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       DATEDIFF('d', TV.[Date], DATEVALUE(@statusDate)) as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
                    reports.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case DSBillStatus.Due:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate)) as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
                    reports.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case DSBillStatus.Cleared:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       0 as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
                    reports.Append("       TB.[PendingAmount] = 0 ");
                    break;
                case DSBillStatus.All:
                    reports.Append("SELECT");
                    reports.Append("       TV.*, ");
                    reports.Append("       IIF (TB.[PendingAmount] = 0, 0, DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate))) as [ExceededDay], ");
                    reports.Append("       TB.[PendingAmount] ");
                    reports.Append("FROM");
                    reports.AppendFormat(" ({0}) TV ", builder);
                    reports.Append("INNER JOIN");
                    reports.AppendFormat(" ({0}) TB ", bill);
                    reports.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    reports.Append("WHERE");
                    reports.Append("       TV.[Date] <= DATEVALUE(@statusDate) ");
                    break;
            }

            // Wraps the status query so the sort applies to its aliased Date and Type columns.
            var query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) as D ", reports);
            query.Append("ORDER BY");
            query.Append("       [Date], [Type] ");
            return query.ToString();
        }
        public static String AccountLedgerReport(Int64 accountCode)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T2.[Date], ");
            builder.Append("       M1.[Name] as [AccountName],");
            builder.Append("       T2.[MasterCode1] as [AccountCode], ");
            builder.Append("       T2.[VchCode] as [Code] , ");
            builder.Append("       T2.[VchType] as [Type], ");
            builder.Append("       T2.[VchNo] as [Number], ");
            builder.Append("       T2.[Value1] as [Amount], ");
            builder.Append("       T2.[ShortNar] as [Narration] ");
            builder.Append("FROM");
            builder.Append("       [TRAN2] T2 ");
            // The INNER JOIN drops Tran2 lines whose MasterCode1 has no Master1 row.
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            builder.Append("WHERE");
            // The guarded clause ends in AND, and the date clause after it is always appended, so
            // the WHERE is complete either way.
            if (accountCode > 0L)
                builder.Append("       [MasterCode1] = @accountCode AND ");
                builder.Append("       ([Date] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
            builder.Append("ORDER BY");
            builder.Append("       [Date], [VchCode], [VchNo] ");
            return builder.ToString();
        }
        /// <summary>
        /// Returns the day book: every RecType 1 Tran2 line in the date range, together with its
        /// Tran1 header and Master1 account. A voucher therefore yields one row per matching line,
        /// with the header fields repeated on each row.
        /// </summary>
        public static String DayBookReport()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T1.[Date], ");
            builder.Append("       T1.[VchCode] as [Code] , ");
            builder.Append("       T1.[VchType] as [Type], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       M1.[Code] as [AccountCode],");
            builder.Append("       M1.[Name] as [AccountName],");
            builder.Append("       T2.[Value1] as [Amount], ");
            builder.Append("       T2.[ShortNar] as [Narration] ");
            builder.Append("FROM");
            // The first join must be wrapped in parentheses before Access accepts the second INNER
            // JOIN.
            builder.Append(" ( ");
            builder.Append("       [Tran1] T1 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Tran2] T2 ");
            builder.Append("       ON T2.[VchCode] = T1.[VchCode] ");
            builder.Append(" ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            builder.Append("WHERE");
                // The date test uses the Tran1 header date, not any date on the Tran2 line.
                builder.Append("       T2.[RecType] = 1 AND ");
                builder.Append("       (T1.[Date] >= DATEVALUE(@startDate) AND T1.[Date] <= DATEVALUE(@endDate)) ");
            builder.Append("ORDER BY");
            // Within a date, rows sort by type, number and code. Lines of one voucher share all
            // four keys, so they stay together.
            builder.Append("      T1.[Date], T1.[VchType], T1.[VchNo], T1.[VchCode] ");
            return builder.ToString();
        }
        /// <summary>
        /// Returns the sale register: one row per Sales-type Tran1 header in the date range. The
        /// party comes from MasterCode1 and the godown from MasterCode2, both looked up in Master1.
        /// Any filter argument of 0 or less leaves that filter out.
        /// </summary>
        public static String SaleRegisterReport(Int64 accountCode,Int64 seriesCode, Int64 saleTypeCode)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T1.[Date], ");
            builder.Append("       T1.[VchCode] as [Code] , ");
            builder.Append("       T1.[VchType] as [Type], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       M1.[Code] as [AccountCode], ");
            builder.Append("       M1.[Name] as [AccountName], ");
            builder.Append("       T1.[VchSalePurcAmt] as [SaleAmount], ");
            builder.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            builder.Append("       M2.[Code] as [GodownCode], ");
            builder.Append("       M2.[Name] as [GodownName] ");
            builder.Append("FROM");
            builder.Append(" ( ");
            builder.Append("       [Tran1] T1 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            builder.Append(" ) ");
            // Master1 is joined a second time under the alias M2. Both joins are INNER, so a
            // voucher missing either master row is left out.
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M2 ");
            builder.Append("       ON M2.[Code] = T1.[MasterCode2] ");
            builder.Append("WHERE");
                // The enum is cast to Byte so that its number, not its name, is written into the
                // SQL.
                builder.AppendFormat(" T1.[VchType] = {0} AND ", (Byte)VoucherEntryType.Sales);
                builder.Append("       (T1.[Date] >= DATEVALUE(@startDate) AND T1.[Date] <= DATEVALUE(@endDate)) ");
            // Optional clauses start with AND and follow the date clause, so any combination of
            // them is valid. String.Join receives a single Int64 here, so the IN list holds just
            // that code; accountCode 42 gives IN (42).
            if(accountCode > 0L)
                builder.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", String.Join(",",accountCode));
            if (saleTypeCode > 0L)
                builder.AppendFormat("       AND T1.[CM1] = {0} ", saleTypeCode);
            if (seriesCode > 0L)
                builder.AppendFormat("       AND T1.[VchSeriesCode] = {0} ", seriesCode);
            builder.Append("ORDER BY");
            builder.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return builder.ToString();
        }
        /// <summary>
        /// Returns the purchase register. It is built like SaleRegisterReport but uses the Purchase
        /// voucher type, labels VchSalePurcAmt as PurchaseAmount, and takes no series filter.
        /// </summary>
        public static String PurchaseRegisterReport(Int64 accountCode,Int64 purchaseTypeCode)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T1.[Date], ");
            builder.Append("       T1.[VchCode] as [Code] , ");
            builder.Append("       T1.[VchType] as [Type], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       M1.[Code] as [AccountCode], ");
            builder.Append("       M1.[Name] as [AccountName], ");
            builder.Append("       T1.[VchSalePurcAmt] as [PurchaseAmount], ");
            builder.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            builder.Append("       M2.[Code] as [GodownCode], ");
            builder.Append("       M2.[Name] as [GodownName] ");
            builder.Append("FROM");
            builder.Append(" ( ");
            builder.Append("       [Tran1] T1 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            builder.Append(" ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M2 ");
            builder.Append("       ON M2.[Code] = T1.[MasterCode2] ");
            builder.Append("WHERE");
            // The cast to Byte embeds the numeric voucher type rather than the enum name.
            builder.AppendFormat(" T1.[VchType] = {0} AND ", (Byte)VoucherEntryType.Purchase);
            builder.Append("       (T1.[Date] >= DATEVALUE(@startDate) AND T1.[Date] <= DATEVALUE(@endDate)) ");
            // With accountCode 7 this adds AND T1.[MasterCode1] IN (7); a value of 0 or less adds
            // nothing.
            if(accountCode > 0L)
                builder.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", String.Join(",", accountCode));
            if(purchaseTypeCode > 0L)
                builder.AppendFormat("       AND T1.[CM1] = {0} ", purchaseTypeCode);
            builder.Append("ORDER BY");
            builder.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return builder.ToString();
        }

       
        #endregion

        #region Voucher retrival

        public static String ListCostCentre()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       [MasterCode1],");
            builder.Append("       [MasterCode2],");
            builder.Append("       [SrNo],");
            builder.Append("       [Value1],");
            builder.Append("       [ShortNar] ");
            builder.Append("FROM");
            builder.Append("       [Tran5] ");
            builder.Append("WHERE");
            builder.Append("          [VchCode]= @vchCode ");
            builder.Append("     AND  [VchType]= @vchType ");
            builder.Append("ORDER BY");
            builder.Append("       [SrNo]");
            return builder.ToString();
        }
        public static String ListTransactions()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       [MasterCode1] as [AccountCode], ");
            builder.Append("       [Value1] as [Amount],  ");
            builder.Append("       [ShortNar] as [ShortNarration] ");
            builder.Append("FROM");
            builder.Append("       [Tran2] ");
            builder.Append("WHERE");
            builder.Append("          [VchCode]= @vchCode ");
            builder.Append("      AND [VchType]= @vchType ");
            builder.Append("ORDER BY");
            builder.Append("       [SrNo]");
            return builder.ToString();
        }
        public static String ListAccountReferences()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate]  ");
            builder.Append("FROM");
            builder.Append("       [Tran3] ");
            builder.Append("WHERE");
            builder.Append("          [VchCode] = @voucherCode ");
            builder.Append("    AND   [VchType] = @type ");
            builder.Append("    AND   [RecType] = @recType ");
            builder.Append("ORDER BY");
            builder.Append("       [SrNo] ");
            return builder.ToString();
        }
        public static String GetAccountingVoucher()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T1.[Date], ");
            builder.Append("       T1.[VchType] as [Type], ");
            builder.Append("       T1.[VchSeriesCode], ");
            builder.Append("       T1.[MasterCode1] as [PartyCode], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       T1.[TranType] , ");
            builder.Append("       T1.[StockUpdationDate] as [PDCDate], ");
            builder.Append("       T1.[VchAmtBaseCur] as [Amount] , ");
            builder.Append("       VO.[Narration1] as [Narration]  ");
            builder.Append("FROM");
            builder.Append("       [Tran1] T1 ");
            builder.Append("LEFT JOIN");
            builder.Append("       [VchOtherInfo] VO ");
            builder.Append("       ON T1.[VchCode] = VO.[VchCode] ");
            builder.Append("WHERE");
            builder.Append("       T1.[VchCode]= @voucherCode ");
            return builder.ToString();
        }
        public static String ListVoucherTax()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T2.[MasterCode1] as [Code], ");
            builder.Append("       T2.[SrNo], ");
            builder.Append("       T2.[Value1] as [Rate], ");
            builder.Append("       T2.[Value3] as [Amount] , ");
            builder.Append("       M1.[I1] as [TaxNature] ");
            builder.Append("FROM");
            builder.Append("       [Tran2] T2 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            builder.Append("WHERE");
            // No space follows @voucherCode, so the next fragment must keep its leading spaces for
            // the SQL to parse.
            builder.Append("        T2.[VchCode] = @voucherCode");
            builder.Append("  AND   T2.[Rectype] = @recType ");
            builder.Append("ORDER BY");
            builder.Append("       T2.[SrNo] ");
            return builder.ToString();
        }
        public static String GetItemTax(String version)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T2.[D11] as [TotalAmount], ");
            builder.Append("       T2.[D12] as [Rate1], ");
            builder.Append("       T2.[D14] as [Amount1], ");
            if (version == "17")
            {
                builder.Append("       T2.[D33] as [Rate2], ");
                builder.Append("       T2.[D34] as [Amount2] ");
            }
            else
            {
                // CDBL types the zero columns as Double.
                builder.Append("       CDBL(0.0) as [Rate2], ");
                builder.Append("       CDBL(0.0)  as [Amount2] ");
            }
            builder.Append("FROM");
            builder.Append("       [Tran2] T2 ");
            builder.Append("WHERE");
            builder.Append("           T2.[VchCode]= @voucherCode");
            builder.Append("    AND    T2.[MasterCode1]= @itemCode ");
            builder.Append("    AND    T2.[Rectype] = @rectype  ");
            return builder.ToString();
        }
        public static String ListVoucherItems()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T2.[MasterCode1] as [ItemCode], ");
            builder.Append("       T2.[Value1] as [Quantity], ");
            builder.Append("       T2.[Value2] as [AltQuantity], ");
            builder.Append("       T2.[Value3] as [Amount], ");
            builder.Append("       T2.[CM2] as [UnitCode], ");
            builder.Append("       T2.[D4] as [Price], ");
            builder.Append("       T2.[D5] as [AmountWithTax], ");
            builder.Append("       T2.[D6] as [ConversionFactor], ");
            builder.Append("       T2.[D18] as [MRPPrice], ");
            builder.Append("       T2.[SrNo] ");
            builder.Append("FROM");
            builder.Append("       [Tran2] T2 ");
            builder.Append("WHERE");
            builder.Append("           T2.[VchCode]= @voucherCode AND T2.[Rectype] = @rectype  ");
            // Only SrNo values from 1 through 1000 inclusive are returned; rows numbered 0 or
            // above 1000 are excluded.
            builder.Append("      AND  T2.[SrNo] >= 1 And T2.[SrNo] <= 1000 ");
            builder.Append("ORDER BY");
            builder.Append("       T2.[SrNo] ");
            return builder.ToString();
        }
        public static String GetInventoryVoucher()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       T1.[Date], ");
            builder.Append("       T1.[VchType] as [Type], ");
            builder.Append("       T1.[VchSeriesCode], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       T1.[CM1] as [SaleTypeCode], ");
            builder.Append("       T1.[CM6] as [SaleAccountCode], ");
            builder.Append("       T1.[MasterCode1] as [PartyCode], ");
            builder.Append("       T1.[MasterCode2] as [GodownCode], ");
            builder.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            builder.Append("       T1.[VchSalePurcAmt] as [SaleAmount], ");
            builder.Append("       Vf.[Narration1] as [Narration] ");
            builder.Append("FROM");
            builder.Append("       [Tran1] T1 ");
            builder.Append("LEFT JOIN");
            builder.Append("       [VchOtherInfo] Vf ");
            builder.Append("       ON T1.[VchCode] = Vf.[VchCode] ");
            builder.Append("WHERE");
            builder.Append("       T1.[VchCode]= @voucherCode ");
            return builder.ToString();
        }
        public static String GetORGSalePurc()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [VchDate], ");
            builder.Append("       [TaxableAmt], ");
            builder.Append("       [TaxAmt], ");
            builder.Append("       [RegType], ");
            builder.Append("       [TaxAmt1], ");
            builder.Append("       [SchgAmt] ");
            builder.Append("FROM");
            builder.Append("       [ORGSALEPURC] ");
            builder.Append("WHERE");
            builder.Append("       [VchCode]= @voucherCode ");
            return builder.ToString();
        }
        public static String CashAccountAmount(IList<Int64> accountCode)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT ");
            // IIF with ISNULL turns a missing opening balance or an empty sum into 0.0, because
            // adding a null would make the whole ClosingBalance null.
            builder.Append("       (IIF(ISNULL(OpBal), 0.0, OpBal)+IIF(ISNULL(RunningBal), 0.0, RunningBal)) as ClosingBalance ");
            builder.Append("FROM");

            builder.Append("(SELECT ");
            builder.Append("(SELECT ");
            builder.Append("       [D1] ");
            builder.Append("FROM");
            builder.Append("      [Folio1] ");
            builder.Append("WHERE");
            // This is a correlated subquery: M1.Code comes from the outer Master1 row chosen by
            // the final WHERE.
            builder.Append("      MasterCode = M1.Code) as OpBal, ");
            builder.Append("(SELECT ");
            builder.Append("       Sum(Value1) ");
            builder.Append("FROM");
            builder.Append("       [Tran2] ");
            builder.Append("WHERE");
            // The comparison is <=, so transactions dated on @date itself are counted.
            builder.Append("       Date <= DATEVALUE(@date) AND RecType = 1 ");
            // A null or empty list falls back to MasterCode1 = 0, so only rows with that code are
            // summed. Otherwise the codes are joined; 3, 8 and 12 give IN (3,8,12).
            if (accountCode == null || accountCode.Count <= 0)
                builder.Append("        AND [MasterCode1] =0) as RunningBal ");
            else
                builder.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ",
                                     String.Join(",", accountCode));
            builder.Append("FROM");
            builder.Append("       [Master1] M1 ");
            builder.Append("WHERE");
            // The Cash enum value is written as a number literal. The closing parenthesis ends the
            // derived table D.
            builder.AppendFormat("       M1.Code={0}) D ", (Byte)AccountSpecialGroup.Cash);
            return builder.ToString();
        }
        /// <summary>
        /// Same query as CashAccountAmount, except that OpBal comes from the Master1 row whose Code
        /// equals the BankAccounts group value. RunningBal still covers only the codes passed in.
        /// </summary>
        public static String BankAccountAmount(IList<Int64> accountCode)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT ");
            builder.Append("       (IIF(ISNULL(OpBal), 0.0, OpBal)+IIF(ISNULL(RunningBal), 0.0, RunningBal)) as ClosingBalance ");
            builder.Append("FROM");

            builder.Append("(SELECT ");
            builder.Append("(SELECT ");
            builder.Append("       [D1] ");
            builder.Append("FROM");
            builder.Append("      [Folio1] ");
            builder.Append("WHERE");
            builder.Append("      MasterCode = M1.Code) as OpBal, ");
            builder.Append("(SELECT ");
            builder.Append("       Sum(Value1) ");
            builder.Append("FROM");
            builder.Append("       [Tran2] ");
            builder.Append("WHERE");
            builder.Append("       Date <= DATEVALUE(@date) AND RecType = 1  ");
            // Null or empty input sums rows with MasterCode1 = 0; otherwise the list goes into IN,
            // so 5 and 9 become IN (5,9).
            if (accountCode == null || accountCode.Count <= 0)
                builder.Append("        AND [MasterCode1] =0) as RunningBal ");
            else
                builder.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ",
                                     String.Join(",", accountCode));
            builder.Append("FROM");
            builder.Append("       [Master1] M1 ");
            builder.Append("WHERE");
            builder.AppendFormat("       M1.Code={0}) D", (Byte)AccountSpecialGroup.BankAccounts);
            return builder.ToString();
        }
        public static String AmountReceivable()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT ");
            builder.Append("       SUM(Amount) as ClosingBalance  ");
            builder.Append("FROM");

            builder.Append("(SELECT ");
            // DISTINCT removes repeated identical rows, such as those produced when several Help1
            // rows match one Code, so each account's Amount is summed once.
            builder.Append("         Distinct M.Code,M.Name,");
            builder.Append("         S1.MTB  AS MainTransBal,");
            builder.Append("         F.MainOpBal, ");
            // Nulls are taken as 0.0 before adding. An opening balance of -100 and transactions of
            // -50 give Amount -150.
            builder.Append("         (IIF(ISNULL(S1.MTB), 0.0, S1.MTB) +IIF(ISNULL(F.MainOpBal), 0.0, F.MainOpBal))as [Amount] ");
            builder.Append("FROM");
            // The three opening parentheses nest the joins, as Access requires when more than two
            // sources share one FROM.
            builder.Append(" ((( ");
            builder.Append("       [Master1] M ");
            builder.Append("INNER JOIN");
            builder.Append("       [Help1] H1 ");
            builder.Append("       ON M.[Code]=H1.[Code] ");
            builder.Append(" ) ");
            // Folio1 is summed per MasterCode before the join. Because the join is INNER, accounts
            // with no Folio1 row are left out entirely.
            builder.Append("INNER JOIN");
            builder.Append("(SELECT ");
            builder.Append("      MasterCode, SUM(D1) as MainOpBal ");
            builder.Append("FROM");
            builder.Append("      [Folio1] ");
            builder.Append("Group By ");
            builder.Append("      MasterCode) as F ");
            builder.Append("      ON F.mastercode=  M.Code ");
            builder.Append(" ) ");
            // The LEFT JOIN keeps accounts with no Tran2 rows up to @date; their MTB is null and
            // counts as 0.
            builder.Append("LEFT JOIN");
            builder.Append("(SELECT ");
            builder.Append("      mastercode1, Sum(Value1)  AS MTB ");
            builder.Append("FROM");
            builder.Append("       [Tran2] ");
            builder.Append("WHERE");
            builder.Append("       Date <=  DATEVALUE(@date) AND   ");
            builder.Append("       RecType = 1  ");
            builder.Append("Group By ");
            builder.Append("      MasterCode1) as S1 ");
            builder.Append("      ON (S1.Mastercode1 = M.Code) ");
            builder.Append(" ) ");
            builder.Append("WHERE");
            // The enums are cast to numbers for the literals. I10 must be 0, and the Help1 RecType
            // must equal the SundryDebtors group value.
            builder.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (Int16)AccGroupType.SundryDebtors);
            builder.AppendFormat(" M.[MasterType] = {0} ", (Byte)AccountMasterType.Account);
            builder.Append("       ) D ");
            // Only negative Amounts are summed, so an account at +20 adds nothing. If no account
            // is negative, SUM returns null rather than 0.
            builder.Append("WHERE");
            builder.Append("        Amount<0");
            return builder.ToString();
        }

        #endregion
    }
}
