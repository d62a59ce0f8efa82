/*
 * Builds alert-report data from the SQL Server database of the current financial year: contacts,
 * items, item groups, stock status, bills receivable, account ledgers, post-dated cheques and
 * pending sale orders. Each public report first points the connection at that year's database with
 * SetConnectionString(GetDatabase(GetFinancialYear())). It then builds a command from
 * QueryHelperForSqlServer, binds any date or code parameters, and maps reader rows through
 * GetValue into entity objects before computing counts and totals. Each method that creates a
 * command releases it in a finally block through DropCommand. PDCReportGroupWise repeats PDCReport
 * once per account, and IsAccountMailExist builds on ListAccount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Win.Core.Utilities;


namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Returns the contacts for the given codes. Birthday and anniversary are read only when
        /// the account master defines optional fields with those names, and rows are kept or
        /// dropped by the email rules further down.
        /// </summary>
        public IList<EDSContact> ListContact(List<long> codes)
        {
            IList<EDSContact> contacts = new List<EDSContact>();
            SqlCommand command = null;
            // Both flags start true and are cleared when the field name lookup comes back blank,
            // so the reader is never asked for those columns in that case.
            Boolean hasBirthdayItem = true, hasAnniversaryItem = true;
            try
            {
                // The connection must point at the current year's database before the
                // optional-field lookups and the contact query run.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                EDSContact contact = null;

                String birthday = GetAccountMasterOptionalFieldName("Birthday"), anniversary = GetAccountMasterOptionalFieldName("Anniversary");

                if (String.IsNullOrWhiteSpace(birthday))
                    hasBirthdayItem = false;

                if (String.IsNullOrWhiteSpace(anniversary))
                    hasAnniversaryItem = false;

                // The field names found above go into the query builder, so the selected columns
                // follow the account master's optional-field setup.
                command = CreateCommand(QueryHelperForSqlServer.ListContact(codes, birthday, anniversary));
                using (SqlDataReader dr = ExecuteReader(command))
                    while (dr.Read())
                    {
                        contact = new EDSContact();

                        contact.CompanyName = Company.Name;

                        contact.Name = GetValue<String>(dr, "Name");
                        contact.Email = GetValue<String>(dr, "Email");
                        contact.Mobile = GetValue<String>(dr, "Mobile");
                        contact.Address = GetValue<String>(dr, "Address");
                        
                        // When the master defines no such field, Birthday stays unset on every
                        // contact.
                        if (hasBirthdayItem)
                            contact.Birthday = GetValue<String>(dr, "Birthday");
                        
                        if (hasAnniversaryItem)
                            contact.Anniversary = GetValue<String>(dr, "Anniversary");

                        // Keep rules: a blank email keeps the contact as is; a valid email keeps
                        // it unchanged; an invalid email keeps it only if a mobile exists, with
                        // the email blanked. For example, "abc" with mobile "98..." is kept with
                        // an empty email, while "abc" with no mobile is dropped.
                        if (!String.IsNullOrWhiteSpace(contact.Email))
                        {
                            if (RegexUtility.IsValidEmail(contact.Email))
                                contacts.Add(contact);
                            else
                            {
                                if (!String.IsNullOrWhiteSpace(contact.Mobile))
                                {
                                    contact.Email = String.Empty;
                                    contacts.Add(contact);
                                }
                            }
                        }
                        else
                            contacts.Add(contact);
                    }
            }
            finally
            {
                DropCommand(command);
            }

            return contacts;
        }

        /// <summary>
        /// Returns true only when every account from ListAccount has a non-blank email. An empty
        /// list gives true, and the loop stops at the first blank email.
        /// </summary>
        public Boolean IsAccountMailExist(Boolean byGroup, String codes)
        {
            Boolean result = true;

            IList<EDSAccountLite1> accounts = ListAccount(byGroup, codes);

            foreach (EDSAccountLite1 item in accounts)
            {
                if (String.IsNullOrWhiteSpace(item.Email))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Lists every item row as a light item with name and code, each tagged with the current
        /// company's name.
        /// </summary>
        public IList<EDSItemLite1> ListItem()
        {
            IList<EDSItemLite1> items = new List<EDSItemLite1>();
            SqlCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                EDSItemLite1 item = null;
                command = CreateCommand(QueryHelperForSqlServer.ListItems());
                using (SqlDataReader dr = ExecuteReader(command))
                    while (dr.Read())
                    {
                        item = new EDSItemLite1();

                        item.CompanyName = Company.Name;
                        item.Name = GetValue<String>(dr, "Name");
                        item.Code = GetValue<Int32>(dr, "Code");

                        items.Add(item);
                    }
            }
            finally
            {
                DropCommand(command);
            }

            return items;
        }

        /// <summary>
        /// Lists item groups the same way as ListItem: one entry per row with name, code and
        /// company name.
        /// </summary>
        public IList<EDSItemGroup> ListItemGroup()
        {
            IList<EDSItemGroup> itemGroups = new List<EDSItemGroup>();
            SqlCommand command = null;
            try
            {
                EDSItemGroup itemGroup = null;
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.ListItemGroups());
                using (SqlDataReader dr = ExecuteReader(command))
                    while (dr.Read())
                    {
                        itemGroup = new EDSItemGroup();
                        itemGroup.CompanyName = Company.Name;
                        itemGroup.Name = GetValue<String>(dr, "Name");
                        itemGroup.Code = GetValue<Int32>(dr, "Code");

                        itemGroups.Add(itemGroup);
                    }
            }
            finally
            {
                DropCommand(command);
            }

            return itemGroups;
        }

        /// <summary>
        /// Builds the stock status for the given item or group codes. A material center code of 0
        /// means all godowns and is labelled "ALL"; any other code is looked up as a material
        /// center name.
        /// </summary>
        public EDSStockStatus StockStatusReport(String codes, Int64 materialCenterCode, Byte stockQuantity, Double? limit, Boolean isGroup)
        {
            SqlCommand command = null;
            EDSStockStatus stockStatus = null;
            IList<EDSStock> stocks = null;
            EDSStock stock;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                stockStatus = new EDSStockStatus();
                stocks = new List<EDSStock>();

                stockStatus.CompanyName = Company.Name;
                stockStatus.GodownName = materialCenterCode == 0 ? "ALL" : GetMasterName((Byte)MasterType.MaterialCenter, materialCenterCode);
                stockStatus.StatusDate = DateTime.Now;

                command = CreateCommand(QueryHelperForSqlServer.StockStatusReport(codes, materialCenterCode, stockQuantity, limit, isGroup));
                // DateTime.Now is read again here, so StatusDate and the @statusDate parameter can
                // differ by the time between the two calls.
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now);

                using (SqlDataReader dr = ExecuteReader(command))
                {
                    while (dr.Read())
                    {
                        stock = new EDSStock();

                        stock.ItemCode = GetValue<Int32>(dr, "ItemCode");
                        stock.ItemName = GetValue<String>(dr, "ItemName");
                        stock.UnitName = GetValue<String>(dr, "UnitName");
                        stock.GroupName = GetValue<String>(dr, "GroupName");
                        stock.ClosingStock = GetValue<Double>(dr, "ClosingStock");

                        stocks.Add(stock);
                    }

                    stockStatus.Stocks = stocks;
                    stockStatus.ItemCount = stocks.Count;
                    // The item count and total are taken over the rows as returned; with no rows
                    // both are zero.
                    stockStatus.TotalQuantity = stocks.Sum(t => t.ClosingStock);
                }
            }
            finally
            {
                DropCommand(command);
            }

            return stockStatus;
        }

        /// <summary>
        /// Builds the receivable bills of one account from the start of the financial year up to
        /// now. It returns null when the account is deactivated, or when a limit is given and the
        /// absolute pending total is below it.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReport(Int64 accountCode, Double? limit, Int32 dayAfter, Int32 dayInterval)
        {
            SqlCommand command = null;
            EDSBillsReceivable1 billsReceivable = null;
            Double ledgerBalance = 0;

            // The start date is computed before the connection string is set, from the same
            // financial year used for the database.
            DateTime financialYearBeginingDate = GetFinancialYearStartDate(GetFinancialYear());

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Returning inside the try still runs the finally block, which then passes a null
                // command to DropCommand.
                if (IsMasterDeActivated((Byte)MasterType.Account, accountCode))
                    return null;

                billsReceivable = new EDSBillsReceivable1();

                billsReceivable.CompanyName = Company.Name;
                billsReceivable.AccountName = GetMasterName((Byte)MasterType.Account, accountCode);
                billsReceivable.AccountPrintName = GetMasterPrintName((Byte)MasterType.Account, accountCode);
                billsReceivable.FromDate = financialYearBeginingDate;
                billsReceivable.ToDate = DateTime.Now;

                // The ledger closing balance is fetched before the bills query and is used later
                // for both balance figures.
                ledgerBalance = GetAccountClosingBalance(accountCode);
                command = CreateCommand(QueryHelperForSqlServer.BillsReceivableReport());
                AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                AddInParameter(command, "@startDate", SqlDbType.DateTime, financialYearBeginingDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now);

                using (SqlDataReader dr = ExecuteReader(command))
                {
                    IList<EDSBill> bills1 = new List<EDSBill>();

                    while (dr.Read())
                    {
                        EDSBill bill = new EDSBill();

                        bill.Date = GetValue<DateTime>(dr, "Date");
                        bill.Type = GetValue<Int16>(dr, "Type");
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = GetValue<String>(dr, "Number");
                        bill.TotalAmount = GetValue<Double>(dr, "TotalAmount");
                        bill.PendingAmount = GetValue<Double>(dr, "PendingAmount");
                        bill.DueDate = GetValue<DateTime>(dr, "DueDate");
                        bill.ReferenceNumber = GetValue<String>(dr, "RefNo");
                        bill.ExceededDays = GetValue<Int32>(dr, "ExceededDay");
                        bill.ContactNumber = GetValue<String>(dr, "ContactNumber");

                        // Reminder filter. When dayAfter is 0, a bill is kept if it is exactly at
                        // 0 exceeded days or its days divide evenly by dayInterval + 1. With
                        // dayInterval 6, that keeps bills at 0, 7, 14 and so on.
                        if (dayAfter == 0)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                                bills1.Add(bill);
                        }
                        else if (bill.ExceededDays >= dayAfter)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                                bills1.Add(bill);
                        }
                    }

                    billsReceivable.Bills = bills1;
                    billsReceivable.BillCount = bills1.Count;
                    // Only negative amounts are summed here; positives count as zero. Amounts
                    // -100, 50 and -30 give a total of -130.
                    billsReceivable.TotalAmount = bills1.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                    billsReceivable.PendingAmount = bills1.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);

                    // The limit is compared with the absolute pending total. A pending total of
                    // -130 with a limit of 200 gives 130 < 200, so the whole report becomes null.
                    if (limit.HasValue)
                    {
                        Double tempAmt = billsReceivable.PendingAmount;
                        tempAmt = tempAmt >= 0 ? tempAmt : tempAmt * -1;

                        if (tempAmt < limit.GetValueOrDefault() && limit.HasValue)
                            return null;
                    }

                    billsReceivable.LedgerBalance = ledgerBalance;
                    // AccountBalance is the ledger closing balance minus the account's total
                    // pending amount from GetTotalPendingAmount.
                    billsReceivable.AccountBalance = ledgerBalance - GetTotalPendingAmount(accountCode);
                }
            }
            finally
            {
                DropCommand(command);
            }

            return billsReceivable;
        }

        /// <summary>
        /// Group version of the receivables report. It gathers the group's account codes through
        /// GetAllAccountCode(groupCode, 0) and runs one query over all of them. Unlike the
        /// single-account version, it does no deactivation check and takes its start date from
        /// GetBeginningYear.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReportGroupWise(Int64 groupCode, Double? limit, Int32 dayAfter, Int32 dayInterval)
        {
            SqlCommand command = null;
            IList<EDSBill> result = null;
            EDSBillsReceivable1 billsReceivables = null;

            DateTime financeBeginningYear = GetBeginningYear();

            try
            {
                result = new List<EDSBill>();
                billsReceivables = new EDSBillsReceivable1();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                billsReceivables.CompanyName = Company.Name;
                billsReceivables.AccountName = GetMasterName((Byte)MasterType.AccountGroup, groupCode);
                billsReceivables.AccountPrintName = GetMasterPrintName((Byte)MasterType.AccountGroup, groupCode);
                billsReceivables.FromDate = financeBeginningYear;
                billsReceivables.ToDate = DateTime.Now;

                IList<Int64> accountCodes = GetAllAccountCode(groupCode, 0);

                command = CreateCommand(QueryHelperForSqlServer.BillsReceivableReport(accountCodes));
                AddInParameter(command, "@startDate", SqlDbType.DateTime, financeBeginningYear);
                // The end and status dates are set two years past now, so the query window reaches
                // well beyond today.
                AddInParameter(command, "@endDate", SqlDbType.DateTime, DateTime.Now.AddYears(2));
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now.AddYears(2));

                using (SqlDataReader dr = ExecuteReader(command))
                    while (dr.Read())
                    {
                        EDSBill bill = new EDSBill();

                        bill.Account = GetValue<String>(dr, "Account");
                        bill.Date = GetValue<DateTime>(dr, "Date");
                        bill.Type = GetValue<Int16>(dr, "Type");
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = GetValue<String>(dr, "Number");
                        bill.TotalAmount = GetValue<Double>(dr, "TotalAmount");
                        // The pending amount is rounded to two decimals by formatting with "0.00"
                        // and parsing back: 10.456 becomes 10.46, and 0.004 becomes 0, which the
                        // filter below then removes.
                        bill.PendingAmount = Double.Parse(String.Format("{0:0.00}", GetValue<Double>(dr, "PendingAmount")));
                        bill.DueDate = GetValue<DateTime>(dr, "DueDate");
                        bill.ReferenceNumber = GetValue<String>(dr, "RefNo");
                        bill.ExceededDays = GetValue<Int32>(dr, "ExceededDay");
                        bill.ContactNumber = GetValue<String>(dr, "ContactNumber");

                        // Same reminder filter as the single-account report: exact match on
                        // dayAfter, or a multiple of dayInterval + 1, with bills before dayAfter
                        // skipped when dayAfter is above 0.
                        if (dayAfter == 0)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                                result.Add(bill);
                        }
                        else if (bill.ExceededDays >= dayAfter)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                                result.Add(bill);
                        }
                    }

                // Bills whose rounded pending amount is exactly zero are dropped before counts and
                // totals are taken.
                result = result.Where(t => t.PendingAmount != 0).ToList();

                billsReceivables.Bills = result;
                billsReceivables.BillCount = result.Count;
                billsReceivables.TotalAmount = result.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                // Unlike the single-account report, the pending total here is the net of positive
                // and negative amounts. Pending amounts of 100 and -30 give 70, while TotalAmount
                // still sums only the negatives.
                billsReceivables.PendingAmount = result.Sum(t => t.PendingAmount > 0 ? t.PendingAmount : 0) + result.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);

                // The limit test uses the absolute net pending, so a net of -70 with a limit of 50
                // keeps the report, and a limit of 80 returns null.
                if (limit.HasValue)
                {
                    Double tempAmt = billsReceivables.PendingAmount;
                    tempAmt = tempAmt >= 0 ? tempAmt : tempAmt * -1;

                    if (tempAmt < limit.GetValueOrDefault() && limit.HasValue)
                        return null;
                }
            }
            finally
            {
                DropCommand(command);
            }

            return billsReceivables;
        }

        /// <summary>
        /// Builds one account's ledger from the start of the financial year to now with running
        /// balances. It returns null for a deactivated account, or when a limit is given and the
        /// absolute closing balance is below it.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(Int64 accountCode, Double? limit)
        {
            SqlCommand command = null;
            EDSAccountLedger accountLedger = null;
            Double accountBalance = 0;

            DateTime financeBeginningYear = GetFinancialYearStartDate(GetFinancialYear());

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (IsMasterDeActivated((Byte)MasterType.Account, accountCode))
                    return null;

                accountLedger = new EDSAccountLedger();

                accountLedger.CompanyName = Company.Name;
                accountLedger.AccountName = GetMasterName((Byte)MasterType.Account, accountCode);
                accountLedger.AccountPrintName = GetMasterPrintName((Byte)MasterType.Account, accountCode);
                // The opening balance is the account's closing balance as of the day before the
                // financial year starts, so the running balances continue from it.
                accountLedger.OpeningBalance = GetAccountClosingBalanceMain(accountCode, financeBeginningYear.AddDays(-1));
                accountLedger.FromDate = financeBeginningYear;
                accountLedger.ToDate = DateTime.Now;

                command = CreateCommand(QueryHelperForSqlServer.AccountLedgerReportForAlert());
                AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                AddInParameter(command, "@startDate", SqlDbType.DateTime, accountLedger.FromDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, accountLedger.ToDate);

                using (SqlDataReader dr = ExecuteReader(command))
                {
                    IList<EDSTransaction> transactions = new List<EDSTransaction>();

                    while (dr.Read())
                    {
                        EDSTransaction transaction = new EDSTransaction();

                        transaction.Date = GetValue<DateTime>(dr, "Date");
                        transaction.Type = GetValue<Int16>(dr, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = GetValue<String>(dr, "Number");
                        transaction.AccountName = GetValue<String>(dr, "Account");
                        transaction.Amount = GetValue<Double>(dr, "Amount");
                        // accountBalance accumulates signed amounts across rows, so each balance
                        // is opening plus everything so far. Opening 500 with amounts -200 and +50
                        // gives balances 300 and 350, and a closing balance of 350.
                        accountBalance += transaction.Amount;
                        transaction.Balance = accountLedger.OpeningBalance + accountBalance;
                       
                        transaction.Desc = GetValue<String>(dr, "Narration");
                        // A blank narration falls back to the short narration column.
                        if (String.IsNullOrWhiteSpace(transaction.Desc))
                            transaction.Desc = GetValue<String>(dr, "ShortNarr");

                        transactions.Add(transaction);
                    }

                    accountLedger.Transactions = transactions;
                    accountLedger.TransactionCount = transactions.Count;
                    // Negative amounts are totalled as debits and positive ones as credits, so
                    // TotalDebit is zero or negative.
                    accountLedger.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                    accountLedger.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    accountLedger.ClosingBalance = accountLedger.OpeningBalance + accountBalance;
                    // Checked after the ledger is fully built, so a null return discards the
                    // gathered transactions.
                    if (limit.HasValue)
                    {
                        Double tempAmt = accountLedger.ClosingBalance;
                        tempAmt = tempAmt >= 0 ? tempAmt : tempAmt * -1;

                        if (tempAmt < limit.GetValueOrDefault() && limit.HasValue)
                            return null;
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return accountLedger;
        }

        public IList<EDSPDC> PDCReport(Int64 accountCode, Double? limit, Int32 dayBefore)
        {
            SqlCommand command = null;
            IList<EDSPDC> pdcs = null;
            EDSPDC pdc = null;

            try
            {
                pdcs = new List<EDSPDC>();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.PDCReport(accountCode, limit));
                AddInParameter(command, "@Date", SqlDbType.DateTime, DateTime.Now.Date.AddDays(dayBefore));

                using (SqlDataReader dr = ExecuteReader(command))
                {
                    while (dr.Read())
                    {
                        pdc = new EDSPDC();
                        pdc.Date = GetValue<DateTime>(dr, "Date");
                        pdc.Narration = GetValue<String>(dr, "Narration");
                        // A blank narration falls back to the short narration column, as in the
                        // ledger report.
                        if (String.IsNullOrWhiteSpace(pdc.Narration))
                            pdc.Narration = GetValue<String>(dr, "ShortNarr");
                        pdc.Amount = GetValue<Double>(dr, "Amount");
                        // Entries here carry only date, narration and amount; the group version
                        // fills in account, company and group names.
                        pdcs.Add(pdc);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return pdcs;
        }

        /// <summary>
        /// Collects post-dated cheques for every account in a group by calling PDCReport per
        /// account code. It tags each entry with that account's name, the company and the group
        /// name, keeping the order of the account codes.
        /// </summary>
        public IList<EDSPDC> PDCReportGroupWise(Int64 groupCode, Double? limit, Int32 dayBefore)
        {
            SqlCommand command = null;
            IList<EDSPDC> pdcs = null;

            try
            {
                pdcs = new List<EDSPDC>();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Account and group names are looked up here once per report, and account names
                // once per account, before PDCReport resets the connection string to the same
                // year's database.
                IList<Int64> accountCodes = GetAllAccountCode(groupCode, 0);
                String groupName = GetMasterName((Byte)MasterType.AccountGroup, groupCode);

                foreach (Int64 acCode in accountCodes)
                {
                    String accountName = GetMasterName((Byte)MasterType.Account, acCode);
                    // PDCReport always returns a list, possibly empty, so the Count check below
                    // never meets null.
                    IList<EDSPDC> tempPDCs = PDCReport(acCode, limit, dayBefore);
                    if (tempPDCs.Count > 0)
                    {
                        for (int i = 0; i < tempPDCs.Count; i++)
                        {
                            tempPDCs[i].AccountName = accountName;
                            tempPDCs[i].Company = Company.Name;
                            tempPDCs[i].GroupName = groupName;
                            pdcs.Add(tempPDCs[i]);
                        }
                    }
                }
            }
            finally
            {
                // This method never assigns command, so DropCommand receives null here.
                DropCommand(command);
            }

            return pdcs;
        }

        /// <summary>
        /// Lists sale orders still pending from the first day of the previous month up to now, in
        /// main units, with an optional minimum pending amount per order.
        /// </summary>
        public EDSPendingSaleOrders PendingSaleOrdersReport(Double? limit)
        {
            SqlCommand command = null;
            EDSPendingSaleOrders pendingSlaeOrders = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                pendingSlaeOrders = new EDSPendingSaleOrders();
                // AddMonths handles the year boundary: on 15 March the start is 1 February, and in
                // January it is 1 December of the previous year.
                DateTime previousMonth = DateTime.Now.AddMonths(-1);
                DateTime startDate = new DateTime(previousMonth.Year, previousMonth.Month, 1);

                pendingSlaeOrders.CompanyName = Company.Name;
                pendingSlaeOrders.FromDate = startDate;
                pendingSlaeOrders.ToDate = DateTime.Now;
                pendingSlaeOrders.StatusDate = DateTime.Now;
                pendingSlaeOrders.OrderStatus = DSOrderStatus.Pending;

                command = CreateCommand(QueryHelperForSqlServer.PendingSaleOrdersForAllAccountReport(DSOrderStatus.Pending, DSUnitType.Main));
                AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now);

                using (SqlDataReader dr = ExecuteReader(command))
                {
                    IList<EDSOrder> orders = new List<EDSOrder>();

                    while (dr.Read())
                    {
                        EDSOrder order = new EDSOrder();

                        order.AccountName = GetValue<String>(dr, "AccountName");
                        order.AccountCode = GetValue<Int32>(dr, "AccountCode");
                        order.PendingQuantity = GetValue<Double>(dr, "PendingQuantity");
                        order.PendingAmount = GetValue<Double>(dr, "PendingAmount");
                        // Price is the pending amount divided by the pending quantity. With a zero
                        // quantity, double division gives Infinity or NaN instead of throwing.
                        order.Price = order.PendingAmount / order.PendingQuantity;

                        orders.Add(order);
                    }

                    // Unlike the other reports, the limit filters individual orders rather than
                    // nulling the report, and the comparison is strict, so an order exactly at the
                    // limit is dropped.
                    if (limit.HasValue)
                        orders = orders.Where(alm => alm.PendingAmount > limit.GetValueOrDefault()).ToList();

                    pendingSlaeOrders.Orders = orders;
                    pendingSlaeOrders.OrderCount = orders.Count;
                    // Totals are taken after the limit filter, so they cover only the orders kept.
                    pendingSlaeOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                    pendingSlaeOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                }
            }
            finally
            {
                DropCommand(command);
            }

            return pendingSlaeOrders;
        }
    }
}
