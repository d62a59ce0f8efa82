/*
 * Builds the SQL command text for saving a sale return and for one stock status report. Every
 * method is static, touches no shared state and returns a string that the caller must run with its
 * own parameter values. The insert builders write a voucher across its tables: the Tran1 header;
 * Tran2 rows for bill sundries, accounts and items; and Tran3, GST summary, item description,
 * original sale, POS settlement, transport, billing and item serial rows. A version string picks
 * which column list some of them emit. UpdateAmountIntoFolio returns a format string the caller
 * must fill. StockStatusReport nests four SELECTs written with Access SQL functions (IIF, ISNULL,
 * DATEVALUE) and parenthesised joins.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Zalviria.Data.Store.Enumerations;


namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        public static String InsertSaleReturnIntoTran1(String version)
        {

            StringBuilder query1 = new StringBuilder();
            query1.Append("INSERT INTO [Tran1]( ");
            query1.Append("       [VchCode], "); //  long,
            query1.Append("       [VchNo], "); //  int,
            query1.Append("       [AutoVchNo], "); //  int,
            query1.Append("       [VchType], "); //  byte,
            query1.Append("       [VchSeriesCode], "); //  int,
            query1.Append("       [MasterCode1], "); //  long,
            query1.Append("       [MasterCode2], "); //  long,
            query1.Append("       [CM1], "); //  long,
            query1.Append("       [CM4], "); //  long,
            query1.Append("       [CM6], "); //  long,
            query1.Append("       [VchAmtBaseCur], "); //  decimal,
            query1.Append("       [VchSalePurcAmt], "); //  decimal,
            query1.Append("       [OrgVchAmtBaseCur], "); //  decimal,
            query1.Append("       [Stamp], "); //  byte,
            query1.Append("       [Status], "); //  byte,
            query1.Append("       [ApprovalStatus], "); //  byte,
            query1.Append("       [CreatedBy], "); //  long,
            query1.Append("       [CreationTime], "); //  DateTime,
            // [Date] lines up with @creationDate in the VALUES list, so the voucher date comes
            // from the parameter of that name.
            query1.Append("       [Date], "); //  DateTime,
            // The column list and the VALUES list each test the version on their own. Both tests
            // must stay identical, or the INSERT gets unequal column and value counts and fails.
            if (version == "17" || version == "18")
            {
                query1.Append("       [StockUpdationDate], "); //  DateTime,
                query1.Append("       [GSTRepBasis]) "); //  short
            }
            else
            {
                query1.Append("       [StockUpdationDate]) "); //  DateTime
            }
            query1.Append("VALUES(");
            query1.Append("       @vchCode, ");
            query1.Append("       @vchNo, ");
            query1.Append("       @autoVchNo, ");
            query1.Append("       @vchType, ");
            query1.Append("       @vchSeriesCode, ");
            query1.Append("       @masterCode1, ");
            query1.Append("       @masterCode2, ");
            query1.Append("       @cm1, ");
            query1.Append("       @cm4, ");
            query1.Append("       @cm6, ");
            query1.Append("       @vchAmtBaseCur, ");
            query1.Append("       @vchSalePurcAmt, ");
            query1.Append("       @orgVchAmtBaseCur, ");
            query1.Append("       @stamp, ");
            query1.Append("       @status, ");
            query1.Append("       @approvalStatus, ");
            query1.Append("       @createdBy, ");
            query1.Append("       @creationTime, ");
            query1.Append("       @creationDate, ");
            // Mirrors the version test on the column list, so GSTRepBasis and @gstReportBasis are
            // added or left out together.
            if (version == "17" || version == "18")
            {
                query1.Append("       @stockUpdationDate, ");
                query1.Append("       @gstReportBasis) ");
            }
            else //14,16
            {
                query1.Append("       @stockUpdationDate) ");
            }

            return query1.ToString();
        }

        public static String InsertSaleReturnBillSundryIntoTran2()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");  //  byte
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchNo], ");  //  int
            query.Append("       [VchType], ");  //  byte
            query.Append("       [VchSeriesCode], ");  //  int
            query.Append("       [MasterCode1], ");  //  long
            query.Append("       [SrNo], ");  //  long
            query.Append("       [Value1], ");  //  decimal
            query.Append("       [Value2], ");  //  decimal
            query.Append("       [Value3], ");//  decimal
            query.Append("       [Date]) "); //  DateTime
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

        /// <summary>
        /// Inserts an accounts row into Tran2. Unlike the bill sundry row it carries a single
        /// amount (Value1) plus a ShortNar text, and it has no version-dependent columns.
        /// </summary>
        public static String InsertSaleReturnAccountsEntryIntoTran2()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");  //  byte
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchNo], ");  //  int
            query.Append("       [VchType], ");  //  byte
            query.Append("       [VchSeriesCode], ");  //  int
            query.Append("       [MasterCode1], ");  //  long
            query.Append("       [SrNo], ");  //  long
            query.Append("       [Value1], ");  //  decimal
            query.Append("       [ShortNar], ");  //  string
            query.Append("       [Date]) "); //  DateTime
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
        /// Inserts one item row of the voucher into Tran2. It carries the item's values (Value1 to
        /// Value3), the D1 to D14 and D18 columns, the CM codes, C1, CFMode and ShortNar. For
        /// versions "17" and "18", D33 and D34 are placed between D14 and D18, both in the column
        /// list and in the VALUES list.
        /// </summary>
        public static String InsertSaleReturnVoucherIntoTran2(String version)
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [Tran2](");
            query.Append("       [RecType], ");  //  byte
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchNo], ");  //  int
            query.Append("       [VchType], ");  //  byte
            query.Append("       [VchSeriesCode], ");  //  int
            query.Append("       [MasterCode1], ");  //  long
            query.Append("       [MasterCode2], ");  //  long
            query.Append("       [SrNo], ");  //  long
            query.Append("       [Value1], ");  //  decimal
            query.Append("       [Value2], ");  //  decimal
            query.Append("       [Value3], ");  //  decimal
            query.Append("       [D1], ");  //  decimal
            query.Append("       [D2], ");  //  decimal
            query.Append("       [D3], ");  //  decimal
            query.Append("       [D4], ");  //  decimal
            query.Append("       [D5], ");  //  decimal
            query.Append("       [D6], ");  //  decimal
            query.Append("       [D7], ");  //  decimal
            query.Append("       [D8], ");  //  decimal
            query.Append("       [D9], ");  //  decimal
            query.Append("       [D10], ");  //  decimal
            query.Append("       [CM2], ");  //  long
            query.Append("       [CM3], ");  //  int
            query.Append("       [CM7], ");  //  long
            query.Append("       [C1], ");  //  string
            query.Append("       [D11], ");  //  decimal
            query.Append("       [D12], ");  //  decimal
            query.Append("       [D14], ");  //  decimal
            // Adds D33 and D34 only for versions "17" and "18". The matching test on the VALUES
            // side below must stay in step so the positions still line up with D18 and the columns
            // after it.
            if (version == "17" || version == "18")
            {
                query.Append("       [D33], ");  //  decimal
                query.Append("       [D34], ");  //  decimal
            }
            query.Append("       [D18], ");  //  decimal
            query.Append("       [CM1], ");  //  long
            query.Append("       [CM4], ");  //  long
            query.Append("       [CFMode], ");  //  byte
            query.Append("       [ShortNar], ");  //  string
            query.Append("       [Date]) "); //  DateTime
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
            // Same version test as on the column side. For versions "17" and "18" the caller must
            // also bind @d33 and @d34.
            if (version == "17" || version == "18")
            {
                query.Append("       @d33, ");
                query.Append("       @d34, ");
            }
            query.Append("       @d18, ");
            query.Append("       @cm1, ");
            query.Append("       @cm4, ");
            query.Append("       @cfMode, ");
            query.Append("       @shortNar, ");
            query.Append("       @creationDate) ");

            return query.ToString();
        }

        public static String InsertSaleReturnIntoTran3()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [Tran3](");
            query.Append("       [RefCode], ");  //  long
            query.Append("       [Method], ");  //  byte
            query.Append("       [Type], ");  //  byte
            query.Append("       [No], ");  //  int
            query.Append("       [Value1], ");  //  decimal
            query.Append("       [RecType], ");  //  byte
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchType], ");  //  byte
            query.Append("       [MasterCode1], ");  //  long
            query.Append("       [MasterCode2], ");  //  long
            query.Append("       [RefGrp], ");  //  long
            query.Append("       [SrNo], ");  //  long
            query.Append("       [Date], ");  //  DateTime
            query.Append("       [DueDate], ");  //  DateTime
            query.Append("       [Status], ");  //  byte
            query.Append("       [ItemSrNo], ");  //  long
            query.Append("       [MfgDate], ");  //  DateTime
            query.Append("       [CM1]) ");  //  long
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
            // Bound as @date, unlike the @creationDate used for [Date] in the other voucher
            // inserts.
            query.Append("       @date, ");
            query.Append("       @dueDate, ");
            query.Append("       @status, ");
            query.Append("       @itemSrNo, ");
            query.Append("       @mfgDate, ");
            query.Append("       @cm1) ");

            return query.ToString();
        }

        /// <summary>
        /// Inserts one GST summary row per item into VchGSTSumItemWise. The row carries the
        /// original voucher number and date, party and business state codes with their TIN digits,
        /// HSN code, two tax rates and amounts, location and zero-tax types, and main and alternate
        /// quantities. The column list is fixed and does not depend on version.
        /// </summary>
        public static String InsertSaleReturnIntoVchGSTSumItemWise()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [VchGSTSumItemWise](");
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchType], ");  //  byte
            query.Append("       [VchSeriesCode], ");  //  int
            query.Append("       [VchNo], ");  //  int
            query.Append("       [OrgVchNo], ");  //  int
            query.Append("       [OrgVchDate], ");  //  DateTime
            query.Append("       [ItemCode], ");  //  long
            query.Append("       [ItemSrNo], ");  //  long
            query.Append("       [PartyCode], ");  //  long
            query.Append("       [TaxCatCode], ");  //  long
            query.Append("       [STPTCode], ");  //  long
            query.Append("       [HSNCode], ");  //  string
            query.Append("       [SENo], ");  //  long
            query.Append("       [PartyStateTinDigit], ");  //  byte
            query.Append("       [PartyStateCode], ");  //  int
            query.Append("       [BDStateTinDigit], ");  //  byte
            query.Append("       [BDStateCode], ");  //  int
            query.Append("       [TaxableAmt], ");  //  decimal
            query.Append("       [TaxRate], ");  //  decimal
            query.Append("       [TaxRate1], ");  //  decimal
            query.Append("       [TaxAmt], ");  //  decimal
            query.Append("       [TaxAmt1], ");  //  decimal
            query.Append("       [LocType], ");  //  byte
            query.Append("       [ZeroTaxType], ");  //  byte
            query.Append("       [ActualSaleAmt], ");  //  decimal
            query.Append("       [ItemMainQty], ");  //  decimal
            query.Append("       [ItemAltQty]) ");  //  decimal
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @vchNo, ");
            // @orgVchNo and @orgVchDate refer to the original voucher and are separate from @vchNo
            // of the return voucher.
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

        public static String InsertSaleReturnIntoItemDesc()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [ItemDesc](");
            query.Append("       [VchCode], ");  //  long
            query.Append("       [SrNo], ");  //  long
            query.Append("       [Desc1], ");  //  string
            query.Append("       [Desc2], ");  //  string
            query.Append("       [Desc3]) ");  //  string
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @itemSerialNo, ");
            query.Append("       @desc1, ");
            query.Append("       @desc2, ");
            query.Append("       @desc3) ");

            return query.ToString();
        }

        public static String InsertSaleReturnIntoORGSalePurc(String version)
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [ORGSALEPURC](");
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchNo], ");  //  int
            query.Append("       [VchDate], ");  //  DateTime
            query.Append("       [TaxableAmt], ");  //  decimal
            query.Append("       [TaxAmt], ");  //  decimal
            // Decides, together with the matching test on the VALUES side, whether the trailing
            // TaxAmt1 and SchgAmt pair is emitted.
            if (version == "17" || version == "18")
            {
                query.Append("       [RegType], ");  //  short
                query.Append("       [TaxAmt1], ");  //  decimal
                query.Append("       [SchgAmt]) ");  //  decimal
            }
            else //14, 16
            {
                query.Append("       [RegType]) ");  //  short
            }
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchDate, ");
            query.Append("       @taxableAmt, ");
            query.Append("       @taxAmt, ");
            if (version == "17" || version == "18")
            {
                query.Append("       @regType, ");
                query.Append("       @taxAmt1, ");
                query.Append("       @schgAmt) ");
            }
            else //14, 16
            {
                query.Append("       @regType) ");
            }

            return query.ToString();
        }

        public static String UpdateAmountIntoFolio()
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE [Folio1] SET");
            // Adds @value to the stored amount instead of overwriting it. Running the same update
            // twice therefore adds the value twice.
            query.Append("       [D{0}] = [D{0}] + @value ");
            query.Append("WHERE");
            // An empty code list would give IN (), which is not valid SQL, so the caller needs at
            // least one code.
            query.Append(" MasterCode IN ({1}) ");

            return query.ToString();
        }

        /// <summary>
        /// Inserts POS settlement amounts and narrations into POSDet. This method tests only for
        /// the exact string "14", unlike the "17"/"18" test used elsewhere. "14" stops at CCNarr3,
        /// while "16", "17", "18" and any other value also write the cash, card and cheque account
        /// code columns.
        /// </summary>
        public static String InsertSettlementDetailsIntoPostDet(String version)
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [POSDet](");
            query.Append("    [VchCode], ");  //  long
            query.Append("    [CashAmt], ");  //  decimal
            query.Append("    [CashRecdAmt], ");  //  decimal
            query.Append("    [ChequeAmt], ");  //  decimal
            query.Append("    [CCAmt1] , ");  //  decimal
            query.Append("    [CCAmt2] , ");  //  decimal
            query.Append("    [CCAmt3] , ");  //  decimal
            query.Append("    [CashNarr] , ");  //  string
            query.Append("    [ChequeNarr] , ");  //  string
            query.Append("    [CCNarr1] , ");  //  string
            query.Append("    [CCNarr2] , ");  //  string
            // Only the exact string "14" takes the short form, so a null or unknown version gets
            // the longer column list with the five account codes.
            if (version == "14")
            {
                query.Append("    [CCNarr3] ) ");  //  string
            }
            else
            {
                query.Append("    [CCNarr3] , ");  //  string
                query.Append("    [CashAccCode] , ");  //  long
                query.Append("    [CCAccCode1] , ");  //  long
                query.Append("    [CCAccCode2] , ");  //  long
                query.Append("    [CCAccCode3] , ");  //  long
                query.Append("    [ChequeAccCode]) ");  //  long
            }

            query.Append("VALUES(");
            query.Append("    @vchCode, ");
            query.Append("    @cashAmt, ");
            query.Append("    @cashRecdAmt, ");
            query.Append("    @chequeAmt, ");
            query.Append("    @cCAmt1, ");
            query.Append("    @cCAmt2, ");
            query.Append("    @cCAmt3, ");
            query.Append("    @cashNarr, ");
            query.Append("    @chequeNarr, ");
            query.Append("    @cCNarr1, ");
            query.Append("    @cCNarr2, ");
            // Must branch exactly like the column-side test above, or the CCNarr3 line ends with a
            // comma in one list and a parenthesis in the other.
            if (version == "14")
            {
                query.Append("    @cCNarr3) ");
            }
            else
            {
                query.Append("    @cCNarr3, ");
                query.Append("    @cashAccCode, ");
                query.Append("    @cCAccCode1, ");
                query.Append("    @cCAccCode2, ");
                query.Append("    @cCAccCode3, ");
                query.Append("    @chequeAccCode) ");
            }

            return query.ToString();
        }

        public static String InsertNarrationAndTransportDetailsIntoVchOtherInfo()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [VchOtherInfo]( ");
            query.Append("       [VchCode], "); //  long,
            query.Append("       [Narration1], "); //  string,
            query.Append("       [GrDate], "); //  DateTime,
            query.Append("       [GrNo], "); //  string,
            query.Append("       [Transport], "); //  string,
            query.Append("       [Station], "); //  string,
            query.Append("       [VehicleNo]) "); //  string
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @narration, ");
            query.Append("       @date, ");
            query.Append("       @grNo, ");
            query.Append("       @transport, ");
            query.Append("       @station, ");
            query.Append("       @vechileNo) ");

            return query.ToString();
        }

        public static String InsertBillingDetailsIntoBillingDet(String version)
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [BillingDet]( ");
            query.Append("       [VchCode], "); //  long,
            query.Append("       [PartyName], "); //  string,
            query.Append("       [Address1], "); //  string,
            query.Append("       [Address2], "); //  string,
            query.Append("       [Address3], "); //  string,
            query.Append("       [Address4], "); //  string,
            query.Append("       [MobileNo], "); //  string,
            query.Append("       [Email], "); //  string
            // There are three branches here, and the VALUES side repeats the same three. Adding a
            // version means changing both sides the same way.
            if(version == "14")
            {
                query.Append("       [STNo]) "); //  string
            }
            else if (version == "16")
            {
                query.Append("       [ITPAN], "); //  string
                query.Append("       [STNo]) "); //  string
            }
            else
            {
                query.Append("       [ITPAN], "); //  string
                query.Append("       [StateCode], "); //  string
                query.Append("       [TypeOfDealer], "); //  string
                query.Append("       [GSTNo]) "); //  string
            }
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @partyName, ");
            query.Append("       @address1, ");
            query.Append("       @address2, ");
            query.Append("       @address3, ");
            query.Append("       @address4, ");
            query.Append("       @mobileNo, ");
            query.Append("       @email, ");
            if (version == "14")
            {
                // For "14" the @GSTNo value goes into the STNo column, because that is the last
                // column listed in this branch.
                query.Append("       @GSTNo) ");
            }
            else if (version == "16")
            {
                query.Append("       @ITPAN, ");
                query.Append("       @GSTNo) ");
            }
            else
            {
                query.Append("       @ITPAN, ");
                query.Append("       @stateCode, ");
                query.Append("       @typeOfDealer, ");
                query.Append("       @GSTNo) ");
            }

            return query.ToString();
        }

        /// <summary>
        /// Inserts one serial-number row for an item line into itemSerialNo. The row is keyed by
        /// voucher code, type and number, the voucher item serial VchItemSN and the grid serial
        /// GridSN. It also takes an item code, MCCode, the serial text, an auto serial number,
        /// value and D columns, MonthVal and ten C text columns. It has no version branches.
        /// </summary>
        public static String InsertVoucherIntoItemSerialNo()
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [itemSerialNo](");
            query.Append("       [VchCode], ");  //  long
            query.Append("       [VchType], ");  //  byte
            query.Append("       [VchNo], ");  //  int
            query.Append("       [VchItemSN], ");  //  long
            query.Append("       [Date], ");  //  DateTime
            query.Append("       [ItemCode], ");  //  long
            query.Append("       [MCCode], ");  //  long
            query.Append("       [GridSN], ");  //  long
            query.Append("       [SerialNo], ");  //  string
            query.Append("       [AutoSrNo], ");  //  long
            query.Append("       [Value1], ");  //  decimal
            query.Append("       [Value2], ");  //  decimal
            query.Append("       [D1], ");  //  decimal
            query.Append("       [D2], ");  //  decimal
            query.Append("       [D3], ");  //  decimal
            query.Append("       [D4], ");  //  decimal
            query.Append("       [MonthVal], ");  //  int
            query.Append("       [C1], ");  //  string
            query.Append("       [C2], ");  //  string
            query.Append("       [C3], ");  //  string
            query.Append("       [C4], ");  //  string
            query.Append("       [C5], ");  //  string
            query.Append("       [C6], ");  //  string
            query.Append("       [C7], ");  //  string
            query.Append("       [C8], ");  //  string
            query.Append("       [C9], ");  //  string
            query.Append("       [C10]) ");  //  string
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @vchType, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchItemSN, ");
            query.Append("       @date, ");
            query.Append("       @itemCode, ");
            query.Append("       @mcCode, ");
            query.Append("       @gridSN, ");
            query.Append("       @serialNo, ");
            query.Append("       @autoSrNo, ");
            query.Append("       @value1, ");
            query.Append("       @value2, ");
            query.Append("       @d1, ");
            query.Append("       @d2, ");
            query.Append("       @d3, ");
            query.Append("       @d4, ");
            query.Append("       @monthVal, ");
            query.Append("       @c1, ");
            query.Append("       @c2, ");
            query.Append("       @c3, ");
            query.Append("       @c4, ");
            query.Append("       @c5, ");
            query.Append("       @c6, ");
            query.Append("       @c7, ");
            query.Append("       @c8, ");
            query.Append("       @c9, ");
            query.Append("       @c10) ");

            return query.ToString();
        }

        public static String StockStatusReport(IList<long> itemCode, long godownCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            //Stock Opening
            StringBuilder query1 = new StringBuilder();
            query1.Append("SELECT");
            query1.Append("       T.[MasterCode1], ");
            // DSUnitType.Alt picks column 2 and any other unit type picks column 1. The same
            // choice is made for the Tran2 value column and the unit master link below, so the
            // quantities and the unit name agree. For example, Alt gives SUM(T.[D2]),
            // SUM(T.[Value2]) and MU joined on M1.[CM2].
            query1.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            query1.Append("FROM");
            query1.Append("       [Tran4] T ");
            // A godown code of zero or less means no godown filter, so opening stock is summed
            // across every godown.
            if (godownCode > 0)
            {
                query1.Append("WHERE");
                // The godown code is a long written straight into the SQL text, not bound as a
                // parameter. Without this branch, FROM runs directly into GROUP BY.
                query1.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
            }
            query1.Append("GROUP BY");
            query1.Append("       T.[MasterCode1] ");

            //Stock Book Transactions
            StringBuilder query2 = new StringBuilder();
            query2.Append("SELECT");
            query2.Append("       T.[MasterCode1], ");
            query2.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            query2.Append("FROM");
            query2.Append("       [TRAN2] T ");
            query2.Append("WHERE");
            // The RecordType enum is cast to its number, so the SQL compares RecType against that
            // numeric value.
            query2.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.StockBook);
            // Each optional condition ends in AND, so the date test that follows always closes the
            // WHERE clause cleanly.
            if (godownCode > 0)
            {
                query2.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
            }
            // Rows dated on the status date itself are included because the test uses <=. The
            // opening stock in query1 has no date limit.
            query2.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            query2.Append("GROUP BY");
            query2.Append("       T.[MasterCode1] ");

            //Stock Status Details
            StringBuilder query3 = new StringBuilder();
            query3.Append("SELECT");
            query3.Append("       M1.[Code] as [ItemCode], ");
            query3.Append("       M1.[Name] as [ItemName], ");
            query3.Append("       MU.[Name] as [UnitName], ");
            query3.Append("       MG.[Name] as [GroupName], ");
            query3.Append("       T4.[OpeningStock], ");
            // ClosingStock is opening plus running stock. Each side is turned to 0.0 when the left
            // join finds no row. For example, an opening of 10 with no Tran2 movements gives 10 +
            // 0 = 10, and an item with neither gives 0. The OpeningStock column itself is returned
            // unchanged, so it can still be null.
            query3.Append("       ( ");
            query3.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            query3.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            query3.Append("       ) as [ClosingStock] ");
            query3.Append("FROM");
            // Access needs each join after the first wrapped in parentheses. The three opening
            // parentheses here are closed after the MU join, after the MG join and after the T4
            // join, which leaves the T2 join outermost.
            query3.Append(" ((( ");
            query3.Append("       [Master1] M1 ");
            query3.Append("INNER JOIN");
            query3.Append("       [Master1] MU ");
            // These are inner joins, so an item whose unit code or parent group code has no
            // Master1 row is left out of the report entirely.
            query3.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", (unitType == DSUnitType.Alt) ? 2 : 1);
            query3.Append(" ) ");
            query3.Append("INNER JOIN");
            query3.Append("       [Master1] MG ");
            query3.Append("       ON MG.[Code] = M1.[ParentGrp] ");
            query3.Append(" ) ");
            query3.Append("LEFT JOIN");
            // The opening-stock SELECT is embedded as a derived table aliased T4. Because it is
            // passed as a format argument rather than as the format string, any braces in its text
            // are not treated as placeholders.
            query3.AppendFormat(" ({0}) T4 ", query1);
            query3.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            query3.Append(" ) ");
            query3.Append("LEFT JOIN");
            query3.AppendFormat(" ({0}) T2 ", query2);
            query3.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            query3.Append("WHERE");
            // Keeps only item masters. The B21 = 0 condition is applied in both branches below, so
            // it holds whether or not an item list is given.
            query3.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            // A null or empty item list reports every item. Otherwise the codes are joined into
            // the SQL text; for example, [5, 9] gives M1.[Code] IN (5,9).
            if (itemCode != null && itemCode.Count > 0)
            {
                query3.Append("       M1.[B21] = 0 AND ");
                query3.AppendFormat(" M1.[Code] IN ({0}) ", String.Join(",", itemCode));
            }
            else
            {
                query3.Append("       M1.[B21] = 0 ");
            }

            // Wrapping query3 as the derived table D lets the outer WHERE and ORDER BY refer to
            // the ClosingStock, GroupName and ItemName aliases by name.
            StringBuilder query4 = new StringBuilder();
            query4.Append("SELECT");
            query4.Append("       * ");
            query4.Append("FROM");
            query4.AppendFormat(" ({0}) as D ", query3);
            query4.Append("WHERE");
            // Picks the closing-stock filter from stockQuantity: greater than, equal to or less
            // than zero.
            if (stockQuantity == DSStockQuantity.GreaterThanZero)
            {
                query4.Append("       [ClosingStock] > 0 ");
            }
            else if (stockQuantity == DSStockQuantity.EqualsToZero)
            {
                query4.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == DSStockQuantity.LessThanToZero)
            {
                query4.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                // For any other stockQuantity value this always-true condition keeps the WHERE
                // clause valid and returns every row.
                query4.Append("       1 = 1 ");
            }
            query4.Append("ORDER BY");
            // Rows are grouped by stock group, then sorted by item name within each group.
            query4.Append("       [GroupName], [ItemName] ");

            return query4.ToString();
        }
    }
}
