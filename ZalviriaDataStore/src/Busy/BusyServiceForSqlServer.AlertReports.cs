/*
 * Reads alert report data out of SQL Server databases that are split by financial year: accounts
 * and contacts, items and item groups, stock status, bills receivable, account ledgers and
 * post-dated cheques. Most methods first point the shared connection at a year database with
 * SetConnectionString, build SQL through QueryHelperForSqlServer, map each reader row into an
 * entity stamped with Company.Name, and release the command in a finally block. The connection
 * string is instance state set per call, so the ledger report can switch it several times in one
 * run. Bills receivable and ledger reports return null instead of a report when the balance falls
 * under the caller's limit. The group-wise variants expand a group code into its account codes
 * first.
 */
#region Using

using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Win.Core.Utilities;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer: SqlServerBase, IDisposable
    {
        #region Accounts Reports

        /// <summary>
        /// Returns lightweight account rows for the given codes. QueryHelperForSqlServer assembles
        /// the SQL from the codes, the field filter, the relation operator and the optional-field
        /// filter. Before that, the optional-field filter is rewritten so the names it uses map to
        /// account-master columns.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(List<long> codes, string filterQueryOnField,
            string relationOperator, string filterQueryOnOptionalField)
        {
            IList<EDSAccountLite1> accounts = new List<EDSAccountLite1>();
            SqlCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The optional-field filter is treated as space-separated tokens. Each token
                // directly before a LIKE keyword (matched without regard to case) is replaced by
                // the column name GetAccountMasterOptionalFieldName returns for it. For example
                // "Birthday LIKE '%05%'" splits into three tokens, and only "Birthday" is mapped.
                // Split(' ') keeps empty tokens, so joining with single spaces restores the
                // original spacing.
                if (!string.IsNullOrWhiteSpace(filterQueryOnOptionalField))
                {
                    var filterColumns = filterQueryOnOptionalField.Split(' ').ToList();
                    for (int i = 0; i < filterColumns.Count; i++)
                    {
                        string optionalColumn = string.Empty;
                        if (string.Equals("LIKE", filterColumns[i],
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            filterColumns[i - 1] = GetAccountMasterOptionalFieldName(filterColumns[i - 1]);
                        }
                    }
                    filterQueryOnOptionalField = string.Join(" ", filterColumns);
                }


                EDSAccountLite1 account = null;
                command = CreateCommand(QueryHelperForSqlServer.ListAccount(codes, filterQueryOnField,
                    relationOperator, filterQueryOnOptionalField));
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // A fresh object is made per row, because reusing one instance would leave
                        // every list entry pointing at the last row. The company name comes from
                        // the instance, not the row, so every account carries the loaded company's
                        // name.
                        account = new EDSAccountLite1();
                        account.Name = GetValue<string>(reader, "Name");
                        account.Code = GetValue<int>(reader, "Code");
                        account.ParentGroup = GetValue<int>(reader, "ParentGrp");
                        account.Mobile = GetValue<string>(reader, "Mobile");
                        account.Email = GetValue<string>(reader, "Email");
                        account.CompanyName = Company.Name;
                        accounts.Add(account);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return accounts;
        }

        /// <summary>
        /// Returns contact details for the given account codes. Birthday and anniversary are
        /// included only when those optional fields map to account-master columns. Rows are dropped
        /// when their email is unusable and there is no mobile number to fall back on.
        /// </summary>
        public IList<EDSContact> ListContact(List<long> codes)
        {
            IList<EDSContact> contacts = new List<EDSContact>();
            SqlCommand command = null;
            bool hasBirthDayColumn = true;
            bool hasAnniversaryColumn = true;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                EDSContact contact = null;
                // A blank column name means the optional field is not mapped. The flags then keep
                // the row mapping from reading Birthday or Anniversary, so those properties keep
                // their initial values.
                string birthdayColumnName = GetAccountMasterOptionalFieldName("Birthday");
                string anniversaryColumnName = GetAccountMasterOptionalFieldName("Anniversary");
                if (string.IsNullOrWhiteSpace(birthdayColumnName))
                    hasBirthDayColumn = false;

                if (string.IsNullOrWhiteSpace(anniversaryColumnName))
                    hasAnniversaryColumn = false;

                command = CreateCommand(QueryHelperForSqlServer.ListContact(codes, birthdayColumnName,
                    anniversaryColumnName));
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        contact = new EDSContact();
                        contact.CompanyName = Company.Name;
                        contact.Name = GetValue<string>(reader, "Name");
                        contact.Email = GetValue<string>(reader, "Email");
                        contact.Mobile = GetValue<string>(reader, "Mobile");
                        contact.Address = GetValue<string>(reader, "Address");

                        if (hasBirthDayColumn)
                            contact.Birthday = GetValue<string>(reader, "Birthday");
                        if (hasAnniversaryColumn)
                            contact.Anniversary = GetValue<string>(reader, "Anniversary");

                        // Rows are kept by these rules: a blank email is kept as is, and an email
                        // that RegexUtility.IsValidEmail accepts is kept. An invalid email with a
                        // non-blank mobile is kept with the email cleared, and an invalid email
                        // with a blank mobile is dropped. For example an email of "abc" with a
                        // mobile number is kept with Email set to empty, while the same email with
                        // no mobile is skipped.
                        if (!string.IsNullOrWhiteSpace(contact.Email))
                        {
                            if (RegexUtility.IsValidEmail(contact.Email))
                                contacts.Add(contact);
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(contact.Mobile))
                                {
                                    contact.Email = string.Empty;
                                    contacts.Add(contact);
                                }
                            }
                        }
                        else
                        {
                            contacts.Add(contact);
                        }
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return contacts;
        }

        /// <summary>
        /// Reports whether every account returned by the ListAccount overload for these arguments
        /// has a non-blank email. The loop stops and returns false at the first account whose email
        /// is blank or whitespace. An empty list returns true, because nothing clears the flag.
        /// </summary>
        public bool IsAccountMailExist(bool byGroup, string codes)
        {
            bool mailExist = true;
            IList<EDSAccountLite1> accounts = ListAccount(byGroup, codes);
            foreach (EDSAccountLite1 account in accounts)
            {
                if (string.IsNullOrWhiteSpace(account.Email))
                {
                    mailExist = false;
                    break;
                }
            }
            return mailExist;
        }

        #endregion

        #region Items Reports
        /// <summary>
        /// Lists each row the ListItems query returns as an item code and name, stamped with the
        /// company name and read from the current financial year's database.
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
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        item = new EDSItemLite1();
                        item.CompanyName = Company.Name;
                        item.Name = GetValue<string>(reader, "Name");
                        item.Code = GetValue<int>(reader, "Code");
                        items.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return items;
        }

        /// <summary>
        /// Works the same way as ListItem, but for item groups: one EDSItemGroup per row from
        /// ListItemGroups, holding the code, name and company name.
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
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        itemGroup = new EDSItemGroup();
                        itemGroup.CompanyName = Company.Name;
                        itemGroup.Name = GetValue<string>(reader, "Name");
                        itemGroup.Code = GetValue<int>(reader, "Code");
                        itemGroups.Add(itemGroup);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return itemGroups;
        }

        #endregion

        #region Stock Reports

        /// <summary>
        /// Builds a stock status snapshot with per-item closing stock plus an item count and a
        /// total quantity. It can be restricted to one material center. The filters (codes, stock
        /// quantity mode, limit, isGroup) are turned into SQL by
        /// QueryHelperForSqlServer.StockStatusReport.
        /// </summary>
        public EDSStockStatus StockStatusReport(string codes, long materialCenterCode, byte stockQuantity,
            double? limit, bool isGroup)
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
                // A material center code of 0 means no single center, so the header shows "ALL"
                // and no master-name lookup is made.
                stockStatus.GodownName = materialCenterCode == 0
                    ? "ALL"
                    : GetMasterName((int) MasterType.MaterialCenter, materialCenterCode);
                stockStatus.StatusDate = DateTime.Now;

                command = CreateCommand(QueryHelperForSqlServer.StockStatusReport(codes, materialCenterCode,
                    stockQuantity, limit,
                    isGroup));

                // The query builder receives no date. The status date goes in as the @statusDate
                // parameter, read from DateTime.Now separately from StatusDate above, so the two
                // can differ by the time between the calls.
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        stock = new EDSStock();
                        stock.ItemCode = GetValue<int>(reader, "ItemCode");
                        stock.ItemName = GetValue<string>(reader, "ItemName");
                        stock.UnitName = GetValue<string>(reader, "UnitName");
                        stock.GroupName = GetValue<string>(reader, "GroupName");
                        stock.ClosingStock = GetValue<double>(reader, "ClosingStock");
                        stocks.Add(stock);
                    }
                    // Totals come from the rows read. For closing stocks of 10, 2.5 and -1,
                    // ItemCount is 3 and TotalQuantity is 11.5. An empty result gives count 0,
                    // total 0 and an empty Stocks list, not null.
                    stockStatus.Stocks = stocks;
                    stockStatus.ItemCount = stocks.Count;
                    stockStatus.TotalQuantity = stocks.Sum(t => t.ClosingStock);
                }
            }
            finally
            {
                DropCommand(command);
            }
            return stockStatus;
        }

        #endregion

        #region BillsReceivable Reports

        /// <summary>
        /// Builds the bills receivable report for one account. It selects pending bills by how many
        /// days past due they are, then fills header totals and the ledger and adjusted balances.
        /// Returns null when the account is deactivated or when the absolute pending total is below
        /// limit.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReport(long accountCode, double? limit, int dayAfter,
            int dayInterval, bool includePreviousFinancialYear)
        {
            SqlCommand command = null;
            EDSBillsReceivable1 billsReceivable = null;
            double accountBalance = 0;
            try
            {
                // With includePreviousFinancialYear, the window starts one year before the current
                // financial year's start. That date becomes both FromDate and the @startDate
                // parameter, and the window ends at the current time.
                DateTime financialYearStartDate = GetFinancialYearStartDate(GetFinancialYear());
                if(includePreviousFinancialYear)
                    financialYearStartDate = financialYearStartDate.AddYears(-1);
                
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // A deactivated account yields null rather than an empty report. The finally block
                // still runs, with command still null at this point.
                if (IsMasterDeActivated((int)MasterType.Account, accountCode))
                    return null;

                billsReceivable = new EDSBillsReceivable1();
                billsReceivable.CompanyName = Company.Name;
                billsReceivable.AccountName = GetMasterName((int) MasterType.Account, accountCode);
                billsReceivable.AccountPrintName = GetMasterPrintName((int)MasterType.Account, accountCode);
                billsReceivable.FromDate = financialYearStartDate;
                billsReceivable.ToDate = DateTime.Now;
                accountBalance = GetAccountClosingBalance(accountCode);

                command = CreateCommand(QueryHelperForSqlServer.BillsReceivableReport());
                AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                AddInParameter(command, "@startDate", SqlDbType.DateTime, financialYearStartDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    var bills = new List<EDSBill>();
                    while (reader.Read())
                    {
                        var bill = new EDSBill();
                        bill.Date = GetValue<DateTime>(reader, "Date");
                        bill.Type = GetValue<Int16>(reader, "Type");
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type);
                        bill.Number = GetValue<string>(reader, "Number");
                        bill.TotalAmount = GetValue<double>(reader, "TotalAmount");
                        bill.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        bill.DueDate = GetValue<DateTime>(reader, "DueDate");
                        bill.ReferenceNumber = GetValue<string>(reader, "RefNo");
                        bill.ExceededDays = GetValue<int>(reader, "ExceededDay");
                        bill.ContactNumber = GetValue<string>(reader, "ContactNumber");

                        // A bill is kept when ExceededDays equals dayAfter or is a multiple of
                        // dayInterval + 1. For dayAfter 5 and dayInterval 2, bills at 5, 6 and 9
                        // days are kept and bills at 7 and 8 days are not, because multiples count
                        // from zero, not from dayAfter. With dayAfter 0 there is no lower bound,
                        // so bills at 0 days and at any multiple pass.
                        if (dayAfter == 0)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                            {
                                bills.Add(bill);
                            }
                        }
                        else
                        {
                            // For a non-zero dayAfter, bills under dayAfter days are rejected
                            // first, and then the same equality-or-multiple test applies.
                            if (bill.ExceededDays >= dayAfter)
                            {
                                if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                                {
                                    bills.Add(bill);
                                }
                            }
                        }
                    }

                    billsReceivable.Bills = bills;
                    billsReceivable.BillCount = bills.Count;
                    // Only negative amounts enter these totals, so positive bill amounts are left
                    // out of TotalAmount and PendingAmount. For pending amounts of -400, -100 and
                    // 250, PendingAmount is -500.
                    billsReceivable.TotalAmount = bills.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                    billsReceivable.PendingAmount = bills.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);

                    // The limit is compared with the absolute pending total. With PendingAmount
                    // -500, a limit of 600 returns null and a limit of 500 keeps the report. A
                    // null limit skips the check.
                    if (limit != null)
                    {
                        double closingBalance = billsReceivable.PendingAmount;
                        closingBalance = closingBalance >= 0 ? closingBalance : closingBalance*-1;
                        if (closingBalance < (double) limit && limit != null)
                            return null;
                    }

                    // LedgerBalance is the closing balance read before the query. AccountBalance
                    // subtracts from it the value GetTotalPendingAmount returns for the account,
                    // which is a separate lookup from the bills filtered above.
                    billsReceivable.LedgerBalance = accountBalance;
                    billsReceivable.AccountBalance = accountBalance - GetTotalPendingAmount(accountCode);
                }
            }
            finally
            {
                DropCommand(command);
            }
            return billsReceivable;
        }


        /// <summary>
        /// Builds the bills receivable report for a group. It expands the group into its account
        /// codes, runs one query over all of them and labels the header with the group's names.
        /// With summaryOnly set, rows carry only the account and its pending amount. Unlike the
        /// single-account report, it does not check deactivation or fill the balance fields.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReportGroupWise(long groupCode, double? limit, int dayAfter,
            int dayInterval, bool includePreviousFinancialYear, bool summaryOnly)
        {
            SqlCommand command = null;
            IList<EDSBill> bills = null;
            EDSBillsReceivable1 billsReceivable = null;
            try
            {
                bills = new List<EDSBill>();
                billsReceivable = new EDSBillsReceivable1();
                DateTime financialYearStartDate = GetFinancialYearStartDate(GetFinancialYear());
                if (includePreviousFinancialYear)
                    financialYearStartDate = financialYearStartDate.AddYears(-1);
                
                SetConnectionString(GetDatabase(GetFinancialYear()));

                billsReceivable.CompanyName = Company.Name;
                billsReceivable.AccountName = GetMasterName((int) MasterType.Group, groupCode);
                billsReceivable.AccountPrintName = GetMasterPrintName((int)MasterType.Group, groupCode);
                billsReceivable.FromDate = financialYearStartDate;
                billsReceivable.ToDate = DateTime.Now;
                // The account codes go into the query builder together with summaryOnly, so no
                // @accountCode parameter is bound here, unlike in the single-account report.
                IList<long> accountCodes = GetAllAccountCode(groupCode, 0);

                command = CreateCommand(QueryHelperForSqlServer.BillsReceivableReport(accountCodes, summaryOnly));
                AddInParameter(command, "@startDate", SqlDbType.DateTime, financialYearStartDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@statusDate", SqlDbType.DateTime, DateTime.Now);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var bill = new EDSBill();
                        if (summaryOnly)
                        {
                            bill.Account = GetValue<string>(reader, "Account");
                            // The pending amount is rounded to two decimals by formatting and
                            // parsing it back in the current culture. So 10.456 becomes 10.46, and
                            // a leftover such as 0.004 becomes 0, which the zero filter below then
                            // removes.
                            bill.PendingAmount = double.Parse(string.Format("{0:0.00}", GetValue<double>(reader, "PendingAmount")));
                        }
                        else
                        {
                            bill.Account = GetValue<string>(reader, "Account");
                            bill.Date = GetValue<DateTime>(reader, "Date");
                            bill.Type = GetValue<Int16>(reader, "Type");
                            bill.TypeName = BusyUtility.GetVoucherName(bill.Type);
                            bill.Number = GetValue<string>(reader, "Number");
                            bill.TotalAmount = GetValue<double>(reader, "TotalAmount");
                            bill.PendingAmount = double.Parse(string.Format("{0:0.00}", GetValue<double>(reader, "PendingAmount")));
                            bill.DueDate = GetValue<DateTime>(reader, "DueDate");
                            bill.ReferenceNumber = GetValue<string>(reader, "RefNo");
                            bill.ExceededDays = GetValue<int>(reader, "ExceededDay");
                            bill.ContactNumber = GetValue<string>(reader, "ContactNumber");
                        }

                        // Summary rows never read ExceededDays, so the day filter tests the bill's
                        // initial value rather than row data, and the dayAfter lower bound is not
                        // applied. Detailed rows follow the same rules as the single-account
                        // report.
                        if (summaryOnly || dayAfter == 0)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                            {
                                bills.Add(bill);
                            }
                        }
                        else
                        {
                            if (bill.ExceededDays >= dayAfter)
                            {
                                if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                                {
                                    bills.Add(bill);
                                }
                            }
                        }
                    }

                    #region Remove Previously Settled Bill that are adjusted later date for credit balance

                    // Bills whose rounded pending amount is exactly zero are removed after day
                    // filtering, so they count neither in BillCount nor in the totals.
                    bills =
                        bills.Where(
                            t =>
                                t.PendingAmount != 0).ToList();

                    #endregion

                    billsReceivable.Bills = bills;
                    billsReceivable.BillCount = bills.Count;

                    // TotalAmount keeps only negative bill totals, as in the single-account
                    // report.
                    billsReceivable.TotalAmount = bills.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);

                    // Adding the positive sum to the negative sum gives the net of all pending
                    // amounts. For 300 and -500 the net is -200, whose absolute value 200 is
                    // tested against limit, so a limit of 250 returns null.
                    billsReceivable.PendingAmount = bills.Sum(t => t.PendingAmount > 0 ? t.PendingAmount : 0) +
                                                    bills.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);

                    if (limit != null)
                    {
                        double closingBalance = billsReceivable.PendingAmount;
                        closingBalance = closingBalance >= 0 ? closingBalance : closingBalance*-1;
                        if (closingBalance < (double) limit && limit != null)
                            return null;
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return billsReceivable;
        }

        #endregion

        #region AccountTransaction Reports

        /// <summary>
        /// Builds a ledger for one account across one or more year databases, with a running
        /// balance on each transaction. The range runs from the financial year start (moved back a
        /// year on request) up to now. Returns null when the absolute closing balance is below
        /// limit.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(long accountCode, double? limit, bool includePreviousFinancialYear)
        {
            SqlCommand command = null;
            EDSAccountLedger ledger = null;
            IList<EDSTransaction> transactions = null;
            double closingBalance = 0;
            bool share = false;
            try
            {
                ledger = new EDSAccountLedger();
                transactions = new List<EDSTransaction>();

                #region Set Financial Year

                DateTime financialYearStartDate = GetFinancialYearStartDate(GetFinancialYear());
                if(includePreviousFinancialYear)
                    financialYearStartDate = financialYearStartDate.AddYears(-1);

                // Each year has its own database. The loop tries each year from the start year
                // through the year of ToDate and skips years whose database does not exist. With
                // the start moved back one year, two databases are tried.
                short financialYear = (short)financialYearStartDate.Year;
                do
                {
                    // The connection is reset with null before IsDatabaseExists, so the existence
                    // check does not run against a year database chosen on an earlier pass.
                    SetConnectionString(null);
                    if (IsDatabaseExists(GetDatabase(financialYear)))
                    {
                        SetConnectionString(GetDatabase(financialYear));
                        // The header, including the opening balance as of the day before the start
                        // date, is filled from the first existing year database only. The share
                        // flag keeps later years from overwriting it.
                        if (!share)
                        {
                            ledger.CompanyName = Company.Name;
                            ledger.AccountName = GetMasterName((int)MasterType.Account, accountCode);
                            ledger.AccountPrintName = GetMasterPrintName((int)MasterType.Account, accountCode);
                            ledger.OpeningBalance = GetAccountClosingBalanceMain(accountCode, financialYearStartDate.AddDays(-1));
                            ledger.FromDate = financialYearStartDate;
                            ledger.ToDate = DateTime.Now;
                            share = true;
                        }

                        command = CreateCommand(QueryHelperForSqlServer.AccountLedgerReportForAlert());
                        AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                        // Each year database gets the same full window from FromDate to ToDate,
                        // not a span limited to its own year.
                        AddInParameter(command, "@startDate", SqlDbType.DateTime, ledger.FromDate);
                        AddInParameter(command, "@endDate", SqlDbType.DateTime, ledger.ToDate);
                        using (SqlDataReader reader = ExecuteReader(command))
                        {
                            while (reader.Read())
                            {
                                var transaction = new EDSTransaction();
                                transaction.Date = GetValue<DateTime>(reader, "Date");
                                transaction.Type = GetValue<Int16>(reader, "Type");
                                transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type);
                                transaction.Number = GetValue<string>(reader, "Number");
                                transaction.AccountName = GetValue<string>(reader, "Account");
                                transaction.Amount = GetValue<double>(reader, "Amount");

                                // closingBalance is a running total of amounts across all years,
                                // and each transaction's Balance is the opening balance plus
                                // everything read so far. With an opening balance of 1000 and
                                // amounts of -300 then 200, the balances are 700 and 900.
                                closingBalance += transaction.Amount;
                                transaction.Balance = ledger.OpeningBalance + closingBalance;
                                transaction.Desc = GetValue<string>(reader, "Narration");

                                if (string.IsNullOrWhiteSpace(transaction.Desc))
                                {
                                    transaction.Desc = GetValue<string>(reader, "ShortNarr");
                                }
                                transactions.Add(transaction);
                            }
                        }
                    }
                    financialYear++;
                } while (financialYear != (ledger.ToDate.Year + 1));
                #endregion

                ledger.Transactions = transactions;
                ledger.TransactionCount = transactions.Count;

                // Negative amounts count as debits and positive amounts as credits, so TotalDebit
                // is zero or negative. ClosingBalance equals the last running Balance, or the
                // opening balance when there are no transactions.
                ledger.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                ledger.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                ledger.ClosingBalance = ledger.OpeningBalance + closingBalance;

                // The same limit rule as the bills reports applies to the absolute closing
                // balance. A closing balance of -900 with a limit of 1000 returns null.
                if (limit != null)
                {
                    double difference = ledger.ClosingBalance;
                    difference = difference >= 0 ? difference : difference*-1;
                    if (difference < (double) limit && limit != null)
                        return null;
                }
            }
            finally
            {
                DropCommand(command);
            }
            return ledger;
        }

        /// <summary>
        /// Lists post-dated cheque entries for one account as date, narration and amount. The
        /// account and limit go into the query builder, and the cut-off date is bound as a
        /// parameter.
        /// </summary>
        public IList<EDSPDC> PDCReport(long accountCode, double? limit, int dayBefore)
        {
            SqlCommand command = null;
            IList<EDSPDC> pdcList = null;
            EDSPDC pdc = null;
            try
            {
                pdcList = new List<EDSPDC>();
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.PDCReport(accountCode, limit));
                // The cut-off is today's date at midnight shifted by dayBefore days. So dayBefore
                // 3 looks three days ahead, and 0 uses today.
                AddInParameter(command, "@Date", SqlDbType.DateTime, DateTime.Now.Date.AddDays(dayBefore));
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        pdc = new EDSPDC();
                        pdc.Date = GetValue<DateTime>(reader, "Date");
                        pdc.Narration = GetValue<string>(reader, "Narration");
                        // A blank narration falls back to the ShortNarr column, the same fallback
                        // the ledger report uses for transactions.
                        if (string.IsNullOrWhiteSpace(pdc.Narration))
                        {
                            pdc.Narration = GetValue<string>(reader, "ShortNarr");
                        }
                        pdc.Amount = GetValue<double>(reader, "Amount");
                        pdcList.Add(pdc);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return pdcList;
        }

        /// <summary>
        /// Builds the PDC report for a group. It runs PDCReport once per account in the group and
        /// labels each returned entry with the account name, the company name and the group name.
        /// </summary>
        public IList<EDSPDC> PDCReportGroupWise(long groupCode, double? limit, int dayBefore)
        {
            SqlCommand command = null;
            IList<EDSPDC> pdcList = null;
            try
            {
                pdcList = new List<EDSPDC>();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                IList<long> accountCodes = GetAllAccountCode(groupCode, 0);
                string groupName = GetMasterName((int) MasterType.Group, groupCode);
                // Each PDCReport call sets the connection string again and creates and drops its
                // own command, so the command here is never assigned. The account name is looked
                // up even for accounts whose list comes back empty, and those accounts add
                // nothing.
                foreach (long accountCode in accountCodes)
                {
                    string accountName = GetMasterName((int) MasterType.Account, accountCode);
                    IList<EDSPDC> accountPDCList = PDCReport(accountCode, limit, dayBefore);
                    if (accountPDCList.Count > 0)
                    {
                        for (int i = 0; i < accountPDCList.Count; i++)
                        {
                            accountPDCList[i].AccountName = accountName;
                            accountPDCList[i].Company = Company.Name;
                            accountPDCList[i].GroupName = groupName;
                            pdcList.Add(accountPDCList[i]);
                        }
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return pdcList;
        }

        #endregion
    }
}
