/*
 * Builds the text of parameterized SQL Server statements that write voucher data. Most of them are
 * INSERTs into the Tran1 header, Tran2 line and Tran3 reference tables, for payment, stock
 * transfer, journal, debit note, credit note and sale return vouchers; there are also inserts into
 * CheckList and ORGSALEPURC and one UPDATE of Folio1. Every method is static, creates its own
 * StringBuilder, appends fixed fragments and returns the finished string, so the methods share no
 * state and can be called in any order. No value is ever spliced into the text: each value travels
 * as an @-named placeholder that the executing code must bind under exactly that name. In every
 * INSERT the column list and the VALUES list pair up by position, so any edit must change both
 * lists at the same index, and only the two methods that take a version string vary their output.
 */
using System.Text;

namespace Zalviria.Data.Store.Busy {
   internal partial class QueryHelperForSqlServer {

      #region Payment

      public static string InsertPaymentIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         // Each fragment has its own leading indent or trailing space because StringBuilder.Append
         // adds no separator; a fragment with neither would fuse its token with the next one into
         // a single invalid identifier.
         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType],");
         queryBuilder.Append("       [TranType],");
         queryBuilder.Append("       [VchCode],");
         queryBuilder.Append("       [VchNo],");
         queryBuilder.Append("       [VchType],");
         queryBuilder.Append("       [VchSeriesCode],");
         queryBuilder.Append("       [MasterCode1],");
         queryBuilder.Append("       [SrNo],");
         queryBuilder.Append("       [ShortNar],");
         queryBuilder.Append("       [Value1],");
         queryBuilder.Append("       [CashFlow], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @srNo, ");
         // [ShortNar] is filled from @shortNarration, one of several places where a placeholder
         // name differs from its column; binding follows the placeholder name, not the column.
         queryBuilder.Append("       @shortNarration, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @cashFlow, ");
         // [Date] takes @creationDate here, so a value bound as @date would leave this placeholder
         // unsupplied and the statement would fail at execution.
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertPaymentIntoTran3() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran3](");
         queryBuilder.Append("       [RefCode], ");
         queryBuilder.Append("       [Method], ");
         queryBuilder.Append("       [Type], ");
         queryBuilder.Append("       [No], ");
         queryBuilder.Append("       [Value1], ");
         // [RecType] sits sixth in this list, after the value column, whereas every Tran2 insert
         // puts it first; the two layouts cannot share a positional binding routine.
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [RefGrp], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [DueDate], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [ItemSrNo], ");
         queryBuilder.Append("       [MfgDate], ");
         queryBuilder.Append("       [CM1]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @refCode, ");
         queryBuilder.Append("       @method, ");
         queryBuilder.Append("       @type, ");
         queryBuilder.Append("       @no, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @refGrp, ");
         queryBuilder.Append("       @srNo, ");
         // [Date] here takes @date, not @creationDate as in the Tran1 and Tran2 inserts, so one
         // parameter set cannot serve both kinds of statement without renaming that entry.
         queryBuilder.Append("       @date, ");
         queryBuilder.Append("       @dueDate, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @itemSrNo, ");
         queryBuilder.Append("       @mfgDate, ");
         queryBuilder.Append("       @cm1) ");

         return queryBuilder.ToString();
      }


      #endregion Payment


      #region CheckList


      public static string InsertIntoCheckList() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [CheckList](");
         queryBuilder.Append("       [Type],");
         queryBuilder.Append("       [Action],");
         queryBuilder.Append("       [Code],");
         queryBuilder.Append("       [UserName],");
         queryBuilder.Append("       [ActionTime],");
         queryBuilder.Append("       [D1],");
         queryBuilder.Append("       [D2],");
         queryBuilder.Append("       [D3],");
         queryBuilder.Append("       [Notes],");
         // [ComputerName] has no trailing comma, and the list is closed by the separate ') '
         // fragment after it; a column appended later needs a comma added to this fragment first.
         queryBuilder.Append("       [ComputerName] ");
         queryBuilder.Append("       ) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @objectType, ");
         queryBuilder.Append("       @actionType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @createdBy, ");
         queryBuilder.Append("       @creationTime, ");
         queryBuilder.Append("       @mainQty, ");
         queryBuilder.Append("       @vchAltQty, ");
         queryBuilder.Append("       @vchAmt, ");
         queryBuilder.Append("       @approvalNotes, ");
         // @computerName is the last value and, like its column, carries no comma; the closing ')
         // ' fragment after it must stay in step with the column list above.
         queryBuilder.Append("       @computerName ");
         queryBuilder.Append("       ) ");

         return queryBuilder.ToString();
      }


      #endregion CheckList


      #region StockTransfer


      public static string InsertStockTransferIntoTran1() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran1]( ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [AutoVchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         // Two amount columns are written side by side, [VchAmtBaseCur] from @vchAmtBaseCur and
         // [OrgVchAmtBaseCur] from @orgVchAmtBaseCur; each must be bound on its own.
         queryBuilder.Append("       [VchAmtBaseCur], ");
         queryBuilder.Append("       [OrgVchAmtBaseCur], ");
         queryBuilder.Append("       [Stamp], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [CreatedBy], ");
         queryBuilder.Append("       [CreationTime], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [StockUpdationDate]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @autoVchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @vchAmtBaseCur, ");
         queryBuilder.Append("       @orgVchAmtBaseCur, ");
         queryBuilder.Append("       @stamp, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @createdBy, ");
         queryBuilder.Append("       @creationTime, ");
         // @creationDate fills [Date], the 14th column, and @stockUpdationDate fills
         // [StockUpdationDate], the 15th; swapping these two value lines would silently exchange
         // the stored dates.
         queryBuilder.Append("       @creationDate, ");
         queryBuilder.Append("       @stockUpdationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertStockTransferIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [Value2], ");
         queryBuilder.Append("       [Value3], ");
         queryBuilder.Append("       [D1], ");
         queryBuilder.Append("       [D2], ");
         queryBuilder.Append("       [D3], ");
         queryBuilder.Append("       [D4], ");
         queryBuilder.Append("       [D5], ");
         queryBuilder.Append("       [D6], ");
         queryBuilder.Append("       [D7], ");
         queryBuilder.Append("       [D8], ");
         queryBuilder.Append("       [D17], ");
         queryBuilder.Append("       [D18], ");
         // CM2 and CM3 come before CM1 in both lists. The order does not follow the numbering, but
         // it matches between columns and values, and that match is what the positional pairing
         // needs.
         queryBuilder.Append("       [CM2], ");
         queryBuilder.Append("       [CM3], ");
         queryBuilder.Append("       [CM1], ");
         // [CFMode] takes @cfMode. Besides this method, only the sale return voucher line writes
         // this column among the Tran2 inserts here.
         queryBuilder.Append("       [CFMode], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @value2, ");
         queryBuilder.Append("       @value3, ");
         queryBuilder.Append("       @d1, ");
         queryBuilder.Append("       @d2, ");
         queryBuilder.Append("       @d3, ");
         queryBuilder.Append("       @d4, ");
         queryBuilder.Append("       @d5, ");
         queryBuilder.Append("       @d6, ");
         queryBuilder.Append("       @d7, ");
         queryBuilder.Append("       @d8, ");
         queryBuilder.Append("       @d17, ");
         queryBuilder.Append("       @d18, ");
         queryBuilder.Append("       @cm2, ");
         queryBuilder.Append("       @cm3, ");
         queryBuilder.Append("       @cm1, ");
         queryBuilder.Append("       @cfMode, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertStockTransferIntoFolio() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("UPDATE [Folio1] SET");
         // @qty is added to four columns: D23, D47, D11 and D35. Example: with @qty = 5 and a
         // stored D23 of 10, D23 becomes 15, and a negative @qty lowers it. In SQL, column + NULL
         // yields NULL, so a NULL @qty turns all four columns NULL rather than leaving them
         // unchanged.
         queryBuilder.Append("       [D23] = [D23] + @qty, ");
         queryBuilder.Append("       [D47] = [D47] + @qty, ");
         queryBuilder.Append("       [D11] = [D11] + @qty, ");
         queryBuilder.Append("       [D35] = [D35] + @qty, ");
         // @amount is added to D71 and D59 in the same way. Example: @amount = 250 on a stored D71
         // of 1000 gives 1250. A column that is already NULL stays NULL after the addition.
         queryBuilder.Append("       [D71] = [D71] + @amount, ");
         queryBuilder.Append("       [D59] = [D59] + @amount ");
         queryBuilder.Append("WHERE");
         // If MasterCode is not unique in Folio1, every matching row receives the same increments.
         queryBuilder.Append("       MasterCode = @code ");

         return queryBuilder.ToString();
      }


      #endregion StockTransfer


      #region Journal


      public static string InsertJournalIntoTran1() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran1](");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [AutoVchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [VchAmtBaseCur], ");
         queryBuilder.Append("       [OrgVchAmtBaseCur], ");
         queryBuilder.Append("       [TranType], ");
         queryBuilder.Append("       [StockUpdationDate], ");
         queryBuilder.Append("       [Stamp], ");
         queryBuilder.Append("       [ApprovalStatus], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [CreatedBy], ");
         queryBuilder.Append("       [CreationTime], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @autoVchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @vchAmtBaseCur, ");
         queryBuilder.Append("       @orgVchAmtBaseCur, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @stockUpdationDate, ");
         queryBuilder.Append("       @stamp, ");
         queryBuilder.Append("       @approvalStatus, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @createdBy, ");
         queryBuilder.Append("       @creationTime, ");
         // [Date] again takes @creationDate. [StockUpdationDate] takes @stockUpdationDate, which
         // sits tenth in this list rather than last as in the stock transfer header.
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      /// <summary>
      /// Returns the 11-column Tran2 INSERT for a journal line, which is the payment Tran2 layout
      /// without [CashFlow]. The debit note and credit note Tran2 methods produce identical text,
      /// so one parameter set fits all three.
      /// </summary>
      public static string InsertJournalIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType],");
         queryBuilder.Append("       [TranType],");
         queryBuilder.Append("       [VchCode],");
         queryBuilder.Append("       [VchNo],");
         queryBuilder.Append("       [VchType],");
         queryBuilder.Append("       [VchSeriesCode],");
         queryBuilder.Append("       [MasterCode1],");
         queryBuilder.Append("       [SrNo],");
         queryBuilder.Append("       [ShortNar],");
         queryBuilder.Append("       [Value1],");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @shortNarration, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertJournalIntoTran3() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran3](");
         queryBuilder.Append("       [RefCode], ");
         queryBuilder.Append("       [Method], ");
         queryBuilder.Append("       [Type], ");
         queryBuilder.Append("       [No], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [RefGrp], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [DueDate], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [ItemSrNo], ");
         queryBuilder.Append("       [MfgDate], ");
         queryBuilder.Append("       [CM1]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @refCode, ");
         queryBuilder.Append("       @method, ");
         queryBuilder.Append("       @type, ");
         queryBuilder.Append("       @no, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @refGrp, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @date, ");
         queryBuilder.Append("       @dueDate, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @itemSrNo, ");
         queryBuilder.Append("       @mfgDate, ");
         queryBuilder.Append("       @cm1) ");

         return queryBuilder.ToString();
      }


      #endregion Journal


      #region DebitNote


      public static string InsertDebitNoteIntoTran1() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran1](");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [AutoVchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [VchAmtBaseCur], ");
         queryBuilder.Append("       [OrgVchAmtBaseCur], ");
         queryBuilder.Append("       [TranType], ");
         queryBuilder.Append("       [StockUpdationDate], ");
         queryBuilder.Append("       [Stamp], ");
         queryBuilder.Append("       [ApprovalStatus], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [CreatedBy], ");
         queryBuilder.Append("       [CreationTime], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @autoVchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @vchAmtBaseCur, ");
         queryBuilder.Append("       @orgVchAmtBaseCur, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @stockUpdationDate, ");
         queryBuilder.Append("       @stamp, ");
         queryBuilder.Append("       @approvalStatus, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @createdBy, ");
         queryBuilder.Append("       @creationTime, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertDebitNoteIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType],");
         queryBuilder.Append("       [TranType],");
         queryBuilder.Append("       [VchCode],");
         queryBuilder.Append("       [VchNo],");
         queryBuilder.Append("       [VchType],");
         queryBuilder.Append("       [VchSeriesCode],");
         queryBuilder.Append("       [MasterCode1],");
         queryBuilder.Append("       [SrNo],");
         queryBuilder.Append("       [ShortNar],");
         queryBuilder.Append("       [Value1],");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @shortNarration, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertDebitNoteIntoTran3() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran3](");
         queryBuilder.Append("       [RefCode], ");
         queryBuilder.Append("       [Method], ");
         queryBuilder.Append("       [Type], ");
         queryBuilder.Append("       [No], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [RefGrp], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [DueDate], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [ItemSrNo], ");
         queryBuilder.Append("       [MfgDate], ");
         queryBuilder.Append("       [CM1]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @refCode, ");
         queryBuilder.Append("       @method, ");
         queryBuilder.Append("       @type, ");
         queryBuilder.Append("       @no, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @refGrp, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @date, ");
         queryBuilder.Append("       @dueDate, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @itemSrNo, ");
         queryBuilder.Append("       @mfgDate, ");
         queryBuilder.Append("       @cm1) ");

         return queryBuilder.ToString();
      }


      #endregion DebitNote


      #region CreditNote


      /// <summary>
      /// Returns the credit note Tran1 header INSERT, identical in columns and placeholders to the
      /// journal and debit note headers.
      /// </summary>
      public static string InsertCreditNoteIntoTran1() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran1](");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [AutoVchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [VchAmtBaseCur], ");
         queryBuilder.Append("       [OrgVchAmtBaseCur], ");
         queryBuilder.Append("       [TranType], ");
         queryBuilder.Append("       [StockUpdationDate], ");
         queryBuilder.Append("       [Stamp], ");
         queryBuilder.Append("       [ApprovalStatus], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [CreatedBy], ");
         queryBuilder.Append("       [CreationTime], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @autoVchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @vchAmtBaseCur, ");
         queryBuilder.Append("       @orgVchAmtBaseCur, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @stockUpdationDate, ");
         queryBuilder.Append("       @stamp, ");
         queryBuilder.Append("       @approvalStatus, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @createdBy, ");
         queryBuilder.Append("       @creationTime, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertCreditNoteIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType],");
         queryBuilder.Append("       [TranType],");
         queryBuilder.Append("       [VchCode],");
         queryBuilder.Append("       [VchNo],");
         queryBuilder.Append("       [VchType],");
         queryBuilder.Append("       [VchSeriesCode],");
         queryBuilder.Append("       [MasterCode1],");
         queryBuilder.Append("       [SrNo],");
         queryBuilder.Append("       [ShortNar],");
         queryBuilder.Append("       [Value1],");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @tranType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @shortNarration, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      /// <summary>
      /// Returns the credit note Tran3 INSERT. [MasterCode1], [MasterCode2] and [RefGrp] are all
      /// written, so each needs its own bound value, as in the other Tran3 builders.
      /// </summary>
      public static string InsertCreditNoteIntoTran3() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran3](");
         queryBuilder.Append("       [RefCode], ");
         queryBuilder.Append("       [Method], ");
         queryBuilder.Append("       [Type], ");
         queryBuilder.Append("       [No], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [RefGrp], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [DueDate], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [ItemSrNo], ");
         queryBuilder.Append("       [MfgDate], ");
         queryBuilder.Append("       [CM1]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @refCode, ");
         queryBuilder.Append("       @method, ");
         queryBuilder.Append("       @type, ");
         queryBuilder.Append("       @no, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @refGrp, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @date, ");
         queryBuilder.Append("       @dueDate, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @itemSrNo, ");
         queryBuilder.Append("       @mfgDate, ");
         queryBuilder.Append("       @cm1) ");

         return queryBuilder.ToString();
      }


      #endregion CreditNote


      #region SaleReturn


      public static string InsertSaleReturnIntoORGSalePurc(string version) {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [ORGSALEPURC](");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [VchDate], ");
         queryBuilder.Append("       [TaxableAmt], ");
         queryBuilder.Append("       [TaxAmt], ");
         // The closing parenthesis of the column list is written inside each branch, so the last
         // fragment of both branches must end with ')'. Moving it after the if would mean removing
         // it from both branches.
         if (version == "17") {
            queryBuilder.Append("       [RegType], ");
            queryBuilder.Append("       [TaxAmt1], ");
            queryBuilder.Append("       [SchgAmt]) ");
         }
         else {
            queryBuilder.Append("       [RegType]) ");
         }
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchDate, ");
         queryBuilder.Append("       @taxableAmt, ");
         queryBuilder.Append("       @taxAmt, ");
         // This test must agree with the one above. If the column branch and the value branch took
         // different paths, the lists would differ in length (8 against 6) and SQL Server would
         // reject the statement.
         if (version == "17") {
            queryBuilder.Append("       @regType, ");
            queryBuilder.Append("       @taxAmt1, ");
            queryBuilder.Append("       @schgAmt) ");
         }
         else {
            queryBuilder.Append("       @regType) ");
         }
         return queryBuilder.ToString();
      }


      public static string InsertSaleReturnIntoTran1() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran1]( ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [AutoVchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [CM1], ");
         queryBuilder.Append("       [CM6], ");
         queryBuilder.Append("       [VchAmtBaseCur], ");
         queryBuilder.Append("       [VchSalePurcAmt], ");
         queryBuilder.Append("       [OrgVchAmtBaseCur], ");
         queryBuilder.Append("       [Stamp], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [CreatedBy], ");
         queryBuilder.Append("       [CreationTime], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [StockUpdationDate]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @autoVchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         // @cm1 and @cm6 follow @masterCode2 here in the same slots as [CM1] and [CM6] above;
         // [CM2] to [CM5] are not written.
         queryBuilder.Append("       @cm1, ");
         queryBuilder.Append("       @cm6, ");
         queryBuilder.Append("       @vchAmtBaseCur, ");
         queryBuilder.Append("       @vchSalePurcAmt, ");
         queryBuilder.Append("       @orgVchAmtBaseCur, ");
         queryBuilder.Append("       @stamp, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @createdBy, ");
         queryBuilder.Append("       @creationTime, ");
         queryBuilder.Append("       @creationDate, ");
         queryBuilder.Append("       @stockUpdationDate) ");

         return queryBuilder.ToString();
      }


      public static string InsertSaleReturnBillSundryIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [Value2], ");
         queryBuilder.Append("       [Value3], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @value2, ");
         queryBuilder.Append("       @value3, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      /// <summary>
      /// Returns the smallest Tran2 INSERT here, 9 columns with a single amount in [Value1]. Unlike
      /// the journal-style Tran2 inserts, it has no [TranType] or [ShortNar].
      /// </summary>
      public static string InsertSaleReturnAccountsEntryIntoTran2() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      /// <summary>
      /// Returns the widest statement here, the Tran2 INSERT for a sale return item line: 33
      /// columns, or 35 when version is exactly "17". The 33 are 11 leading key and value columns,
      /// then D1 to D10, then CM2, CM3, CM7 and C1, then D11, D12 and D14, and finally D18, CM1,
      /// CM4, CFMode and Date. [C1] is a different column from [CM1], and [D13] is not written.
      /// </summary>
      public static string InsertSaleReturnVoucherIntoTran2(string version) {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran2](");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchNo], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [VchSeriesCode], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [Value2], ");
         queryBuilder.Append("       [Value3], ");
         queryBuilder.Append("       [D1], ");
         queryBuilder.Append("       [D2], ");
         queryBuilder.Append("       [D3], ");
         queryBuilder.Append("       [D4], ");
         queryBuilder.Append("       [D5], ");
         queryBuilder.Append("       [D6], ");
         queryBuilder.Append("       [D7], ");
         queryBuilder.Append("       [D8], ");
         queryBuilder.Append("       [D9], ");
         queryBuilder.Append("       [D10], ");
         queryBuilder.Append("       [CM2], ");
         queryBuilder.Append("       [CM3], ");
         queryBuilder.Append("       [CM7], ");
         queryBuilder.Append("       [C1], ");
         queryBuilder.Append("       [D11], ");
         queryBuilder.Append("       [D12], ");
         queryBuilder.Append("       [D14], ");
         // The two optional columns go in the middle of the list, not at the end. Their
         // placeholders below must therefore be inserted at the same spot, after @d14 and before
         // @d18, for the positional pairing to hold.
         if (version == "17") {
            queryBuilder.Append("       [D33], ");
            queryBuilder.Append("       [D34], ");
         }
         // [D18] follows either [D14] or [D34], and both of those fragments end with a comma, so
         // this line needs no branch-specific punctuation, unlike the ORGSALEPURC builder.
         queryBuilder.Append("       [D18], ");
         queryBuilder.Append("       [CM1], ");
         queryBuilder.Append("       [CM4], ");
         queryBuilder.Append("       [CFMode], ");
         queryBuilder.Append("       [Date]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchNo, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @vchSeriesCode, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @value2, ");
         queryBuilder.Append("       @value3, ");
         queryBuilder.Append("       @d1, ");
         queryBuilder.Append("       @d2, ");
         queryBuilder.Append("       @d3, ");
         queryBuilder.Append("       @d4, ");
         queryBuilder.Append("       @d5, ");
         queryBuilder.Append("       @d6, ");
         queryBuilder.Append("       @d7, ");
         queryBuilder.Append("       @d8, ");
         queryBuilder.Append("       @d9, ");
         queryBuilder.Append("       @d10, ");
         queryBuilder.Append("       @cm2, ");
         queryBuilder.Append("       @cm3, ");
         queryBuilder.Append("       @cm7, ");
         queryBuilder.Append("       @c1, ");
         queryBuilder.Append("       @d11, ");
         queryBuilder.Append("       @d12, ");
         queryBuilder.Append("       @d14, ");
         // This is the same version test as for the columns. A null or non-"17" version skips both
         // blocks, which keeps each list at 33 entries.
         if (version == "17") {
            queryBuilder.Append("       @d33, ");
            queryBuilder.Append("       @d34, ");
         }
         queryBuilder.Append("       @d18, ");
         queryBuilder.Append("       @cm1, ");
         queryBuilder.Append("       @cm4, ");
         // @cfMode fills [CFMode] and @creationDate fills [Date]; the last fragment closes the
         // VALUES list, so any value added after it must move the ')' along with it.
         queryBuilder.Append("       @cfMode, ");
         queryBuilder.Append("       @creationDate) ");

         return queryBuilder.ToString();
      }


      /// <summary>
      /// Returns the sale return Tran3 INSERT. Its 18-column layout and placeholder names are the
      /// same as in the other Tran3 builders, so a value set prepared for any of them fits this
      /// statement as well.
      /// </summary>
      public static string InsertSaleReturnIntoTran3() {
         StringBuilder queryBuilder = new StringBuilder();

         queryBuilder.Append("INSERT INTO [Tran3](");
         queryBuilder.Append("       [RefCode], ");
         queryBuilder.Append("       [Method], ");
         queryBuilder.Append("       [Type], ");
         queryBuilder.Append("       [No], ");
         queryBuilder.Append("       [Value1], ");
         queryBuilder.Append("       [RecType], ");
         queryBuilder.Append("       [VchCode], ");
         queryBuilder.Append("       [VchType], ");
         queryBuilder.Append("       [MasterCode1], ");
         queryBuilder.Append("       [MasterCode2], ");
         queryBuilder.Append("       [RefGrp], ");
         queryBuilder.Append("       [SrNo], ");
         queryBuilder.Append("       [Date], ");
         queryBuilder.Append("       [DueDate], ");
         queryBuilder.Append("       [Status], ");
         queryBuilder.Append("       [ItemSrNo], ");
         queryBuilder.Append("       [MfgDate], ");
         queryBuilder.Append("       [CM1]) ");
         queryBuilder.Append("VALUES(");
         queryBuilder.Append("       @refCode, ");
         queryBuilder.Append("       @method, ");
         queryBuilder.Append("       @type, ");
         queryBuilder.Append("       @no, ");
         queryBuilder.Append("       @value1, ");
         queryBuilder.Append("       @recType, ");
         queryBuilder.Append("       @vchCode, ");
         queryBuilder.Append("       @vchType, ");
         queryBuilder.Append("       @masterCode1, ");
         queryBuilder.Append("       @masterCode2, ");
         queryBuilder.Append("       @refGrp, ");
         queryBuilder.Append("       @srNo, ");
         queryBuilder.Append("       @date, ");
         queryBuilder.Append("       @dueDate, ");
         queryBuilder.Append("       @status, ");
         queryBuilder.Append("       @itemSrNo, ");
         queryBuilder.Append("       @mfgDate, ");
         queryBuilder.Append("       @cm1) ");

         return queryBuilder.ToString();
      }


      #endregion SaleReturn

   }
}
