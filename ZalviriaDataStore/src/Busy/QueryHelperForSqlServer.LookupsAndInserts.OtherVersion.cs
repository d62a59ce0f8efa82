/*
 * Builds SQL Server command text for lookups, existence checks and inserts against the accounting
 * tables, each static method returning a plain string assembled in a StringBuilder. Nothing here
 * opens a connection or binds values: the caller must supply every @-named parameter a statement
 * mentions, and a few methods write literal numbers or arguments straight into the text. Several
 * statements work as sets, such as a DailySum existence check next to an insert and an additive
 * update on the same key columns, or a Peddle existence check next to the highest-SID lookup over
 * the same four columns. Read queries that match nothing return no row, so callers must handle an
 * empty result.
 */
using System;
using System.Globalization;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        public static string GetAccountClosingBalanceAlt()
        {
            StringBuilder builder = new StringBuilder();

            //Not use parametrized query for benefit of Query Execution Plan.

            builder.Append("SELECT");
            builder.Append("       SUM(T2.[Value2]) as [ClosingBalance] ");
            builder.Append("FROM");
            builder.Append("       [Tran2] T2 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} AND ", 2);
            builder.AppendFormat(" T2.[RecType] = {0} AND ", 1);
            builder.Append("       T2.[MasterCode1] = @code AND ");
            builder.Append("       T2.[Date] <= @date ");

            // UNION ALL keeps both rows even when they are equal; with plain UNION, two sums of
            // 500 would collapse into one row and the caller's total would drop from 1000 to 500.
            builder.Append(" UNION ALL ");

            builder.Append("SELECT");
            builder.Append("       SUM(F1.[D2]) as [ClosingBalance] ");
            builder.Append("FROM");
            builder.Append("       [Folio1] F1 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = F1.[MasterCode] ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} AND ", 2);
            // @code is bound once but used in both halves, so the same account drives both the
            // ledger sum and the folio sum.
            builder.Append("       F1.[MasterCode] = @code ");

            return builder.ToString();
        }

        public static string GetCompanyConfiguration()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [B3], ");
            builder.Append("       [B8], ");
            builder.Append("       [B9], ");
            builder.Append("       [B10], ");
            builder.Append("       [B14], ");
            builder.Append("       [B15], ");
            builder.Append("       [B22], ");
            builder.Append("       [B26], ");
            builder.Append("       [B32], ");
            builder.Append("       [B47], ");
            builder.Append("       [B54], ");
            builder.Append("       [B55], ");
            builder.Append("       [B68], ");
            builder.Append("       [B69], ");
            builder.Append("       [B78], ");
            builder.Append("       [B81], ");
            builder.Append("       [B86], ");
            builder.Append("       [B94], ");
            builder.Append("       [B112], ");
            builder.Append("       [B116], ");
            builder.Append("       [B117], ");
            builder.Append("       [B121], ");
            builder.Append("       [B136], ");
            builder.Append("       [C1], ");
            builder.Append("       [C21], ");
            builder.Append("       [I1], ");
            builder.Append("       [I3], ");
            builder.Append("       [I9], ");
            builder.Append("       [I13], ");
            builder.Append("       [I15], ");
            // These two fragments end without a trailing space, but the next fragment starts with
            // spaces, so the column list still parses.
            builder.Append("       [I21],");
            builder.Append("       [I22],");
            builder.Append("       [I24], ");
            builder.Append("       [PricingMode] ");
            builder.Append("FROM");
            builder.Append("       [Config] ");
            builder.Append("WHERE");
            builder.Append("       [Type] = 0 AND ");
            builder.Append("       [RecType] = @recType ");

            return builder.ToString();
        }

        public static string GetSeriesConfiguration()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [B1], ");
            builder.Append("       [B2], ");
            builder.Append("       [B3], ");
            builder.Append("       [C1], ");
            builder.Append("       [C2], ");
            builder.Append("       [C3], ");
            builder.Append("       [C21], ");
            builder.Append("       [C23], ");
            builder.Append("       [I1], ");
            builder.Append("       [I2], ");
            builder.Append("       [I3], ");
            builder.Append("       [I4], ");
            builder.Append("       [I5], ");
            builder.Append("       [I6], ");
            builder.Append("       [L2], ");
            builder.Append("       [L3], ");
            builder.Append("       [L4] ");
            builder.Append("FROM");
            builder.Append("       [Config] ");
            builder.Append("WHERE");
            builder.Append("       [L1] = @seriesCode AND ");
            builder.Append("       [RecType] = @recType");

            return builder.ToString();
        }

        public static string GetLastVoucherAutoNumber(bool yearly)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [AutoVchNo] ");
            builder.Append("FROM");
            builder.Append("       [Tran1] ");
            builder.Append("WHERE");

            // The caller binds @voucherDate only when yearly is false; the yearly form of the text
            // never mentions it.
            if (yearly)
            {
                builder.Append("       [VchSeriesCode] = @seriesCode ");
            }
            else
            {
                builder.Append("       [VchSeriesCode] = @seriesCode AND ");
                builder.Append("       [Date] = @voucherDate ");
            }

            // Descending order with TOP 1 turns the sort into a maximum: for stored numbers 3, 7
            // and 5 the result is 7.
            builder.Append("ORDER BY");
            builder.Append("       [AutoVchNo] DESC");

            return builder.ToString();
        }

        /// <summary>
        /// Checks a voucher number within a series and voucher type. A match returns a row holding
        /// the constant 1, and no match returns no rows. Without TOP, duplicates return one row
        /// each, so any row at all means the number is taken.
        /// </summary>
        public static string IsVoucherNumberExist()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       1 ");
            builder.Append("FROM");
            builder.Append("       [Tran1] ");
            builder.Append("WHERE");
            builder.Append("       [VchSeriesCode] = @seriesCode AND ");
            builder.Append("       [VchType] = @type AND ");
            builder.Append("       [VchNo] = @number ");

            return builder.ToString();
        }

        /// <summary>
        /// Reads the largest VchCode across the whole of Tran1, with no series or type filter; an
        /// empty table yields no row. InsertSaleIntoTran1 takes VchCode as a parameter, and this
        /// query reads the highest value already in that column.
        /// </summary>
        public static string GetLastVoucherCode()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [VchCode] ");
            builder.Append("FROM");
            builder.Append("       [Tran1] ");
            builder.Append("ORDER BY");
            builder.Append("       [VchCode] DESC");

            return builder.ToString();
        }

        /// <summary>
        /// Same pattern as GetLastVoucherCode, over Tran3.RefCode: the single highest reference
        /// code in the table, or no row when Tran3 is empty.
        /// </summary>
        public static string GetLastReferenceCode()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [RefCode] ");
            builder.Append("FROM");
            builder.Append("       [Tran3] ");
            builder.Append("ORDER BY");
            builder.Append("       [RefCode] DESC");

            return builder.ToString();
        }

        /// <summary>
        /// Checks whether a reference number is already used for an account. Both values are
        /// written into the text rather than bound, so the statement needs no parameters at all.
        /// </summary>
        public static string IsReferenceNumberExist(long accountCode, string refNumber)
        {
            StringBuilder builder = new StringBuilder();

            //Not use parametrized query for benefit of Query Execution Plan.
            builder.Append("SELECT  1 ");
            builder.Append("FROM");
            builder.Append("       [Tran3] ");
            builder.Append("WHERE");
            // A null refNumber becomes an empty string, and each single quote is doubled so the
            // literal stays closed: O'Neil becomes 'O''Neil'. Only the stored column is trimmed,
            // so "  R1 " in the table matches an argument of "R1", but an argument of " R1"
            // matches nothing.
            builder.AppendFormat("          LTRIM(RTRIM([No]))  = '{0}' ", (refNumber ?? string.Empty).Replace("'", "''"));
            // accountCode is a long, so it is written as bare digits with no quotes around it.
            builder.AppendFormat("   AND    [MasterCode1] = {0} ", accountCode);

            return builder.ToString();
        }

        /// <summary>
        /// Existence check for a voucher by its type and internal code; it returns one row of 1 per
        /// match and none when the voucher is absent.
        /// </summary>
        public static string IsVoucherExist()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       1 ");
            builder.Append("FROM");
            builder.Append("       [Tran1] ");
            builder.Append("WHERE");
            builder.Append("       [VchType] = @type AND ");
            builder.Append("       [VchCode] = @code ");

            return builder.ToString();
        }

        /// <summary>
        /// Looks up Peddle_Voucher by Type, UID, MID and CreatedBy. GetPeddleVoucherID filters on
        /// this same key and InsertVoucherIntoPeddleVoucher writes it, so the check and the ID
        /// lookup agree on what counts as the same record.
        /// </summary>
        public static string IsPeddleVoucherExist()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       1 ");
            builder.Append("FROM");
            builder.Append("       [Peddle_Voucher] ");
            builder.Append("WHERE");
            builder.Append("       [Type] = @type AND ");
            builder.Append("       [UID] = @uId AND ");
            builder.Append("       [MID] = @mId AND ");
            builder.Append("       [CreatedBy] = @createdBy ");

            return builder.ToString();
        }

        /// <summary>
        /// Returns the SID of the matching Peddle_Voucher row. If the key matches several rows,
        /// descending order with TOP 1 picks the largest SID; no row is returned when nothing
        /// matches.
        /// </summary>
        public static string GetPeddleVoucherID()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [SID] ");
            builder.Append("FROM");
            builder.Append("       [Peddle_Voucher] ");
            builder.Append("WHERE");
            builder.Append("       [Type] = @type AND ");
            builder.Append("       [UID] = @uId AND ");
            builder.Append("       [MID] = @mId AND ");
            builder.Append("       [CreatedBy] = @createdBy ");
            builder.Append("ORDER BY");
            builder.Append("       [SID] DESC");

            return builder.ToString();
        }

        /// <summary>
        /// Mirror of IsPeddleVoucherExist over Peddle_Master, using the same four key columns that
        /// InsertMasterIntoPeddleMaster fills.
        /// </summary>
        public static string IsPeddleMasterExist()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       1 ");
            builder.Append("FROM");
            builder.Append("       [Peddle_Master] ");
            builder.Append("WHERE");
            builder.Append("       [Type] = @type AND ");
            builder.Append("       [UID] = @uId AND ");
            builder.Append("       [MID] = @mId AND ");
            builder.Append("       [CreatedBy] = @createdBy ");

            return builder.ToString();
        }

        /// <summary>
        /// Mirror of GetPeddleVoucherID over Peddle_Master: the largest SID among rows with the
        /// given key, or no row.
        /// </summary>
        public static string GetPeddleMasterID()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT TOP 1");
            builder.Append("       [SID] ");
            builder.Append("FROM");
            builder.Append("       [Peddle_Master] ");
            builder.Append("WHERE");
            builder.Append("       [Type] = @type AND ");
            builder.Append("       [UID] = @uId AND ");
            builder.Append("       [MID] = @mId AND ");
            builder.Append("       [CreatedBy] = @createdBy ");
            builder.Append("ORDER BY");
            builder.Append("       [SID] DESC");

            return builder.ToString();
        }

        public static string GetRootParentGroup()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT ");
            builder.Append("        [ParentGrp] as [Parent] ");
            builder.Append("FROM");
            builder.Append("       [Master1] ");
            builder.Append("WHERE");
            builder.Append("       [Code] = @code");

            return builder.ToString();
        }

        /// <summary>
        /// Reads the DeactiveMaster flag for a master of the given type and code. No row means
        /// there is no such master, which callers must tell apart from a row whose flag is off.
        /// </summary>
        public static string IsMasterDeActivated()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [DeactiveMaster] ");
            builder.Append("FROM");
            builder.Append("       [Master1] ");
            builder.Append("WHERE");
            builder.Append("       [MasterType] = @type AND ");
            builder.Append("       [Code] = @code ");

            return builder.ToString();
        }

        public static string GetMasterPrintName()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [PrintName] ");
            builder.Append("FROM");
            builder.Append("       [Master1] ");
            builder.Append("WHERE");
            builder.Append("       [MasterType] = @type AND ");
            builder.Append("       [Code] = @code ");

            return builder.ToString();
        }

        /// <summary>
        /// Finds the most recent sale line for an item and returns its Date, D2 as Price and D18 as
        /// MRP. Voucher type 9 and both codes are written into the text as numbers, so no
        /// parameters are bound.
        /// </summary>
        public static string GetLastSaleItemPrice(long partyCode, long itemCode)
        {
            StringBuilder builder = new StringBuilder();

            //Not use parametrized query for benefit of Query Execution Plan.

            builder.Append("SELECT TOP 1");
            builder.Append("      [Date], ");
            builder.Append("      [D2] as [Price], ");
            builder.Append("      [D18] as [MRP] ");
            builder.Append("FROM");
            builder.Append("      [Tran2] ");
            builder.Append("WHERE");
            builder.AppendFormat("     [VchType] = {0} ", 9);
            builder.AppendFormat(" AND [MasterCode1] = {0} ", itemCode);

            // The party filter is optional. A partyCode of 0 or below drops the CM1 condition, so
            // the latest line for the item from any party is returned; a partyCode of 15 adds "
            // AND [CM1] = 15 ".
            if (partyCode > 0)
            {
                builder.AppendFormat(" AND [CM1] = {0} ", partyCode);
            }

            // Recency comes from the voucher number and then the line's serial number, not from
            // Date. For two lines of voucher 40, the one with SrNo 3 beats the one with SrNo 2.
            builder.Append("ORDER BY");
            builder.Append("     [VchNo] Desc, [SrNo] Desc ");

            return builder.ToString();
        }

        /// <summary>
        /// Reads flags B1, B2 and B4 from UserControl for a series and record type. Like the series
        /// Config query it filters on L1 and RecType, but it returns every matching row.
        /// </summary>
        public static string GetSeriesVoucherApprovalConfiguration()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       [B1], ");
            builder.Append("       [B2], ");
            builder.Append("       [B4] ");
            builder.Append("FROM");
            builder.Append("       [UserControl] ");
            builder.Append("WHERE");
            builder.Append("       [L1] = @seriesCode AND ");
            builder.Append("       [RecType] = @recType");

            return builder.ToString();
        }

        public static string PendingBills()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       T3.[Date], ");
            builder.Append("       T3.[VchType] as [Type], ");
            builder.Append("       T1.[VchNo] as [Number], ");
            builder.Append("       T3.[Value1] as [TotalAmount], ");
            builder.Append("       T3.[DueDate], ");
            builder.Append("       T3.[RefCode], ");
            builder.Append("       LTRIM(T3.[No]) as [RefNo], ");
            builder.Append("       MA.[Mobile] as [ContactNumber] ");
            builder.Append("FROM");
            builder.Append("       [Tran3] T3 ");
            // Left joins keep a bill whose account has no address row or whose voucher row is
            // missing. ContactNumber or Number is then NULL, and the bill still appears.
            builder.Append("LEFT JOIN");
            builder.Append("       [MasterAddressInfo] MA ");
            builder.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            builder.Append("LEFT JOIN");
            builder.Append("       [Tran1] T1 ");
            builder.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            builder.Append("WHERE");
            // Only rows with Method 1, MasterCode2 0 and a non-zero Value1 count as bills here;
            // rows with other methods still feed the pending total below.
            builder.Append("       T3.[RecType] = 1 AND ");
            builder.Append("       T3.[Method] = 1 AND ");
            builder.Append("       T3.[MasterCode1] = @accountCode AND ");
            builder.Append("       T3.[MasterCode2] = 0 AND ");
            builder.Append("       T3.[Value1] <> 0 ");

            StringBuilder builder1 = new StringBuilder();

            // Sums Value1 per RefCode over all record-type-1 rows for the account, with no Method
            // filter, so later rows against the same reference offset the bill: a bill of 1000
            // plus a row of -400 leaves a PendingAmount of 600.
            builder1.Append("SELECT");
            builder1.Append("       T.[RefCode], ");
            builder1.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            builder1.Append("FROM");
            builder1.Append("       [TRAN3] T ");
            builder1.Append("WHERE");
            builder1.Append("       T.[RecType] = 1 AND ");
            builder1.Append("       T.[MasterCode1] = @accountCode ");
            builder1.Append("GROUP BY");
            builder1.Append("       T.[RefCode] ");

            StringBuilder builder2 = new StringBuilder();

            builder2.Append("SELECT");
            builder2.Append("       TV.*, ");
            builder2.Append("       TB.[PendingAmount] ");
            builder2.Append("FROM");
            // AppendFormat calls ToString on the inner StringBuilder, so the first query is pasted
            // in whole as derived table TV.
            builder2.AppendFormat(" ({0}) TV ", builder);
            builder2.Append("INNER JOIN");
            builder2.AppendFormat(" ({0}) TB ", builder1);
            builder2.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            builder2.Append("WHERE");
            // Fully settled references drop out here: with 1000 and -1000 under one RefCode the
            // sum is 0 and the bill is not listed.
            builder2.Append("       TB.[PendingAmount] <> 0 ");

            StringBuilder builder3 = new StringBuilder();

            // The sort sits in this outer SELECT because SQL Server rejects ORDER BY inside a
            // derived table unless TOP or a similar clause is present; rows come out by Date, then
            // Type.
            builder3.Append("SELECT");
            builder3.Append("       * ");
            builder3.Append("FROM");
            builder3.AppendFormat(" ({0}) as D ", builder2);
            builder3.Append("ORDER BY");
            builder3.Append("       [Date], [Type] ");

            return builder3.ToString();
        }

        /// <summary>
        /// Tells whether DailySum already has a row for an item, godown and date. These are the
        /// same three key columns that the inventory update targets and the inventory insert fills.
        /// </summary>
        public static string CheckInventoryEnteryExistInDailySum()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT ");
            builder.Append("       [MasterCode1] ");
            builder.Append("FROM");
            builder.Append("       [DailySum] ");
            builder.Append("WHERE");
            // The parameters here are named @itemCode and @godownCode, while the insert and update
            // bind the same columns as @masterCode1 and @masterCode2, so each statement needs its
            // own names bound.
            builder.Append("       [MasterCode1]=@itemCode AND ");
            builder.Append("       [MasterCode2] =@godownCode AND ");
            builder.Append("       [Date]=@date ");

            return builder.ToString();
        }

        public static string InsertInventoryEnteryIntoDailySum(double quantity)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [DailySum]( ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [MasterType], ");
            builder.Append("       [Date], ");
            // Strictly positive quantities go to Cr1 to Cr3. Zero and negative quantities go to
            // Dr1 to Dr3, so 0 is treated as a debit.
            if (quantity > 0)
            {
                builder.Append("       [Cr1], ");
                builder.Append("       [Cr2], ");
                builder.Append("       [Cr3], ");
            }
            else
            {
                builder.Append("       [Dr1], ");
                builder.Append("       [Dr2], ");
                builder.Append("       [Dr3], ");
            }
            builder.Append("       [D1], ");
            builder.Append("       [D2]) ");
            // Both branches list exactly three columns in the middle, so the same nine VALUES
            // placeholders line up either way.
            builder.Append("VALUES(");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @masterType, ");
            builder.Append("       @date, ");
            builder.Append("       @quantity1, ");
            builder.Append("       @quantity2, ");
            builder.Append("       @amount, ");
            builder.Append("       @d1,");
            builder.Append("       @d2) ");

            return builder.ToString();
        }

        /// <summary>
        /// Adds to an existing DailySum row instead of inserting one. The quantity is written into
        /// the text, while the amount, D1 and D2 still arrive as parameters and are added exactly
        /// as bound, with no sign change.
        /// </summary>
        public static string UpdateInventoryEnteryIntoDailySum(double quantity)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("UPDATE [DailySum] SET");
            if (quantity > 0)
            {
                // InvariantCulture keeps the decimal separator a dot, so 2.5 is written as 2.5
                // even where the current culture would print 2,5, which would break the statement.
                builder.AppendFormat(CultureInfo.InvariantCulture, "       [Cr1] = [Cr1] + {0}, ", quantity);
                builder.AppendFormat(CultureInfo.InvariantCulture, "       [Cr2] = [Cr2] + {0}, ", quantity);
                builder.Append("             [Cr3] = [Cr3] + @amount, ");
            }
            else
            {
                // Debit columns receive the magnitude: a quantity of -3 adds 3 to Dr1 and Dr2.
                // Zero also lands in this branch and adds 0.
                builder.AppendFormat(CultureInfo.InvariantCulture, "       [Dr1] = [Dr1] + {0}, ", System.Math.Abs(quantity));
                builder.AppendFormat(CultureInfo.InvariantCulture, "       [Dr2] = [Dr2] + {0}, ", System.Math.Abs(quantity));
                builder.Append("             [Dr3]=  [Dr3] + @amount, ");
            }
            builder.Append("       [D1]= [D1] + @d1, ");
            builder.Append("       [D2]= [D2] + @d2 ");
            builder.Append("WHERE");
            builder.Append("       [MasterCode1]=@masterCode1 AND ");
            builder.Append("       [MasterCode2] = @masterCode2 AND ");
            builder.Append("       [Date]=@date ");

            return builder.ToString();
        }

        public static string DeleteInventoryEntryFromDailySum()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("DELETE");
            builder.Append("   ");
            builder.Append("FROM");
            builder.Append("       [DailySum] ");
            builder.Append("WHERE");
            builder.Append("       [MasterCode1]=@itemCode AND ");
            // MasterCode2 is bound here through a parameter named @seriesCode.
            builder.Append("       [MasterCode2] = @seriesCode AND ");
            builder.Append("       [Date]>=@date AND  ");
            builder.Append("       [Date] Not In (@date) ");

            return builder.ToString();
        }

        public static string InsertCostCentreIntoTran5()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Tran5](");
            builder.Append("       [VchCode],");
            builder.Append("       [MasterCode1],");
            builder.Append("       [MasterCode2],");
            builder.Append("       [SrNo],");
            builder.Append("       [VchType],");
            builder.Append("       [Date], ");
            builder.Append("       [VchNo],");
            builder.Append("       [VchSeriesCode],");
            builder.Append("       [Value1],");
            builder.Append("       [ShortNar])");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @srNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @creationDate, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @value1, ");
            builder.Append("       @shortNarration) ");

            return builder.ToString();
        }

        public static string CheckAccountingEnteryExistInDailySum()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT ");
            builder.Append("       [MasterCode1] ");
            builder.Append("FROM");
            builder.Append("       [DailySum] ");
            builder.Append("WHERE");
            builder.Append("       [MasterCode1]=@masterCode1 AND ");
            builder.Append("       [MasterCode2] = 0 AND ");
            builder.Append("       [Date]=@date ");

            return builder.ToString();
        }

        public static string InsertAccountEnteryIntoDailySum(double amount)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [DailySum]( ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [MasterType], ");
            builder.Append("       [Date], ");
            if (amount > 0)
            {
                builder.Append("       [Cr1]) ");
            }
            else
            {
                builder.Append("       [Dr1]) ");
            }
            builder.Append("VALUES(");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @masterType, ");
            builder.Append("       @date, ");
            builder.Append("       @amount) ");

            return builder.ToString();
        }

        public static string UpdateAccountEnteryIntoDailySum(double amount)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("UPDATE [DailySum] SET");

            if (amount > 0)
            {
                builder.Append("       [Cr1] = [Cr1] + @amount ");
            }
            else
            {
                builder.Append("       [Dr1] = [Dr1] + @amount ");
            }
            builder.Append("WHERE");
            builder.Append("       MASTERCODE1 = @masterCode1 And MasterCode2 = 0 And ");
            builder.Append("       Date=@date ");

            return builder.ToString();
        }

        /// <summary>
        /// Writes one Peddle_Master row with its SID and location. It fills the same Type, UID, MID
        /// and CreatedBy columns that IsPeddleMasterExist and GetPeddleMasterID filter on, and SID
        /// is supplied by the caller, not generated.
        /// </summary>
        public static string InsertMasterIntoPeddleMaster()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Peddle_Master](");
            builder.Append("       [CreatedOn], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [UID], ");
            builder.Append("       [MID], ");
            builder.Append("       [SID], ");
            builder.Append("       [Type], ");
            builder.Append("       [Latitude], ");
            builder.Append("       [Longitude], ");
            builder.Append("       [Location]) ");
            builder.Append("VALUES(");
            builder.Append("       @createdOn, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @uId, ");
            builder.Append("       @mId, ");
            builder.Append("       @sId, ");
            builder.Append("       @type, ");
            builder.Append("       @latitude, ");
            builder.Append("       @longitude, ");
            builder.Append("       @location) ");

            return builder.ToString();
        }

        public static string InsertMasterIntoMaster1()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Master1]( ");
            builder.Append("       [Code], ");
            builder.Append("       [Name], ");
            builder.Append("       [Alias], ");
            builder.Append("       [PrintName], ");
            builder.Append("       [MasterType], ");
            builder.Append("       [ParentGrp], ");
            builder.Append("       [I6], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [CreationTime]) ");
            builder.Append("VALUES(");
            builder.Append("       @code, ");
            builder.Append("       @name, ");
            builder.Append("       @alias, ");
            builder.Append("       @print, ");
            builder.Append("       @type, ");
            builder.Append("       @parent, ");
            builder.Append("       @I6, ");
            builder.Append("       @stamp, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime) ");

            return builder.ToString();
        }

        /// <summary>
        /// Creates the Folio1 row for a master with only its code and type set; the closing-balance
        /// query sums Folio1.D2 through this MasterCode.
        /// </summary>
        public static string InsertMasterIntoFolio1()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Folio1]( ");
            builder.Append("       [MasterCode], ");
            builder.Append("       [MasterType]) ");
            builder.Append("VALUES(");
            builder.Append("       @masterCode, ");
            builder.Append("       @masterType) ");

            return builder.ToString();
        }

        public static string InsertMasterIntoHelp1()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Help1]( ");
            builder.Append("       [RecType], ");
            builder.Append("       [MasterType], ");
            builder.Append("       [Code], ");
            builder.Append("       [NameAlias], ");
            builder.Append("       [NameOrAlias], ");
            builder.Append("       [ParentGroup], ");
            builder.Append("       [MasterSeries], ");
            builder.Append("       [DefaultMCCode], ");
            builder.Append("       [Status]) ");
            builder.Append("VALUES(");
            builder.Append("       @recType, ");
            builder.Append("       @masterType, ");
            builder.Append("       @masterCode, ");
            builder.Append("       @masterName, ");
            builder.Append("       @masterSearch, ");
            builder.Append("       @masterGroup, ");
            builder.Append("       @masterSeries, ");
            builder.Append("       @masterMCCode, ");
            builder.Append("       @masterStatus) ");

            return builder.ToString();
        }

        /// <summary>
        /// Stores address and contact data for a master. RegionCodeLong is always written as 0, so
        /// nine parameters fill ten columns. PendingBills reads Mobile from this table as the
        /// contact number.
        /// </summary>
        public static string InsertMasterIntoAddressInfo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [MasterAddressInfo]( ");
            builder.Append("       [MasterCode], ");
            builder.Append("       [CountryCodeLong], ");
            builder.Append("       [StateCodeLong], ");
            builder.Append("       [RegionCodeLong], ");
            builder.Append("       [Address1], ");
            builder.Append("       [Address2], ");
            builder.Append("       [Address3], ");
            builder.Append("       [Pincode], ");
            builder.Append("       [Email], ");
            builder.Append("       [Mobile]) ");
            builder.Append("VALUES(");
            builder.Append("       @masterCode, ");
            builder.Append("       @masterCountry, ");
            builder.Append("       @masterState, ");
            builder.Append("       0, ");
            builder.Append("       @masterAddress1, ");
            builder.Append("       @masterAddress2, ");
            builder.Append("       @masterAddress3, ");
            builder.Append("       @masterPincode, ");
            builder.Append("       @masterEmail, ");
            builder.Append("       @masterMobile) ");

            return builder.ToString();
        }

        /// <summary>
        /// Uses the same column list and placeholders as InsertMasterIntoPeddleMaster, aimed at
        /// Peddle_Voucher, so one set of bindings serves either statement.
        /// </summary>
        public static string InsertVoucherIntoPeddleVoucher()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Peddle_Voucher](");
            builder.Append("       [CreatedOn], ");
            builder.Append("       [CreatedBy], ");
            builder.Append("       [UID], ");
            builder.Append("       [MID], ");
            builder.Append("       [SID], ");
            builder.Append("       [Type], ");
            builder.Append("       [Latitude], ");
            builder.Append("       [Longitude], ");
            builder.Append("       [Location]) ");
            builder.Append("VALUES(");
            builder.Append("       @createdOn, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @uId, ");
            builder.Append("       @mId, ");
            builder.Append("       @sId, ");
            builder.Append("       @type, ");
            builder.Append("       @latitude, ");
            builder.Append("       @longitude, ");
            builder.Append("       @location) ");

            return builder.ToString();
        }

        public static string InsertVoucherIntoOtherInfo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [VchOtherInfo]( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [Narration1], ");
            builder.Append("       [GrDate], ");
            builder.Append("       [GrNo], ");
            builder.Append("       [Transport], ");
            builder.Append("       [Station], ");
            builder.Append("       [VehicleNo]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @narration, ");
            builder.Append("       @date, ");
            builder.Append("       '', ");
            builder.Append("       '', ");
            builder.Append("       '', ");
            builder.Append("       '') ");

            return builder.ToString();
        }

        public static string InsertSaleIntoTran1()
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
            builder.Append("       [CM1], ");
            builder.Append("       [CM6], ");
            builder.Append("       [VchAmtBaseCur], ");
            builder.Append("       [VchSalePurcAmt], ");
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
            builder.Append("       @cm6, ");
            builder.Append("       @vchAmtBaseCur, ");
            builder.Append("       @vchSalePurcAmt, ");
            builder.Append("       @orgVchAmtBaseCur, ");
            builder.Append("       @stamp, ");
            builder.Append("       @status, ");
            builder.Append("       @createdBy, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @creationDate, ");
            builder.Append("       @stockUpdationDate) ");

            return builder.ToString();
        }

        public static string InsertSaleBillSundryIntoTran2()
        {
            StringBuilder builder = new StringBuilder();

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
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }

        public static string InsertSaleAccountsEntryIntoTran2()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("INSERT INTO [Tran2](");
            builder.Append("       [RecType], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [Value1], ");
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
            builder.Append("       @creationDate) ");

            return builder.ToString();
        }
    }
}
