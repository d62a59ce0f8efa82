/*
 * Builds Access SQL text for call records kept in Tran11, plus one insert into Tran1. The queries
 * list call allocations and call reports over a date range, look up the creation, latest next
 * action and latest allocation of one call, and list calls still pending. Every method is static,
 * takes no arguments, shares no state and returns a fresh string. The caller binds the named
 * parameters (@startDate, @endDate, @executive, @CallNo, @date, @vchtype and the insert values)
 * before running it. Display names come from Master1, matched on Code, either through inner joins
 * or through scalar subqueries.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        #region List Of Call Allocations

        public static string ListOfCallAllocations()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       T11.[VCHNO] as VoucherNo, ");
            builder.Append("       T11.[TranType], ");
            // The SWITCH reads the outer row's TranType. 1 looks the name up among Contact masters,
            // 2 among Ledger masters, and any other value yields null.
            builder.Append("(select");
            builder.Append("       SWITCH(T11.[TranType] = 1, ");
            builder.AppendFormat(" (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0}),", (byte)MasterType.Contact);
            builder.AppendFormat(" T11.[TranType] = 2, (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0})", (byte)MasterType.Ledger);
            builder.Append("       ) from Tran11 ");
            builder.Append("WHERE");
            // This is a scalar subquery on the creating call row with the same C1, so it must find
            // at most one such row per call number. If no row matches, the name is null.
            builder.AppendFormat(" [vchtype] = {0} AND [RecType] = {1} and ", (byte)VoucherType.Call, (byte)RecordType.CallTransaction);
            builder.Append("       c1=T11.C1 ) as [ContactOrPartyName], ");
            builder.Append("       T11.[C1] as [CallNo] , ");
            builder.Append("       T11.[VCHCODE] as [VoucherCode], ");
            builder.Append("       T11.[cm4] as [SubstatusCode], ");
            builder.Append("       Mna.[Name] as [NextActionName],");
            builder.Append("       Msn.[Name] as [SubstatusName],");
            builder.Append("       Men.[Name] as [ExecutiveName],");
            builder.Append("       T11.[MASTERCODE2] as [NextActionCode] , ");
            builder.Append("       T11.[DATE], ");
            builder.Append("       T11.[DATE1], ");
            builder.Append("       T11.[DATE2], ");
            builder.Append("       T11.[DATE3], ");
            builder.Append("       T11.[cm3] as [ExecutiveCode] ");
            builder.Append("FROM");
            // Access needs each join after the first wrapped in its own parentheses, so each
            // opening bracket here pairs with a " ) " after a join condition.
            builder.Append(" ((( ");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Mna ");
            builder.Append("       ON Mna.[Code] = T11.[MasterCode2] ");
            builder.Append(" ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Msn ");
            builder.Append("       ON Msn.Code=T11.CM4 ");
            builder.Append(" ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Men ");
            builder.Append("       ON Men.[Code] = T11.[CM3] ");
            builder.Append(" ) ");
            builder.Append("WHERE");
            builder.AppendFormat(" T11.[vchtype] = {0} AND ", 30);
            builder.AppendFormat(" T11.[RecType] = {0} AND ", (byte)RecordType.CallTransaction);
            // The dates are compared as bound, without DATEVALUE, unlike the report and lookup
            // queries below.
            builder.Append("       (T11.[DATE] <= @endDate and T11.[Date] >= @startDate) AND ");
            builder.Append("        (T11.[cm3]= @executive) ");
            builder.Append("ORDER BY ");
            // Sorting by srno after VCHCODE keeps the rows of one voucher in entry order.
            builder.Append("       T11.[DATE], T11.[VCHCODE],T11.[srno] ");

            return builder.ToString();
        }

        #endregion


        #region List Of Call Reports

        /// <summary>
        /// Returns raw report columns with no joins or name lookups, so any name resolution is left
        /// to the caller. The voucher type is a parameter here rather than a fixed code.
        /// </summary>
        public static string ListOfCallReports()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       T11.[DATE] ,");
            builder.Append("       T11.[Date1], ");
            builder.Append("       T11.[VCHNO], ");
            builder.Append("       T11.[C1], ");
            builder.Append("       T11.[M1], ");
            builder.Append("       T11.[I1], ");
            builder.Append("       T11.[CM1], ");
            builder.Append("       T11.[Cm4], ");
            builder.Append("       T11.[VCHCODE], ");
            builder.Append("       T11.[trantype], ");
            builder.Append("       T11.[C2] ");
            builder.Append("FROM");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("WHERE");
            builder.Append("       T11.[vchtype] = @vchtype AND ");
            // DATEVALUE turns each parameter into a date before the comparison, so both bounds are
            // inclusive whole days.
            builder.Append("       (T11.[DATE] <=DATEVALUE(@endDate) and T11.[Date] >=DATEVALUE(@startDate)) ");
            builder.Append("ORDER BY ");
            builder.Append("       T11.[DATE], T11.[VCHCODE],T11.[VCHNO] ");


            return builder.ToString();
        }

        #endregion

        #region Methods to Get Call Information

        #region Call Creation Info

        public static string GetCreationCallInfo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       T11.[DATE] as [CreationDate] ,");
            // M1 and M2 hold the remarks written through @m1 and @m2, and Date and Date1 hold
            // @creationDate and @creationTime, by the Tran11 insert below.
            builder.Append("       T11.[M1] as [ReceiptRemark], ");
            builder.Append("       T11.[M2] as [ActionRemark], ");
            builder.Append("       M1.[Name] as [ContactOrPartyName],");
            builder.Append("       T11.[Date1] as [CreationTime], ");
            builder.Append("       T11.[MasterCode1] as [ContactOrPartyCode], ");
            builder.Append("       T11.[VchSeriesCode] as [SeriesCode], ");
            builder.Append("       Ms.[Name] as [SeriesName] ");
            builder.Append("FROM");
            builder.Append("    (( ");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T11.[MasterCode1] ");
            builder.Append("    ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Ms ");
            builder.Append("       ON Ms.[Code] = T11.[VchSeriesCode] ");
            builder.Append("    ) ");
            builder.Append("WHERE");
            builder.Append("       ( T11.VCHTYPE = 29 OR T11.VCHTYPE = 1  ) AND ");
            builder.Append("       T11.[VCHNO] = @CallNo AND T11.[DATE] <=DATEVALUE(@date) ");
            builder.Append("ORDER BY ");
            builder.Append("       T11.DATE , T11.VCHCODE ");

            return builder.ToString();
        }



        #endregion

        #region Next Action Call Info

        public static string GetNextActionCallInfo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       TOP 1  T11.[vchcode], ");
            builder.Append("       T11.[MasterCode2] AS [NextActionCode], ");
            builder.Append("       M1.[Name] as [NextActionName],");
            // Date2 and Date3 are the columns the Tran11 insert fills from @actionDate and
            // @actionTime.
            builder.Append("       T11.[DATE2] AS [NextActionDate], ");
            builder.Append("       T11.[Date3] as [NextActionTime] ");
            builder.Append("FROM");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T11.[MasterCode2] ");
            builder.Append("WHERE");
            // Both record types and both voucher types are accepted, so either kind of row can
            // supply the latest next action.
            builder.Append("      ( T11.RECTYPE = 30 or t11.rectype = 31  ) AND ");
            builder.Append("      (T11.VCHTYPE = 30 or t11.vchtype = 32 ) AND ");
            builder.Append("      T11.C1 = @CallNo AND T11.DATE <= DATEVALUE(@date) ");
            builder.Append("ORDER BY ");
            builder.Append("      T11.[vchcode] Desc ");

            return builder.ToString();
        }



        #endregion

        #region Allocated Call Info

        public static string GetAllocatedCallInfo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       TOP 1  T11.[date] AS [Allocationdate] , ");
            builder.Append("       T11.[mastercode1] AS [ExecutiveCode], ");
            builder.Append("       M1.[Name] as [ExecutiveName],");
            builder.Append("       T11.[date1] as [AllocationTime] ");
            builder.Append("FROM");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T11.[MasterCode1] ");
            builder.Append("WHERE");
            // A row counts as an allocation when it is record type 30 with voucher type 30, or
            // record type 31 with I2 = 30, whatever its own voucher type.
            builder.Append("      (( T11.[RECTYPE] = 30 and T11.[vchtype] = 30 ) or ");
            builder.Append("      (T11.[rectype] = 31 and t11.[i2] = 30   )) AND");
            builder.Append("      T11.[C1] = @CallNo AND T11.[DATE] <= DATEVALUE(@date) ");
            builder.Append("ORDER BY ");
            // Ordering by date and then vchcode, both descending, breaks same-day ties toward the
            // higher voucher code. For example, allocations dated the same day with vchcode 120
            // and 135 yield 135.
            builder.Append("      T11.[date] desc ,t11.[vchcode] desc ");

            return builder.ToString();


        }

        #endregion

        #endregion

        #region List Of Pending Call Allocations

        /// <summary>
        /// Returns the same columns as ListOfCallAllocations, restricted to calls that are still
        /// open. The voucher-type filter is wider here, and rows with I1 other than 0 are left out.
        /// Calls closed by any voucher type 32 row with I1 = 1 are excluded.
        /// </summary>
        public static string ListOfPendingCallAllocations()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       T11.[VCHNO] as VoucherNo, ");
            builder.Append("       T11.[TranType], ");
            builder.Append("(select");
            builder.Append("       SWITCH(T11.[TranType] = 1, ");
            builder.AppendFormat(" (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0}),", (byte)MasterType.Contact);
            builder.AppendFormat(" T11.[TranType] = 2, (Select Name From Master1 M1 WHERE M1.[Code]= MasterCode1 and M1.[MasterType] ={0})", (byte)MasterType.Ledger);
            builder.Append("       ) from Tran11 ");
            builder.Append("WHERE");
            builder.AppendFormat(" [vchtype] = {0} AND [RecType] = {1} and ", (byte)VoucherType.Call, (byte)RecordType.CallTransaction);
            builder.Append("       c1=T11.C1 ) as [ContactOrPartyName], ");
            builder.Append("       T11.[C1] as [CallNo] , ");
            builder.Append("       T11.[VCHCODE] as [VoucherCode], ");
            builder.Append("       T11.[cm4] as [SubstatusCode], ");
            builder.Append("       Mna.[Name] as [NextActionName],");
            builder.Append("       Msn.[Name] as [SubstatusName],");
            builder.Append("       Men.[Name] as [ExecutiveName],");
            builder.Append("       T11.[MASTERCODE2] as [NextActionCode] , ");
            builder.Append("       T11.[DATE], ");
            builder.Append("       T11.[DATE1], ");
            builder.Append("       T11.[DATE2], ");
            builder.Append("       T11.[DATE3], ");
            builder.Append("       T11.[cm3] as [ExecutiveCode] ");
            builder.Append("FROM");
            builder.Append(" ((( ");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Mna ");
            builder.Append("       ON Mna.[Code] = T11.[MasterCode2] ");
            builder.Append(" ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Msn ");
            builder.Append("       ON Msn.Code=T11.CM4 ");
            builder.Append(" ) ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] Men ");
            builder.Append("       ON Men.[Code] = T11.[CM3] ");
            builder.Append(" ) ");
            builder.Append("WHERE");
            // Besides voucher type 30, this also accepts voucher type 1 rows whose I2 is 30, the
            // same pairing GetAllocatedCallInfo uses for record type 31.
            builder.AppendFormat(" (T11.[vchtype] = {0} OR (T11.VCHTYPE = 1 AND T11.I2 = 30)) AND ", 30);
            builder.Append("       (T11.[DATE] <= @endDate and T11.[Date] >= @startDate) AND ");
            // Record type 31 is admitted alongside CallTransaction rows, unlike
            // ListOfCallAllocations, which takes CallTransaction only.
            builder.AppendFormat(" (T11.RECTYPE = {0} OR T11.RECTYPE = 31 ) and  ", (byte)RecordType.CallTransaction);
            builder.Append("       (T11.[cm3]= @executive) and ");
            // The NOT IN subquery has no date filter. A call closed after @endDate is still
            // excluded from an earlier date range.
            builder.Append("       T11.[i1] = 0  AND T11.C1 ");
            builder.Append("NOT in ");
            builder.Append("(SELECT");
            builder.AppendFormat("  C1 FROM TRAN11 WHERE I1 = 1 AND  VCHTYPE = {0}) ", 32);
            builder.Append("ORDER BY ");
            builder.Append("       T11.[DATE], T11.[VCHCODE],T11.[srno] ");

            return builder.ToString();

        }

        public static string ListofCallNo()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       DISTINCT(T11.C1) AS [CALLNO] ");
            builder.Append("FROM");
            builder.Append("       [TRAN11] AS [T11] ");
            builder.Append("WHERE");
            builder.Append("       (T11.[vchtype] = 30 OR (T11.VCHTYPE = 1 AND T11.I2 = 30)) AND ");
            // @date goes through DATEVALUE here, while the pending list compares @startDate and
            // @endDate as bound.
            builder.Append("       T11.[DATE] <=DateValue(@date) and ( T11.RECTYPE = 30 OR T11.RECTYPE = 31 ) and  ");
            builder.Append("       T11.[i1] = 0  AND T11.C1 ");
            builder.Append("NOT in ");
            builder.Append("(SELECT");
            // A call drops out as soon as any voucher type 32 row with I1 = 1 carries its number,
            // whatever that row's date, so a call closed after @date is still left out.
            builder.Append("       C1 FROM TRAN11 WHERE I1 = 1 AND  VCHTYPE = 32) ");
            builder.Append("ORDER BY ");
            builder.Append("       T11.[C1] ");

            return builder.ToString();

        }

        #endregion

        #region Insert Call Into Tran11

        /// <summary>
        /// Inserts one Tran11 row from 26 named parameters. The VALUES list is matched to the
        /// column list by position, so adding or moving a column means changing both lists in the
        /// same place.
        /// </summary>
        public static string InsertCallReportsIntoTran11()
        {
            StringBuilder builder = new StringBuilder();


            builder.Append("INSERT INTO [Tran11] ( ");
            builder.Append("       [VchCode], ");
            builder.Append("       [RecType], ");
            builder.Append("       [MasterCode1], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [SrNo], ");
            builder.Append("       [VchType], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [VchSeriesCode], ");
            // The six date columns are filled in pairs. Date and Date1 take the creation date and
            // time, Date2 and Date3 the action date and time, and Date4 and Date5 the current date
            // and time. The lookup queries read these same pairs back as CreationDate/CreationTime
            // and NextActionDate/NextActionTime.
            builder.Append("       [Date], ");
            builder.Append("       [Date1], ");
            builder.Append("       [Date2], ");
            builder.Append("       [Date3], ");
            builder.Append("       [Date4], ");
            builder.Append("       [Date5], ");
            builder.Append("       [CM1], ");
            builder.Append("       [CM2], ");
            builder.Append("       [CM3], ");
            builder.Append("       [SHORTNAR],");
            builder.Append("       [TranType], ");
            // C1 is the call number that the list and lookup queries filter and group on. I1 is
            // the flag they test, where 0 marks an open row and 1 on a voucher type 32 row closes
            // the call.
            builder.Append("       [C1], ");
            builder.Append("       [I1], ");
            builder.Append("       [CM4], ");
            builder.Append("       [CM5], ");
            builder.Append("       [M1], ");
            builder.Append("       [M2], ");
            builder.Append("       [C2]) ");
            builder.Append("VALUES(");
            builder.Append("       @vchCode, ");
            builder.Append("       @recType, ");
            builder.Append("       @masterCode1, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @srNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @creationDate, ");
            builder.Append("       @creationTime, ");
            builder.Append("       @actionDate, ");
            builder.Append("       @actionTime, ");
            builder.Append("       @currentDate, ");
            builder.Append("       @currentTime, ");
            builder.Append("       @cm1, ");
            builder.Append("       @cm2, ");
            builder.Append("       @cm3, ");
            builder.Append("       @shortnarration, ");
            builder.Append("       @trantype, ");
            builder.Append("       @c1, ");
            builder.Append("       @i1, ");
            builder.Append("       @cm4, ");
            builder.Append("       @cm5, ");
            builder.Append("       @m1, ");
            builder.Append("       @m2, ");
            builder.Append("       @c2) ");


            return builder.ToString();

        }

        #endregion

        #region Insert Call into Tran1

        public static string InsertCallReportsIntoTran1()
        {
            StringBuilder builder = new StringBuilder();

            

            builder.Append("INSERT INTO [Tran1] ( ");
            builder.Append("       [CreationTime], ");
            builder.Append("       [VchCode], ");
            builder.Append("       [Stamp], ");
            builder.Append("       [AutoVchNo], ");
            builder.Append("       [VchType], ");
            // Tran1's Date column takes @creationDate, while its CreationTime column takes
            // @creationTime.
            builder.Append("       [Date], ");
            builder.Append("       [StockUpdationDate], ");
            builder.Append("       [VchSeriesCode], ");
            builder.Append("       [VchNo], ");
            builder.Append("       [MasterCode2], ");
            builder.Append("       [Cancelled], ");
            builder.Append("       [TranType], ");
            builder.Append("       [CM2], ");
            builder.Append("       [C1], ");
            builder.Append("       [CM3]) ");
            builder.Append(" VALUES ( ");
            builder.Append("       @creationTime, ");
            builder.Append("       @vchCode, ");
            builder.Append("       @stamp, ");
            builder.Append("       @autoVchNo, ");
            builder.Append("       @vchType, ");
            builder.Append("       @creationDate, ");
            builder.Append("       @stockUpdationDate, ");
            builder.Append("       @vchSeriesCode, ");
            builder.Append("       @vchNo, ");
            builder.Append("       @masterCode2, ");
            builder.Append("       @cancelled, ");
            builder.Append("       @trantype, ");
            builder.Append("       @cm2, ");
            builder.Append("       @c1, ");
            builder.Append("       @cm3) ");

            return builder.ToString();


        }

        #endregion


    }
}
