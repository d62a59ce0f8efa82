/*
 * Builds parameterized SQL INSERT statements for sale orders, purchase orders and purchase
 * vouchers, one static method per target table: Tran1, Tran2, Tran3, ItemDesc, ItemParamDet and
 * VchGSTSumItemWise. Each method appends bracketed column names and then matching @-placeholders
 * to a fresh StringBuilder, and returns the text without running it; callers bind the values and
 * execute the command. Several methods take a version string and add columns only for certain
 * values ("16", "17" or "18"), so the column list and the VALUES list must always grow together.
 * The methods share no state and can be called in any order.
 */
using System;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {

        /// <summary>
        /// Returns the header-row insert for a sale order: 18 columns, each paired by position with
        /// an @-placeholder in the VALUES list. It takes no version argument, so every caller gets
        /// the same text. If the executing command binds parameters by position rather than by
        /// name, values must be added in the column order written here.
        /// </summary>
        public static string InsertSaleOrderIntoTran1()
        {
            // A new builder per call keeps the method free of shared state; nothing is cached
            // between calls.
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
            sqlQuery.Append("       [CM4], ");
            // VchAmtBaseCur and OrgVchAmtBaseCur are separate columns with separate placeholders;
            // nothing here derives one from the other, so the caller supplies both.
            sqlQuery.Append("       [VchAmtBaseCur], ");
            sqlQuery.Append("       [OrgVchAmtBaseCur], ");
            sqlQuery.Append("       [Stamp], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            // The Date column is fed by @creationDate, not by a placeholder named @date, so
            // callers must bind that name; the Tran1 and Tran2 inserts below use the same
            // placeholder for their Date column.
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [StockUpdationDate]) ");
            // From here each placeholder must line up with the column at the same position above;
            // for example the tenth column, VchAmtBaseCur, takes the tenth placeholder,
            // @vchAmtBaseCur.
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
            sqlQuery.Append("       @creationDate, ");
            sqlQuery.Append("       @stockUpdationDate) ");
            // The text ends with a closing parenthesis and a space and carries no statement
            // terminator.
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the line-item insert for a sale order. With version "17" or "18" it lists 36
        /// columns; with any other value it lists 34, and that includes null or a string such as
        /// "17.0" that is not an exact match. The == test is an ordinal, case-sensitive string
        /// comparison, so the caller must pass the version exactly as written in these checks.
        /// </summary>
        public static string InsertSaleOrderIntoTran2(string version)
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
            // D33 and D34 go in between D14 and D18 only for these two versions; both fragments
            // end with a comma because D18 always follows.
            if (version == "17" || version=="18")
            {
                sqlQuery.Append("       [D33], ");
                sqlQuery.Append("       [D34], ");
            }
            // D18 and the columns after it are appended on every path, so the column list ends
            // with [Date] and its closing parenthesis whichever branch ran.
            sqlQuery.Append("       [D18], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            sqlQuery.Append("       [CFMode], ");
            sqlQuery.Append("       [ShortNar], ");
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
            // This test must stay identical to the one on the column side; if only one list gains
            // the @d33 and @d34 entries, the counts differ (36 against 34) and the insert fails.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d33, ");
                sqlQuery.Append("       @d34, ");
            }
            sqlQuery.Append("       @d18, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @cfMode, ");
            sqlQuery.Append("       @shortNar, ");
            // As in the header insert, the Date column receives @creationDate.
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the Tran3 insert for a sale order: 22 columns and no version branch. Its text is
        /// identical to that of InsertPurchaseOrderIntoTran3, so a change made to one is not
        /// carried over to the other.
        /// </summary>
        public static string InsertSaleOrderIntoTran3()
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
            // Unlike the Tran1 and Tran2 inserts, Date is bound here to its own @date placeholder,
            // and DueDate and MfgDate also have placeholders of their own.
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [DueDate], ");
            sqlQuery.Append("       [No], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [Type], ");
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [Value3], ");
            sqlQuery.Append("       [Balance1], ");
            // ItemSrNo and SrNo are separate columns bound from separate placeholders, @itemSrNo
            // and @srNo, so both must be supplied.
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

        /// <summary>
        /// Returns the ItemDesc insert for a sale order: five columns and no version branch. The
        /// text is the same as that of the purchase-order and purchase ItemDesc inserts.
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
            // The SrNo column is filled from @itemSerialNo, the same placeholder name the
            // ItemParamDet inserts use for VchItemSN, so callers can bind one value under one name
            // in both statements.
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @desc1, ");
            sqlQuery.Append("       @desc2, ");
            sqlQuery.Append("       @desc3) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the ItemParamDet insert for a sale order. The tail of both lists depends on
        /// version: "16", "17" and "18" all give D6 through D9, for 25 columns, while any other
        /// value, null included, gives only D6, for 22. The "16" branch appends the same text as
        /// the "17"/"18" branch but is a separate branch, so a change meant for all three versions
        /// must be made in both.
        /// </summary>
        public static string InsertIntoItemParamDet(string version)
        {
            StringBuilder sqlQuery = new StringBuilder();
            sqlQuery.Append("INSERT INTO [ItemParamDet](");
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [MCCode], ");
            sqlQuery.Append("       [RecType], ");
            // VchItemSN takes @itemSerialNo while SrNo below takes @serialNo; the two names differ
            // and both must be bound.
            sqlQuery.Append("       [VchItemSN], ");
            sqlQuery.Append("       [ItemCode], ");
            sqlQuery.Append("       [SrNo], ");
            // C1 to C3 take @p1Value, @p2Value and @p3Value, and C6 to C8 take @p1Alias, @p2Alias
            // and @p3Alias, in that order.
            sqlQuery.Append("       [C1], ");
            sqlQuery.Append("       [C2], ");
            sqlQuery.Append("       [C3], ");
            sqlQuery.Append("       [C6], ");
            sqlQuery.Append("       [C7], ");
            sqlQuery.Append("       [C8], ");
            // CM1 is filled from @partyCode; the purchase-order version of this insert has neither
            // the column nor the placeholder.
            sqlQuery.Append("       [CM1], ");
            // Value1 and Value2 take @quantity and @altQuantity, D1 and D2 take @price and
            // @altPrice, and D5 takes @amount; D3 and D4 are not written by this statement.
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [D1], ");
            sqlQuery.Append("       [D2], ");
            sqlQuery.Append("       [D5], ");

            // Each branch appends the closing parenthesis itself, which is why [D5] ends with a
            // comma; every branch must close the list exactly once.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D6], ");
                sqlQuery.Append("       [D7], ");
                sqlQuery.Append("       [D8], ");
                sqlQuery.Append("       [D9]) ");
            }
            else if (version == "16")
            {
                sqlQuery.Append("       [D6], ");
                sqlQuery.Append("       [D7], ");
                sqlQuery.Append("       [D8], ");
                sqlQuery.Append("       [D9]) ");
            }
            else
            {
                // Any version other than "16", "17" or "18" stops the column list at D6.
                sqlQuery.Append("       [D6]) ");
            }
            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @date, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @mcCode, ");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @itemCode, ");
            sqlQuery.Append("       @serialNo, ");
            sqlQuery.Append("       @p1Value, ");
            sqlQuery.Append("       @p2Value, ");
            sqlQuery.Append("       @p3Value, ");
            sqlQuery.Append("       @p1Alias, ");
            sqlQuery.Append("       @p2Alias, ");
            sqlQuery.Append("       @p3Alias, ");
            sqlQuery.Append("       @partyCode, ");
            sqlQuery.Append("       @quantity, ");
            sqlQuery.Append("       @altQuantity, ");
            sqlQuery.Append("       @price, ");
            sqlQuery.Append("       @altPrice, ");
            sqlQuery.Append("       @amount, ");
            // Must mirror the branch on the column side; for version "16" both lists hold 25
            // entries, and for a value such as "15" or null both hold 22.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d6, ");
                sqlQuery.Append("       @d7, ");
                sqlQuery.Append("       @d8, ");
                sqlQuery.Append("       @d9) ");
            }
            else if (version == "16")
            {
                sqlQuery.Append("       @d6, ");
                sqlQuery.Append("       @d7, ");
                sqlQuery.Append("       @d8, ");
                sqlQuery.Append("       @d9) ");
            }
            else
            {
                // In the fallback @d6 closes the VALUES list, matching the single [D6] column.
                sqlQuery.Append("       @d6) ");
            }

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the header insert for a purchase order: 17 columns and no version branch.
        /// Compared with the sale-order header it has no CM4 column and lists ApprovalStatus before
        /// Status. The placeholders follow the same swapped order, so a caller that binds by
        /// position must add them in this order, not the sale-order one.
        /// </summary>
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
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            // Date again receives @creationDate rather than a separate date placeholder.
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
            sqlQuery.Append("       @approvalStatus, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @createdBy, ");
            sqlQuery.Append("       @creationTime, ");
            sqlQuery.Append("       @creationDate, ");
            sqlQuery.Append("       @stockUpdationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the purchase-order line insert. For a given version its text is identical to
        /// that of InsertSaleOrderIntoTran2: 36 columns for "17" or "18" and 34 otherwise.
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
            // D33 and D34 are added only for "17" and "18" and sit between D14 and D18, as in the
            // sale-order line insert.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D33], ");
                sqlQuery.Append("       [D34], ");
            }
            sqlQuery.Append("       [D18], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            sqlQuery.Append("       [CFMode], ");
            sqlQuery.Append("       [ShortNar], ");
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
            // Kept in step with the column-side test so both lists have the same length for every
            // version value.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d33, ");
                sqlQuery.Append("       @d34, ");
            }
            sqlQuery.Append("       @d18, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @cfMode, ");
            sqlQuery.Append("       @shortNar, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the purchase-order Tran3 insert; its text matches that of
        /// InsertSaleOrderIntoTran3, with 22 columns and no version branch.
        /// </summary>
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

        public static string InsertPurchaseOrderIntoItemParamDet(string version)
        {
            StringBuilder sqlQuery= new StringBuilder();
            sqlQuery.Append("INSERT INTO [ItemParamDet](");
            sqlQuery.Append("       [Date], ");
            sqlQuery.Append("       [VchType], ");
            sqlQuery.Append("       [VchCode], ");
            sqlQuery.Append("       [VchNo], ");
            sqlQuery.Append("       [MCCode], ");
            sqlQuery.Append("       [RecType], ");
            sqlQuery.Append("       [VchItemSN], ");
            sqlQuery.Append("       [ItemCode], ");
            sqlQuery.Append("       [SrNo], ");
            sqlQuery.Append("       [C1], ");
            sqlQuery.Append("       [C2], ");
            sqlQuery.Append("       [C3], ");
            sqlQuery.Append("       [C6], ");
            sqlQuery.Append("       [C7], ");
            sqlQuery.Append("       [C8], ");
            // Without CM1, Value1 follows C8 directly and @quantity follows @p3Alias; a
            // position-bound caller built for the sale-order version would be one slot off from
            // here on.
            sqlQuery.Append("       [Value1], ");
            sqlQuery.Append("       [Value2], ");
            sqlQuery.Append("       [D1], ");
            sqlQuery.Append("       [D2], ");
            sqlQuery.Append("       [D5], ");

            // Same three-way tail as the sale-order version: the "16" branch and the "17"/"18"
            // branch append identical columns, and the fallback adds only D6.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D6], ");
                sqlQuery.Append("       [D7], ");
                sqlQuery.Append("       [D8], ");
                sqlQuery.Append("       [D9]) ");
            }
            else if (version == "16")
            {
                sqlQuery.Append("       [D6], ");
                sqlQuery.Append("       [D7], ");
                sqlQuery.Append("       [D8], ");
                sqlQuery.Append("       [D9]) ");
            }
            else
            {
                sqlQuery.Append("       [D6]) ");
            }

            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @date, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @mcCode, ");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @itemSerialNo, ");
            sqlQuery.Append("       @itemCode, ");
            sqlQuery.Append("       @serialNo, ");
            sqlQuery.Append("       @p1Value, ");
            sqlQuery.Append("       @p2Value, ");
            sqlQuery.Append("       @p3Value, ");
            sqlQuery.Append("       @p1Alias, ");
            sqlQuery.Append("       @p2Alias, ");
            sqlQuery.Append("       @p3Alias, ");
            sqlQuery.Append("       @quantity, ");
            sqlQuery.Append("       @altQuantity, ");
            sqlQuery.Append("       @price, ");
            sqlQuery.Append("       @altPrice, ");
            sqlQuery.Append("       @amount, ");
            // Mirrors the column-side branch; changing one without the other gives a count
            // mismatch, such as 24 columns against 21 values.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d6, ");
                sqlQuery.Append("       @d7, ");
                sqlQuery.Append("       @d8, ");
                sqlQuery.Append("       @d9) ");
            }
            else if (version == "16")
            {
                sqlQuery.Append("       @d6, ");
                sqlQuery.Append("       @d7, ");
                sqlQuery.Append("       @d8, ");
                sqlQuery.Append("       @d9) ");
            }
            else
            {
                sqlQuery.Append("       @d6) ");
            }
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the purchase header insert. It adds CM6 and VchSalePurcAmt to the purchase-order
        /// columns, and for "17" or "18" a final GSTRepBasis column, giving 20 columns for those
        /// versions and 19 for any other value.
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
            // VchSalePurcAmt sits between VchAmtBaseCur and OrgVchAmtBaseCur, so a position-bound
            // caller must put its value in that slot.
            sqlQuery.Append("       [VchSalePurcAmt], ");
            sqlQuery.Append("       [OrgVchAmtBaseCur], ");
            sqlQuery.Append("       [Stamp], ");
            sqlQuery.Append("       [ApprovalStatus], ");
            sqlQuery.Append("       [Status], ");
            sqlQuery.Append("       [CreatedBy], ");
            sqlQuery.Append("       [CreationTime], ");
            sqlQuery.Append("       [Date], ");
            // For "17" and "18", StockUpdationDate takes a comma and GSTRepBasis closes the list;
            // otherwise StockUpdationDate closes it.
            if (version == "17" || version=="18")
            {
                sqlQuery.Append("       [StockUpdationDate], ");
                sqlQuery.Append("       [GSTRepBasis]) ");
            }
            else
            {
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
            sqlQuery.Append("       @approvalStatus, ");
            sqlQuery.Append("       @status, ");
            sqlQuery.Append("       @createdBy, ");
            sqlQuery.Append("       @creationTime, ");
            // The Date column takes @creationDate, as in the order headers.
            sqlQuery.Append("       @creationDate, ");
            // The GSTRepBasis placeholder is named @gstReportBasis, so callers must bind that
            // exact name, and only when the version is "17" or "18".
            if (version == "17" || version=="18")
            {
                sqlQuery.Append("       @stockUpdationDate, ");
                sqlQuery.Append("       @gstReportBasis) ");
            }
            else
            {
                sqlQuery.Append("       @stockUpdationDate) ");
            }
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns a Tran2 insert for a purchase bill-sundry row: 13 columns, no version branch and
        /// no MasterCode2.
        /// </summary>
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
            // CM1 and CM2 come right after MasterCode1 here, while the item-line Tran2 inserts put
            // CM2 after D10 and CM1 near the end; the placeholders follow this method's own column
            // order.
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM2], ");
            sqlQuery.Append("       [SrNo], ");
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
        /// Returns a ten-column Tran2 insert for a purchase accounts entry: besides the voucher
        /// keys it writes one master code, a serial number, a single value, a short narration and
        /// the date.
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
            sqlQuery.Append("       [ShortNar], ");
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
            // ShortNar is the only text column this statement writes; Date is again bound from
            // @creationDate.
            sqlQuery.Append("       @shortNar, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the purchase line insert. It is the order-line Tran2 insert with one more
        /// column, PriceCategory, after MasterCode2, so it lists 37 columns for "17" or "18" and 35
        /// otherwise.
        /// </summary>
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
            // D33 and D34 are added only for "17" and "18", between D14 and D18, as in the
            // order-line inserts.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       [D33], ");
                sqlQuery.Append("       [D34], ");
            }
            sqlQuery.Append("       [D18], ");
            sqlQuery.Append("       [CM1], ");
            sqlQuery.Append("       [CM4], ");
            sqlQuery.Append("       [CFMode], ");
            sqlQuery.Append("       [ShortNar], ");
            sqlQuery.Append("       [Date]) ");
            sqlQuery.Append("VALUES(");
            sqlQuery.Append("       @recType, ");
            sqlQuery.Append("       @vchCode, ");
            sqlQuery.Append("       @vchNo, ");
            sqlQuery.Append("       @vchType, ");
            sqlQuery.Append("       @vchSeriesCode, ");
            sqlQuery.Append("       @masterCode1, ");
            sqlQuery.Append("       @masterCode2, ");
            // This placeholder is spelled @PriceCategory with a capital P, while the others begin
            // in lower case; callers must bind it with this exact spelling.
            sqlQuery.Append("       @PriceCategory, ");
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
            // Must match the column-side test, so both sides hold 37 entries for "17" or "18" and
            // 35 for anything else.
            if (version == "17" || version == "18")
            {
                sqlQuery.Append("       @d33, ");
                sqlQuery.Append("       @d34, ");
            }
            sqlQuery.Append("       @d18, ");
            sqlQuery.Append("       @cm1, ");
            sqlQuery.Append("       @cm4, ");
            sqlQuery.Append("       @cfMode, ");
            sqlQuery.Append("       @shortNar, ");
            sqlQuery.Append("       @creationDate) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the purchase Tran3 insert: 18 columns and no version branch. It leaves out the
        /// Value2, Value3, Balance1 and NewRefAmount columns found in the order Tran3 inserts, and
        /// puts Method, Type, No and Value1 near the front. The placeholders follow this order
        /// exactly.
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
            sqlQuery.Append("       @cm1) ");
            return sqlQuery.ToString();
        }

        /// <summary>
        /// Returns the per-item GST summary insert for a purchase: 25 columns, each paired with a
        /// placeholder named after its column in lower camel case, and no version branch.
        /// </summary>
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
            // The party state and the BD state each take two columns, a TIN digit and a state
            // code, bound from four separate placeholders.
            sqlQuery.Append("       [PartyStateTinDigit], ");
            sqlQuery.Append("       [PartyStateCode], ");
            sqlQuery.Append("       [BDStateTinDigit], ");
            sqlQuery.Append("       [BDStateCode], ");
            // TaxRate, TaxRate1, TaxAmt and TaxAmt1 are plain placeholders; nothing is computed
            // here, so the caller supplies every rate and amount already worked out.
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
    }
}
