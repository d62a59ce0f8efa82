/*
 * Builds alert and analysis reports from the company's accounting data, which is kept in one
 * Access database file per year. The methods cover an account ledger that can span several yearly
 * files, post-dated cheque lists for one account or for every account under a group, summaries of
 * pending sale and purchase orders, a sales analysis by item or by party, and a party's receivable
 * amount. Each method first points the shared connection at a year's file with
 * SetConnectionString, so that setting is state carried between calls. Query text comes from
 * QueryHelperForAccess, rows are mapped through GetValue, totals are computed in memory with LINQ,
 * and commands are released with DropCommand in finally blocks.
 */
using System.Collections.Generic;
using System;
using System.IO;
using Zalviria.Data.Access;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using System.Data.Odbc;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Tally;
using System.Collections;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region IDSReportService Members

        #region Accounting Report

        #region 1. Account Ledger Report

        /// <summary>
        /// Builds one ledger for an account across every yearly database file that exists, from the
        /// financial year start (or a year earlier) up to now. It returns null when a limit is
        /// given and the absolute closing balance falls below it.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(Int64 accountCode, Double? limit, Boolean includePreviousFinancialYear)
        {
            #region Declaration
            OleDbCommand cmdTrans = null;
            EDSAccountLedger report = null;
            IList<EDSTransaction> transactions = null;
            Double runningBalance = 0;
            Boolean isCompanyInitialized = false;
            DateTime financialYearStartDate;
            Int16 year;
            OleDbDataReader rdrAccountLedger;
            EDSTransaction transaction;
            Double closingBalance;
            EDSAccountLedger reportClone;

            #endregion

            try
            {
                #region Initialization

                transactions = new List<EDSTransaction>();

                report = new EDSAccountLedger();

                #endregion

                #region Report Code

                // The start date comes from the current financial year. The opening balance,
                // FromDate and the first year probed are all derived from it.
                financialYearStartDate = GetFinancialYearStartDate(GetFinancialYear());

                // Moving back one year makes the loop start at the previous year's file and widens
                // the FromDate sent to every query.
                if (includePreviousFinancialYear) financialYearStartDate = financialYearStartDate.AddYears(-1);

                year = (Int16)financialYearStartDate.Year;

                // After the first existing file is found, ToDate is set to now, so the loop then
                // stops after the current calendar year. For example, with a start year Y in
                // calendar year Y+1, the files for Y and Y+1 are read.
                while (year != report.ToDate.Year + 1)
                {
                    // A year with no database file is skipped without error, so gaps in the yearly
                    // files are allowed.
                    if (!File.Exists(GetDatabase(year)))
                    {
                        year++;
                        continue;
                    }
                    // The connection must be switched before any master lookup or query, because
                    // those run against whichever file is currently set.
                    SetConnectionString(GetDatabase(year));

                    // Header fields are filled only once, from the first existing file. The
                    // opening balance is the closing balance as of the day before the start date,
                    // so the rows fetched afterwards are not counted twice.
                    if (!isCompanyInitialized)
                    {
                        report.CompanyName = Company.Name;
                        report.AccountName = GetMasterName((Byte)MasterType.Accounts, accountCode);
                        report.AccountPrintName = GetMasterPrintName((byte)MasterType.Accounts, accountCode);
                        report.OpeningBalance = GetAccountClosingBalanceMain(accountCode, financialYearStartDate.AddDays(-1));
                        report.FromDate = financialYearStartDate;
                        report.ToDate = DateTime.Now;
                        isCompanyInitialized = true;
                    }

                    #region Fill Transactions

                    // Every year's file is queried with the same FromDate and ToDate span. Each
                    // file therefore contributes whatever rows it holds inside that span.
                    cmdTrans = CreateCommand(QueryHelperForAccess.AccountLedgerReportForAlert());

                    AddInParameter(cmdTrans, "@accountCode", OleDbType.Integer, accountCode);
                    AddInParameter(cmdTrans, "@startDate", OleDbType.DBDate, report.FromDate);
                    AddInParameter(cmdTrans, "@endDate", OleDbType.DBDate, report.ToDate);

                    using (rdrAccountLedger = ExecuteReader(cmdTrans))
                        while (rdrAccountLedger.Read())
                        {
                            transaction = new EDSTransaction();

                            transaction.Date = GetValue<DateTime>(rdrAccountLedger, "Date");
                            transaction.Type = GetValue<Int16>(rdrAccountLedger, "Type");
                            transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                            transaction.Number = GetValue<String>(rdrAccountLedger, "Number");
                            transaction.AccountName = GetValue<String>(rdrAccountLedger, "Account");
                            transaction.Amount = GetValue<Double>(rdrAccountLedger, "Amount");
                            // runningBalance is never reset between years, so each row's Balance
                            // continues from the previous file. For example, an opening balance of
                            // 100 with amounts -30 and then 50 gives balances of 70 and 120.
                            runningBalance += transaction.Amount;
                            transaction.Balance = report.OpeningBalance + runningBalance;
                            transaction.Desc = GetValue<String>(rdrAccountLedger, "Narration");
                            // An empty or whitespace narration falls back to the ShortNarr column.
                            if (String.IsNullOrWhiteSpace(transaction.Desc))
                            {
                                transaction.Desc = GetValue<String>(rdrAccountLedger, "ShortNarr");
                            }

                            transactions.Add(transaction);
                        }

                    #endregion

                    year++;
                }

                report.Transactions = transactions;
                report.TransactionCount = transactions.Count;
                // Negative amounts are summed as debit and positive amounts as credit, so
                // TotalDebit is zero or negative rather than a positive figure.
                report.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                report.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                // The closing balance uses the same accumulated total as the last row's Balance,
                // so the two always match.
                report.ClosingBalance = report.OpeningBalance + runningBalance;

                // The limit is compared with the absolute closing balance. For example, a closing
                // balance of -250 with a limit of 300 gives 250 < 300 and returns null, while a
                // limit of 200 returns the report.
                if (limit != null)
                {
                    closingBalance = report.ClosingBalance;
                    closingBalance = (closingBalance < 0 ? closingBalance * -1 : closingBalance);
                    reportClone = closingBalance < limit ? null : report;
                }
                else
                {
                    reportClone = report;
                }

                #endregion
            }
            finally
            {
                // Runs even when a query throws, releasing the command held in cmdTrans.
                DropCommand(cmdTrans, true);
            }

            return reportClone;
        }

        #endregion

        #region 1. PDC Report

        /// <summary>
        /// Lists post-dated cheques for one account from the current financial year's file. It
        /// returns null, not an empty list, when the account is deactivated.
        /// </summary>
        public IList<EDSPDC> PDCReport(Int64 accountCode, Double? limit, Int32 dayBefore)
        {
            #region Decalaration

            OleDbCommand cmdPDC = null;
            IList<EDSPDC> pdcList = null;
            EDSPDC pdc = null;

            #endregion

            try
            {
                #region Initialization

                pdcList = new List<EDSPDC>();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                #endregion

                #region Load Data

                // A deactivated account stops the report before any query runs. Callers must
                // distinguish this null from an empty result.
                if (IsMasterDeActivated((Byte)MasterType.Accounts, accountCode)) return null;

                // The limit is passed into the query text builder and is not applied to the rows
                // here.
                cmdPDC = CreateCommand(QueryHelperForAccess.PDCReport(accountCode, limit));
                // The cut-off date is today's date with the time removed, shifted by dayBefore
                // days. For example, dayBefore = 3 gives the date three days ahead, and a negative
                // value gives a past date.
                AddInParameter(cmdPDC, "@Date", OleDbType.DBDate, DateTime.Now.Date.AddDays(dayBefore));

                using (OleDbDataReader rdrPDC = ExecuteReader(cmdPDC))
                {
                    while (rdrPDC.Read())
                    {
                        pdc = new EDSPDC();

                        pdc.Date = GetValue<DateTime>(rdrPDC, "Date");

                        pdc.Narration = GetValue<String>(rdrPDC, "Narration");
                        // An empty or whitespace narration falls back to the ShortNarr column, as
                        // in the ledger report.
                        if (String.IsNullOrWhiteSpace(pdc.Narration))
                        {
                            pdc.Narration = GetValue<String>(rdrPDC, "ShortNarr");
                        }

                        pdc.Amount = GetValue<Double>(rdrPDC, "Amount");

                        pdcList.Add(pdc);
                    }
                }

                #endregion
            }
            finally
            {
                DropCommand(cmdPDC, true);
            }

            return pdcList;
        }

        #region 3. Party Wise PDC Report

        /// <summary>
        /// Collects post-dated cheques for every account returned by GetAllAccountCode for the
        /// group. Each entry is tagged with its account, company and group names.
        /// </summary>
        public IList<EDSPDC> PDCReportGroupWise(Int64 groupCode, Double? limit, Int32 dayBefore)
        {
            #region Declaration
            OleDbCommand cmdPDC = null;
            IList<EDSPDC> reports = null;

            #endregion

            try
            {
                #region Initialization

                reports = new List<EDSPDC>();

                SetConnectionString(GetDatabase(GetFinancialYear()));

                #endregion

                #region Report Code

                // Account codes are resolved once against the current financial year's file, and
                // PDCReport then resets the connection to that same file for each account.
                IList<Int64> accountCodes = GetAllAccountCode(groupCode, 0);
                String groupName = GetMasterName((Byte)MasterType.AccountGroup, groupCode);

                foreach (Int64 accCode in accountCodes)
                {
                    String accountName = GetMasterName((Byte)MasterType.Accounts, accCode);
                    // PDCReport returns null for deactivated accounts, which the null check below
                    // skips. Its own command is released inside that call.
                    IList<EDSPDC> reportTemp = PDCReport(accCode, limit, dayBefore);

                    if (reportTemp != null && reportTemp.Count > 0)
                    {
                        for (Int32 idx = 0; idx < reportTemp.Count; idx++)
                        {
                            // PDCReport leaves the account, company and group names unset, so they
                            // are filled in here before each entry is added.
                            reportTemp[idx].AccountName = accountName;
                            reportTemp[idx].Company = Company.Name;
                            reportTemp[idx].GroupName = groupName;

                            reports.Add(reportTemp[idx]);
                        }
                    }
                }

                #endregion
            }
            finally
            {
                DropCommand(cmdPDC, true);
            }
            return reports;
        }

        #endregion

        #endregion
        #endregion

        #region SALE REPORT

        #region PENDING SALE ORDERS

        #region 1. Pending Sale order Report

        /// <summary>
        /// Summarises pending sale orders for all accounts over the window from the first day of
        /// the previous month up to now. The limit filter and the totals are applied in memory.
        /// </summary>
        public EDSPendingSaleOrders PendingSaleOrdersReport(Double? limit)
        {
            #region Declaration

            OleDbCommand cmdOrder = null;
            EDSPendingSaleOrders pendingOrders = null;
            DateTime startDate;
            OleDbDataReader rdrOrder = null;
            IList<EDSOrder> orders;
            EDSOrder order;

            #endregion

            try
            {
                #region Initialization

                SetConnectionString(GetDatabase(GetFinancialYear()));
                pendingOrders = new EDSPendingSaleOrders();

                // The window begins on day 1 of the month before the current one. For example, any
                // day in month M gives a start of day 1 of month M-1, and the year rolls back when
                // M is the first month.
                startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);

                pendingOrders.CompanyName = Company.Name;
                pendingOrders.FromDate = startDate;
                pendingOrders.ToDate = DateTime.Now;
                pendingOrders.StatusDate = DateTime.Now;
                pendingOrders.OrderStatus = DSOrderStatus.Pending;

                // Pending status and the main unit are fixed here, and the same values are
                // recorded on the result so it describes the query that was run.
                cmdOrder = CreateCommand(QueryHelperForAccess.PendingSaleOrdersForAllAccountReport(pendingOrders.OrderStatus, DSUnitType.Main));
                AddInParameter(cmdOrder, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmdOrder, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(cmdOrder, "@statusDate", OleDbType.DBDate, DateTime.Now);

                #endregion

                #region Load Data

                using (rdrOrder = ExecuteReader(cmdOrder))
                {
                    orders = new List<EDSOrder>();

                    while (rdrOrder.Read())
                    {
                        order = new EDSOrder();

                        order.AccountName = GetValue<String>(rdrOrder, "AccountName");
                        order.AccountCode = GetValue<Int32>(rdrOrder, "AccountCode");

                        order.PendingQuantity = GetValue<Double>(rdrOrder, "PendingQuantity");
                        order.PendingAmount = GetValue<Double>(rdrOrder, "PendingAmount");
                        // The price is derived as amount divided by quantity. With Double
                        // arithmetic, a zero quantity gives infinity or NaN instead of throwing.
                        order.Price = order.PendingAmount / order.PendingQuantity;

                        orders.Add(order);

                    }

                    if (limit != null)
                    {
                        // Keeps only the orders whose pending amount is at least the limit. For
                        // example, a limit of 1000 keeps an order of 1000 and drops one of 999.
                        orders = orders.Where(t => t.PendingAmount >= limit.Value).ToList();
                    }

                    // The count and totals are computed after filtering, so they describe only the
                    // orders that were kept.
                    pendingOrders.Orders = orders;
                    pendingOrders.OrderCount = orders.Count;
                    pendingOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                    pendingOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                }

                #endregion
            }
            finally
            {
                DropCommand(cmdOrder, true);
            }

            return pendingOrders;

        }
        #endregion

        #endregion

        #endregion

        #region PURCHASE REPORT

        #region PENDING PURCHASE ORDERS

        #region 1. Pending Purchase order Report

        /// <summary>
        /// Mirrors the pending sale order report, using the purchase order query. It has the same
        /// previous-month window, price derivation, limit filter and totals.
        /// </summary>
        public EDSPendingPurchaseOrders PendingPurchaseOrdersReport(Double? limit)
        {
            #region Declaration
            OleDbCommand cmdOrder = null;
            EDSPendingPurchaseOrders pendingOrders = null;
            DateTime startDate;
            OleDbDataReader rdrOrder = null;
            IList<EDSOrder> orders;
            EDSOrder order;

            #endregion

            try
            {
                #region Initialization

                SetConnectionString(GetDatabase(GetFinancialYear()));
                pendingOrders = new EDSPendingPurchaseOrders();

                // Uses the same previous-month start date rule as the sale order report.
                startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);

                pendingOrders.CompanyName = Company.Name;
                pendingOrders.FromDate = startDate;
                pendingOrders.ToDate = DateTime.Now;
                pendingOrders.StatusDate = DateTime.Now;
                pendingOrders.OrderStatus = DSOrderStatus.Pending;

                cmdOrder = CreateCommand(QueryHelperForAccess.PendingPurchaseOrdersForAllAccountReport(pendingOrders.OrderStatus, DSUnitType.Main));
                AddInParameter(cmdOrder, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmdOrder, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(cmdOrder, "@statusDate", OleDbType.DBDate, DateTime.Now);

                #endregion

                #region Load Data

                using (rdrOrder = ExecuteReader(cmdOrder))
                {
                    orders = new List<EDSOrder>();

                    while (rdrOrder.Read())
                    {
                        order = new EDSOrder();

                        order.AccountName = GetValue<String>(rdrOrder, "AccountName");
                        order.AccountCode = GetValue<Int32>(rdrOrder, "AccountCode");

                        order.PendingQuantity = GetValue<Double>(rdrOrder, "PendingQuantity");
                        order.PendingAmount = GetValue<Double>(rdrOrder, "PendingAmount");
                        // A zero quantity gives infinity or NaN under Double arithmetic, as in the
                        // sale version.
                        order.Price = order.PendingAmount / order.PendingQuantity;

                        orders.Add(order);

                    }

                    if (limit != null)
                    {
                        // The limit keeps orders whose pending amount is at least the limit. The
                        // totals below reflect only these orders.
                        orders = orders.Where(t => t.PendingAmount >= limit.Value).ToList();
                    }

                    pendingOrders.Orders = orders;
                    pendingOrders.OrderCount = orders.Count;
                    pendingOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                    pendingOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                }

                #endregion
            }
            finally
            {
                DropCommand(cmdOrder, true);
            }

            return pendingOrders;

        }
        #endregion

        #endregion

        #endregion

        #region SALE ANALYSIS

        /// <summary>
        /// Produces a sales analysis, either item-wise or party-wise, for a date range that always
        /// ends now. It returns one summary row per name or per-bill detail rows, depending on how
        /// many codes are given and whether they are groups. The codes list must hold at least one
        /// element, because codes[0] is read unconditionally.
        /// </summary>
        public EDSSalesAnalysis SalesAnalysis(List<Int64> codes, Int64 itemGroupCode, Int64 materialcenterCode, DSSalesAnalysis saleAnalysisType, DSAnalysisRange analysisRange, Int32 noOfDaysToAnalysis, Boolean isGroup)
        {
            #region Declaration
            OleDbCommand cmdSales = null;
            EDSSalesAnalysis saleAnalysis = null;
            DateTime startDate, endDate;
            List<Int64> analysisCodes;
            DateTime date;
            List<Int64> tempCodes;
            IList<EDSSale> sales;
            OleDbDataReader rdrSales;
            EDSSale sale = null;

            #endregion

            try
            {
                #region Initialization

                saleAnalysis = new EDSSalesAnalysis();

                startDate = DateTime.Now;
                endDate = DateTime.Now;
                analysisCodes = null;

                // The end date is always now, and only the start date changes. Any range value
                // other than the three handled keeps the start date at now.
                switch (analysisRange)
                {

                    case DSAnalysisRange.Days:
                        // One is subtracted so that today counts as one of the days. For example,
                        // 7 days gives a start of now minus 6 days.
                        noOfDaysToAnalysis = noOfDaysToAnalysis - 1;
                        startDate = DateTime.Now.AddDays(-noOfDaysToAnalysis);
                        break;
                    case DSAnalysisRange.MTD:
                        startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        break;
                    case DSAnalysisRange.YTD:
                        date = GetFinancialYearStartDate(GetFinancialYear());
                        startDate = date;
                        break;
                }

                SetConnectionString(GetDatabase(GetFinancialYear()));

                // When group codes are given and the first code is not zero, each group is
                // expanded into its member account codes (party-wise) or item codes (item-wise).
                // Otherwise the codes are passed to the query unchanged.
                if (isGroup && codes[0] != 0)
                {
                    tempCodes = new List<Int64>();

                    foreach (Int64 code in codes)
                    {
                        if (saleAnalysisType == DSSalesAnalysis.Partywise)
                            tempCodes.AddRange(GetAllAccountCode(Convert.ToInt64(code), 0));
                        else
                            tempCodes.AddRange(GetAllItemCode(Convert.ToInt64(code), 0));
                    }
                    analysisCodes = tempCodes;
                }
                else
                {
                    analysisCodes = codes;
                }

                #endregion

                #region Load Data

                saleAnalysis.CompanyName = Company.Name;
                saleAnalysis.FromDate = startDate;
                saleAnalysis.ToDate = endDate;

                // A material center code of zero is labelled "ALL". Any other value is looked up
                // by name.
                saleAnalysis.GodownName = materialcenterCode == 0 ? "ALL" : GetMasterName((Byte)MasterType.MaterialCenter, materialcenterCode);

                if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                {
                    cmdSales = CreateCommand(QueryHelperForAccess.SaleAnalysisItemWise(analysisCodes, materialcenterCode, isGroup));

                    // A header name is set only when exactly one positive code is given, resolved
                    // as a group or as a single master according to isGroup.
                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup) saleAnalysis.ItemName = GetMasterName((Byte)MasterType.ItemGroup, codes[0]);
                        else saleAnalysis.ItemName = GetMasterName((Byte)MasterType.Item, codes[0]);
                    }
                }
                else
                {
                    // A positive item group code limits the party-wise analysis to that group's
                    // items. Its member item codes are sent along with the party codes to a
                    // combined query.
                    if (itemGroupCode > 0)
                    {
                        tempCodes = new List<Int64>();
                        tempCodes.AddRange(GetAllItemCode(Convert.ToInt64(itemGroupCode), 0));
                        cmdSales = CreateCommand(QueryHelperForAccess.SaleAnalysisAllPartyGroup_ItemGroup(analysisCodes, tempCodes, materialcenterCode, isGroup));
                    }
                    else
                    {
                        cmdSales = CreateCommand(QueryHelperForAccess.SaleAnalysisPartyWise(analysisCodes, materialcenterCode, isGroup));
                    }

                    if (codes[0] > 0 && codes.Count == 1)
                    {
                        if (isGroup) saleAnalysis.MasterName = GetMasterName((Byte)MasterType.AccountGroup, codes[0]);
                        else saleAnalysis.MasterName = GetMasterName((Byte)MasterType.Accounts, codes[0]);
                    }
                }

                AddInParameter(cmdSales, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmdSales, "@endDate", OleDbType.DBDate, endDate);

                sales = new List<EDSSale>();

                using (rdrSales = ExecuteReader(cmdSales))
                {
                    sale = null;

                    if (saleAnalysisType == DSSalesAnalysis.Itemwise)
                    {
                        while (rdrSales.Read())
                        {
                            sale = new EDSSale();

                            // Several codes, a first code of zero, or a group selection reads one
                            // summary row per item. A single non-group item reads per-bill rows
                            // with date, party and bill number.
                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = GetValue<String>(rdrSales, "Item");
                                sale.Unit = GetValue<String>(rdrSales, "Unit");
                                sale.Quantity = GetValue<Double>(rdrSales, "SaleQty");
                                sale.Amount = GetValue<Double>(rdrSales, "SaleAmt");
                            }
                            else
                            {
                                sale.Date = GetValue<DateTime>(rdrSales, "Date");
                                sale.Name = GetValue<String>(rdrSales, "Party");
                                sale.BillNumber = GetValue<String>(rdrSales, "BillNumber");
                                sale.Unit = GetValue<String>(rdrSales, "Unit");
                                sale.Quantity = GetValue<Double>(rdrSales, "SaleQty");
                                // On a detail row with a negative quantity, the amount's sign is
                                // flipped. For example, a quantity of -2 with SaleAmt 500 gives an
                                // Amount of -500.
                                if (sale.Quantity < 0)
                                    sale.Amount = GetValue<Double>(rdrSales, "SaleAmt") * -1;
                                else
                                    sale.Amount = GetValue<Double>(rdrSales, "SaleAmt");
                            }

                            sales.Add(sale);
                        }
                    }
                    else
                    {
                        while (rdrSales.Read())
                        {
                            sale = new EDSSale();

                            if (codes[0] == 0 || codes.Count > 1 || isGroup)
                            {
                                sale.Name = GetValue<String>(rdrSales, "Name");

                                // With an item group filter, the query's SaleQty and SaleAmt are
                                // used directly. Otherwise SRQty and SRAmt are subtracted, so
                                // SaleQty 10 with SRQty 2 gives 8.
                                if (itemGroupCode > 0)
                                {
                                    sale.Quantity = GetValue<Double>(rdrSales, "SaleQty");
                                    sale.Amount = GetValue<Double>(rdrSales, "SaleAmt");
                                }
                                else
                                {
                                    sale.Quantity = GetValue<Double>(rdrSales, "SaleQty") - GetValue<Double>(rdrSales, "SRQty");
                                    sale.Amount = GetValue<Double>(rdrSales, "SaleAmt") - GetValue<Double>(rdrSales, "SRAmt");
                                }
                            }
                            else
                            {
                                sale.Date = GetValue<DateTime>(rdrSales, "Date");
                                sale.BillNumber = GetValue<String>(rdrSales, "BillNumber");
                                sale.Quantity = GetValue<Double>(rdrSales, "SaleQty");
                                // As in the item-wise detail rows, a negative quantity flips the
                                // amount's sign.
                                if (sale.Quantity < 0)
                                    sale.Amount = GetValue<Double>(rdrSales, "SaleAmt") * -1;
                                else
                                    sale.Amount = GetValue<Double>(rdrSales, "SaleAmt");
                            }
                            sales.Add(sale);
                        }
                    }

                    // Totals are summed over every row read, in either layout.
                    saleAnalysis.Sales = sales;
                    saleAnalysis.SalesCount = sales.Count;
                    saleAnalysis.TotalQuantity = sales.Sum(t => t.Quantity);
                    saleAnalysis.TotalAmount = sales.Sum(t => t.Amount);
                }

                #endregion
            }
            finally
            {
                DropCommand(cmdSales, true);
            }

            return saleAnalysis;
        }

        #endregion

        #endregion

        #region Auxiliary

        /// <summary>
        /// Returns null for a deactivated account. Otherwise it returns the absolute value of a
        /// negative Amount row from the receivable query, or 0 when no row is negative.
        /// </summary>
        public Double? GetPartyAmount(Int64 accountCode, Double? limit)
        {
            OleDbCommand cmdPDC = null;
            Double? partyAmount = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The connection is switched to the current financial year's file before this
                // check, because the lookup runs against that file.
                if (IsMasterDeActivated((Byte)MasterType.Accounts, accountCode)) return null;



                cmdPDC = CreateCommand(QueryHelperForAccess.GetReceivableAmount(accountCode));

                Double type1amt = 0.0;
                using (OleDbDataReader rdrPDC = ExecuteReader(cmdPDC))
                {
                    while (rdrPDC.Read())
                    {
                        type1amt = GetValue<Double>(rdrPDC, "Amount");
                        // Only negative amounts change the result, and when several rows are
                        // negative the last one read wins. For example, a single row of -120 gives
                        // 120, while a single row of 80 leaves 0.
                        if (type1amt < 0)
                            partyAmount = type1amt * -1;
                    }
                }
            }
            finally
            {
                DropCommand(cmdPDC, true);
            }

            return partyAmount;
        }

        #endregion
    }
}
