/*
 * Builds Access SQL statements as strings: account reports (bills payable, receivable and payable
 * balances, ledger, day book, sale and purchase registers) and reads of a single voucher's header,
 * lines, references, cost-centre rows, tax, item tax, discounts and items. Each static method
 * fills a StringBuilder with one statement and returns its text; none executes it, and the methods
 * share no state. Codes known at build time, such as account, group, series and type codes and
 * enum record-type numbers, are written into the text. Dates and voucher keys stay as named @
 * parameters that the caller must bind. Optional filters are added only for a positive code or a
 * non-empty list, so zero means no filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy {
    internal partial class QueryHelperForAccess {
        /// <summary>
        /// Return SQLCommand for Bills Payable Report
        /// </summary>
        public static string BillsPayableReport(long accountCode, Enumerations.DSBillStatus billStatus) {
            // Bill Wise Amount
            StringBuilder sbBillWiseAmount = new StringBuilder();
            // The query is built in three layers. TV holds the bill rows in the date window and TB
            // holds the running total per reference as of @statusDate. The layer chosen by
            // billStatus joins the two, and an outer SELECT sorts the result. TV and TB are built
            // as plain text first and then pasted into the status layer as subqueries.
            sbBillWiseAmount.Append("SELECT");
            sbBillWiseAmount.Append("       T3.[Date], ");
            sbBillWiseAmount.Append("       T3.[VchType] as [Type], ");
            sbBillWiseAmount.Append("       T3.[VchCode] as [Code], ");
            sbBillWiseAmount.Append("       T1.[VchNo] as [Number], ");
            sbBillWiseAmount.Append("       T3.[Value1] as [TotalAmount], ");
            sbBillWiseAmount.Append("       T3.[DueDate], ");
            sbBillWiseAmount.Append("       T3.[RefCode], ");
            // LTRIM removes leading spaces from the stored reference number, so RefNo compares and
            // displays without padding.
            sbBillWiseAmount.Append("       LTRIM(T3.[No]) as [RefNo], ");
            sbBillWiseAmount.Append("       MA.[Mobile] as [ContactNumber] ");
            sbBillWiseAmount.Append("FROM");
            // Access needs the first join in parentheses before a second join can follow; the
            // bracket closes after the address join.
            sbBillWiseAmount.Append(" ( ");
            sbBillWiseAmount.Append("       [Tran3] T3 ");
            sbBillWiseAmount.Append("LEFT JOIN");
            sbBillWiseAmount.Append("       [MasterAddressInfo] MA ");
            sbBillWiseAmount.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            sbBillWiseAmount.Append(" ) ");
            sbBillWiseAmount.Append("LEFT JOIN");
            sbBillWiseAmount.Append("       [Tran1] T1 ");
            sbBillWiseAmount.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            sbBillWiseAmount.Append("WHERE");
            // Only Tran3 rows with RecType 1, Method 1, MasterCode2 0 and a positive Value1 count
            // as bill rows. Later rows against the same reference are left to the TB sum.
            sbBillWiseAmount.Append("       T3.[RecType] = 1 AND ");
            sbBillWiseAmount.Append("       T3.[Method] = 1 AND ");
            // A positive accountCode narrows the rows to that account; for example, 42 appends
            // "T3.[MasterCode1] = 42 AND". Zero or a negative value adds nothing, so every account
            // is included. Each filter ends in AND because the date test below always closes the
            // chain.
            if (accountCode > 0) {
                sbBillWiseAmount.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);    
            }
            sbBillWiseAmount.Append("       T3.[MasterCode2] = 0 AND ");
            sbBillWiseAmount.Append("       T3.[Value1] > 0 AND ");
            // Both bounds are inclusive. A bill dated outside the window is left out even if it is
            // still open on @statusDate.
            sbBillWiseAmount.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");
            
            // Total amount
            StringBuilder sbBillTotalAmount = new StringBuilder();
            // TB adds up every RecType 1 row per RefCode, whatever its Method, MasterCode2 or
            // sign. Rows posted against the bill's reference therefore offset the bill: a 1000
            // bill plus a -400 row gives PendingAmount 600, and plus a -1000 row gives 0.
            sbBillTotalAmount.Append("SELECT");
            sbBillTotalAmount.Append("       T.[RefCode], ");
            sbBillTotalAmount.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            sbBillTotalAmount.Append("FROM");
            sbBillTotalAmount.Append("       [TRAN3] T ");
            sbBillTotalAmount.Append("WHERE");
            sbBillTotalAmount.Append("       T.[RecType] = 1 AND ");
            if (accountCode > 0) {
                sbBillTotalAmount.AppendFormat("       T.[MasterCode1] = {0} AND ", accountCode);    
            }
            // Only an upper date bound is used, so settlements made before @startDate still reduce
            // the pending amount. AppendFormat has no arguments here and only appends the text.
            sbBillTotalAmount.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            sbBillTotalAmount.Append("GROUP BY");
            sbBillTotalAmount.Append("       T.[RefCode] ");
            
            // Bill Status
            StringBuilder sbBillStatus = new StringBuilder();
            // Only these four values produce a status subquery. Any other value leaves
            // sbBillStatus empty, and the outer SELECT then wraps an empty pair of parentheses.
            switch (billStatus) {
                case Enumerations.DSBillStatus.Pending:
                    sbBillStatus.Append("SELECT");
                    sbBillStatus.Append("       TV.*, ");
                    // For Pending, ExceededDay counts days from the bill date to @statusDate. A
                    // bill dated 10 days before @statusDate gets 10.
                    sbBillStatus.Append("       DATEDIFF('d', TV.[Date], DATEVALUE(@statusDate)) as [ExceededDay], ");
                    sbBillStatus.Append("       TB.[PendingAmount] ");
                    sbBillStatus.Append("FROM");
                    sbBillStatus.AppendFormat(" ({0}) TV ", sbBillWiseAmount);
                    // The INNER JOIN keeps a bill only when TB has a row for its RefCode. A bill
                    // dated on or before @statusDate is itself part of that sum under the same
                    // account filter, so it always finds its TB row.
                    sbBillStatus.Append("INNER JOIN");
                    sbBillStatus.AppendFormat(" ({0}) TB ", sbBillTotalAmount);
                    sbBillStatus.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    sbBillStatus.Append("WHERE");
                    sbBillStatus.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
                    // Any non-zero remainder counts as pending, whether positive or negative.
                    sbBillStatus.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case Enumerations.DSBillStatus.Due:
                    sbBillStatus.Append("SELECT");
                    sbBillStatus.Append("       TV.*, ");
                    // For Due, days are counted from DueDate, and the WHERE keeps only bills whose
                    // due date is on or before @statusDate. A bill due on @statusDate itself shows
                    // 0.
                    sbBillStatus.Append("       DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate)) as [ExceededDay], ");
                    sbBillStatus.Append("       TB.[PendingAmount] ");
                    sbBillStatus.Append("FROM");
                    sbBillStatus.AppendFormat(" ({0}) TV ", sbBillWiseAmount);
                    sbBillStatus.Append("INNER JOIN");
                    sbBillStatus.AppendFormat(" ({0}) TB ", sbBillTotalAmount);
                    sbBillStatus.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    sbBillStatus.Append("WHERE");
                    sbBillStatus.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
                    sbBillStatus.Append("       TB.[PendingAmount] <> 0 ");
                    break;
                case Enumerations.DSBillStatus.Cleared:
                    sbBillStatus.Append("SELECT");
                    sbBillStatus.Append("       TV.*, ");
                    // A cleared bill has nothing outstanding, so ExceededDay is the constant 0
                    // instead of a date difference.
                    sbBillStatus.Append("       0 as [ExceededDay], ");
                    sbBillStatus.Append("       TB.[PendingAmount] ");
                    sbBillStatus.Append("FROM");
                    sbBillStatus.AppendFormat(" ({0}) TV ", sbBillWiseAmount);
                    sbBillStatus.Append("INNER JOIN");
                    sbBillStatus.AppendFormat(" ({0}) TB ", sbBillTotalAmount);
                    sbBillStatus.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    sbBillStatus.Append("WHERE");
                    sbBillStatus.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
                    // A bill counts as cleared only when its reference sums to exactly 0 as of
                    // @statusDate.
                    sbBillStatus.Append("       TB.[PendingAmount] = 0 ");
                    break;
                case Enumerations.DSBillStatus.All:           
                    sbBillStatus.Append("SELECT");
                    sbBillStatus.Append("       TV.*, ");
                    // For All, a settled bill (PendingAmount 0) gets 0. Any other bill gets days
                    // past DueDate, which is negative when the due date is still ahead: a bill due
                    // 5 days after @statusDate gives -5.
                    sbBillStatus.Append("       IIF (TB.[PendingAmount] = 0, 0, DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate))) as [ExceededDay], ");
                    sbBillStatus.Append("       TB.[PendingAmount] ");
                    sbBillStatus.Append("FROM");
                    sbBillStatus.AppendFormat(" ({0}) TV ", sbBillWiseAmount);
                    sbBillStatus.Append("INNER JOIN");
                    sbBillStatus.AppendFormat(" ({0}) TB ", sbBillTotalAmount);
                    sbBillStatus.Append("       ON TB.[RefCode] = TV.[RefCode] ");
                    sbBillStatus.Append("WHERE");
                    // All applies no PendingAmount test, so cleared and open bills appear
                    // together.
                    sbBillStatus.Append("       TV.[Date] <= DATEVALUE(@statusDate) ");
                    break;
            }
            
            // The status layer is wrapped as D so its aliased columns [Date] and [Type] can be
            // used to order the rows.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       * ");
            sbQuery.Append("FROM");
            sbQuery.AppendFormat(" ({0}) as D ", sbBillStatus);
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       [Date], [Type] ");
            
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Amount Receivable Report
        /// </summary>
        public static string AmountReceivableReport(IList<long> groupCodes) {
            // Sums Tran2 RecType 1 amounts per account up to and including @reportDate, giving one
            // TotalAmount per MasterCode1.
            StringBuilder sbTransation = new StringBuilder();
            sbTransation.Append("SELECT");
            sbTransation.Append("       T2.[MasterCode1] as MCode, ");
            sbTransation.Append("       SUM(T2.[Value1]) as [TotalAmount] ");
            sbTransation.Append("FROM");
            sbTransation.Append("     TRAN2 T2 ");
            sbTransation.Append("WHERE");
            sbTransation.Append("       T2.[RecType] = 1 ");            
            sbTransation.Append("       AND T2.[DATE] <= DATEVALUE(@reportDate) ");
            sbTransation.Append("GROUP BY T2.[MasterCode1] ");
            
            // Each account's balance is its transaction sum plus F1.[D1]. The inner joins drop any
            // account that lacks a MasterAddressInfo row, a FOLIO1 row, or at least one RecType 1
            // transaction on or before @reportDate.
            StringBuilder sbReport = new StringBuilder();
            sbReport.Append("SELECT");
            sbReport.Append("       M1.[Code], ");
            sbReport.Append("       M1.[Name], ");
            sbReport.Append("       MA.[Mobile], ");
            sbReport.Append("       (D.[TotalAmount]+F1.[D1]) As Amount ");
            sbReport.Append("FROM");
            sbReport.Append("      ((Master1 M1 ");
            sbReport.Append("      INNER JOIN ");
            sbReport.Append("      MasterAddressInfo MA  ");
            sbReport.Append("      ON MA.[MasterCode]=M1.[Code]) ");
            sbReport.Append("      INNER JOIN ");
            sbReport.Append("      FOLIO1 F1  ");
            sbReport.Append("      ON F1.[MasterCode]=M1.[Code]) ");
            sbReport.Append("      INNER JOIN ");
            sbReport.AppendFormat(" ({0}) as D ", sbTransation);
            sbReport.Append("      ON D.[MCode]=M1.[Code] ");
            sbReport.Append(" WHERE M1.[MasterType] = 2 ");
            // Only negative balances are kept. For example, TotalAmount -500 with D1 100 gives
            // -400, which is listed. A balance of exactly 0 appears in neither this report nor
            // AmountPayableReport.
            sbReport.Append(" AND (D.[TotalAmount]+F1.[D1])<0 ");
            // An empty list adds no group filter, and {3, 7} appends "AND M1.[PARENTGRP] IN
            // (3,7)". A null list throws on Count.
            if (groupCodes.Count>0) {
                sbReport.Append(" AND M1.[PARENTGRP] IN ("+ string.Join(",", groupCodes)+")");
            }                    
            sbReport.Append("ORDER BY");
            sbReport.Append("       M1.[Name] ");
            return sbReport.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Amount Payable Report 
        /// </summary>
        public static string AmountPayableReport(IList<long> groupCodes) {
            // Builds the same transaction sum and joins as AmountReceivableReport; only the sign
            // test on the balance differs.
            StringBuilder sbTransation = new StringBuilder();
            sbTransation.Append("SELECT");
            sbTransation.Append("       T2.[MasterCode1] as MCode, ");
            sbTransation.Append("       SUM(T2.[Value1]) as [TotalAmount] ");
            sbTransation.Append("FROM");
            sbTransation.Append("     TRAN2 T2 ");
            sbTransation.Append("WHERE");
            sbTransation.Append("       T2.[RecType] = 1 ");
            sbTransation.Append("       AND T2.[DATE] <= DATEVALUE(@reportDate) ");
            sbTransation.Append("GROUP BY T2.[MasterCode1] ");
            
            StringBuilder sbReport = new StringBuilder();
            sbReport.Append("SELECT");
            sbReport.Append("       M1.[Code], ");
            sbReport.Append("       M1.[Name], ");
            sbReport.Append("       MA.[Mobile], ");
            sbReport.Append("       (D.[TotalAmount]+F1.[D1]) As Amount ");
            sbReport.Append("FROM");
            sbReport.Append("      ((Master1 M1 ");
            sbReport.Append("      INNER JOIN ");
            sbReport.Append("      MasterAddressInfo MA  ");
            sbReport.Append("      ON MA.[MasterCode]=M1.[Code]) ");
            sbReport.Append("      INNER JOIN ");
            sbReport.Append("      FOLIO1 F1  ");
            sbReport.Append("      ON F1.[MasterCode]=M1.[Code]) ");
            sbReport.Append("      INNER JOIN ");
            sbReport.AppendFormat(" ({0}) as D ", sbTransation);
            sbReport.Append("      ON D.[MCode]=M1.[Code] ");
            sbReport.Append(" WHERE M1.[MasterType]=2");
            // Only positive balances are kept. TotalAmount 250 with D1 0 gives 250, which is
            // listed; the same account at -250 would appear only in the receivable report.
            sbReport.Append(" AND (D.[TotalAmount]+F1.[D1])>0 ");
            // The group filter follows the same rules as in AmountReceivableReport: an empty list
            // means all groups, and a null list throws.
            if (groupCodes.Count > 0) {
                sbReport.Append(" AND M1.[PARENTGRP] IN (" + string.Join(",", groupCodes) + ")");
            }
            sbReport.Append("ORDER BY");
            sbReport.Append("       M1.[Name] ");
            return sbReport.ToString();
        }

        /// <summary>
        /// Return SQLCommand for Account Ledger Report
        /// </summary>
        public static string AccountLedgerReport(long accountCode) {
            // Lists every Tran2 line in the date window together with its account name, one row
            // per line. The INNER JOIN drops lines whose MasterCode1 has no Master1 row.
            StringBuilder sbReport = new StringBuilder();
            sbReport.Append("SELECT");
            sbReport.Append("       T2.[Date], ");
            sbReport.Append("       M1.[Name] as [AccountName],");
            sbReport.Append("       T2.[MasterCode1] as [AccountCode], ");
            sbReport.Append("       T2.[VchCode] as [Code] , ");
            sbReport.Append("       T2.[VchType] as [Type], ");
            sbReport.Append("       T2.[VchNo] as [Number], ");
            sbReport.Append("       T2.[Value1] as [Amount], ");
            sbReport.Append("       T2.[ShortNar] as [Narration] ");
            sbReport.Append("FROM");
            sbReport.Append("       [TRAN2] T2 ");
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Master1] M1 ");
            sbReport.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            sbReport.Append("WHERE");
            // @accountCode appears in the text only when accountCode is positive, so the
            // parameters the caller binds must match. Otherwise lines from every account are
            // returned.
            if (accountCode > 0)
            {
                sbReport.Append("       [MasterCode1] = @accountCode AND ");
            }
            sbReport.Append("       ([Date] >= DATEVALUE(@startDate) AND [Date] <= DATEVALUE(@endDate)) ");
            sbReport.Append("ORDER BY");
            // Sorting by date, then voucher code, then number keeps the lines of one voucher
            // together within a day.
            sbReport.Append("       [Date], [VchCode], [VchNo] ");
            return sbReport.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Day Book Report
        /// </summary>
        public static string DayBookReport() {
            // Day book: each voucher header in the date window is joined to its Tran2 lines and
            // their account names. The window is taken from the header's date, not the line's.
            StringBuilder sbReport = new StringBuilder();
            sbReport.Append("SELECT");
            sbReport.Append("       T1.[Date], ");
            sbReport.Append("       T1.[VchCode] as [Code] , ");
            sbReport.Append("       T1.[VchType] as [Type], ");
            sbReport.Append("       T1.[VchNo] as [Number], ");
            sbReport.Append("       M1.[Code] as [AccountCode],");
            sbReport.Append("       M1.[Name] as [AccountName],");
            sbReport.Append("       T2.[Value1] as [Amount], ");
            sbReport.Append("       T2.[ShortNar] as [Narration] ");
            sbReport.Append("FROM");
            sbReport.Append(" ( ");
            sbReport.Append("       [Tran1] T1 ");
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Tran2] T2 ");
            sbReport.Append("       ON T2.[VchCode] = T1.[VchCode] ");
            sbReport.Append(" ) ");
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Master1] M1 ");
            sbReport.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            sbReport.Append("WHERE");
            // Only RecType 1 lines are joined, so a voucher produces one row per such line, and a
            // voucher with none does not appear.
            sbReport.Append("       T2.[RecType] = 1 AND ");
            sbReport.Append("       (T1.[Date] >= DATEVALUE(@startDate) AND T1.[Date] <= DATEVALUE(@endDate)) ");
            sbReport.Append("ORDER BY");
            // Rows are grouped by date, then by voucher type and number, with VchCode breaking
            // ties between equal numbers.
            sbReport.Append("      T1.[Date], T1.[VchType], T1.[VchNo], T1.[VchCode] ");
            return sbReport.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Sale Register Report
        /// </summary>
        public static string SaleRegisterReport(long accountCode, long seriesCode, long saleTypeCode) {
            // Sale register: one row per Tran1 sale voucher in the date window, with the party
            // from MasterCode1 and the sale type from CM1, each named through its own Master1
            // join.
            StringBuilder sbReport = new StringBuilder();
            sbReport.Append("SELECT");
            sbReport.Append("       T1.[Date], ");
            sbReport.Append("       T1.[VchCode] as [Code] , ");
            sbReport.Append("       T1.[VchType] as [Type], ");
            sbReport.Append("       T1.[VchNo] as [Number], ");
            sbReport.Append("       M1.[Code] as [AccountCode], ");
            sbReport.Append("       M1.[Name] as [AccountName], ");
            sbReport.Append("       T1.[VchSalePurcAmt] as [SaleAmount], ");
            sbReport.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            sbReport.Append("       M2.[Code] as [SaleTypeCode], ");
            sbReport.Append("       M2.[Name] as [SaleTypeName] ");
            sbReport.Append("FROM");
            sbReport.Append(" ( ");
            sbReport.Append("       [Tran1] T1 ");
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Master1] M1 ");
            sbReport.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            sbReport.Append(" ) ");
            // Because this is an INNER JOIN, a voucher whose CM1 has no Master1 row is dropped,
            // just like a voucher with an unknown party.
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Master1] M2 ");
            sbReport.Append("       ON M2.[Code] = T1.[CM1] ");
            sbReport.Append("WHERE");
            // The Sale enum member is cast to byte and written into the text as its number.
            sbReport.AppendFormat(" T1.[VchType] = {0} AND ", (byte)Enumerations.VoucherType.Sale);
            sbReport.Append("       (T1.[Date] >= DATEVALUE(@startDate) AND T1.[Date] <= DATEVALUE(@endDate)) ");
            // string.Join here receives a single long, which resolves to the params object[]
            // overload and yields that one value, so 42 produces "IN (42)".
            if (accountCode > 0) {
                sbReport.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", string.Join(",", accountCode));
            }
            // Each optional filter starts with AND because the date test is always present before
            // it. Zero or a negative code leaves that filter out.
            if (saleTypeCode > 0) {
                sbReport.AppendFormat("       AND T1.[CM1] = {0} ", saleTypeCode);
            }
            if (seriesCode > 0) {
                sbReport.AppendFormat("       AND T1.[VchSeriesCode] = {0} ", seriesCode);
            }
            sbReport.Append("ORDER BY");
            sbReport.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return sbReport.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Purchase Register Report
        /// </summary>
        public static string PurchaseRegisterReport(long accountCode, long purchaseTypeCode) {
            // Purchase register, built the same way as SaleRegisterReport but fixed to the
            // Purchase voucher type, with no series filter and purchase-named columns.
            StringBuilder sbReport = new StringBuilder();
            sbReport.Append("SELECT");
            sbReport.Append("       T1.[Date], ");
            sbReport.Append("       T1.[VchCode] as [Code] , ");
            sbReport.Append("       T1.[VchType] as [Type], ");
            sbReport.Append("       T1.[VchNo] as [Number], ");
            sbReport.Append("       M1.[Code] as [AccountCode], ");
            sbReport.Append("       M1.[Name] as [AccountName], ");
            sbReport.Append("       T1.[VchSalePurcAmt] as [PurchaseAmount], ");
            sbReport.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            sbReport.Append("       M2.[Code] as [PurchaseTypeCode], ");
            sbReport.Append("       M2.[Name] as [PurchaseTypeName] ");
            sbReport.Append("FROM");
            sbReport.Append(" ( ");
            sbReport.Append("       [Tran1] T1 ");
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Master1] M1 ");
            sbReport.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            sbReport.Append(" ) ");
            sbReport.Append("INNER JOIN");
            sbReport.Append("       [Master1] M2 ");
            sbReport.Append("       ON M2.[Code] = T1.[CM1] ");
            sbReport.Append("WHERE");
            // The Purchase enum member is written as its byte value, so only purchase vouchers
            // match.
            sbReport.AppendFormat(" T1.[VchType] = {0} AND ", (byte)Enumerations.VoucherType.Purchase);
            sbReport.Append("       (T1.[Date] >= DATEVALUE(@startDate) AND T1.[Date] <= DATEVALUE(@endDate)) ");
            // Same single-value IN as the sale register; a positive purchaseTypeCode then adds an
            // exact CM1 match.
            if (accountCode > 0) {
                sbReport.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", string.Join(",", accountCode));
            }
            if (purchaseTypeCode > 0) {
                sbReport.AppendFormat("       AND T1.[CM1] = {0} ", purchaseTypeCode);
            }
            sbReport.Append("ORDER BY");
            sbReport.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return sbReport.ToString();
        }

        /// <summary>
        /// Return SQLCommand for List CostCentre
        /// </summary>
        public static string ListCostCentre() {
            // Reads a voucher's Tran5 rows in SrNo order, naming MasterCode1 and MasterCode2
            // through two separate Master1 aliases. The LEFT JOINs keep rows whose codes have no
            // master, with null names.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T5.[MasterCode1],");
            sbQuery.Append("       MC.[Name] as [CostCentreName], ");
            sbQuery.Append("       MC.[PrintName] as [CostCentrePrintName], ");
            sbQuery.Append("       T5.[MasterCode2],");
            sbQuery.Append("       MP.[Name] as [AccountName], ");
            sbQuery.Append("       MP.[PrintName] as [AccountPrintName], ");
            sbQuery.Append("       T5.[SrNo],");
            sbQuery.Append("       T5.[Value1],");
            sbQuery.Append("       T5.[ShortNar]");
            sbQuery.Append("FROM");
            sbQuery.Append("     (  [Tran5] T5 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MC ");
            sbQuery.Append("       ON T5.[MasterCode1] = MC.[Code] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MP ");
            sbQuery.Append("       ON T5.[MasterCode2] = MP.[Code] ");
            sbQuery.Append("WHERE");
            // Rows are selected by both @vchCode and @vchType, so the caller binds both.
            sbQuery.Append("         T5.[VchCode]= @vchCode ");
            sbQuery.Append("    AND  T5.[VchType]= @vchType ");
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       T5.[SrNo]");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for List Transactions
        /// </summary>
        public static string ListTransactions() {
            // Reads a voucher's Tran2 lines of one record type in SrNo order, with the account
            // name where one exists; the LEFT JOIN keeps lines with unknown accounts.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T2.[MasterCode1] as [AccountCode], ");
            sbQuery.Append("       MP.[Name] as [AccountName], ");
            sbQuery.Append("       MP.[PrintName] as [AccountPrintName], ");
            sbQuery.Append("       T2.[Value1] as [Amount],  ");
            sbQuery.Append("       T2.[SrNo],  ");
            sbQuery.Append("       T2.[ShortNar] as [ShortNarration] ");
            sbQuery.Append("FROM");
            sbQuery.Append("       [Tran2] T2 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MP ");
            sbQuery.Append("       ON T2.[MasterCode1] = MP.[Code] ");
            sbQuery.Append("WHERE");
            sbQuery.Append("          T2.[VchCode]= @vchCode ");
            sbQuery.Append("    AND   T2.[Rectype]= @rectype ");
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       T2.[SrNo]");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for List AccountReferences
        /// </summary>
        public static string ListAccountReferences() {
            // Reads a voucher's Tran3 reference rows for one voucher type and record type, ordered
            // by SrNo, with account names from a LEFT JOIN.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T3.[RefCode], ");
            sbQuery.Append("       T3.[Method], ");
            sbQuery.Append("       T3.[Type], ");
            sbQuery.Append("       T3.[No], ");
            sbQuery.Append("       T3.[SrNo], ");
            sbQuery.Append("       T3.[Value1], ");
            sbQuery.Append("       T3.[RecType], ");
            sbQuery.Append("       T3.[VchCode], ");
            sbQuery.Append("       T3.[VchType], ");
            sbQuery.Append("       T3.[MasterCode1], ");
            sbQuery.Append("       M1.[Name] AS [AccountName], ");
            sbQuery.Append("       M1.[PrintName] AS [AccountPrintName], ");
            sbQuery.Append("       T3.[Date], ");
            sbQuery.Append("       T3.[DueDate]  ");
            sbQuery.Append("FROM");
            sbQuery.Append("       [Tran3] T3 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] M1 ");
            sbQuery.Append("       ON T3.[MasterCode1] = M1.[Code] ");
            sbQuery.Append("WHERE");
            sbQuery.Append("          T3.[VchCode]=  @vchCode ");
            // The voucher type is bound as @type, not @vchType as in ListCostCentre, so callers
            // must use the name each method expects.
            sbQuery.Append("    AND   T3.[VchType] = @type ");
            sbQuery.Append("    AND   T3.[RecType] = @recType ");
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       T3.[SrNo] ");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Get AccountingVoucher
        /// </summary>
        public static string GetAccountingVoucher() {
            // Reads one voucher header by @voucherCode. Three LEFT JOINs add the series name, the
            // party names and the VchOtherInfo narration, and each comes back null when its row is
            // missing.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T1.[Date], ");
            sbQuery.Append("       T1.[VchType] as [Type], ");
            sbQuery.Append("       T1.[VchSeriesCode], ");
            sbQuery.Append("       MS.[Name] as [SeriesName], ");
            sbQuery.Append("       T1.[MasterCode1] as [PartyCode], ");
            sbQuery.Append("       MP.[Name] as [PartyName], ");
            sbQuery.Append("       MP.[PrintName] as [PartyPrintName], ");
            sbQuery.Append("       T1.[VchNo] as [Number], ");
            sbQuery.Append("       T1.[TranType] , ");
            // The StockUpdationDate column is returned under the alias PDCDate.
            sbQuery.Append("       T1.[StockUpdationDate] as [PDCDate], ");
            sbQuery.Append("       T1.[VchAmtBaseCur] as [Amount] , ");
            sbQuery.Append("       VO.[Narration1] as [Narration]  ");
            sbQuery.Append("FROM");
            // Two open brackets wrap the first two joins so that Access accepts a third join.
            sbQuery.Append("    (( [Tran1] T1 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MS ");
            sbQuery.Append("       ON T1.[VchSeriesCode] = MS.[Code] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MP ");
            sbQuery.Append("       ON T1.[MasterCode1] = MP.[Code] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [VchOtherInfo] VO ");
            sbQuery.Append("       ON T1.[VchCode] = VO.[VchCode] ");
            sbQuery.Append("WHERE");
            sbQuery.Append("       T1.[VchCode]=@voucherCode ");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for List Voucher Tax
        /// </summary>
        public static string ListVoucherTax() {
            // Reads a voucher's Tran2 rows of one record type in SrNo order. Master1 is joined
            // three times, once each for MasterCode1, CM1 and CM2, so each code gets its own name;
            // TaxNature comes from M1.[I1].
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T2.[MasterCode1] as [Code], ");
            sbQuery.Append("       T2.[CM1] as [SalePurcAccountCode], ");
            sbQuery.Append("       T2.[CM2] as [PartyAccountCode], ");
            sbQuery.Append("       M1.[Name] as [BillSundryName], ");
            sbQuery.Append("       M1.[PrintName] as [BillSundryPrintName], ");
            sbQuery.Append("       MSA.[Name] as [SalePurcAccountName], ");
            sbQuery.Append("       MPA.[Name] as [PartyAccountName], ");
            sbQuery.Append("       T2.[SrNo], ");
            sbQuery.Append("       T2.[Value1] as [Rate], ");
            sbQuery.Append("       T2.[Value3] as [Amount] , ");
            sbQuery.Append("       M1.[I1] as [TaxNature] ");
            sbQuery.Append("FROM");
            sbQuery.Append("   ((    [Tran2] T2 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] M1 ");
            sbQuery.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MSA ");
            sbQuery.Append("       ON MSA.[Code] = T2.[CM1] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MPA ");
            sbQuery.Append("       ON MPA.[Code] = T2.[CM2] ");
            sbQuery.Append("WHERE");
            // Unlike the selected columns, the WHERE columns are written without the T2 alias.
            sbQuery.Append("        [VchCode] = @voucherCode");
            sbQuery.Append("    AND [Rectype] = @recType ");
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       T2.[SrNo] ");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Get ItemTax
        /// </summary>
        public static string GetItemTax(string version) {
            // Reads one item's tax figures from its item line on a voucher. The Rate2 and Amount2
            // columns exist in both branches, so callers always get the same five columns.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T2.[D11] as [TotalAmount], ");
            sbQuery.Append("       T2.[D12] as [Rate1], ");
            sbQuery.Append("       T2.[D14] as [Amount1], ");
            // The version test is an exact string comparison: only "17" or "18" reads D33 and D34.
            // Any other text, such as "17.0", or null falls to the constant branch.
            if (version == "17" || version == "18") {
                sbQuery.Append("       T2.[D33] as [Rate2], ");
                sbQuery.Append("       T2.[D34] as [Amount2] ");
            }
            else {
                // CDBL types the zeros as doubles, so Rate2 and Amount2 keep the type that the D33
                // and D34 columns would have given.
                sbQuery.Append("       CDBL(0.0) as [Rate2], ");
                sbQuery.Append("       CDBL(0.0) as [Amount2] ");
            }
            sbQuery.Append("FROM");
            sbQuery.Append("       [Tran2] T2 ");
            sbQuery.Append("WHERE");
            sbQuery.Append("           T2.[VchCode]= @voucherCode");
            // The three RecordType members are cast to short and written as their numbers, so a
            // row of any of the three item record types matches.
            sbQuery.AppendFormat("     AND T2.[Rectype] IN ({0},{1},{2}) ", (short)Enumerations.RecordType.ItemEntry, (short)Enumerations.RecordType.ItemEntryForPurchase, (short)Enumerations.RecordType.ItemEntryForSales);
            sbQuery.Append("    AND    T2.[MasterCode1]= @itemCode ");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Get Item Discount
        /// </summary>
        public static string GetItemDiscount() {
            // Reads price, discount and related fields of one item line, found by voucher code,
            // item code and the same three item record types used by GetItemTax.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T2.[D2] as [Price], ");
            sbQuery.Append("       T2.[D9] as [Discount], ");
            sbQuery.Append("       T2.[D10] as [DiffPrice], ");
            sbQuery.Append("       T2.[CM7] as [Code], ");
            sbQuery.Append("       T2.[C1] as [Value]");
            sbQuery.Append("FROM");
            sbQuery.Append("       [Tran2] T2 ");
            sbQuery.Append("WHERE");
            sbQuery.Append("           T2.[VchCode]= @voucherCode");
            sbQuery.Append("    AND    T2.[MasterCode1]= @itemCode ");
            sbQuery.AppendFormat("     AND T2.[Rectype] IN ({0},{1},{2}) ", (short)Enumerations.RecordType.ItemEntry, (short)Enumerations.RecordType.ItemEntryForPurchase, (short)Enumerations.RecordType.ItemEntryForSales);
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for Get ORGSalePurc
        /// </summary>
        public static string GetORGSalePurc() {
            // Reads the ORGSALEPURC row for one voucher code. No join or ordering is applied, so
            // every matching row is returned as stored.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       [VchCode], ");
            sbQuery.Append("       [VchNo], ");
            sbQuery.Append("       [VchDate], ");
            sbQuery.Append("       [TaxableAmt], ");
            sbQuery.Append("       [TaxAmt], ");
            sbQuery.Append("       [RegType], ");
            sbQuery.Append("       [TaxAmt1], ");
            sbQuery.Append("       [SchgAmt] ");
            sbQuery.Append("FROM");
            sbQuery.Append("       [ORGSALEPURC] ");
            sbQuery.Append("WHERE");
            sbQuery.Append("       [VchCode]= @voucherCode ");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for List VoucherItems
        /// </summary>
        public static string ListVoucherItems() {
            // Lists a voucher's item lines with item and unit names, quantities, prices and
            // amounts, ordered by SrNo. The LEFT JOINs keep lines whose item or unit code has no
            // Master1 row.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T2.[MasterCode1] as [ItemCode], ");
            sbQuery.Append("       M1.[Name] as [ItemName], ");
            sbQuery.Append("       M1.[PrintName] as [ItemPrintName], ");
            sbQuery.Append("       T2.[Value1] as [Quantity], ");
            sbQuery.Append("       T2.[Value2] as [AltQuantity], ");
            sbQuery.Append("       T2.[Value3] as [Amount], ");
            sbQuery.Append("       T2.[CM2] as [UnitCode], ");
            sbQuery.Append("       MU.[Name] as [UnitName], ");
            sbQuery.Append("       MU.[PrintName] as [UnitPrintName], ");
            sbQuery.Append("       T2.[D4] as [Price], ");
            sbQuery.Append("       T2.[D5] as [AmountWithTax], ");
            sbQuery.Append("       T2.[D8] as [ConversionFactor], ");
            sbQuery.Append("       T2.[D18] as [MRPPrice], ");
            sbQuery.Append("       T2.[SrNo] ");
            sbQuery.Append("FROM");
            sbQuery.Append("   (   [Tran2] T2 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] M1 ");
            sbQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MU");
            sbQuery.Append("       ON T2.[CM2] = MU.[Code] ");
            sbQuery.Append("WHERE");
            sbQuery.Append("           T2.[VchCode]= @voucherCode ");
            // Lines of any of the three item record types are included, so the caller binds no
            // record type.
            sbQuery.AppendFormat("     AND T2.[Rectype] IN ({0},{1},{2}) ", (short)Enumerations.RecordType.ItemEntry, (short)Enumerations.RecordType.ItemEntryForPurchase, (short)Enumerations.RecordType.ItemEntryForSales);
            // Only serial numbers 1 to 1000 inclusive are read; item lines numbered outside that
            // range are skipped.
            sbQuery.Append("      AND  T2.[SrNo] >= 1 And T2.[SrNo] <= 1000 ");
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       T2.[SrNo] ");
            return sbQuery.ToString();
        }
        /// <summary>
        /// Return SQLCommand for List VoucherItems Lite
        /// </summary>
        public static string ListVoucherItemsLite() {
            // Returns the same columns, joins, SrNo range and ordering as ListVoucherItems, but
            // filters on one record type bound as @rectype instead of the fixed three-type list.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT");
            sbQuery.Append("       T2.[MasterCode1] as [ItemCode], ");
            sbQuery.Append("       M1.[Name] as [ItemName], ");
            sbQuery.Append("       M1.[PrintName] as [ItemPrintName], ");
            sbQuery.Append("       T2.[Value1] as [Quantity], ");
            sbQuery.Append("       T2.[Value2] as [AltQuantity], ");
            sbQuery.Append("       T2.[Value3] as [Amount], ");
            sbQuery.Append("       T2.[CM2] as [UnitCode], ");
            sbQuery.Append("       MU.[Name] as [UnitName], ");
            sbQuery.Append("       MU.[PrintName] as [UnitPrintName], ");
            sbQuery.Append("       T2.[D4] as [Price], ");
            sbQuery.Append("       T2.[D5] as [AmountWithTax], ");
            sbQuery.Append("       T2.[D8] as [ConversionFactor], ");
            sbQuery.Append("       T2.[D18] as [MRPPrice], ");
            sbQuery.Append("       T2.[SrNo] ");
            sbQuery.Append("FROM");
            sbQuery.Append("   (   [Tran2] T2 ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] M1 ");
            sbQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sbQuery.Append(" ) ");
            sbQuery.Append("LEFT JOIN");
            sbQuery.Append("       [Master1] MU");
            sbQuery.Append("       ON T2.[CM2] = MU.[Code] ");
            sbQuery.Append("WHERE");
            // The caller supplies a single record type, so only lines of that one item type are
            // returned.
            sbQuery.Append("           T2.[VchCode]= @voucherCode AND T2.[Rectype] = @rectype  ");
            sbQuery.Append("      AND  T2.[SrNo] >= 1 And T2.[SrNo] <= 1000 ");
            sbQuery.Append("ORDER BY");
            sbQuery.Append("       T2.[SrNo] ");
            return sbQuery.ToString();
        }
    }
}
