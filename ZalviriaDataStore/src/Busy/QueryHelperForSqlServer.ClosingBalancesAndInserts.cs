/*
 * Builds SQL Server command texts for tables such as Master1, Folio1, Tran1 to Tran5, DailySum and
 * the Peddle_ tables; each method is static, keeps no state and only returns a string, so the
 * caller must bind every @-parameter named in the text before running it. The closing-balance
 * builders come in pairs: a delete that clears the whole target table, then an INSERT ... SELECT
 * that rebuilds it from opening and Tran2 totals, stamped with @lastUpdationDate. DailySum writes
 * are a check query followed by an insert or an update on the same key, with the sign of the
 * quantity or amount choosing the credit or debit columns. The master and voucher builders each
 * fill one table, and a version string of "17" or "18" adds extra columns to some voucher inserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        #region Item Download

        public static string DeleteFromItemDownload()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("DELETE ");
            strBuilder.Append("FROM ");
            strBuilder.Append("[Peddle_ItemDownload] ");
            strBuilder.Append("WHERE ");
            strBuilder.Append("     UserID = @userID ");

            #endregion

            return strBuilder.ToString();
        }

        public static string InsertIntoItemDownload(byte selectionType, IList<long> masterCodes)
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            // Target columns and SELECT expressions line up by position: @userID, Code and Stamp
            // fill UserID, Code and Stamp in that order.
            strBuilder.Append("INSERT INTO [Peddle_ItemDownload]( ");
            strBuilder.Append("       [UserID], ");
            strBuilder.Append("       [Code], ");
            strBuilder.Append("       [Stamp] ) ");
            strBuilder.Append("SELECT ");
            strBuilder.Append("       @userID, ");
            strBuilder.Append("       Code, ");
            strBuilder.Append("       Stamp  ");
            strBuilder.Append("FROM [Master1] ");

            strBuilder.Append("WHERE ");
            strBuilder.Append("     MasterType=6 "); 
            // The codes are joined straight into the text as numbers rather than bound as
            // parameters, so the list needs at least one code: an empty list leaves "IN ()", and a
            // null list makes string.Join throw ArgumentNullException.
            if (selectionType == 3)
            {
                strBuilder.Append(" AND PARENTGRP IN (" + string.Join(",",masterCodes)+")");
            }
            else
            {
                strBuilder.Append(" AND CODE IN (" + string.Join(",",masterCodes)+")");
            }

            #endregion

            return strBuilder.ToString();
        }

        public static string ListItemDownloadStamp()
        {
            #region StringBilder

            StringBuilder strBilder = new StringBuilder();
            strBilder.Append("SELECT ");
            strBilder.Append("       [Code], ");
            strBilder.Append("       [Stamp] ");
            strBilder.Append("FROM ");
            strBilder.Append("       [Peddle_ItemDownload] ");
            strBilder.Append("WHERE");
            strBilder.Append("       [UserID] = @userId ");

            #endregion

            return strBilder.ToString();
        }

        #endregion

        #region Closing Balance

        #region For Account

        /// <summary>
        /// Deletes every row in Peddle_AccountClosingBalance with no filter;
        /// InsertIntoAccountClosingBalance re-adds a row for each account master, so this has to
        /// run first to leave one row per code.
        /// </summary>
        public static string DeleteFromAccountClosingBalance()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("DELETE ");
            strBuilder.Append("FROM ");
            strBuilder.Append("[Peddle_AccountClosingBalance] ");

            #endregion

            return strBuilder.ToString();
        }

        public static string InsertIntoAccountClosingBalance()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            // Opening subquery: folds Folio1 down to one row per MasterCode, so the later join
            // cannot repeat an account's transaction totals once per folio row.
            strBuilder.Append("SELECT");
            strBuilder.Append("       F.[MasterCode], ");
            strBuilder.Append("       SUM(F.[D1]) as [OpeningBalance1], ");
            strBuilder.Append("       SUM(F.[D2]) as [OpeningBalance2] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [Folio1] F ");
            strBuilder.Append("GROUP BY");
            strBuilder.Append("       F.[MasterCode] ");

            StringBuilder strRunningBalanceQuery = new StringBuilder();

            // Running subquery: sums Tran2 per MasterCode1, again one row per code. Grouping both
            // sides before the join matters: joining raw rows for an account with two folio rows
            // and three Tran2 rows would give six combined rows and count each amount two or three
            // times.
            strRunningBalanceQuery.Append("SELECT");
            strRunningBalanceQuery.Append("       T.[MasterCode1], ");
            strRunningBalanceQuery.Append("       SUM(T.[Value1]) as [RunningBalance1], ");
            strRunningBalanceQuery.Append("       SUM(T.[Value2]) as [RunningBalance2] ");
            strRunningBalanceQuery.Append("FROM");
            strRunningBalanceQuery.Append("       [TRAN2] T ");
            strRunningBalanceQuery.Append("WHERE");
            // RecType 1 limits the sum to those Tran2 rows; the item builders below use RecType 2
            // on the same table.
            strRunningBalanceQuery.AppendFormat(" T.[RecType] = {0} ",
                1);
            strRunningBalanceQuery.Append("GROUP BY");
            strRunningBalanceQuery.Append("       T.[MasterCode1] ");

            StringBuilder sb = new StringBuilder();
            // The outer INSERT ... SELECT maps its five expressions to the five target columns by
            // position, and @lastUpdationDate gives every row written in one run the same
            // LastUpdatedOn.
            sb.Append("INSERT INTO [Peddle_AccountClosingBalance](");
            sb.Append("       [Code], ");
            sb.Append("       [Name], ");
            sb.Append("       [MainClosingBal], ");
            sb.Append("       [AltClosingBal], ");
            sb.Append("       [LastUpdatedOn] ) ");

            sb.Append("SELECT");
            sb.Append("       M1.[Code], ");
            sb.Append("       M1.[Name], ");
            // ISNULL turns a missing side into 0. Worked example: an account whose Folio1 D1 sums
            // to 500 and whose Tran2 Value1 sums to -200 gets MainClosingBal 300; an account with
            // no rows in either gets 0 rather than NULL.
            sb.Append("       ( ");
            sb.Append("          ISNULL(F1.[OpeningBalance1],0) + ");
            sb.Append("          ISNULL(T2.[RunningBalance1],0)   ");
            sb.Append("       ) as [MainClosingBal], ");
            sb.Append("       ( ");
            sb.Append("         ISNULL(F1.[OpeningBalance2],0) + ");
            sb.Append("         ISNULL(T2.[RunningBalance2],0)   ");
            sb.Append("       ) as [AltClosingBal], ");
            sb.Append(" @lastUpdationDate ");

            sb.Append("FROM ");
            sb.Append("       [Master1] M1 ");

            // LEFT JOIN keeps every account master even when it has no folio or Tran2 rows, which
            // is why the ISNULL defaults above are needed.
            sb.Append("LEFT JOIN");
            // AppendFormat turns the inner builder into text and wraps it in parentheses as a
            // derived table named F1.
            sb.AppendFormat(" ({0}) F1 ", strBuilder);
            sb.Append("       ON F1.[MasterCode] = M1.[Code] ");

            sb.Append("LEFT JOIN");
            sb.AppendFormat(" ({0}) T2 ", strRunningBalanceQuery);
            sb.Append("       ON T2.[MasterCode1] = M1.[Code] ");

            sb.Append("WHERE");
            // Only MasterType 2 masters receive a row; masters of other types are not written to
            // this table.
            sb.AppendFormat(" M1.[MasterType] = {0} ", 2);
            #endregion

            return sb.ToString();
        }
        #endregion

        #region For Item

        /// <summary>
        /// Clears all of Peddle_ItemClosingBalance with no filter; it runs before
        /// InsertIntoItemClosingBalance so that each item code ends up with a single row.
        /// </summary>
        public static string DeleteFromItemClosingBalance()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("DELETE ");
            strBuilder.Append("FROM ");
            strBuilder.Append("[Peddle_ItemClosingBalance] ");

            #endregion

            return strBuilder.ToString();
        }

        /// <summary>
        /// Same shape as the account version but for items: opening stock is Tran4 D1 and D2 summed
        /// per MasterCode1, running stock is Tran2 Value1 and Value2 where RecType is 2, and only
        /// item masters (MasterType 6) with B21 equal to 0 get a row.
        /// </summary>
        public static string InsertIntoItemClosingBalance()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("SELECT");
            strBuilder.Append("       T.[MasterCode1], ");
            strBuilder.Append("       SUM(T.[D1]) as [OpeningStock1], ");
            strBuilder.Append("       SUM(T.[D2]) as [OpeningStock2] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [Tran4] T ");
            strBuilder.Append("GROUP BY");
            strBuilder.Append("       T.[MasterCode1] ");

            StringBuilder strRunningStockQuery = new StringBuilder();

            strRunningStockQuery.Append("SELECT");
            strRunningStockQuery.Append("       T.[MasterCode1], ");
            strRunningStockQuery.Append("       SUM(T.[Value1]) as [RunningStock1], ");
            strRunningStockQuery.Append("       SUM(T.[Value2]) as [RunningStock2] ");
            strRunningStockQuery.Append("FROM");
            strRunningStockQuery.Append("       [TRAN2] T ");
            strRunningStockQuery.Append("WHERE");
            strRunningStockQuery.AppendFormat(" T.[RecType] = {0} ",
                2);
            strRunningStockQuery.Append("GROUP BY");
            strRunningStockQuery.Append("       T.[MasterCode1] ");

            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [Peddle_ItemClosingBalance](");
            sb.Append("       [Code], ");
            sb.Append("       [Name], ");
            sb.Append("       [MainClosingBal], ");
            sb.Append("       [AltClosingBal], ");
            sb.Append("       [LastUpdatedOn] ) ");

            sb.Append("SELECT");
            sb.Append("       M1.[Code], ");
            sb.Append("       M1.[Name], ");
            // The SELECT aliases MainClosingStock and AltClosingStock, but INSERT ... SELECT maps
            // columns by position, so these values land in MainClosingBal and AltClosingBal.
            // Example: Tran4 D1 totalling 40 and Tran2 Value1 totalling -15 give MainClosingBal
            // 25.
            sb.Append("       ( ");
            sb.Append("         ISNULL(T4.[OpeningStock1],0) + ");
            sb.Append("         ISNULL(T2.[RunningStock1],0)  ");
            sb.Append("       ) as [MainClosingStock], ");
            sb.Append("       ( ");
            sb.Append("         ISNULL(T4.[OpeningStock2],0) + ");
            sb.Append("         ISNULL(T2.[RunningStock2],0)   ");
            sb.Append("       ) as [AltClosingStock], ");

            sb.Append("       @lastUpdationDate  ");
            sb.Append("FROM");
            sb.Append("       [Master1] M1 ");

            // Both derived tables hold one row per MasterCode1, so the two LEFT JOINs cannot
            // multiply each other's rows; items with no stock movement get 0 through ISNULL.
            sb.Append("LEFT JOIN");
            sb.AppendFormat(" ({0}) T4 ", strBuilder);
            sb.Append("       ON T4.[MasterCode1] = M1.[Code] ");

            sb.Append("LEFT JOIN");
            sb.AppendFormat(" ({0}) T2 ", strRunningStockQuery);
            sb.Append("       ON T2.[MasterCode1] = M1.[Code] ");

            sb.Append("WHERE");
            // The trailing AND joins this test to the B21 test on the next line, so the two lines
            // have to change together.
            sb.AppendFormat(" M1.[MasterType] = {0} AND ", 6);
            sb.Append("       M1.[B21] = 0 ");

            #endregion

            return sb.ToString();
        }

        #endregion

        #region For Item MC Wise

        /// <summary>
        /// Clears all of Peddle_ItemClosingBalanceMCWise with no filter; this is the per-MC table
        /// that InsertIntoItemClosingBalanceMCWise rebuilds.
        /// </summary>
        public static string DeleteFromItemClosingBalanceMCWise()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("DELETE ");
            strBuilder.Append("FROM ");
            strBuilder.Append("[Peddle_ItemClosingBalanceMCWise] ");

            #endregion

            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds item closing stock split by MasterCode2, written to MCCode. Tran4 opening rows
        /// and Tran2 RecType 2 rows are each summed per item and MasterCode2 pair, stacked
        /// together, summed again per pair, and joined to item masters with MasterType 6 and B21
        /// equal to 0. An item can therefore get several rows, one for each MasterCode2 it has
        /// movement in.
        /// </summary>
        public static string InsertIntoItemClosingBalanceMCWise()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            // Both inner queries name their sums MainStock and AltStock and list their columns in
            // the same order, because UNION ALL matches columns by position and takes the names
            // from the first query.
            strBuilder.Append("SELECT");
            strBuilder.Append("       T.[MasterCode1], ");
            strBuilder.Append("       T.[MasterCode2], ");
            strBuilder.Append("       SUM(T.[D1]) as [MainStock], ");
            strBuilder.Append("       SUM(T.[D2]) as [AltStock] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [Tran4] T ");
            strBuilder.Append("GROUP BY");
            strBuilder.Append("       T.[MasterCode1],T.[MasterCode2] ");

            StringBuilder strRunningStockQuery = new StringBuilder();

            strRunningStockQuery.Append("SELECT");
            strRunningStockQuery.Append("       T.[MasterCode1], ");
            strRunningStockQuery.Append("       T.[MasterCode2], ");
            strRunningStockQuery.Append("       SUM(T.[Value1]) as [MainStock], ");
            strRunningStockQuery.Append("       SUM(T.[Value2]) as [AltStock] ");
            strRunningStockQuery.Append("FROM");
            strRunningStockQuery.Append("       [TRAN2] T ");
            strRunningStockQuery.Append("WHERE");
            strRunningStockQuery.AppendFormat(" T.[RecType] = {0} ",
                2);
            strRunningStockQuery.Append("GROUP BY");
            strRunningStockQuery.Append("       T.[MasterCode1],T.[MasterCode2] ");

            StringBuilder sb = new StringBuilder();
            // Six target columns; the SELECT below supplies them in the same order.
            sb.Append("INSERT INTO [Peddle_ItemClosingBalanceMCWise](");
            sb.Append("       [Code] , ");
            sb.Append("       [Name] , ");
            sb.Append("       [MCCode] , ");
            sb.Append("       [MainClosingBal] , ");
            sb.Append("       [AltClosingBal] , ");
            sb.Append("       [LastUpdatedOn] ) ");


            sb.Append("SELECT");
            sb.Append("       M1.[Code], ");
            sb.Append("       M1.[Name], ");
            // An item with no Tran4 or Tran2 rows still gets one row from the LEFT JOIN. Its
            // MCCode becomes 0 through ISNULL, while its two balance columns stay NULL because
            // they are not wrapped in ISNULL.
            sb.Append("       ISNULL(tp2.[MasterCode2],0), ");
            sb.Append("       tp2.[MainClosingStock], ");
            sb.Append("       tp2.[AltClosingStock], ");
            sb.Append("       @lastUpdationDate  ");
            sb.Append("FROM");
            sb.Append("       [Master1] M1 ");
            sb.Append(" LEFT JOIN ");
            // The outer grouping adds the opening and running totals of each pair. Example: item
            // 10 under MasterCode2 5, with Tran4 D1 totalling 100 and Tran2 Value1 totalling -30,
            // yields one row with MainClosingStock 70.
            sb.Append(" ( Select [MasterCode1], [MasterCode2], Sum(ISNULL([MainStock],0)) as [MainClosingStock],");
            sb.Append(" Sum(ISNULL([AltStock],0)) as [AltClosingStock] FROM (");

            sb.AppendFormat(" {0} ", strBuilder);
            // UNION ALL rather than UNION: if an opening row and a running row carried the same
            // code, MC and sums, UNION would drop one of them and the total would lose that
            // amount.
            sb.Append("       Union ALL ");
            sb.AppendFormat(" {0} ) TP ", strRunningStockQuery);
            sb.Append("  Group By tp.[MasterCode1], tp.[MasterCode2]) tp2 ");
            sb.Append("  ON tp2.[MasterCode1] = m1.[Code] ");

            sb.Append("WHERE");
            sb.AppendFormat(" M1.[MasterType] = {0} AND ", 6);
            sb.Append("       M1.[B21] = 0 ");

            sb.Append("       ORDER BY M1.[Code] ");

            #endregion

            return sb.ToString();
        }

        #endregion

        #endregion

        #region Inventory Entery

        public static string CheckInventoryEnteryExistInDailySum()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT ");
            strBuilder.Append("       [MasterCode1] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [DailySum] ");
            strBuilder.Append("WHERE");
            strBuilder.Append("       [MasterCode1]=@itemCode AND ");
            strBuilder.Append("       [MasterCode2] =@godownCode AND ");
            strBuilder.Append("       [Date]=@date ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertInventoryEnteryIntoDailySum(double quantity)
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [DailySum]( ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [MasterCode2], ");
            strBuilder.Append("       [MasterType], ");
            strBuilder.Append("       [Date], ");
            if (quantity > 0)
            {
                strBuilder.Append("       [Cr1], ");
                strBuilder.Append("       [Cr2], ");
                strBuilder.Append("       [Cr3], ");
            }
            else
            {
                strBuilder.Append("       [Dr1], ");
                strBuilder.Append("       [Dr2], ");
                strBuilder.Append("       [Dr3], ");
            }
            strBuilder.Append("       [D1], ");
            strBuilder.Append("       [D2]) ");
            // VALUES is positional: @quantity1, @quantity2 and @amount fill whichever three Cr or
            // Dr columns were chosen above, and @d1 and @d2 fill D1 and D2, so both lists must
            // keep the same order.
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @masterCode2, ");
            strBuilder.Append("       @masterType, ");
            strBuilder.Append("       @date, ");
            strBuilder.Append("       @quantity1, ");
            strBuilder.Append("       @quantity2, ");
            strBuilder.Append("       @amount, ");
            strBuilder.Append("       @d1,");
            strBuilder.Append("       @d2) ");
            #endregion

            return strBuilder.ToString();
        }

        /// <summary>
        /// Adds one entry onto an existing DailySum row. Unlike the insert, the quantity goes into
        /// the SQL text as a literal, formatted in invariant culture so the decimal separator is
        /// always a dot. Example: 2.5 gives "[Cr1] = [Cr1] + 2.5"; -3 goes to the debit side as
        /// "[Dr1] = [Dr1] + 3" after Math.Abs. A quantity of 0 takes the debit branch and adds 0.
        /// </summary>
        public static string UpdateInventoryEnteryIntoDailySum(double quantity)
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("UPDATE [DailySum] SET");
            if (quantity > 0)
            {
                strBuilder.AppendFormat(CultureInfo.InvariantCulture, "       [Cr1] = [Cr1] + {0}, ", quantity);
                strBuilder.AppendFormat(CultureInfo.InvariantCulture, "       [Cr2] = [Cr2] + {0}, ", quantity);
                // The amount is still bound through @amount and is added unchanged on both
                // branches; only the quantity is made positive.
                strBuilder.Append("             [Cr3] = [Cr3] + @amount, ");
            }
            else
            {
                strBuilder.AppendFormat(CultureInfo.InvariantCulture, "       [Dr1] = [Dr1] + {0}, ", Math.Abs(quantity));
                strBuilder.AppendFormat(CultureInfo.InvariantCulture, "       [Dr2] = [Dr2] + {0}, ", Math.Abs(quantity));
                strBuilder.Append("             [Dr3]= [Dr3] + @amount, ");
            }
            // D1 and D2 are increased on either branch by @d1 and @d2.
            strBuilder.Append("       [D1]= [D1] + @d1, ");
            strBuilder.Append("       [D2]= [D2] + @d2 ");
            // Matches on @masterCode1, @masterCode2 and @date, the same three columns the check
            // query tests; if no row matches, the statement changes nothing.
            strBuilder.Append("WHERE");
            strBuilder.Append("       [MasterCode1] = @masterCode1 AND ");
            strBuilder.Append("       [MasterCode2] = @masterCode2 AND ");
            strBuilder.Append("       [Date]= @date ");
            #endregion

            return strBuilder.ToString();
        }

        public static string DeleteInventoryEntryFromDailySum()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("DELETE");
            strBuilder.Append("   ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [DailySum] ");
            strBuilder.Append("WHERE");
            strBuilder.Append("       [MasterCode1]=@itemCode AND ");
            strBuilder.Append("       [MasterCode2] = @seriesCode AND ");
            strBuilder.Append("       [Date]>=@date AND  ");
            strBuilder.Append("       [Date] Not In (@date) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertCostCentreIntoTran5()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Tran5](");
            strBuilder.Append("       [VchCode],");
            strBuilder.Append("       [MasterCode1],");
            strBuilder.Append("       [MasterCode2],");
            strBuilder.Append("       [SrNo],");
            strBuilder.Append("       [VchType],");
            strBuilder.Append("       [Date], ");
            strBuilder.Append("       [VchNo],");
            strBuilder.Append("       [VchSeriesCode],");
            strBuilder.Append("       [Value1],");
            strBuilder.Append("       [ShortNar])");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @masterCode2, ");
            strBuilder.Append("       @srNo, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @creationDate, ");
            strBuilder.Append("       @vchNo, ");
            strBuilder.Append("       @vchSeriesCode, ");
            strBuilder.Append("       @value1, ");
            strBuilder.Append("       @shortNarration) ");

            #endregion

            return strBuilder.ToString();
        }
        #endregion

        #region Accounting Entery

        public static string CheckAccountingEnteryExistInDailySum()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT ");
            strBuilder.Append("       [MasterCode1] ");
            strBuilder.Append("FROM");
            strBuilder.Append("       [DailySum] ");
            strBuilder.Append("WHERE");
            strBuilder.Append("       [MasterCode1]=@masterCode1 AND ");
            strBuilder.Append("       [MasterCode2] = 0 AND ");
            strBuilder.Append("       [Date]=@date ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertAccountEnteryIntoDailySum(double amount)
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [DailySum]( ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [MasterCode2], ");
            strBuilder.Append("       [MasterType], ");
            strBuilder.Append("       [Date], ");
            // The C# amount argument only chooses the column; the stored figure is whatever the
            // caller binds to @amount, and it need not be the same number.
            if (amount>0)
            {
                strBuilder.Append("       [Cr1]) ");
            }
            else
            {
                strBuilder.Append("       [Dr1]) ");
            }
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @masterCode2, ");
            strBuilder.Append("       @masterType, ");
            strBuilder.Append("       @date, ");
            strBuilder.Append("       @amount) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string UpdateAccountEnteryIntoDailySum(double amount)
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("UPDATE [DailySum] SET");
            if (amount>0)
            {
                strBuilder.Append("       [Cr1] = [Cr1] + @amount ");
            }
            else
            {
                strBuilder.Append("       [Dr1] = [Dr1] + @amount ");
            }
            strBuilder.Append("WHERE");
            strBuilder.Append("       MASTERCODE1 = @masterCode1 And MasterCode2 = 0 And ");
            strBuilder.Append("       Date=@date ");
            #endregion

            return strBuilder.ToString();
        }

        #endregion

        #region Insert Master

        /// <summary>
        /// Inserts one Peddle_Master row holding creation time and user, the UID, MID and SID
        /// values, the type, and the latitude, longitude and location. Every column is bound from a
        /// parameter of matching name.
        /// </summary>
        public static string InsertMasterIntoPeddleMaster()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Peddle_Master](");
            strBuilder.Append("       [CreatedOn], ");
            strBuilder.Append("       [CreatedBy], ");
            strBuilder.Append("       [UID], ");
            strBuilder.Append("       [MID], ");
            strBuilder.Append("       [SID], ");
            strBuilder.Append("       [Type], ");
            strBuilder.Append("       [Latitude], ");
            strBuilder.Append("       [Longitude], ");
            strBuilder.Append("       [Location]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @createdOn, ");
            strBuilder.Append("       @createdBy, ");
            strBuilder.Append("       @uId, ");
            strBuilder.Append("       @mId, ");
            strBuilder.Append("       @sId, ");
            strBuilder.Append("       @type, ");
            strBuilder.Append("       @latitude, ");
            strBuilder.Append("       @longitude, ");
            strBuilder.Append("       @location) ");

            #endregion

            return strBuilder.ToString();
        }

        public static string InsertMasterIntoMaster1()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [Master1]( ");
            strBuilder.Append("       [Code], ");
            strBuilder.Append("       [Name], ");
            strBuilder.Append("       [Alias], ");
            strBuilder.Append("       [PrintName], ");
            strBuilder.Append("       [MasterType], ");
            strBuilder.Append("       [ParentGrp], ");
            strBuilder.Append("       [I6], ");
            strBuilder.Append("       [Stamp], ");
            strBuilder.Append("       [CreatedBy], ");
            strBuilder.Append("       [CreationTime]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @code, ");
            strBuilder.Append("       @name, ");
            strBuilder.Append("       @alias, ");
            strBuilder.Append("       @print, ");
            strBuilder.Append("       @type, ");
            strBuilder.Append("       @parent, ");
            strBuilder.Append("       @I6, ");
            strBuilder.Append("       @stamp, ");
            strBuilder.Append("       @createdBy, ");
            strBuilder.Append("       @creationTime) ");
            #endregion

            return strBuilder.ToString();
        }

        /// <summary>
        /// Adds a Folio1 row holding only the master code and type; all other columns are left to
        /// the table's defaults or NULL.
        /// </summary>
        public static string InsertMasterIntoFolio1()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [Folio1]( ");
            strBuilder.Append("       [MasterCode], ");
            strBuilder.Append("       [MasterType]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @masterCode, ");
            strBuilder.Append("       @masterType) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertMasterIntoHelp1()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [Help1]( ");
            strBuilder.Append("       [RecType], ");
            strBuilder.Append("       [MasterType], ");
            strBuilder.Append("       [Code], ");
            strBuilder.Append("       [NameAlias], ");
            strBuilder.Append("       [NameOrAlias], ");
            strBuilder.Append("       [ParentGroup], ");
            strBuilder.Append("       [MasterSeries], ");
            strBuilder.Append("       [DefaultMCCode], ");
            strBuilder.Append("       [Status]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @recType, ");
            strBuilder.Append("       @masterType, ");
            strBuilder.Append("       @masterCode, ");
            strBuilder.Append("       @masterName, ");
            strBuilder.Append("       @masterSearch, ");
            strBuilder.Append("       @masterGroup, ");
            strBuilder.Append("       @masterSeries, ");
            strBuilder.Append("       @masterMCCode, ");
            strBuilder.Append("       @masterStatus) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertMasterIntoAddressInfo()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [MasterAddressInfo]( ");
            strBuilder.Append("       [MasterCode], ");
            strBuilder.Append("       [CountryCodeLong], ");
            strBuilder.Append("       [StateCodeLong], ");
            strBuilder.Append("       [RegionCodeLong], ");
            strBuilder.Append("       [Address1], ");
            strBuilder.Append("       [Address2], ");
            strBuilder.Append("       [Address3], ");
            strBuilder.Append("       [Pincode], ");
            strBuilder.Append("       [Email], ");
            strBuilder.Append("       [Mobile]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @masterCode, ");
            strBuilder.Append("       @masterCountry, ");
            strBuilder.Append("       @masterState, ");
            strBuilder.Append("       0, ");//Region is always 0
            strBuilder.Append("       @masterAddress1, ");
            strBuilder.Append("       @masterAddress2, ");
            strBuilder.Append("       @masterAddress3, ");
            strBuilder.Append("       @masterPincode, ");
            strBuilder.Append("       @masterEmail, ");
            strBuilder.Append("       @masterMobile) ");
            #endregion

            return strBuilder.ToString();
        }

        #endregion

        #region Insert Voucher

        /// <summary>
        /// Same column list and parameters as InsertMasterIntoPeddleMaster, but written to
        /// Peddle_Voucher for a voucher instead of a master.
        /// </summary>
        public static string InsertVoucherIntoPeddleVoucher()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Peddle_Voucher](");
            strBuilder.Append("       [CreatedOn], ");
            strBuilder.Append("       [CreatedBy], ");
            strBuilder.Append("       [UID], ");
            strBuilder.Append("       [MID], ");
            strBuilder.Append("       [SID], ");
            strBuilder.Append("       [Type], ");
            strBuilder.Append("       [Latitude], ");
            strBuilder.Append("       [Longitude], ");
            strBuilder.Append("       [Location]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @createdOn, ");
            strBuilder.Append("       @createdBy, ");
            strBuilder.Append("       @uId, ");
            strBuilder.Append("       @mId, ");
            strBuilder.Append("       @sId, ");
            strBuilder.Append("       @type, ");
            strBuilder.Append("       @latitude, ");
            strBuilder.Append("       @longitude, ");
            strBuilder.Append("       @location) ");

            #endregion

            return strBuilder.ToString();
        }

        public static string InsertVoucherIntoOtherInfo()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("INSERT INTO [VchOtherInfo]( ");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [Narration1], ");
            strBuilder.Append("       [GrDate], ");
            strBuilder.Append("       [GrNo], ");
            strBuilder.Append("       [Transport], ");
            strBuilder.Append("       [Station], ");
            strBuilder.Append("       [VehicleNo]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @narration, ");
            strBuilder.Append("       @date, ");
            strBuilder.Append("       '', ");
            strBuilder.Append("       '', ");
            strBuilder.Append("       '', ");
            strBuilder.Append("       '') ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertSaleIntoTran1(string version)
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Tran1]( ");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [VchNo], ");
            strBuilder.Append("       [AutoVchNo], ");
            strBuilder.Append("       [VchType], ");
            strBuilder.Append("       [VchSeriesCode], ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [MasterCode2], ");
            strBuilder.Append("       [CM1], ");
            strBuilder.Append("       [CM4], ");
            strBuilder.Append("       [CM6], ");
            strBuilder.Append("       [VchAmtBaseCur], ");
            strBuilder.Append("       [VchSalePurcAmt], ");
            strBuilder.Append("       [OrgVchAmtBaseCur], ");
            strBuilder.Append("       [Stamp], ");
            strBuilder.Append("       [Status], ");
            strBuilder.Append("       [ApprovalStatus], ");
            strBuilder.Append("       [CreatedBy], ");
            strBuilder.Append("       [CreationTime], ");
            // [Date] takes @creationDate, not a parameter named @date.
            strBuilder.Append("       [Date], ");
            // The column list and the VALUES list are gated by the same test and must stay in
            // step. Each branch also carries the closing parenthesis, so whichever column comes
            // last closes its list.
            if (version == "17" || version == "18")
            {
                strBuilder.Append("       [StockUpdationDate], ");
                strBuilder.Append("       [GSTRepBasis]) ");
            }
            else
            {
                strBuilder.Append("       [StockUpdationDate]) ");
            }

            strBuilder.Append("VALUES(");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @vchNo, ");
            strBuilder.Append("       @autoVchNo, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @vchSeriesCode, ");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @masterCode2, ");
            strBuilder.Append("       @cm1, ");
            strBuilder.Append("       @cm4, ");
            strBuilder.Append("       @cm6, ");
            strBuilder.Append("       @vchAmtBaseCur, ");
            strBuilder.Append("       @vchSalePurcAmt, ");
            strBuilder.Append("       @orgVchAmtBaseCur, ");
            strBuilder.Append("       @stamp, ");
            strBuilder.Append("       @status, ");
            strBuilder.Append("       @approvalStatus, ");
            strBuilder.Append("       @createdBy, ");
            strBuilder.Append("       @creationTime, ");
            strBuilder.Append("       @creationDate, ");

            if (version == "17" || version == "18")
            {
                strBuilder.Append("       @stockUpdationDate, ");
                strBuilder.Append("       @gstReportBasis) ");
            }
            else
            {
                strBuilder.Append("       @stockUpdationDate) ");
            }
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertSaleBillSundryIntoTran2()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Tran2](");
            strBuilder.Append("       [RecType], ");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [VchNo], ");
            strBuilder.Append("       [VchType], ");
            strBuilder.Append("       [VchSeriesCode], ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [CM1], ");
            strBuilder.Append("       [CM2], ");
            strBuilder.Append("       [SrNo], ");
            strBuilder.Append("       [Value1], ");
            strBuilder.Append("       [Value2], ");
            strBuilder.Append("       [Value3], ");
            strBuilder.Append("       [Date]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @recType, ");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @vchNo, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @vchSeriesCode, ");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @cm1, ");
            strBuilder.Append("       @cm2, ");
            strBuilder.Append("       @srNo, ");
            strBuilder.Append("       @value1, ");
            strBuilder.Append("       @value2, ");
            strBuilder.Append("       @value3, ");
            strBuilder.Append("       @creationDate) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertSaleAccountsEntryIntoTran2()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Tran2](");
            strBuilder.Append("       [RecType], ");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [VchNo], ");
            strBuilder.Append("       [VchType], ");
            strBuilder.Append("       [VchSeriesCode], ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [SrNo], ");
            strBuilder.Append("       [Value1], ");
            strBuilder.Append("       [Date]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @recType, ");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @vchNo, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @vchSeriesCode, ");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @srNo, ");
            strBuilder.Append("       @value1, ");
            strBuilder.Append("       @creationDate) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertSaleVoucherIntoTran2(string version)
        {
            #region StringBilder
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Tran2](");
            strBuilder.Append("       [RecType], ");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [VchNo], ");
            strBuilder.Append("       [VchType], ");
            strBuilder.Append("       [VchSeriesCode], ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [MasterCode2], ");
            strBuilder.Append("       [PriceCategory], ");
            strBuilder.Append("       [SrNo], ");
            strBuilder.Append("       [Value1], ");
            strBuilder.Append("       [Value2], ");
            strBuilder.Append("       [Value3], ");
            strBuilder.Append("       [D1], ");
            strBuilder.Append("       [D2], ");
            strBuilder.Append("       [D3], ");
            strBuilder.Append("       [D4], ");
            strBuilder.Append("       [D5], ");
            strBuilder.Append("       [D6], ");
            strBuilder.Append("       [D7], ");
            strBuilder.Append("       [D8], ");
            strBuilder.Append("       [D9], ");
            strBuilder.Append("       [D10], ");
            strBuilder.Append("       [CM2], ");
            strBuilder.Append("       [CM3], ");
            strBuilder.Append("       [CM7], ");
            strBuilder.Append("       [C1], ");
            strBuilder.Append("       [D11], ");
            strBuilder.Append("       [D12], ");
            strBuilder.Append("       [D14], ");
            // Version "17" or "18" adds D33 and D34 between D14 and D18. VALUES adds @d33 and @d34
            // at the same spot under the same test, so the two lists stay aligned by position.
            if (version == "17" || version == "18")
            {
                strBuilder.Append("       [D33], ");
                strBuilder.Append("       [D34], ");
            }
            strBuilder.Append("       [D18], ");
            strBuilder.Append("       [CM1], ");
            strBuilder.Append("       [CM4], ");
            strBuilder.Append("       [CFMode], ");
            strBuilder.Append("       [Date]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @recType, ");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @vchNo, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @vchSeriesCode, ");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @masterCode2, ");
            strBuilder.Append("       @priceCategory, ");
            strBuilder.Append("       @srNo, ");
            strBuilder.Append("       @value1, ");
            strBuilder.Append("       @value2, ");
            strBuilder.Append("       @value3, ");
            strBuilder.Append("       @d1, ");
            strBuilder.Append("       @d2, ");
            strBuilder.Append("       @d3, ");
            strBuilder.Append("       @d4, ");
            strBuilder.Append("       @d5, ");
            strBuilder.Append("       @d6, ");
            strBuilder.Append("       @d7, ");
            strBuilder.Append("       @d8, ");
            strBuilder.Append("       @d9, ");
            strBuilder.Append("       @d10, ");
            strBuilder.Append("       @cm2, ");
            strBuilder.Append("       @cm3, ");
            strBuilder.Append("       @cm7, ");
            strBuilder.Append("       @c1, ");
            strBuilder.Append("       @d11, ");
            strBuilder.Append("       @d12, ");
            strBuilder.Append("       @d14, ");
            if (version == "17" || version == "18")
            {
                strBuilder.Append("       @d33, ");
                strBuilder.Append("       @d34, ");
            }
            strBuilder.Append("       @d18, ");
            strBuilder.Append("       @cm1, ");
            strBuilder.Append("       @cm4, ");
            strBuilder.Append("       @cfMode, ");
            strBuilder.Append("       @creationDate) ");
            #endregion

            return strBuilder.ToString();
        }

        public static string InsertSaleIntoTran3()
        {
            #region StringBilder

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("INSERT INTO [Tran3](");
            strBuilder.Append("       [RefCode], ");
            strBuilder.Append("       [Method], ");
            strBuilder.Append("       [Type], ");
            strBuilder.Append("       [No], ");
            strBuilder.Append("       [Value1], ");
            strBuilder.Append("       [RecType], ");
            strBuilder.Append("       [VchCode], ");
            strBuilder.Append("       [VchType], ");
            strBuilder.Append("       [MasterCode1], ");
            strBuilder.Append("       [MasterCode2], ");
            strBuilder.Append("       [RefGrp], ");
            strBuilder.Append("       [SrNo], ");
            strBuilder.Append("       [Date], ");
            strBuilder.Append("       [DueDate], ");
            strBuilder.Append("       [Status], ");
            strBuilder.Append("       [ItemSrNo], ");
            strBuilder.Append("       [MfgDate], ");
            strBuilder.Append("       [CM1]) ");
            strBuilder.Append("VALUES(");
            strBuilder.Append("       @refCode, ");
            strBuilder.Append("       @method, ");
            strBuilder.Append("       @type, ");
            strBuilder.Append("       @no, ");
            strBuilder.Append("       @value1, ");
            strBuilder.Append("       @recType, ");
            strBuilder.Append("       @vchCode, ");
            strBuilder.Append("       @vchType, ");
            strBuilder.Append("       @masterCode1, ");
            strBuilder.Append("       @masterCode2, ");
            strBuilder.Append("       @refGrp, ");
            strBuilder.Append("       @srNo, ");
            strBuilder.Append("       @date, ");
            strBuilder.Append("       @dueDate, ");
            strBuilder.Append("       @status, ");
            strBuilder.Append("       @itemSrNo, ");
            strBuilder.Append("       @mfgDate, ");
            strBuilder.Append("       @cm1) ");
            #endregion

            return strBuilder.ToString();
        }

        #endregion
    }
}
