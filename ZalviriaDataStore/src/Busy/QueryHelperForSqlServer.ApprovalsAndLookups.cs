/*
 * Builds SQL Server command text for master lookups, item stock and ledger balance totals,
 * approval listings and status updates, Peddle_ download tables, configuration reads, and
 * existence and last-number checks. Each method is static, shares no state and only returns a
 * string. The caller runs the string and binds whatever @-named parameters it contains. Several
 * methods also write numeric arguments and joined code lists straight into the text, so the
 * arguments decide which filters and parameters appear. Larger queries are built by pasting one
 * builder's text into another as a derived table, and the approval updates and CheckList insert
 * write the status columns and audit rows that the listing queries read back.
 */
using Zalviria.Data.Store.Enumerations;
using System;

using System.Text;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Busy
{
    partial class QueryHelperForSqlServer
    {
        #region Master1

        public static string GetRootParentGroup()
        {
            StringBuilder builder = new StringBuilder();
            // Fragments are joined with no separator, so each one keeps a leading or trailing
            // space. Keywords such as SELECT, FROM and WHERE rely on the next fragment's leading
            // spaces, and dropping those spaces would run words together into invalid SQL.
            builder.Append("SELECT ");
            builder.Append("        [ParentGrp] as [Parent] ");
            builder.Append("FROM");
            builder.Append("       [Master1] ");
            builder.Append("WHERE");
            builder.Append("       [Code] = @code");
            return builder.ToString();
        }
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
        #endregion Master1

        #region Master2

        /// <summary>
        /// Finds the latest Tran2 line for an item in one voucher type and returns [Date], [D2] as
        /// [Price] and [D18] as [MRP]. TOP 1 after ORDER BY VchCode and SrNo, both descending,
        /// picks that line; the [Date] column plays no part. All three arguments are written into
        /// the text as numbers, so nothing needs binding.
        /// </summary>
        public static string GetLastSalePurcPrice1(long partyCode, long itemCode, Byte type)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT TOP 1");
            builder.Append("      [Date], ");
            builder.Append("      [D2] as [Price], ");
            builder.Append("      [D18] as [MRP] ");
            builder.Append("FROM");
            builder.Append("      [Tran2] ");
            builder.Append("WHERE");
            // Example: type 9, itemCode 1001 and partyCode 0 give "WHERE     [VchType] = 9  AND
            // [MasterCode1] = 1001 ORDER BY ...". There is no CM1 test, so the last price from any
            // party is returned.
            builder.AppendFormat("     [VchType] = {0} ", type);
            builder.AppendFormat(" AND [MasterCode1] = {0} ", itemCode);
            // Only a positive party code narrows the search to [CM1]; zero or a negative value
            // searches across all parties.
            if (partyCode > 0)
            {
                builder.AppendFormat(" AND [CM1] = {0} ", partyCode);
            }
            builder.Append("ORDER BY");
            builder.Append("     [VchCode] Desc, [SrNo] Desc ");
            return builder.ToString();
        }
        #endregion Master2



        #region Stock
        public static string GetItemStock(long itemCode, long godownCode)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       SUM(T2.[Value1]) as [Stock] ");
            builder.Append("FROM");
            builder.Append("       [Tran2] T2 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            // The Tran2 half only counts lines with RecType 2, while the Tran4 half below has no
            // RecType test at all.
            builder.AppendFormat(" T2.[RecType] = {0} AND ", 2);
            // The @godownCode test is written only when godownCode is positive, so the parameter
            // needs binding only in that case; with zero, both halves sum across every godown.
            // Example: godownCode 5 adds "T2.[MasterCode2] = @godownCode AND" here and the same
            // test on T4 below.
            if (godownCode > 0)
            {
                builder.Append("       T2.[MasterCode2] = @godownCode AND ");
            }
            builder.Append("       T2.[MasterCode1] = @code ");
            // UNION ALL keeps both rows even when the two sums are equal. Plain UNION would merge
            // two totals of 10 into a single row and lose half the stock.
            builder.Append(" UNION ALL ");
            builder.Append("SELECT");
            builder.Append("       SUM(T4.[D1]) as [Stock] ");
            builder.Append("FROM");
            builder.Append("       [Tran4] T4 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T4.[MasterCode1] ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            if (godownCode > 0)
            {
                builder.Append("       T4.[MasterCode2] = @godownCode AND ");
            }
            builder.Append("       T4.[MasterCode1] = @code ");
            return builder.ToString();
        }
        #endregion Stock


        #region Approval


        public static string GetSeriesVoucherApprovalConfiguration()
        {
            var builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       [B1], ");
            builder.Append("       [B2], ");
            builder.Append("       [B4] ");
            builder.Append("FROM");
            builder.Append("       [UserControl] ");
            builder.Append("WHERE");
            // The OR accepts both the row whose L1 equals @seriesCode and the row whose L1 is 1,
            // so more than one row can come back and the caller picks which to use. When
            // @seriesCode is 1, both sides of the OR match the same rows.
            builder.Append("       ([L1] = @seriesCode OR [L1]=1) AND ");
            builder.Append("       [RecType] = @recType AND I1=2 AND ");
            builder.Append("       [I2] = @vchType ");
            return builder.ToString();
        }

        public static string PendingBills()
        {
            StringBuilder pendingBillQuery = new StringBuilder();
            pendingBillQuery.Append("SELECT");
            pendingBillQuery.Append("       T3.[Date], ");
            pendingBillQuery.Append("       T3.[VchType] as [Type], ");
            pendingBillQuery.Append("       T1.[VchNo] as [Number], ");
            pendingBillQuery.Append("       T3.[Value1] as [TotalAmount], ");
            pendingBillQuery.Append("       T3.[DueDate], ");
            pendingBillQuery.Append("       T3.[RefCode], ");
            pendingBillQuery.Append("       LTRIM(T3.[No]) as [RefNo], ");
            pendingBillQuery.Append("       MA.[Mobile] as [ContactNumber] ");
            pendingBillQuery.Append("FROM");
            pendingBillQuery.Append("       [Tran3] T3 ");
            pendingBillQuery.Append("LEFT JOIN");
            pendingBillQuery.Append("       [MasterAddressInfo] MA ");
            pendingBillQuery.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            pendingBillQuery.Append("LEFT JOIN");
            pendingBillQuery.Append("       [Tran1] T1 ");
            pendingBillQuery.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            pendingBillQuery.Append("WHERE");
            // Bill rows are limited to RecType 1, Method 1, MasterCode2 0 and a non-zero Value1.
            // The Tran1 header and the MasterAddressInfo mobile number are LEFT joins, so a
            // missing voucher or address gives a NULL [Number] or [ContactNumber] instead of
            // dropping the bill.
            pendingBillQuery.Append("       T3.[RecType] = 1 AND ");
            pendingBillQuery.Append("       T3.[Method] = 1 AND ");
            pendingBillQuery.Append("       T3.[MasterCode1] = @accountCode AND ");
            pendingBillQuery.Append("       T3.[MasterCode2] = 0 AND ");
            pendingBillQuery.Append("       T3.[Value1] <> 0 ");

            // Sums every RecType 1 row for the account per RefCode with no Method filter, so rows
            // that are not listed above still count toward the total. Example: row A (Method 1,
            // Value1 500) and row B (Method 2, Value1 -200) share a RefCode; the sum is 300 and A
            // is listed. If B were -500, the sum would be 0 and the filter below would drop A.
            StringBuilder pendingBillForPartyQuery = new StringBuilder();
            pendingBillForPartyQuery.Append("SELECT");
            pendingBillForPartyQuery.Append("       T.[RefCode], ");
            pendingBillForPartyQuery.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            pendingBillForPartyQuery.Append("FROM");
            pendingBillForPartyQuery.Append("       [TRAN3] T ");
            pendingBillForPartyQuery.Append("WHERE");
            pendingBillForPartyQuery.Append("       T.[RecType] = 1 AND ");
            pendingBillForPartyQuery.Append("       T.[MasterCode1] = @accountCode ");
            pendingBillForPartyQuery.Append("GROUP BY");
            pendingBillForPartyQuery.Append("       T.[RefCode] ");

            StringBuilder function = new StringBuilder();
            function.Append("SELECT");
            function.Append("       TV.*, ");
            function.Append("       TB.[PendingAmount] ");
            function.Append("FROM");
            // AppendFormat formats each StringBuilder argument through its ToString, so the
            // subquery text is pasted in at this point.
            function.AppendFormat(" ({0}) TV ", pendingBillQuery);
            function.Append("INNER JOIN");
            function.AppendFormat(" ({0}) TB ", pendingBillForPartyQuery);
            function.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            function.Append("WHERE");
            function.Append("       TB.[PendingAmount] <> 0 ");

            // ORDER BY sits only on this outer SELECT because SQL Server does not allow ORDER BY
            // in a derived table without TOP. Wrapping the result as D also lets the sort use the
            // aliases [Date] and [Type].
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       * ");
            builder.Append("FROM");
            builder.AppendFormat(" ({0}) as D ", function);
            builder.Append("ORDER BY");
            builder.Append("       [Date], [Type] ");

            return builder.ToString();
        }

        public static string ListUnapprovedMaster(List<long> masterTypes, bool includeRejected)
        {
            // Collects candidate rejection entries: CheckList rows of Type 1 and Action 11 for
            // masters that are unapproved and have RejectionStatus 1.
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       CL.[Code], ");
            query.Append("       CL.[UserName], ");
            query.Append("       CL.[Notes], ");
            query.Append("       CL.[ActionTime] ");
            query.Append("FROM");
            query.Append("    [Master1] AS M1  ");
            query.Append("INNER JOIN");
            query.Append("    [CheckList] CL");
            query.Append("       ON CL.[Code] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       CL.[Type] = 1 ");  //Master
            query.Append("   AND CL.[Action] = 11 ");
            query.Append("   AND M1.[ApprovalStatus] = 2 "); //UnApproved
            query.Append("   AND M1.[RejectionStatus] = 1 ");    //Rejected
            // CONVERT(date, ...) drops the time of day, so a master created at any hour on the
            // @endDate day still falls inside the range.
            query.Append("   AND (CONVERT(date, M1.[CreationTime]) >= @startDate AND CONVERT(date, M1.[CreationTime]) <= @endDate)  ");

            // Keeps one entry per Code, the one whose ActionTime equals the greatest ActionTime
            // for that Code, by repeating the candidate query inside a correlated subquery. If two
            // entries share that greatest time, both survive and the outer row for that master
            // appears twice.
            StringBuilder rejectionQuery = new StringBuilder();
            rejectionQuery.Append("SELECT * ");
            rejectionQuery.Append("FROM");
            rejectionQuery.AppendFormat(" ({0}) RM ", query);
            rejectionQuery.Append("WHERE");
            rejectionQuery.Append("   RM.[ActionTime] = (");
            rejectionQuery.Append("      SELECT  ");
            rejectionQuery.Append("          MAX(RM1.[ActionTime]) ");
            rejectionQuery.Append("      FROM ");
            rejectionQuery.AppendFormat(" ({0}) RM1 ", query);
            rejectionQuery.Append("      WHERE ");
            rejectionQuery.Append("          RM.[Code] = RM1.[Code] ) ");

            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       M1.[Code], ");
            builder.Append("       M1.[Name], ");
            builder.Append("       M1.[ApprovalStatus], ");
            builder.Append("       M1.[CreatedBy], ");
            builder.Append("       M1.[MasterType] as [Type], ");
            builder.Append("       M1.[RejectionStatus], ");
            builder.Append("       CL.[ActionTime] as [CreationTime], ");
            builder.Append("       CL1.[UserName] as [RejectedBy], ");
            builder.Append("       CL1.[Notes] as [RejectionReason], ");
            builder.Append("       CL1.[ActionTime] as [RejectionDate] ");
            builder.Append("FROM");
            builder.Append("       [Master1] M1 ");
            builder.Append("INNER JOIN");
            builder.Append("       [CheckList] CL");
            // A master appears only if it has a CheckList row with Action 1, whose ActionTime is
            // reported as [CreationTime]. The rejection set is a LEFT JOIN, so masters that were
            // never rejected still appear, with NULL rejection columns.
            builder.Append("       ON CL.[Code]= M1.[Code]  AND  CL.[Action] = 1 ");
            builder.Append("LEFT JOIN");
            builder.AppendFormat(" ({0}) CL1 ", rejectionQuery);
            builder.Append("       ON CL1.[Code]= M1.[Code] ");
            builder.Append("WHERE");
            builder.Append("        CL.[Action ] = 1 ");
            builder.Append("    AND CL.[Type] = 1  ");  //Master
            builder.Append("    AND M1.[ApprovalStatus] = 2  ");  //UnApproved
            builder.Append("    AND (CONVERT(date, M1.[CreationTime]) >= @startDate AND CONVERT(date, M1.[CreationTime]) <= @endDate) ");
            // Example: masterTypes {2, 6} gives "AND M1.[MasterType] IN (2,6)". An empty list
            // gives "IN ()", which SQL Server rejects as a syntax error, so at least one type must
            // be passed.
            builder.AppendFormat("  AND M1.[MasterType] IN ({0}) ", string.Join(",", masterTypes));

            // With includeRejected false, only masters with RejectionStatus 0 remain. The
            // rejection set only holds masters with status 1, so the joined rejection columns are
            // always NULL in that case.
            if (!includeRejected)
                builder.Append("     AND M1.[RejectionStatus] = 0  ");  //Accepted

            builder.Append("ORDER BY");
            builder.Append("       M1.[MasterType] ");

            return builder.ToString();
        }

        /// <summary>
        /// Voucher version of ListUnapprovedMaster, built the same way over Tran1 with CheckList
        /// Type 2. Each voucher needs a creation entry (Action 1), and its latest Action 11 entry
        /// is left-joined as the rejection details. The date range is compared directly on
        /// T1.[Date], not on a converted creation time.
        /// </summary>
        public static string ListUnapprovedVoucher(Byte voucherType, List<long> approvalSeries, bool includeRejected)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       CL.[Code], ");
            query.Append("       CL.[UserName], ");
            query.Append("       CL.[Notes], ");
            query.Append("       CL.[ActionTime] ");
            query.Append("FROM");
            query.Append("       [TRAN1] AS T1  ");
            query.Append("INNER JOIN");
            query.Append("       [CheckList] CL");
            query.Append("       ON CL.[Code]= T1.[VchCode]   ");
            query.Append("WHERE");
            // Collects candidate rejection entries for vouchers: Action 11 rows of Type 2 for
            // unapproved vouchers with RejectionStatus 1, dated within the same @startDate to
            // @endDate range.
            query.Append("      T1.[ApprovalStatus] = 2  AND CL.[Type] = 2 AND  CL.[Action] = 11 AND T1.[RejectionStatus] = 1  AND ");
            query.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate)  ");

            StringBuilder rejectionQuery = new StringBuilder();
            rejectionQuery.Append("SELECT * ");
            rejectionQuery.Append("FROM");
            rejectionQuery.AppendFormat(" ({0}) RV ", query);
            rejectionQuery.Append("WHERE");
            rejectionQuery.Append("   RV.[ActionTime] = (");
            rejectionQuery.Append("      SELECT  ");
            rejectionQuery.Append("          MAX(RV1.[ActionTime]) ");
            rejectionQuery.Append("      FROM ");
            rejectionQuery.AppendFormat(" ({0}) RV1 ", query);
            rejectionQuery.Append("      WHERE ");
            rejectionQuery.Append("          RV.[Code] = RV1.[Code] ) ");

            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT");
            builder.Append("       T1.[VCHSERIESCODE] [SeriesCode], ");
            builder.Append("       M1.[Name] as [SeriesName], ");
            builder.Append("       M2.[Name] as [Party], ");
            builder.Append("       M3.[Name] as [Godown], ");
            builder.Append("       T1.[Date], ");
            builder.Append("       T1.[VCHTYPE] as [VoucherType], ");
            builder.Append("       T1.[VCHNO] as [VoucherNumber], ");
            builder.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            builder.Append("       T1.[RejectionStatus], ");
            builder.Append("       VO.[Narration1], ");
            builder.Append("       T1.[VCHCODE] as [VoucherCode], ");
            builder.Append("       CL.[ActionTime] as [CreationTime], ");
            builder.Append("       CL.[UserName] as [CreatedBy], ");
            builder.Append("       CL1.[UserName] as [RejectedBy], ");
            builder.Append("       CL1.[Notes] as [RejectionReason], ");
            builder.Append("       CL1.[ActionTime] as [RejectionDate] ");
            builder.Append("FROM");
            builder.Append("       [TRAN1] AS T1  ");
            builder.Append("INNER JOIN");
            builder.Append("       [CheckList] CL");
            builder.Append("       ON CL.[Code]=T1.[VchCode]  AND  CL.[Action] = 1 ");
            builder.Append("LEFT JOIN");
            builder.AppendFormat(" ({0}) CL1 ", rejectionQuery);
            builder.Append("       ON CL1.[Code]=T1.[VchCode] ");
            // The series join is INNER, so a voucher whose VCHSERIESCODE has no Master1 row is
            // left out. The party, godown and VchOtherInfo joins are LEFT joins, which give NULL
            // [Party], [Godown] or [Narration1] when the row is absent.
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code]=T1.[VCHSERIESCODE] ");
            builder.Append("LEFT JOIN");
            builder.Append("       [Master1] M2 ");
            builder.Append("       ON M2.[Code]=T1.[MasterCode1] ");
            builder.Append("LEFT JOIN");
            builder.Append("       [Master1] M3 ");
            builder.Append("       ON M3.[Code]=T1.[MasterCode2] ");
            builder.Append("LEFT JOIN");
            builder.Append("       [VchOtherInfo] AS VO");
            builder.Append("       ON T1.[VCHCODE]=VO.[VCHCODE] ");
            builder.Append("WHERE");
            builder.Append("        T1.[APPROVALSTATUS] = 2  and CL.[Type] = 2 AND ");
            builder.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate)  ");
            // A voucherType of 0 lists every voucher type. Only a positive value adds the
            // @voucherType test, and that parameter must then be bound, because the argument
            // itself is not written into the text.
            if (voucherType > 0)
                builder.Append("    AND  T1.[VchType] = @voucherType ");
            // approvalSeries is formatted the same way as masterTypes: {3, 15} gives "IN (3,15)".
            // The list must not be empty.
            builder.AppendFormat("   AND T1.[VCHSERIESCODE] IN ({0}) ", string.Join(",", approvalSeries));

            if (!includeRejected)
                builder.Append("     AND T1.[RejectionStatus] = 0  ");  //Accepted

            // Sorting by VCHCODE after date and number gives a fixed order when two vouchers share
            // both.
            builder.Append("ORDER BY");
            builder.Append("       T1.[DATE], T1.[VCHNO], T1.[VCHCODE] ");

            return builder.ToString();
        }
        #region For Master1 Transfer 

        public static string UpdateApproveMasterIntoMaster1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE");
            builder.Append("       [Master1] ");
            builder.Append("SET");
            builder.Append("       [AuthorisedBy] = @authorisedBy, ");
            builder.Append("       [ApprovalStatus] = @approvalStatus ");
            builder.Append("WHERE");
            builder.Append("       [Code] = @masterCode AND ");
            builder.Append("       [MasterType] = @masterType ");
            return builder.ToString();
        }

        /// <summary>
        /// Copies the approval into Help1's [Status] using the same key pair. It is a separate
        /// table, so Master1 and Help1 agree only if both statements are run.
        /// </summary>
        public static string UpdateApproveMasterIntoHelp1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE");
            builder.Append("       [Help1] ");
            builder.Append("SET");
            builder.Append("       [Status] = @status ");
            builder.Append("WHERE");
            builder.Append("       [Code] = @masterCode AND ");
            builder.Append("       [MasterType] = @masterType ");
            return builder.ToString();
        }

        /// <summary>
        /// Changes only [RejectionStatus] and leaves ApprovalStatus and AuthorisedBy as they were.
        /// The listing queries read this column for their includeRejected filter and for the
        /// rejection join.
        /// </summary>
        public static string UpdateRejectMasterIntoMater1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE");
            builder.Append("       [Master1] ");
            builder.Append("SET");
            builder.AppendFormat("   [RejectionStatus] = @rejectionStatus ");
            builder.Append("WHERE");
            builder.Append("       [Code] = @masterCode AND ");
            builder.Append("       [MasterType] = @masterType ");
            return builder.ToString();
        }

        #endregion For Master1 Transfer 

        #region For Voucher Transfer 

        /// <summary>
        /// Updates only the voucher header's [ApprovalStatus]; UpdateApproveVoucherIntoTran2
        /// changes the line rows separately.
        /// </summary>
        public static string UpdateApproveVoucherIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE");
            builder.Append("       [Tran1] ");
            builder.Append("SET");
            builder.Append("       [ApprovalStatus]= @approvalStatus ");
            builder.Append("WHERE");
            builder.Append("       [VchCode] = @voucherCode AND ");
            builder.Append("       [VchType] = @voucherType ");
            return builder.ToString();
        }

        /// <summary>
        /// Sets the rejection flag on the header only and leaves the Tran2 lines untouched.
        /// </summary>
        public static string UpdateRejectVoucherIntoTran1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE");
            builder.Append("       [Tran1] ");
            builder.Append("SET");
            builder.Append("       [RejectionStatus] = @rejectionStatus ");
            builder.Append("WHERE");
            builder.Append("       [VchCode] = @voucherCode AND ");
            builder.Append("       [VchType] = @voucherType ");
            return builder.ToString();
        }

        public static string UpdateApproveVoucherIntoTran2()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE");
            builder.Append("       [Tran2] ");
            builder.Append("SET");
            builder.Append("        [RecType] =  @recTypeApproved ");
            builder.Append("WHERE");
            builder.Append("       [RecType] = @recTypeUnApproved AND ");
            builder.Append("       [VchCode] = @voucherCode AND ");
            builder.Append("       [VchType] = @voucherType  ");
            return builder.ToString();
        }
        #endregion  For Voucher Transfer 

        #region General  
        public static string InsertApprovalInfoIntoCheckList()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO [CheckList](");
            builder.Append("       [Type], ");
            builder.Append("       [Code], ");
            builder.Append("       [Action], ");
            builder.Append("       [UserName], ");
            builder.Append("       [ActionTime], ");
            builder.Append("       [ComputerName], ");
            builder.Append("       [Notes]) ");
            builder.Append("VALUES(");
            builder.Append("       @type, ");
            builder.Append("       @code, ");
            builder.Append("       @action, ");
            builder.Append("       @userName, ");
            builder.Append("       @actionTime, ");
            builder.Append("       @device, ");
            builder.Append("       @notes) ");
            return builder.ToString();
        }

        #endregion  General  

        #endregion Approval

        #region Peddle

        #region Rate

        /// <summary>
        /// Works like GetLastSalePurcPrice1 but filters by godown ([MasterCode2]) instead of party
        /// and returns only [D2] as [Price]. The latest line is again the one with the highest
        /// VchCode, then SrNo.
        /// </summary>
        public static string GetPriceByLastSalePurc(long itemCode, long godownCode, byte type)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT TOP 1");
            builder.Append("      [D2] as [Price] ");
            builder.Append("FROM");
            builder.Append("      [Tran2] ");
            builder.Append("WHERE");
            builder.AppendFormat("     [VchType] = {0} ", type);
            builder.AppendFormat(" AND [MasterCode1] = {0} ", itemCode);
            if (godownCode > 0)
            {
                builder.AppendFormat(" AND [MasterCode2] = {0} ", godownCode);
            }
            builder.Append("ORDER BY");
            builder.Append("     [VchCode] Desc, [SrNo] Desc ");
            return builder.ToString();
        }


        /// <summary>
        /// Takes the price from the latest Tran2 line for the item whose [Value1] is zero or more,
        /// across all voucher types. Example: itemCode 1001 with godownCode 0 gives "[MasterCode1]
        /// = 1001  AND [Value1] &gt;= 0 ORDER BY ...", so a line with Value1 -3 is skipped even if
        /// it is newer.
        /// </summary>
        public static string GetPriceByLastQuantityIn(long itemCode, long godownCode)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT TOP 1");
            builder.Append("      [D2] as [Price] ");
            builder.Append("FROM");
            builder.Append("      [Tran2] ");
            builder.Append("WHERE");
            builder.AppendFormat("  [MasterCode1] = {0} ", itemCode);
            if (godownCode > 0)
            {
                builder.AppendFormat(" AND [MasterCode2] = {0} ", godownCode);
            }
            builder.Append(" AND [Value1] >= 0 ");
            builder.Append("ORDER BY");
            builder.Append("     [VchCode] Desc, [SrNo] Desc ");
            return builder.ToString();
        }
        #endregion Rate 

        #region Account Downlaod

        public static string DeleteFromAccountDownload()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("DELETE ");
            builder.Append("FROM ");
            builder.Append("[Peddle_AccountDownload] ");
            builder.Append("WHERE ");
            builder.Append("     UserID = @userID ");
            return builder.ToString();
        }
        public static string InsertIntoAccountDownload(Byte selectionType, IList<long> masterCodes)
        {
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [Peddle_AccountDownload]( ");
            query.Append("       [UserID], ");
            query.Append("       [Code], ");
            query.Append("       [Stamp] ) ");
            query.Append("SELECT ");
            query.Append("       @userID, ");
            query.Append("       Code, ");
            query.Append("       Stamp  ");
            query.Append("FROM ");
            query.Append(" [Master1] ");
            query.Append("WHERE ");
            query.Append("       MasterType=2 ");
            if (selectionType == 1)
            {
                // Example: masterCodes {10, 20} gives " AND PARENTGRP IN (10,20)". Only rows whose
                // own PARENTGRP is listed match, so nothing here reaches into nested groups. An
                // empty list gives "IN ()", which SQL Server rejects.
                query.Append(" AND PARENTGRP IN (" + (string.Join(",", masterCodes)) + ")");
            }
            else
            {
                query.Append(" AND CODE IN (" + (string.Join(",", masterCodes)) + ")");
            }
            return query.ToString();
        }

        public static string ListAccountDownloadStamp()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT ");
            builder.Append("       [Code], ");
            builder.Append("       [Stamp] ");
            builder.Append("FROM ");
            builder.Append("       [Peddle_AccountDownload] ");
            builder.Append("WHERE ");
            builder.Append("       [UserID] = @userId ");
            return builder.ToString();
        }
        #endregion Account Downlaod

        #region Company Configuration

        public static string GetCompanyConfiguration()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       [B3], ");
            builder.Append("       [B8], ");
            builder.Append("       [B9], ");
            builder.Append("       [B10], ");
            builder.Append("       [B11], ");
            builder.Append("       [B14], ");
            builder.Append("       [B15], ");
            builder.Append("       [B22], ");
            builder.Append("       [B32], ");
            builder.Append("       [B26], ");
            builder.Append("       [B41], ");
            builder.Append("       [B47], ");
            builder.Append("       [B48], ");
            builder.Append("       [B49], ");
            builder.Append("       [B54], ");
            builder.Append("       [B55], ");
            builder.Append("       [B68], ");
            builder.Append("       [B69], ");
            builder.Append("       [B75], ");
            builder.Append("       [B78], ");
            builder.Append("       [B80], ");
            builder.Append("       [B81], ");
            builder.Append("       [B86], ");
            builder.Append("       [B94], ");
            builder.Append("       [B109], ");
            builder.Append("       [B110], ");
            builder.Append("       [B112], ");
            builder.Append("       [B116], ");
            builder.Append("       [B117], ");
            builder.Append("       [B118], ");
            builder.Append("       [B119], ");
            builder.Append("       [B120], ");
            builder.Append("       [B121], ");
            builder.Append("       [B125], ");
            builder.Append("       [B126], ");
            builder.Append("       [B131], ");
            builder.Append("       [B132], ");
            builder.Append("       [B136], ");
            builder.Append("       [C1], ");
            builder.Append("       [C2], ");
            builder.Append("       [C3], ");
            builder.Append("       [C7], ");
            builder.Append("       [C8], ");
            builder.Append("       [C9], ");
            builder.Append("       [C10], ");
            builder.Append("       [C11], ");
            builder.Append("       [C12], ");
            builder.Append("       [C13], ");
            builder.Append("       [C14], ");
            builder.Append("       [C15], ");
            builder.Append("       [C16], ");
            builder.Append("       [C17], ");
            builder.Append("       [C18], ");
            builder.Append("       [C21], ");
            builder.Append("       [I1], ");
            builder.Append("       [I3], ");
            builder.Append("       [I4], ");
            builder.Append("       [I8], ");
            builder.Append("       [I9], ");
            builder.Append("       [I13], ");
            builder.Append("       [I14], ");
            builder.Append("       [I15], ");
            builder.Append("       [I16], ");
            builder.Append("       [I21],");
            builder.Append("       [I22],");
            builder.Append("       [I23],");
            builder.Append("       [I24], ");
            builder.Append("       [PricingMode], ");
            builder.Append("       [PricingModeForPurc] ");
            builder.Append("FROM");
            builder.Append("       [Config] ");
            builder.Append("WHERE");
            builder.Append("       [Type] = 0 AND ");
            builder.Append("       [RecType] = @recType ");
            return builder.ToString();
        }
        #endregion Company Configuration

        #region Series Configuration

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
            builder.Append("       [C4], ");
            builder.Append("       [C21], ");
            builder.Append("       [C23], ");
            builder.Append("       [I1], ");
            builder.Append("       [I2], ");
            builder.Append("       [I3], ");
            builder.Append("       [I4], ");
            builder.Append("       [I5], ");
            builder.Append("       [I6], ");
            builder.Append("       [I7], ");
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
        #endregion Series Configuration

        #region Closing Balance

        public static string GetAccountClosingBalanceAlt()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       SUM(T2.[Value2]) as [ClosingBalance] ");
            builder.Append("FROM");
            builder.Append("       [Tran2] T2 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Ledger);
            builder.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Normal);
            builder.Append("       T2.[MasterCode1] = @code AND ");
            builder.Append("       T2.[Date] <= @date ");
            builder.Append(" UNION ALL ");
            builder.Append("SELECT");
            builder.Append("       SUM(F1.[D2]) as [ClosingBalance] ");
            builder.Append("FROM");
            builder.Append("       [Folio1] F1 ");
            builder.Append("INNER JOIN");
            builder.Append("       [Master1] M1 ");
            builder.Append("       ON M1.[Code] = F1.[MasterCode] ");
            builder.Append("WHERE");
            builder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Ledger);
            builder.Append("       F1.[MasterCode] = @code ");
            return builder.ToString();
        }
        #endregion Closing Balance

        #region Revenue By Contribution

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
        /// Uses the same four-part key as IsPeddleVoucherExist and returns the highest [SID] among
        /// the matching rows. No row comes back when nothing matches.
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
        /// Master version of IsPeddleVoucherExist, on Peddle_Master with the same four-part key.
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
        /// Returns the highest [SID] in Peddle_Master for the four-part key, as GetPeddleVoucherID
        /// does for vouchers.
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
        #endregion Revenue By Contribution

        #region Auto Number


        public static string GetLastVoucherAutoNumber(bool yearly)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT TOP 1");
            builder.Append("       [AutoVchNo] ");
            builder.Append("FROM");
            builder.Append("       [Tran1] ");
            builder.Append("WHERE");
            if (yearly)
            {
                builder.Append("       [VchSeriesCode] = @seriesCode ");
            }
            else
            {
                builder.Append("       [VchSeriesCode] = @seriesCode AND ");
                builder.Append("       [Date] = @voucherDate ");
            }
            builder.Append("ORDER BY");
            builder.Append("       [AutoVchNo] DESC");
            return builder.ToString();
        }

        /// <summary>
        /// Checks a voucher number within one series and voucher type. The same number under
        /// another series or type does not count as a clash.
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
        #endregion Auto Number

        #region Revenue By Action

        /// <summary>
        /// Returns the highest [VchCode] in all of Tran1, with no filter; an empty table returns no
        /// row.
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
        /// Returns the highest [RefCode] across all of Tran3, with no account filter; an empty
        /// table returns no row.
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
        /// Checks whether the account already has a Tran3 row with the given reference number. Both
        /// values are written into the text rather than bound as parameters.
        /// </summary>
        public static string IsReferenceNumberExist(long accountCode, string refNumber)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT  1 ");
            builder.Append("FROM");
            builder.Append("       [Tran3] ");
            builder.Append("WHERE");
            // A null refNumber becomes an empty string, and each single quote is doubled so the
            // value stays inside the SQL literal: A'12 becomes 'A''12'. Only the column is
            // trimmed, so an argument with a leading space, such as " A12", does not match.
            builder.AppendFormat("          LTRIM(RTRIM([No]))  = '{0}' ", (refNumber ?? string.Empty).Replace("'", "''"));
            builder.AppendFormat("   AND    [MasterCode1] = {0} ", accountCode);

            return builder.ToString();
        }
        /// <summary>
        /// Works like IsVoucherExist but matches on [VchCode] alone, so a voucher of any type with
        /// that code counts.
        /// </summary>
        public static string IsVoucherExist1()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT");
            builder.Append("       1 ");
            builder.Append("FROM");
            builder.Append("       [Tran1] ");
            builder.Append("WHERE");
            builder.Append("       [VchCode] = @code ");
            return builder.ToString();
        }
        #endregion Revenue By Action  
        #endregion Peddle
    }
}
