/*
 * Builds the SQL text of the insert statements, plus one increment update, that write sale, sale
 * order, purchase order, receipt, payment and approval entries into the Access company tables
 * Tran1, Tran2, Tran3, ItemDesc, ItemParamDet, VchOtherInfo, VchGSTSumItemWise, Folio1 and
 * CheckList. Each static method appends fixed fragments to a fresh StringBuilder and returns the
 * result. They read no shared state, so they can be called in any order, and the caller binds the
 * named @ parameters before running the command. Where a database version string is passed, it
 * decides which extra D columns appear, and the column list and the VALUES list grow together so
 * their lengths still match. The Folio1 update is a composite format string and must go through
 * string.Format before it is run.
 */
using System;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Contains query (text based) related to the Access database.
    /// </summary>
    partial class QueryHelperForAccess
    {
        #region Sale

        /// <summary>
        /// Gets the query needed to insert a sales entry into the GST report table.
        /// </summary>
        public static string InsertSaleIntoVchGSTSumItemWise()
        {
            // Each fragment starts with padding spaces and ends with a comma or a space, so
            // appending them with no separator still keeps every token apart. In an INSERT the 25
            // columns pair with the 25 values below by position, not by name, so inserting or
            // removing a column means editing both lists at the same slot.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [VchGSTSumItemWise](");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [ItemCode], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [PartyCode], ");
            builder.Append("       [TaxCatCode], ");
            builder.Append("       [STPTCode], ");
            builder.Append("       [HSNCode], ");
            builder.Append("       [SENo], ");
            // The party state and the BD state each take a TIN-digit column and a code column,
            // four parameters in all. They are bound separately, so the caller must supply both
            // states even when they hold the same values.
            builder.Append("       [PartyStateTinDigit], ");
            builder.Append("       [PartyStateCode], ");
            builder.Append("       [BDStateTinDigit], ");
            builder.Append("       [BDStateCode], ");
            builder.Append("       [TaxableAmt], ");
            builder.Append("       [TaxRate], ");
            builder.Append("       [TaxRate1], ");
            builder.Append("       [TaxAmt], ");
            builder.Append("       [TaxAmt1], ");
            builder.Append("       [LocType], ");
            builder.Append("       [ZeroTaxType], ");
            builder.Append("       [ActualSaleAmt], ");
            builder.Append("       [ItemMainQty], ");
            builder.Append("       [ItemAltQty]) ");
            // From here on, each parameter name is the camel-case form of the column in the same
            // position. For example, [HSNCode] is the 10th column and @hsnCode is the 10th value,
            // so the two lists can be checked against each other slot by slot.
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @itemCode, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @partyCode, ");
            builder.Append("       @taxCatCode, ");
            builder.Append("       @stptCode, ");
            builder.Append("       @hsnCode, ");
            builder.Append("       @seNo, ");
            builder.Append("       @partyStateTinDigit, ");
            builder.Append("       @partyStateCode, ");
            builder.Append("       @bdStateTinDigit, ");
            builder.Append("       @bdStateCode, ");
            // TaxRate, TaxRate1, TaxAmt and TaxAmt1 are four distinct parameters. Every parameter
            // named in the statement needs a value when the command runs, including the second
            // rate and amount.
            builder.Append("       @taxableAmt, ");
            builder.Append("       @taxRate, ");
            builder.Append("       @taxRate1, ");
            builder.Append("       @taxAmt, ");
            builder.Append("       @taxAmt1, ");
            builder.Append("       @locType, ");
            builder.Append("       @zeroTaxType, ");
            builder.Append("       @actualSaleAmt, ");
            builder.Append("       @itemMainQty, ");
            builder.Append("       @itemAltQty) ");

            // The text does not depend on any input, so every call returns an equal string built
            // from scratch.
            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a sales entry into the Item description table.
        /// </summary>
        public static string InsertSaleIntoItemDesc()
        {
            // Same statement text as InsertSaleOrderIntoItemDesc and
            // InsertPurchaseOrderIntoItemDesc: five columns paired with five values.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [ItemDesc](");
            builder.Append("       [VchCode], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Desc1], ");
            builder.Append("       [Desc2], ");
            builder.Append("       [Desc3]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            // The column named SrNo takes the parameter named @itemSerialNo. The caller must bind
            // that name, not @srNo, which other statements in this class use for their own SrNo
            // column.
            builder.Append("       @itemSerialNo, ");
            builder.Append("       @desc1, ");
            builder.Append("       @desc2, ");
            builder.Append("       @desc3) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to update the amount in the group report table.
        /// </summary>
        public static string UpdateAmountIntoFolio()
        {
            // The result is a composite format string, not finished SQL. {0} picks the D column by
            // its numeric suffix, and {1} is spliced in as the IN list, while @value stays a bound
            // parameter.
            StringBuilder builder = new StringBuilder();

            builder.Append("UPDATE [Folio1] SET");
            // Worked example: string.Format(query, 3, "101, 102") gives UPDATE [Folio1] SET [D3] =
            // [D3] + @value WHERE MasterCode IN (101, 102). This adds @value to D3 in both rows.
            // The statement adds to the stored amount instead of replacing it, so running it twice
            // for one entry counts the amount twice.
            builder.Append("       [D{0}] = [D{0}] + @value ");
            builder.Append("WHERE");
            // MasterCode is written unbracketed, and the IN list holds no parameters, so the
            // master codes reach the statement only through the caller's formatting. If the text
            // is run without string.Format, the literal {0} and {1} are sent to the database as
            // they stand.
            builder.Append(" MasterCode IN ({1}) ");

            // Leaving the string unformatted lets one text serve any D column and any set of
            // master codes.
            return builder.ToString();
        }

        #endregion

        #region Sale Order

        /// <summary>
        /// Gets the query needed to insert additional information of a sale order voucher 
        /// (we cannot show the sale order voucher in the software without this additional information.
        /// </summary>
        public static string InsertVoucherIntoOtherInfo()
        {
            // Only three values are bound here: @vchCode, @narration and @date. GrNo, Transport,
            // Station and VehicleNo are written as SQL empty-string literals rather than left
            // NULL.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [VchOtherInfo]( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [Narration1], ");
            // [GrDate] is filled from @date, the only date parameter in this statement.
            builder.Append("       [GrDate], ");
            builder.Append("       [GrNo], ");
            builder.Append("       [Transport], ");
            builder.Append("       [Station], ");
            builder.Append("       [VehicleNo]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @narration, ");
            builder.Append("       @date, ");
            // These four '' literals line up by position with the last four columns: GrNo,
            // Transport, Station and VehicleNo. Removing one of those columns without also
            // removing a literal here leaves the two lists with different lengths.
            builder.Append("       '', ");
            builder.Append("       '', ");
            builder.Append("       '', ");
            builder.Append("       '') ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a sales order entry's Tran1 record.
        /// </summary>
        public static string InsertSaleOrderIntoTran1()
        {
            // Sixteen columns are paired with sixteen values. The text is the same as
            // InsertPurchaseOrderIntoTran1, so the kind of order is carried only by the values
            // bound to @vchType and the other parameters.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Tran1]( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [CM1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [Status], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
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
            builder.Append("       @cm1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            // [Date] is paired with @creationDate, not @date, so the voucher date must be bound
            // under that name. [CreationTime] takes @creationTime as a separate value one slot
            // earlier.
            builder.Append("       @creationDate, ");
            builder.Append("       @stockUpdationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a sales order entry's Tran2 record.
        /// </summary>
        /// <param name="version">Version number of the company database.</param>
        public static string InsertSaleOrderIntoTran2(string version)
        {
            // Without version "17" the statement has 34 columns and 34 values. With "17", D33 and
            // D34 are added after D14 in the column list, and @d33 and @d34 after @d14 in the
            // values, giving 36 of each.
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
            builder.Append("       [CM2], ");
            builder.Append("       [CM3], ");
            builder.Append("       [CM7], ");
            builder.Append("       [C1], ");
            builder.Append("       [D11], ");
            builder.Append("       [D12], ");
            // The D run is not contiguous here. D13 and D15 to D17 have no entry in this
            // statement, so their parameters must not be added to the values without also adding
            // the columns.
            builder.Append("       [D14], ");

            // C# string == is an ordinal comparison, so only the exact text "17" matches. "17.0",
            // " 17" or null fall through to the shorter form without throwing.
            if (version == "17")
            {
                builder.Append("       [D33], ");
                builder.Append("       [D34], ");
            }

            builder.Append("       [D18], ");
            builder.Append("       [CM1], ");
            builder.Append("       [CM4], ");
            builder.Append("       [CFMode], ");
            builder.Append("       [ShortNar], ");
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

            // This test must stay identical to the one in the column list. If only one side added
            // its pair, the column and value counts would differ by two and the insert would not
            // line up.
            if (version == "17")
            {
                builder.Append("       @d33, ");
                builder.Append("       @d34, ");
            }

            builder.Append("       @d18, ");
            builder.Append("       @cm1, ");
            builder.Append("       @cm4, ");
            builder.Append("       @cfMode, ");
            builder.Append("       @shortNar, ");
            // @creationDate closes the list and feeds [Date]. ShortNar takes @shortNar here,
            // unlike the receipt and payment Tran2 text, which binds @shortNarration to the same
            // column.
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }


        /// <summary>
        /// Gets the query needed to insert a sales order entry's Tran3 record.
        /// </summary>
        public static string InsertSaleOrderIntoTran3()
        {
            // Twenty-two columns are paired with twenty-two values, each parameter named in camel
            // case after its column. The text is the same as InsertPurchaseOrderIntoTran3.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [RecType], ");
            builder.Append("       [Method], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            // Square brackets quote each name as an identifier. This matters for names such as
            // Date, Type, No and Status, which could otherwise clash with Access SQL keywords or
            // functions.
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [No], ");
            builder.Append("       [Status], ");
            builder.Append("       [Type], ");
            builder.Append("       [Value1], ");
            builder.Append("       [Value2], ");
            builder.Append("       [Value3], ");
            builder.Append("       [Balance1], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1], ");
            // Balance1 and NewRefAmount appear only in the order forms of the Tran3 insert. The
            // receipt and payment forms leave them out, together with Value2 and Value3.
            builder.Append("       [NewRefAmount]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @recType, ");
            builder.Append("       @method, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @no, ");
            builder.Append("       @status, ");
            builder.Append("       @type, ");
            builder.Append("       @value1, ");
            builder.Append("       @value2, ");
            builder.Append("       @value3, ");
            builder.Append("       @balance1, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1, ");
            builder.Append("       @newRefAmount) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a sales order entry's Item description record.
        /// </summary>
        public static string InsertSaleOrderIntoItemDesc()
        {
            // Same text as InsertSaleIntoItemDesc, including the @itemSerialNo binding for [SrNo].
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [ItemDesc](");
            builder.Append("       [VchCode], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Desc1], ");
            builder.Append("       [Desc2], ");
            builder.Append("       [Desc3]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @itemSerialNo, ");
            builder.Append("       @desc1, ");
            builder.Append("       @desc2, ");
            builder.Append("       @desc3) ");

            return builder.ToString();
        }

        #endregion

        #region ItemParamDet

        /// <summary>
        /// Gets the query needed to insert in the items parameter detail table.
        /// </summary>
        /// <param name="version">Version number of the company database.</param>
        /// <returns>Returns the query.</returns>
        public static string InsertIntoItemParamDet(string version)
        {
            // With version "16" or "17" the statement lists 25 columns and 25 values. Any other
            // value, null included, gives 22 of each, with only D6 after D5.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [ItemParamDet](");
            builder.Append("       [Date], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [MCCode], ");
            builder.Append("       [RecType], ");
            // VchItemSN takes @itemSerialNo, while SrNo takes @serialNo a few slots later. The two
            // serial numbers are bound under different names and must not be swapped.
            builder.Append("       [VchItemSN], ");
            builder.Append("       [ItemCode], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [C1], ");
            builder.Append("       [C2], ");
            builder.Append("       [C3], ");
            builder.Append("       [C6], ");
            builder.Append("       [C7], ");
            builder.Append("       [C8], ");
            // CM1 is filled from @partyCode. The purchase order form of this insert has neither a
            // CM1 column nor a @partyCode value.
            builder.Append("       [CM1], ");
            builder.Append("       [Value1], ");
            builder.Append("       [Value2], ");
            builder.Append("       [D1], ");
            builder.Append("       [D2], ");
            builder.Append("       [D5], ");

            // The "17" and "16" branches append the same four columns. The closing parenthesis
            // sits on the last column of every branch, so the list is closed whichever branch
            // runs.
            if (version == "17")
            {
                builder.Append("       [D6], ");
                builder.Append("       [D7], ");
                builder.Append("       [D8], ");
                builder.Append("       [D9]) ");
            }
            else if (version == "16")
            {
                builder.Append("       [D6], ");
                builder.Append("       [D7], ");
                builder.Append("       [D8], ");
                builder.Append("       [D9]) ");
            }
            else
            {
                builder.Append("       [D6]) ");
            }

            // From here the parameter names differ from the columns. C1 to C3 take @p1Value to
            // @p3Value, and C6 to C8 take @p1Alias to @p3Alias. Value1 and Value2 take @quantity
            // and @altQuantity, and D1, D2 and D5 take @price, @altPrice and @amount.
            builder.Append("VALUES(");
            builder.Append("       @date, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @mcCode, ");
            builder.Append("       @recType, ");
            builder.Append("       @itemSerialNo, ");
            builder.Append("       @itemCode, ");
            builder.Append("       @serialNo, ");
            builder.Append("       @p1Value, ");
            builder.Append("       @p2Value, ");
            builder.Append("       @p3Value, ");
            builder.Append("       @p1Alias, ");
            builder.Append("       @p2Alias, ");
            builder.Append("       @p3Alias, ");
            builder.Append("       @partyCode, ");
            builder.Append("       @quantity, ");
            builder.Append("       @altQuantity, ");
            builder.Append("       @price, ");
            builder.Append("       @altPrice, ");
            builder.Append("       @amount, ");

            // These tests repeat the ones above in the same order, so a version that widens the
            // column list also widens this list. For example, with "15" both sides end at D6 and
            // @d6, 22 slots each.
            if (version == "17")
            {
                builder.Append("       @d6, ");
                builder.Append("       @d7, ");
                builder.Append("       @d8, ");
                builder.Append("       @d9) ");
            }
            else if (version == "16")
            {
                builder.Append("       @d6, ");
                builder.Append("       @d7, ");
                builder.Append("       @d8, ");
                builder.Append("       @d9) ");
            }
            else
            {
                builder.Append("       @d6) ");
            }

            return builder.ToString();
        }

        #endregion

        #region Purchase Order

        /// <summary>
        /// Gets the query needed to insert a purchase order entry's Tran1 record.
        /// </summary>
        public static string InsertPurchaseOrderIntoTran1()
        {
            // Same text as InsertSaleOrderIntoTran1, with [Date] again bound from @creationDate.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Tran1]( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [CM1], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [OrgVchAmtBaseCur], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [Status], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime], ");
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
            builder.Append("       @cm1, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate, ");
            builder.Append("       @stockUpdationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a purchase order entry's Tran2 record.
        /// </summary>
        public static string InsertPurchaseOrderIntoTran2()
        {
            // This method takes no version argument, so the statement is fixed at 26 columns and
            // 26 values whatever the database version.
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
            builder.Append("       [D1], ");
            builder.Append("       [D2], ");
            builder.Append("       [D3], ");
            builder.Append("       [D4], ");
            builder.Append("       [D5], ");
            builder.Append("       [D6], ");
            builder.Append("       [D7], ");
            builder.Append("       [D8], ");
            // Unlike the sale order Tran2 text, this statement stops the D run at D8 and has no
            // CM7, C1, D9 to D18 or ShortNar. It adds D26 between CM3 and CM1.
            builder.Append("       [CM2], ");
            builder.Append("       [CM3], ");
            builder.Append("       [D26], ");
            builder.Append("       [CM1], ");
            builder.Append("       [CM4], ");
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
            builder.Append("       @cm2, ");
            builder.Append("       @cm3, ");
            // @d26 sits in the same slot as [D26]. Keeping this slot aligned is the only thing
            // that pairs the two.
            builder.Append("       @d26, ");
            builder.Append("       @cm1, ");
            builder.Append("       @cm4, ");
            builder.Append("       @cfMode, ");
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a purchase order entry's Tran3 record.
        /// </summary>
        public static string InsertPurchaseOrderIntoTran3()
        {
            // Same 22-column text as InsertSaleOrderIntoTran3.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Tran3](");
            builder.Append("       [RefCode], ");
            builder.Append("       [RecType], ");
            builder.Append("       [Method], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [RefGrp], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Date], ");
            builder.Append("       [DueDate], ");
            builder.Append("       [No], ");
            builder.Append("       [Status], ");
            builder.Append("       [Type], ");
            builder.Append("       [Value1], ");
            builder.Append("       [Value2], ");
            builder.Append("       [Value3], ");
            builder.Append("       [Balance1], ");
            builder.Append("       [ItemSrNo], ");
            builder.Append("       [MfgDate], ");
            builder.Append("       [CM1], ");
            builder.Append("       [NewRefAmount]) ");
            builder.Append("VALUES(");
            builder.Append("       @refCode, ");
            builder.Append("       @recType, ");
            builder.Append("       @method, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @refGrp, ");
            builder.Append("       @srNo, ");
            builder.Append("       @date, ");
            builder.Append("       @dueDate, ");
            builder.Append("       @no, ");
            builder.Append("       @status, ");
            builder.Append("       @type, ");
            builder.Append("       @value1, ");
            builder.Append("       @value2, ");
            builder.Append("       @value3, ");
            builder.Append("       @balance1, ");
            builder.Append("       @itemSrNo, ");
            builder.Append("       @mfgDate, ");
            builder.Append("       @cm1, ");
            builder.Append("       @newRefAmount) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a purchase order entry's Item description record.
        /// </summary>
        public static string InsertPurchaseOrderIntoItemDesc()
        {
            // Same text as the other two ItemDesc inserts, with [SrNo] bound from @itemSerialNo.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [ItemDesc](");
            builder.Append("       [VchCode], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Desc1], ");
            builder.Append("       [Desc2], ");
            builder.Append("       [Desc3]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @itemSerialNo, ");
            builder.Append("       @desc1, ");
            builder.Append("       @desc2, ");
            builder.Append("       @desc3) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a purchase order entry's items parameter detail record.
        /// </summary>
        /// <param name="version">Version number of the company database.</param>
        public static string InsertPurchaseOrderIntoItemParamDet(string version)
        {
            // Twenty columns come before the version branch, one fewer than in
            // InsertIntoItemParamDet because CM1 is absent. The total is 24 for "16" or "17" and
            // 21 for any other version.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [ItemParamDet](");
            builder.Append("       [Date], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [MCCode], ");
            builder.Append("       [RecType], ");
            builder.Append("       [VchItemSN], ");
            builder.Append("       [ItemCode], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [C1], ");
            builder.Append("       [C2], ");
            builder.Append("       [C3], ");
            builder.Append("       [C6], ");
            builder.Append("       [C7], ");
            builder.Append("       [C8], ");
            builder.Append("       [Value1], ");
            builder.Append("       [Value2], ");
            builder.Append("       [D1], ");
            builder.Append("       [D2], ");
            builder.Append("       [D5], ");

            // The version branches match those in InsertIntoItemParamDet, so both ItemParamDet
            // inserts widen for the same version strings.
            if (version == "17")
            {
                builder.Append("       [D6], ");
                builder.Append("       [D7], ");
                builder.Append("       [D8], ");
                builder.Append("       [D9]) ");
            }
            else if (version == "16")
            {
                builder.Append("       [D6], ");
                builder.Append("       [D7], ");
                builder.Append("       [D8], ");
                builder.Append("       [D9]) ");
            }
            else
            {
                builder.Append("       [D6]) ");
            }

            builder.Append("VALUES(");
            builder.Append("       @date, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @mcCode, ");
            builder.Append("       @recType, ");
            builder.Append("       @itemSerialNo, ");
            builder.Append("       @itemCode, ");
            builder.Append("       @serialNo, ");
            builder.Append("       @p1Value, ");
            builder.Append("       @p2Value, ");
            builder.Append("       @p3Value, ");
            builder.Append("       @p1Alias, ");
            builder.Append("       @p2Alias, ");
            builder.Append("       @p3Alias, ");
            // With no @partyCode, @quantity follows @p3Alias directly. This lines it up with
            // Value1 after C8, one slot earlier than in the sale form.
            builder.Append("       @quantity, ");
            builder.Append("       @altQuantity, ");
            builder.Append("       @price, ");
            builder.Append("       @altPrice, ");
            builder.Append("       @amount, ");

            // These tests repeat the column-list tests in the same order, keeping the value count
            // equal to the column count in each branch.
            if (version == "17")
            {
                builder.Append("       @d6, ");
                builder.Append("       @d7, ");
                builder.Append("       @d8, ");
                builder.Append("       @d9) ");
            }
            else if (version == "16")
            {
                builder.Append("       @d6, ");
                builder.Append("       @d7, ");
                builder.Append("       @d8, ");
                builder.Append("       @d9) ");
            }
            else
            {
                builder.Append("       @d6) ");
            }

            return builder.ToString();
        }

        #endregion

        #region Receipt

        /// <summary>
        /// Gets the query needed to insert a receipt entry's Tran1 record.
        /// </summary>
        public static string InsertReceiptIntoTran1()
        {
            // Fifteen columns. Compared with the order form it drops MasterCode2 and CM1 and adds
            // TranType. The text is the same as InsertPaymentIntoTran1.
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
            // @tranType binds TranType. Here StockUpdationDate comes right after it, whereas in
            // the order form StockUpdationDate is the last column.
            builder.Append("       @tranType, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a receipt entry's Tran2 record.
        /// </summary>
        public static string InsertReceiptIntoTran2()
        {
            // Twelve columns. These column fragments end in a comma with no space, which still
            // gives valid SQL because the next fragment starts with spaces.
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
            // ShortNar is fed from @shortNarration here, while the sale order Tran2 binds
            // @shortNar to the same column.
            builder.Append("       [ShortNar],");
            builder.Append("       [Value1],");
            // CashFlow is written only by the receipt and payment Tran2 forms. The order forms
            // write a CFMode column and no CashFlow.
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
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a receipt entry's Tran3 record.
        /// </summary>
        public static string InsertReceiptIntoTran3()
        {
            // Eighteen columns. RefCode, Method, Type, No and Value1 come first, in a different
            // order from the order forms of Tran3. The VALUES list follows this same order, so the
            // pairing still holds.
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
            // Value2, Value3, Balance1 and NewRefAmount are not written by this statement, unlike
            // the order forms of the Tran3 insert.
            builder.Append("       @cm1) ");

            return builder.ToString();
        }
        #endregion

        #region Payment

        /// <summary>
        /// Gets the query needed to insert a payment entry's Tran1 record.
        /// </summary>
        public static string InsertPaymentIntoTran1()
        {
            // Same text as InsertReceiptIntoTran1. A payment and a receipt differ only in the
            // values the caller binds, such as @vchType and @tranType.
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
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a payment entry's Tran2 record.
        /// </summary>
        public static string InsertPaymentIntoTran2()
        {
            // Same text as InsertReceiptIntoTran2, including the @shortNarration and @cashFlow
            // bindings.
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
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }

        /// <summary>
        /// Gets the query needed to insert a payment entry's Tran3 record.
        /// </summary>
        public static string InsertPaymentIntoTran3()
        {
            // Same 18-column text as InsertReceiptIntoTran3.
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

        #endregion

        #region Approval

        /// <summary>
        /// Gets the query needed to insert approval information in the check list table
        /// (needed when a sales order is to be shown in software).
        /// </summary>
        public static string InsertIntoCheckList()
        {
            // Ten columns whose parameters are named after the voucher rather than the columns.
            // Type takes @objectType, Action takes @actionType, Code takes @vchCode, UserName
            // takes @createdBy and ActionTime takes @creationTime. D1 to D3 take @mainQty,
            // @vchAltQty and @vchAmt, Notes takes @approvalNotes and ComputerName takes
            // @computerName.
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [CheckList](");
            builder.Append("       [Type],");
            builder.Append("       [Action],");
            builder.Append("       [Code],");
            builder.Append("       [UserName],");
            builder.Append("       [ActionTime],");
            builder.Append("       [D1],");
            builder.Append("       [D2],");
            builder.Append("       [D3],");
            builder.Append("       [Notes],");
            // The last column and the last value carry no comma. Their closing parentheses are
            // appended as separate fragments, so a column added after these must bring its own
            // comma on the line before.
            builder.Append("       [ComputerName] ");
            builder.Append("       ) ");
            builder.Append("VALUES(");
            builder.Append("       @objectType, ");
            builder.Append("       @actionType, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @mainQty, ");
            builder.Append("       @vchAltQty, ");
            builder.Append("       @vchAmt, ");
            builder.Append("       @approvalNotes, ");
            builder.Append("       @computerName ");
            builder.Append("       ) ");

            // As with every method here, the statement comes back unexecuted, and its ten
            // parameters must be bound in this order before it runs.
            return builder.ToString();
        }

        #endregion
    }
}
