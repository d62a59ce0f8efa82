/*
 * Builds SQL Server command text for inserting voucher-related rows into several tables and for
 * three stock reports, and returns each as a string for the caller to run. The insert builders use
 * named @ parameters, and the caller must bind every one of them. Some insert builders take a
 * version string that adds or drops columns, and each one changes its column list and its VALUES
 * list together so the counts still match. The report builders put grouped subqueries over Tran4
 * and TRAN2 inside a query over Master1, then wrap that in an outer query that filters on
 * ClosingStock. No method opens a connection or keeps state, so the methods can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        public static string InsertSaleReturnAccountsEntryIntoTran2()
        {
            StringBuilder sb = new StringBuilder();

            // Each fragment either starts with padding spaces or ends with a space, so the joined
            // text keeps its tokens apart. Trimming that padding would merge words such as the
            // table name and the opening parenthesis of the column list.
            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Value1], ");
            sb.Append("       [Date]) ");
            sb.Append("VALUES(");
            sb.Append("       @recType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @masterCode1, ");
            sb.Append("       @srNo, ");
            sb.Append("       @value1, ");
            sb.Append("       @creationDate) ");

            return sb.ToString();
        }

        /// <summary>
        /// Builds the wider TRAN2 insert. version is compared as an exact string, so only "17" or
        /// "18" adds [D33] and [D34]. Any other value, including null, leaves both out and yields
        /// the shorter statement.
        /// </summary>
        public static string InsertSaleReturnVoucherIntoTran2(string version)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Tran2](");
            sb.Append("       [RecType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [MasterCode1], ");
            sb.Append("       [MasterCode2], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [Value1], ");
            sb.Append("       [Value2], ");
            sb.Append("       [Value3], ");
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
            sb.Append("       [CM2], ");
            sb.Append("       [CM3], ");
            sb.Append("       [CM7], ");
            sb.Append("       [C1], ");
            sb.Append("       [D11], ");
            sb.Append("       [D12], ");
            sb.Append("       [D14], ");
            // This test is repeated in the VALUES section. If only one copy is changed, the
            // statement has more columns than values, or the reverse, and SQL Server rejects it.
            if (version == "17" || version == "18")
            {
            sb.Append("       [D33], ");
            sb.Append("       [D34], ");
            }  
            sb.Append("       [D18], ");
            sb.Append("       [CM1], ");
            sb.Append("       [CM4], ");
            sb.Append("       [CFMode], ");
            // As in the accounts-entry insert, [Date] is filled from @creationDate. A caller that
            // binds only @date gets an undeclared-variable error.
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
            // Mirrors the column-side check exactly, so @d33 and @d34 appear in the same position
            // as [D33] and [D34], just before [D18] and @d18.
            if (version == "17" || version == "18")
            {
			sb.Append("       @d33, ");
			sb.Append("       @d34, ");
            } 
            sb.Append("       @d18, ");
            sb.Append("       @cm1, ");
            sb.Append("       @cm4, ");
            sb.Append("       @cfMode, ");
            sb.Append("       @creationDate) ");
            
            return sb.ToString();
        }

        public static string InsertSaleReturnIntoTran3()
        {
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

        public static string InsertSaleReturnIntoVchGSTSumItemWise()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [VchGSTSumItemWise](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchSeriesCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [OrgVchNo], ");
            sb.Append("       [OrgVchDate], ");
            sb.Append("       [ItemCode], ");
            sb.Append("       [ItemSrNo], ");
            sb.Append("       [PartyCode], ");
            sb.Append("       [TaxCatCode], ");
            sb.Append("       [STPTCode], ");
            sb.Append("       [HSNCode], ");
            sb.Append("       [SENo], ");
            sb.Append("       [PartyStateTinDigit], ");
            sb.Append("       [PartyStateCode], ");
            sb.Append("       [BDStateTinDigit], ");
            sb.Append("       [BDStateCode], ");
            sb.Append("       [TaxableAmt], ");
            sb.Append("       [TaxRate], ");
            sb.Append("       [TaxRate1], ");
            sb.Append("       [TaxAmt], ");
            sb.Append("       [TaxAmt1], ");
            sb.Append("       [LocType], ");
            sb.Append("       [ZeroTaxType], ");
            sb.Append("       [ActualSaleAmt], ");
            sb.Append("       [ItemMainQty], ");
            sb.Append("       [ItemAltQty]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchSeriesCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @orgVchNo, ");
            sb.Append("       @orgVchDate, ");
            sb.Append("       @itemCode, ");
            sb.Append("       @itemSrNo, ");
            sb.Append("       @partyCode, ");
            sb.Append("       @taxCatCode, ");
            sb.Append("       @stptCode, ");
            sb.Append("       @hsnCode, ");
            sb.Append("       @seNo, ");
            sb.Append("       @partyStateTinDigit, ");
            sb.Append("       @partyStateCode, ");
            sb.Append("       @bdStateTinDigit, ");
            sb.Append("       @bdStateCode, ");
            sb.Append("       @taxableAmt, ");
            sb.Append("       @taxRate, ");
            sb.Append("       @taxRate1, ");
            sb.Append("       @taxAmt, ");
            sb.Append("       @taxAmt1, ");
            sb.Append("       @locType, ");
            sb.Append("       @zeroTaxType, ");
            sb.Append("       @actualSaleAmt, ");
            sb.Append("       @itemMainQty, ");
            sb.Append("       @itemAltQty) ");

            return sb.ToString();
        }

        public static string InsertIntoItemParamDet(string version)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [ItemParamDet](");
            sb.Append("       [Date], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [MCCode], ");
            sb.Append("       [RecType], ");
            sb.Append("       [VchItemSN], ");
            sb.Append("       [ItemCode], ");
            sb.Append("       [SrNo], ");
            sb.Append("       [C1], ");
            sb.Append("       [C2], ");
            sb.Append("       [C3], ");
            sb.Append("       [C6], ");
            sb.Append("       [C7], ");
            sb.Append("       [C8], ");
            sb.Append("       [CM1], ");
            sb.Append("       [Value1], ");
            sb.Append("       [Value2], ");
            sb.Append("       [D1], ");
            sb.Append("       [D2], ");
            sb.Append("       [D5], ");
            // The "17"/"18" branch and the "16" branch append the same [D6] to [D9] columns, so
            // all three values produce the same text, with 25 columns. Any other value gets only
            // [D6], for 22 columns. The closing parenthesis sits on whichever column comes last in
            // the chosen branch.
            if (version == "17" || version == "18")
            {
            sb.Append("       [D6], ");
			sb.Append("       [D7], ");
			sb.Append("       [D8], ");
			sb.Append("       [D9]) ");
            }  
            else if (version == "16")
            {
			sb.Append("       [D6], ");
                        sb.Append("       [D7], ");
                        sb.Append("       [D8], ");
			sb.Append("       [D9]) ");
            }  
            else
            {
			sb.Append("       [D6]) ");
            } 
            sb.Append("VALUES(");
            sb.Append("       @date, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @mcCode, ");
            sb.Append("       @recType, ");
            sb.Append("       @itemSerialNo, ");
            sb.Append("       @itemCode, ");
            sb.Append("       @serialNo, ");
            sb.Append("       @p1Value, ");
            sb.Append("       @p2Value, ");
            sb.Append("       @p3Value, ");
            sb.Append("       @p1Alias, ");
            sb.Append("       @p2Alias, ");
            sb.Append("       @p3Alias, ");
            sb.Append("       @partyCode, ");
            sb.Append("       @quantity, ");
            sb.Append("       @altQuantity, ");
            sb.Append("       @price, ");
            sb.Append("       @altPrice, ");
            sb.Append("       @amount, ");
            // These branches match the column branches case by case. For example, any version
            // outside "16", "17" and "18" gives 22 values ending in @d6, matching 22 columns
            // ending in [D6].
            if (version == "17" || version == "18")
            {
			sb.Append("       @d6, ");
			sb.Append("       @d7, ");
			sb.Append("       @d8, ");
			sb.Append("       @d9) ");
            }
            else if (version == "16")
            {
			sb.Append("       @d6, ");
			sb.Append("       @d7, ");
			sb.Append("       @d8, ");
			sb.Append("       @d9) ");
            }
            else
            { 
			sb.Append("       @d6) ");
            } 
            return sb.ToString();
        }

        public static string InsertSettlementDetailsIntoPostDet(string version)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [POSDet](");
            sb.Append("    [VchCode], ");
            sb.Append("    [CashAmt], ");
            sb.Append("    [CashRecdAmt], ");
            sb.Append("    [ChequeAmt], ");
            sb.Append("    [CCAmt1] , ");
            sb.Append("    [CCAmt2] , ");
            sb.Append("    [CCAmt3] , ");
            sb.Append("    [CashNarr] , ");
            sb.Append("    [ChequeNarr] , ");
            sb.Append("    [CCNarr1] , ");
            sb.Append("    [CCNarr2] , ");
            // The same "14" test is repeated for the values. Both tests must stay the same, or the
            // column and value counts differ.
            if (version == "14")
            {
                sb.Append("    [CCNarr3] ) ");
            }
            else
            {   
                sb.Append("    [CCNarr3] , ");
                sb.Append("    [CashAccCode] , ");
                sb.Append("    [CCAccCode1] , ");
                sb.Append("    [CCAccCode2] , ");
                sb.Append("    [CCAccCode3] , ");
                sb.Append("    [ChequeAccCode]) ");
            }
            sb.Append("VALUES(");
            sb.Append("    @vchCode, ");
            sb.Append("    @cashAmt, ");
            sb.Append("    @cashRecdAmt, ");
            sb.Append("    @chequeAmt, ");
            sb.Append("    @cCAmt1, ");
            sb.Append("    @cCAmt2, ");
            sb.Append("    @cCAmt3, ");
            sb.Append("    @cashNarr, ");
            sb.Append("    @chequeNarr, ");
            sb.Append("    @cCNarr1, ");
            sb.Append("    @cCNarr2, ");
            // In the "14" branch, @cCNarr3 closes the list. In the other branch it is followed by
            // the five account-code parameters, in the same order as their columns.
            if (version == "14")
            { 
                sb.Append("    @cCNarr3) ");
            }
            else
            {   
                sb.Append("    @cCNarr3, ");
                sb.Append("    @cashAccCode, ");
                sb.Append("    @cCAccCode1, ");
                sb.Append("    @cCAccCode2, ");
                sb.Append("    @cCAccCode3, ");
                sb.Append("    @chequeAccCode) ");
            }
            return sb.ToString();
        }

        public static string InsertNarrationAndTransportDetailsIntoVchOtherInfo()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [VchOtherInfo]( ");
            sb.Append("       [VchCode], ");
            sb.Append("       [Narration1], ");
            sb.Append("       [GrDate], ");
            sb.Append("       [GrNo], ");
            sb.Append("       [Transport], ");
            sb.Append("       [Station], ");
            sb.Append("       [VehicleNo]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @narration, ");
            sb.Append("       @date, ");
            sb.Append("       @grNo, ");
            sb.Append("       @transport, ");
            sb.Append("       @station, ");
            sb.Append("       @vechileNo) ");

            return sb.ToString();
        }

        /// <summary>
        /// Builds one of three BillingDet shapes. "14" ends at [STNo] with 9 columns, and "16" puts
        /// [ITPAN] before [STNo]. Any other value, including null, adds [ITPAN], [StateCode],
        /// [TypeOfDealer] and [GSTNo].
        /// </summary>
        public static string InsertBillingDetailsIntoBillingDet(string version)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [BillingDet]( ");
            sb.Append("       [VchCode], ");
            sb.Append("       [PartyName], ");
            sb.Append("       [Address1], ");
            sb.Append("       [Address2], ");
            sb.Append("       [Address3], ");
            sb.Append("       [Address4], ");
            sb.Append("       [MobileNo], ");
            sb.Append("       [Email], ");
            if (version == "14")
            {
                sb.Append("       [STNo]) ");
            }
            else if (version == "16")
            {   
                sb.Append("       [ITPAN], ");
                sb.Append("       [STNo]) ");
            }
            else
            {
                sb.Append("       [ITPAN], ");
                sb.Append("       [StateCode], ");
                sb.Append("       [TypeOfDealer], ");
                sb.Append("       [GSTNo]) ");
            }
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @partyName, ");
            sb.Append("       @address1, ");
            sb.Append("       @address2, ");
            sb.Append("       @address3, ");
            sb.Append("       @address4, ");
            sb.Append("       @mobileNo, ");
            sb.Append("       @email, ");
            // In every shape the last column is filled from @GSTNo. For versions "14" and "16"
            // that last column is [STNo], so [STNo] receives @GSTNo, and the caller binds @GSTNo
            // in all three cases.
            if (version == "14")
            { 
                sb.Append("       @GSTNo) ");
            }
            else if (version == "16")
            {   
                sb.Append("       @ITPAN, ");
                sb.Append("       @GSTNo) ");
            }
            else
            {   
                sb.Append("       @ITPAN, ");
                sb.Append("       @stateCode, ");
                sb.Append("       @typeOfDealer, ");
                sb.Append("       @GSTNo) ");
            }

            return sb.ToString();
        }

        public static string UpdateAmountIntoFolio()
        {
            StringBuilder sb = new StringBuilder();

            // The text has no braces other than the two placeholders, so String.Format replaces
            // only {0}, both times it appears, and {1}. @value stays a bound parameter.
            sb.Append("UPDATE [Folio1] SET");
            sb.Append("       [D{0}] = [D{0}] + @value ");
            sb.Append("WHERE");
            sb.Append(" MasterCode IN ({1}) ");

            return sb.ToString();
        }

        public static string InsertIntoCheckList()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [CheckList](");
            sb.Append("       [Type],");
            sb.Append("       [Action],");
            sb.Append("       [Code],");
            sb.Append("       [UserName],");
            sb.Append("       [ActionTime],");
            sb.Append("       [D1],");
            sb.Append("       [D2],");
            sb.Append("       [D3],");
            sb.Append("       [Notes],");
            sb.Append("       [ComputerName] ");
            sb.Append("       ) ");
            sb.Append("VALUES(");
            sb.Append("       @objectType, ");
            sb.Append("       @actionType, ");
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

        public static string InsertVoucherIntoItemSerialNo()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("INSERT INTO [Itemserialno](");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchType], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [VchItemSN], ");
            sb.Append("       [Date], ");
            sb.Append("       [ItemCode], ");
            sb.Append("       [MCCode], ");
            sb.Append("       [GridSN], ");
            sb.Append("       [SerialNo], ");
            sb.Append("       [AutoSrNo], ");
            sb.Append("       [Value1], ");
            sb.Append("       [Value2], ");
            sb.Append("       [D1], ");
            sb.Append("       [D2], ");
            sb.Append("       [D3], ");
            sb.Append("       [D4], ");
            sb.Append("       [MonthVal], ");
            sb.Append("       [C1], ");
            sb.Append("       [C2], ");
            sb.Append("       [C3], ");
            sb.Append("       [C4], ");
            sb.Append("       [C5], ");
            sb.Append("       [C6], ");
            sb.Append("       [C7], ");
            sb.Append("       [C8], ");
            sb.Append("       [C9], ");
            sb.Append("       [C10]) ");
            sb.Append("VALUES(");
            sb.Append("       @vchCode, ");
            sb.Append("       @vchType, ");
            sb.Append("       @vchNo, ");
            sb.Append("       @vchItemSN, ");
            sb.Append("       @date, ");
            sb.Append("       @itemCode, ");
            sb.Append("       @mcCode, ");
            sb.Append("       @gridSN, ");
            sb.Append("       @serialNo, ");
            sb.Append("       @autoSrNo, ");
            sb.Append("       @value1, ");
            sb.Append("       @value2, ");
            sb.Append("       @d1, ");
            sb.Append("       @d2, ");
            sb.Append("       @d3, ");
            sb.Append("       @d4, ");
            sb.Append("       @monthVal, ");
            sb.Append("       @c1, ");
            sb.Append("       @c2, ");
            sb.Append("       @c3, ");
            sb.Append("       @c4, ");
            sb.Append("       @c5, ");
            sb.Append("       @c6, ");
            sb.Append("       @c7, ");
            sb.Append("       @c8, ");
            sb.Append("       @c9, ");
            sb.Append("       @c10) ");
 
            return sb.ToString();
        }

        public static string StockStatusReport(IList<long> itemCode, long godownCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            StringBuilder openingStockSubQuery = new StringBuilder();

            openingStockSubQuery.Append("SELECT");
            openingStockSubQuery.Append("       T.[MasterCode1], ");
            // DSUnitType.Alt selects column 2 and any other unit type selects column 1. The same
            // test picks the TRAN2 Value column and the unit reference M1.[CM], so quantity and
            // unit name always come from the same unit. For example, Alt uses D2, Value2 and CM2.
            openingStockSubQuery.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            openingStockSubQuery.Append("FROM");
            openingStockSubQuery.Append("       [Tran4] T ");

            // A godownCode of zero or less leaves out the filter, so the sum covers every
            // MasterCode2. Tran4 has no date condition, so each item's whole Tran4 total counts as
            // opening stock.
            if (godownCode > 0)
            {
                openingStockSubQuery.Append("WHERE");
                openingStockSubQuery.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }

            // Grouping by MasterCode1 gives at most one row per item. The LEFT JOIN below
            // therefore adds one column to each Master1 row and never repeats an item.
            openingStockSubQuery.Append("GROUP BY");
            openingStockSubQuery.Append("       T.[MasterCode1] ");

            StringBuilder runningStockSubQuery = new StringBuilder();

            runningStockSubQuery.Append("SELECT");
            runningStockSubQuery.Append("       T.[MasterCode1], ");
            runningStockSubQuery.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            runningStockSubQuery.Append("FROM");
            runningStockSubQuery.Append("       [TRAN2] T ");
            runningStockSubQuery.Append("WHERE");
            // RecType is written as the numeric value of RecordType.Item. The trailing AND is
            // always completed by the date condition that follows.
            runningStockSubQuery.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);

            if (godownCode > 0)
            {
                // Like the RecType condition, this one ends in AND, because the date test is
                // always appended after it. This keeps the WHERE valid whether or not a godown is
                // given.
                runningStockSubQuery.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }

            // This is AppendFormat with no placeholders, so it acts like Append. Because of <=,
            // rows dated exactly on @statusDate are included in RunningStock.
            runningStockSubQuery.AppendFormat(" T.[Date] <= @statusDate ");
            runningStockSubQuery.Append("GROUP BY");
            runningStockSubQuery.Append("       T.[MasterCode1] ");

            StringBuilder mainQuery = new StringBuilder();

            mainQuery.Append("SELECT");
            mainQuery.Append("       M1.[Code] as [ItemCode], ");
            mainQuery.Append("       M1.[Name] as [ItemName], ");
            mainQuery.Append("       MU.[Name] as [UnitName], ");
            mainQuery.Append("       MG.[Name] as [GroupName], ");
            // OpeningStock is returned as is and is NULL for an item with no Tran4 rows.
            // ClosingStock wraps both sums in ISNULL, so that item still gets a number. For
            // example, no Tran4 rows and a running sum of -5 gives OpeningStock NULL and
            // ClosingStock -5.
            mainQuery.Append("       T4.[OpeningStock], ");
            mainQuery.Append("       ( ");
            mainQuery.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            mainQuery.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            mainQuery.Append("       ) as [ClosingStock] ");
            mainQuery.Append("FROM");
            mainQuery.Append("       [Master1] M1 ");
            // The two INNER JOINs drop any item whose unit code or ParentGrp has no matching
            // Master1 row. The two LEFT JOINs keep items that have no stock rows at all.
            mainQuery.Append("INNER JOIN");
            mainQuery.Append("       [Master1] MU ");
            mainQuery.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            mainQuery.Append("INNER JOIN");
            mainQuery.Append("       [Master1] MG ");
            mainQuery.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            mainQuery.Append("LEFT JOIN");
            mainQuery.AppendFormat(" ({0}) T4 ", openingStockSubQuery);
            mainQuery.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            mainQuery.Append("LEFT JOIN");
            mainQuery.AppendFormat(" ({0}) T2 ", runningStockSubQuery);
            mainQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            mainQuery.Append("WHERE");
            // MasterType is written as the byte value of MasterType.Item. The trailing AND is
            // always followed by the B21 test in either branch.
            mainQuery.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);

            // A null or empty itemCode means every item. Otherwise the codes are joined with
            // commas, so {4, 9} gives IN (4,9). The B21 = 0 condition is applied in both branches.
            if (itemCode != null && itemCode.Count > 0)
            {
                mainQuery.Append("       M1.[B21] = 0 AND ");
                mainQuery.AppendFormat(" M1.[Code] IN ({0}) ", String.Join(",", itemCode));
            }
            else
            {
                mainQuery.Append("       M1.[B21] = 0 ");
            }

            // The outer query is needed because SQL Server does not let a WHERE refer to a column
            // alias defined in the same SELECT. Wrapping the query as derived table D turns
            // ClosingStock into a real column that can be filtered.
            StringBuilder selectQuery = new StringBuilder();

            selectQuery.Append("SELECT");
            selectQuery.Append("       * ");
            selectQuery.Append("FROM");
            selectQuery.AppendFormat(" ({0}) as D ", mainQuery);
            // WHERE is always appended, so the fallback branch writes 1 = 1 to keep the clause
            // valid. Any stockQuantity other than the three named values returns every row.
            selectQuery.Append("WHERE");

            if (stockQuantity == DSStockQuantity.GreaterThanZero)
            {
                // The comparison is exact, so a closing stock of 0.0001 counts as greater than
                // zero, and only an exact 0 matches the EqualsToZero case.
                selectQuery.Append("       [ClosingStock] > 0 ");
            }
            else if (stockQuantity == DSStockQuantity.EqualsToZero)
            {
                selectQuery.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == DSStockQuantity.LessThanToZero)
            {
                selectQuery.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                selectQuery.Append("       1 = 1 ");
            }

            // Ordering is applied to the outer query because SQL Server rejects ORDER BY inside a
            // derived table unless TOP or a similar clause is present.
            selectQuery.Append("ORDER BY");
            selectQuery.Append("       [GroupName], [ItemName] ");

            return selectQuery.ToString();
        }

        public static string StockAnalysisReport(IList<long> itemCode, long godownCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            StringBuilder startingStockSubQuery = new StringBuilder();

            startingStockSubQuery.Append("SELECT");
            startingStockSubQuery.Append("       T.[MasterCode1], ");
            // The unit choice works as in StockStatusReport: Alt selects D2 and every other unit
            // type selects D1. The choice applies to all five places it is tested here.
            startingStockSubQuery.AppendFormat(" SUM(T.[D{0}]) as [YearOpeningStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            startingStockSubQuery.Append("FROM");
            startingStockSubQuery.Append("       [Tran4] T ");

            if (godownCode > 0)
            {
                startingStockSubQuery.Append("WHERE");
                startingStockSubQuery.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }

            startingStockSubQuery.Append("GROUP BY");
            startingStockSubQuery.Append("       T.[MasterCode1] ");

            StringBuilder yearRunningStockSubQuery = new StringBuilder();

            yearRunningStockSubQuery.Append("SELECT");
            yearRunningStockSubQuery.Append("       T.[MasterCode1], ");
            yearRunningStockSubQuery.AppendFormat(" SUM(T.[Value{0}]) as [YearRunningStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            yearRunningStockSubQuery.Append("FROM");
            yearRunningStockSubQuery.Append("       [TRAN2] T ");
            yearRunningStockSubQuery.Append("WHERE");
            yearRunningStockSubQuery.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);

            if (godownCode > 0)
            {
                yearRunningStockSubQuery.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }

            // The strict < means a row dated exactly on @startDate falls into incoming or
            // outgoing, not into opening. The range tests below use >= @startDate, so no row is
            // counted twice.
            yearRunningStockSubQuery.AppendFormat(" T.[Date] < @startDate ");
            yearRunningStockSubQuery.Append("GROUP BY");
            yearRunningStockSubQuery.Append("       T.[MasterCode1] ");

            StringBuilder incomingStockSubQuery = new StringBuilder();

            incomingStockSubQuery.Append("SELECT");
            incomingStockSubQuery.Append("       T.[MasterCode1], ");
            incomingStockSubQuery.AppendFormat(" SUM(T.[Value{0}]) as [IncomingStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            incomingStockSubQuery.Append("FROM");
            incomingStockSubQuery.Append("       [TRAN2] T ");
            incomingStockSubQuery.Append("WHERE");
            // Because this test uses >= 0 and the outgoing one uses < 0, each row falls into
            // exactly one of the two sums. A row with zero quantity counts as incoming and adds
            // nothing.
            incomingStockSubQuery.AppendFormat(" T.[Value{0}] >= 0 AND ", (unitType == DSUnitType.Alt) ? 2 : 1);
            incomingStockSubQuery.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);

            if (godownCode > 0)
            {
                incomingStockSubQuery.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }

            // Both ends of the range are inclusive. If @startDate is later than @endDate, both
            // in-range sums are NULL and ClosingStock equals OpeningStock.
            incomingStockSubQuery.AppendFormat(" (T.[Date] >= @startDate AND T.[Date] <= @endDate) ");
            incomingStockSubQuery.Append("GROUP BY");
            incomingStockSubQuery.Append("       T.[MasterCode1] ");

            StringBuilder outgoingStockSubQuery = new StringBuilder();

            outgoingStockSubQuery.Append("SELECT");
            outgoingStockSubQuery.Append("       T.[MasterCode1], ");
            outgoingStockSubQuery.AppendFormat(" SUM(T.[Value{0}]) as [OutgoingStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            outgoingStockSubQuery.Append("FROM");
            outgoingStockSubQuery.Append("       [TRAN2] T ");
            outgoingStockSubQuery.Append("WHERE");
            // This sum includes only negative values, so OutgoingStock is negative or NULL. The
            // main query therefore adds it rather than subtracting it.
            outgoingStockSubQuery.AppendFormat(" T.[Value{0}] < 0 AND ", (unitType == DSUnitType.Alt) ? 2 : 1);
            outgoingStockSubQuery.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);

            if (godownCode > 0)
            {
                outgoingStockSubQuery.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }

            outgoingStockSubQuery.AppendFormat(" (T.[Date] >= @startDate AND T.[Date] <= @endDate) ");
            outgoingStockSubQuery.Append("GROUP BY");
            outgoingStockSubQuery.Append("       T.[MasterCode1] ");

            StringBuilder mainQuery = new StringBuilder();

            mainQuery.Append("SELECT");
            mainQuery.Append("       M1.[Code] as [ItemCode], ");
            mainQuery.Append("       M1.[Name] as [ItemName], ");
            mainQuery.Append("       MU.[Name] as [UnitName], ");
            mainQuery.Append("       MG.[Name] as [GroupName], ");
            mainQuery.Append("       ( ");
            mainQuery.Append("          ISNULL(T4.[YearOpeningStock], 0.0) + ");
            mainQuery.Append("          ISNULL(T2.[YearRunningStock], 0.0)   ");
            mainQuery.Append("       ) as [OpeningStock], ");
            // IncomingStock and OutgoingStock are returned as is and are NULL for an item with no
            // movement in the range. Only the computed OpeningStock and ClosingStock use ISNULL.
            mainQuery.Append("       T2I.[IncomingStock], ");
            mainQuery.Append("       T2O.[OutgoingStock], ");
            mainQuery.Append("       ( ");
            mainQuery.Append("          ISNULL(T4.[YearOpeningStock], 0.0) + ");
            mainQuery.Append("          ISNULL(T2.[YearRunningStock], 0.0) +  ");
            mainQuery.Append("          ISNULL(T2I.[IncomingStock],   0.0) + ");
            mainQuery.Append("          ISNULL(T2O.[OutgoingStock],   0.0)   ");
            mainQuery.Append("       ) as [ClosingStock] ");
            mainQuery.Append("FROM");
            mainQuery.Append("       [Master1] M1 ");
            mainQuery.Append("INNER JOIN");
            mainQuery.Append("       [Master1] MU ");
            mainQuery.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            mainQuery.Append("INNER JOIN");
            mainQuery.Append("       [Master1] MG ");
            mainQuery.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            mainQuery.Append("LEFT JOIN");
            mainQuery.AppendFormat(" ({0}) T4 ", startingStockSubQuery);
            mainQuery.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            mainQuery.Append("LEFT JOIN");
            // This join uses alias T2 for the movement before the range. T2I and T2O are the
            // in-range subqueries, and each is grouped so an item appears once in it.
            mainQuery.AppendFormat(" ({0}) T2 ", yearRunningStockSubQuery);
            mainQuery.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            mainQuery.Append("LEFT JOIN");
            mainQuery.AppendFormat(" ({0}) T2I ", incomingStockSubQuery);
            mainQuery.Append("       ON T2I.[MasterCode1] = M1.[Code] ");
            mainQuery.Append("LEFT JOIN");
            mainQuery.AppendFormat(" ({0}) T2O ", outgoingStockSubQuery);
            mainQuery.Append("       ON T2O.[MasterCode1] = M1.[Code] ");
            mainQuery.Append("WHERE");
            mainQuery.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);

            // As in StockStatusReport, a null or empty list covers every item, and the B21 = 0
            // condition is always applied.
            if (itemCode != null && itemCode.Count > 0)
            {
                mainQuery.Append("       M1.[B21] = 0 AND ");
                mainQuery.AppendFormat(" M1.[Code] IN ({0}) ", String.Join(",", itemCode));
            }
            else
            {
                mainQuery.Append("       M1.[B21] = 0 ");
            }

            StringBuilder selectQuery = new StringBuilder();

            selectQuery.Append("SELECT");
            selectQuery.Append("       * ");
            selectQuery.Append("FROM");
            selectQuery.AppendFormat(" ({0}) as D ", mainQuery);
            // The filter and fallback work as in StockStatusReport, but here ClosingStock also
            // includes the in-range incoming and outgoing sums.
            selectQuery.Append("WHERE");

            if (stockQuantity == DSStockQuantity.GreaterThanZero)
            {
                selectQuery.Append("       [ClosingStock] > 0 ");
            }
            else if (stockQuantity == DSStockQuantity.EqualsToZero)
            {
                selectQuery.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == DSStockQuantity.LessThanToZero)
            {
                selectQuery.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                selectQuery.Append("       1 = 1 ");
            }

            selectQuery.Append("ORDER BY");
            selectQuery.Append("       [GroupName], [ItemName] ");

            return selectQuery.ToString();
        }

        public static string ItemLedgerReport(DSUnitType unitType)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT");
            sb.Append("       [Date], ");
            sb.Append("       [VchCode] as [Code] , ");
            sb.Append("       [VchType] as [Type], ");
            sb.Append("       [VchNo] as [Number], ");
            sb.AppendFormat(" [Value{0}]  as [Quantity], ", (unitType == DSUnitType.Alt) ? 2 : 1);
            sb.Append("       [Value3]  as [Amount] ");
            sb.Append("FROM");
            sb.Append("       [TRAN2] ");
            sb.Append("WHERE");
            sb.AppendFormat(" [RecType] = {0} AND ", (short)RecordType.Item);
            sb.Append("       [MasterCode2] = @godownCode AND ");
            sb.Append("       [MasterCode1] = @itemCode AND ");
            sb.Append("       ([Date] >= @startDate AND [Date] <= @endDate) ");
            sb.Append("ORDER BY");
            // The sort runs by date, then voucher type, number and code, then SrNo. This keeps the
            // lines of one voucher together and in SrNo order, even when several vouchers share a
            // date.
            sb.Append("       [Date], [VchType], [VchNo], [VchCode], [SrNo] ");

            return sb.ToString();
        }
    }
}
