/*
 * Builds Access SQL as strings for the master, balance, configuration, download-stamp and approval
 * queries; no method touches a database. Enum and constant values such as MasterType, RecordType
 * and ApprovalCode are written into the text as numbers. Values the caller supplies appear as @
 * placeholders. Several public pairs share one private builder that differs only in a column or
 * table name. Lists of values are expanded by Parameters into numbered placeholders, and the
 * caller must add exactly that many values. Because of positional binding, any change to the order
 * of placeholders in a method's text must be matched in its caller.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Access forms of the queries that BusyServiceForAccess asks for and that only
    /// QueryHelperForSqlServer held. The text follows the SQL Server query of the same name, in
    /// Access spelling: joins nested in brackets, AS before every alias, IIF(ISNULL()) and
    /// DATEVALUE() in place of ISNULL() and CONVERT(). OLE DB binds parameters by position, so each
    /// query names its parameters in the order in which the callers add them; a name written more
    /// than once is one parameter, added once where it first appears.
    /// </summary>
    internal partial class QueryHelperForAccess
    {
        #region Masters

        public static string GetMasterName()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [Name] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [Code] = @code ");
            return query.ToString();
        }

        public static string GetMasterCode()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [Name] = @name ");
            return query.ToString();
        }

        public static string IsMasterExist()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [Code] = @code ");
            return query.ToString();
        }

        /// <summary>
        /// The same existence test as IsMasterExist, matched on Name instead of Code.
        /// </summary>
        public static string IsMasterExistByName()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [Name] = @name ");
            return query.ToString();
        }

        /// <summary>
        /// There is no MasterType filter, so this is the highest Code across every master type; an
        /// empty table returns no row.
        /// </summary>
        public static string GetLastMasterCode()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT TOP 1");
            query.Append("      [Code] ");
            query.Append("FROM");
            query.Append("      [Master1] ");
            query.Append("ORDER BY");
            query.Append("      [Code] DESC ");
            return query.ToString();
        }

        /// <summary>
        /// Direct children only; the caller binds @type and @code.
        /// </summary>
        public static string GetChildGroups()
        {
            // Only masters whose ParentGrp equals @code are returned; deeper descendants need
            // further calls with each child's code.
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [Code] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.Append("       [MasterType] = @type AND ");
            query.Append("       [ParentGrp] = @code ");
            return query.ToString();
        }

        public static string GetMasterSeriesGroupCode()
        {
            // Reads column L3 of the caller's UserControl row; the voucher form below differs only
            // in reading L2.
            return GetUserSeriesGroupCode("L3");
        }

        public static string GetVoucherSeriesGroupCode()
        {
            return GetUserSeriesGroupCode("L2");
        }

        private static string GetUserSeriesGroupCode(string column)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.AppendFormat("       [{0}] ", column);
            query.Append("FROM");
            query.Append("       [UserControl] ");
            query.Append("WHERE");
            query.Append("       [RecType] = 7 AND ");
            query.Append("       [Name] = @username ");
            return query.ToString();
        }

        public static string GetUnitNameMain()
        {
            return GetUnitName("[CM1]");
        }

        /// <summary>
        /// Falls back to the main unit CM1 when the item has no alternate unit in CM2.
        /// </summary>
        public static string GetUnitNameAlt()
        {
            // For example, an item with CM1 set and CM2 NULL returns the name of its CM1 unit.
            return GetUnitName("IIF(ISNULL([CM2]), [CM1], [CM2])");
        }

        private static string GetUnitName(string unitColumn)
        {
            StringBuilder unitQuery = new StringBuilder();
            unitQuery.Append("SELECT");
            unitQuery.AppendFormat("       {0} ", unitColumn);
            unitQuery.Append("FROM");
            unitQuery.Append("       [Master1] ");
            unitQuery.Append("WHERE");
            // Master types are written in as byte values, so they need no binding and do not shift
            // parameter positions.
            unitQuery.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Item);
            unitQuery.Append("       [Code] = @itemCode ");

            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [Name] ");
            query.Append("FROM");
            query.Append("       [Master1] ");
            query.Append("WHERE");
            query.AppendFormat(" [MasterType] = {0} AND ", (byte)MasterType.Unit);
            // An item code with no match makes the inner value NULL, so the outer query returns no
            // row.
            query.AppendFormat(" [Code] = ({0}) ", unitQuery);
            return query.ToString();
        }

        /// <summary>
        /// Godowns (material centres) with the column layout of the other master lists. The caller
        /// binds @masterType; a masterSeriesGroupCode of 0 or less adds no filter, a greater one
        /// is bound next as @masterSeriesGroupCode.
        /// </summary>
        public static string ListGodowns(string version, long masterSeriesGroupCode)
        {
            // The LIKE with % on both sides matches the group code anywhere in the MasterSeriesGrp
            // text; & joins strings in Access.
            string filter = masterSeriesGroupCode > 0
                ? " AND M1.[MasterSeriesGrp] LIKE '%' & @masterSeriesGroupCode & '%' "
                : string.Empty;
            return ListMasters(version, filter);
        }

        /// <summary>
        /// Voucher series with the column layout of the other master lists. The caller binds
        /// @masterType; a voucherSeriesGroupCode of 0 or less adds no filter, a greater one is
        /// bound next as @voucherSeriesGroupCode.
        /// </summary>
        public static string ListSeries(string version, long voucherSeriesGroupCode)
        {
            // Only series listed under the group in Tran10 rows of RecType 7 are kept;
            // @voucherSeriesGroupCode appears once, inside the subquery.
            string filter = voucherSeriesGroupCode > 0
                ? " AND M1.[Code] IN (SELECT [MasterCode2] FROM [Tran10] WHERE [RecType] = 7 AND [MasterCode1] = @voucherSeriesGroupCode) "
                : string.Empty;
            return ListMasters(version, filter);
        }

        private static string ListMasters(string version, string filter)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[MasterType] AS [Type], ");
            query.Append("       M1.[CreationTime] AS [Date], ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[Alias], ");
            query.Append("       M1.[PrintName] AS [Print], ");
            query.Append("       M1.[ParentGrp] AS [Group], ");
            query.Append("       M1.[BlockedMaster], ");
            query.Append("       M1.[DeactiveMaster], ");
            query.Append("       M1.[B2], M1.[B3], M1.[B6], M1.[B9], M1.[B11], M1.[B12], M1.[B13], M1.[B23], ");
            query.Append("       M1.[C1], M1.[CM1], M1.[CM2], M1.[CM3], M1.[CM4], M1.[CM7], ");
            // Only versions 16 and 17 have the CM11 column; the others read 0 so the layout stays.
            if (version == "17" || version == "16")
                query.Append("       M1.[CM11], ");
            else
                query.Append("       0 AS [CM11], ");
            // Every column here is read from M1 for every version; only CM11 changes with it.
            query.Append("       M1.[D1], M1.[D2], M1.[D3], M1.[D4], ");
            query.Append("       M1.[I1], M1.[I2], M1.[I3], M1.[I5], M1.[I6], M1.[M1], ");
            // ItemDiscount and DsStructure are NULL for masters that have no matching Config row.
            query.Append("       C.[B3] AS [ItemDiscount], ");
            query.Append("       C.[L18] AS [DsStructure] ");
            query.Append("FROM");
            query.Append("       [Master1] AS M1 ");
            query.Append("LEFT JOIN");
            // The RecType condition sits inside the derived table. Placing it in the outer WHERE
            // would drop masters with no Config row and turn the LEFT JOIN into an inner join in
            // effect.
            query.Append("    (SELECT [B3], [L1], [L18] FROM [Config] WHERE [RecType] = 1) AS C ");
            query.Append(" ON C.[L1] = M1.[Code] ");
            query.Append("WHERE");
            query.Append("       M1.[MasterType] = @masterType ");
            query.Append(filter);
            return query.ToString();
        }

        #endregion

        #region Balances and configuration

        /// <summary>
        /// Two rows, running balance and opening balance, for the caller to add up.
        /// The caller binds @code and @date.
        /// </summary>
        public static string GetAccountClosingBalanceMain()
        {
            // The main form sums Value1 with opening D1, and the Alt form sums Value2 with opening
            // D2.
            return GetAccountClosingBalance("Value1", "D1");
        }

        public static string GetAccountClosingBalanceAlt()
        {
            return GetAccountClosingBalance("Value2", "D2");
        }

        /// <summary>
        /// Both halves restrict the rows to account masters by joining on Master1, so a code of
        /// another master type returns two NULL sums.
        /// </summary>
        private static string GetAccountClosingBalance(string runningColumn, string openingColumn)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.AppendFormat("       SUM(T2.[{0}]) AS [ClosingBalance] ", runningColumn);
            query.Append("FROM");
            query.Append("       [Tran2] AS T2 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] AS M1 ");
            query.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Account);
            query.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Ledger);
            query.Append("       T2.[MasterCode1] = @code AND ");
            // The date test is inclusive, so entries dated on @date count.
            query.Append("       T2.[Date] <= @date ");
            // UNION ALL keeps both rows even when they are equal. With UNION, a running total of
            // 100 and an opening total of 100 would merge into one row, and the caller would add
            // up 100 instead of 200.
            query.Append(" UNION ALL ");
            query.Append("SELECT");
            // The opening half has no date filter, so the opening figure counts whatever @date is.
            query.AppendFormat("       SUM(F1.[{0}]) AS [ClosingBalance] ", openingColumn);
            query.Append("FROM");
            query.Append("       [Folio1] AS F1 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] AS M1 ");
            query.Append("       ON M1.[Code] = F1.[MasterCode] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Account);
            query.Append("       F1.[MasterCode] = @code ");
            return query.ToString();
        }

        /// <summary>
        /// Closing stock in the main unit, of one godown (or of every godown when godownCode is 0
        /// or less). The caller binds @godownCode when godownCode is greater than 0, then @code
        /// and @date.
        /// </summary>
        public static string GetItemClosingStockMain(long godownCode)
        {
            return GetItemClosingStock(godownCode, "Value1", "D1");
        }

        public static string GetItemClosingStockAlt(long godownCode)
        {
            return GetItemClosingStock(godownCode, "Value2", "D2");
        }

        /// <summary>
        /// godownCode changes the text itself, not a bound value. When it is 0 or less, both godown
        /// tests are left out and the query has fewer placeholders.
        /// </summary>
        private static string GetItemClosingStock(long godownCode, string runningColumn, string openingColumn)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.AppendFormat("       SUM(T2.[{0}]) AS [ClosingStock] ", runningColumn);
            query.Append("FROM");
            query.Append("       [Tran2] AS T2 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] AS M1 ");
            query.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            query.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Stock);
            // The godown test comes before @code in each half, matching the order the caller adds
            // values in.
            if (godownCode > 0)
                query.Append(" T2.[MasterCode2] = @godownCode AND ");
            query.Append("       T2.[MasterCode1] = @code AND ");
            query.Append("       T2.[Date] <= @date ");
            query.Append(" UNION ALL ");
            query.Append("SELECT");
            query.AppendFormat("       SUM(T4.[{0}]) AS [ClosingStock] ", openingColumn);
            query.Append("FROM");
            query.Append("       [Tran4] AS T4 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] AS M1 ");
            query.Append("       ON M1.[Code] = T4.[MasterCode1] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            if (godownCode > 0)
                query.Append(" T4.[MasterCode2] = @godownCode AND ");
            query.Append("       T4.[MasterCode1] = @code ");
            return query.ToString();
        }

        /// <summary>
        /// Company-level options (Config rows of Type 0); the caller binds @recType.
        /// </summary>
        public static string GetCompanyConfiguration()
        {
            // The query returns the Type 0 Config rows of the bound record type, listing only the
            // columns below.
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [B3], [B8], [B9], [B10], [B11], [B14], [B15], [B22], [B32], [B26], [B41], [B47], [B48], ");
            query.Append("       [B49], [B54], [B55], [B68], [B69], [B75], [B78], [B80], [B81], [B86], [B94], [B109], ");
            query.Append("       [B110], [B112], [B116], [B117], [B118], [B119], [B120], [B121], [B125], [B126], [B131], ");
            query.Append("       [B132], [B136], ");
            query.Append("       [C1], [C2], [C3], [C7], [C8], [C9], [C10], [C11], [C12], [C13], [C14], [C15], [C16], ");
            query.Append("       [C17], [C18], [C21], ");
            query.Append("       [I1], [I3], [I4], [I8], [I9], [I13], [I14], [I15], [I16], [I21], [I22], [I23], [I24], ");
            query.Append("       [PricingMode], ");
            query.Append("       [PricingModeForPurc] ");
            query.Append("FROM");
            query.Append("       [Config] ");
            query.Append("WHERE");
            query.Append("       [Type] = 0 AND ");
            query.Append("       [RecType] = @recType ");
            return query.ToString();
        }

        /// <summary>
        /// The company's warning and alarm settings: the Config row of record type
        /// CONFIG_RECTYPE_WARNING_ALARM.
        /// </summary>
        public static string GetWarningAlarmConfiguration()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [B4], [D1], [D2], ");
            query.Append("       [I1], [I2], [I3], [I4], [I5], [I6], [I7], [I8], [I11], [I13], ");
            query.Append("       [I16], [I17], [I18], [I19], [I20], [I21], [I22], [I23], [I24], [I25] ");
            query.Append("FROM");
            query.Append("       [Config] ");
            query.Append("WHERE");
            // The record type is formatted in from the constant, so this query binds nothing.
            query.AppendFormat("       [RecType] = {0} ", BusyConstants.CONFIG_RECTYPE_WARNING_ALARM);
            return query.ToString();
        }

        public static string IsVoucherExist1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       1 ");
            query.Append("FROM");
            query.Append("       [Tran1] ");
            query.Append("WHERE");
            query.Append("       [VchCode] = @code ");
            return query.ToString();
        }

        #endregion

        #region Download stamps

        public static string DeleteFromAccountDownload()
        {
            return DeleteFromDownload("[Peddle_AccountDownload]");
        }

        public static string DeleteFromItemDownload()
        {
            return DeleteFromDownload("[Peddle_ItemDownload]");
        }

        private static string DeleteFromDownload(string table)
        {
            StringBuilder query = new StringBuilder();
            query.Append("DELETE ");
            query.Append("FROM ");
            query.AppendFormat("{0} ", table);
            query.Append("WHERE ");
            query.Append("     [UserID] = @userID ");
            return query.ToString();
        }

        /// <summary>
        /// Selection type 1 matches the codes against the parent group, any other value against
        /// the account code. The caller binds @userID, @masterType, then each of masterCodes,
        /// which must not be empty.
        /// </summary>
        public static string InsertIntoAccountDownload(byte selectionType, IList<long> masterCodes)
        {
            return InsertIntoDownload("[Peddle_AccountDownload]", selectionType == 1, masterCodes);
        }

        /// <summary>
        /// Selection type 3 matches the codes against the parent group, any other value against
        /// the item code. The caller binds @userID, @masterType, then each of masterCodes, which
        /// must not be empty.
        /// </summary>
        public static string InsertIntoItemDownload(byte selectionType, IList<long> masterCodes)
        {
            return InsertIntoDownload("[Peddle_ItemDownload]", selectionType == 3, masterCodes);
        }

        private static string InsertIntoDownload(string table, bool byGroup, IList<long> masterCodes)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat("INSERT INTO {0} ( ", table);
            query.Append("       [UserID], ");
            query.Append("       [Code], ");
            query.Append("       [Stamp] ) ");
            query.Append("SELECT ");
            // The user ID is bound once and repeated on every inserted row.
            query.Append("       @userID, ");
            query.Append("       [Code], ");
            query.Append("       [Stamp] ");
            query.Append("FROM ");
            query.Append("       [Master1] ");
            query.Append("WHERE ");
            query.Append("       [MasterType] = @masterType ");
            query.AppendFormat(" AND {0} IN ({1}) ", byGroup ? "[ParentGrp]" : "[Code]", Parameters("@code", masterCodes.Count));
            return query.ToString();
        }

        public static string ListAccountDownloadStamp()
        {
            return ListDownloadStamp("[Peddle_AccountDownload]");
        }

        public static string ListItemDownloadStamp()
        {
            return ListDownloadStamp("[Peddle_ItemDownload]");
        }

        private static string ListDownloadStamp(string table)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append("       [Code], ");
            query.Append("       [Stamp] ");
            query.Append("FROM ");
            query.AppendFormat("       {0} ", table);
            query.Append("WHERE ");
            query.Append("       [UserID] = @userID ");
            return query.ToString();
        }

        #endregion

        #region Approval

        public static string UpdateApproveMasterIntoMaster1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE");
            query.Append("       [Master1] ");
            query.Append("SET");
            query.Append("       [AuthorisedBy] = @authorisedBy, ");
            query.Append("       [ApprovalStatus] = @approvalStatus ");
            query.Append("WHERE");
            query.Append("       [Code] = @masterCode AND ");
            query.Append("       [MasterType] = @masterType ");
            return query.ToString();
        }

        /// <summary>
        /// Sets Status in Help1 for the same code and master type keys that Master1 is updated by.
        /// </summary>
        public static string UpdateApproveMasterIntoHelp1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE");
            query.Append("       [Help1] ");
            query.Append("SET");
            query.Append("       [Status] = @status ");
            query.Append("WHERE");
            query.Append("       [Code] = @masterCode AND ");
            query.Append("       [MasterType] = @masterType ");
            return query.ToString();
        }

        public static string UpdateRejectMasterIntoMater1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE");
            query.Append("       [Master1] ");
            query.Append("SET");
            query.Append("       [RejectionStatus] = @rejectionStatus ");
            query.Append("WHERE");
            query.Append("       [Code] = @masterCode AND ");
            query.Append("       [MasterType] = @masterType ");
            return query.ToString();
        }

        public static string UpdateApproveVoucherIntoTran1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE");
            query.Append("       [Tran1] ");
            query.Append("SET");
            query.Append("       [ApprovalStatus] = @approvalStatus ");
            query.Append("WHERE");
            query.Append("       [VchCode] = @voucherCode AND ");
            query.Append("       [VchType] = @voucherType ");
            return query.ToString();
        }

        /// <summary>
        /// Moves the rows of one voucher from the unapproved record type to the approved one.
        /// </summary>
        public static string UpdateApproveVoucherIntoTran2()
        {
            // Because rows must still have the unapproved record type, a second run with the same
            // values changes nothing.
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE");
            query.Append("       [Tran2] ");
            query.Append("SET");
            query.Append("       [RecType] = @recTypeApproved ");
            query.Append("WHERE");
            query.Append("       [RecType] = @recTypeUnApproved AND ");
            query.Append("       [VchCode] = @voucherCode AND ");
            query.Append("       [VchType] = @voucherType ");
            return query.ToString();
        }

        public static string UpdateRejectVoucherIntoTran1()
        {
            StringBuilder query = new StringBuilder();
            query.Append("UPDATE");
            query.Append("       [Tran1] ");
            query.Append("SET");
            query.Append("       [RejectionStatus] = @rejectionStatus ");
            query.Append("WHERE");
            query.Append("       [VchCode] = @voucherCode AND ");
            query.Append("       [VchType] = @voucherType ");
            return query.ToString();
        }

        /// <summary>
        /// One CheckList row for an approval or rejection.
        /// </summary>
        public static string InsertApprovalInfoCheckList()
        {
            // Seven values are bound in the column order listed; @device fills ComputerName.
            StringBuilder query = new StringBuilder();
            query.Append("INSERT INTO [CheckList] (");
            query.Append("       [Type], ");
            query.Append("       [Code], ");
            query.Append("       [Action], ");
            query.Append("       [UserName], ");
            query.Append("       [ActionTime], ");
            query.Append("       [ComputerName], ");
            query.Append("       [Notes]) ");
            query.Append("VALUES (");
            query.Append("       @type, ");
            query.Append("       @code, ");
            query.Append("       @action, ");
            query.Append("       @userName, ");
            query.Append("       @actionTime, ");
            query.Append("       @device, ");
            query.Append("       @notes) ");
            return query.ToString();
        }

        /// <summary>
        /// Unapproved masters created between @startDate and @endDate (whole days), with their
        /// creation row and the latest rejection, if any. The caller binds the two dates, then
        /// each of masterTypes, which must not be empty.
        /// </summary>
        public static string ListUnapprovedMaster(List<long> masterTypes, bool includeRejected)
        {
            // Rejections are limited to the same creation dates as the outer query, so they are
            // looked up only for masters that can appear in the result.
            StringBuilder rejected = new StringBuilder();
            rejected.Append("SELECT");
            rejected.Append("       CL.[Code], CL.[UserName], CL.[Notes], CL.[ActionTime] ");
            rejected.Append("FROM");
            rejected.Append("       [Master1] AS M1 ");
            rejected.Append("INNER JOIN");
            rejected.Append("       [CheckList] AS CL ");
            rejected.Append("       ON CL.[Code] = M1.[Code] ");
            rejected.Append("WHERE");
            rejected.AppendFormat("       CL.[Type] = {0} ", (short)ApprovalCode.Master);
            rejected.AppendFormat("   AND CL.[Action] = {0} ", (short)ApprovalCode.RejectedAction);
            rejected.Append("   AND M1.[ApprovalStatus] = 2 ");
            rejected.Append("   AND M1.[RejectionStatus] = 1 ");
            // DATEVALUE drops the time part, so a master created in the evening of @endDate still
            // passes the test against that date.
            rejected.Append("   AND DATEVALUE(M1.[CreationTime]) >= @startDate AND DATEVALUE(M1.[CreationTime]) <= @endDate ");

            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       M1.[Code], ");
            query.Append("       M1.[Name], ");
            query.Append("       M1.[ApprovalStatus], ");
            query.Append("       M1.[CreatedBy], ");
            query.Append("       M1.[MasterType] AS [Type], ");
            query.Append("       M1.[RejectionStatus], ");
            query.Append("       CL.[ActionTime] AS [CreationTime], ");
            query.Append("       CL1.[UserName] AS [RejectedBy], ");
            query.Append("       CL1.[Notes] AS [RejectionReason], ");
            query.Append("       CL1.[ActionTime] AS [RejectionDate] ");
            query.Append("FROM");
            query.Append("    ( [Master1] AS M1 ");
            query.Append("INNER JOIN");
            query.Append("       [CheckList] AS CL ");
            query.Append("       ON CL.[Code] = M1.[Code] ) ");
            query.Append("LEFT JOIN");
            // The LEFT JOIN keeps masters that were never rejected, with their three rejection
            // columns NULL.
            query.AppendFormat(" ({0}) AS CL1 ", LatestRejection(rejected.ToString()));
            query.Append("       ON CL1.[Code] = M1.[Code] ");
            query.Append("WHERE");
            // A master with more than one CheckList row of Action 1 appears once for each such
            // row.
            query.Append("        CL.[Action] = 1 ");
            query.AppendFormat("    AND CL.[Type] = {0} ", (short)ApprovalCode.Master);
            query.Append("    AND M1.[ApprovalStatus] = 2 ");
            query.Append("    AND DATEVALUE(M1.[CreationTime]) >= @startDate AND DATEVALUE(M1.[CreationTime]) <= @endDate ");
            // For example, two master types give IN (@masterType0, @masterType1).
            query.AppendFormat("    AND M1.[MasterType] IN ({0}) ", Parameters("@masterType", masterTypes.Count));
            // Without includeRejected, masters whose RejectionStatus is not 0 are left out; with
            // it, they come back with their latest rejection.
            if (!includeRejected)
                query.Append("    AND M1.[RejectionStatus] = 0 ");
            query.Append("ORDER BY");
            query.Append("       M1.[MasterType] ");
            return query.ToString();
        }

        /// <summary>
        /// Unapproved vouchers of the given series dated between @startDate and @endDate, with
        /// their creation row and the latest rejection, if any. The caller binds the two dates,
        /// then @voucherType unless voucherType is 0 (every type), then each of approvalSeries,
        /// which must not be empty.
        /// </summary>
        public static string ListUnapprovedVoucher(byte voucherType, List<long> approvalSeries, bool includeRejected)
        {
            StringBuilder rejected = new StringBuilder();
            rejected.Append("SELECT");
            rejected.Append("       CL.[Code], CL.[UserName], CL.[Notes], CL.[ActionTime] ");
            rejected.Append("FROM");
            rejected.Append("       [Tran1] AS T1 ");
            rejected.Append("INNER JOIN");
            rejected.Append("       [CheckList] AS CL ");
            rejected.Append("       ON CL.[Code] = T1.[VchCode] ");
            rejected.Append("WHERE");
            // Voucher dates are compared as stored, without DATEVALUE, in the same way as the
            // outer query.
            rejected.AppendFormat("       T1.[ApprovalStatus] = 2 AND CL.[Type] = {0} AND CL.[Action] = {1} AND T1.[RejectionStatus] = 1 AND ",
                (short)ApprovalCode.Transaction, (short)ApprovalCode.RejectedAction);
            rejected.Append("       T1.[Date] >= @startDate AND T1.[Date] <= @endDate ");

            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       T1.[VchSeriesCode] AS [SeriesCode], ");
            query.Append("       M1.[Name] AS [SeriesName], ");
            query.Append("       M2.[Name] AS [Party], ");
            query.Append("       M3.[Name] AS [Godown], ");
            query.Append("       T1.[Date], ");
            query.Append("       T1.[VchType] AS [VoucherType], ");
            query.Append("       T1.[VchNo] AS [VoucherNumber], ");
            query.Append("       T1.[VchAmtBaseCur] AS [Amount], ");
            query.Append("       T1.[RejectionStatus], ");
            query.Append("       VO.[Narration1], ");
            query.Append("       T1.[VchCode] AS [VoucherCode], ");
            query.Append("       CL.[ActionTime] AS [CreationTime], ");
            query.Append("       CL.[UserName] AS [CreatedBy], ");
            query.Append("       CL1.[UserName] AS [RejectedBy], ");
            query.Append("       CL1.[Notes] AS [RejectionReason], ");
            query.Append("       CL1.[ActionTime] AS [RejectionDate] ");
            query.Append("FROM");
            // Five opening brackets close one per join. That is the Access form for chaining seven
            // sources through six joins.
            query.Append("  ((((( [Tran1] AS T1 ");
            query.Append("INNER JOIN");
            query.Append("       [CheckList] AS CL ");
            query.Append("       ON CL.[Code] = T1.[VchCode] ) ");
            query.Append("LEFT JOIN");
            query.AppendFormat(" ({0}) AS CL1 ", LatestRejection(rejected.ToString()));
            query.Append("       ON CL1.[Code] = T1.[VchCode] ) ");
            // The inner join on the series master drops vouchers whose series code has no Master1
            // row; party, godown and VchOtherInfo are left joins and may be NULL.
            query.Append("INNER JOIN");
            query.Append("       [Master1] AS M1 ");
            query.Append("       ON M1.[Code] = T1.[VchSeriesCode] ) ");
            query.Append("LEFT JOIN");
            query.Append("       [Master1] AS M2 ");
            query.Append("       ON M2.[Code] = T1.[MasterCode1] ) ");
            query.Append("LEFT JOIN");
            query.Append("       [Master1] AS M3 ");
            query.Append("       ON M3.[Code] = T1.[MasterCode2] ) ");
            query.Append("LEFT JOIN");
            query.Append("       [VchOtherInfo] AS VO ");
            query.Append("       ON VO.[VchCode] = T1.[VchCode] ");
            query.Append("WHERE");
            query.AppendFormat("        T1.[ApprovalStatus] = 2 AND CL.[Type] = {0} AND CL.[Action] = 1 AND ", (short)ApprovalCode.Transaction);
            query.Append("       T1.[Date] >= @startDate AND T1.[Date] <= @endDate ");
            // A voucherType of 0 leaves out this test and its placeholder, so the @series values
            // move up one position in binding.
            if (voucherType > 0)
                query.Append("    AND T1.[VchType] = @voucherType ");
            // For example, three series give IN (@series0, @series1, @series2).
            query.AppendFormat("    AND T1.[VchSeriesCode] IN ({0}) ", Parameters("@series", approvalSeries.Count));
            if (!includeRejected)
                query.Append("    AND T1.[RejectionStatus] = 0 ");
            query.Append("ORDER BY");
            // VchCode last orders vouchers that share a date and number, so their order does not
            // vary between runs.
            query.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return query.ToString();
        }

        /// <summary>
        /// Placeholders "@name0, @name1, ..." for an IN list of count values.
        /// </summary>
        private static string Parameters(string name, int count)
        {
            // For example, ("@code", 3) gives "@code0, @code1, @code2", and a count of 0 gives an
            // empty string.
            return string.Join(", ", Enumerable.Range(0, count).Select(t => name + t));
        }

        /// <summary>
        /// Keeps, for each code, the rejection row with the latest ActionTime.
        /// </summary>
        private static string LatestRejection(string rejected)
        {
            // rejected is written in twice, once as the outer source and once inside the
            // correlated MAX, so its placeholders appear twice in the text.
            StringBuilder query = new StringBuilder();
            query.Append("SELECT * ");
            query.Append("FROM");
            query.AppendFormat(" ({0}) AS R ", rejected);
            query.Append("WHERE");
            query.Append("   R.[ActionTime] = (");
            query.Append("      SELECT MAX(R1.[ActionTime]) ");
            query.AppendFormat("      FROM ({0}) AS R1 ", rejected);
            // A code rejected at two different times keeps only the later row; two rejections
            // sharing the latest ActionTime both remain.
            query.Append("      WHERE R.[Code] = R1.[Code] ) ");
            return query.ToString();
        }

        #endregion
    }
}
