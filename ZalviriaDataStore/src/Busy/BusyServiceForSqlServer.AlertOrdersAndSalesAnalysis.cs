/*
 * Builds report objects for a company's pending sale orders, pending purchase orders, sales
 * analysis and per-party receivable amount. Each method points the shared connection at the
 * database of the current financial year, builds SQL through QueryHelperForSqlServer, reads rows
 * into entity objects and computes counts and totals in memory. Commands are created inside a try
 * block and passed to DropCommand in finally, so they are released even when reading fails.
 * Because the connection string is shared state of this partial class, every method sets it again
 * before creating its command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Zalviria.Data.Access;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region - Reports -

        #region - Pending Sale -

        /// <summary>
        /// This will generate pending sale order, which are made in particualr financial year.
        /// </summary>
        /// <returns>EDSPendingSaleOrders</returns>
        public EDSPendingSaleOrders PendingSaleOrdersReport(double? limit)
        {
            // Declared outside the try so the finally block can pass it to DropCommand; it is
            // still null if an exception occurs before CreateCommand runs.
            SqlCommand cmd = null;
            EDSPendingSaleOrders reportInfo = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                reportInfo = new EDSPendingSaleOrders();
                // The range starts on the first day of the previous month: on any day in March it
                // starts on 1 February, and in January it rolls back to 1 December of the prior
                // year.
                DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);

                reportInfo.CompanyName = Company.Name;
                reportInfo.FromDate = startDate;
                reportInfo.ToDate = DateTime.Now;
                reportInfo.StatusDate = DateTime.Now;
                reportInfo.OrderStatus = DSOrderStatus.Pending;

                // The parameter names added below must match the placeholders in the SQL text that
                // this helper returns.
                cmd = CreateCommand(QueryHelperForSqlServer.PendingSaleOrdersForAllAccountReport(DSOrderStatus.Pending, DSUnitType.Main));
                AddInParameter(cmd, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(cmd, "@endDate", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(cmd, "@statusDate", SqlDbType.DateTime, DateTime.Now);
                using (SqlDataReader reader = ExecuteReader(cmd))
                {
                    IList<EDSOrder> ordersInfo = new List<EDSOrder>();
                    while (reader.Read())
                    {
                        EDSOrder order = new EDSOrder();
                        order.AccountName = GetValue<string>(reader, "AccountName");
                        order.AccountCode = GetValue<int>(reader, "AccountCode");
                        order.PendingQuantity = GetValue<double>(reader, "PendingQuantity");
                        order.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        // Unit price is derived from the pending totals, for example 500 / 20 =
                        // 25; with double arithmetic a zero pending quantity gives infinity or NaN
                        // instead of throwing.
                        order.Price = order.PendingAmount / order.PendingQuantity;
                        ordersInfo.Add(order);
                    }

                    // A null limit keeps every order; otherwise orders below the limit are
                    // dropped, so with 1000, an order of 999.99 is removed and one of exactly 1000
                    // stays.
                    if (limit.HasValue)
                        ordersInfo = ordersInfo.Where(t => t.PendingAmount >= (limit ?? 0)).ToList();

                    // Count and totals are taken after filtering, so they describe only the kept
                    // orders; an empty result gives a count of 0 and sums of 0.
                    reportInfo.Orders = ordersInfo;
                    reportInfo.OrderCount = ordersInfo.Count;
                    reportInfo.TotalPendingQuantity = ordersInfo.Sum(t => t.PendingQuantity);
                    reportInfo.TotalPendingAmount = ordersInfo.Sum(t => t.PendingAmount);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return reportInfo;
        }


        #endregion

        #region - Pending Purchase -

        /// <summary>
        /// This will generate pending Purchase order, which are made in particualr financial year.
        /// </summary>
        /// <returns>EDSPendingPurchaseOrders</returns>
        public EDSPendingPurchaseOrders PendingPurchaseOrdersReport(double? limit)
        {
            // Same flow as the pending sale report, but using the purchase-order query.
            SqlCommand cmd = null;
            EDSPendingPurchaseOrders reportInfo = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                reportInfo = new EDSPendingPurchaseOrders();
                // First day of the previous month, as in the sale report, so both reports cover
                // the same window.
                DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);

                reportInfo.CompanyName = Company.Name;
                reportInfo.FromDate = startDate;
                reportInfo.ToDate = DateTime.Now;
                reportInfo.StatusDate = DateTime.Now;
                reportInfo.OrderStatus = DSOrderStatus.Pending;

                // The status comes from reportInfo, which was just set to Pending, so the query
                // and the report header always agree.
                cmd = CreateCommand(QueryHelperForSqlServer.PendingPurchaseOrdersForAllAccountReport(reportInfo.OrderStatus, DSUnitType.Main));
                AddInParameter(cmd, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(cmd, "@endDate", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(cmd, "@statusDate", SqlDbType.DateTime, DateTime.Now);
                using (SqlDataReader reader = ExecuteReader(cmd))
                {
                    IList<EDSOrder> ordersInfo = new List<EDSOrder>();
                    while (reader.Read())
                    {
                        EDSOrder order = new EDSOrder();
                        order.AccountName = GetValue<string>(reader, "AccountName");
                        order.AccountCode = GetValue<int>(reader, "AccountCode");
                        order.PendingQuantity = GetValue<double>(reader, "PendingQuantity");
                        order.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        // As in the sale report, a zero pending quantity makes the price infinity
                        // or NaN.
                        order.Price = order.PendingAmount / order.PendingQuantity;
                        ordersInfo.Add(order);
                    }


                    // Null means no threshold; otherwise only orders whose pending amount reaches
                    // the limit are kept and totalled.
                    if (limit.HasValue)
                        ordersInfo = ordersInfo.Where(t => t.PendingAmount >= (limit ?? 0)).ToList();

                    reportInfo.Orders = ordersInfo;
                    reportInfo.OrderCount = ordersInfo.Count;
                    reportInfo.TotalPendingQuantity = ordersInfo.Sum(t => t.PendingQuantity);
                    reportInfo.TotalPendingAmount = ordersInfo.Sum(t => t.PendingAmount);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return reportInfo;
        }


        #endregion

        #region - Sales Analysis -

        /// <summary>
        /// This will generate sales analysis.
        /// </summary>
        /// <returns></returns>
        public EDSSalesAnalysis SalesAnalysis(List<long> codes, long itemGroupCode, long materialcenterCode, DSSalesAnalysis saleAnalysisType, DSAnalysisRange analysisRange, int noOfDaysToAnalysis, bool isGroup)
        {
            // The codes list must contain at least one element, because codes[0] is read without a
            // check; an empty list throws ArgumentOutOfRangeException.
            SqlCommand cmd = null;
            EDSSalesAnalysis reportInfo = null;
            try
            {
                reportInfo = new EDSSalesAnalysis();
                // Both ends default to now, so a range value not handled by the switch yields a
                // window covering only today.
                DateTime fromDate = DateTime.Now;
                DateTime toDate = DateTime.Now;
                List<long> codesToAnalys = null;

                switch (analysisRange)
                {
                    case DSAnalysisRange.Days:
                        // The decrement makes today one of the counted days: 7 becomes 6, so the
                        // range is today plus the 6 days before it; 1 becomes 0, which means today
                        // only. The caller's value is not changed.
                        noOfDaysToAnalysis--; //  include today's date to calculate start date
                        fromDate = DateTime.Now.AddDays(-noOfDaysToAnalysis);
                        break;
                    case DSAnalysisRange.MTD:
                        fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        break;
                    case DSAnalysisRange.YTD:
                        // This lookup runs before SetConnectionString below, so it uses whatever
                        // connection is already configured.
                        DateTime startDate = GetFinancialYearStartDate(GetFinancialYear());
                        fromDate = startDate;
                        break;
                }

                SetConnectionString(GetDatabase(GetFinancialYear()));

                #region  - check for group analysis -

                //  if code[0] != 0 then only analysis will done for  particular party or item
                if (isGroup && codes[0] != 0)
                {
                    // Each group code is expanded into its member accounts or items; members
                    // returned for several groups are added once per group, with no
                    // de-duplication.
                    List<long> tempCodes = new List<long>();
                    foreach (long code in codes)
                    {
                        if (saleAnalysisType == DSSalesAnalysis.Partywise)
                            tempCodes.AddRange(GetAllAccountCode(Convert.ToInt64(code), 0));
                        else
                            tempCodes.AddRange(GetAllItemCode(Convert.ToInt64(code), 0));
                    }
                    codesToAnalys = tempCodes;
                }
                else
                {
                    // Codes are used unchanged here, including a leading 0, which the check above
                    // treats as no particular party or item.
                    codesToAnalys = codes;
                }
                #endregion

                reportInfo.CompanyName = Company.Name;
                reportInfo.FromDate = fromDate;
                reportInfo.ToDate = toDate;
                // A material center code of 0 means all centers, so no lookup is made.
                reportInfo.GodownName = materialcenterCode == 0 ? "ALL" : GetMasterName((byte)MasterType.MaterialCenter, materialcenterCode);

                if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                {
                    // isGroup is still passed even though group codes have already been expanded
                    // into member codes above.
                    cmd = CreateCommand(QueryHelperForSqlServer.SaleAnalysisItemWise(codesToAnalys, materialcenterCode, isGroup));
                    // A header name is filled in only when exactly one positive code was
                    // requested, using the group or single-master type to match isGroup.
                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup)
                            reportInfo.ItemName = GetMasterName((byte)MasterType.ItemGroup, codes[0]);
                        else
                            reportInfo.ItemName = GetMasterName((byte)MasterType.StockItem, codes[0]);
                    }
                }
                else
                {
                    // A positive item group code restricts the party-wise analysis to that group's
                    // items and switches to a different query, whose columns are read differently
                    // below.
                    if (itemGroupCode > 0)
                    {
                        List<long> itms = new List<long>();
                        itms.AddRange(GetAllItemCode(Convert.ToInt64(itemGroupCode), 0));
                        cmd = CreateCommand(QueryHelperForSqlServer.SaleAnalysisAllPartyGroup_ItemGroup(codesToAnalys, itms, materialcenterCode, isGroup));
                    }
                    else
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.SaleAnalysisPartyWise(codesToAnalys, materialcenterCode, isGroup));
                    }
                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup)
                            reportInfo.MasterName = GetMasterName((byte)MasterType.AccountGroup, codes[0]);
                        else
                            reportInfo.MasterName = GetMasterName((byte)MasterType.Account, codes[0]);
                    }
                }

                // SqlDbType.Date drops the time part, so the query compares whole days, unlike the
                // DateTime parameters in the pending reports.
                AddInParameter(cmd, "@startDate", SqlDbType.Date, fromDate);
                AddInParameter(cmd, "@endDate", SqlDbType.Date, toDate);
                IList<EDSSale> salesInfo = new List<EDSSale>();
                using (SqlDataReader reader = ExecuteReader(cmd))
                {
                    EDSSale sale = null;

                    if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                    {
                        while (reader.Read())
                        {
                            sale = new EDSSale();
                            // Summary rows are read for all codes, several codes or a group; a
                            // single item code instead produces one detail row per bill with date,
                            // party and bill number.
                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = GetValue<string>(reader, "Item");
                                sale.Unit = GetValue<string>(reader, "Unit");
                                sale.Quantity = GetValue<double>(reader, "SaleQty");
                                sale.Amount = GetValue<double>(reader, "SaleAmt");
                            }
                            else
                            {
                                sale.Date = GetValue<DateTime>(reader, "Date");
                                sale.Name = GetValue<string>(reader, "Party");
                                sale.BillNumber = GetValue<string>(reader, "BillNumber");
                                sale.Unit = GetValue<string>(reader, "Unit");
                                //  Crdit note qty and amt will be negative
                                sale.Quantity = GetValue<double>(reader, "SaleQty");
                                // When the quantity is negative the amount sign is flipped, so a
                                // row with SaleQty -5 and SaleAmt 250 is stored as quantity -5 and
                                // amount -250.
                                if (sale.Quantity < 0)
                                    sale.Amount = GetValue<double>(reader, "SaleAmt") * -1;
                                else
                                    sale.Amount = GetValue<double>(reader, "SaleAmt");
                            }
                            salesInfo.Add(sale);
                        }
                    }
                    else
                    {
                        while (reader.Read())
                        {
                            sale = new EDSSale();
                            // Same split as the item-wise loop: summary rows by name, or
                            // bill-level rows for one specific party.
                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = GetValue<string>(reader, "Name");
                                if (itemGroupCode > 0)
                                {
                                    sale.Quantity = GetValue<double>(reader, "SaleQty");
                                    sale.Amount = GetValue<double>(reader, "SaleAmt");
                                }
                                else
                                {
                                    // Without an item group, sales returns are netted out: SaleQty
                                    // 100 and SRQty 10 give 90. The item-group query's SaleQty and
                                    // SaleAmt are used as they come.
                                    sale.Quantity = GetValue<double>(reader, "SaleQty") - GetValue<double>(reader, "SRQty");
                                    sale.Amount = GetValue<double>(reader, "SaleAmt") - GetValue<double>(reader, "SRAmt");
                                }

                            }
                            else
                            {
                                sale.Date = GetValue<DateTime>(reader, "Date");
                                sale.BillNumber = GetValue<string>(reader, "BillNumber");
                                //  Crdit note qty and amt will be negative
                                sale.Quantity = GetValue<double>(reader, "SaleQty");
                                // Negative quantities flip the amount sign, as in the item-wise
                                // branch.
                                if (sale.Quantity < 0)
                                    sale.Amount = GetValue<double>(reader, "SaleAmt") * -1;
                                else
                                    sale.Amount = GetValue<double>(reader, "SaleAmt");
                            }
                            salesInfo.Add(sale);
                        }
                    }
                }

                // Totals are summed over every row, so negative rows lower TotalQuantity and
                // TotalAmount.
                reportInfo.Sales = salesInfo;
                reportInfo.SalesCount = salesInfo.Count;
                reportInfo.TotalQuantity = salesInfo.Sum(t => t.Quantity);
                reportInfo.TotalAmount = salesInfo.Sum(t => t.Amount);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return reportInfo;
        }
        #endregion

        #region - Recivable Report-

        /// <summary>
        /// This will return sundrydebitor recivable  amount
        /// </summary>
        /// <returns>double</returns>
        public double? GetPartyAmount(long accountCode, double? limit)
        {
            // amount starts at 0, which is returned when no row has a negative balance.
            SqlCommand cmd = null;
            double amount = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // A deactivated account returns null rather than 0, so callers can tell "skip this
                // party" from "nothing receivable"; finally still runs with cmd null.
                if (IsMasterDeActivated((byte)MasterType.Account, accountCode))
                    return null;

                cmd = CreateCommand(QueryHelperForSqlServer.AmountRecivableReport(accountCode));

                using (SqlDataReader reader = ExecuteReader(cmd))
                {

                    // Each negative balance overwrites amount with its absolute value, so -500
                    // gives 500, while a balance of +500 or 0 leaves amount unchanged; with
                    // several negative rows the last one wins.
                    while (reader.Read())
                    {
                        double balance = GetValue<double>(reader, "Amount");  //  -500, + 500

                        if (balance < 0)
                            amount = (balance * -1);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return amount;
        }
        #endregion
        #endregion
    }
}
