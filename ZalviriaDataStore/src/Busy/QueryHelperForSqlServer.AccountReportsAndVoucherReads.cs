/*
 * Builds SQL Server query text for account reports (amount payable, ledger, day book, sale and
 * purchase registers) and for reading one voucher's parts (header, lines, references, cost
 * centres, taxes, items, transport) and per-godown stock. Every method is static, shares no state
 * and just returns a string for the caller to run. Callers must bind the named parameters each
 * query uses, such as @reportDate, @startDate, @endDate, @vchCode, @voucherCode, @recType,
 * @itemCode and @statusDate. Codes, list items and enum values are written straight into the text
 * as numbers. Several methods build an inner SELECT and place it inside an outer one as a derived
 * table or a scalar subquery.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class QueryHelperForSqlServer
    {
        #region Amount Payable

        public static string AmountPayableReport(IList<Int64> groupCodes)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[MasterCode1] as MCode, ");
            sb.Append("       SUM(T2.[Value1]) as [TotalAmount] ");
            sb.Append("FROM");
            sb.Append("     TRAN2 T2 ");
            sb.Append("WHERE");
            sb.Append("       T2.[RecType] = 1 ");
            sb.Append("       AND T2.[DATE] <= @reportDate ");
            sb.Append("GROUP BY T2.[MasterCode1] ");

            // Both joins to MasterAddressInfo and FOLIO1 are inner joins, so an account missing
            // either row never appears. The LEFT JOIN to D keeps accounts that have no Tran2 rows.
            StringBuilder sb1 = new StringBuilder();
            sb1.Append("SELECT");
            sb1.Append("       M1.[Code], ");
            sb1.Append("       M1.[Name], ");
            sb1.Append("       MA.[Mobile], ");
            sb1.Append("       (ISNULL(D.[TotalAmount], 0.0)+F1.[D1]) As Amount ");
            sb1.Append("FROM");
            sb1.Append("      Master1 M1 ");
            sb1.Append("      INNER JOIN ");
            sb1.Append("      MasterAddressInfo MA  ");
            sb1.Append("      ON MA.[MasterCode]=M1.[Code] ");
            sb1.Append("      INNER JOIN ");
            sb1.Append("      FOLIO1 F1  ");
            sb1.Append("      ON F1.[MasterCode]=M1.[Code] ");
            sb1.Append("      LEFT JOIN ");
            // The aggregate is placed as derived table D. Its GROUP BY stays inside the
            // parentheses, so the ORDER BY below applies only to the outer query.
            sb1.AppendFormat(" ({0}) as D ", sb);
            sb1.Append("      ON D.[MCode]=M1.[Code] ");
            sb1.Append(" WHERE M1.[MasterType]=2");
            // The whole ISNULL expression is repeated here because SQL Server does not let a WHERE
            // clause refer to the SELECT alias Amount.
            sb1.Append(" AND (ISNULL(D.[TotalAmount], 0.0)+F1.[D1])>0 ");
            // An empty list adds no group filter, so accounts in every group are returned. A null
            // list throws at Count. The codes are joined with commas, so {10, 20} becomes "IN
            // (10,20)".
            if (groupCodes.Count > 0)
            {
                sb1.Append(" AND M1.[PARENTGRP] IN (" + String.Join(",", groupCodes) + ")");
            }
            sb1.Append("ORDER BY");
            sb1.Append("       M1.[Name] ");

            return sb1.ToString();
        }
        #endregion

        #region Ledger
        public static string AccountLedgerReport(Int64 accountCode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[Date], ");
            sb.Append("       M1.[Name] as [AccountName],");
            sb.Append("       T2.[MasterCode1] as [AccountCode], ");
            sb.Append("       T2.[VchCode] as [Code] , ");
            sb.Append("       T2.[VchType] as [Type], ");
            sb.Append("       T2.[VchNo] as [Number], ");
            sb.Append("       T2.[Value1] as [Amount], ");
            sb.Append("       T2.[ShortNar] as [Narration] ");
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("INNER JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            sb.Append("WHERE");
            // An accountCode of 0 or less drops the account filter, so all accounts are listed and
            // @accountCode does not need to be bound. The trailing AND always joins to the date
            // condition that follows, so the WHERE clause is valid either way.
            if (accountCode > 0)
            {
                sb.Append("       T2.[MasterCode1] = @accountCode AND ");
            }
            sb.Append("       (T2.[Date] >= @startDate AND T2.[Date] <= @endDate) ");
            sb.Append("ORDER BY");
            sb.Append("       T2.[Date], T2.[VchCode], T2.[VchNo] ");
            return sb.ToString();
        }
        #endregion

        #region DayBook Report
        public static string DayBookReport()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T1.[Date], ");
            sb.Append("       T1.[VchCode] as [Code] , ");
            sb.Append("       T1.[VchType] as [Type], ");
            sb.Append("       T1.[VchNo] as [Number], ");
            sb.Append("       M1.[Code] as [AccountCode],");
            sb.Append("       M1.[Name] as [AccountName],");
            sb.Append("       T2.[Value1] as [Amount], ");
            sb.Append("       T2.[ShortNar] as [Narration] ");
            sb.Append("FROM");
            sb.Append("       [Tran1] T1 ");
            sb.Append("INNER JOIN");
            sb.Append("       [Tran2] T2 ");
            sb.Append("       ON T2.[VchCode] = T1.[VchCode] ");
            sb.Append("INNER JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            sb.Append("WHERE");
            sb.Append("       T2.[RecType] = 1 AND ");
            sb.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate) ");
            sb.Append("ORDER BY");
            sb.Append("      T1.[Date], T1.[VchType], T1.[VchNo], T1.[VchCode] ");
            return sb.ToString();
        }
        #endregion
        #region Sale Register Report
        /// <summary>
        /// Reads sale-type Tran1 headers in the date range. The party comes from MasterCode1 and
        /// the sale type from CM1, both through inner joins, so a voucher whose CM1 has no Master1
        /// row is left out. Each filter whose argument is greater than 0 is written in as a number,
        /// and the others are skipped. For example, accountCode 0, seriesCode 5 and saleTypeCode 0
        /// add only "AND T1.[VchSeriesCode] = 5".
        /// </summary>
        public static string SaleRegisterReport(Int64 accountCode, Int64 seriesCode, Int64 saleTypeCode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T1.[Date], ");
            sb.Append("       T1.[VchCode] as [Code] , ");
            sb.Append("       T1.[VchType] as [Type], ");
            sb.Append("       T1.[VchNo] as [Number], ");
            sb.Append("       M1.[Code] as [AccountCode], ");
            sb.Append("       M1.[Name] as [AccountName], ");
            sb.Append("       T1.[VchSalePurcAmt] as [SaleAmount], ");
            sb.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            sb.Append("       M2.[Code] as [SaleTypeCode], ");
            sb.Append("       M2.[Name] as [SaleTypeName] ");
            sb.Append("FROM");
            sb.Append("       [Tran1] T1 ");
            sb.Append("INNER JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            sb.Append("INNER JOIN");
            sb.Append("       [Master1] M2 ");
            sb.Append("       ON M2.[Code] = T1.[CM1] ");
            sb.Append("WHERE");
            // The enum value is cast to byte and formatted as its number, so the SQL compares
            // against a plain integer.
            sb.AppendFormat(" T1.[VchType] = {0} AND ", (byte)VoucherType.Sale);
            sb.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate) ");
            if (accountCode > 0)
            {
                // IN with a single value acts the same as equality on MasterCode1.
                sb.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", accountCode);
            }
            if (saleTypeCode > 0)
            {
                sb.AppendFormat("       AND T1.[CM1] = {0} ", saleTypeCode);
            }
            if (seriesCode > 0)
            {
                sb.AppendFormat("       AND T1.[VchSeriesCode] = {0} ", seriesCode);
            }
            sb.Append("ORDER BY");
            sb.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return sb.ToString();
        }
        #endregion

        #region Purchase Register Report
        /// <summary>
        /// Has the same shape as the sale register, but filters on the purchase voucher type and
        /// names the columns PurchaseAmount and PurchaseType. It takes no series filter. Account
        /// and purchase-type filters are added only when their argument is greater than 0.
        /// </summary>
        public static string PurchaseRegisterReport(Int64 accountCode, Int64 purchaseTypeCode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T1.[Date], ");
            sb.Append("       T1.[VchCode] as [Code] , ");
            sb.Append("       T1.[VchType] as [Type], ");
            sb.Append("       T1.[VchNo] as [Number], ");
            sb.Append("       M1.[Code] as [AccountCode], ");
            sb.Append("       M1.[Name] as [AccountName], ");
            sb.Append("       T1.[VchSalePurcAmt] as [PurchaseAmount], ");
            sb.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            sb.Append("       M2.[Code] as [PurchaseTypeCode], ");
            sb.Append("       M2.[Name] as [PurchaseTypeName] ");
            sb.Append("FROM");
            sb.Append("       [Tran1] T1 ");
            sb.Append("INNER JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON M1.[Code] = T1.[MasterCode1] ");
            sb.Append("INNER JOIN");
            sb.Append("       [Master1] M2 ");
            sb.Append("       ON M2.[Code] = T1.[CM1] ");
            sb.Append("WHERE");
            // The purchase voucher type is cast to byte and written in as a number, as in the sale
            // register.
            sb.AppendFormat(" T1.[VchType] = {0} AND ", (byte)VoucherType.Purchase);
            sb.Append("       (T1.[Date] >= @startDate AND T1.[Date] <= @endDate) ");
            if (accountCode > 0)
            {
                sb.AppendFormat("       AND T1.[MasterCode1] IN ({0}) ", accountCode);
            }
            if (purchaseTypeCode > 0)
            {
                sb.AppendFormat("       AND T1.[CM1] = {0} ", purchaseTypeCode);
            }
            sb.Append("ORDER BY");
            sb.Append("       T1.[Date], T1.[VchNo], T1.[VchCode] ");
            return sb.ToString();
        }
        #endregion

        #region Cost Centre
        public static string ListCostCentre()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T5.[MasterCode1],");
            sb.Append("       MC.[Name] as [CostCentreName], ");
            sb.Append("       MC.[PrintName] as [CostCentrePrintName], ");
            sb.Append("       T5.[MasterCode2],");
            sb.Append("       MP.[Name] as [AccountName], ");
            sb.Append("       MP.[PrintName] as [AccountPrintName], ");
            sb.Append("       T5.[SrNo],");
            sb.Append("       T5.[Value1],");
            sb.Append("       T5.[ShortNar]");
            sb.Append("FROM");
            sb.Append("       [Tran5] T5 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MC ");
            sb.Append("       ON T5.[MasterCode1] = MC.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MP ");
            sb.Append("       ON T5.[MasterCode2] = MP.[Code] ");
            sb.Append("WHERE");
            sb.Append("         T5.[VchCode]= @vchCode ");
            sb.Append("    AND  T5.[VchType]= @vchType ");
            sb.Append("ORDER BY");
            sb.Append("       T5.[SrNo]");
            return sb.ToString();
        }
        #endregion

        #region Transaction
        public static string ListTransactions()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[MasterCode1] as [AccountCode], ");
            sb.Append("       MP.[Name] as [AccountName], ");
            sb.Append("       MP.[PrintName] as [AccountPrintName], ");
            sb.Append("       T2.[Value1] as [Amount],  ");
            sb.Append("       T2.[SrNo],  ");
            sb.Append("       T2.[ShortNar] as [ShortNarration] ");
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MP ");
            sb.Append("       ON T2.[MasterCode1] = MP.[Code] ");
            sb.Append("WHERE");
            sb.Append("          T2.[VchCode] = @vchCode ");
            sb.Append("    AND   T2.[RecType] = @recType ");
            sb.Append("ORDER BY");
            sb.Append("       T2.[SrNo]");
            return sb.ToString();
        }
        #endregion

        #region Account Reference
        public static string ListAccountReferences()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T3.[RefCode], ");
            sb.Append("       T3.[Method], ");
            sb.Append("       T3.[Type], ");
            sb.Append("       T3.[No], ");
            sb.Append("       T3.[SrNo], ");
            sb.Append("       T3.[Value1], ");
            sb.Append("       T3.[RecType], ");
            sb.Append("       T3.[VchCode], ");
            sb.Append("       T3.[VchType], ");
            sb.Append("       T3.[MasterCode1], ");
            sb.Append("       M1.[Name] AS [AccountName], ");
            sb.Append("       M1.[PrintName] AS [AccountPrintName], ");
            sb.Append("       T3.[Date], ");
            sb.Append("       T3.[DueDate]  ");
            sb.Append("FROM");
            sb.Append("       [Tran3] T3 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON T3.[MasterCode1] = M1.[Code] ");
            sb.Append("WHERE");
            sb.Append("          T3.[VchCode]=  @vchCode ");
            sb.Append("    AND   T3.[VchType] = @type ");
            sb.Append("    AND   T3.[RecType] = @recType ");
            sb.Append("ORDER BY");
            sb.Append("       T3.[SrNo] ");
            return sb.ToString();
        }
        #endregion

        #region Accounting Voucher
        public static string GetAccountingVoucher()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T1.[Date], ");
            sb.Append("       T1.[VchType] as [Type], ");
            sb.Append("       T1.[VchSeriesCode], ");
            sb.Append("       MS.[Name] as [SeriesName], ");
            sb.Append("       T1.[MasterCode1] as [PartyCode], ");
            sb.Append("       MP.[Name] as [PartyName], ");
            sb.Append("       MP.[PrintName] as [PartyPrintName], ");
            sb.Append("       T1.[VchNo] as [Number], ");
            sb.Append("       T1.[TranType] , ");
            sb.Append("       T1.[StockUpdationDate] as [PDCDate], ");
            sb.Append("       T1.[VchAmtBaseCur] as [Amount] , ");
            sb.Append("       VO.[Narration1] as [Narration]  ");
            sb.Append("FROM");
            sb.Append("       [Tran1] T1 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MS ");
            sb.Append("       ON T1.[VchSeriesCode] = MS.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MP ");
            sb.Append("       ON T1.[MasterCode1] = MP.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [VchOtherInfo] VO ");
            sb.Append("       ON T1.[VchCode] = VO.[VchCode] ");
            sb.Append("WHERE");
            sb.Append("       T1.[VchCode]=@voucherCode ");
            return sb.ToString();
        }

        #endregion

        #region Voucher Tax

        public static string ListVoucherTax()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[MasterCode1] as [Code], ");
            sb.Append("       T2.[CM1] as [SalePurcAccountCode], ");
            sb.Append("       T2.[CM2] as [PartyAccountCode], ");
            sb.Append("       M1.[Name] as [BillSundryName], ");
            sb.Append("       M1.[PrintName] as [BillSundryPrintName], ");
            sb.Append("       MSA.[Name] as [SalePurcAccountName], ");
            sb.Append("       MPA.[Name] as [PartyAccountName], ");
            sb.Append("       T2.[SrNo], ");
            sb.Append("       T2.[Value1] as [Rate], ");
            sb.Append("       T2.[Value3] as [Amount] , ");
            sb.Append("       M1.[I1] as [TaxNature] ");
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MSA ");
            sb.Append("       ON T2.[CM1] = MSA.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MPA ");
            sb.Append("       ON T2.[CM2] = MPA.[Code] ");
            sb.Append("WHERE");
            sb.Append("        T2.[VchCode] = @voucherCode");
            sb.Append("    AND T2.[Rectype] = @recType ");
            sb.Append("ORDER BY");
            sb.Append("       T2.[SrNo] ");
            return sb.ToString();
        }
        #endregion

        #region Item Tax
        public static string GetItemTax(string version)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[D11] as [TotalAmount], ");
            sb.Append("       T2.[D12] as [Rate1], ");
            sb.Append("       T2.[D14] as [Amount1], ");
            if (version == "17" || version == "18")
            {
                sb.Append("       T2.[D33] as [Rate2], ");
                sb.Append("       T2.[D34] as [Amount2] ");
            }
            else
            {
                // Constant zeros converted to FLOAT make sure Rate2 and Amount2 are present in the
                // result under the same names whichever branch runs.
                sb.Append("       CONVERT(FLOAT, 0.0)  as [Rate2], ");
                sb.Append("       CONVERT(FLOAT, 0.0)  as [Amount2] ");
            }
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("WHERE");
            sb.Append("           T2.[VchCode]= @voucherCode");
            // The three RecordType values are cast to short and written in as numbers, giving IN
            // (a,b,c) with no extra parameters.
            sb.AppendFormat("     AND T2.[Rectype] IN ({0},{1},{2}) ", (short)RecordType.Normal, (short)RecordType.Challan, (short)RecordType.Bill);
            sb.Append("    AND    T2.[MasterCode1]= @itemCode ");
            return sb.ToString();
        }
        #endregion

        #region Item Discount
        /// <summary>
        /// Reads price and discount columns for one item in one voucher: D2 as Price, D9 as
        /// Discount, D10 as DiffPrice, CM7 as Code and C1 as Value. It uses the same three record
        /// types as GetItemTax.
        /// </summary>
        public static string GetItemDiscount()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[D2] as [Price], ");
            sb.Append("       T2.[D9] as [Discount], ");
            sb.Append("       T2.[D10] as [DiffPrice], ");
            sb.Append("       T2.[CM7] as [Code], ");
            sb.Append("       T2.[C1] as [Value]");
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("WHERE");
            sb.Append("           T2.[VchCode]= @voucherCode");
            sb.Append("    AND    T2.[MasterCode1]= @itemCode ");
            sb.AppendFormat("     AND T2.[Rectype] IN ({0},{1},{2}) ", (short)RecordType.Normal, (short)RecordType.Challan, (short)RecordType.Bill);
            return sb.ToString();
        }
        #endregion

        #region ORG Sale Purc
        public static string GetORGSalePurc()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       [VchCode], ");
            sb.Append("       [VchNo], ");
            sb.Append("       [VchDate], ");
            sb.Append("       [TaxableAmt], ");
            sb.Append("       [TaxAmt], ");
            sb.Append("       [RegType], ");
            sb.Append("       [TaxAmt1], ");
            sb.Append("       [SchgAmt] ");
            sb.Append("FROM");
            sb.Append("       [ORGSALEPURC] ");
            sb.Append("WHERE");
            sb.Append("       [VchCode]= @voucherCode ");
            return sb.ToString();
        }
        #endregion

        #region Voucher Transport
        /// <summary>
        /// Reads the transport fields (GR date and number, transport, station, vehicle) from
        /// VchOtherInfo for one voucher.
        /// </summary>
        public static string GetTransportDetails()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       [GrDate], ");
            sb.Append("       [GrNo], ");
            sb.Append("       [Transport], ");
            sb.Append("       [Station], ");
            sb.Append("       [VehicleNo] ");
            sb.Append("FROM");
            sb.Append("       [VchOtherInfo] ");
            sb.Append("WHERE");
            sb.Append("       [VchCode]= @voucherCode ");
            return sb.ToString();
        }
        #endregion

        #region Voucher Item
        /// <summary>
        /// Lists one voucher's item lines from Tran2 for the Normal, Challan and Bill record types,
        /// with item names from MasterCode1 and unit names from CM2. Only SrNo values from 1 to
        /// 1000 inclusive are kept, ordered by SrNo.
        /// </summary>
        public static string ListVoucherItems()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[MasterCode1] as [ItemCode], ");
            sb.Append("       M1.[Name] as [ItemName], ");
            sb.Append("       M1.[PrintName] as [ItemPrintName], ");
            sb.Append("       T2.[Value1] as [Quantity], ");
            sb.Append("       T2.[Value2] as [AltQuantity], ");
            sb.Append("       T2.[Value3] as [Amount], ");
            sb.Append("       T2.[CM2] as [UnitCode], ");
            sb.Append("       MU.[Name] as [UnitName], ");
            sb.Append("       MU.[PrintName] as [UnitPrintName], ");
            sb.Append("       T2.[D4] as [Price], ");
            sb.Append("       T2.[D5] as [AmountWithTax], ");
            sb.Append("       T2.[D8] as [ConversionFactor], ");
            sb.Append("       T2.[D18] as [MRPPrice], ");
            sb.Append("       T2.[SrNo] ");
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MU");
            sb.Append("       ON T2.[CM2] = MU.[Code] ");
            sb.Append("WHERE");
            sb.Append("          T2.[VchCode]= @voucherCode ");
            sb.AppendFormat("     AND T2.[Rectype] IN ({0},{1},{2}) ", (short)RecordType.Normal, (short)RecordType.Challan, (short)RecordType.Bill);
            // Rows with SrNo outside 1 to 1000, such as 0 or 1001, are not returned.
            sb.Append("      AND T2.[SrNo] >= 1 And T2.[SrNo] <= 1000 ");
            sb.Append("ORDER BY");
            sb.Append("       T2.[SrNo] ");
            return sb.ToString();
        }
        public static string ListVoucherItemsLite()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T2.[MasterCode1] as [ItemCode], ");
            sb.Append("       M1.[Name] as [ItemName], ");
            sb.Append("       M1.[PrintName] as [ItemPrintName], ");
            sb.Append("       T2.[Value1] as [Quantity], ");
            sb.Append("       T2.[Value2] as [AltQuantity], ");
            sb.Append("       T2.[Value3] as [Amount], ");
            sb.Append("       T2.[CM2] as [UnitCode], ");
            sb.Append("       MU.[Name] as [UnitName], ");
            sb.Append("       MU.[PrintName] as [UnitPrintName], ");
            sb.Append("       T2.[D4] as [Price], ");
            sb.Append("       T2.[D5] as [AmountWithTax], ");
            sb.Append("       T2.[D8] as [ConversionFactor], ");
            sb.Append("       T2.[D18] as [MRPPrice], ");
            sb.Append("       T2.[SrNo] ");
            sb.Append("FROM");
            sb.Append("       [Tran2] T2 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] M1 ");
            sb.Append("       ON T2.[MasterCode1] = M1.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MU");
            sb.Append("       ON T2.[CM2] = MU.[Code] ");
            sb.Append("WHERE");
            sb.Append("          T2.[VchCode]= @voucherCode ");
            sb.Append("      AND T2.[Rectype] = @recType ");
            sb.Append("      AND T2.[SrNo] >= 1 And T2.[SrNo] <= 1000 ");
            sb.Append("ORDER BY");
            sb.Append("       T2.[SrNo] ");
            return sb.ToString();
        }
        #endregion

        #region Inventory Voucher
        /// <summary>
        /// Returns one voucher's Tran1 header with six left-joined lookups. These are: the series
        /// from VchSeriesCode, the type from CM1, the account from CM6, the party from MasterCode1,
        /// the godown from MasterCode2, and the narration from VchOtherInfo. Missing lookups give
        /// NULL names instead of dropping the row.
        /// </summary>
        public static string GetInventoryVoucher()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       T1.[Date], ");
            sb.Append("       T1.[VchType] as [Type], ");
            sb.Append("       T1.[VchSeriesCode], ");
            sb.Append("       MS.[Name] AS [SeriesName], ");
            sb.Append("       T1.[VchNo] as [Number], ");
            sb.Append("       T1.[CM1] as [TypeCode], ");
            sb.Append("       MST.[Name] AS [TypeName], ");
            sb.Append("       T1.[CM6] as [AccountCode], ");
            sb.Append("       MSA.[Name] AS [AccountName], ");
            sb.Append("       T1.[MasterCode1] as [PartyCode], ");
            sb.Append("       MP.[Name] as [PartyName], ");
            sb.Append("       MP.[PrintName] as [PartyPrintName], ");
            sb.Append("       T1.[MasterCode2] as [GodownCode], ");
            sb.Append("       MG.[Name] as [GodownName], ");
            sb.Append("       T1.[VchAmtBaseCur] as [Amount], ");
            sb.Append("       T1.[VchSalePurcAmt] as [SalePurcAmount], ");
            sb.Append("       Vf.[Narration1] as [Narration] ");
            sb.Append("FROM");
            sb.Append("       [Tran1] T1 ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MS ");
            sb.Append("       ON T1.[VchSeriesCode] = MS.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MST ");
            sb.Append("       ON T1.[CM1] = MST.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MSA ");
            sb.Append("       ON T1.[CM6] = MSA.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MP ");
            sb.Append("       ON T1.[MasterCode1] = MP.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [Master1] MG ");
            sb.Append("       ON T1.[MasterCode2] = MG.[Code] ");
            sb.Append("LEFT JOIN");
            sb.Append("       [VchOtherInfo] Vf ");
            sb.Append("       ON T1.[VchCode] = Vf.[VchCode] ");
            sb.Append("WHERE");
            sb.Append("       T1.[VchCode]= @voucherCode ");
            return sb.ToString();
        }
        #endregion
        #region Godown Stock Status

        public static string GetGodownStockStatus(Int64 itemCode, DSUnitType unitType, DSStockQuantity stockQuantity)
        {
            // Unit Name
            StringBuilder sb0 = new StringBuilder();
            sb0.Append("SELECT");
            sb0.Append("    MU.[Name]");
            sb0.Append("FROM");
            sb0.Append("       [Master1] M1 ");
            sb0.Append("INNER JOIN");
            sb0.Append("       [Master1] MU ");
            // DSUnitType.Alt picks CM2 and any other value picks CM1. The same test below picks
            // D2/D1 and Value2/Value1, so the unit name and the quantities always refer to the
            // same unit.
            sb0.AppendFormat(" ON MU.[Code] = M1.[CM{0}] ", unitType == DSUnitType.Alt ? "2" : "1");
            sb0.Append("WHERE");
            // The item code and the StockItem master type are written in as numbers. If no row
            // matches, the scalar subquery yields a NULL UnitName.
            sb0.AppendFormat(" M1.[Code] = {0} AND ", itemCode);
            sb0.AppendFormat(" M1.[MasterType] = {0}  ", (byte)MasterType.StockItem);

            // TRAN4 STOCK OPENING
            StringBuilder sb1 = new StringBuilder();
            sb1.Append("SELECT");
            sb1.Append("       T.[MasterCode1], ");
            sb1.Append("       T.[MasterCode2], ");
            sb1.AppendFormat(" SUM(T.[D{0}]) as [OpeningStock] ", unitType == DSUnitType.Alt ? "2" : "1");
            sb1.Append("FROM");
            sb1.Append("       [Tran4] T ");
            sb1.Append("WHERE");
            // The opening sum has no date filter, so every Tran4 row for the item counts, grouped
            // by godown code in MasterCode2.
            sb1.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            sb1.Append("GROUP BY");
            sb1.Append(" T.[MasterCode1], T.[MasterCode2] ");

            // TRAN2 ITEM STOCK
            StringBuilder sb2 = new StringBuilder();
            sb2.Append("SELECT");
            sb2.Append("       T.[MasterCode1], ");
            sb2.Append("       T.[MasterCode2], ");
            sb2.AppendFormat(" SUM(T.[Value{0}]) as [RunningStock] ", unitType == DSUnitType.Alt ? "2" : "1");
            sb2.Append("FROM");
            sb2.Append("       [TRAN2] T ");
            sb2.Append("WHERE");
            sb2.AppendFormat(" T.[RecType] = {0} AND ", (Int16)RecordType.Item);
            // @statusDate is the only parameter in the whole query, so callers bind just this one.
            sb2.AppendFormat(" T.[Date] <= @statusDate AND ", new object[] { });
            sb2.AppendFormat(" T.[MasterCode1] = {0} ", itemCode);
            sb2.Append("GROUP BY");
            sb2.Append(" T.[MasterCode1], T.[MasterCode2] ");

            // GODOWN STOCK STATUS
            StringBuilder sb3 = new StringBuilder();
            sb3.Append("SELECT");
            sb3.Append("       M1.[Code], ");
            sb3.Append("       M1.[Name] as [GodownName], ");
            // OpeningStock is returned without ISNULL, so it is NULL for a godown with no Tran4
            // rows, while ClosingStock treats that NULL as 0.
            sb3.Append("       T4.[OpeningStock], ");
            sb3.Append("       ( ");
            sb3.Append("          ISNULL(T4.[OpeningStock], 0.0) + ");
            sb3.Append("          ISNULL(T2.[RunningStock], 0.0)   ");
            sb3.Append("       ) as [ClosingStock], ");
            // sb0 becomes a scalar subquery, so every godown row carries the same unit name.
            sb3.AppendFormat(" ({0})  AS [UnitName] ", sb0);
            sb3.Append("FROM");
            sb3.Append("       [Master1] M1 ");
            sb3.Append("LEFT JOIN");
            sb3.AppendFormat(" ({0}) T4 ", sb1);
            sb3.Append("       ON T4.[MasterCode2] = M1.[Code] ");
            sb3.Append("LEFT JOIN");
            sb3.AppendFormat(" ({0}) T2 ", sb2);
            sb3.Append("       ON T2.[MasterCode2] = M1.[Code] ");
            sb3.Append("WHERE");
            sb3.AppendFormat(" M1.[MasterType] = {0}  ", (byte)MasterType.Godown);

            // Wrapping sb3 as derived table D lets the outer WHERE refer to the alias
            // ClosingStock, which sb3's own WHERE cannot use.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       * ");
            sb.Append("FROM");
            sb.AppendFormat(" ({0}) as D ", sb3);
            sb.Append("WHERE");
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
                // Any other stockQuantity value writes 1 = 1, which keeps the WHERE clause valid
                // and returns every godown.
                sb.Append("       1 = 1 ");
            }
            sb.Append("ORDER BY");
            sb.Append("       [GodownName] ");
            return sb.ToString();
        }
        #endregion
    }
}
