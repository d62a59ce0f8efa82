/*
 * Builds three reports from an Access database over OleDb: pending purchase orders from the start
 * of last month to now, a sales analysis by item or by party over a chosen date range, and one
 * account's outstanding amount. Each method first points the instance's connection string at the
 * current financial year's database, then builds a command from QueryHelperForAccess, binds date
 * parameters, reads rows into entity objects and totals them. In every method the command is
 * released in a finally block, so it is dropped even when reading throws.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// When limit has a value, only orders whose PendingAmount is at least limit are kept, and
        /// the count and totals cover only those kept orders. A null limit keeps every row.
        /// </summary>
        public EDSPendingPurchaseOrders PendingPurchaseOrdersReport(double? limit)
        {
            OleDbCommand command = null;
            //PendingOrder Report
            EDSPendingPurchaseOrders report = null;
            try
            {
                // The connection string must be set before CreateCommand, because the command runs
                // against whichever database is current on this instance.
                this.SetConnectionString(GetDatabase(Convert.ToInt16(this.GetFinancialYear())));

                //pending purchase order report

                report = new EDSPendingPurchaseOrders();

                // AddMonths crosses year boundaries, so on 15 January the start date becomes 1
                // December of the previous year.
                DateTime previousMonth = DateTime.Now.AddMonths(-1);
                DateTime startDate = new DateTime(previousMonth.Year, previousMonth.Month, 1);
                report.CompanyName = this.Company.Name;
                report.FromDate = startDate;
                report.ToDate = DateTime.Now;
                report.StatusDate = DateTime.Now;
                report.OrderStatus = DSOrderStatus.Pending;

                // OleDb binds parameters by position, so startDate, endDate and statusDate must be
                // added in the order their placeholders appear in the generated query.
                command = base.CreateCommand(QueryHelperForAccess.PendingPurchaseOrdersForAllAccountReport(report.OrderStatus, DSUnitType.Main));
                base.AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                base.AddInParameter(command, "@endDate", OleDbType.DBDate, DateTime.Now);
                base.AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    IList<EDSOrder> orders = new List<EDSOrder>();

                    while (reader.Read())
                    {
                        EDSOrder order = new EDSOrder();
                        order.AccountName = base.GetValue<string>(reader, "AccountName");
                        order.AccountCode = base.GetValue<int>(reader, "AccountCode");
                        order.PendingQuantity = base.GetValue<double>(reader, "PendingQuantity");
                        order.PendingAmount = base.GetValue<double>(reader, "PendingAmount");
                        // This is double division, so a row with zero PendingQuantity gives a
                        // Price of Infinity or NaN rather than throwing.
                        order.Price = order.PendingAmount / order.PendingQuantity;

                        orders.Add(order);
                    }

                    if (limit.HasValue) orders = orders.Where(t => t.PendingAmount >= limit).ToList();

                    report.Orders = orders;
                    report.OrderCount = orders.Count;
                    report.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                    report.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                }
            }
            finally
            {
                // If an exception occurs before CreateCommand runs, command is still null when it
                // reaches DropCommand.
                base.DropCommand(command, true);
            }
            return report;
        }

        /// <summary>
        /// When the first code is 0, the report covers all items or parties. Group codes are
        /// expanded into account or item codes before the query is built. Rows come back as summary
        /// lines per name unless exactly one non-group code is given; in that case each row is a
        /// dated bill line.
        /// </summary>
        public EDSSalesAnalysis SalesAnalysis(
            List<long> codes,
            long itemGroupCode,
            long materialcenterCode,
            DSSalesAnalysis saleAnalysisType,
            DSAnalysisRange analysisRange,
            int noOfDaysToAnalysis,
            bool isGroup)
        {
            OleDbCommand command = null;
            EDSSalesAnalysis analysis = null;
            try
            {
                analysis = new EDSSalesAnalysis();

                DateTime startDate = DateTime.Now;
                DateTime endDate = DateTime.Now;

                // Any range other than Days, MTD or YTD leaves both dates at now.
                switch (analysisRange)
                {
                    case DSAnalysisRange.Days:
                        // The count is reduced by one so today is included, e.g. 7 days becomes
                        // now minus 6 days, covering 7 calendar days.
                        noOfDaysToAnalysis--;
                        startDate = DateTime.Now.AddDays(-noOfDaysToAnalysis);
                        break;
                    case DSAnalysisRange.MTD:
                        startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        break;
                    case DSAnalysisRange.YTD:
                        DateTime tempDT = GetFinancialYearStartDate(GetFinancialYear());
                        startDate = tempDT;
                        break;
                }

                List<long> tempCodes;

                this.SetConnectionString(GetDatabase(Convert.ToInt16(this.GetFinancialYear())));

                // codes[0] is read without a count check, so an empty list throws
                // ArgumentOutOfRangeException here and again below. A first code of 0 skips
                // expansion and passes the list through unchanged.
                if (isGroup && codes[0] != 0)
                {

                    List<long> tempCodes1 = new List<long>();

                    // Convert group codes to account or item codes
                    foreach (var code in codes)
                    {
                        // For party analysis each group code expands to its account codes; for any
                        // other analysis type it expands to item codes.
                        if (saleAnalysisType == DSSalesAnalysis.Partywise)
                            tempCodes1.AddRange(GetAllAccountCode(Convert.ToInt64(code), 0));
                        else
                            tempCodes1.AddRange(GetAllItemCode(Convert.ToInt64(code), 0));
                    }

                    tempCodes = tempCodes1;
                }
                else
                {
                    tempCodes = codes;
                }

                
                analysis.CompanyName = this.Company.Name;
                analysis.FromDate = startDate;
                analysis.ToDate = endDate;
                // A material center code of 0 means no single godown, and the name is reported as
                // "ALL".
                analysis.GodownName = (materialcenterCode == 0) ? "ALL" : GetMasterName(Convert.ToByte(DSMasterType.MaterialCenter), materialcenterCode);

                if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                {
                    command = base.CreateCommand(QueryHelperForAccess.SaleAnalysisItemWise(tempCodes, materialcenterCode, isGroup));

                    // The header name is looked up only for a single specific code. The master
                    // type (group or individual item) follows isGroup.
                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup) analysis.ItemName = GetMasterName(Convert.ToByte(DSMasterType.ItemGroup), codes[0]);
                        else analysis.ItemName = GetMasterName(Convert.ToByte(DSMasterType.Item), codes[0]);
                    }
                }
                else
                {
                    // A positive itemGroupCode limits the party analysis to the items of that
                    // group, and it selects a different query whose SaleQty and SaleAmt are read
                    // as returned.
                    if (itemGroupCode > 0)
                    {
                        List<long> itemCodes = new List<long>();
                        itemCodes.AddRange(GetAllItemCode(Convert.ToInt64(itemGroupCode), 0));
                        command = base.CreateCommand(QueryHelperForAccess.SaleAnalysisAllPartyGroup_ItemGroup(tempCodes, itemCodes, materialcenterCode, isGroup));
                    }
                    else
                    {
                        command = base.CreateCommand(QueryHelperForAccess.SaleAnalysisPartyWise(tempCodes, materialcenterCode, isGroup));
                    }

                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup) analysis.MasterName = GetMasterName(Convert.ToByte(DSMasterType.AccountGroup), codes[0]);
                        else analysis.MasterName = GetMasterName(Convert.ToByte(DSMasterType.Account), codes[0]);
                    }
                }
                // Only start and end dates are bound here, in that positional order. Both dates
                // carry the current time of day.
                base.AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);

                base.AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);

                IList<EDSSale> sales = new List<EDSSale>();

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    EDSSale sale = null;

                    if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                    {
                        while (reader.Read())
                        {
                            sale = new EDSSale();

                            // This condition is the reverse of the single-code case. Group
                            // selections, the all-codes case and multiple codes read summary
                            // columns; one non-group code reads per-bill detail.
                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = base.GetValue<string>(reader, "Item");
                                sale.Unit = base.GetValue<string>(reader, "Unit");
                                sale.Quantity = base.GetValue<double>(reader, "SaleQty");
                                sale.Amount = base.GetValue<double>(reader, "SaleAmt");
                            }
                            else // for particuler item
                            {
                                sale.Date = base.GetValue<DateTime>(reader, "Date");
                                sale.Name = base.GetValue<string>(reader, "Party");
                                sale.BillNumber = base.GetValue<string>(reader, "BillNumber");
                                sale.Unit = base.GetValue<string>(reader, "Unit");
                                sale.Quantity = base.GetValue<double>(reader, "SaleQty");
                                // The amount is negated for negative-quantity rows. For example,
                                // SaleQty -2 with SaleAmt 500 records -500, so the amount carries
                                // the quantity's sign before totals are taken.
                                if (sale.Quantity < 0) sale.Amount = base.GetValue<double>(reader, "SaleAmt") * -1;
                                else sale.Amount = base.GetValue<double>(reader, "SaleAmt");
                            }

                            sales.Add(sale);
                        }
                    }
                    else
                    {
                        while (reader.Read())
                        {
                            sale = new EDSSale();

                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = base.GetValue<string>(reader, "Name");
                                if (itemGroupCode > 0)
                                {
                                    sale.Quantity = base.GetValue<double>(reader, "SaleQty");
                                    sale.Amount = base.GetValue<double>(reader, "SaleAmt");
                                }
                                else
                                {
                                    // Without an item group, the net figure is sales minus sales
                                    // returns, e.g. SaleQty 10 and SRQty 2 give 8.
                                    sale.Quantity = base.GetValue<double>(reader, "SaleQty") - base.GetValue<double>(reader, "SRQty");
                                    sale.Amount = base.GetValue<double>(reader, "SaleAmt") - base.GetValue<double>(reader, "SRAmt");
                                }

                            }
                            else // for particuler person
                            {
                                sale.Date = base.GetValue<DateTime>(reader, "Date");
                                sale.BillNumber = base.GetValue<string>(reader, "BillNumber");
                                sale.Quantity = base.GetValue<double>(reader, "SaleQty");
                                // Same sign rule as the item detail rows: a negative SaleQty flips
                                // SaleAmt's sign.
                                if (sale.Quantity < 0) sale.Amount = base.GetValue<double>(reader, "SaleAmt") * -1;
                                else sale.Amount = base.GetValue<double>(reader, "SaleAmt");
                            }

                            sales.Add(sale);
                        } 
                    }

                }

                // Totals are sums of the signed values, so negative detail rows reduce
                // TotalQuantity and TotalAmount.
                analysis.Sales = sales;
                analysis.SalesCount = sales.Count;
                analysis.TotalQuantity = sales.Sum(t => t.Quantity);
                analysis.TotalAmount = sales.Sum(t => t.Amount);
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return analysis;
        }
        /// <summary>
        /// Returns null for a deactivated account. It returns 0 when no row has a negative Amount.
        /// Otherwise it returns the last negative Amount read, made positive, e.g. -1200 becomes
        /// 1200.
        /// </summary>
        public double? GetPartyAmount(long accountCode, double? limit)
        {
            OleDbCommand command = null;
            // Starting at 0 rather than null means null is returned only for a deactivated
            // account.
            double? payableAmount = 0;
            try
            {

                this.SetConnectionString(GetDatabase(Convert.ToInt16(this.GetFinancialYear())));

                //check for disable accounts
                if (IsMasterDeActivated((Byte)DSMasterType.Account, accountCode))
                    return null;

                command = base.CreateCommand(QueryHelperForAccess.AmountRecivableReport(accountCode));

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        double amount = base.GetValue<double>(reader, "Amount");

                        // Non-negative amounts are ignored, and each later negative row overwrites
                        // the earlier value instead of adding to it.
                        if (amount < 0) payableAmount = amount * -1;
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return payableAmount;
        }
    }
}
