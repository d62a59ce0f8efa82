/*
 * Builds Microsoft Access SQL text for reports over a ledger database: one voucher with its
 * transport and billing rows, per-godown stock for one item as of a date or over a period, cash
 * and bank closing balances, receivable and payable totals, income and expense sums, total closing
 * stock and the pending purchase order amount. Each method is static and only returns the text;
 * the caller must bind the named parameters it uses (@voucherCode, @statusDate, @startDate,
 * @endDate or @date), while item codes, account codes and enumeration values are written into the
 * text as literals. Larger queries are built inside out: grouped subqueries go into their own
 * builders first and are then pasted into an outer query as derived tables. Each join is
 * parenthesised as Access needs when there is more than one join. Nulls from unmatched left joins
 * become 0.0 through IIF(ISNULL(...)) before any addition.
 */
using Zalviria.Data.Store.Enumerations;
using System.Collections.Generic;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForAccess
    {
        #region Pivot Voucher

        public static string GetInventoryVoucher()
        {
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       T1.[Date], ");
            queryBuilder.Append("       T1.[VchType] as [Type], ");
            queryBuilder.Append("       T1.[VchSeriesCode], ");
            queryBuilder.Append("       MS.[Name] AS [SeriesName], ");
            queryBuilder.Append("       T1.[VchNo] as [Number], ");
            queryBuilder.Append("       T1.[CM1] as [TypeCode], ");
            queryBuilder.Append("       MST.[Name] AS [TypeName], ");
            queryBuilder.Append("       T1.[CM6] as [AccountCode], ");
            queryBuilder.Append("       MSA.[Name] AS [AccountName], ");
            queryBuilder.Append("       T1.[MasterCode1] as [PartyCode], ");
            queryBuilder.Append("       MP.[Name] as [PartyName], ");
            queryBuilder.Append("       MP.[PrintName] as [PartyPrintName], ");
            queryBuilder.Append("       T1.[MasterCode2] as [GodownCode], ");
            queryBuilder.Append("       MG.[Name] as [GodownName], ");
            queryBuilder.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            queryBuilder.Append("       T1.[VchSalePurcAmt] as [SalePurAmount], ");
            queryBuilder.Append("       Vf.[Narration1] as [Narration] ");
            queryBuilder.Append("FROM");
            // Five opening parentheses, one for each of the first five joins; each is closed by a
            // " ) " right after its ON clause. This is the nesting Access needs to accept a chain
            // of joins. The sixth join is the outermost, so it has no parenthesis of its own.
            queryBuilder.Append("   ((((( [Tran1] T1 ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [Master1] MS ");
            queryBuilder.Append("       ON T1.[VchSeriesCode] = MS.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [Master1] MST ");
            queryBuilder.Append("       ON T1.[CM1] = MST.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [Master1] MSA ");
            queryBuilder.Append("       ON T1.[CM6] = MSA.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [Master1] MP ");
            queryBuilder.Append("       ON T1.[MasterCode1] = MP.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [Master1] MG ");
            queryBuilder.Append("       ON T1.[MasterCode2] = MG.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [VchOtherInfo] Vf ");
            queryBuilder.Append("       ON T1.[VchCode] = Vf.[VchCode] ");
            // The only filter is on T1.VchCode, so the query returns one row per Tran1 row with
            // that code.
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       T1.[VchCode]= @voucherCode ");
            return queryBuilder.ToString();
        }

        public static string GetTransportDetails()
        {
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       [GrDate], ");
            queryBuilder.Append("       [GrNo], ");
            queryBuilder.Append("       [Transport], ");
            queryBuilder.Append("       [Station], ");
            queryBuilder.Append("       [VehicleNo] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [VchOtherInfo] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [VchCode]= @voucherCode ");
            return queryBuilder.ToString();
        }

        /// <summary>
        /// The selected columns depend on the version string, which is compared exactly. "14" adds
        /// STNo only, "16" adds ITPAN and STNo, and any other value, null included, adds ITPAN,
        /// StateCode, TypeOfDealer and GSTNo. The last column in each branch has no trailing comma
        /// because FROM follows it directly.
        /// </summary>
        public static string GetBillingDetails(string version)
        {
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       [VchCode], ");
            queryBuilder.Append("       [PartyName], ");
            queryBuilder.Append("       [Address1], ");
            queryBuilder.Append("       [Address2], ");
            queryBuilder.Append("       [Address3], ");
            queryBuilder.Append("       [Address4], ");
            queryBuilder.Append("       [MobileNo], ");
            queryBuilder.Append("       [Email], ");
            // The comma after Email is already written, so each branch must add at least one
            // column, or the SELECT list would end in a comma.
            if (version == "14")
            {
                queryBuilder.Append("       [STNo] ");
            }
            else if (version == "16")
            {
                queryBuilder.Append("       [ITPAN], ");
                queryBuilder.Append("       [STNo] ");
            }
            else
            {
                // This default branch also covers a null or unrecognised version, so any new
                // version string lands here unless a branch is added for it.
                queryBuilder.Append("       [ITPAN], ");
                queryBuilder.Append("       [StateCode], ");
                queryBuilder.Append("       [TypeOfDealer], ");
                queryBuilder.Append("       [GSTNo] ");
            }
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [BillingDet] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [VchCode]= @voucherCode ");
            return queryBuilder.ToString();
        }

        #endregion

        

        #region Stock Status

        /// <summary>
        /// Get Godown Stock Status Query.
        /// </summary>
        public static string GetGodownStockStatus(long itemCode, Enumerations.DSUnitType unitType, Enumerations.DSStockQuantity stockQuantity)
        {
            // This first builder is a scalar subquery that returns the item's unit name. It is
            // pasted into the per-godown SELECT list further down, so the same name repeats on
            // every row.
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("    MU.[Name]");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] M1 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Master1] MU ");
            // A unit type of Alt joins through CM2, and every other value joins through CM1. The
            // same choice of 2 or 1 picks D2 or D1 and Value2 or Value1 below, so the unit name
            // and the quantities always refer to the same unit.
            queryBuilder.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            queryBuilder.Append("WHERE");
            // itemCode is written in as a numeric literal. Only @statusDate is left as a
            // parameter.
            queryBuilder.AppendFormat(" M1.[Code] = {0} AND ", itemCode);
            queryBuilder.AppendFormat(" M1.[MasterType] = {0}  ", (byte)MasterType.Item);

            // Opening stock for the item from Tran4, summed per MasterCode2; the joins below match
            // MasterCode2 against godown codes. No date filter is applied to Tran4.
            StringBuilder opStkBuilder = new StringBuilder();
            opStkBuilder.Append("SELECT");
            opStkBuilder.Append("       T.[MasterCode1], ");
            opStkBuilder.Append("       T.[MasterCode2], ");
            // For example, Tran4 rows of 10 and 5 for the same godown give an OpeningStock of 15
            // for that godown.
            opStkBuilder.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            opStkBuilder.Append("FROM");
            opStkBuilder.Append("       [Tran4] T ");
            opStkBuilder.Append("WHERE");
            opStkBuilder.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            opStkBuilder.Append("GROUP BY");
            opStkBuilder.Append(" T.[MasterCode1], T.[MasterCode2] ");

            // Build Running Stock Query.
            StringBuilder runningStkBuilder = new StringBuilder();
            // Running stock from Tran2, summed per godown, over item records up to and including
            // @statusDate. Because it is the sum of signed Value columns, outward movements lower
            // the total.
            runningStkBuilder.Append("SELECT");
            runningStkBuilder.Append("       T.[MasterCode1], ");
            runningStkBuilder.Append("       T.[MasterCode2], ");
            runningStkBuilder.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            runningStkBuilder.Append("FROM");
            runningStkBuilder.Append("       [TRAN2] T ");
            runningStkBuilder.Append("WHERE");
            runningStkBuilder.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);
            // DATEVALUE turns the bound parameter into a date, and the comparison is <=, so
            // movements dated on the status date itself are counted.
            runningStkBuilder.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) AND ");
            runningStkBuilder.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            runningStkBuilder.Append("GROUP BY");
            runningStkBuilder.Append(" T.[MasterCode1], T.[MasterCode2] ");

            //RItemStk
            System.Text.StringBuilder itStkQueryBuilder = new System.Text.StringBuilder();
            // One row per godown: every Master1 row whose MasterType is MaterialCenter. The
            // opening and running subqueries are left-joined on MasterCode2, so a godown that has
            // never held the item still appears.
            itStkQueryBuilder.Append("SELECT");
            itStkQueryBuilder.Append("       M1.[Code], ");
            itStkQueryBuilder.Append("       M1.[Name] as [GodownName], ");
            itStkQueryBuilder.Append("       T4.[OpeningStock], ");
            itStkQueryBuilder.Append("       ( ");
            // An unmatched left join yields null, and null plus a number is null, so each part is
            // turned into 0.0 first. For example, opening 10 and no Tran2 rows gives 10 + 0.0 =
            // 10; with neither, ClosingStock is 0. The raw OpeningStock column above is not
            // coalesced and can still come back null.
            itStkQueryBuilder.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            itStkQueryBuilder.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            itStkQueryBuilder.Append("       ) as [ClosingStock], ");
            // The unit-name subquery is inserted here as a column expression through its builder's
            // text, so it must stay a single-row, single-column SELECT.
            itStkQueryBuilder.AppendFormat(" ({0})  AS [UnitName] ", queryBuilder);
            itStkQueryBuilder.Append("FROM");
            // Two opening parentheses for the two joins, each closed after its ON clause, as
            // Access's join nesting needs.
            itStkQueryBuilder.Append(" (( ");
            itStkQueryBuilder.Append("       [Master1] M1 ");
            itStkQueryBuilder.Append("LEFT JOIN");
            itStkQueryBuilder.AppendFormat(" ({0}) T4 ", opStkBuilder);
            itStkQueryBuilder.Append("       ON T4.[MasterCode2] = M1.[Code] ");
            itStkQueryBuilder.Append(" ) ");
            itStkQueryBuilder.Append("LEFT JOIN");
            itStkQueryBuilder.AppendFormat(" ({0}) T2 ", runningStkBuilder);
            itStkQueryBuilder.Append("       ON T2.[MasterCode2] = M1.[Code] ");
            itStkQueryBuilder.Append(" ) ");
            itStkQueryBuilder.Append("WHERE");
            itStkQueryBuilder.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.MaterialCenter);

            // The per-godown query is wrapped in an outer SELECT so that the computed ClosingStock
            // alias can be filtered in WHERE and sorted by GodownName. The alias could not be used
            // in the same level's WHERE.
            StringBuilder stkQueryBuilder = new StringBuilder();
            stkQueryBuilder.Append("SELECT");
            stkQueryBuilder.Append("       * ");
            stkQueryBuilder.Append("FROM");
            stkQueryBuilder.AppendFormat(" ({0}) as D ", itStkQueryBuilder);
            stkQueryBuilder.Append("WHERE");

            // Maps the stockQuantity choice onto a sign test on ClosingStock. With
            // GreaterThanZero, a godown at 7 is kept, while ones at 0 or -2 are dropped.
            if (stockQuantity == Enumerations.DSStockQuantity.GreaterThanZero)
            {
                stkQueryBuilder.Append("       [ClosingStock] > 0 ");
            }
            else if (stockQuantity == Enumerations.DSStockQuantity.EqualsToZero)
            {
                stkQueryBuilder.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == Enumerations.DSStockQuantity.LessThanToZero)
            {
                stkQueryBuilder.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                // Any other stockQuantity value gives the always-true 1 = 1. The WHERE keyword has
                // already been written, so a condition is needed after it in every case.
                stkQueryBuilder.Append("       1 = 1 ");
            }
            stkQueryBuilder.Append("ORDER BY");
            stkQueryBuilder.Append("       [GodownName] ");
            return stkQueryBuilder.ToString();
        }

        /// <summary>
        /// Get Godown Stock Analysis
        /// </summary>
        public static string GetGodownStockAnalysis(long itemCode, Enumerations.DSUnitType unitType, Enumerations.DSStockQuantity stockQuantity)
        {
            // Build Opening Stock for the year.
            StringBuilder opStkBuilder = new StringBuilder();
            // Same opening-stock subquery as in the status query, but aliased YearOpeningStock,
            // because it is only the first half of the stock on hand at @startDate.
            opStkBuilder.Append("SELECT");
            opStkBuilder.Append("       T.[MasterCode1], ");
            opStkBuilder.Append("       T.[MasterCode2], ");
            opStkBuilder.AppendFormat(" SUM(T.[D{0}]) as [YearOpeningStock] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            opStkBuilder.Append("FROM");
            opStkBuilder.Append("       [Tran4] T ");
            opStkBuilder.Append("WHERE");
            opStkBuilder.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            opStkBuilder.Append("GROUP BY");
            opStkBuilder.Append(" T.[MasterCode1], T.[MasterCode2] ");

            // Build Running Stock for the year.
            StringBuilder runningStkBuilder = new StringBuilder();
            // Movements strictly before @startDate. Added to the Tran4 opening, they give the
            // stock on hand when the period begins.
            runningStkBuilder.Append("SELECT");
            runningStkBuilder.Append("       T.[MasterCode1], ");
            runningStkBuilder.Append("       T.[MasterCode2], ");
            runningStkBuilder.AppendFormat(" SUM(T.[Value{0}]) as [YearRunningStock] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            runningStkBuilder.Append("FROM");
            runningStkBuilder.Append("       [TRAN2] T ");
            runningStkBuilder.Append("WHERE");
            runningStkBuilder.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);
            // The comparison is strict here, while the incoming and outgoing subqueries use >=
            // @startDate. A movement on the start date is therefore counted exactly once, inside
            // the period.
            runningStkBuilder.AppendFormat(" T.[Date] < DATEVALUE(@startDate) AND ");
            runningStkBuilder.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            runningStkBuilder.Append("GROUP BY");
            runningStkBuilder.Append(" T.[MasterCode1], T.[MasterCode2] ");

            // Build Incoming Stock
            StringBuilder incomingStkBuilder = new StringBuilder();
            // Incoming stock is the sum of non-negative movements from @startDate to @endDate,
            // both inclusive. A row whose value is 0 falls here rather than under outgoing.
            incomingStkBuilder.Append("SELECT");
            incomingStkBuilder.Append("       T.[MasterCode1], ");
            incomingStkBuilder.Append("       T.[MasterCode2], ");
            incomingStkBuilder.AppendFormat(" SUM(T.[Value{0}]) as [IncomingStock] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            incomingStkBuilder.Append("FROM");
            incomingStkBuilder.Append("       [TRAN2] T ");
            incomingStkBuilder.Append("WHERE");
            // The sign test uses the same unit column as the SUM, so the split into incoming and
            // outgoing always follows the selected unit.
            incomingStkBuilder.AppendFormat(" T.[Value{0}] >= 0 AND ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            incomingStkBuilder.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);
            incomingStkBuilder.AppendFormat(" T.[MasterCode1] = {0} AND ", itemCode);
            incomingStkBuilder.AppendFormat(" (T.[Date] >= DATEVALUE(@startDate) AND T.[Date] <= DATEVALUE(@endDate)) ");
            incomingStkBuilder.Append("GROUP BY");
            incomingStkBuilder.Append("       T.[MasterCode1],  T.[MasterCode2] ");

            //Build Outgoing Stock
            StringBuilder outStkBuilder = new StringBuilder();
            // Outgoing stock is the sum of negative movements over the same inclusive range, so
            // OutgoingStock is zero or negative, or null when the godown has none.
            outStkBuilder.Append("SELECT");
            outStkBuilder.Append("       T.[MasterCode1], ");
            outStkBuilder.Append("       T.[MasterCode2], ");
            outStkBuilder.AppendFormat(" SUM(T.[Value{0}]) as [OutgoingStock] ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            outStkBuilder.Append("FROM");
            outStkBuilder.Append("       [TRAN2] T ");
            outStkBuilder.Append("WHERE");
            outStkBuilder.AppendFormat(" T.[Value{0}] < 0 AND ", unitType == Enumerations.DSUnitType.Alt ? 2 : 1);
            outStkBuilder.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);
            outStkBuilder.AppendFormat(" T.[MasterCode1] = {0} AND ", itemCode);
            outStkBuilder.AppendFormat(" (T.[Date] >= DATEVALUE(@startDate) AND T.[Date] <= DATEVALUE(@endDate)) ");
            outStkBuilder.Append("GROUP BY");
            outStkBuilder.Append("       T.[MasterCode1],  T.[MasterCode2] ");


            //RItemMonthStk
            System.Text.StringBuilder itemMonthStkQuery = new System.Text.StringBuilder();
            // One row per godown, with opening stock at @startDate, period incoming, period
            // outgoing and closing stock. Each of the four subqueries is left-joined on
            // MasterCode2, so godowns with no activity still appear, with zeros in the computed
            // columns.
            itemMonthStkQuery.Append("SELECT");
            itemMonthStkQuery.Append("       M1.[Code], ");
            itemMonthStkQuery.Append("       M1.[Name] as [GodownName], ");
            // Opening at period start is the Tran4 opening plus the pre-period movements. Both are
            // coalesced, so a godown with only one of them still gets a number.
            itemMonthStkQuery.Append("       ( ");
            itemMonthStkQuery.Append("          IIF(ISNULL(T4.[YearOpeningStock]),   0.0, T4.[YearOpeningStock]) + ");
            itemMonthStkQuery.Append("          IIF(ISNULL(T2.[YearRunningStock]),   0.0, T2.[YearRunningStock])   ");
            itemMonthStkQuery.Append("       ) as [OpeningStock], ");
            itemMonthStkQuery.Append("       T2I.[IncomingStock], ");
            itemMonthStkQuery.Append("       T2O.[OutgoingStock], ");
            // Closing stock is opening plus incoming plus outgoing; outgoing is already negative,
            // so it is added rather than subtracted. For example, 12 + 8 opening, 15 in and -8 out
            // gives 27. IncomingStock and OutgoingStock above are returned raw and may be null.
            itemMonthStkQuery.Append("       ( ");
            itemMonthStkQuery.Append("          IIF(ISNULL(T4.[YearOpeningStock]),   0.0, T4.[YearOpeningStock]) + ");
            itemMonthStkQuery.Append("          IIF(ISNULL(T2.[YearRunningStock]),   0.0, T2.[YearRunningStock]) + ");
            itemMonthStkQuery.Append("          IIF(ISNULL(T2I.[IncomingStock]),     0.0, T2I.[IncomingStock]  ) + ");
            itemMonthStkQuery.Append("          IIF(ISNULL(T2O.[OutgoingStock]),     0.0, T2O.[OutgoingStock]  )   ");
            itemMonthStkQuery.Append("       ) as [ClosingStock] ");
            itemMonthStkQuery.Append("FROM");
            // Three opening parentheses close after the first three joins; the fourth join, to the
            // outgoing subquery, is the outermost and is closed by none.
            itemMonthStkQuery.Append(" ((( ");
            itemMonthStkQuery.Append("       [Master1] M1 ");
            itemMonthStkQuery.Append("LEFT JOIN");
            itemMonthStkQuery.AppendFormat(" ({0}) T4 ", opStkBuilder);
            itemMonthStkQuery.Append("       ON T4.[MasterCode2] = M1.[Code] ");
            itemMonthStkQuery.Append(" ) ");
            itemMonthStkQuery.Append("LEFT JOIN");
            itemMonthStkQuery.AppendFormat(" ({0}) T2 ", runningStkBuilder);
            itemMonthStkQuery.Append("       ON T2.[MasterCode2] = M1.[Code] ");
            itemMonthStkQuery.Append(" ) ");
            itemMonthStkQuery.Append("LEFT JOIN");
            itemMonthStkQuery.AppendFormat(" ({0}) T2I ", incomingStkBuilder);
            itemMonthStkQuery.Append("       ON T2I.[MasterCode2] = M1.[Code] ");
            itemMonthStkQuery.Append(" ) ");
            itemMonthStkQuery.Append("LEFT JOIN");
            itemMonthStkQuery.AppendFormat(" ({0}) T2O ", outStkBuilder);
            itemMonthStkQuery.Append("       ON T2O.[MasterCode2] = M1.[Code] ");
            itemMonthStkQuery.Append("WHERE");
            itemMonthStkQuery.AppendFormat(" M1.[MasterType] = {0} ", (byte)MasterType.MaterialCenter);

            // The outer wrapper exists for the same reason as in the status query: it lets the
            // ClosingStock alias be filtered and the rows be ordered by GodownName.
            StringBuilder stkQueryBuilder = new StringBuilder();
            stkQueryBuilder.Append("SELECT");
            stkQueryBuilder.Append("       * ");
            stkQueryBuilder.Append("FROM");
            stkQueryBuilder.AppendFormat(" ({0}) as D ", itemMonthStkQuery);
            stkQueryBuilder.Append("WHERE");

            if (stockQuantity == Enumerations.DSStockQuantity.GreaterThanZero)
            {
                stkQueryBuilder.Append("       [ClosingStock] > 0 ");
            }
            else if (stockQuantity == Enumerations.DSStockQuantity.EqualsToZero)
            {
                stkQueryBuilder.Append("       [ClosingStock] = 0 ");
            }
            else if (stockQuantity == Enumerations.DSStockQuantity.LessThanToZero)
            {
                stkQueryBuilder.Append("       [ClosingStock] < 0 ");
            }
            else
            {
                // The fallback 1 = 1 keeps the WHERE clause valid when no sign filter is chosen.
                stkQueryBuilder.Append("       1 = 1 ");
            }
            stkQueryBuilder.Append("ORDER BY");
            stkQueryBuilder.Append("       [GodownName] ");
            return stkQueryBuilder.ToString();
        }
        #endregion

        

        #region Cash / Bank Account

        public static string CashAccountAmount(IList<long> accountCode)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            // Each part is wrapped in IIF(ISNULL), so a null opening balance or a null sum (no
            // matching rows) counts as 0.
            queryBuilder.Append("       (IIF(ISNULL(OpBal), 0.0, OpBal)+IIF(ISNULL(RunningBal), 0.0, RunningBal)) as ClosingBalance ");
            queryBuilder.Append("FROM");
            // The derived table D selects from Master1 filtered to one code, so it returns at most
            // one row. The outer SELECT then yields one ClosingBalance per row of D.
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("       [D1] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [Folio1] ");
            queryBuilder.Append("WHERE");
            // OpBal is a scalar subquery that reads D1 from Folio1 for the current M1 code; it is
            // null when Folio1 has no such row.
            queryBuilder.Append("      MasterCode = M1.Code) as OpBal, ");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("       Sum(Value1) ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran2] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DATEVALUE(@date) AND RecType = 1 ");
            // A null or empty list falls back to the literal MasterCode1 = 0 instead of an empty
            // IN (), so the SQL stays well formed. Otherwise the codes are joined with commas, so
            // [3, 8] becomes IN (3,8).
            if (accountCode == null || accountCode.Count <= 0)
            {
                queryBuilder.Append("        AND [MasterCode1] =0) as RunningBal ");
            }
            else
            {
                queryBuilder.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ", string.Join(",", accountCode));
            }
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] M1 ");
            queryBuilder.Append("WHERE");
            // The enumeration value is cast to byte and written in as the Master1 code that D is
            // filtered on.
            queryBuilder.AppendFormat("       M1.Code={0}) D ", (byte)MasterBankCash.CashAccount);

            return queryBuilder.ToString();
        }


        /// <summary>
        /// Same shape as CashAccountAmount, including the null or empty list fallback to
        /// MasterCode1 = 0. The only difference is that the opening balance is read for the Master1
        /// code given by MasterBankCash.BankAccount.
        /// </summary>
        public static string BankAccountAmount(IList<long> accountCode)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       (IIF(ISNULL(OpBal), 0.0, OpBal)+IIF(ISNULL(RunningBal), 0.0, RunningBal)) as ClosingBalance ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("       [D1] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [Folio1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("      MasterCode = M1.Code) as OpBal, ");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("       Sum(Value1) ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran2] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DATEVALUE(@date) AND RecType = 1  ");
            // An empty or null list gives MasterCode1 = 0 rather than an empty IN list.
            if (accountCode == null || accountCode.Count <= 0)
            {
                queryBuilder.Append("        AND [MasterCode1] =0) as RunningBal ");
            }
            else
            {
                queryBuilder.AppendFormat("   AND [MasterCode1] IN ({0})) as RunningBal ", string.Join(",", accountCode));
            }
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] M1 ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat("       M1.Code={0}) D", (byte)MasterBankCash.BankAccount);

            return queryBuilder.ToString();
        }

        #endregion

        #region Receivable/Payable

        public static string AmountReceivable()
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       SUM(Amount) as ClosingBalance  ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("(SELECT ");
            // DISTINCT collapses repeated account rows, which can arise when several Help1 rows
            // match one code. Without it, the same balance could be added more than once.
            queryBuilder.Append("         Distinct M.Code,M.Name,");
            queryBuilder.Append("         S1.MTB  AS MainTransBal,");
            queryBuilder.Append("         F.MainOpBal, ");
            // Either part can be null: MTB when the account has no Tran2 rows up to @date, and
            // MainOpBal when the Folio1 sum itself is null. Both are turned into 0.0 before
            // adding, so an opening of -500 with movements of 200 gives Amount -300.
            queryBuilder.Append("         (IIF(ISNULL(S1.MTB), 0.0, S1.MTB) +IIF(ISNULL(F.MainOpBal), 0.0, F.MainOpBal))as [Amount] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append(" ((( ");
            queryBuilder.Append("       [Master1] M ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Help1] H1 ");
            queryBuilder.Append("       ON M.[Code]=H1.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("INNER JOIN");
            // The opening balances are grouped by MasterCode in a subquery first, so each account
            // joins to one summed row. This join is INNER, so an account with no Folio1 row is
            // left out of the total entirely.
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("      MasterCode, SUM(D1) as MainOpBal ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [Folio1] ");
            queryBuilder.Append("Group By ");
            queryBuilder.Append("      MasterCode) as F ");
            queryBuilder.Append("      ON F.mastercode=  M.Code ");
            queryBuilder.Append(" ) ");
            // Movements are a LEFT JOIN, so an account with an opening balance but no Tran2 rows
            // up to @date is still included, with MTB null.
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("      mastercode1, Sum(Value1)  AS MTB ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran2] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <=  DATEVALUE(@date) AND   ");
            queryBuilder.Append("       RecType = 1  ");
            queryBuilder.Append("Group By ");
            queryBuilder.Append("      MasterCode1) as S1 ");
            queryBuilder.Append("      ON (S1.Mastercode1 = M.Code) ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            // Keeps only accounts whose I10 is 0, whose Help1 RecType is Party and whose Master1
            // type is Account; the enumeration values are written in as numbers.
            queryBuilder.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)HelpRecordType.Party);
            queryBuilder.AppendFormat(" M.[MasterType] = {0} ", (byte)MasterType.Account);
            queryBuilder.Append("       ) D ");
            queryBuilder.Append("WHERE");
            // Only negative balances are summed, so the result is zero or negative, or null when
            // no account qualifies, since SUM over no rows is null.
            queryBuilder.Append("        Amount<0");
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Same query as AmountReceivable, differing only in the final filter. Here accounts with
        /// Amount &gt; 0 are summed, so the result is positive, or null when none qualify.
        /// </summary>
        public static string AmountPayable()
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       SUM(Amount) as ClosingBalance  ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("         Distinct M.Code,M.Name,");
            queryBuilder.Append("         S1.MTB  AS MainTransBal,");
            queryBuilder.Append("         F.MainOpBal, ");
            queryBuilder.Append("         (IIF(ISNULL(S1.MTB), 0.0, S1.MTB) +IIF(ISNULL(F.MainOpBal), 0.0, F.MainOpBal))as [Amount] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append(" ((( ");
            queryBuilder.Append("       [Master1] M ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Help1] H1 ");
            queryBuilder.Append("       ON M.[Code]=H1.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("      MasterCode, SUM(D1) as MainOpBal ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [Folio1] ");
            queryBuilder.Append("Group By ");
            queryBuilder.Append("      MasterCode) as F ");
            queryBuilder.Append("      ON F.mastercode=  M.Code ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("(SELECT ");
            queryBuilder.Append("      mastercode1, Sum(Value1)  AS MTB ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran2] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DATEVALUE(@date) AND   ");
            queryBuilder.Append("       RecType = 1  ");
            queryBuilder.Append("Group By ");
            queryBuilder.Append("      MasterCode1) as S1 ");
            queryBuilder.Append("      ON (S1.Mastercode1 = M.Code) ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat("        M.I10 = 0 and  H1.RecType={0} and ", (short)HelpRecordType.Party);
            queryBuilder.AppendFormat(" M.[MasterType] = {0} ", (byte)MasterType.Account);
            queryBuilder.Append("       ) D ");
            queryBuilder.Append("WHERE");
            // A balance of exactly 0 is counted by neither this query nor AmountReceivable.
            queryBuilder.Append("        Amount>0");
            return queryBuilder.ToString();
        }
        #endregion

        #region Income/Expense

        public static string Income(IList<long> directIncomeAccount, IList<long> indirectIncomeAccount)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT ");
            // SUM over no matching rows is null, so IIF(ISNULL(...)) returns 0.0 in that case. The
            // row is always present, and always numeric.
            queryBuilder.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as Income ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [DAILYSUM] D ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("      [MASTER1] M1 ");
            queryBuilder.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND  ");
            // A null or empty list is replaced by MasterCode1 = 0, which keeps the IN clause from
            // being empty; the same fallback is used for every list in these two methods.
            if (directIncomeAccount == null || directIncomeAccount.Count <= 0)
            {
                queryBuilder.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                queryBuilder.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", directIncomeAccount));
            }
            // The column names of a UNION come from the first SELECT, so both rows are read under
            // the name Income; the alias written in the second SELECT does not show in the result.
            queryBuilder.Append(" UNION ALL ");
            queryBuilder.Append("SELECT ");
            queryBuilder.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as expense ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [DAILYSUM] D ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("      [MASTER1] M1 ");
            queryBuilder.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");
            if (indirectIncomeAccount == null || indirectIncomeAccount.Count <= 0)
            {
                queryBuilder.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                queryBuilder.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", indirectIncomeAccount));
            }
            return queryBuilder.ToString();
        }
        /// <summary>
        /// Built the same way as Income: two UNION ALL rows, the direct list first and then the
        /// indirect list, each summing CR1 - DR1 with a 0.0 fallback when nothing matches.
        /// </summary>
        public static string Expense(IList<long> directExpenseAccount, IList<long> indirectExpenseAccount)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT ");
            queryBuilder.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as expense ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [DAILYSUM] D ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("      [MASTER1] M1 ");
            queryBuilder.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND  ");
            if (directExpenseAccount == null || directExpenseAccount.Count <= 0)
            {
                queryBuilder.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                queryBuilder.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", directExpenseAccount));
            }
            // The second SELECT repeats the same filters; only the account list differs.
            queryBuilder.Append(" UNION ALL ");
            queryBuilder.Append("SELECT ");
            queryBuilder.Append("      (IIF(ISNULL(SUM(CR1 - DR1 )), 0.0, SUM(CR1 - DR1 )) ) as expense ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("      [DAILYSUM] D ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("      [MASTER1] M1 ");
            queryBuilder.Append("       ON D.[MasterCode1] = M1.[Code] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Date <= DateValue(@date) AND MASTERCODE2 = 0 AND M1.CM5=0 AND ");
            if (indirectExpenseAccount == null || indirectExpenseAccount.Count <= 0)
            {
                queryBuilder.Append("       [MasterCode1] = 0 ");
            }
            else
            {
                queryBuilder.AppendFormat("  [MasterCode1] IN ({0}) ", string.Join(",", indirectExpenseAccount));
            }
            return queryBuilder.ToString();
        }
        #endregion
        #region Total Stock

        public static string TotalStock()
        {
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       T.[MasterCode1], ");
            // The Tran4 opening is summed across all godowns of an item, with no date filter.
            queryBuilder.Append(" SUM(T.[D1]) as [OpeningStock] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran4] T ");
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       T.[MasterCode1] ");

            System.Text.StringBuilder runningStkBuilder = new StringBuilder();
            runningStkBuilder.Append("SELECT");
            runningStkBuilder.Append("       T.[MasterCode1], ");
            // Only item records dated on or before @statusDate are summed. AppendFormat is given
            // no arguments here, so the text is appended as written.
            runningStkBuilder.AppendFormat(" SUM(T.[Value1]) as [RunningStock] ");
            runningStkBuilder.Append("FROM");
            runningStkBuilder.Append("       [TRAN2] T ");
            runningStkBuilder.Append("WHERE");
            runningStkBuilder.AppendFormat(" T.[RecType] = {0} AND ", (short)RecordType.Item);
            runningStkBuilder.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            runningStkBuilder.Append("GROUP BY");
            runningStkBuilder.Append("       T.[MasterCode1] ");

            System.Text.StringBuilder itStkQueryBuilder = new System.Text.StringBuilder();
            itStkQueryBuilder.Append("SELECT");
            itStkQueryBuilder.Append("       T4.[OpeningStock], ");
            itStkQueryBuilder.Append("       ( ");
            itStkQueryBuilder.Append("          IIF(ISNULL(T4.[OpeningStock]), 0.0, T4.[OpeningStock]) + ");
            itStkQueryBuilder.Append("          IIF(ISNULL(T2.[RunningStock]), 0.0, T2.[RunningStock])   ");
            itStkQueryBuilder.Append("       ) as [ClosingStock] ");
            itStkQueryBuilder.Append("FROM");
            itStkQueryBuilder.Append(" ( ");
            itStkQueryBuilder.Append("       [Master1] M1 ");
            // Both subqueries are left-joined to Master1 on MasterCode1. An item with neither
            // opening nor movements still yields a ClosingStock of 0 rather than being dropped.
            itStkQueryBuilder.Append("LEFT JOIN");
            itStkQueryBuilder.AppendFormat(" ({0}) T4 ", queryBuilder);
            itStkQueryBuilder.Append("       ON T4.[MasterCode1] = M1.[Code] ");
            itStkQueryBuilder.Append(" ) ");
            itStkQueryBuilder.Append("LEFT JOIN");
            itStkQueryBuilder.AppendFormat(" ({0}) T2 ", runningStkBuilder);
            itStkQueryBuilder.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            itStkQueryBuilder.Append("WHERE");
            // MasterType must be Item and B21 must be 0 for an item to count toward the total.
            itStkQueryBuilder.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            itStkQueryBuilder.Append("       M1.[B21] = 0 ");

            System.Text.StringBuilder stkQueryBuilder = new StringBuilder();
            // The per-item rows are added up in an outer query, which returns null if no item
            // passes the filters.
            stkQueryBuilder.Append("SELECT");
            stkQueryBuilder.Append("       sum(ClosingStock) as TotalStock ");
            stkQueryBuilder.Append("FROM");
            stkQueryBuilder.AppendFormat(" ({0}) as D ", itStkQueryBuilder);
            return stkQueryBuilder.ToString();
        }
        #endregion

        #region PurchaseOrders
        public static string PurchaseOrders()
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("(SELECT");
            // Each product multiplies VALUE1 by VALUE3 for one T3 row; for example, 4 × 25
            // contributes 100 to its group.
            queryBuilder.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");

            queryBuilder.Append("FROM");
            queryBuilder.Append(" (( ");
            queryBuilder.Append("       [Tran3] T3 ");
            // Tr3 is a second view of Tran3, joined on RefCode. The filters are applied to Tr3, so
            // a T3 row is counted only when some Tr3 row with the same RefCode passes them, and it
            // is counted once for each Tr3 row that does.
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Tran3] Tr3 ");
            queryBuilder.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] M1 ");
            queryBuilder.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Tr3.[Method] = 1 AND ");
            // A reference qualifies when its Tr3 voucher type is PurchaseOrder, or when its type
            // is 1 and its voucher code is -1100. It must also have Method 1 and RECTYPE 4 and be
            // dated on or before @date.
            queryBuilder.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1100)) AND ", (byte)VoucherType.PurchaseOrder);
            queryBuilder.Append("      Tr3.[Date] <= DATEVALUE(@date) AND ");
            queryBuilder.Append("      Tr3.[RECTYPE] = 4 AND ");
            queryBuilder.Append("      T3.[Date] <= DATEVALUE(@date)  ");
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       M1.[Name],T3.[MasterCode2] ");
            // A group whose VALUE1 quantities add up to zero, for example 10 and -10, is dropped
            // before its amount reaches the outer sum.
            queryBuilder.Append("HAVING");
            queryBuilder.Append("       SUM(T3.VALUE1)<>0 )D");

            return queryBuilder.ToString();
        }
        #endregion

    }
}
