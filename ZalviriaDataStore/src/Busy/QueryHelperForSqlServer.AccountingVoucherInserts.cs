/*
 * Builds parameterised SQL Server INSERT statements as plain strings, one static method per
 * voucher kind and target table. Receipts get only a Tran3 statement. Payment, journal, debit
 * note, credit note and contra each get Tran1, Tran2 and Tran3 statements, and stock transfer gets
 * Tran1 and Tran2. Sale return gets ORGSALEPURC, Tran1 and a bill-sundry Tran2 statement. No
 * method runs anything or keeps state; each returns a new string whose @-placeholders the caller
 * must bind before execution. Column lists and VALUES lists pair by position, so an edit to one
 * must be mirrored at the same spot in the other. Only the two sale-return methods that take a
 * version vary their text, on an exact string match.
 */
namespace Zalviria.Data.Store.Busy
{
    using System;
    using System.Text;

    internal partial class QueryHelperForSqlServer
    {
        public static string InsertReceiptIntoTran3()
        {
            // A new builder per call means the returned string never carries text from an earlier
            // call, and concurrent callers share nothing.
            StringBuilder builder = new StringBuilder();
            // Fragments are joined with no line breaks, so the leading spaces in each later
            // fragment are what keep a comma apart from the next bracketed name, and the whole
            // statement comes out as one long line. Any Tran3 column not named in this list gets
            // its table default or NULL, or the insert fails if the column permits neither.
            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [Status], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1]) ");
            // From here each placeholder must sit at the same position as its column above: the
            // 5th column [Value1] takes the 5th value @value1. Moving one line without the other
            // would store values in the wrong columns, with no error if the types happen to
            // convert.
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @method, ");
            builder.Append("       @type, ");
            builder.Append("       @no, ");
            builder.Append("       @value1, ");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            // @date is not the same name as the @creationDate that the Tran1 and Tran2 statements
            // put into their [Date] column, so a caller binding parameters for both kinds of
            // statement must supply each name.
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @status, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            // The closing parenthesis ends the statement; no terminating semicolon is appended,
            // and SQL Server does not need one for a single statement.
            builder.Append("       @cm1) ");
            return builder.ToString();
        }

        /// <summary>
        /// Returns the Tran1 INSERT for payments with 16 columns and 16 placeholders. The journal,
        /// debit-note, credit-note and contra Tran1 builders use the same 16 columns but put
        /// [ApprovalStatus] before [Status]. Because each statement pairs by position within
        /// itself, that ordering difference changes nothing in the stored row.
        /// </summary>
        public static string InsertPaymentIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            // Unlike the stock-transfer Tran1 statement, this one writes [TranType] and has no
            // [MasterCode2], so a payment row gets the table default or NULL for [MasterCode2].
            builder.Append("INSERT INTO [Tran1](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [TranType], ");
            builder.Append("       [StockUpdationDate], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [Status], ");
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [CreatedBy], ");
            // [CreationTime] and [Date] are separate columns bound to @creationTime and
            // @creationDate respectively; moving either column line without its placeholder would
            // cross the two values.
            builder.Append("       [CreationTime], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @tranType, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            // The parameter name differs from the column name: the caller must add @creationDate,
            // not @date, or SQL Server rejects the statement for an undeclared variable.
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        public static string InsertPaymentIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran2](");
            // These column fragments end in a comma with no trailing space; the next fragment's
            // leading spaces still separate the names, so the statement parses the same as in the
            // builders that do add a space.
            builder.Append("       [RecType],");
            builder.Append("       [TranType],");
            builder.Append("       [VchCode],");
            builder.Append("       [VchNo],");
            builder.Append("       [VchType],");
            builder.Append("       [VchSeriesCode],");
            builder.Append("       [MasterCode1],");
            builder.Append("       [SrNo],");
            // [ShortNar] is filled from @shortNarration. The column and parameter names differ, so
            // searching for one will not find the other.
            builder.Append("       [ShortNar],");
            builder.Append("       [Value1],");
            // [CashFlow] appears in this Tran2 column list and in no other builder's list.
            builder.Append("       [CashFlow], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @tranType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @srNo, ");
            builder.Append("       @shortNarration, ");
            builder.Append("       @value1, ");
            builder.Append("       @cashFlow, ");
            // As in Tran1, [Date] takes @creationDate, so one @creationDate value fills [Date] in
            // both the Tran1 and Tran2 statements when a caller binds it to each.
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        /// <summary>
        /// Produces text identical to InsertReceiptIntoTran3. Nothing links the six Tran3 builders,
        /// so a change to one layout does not carry over to the others; they stay alike only if
        /// edited together.
        /// </summary>
        public static string InsertPaymentIntoTran3()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            // [Date] gets @date here, while [DueDate] gets @dueDate and [MfgDate] gets @mfgDate,
            // so three separate date-like parameters must be bound for this statement.
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [Status], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @method, ");
            builder.Append("       @type, ");
            builder.Append("       @no, ");
            builder.Append("       @value1, ");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @status, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1) ");
            return builder.ToString();
        }

        /// <summary>
        /// Returns the Tran1 INSERT for stock transfers: 16 columns, including [MasterCode2] but no
        /// [TranType]. The order differs from the payment-style Tran1 builders, with [Date] and
        /// [StockUpdationDate] last.
        /// </summary>
        public static string InsertStockTransferIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            // The space after the opening parenthesis only adds whitespace; it does not change the
            // parsed statement.
            builder.Append("INSERT INTO [Tran1]( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            // [MasterCode2] is column 7, and @masterCode2 is value 7; the payment-style Tran1
            // statements write no such column.
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [Status], ");
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
            // [Date] takes @creationDate and [StockUpdationDate] takes @stockUpdationDate,
            // matching the last two placeholders. These two lines and their placeholders must move
            // together.
            builder.Append("       [Date], ");
            builder.Append("       [StockUpdationDate]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate, ");
            builder.Append("       @stockUpdationDate) ");
            return builder.ToString();
        }

        public static string InsertStockTransferIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Value1], ");
            builder.Append("       [Value2], ");
            builder.Append("       [Value3], ");
            // [D1] is column 12 and @d1 is value 12; the run continues to [D10] at position 21 on
            // both sides.
            builder.Append("       [D1], ");
            builder.Append("       [D2], ");
            builder.Append("       [D3], ");
            builder.Append("       [D4], ");
            builder.Append("       [D5], ");
            builder.Append("       [D6], ");
            builder.Append("       [D7], ");
            builder.Append("       [D8], ");
            builder.Append("       [D9], ");
            builder.Append("       [D10], ");
            // [CM2], [CM3], [CM7] and [C1] sit between [D10] and [D11] at positions 22 to 25, and
            // @cm2, @cm3, @cm7 and @c1 occupy the same positions below. Adding a new D column at
            // its numeric spot therefore means counting positions on both sides.
            builder.Append("       [CM2], ");
            builder.Append("       [CM3], ");
            builder.Append("       [CM7], ");
            builder.Append("       [C1], ");
            builder.Append("       [D11], ");
            builder.Append("       [D12], ");
            builder.Append("       [D14], ");
            builder.Append("       [D18], ");
            // [CM1] and [CM4] come after the D columns, at positions 30 and 31, matched by @cm1
            // and @cm4.
            builder.Append("       [CM1], ");
            builder.Append("       [CM4], ");
            // [CFMode] here and [CashFlow] in the payment Tran2 statement are different columns
            // with different placeholders, @cfMode and @cashFlow.
            builder.Append("       [CFMode], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @srNo, ");
            builder.Append("       @value1, ");
            builder.Append("       @value2, ");
            builder.Append("       @value3, ");
            builder.Append("       @d1, ");
            builder.Append("       @d2, ");
            builder.Append("       @d3, ");
            builder.Append("       @d4, ");
            builder.Append("       @d5, ");
            builder.Append("       @d6, ");
            builder.Append("       @d7, ");
            builder.Append("       @d8, ");
            builder.Append("       @d9, ");
            builder.Append("       @d10, ");
            builder.Append("       @cm2, ");
            builder.Append("       @cm3, ");
            builder.Append("       @cm7, ");
            builder.Append("       @c1, ");
            builder.Append("       @d11, ");
            builder.Append("       @d12, ");
            builder.Append("       @d14, ");
            builder.Append("       @d18, ");
            builder.Append("       @cm1, ");
            builder.Append("       @cm4, ");
            builder.Append("       @cfMode, ");
            // The 33rd placeholder, @creationDate, fills the 33rd column, [Date].
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        /// <summary>
        /// Returns the Tran1 INSERT for journals. Its text matches the debit-note, credit-note and
        /// contra Tran1 builders exactly and differs from the payment one only in placing
        /// [ApprovalStatus] before [Status] in both lists.
        /// </summary>
        public static string InsertJournalIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran1](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [TranType], ");
            builder.Append("       [StockUpdationDate], ");
            builder.Append("       [Stamp], ");
            // [ApprovalStatus] at position 12 pairs with @approvalStatus at position 12, and
            // [Status] at 13 pairs with @status. The swap relative to the payment statement is
            // mirrored in the VALUES list, so each value still lands in its own column.
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [Status], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @tranType, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @stamp, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        public static string InsertJournalIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType],");
            builder.Append("       [TranType],");
            builder.Append("       [VchCode],");
            builder.Append("       [VchNo],");
            builder.Append("       [VchType],");
            builder.Append("       [VchSeriesCode],");
            builder.Append("       [MasterCode1],");
            builder.Append("       [SrNo],");
            builder.Append("       [ShortNar],");
            builder.Append("       [Value1],");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @tranType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @srNo, ");
            builder.Append("       @shortNarration, ");
            builder.Append("       @value1, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        public static string InsertJournalIntoTran3()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [Status], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @method, ");
            builder.Append("       @type, ");
            builder.Append("       @no, ");
            builder.Append("       @value1, ");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @status, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1) ");
            return builder.ToString();
        }

        public static string InsertDebitNoteIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran1](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [TranType], ");
            builder.Append("       [StockUpdationDate], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [Status], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @tranType, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @stamp, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        /// <summary>
        /// Same text as the journal Tran2 builder. The statement has no existence check, so running
        /// it twice with the same parameters inserts two rows unless a Tran2 constraint rejects the
        /// second.
        /// </summary>
        public static string InsertDebitNoteIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType],");
            builder.Append("       [TranType],");
            builder.Append("       [VchCode],");
            builder.Append("       [VchNo],");
            builder.Append("       [VchType],");
            builder.Append("       [VchSeriesCode],");
            builder.Append("       [MasterCode1],");
            builder.Append("       [SrNo],");
            builder.Append("       [ShortNar],");
            builder.Append("       [Value1],");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @tranType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @srNo, ");
            builder.Append("       @shortNarration, ");
            builder.Append("       @value1, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        public static string InsertDebitNoteIntoTran3()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [Status], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @method, ");
            builder.Append("       @type, ");
            builder.Append("       @no, ");
            builder.Append("       @value1, ");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @status, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1) ");
            return builder.ToString();
        }

        /// <summary>
        /// Identical to the journal and debit-note Tran1 builders. [VchAmtBaseCur] and
        /// [OrgVchAmtBaseCur] are two columns with two placeholders, and the SQL does not relate
        /// them, so any link between the two amounts comes from the caller.
        /// </summary>
        public static string InsertCreditNoteIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran1](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [TranType], ");
            builder.Append("       [StockUpdationDate], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [Status], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @tranType, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @stamp, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        /// <summary>
        /// Identical to the journal, debit-note and contra Tran2 builders. No [CashFlow] column is
        /// written, so credit-note rows get its table default or NULL.
        /// </summary>
        public static string InsertCreditNoteIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType],");
            builder.Append("       [TranType],");
            builder.Append("       [VchCode],");
            builder.Append("       [VchNo],");
            builder.Append("       [VchType],");
            builder.Append("       [VchSeriesCode],");
            builder.Append("       [MasterCode1],");
            builder.Append("       [SrNo],");
            builder.Append("       [ShortNar],");
            builder.Append("       [Value1],");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @tranType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @srNo, ");
            builder.Append("       @shortNarration, ");
            builder.Append("       @value1, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        /// <summary>
        /// Identical Tran3 text. [MasterCode1] and [MasterCode2] both appear here, whereas the
        /// Tran1 and Tran2 statements for the same voucher kinds write only [MasterCode1].
        /// </summary>
        public static string InsertCreditNoteIntoTran3()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [Status], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @method, ");
            builder.Append("       @type, ");
            builder.Append("       @no, ");
            builder.Append("       @value1, ");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @status, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1) ");
            return builder.ToString();
        }

        public static string InsertContraIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran1](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [TranType], ");
            builder.Append("       [StockUpdationDate], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [Status], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @tranType, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @stamp, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        /// <summary>
        /// Identical 11-column Tran2 text. [TranType] is in this list, whereas the stock-transfer
        /// and sale-return bill-sundry Tran2 statements leave it out.
        /// </summary>
        public static string InsertContraIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType],");
            builder.Append("       [TranType],");
            builder.Append("       [VchCode],");
            builder.Append("       [VchNo],");
            builder.Append("       [VchType],");
            builder.Append("       [VchSeriesCode],");
            builder.Append("       [MasterCode1],");
            builder.Append("       [SrNo],");
            builder.Append("       [ShortNar],");
            builder.Append("       [Value1],");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @tranType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @srNo, ");
            builder.Append("       @shortNarration, ");
            builder.Append("       @value1, ");
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }

        public static string InsertContraIntoTran3()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [Method], ");
            builder.Append("       [Type], ");
            builder.Append("       [No], ");
            builder.Append("       [Value1], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [Status], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @method, ");
            builder.Append("       @type, ");
            builder.Append("       @no, ");
            builder.Append("       @value1, ");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @status, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1) ");
            return builder.ToString();
        }

        /// <summary>
        /// Returns an INSERT into [ORGSALEPURC] whose tail depends on version, compared as an
        /// exact, case-sensitive string. "17" or "18" give 8 columns ending [RegType], [TaxAmt1],
        /// [SchgAmt]; any other value, including null or "17 " with a trailing space, gives 6
        /// columns ending [RegType]. The same test is repeated before the VALUES list, so both
        /// halves agree as long as the two conditions stay identical.
        /// </summary>
        public static string InsertSaleReturnIntoORGSalePurc(string version)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [ORGSALEPURC](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            // [VchDate] takes @vchDate; this statement does not use @creationDate at all, unlike
            // the Tran1 and Tran2 statements built for the same sale return.
            builder.Append("       [VchDate], ");
            builder.Append("       [TaxableAmt], ");
            builder.Append("       [TaxAmt], ");
            // With version "18", columns 6 to 8 are [RegType], [TaxAmt1] and [SchgAmt], and the
            // list closes after [SchgAmt]; the else branch closes right after [RegType]. Each
            // branch supplies the closing parenthesis, so the shared prefix must keep its trailing
            // comma.
            if ((version == "17") || (version == "18"))
            {
                builder.Append("       [RegType], ");
                builder.Append("       [TaxAmt1], ");
                builder.Append("       [SchgAmt]) ");
            }
            else
            {
                builder.Append("       [RegType]) ");
            }
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchDate, ");
            builder.Append("       @taxableAmt, ");
            builder.Append("       @taxAmt, ");
            // This test must match the one above. If only one were changed, a version would get 8
            // columns with 6 values or the reverse, and SQL Server would reject the statement for
            // the count mismatch.
            if ((version == "17") || (version == "18"))
            {
                builder.Append("       @regType, ");
                builder.Append("       @taxAmt1, ");
                builder.Append("       @schgAmt) ");
                // This branch returns early, so the single-placeholder tail below runs only for
                // the other versions.
                return builder.ToString();
            }
            // Reached for every version other than "17" and "18"; it closes the list with @regType
            // as the 6th value, matching the 6 columns.
            builder.Append("       @regType) ");
            return builder.ToString();
        }

        public static string InsertSaleReturnIntoTran1(string version)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [Tran1]( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            // [CM1], [CM4] and [CM6] sit at positions 8 to 10, matched by @cm1, @cm4 and @cm6 at
            // the same positions.
            builder.Append("       [CM1], ");
            builder.Append("       [CM4], ");
            builder.Append("       [CM6], ");
            builder.Append("       [VchAmtBaseCur], ");
            // [VchSalePurcAmt] sits between [VchAmtBaseCur] and [OrgVchAmtBaseCur], and the three
            // amount placeholders follow in the same order.
            builder.Append("       [VchSalePurcAmt], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [Status], ");
            builder.Append("       [ApprovalStatus], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
            builder.Append("       [Date], ");
            // [StockUpdationDate] is written in both branches. The branch only decides whether it
            // is followed by a comma and [GSTRepBasis] or closes the column list itself.
            if ((version == "17") || (version == "18"))
            {
                builder.Append("       [StockUpdationDate], ");
                builder.Append("       [GSTRepBasis]) ");
            }
            else
            {
                builder.Append("       [StockUpdationDate]) ");
            }
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @cm1, ");
            builder.Append("       @cm4, ");
            builder.Append("       @cm6, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @vchSalePurcAmt, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @approvalStatus, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate, ");
            // Same test as above; both must agree so that 21 columns get 21 values, or 20 get 20.
            if ((version == "17") || (version == "18"))
            {
                builder.Append("       @stockUpdationDate, ");
                // The parameter is named @gstReportBasis while the column is [GSTRepBasis]. The
                // caller must use the parameter's spelling, and the statement references it only
                // when version is "17" or "18".
                builder.Append("       @gstReportBasis) ");
            }
            else
            {
                builder.Append("       @stockUpdationDate) ");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns an 11-column Tran2 INSERT with [Value1], [Value2] and [Value3] but no [TranType]
        /// or [ShortNar]. It takes no version argument, so its text is the same whatever version
        /// the sale-return Tran1 and ORGSALEPURC statements were built for.
        /// </summary>
        public static string InsertSaleReturnBillSundryIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            // Among the other Tran2 statements, only the stock-transfer one also fills [Value2]
            // and [Value3]; the payment, journal, debit-note, credit-note and contra ones write
            // [Value1] alone.
            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Value1], ");
            builder.Append("       [Value2], ");
            builder.Append("       [Value3], ");
            builder.Append("       [Date]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @srNo, ");
            builder.Append("       @value1, ");
            builder.Append("       @value2, ");
            builder.Append("       @value3, ");
            // As in the other Tran2 statements, [Date] is filled from @creationDate, the 11th
            // placeholder matching the 11th column.
            builder.Append("       @creationDate) ");
            return builder.ToString();
        }
    }
}
