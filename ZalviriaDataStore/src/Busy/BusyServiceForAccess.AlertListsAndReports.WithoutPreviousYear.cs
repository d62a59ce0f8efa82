/*
 * Builds alert lists and reports from a Busy Access database: contacts, items, item groups, stock
 * status, bills receivable for one account or a whole group, account ledgers, post-dated cheques
 * and pending sale orders. Most public methods point the connection at the current financial
 * year's database, build a command from QueryHelperForAccess, bind date or code parameters, read
 * rows into entity objects, work out counts and totals, and release the command in a finally
 * block. GetPendingAmount sets no connection string of its own, so it runs against whatever
 * database the caller selected last. Several reports return null instead of a result when the
 * account is deactivated or when the absolute total falls below an optional limit.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// <ul>
    /// <li><i><b>Service</b> interacts with Busy Access Database. Steps of operation mentioned below.
    /// </i></li>
    /// <li><i>Database Access</i></li>
    /// <li>Create Database Context</li>
    /// <li>Retrieve and Pass Result Set</li>
    /// <li>Close Database Context</li>
    /// <li><i>Object Creation</i></li>
    /// <li>Create and Manage Object Reference</li>
    /// <li>Client or Service are not responsible of this sort of operation</li>
    /// </ul>
    /// </summary>
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Methods

        #region General

        /// <summary>
        /// Lists the contact.
        /// </summary>
        /// <param name="codes">The codes.</param>
        /// <returns></returns>
        public IList<EDSContact> ListContact(List<long> codes)
        {
            // Contacts are added only if they pass the email rule below. Both flags start true and
            // are cleared when the matching optional field is not configured.
            IList<EDSContact> contacts = new List<EDSContact>();
            OleDbCommand command = null;
            var birthday = true;
            var anniversary = true;

            try
            {
                // Points the connection at the current financial year's database. Every query in
                // this method runs against it.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSContact contact = null;

                // Birthday and anniversary are optional account master fields whose column names
                // are looked up by label. A blank name means the field is not set up.
                string birthdayName = GetAccountMasterOptionalFieldName("Birthday"), anniversaryName = GetAccountMasterOptionalFieldName("Anniversary");
                if (string.IsNullOrWhiteSpace(birthdayName)) birthday = false;
                if (string.IsNullOrWhiteSpace(anniversaryName)) anniversary = false;

                // The looked-up field names go into the query text. The reader is asked for the
                // Birthday and Anniversary columns only while the matching flag is still true.
                command = CreateCommand(QueryHelperForAccess.ListContact(codes, birthdayName, anniversaryName));

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        contact = new EDSContact();

                        contact.CompanyName = Company.Name;
                        contact.Name = GetValue<string>(reader, "Name");
                        contact.Email = GetValue<string>(reader, "Email");
                        contact.Mobile = GetValue<string>(reader, "Mobile");
                        contact.Address = GetValue<string>(reader, "Address");
                        if (birthday) contact.Birthday = GetValue<string>(reader, "Birthday");
                        if (anniversary) contact.Anniversary = GetValue<string>(reader, "Anniversary");

                        // Email rule: a blank email keeps the contact, and a valid email keeps it.
                        // An invalid email keeps the contact only when a mobile number exists, and
                        // then the email is cleared. Example: email "abc" with a mobile gives a
                        // contact with an empty email, while email "abc" with no mobile adds
                        // nothing.
                        if (!string.IsNullOrWhiteSpace(contact.Email))
                        {
                            if (RegexUtility.IsValidEmail(contact.Email))
                            {
                                contacts.Add(contact);
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(contact.Mobile))
                                {
                                    // Clearing the invalid address keeps the contact for its
                                    // mobile number without passing the bad email on.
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
                // Runs whether the read succeeds or throws, so the command is released on every
                // path, including the early returns in other methods.
                DropCommand(command);
            }
            return contacts;
        }

        /// <summary>
        /// Determines whether [is account mail exist] [the specified code].
        /// </summary>
        /// <param name="byGroup"> </param>
        /// <param name="codes"> </param>
        /// <returns>
        /// 	<c>true</c> if [is account mail exist] [the specified code]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAccountMailExist(bool byGroup, string codes)
        {
            // Starts true, so an empty account list counts as every account having mail. The loop
            // sets it to false at the first account with a null or empty Email and stops there.
            var isValid = true;
            IList<EDSAccountLite1> accounts = ListAccount(byGroup, codes);
            foreach (EDSAccountLite1 account in accounts)
            {
                if (string.IsNullOrEmpty(account.Email))
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Lists the item.
        /// </summary>
        /// <returns></returns>
        public IList<EDSItemLite1> ListItem()
        {
            // Each row becomes one item tagged with the company name. If the query returns no
            // rows, the list comes back empty, not null.
            IList<EDSItemLite1> items = new List<EDSItemLite1>();
            OleDbCommand command = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSItemLite1 item = null;

                // The item query takes no parameters and returns every row the helper selects, in
                // reader order.
                command = CreateCommand(QueryHelperForAccess.ListItems());

                using (OleDbDataReader reader = ExecuteReader(command))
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
        /// Lists the item group.
        /// </summary>
        /// <returns></returns>
        public IList<EDSItemGroup> ListItemGroup()
        {
            // Same pattern as ListItem: one group per row, tagged with the company name, and an
            // empty list when there are no rows.
            IList<EDSItemGroup> itemGroups = new List<EDSItemGroup>();
            OleDbCommand command = null;

            try
            {
                EDSItemGroup itemGroup = null;
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListItemGroups());

                using (OleDbDataReader reader = ExecuteReader(command))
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

        /// <summary>
        /// Gets the pending amount.
        /// </summary>
        /// <param name="accountCode">The account code.</param>
        /// <returns></returns>
        double GetPendingAmount(long accountCode)
        {
            // No connection string is set here, so the query runs against the database the caller
            // chose last. BillsReceivableReport calls this only after selecting the financial year
            // database.
            OleDbCommand command = null;
            double amount = 0d;

            try
            {
                command = CreateCommand(QueryHelperForAccess.GetPendingAmount());
                AddInParameter(command, "@accountCode", OleDbType.Integer, accountCode);
                // The status date is the current moment, so the pending amount reflects bills as
                // of the call.
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    // Every returned row is summed. For example, rows of 100 and -40 give 60, and
                    // no rows give 0.
                    while (reader.Read())
                    {
                        amount += GetValue<double>(reader, "PendingAmount");
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return amount;
        }

        #endregion

        #region Reports

        /// <summary>
        /// Stocks the status report.
        /// </summary>
        /// <param name="codes">The codes.</param>
        /// <param name="materialcenterCode">The materialcenter code.</param>
        /// <param name="stockQuantity">The stock quantity.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="isGroup">if set to <c>true</c> [is group].</param>
        /// <returns></returns>
        public EDSStockStatus StockStatusReport(string codes, long materialcenterCode, byte stockQuantity, double? limit, bool isGroup)
        {
            OleDbCommand command = null;
            IList<EDSStock> stocks = null;
            EDSStockStatus stockStatus = null;

            try
            {
                // Selects the financial year database before any master-name lookup or stock query
                // runs.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                stocks = new List<EDSStock>();

                stockStatus = new EDSStockStatus();
                stockStatus.CompanyName = Company.Name;
                // A material center code of 0 means every godown and is shown as "ALL". Any other
                // code is resolved to its material center master name.
                stockStatus.GodownName = materialcenterCode == 0 ? "ALL" : GetMasterName((byte)DSMasterType.MaterialCenter, materialcenterCode);
                stockStatus.StatusDate = DateTime.Now;

                // Codes, material center, quantity mode, limit and the group flag are built into
                // the query text. Only the status date is bound as a parameter.
                command = CreateCommand(QueryHelperForAccess.StockStatusReport(codes, materialcenterCode, stockQuantity, limit, isGroup));
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);
                EDSStock stock = null;

                using (OleDbDataReader reader = ExecuteReader(command))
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
                    // Set inside the using block after the loop, so the totals cover every row
                    // read. TotalQuantity sums ClosingStock: 5, -2 and 10 give 13.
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

        /// <summary>
        /// Bills the receivable report.
        /// </summary>
        /// <param name="accountCode"> </param>
        /// <param name="limit"> </param>
        /// <param name="dayAfter"> </param>
        /// <param name="dayInterval"> </param>
        /// <returns></returns>
        public EDSBillsReceivable1 BillsReceivableReport(long accountCode, double? limit, int dayAfter, int dayInterval)
        {
            OleDbCommand command = null;
            EDSBillsReceivable1 bill = null;
            var lederbalance = 0d;

            try
            {
                // The report window runs from the start of the current financial year up to now.
                DateTime beginningYear = GetFinancialYearStartDate(GetFinancialYear());
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // A deactivated account gives null instead of a report. The finally block still
                // runs.
                if (IsMasterDeActivated(DSMasterType.Account, accountCode)) return null;

                bill = new EDSBillsReceivable1();
                bill.CompanyName = Company.Name;
                bill.AccountName = GetMasterName((byte)DSMasterType.Account, accountCode);
                bill.AccountPrintName = GetMasterPrintName((int)DSMasterType.Account, accountCode);
                bill.FromDate = beginningYear;
                bill.ToDate = DateTime.Now;

                // The ledger closing balance is read before the bill query so AccountBalance can
                // be derived once the bills are known.
                lederbalance = GetAccountClosingBalance(accountCode);

                command = CreateCommand(QueryHelperForAccess.BillsReceivableReport());
                // The account code, the window bounds and the status date are bound in this order,
                // matching the query's parameters.
                AddInParameter(command, "@accountCode", OleDbType.Integer, accountCode);
                AddInParameter(command, "@startDate", OleDbType.DBDate, beginningYear);
                AddInParameter(command, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSBill> bills = new List<EDSBill>();

                    while (reader.Read())
                    {
                        var dsBill = new EDSBill();

                        dsBill.Date = GetValue<DateTime>(reader, "Date");
                        dsBill.Type = GetValue<short>(reader, "Type");
                        dsBill.TypeName = BusyUtility.GetVoucherName(dsBill.Type, true);
                        dsBill.Number = GetValue<string>(reader, "Number");
                        dsBill.TotalAmount = GetValue<double>(reader, "TotalAmount");
                        dsBill.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        dsBill.DueDate = GetValue<DateTime>(reader, "DueDate");
                        dsBill.ReferenceNumber = GetValue<string>(reader, "RefNo");
                        dsBill.ExceededDays = GetValue<int>(reader, "ExceededDay");
                        dsBill.ContactNumber = GetValue<string>(reader, "ContactNumber");

                        // Day filter: with dayAfter 0, a bill is kept when ExceededDays is 0 or a
                        // multiple of dayInterval + 1. Otherwise a bill must be at least dayAfter
                        // days overdue and either exactly dayAfter or a multiple of dayInterval +
                        // 1. Example: dayAfter 3 and dayInterval 4 keep 3, 5, 10 and 15 but drop 2
                        // and 4.
                        if (dayAfter == 0)
                        {
                            if (dsBill.ExceededDays - dayAfter == 0 || (dsBill.ExceededDays % (dayInterval + 1)) == 0)
                            {
                                bills.Add(dsBill);
                            }
                        }
                        else
                        {
                            if (dsBill.ExceededDays >= dayAfter)
                            {
                                if (dsBill.ExceededDays - dayAfter == 0 || (dsBill.ExceededDays % (dayInterval + 1)) == 0)
                                {
                                    bills.Add(dsBill);
                                }
                            }
                        }
                    }
                    bill.Bills = bills;
                    bill.BillCount = bills.Count;
                    // Only negative values enter both totals. For example, pending amounts of
                    // -300, -200 and 50 give a PendingAmount of -500.
                    bill.TotalAmount = bills.Sum(t => (t.TotalAmount < 0) ? t.TotalAmount : 0);
                    bill.PendingAmount = bills.Sum(t => (t.PendingAmount < 0) ? t.PendingAmount : 0);

                    // The limit is compared with the absolute pending total. A pending total of
                    // -1500 against a limit of 2000 gives 1500 < 2000, so no report is returned.
                    if (limit.HasValue)
                    {
                        var total = bill.PendingAmount;
                        total = total >= 0 ? total : total * -1;

                        if (total < limit && limit.HasValue)
                        {
                            return null;
                        }
                    }
                    bill.LedgerBalance = lederbalance;
                    // AccountBalance subtracts the account's current pending amount from the
                    // ledger balance. For example, a ledger balance of 5000 with pending rows
                    // summing to 1200 gives 3800.
                    bill.AccountBalance = lederbalance - GetPendingAmount(accountCode);
                }
            }
            finally
            {
                DropCommand(command);
            }
            return bill;
        }

        /// <summary>
        /// Bills the receivable report group wise.
        /// </summary>
        /// <param name="groupCode"> </param>
        /// <param name="limit"> </param>
        /// <param name="dayAfter"> </param>
        /// <param name="dayInterval"> </param>
        /// <returns></returns>
        public EDSBillsReceivable1 BillsReceivableReportGroupWise(long groupCode, double? limit, int dayAfter, int dayInterval)
        {
            OleDbCommand command = null;
            IList<EDSBill> bills = null;
            EDSBillsReceivable1 dsBillsReceivable = null;

            try
            {
                bills = new List<EDSBill>();
                dsBillsReceivable = new EDSBillsReceivable1();

                // The group report takes its start date from GetBeginningYear and uses it for both
                // FromDate and the query's start bound.
                DateTime financialYearStartDate = GetBeginningYear();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                dsBillsReceivable.CompanyName = Company.Name;
                // The group's own name and print name fill the account name fields of the report
                // header.
                dsBillsReceivable.AccountName = GetMasterName((byte)DSMasterType.Group, groupCode);
                dsBillsReceivable.AccountPrintName = GetMasterPrintName((int)DSMasterType.Group, groupCode);
                dsBillsReceivable.FromDate = financialYearStartDate;
                dsBillsReceivable.ToDate = DateTime.Now;

                // Every account code in the group is built into the query text. One query then
                // returns the bills of all those accounts, each naming its account in the Account
                // column.
                IList<long> accountCodes = GetAllAccountCode(groupCode);

                command = CreateCommand(QueryHelperForAccess.BillsReceivableReport(accountCodes));

                AddInParameter(command, "@startDate", OleDbType.DBDate, financialYearStartDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    EDSBill bill = null;

                    while (reader.Read())
                    {
                        bill = new EDSBill();

                        bill.Account = GetValue<string>(reader, "Account");
                        bill.Date = GetValue<DateTime>(reader, "Date");
                        bill.Type = GetValue<short>(reader, "Type");
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = GetValue<string>(reader, "Number");
                        bill.TotalAmount = GetValue<double>(reader, "TotalAmount");
                        // The pending amount is rounded to two decimals by formatting and parsing.
                        // For example, 123.456 becomes 123.46, and 0.004 becomes 0, which the
                        // filter after the loop then drops.
                        bill.PendingAmount = double.Parse(string.Format("{0:0.00}", GetValue<double>(reader, "PendingAmount")));
                        bill.DueDate = GetValue<DateTime>(reader, "DueDate");
                        bill.ReferenceNumber = GetValue<string>(reader, "RefNo");
                        bill.ExceededDays = GetValue<int>(reader, "ExceededDay");
                        bill.ContactNumber = GetValue<string>(reader, "ContactNumber");

                        if (dayAfter == 0)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || (bill.ExceededDays % (dayInterval + 1)) == 0)
                            {
                                bills.Add(bill);
                            }
                        }
                        else
                        {
                            if (bill.ExceededDays >= dayAfter)
                            {
                                if (bill.ExceededDays - dayAfter == 0 || (bill.ExceededDays % (dayInterval + 1)) == 0)
                                {
                                    bills.Add(bill);
                                }
                            }
                        }
                    }
                }
                // Runs after the day filter and drops bills whose rounded pending amount is zero.
                // The count and totals below use only the bills that remain.
                bills = bills.Where(t => t.PendingAmount != 0).ToList();
                dsBillsReceivable.Bills = bills;
                dsBillsReceivable.BillCount = bills.Count;
                // TotalAmount sums only negative totals. PendingAmount adds the positive and
                // negative parts, giving the net pending amount: 400, -100 and -50 give 250.
                dsBillsReceivable.TotalAmount = bills.Sum(t => (t.TotalAmount < 0) ? t.TotalAmount : 0);
                dsBillsReceivable.PendingAmount = bills.Sum(t => (t.PendingAmount > 0) ? t.PendingAmount : 0) + bills.Sum(t => (t.PendingAmount < 0) ? t.PendingAmount : 0);

                // The absolute net pending amount is compared with the limit. A net of -80 against
                // a limit of 100 returns null.
                if (limit.HasValue)
                {
                    var total = dsBillsReceivable.PendingAmount;
                    total = total >= 0 ? total : total * -1;

                    if (total < limit && limit.HasValue)
                    {
                        return null;
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return dsBillsReceivable;
        }

        /// <summary>
        /// Accounts the ledger report.
        /// </summary>
        /// <param name="accountCode"> </param>
        /// <param name="limit"> </param>
        /// <returns></returns>
        public EDSAccountLedger AccountLedgerReport(long accountCode, double? limit)
        {
            OleDbCommand command = null;
            EDSAccountLedger ledger = null;

            try
            {
                // The start of the financial year is found first. Both the opening balance date
                // and the query window are derived from it.
                DateTime beginningYear = GetFinancialYearStartDate(GetFinancialYear());
                SetConnectionString(GetDatabase(GetFinancialYear()));

                ledger = new EDSAccountLedger();

                // The ledger object is already created, but a deactivated account still returns
                // null.
                if (IsMasterDeActivated(DSMasterType.Account, accountCode)) return null;

                ledger.CompanyName = Company.Name;
                ledger.AccountName = GetMasterName((byte)DSMasterType.Account, accountCode);
                ledger.AccountPrintName = GetMasterPrintName((int)DSMasterType.Account, accountCode);
                // The opening balance is the closing balance on the day before the financial year
                // starts, so it leaves out every entry of the current year.
                ledger.OpeningBalance = GetAccountClosingBalanceMain(accountCode, beginningYear.AddDays(-1));
                ledger.FromDate = beginningYear;
                ledger.ToDate = DateTime.Now;

                command = CreateCommand(QueryHelperForAccess.AccountLedgerReportForAlert());
                AddInParameter(command, "@accountCode", OleDbType.Integer, accountCode);
                AddInParameter(command, "@startDate", OleDbType.DBDate, ledger.FromDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, ledger.ToDate);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSTransaction> transactions = new List<EDSTransaction>();
                    // actualBalance accumulates amounts in reader order, so each transaction's
                    // Balance is a running balance. An opening of 1000 with amounts -200 and 50
                    // gives balances of 800 and 850.
                    double actualBalance = 0;

                    while (reader.Read())
                    {
                        EDSTransaction transaction = new EDSTransaction();

                        transaction.Date = GetValue<DateTime>(reader, "Date");
                        transaction.Type = GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = GetValue<string>(reader, "Number");
                        transaction.AccountName = GetValue<string>(reader, "Account");
                        transaction.Amount = GetValue<double>(reader, "Amount");

                        actualBalance += transaction.Amount;
                        transaction.Balance = ledger.OpeningBalance + actualBalance;

                        // A blank narration falls back to the short narration column.
                        transaction.Desc = GetValue<string>(reader, "Narration");
                        if (string.IsNullOrWhiteSpace(transaction.Desc))
                        {
                            transaction.Desc = GetValue<string>(reader, "ShortNarr");
                        }
                        transactions.Add(transaction);
                    }
                    ledger.Transactions = transactions;
                    ledger.TransactionCount = transactions.Count;
                    // Negative amounts count as debits and positive ones as credits, and
                    // TotalDebit stays negative. Amounts of -200 and 50 give a debit of -200 and a
                    // credit of 50.
                    ledger.TotalDebit = transactions.Sum(t => (t.Amount < 0) ? t.Amount : 0);
                    ledger.TotalCredit = transactions.Sum(t => (t.Amount > 0) ? t.Amount : 0);
                    // The closing balance equals the last running balance, or the opening balance
                    // when there are no transactions.
                    ledger.ClosingBalance = ledger.OpeningBalance + actualBalance;

                    // A closing balance of -300 against a limit of 500 gives 300 < 500, so null is
                    // returned instead of the ledger.
                    if (limit.HasValue)
                    {
                        var total = ledger.ClosingBalance;
                        total = total >= 0 ? total : total * -1;

                        if (total < limit && limit.HasValue)
                        {
                            return null;
                        }
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return ledger;
        }

        /// <summary>
        /// P the DC report.
        /// </summary>
        /// <param name="accountCode">The account code.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="dayBefore">The day before.</param>
        /// <returns></returns>
        public IList<EDSPDC> PDCReport(long accountCode, double? limit, int dayBefore)
        {
            OleDbCommand command = null;
            IList<EDSPDC> pdcs = null;

            try
            {
                pdcs = new List<EDSPDC>();

                SetConnectionString(GetDatabase(GetFinancialYear()));

                // A deactivated account gives null. PDCReportGroupWise checks for this and skips
                // such accounts.
                if (IsMasterDeActivated(DSMasterType.Account, accountCode)) return null;

                // The account code and limit are built into the query text. Only the cutoff date
                // is bound.
                command = CreateCommand(QueryHelperForAccess.PDCReport(accountCode, limit));
                // The cutoff is today's date at midnight plus dayBefore days. For example,
                // dayBefore 7 gives the date one week ahead, and 0 gives today.
                AddInParameter(command, "@Date", OleDbType.DBDate, DateTime.Now.Date.AddDays(dayBefore));

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var pdc = new EDSPDC();

                        pdc.Date = GetValue<DateTime>(reader, "Date");
                        pdc.Narration = GetValue<string>(reader, "Narration");
                        // A blank narration falls back to the short narration column, as in the
                        // ledger report.
                        if (string.IsNullOrWhiteSpace(pdc.Narration))
                        {
                            pdc.Narration = GetValue<string>(reader, "ShortNarr");
                        }
                        pdc.Amount = GetValue<double>(reader, "Amount");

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
        /// P the DC report.
        /// </summary>
        /// <param name="groupCode">The group code.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="dayBefore">The day before.</param>
        /// <returns></returns>
        public IList<EDSPDC> PDCReportGroupWise(long groupCode, double? limit, int dayBefore)
        {
            OleDbCommand command = null;
            IList<EDSPDC> pdcs = null;

            try
            {
                pdcs = new List<EDSPDC>();
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Each account in the group goes through PDCReport. That call selects the database
                // again and applies its own deactivation check and limit for that account.
                IList<long> accountCodes = GetAllAccountCode(groupCode);
                string groupName = GetMasterName((byte)DSMasterType.Group, groupCode);
                string accountName;
                IList<EDSPDC> temppdcs;
                foreach (var accountCode in accountCodes)
                {
                    accountName = GetMasterName((byte)DSMasterType.Account, accountCode);

                    temppdcs = PDCReport(accountCode, limit, dayBefore);

                    // Null results from deactivated accounts and empty lists are both skipped, so
                    // they add no rows.
                    if (temppdcs != null && temppdcs.Count > 0)
                    {
                        for (var i = 0; i < temppdcs.Count; i++)
                        {
                            // PDCReport fills only the date, narration and amount, so each row
                            // gets its account, company and group names here before it joins the
                            // combined list.
                            temppdcs[i].AccountName = accountName;
                            temppdcs[i].Company = Company.Name;
                            temppdcs[i].GroupName = groupName;

                            pdcs.Add(temppdcs[i]);
                        }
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
        /// Pendings the sale orders report.
        /// </summary>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public EDSPendingSaleOrders PendingSaleOrdersReport(double? limit)
        {
            OleDbCommand command = null;
            EDSPendingSaleOrders report = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                report = new EDSPendingSaleOrders();

                // FromDate is the first day of the previous month. AddMonths rolls a January run
                // back to December of the prior year.
                DateTime beginningYear = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);

                report.CompanyName = Company.Name;
                report.FromDate = beginningYear;
                report.ToDate = DateTime.Now;
                report.StatusDate = DateTime.Now;
                report.OrderStatus = Enumerations.DSOrderStatus.Pending;

                // The query builder gets the pending status and the main unit type, so quantities
                // come back in main units for every account.
                command = CreateCommand(QueryHelperForAccess.PendingSaleOrdersForAllAccountReport(report.OrderStatus, Enumerations.DSUnitType.Main));

                AddInParameter(command, "@startDate", OleDbType.DBDate, beginningYear);
                AddInParameter(command, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSOrder> orders = new List<EDSOrder>();

                    while (reader.Read())
                    {
                        EDSOrder order = new EDSOrder();

                        order.AccountName = GetValue<string>(reader, "AccountName");
                        order.AccountCode = GetValue<int>(reader, "AccountCode");
                        order.PendingQuantity = GetValue<double>(reader, "PendingQuantity");
                        order.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        // Price is the pending amount per pending unit. For example, 500 over 4
                        // units gives 125.
                        order.Price = order.PendingAmount / order.PendingQuantity;

                        orders.Add(order);
                    }

                    if (limit.HasValue)
                    {
                        // The limit keeps orders whose absolute pending quantity is at least the
                        // limit. With a limit of 10, quantities of -12 and 8 keep only -12.
                        orders = orders.Where(t => ((t.PendingQuantity >= 0l) ? t.PendingQuantity : t.PendingQuantity * -1) >= limit).ToList();
                    }

                    report.Orders = orders;
                    report.OrderCount = orders.Count;
                    // The count and both totals are worked out after the limit filter, so they
                    // cover only the orders that were kept.
                    report.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                    report.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                }
            }
            finally
            {
                DropCommand(command);
            }
            return report;
        }

        #endregion

        #endregion
    }
}
