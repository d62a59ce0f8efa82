/*
 * Builds the parameterized SQL text used to write vouchers into the tables Tran1, Tran2, Tran3,
 * Folio1, VchGSTSumItemWise, ItemDesc and ORGSALEPURC, grouped by voucher kind: stock transfer,
 * journal, debit note, credit note and sale return. Every method is static and stateless: it
 * appends fixed fragments to a local StringBuilder and returns the result, so the caller must
 * create the command, add a value for every placeholder and execute it. Rows written by different
 * methods for one voucher are linked only by the VchCode value the caller passes to each. Two
 * methods take a version string and emit extra columns when it equals "17".
 */
using System;
using System.Text;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Win.Core;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Tally;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        #region Stock Transfer
        /// <summary>
        /// Returns a 15-column INSERT for a stock-transfer header row in Tran1, filling both
        /// MasterCode1 and MasterCode2, unlike the journal and note headers, which carry only
        /// MasterCode1. Each placeholder sits at the same position as its column, so a caller whose
        /// provider binds parameters by position must add them in exactly this order.
        /// </summary>
        public static string InsertStockTransferIntoTran1()
        {
            StringBuilder query = new StringBuilder();
            // The fragments are joined with no separator, so each one carries its own leading
            // spaces and trailing comma or space; removing that padding would run names and
            // keywords together in the final text.
            query.Append("INSERT INTO [Tran1]( ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [VchAmtBaseCur], ");
            query.Append("       [OrgVchAmtBaseCur], ");
            query.Append("       [Stamp], ");
            query.Append("       [Status], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date], ");
            query.Append("       [StockUpdationDate]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @vchAmtBaseCur, ");
            query.Append("       @orgVchAmtBaseCur, ");
            query.Append("       @stamp, ");
            query.Append("       @status, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime, ");
            // The Date column is bound from @creationDate rather than a parameter named @date, and
            // StockUpdationDate has its own parameter, so the voucher date and the stock update
            // date can be given different values.
            query.Append("       @creationDate, ");
            query.Append("       @stockUpdationDate) ");

            // The builder is local to the call, so every call returns a fresh, independent string
            // and nothing carries over between calls or between the other builders.
            return query.ToString();
        }

        /// <summary>
        /// Returns a 26-column INSERT for a stock-transfer line row in Tran2: three Value columns,
        /// D1 to D8, D17, D18, CM1 to CM3 and CFMode besides the voucher keys. Every listed column
        /// has a placeholder, so the caller must supply all 26 values even for columns it leaves at
        /// zero or null.
        /// </summary>
        public static string InsertStockTransferIntoTran2()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [SrNo], ");
            query.Append("       [Value1], ");
            query.Append("       [Value2], ");
            query.Append("       [Value3], ");
            query.Append("       [D1], ");
            query.Append("       [D2], ");
            query.Append("       [D3], ");
            query.Append("       [D4], ");
            query.Append("       [D5], ");
            query.Append("       [D6], ");
            query.Append("       [D7], ");
            query.Append("       [D8], ");
            // D17 follows D8 and D18 comes after CM3 rather than next to D17; the VALUES list
            // mirrors this exact sequence, so a new column must get its placeholder at the
            // matching position or values shift into the wrong columns.
            query.Append("       [D17], ");
            query.Append("       [CM2], ");
            query.Append("       [CM3], ");
            query.Append("       [D18], ");
            query.Append("       [CM1], ");
            query.Append("       [CFMode], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @srNo, ");
            query.Append("       @value1, ");
            query.Append("       @value2, ");
            query.Append("       @value3, ");
            query.Append("       @d1, ");
            query.Append("       @d2, ");
            query.Append("       @d3, ");
            query.Append("       @d4, ");
            query.Append("       @d5, ");
            query.Append("       @d6, ");
            query.Append("       @d7, ");
            query.Append("       @d8, ");
            query.Append("       @d17, ");
            query.Append("       @cm2, ");
            query.Append("       @cm3, ");
            query.Append("       @d18, ");
            query.Append("       @cm1, ");
            query.Append("       @cfMode, ");
            // As in the Tran1 header, the row's Date comes from @creationDate, so a single
            // parameter value can serve both rows of the voucher.
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertStockTransferIntoFolio()
        {
            StringBuilder query = new StringBuilder();
            // "SET" has no trailing space; the leading spaces of the next fragment are what
            // separate it from [D23], and the same holds for "WHERE" further down.
            query.Append("UPDATE [Folio1] SET");
            // The same @qty placeholder appears in four assignments and @amount in two, so a
            // provider that matches by name applies one value to each group, while a provider that
            // binds by position expects six separate values in this order.
            query.Append("       [D23] = [D23] + @qty, ");
            query.Append("       [D47] = [D47] + @qty, ");
            query.Append("       [D11] = [D11] + @qty, ");
            query.Append("       [D35] = [D35] + @qty, ");
            query.Append("       [D71] = [D71] + @amount, ");
            query.Append("       [D59] = [D59] + @amount ");
            query.Append("WHERE");
            // Every row whose MasterCode equals @code receives the same increments; the statement
            // does not limit itself to a single row.
            query.Append("       MasterCode = @code ");

            return query.ToString();
        }
        #endregion

        #region Journal
        /// <summary>
        /// Returns a 16-column INSERT for a journal header in Tran1; compared with the
        /// stock-transfer header it drops MasterCode2 and adds TranType and ApprovalStatus. The
        /// text is identical to the debit-note and credit-note Tran1 builders, so editing one of
        /// them leaves the other two unchanged.
        /// </summary>
        public static string InsertJournalIntoTran1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [Tran1](");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [VchAmtBaseCur], ");
            query.Append("       [OrgVchAmtBaseCur], ");
            query.Append("       [TranType], ");
            query.Append("       [StockUpdationDate], ");
            query.Append("       [Stamp], ");
            query.Append("       [ApprovalStatus], ");
            query.Append("       [Status], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @vchAmtBaseCur, ");
            query.Append("       @orgVchAmtBaseCur, ");
            query.Append("       @tranType, ");
            query.Append("       @stockUpdationDate, ");
            query.Append("       @stamp, ");
            query.Append("       @approvalStatus, ");
            query.Append("       @status, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertJournalIntoTran2()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType],");
            query.Append("       [TranType],");
            query.Append("       [VchCode],");
            query.Append("       [VchNo],");
            query.Append("       [VchType],");
            query.Append("       [VchSeriesCode],");
            query.Append("       [MasterCode1],");
            query.Append("       [SrNo],");
            query.Append("       [ShortNar],");
            query.Append("       [Value1],");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @tranType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @srNo, ");
            query.Append("       @shortNarration, ");
            query.Append("       @value1, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        /// <summary>
        /// Returns an 18-column INSERT for a reference row in Tran3, covering RefCode, Method,
        /// Type, No, RefGrp, DueDate, Status, ItemSrNo, MfgDate and CM1 along with the voucher
        /// keys. The same text is produced by the debit-note, credit-note and sale-return Tran3
        /// builders.
        /// </summary>
        public static string InsertJournalIntoTran3()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran3](");
            query.Append("       [RefCode], ");
            query.Append("       [Method], ");
            query.Append("       [Type], ");
            query.Append("       [No], ");
            query.Append("       [Value1], ");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [RefGrp], ");
            query.Append("       [SrNo], ");
            query.Append("       [Date], ");
            query.Append("       [DueDate], ");
            query.Append("       [Status], ");
            query.Append("       [ItemSrNo], ");
            query.Append("       [MfgDate], ");
            query.Append("       [CM1]) ");
            query.Append("VALUES(");
            query.Append("       @refCode, ");
            query.Append("       @method, ");
            query.Append("       @type, ");
            query.Append("       @no, ");
            query.Append("       @value1, ");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @refGrp, ");
            query.Append("       @srNo, ");
            // Unlike the Tran1 and Tran2 builders, this table's Date is bound from @date, so a
            // parameter set built for the header with only @creationDate does not fill it.
            query.Append("       @date, ");
            query.Append("       @dueDate, ");
            query.Append("       @status, ");
            query.Append("       @itemSrNo, ");
            query.Append("       @mfgDate, ");
            query.Append("       @cm1) ");

            return query.ToString();
        }
        #endregion

        #region DebitNote
        public static string InsertDebitNoteIntoTran1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran1](");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [VchAmtBaseCur], ");
            query.Append("       [OrgVchAmtBaseCur], ");
            query.Append("       [TranType], ");
            query.Append("       [StockUpdationDate], ");
            query.Append("       [Stamp], ");
            query.Append("       [ApprovalStatus], ");
            query.Append("       [Status], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @vchAmtBaseCur, ");
            query.Append("       @orgVchAmtBaseCur, ");
            query.Append("       @tranType, ");
            query.Append("       @stockUpdationDate, ");
            query.Append("       @stamp, ");
            query.Append("       @approvalStatus, ");
            query.Append("       @status, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertDebitNoteIntoTran2()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType],");
            query.Append("       [TranType],");
            query.Append("       [VchCode],");
            query.Append("       [VchNo],");
            query.Append("       [VchType],");
            query.Append("       [VchSeriesCode],");
            query.Append("       [MasterCode1],");
            query.Append("       [SrNo],");
            query.Append("       [ShortNar],");
            query.Append("       [Value1],");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @tranType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @srNo, ");
            query.Append("       @shortNarration, ");
            query.Append("       @value1, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertDebitNoteVoucherIntoTran3()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran3](");
            query.Append("       [RefCode], ");
            query.Append("       [Method], ");
            query.Append("       [Type], ");
            query.Append("       [No], ");
            query.Append("       [Value1], ");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [RefGrp], ");
            query.Append("       [SrNo], ");
            query.Append("       [Date], ");
            query.Append("       [DueDate], ");
            query.Append("       [Status], ");
            query.Append("       [ItemSrNo], ");
            query.Append("       [MfgDate], ");
            query.Append("       [CM1]) ");
            query.Append("VALUES(");
            query.Append("       @refCode, ");
            query.Append("       @method, ");
            query.Append("       @type, ");
            query.Append("       @no, ");
            query.Append("       @value1, ");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @refGrp, ");
            query.Append("       @srNo, ");
            query.Append("       @date, ");
            query.Append("       @dueDate, ");
            query.Append("       @status, ");
            query.Append("       @itemSrNo, ");
            query.Append("       @mfgDate, ");
            query.Append("       @cm1) ");

            return query.ToString();
        }
        #endregion

        #region CreditNote
        /// <summary>
        /// Credit-note header, textually identical to the journal and debit-note Tran1 builders;
        /// any column change needed for all three has to be made in each one.
        /// </summary>
        public static string InsertCreditNoteIntoTran1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran1](");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [VchAmtBaseCur], ");
            query.Append("       [OrgVchAmtBaseCur], ");
            query.Append("       [TranType], ");
            query.Append("       [StockUpdationDate], ");
            query.Append("       [Stamp], ");
            query.Append("       [ApprovalStatus], ");
            query.Append("       [Status], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @vchAmtBaseCur, ");
            query.Append("       @orgVchAmtBaseCur, ");
            query.Append("       @tranType, ");
            query.Append("       @stockUpdationDate, ");
            query.Append("       @stamp, ");
            query.Append("       @approvalStatus, ");
            query.Append("       @status, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        /// <summary>
        /// Credit-note account line for Tran2, identical in columns and placeholder order to the
        /// journal and debit-note versions.
        /// </summary>
        public static string InsertCreditNoteIntoTran2()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType],");
            query.Append("       [TranType],");
            query.Append("       [VchCode],");
            query.Append("       [VchNo],");
            query.Append("       [VchType],");
            query.Append("       [VchSeriesCode],");
            query.Append("       [MasterCode1],");
            query.Append("       [SrNo],");
            query.Append("       [ShortNar],");
            query.Append("       [Value1],");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @tranType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @srNo, ");
            query.Append("       @shortNarration, ");
            query.Append("       @value1, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertCreditNoteVoucherIntoTran3()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran3](");
            query.Append("       [RefCode], ");
            query.Append("       [Method], ");
            query.Append("       [Type], ");
            query.Append("       [No], ");
            query.Append("       [Value1], ");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [RefGrp], ");
            query.Append("       [SrNo], ");
            query.Append("       [Date], ");
            query.Append("       [DueDate], ");
            query.Append("       [Status], ");
            query.Append("       [ItemSrNo], ");
            query.Append("       [MfgDate], ");
            query.Append("       [CM1]) ");
            query.Append("VALUES(");
            query.Append("       @refCode, ");
            query.Append("       @method, ");
            query.Append("       @type, ");
            query.Append("       @no, ");
            query.Append("       @value1, ");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @refGrp, ");
            query.Append("       @srNo, ");
            query.Append("       @date, ");
            query.Append("       @dueDate, ");
            query.Append("       @status, ");
            query.Append("       @itemSrNo, ");
            query.Append("       @mfgDate, ");
            query.Append("       @cm1) ");

            return query.ToString();
        }
        #endregion

        #region SaleReturn
        public static string InsertSaleReturnIntoTran1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran1]( ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [AutoVchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [CM1], ");
            query.Append("       [CM6], ");
            query.Append("       [VchAmtBaseCur], ");
            query.Append("       [VchSalePurcAmt], ");
            query.Append("       [OrgVchAmtBaseCur], ");
            query.Append("       [Stamp], ");
            query.Append("       [Status], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime], ");
            query.Append("       [Date], ");
            query.Append("       [StockUpdationDate]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @autoVchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @cm1, ");
            query.Append("       @cm6, ");
            query.Append("       @vchAmtBaseCur, ");
            query.Append("       @vchSalePurcAmt, ");
            query.Append("       @orgVchAmtBaseCur, ");
            query.Append("       @stamp, ");
            query.Append("       @status, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime, ");
            query.Append("       @creationDate, ");
            query.Append("       @stockUpdationDate) ");

            return query.ToString();
        }

        /// <summary>
        /// Returns an 11-column INSERT into Tran2 with three amounts in Value1 to Value3 and no
        /// narration, MasterCode2 or TranType, so it writes a different row shape from the account
        /// and item lines of the same voucher even though all of them share the table.
        /// </summary>
        public static string InsertSaleReturnBillSundryIntoTran2()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [SrNo], ");
            query.Append("       [Value1], ");
            query.Append("       [Value2], ");
            query.Append("       [Value3], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @srNo, ");
            query.Append("       @value1, ");
            query.Append("       @value2, ");
            query.Append("       @value3, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertSaleReturnAccountsEntryIntoTran2()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [SrNo], ");
            query.Append("       [Value1], ");
            query.Append("       [ShortNar], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @srNo, ");
            query.Append("       @value1, ");
            query.Append("       @shortNar, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        /// <summary>
        /// Returns the Tran2 INSERT for a sale-return item line. The version check is an exact,
        /// case-sensitive string comparison: "17" yields 36 columns including D33 and D34, while
        /// anything else, including null, "17.0" or " 17", yields 34. The caller must add
        /// parameters for the form actually returned.
        /// </summary>
        public static string InsertSaleReturnVoucherIntoTran2(string version)
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [SrNo], ");
            query.Append("       [Value1], ");
            query.Append("       [Value2], ");
            query.Append("       [Value3], ");
            query.Append("       [D1], ");
            query.Append("       [D2], ");
            query.Append("       [D3], ");
            query.Append("       [D4], ");
            query.Append("       [D5], ");
            query.Append("       [D6], ");
            query.Append("       [D7], ");
            query.Append("       [D8], ");
            query.Append("       [D9], ");
            query.Append("       [D10], ");
            query.Append("       [CM2], ");
            query.Append("       [CM3], ");
            query.Append("       [CM7], ");
            query.Append("       [C1], ");
            query.Append("       [D11], ");
            query.Append("       [D12], ");
            query.Append("       [D14], ");
            // The column check and the matching VALUES check must stay in step; each adds two
            // entries, and if only one changed, the column and value counts would differ and the
            // INSERT would be rejected.
            if (version == "17")
            {
                query.Append("       [D33], ");
                query.Append("       [D34], ");
            }
            // D18 follows D14, or D34 when the version is "17", so the extra columns fall between
            // D14 and D18 in both lists.
            query.Append("       [D18], ");
            query.Append("       [CM1], ");
            query.Append("       [CM4], ");
            query.Append("       [CFMode], ");
            query.Append("       [ShortNar], ");
            query.Append("       [Date]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @srNo, ");
            query.Append("       @value1, ");
            query.Append("       @value2, ");
            query.Append("       @value3, ");
            query.Append("       @d1, ");
            query.Append("       @d2, ");
            query.Append("       @d3, ");
            query.Append("       @d4, ");
            query.Append("       @d5, ");
            query.Append("       @d6, ");
            query.Append("       @d7, ");
            query.Append("       @d8, ");
            query.Append("       @d9, ");
            query.Append("       @d10, ");
            query.Append("       @cm2, ");
            query.Append("       @cm3, ");
            query.Append("       @cm7, ");
            query.Append("       @c1, ");
            query.Append("       @d11, ");
            query.Append("       @d12, ");
            query.Append("       @d14, ");
            // Uses the same condition as the column list so that @d33 and @d34 appear exactly when
            // [D33] and [D34] do, keeping the two lists aligned position by position.
            if (version == "17")
            {
                query.Append("       @d33, ");
                query.Append("       @d34, ");
            }
            query.Append("       @d18, ");
            query.Append("       @cm1, ");
            query.Append("       @cm4, ");
            query.Append("       @cfMode, ");
            // This item row uses @shortNar, like the sale-return accounts entry, rather than the
            // @shortNarration used by the journal and note builders.
            query.Append("       @shortNar, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static string InsertSaleReturnIntoTran3()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran3](");
            query.Append("       [RefCode], ");
            query.Append("       [Method], ");
            query.Append("       [Type], ");
            query.Append("       [No], ");
            query.Append("       [Value1], ");
            query.Append("       [RecType], ");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [RefGrp], ");
            query.Append("       [SrNo], ");
            query.Append("       [Date], ");
            query.Append("       [DueDate], ");
            query.Append("       [Status], ");
            query.Append("       [ItemSrNo], ");
            query.Append("       [MfgDate], ");
            query.Append("       [CM1]) ");
            query.Append("VALUES(");
            query.Append("       @refCode, ");
            query.Append("       @method, ");
            query.Append("       @type, ");
            query.Append("       @no, ");
            query.Append("       @value1, ");
            query.Append("       @recType, ");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @refGrp, ");
            query.Append("       @srNo, ");
            query.Append("       @date, ");
            query.Append("       @dueDate, ");
            query.Append("       @status, ");
            query.Append("       @itemSrNo, ");
            query.Append("       @mfgDate, ");
            query.Append("       @cm1) ");

            return query.ToString();
        }

        public static string InsertSaleReturnIntoVchGSTSumItemWise()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [VchGSTSumItemWise](");
            query.Append("       [VchCode], ");
            query.Append("       [VchType], ");
            query.Append("       [VchSeriesCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [OrgVchNo], ");
            query.Append("       [OrgVchDate], ");
            query.Append("       [ItemCode], ");
            query.Append("       [ItemSrNo], ");
            query.Append("       [PartyCode], ");
            query.Append("       [TaxCatCode], ");
            query.Append("       [STPTCode], ");
            query.Append("       [HSNCode], ");
            query.Append("       [SENo], ");
            query.Append("       [PartyStateTinDigit], ");
            query.Append("       [PartyStateCode], ");
            query.Append("       [BDStateTinDigit], ");
            query.Append("       [BDStateCode], ");
            query.Append("       [TaxableAmt], ");
            query.Append("       [TaxRate], ");
            query.Append("       [TaxRate1], ");
            query.Append("       [TaxAmt], ");
            query.Append("       [TaxAmt1], ");
            // LocType, ZeroTaxType, ActualSaleAmt and the two quantity columns close the list,
            // matching the last five placeholders in order.
            query.Append("       [LocType], ");
            query.Append("       [ZeroTaxType], ");
            query.Append("       [ActualSaleAmt], ");
            query.Append("       [ItemMainQty], ");
            query.Append("       [ItemAltQty]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @orgVchNo, ");
            query.Append("       @orgVchDate, ");
            query.Append("       @itemCode, ");
            query.Append("       @itemSrNo, ");
            query.Append("       @partyCode, ");
            query.Append("       @taxCatCode, ");
            query.Append("       @stptCode, ");
            query.Append("       @hsnCode, ");
            query.Append("       @seNo, ");
            query.Append("       @partyStateTinDigit, ");
            query.Append("       @partyStateCode, ");
            query.Append("       @bdStateTinDigit, ");
            query.Append("       @bdStateCode, ");
            query.Append("       @taxableAmt, ");
            query.Append("       @taxRate, ");
            query.Append("       @taxRate1, ");
            query.Append("       @taxAmt, ");
            query.Append("       @taxAmt1, ");
            query.Append("       @locType, ");
            query.Append("       @zeroTaxType, ");
            query.Append("       @actualSaleAmt, ");
            query.Append("       @itemMainQty, ");
            query.Append("       @itemAltQty) ");

            return query.ToString();
        }

        public static string InsertSaleReturnIntoItemDesc()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [ItemDesc](");
            query.Append("       [VchCode], ");
            query.Append("       [SrNo], ");
            query.Append("       [Desc1], ");
            query.Append("       [Desc2], ");
            query.Append("       [Desc3]) ");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @itemSerialNo, ");
            query.Append("       @desc1, ");
            query.Append("       @desc2, ");
            query.Append("       @desc3) ");

            return query.ToString();
        }

        /// <summary>
        /// Returns the INSERT for the original-sale record in ORGSALEPURC. With version "17" it
        /// lists 8 columns, adding TaxAmt1 and SchgAmt after RegType; for any other value,
        /// including null, it lists 6 ending with RegType.
        /// </summary>
        public static string InsertSaleReturnIntoORGSalePurc(string version)
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [ORGSALEPURC](");
            query.Append("       [VchCode], ");
            query.Append("       [VchNo], ");
            query.Append("       [VchDate], ");
            query.Append("       [TaxableAmt], ");
            query.Append("       [TaxAmt], ");
            // The closing parenthesis of the column list is appended inside each branch, so the
            // branch alone decides where the list ends; a column added after this block would fall
            // outside it.
            if (version == "17")
            {
                query.Append("       [RegType], ");
                query.Append("       [TaxAmt1], ");
                query.Append("       [SchgAmt]) ");
            }
            else
            {
                query.Append("       [RegType]) ");
            }
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchDate, ");
            query.Append("       @taxableAmt, ");
            query.Append("       @taxAmt, ");
            // Mirrors the column branch: "17" gives 8 placeholders ending with @schgAmt, otherwise
            // 6 ending with @regType, so column and value counts stay equal in both forms.
            if (version == "17")
            {
                query.Append("       @regType, ");
                query.Append("       @taxAmt1, ");
                query.Append("       @schgAmt) ");
            }
            else
            {
                query.Append("       @regType) ");
            }

            // Because the version test runs on every call, the returned text can differ between
            // calls made with different version strings.
            return query.ToString();
        }
        #endregion
    }
}
