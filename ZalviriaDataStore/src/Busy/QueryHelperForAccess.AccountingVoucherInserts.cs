/*
 * Builds the parameterized SQL INSERT text for receipt, payment, stock transfer, journal, debit
 * note, credit note and contra entries, each written to the Tran1, Tran2 and Tran3 tables, plus
 * one statement for the CheckList table. Each static method fills a fresh StringBuilder with a
 * fixed sequence of fragments and returns the string, so no state is shared between calls and they
 * can be called in any order. No values are embedded in the text. The caller must bind every @
 * name before executing, and the statements of one group reuse names such as @vchCode, @vchType
 * and @masterCode1, so their rows can be given matching values.
 */
using System;
using System.Text;
using Zalviria.Data.Access;
using Zalviria.Data.Tally;

namespace Zalviria.Data.Store.Busy {
    internal partial class QueryHelperForAccess {
        #region Receipt
        /// <summary>
        /// Returns the INSERT for one Tran1 row of a receipt: 16 columns paired with 16 parameters.
        /// The output is the same every time, so callers may build it once and reuse it, or call
        /// again per row. The column set and order are identical to the journal, debit note, credit
        /// note and contra Tran1 statements. The payment one matches them except that Status and
        /// ApprovalStatus swap places.
        /// </summary>
        public static string InsertReceiptIntoTran1() {
            // A new builder is created on every call, so concurrent callers never share a buffer,
            // and each call allocates its own string.
            StringBuilder sb = new StringBuilder();

            // SQL pairs the column list with the VALUES list by position: the nth column takes the
            // nth value. Moving, adding or removing a column line without the matching parameter
            // line below would silently write values into the wrong columns, or make the counts
            // disagree so the statement fails.
            sb.Append("INSERT INTO [Tran1](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [TranType], ");
            // StockUpdationDate gets its own parameter, separate from the [Date] value at the end,
            // so the two dates can differ.
            sb.Append("       [StockUpdationDate], ");
            sb.Append("       [Stamp], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [Status], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            // The [Date] column is filled from @creationDate, not from a parameter named @date.
            // The caller must therefore supply the row date under the name creationDate.
            sb.Append("       [Date]) ");
            // Every fragment ends in a space or a comma and the next begins with spaces, so the
            // joined text keeps its tokens apart without explicit newlines.
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @tranType, ");
            sb.Append("       @stockUpdationDate, ");
            sb.Append("       @stamp, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @status, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            // The closing parenthesis is followed by a space and no semicolon, so the result is a
            // single bare statement. Appending more SQL to it would need its own separator.
            sb.Append("       @creationDate) ");

            // The returned text only holds placeholders. Values arrive through command parameters,
            // so amounts and narrations never need quoting or escaping here. If the provider binds
            // parameters by position rather than by name, they must be added in the VALUES order
            // shown.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the INSERT for a receipt row in Tran2: 12 columns, with CashFlow included. The
        /// payment Tran2 statement has exactly the same text. The journal, debit note, credit note
        /// and contra versions have the same columns without CashFlow.
        /// </summary>
        public static string InsertReceiptIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            // These column fragments end in a comma with no trailing space. Separation still holds
            // because each following fragment starts with spaces.
            sb.Append("       [RecType],");
            // TranType appears here and in Tran1, each fed by @tranType, so one bound value sets
            // both rows.
            sb.Append("       [TranType],");
            sb.Append("       [VchCode],");
            sb.Append("       [VchNo],");
            sb.Append("       [VchType],");
            sb.Append("       [VchSeriesCode],");
            sb.Append("       [MasterCode1],");
            // SrNo is bound per row. Writing several Tran2 rows for one @vchCode means running
            // this statement repeatedly with a different @srNo each time.
            sb.Append("       [SrNo],");
            sb.Append("       [ShortNar],");
            sb.Append("       [Value1],");
            // CashFlow is present only in the receipt and payment Tran2 statements. Callers
            // building the other types' Tran2 rows must not expect this column to be set.
            sb.Append("       [CashFlow], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @tranType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            // The ShortNar column is fed from @shortNarration. The parameter name is longer than
            // the column name, so the caller binds shortNarration.
            sb.Append("       @shortNarration, ");
            sb.Append("       @value1, ");
            sb.Append("       @cashFlow, ");
            // As in Tran1, the Tran2 [Date] column takes @creationDate, so one bound value gives
            // both rows the same date.
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the INSERT for a receipt row in Tran3: 18 columns. Every Tran3 statement in this
        /// class has this same column list and parameter list, whatever the entry type.
        /// </summary>
        public static string InsertReceiptIntoTran3() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran3](");
            // RefCode, Method, Type and No lead the list, and each has a parameter of matching
            // name. Their meaning is set by whatever callers bind.
            sb.Append("       [RefCode], ");
            sb.Append("       [Method], ");
            sb.Append("       [Type], ");
            sb.Append("       [No], ");
            sb.Append("       [Value1], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            // Tran3 carries both MasterCode1 and MasterCode2, unlike the receipt Tran1 and Tran2
            // statements, which carry only MasterCode1.
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [RefGrp], ");
            sb.Append("       [SrNo], ");
            // In Tran3 the [Date] column is paired with @date, not @creationDate as in Tran1 and
            // Tran2. The caller must bind both names when it writes rows to all three tables.
            sb.Append("       [Date], ");
            // DueDate and MfgDate each have their own parameter, so Tran3 can hold up to three
            // different dates per row: @date, @dueDate and @mfgDate.
            sb.Append("       [DueDate], ");
            sb.Append("       [Status], ");
            // ItemSrNo is a separate column from SrNo, and each has its own parameter, so the two
            // counters are bound independently.
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [MfgDate], ");
            sb.Append("       [CM1]) ");
            sb.Append("VALUES(");
            sb.Append("       @refCode, ");
            sb.Append("       @method, ");
            sb.Append("       @type, ");
            sb.Append("       @no, ");
            sb.Append("       @value1, ");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @refGrp, ");
            sb.Append("       @srNo, ");
            sb.Append("       @date, ");
            sb.Append("       @dueDate, ");
            sb.Append("       @status, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @mfgDate, ");
            // CM1 is the last column, paired with @cm1, and closes the VALUES list with no
            // trailing comma.
            sb.Append("       @cm1) ");

            return sb.ToString();
        }
        #endregion

        #region Payment
        /// <summary>
        /// Returns the payment Tran1 INSERT. It has the same 16 columns as the receipt version, but
        /// Status is listed before ApprovalStatus. The parameters are swapped to match, so each
        /// column still gets the parameter of its own name.
        /// </summary>
        public static string InsertPaymentIntoTran1() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran1](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [TranType], ");
            sb.Append("       [StockUpdationDate], ");
            sb.Append("       [Stamp], ");
            // Status comes before ApprovalStatus here and @status comes before @approvalStatus
            // below, so the pairs stay aligned. Reordering one list alone would cross the two
            // values.
            sb.Append("       [Status], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @tranType, ");
            sb.Append("       @stockUpdationDate, ");
            sb.Append("       @stamp, ");
            // This order mirrors the column list above. If a provider binds by position,
            // parameters for this statement must be added with status ahead of approvalStatus,
            // unlike the receipt statement.
            sb.Append("       @status, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the payment Tran2 INSERT. Its text is identical to the receipt Tran2 statement,
        /// CashFlow column included, with 12 columns and 12 parameters.
        /// </summary>
        public static string InsertPaymentIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType],");
            sb.Append("       [TranType],");
            sb.Append("       [VchCode],");
            sb.Append("       [VchNo],");
            sb.Append("       [VchType],");
            sb.Append("       [VchSeriesCode],");
            sb.Append("       [MasterCode1],");
            sb.Append("       [SrNo],");
            sb.Append("       [ShortNar],");
            sb.Append("       [Value1],");
            // CashFlow is fed from @cashFlow here just as in the receipt statement.
            sb.Append("       [CashFlow], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @tranType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            sb.Append("       @shortNarration, ");
            sb.Append("       @value1, ");
            sb.Append("       @cashFlow, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        public static string InsertPaymentIntoTran3() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran3](");
            sb.Append("       [RefCode], ");
            sb.Append("       [Method], ");
            sb.Append("       [Type], ");
            sb.Append("       [No], ");
            sb.Append("       [Value1], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [RefGrp], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Date], ");
            sb.Append("       [DueDate], ");
            sb.Append("       [Status], ");
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [MfgDate], ");
            sb.Append("       [CM1]) ");
            sb.Append("VALUES(");
            sb.Append("       @refCode, ");
            sb.Append("       @method, ");
            sb.Append("       @type, ");
            sb.Append("       @no, ");
            sb.Append("       @value1, ");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @refGrp, ");
            sb.Append("       @srNo, ");
            sb.Append("       @date, ");
            sb.Append("       @dueDate, ");
            sb.Append("       @status, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @mfgDate, ");
            sb.Append("       @cm1) ");

            return sb.ToString();
        }
        #endregion

        #region Busy Checklist
        /// <summary>
        /// Returns the INSERT for one CheckList row: 10 columns. Several parameter names differ
        /// from their columns, so a caller must bind by the names in VALUES, not the column names.
        /// </summary>
        public static string InsertIntoCheckList() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [CheckList](");
            // Pairing by position gives: Type from @objectType, Action from @actionType, Code from
            // @vchCode, UserName from @createdBy, and ActionTime from @creationTime.
            sb.Append("       [Type],");
            sb.Append("       [Action],");
            sb.Append("       [Code],");
            sb.Append("       [UserName],");
            sb.Append("       [ActionTime],");
            // D1, D2 and D3 take @mainQty, @vchAltQty and @vchAmt in that order. Swapping any of
            // these lines changes which quantity or amount lands in which column.
            sb.Append("       [D1],");
            sb.Append("       [D2],");
            sb.Append("       [D3],");
            // Notes is fed from @approvalNotes, and ComputerName from @computerName.
            sb.Append("       [Notes],");
            // The last column fragment has no comma, and the closing parenthesis comes in its own
            // fragment. Adding a column after ComputerName needs a comma inserted here.
            sb.Append("       [ComputerName] ");
            sb.Append("       ) ");
            sb.Append("VALUES(");
            sb.Append("       @objectType, ");
            sb.Append("       @actionType, ");
            // @vchCode, @createdBy and @creationTime use the same names as in the Tran1
            // statements. A caller can therefore bind one set of values and reuse it for a Tran1
            // insert and this CheckList insert.
            sb.Append("       @vchCode, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            sb.Append("       @mainQty, ");
            sb.Append("       @vchAltQty, ");
            sb.Append("       @vchAmt, ");
            sb.Append("       @approvalNotes, ");
            sb.Append("       @computerName ");
            sb.Append("       ) ");

            return sb.ToString();
        }
        #endregion

        #region Stock Transfer
        /// <summary>
        /// Returns the stock transfer Tran1 INSERT: 16 columns, like the other Tran1 statements but
        /// a different set. It adds MasterCode2, has no TranType, and puts Date before
        /// StockUpdationDate at the end.
        /// </summary>
        public static string InsertStockTransferIntoTran1() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran1]( ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            // MasterCode2 is the extra column here, paired with @masterCode2. No @tranType is
            // used, so a caller must not bind one expecting it to land.
            sb.Append("       [MasterCode2], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [Stamp], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [Status], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            // Date (fed by @creationDate) and StockUpdationDate swap ends here compared with the
            // other Tran1 statements. The VALUES list below follows the same order.
            sb.Append("       [Date], ");
            sb.Append("       [StockUpdationDate]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @stamp, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @status, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            // @creationDate is followed by a comma here, and @stockUpdationDate closes the list,
            // matching the reversed column order above.
            sb.Append("       @creationDate, ");
            sb.Append("       @stockUpdationDate) ");

            return sb.ToString();
        }

        public static string InsertStockTransferIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            // Unlike the other Tran2 statements, this one has no TranType and no ShortNar, and
            // carries MasterCode2 in addition to MasterCode1.
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [SrNo], ");
            // Value1, Value2 and Value3 follow SrNo and pair with @value1, @value2 and @value3 in
            // that order.
            sb.Append("       [Value1], ");
            sb.Append("       [Value2], ");
            sb.Append("       [Value3], ");
            // D1 through D10 run consecutively and pair with @d1 through @d10. The later D columns
            // are not consecutive.
            sb.Append("       [D1], ");
            sb.Append("       [D2], ");
            sb.Append("       [D3], ");
            sb.Append("       [D4], ");
            sb.Append("       [D5], ");
            sb.Append("       [D6], ");
            sb.Append("       [D7], ");
            sb.Append("       [D8], ");
            sb.Append("       [D9], ");
            sb.Append("       [D10], ");
            // CM2, CM3 and CM7 come before C1, and CM1 and CM4 come near the end. Their positions
            // must stay mirrored in the VALUES list, which repeats this same scattered order.
            sb.Append("       [CM2], ");
            sb.Append("       [CM3], ");
            sb.Append("       [CM7], ");
            sb.Append("       [C1], ");
            // Only D11, D12, D14 and D18 are written beyond D10. Other D columns after D10 are not
            // set by this statement.
            sb.Append("       [D11], ");
            sb.Append("       [D12], ");
            sb.Append("       [D14], ");
            sb.Append("       [D18], ");
            sb.Append("       [CM1], ");
            sb.Append("       [CM4], ");
            // CFMode is fed from @cfMode. This statement does not use the CashFlow column that the
            // receipt and payment Tran2 statements write.
            sb.Append("       [CFMode], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @srNo, ");
            // Value parameters sit at positions 9 to 11 of 33, mirroring the columns. This
            // position matters when parameters are bound in order.
            sb.Append("       @value1, ");
            sb.Append("       @value2, ");
            sb.Append("       @value3, ");
            sb.Append("       @d1, ");
            sb.Append("       @d2, ");
            sb.Append("       @d3, ");
            sb.Append("       @d4, ");
            sb.Append("       @d5, ");
            sb.Append("       @d6, ");
            sb.Append("       @d7, ");
            sb.Append("       @d8, ");
            sb.Append("       @d9, ");
            sb.Append("       @d10, ");
            sb.Append("       @cm2, ");
            sb.Append("       @cm3, ");
            sb.Append("       @cm7, ");
            sb.Append("       @c1, ");
            sb.Append("       @d11, ");
            sb.Append("       @d12, ");
            sb.Append("       @d14, ");
            sb.Append("       @d18, ");
            sb.Append("       @cm1, ");
            sb.Append("       @cm4, ");
            sb.Append("       @cfMode, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }
        #endregion

        #region Journal
        /// <summary>
        /// Returns the journal Tran1 INSERT. Its text is identical to the receipt Tran1 statement:
        /// same 16 columns, in the same order, with ApprovalStatus before Status.
        /// </summary>
        public static string InsertJournalIntoTran1() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran1](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [TranType], ");
            sb.Append("       [StockUpdationDate], ");
            sb.Append("       [Stamp], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [Status], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @tranType, ");
            sb.Append("       @stockUpdationDate, ");
            sb.Append("       @stamp, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @status, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        public static string InsertJournalIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType],");
            sb.Append("       [TranType],");
            sb.Append("       [VchCode],");
            sb.Append("       [VchNo],");
            sb.Append("       [VchType],");
            sb.Append("       [VchSeriesCode],");
            sb.Append("       [MasterCode1],");
            sb.Append("       [SrNo],");
            sb.Append("       [ShortNar],");
            // Value1 is the last column before Date, so @value1 sits right before @creationDate in
            // the VALUES list.
            sb.Append("       [Value1],");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @tranType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            sb.Append("       @shortNarration, ");
            sb.Append("       @value1, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        public static string InsertJournalIntoTran3() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran3](");
            sb.Append("       [RefCode], ");
            sb.Append("       [Method], ");
            sb.Append("       [Type], ");
            sb.Append("       [No], ");
            sb.Append("       [Value1], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [RefGrp], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Date], ");
            sb.Append("       [DueDate], ");
            sb.Append("       [Status], ");
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [MfgDate], ");
            sb.Append("       [CM1]) ");
            sb.Append("VALUES(");
            sb.Append("       @refCode, ");
            sb.Append("       @method, ");
            sb.Append("       @type, ");
            sb.Append("       @no, ");
            sb.Append("       @value1, ");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @refGrp, ");
            sb.Append("       @srNo, ");
            sb.Append("       @date, ");
            sb.Append("       @dueDate, ");
            sb.Append("       @status, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @mfgDate, ");
            sb.Append("       @cm1) ");

            return sb.ToString();
        }
        #endregion

        #region Debit Note
        /// <summary>
        /// Returns the debit note Tran1 INSERT, identical in text to the receipt and journal Tran1
        /// statements.
        /// </summary>
        public static string InsertDebitNoteIntoTran1() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran1](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [TranType], ");
            sb.Append("       [StockUpdationDate], ");
            sb.Append("       [Stamp], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [Status], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @tranType, ");
            sb.Append("       @stockUpdationDate, ");
            sb.Append("       @stamp, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @status, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the debit note Tran2 INSERT: the same 11 columns as the journal Tran2 statement,
        /// with no CashFlow.
        /// </summary>
        public static string InsertDebitNoteIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType],");
            sb.Append("       [TranType],");
            sb.Append("       [VchCode],");
            sb.Append("       [VchNo],");
            sb.Append("       [VchType],");
            sb.Append("       [VchSeriesCode],");
            sb.Append("       [MasterCode1],");
            sb.Append("       [SrNo],");
            sb.Append("       [ShortNar],");
            sb.Append("       [Value1],");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @tranType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            sb.Append("       @shortNarration, ");
            sb.Append("       @value1, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the debit note Tran3 INSERT. Its method name includes Voucher, unlike the
        /// receipt, payment, journal and contra Tran3 methods, but its SQL is identical to theirs.
        /// </summary>
        public static string InsertDebitNoteVoucherIntoTran3() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran3](");
            sb.Append("       [RefCode], ");
            sb.Append("       [Method], ");
            sb.Append("       [Type], ");
            sb.Append("       [No], ");
            sb.Append("       [Value1], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [RefGrp], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Date], ");
            sb.Append("       [DueDate], ");
            sb.Append("       [Status], ");
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [MfgDate], ");
            sb.Append("       [CM1]) ");
            sb.Append("VALUES(");
            sb.Append("       @refCode, ");
            sb.Append("       @method, ");
            sb.Append("       @type, ");
            sb.Append("       @no, ");
            sb.Append("       @value1, ");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @refGrp, ");
            sb.Append("       @srNo, ");
            sb.Append("       @date, ");
            sb.Append("       @dueDate, ");
            sb.Append("       @status, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @mfgDate, ");
            sb.Append("       @cm1) ");

            return sb.ToString();
        }
        #endregion

        #region Credit Note
        /// <summary>
        /// Returns the credit note Tran1 INSERT, identical in text to the receipt, journal and
        /// debit note Tran1 statements.
        /// </summary>
        public static string InsertCreditNoteIntoTran1() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran1](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [TranType], ");
            sb.Append("       [StockUpdationDate], ");
            sb.Append("       [Stamp], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [Status], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @tranType, ");
            sb.Append("       @stockUpdationDate, ");
            sb.Append("       @stamp, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @status, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the credit note Tran2 INSERT: 11 columns, with no CashFlow, matching the journal
        /// and debit note Tran2 statements.
        /// </summary>
        public static string InsertCreditNoteIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType],");
            sb.Append("       [TranType],");
            sb.Append("       [VchCode],");
            sb.Append("       [VchNo],");
            sb.Append("       [VchType],");
            sb.Append("       [VchSeriesCode],");
            sb.Append("       [MasterCode1],");
            sb.Append("       [SrNo],");
            sb.Append("       [ShortNar],");
            sb.Append("       [Value1],");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @tranType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            sb.Append("       @shortNarration, ");
            sb.Append("       @value1, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the credit note Tran3 INSERT. Like the debit note method, its name includes
        /// Voucher, and its SQL is the shared 18-column Tran3 statement.
        /// </summary>
        public static string InsertCreditNoteVoucherIntoTran3() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran3](");
            sb.Append("       [RefCode], ");
            sb.Append("       [Method], ");
            sb.Append("       [Type], ");
            sb.Append("       [No], ");
            sb.Append("       [Value1], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [RefGrp], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Date], ");
            sb.Append("       [DueDate], ");
            sb.Append("       [Status], ");
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [MfgDate], ");
            sb.Append("       [CM1]) ");
            sb.Append("VALUES(");
            sb.Append("       @refCode, ");
            sb.Append("       @method, ");
            sb.Append("       @type, ");
            sb.Append("       @no, ");
            sb.Append("       @value1, ");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @refGrp, ");
            sb.Append("       @srNo, ");
            sb.Append("       @date, ");
            sb.Append("       @dueDate, ");
            sb.Append("       @status, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @mfgDate, ");
            sb.Append("       @cm1) ");

            return sb.ToString();
        }
        #endregion

        #region Contra
        /// <summary>
        /// Returns the contra Tran1 INSERT, identical in text to the receipt, journal, debit note
        /// and credit note Tran1 statements.
        /// </summary>
        public static string InsertContraIntoTran1() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran1](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [AutoVchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [VchAmtBaseCur], ");
            sb.Append("       [OrgVchAmtBaseCur], ");
            sb.Append("       [TranType], ");
            sb.Append("       [StockUpdationDate], ");
            sb.Append("       [Stamp], ");
            sb.Append("       [ApprovalStatus], ");
            sb.Append("       [Status], ");
            sb.Append("       [CreatedBy], ");
            sb.Append("       [CreationTime], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @autoVchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @vchAmtBaseCur, ");
            sb.Append("       @orgVchAmtBaseCur, ");
            sb.Append("       @tranType, ");
            sb.Append("       @stockUpdationDate, ");
            sb.Append("       @stamp, ");
            sb.Append("       @approvalStatus, ");
            sb.Append("       @status, ");
            sb.Append("       @createdBy, ");
            sb.Append("       @creationTime, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the contra Tran2 INSERT: 11 columns, with no CashFlow, the same as the journal,
        /// debit note and credit note Tran2 statements.
        /// </summary>
        public static string InsertContraIntoTran2() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType],");
            sb.Append("       [TranType],");
            sb.Append("       [VchCode],");
            sb.Append("       [VchNo],");
            sb.Append("       [VchType],");
            sb.Append("       [VchSeriesCode],");
            sb.Append("       [MasterCode1],");
            sb.Append("       [SrNo],");
            sb.Append("       [ShortNar],");
            sb.Append("       [Value1],");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @tranType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            sb.Append("       @shortNarration, ");
            sb.Append("       @value1, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        public static string InsertContraIntoTran3() {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran3](");
            sb.Append("       [RefCode], ");
            sb.Append("       [Method], ");
            sb.Append("       [Type], ");
            sb.Append("       [No], ");
            sb.Append("       [Value1], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [RefGrp], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Date], ");
            sb.Append("       [DueDate], ");
            sb.Append("       [Status], ");
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [MfgDate], ");
            sb.Append("       [CM1]) ");
            sb.Append("VALUES(");
            sb.Append("       @refCode, ");
            sb.Append("       @method, ");
            sb.Append("       @type, ");
            sb.Append("       @no, ");
            sb.Append("       @value1, ");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @masterCode2, ");
            sb.Append("       @refGrp, ");
            sb.Append("       @srNo, ");
            sb.Append("       @date, ");
            sb.Append("       @dueDate, ");
            sb.Append("       @status, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @mfgDate, ");
            sb.Append("       @cm1) ");

            return sb.ToString();
        }
        #endregion
    }
}
