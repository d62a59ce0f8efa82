/*
 * Builds SQL command text for one store of ledger-style tables: lookups of series configuration,
 * last-used voucher and reference codes, existence checks, a pending-bills report, running-total
 * upserts on DailySum, and inserts into the master, peddle and transaction tables. Every method is
 * static, fills a fresh StringBuilder from fixed fragments and returns the text, so no state is
 * shared and the methods can be called in any order. Most values are left as @-named placeholders
 * for the caller to bind. A few methods instead write values straight into the text, or pick
 * columns and filters from an argument such as a yearly flag, the sign of a quantity or a version
 * string. If the provider binds parameters by position, as OLE DB does, the caller must add values
 * in the order the placeholders appear.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        public static string GetSeriesConfiguration()
        {
            StringBuilder query = new StringBuilder();

            // Every fragment starts or ends with whitespace, so joined fragments never fuse
            // tokens; dropping that padding would turn "SELECT TOP 1" plus the first column, or
            // "FROM" plus the table, into one word.
            query.Append("SELECT TOP 1");
            query.Append("       [B1], ");
            query.Append("       [B2], ");
            query.Append("       [B3], ");
            query.Append("       [C1], ");
            query.Append("       [C2], ");
            query.Append("       [C3], ");
            query.Append("       [C21], ");
            query.Append("       [C23], ");
            query.Append("       [I1], ");
            query.Append("       [I2], ");
            query.Append("       [I3], ");
            query.Append("       [I4], ");
            query.Append("       [I5], ");
            query.Append("       [I6], ");
            query.Append("       [L2], ");
            query.Append("       [L3], ");
            query.Append("       [L4] ");
            query.Append("FROM");
            query.Append("       [Config] ");
            query.Append("WHERE");
            query.Append("       [L1] = @seriesCode AND ");
            query.Append("       [RecType] = @recType");

            return query.ToString();
        }

        public static string GetSeriesVoucherApprovalConfiguration()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       [B1], ");
            query.Append("       [B2], ");
            query.Append("       [B4] ");
            query.Append("FROM");
            query.Append("       [UserControl] ");
            query.Append("WHERE");
            query.Append("       [L1] = @seriesCode AND ");
            query.Append("       [RecType] = @recType");

            return query.ToString();
        }

        public static string GetLastVoucherAutoNumber(bool yearly)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            query.Append("       [AutoVchNo] ");
            query.Append("FROM");
            query.Append("       [Tran1] ");
            query.Append("WHERE");

            // With yearly true, only @seriesCode is bound, and numbering runs across the whole
            // series. With yearly false, @voucherDate is also needed, so two vouchers of the same
            // series on different dates are looked at separately; for example, the highest number
            // is sought only among rows dated @voucherDate.
            if (yearly)
            {
                query.Append("       [VchSeriesCode] = @seriesCode ");
            }
            else
            {
                query.Append("       [VchSeriesCode] = @seriesCode AND ");
                query.Append("       [Date] = @voucherDate ");
            }

            // Descending order plus TOP 1 yields the maximum. This order must stay descending, or
            // the query would return the smallest number.
            query.Append("ORDER BY");
            query.Append("       [AutoVchNo] DESC");

            return query.ToString();
        }

        /// <summary>
        /// An existence test: it returns one row holding 1 for each Tran1 row matching series, type
        /// and number, and none if there is no match. Without TOP it can return several rows, so
        /// callers should only test whether any row came back.
        /// </summary>
        public static string IsVoucherNumberExist()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Tran1] ");
            query.Append("WHERE");
            query.Append("       [VchSeriesCode] = @seriesCode AND ");
            query.Append("       [VchType] = @type AND ");
            query.Append("       [VchNo] = @number ");

            return query.ToString();
        }

        /// <summary>
        /// Returns the largest [VchCode] in all of Tran1, with no series or type filter and no
        /// parameters. An empty table gives no rows.
        /// </summary>
        public static string GetLastVoucherCode()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            query.Append("       [VchCode] ");
            query.Append("FROM");
            query.Append("       [Tran1] ");
            query.Append("ORDER BY");
            query.Append("       [VchCode] DESC");

            return query.ToString();
        }

        /// <summary>
        /// Returns the largest [RefCode] in all of Tran3, with no filter. It mirrors
        /// GetLastVoucherCode for the reference table.
        /// </summary>
        public static string GetLastReferenceCode()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            query.Append("       [RefCode] ");
            query.Append("FROM");
            query.Append("       [Tran3] ");
            query.Append("ORDER BY");
            query.Append("       [RefCode] DESC");

            return query.ToString();
        }

        /// <summary>
        /// Checks whether Tran3 already has reference number refNumber for account accountCode.
        /// Both values are written into the SQL text rather than bound, so this string must be
        /// built anew for each pair.
        /// </summary>
        public static string IsReferenceNumberExist(long accountCode, string refNumber)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT  1 ");
            query.Append("FROM");
            query.Append("       [Tran3] ");
            query.Append("WHERE");
            // The stored [No] is trimmed on both sides before comparing, but refNumber is not, so
            // " A1" only matches a stored value trimming to " A1", which never happens. A null
            // refNumber becomes ''. Each single quote is doubled so it stays inside the literal:
            // INV'7 is written as 'INV''7'.
            query.AppendFormat("          LTRIM(RTRIM([No]))  = '{0}' ", (refNumber ?? string.Empty).Replace("'", "''"));
            // accountCode is a long and is written as its decimal digits with no quotes, e.g. 1042
            // gives "[MasterCode1] = 1042".
            query.AppendFormat("   AND    [MasterCode1] = {0} ", accountCode);

            return query.ToString();
        }

        public static string IsVoucherExist()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Tran1] ");
            query.Append("WHERE");
            query.Append("       [VchType] = @type AND ");
            query.Append("       [VchCode] = @code");

            return query.ToString();
        }

        public static string IsPeddleVoucherExist()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Peddle_Voucher] ");
            query.Append("WHERE");
            query.Append("       [Type] = @type AND ");
            query.Append("       [UID] = @uId AND ");
            query.Append("       [MID] = @mId AND ");
            query.Append("       [CreatedBy] = @createdBy ");

            return query.ToString();
        }

        /// <summary>
        /// Returns the largest [SID] among Peddle_Voucher rows matching the four filters, with TOP
        /// 1 and a descending order. No match gives an empty result.
        /// </summary>
        public static string GetPeddleVoucherID()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            query.Append("       [SID] ");
            query.Append("FROM");
            query.Append("       [Peddle_Voucher] ");
            query.Append("WHERE");
            query.Append("       [Type] = @type AND ");
            query.Append("       [UID] = @uId AND ");
            query.Append("       [MID] = @mId AND ");
            query.Append("       [CreatedBy] = @createdBy ");
            query.Append("ORDER BY");
            query.Append("       [SID] DESC");

            return query.ToString();
        }

        /// <summary>
        /// Same existence test as IsPeddleVoucherExist, but against Peddle_Master. The filters must
        /// stay in step with GetPeddleMasterID.
        /// </summary>
        public static string IsPeddleMasterExist()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Peddle_Master] ");
            query.Append("WHERE");
            query.Append("       [Type] = @type AND ");
            query.Append("       [UID] = @uId AND ");
            query.Append("       [MID] = @mId AND ");
            query.Append("       [CreatedBy] = @createdBy ");

            return query.ToString();
        }

        /// <summary>
        /// Returns the largest [SID] among matching Peddle_Master rows. It is built in the same way
        /// as GetPeddleVoucherID and has the same empty-result behaviour.
        /// </summary>
        public static string GetPeddleMasterID()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT TOP 1");
            query.Append("       [SID] ");
            query.Append("FROM");
            query.Append("       [Peddle_Master] ");
            query.Append("WHERE");
            query.Append("       [Type] = @type AND ");
            query.Append("       [UID] = @uId AND ");
            query.Append("       [MID] = @mId AND ");
            query.Append("       [CreatedBy] = @createdBy ");
            query.Append("ORDER BY");
            query.Append("       [SID] DESC");

            return query.ToString();
        }

        public static string GetRootParentGroup()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("        [ParentGrp] as [Parent] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [Code] = @code");

            return query.ToString();
        }

        /// <summary>
        /// Finds the most recent sale line for an item, optionally for one party, and returns its
        /// [Date], [D2] as [Price] and [D18] as [MRP]. All filter values are written into the text,
        /// so the query takes no parameters.
        /// </summary>
        public static string GetLastSaleItemPrice(long partyCode, long itemCode)
        {
            StringBuilder innerQuery = new StringBuilder();
            innerQuery.Append("SELECT TOP 1");
            innerQuery.Append("      [Date], ");
            innerQuery.Append("      [D2] as [Price], ");
            innerQuery.Append("      [D18] as [MRP] ");
            innerQuery.Append("FROM");
            innerQuery.Append("      [Tran2] ");
            innerQuery.Append("WHERE");
            // The enum value is cast to byte and written as a number, so the stored [VchType] must
            // hold that same numeric code.
            innerQuery.AppendFormat("     [VchType] = {0} ", (byte)VoucherType.SaleVoucher);
            innerQuery.AppendFormat(" AND [MasterCode1] = {0} ", itemCode);

            // A partyCode of 0 or less drops the [CM1] filter, so the last sale of the item to any
            // party is returned. For example, partyCode 0 with itemCode 55 matches every sale line
            // of item 55.
            if (partyCode > 0)
            {
                innerQuery.AppendFormat(" AND [CM1] = {0} ", partyCode);
            }

            // "Most recent" means highest [VchNo], then highest [SrNo] within it; [Date] plays no
            // part in the order.
            innerQuery.Append("ORDER BY");
            innerQuery.Append("     [VchNo] Desc, [SrNo] Desc ");

            return innerQuery.ToString();
        }

        public static string PendingBills()
        {
            // TV: Tran3 rows for the account with [RecType] 1, [Method] 1, [MasterCode2] 0 and
            // non-zero [Value1], plus the voucher number from Tran1 and the mobile number from
            // MasterAddressInfo. Both joins are LEFT, so a bill with no address or no voucher row
            // still appears, with nulls. An account with several address rows would repeat the
            // bill once per row.
            StringBuilder query2 = new StringBuilder();
            query2.Append("SELECT");
            query2.Append("       T3.[Date], ");
            query2.Append("       T3.[VchType] as [Type], ");
            query2.Append("       T1.[VchNo] as [Number], ");
            query2.Append("       T3.[Value1] as [TotalAmount], ");
            query2.Append("       T3.[DueDate], ");
            query2.Append("       T3.[RefCode], ");
            query2.Append("       LTRIM(T3.[No]) as [RefNo], ");
            query2.Append("       MA.[Mobile] as [ContactNumber] ");
            query2.Append("FROM");
            // The parentheses group Tran3 with MasterAddressInfo first, so the second LEFT JOIN to
            // Tran1 applies to that joined result.
            query2.Append(" ( ");
            query2.Append("       [Tran3] T3 ");
            query2.Append("LEFT JOIN");
            query2.Append("       [MasterAddressInfo] MA ");
            query2.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            query2.Append(" ) ");
            query2.Append("LEFT JOIN");
            query2.Append("       [Tran1] T1 ");
            query2.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            query2.Append("WHERE");
            query2.Append("       T3.[RecType] = 1 AND ");
            query2.Append("       T3.[Method] = 1 AND ");
            query2.Append("       T3.[MasterCode1] = @accountCode AND ");
            query2.Append("       T3.[MasterCode2] = 0 AND ");
            query2.Append("       T3.[Value1] <> 0 ");

            // TB: sums [Value1] per [RefCode] for the account over every RecType 1 row, without
            // the [Method] filter TV uses. Rows with other methods on the same reference therefore
            // count toward the pending amount.
            StringBuilder innerQuery = new StringBuilder();
            innerQuery.Append("SELECT");
            innerQuery.Append("       T.[RefCode], ");
            innerQuery.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            innerQuery.Append("FROM");
            innerQuery.Append("       [TRAN3] T ");
            innerQuery.Append("WHERE");
            innerQuery.Append("       T.[RecType] = 1 AND ");
            innerQuery.Append("       T.[MasterCode1] = @accountCode ");
            innerQuery.Append("GROUP BY");
            innerQuery.Append("       T.[RefCode] ");

            // The INNER JOIN keeps only TV rows whose reference appears in TB, and the WHERE drops
            // settled ones. For example, a bill row of 1000 and another row of -400 on the same
            // RefCode give PendingAmount 600 and are kept, with TotalAmount 1000. If the other row
            // were -1000, the sum would be 0 and the bill would vanish.
            StringBuilder query3 = new StringBuilder();
            query3.Append("SELECT");
            query3.Append("       TV.*, ");
            query3.Append("       TB.[PendingAmount] ");
            query3.Append("FROM");
            query3.AppendFormat(" ({0}) TV ", query2);
            query3.Append("INNER JOIN");
            query3.AppendFormat(" ({0}) TB ", innerQuery);
            query3.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            query3.Append("WHERE");
            query3.Append("       TB.[PendingAmount] <> 0 ");

            // Wrapping query3 as derived table D exposes the aliases [Date] and [Type] as real
            // columns, so the final ORDER BY can name them.
            StringBuilder query1 = new StringBuilder();
            query1.Append("SELECT");
            query1.Append("       * ");
            query1.Append("FROM");
            query1.AppendFormat(" ({0}) as D ", query3);
            query1.Append("ORDER BY");
            query1.Append("       [Date], [Type] ");

            return query1.ToString();
        }

        public static string InsertCostCentreIntoTran5()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Tran5](");
            query.Append("       [VchCode],");
            query.Append("       [MasterCode1],");
            query.Append("       [MasterCode2],");
            query.Append("       [SrNo],");
            query.Append("       [VchType],");
            query.Append("       [Date], ");
            query.Append("       [VchNo],");
            query.Append("       [VchSeriesCode],");
            query.Append("       [Value1],");
            query.Append("       [ShortNar])");
            query.Append("VALUES(");
            query.Append("       @vchCode, ");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @srNo, ");
            query.Append("       @vchType, ");
            query.Append("       @creationDate, ");
            query.Append("       @vchNo, ");
            query.Append("       @vchSeriesCode, ");
            query.Append("       @value1, ");
            query.Append("       @shortNarration) ");

            return query.ToString();
        }

        public static string CheckInventoryEnteryExistInDailySum()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [MasterCode1] ");
            query.Append("FROM");
            query.Append("       [DailySum] ");
            query.Append("WHERE");
            query.Append("       [MasterCode1]=@itemCode AND ");
            query.Append("       [MasterCode2] =@godownCode AND ");
            query.Append("       [Date]=@date ");

            return query.ToString();
        }

        public static string InsertInventoryEnteryIntoDailySum(double quantity)
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [DailySum]( ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [MasterType], ");
            query.Append("       [Date], ");

            // Only a strictly positive quantity selects [Cr1]–[Cr3]. Zero and negative values both
            // fall to [Dr1]–[Dr3], so a quantity of 0 is recorded on the debit side.
            if (quantity > 0)
            {
                query.Append("       [Cr1], ");
                query.Append("       [Cr2], ");
                query.Append("       [Cr3], ");
            }
            else
            {
                query.Append("       [Dr1], ");
                query.Append("       [Dr2], ");
                query.Append("       [Dr3], ");
            }

            query.Append("       [D1], ");
            query.Append("       [D2]) ");

            // The VALUES list is the same for both branches and lines up by position with
            // whichever three columns were chosen: @quantity1 to the first, @quantity2 to the
            // second, @amount to the third.
            query.Append("VALUES(");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @masterType, ");
            query.Append("       @date, ");
            query.Append("       @quantity1, ");
            query.Append("       @quantity2, ");
            query.Append("       @amount, ");
            query.Append("       @d1,");
            query.Append("       @d2) ");

            return query.ToString();
        }

        public static string UpdateInventoryEnteryIntoDailySum(double quantity)
        {
            StringBuilder query = new StringBuilder();

            query.Append("UPDATE [DailySum] SET");

            if (quantity > 0)
            {
                // InvariantCulture makes the decimal separator a dot whatever the thread culture,
                // so 2.5 is written as "2.5", not "2,5", which would break the SQL.
                query.AppendFormat(CultureInfo.InvariantCulture, "       [Cr1] = [Cr1] + {0}, ", quantity);
                query.AppendFormat(CultureInfo.InvariantCulture, "       [Cr2] = [Cr2] + {0}, ", quantity);
                query.Append("             [Cr3] = [Cr3] + @amount, ");
            }
            else
            {
                // The debit branch writes the magnitude, so a quantity of -3 produces "[Dr1] =
                // [Dr1] + 3" and "[Dr2] = [Dr2] + 3". @amount is still added exactly as bound.
                query.AppendFormat(CultureInfo.InvariantCulture, "       [Dr1] = [Dr1] + {0}, ", System.Math.Abs(quantity));
                query.AppendFormat(CultureInfo.InvariantCulture, "       [Dr2] = [Dr2] + {0}, ", System.Math.Abs(quantity));
                query.Append("             [Dr3]=  [Dr3] + @amount, ");
            }

            // [D1] and [D2] are increased in both branches, regardless of direction.
            query.Append("       [D1]= [D1] + @d1, ");
            query.Append("       [D2]= [D2] + @d2 ");
            // The row is found by item, godown and date. If no row matches, the UPDATE changes
            // nothing and no row is created; creating one is the insert's job.
            query.Append("WHERE");
            query.Append("       [MasterCode1]=@masterCode1 AND ");
            query.Append("       [MasterCode2] = @masterCode2 AND ");
            query.Append("       [Date]=@date ");

            return query.ToString();
        }

        public static string DeleteInventoryEntryFromDailySum()
        {
            StringBuilder query = new StringBuilder();

            query.Append("DELETE");
            query.Append("   ");
            query.Append("FROM");
            query.Append("       [DailySum] ");
            query.Append("WHERE");
            query.Append("       [MasterCode1]=@itemCode AND ");
            query.Append("       [MasterCode2] = @seriesCode AND ");
            query.Append("       [Date]>=@date AND  ");
            query.Append("       [Date] Not In (@date) ");

            return query.ToString();
        }

        public static string CheckAccountingEnteryExistInDailySum()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append("       [MasterCode1] ");
            query.Append("FROM");
            query.Append("       [DailySum] ");
            query.Append("WHERE");
            query.Append("       [MasterCode1]=@masterCode1 AND ");
            query.Append("       [MasterCode2] = 0 AND ");
            query.Append("       [Date]=@date ");

            return query.ToString();
        }

        public static string InsertAccountEnteryIntoDailySum(double amount)
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [DailySum]( ");
            query.Append("       [MasterCode1], ");
            query.Append("       [MasterCode2], ");
            query.Append("       [MasterType], ");
            query.Append("       [Date], ");

            // As with inventory, the argument only chooses the column; the stored figure is
            // whatever @amount holds.
            if (amount > 0)
            {
                query.Append("       [Cr1]) ");
            }
            else
            {
                query.Append("       [Dr1]) ");
            }

            query.Append("VALUES(");
            query.Append("       @masterCode1, ");
            query.Append("       @masterCode2, ");
            query.Append("       @masterType, ");
            query.Append("       @date, ");
            query.Append("       @amount) ");

            return query.ToString();
        }

        public static string UpdateAccountEnteryIntoDailySum(double amount)
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE [DailySum] SET");

            // Unlike the inventory update, no absolute value is taken here: the chosen column
            // receives @amount exactly as bound.
            if (amount > 0)
            {
                query.Append("       [Cr1] = [Cr1] + @amount ");
            }
            else
            {
                query.Append("       [Dr1] = [Dr1] + @amount ");
            }

            query.Append("WHERE");
            // Column names here are unbracketed and in mixed case. [MasterCode2] is the literal 0,
            // matching CheckAccountingEnteryExistInDailySum.
            query.Append("       MASTERCODE1 = @masterCode1 And MasterCode2 = 0 And ");
            query.Append("       Date=@date ");

            return query.ToString();
        }
        /// <summary>
        /// Inserts one Peddle_Master row with nine bound values, [SID] included. It uses the same
        /// column list as the Peddle_Voucher insert. GetPeddleMasterID later reads [SID] back by
        /// [Type], [UID], [MID] and [CreatedBy].
        /// </summary>
        public static string InsertMasterIntoPeddleMaster()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Peddle_Master](");
            query.Append("       [CreatedOn], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [UID], ");
            query.Append("       [MID], ");
            query.Append("       [SID], ");
            query.Append("       [Type], ");
            query.Append("       [Latitude], ");
            query.Append("       [Longitude], ");
            query.Append("       [Location]) ");
            query.Append("VALUES(");
            query.Append("       @createdOn, ");
            query.Append("       @createdBy, ");
            query.Append("       @uId, ");
            query.Append("       @mId, ");
            query.Append("       @sId, ");
            query.Append("       @type, ");
            query.Append("       @latitude, ");
            query.Append("       @longitude, ");
            query.Append("       @location) ");

            return query.ToString();
        }

        public static string InsertMasterIntoMaster1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Master1]( ");
            query.Append("       [Code], ");
            query.Append("       [Name], ");
            query.Append("       [Alias], ");
            query.Append("       [PrintName], ");
            query.Append("       [MasterType], ");
            query.Append("       [ParentGrp], ");
            query.Append("       [I6], ");
            query.Append("       [Stamp], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [CreationTime]) ");
            query.Append("VALUES(");
            query.Append("       @code, ");
            query.Append("       @name, ");
            query.Append("       @alias, ");
            query.Append("       @print, ");
            query.Append("       @type, ");
            query.Append("       @parent, ");
            query.Append("       @i6, ");
            query.Append("       @stamp, ");
            query.Append("       @createdBy, ");
            query.Append("       @creationTime) ");

            return query.ToString();
        }

        /// <summary>
        /// Inserts the Folio1 row for a master, with only its code and type.
        /// </summary>
        public static string InsertMasterIntoFolio1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Folio1]( ");
            query.Append("       [MasterCode], ");
            query.Append("       [MasterType]) ");
            query.Append("VALUES(");
            query.Append("       @masterCode, ");
            query.Append("       @masterType) ");

            return query.ToString();
        }

        public static string InsertMasterIntoHelp1()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Help1]( ");
            query.Append("       [RecType], ");
            query.Append("       [MasterType], ");
            query.Append("       [Code], ");
            query.Append("       [NameAlias], ");
            query.Append("       [NameOrAlias], ");
            query.Append("       [ParentGroup], ");
            query.Append("       [MasterSeries], ");
            query.Append("       [DefaultMCCode], ");
            query.Append("       [Status]) ");
            query.Append("VALUES(");
            query.Append("       @recType, ");
            query.Append("       @masterType, ");
            query.Append("       @masterCode, ");
            query.Append("       @masterName, ");
            query.Append("       @masterSearch, ");
            query.Append("       @masterGroup, ");
            query.Append("       @masterSeries, ");
            query.Append("       @masterMCCode, ");
            query.Append("       @masterStatus) ");

            return query.ToString();
        }

        /// <summary>
        /// Inserts a MasterAddressInfo row. There are ten columns but only nine parameters, because
        /// [RegionCodeLong] is always written as the literal 0. PendingBills later reads [Mobile]
        /// from this table through [MasterCode].
        /// </summary>
        public static string InsertMasterIntoAddressInfo()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [MasterAddressInfo]( ");
            query.Append("       [MasterCode], ");
            query.Append("       [CountryCodeLong], ");
            query.Append("       [StateCodeLong], ");
            query.Append("       [RegionCodeLong], ");
            query.Append("       [Address1], ");
            query.Append("       [Address2], ");
            query.Append("       [Address3], ");
            query.Append("       [Pincode], ");
            query.Append("       [Email], ");
            query.Append("       [Mobile]) ");
            query.Append("VALUES(");
            query.Append("       @masterCode, ");
            query.Append("       @masterCountry, ");
            query.Append("       @masterState, ");
            query.Append("       0, ");
            query.Append("       @masterAddress1, ");
            query.Append("       @masterAddress2, ");
            query.Append("       @masterAddress3, ");
            query.Append("       @masterPincode, ");
            query.Append("       @masterEmail, ");
            query.Append("       @masterMobile) ");

            return query.ToString();
        }

        /// <summary>
        /// Inserts one Peddle_Voucher row. The column list and placeholders are identical to
        /// InsertMasterIntoPeddleMaster; only the table differs.
        /// </summary>
        public static string InsertVoucherIntoPeddleVoucher()
        {
            StringBuilder query = new StringBuilder();

            query.Append("INSERT INTO [Peddle_Voucher](");
            query.Append("       [CreatedOn], ");
            query.Append("       [CreatedBy], ");
            query.Append("       [UID], ");
            query.Append("       [MID], ");
            query.Append("       [SID], ");
            query.Append("       [Type], ");
            query.Append("       [Latitude], ");
            query.Append("       [Longitude], ");
            query.Append("       [Location]) ");
            query.Append("VALUES(");
            query.Append("       @createdOn, ");
            query.Append("       @createdBy, ");
            query.Append("       @uId, ");
            query.Append("       @mId, ");
            query.Append("       @sId, ");
            query.Append("       @type, ");
            query.Append("       @latitude, ");
            query.Append("       @longitude, ");
            query.Append("       @location) ");

            return query.ToString();
        }

        public static string InsertSaleIntoTran1()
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

        public static string InsertSaleBillSundryIntoTran2()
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

        /// <summary>
        /// Inserts a Tran2 row that has [ShortNar] and only [Value1], ten columns in all. It
        /// otherwise matches the bill-sundry insert.
        /// </summary>
        public static string InsertSaleAccountsEntryIntoTran2()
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
        /// Inserts a sale line into Tran2. The line has 34 columns, or 36 when version is exactly
        /// "17", which adds [D33] and [D34]. The comparison is an exact string match, so "17.0", "
        /// 17" or null all give the 34-column form.
        /// </summary>
        public static string InsertSaleVoucherIntoTran2(string version)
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

            // [D33] and [D34] sit between [D14] and [D18] in the column list. The matching
            // placeholders must be added at the same point in the VALUES list.
            if (version == "17")
            {
                query.Append("       [D33], ");
                query.Append("       [D34], ");
            }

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

            // This test must stay the same as the one above, so the column count and value count
            // match: 36 and 36 for "17", 34 and 34 otherwise. Changing one without the other makes
            // the INSERT fail.
            if (version == "17")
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

        /// <summary>
        /// Inserts a Tran3 reference row with eighteen bound values. These are the rows
        /// PendingBills reads back by [RecType], [Method], [MasterCode1], [MasterCode2], [Value1],
        /// [No] and [RefCode]. IsReferenceNumberExist matches on the same [No] and [MasterCode1].
        /// </summary>
        public static string InsertSaleIntoTran3()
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
    }
}
