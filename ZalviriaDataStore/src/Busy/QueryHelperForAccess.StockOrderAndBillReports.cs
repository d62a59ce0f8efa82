/*
 * Builds Access SQL text for stock, order and receivable-bill reports; these static methods only
 * return strings and run nothing. Each method builds inner SELECTs in separate StringBuilders and
 * splices them into an outer query as derived tables, so filters on computed columns and the final
 * ordering happen in the outer layer. Unit type, godown, item list, account and status options
 * change the generated text itself. Dates, and in some methods godown, item and account codes,
 * stay as named parameters (@startDate, @endDate, @statusDate, @godownCode, @itemCode,
 * @accountCode) that the caller must bind before running the query.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
	internal partial class QueryHelperForAccess
	{
		public static string StockAnalysisReport(
			IList<long> itemCode,
			long godownCode,
			DSUnitType unitType,
			DSStockQuantity stockQuantity)
		{
			// Fragments are concatenated with no separator, so each keyword such as "SELECT"
			// relies on the next fragment's leading spaces. Any new fragment must start or end
			// with whitespace, or the SQL words run together.
			StringBuilder sbOpening = new StringBuilder();
			sbOpening.Append("SELECT");
			sbOpening.Append("       T.[MasterCode1], ");
			// Alt units read column D2 and any other unit type reads D1; this Alt-means-2 choice
			// is repeated for every quantity column in the file.
			sbOpening.AppendFormat(" SUM(T.[D{0}]) as [YearOpeningStock] ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sbOpening.Append("FROM");
			sbOpening.Append("       [Tran4] T ");
			// A godown code of zero or less adds no WHERE, so the opening total covers all
			// godowns. This Tran4 total has no date filter at all.
			if (godownCode > 0)
			{
				sbOpening.Append("WHERE");
				sbOpening.AppendFormat("       T.[MasterCode2] = {0} ", godownCode);
			}
			sbOpening.Append("GROUP BY");
			sbOpening.Append("       T.[MasterCode1] ");

			// Sums every RecType 2 movement dated strictly before @startDate, which moves the
			// opening figure forward to the report's start date.
			StringBuilder sbClosing = new StringBuilder();
			sbClosing.Append("SELECT");
			sbClosing.Append("       T.[MasterCode1], ");
			sbClosing.AppendFormat(" SUM(T.[Value{0}]) as [YearRunningStock] ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sbClosing.Append("FROM");
			sbClosing.Append("       [TRAN2] T ");
			sbClosing.Append("WHERE");
			// The optional godown condition ends in "AND", so the date condition after it must
			// always follow to close the WHERE clause.
			sbClosing.AppendFormat(" T.[RecType] = {0} AND ", (short)2);
			if (godownCode > 0)
			{
				sbClosing.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
			}
			// Uses a strict "<" so that movements dated exactly on @startDate count in the period
			// columns and are not counted twice in the opening figure.
			sbClosing.AppendFormat(" T.[Date] < DATEVALUE(@startDate) ");
			sbClosing.Append("GROUP BY");
			sbClosing.Append("       T.[MasterCode1] ");

			// Splits period movements by sign: rows with a value >= 0 go here and rows with a
			// negative value go to the dispatch query. Zero-value rows therefore land here and add
			// nothing.
			StringBuilder sbReceived = new StringBuilder();
			sbReceived.Append("SELECT");
			sbReceived.Append("       T.[MasterCode1], ");
			sbReceived.AppendFormat(" SUM(T.[Value{0}]) as [IncomingStock] ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sbReceived.Append("FROM");
			sbReceived.Append("       [TRAN2] T ");
			sbReceived.Append("WHERE");
			// The sign test uses the same Value1 or Value2 column that is summed, so the split
			// follows the chosen unit.
			sbReceived.AppendFormat(" T.[Value{0}] >= 0 AND ", unitType == DSUnitType.Alt ? 2 : 1);
			sbReceived.AppendFormat(" T.[RecType] = {0} AND ", (short)2);
			if (godownCode > 0)
			{
				sbReceived.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
			}
			sbReceived.AppendFormat(" (T.[Date] >= DATEVALUE(@startDate) AND " + 
						"T.[Date] <= DATEVALUE(@endDate)) ");
			sbReceived.Append("GROUP BY");
			sbReceived.Append("       T.[MasterCode1] ");

			// OutgoingStock stays negative because the rows are summed as stored, and ClosingStock
			// therefore adds it rather than subtracting it.
			StringBuilder sbDispatch = new StringBuilder();
			sbDispatch.Append("SELECT");
			sbDispatch.Append("       T.[MasterCode1], ");
			sbDispatch.AppendFormat(" SUM(T.[Value{0}]) as [OutgoingStock] ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sbDispatch.Append("FROM");
			sbDispatch.Append("       [TRAN2] T ");
			sbDispatch.Append("WHERE");
			sbDispatch.AppendFormat(" T.[Value{0}] < 0 AND ", 
						unitType == DSUnitType.Alt ? 2 : 1);
			sbDispatch.AppendFormat(" T.[RecType] = {0} AND ", (short)2);
			if (godownCode > 0)
			{
				sbDispatch.AppendFormat(" T.[MasterCode2] = {0} AND ", godownCode);
			}
			sbDispatch.AppendFormat(" (T.[Date] >= DATEVALUE(@startDate) AND " +
						"T.[Date] <= DATEVALUE(@endDate)) ");
			sbDispatch.Append("GROUP BY");
			sbDispatch.Append("       T.[MasterCode1] ");

			// The main query joins each item to its unit name and group name, then left-joins the
			// four per-item totals so that items with no rows still appear.
			StringBuilder sbDefault = new StringBuilder();
			sbDefault.Append("SELECT");
			sbDefault.Append("       M1.[Code] as [ItemCode], ");
			sbDefault.Append("       M1.[Name] as [ItemName], ");
			sbDefault.Append("       MU.[Name] as [UnitName], ");
			sbDefault.Append("       MG.[Name] as [GroupName], ");
			// ISNULL wrapping turns a missing total from a left join into 0.0. Without it, one
			// absent total would make the whole sum null.
			sbDefault.Append("       ( ");
			sbDefault.Append("          IIF(ISNULL(T4.[YearOpeningStock]),   " +
									"0.0, T4.[YearOpeningStock]) + ");
			sbDefault.Append("          IIF(ISNULL(T2.[YearRunningStock]),   " + 
									"0.0, T2.[YearRunningStock])   ");
			sbDefault.Append("       ) as [OpeningStock], ");
			// IncomingStock and OutgoingStock are returned without ISNULL wrapping, so an item
			// with no movement in the period shows null in these columns while ClosingStock still
			// gets a number.
			sbDefault.Append("       T2I.[IncomingStock], ");
			sbDefault.Append("       T2O.[OutgoingStock], ");
			sbDefault.Append("       ( ");
			sbDefault.Append("          IIF(ISNULL(T4.[YearOpeningStock]),   " + 
									"0.0, T4.[YearOpeningStock]) + ");
			sbDefault.Append("          IIF(ISNULL(T2.[YearRunningStock]),   " +
									"0.0, T2.[YearRunningStock]) + ");
			sbDefault.Append("          IIF(ISNULL(T2I.[IncomingStock]),     " + 
									"0.0, T2I.[IncomingStock]  ) + ");
			sbDefault.Append("          IIF(ISNULL(T2O.[OutgoingStock]),     " +
									"0.0, T2O.[OutgoingStock]  )   ");
			sbDefault.Append("       ) as [ClosingStock] ");
			sbDefault.Append("FROM");
			// Access SQL needs each join after the first pair wrapped in parentheses. Five opening
			// parentheses here match the five closing ones placed after each ON clause except the
			// last.
			sbDefault.Append(" ((((( ");
			sbDefault.Append("       [Master1] M1 ");
			sbDefault.Append("INNER JOIN");
			sbDefault.Append("       [Master1] MU ");
			// The unit name comes from the item's CM1 or CM2 code, following the same unit-type
			// choice as the quantities. An item whose unit or group code has no Master1 row is
			// dropped by these inner joins.
			sbDefault.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", 
						unitType == DSUnitType.Alt ? 2 : 1);
			sbDefault.Append(" ) ");
			sbDefault.Append("INNER JOIN");
			sbDefault.Append("       [Master1] MG ");
			sbDefault.Append("       ON MG.[Code] = M1.[ParentGrp] ");
			sbDefault.Append(" ) ");
			sbDefault.Append("LEFT JOIN");
			// Each inner query is embedded as text through AppendFormat, which calls ToString on
			// the StringBuilder.
			sbDefault.AppendFormat(" ({0}) T4 ", sbOpening);
			sbDefault.Append("       ON T4.[MasterCode1] = M1.[Code] ");
			sbDefault.Append(" ) ");
			sbDefault.Append("LEFT JOIN");
			sbDefault.AppendFormat(" ({0}) T2 ", sbClosing);
			sbDefault.Append("       ON T2.[MasterCode1] = M1.[Code] ");
			sbDefault.Append(" ) ");
			sbDefault.Append("LEFT JOIN");
			sbDefault.AppendFormat(" ({0}) T2I ", sbReceived);
			sbDefault.Append("       ON T2I.[MasterCode1] = M1.[Code] ");
			sbDefault.Append(" ) ");
			sbDefault.Append("LEFT JOIN");
			sbDefault.AppendFormat(" ({0}) T2O ", sbDispatch);
			sbDefault.Append("       ON T2O.[MasterCode1] = M1.[Code] ");
			sbDefault.Append("WHERE");
			sbDefault.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)6);
			// A null or empty list keeps all items. Otherwise the codes are joined with commas, so
			// a list of 5 and 9 becomes "IN (5,9)".
			if (itemCode != null && itemCode.Count > 0)
			{
				sbDefault.Append("       M1.[B21] = 0 AND ");
				sbDefault.AppendFormat(" M1.[Code] IN ({0}) ", string.Join(",", itemCode));
			}
			else
			{
				sbDefault.Append("       M1.[B21] = 0 ");
			}

			// The outer SELECT exists because Access cannot filter on the ClosingStock alias
			// inside the query that defines it. Wrapping the query as D makes that alias usable as
			// a column.
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       * ");
			sb.Append("FROM");
			sb.AppendFormat(" ({0}) as D ", sbDefault);
			sb.Append("WHERE");
			// Any stock-quantity value other than the three listed falls through to "1 = 1", which
			// keeps the WHERE keyword valid while filtering nothing.
			if (stockQuantity == DSStockQuantity.GreaterThanZero)
			{
				sb.Append("       [ClosingStock] > 0 ");
			}
			else if (stockQuantity == DSStockQuantity.EqualsToZero)
			{
				sb.Append("       [ClosingStock] = 0 ");
			}
			else if (stockQuantity == DSStockQuantity.LessThanToZero)
			{
				sb.Append("       [ClosingStock] < 0 ");
			}
			else
			{
				sb.Append("       1 = 1 ");
			}
			sb.Append("ORDER BY");
			sb.Append("       [GroupName], [ItemName] ");

			return sb.ToString();
		}

		public static string ItemLedgerReport(DSUnitType unitType)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       [Date], ");
			sb.Append("       [VchCode] as [Code] , ");
			sb.Append("       [VchType] as [Type], ");
			sb.Append("       [VchNo] as [Number], ");
			sb.AppendFormat(" [Value{0}]  as [Quantity], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			// Amount always reads Value3, whatever unit type is chosen for the quantity.
			sb.Append("       [Value3]  as [Amount] ");
			sb.Append("FROM");
			sb.Append("       [TRAN2] ");
			sb.Append("WHERE");
			sb.AppendFormat(" [RecType] = {0} AND ", (short)2);
			sb.Append("       [MasterCode2] = @godownCode AND ");
			sb.Append("       [MasterCode1] = @itemCode AND ");
			sb.Append("       ([Date] >= DATEVALUE(@startDate) AND " + 
						"[Date] <= DATEVALUE(@endDate)) ");
			sb.Append("ORDER BY");
			// SrNo is the last sort key so that rows from the same voucher come out in a fixed
			// order.
			sb.Append("       [Date], [VchType], [VchNo], [VchCode], [SrNo] ");

			return sb.ToString();
		}

		public static string PendingSaleOrdersForSpecificAccountReport(
			DSOrderStatus orderStatus,
			DSUnitType unitType)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       T3.[Date], ");
			sb.Append("       T3.[VchType] as [Type], ");
			sb.Append("       T3.[VchCode] as [Code], ");
			sb.Append("       T3.[DueDate], ");
			sb.Append("       T3.[RefCode], ");
			// LTRIM strips leading spaces from the stored reference number.
			sb.Append("       LTRIM(T3.[No]) as [RefNo], ");
			sb.Append("       MA.[Code] as [AccountCode], ");
			sb.Append("       MA.[Name] as [AccountName], ");
			sb.AppendFormat(" T3.[VALUE{0}] as [Quantity], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("       T3.[VALUE3] as [Price], ");
			sb.AppendFormat(" (T3.[VALUE{0}] * T3.[VALUE3]) as [Amount], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("       BL.[PendingQuantity], ");
			sb.Append("       BL.[PendingAmount], ");
			sb.Append("       M1.[Name] as [ItemName] , ");
			// The unit name is fetched per row by a correlated subquery on the item's CM1 or CM2
			// column, not by a join.
			sb.AppendFormat("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM{0}) AS UnitName ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("FROM");
			sb.Append(" (( ");
			sb.Append("       [Tran3] T3 ");
			sb.Append("INNER JOIN");
			sb.Append("       [MASTER1] M1 ");
			sb.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
			sb.Append(" ) ");
			sb.Append("INNER JOIN");
			sb.Append("       [MASTER1] MA ");
			sb.Append("       ON MA.[CODE]=T3.[MasterCode2] ");
			sb.Append(" ) ");
			sb.Append("INNER JOIN");
			// BL sums every Tran3 row that shares a RefCode with a qualifying order row. Rows of
			// any RecType or voucher type on that reference count, so later entries against an
			// order reduce its total. For example, 100 and -60 give a PendingQuantity of 40.
			sb.Append("(SELECT");
			sb.Append("       [REFCODE], ");
			sb.AppendFormat(" SUM(VALUE{0}) as [PendingQuantity],",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("FROM");
			sb.Append("       [Tran3] ");
			sb.Append("WHERE");
			sb.Append("       [REFCODE] IN ");
			sb.Append("(SELECT ");
			sb.Append("       [REFCODE] ");
			sb.Append("FROM");
			sb.Append("       [Tran3] ");
			sb.Append("WHERE");
			sb.Append("       [RecType] = 4 AND [Method] = 1 AND ");
			sb.Append("       [MasterCode2] = @accountCode AND ");
			sb.Append("       (");
			sb.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
			sb.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ", 
						(byte)12);
			sb.AppendFormat("        ([VchType] = {0})", (byte)12);
			sb.Append("       ) AND ");
			// For Pending, the closing parenthesis ends the IN subquery. For Due, it also requires
			// DueDate <= @statusDate, so only orders already due by the status date pass.
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append("       [DATE] >= DATEVALUE(@startDate) AND " + 
							"[Date] <= DATEVALUE(@endDate)) ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append("       [DATE] >= DATEVALUE(@startDate) AND " + 
							"[Date] <= DATEVALUE(@endDate) and " + 
							"[DueDate]<=DATEVALUE(@statusDate) ) ");
			}
			sb.Append("GROUP BY");
			sb.Append("       [RefCode] ");
			sb.Append("HAVING");
			// HAVING drops references whose Value1 total is zero, for example 100 and -100.
			// Because BL is inner-joined, lines of fully settled orders vanish from the result.
			sb.Append("       SUM(VALUE1)<>0) AS BL ");
			sb.Append("       ON BL.[RefCode]=T3.[RefCode] ");
			sb.Append("WHERE");
			// The outer WHERE repeats the inner row filters so that only the order lines
			// themselves are listed, not the other rows that share their references.
			sb.Append("       [RecType] = 4 AND [Method] = 1 AND ");
			sb.Append("       [MasterCode2] = @accountCode AND ");
			sb.Append("       (");
			sb.Append("              ([VchType] = 1 AND [VCHCODE] = -1200) OR ");
			sb.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1200) OR ",
						(byte)12);
			sb.AppendFormat("        ([VchType] = {0})", (byte)12);
			sb.Append("       ) AND ");
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append("       ([DATE] >= DATEVALUE(@startDate) AND " +
							"[Date] <= DATEVALUE(@endDate)) ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append("       ([DATE] >= DATEVALUE(@startDate) AND [Date] " +
							"<= DATEVALUE(@endDate) and [DueDate]<=DATEVALUE(@statusDate) ) ");
			}
			sb.Append("ORDER BY");
			sb.Append("       MA.[Name], T3.[Date], T3.[Type], ");
			sb.Append("       T3.[NO], T3.[DueDate] ");

			return sb.ToString();
		}

		/// <summary>
		/// Returns one row per account with the total pending order quantity and amount, for the
		/// same voucher selection as the specific-account sale report. Tr3 selects qualifying order
		/// rows, and T3 gathers every row sharing their RefCode so that it can be summed under T3's
		/// account.
		/// </summary>
		public static string PendingSaleOrdersForAllAccountReport(
			DSOrderStatus orderStatus,
			DSUnitType unitType)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       M1.[Name] as [AccountName], ");
			sb.Append("       T3.[MasterCode2] as [AccountCode], ");
			sb.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			// PendingAmount always multiplies Value1 by Value3, whatever unit type is chosen for
			// PendingQuantity.
			sb.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
			sb.Append("FROM");
			sb.Append(" (( ");
			sb.Append("       [Tran3] T3 ");
			sb.Append("INNER JOIN");
			sb.Append("       [Tran3] Tr3 ");
			sb.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
			sb.Append(" ) ");
			sb.Append("INNER JOIN");
			sb.Append("       [MASTER1] M1 ");
			sb.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
			sb.Append(" ) ");
			sb.Append("WHERE");
			sb.Append("       Tr3.[Method] = 1 AND ");
			sb.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (byte)12);
			// When orderStatus is Pending or Due, the qualifying rows are limited to the date
			// range. Due also adds DueDate <= @statusDate.
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND " + 
							"Tr3.[Date] <= DATEVALUE(@endDate) AND ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND " + 
							"Tr3.[Date] <= DATEVALUE(@endDate) and Tr3.[DueDate]" + 
							"<=DATEVALUE(@statusDate) AND ");
			}
			sb.Append("      Tr3.[RECTYPE] = 4 AND ");
			// The same date condition is applied to the T3 rows being summed, so rows on a
			// reference dated outside the range do not contribute.
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND " +
							"T3.[Date] <= DATEVALUE(@endDate)  ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND " +
							"T3.[Date] <= DATEVALUE(@endDate) and T3.[DueDate]" + 
							"<=DATEVALUE(@statusDate) ");
			}
			sb.Append("GROUP BY");
			sb.Append("       M1.[Name],T3.[MasterCode2] ");
			// Accounts whose Value1 total across their references is zero are left out.
			sb.Append("HAVING");
			sb.Append("       SUM(T3.VALUE1)<>0 ");

			return sb.ToString();
		}

		/// <summary>
		/// Same query shape as the specific-account sale report, but it selects VchType 13, or
		/// VchType 1 with VchCode -1100. It also returns the raw MasterCode2 column next to
		/// AccountCode.
		/// </summary>
		public static string PendingPurchaseOrdersForSpecificAccountReport(
			DSOrderStatus orderStatus, 
			DSUnitType unitType)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       T3.[Date], ");
			sb.Append("       T3.[VchType] as [Type], ");
			sb.Append("       T3.[VchCode] as [Code], ");
			sb.Append("       T3.[DueDate], ");
			sb.Append("       T3.[RefCode], ");
			sb.Append("       LTRIM(T3.[No]) as [RefNo], ");
			sb.Append("       T3.[MasterCode2], ");
			sb.Append("       MA.[Code] as [AccountCode], ");
			sb.Append("       MA.[Name] as [AccountName], ");
			sb.AppendFormat(" T3.[VALUE{0}] as [Quantity], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("       T3.[VALUE3] as [Price], ");
			sb.AppendFormat(" (T3.[VALUE{0}] * T3.[VALUE3]) as [Amount], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("       BL.[PendingQuantity], ");
			sb.Append("       BL.[PendingAmount], ");
			sb.Append("       M1.[Name] as [ItemName] , ");
			sb.AppendFormat("(SELECT NAME FROM MASTER1 WHERE CODE=M1.CM{0}) AS UnitName ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("FROM");
			sb.Append(" (( ");
			sb.Append("       [Tran3] T3 ");
			sb.Append("INNER JOIN");
			sb.Append("       [MASTER1] M1 ");
			sb.Append("       ON M1.[CODE]=T3.[MasterCode1] ");
			sb.Append(" ) ");
			sb.Append("INNER JOIN");
			sb.Append("       [MASTER1] Ma ");
			sb.Append("       ON Ma.[CODE]=T3.[MasterCode2] ");
			sb.Append(" ) ");
			sb.Append("INNER JOIN");
			sb.Append("(SELECT");
			sb.Append("       [REFCODE], ");
			sb.AppendFormat(" SUM(VALUE{0}) as [PendingQuantity],",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.AppendFormat(" SUM(Value{0} * Value3) as [PendingAmount] ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("FROM");
			sb.Append("       [Tran3] ");
			sb.Append("WHERE");
			sb.Append("       [REFCODE] IN ");
			sb.Append("(SELECT ");
			sb.Append("       [REFCODE] ");
			sb.Append("FROM");
			sb.Append("       [Tran3] ");
			sb.Append("WHERE");
			sb.Append("       [RecType] = 4 AND [Method] = 1 AND ");
			sb.Append("       [MasterCode2] = @accountCode AND ");
			sb.Append("       (");
			sb.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
			sb.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (byte)13);
			sb.AppendFormat("        ([VchType] = {0})", (byte)13);
			sb.Append("       ) AND ");
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append("       [DATE] >= DATEVALUE(@startDate) AND " + 
							"[Date] <= DATEVALUE(@endDate)) ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append("       [DATE] >= DATEVALUE(@startDate) AND " + 
							"[Date] <= DATEVALUE(@endDate) and " + 
							"[DueDate]<=DATEVALUE(@statusDate) ) ");
			}
			sb.Append("GROUP BY");
			sb.Append("       [RefCode] ");
			sb.Append("HAVING");
			sb.Append("       SUM(VALUE1)<>0) AS BL ");
			sb.Append("       ON BL.[RefCode]=T3.[RefCode] ");
			sb.Append("WHERE");
			sb.Append("       [RecType] = 4 AND [Method] = 1 AND ");
			sb.Append("       [MasterCode2] = @accountCode AND ");
			sb.Append("       (");
			sb.Append("              ([VchType] = 1 AND [VCHCODE] = -1100) OR ");
			sb.AppendFormat("        ([VchType] = {0} AND [VCHCODE] = -1100) OR ", (byte)13);
			sb.AppendFormat("        ([VchType] = {0})", (byte)13);
			sb.Append("       ) AND ");
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append("       ([DATE] >= DATEVALUE(@startDate) AND " + 
							"[Date] <= DATEVALUE(@endDate)) ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append("       ([DATE] >= DATEVALUE(@startDate) AND [Date] " + 
							"<= DATEVALUE(@endDate) and [DueDate]<=DATEVALUE(@statusDate) ) ");
			}
			sb.Append("ORDER BY");
			sb.Append("       Ma.[Name], T3.[Date], T3.[Type], ");
			sb.Append("       T3.[NO], T3.[DueDate] ");

			return sb.ToString();
		}

		/// <summary>
		/// Purchase counterpart of the all-account sale summary, using VchType 13 and VchCode -1100
		/// in place of 12 and -1200. Otherwise it builds the same self-join, filters, grouping and
		/// HAVING.
		/// </summary>
		public static string PendingPurchaseOrdersForAllAccountReport(
			DSOrderStatus orderStatus,
			DSUnitType unitType)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       M1.[Name] as [AccountName], ");
			sb.Append("       T3.[MasterCode2] as [AccountCode], ");
			sb.AppendFormat(" SUM(T3.VALUE{0}) as [PendingQuantity], ",
						unitType == DSUnitType.Alt ? 2 : 1);
			sb.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
			sb.Append("FROM");
			sb.Append(" (( ");
			sb.Append("       [Tran3] T3 ");
			sb.Append("INNER JOIN");
			sb.Append("       [Tran3] Tr3 ");
			sb.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
			sb.Append(" ) ");
			sb.Append("INNER JOIN");
			sb.Append("       [MASTER1] M1 ");
			sb.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
			sb.Append(" ) ");
			sb.Append("WHERE");
			sb.Append("       Tr3.[Method] = 1 AND ");
			sb.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)13);
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND " + 
							"Tr3.[Date] <= DATEVALUE(@endDate) AND ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append(" Tr3.[DATE] >= DATEVALUE(@startDate) AND " + 
							"Tr3.[Date] <= DATEVALUE(@endDate) and Tr3.[DueDate]" + 
							"<=DATEVALUE(@statusDate) AND ");
			}
			sb.Append("      Tr3.[RECTYPE] = 4 AND ");
			if (orderStatus == DSOrderStatus.Pending)
			{
				sb.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND " + 
							"T3.[Date] <= DATEVALUE(@endDate)  ");
			}
			else if (orderStatus == DSOrderStatus.Due)
			{
				sb.Append(" T3.[DATE] >= DATEVALUE(@startDate) AND " + 
							"T3.[Date] <= DATEVALUE(@endDate) and T3.[DueDate]" + 
							"<=DATEVALUE(@statusDate) ");
			}
			sb.Append("GROUP BY");
			sb.Append("       M1.[Name],T3.[MasterCode2] ");
			sb.Append("HAVING");
			sb.Append("       SUM(T3.VALUE1)<>0 ");

			return sb.ToString();
		}

		public static string BillsReceivableReport(
			long accountCode,
			DSBillStatus billStatus)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT");
			sb.Append("       T3.[Date], ");
			sb.Append("       T3.[VchType] as [Type], ");
			sb.Append("       T3.[VchCode] as [Code], ");
			sb.Append("       T1.[VchNo] as [Number], ");
			sb.Append("       T3.[Value1] as [TotalAmount], ");
			sb.Append("       T3.[DueDate], ");
			sb.Append("       T3.[RefCode], ");
			sb.Append("       LTRIM(T3.[No]) as [RefNo], ");
			sb.Append("       MA.[Mobile] as [ContactNumber] ");
			sb.Append("FROM");
			sb.Append(" ( ");
			sb.Append("       [Tran3] T3 ");
			// Both joins are left joins, so a bill without an address row or a Tran1 voucher still
			// appears, with a null ContactNumber or Number.
			sb.Append("LEFT JOIN");
			sb.Append("       [MasterAddressInfo] MA ");
			sb.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
			sb.Append(" ) ");
			sb.Append("LEFT JOIN");
			sb.Append("       [Tran1] T1 ");
			sb.Append("       ON T1.[VchCode] = T3.[VchCode] ");
			sb.Append("WHERE");
			sb.Append("       T3.[RecType] = 1 AND ");
			sb.Append("       T3.[Method] = 1 AND ");
			// An account code of zero or less omits the account condition, so bills for all
			// accounts are returned. The balance query below applies the same rule.
			if (accountCode > 0)
			{
				sb.AppendFormat("       T3.[MasterCode1] = {0} AND ", accountCode);
			}
			sb.Append("       T3.[MasterCode2] = 0 AND ");
			sb.Append("       T3.[Value1] < 0 AND ");
			sb.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND " + 
						"T3.[Date] <= DATEVALUE(@endDate)) ");

			// The balance is the sum of all RecType 1 Value1 amounts on a reference up to
			// @statusDate, with no start-date limit. For example, a bill of -500 and a later 200
			// on the same RefCode give -300, and a later 500 gives 0.
			StringBuilder sbBalance = new StringBuilder();
			sbBalance.Append("SELECT");
			sbBalance.Append("       T.[RefCode], ");
			sbBalance.Append("       SUM(T.[Value1]) as [PendingAmount] ");
			sbBalance.Append("FROM");
			sbBalance.Append("       [TRAN3] T ");
			sbBalance.Append("WHERE");
			sbBalance.Append("       T.[RecType] = 1 AND ");
			if (accountCode > 0)
			{
				sbBalance.AppendFormat("      T.[MasterCode1] = {0} AND ", accountCode);
			}
			sbBalance.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
			sbBalance.Append("GROUP BY");
			sbBalance.Append("       T.[RefCode] ");


			// Every branch inner-joins the bills to their balances on RefCode, so a bill whose
			// reference has no balance row is not listed. Every branch also keeps only bills dated
			// on or before @statusDate, except Due, which tests DueDate instead.
			StringBuilder sbSpecific = new StringBuilder();
			switch (billStatus)
			{
				case DSBillStatus.Pending:
					sbSpecific.Append("SELECT");
					sbSpecific.Append("       TV.*, ");
					// Pending counts ExceededDay from the bill date: a bill dated 10 days before
					// @statusDate gets 10.
					sbSpecific.Append("       DATEDIFF('d', TV.[Date], " + 
										"DATEVALUE(@statusDate)) as [ExceededDay], ");
					sbSpecific.Append("       TB.[PendingAmount] ");
					sbSpecific.Append("FROM");
					sbSpecific.AppendFormat(" ({0}) TV ", sb);
					sbSpecific.Append("INNER JOIN");
					sbSpecific.AppendFormat(" ({0}) TB ", sbBalance);
					sbSpecific.Append("       ON TB.[RefCode] = TV.[RefCode] ");
					sbSpecific.Append("WHERE");
					sbSpecific.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
					sbSpecific.Append("       TB.[PendingAmount] <> 0 ");
					break;
				case DSBillStatus.Due:
					sbSpecific.Append("SELECT");
					sbSpecific.Append("       TV.*, ");
					// Due counts from DueDate and keeps only bills due by @statusDate, so the
					// value is zero or positive.
					sbSpecific.Append("       DATEDIFF('d', TV.[DueDate], " +
										"DATEVALUE(@statusDate)) as [ExceededDay], ");
					sbSpecific.Append("       TB.[PendingAmount] ");
					sbSpecific.Append("FROM");
					sbSpecific.AppendFormat(" ({0}) TV ", sb);
					sbSpecific.Append("INNER JOIN");
					sbSpecific.AppendFormat(" ({0}) TB ", sbBalance);
					sbSpecific.Append("       ON TB.[RefCode] = TV.[RefCode] ");
					sbSpecific.Append("WHERE");
					sbSpecific.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
					sbSpecific.Append("       TB.[PendingAmount] <> 0 ");
					break;
				// Cleared keeps only bills whose balance has reached exactly zero, and reports
				// ExceededDay as 0.
				case DSBillStatus.Cleared:
					sbSpecific.Append("SELECT");
					sbSpecific.Append("       TV.*, ");
					sbSpecific.Append("       0 as [ExceededDay], ");
					sbSpecific.Append("       TB.[PendingAmount] ");
					sbSpecific.Append("FROM");
					sbSpecific.AppendFormat(" ({0}) TV ", sb);
					sbSpecific.Append("INNER JOIN");
					sbSpecific.AppendFormat(" ({0}) TB ", sbBalance);
					sbSpecific.Append("       ON TB.[RefCode] = TV.[RefCode] ");
					sbSpecific.Append("WHERE");
					sbSpecific.Append("       TV.[Date] <= DATEVALUE(@statusDate) AND ");
					sbSpecific.Append("       TB.[PendingAmount] = 0 ");
					break;
				case DSBillStatus.All:
					sbSpecific.Append("SELECT");
					sbSpecific.Append("       TV.*, ");
					// All keeps every balance. Settled bills get ExceededDay 0, and the rest count
					// days from DueDate, which can be negative for bills not yet due.
					sbSpecific.Append("       IIF (TB.[PendingAmount] = 0, 0, " +
										"DATEDIFF('d', TV.[DueDate], " +
										"DATEVALUE(@statusDate))) as [ExceededDay], ");
					sbSpecific.Append("       TB.[PendingAmount] ");
					sbSpecific.Append("FROM");
					sbSpecific.AppendFormat(" ({0}) TV ", sb);
					sbSpecific.Append("INNER JOIN");
					sbSpecific.AppendFormat(" ({0}) TB ", sbBalance);
					sbSpecific.Append("       ON TB.[RefCode] = TV.[RefCode] ");
					sbSpecific.Append("WHERE");
					sbSpecific.Append("       TV.[Date] <= DATEVALUE(@statusDate) ");
					break;
			}

			// The result is wrapped once more so that ORDER BY can use the [Date] and [Type]
			// aliases from the chosen branch.
			StringBuilder sbResult = new StringBuilder();
			sbResult.Append("SELECT");
			sbResult.Append("       * ");
			sbResult.Append("FROM");
			sbResult.AppendFormat(" ({0}) as D ", sbSpecific);
			sbResult.Append("ORDER BY");
			sbResult.Append("       [Date], [Type] ");

			return sbResult.ToString();
		}
	}
}
