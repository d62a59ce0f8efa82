/*
 * Builds the text of parameterized SQL Server INSERT statements for sale, sale order, purchase,
 * purchase order and receipt vouchers, spread across the tables [Tran1], [Tran2], [Tran3],
 * [VchGSTSumItemWise] and [ItemDesc]. Every method is static and creates its own StringBuilder.
 * Each one appends a bracketed column list and then a VALUES list of @-named placeholders in the
 * same order, and returns the finished string. Nothing is executed here and no state is shared
 * between calls, so the methods can be called in any order. The caller creates the command, binds
 * a value to each placeholder under the exact name used here, and runs it. Methods that take a
 * version string add extra columns only when it equals "17" or "18".
 */
using System;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        #region Sale
        public static string InsertSaleIntoVchGSTSumItemWise()
        {
            // A new builder on each call means the returned string never carries text left over
            // from an earlier call.
            StringBuilder sqlQuery = new StringBuilder();
            // The column list and the VALUES list pair up by position only. Adding, removing or
            // reordering a column here without the same change in the VALUES list shifts every
            // later value into the wrong column. If the two counts differ, SQL Server rejects the
            // statement.
            sqlQuery.Append("INSERT INTO [VchGSTSumItemWise](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [ItemCode], ");
            sqlQuery.Append("       [ItemSrNo], ");
            sqlQuery.Append("       [PartyCode], ");
            sqlQuery.Append("       [TaxCatCode], ");
            sqlQuery.Append("       [STPTCode], ");
            sqlQuery.Append("       [HSNCode], ");
            sqlQuery.Append("       [SENo], ");
            sqlQuery.Append("       [PartyStateTinDigit], ");
            sqlQuery.Append("       [PartyStateCode], ");
            sqlQuery.Append("       [BDStateTinDigit], ");
            sqlQuery.Append("       [BDStateCode], ");
            sqlQuery.Append("       [TaxableAmt], ");
            sqlQuery.Append("       [TaxRate], ");
            sqlQuery.Append("       [TaxRate1], ");
            sqlQuery.Append("       [TaxAmt], ");
            sqlQuery.Append("       [TaxAmt1], ");
            sqlQuery.Append("       [LocType], ");
            sqlQuery.Append("       [ZeroTaxType], ");
            sqlQuery.Append("       [ActualSaleAmt], ");
            sqlQuery.Append("       [ItemMainQty], ");
            // The closing parenthesis is attached to the last column, and every earlier column
            // carries a trailing comma. A new last column therefore needs this parenthesis moved
            // onto it, and the current last column needs a comma.
            sqlQuery.Append("       [ItemAltQty]) ");

            // The fragments are joined with no newlines, so the trailing space in each one is what
            // separates tokens. For example, ") " followed by "VALUES(" yields ") VALUES(".
            sqlQuery.Append("VALUES(");
            // @vchCode appears in every statement in this file and fills [VchCode] in each table.
            // The rows of one voucher share a key across tables only if the caller binds the same
            // value to each statement.
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @itemCode, ");
            sqlQuery.Append("       @itemSrNo, ");
            sqlQuery.Append("       @partyCode, ");
            sqlQuery.Append("       @taxCatCode, ");
            sqlQuery.Append("       @stptCode, ");
            sqlQuery.Append("       @hsnCode, ");
            sqlQuery.Append("       @seNo, ");
            sqlQuery.Append("       @partyStateTinDigit, ");
            sqlQuery.Append("       @partyStateCode, ");
            sqlQuery.Append("       @bdStateTinDigit, ");
            sqlQuery.Append("       @bdStateCode, ");
            sqlQuery.Append("       @taxableAmt, ");
            sqlQuery.Append("       @taxRate, ");
            sqlQuery.Append("       @taxRate1, ");
            sqlQuery.Append("       @taxAmt, ");
            sqlQuery.Append("       @taxAmt1, ");
            sqlQuery.Append("       @locType, ");
            sqlQuery.Append("       @zeroTaxType, ");
            // The purchase form of this statement uses the same @actualSaleAmt name, so purchase
            // rows are bound under it as well.
            sqlQuery.Append("       @actualSaleAmt, ");
            sqlQuery.Append("       @itemMainQty, ");
            sqlQuery.Append("       @itemAltQty) ");
            // The result holds only placeholders, so no caller data is joined into the SQL text
            // here; values reach the server through the bound parameters.
            return sqlQuery.ToString();
        }

        public static string InsertSaleIntoItemDesc()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [ItemDesc](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Desc1], ");
            sqlQuery.Append("       [Desc2], ");
            sqlQuery.Append("       [Desc3]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            // The column and placeholder names differ here: [SrNo] is filled from @itemSerialNo.
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @desc1, ");
            sqlQuery.Append("       @desc2, ");
            sqlQuery.Append("       @desc3) ");
            return sqlQuery.ToString();
        }
        #endregion

        #region Sale Order
        /// <summary>
        /// Returns an 18-column INSERT for the header row of a sale order in [Tran1]. Compared with
        /// the purchase header, it writes [CM4] and has no [CM6] or [VchSalePurcAmt]. It takes no
        /// version argument, so its text is the same on every call.
        /// </summary>
        public static string InsertSaleOrderIntoTran1()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran1]( ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            // [AutoVchNo] and [VchNo] are separate columns with separate placeholders, so both
            // must be bound.
            sqlQuery.Append("       [AutoVchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            sqlQuery.Append("       [VchAmtBaseCur], ");
            sqlQuery.Append("       [OrgVchAmtBaseCur], ");
            sqlQuery.Append("       [Stamp], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            // [Date] is filled from @creationDate, not @date, so the caller binds the value meant
            // for [Date] under @creationDate.
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [StockUpdationDate]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @autoVchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @vchAmtBaseCur, ");
            sqlQuery.Append("       @orgVchAmtBaseCur, ");
            sqlQuery.Append("       @stamp, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @approvalStatus, ");
            sqlQuery.Append("       @createdBy, ");
            sqlQuery.Append("       @creationTime, ");
            // @creationDate is the 17th placeholder and lands in [Date], the 17th column.
            // @creationTime just before it lands in [CreationTime], so swapping these two lines
            // would swap the stored values.
            sqlQuery.Append("       @creationDate, ");
            sqlQuery.Append("       @stockUpdationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the INSERT for one row of a sale order in [Tran2]. It has 33 columns by default
        /// and 35 when version is "17" or "18". The test is C# ordinal string equality, so "17"
        /// matches but " 17", "17.0" or null do not; those yield the 33-column text without
        /// throwing. For any given version the text is identical to InsertPurchaseOrderIntoTran2.
        /// </summary>
        public static string InsertSaleOrderIntoTran2(string version)
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran2](");
            // [RecType] is the first column in every [Tran2] statement here and is never fixed in
            // the text, so the caller supplies the record type through @recType.
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            // In [Tran2], [SrNo] takes @srNo, unlike [ItemDesc], where the column of the same name
            // takes @itemSerialNo.
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [D1], ");
            sqlQuery.Append("       [D2], ");
            sqlQuery.Append("       [D3], ");
            sqlQuery.Append("       [D4], ");
            sqlQuery.Append("       [D5], ");
            sqlQuery.Append("       [D6], ");
            sqlQuery.Append("       [D7], ");
            sqlQuery.Append("       [D8], ");
            sqlQuery.Append("       [D9], ");
            sqlQuery.Append("       [D10], ");
            sqlQuery.Append("       [CM2], ");
            sqlQuery.Append("       [CM3], ");
            sqlQuery.Append("       [CM7], ");
            sqlQuery.Append("       [C1], ");
            sqlQuery.Append("       [D11], ");
            sqlQuery.Append("       [D12], ");
            sqlQuery.Append("       [D14], ");
            // [D33] and [D34] are placed between [D14] and [D18] only for these two version
            // values. For example, version "18" gives ...[D14], [D33], [D34], [D18]..., while "16"
            // gives ...[D14], [D18]....
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D33], ");
                sqlQuery.Append("       [D34], ");
            }
            sqlQuery.Append("       [D18], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            // [CFMode] takes @cfMode. It is written by the line statements for orders and
            // purchases, but not by the sundry, accounts-entry or receipt rows.
            sqlQuery.Append("       [CFMode], ");
            sqlQuery.Append("       [Date]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @value2, ");
            sqlQuery.Append("       @value3, ");
            sqlQuery.Append("       @d1, ");
            sqlQuery.Append("       @d2, ");
            sqlQuery.Append("       @d3, ");
            sqlQuery.Append("       @d4, ");
            sqlQuery.Append("       @d5, ");
            sqlQuery.Append("       @d6, ");
            sqlQuery.Append("       @d7, ");
            sqlQuery.Append("       @d8, ");
            sqlQuery.Append("       @d9, ");
            sqlQuery.Append("       @d10, ");
            sqlQuery.Append("       @cm2, ");
            sqlQuery.Append("       @cm3, ");
            sqlQuery.Append("       @cm7, ");
            sqlQuery.Append("       @c1, ");
            sqlQuery.Append("       @d11, ");
            sqlQuery.Append("       @d12, ");
            sqlQuery.Append("       @d14, ");
            // This test must stay the same as the one in the column list. If the two ever
            // disagree, the column and placeholder counts differ by two and the statement fails,
            // so both tests have to change together.
            if (version == "17" || version == "18")
            {
                // When these two placeholders are present, the caller must also supply @d33 and
                // @d34. A placeholder that is referenced but never supplied makes the command fail
                // when it runs.
                sqlQuery.Append("       @d33, ");
                sqlQuery.Append("       @d34, ");
            }
            sqlQuery.Append("       @d18, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @cfMode, ");
            // As in the header statement, [Date] takes @creationDate, so one bound value can serve
            // both the [Tran1] and [Tran2] rows of a voucher.
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        public static string InsertSaleOrderIntoTran3()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran3](");
            // [RefCode] comes first here and in the purchase [Tran3] list, but every column after
            // it is in a different order there.
            sqlQuery.Append("       [RefCode], ");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [Method], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [RefGrp], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [DueDate], ");
            sqlQuery.Append("       [No], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [Type], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [Balance1], ");
            // @itemSrNo here and in [VchGSTSumItemWise] uses the short spelling, while [ItemDesc]
            // uses @itemSerialNo.
            sqlQuery.Append("       [ItemSrNo], ");
            sqlQuery.Append("       [MfgDate], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [NewRefAmount]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @refCode, ");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @method, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @refGrp, ");
            sqlQuery.Append("       @srNo, ");
            // In this table [Date] is filled by @date, not @creationDate. A parameter set built
            // for the [Tran2] statement that holds only @creationDate leaves this placeholder
            // unbound.
            sqlQuery.Append("       @date, ");
            sqlQuery.Append("       @dueDate, ");
            sqlQuery.Append("       @no, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @type, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @value2, ");
            sqlQuery.Append("       @value3, ");
            sqlQuery.Append("       @balance1, ");
            sqlQuery.Append("       @itemSrNo, ");
            sqlQuery.Append("       @mfgDate, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @newRefAmount) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the same [ItemDesc] INSERT text as InsertSaleIntoItemDesc,
        /// InsertPurchaseIntoItemDesc and InsertPurchaseOrderIntoItemDesc. A change to that table's
        /// columns has to be repeated in all four methods.
        /// </summary>
        public static string InsertSaleOrderIntoItemDesc()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [ItemDesc](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Desc1], ");
            sqlQuery.Append("       [Desc2], ");
            sqlQuery.Append("       [Desc3]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @desc1, ");
            sqlQuery.Append("       @desc2, ");
            sqlQuery.Append("       @desc3) ");
            return sqlQuery.ToString();
        }
        #endregion

        #region Purchase
        /// <summary>
        /// Returns the INSERT for the header row of a purchase in [Tran1]. It has 19 columns by
        /// default and 20 when version is "17" or "18". Unlike the sale order and purchase order
        /// headers, it writes [CM6] and [VchSalePurcAmt] and writes no [CM4].
        /// </summary>
        public static string InsertPurchaseIntoTran1(string version)
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran1]( ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [AutoVchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM6], ");
            sqlQuery.Append("       [VchAmtBaseCur], ");
            // Only this header writes [VchSalePurcAmt] with @vchSalePurcAmt; no other [Tran1]
            // statement here includes that column.
            sqlQuery.Append("       [VchSalePurcAmt], ");
            sqlQuery.Append("       [OrgVchAmtBaseCur], ");
            sqlQuery.Append("       [Stamp], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            sqlQuery.Append("       [Date], ");
            // Here the version branch changes the end of the list, so the closing parenthesis
            // moves with it. For "17" or "18", [StockUpdationDate] takes a comma and [GSTRepBasis]
            // closes the list. A column added after this point has to go into both branches.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [StockUpdationDate], ");
                sqlQuery.Append("       [GSTRepBasis]) ");
            }
            else
            {
                // For any other version, [StockUpdationDate] is the last column and carries the
                // closing parenthesis, giving 19 columns.
                sqlQuery.Append("       [StockUpdationDate]) ");
            }

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @autoVchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm6, ");
            sqlQuery.Append("       @vchAmtBaseCur, ");
            sqlQuery.Append("       @vchSalePurcAmt, ");
            sqlQuery.Append("       @orgVchAmtBaseCur, ");
            sqlQuery.Append("       @stamp, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @approvalStatus, ");
            sqlQuery.Append("       @createdBy, ");
            sqlQuery.Append("       @creationTime, ");
            sqlQuery.Append("       @creationDate, ");
            // This mirrors the column branch: @gstReportBasis is appended only for "17" or "18",
            // so it needs binding only then. The condition must match the one above to keep 20
            // columns against 20 placeholders, or 19 against 19.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @stockUpdationDate, ");
                // The placeholder name @gstReportBasis is not the column name [GSTRepBasis], so
                // the parameter is bound under this longer name.
                sqlQuery.Append("       @gstReportBasis) ");
            }
            else
            {
                // In this branch the VALUES list ends with @stockUpdationDate, the 19th
                // placeholder, matching the 19th column.
                sqlQuery.Append("       @stockUpdationDate) ");
            }
            return sqlQuery.ToString();
        }

        public static string InsertPurchaseBillSundryIntoTran2()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran2](");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            // [CM1] comes before [CM2] here, while the line statements put [CM2] early and [CM1]
            // near the end. Order matters only within one statement, where each placeholder must
            // sit at its column's position.
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM2], ");
            sqlQuery.Append("       [SrNo], ");
            // A sundry row writes the three amount columns [Value1] to [Value3]; the
            // accounts-entry row writes only [Value1].
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [Date]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm2, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @value2, ");
            sqlQuery.Append("       @value3, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the narrowest [Tran2] INSERT in this file, with nine columns: the voucher keys,
        /// [MasterCode1], [SrNo], one amount in [Value1], and [Date]. Every other [Tran2] column is
        /// left out, so it gets whatever the table supplies for omitted columns.
        /// </summary>
        public static string InsertPurchaseAccountsEntryIntoTran2()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran2](");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Date]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        public static string InsertPurchaseVoucherIntoTran2(string version)
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran2](");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            // [PriceCategory] is the one column the order-line statements lack. Its placeholder
            // sits at the same eighth position in the VALUES list.
            sqlQuery.Append("       [PriceCategory], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [D1], ");
            sqlQuery.Append("       [D2], ");
            sqlQuery.Append("       [D3], ");
            sqlQuery.Append("       [D4], ");
            sqlQuery.Append("       [D5], ");
            sqlQuery.Append("       [D6], ");
            sqlQuery.Append("       [D7], ");
            sqlQuery.Append("       [D8], ");
            sqlQuery.Append("       [D9], ");
            sqlQuery.Append("       [D10], ");
            sqlQuery.Append("       [CM2], ");
            sqlQuery.Append("       [CM3], ");
            sqlQuery.Append("       [CM7], ");
            sqlQuery.Append("       [C1], ");
            sqlQuery.Append("       [D11], ");
            sqlQuery.Append("       [D12], ");
            sqlQuery.Append("       [D14], ");
            // The same version rule applies as in the other [Tran2] line statements. Version "17"
            // gives 36 columns with [D33] and [D34] between [D14] and [D18]; any other value gives
            // 34.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D33], ");
                sqlQuery.Append("       [D34], ");
            }
            sqlQuery.Append("       [D18], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            sqlQuery.Append("       [CFMode], ");
            sqlQuery.Append("       [Date]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @priceCategory, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @value2, ");
            sqlQuery.Append("       @value3, ");
            sqlQuery.Append("       @d1, ");
            sqlQuery.Append("       @d2, ");
            sqlQuery.Append("       @d3, ");
            sqlQuery.Append("       @d4, ");
            sqlQuery.Append("       @d5, ");
            sqlQuery.Append("       @d6, ");
            sqlQuery.Append("       @d7, ");
            sqlQuery.Append("       @d8, ");
            sqlQuery.Append("       @d9, ");
            sqlQuery.Append("       @d10, ");
            sqlQuery.Append("       @cm2, ");
            sqlQuery.Append("       @cm3, ");
            sqlQuery.Append("       @cm7, ");
            sqlQuery.Append("       @c1, ");
            sqlQuery.Append("       @d11, ");
            sqlQuery.Append("       @d12, ");
            sqlQuery.Append("       @d14, ");
            // This must match the condition in the column list exactly, or the column and
            // placeholder counts differ by two.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d33, ");
                sqlQuery.Append("       @d34, ");
            }
            sqlQuery.Append("       @d18, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @cfMode, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns an 18-column INSERT into [Tran3] for a purchase. Its order differs from the
        /// order-voucher [Tran3] statements: [Method], [Type], [No] and [Value1] follow [RefCode],
        /// and [RecType] comes after them. It omits [Value2], [Value3], [Balance1] and
        /// [NewRefAmount]. Placeholders are bound by name, so only the pairing between this column
        /// list and its VALUES list must line up, not the caller's parameter order.
        /// </summary>
        public static string InsertPurchaseIntoTran3()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran3](");
            sqlQuery.Append("       [RefCode], ");
            sqlQuery.Append("       [Method], ");
            sqlQuery.Append("       [Type], ");
            sqlQuery.Append("       [No], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [RefGrp], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [DueDate], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [ItemSrNo], ");
            sqlQuery.Append("       [MfgDate], ");
            sqlQuery.Append("       [CM1]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @refCode, ");
            sqlQuery.Append("       @method, ");
            sqlQuery.Append("       @type, ");
            sqlQuery.Append("       @no, ");
            sqlQuery.Append("       @value1, ");
            // @recType is sixth here, matching the sixth position of [RecType] above, not second
            // as in the order [Tran3] statements.
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @refGrp, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @date, ");
            sqlQuery.Append("       @dueDate, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @itemSrNo, ");
            sqlQuery.Append("       @mfgDate, ");
            // The list ends at @cm1, so a parameter set that also holds @value2, @value3,
            // @balance1 or @newRefAmount has values this text never references.
            sqlQuery.Append("       @cm1) ");
            return sqlQuery.ToString();
        }

        public static string InsertPurchaseIntoVchGSTSumItemWise()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [VchGSTSumItemWise](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [ItemCode], ");
            sqlQuery.Append("       [ItemSrNo], ");
            sqlQuery.Append("       [PartyCode], ");
            sqlQuery.Append("       [TaxCatCode], ");
            sqlQuery.Append("       [STPTCode], ");
            sqlQuery.Append("       [HSNCode], ");
            sqlQuery.Append("       [SENo], ");
            sqlQuery.Append("       [PartyStateTinDigit], ");
            sqlQuery.Append("       [PartyStateCode], ");
            sqlQuery.Append("       [BDStateTinDigit], ");
            sqlQuery.Append("       [BDStateCode], ");
            sqlQuery.Append("       [TaxableAmt], ");
            sqlQuery.Append("       [TaxRate], ");
            sqlQuery.Append("       [TaxRate1], ");
            sqlQuery.Append("       [TaxAmt], ");
            sqlQuery.Append("       [TaxAmt1], ");
            sqlQuery.Append("       [LocType], ");
            sqlQuery.Append("       [ZeroTaxType], ");
            sqlQuery.Append("       [ActualSaleAmt], ");
            sqlQuery.Append("       [ItemMainQty], ");
            sqlQuery.Append("       [ItemAltQty]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @itemCode, ");
            sqlQuery.Append("       @itemSrNo, ");
            sqlQuery.Append("       @partyCode, ");
            sqlQuery.Append("       @taxCatCode, ");
            sqlQuery.Append("       @stptCode, ");
            sqlQuery.Append("       @hsnCode, ");
            sqlQuery.Append("       @seNo, ");
            sqlQuery.Append("       @partyStateTinDigit, ");
            sqlQuery.Append("       @partyStateCode, ");
            sqlQuery.Append("       @bdStateTinDigit, ");
            sqlQuery.Append("       @bdStateCode, ");
            sqlQuery.Append("       @taxableAmt, ");
            sqlQuery.Append("       @taxRate, ");
            sqlQuery.Append("       @taxRate1, ");
            sqlQuery.Append("       @taxAmt, ");
            sqlQuery.Append("       @taxAmt1, ");
            sqlQuery.Append("       @locType, ");
            sqlQuery.Append("       @zeroTaxType, ");
            sqlQuery.Append("       @actualSaleAmt, ");
            sqlQuery.Append("       @itemMainQty, ");
            sqlQuery.Append("       @itemAltQty) ");
            return sqlQuery.ToString();
        }

        public static string InsertPurchaseIntoItemDesc()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [ItemDesc](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Desc1], ");
            sqlQuery.Append("       [Desc2], ");
            sqlQuery.Append("       [Desc3]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @desc1, ");
            sqlQuery.Append("       @desc2, ");
            sqlQuery.Append("       @desc3) ");
            return sqlQuery.ToString();
        }
        #endregion

        #region Purchase Order
        public static string InsertPurchaseOrderIntoTran1()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran1]( ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [AutoVchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [VchAmtBaseCur], ");
            sqlQuery.Append("       [OrgVchAmtBaseCur], ");
            sqlQuery.Append("       [Stamp], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [StockUpdationDate]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @autoVchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @vchAmtBaseCur, ");
            sqlQuery.Append("       @orgVchAmtBaseCur, ");
            sqlQuery.Append("       @stamp, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @approvalStatus, ");
            sqlQuery.Append("       @createdBy, ");
            sqlQuery.Append("       @creationTime, ");
            sqlQuery.Append("       @creationDate, ");
            sqlQuery.Append("       @stockUpdationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the same text as InsertSaleOrderIntoTran2 for the same version argument: 33
        /// columns, or 35 with [D33] and [D34] when version is "17" or "18".
        /// </summary>
        public static string InsertPurchaseOrderIntoTran2(string version)
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran2](");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [D1], ");
            sqlQuery.Append("       [D2], ");
            sqlQuery.Append("       [D3], ");
            sqlQuery.Append("       [D4], ");
            sqlQuery.Append("       [D5], ");
            sqlQuery.Append("       [D6], ");
            sqlQuery.Append("       [D7], ");
            sqlQuery.Append("       [D8], ");
            sqlQuery.Append("       [D9], ");
            sqlQuery.Append("       [D10], ");
            sqlQuery.Append("       [CM2], ");
            sqlQuery.Append("       [CM3], ");
            sqlQuery.Append("       [CM7], ");
            sqlQuery.Append("       [C1], ");
            sqlQuery.Append("       [D11], ");
            sqlQuery.Append("       [D12], ");
            sqlQuery.Append("       [D14], ");
            // As in the other line statements, this test and the one in the VALUES list must
            // agree, or the two lists differ in length by two.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D33], ");
                sqlQuery.Append("       [D34], ");
            }
            sqlQuery.Append("       [D18], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            sqlQuery.Append("       [CFMode], ");
            sqlQuery.Append("       [Date]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @value2, ");
            sqlQuery.Append("       @value3, ");
            sqlQuery.Append("       @d1, ");
            sqlQuery.Append("       @d2, ");
            sqlQuery.Append("       @d3, ");
            sqlQuery.Append("       @d4, ");
            sqlQuery.Append("       @d5, ");
            sqlQuery.Append("       @d6, ");
            sqlQuery.Append("       @d7, ");
            sqlQuery.Append("       @d8, ");
            sqlQuery.Append("       @d9, ");
            sqlQuery.Append("       @d10, ");
            sqlQuery.Append("       @cm2, ");
            sqlQuery.Append("       @cm3, ");
            sqlQuery.Append("       @cm7, ");
            sqlQuery.Append("       @c1, ");
            sqlQuery.Append("       @d11, ");
            sqlQuery.Append("       @d12, ");
            sqlQuery.Append("       @d14, ");
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d33, ");
                sqlQuery.Append("       @d34, ");
            }
            sqlQuery.Append("       @d18, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @cfMode, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        public static string InsertPurchaseOrderIntoTran3()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran3](");
            sqlQuery.Append("       [RefCode], ");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [Method], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [MasterCode2], ");
            sqlQuery.Append("       [RefGrp], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [DueDate], ");
            sqlQuery.Append("       [No], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [Type], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [Balance1], ");
            sqlQuery.Append("       [ItemSrNo], ");
            sqlQuery.Append("       [MfgDate], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [NewRefAmount]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @refCode, ");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @method, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            sqlQuery.Append("       @refGrp, ");
            sqlQuery.Append("       @srNo, ");
            sqlQuery.Append("       @date, ");
            sqlQuery.Append("       @dueDate, ");
            sqlQuery.Append("       @no, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @type, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @value2, ");
            sqlQuery.Append("       @value3, ");
            sqlQuery.Append("       @balance1, ");
            sqlQuery.Append("       @itemSrNo, ");
            sqlQuery.Append("       @mfgDate, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @newRefAmount) ");
            return sqlQuery.ToString();
        }

        public static string InsertPurchaseOrderIntoItemDesc()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [ItemDesc](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [Desc1], ");
            sqlQuery.Append("       [Desc2], ");
            sqlQuery.Append("       [Desc3]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @desc1, ");
            sqlQuery.Append("       @desc2, ");
            sqlQuery.Append("       @desc3) ");
            return sqlQuery.ToString();
        }
        #endregion

        #region Receipt
        public static string InsertReceiptIntoTran1()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran1](");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [AutoVchNo], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchSeriesCode], ");
            sqlQuery.Append("       [MasterCode1], ");
            sqlQuery.Append("       [VchAmtBaseCur], ");
            sqlQuery.Append("       [OrgVchAmtBaseCur], ");
            // [TranType] is written only by the receipt statements, in both [Tran1] and [Tran2],
            // through @tranType.
            sqlQuery.Append("       [TranType], ");
            sqlQuery.Append("       [StockUpdationDate], ");
            sqlQuery.Append("       [Stamp], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            sqlQuery.Append("       [Date]) ");
            // No separate blank fragment comes before VALUES here, but the trailing space after
            // ")" in the previous fragment still keeps the tokens apart.
            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @autoVchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @vchAmtBaseCur, ");
            sqlQuery.Append("       @orgVchAmtBaseCur, ");
            sqlQuery.Append("       @tranType, ");
            sqlQuery.Append("       @stockUpdationDate, ");
            sqlQuery.Append("       @stamp, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @approvalStatus, ");
            sqlQuery.Append("       @createdBy, ");
            sqlQuery.Append("       @creationTime, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        public static string InsertReceiptIntoTran2()
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [Tran2](");
            // Unlike the other lists, these fragments end in a bare comma with no space. That is
            // valid, because a comma alone separates column names and the next fragment's leading
            // spaces are only padding.
            sqlQuery.Append("       [RecType],");
            sqlQuery.Append("       [TranType],");
            sqlQuery.Append("       [VchCode],");
            sqlQuery.Append("       [VchNo],");
            sqlQuery.Append("       [VchType],");
            sqlQuery.Append("       [VchSeriesCode],");
            sqlQuery.Append("       [MasterCode1],");
            sqlQuery.Append("       [SrNo],");
            sqlQuery.Append("       [ShortNar],");
            sqlQuery.Append("       [Value1],");
            sqlQuery.Append("       [CashFlow], ");
            sqlQuery.Append("       [Date]) ");

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @tranType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @srNo, ");
            // @shortNarration fills [ShortNar], and @cashFlow on the next line fills [CashFlow].
            sqlQuery.Append("       @shortNarration, ");
            sqlQuery.Append("       @value1, ");
            sqlQuery.Append("       @cashFlow, ");
            // As in the receipt header, [Date] takes @creationDate, so the header and row
            // statements of a receipt can share that bound value.
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }
        #endregion
    }
}
