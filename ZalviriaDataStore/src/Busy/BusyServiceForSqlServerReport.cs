/*
 * Builds report objects for a company's books from its SQL Server databases: bills receivable and
 * payable, amounts payable and receivable by account group, the account ledger, the day book,
 * purchase and sale registers, dashboard summaries, and per-item tax and discount lookups. Most
 * methods follow the same path: point the shared connection at the database for the current
 * financial year, fill the report header from Company and GetMasterName, build SQL through
 * QueryHelperForSqlServer, bind date parameters, map each reader row into an entity, then derive
 * counts and signed totals with LINQ. The account ledger instead walks year by year across several
 * databases and carries a running balance between them. Every command is released through
 * DropCommand in a finally block.
 */
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Win.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Returns receivable bills for one account within the date range and status, plus a header
        /// and totals. Each bill keeps its signed amounts as read, and only negative amounts count
        /// towards the report totals.
        /// </summary>
        public EDSBillsReceivable BillsReceivableReport(long accountCode, DateTime startDate, DateTime endDate, DateTime statusDate, DSBillStatus billStatus)
        {
            SqlCommand command = null;
            EDSBillsReceivable billsReceivable = null;

            try
            {
                // The connection string is shared instance state, so it must be set to the current
                // financial year's database before GetMasterName or CreateCommand run against it.
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                billsReceivable = new EDSBillsReceivable();
                billsReceivable.CompanyName = this.Company.Name;
                billsReceivable.CompanyPrintName = this.Company.Print;
                billsReceivable.AccountName = this.GetMasterName(2, accountCode);
                billsReceivable.FromDate = startDate;
                billsReceivable.ToDate = endDate;
                billsReceivable.StatusDate = statusDate;
                billsReceivable.BillStatus = billStatus;

                // accountCode and billStatus shape the query text through the helper, while the
                // three dates are bound below as DateTime parameters named @startDate, @endDate
                // and @statusDate.
                string query = QueryHelperForSqlServer.BillsReceivableReport(accountCode, billStatus);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                this.AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                this.AddInParameter(command, "@statusDate", System.Data.SqlDbType.DateTime, statusDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSBill> bills = new List<EDSBill>();
                    while (reader.Read())
                    {
                        EDSBill bill = new EDSBill();
                        bill.Date = this.GetValue<DateTime>(reader, "Date");
                        bill.Type = this.GetValue<short>(reader, "Type");
                        bill.Code = this.GetValue<int>(reader, "Code");
                        // TypeName is not read from the row; it comes from the numeric Type
                        // through BusyUtility.GetVoucherName.
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = this.GetValue<string>(reader, "Number");
                        bill.TotalAmount = this.GetValue<double>(reader, "TotalAmount");
                        bill.PendingAmount = this.GetValue<double>(reader, "PendingAmount");
                        bill.ReferenceCode = this.GetValue<int>(reader, "RefCode");
                        bill.DueDate = this.GetValue<DateTime>(reader, "DueDate");
                        bill.ReferenceNumber = this.GetValue<string>(reader, "RefNo");
                        bill.ExceededDays = this.GetValue<int>(reader, "ExceededDay");
                        bill.ContactNumber = this.GetValue<string>(reader, "ContactNumber");

                        bills.Add(bill);
                    }

                    billsReceivable.Bills = bills;
                    // BillCount counts every row, while both totals keep only negative values. For
                    // example, bills with TotalAmount -500, 200 and -300 give BillCount 3 and
                    // TotalAmount -800. The result stays negative.
                    billsReceivable.BillCount = bills.Count;
                    billsReceivable.TotalAmount = bills.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                    billsReceivable.PendingAmount = bills.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);
                }
            }
            finally
            {
                // This runs on success and on failure. If an exception is thrown before
                // CreateCommand, command is still null when it reaches DropCommand.
                this.DropCommand(command, true);
            }

            return billsReceivable;
        }

        /// <summary>
        /// Mirrors BillsReceivableReport with its own query, but the totals keep only positive
        /// amounts. Bills with TotalAmount -500, 200 and -300 give BillCount 3 and TotalAmount 200.
        /// </summary>
        public EDSBillsPayable BillsPayableReport(long accountCode, DateTime startDate, DateTime endDate, DateTime statusDate, DSBillStatus billStatus)
        {
            SqlCommand command = null;
            EDSBillsPayable billsPayable = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                billsPayable = new EDSBillsPayable();
                billsPayable.CompanyName = this.Company.Name;
                billsPayable.CompanyPrintName = this.Company.Print;
                billsPayable.AccountName = this.GetMasterName(2, accountCode);
                billsPayable.FromDate = startDate;
                billsPayable.ToDate = endDate;
                billsPayable.StatusDate = statusDate;
                billsPayable.BillStatus = billStatus;

                string query = QueryHelperForSqlServer.BillsPayableReport(accountCode, billStatus);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                this.AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                this.AddInParameter(command, "@statusDate", System.Data.SqlDbType.DateTime, statusDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSBill> bills = new List<EDSBill>();
                    while (reader.Read())
                    {
                        EDSBill bill = new EDSBill();
                        bill.Date = this.GetValue<DateTime>(reader, "Date");
                        bill.Type = this.GetValue<short>(reader, "Type");
                        bill.Code = this.GetValue<int>(reader, "Code");
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = this.GetValue<string>(reader, "Number");
                        bill.TotalAmount = this.GetValue<double>(reader, "TotalAmount");
                        bill.PendingAmount = this.GetValue<double>(reader, "PendingAmount");
                        bill.DueDate = this.GetValue<DateTime>(reader, "DueDate");
                        bill.ReferenceCode = this.GetValue<int>(reader, "RefCode");
                        bill.ReferenceNumber = this.GetValue<string>(reader, "RefNo");
                        bill.ExceededDays = this.GetValue<int>(reader, "ExceededDay");
                        bill.ContactNumber = this.GetValue<string>(reader, "ContactNumber");

                        bills.Add(bill);
                    }

                    billsPayable.Bills = bills;
                    billsPayable.BillCount = bills.Count;
                    // Only values above zero are summed, so a receivable-side negative bill in the
                    // list adds nothing to either total.
                    billsPayable.TotalAmount = bills.Sum(t => t.TotalAmount > 0 ? t.TotalAmount : 0);
                    billsPayable.PendingAmount = bills.Sum(t => t.PendingAmount > 0 ? t.PendingAmount : 0);
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return billsPayable;
        }

        /// <summary>
        /// Lists each account's payable amount as of reportDate, optionally limited to one account
        /// group and its child groups, and totals them.
        /// </summary>
        public EDSAmountPayable AmountPayableReport(long groupCode, DateTime reportDate)
        {
            SqlCommand command = null;
            EDSAmountPayable amountPayable = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                amountPayable = new EDSAmountPayable();
                amountPayable.CompanyName = this.Company.Name;
                amountPayable.CompanyPrintName = this.Company.Print;
                amountPayable.ReportDate = reportDate;

                List<long> groups = new List<long>();
                // A groupCode of zero leaves groups empty and AccountGroupName unset. Any other
                // code fetches the group's name and replaces the list with the result of
                // GetChildGroups(groupCode, 1).
                if (groupCode != 0)
                {
                    amountPayable.AccountGroupName = this.GetMasterName(1, groupCode);
                    groups = GetChildGroups(groupCode, 1);
                }

                amountPayable.ReportDate = reportDate;

                // The group list is passed to the query builder to shape the SQL. Only reportDate
                // is bound as a parameter.
                string query = QueryHelperForSqlServer.AmountPayableReport(groups);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@reportDate", System.Data.SqlDbType.DateTime, reportDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSAmount1> amounts = new List<EDSAmount1>();
                    while (reader.Read())
                    {
                        EDSAmount1 amount = new EDSAmount1();
                        amount.Code = this.GetValue<long>(reader, "Code");
                        amount.AccountName = this.GetValue<string>(reader, "Name");
                        amount.MobileNo = this.GetValue<string>(reader, "Mobile");
                        // The sign is dropped here, so each Amount is zero or positive. A row of
                        // -120 becomes 120.
                        amount.Amount = Math.Abs(this.GetValue<double>(reader, "Amount"));

                        amounts.Add(amount);
                    }

                    amountPayable.Amounts = amounts;
                    // Because every Amount is already non-negative, the filter only skips zeros,
                    // and the total equals the plain sum. For example, rows of -120 and 80 give
                    // amounts 120 and 80 and a TotalAmount of 200.
                    amountPayable.TotalAmount = amounts.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return amountPayable;
        }

        /// <summary>
        /// Same flow as AmountPayableReport, but with the receivable query: optional group filter
        /// by child groups, amounts stored as absolute values, and a total over all rows.
        /// </summary>
        public EDSAmountReceivable AmountReceivableReport(long groupCode, DateTime reportDate)
        {
            SqlCommand command = null;
            EDSAmountReceivable amountReceivable = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                amountReceivable = new EDSAmountReceivable();
                amountReceivable.CompanyName = this.Company.Name;
                amountReceivable.CompanyPrintName = this.Company.Print;
                amountReceivable.ReportDate = reportDate;

                List<long> groups = new List<long>();
                if (groupCode != 0)
                {
                    amountReceivable.AccountGroupName = this.GetMasterName(1, groupCode);
                    groups = GetChildGroups(groupCode, 1);
                }

                string query = QueryHelperForSqlServer.AmountReceivableReport(groups);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@reportDate", System.Data.SqlDbType.DateTime, reportDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSAmount1> amounts = new List<EDSAmount1>();
                    while (reader.Read())
                    {
                        EDSAmount1 amount = new EDSAmount1();
                        amount.Code = this.GetValue<long>(reader, "Code");
                        amount.AccountName = this.GetValue<string>(reader, "Name");
                        amount.MobileNo = this.GetValue<string>(reader, "Mobile");
                        // Absolute value, as in the payable report, so the total below is a sum of
                        // non-negative amounts.
                        amount.Amount = Math.Abs(this.GetValue<double>(reader, "Amount"));

                        amounts.Add(amount);
                    }

                    amountReceivable.Amounts = amounts;
                    amountReceivable.TotalAmount = amounts.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return amountReceivable;
        }

        /// <summary>
        /// Builds one account's ledger from startDate to endDate, which may span several yearly
        /// databases. It queries each existing year's database in turn and appends its rows to one
        /// list, carrying the running balance across years. It returns the header, all
        /// transactions, debit and credit totals, and the closing balance.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(long accountCode, DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSAccountLedger accountLedger = null;
            IList<EDSTransaction> transactions = null;

            short year = (short)startDate.Year;
            double closingBalance = 0;
            bool done = false;

            try
            {
                accountLedger = new EDSAccountLedger();
                transactions = new List<EDSTransaction>();

                // The loop starts at the fiscal year that GetFiscalYear reports for startDate,
                // replacing the calendar year set above.
                year = this.GetFiscalYear(startDate);

                do
                {
                    // The connection is reset before IsDatabaseExists is called, so that check is
                    // made against a connection string built from null rather than a year
                    // database.
                    this.SetConnectionString(null);

                    // A year with no database is skipped. In a do-while, continue still evaluates
                    // the loop condition, so the year increment here is what moves the loop on.
                    if (!this.IsDatabaseExists(this.GetDatabase(year)))
                    {
                        ++year; continue;
                    }

                    this.SetConnectionString(this.GetDatabase(year));

                    // The header and opening balance are filled only from the first year whose
                    // database exists. Later years only add transactions.
                    if (!done)
                    {
                        accountLedger.CompanyName = this.Company.Name;
                        accountLedger.CompanyPrintName = this.Company.Print;
                        accountLedger.AccountName = this.GetMasterName(2, accountCode);
                        accountLedger.FromDate = startDate;
                        accountLedger.ToDate = endDate;

                        // The opening balance is the account's closing balance on the day before
                        // startDate. For a startDate of 1 April, that is the balance as at 31
                        // March.
                        accountLedger.OpeningBalance = this.GetAccountClosingBalanceMain(accountCode, startDate.AddDays(-1));

                        done = true;
                    }

                    string query = QueryHelperForSqlServer.AccountLedgerReport(accountCode);

                    // A new command is created for each year, with the same query and the same
                    // account and date parameters, so each year's database is filtered by the full
                    // requested range.
                    command = this.CreateCommand(query);
                    this.AddInParameter(command, "@accountCode", System.Data.SqlDbType.Int, accountCode);
                    this.AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                    this.AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);

                    using (SqlDataReader reader = this.ExecuteReader(command))
                    {
                        while (reader.Read())
                        {
                            EDSTransaction transaction = new EDSTransaction();
                            transaction.Date = this.GetValue<DateTime>(reader, "Date");
                            transaction.Type = this.GetValue<short>(reader, "Type");
                            transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                            transaction.Number = this.GetValue<string>(reader, "Number");
                            transaction.Code = this.GetValue<int>(reader, "Code");
                            transaction.Amount = this.GetValue<double>(reader, "Amount");

                            // closingBalance holds the sum of movements so far across all years,
                            // and each row's Balance is the opening balance plus that sum. For
                            // example, opening 1000 with amounts -200 then 50 gives balances 800
                            // and 850.
                            closingBalance += transaction.Amount;
                            transaction.Balance = accountLedger.OpeningBalance + closingBalance;

                            transaction.Desc = this.GetValue<string>(reader, "Narration");

                            transactions.Add(transaction);
                        }
                    }

                    // The loop ends once year reaches endDate.Year + 1, so the last year queried
                    // is the calendar year of endDate.
                    ++year;
                } while (year != endDate.Year + 1);

                accountLedger.Transactions = transactions;
                accountLedger.TransactionCount = transactions.Count;
                // Negative amounts count as debits and positive amounts as credits. TotalDebit is
                // therefore zero or negative, for example -200 from the rows above, while
                // TotalCredit is 50.
                accountLedger.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                accountLedger.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);

                // Opening plus the summed movements equals the Balance of the last transaction, or
                // the opening balance when no rows were read.
                accountLedger.ClosingBalance = accountLedger.OpeningBalance + closingBalance;
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return accountLedger;
        }

        /// <summary>
        /// Lists all transactions between the two dates in the current financial year's database,
        /// with account names, and derives counts and debit and credit totals.
        /// </summary>
        public EDSDayBook DayBookReport(DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSDayBook dayBook = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                dayBook = new EDSDayBook();
                dayBook.CompanyName = this.Company.Name;
                dayBook.CompanyPrintName = this.Company.Print;
                dayBook.FromDate = startDate;
                dayBook.ToDate = endDate;

                string query = QueryHelperForSqlServer.DayBookReport();

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                this.AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSTransaction> transactions = new List<EDSTransaction>();
                    while (reader.Read())
                    {
                        EDSTransaction transaction = new EDSTransaction();
                        transaction.Code = this.GetValue<int>(reader, "Code");
                        transaction.Date = this.GetValue<DateTime>(reader, "Date");
                        transaction.Type = this.GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = this.GetValue<string>(reader, "Number");
                        transaction.AccountCode = this.GetValue<int>(reader, "AccountCode");
                        transaction.AccountName = this.GetValue<string>(reader, "AccountName");
                        transaction.Amount = this.GetValue<double>(reader, "Amount");
                        transaction.Desc = this.GetValue<string>(reader, "Narration");

                        transactions.Add(transaction);
                    }

                    dayBook.Transactions = transactions;
                    dayBook.TransactionCount = transactions.Count;
                    // Same sign convention as the ledger: negatives sum into TotalDebit, positives
                    // into TotalCredit. Amounts of -300, 100 and 250 give -300 and 350.
                    dayBook.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                    dayBook.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return dayBook;
        }

        /// <summary>
        /// Purchase register for the date range, filtered by account and purchase type. The names
        /// of both filters are looked up for the header.
        /// </summary>
        public EDSPurchaseRegister PurchaseRegisterReport(long accountCode, long purchaseTypeCode, DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSPurchaseRegister purchaseRegister = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                purchaseRegister = new EDSPurchaseRegister();
                purchaseRegister.CompanyName = this.Company.Name;
                purchaseRegister.CompanyPrintName = this.Company.Print;
                purchaseRegister.AccountName = this.GetMasterName(2, accountCode, true);
                purchaseRegister.PurchaseTypeName = this.GetMasterName(13, purchaseTypeCode, true);
                purchaseRegister.FromDate = startDate;
                purchaseRegister.ToDate = endDate;

                // The account and purchase-type filters go into the query text, and only the two
                // dates are bound as parameters.
                string query = QueryHelperForSqlServer.PurchaseRegisterReport(accountCode, purchaseTypeCode);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                this.AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSTransaction2> transactions = new List<EDSTransaction2>();
                    while (reader.Read())
                    {
                        EDSTransaction2 transaction = new EDSTransaction2();
                        transaction.Code = this.GetValue<int>(reader, "Code");
                        transaction.Date = this.GetValue<DateTime>(reader, "Date");
                        transaction.Type = this.GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = this.GetValue<string>(reader, "Number");
                        transaction.AccountCode = this.GetValue<int>(reader, "AccountCode");
                        transaction.AccountName = this.GetValue<string>(reader, "AccountName");
                        transaction.Amount = this.GetValue<double>(reader, "Amount");
                        transaction.PurchaseAmount = this.GetValue<double>(reader, "PurchaseAmount");
                        transaction.PurchaseTypeCode = this.GetValue<int>(reader, "PurchaseTypeCode");
                        transaction.PurchaseTypeName = this.GetValue<string>(reader, "PurchaseTypeName");

                        transactions.Add(transaction);
                    }

                    purchaseRegister.Transactions = transactions;
                    purchaseRegister.TransactionCount = transactions.Count;
                    // Both totals keep only positive values, so rows with negative Amount or
                    // PurchaseAmount still appear in Transactions and TransactionCount but add
                    // nothing to the totals.
                    purchaseRegister.TotalAmount = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    purchaseRegister.TotalPurchaseAmount = transactions.Sum(t => t.PurchaseAmount > 0 ? t.PurchaseAmount : 0);
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return purchaseRegister;
        }

        /// <summary>
        /// Sale register for the date range, filtered by account, series and sale type. Only the
        /// account and sale-type names are looked up for the header. seriesCode is used only to
        /// build the query.
        /// </summary>
        public EDSSaleRegister SaleRegisterReport(long accountCode, long seriesCode, long saleTypeCode, DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSSaleRegister saleRegister = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                saleRegister = new EDSSaleRegister();
                saleRegister.CompanyName = this.Company.Name;
                saleRegister.CompanyPrintName = this.Company.Print;
                saleRegister.AccountName = this.GetMasterName(2, accountCode, true);
                saleRegister.SaleTypeName = this.GetMasterName(13, saleTypeCode, true);
                saleRegister.FromDate = startDate;
                saleRegister.ToDate = endDate;

                // The three filter codes shape the query text, and only the dates are bound as
                // parameters.
                string query = QueryHelperForSqlServer.SaleRegisterReport(accountCode, seriesCode, saleTypeCode);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                this.AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    IList<EDSTransaction1> transactions = new List<EDSTransaction1>();
                    while (reader.Read())
                    {
                        EDSTransaction1 transaction = new EDSTransaction1();
                        transaction.Code = this.GetValue<int>(reader, "Code");
                        transaction.Date = this.GetValue<DateTime>(reader, "Date");
                        transaction.Type = this.GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = this.GetValue<string>(reader, "Number");
                        transaction.AccountCode = this.GetValue<int>(reader, "AccountCode");
                        transaction.AccountName = this.GetValue<string>(reader, "AccountName");
                        transaction.Amount = this.GetValue<double>(reader, "Amount");
                        transaction.SaleAmount = this.GetValue<double>(reader, "SaleAmount");
                        transaction.SaleTypeCode = this.GetValue<int>(reader, "SaleTypeCode");
                        transaction.SaleTypeName = this.GetValue<string>(reader, "SaleTypeName");

                        transactions.Add(transaction);
                    }

                    saleRegister.Transactions = transactions;
                    saleRegister.TransactionCount = transactions.Count;
                    // As in the purchase register, only positive Amount and SaleAmount values are
                    // summed. Rows of 500 and -50 give a TotalAmount of 500 with a count of 2.
                    saleRegister.TotalAmount = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    saleRegister.TotalSaleAmount = transactions.Sum(t => t.SaleAmount > 0 ? t.SaleAmount : 0);
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return saleRegister;
        }

        /// <summary>
        /// Assembles a summary from six separate helper calls, made in order: cash, bank, payables,
        /// receivables, expense and income. This method sets no connection string and runs no query
        /// itself.
        /// </summary>
        public EDSAccountDetails AccountAmountDetailsReport()
        {
            EDSAccountDetails accountDetails = new EDSAccountDetails();
            accountDetails.CompanyName = this.Company.Name;

            double cashAmount = this.GetCashAccountAmount();
            double bankAmount = this.GetBankAccountAmount();
            double amountPayables = this.GetAmountPayable();
            double amountReceivables = this.GetAmountReceivable();
            double expenses = this.GetExpense();
            double income = this.GetIncome();

            accountDetails.CashAmount = cashAmount;
            accountDetails.BankAmount = bankAmount;
            accountDetails.AmountPayables = amountPayables;
            accountDetails.AmountReceivables = amountReceivables;
            accountDetails.Expense = expenses;
            accountDetails.Income = income;

            return accountDetails;
        }

        /// <summary>
        /// Summary of total stock and pending purchase and sale orders, each taken from its own
        /// helper. As with the account summary, no query or connection setup happens here.
        /// </summary>
        public EDSInventoryDetails InventoryStockDetailsReport()
        {
            EDSInventoryDetails inventory = new EDSInventoryDetails();
            inventory.CompanyName = this.Company.Name;

            double stock = this.GetTotalStock();
            double purchaseOrders = this.GetPurchaseOrders();
            double saleOrders = this.GetSaleOrders();

            inventory.TotalStock = stock;
            inventory.PendingPurchaseOrders = purchaseOrders;
            inventory.PendingSaleOrders = saleOrders;

            return inventory;
        }

        /// <summary>
        /// Reads the GST split for one item on one voucher from the current financial year's
        /// database. The query text depends on Company.Version.
        /// </summary>
        private EDSItemTax GetItemTax(long voucherCode, long itemCode, byte voucherType)
        {
            SqlCommand command = null;
            EDSItemTax itemTax = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                string query = QueryHelperForSqlServer.GetItemTax(this.Company.Version);

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                this.AddInParameter(command, "@itemCode", System.Data.SqlDbType.Int, itemCode);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    // A new EDSItemTax is created for each row, so only the last row's values are
                    // returned. With no rows, the method returns null.
                    while (reader.Read())
                    {
                        itemTax = new EDSItemTax();

                        itemTax.CgstAmount = this.GetValue<Double>(reader, "Amount1");
                        itemTax.CgstRate = this.GetValue<Double>(reader, "Rate1");
                        itemTax.SgstAmount = this.GetValue<Double>(reader, "Amount2");
                        itemTax.SgstRate = this.GetValue<Double>(reader, "Rate2");
                        itemTax.IgstAmount = this.GetValue<Double>(reader, "Amount1"); //In Case of IGST in stored - Amount1 gives IGST Amount and Rate1 gives IGST Rate
                        itemTax.IgstRate = this.GetValue<Double>(reader, "Rate1");
                        itemTax.TotalGstAmount = this.GetValue<Double>(reader, "TotalAmount");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return itemTax;
        }

        /// <summary>
        /// Reads discount and price details for one item on one voucher from the current financial
        /// year's database.
        /// </summary>
        private EDSDiscount GetItemDiscount(long voucherCode, long itemCode, byte voucherType)
        {
            SqlCommand command = null;
            EDSDiscount itemDiscount = null;

            try
            {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                string query = QueryHelperForSqlServer.GetItemDiscount();

                command = this.CreateCommand(query);
                this.AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                this.AddInParameter(command, "@itemCode", System.Data.SqlDbType.Int, itemCode);

                using (SqlDataReader reader = this.ExecuteReader(command))
                {
                    // As with GetItemTax, each row replaces the previous object: the last row
                    // wins, and no rows gives null.
                    while (reader.Read())
                    {
                        itemDiscount = new EDSDiscount();
                        itemDiscount.Price = this.GetValue<double>(reader, "Price");
                        itemDiscount.AltPrice = this.GetValue<double>(reader, "Price");
                        itemDiscount.DiffPrice = this.GetValue<double>(reader, "DiffPrice");
                        itemDiscount.Code = this.GetValue<int>(reader, "Code");
                        itemDiscount.Discount = this.GetValue<double>(reader, "Discount");
                        itemDiscount.Value = this.GetValue<string>(reader, "Value");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return itemDiscount;
        }
    }
}
