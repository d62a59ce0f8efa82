/*
 * Builds three reports from the company's SQL Server database for the financial year that
 * GetFinancialYear returns: pending purchase orders per account, a sales analysis by item or by
 * party, and the receivable amount of one account. Each method first points the connection at that
 * year's database through SetConnectionString. It then builds a SqlCommand from a
 * QueryHelperForSqlServer query, reads rows through ExecuteReader and GetValue, and fills an
 * entity whose count and totals are computed in memory from the rows it read. Each command is
 * released through DropCommand in a finally block, which runs on success, on exceptions and on
 * early returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Lists pending purchase orders per account, in the main unit, from the first day of the
        /// previous month up to now. With limit set, only accounts whose PendingAmount is at least
        /// limit are kept, and the count and totals are computed after that filter. A null limit
        /// keeps every row.
        /// </summary>
        public EDSPendingPurchaseOrders PendingPurchaseOrdersReport(double? limit)
        {
            SqlCommand cmd = null;
            EDSPendingPurchaseOrders pendingOrders = null;
            DateTime fromDate;
            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                pendingOrders = new EDSPendingPurchaseOrders();
                // Stepping back one month before taking day 1 crosses year ends: in January,
                // previousMonth falls in December of the prior year, and fromDate becomes 1
                // December of that year.
                DateTime previousMonth = DateTime.Now.AddMonths(-1);
                fromDate = new DateTime(
                    previousMonth.Year,
                    previousMonth.Month,
                    1);
                pendingOrders.CompanyName = this.Company.Name;
                pendingOrders.FromDate = fromDate;
                // ToDate, StatusDate and the query parameters each read DateTime.Now separately,
                // so they can differ by the time that passes between the calls.
                pendingOrders.ToDate = DateTime.Now;
                pendingOrders.StatusDate = DateTime.Now;
                pendingOrders.OrderStatus = DSOrderStatus.Pending;
                // The query is built for the same status that is stored on the result, so the
                // report header matches the rows.
                cmd = base.CreateCommand(QueryHelperForSqlServer.PendingPurchaseOrdersForAllAccountReport(pendingOrders.OrderStatus, DSUnitType.Main));
                // These parameters are sent as full DateTime values, so the time of day of the end
                // and status dates reaches the query.
                base.AddInParameter(cmd, "@startDate", System.Data.SqlDbType.DateTime, fromDate);
                base.AddInParameter(cmd, "@endDate", System.Data.SqlDbType.DateTime, DateTime.Now);
                base.AddInParameter(cmd, "@statusDate", System.Data.SqlDbType.DateTime, DateTime.Now);
                using (var dataReader = base.ExecuteReader(cmd))
                {
                    IList<EDSOrder> orders = new List<EDSOrder>();
                    while (dataReader.Read())
                    {
                        EDSOrder order = new EDSOrder();
                        order.AccountName = base.GetValue<string>(dataReader, "AccountName");
                        order.AccountCode = base.GetValue<int>(dataReader, "AccountCode");
                        order.PendingQuantity = base.GetValue<double>(dataReader, "PendingQuantity");
                        order.PendingAmount = base.GetValue<double>(dataReader, "PendingAmount");
                        // Price is derived per row: a PendingAmount of 500 over a PendingQuantity
                        // of 20 gives 25. With a quantity of 0, double division yields infinity or
                        // NaN instead of throwing.
                        order.Price = order.PendingAmount/ order.PendingQuantity;
                        orders.Add(order);
                    }
                    if(limit != null)
                    {
                        orders = orders.Where(t => t.PendingAmount >= limit.GetValueOrDefault() && limit != null).ToList();
                    }
                    pendingOrders.Orders = orders;
                    // Count and totals come from the filtered list, so accounts dropped by limit
                    // do not add to them.
                    pendingOrders.OrderCount = orders.Count;
                    pendingOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                    pendingOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return pendingOrders;
        }
        /// <summary>
        /// Builds a sales analysis, item-wise or party-wise, for the chosen date range and
        /// optionally for one material centre, where 0 means all. Party-wise reports can also be
        /// restricted to an item group's items. codes must hold at least one element, because
        /// codes[0] is read. A first code of 0, more than one code, or isGroup gives one summary
        /// row per name. A single nonzero code that is not a group gives bill-level rows with date
        /// and bill number.
        /// </summary>
        public EDSSalesAnalysis SalesAnalysis(List<long> codes, long itemGroupCode, long materialcenterCode, DSSalesAnalysis saleAnalysisType,
            DSAnalysisRange analysisRange, int noOfDaysToAnalysis, bool isGroup)
        {
            SqlCommand cmd = null;
            EDSSalesAnalysis salesAnalysis = null;
            DateTime fromDate, toDate = DateTime.Now;
            List<long> newCode;
            try
            {
                salesAnalysis = new EDSSalesAnalysis();
                fromDate = DateTime.Now;
                toDate = DateTime.Now;
                newCode = null;
                // A range not matched by any case leaves fromDate at now, so the window covers
                // only the current day.
                switch (analysisRange)
                {
                    case DSAnalysisRange.Days:
                        // Decrementing first makes the count include today. For example, 7 days
                        // sets fromDate six days back, which gives seven calendar days from
                        // fromDate through today.
                        noOfDaysToAnalysis--;
                        fromDate = DateTime.Now.AddDays(-noOfDaysToAnalysis);
                        break;
                    case DSAnalysisRange.MTD:
                        fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        break;
                    case DSAnalysisRange.YTD:
                        // YTD starts at the start date of the financial year that GetFinancialYear
                        // returns.
                        DateTime finDate = this.GetFinancialYearStartDate(this.GetFinancialYear());
                        fromDate = finDate;
                        break;
                }
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                // Group codes are expanded into their member codes. A leading 0 skips the
                // expansion, and the codes pass through unchanged.
                if (isGroup && codes[0] != 0)
                {
                    List<long> gCode = new List<long>();
                    foreach (long code in codes)
                    {
                        // Party-wise reports expand account groups; every other analysis type
                        // expands item groups.
                        if (saleAnalysisType == DSSalesAnalysis.Partywise)
                            gCode.AddRange(this.GetAllAccountCode(Convert.ToInt64(code), 0));
                        else
                            gCode.AddRange(this.GetAllItemCode(Convert.ToInt64(code), 0));
                    }
                    newCode = gCode;
                }
                else
                {
                    newCode = codes;
                }
                salesAnalysis.CompanyName = Company.Name;
                salesAnalysis.FromDate = fromDate;
                salesAnalysis.ToDate = toDate;
                // A material centre code of 0 shows as ALL; any other code is looked up as a
                // godown name.
                salesAnalysis.GodownName = materialcenterCode == 0 ? "ALL" : this.GetMasterName((int)DSMasterName.Godown,materialcenterCode);
                if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                {
                    cmd = base.CreateCommand(QueryHelperForSqlServer.SaleAnalysisItemWise(newCode, materialcenterCode, isGroup));
                    // The header name is looked up only when there is exactly one positive code. A
                    // group code looks up the item group name, and any other code looks up the
                    // item name.
                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if(isGroup)
                            salesAnalysis.ItemName = this.GetMasterName((int)DSMasterName.ItemGroup, codes[0]); 
                        else
                            salesAnalysis.ItemName = this.GetMasterName((int)DSMasterName.Item,codes[0]);
                    }
                }
                else
                {
                    // With an item group, its items are expanded and the party query is built
                    // against them. This choice also decides, in the reading loop below, whether
                    // sale returns are subtracted.
                    if(itemGroupCode > 0)
                    { 
                        List<long> gCodes = new List<long>();
                        gCodes.AddRange(this.GetAllItemCode(Convert.ToInt64(itemGroupCode), 0));
                        cmd = base.CreateCommand(QueryHelperForSqlServer.SaleAnalysisAllPartyGroup_ItemGroup(newCode, gCodes,materialcenterCode, isGroup));
                    }
                    else
                    {
                        cmd = base.CreateCommand(QueryHelperForSqlServer.SaleAnalysisPartyWise(newCode, materialcenterCode,isGroup));
                    }
                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup)
                            salesAnalysis.MasterName = this.GetMasterName((int)DSMasterName.AccountGroup,codes[0]); 
                        else
                            salesAnalysis.MasterName = this.GetMasterName((int)DSMasterName.Account,codes[0]);
                    }
                }
                // Both bounds are sent as SQL Date values, so the time of day is not passed to the
                // query.
                base.AddInParameter(cmd, "@startDate", System.Data.SqlDbType.Date, fromDate);
                base.AddInParameter(cmd, "@endDate", System.Data.SqlDbType.Date, toDate);
                IList<EDSSale> sales = new List<EDSSale>();
                using (var dataReader = base.ExecuteReader(cmd))
                {
                    EDSSale sale = null;
                    if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                    {
                        while (dataReader.Read())
                        {
                            sale = new EDSSale();
                            // This is the summary case: one row per item, with unit, quantity and
                            // amount.
                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = base.GetValue<string>(dataReader, "Item");
                                sale.Unit = base.GetValue<string>(dataReader, "Unit");
                                sale.Quantity = base.GetValue<double>(dataReader, "SaleQty");
                                sale.Amount = base.GetValue<double>(dataReader, "SaleAmt");
                            }
                            else
                            {
                                sale.Date = base.GetValue<DateTime>(dataReader, "Date");
                                sale.Name = base.GetValue<string>(dataReader, "Party");
                                sale.BillNumber = base.GetValue<string>(dataReader, "BillNumber");
                                sale.Unit = base.GetValue<string>(dataReader, "Unit");
                                sale.Quantity = base.GetValue<double>(dataReader, "SaleQty");
                                // The amount's sign is flipped whenever the quantity on the row is
                                // negative.
                                if (sale.Quantity < 0)
                                    sale.Amount = base.GetValue<double>(dataReader, "SaleAmt") * -1;
                                else
                                    sale.Amount = base.GetValue<double>(dataReader, "SaleAmt");
                            }
                            sales.Add(sale);
                        }
                    }
                    else
                    {
                        while (dataReader.Read())
                        {
                            sale = new EDSSale();
                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = base.GetValue<string>(dataReader, "Name");
                                if (itemGroupCode > 0)
                                {
                                    sale.Quantity = base.GetValue<double>(dataReader, "SaleQty");
                                    sale.Amount = base.GetValue<double>(dataReader, "SaleAmt");
                                }
                                else
                                {
                                    // Without an item group, sale returns are netted out: SaleQty
                                    // 100 and SRQty 10 give 90, and SaleAmt 5000 and SRAmt 400
                                    // give 4600.
                                    sale.Quantity = base.GetValue<double>(dataReader, "SaleQty") - base.GetValue<double>(dataReader, "SRQty");
                                    sale.Amount = base.GetValue<double>(dataReader, "SaleAmt") - base.GetValue<double>(dataReader, "SRAmt");
                                }
                            }
                            else
                            {
                                sale.Date = base.GetValue<DateTime>(dataReader, "Date");
                                sale.BillNumber = base.GetValue<string>(dataReader, "BillNumber");
                                sale.Quantity = base.GetValue<double>(dataReader, "SaleQty");
                                if (sale.Quantity < 0)
                                    sale.Amount = base.GetValue<double>(dataReader, "SaleAmt") * -1;
                                else
                                    sale.Amount = base.GetValue<double>(dataReader, "SaleAmt");
                            }
                            sales.Add(sale);
                        }
                    }
                }
                // The count and totals are summed over every row read, including rows whose amount
                // was sign-flipped or netted.
                salesAnalysis.Sales = sales;
                salesAnalysis.SalesCount = sales.Count;
                salesAnalysis.TotalQuantity = sales.Sum(t => t.Quantity);
                salesAnalysis.TotalAmount = sales.Sum(t => t.Amount);
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return salesAnalysis;
        }
        /// <summary>
        /// Returns null when the account is deactivated. Otherwise it reads the Amount rows of the
        /// receivable query and returns the magnitude of the last negative one, or 0 when no row is
        /// negative.
        /// </summary>
        public double? GetPartyAmount(long accountCode, double? limit)
        {
            SqlCommand cmd = null;
            double amount = 0;
            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                if (this.IsMasterDeActivated((int)DSMasterName.Account, accountCode))
                {
                    // The finally block still runs on this return, with cmd still null.
                    return null;
                }
                cmd = base.CreateCommand(QueryHelperForSqlServer.AmountRecivableReport(accountCode));
                using (var dataReader = base.ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        double amt = base.GetValue<double>(dataReader, "Amount");
                        // A row of -250 sets amount to 250, and a later negative row replaces it.
                        // A positive row leaves the earlier value as it was.
                        if (amt < 0)
                            amount = amt * -1;
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return amount;
        }
    }
}
