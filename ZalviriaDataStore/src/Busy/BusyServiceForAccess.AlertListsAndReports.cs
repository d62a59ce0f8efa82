/*
 * Builds the account, contact, item and group lists and the stock-status and bills-receivable
 * reports by running queries from QueryHelperForAccess against the company database. Each public
 * method first calls SetConnectionString with the database for the current financial year, then
 * creates a command and reads the rows into entity objects. Each one releases its command with
 * DropCommand in a finally block. Several methods build on each other: ListAccount feeds
 * IsAccountMailExist, ListItem feeds ListFilterdAccount, and the receivable report calls
 * GetPendingAmount after its main reader closes. GetPendingAmount does not set a connection string
 * itself and relies on the one its caller has already set.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Store.Entities;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : Access.AccessBase, IDisposable
    {
        /// <summary>
        /// Returns one EDSAccountGroup for each row of the group query, tagged with the current
        /// company's name; an empty result set gives an empty list, not null.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup()
        {
            IList<EDSAccountGroup> accountGroups = new List<EDSAccountGroup>();
            EDSAccountGroup accountGroup = null;
            OleDbCommand command = null;
            try
            {
                // The connection string is set again on every call, so this reader runs against
                // the database that GetDatabase picks for the financial year GetFinancialYear
                // returns at that moment.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.ListAccountGroup());

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        accountGroup = new EDSAccountGroup();
                        accountGroup.CompanyName = Company.Name;
                        accountGroup.Name = GetValue<string>(dataReader, "Name");
                        // The boolean DeactiveMaster column becomes a text label: true gives
                        // "Disabled" and false gives "Enabled".
                        accountGroup.Status = GetValue<bool>(dataReader, "DeactiveMaster") ? "Disabled" : "Enabled";
                        accountGroup.Code = GetValue<int>(dataReader, "Code");
                        accountGroups.Add(accountGroup);
                    }
                }
            }
            finally
            {
                // This runs whether the reader finishes or throws, so the command is released on
                // both paths.
                DropCommand(command);
            }
            return accountGroups;
        }

        /// <summary>
        /// The query is narrowed by code, and unlike the overload with no parameters this one
        /// leaves Status unset on each group.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup(long code)
        {
            IList<EDSAccountGroup> accountGroups = new List<EDSAccountGroup>();
            EDSAccountGroup accountGroup = null;
            OleDbCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.ListAccountGroup(code));

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        accountGroup = new EDSAccountGroup();
                        accountGroup.CompanyName = Company.Name;
                        accountGroup.Name = GetValue<string>(dataReader, "Name");
                        accountGroup.Code = GetValue<int>(dataReader, "Code");
                        accountGroups.Add(accountGroup);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return accountGroups;
        }

        /// <summary>
        /// Lists accounts for a comma-separated code string; when byGroup is set, the codes are
        /// group codes and are first expanded into the account codes under them.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(bool byGroup, string codes)
        {
            IList<EDSAccountLite1> accounts = new List<EDSAccountLite1>();
            EDSAccountLite1 account = null;
            OleDbCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The value "0" skips the expansion and reaches the query builder as "0" after
                // normalizing; any other group list is replaced by its member account codes.
                if (byGroup && codes != "0")
                {
                    List<long> groupCodes = new List<long>();
                    List<string> spliGroupCodes = codes.Split(',').ToList();
                    foreach (string groupCode in spliGroupCodes)
                    {
                        // Each group code string must parse as a 64-bit integer, or
                        // Convert.ToInt64 throws before any query runs.
                        groupCodes.AddRange(GetAllAccountCode(Convert.ToInt64(groupCode), 0));
                    }
                    // For example, if groups "3,8" expand to 101 and 102 under 3 and to 205 under
                    // 8, codes becomes "101,102,205"; groups with no accounts give an empty
                    // string.
                    codes = string.Join(",", groupCodes);
                }
                // This makes the list canonical before it is placed in the query text, for example
                // " 12, 007" becomes "12,7".
                codes = NormalizeCodes(codes);

                command = CreateCommand(QueryHelperForAccess.ListAccount(codes));

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        account = new EDSAccountLite1();
                        account.Name = GetValue<string>(dataReader, "Name");
                        account.Code = GetValue<int>(dataReader, "Code");
                        account.Email = GetValue<string>(dataReader, "Email");
                        account.Mobile = GetValue<string>(dataReader, "Mobile");
                        account.Notes = GetValue<string>(dataReader, "MasterNotes");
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
        /// Builds a list of long codes from the input and passes it to ListAccountToRemind; no
        /// command is opened directly here.
        /// </summary>
        public IList<EDSAccountLite1> ListFilterdAccount(bool byGroup, string codes)
        {
            List<long> filteredCodes = new List<long>();
            if (codes == "0")
            {
                // When codes is "0", the list is every code from ListItem, which opens its own
                // reader first.
                filteredCodes = ListItem().Select(t => t.Code).ToList();
            }
            else
            {
                if (byGroup)
                {
                    List<string> groupCodes = codes.Split(',').ToList();
                    foreach (string groupCode in groupCodes)
                    {
                        // Each group code is expanded with GetAllItemCode, and the results are
                        // appended in the order of the input groups; duplicates are kept.
                        filteredCodes.AddRange(GetAllItemCode(Convert.ToInt64(groupCode), 0));
                    }
                }
                else
                {
                    // With byGroup false the string is taken as literal codes, so "4,9" gives [4,
                    // 9]; an empty element such as "4,,9" makes Convert.ToInt64 throw.
                    filteredCodes = codes.Split(',').ToList().ConvertAll<long>(Convert.ToInt64);
                }
            }

            IList<EDSAccountLite1> accounts = ListAccountToRemind(filteredCodes);
            return accounts;
        }

        /// <summary>
        /// Lists accounts with status, parent group, mobile and email, using the same
        /// Disabled/Enabled mapping as the account-group list.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount()
        {
            IList<EDSAccountLite1> accounts = new List<EDSAccountLite1>();
            EDSAccountLite1 account = null;
            OleDbCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.ListAccount());

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        account = new EDSAccountLite1();
                        account.Name = GetValue<string>(dataReader, "Name");
                        account.Status = GetValue<bool>(dataReader, "DeactiveMaster") ? "Disabled" : "Enabled";
                        account.Code = GetValue<int>(dataReader, "Code");
                        account.ParentGroup = GetValue<int>(dataReader, "ParentGrp");
                        account.Mobile = GetValue<string>(dataReader, "Mobile");
                        account.Email = GetValue<string>(dataReader, "Email");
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
        /// Filters accounts by code list and by filter strings that go to the query builder; only
        /// the optional-field string is rewritten here.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(List<long> codes, string filterQueryOnField,
                                                  string relationOperator, string filterQueryOnOptionalField)
        {
            IList<EDSAccountLite1> accounts = new List<EDSAccountLite1>();
            OleDbCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSAccountLite1 account = null;

                if (!string.IsNullOrWhiteSpace(filterQueryOnOptionalField))
                {
                    // The optional filter is split on single spaces, so each field name must sit
                    // directly before a LIKE keyword that is separated by one space.
                    List<string> optionalFields = filterQueryOnOptionalField.Split(' ').ToList();
                    for (int i = 0; i < optionalFields.Count; i++)
                    {
                        if ("LIKE".Equals(optionalFields[i], StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The token before each LIKE, matched case-insensitively, is replaced
                            // by the name GetAccountMasterOptionalFieldName returns, for example
                            // "Birthday LIKE '%05%'" becomes that mapped name followed by " LIKE
                            // '%05%'".
                            optionalFields[i - 1] = GetAccountMasterOptionalFieldName(optionalFields[i - 1]);
                        }
                    }
                    // Tokens are joined back with single spaces, so runs of spaces in the input
                    // collapse only where the split produced empty tokens.
                    filterQueryOnOptionalField = string.Join(" ", optionalFields);
                }

                command = CreateCommand(QueryHelperForAccess.ListAccount(codes, filterQueryOnField,
                                                                         relationOperator, filterQueryOnOptionalField));

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        account = new EDSAccountLite1();
                        account.Name = GetValue<string>(dataReader, "Name");
                        account.Code = GetValue<int>(dataReader, "Code");
                        account.ParentGroup = GetValue<int>(dataReader, "ParentGrp");
                        account.Mobile = GetValue<string>(dataReader, "Mobile");
                        account.Email = GetValue<string>(dataReader, "Email");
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
        /// Returns contacts for the given account codes, adding birthday and anniversary only when
        /// those optional fields resolve to non-blank names.
        /// </summary>
        public IList<EDSContact> ListContact(List<long> codes)
        {
            IList<EDSContact> contacts = new List<EDSContact>();
            OleDbCommand command = null;
            bool hasBirthDayField = true, hasAnniversaryField = true;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSContact contact = null;

                string birthDayField = GetAccountMasterOptionalFieldName("Birthday");
                string anniversaryField = GetAccountMasterOptionalFieldName("Anniversary");

                // A blank mapped name clears the flag, so the loop below never reads a Birthday or
                // Anniversary column that the query may not select.
                if (string.IsNullOrWhiteSpace(birthDayField)) hasBirthDayField = false;
                if (string.IsNullOrWhiteSpace(anniversaryField)) hasAnniversaryField = false;

                command = CreateCommand(QueryHelperForAccess.ListContact(codes, birthDayField, anniversaryField));

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        contact = new EDSContact();
                        contact.CompanyName = Company.Name;
                        contact.Name = GetValue<string>(dataReader, "Name");
                        contact.Email = GetValue<string>(dataReader, "Email");
                        contact.Mobile = GetValue<string>(dataReader, "Mobile");
                        contact.Address = GetValue<string>(dataReader, "Address");
                        if (hasBirthDayField) contact.Birthday = GetValue<string>(dataReader, "Birthday");
                        if (hasAnniversaryField) contact.Anniversary = GetValue<string>(dataReader, "Anniversary");

                        //Mail address validation 
                        if (!string.IsNullOrWhiteSpace(contact.Email))
                        {
                            // Contacts are kept under these rules: an empty email keeps the
                            // contact, a valid email keeps it, and an invalid email keeps it only
                            // if a mobile number exists.
                            if (RegexUtility.IsValidEmail(contact.Email))
                            {
                                contacts.Add(contact);
                            }
                            else
                            {
                                // With an invalid email but a mobile number, the email is blanked
                                // so later mail steps skip it while the mobile stays usable; with
                                // neither, the contact is dropped.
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
        /// Returns false at the first listed account with a null or empty email; if ListAccount
        /// returns no accounts, the result stays true.
        /// </summary>
        public bool IsAccountMailExist(bool byGroup, string codes)
        {
            bool result = true;
            IList<EDSAccountLite1> accounts = ListAccount(byGroup, codes);
            foreach (EDSAccountLite1 account in accounts)
            {
                if (string.IsNullOrEmpty(account.Email))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the name and code of each item; ListFilterdAccount uses this when codes is "0".
        /// </summary>
        public IList<EDSItemLite1> ListItem()
        {
            IList<EDSItemLite1> items = new List<EDSItemLite1>();
            OleDbCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSItemLite1 item = null;

                command = CreateCommand(QueryHelperForAccess.ListItems());

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        item = new EDSItemLite1();
                        item.CompanyName = Company.Name;
                        item.Name = GetValue<string>(dataReader, "Name");
                        item.Code = GetValue<int>(dataReader, "Code");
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
        /// Lists item groups with name and code in the same row-to-entity pattern as the other
        /// lists.
        /// </summary>
        public IList<EDSItemGroup> ListItemGroup()
        {
            IList<EDSItemGroup> itemGroups = new List<EDSItemGroup>();
            OleDbCommand command = null;
            try
            {
                EDSItemGroup itemGroup = null;
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListItemGroups());

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        itemGroup = new EDSItemGroup();
                        itemGroup.CompanyName = Company.Name;
                        itemGroup.Name = GetValue<string>(dataReader, "Name");
                        itemGroup.Code = GetValue<int>(dataReader, "Code");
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
        /// Null or whitespace input is returned unchanged; otherwise each comma part is parsed as a
        /// long and written back, which strips surrounding spaces and leading zeros.
        /// </summary>
        private static string NormalizeCodes(string codes)
        {
            if (string.IsNullOrWhiteSpace(codes)) return codes;
            // Convert.ToInt64 throws FormatException on any non-numeric or empty part, so a
            // malformed code list fails here before it reaches query text.
            return string.Join(",", codes.Split(',').Select(t => Convert.ToInt64(t)));
        }

        /// <summary>
        /// Sums the pending amount for one account as of now; it has no SetConnectionString call,
        /// so it queries whatever database the caller last selected.
        /// </summary>
        private double GetPendingAmount(long accountCode)
        {
            OleDbCommand command = null;
            double amount = 0;
            try
            {
                command = CreateCommand(QueryHelperForAccess.GetPendingAmount());
                // OleDb binds parameters by position, not by name, so these calls must stay in the
                // order the query text expects them.
                AddInParameter(command, "@accountCode", OleDbType.Integer, accountCode);
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        // Amounts add up across every row; with no rows the result is 0.
                        amount = amount + GetValue<double>(dataReader, "PendingAmount");
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }
            return amount;
        }

        #region Stock Status Report
        /// <summary>
        /// Builds a stock status for the given item or group codes and material centre, with
        /// per-item closing stock and totals computed from the rows read.
        /// </summary>
        public EDSStockStatus StockStatusReport(string codes, long materialcenterCode,
                                                byte stockQuantity, double? limit, bool isGroup)
        {
            OleDbCommand command = null;
            IList<EDSStock> stocks = null;
            EDSStockStatus stockStatus = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                stocks = new List<EDSStock>();
                stockStatus = new EDSStockStatus();

                stockStatus.CompanyName = Company.Name;
                // Material centre code 0 means all centres and shows "ALL"; any other code is
                // looked up as a MaterialCentre master name.
                stockStatus.GodownName = materialcenterCode == 0 ? "ALL" : GetMasterName((byte)MasterType.MaterialCentre, materialcenterCode);
                stockStatus.StatusDate = DateTime.Now;

                command = CreateCommand(QueryHelperForAccess.StockStatusReport(NormalizeCodes(codes), materialcenterCode,
                                                                               stockQuantity, limit, isGroup));
                // The status date is the same moment used for StatusDate above, up to the few
                // instructions between them.
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    EDSStock stock;
                    while (dataReader.Read())
                    {
                        stock = new EDSStock();
                        stock.ItemCode = GetValue<int>(dataReader, "ItemCode");
                        stock.ItemName = GetValue<string>(dataReader, "ItemName");
                        stock.UnitName = GetValue<string>(dataReader, "UnitName");
                        stock.GroupName = GetValue<string>(dataReader, "GroupName");
                        stock.ClosingStock = GetValue<double>(dataReader, "ClosingStock");
                        stocks.Add(stock);
                    }
                    // The totals are taken after every row is read: ItemCount is the row count and
                    // TotalQuantity is the sum of ClosingStock, for example 3 rows of 10, 5 and -2
                    // give a count of 3 and a total of 13.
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

        #region Bill Receivable Reports
        /// <summary>
        /// Returns one account's overdue-bill report, or null when the account is deactivated or
        /// its pending total falls below limit.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReport(long accountCode, double? limit, int dayAfter,
                                                        int dayInterval, bool includePreviousFinancialYear)
        {
            OleDbCommand command = null;
            EDSBillsReceivable1 billsReceivable = null;
            double ledgerClosingBalance = 0;
            try
            {
                DateTime financialYearStartDate = GetFinancialYearStartDate(GetFinancialYear());
                // Including the previous year moves the report start back exactly one year from
                // the current financial year's start.
                if (includePreviousFinancialYear) financialYearStartDate = financialYearStartDate.AddYears(-1);

                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Returning here skips the report entirely; the finally block still runs with no
                // command created.
                if (IsMasterDeActivated((byte)MasterType.Account, accountCode)) return null;

                billsReceivable = new EDSBillsReceivable1();
                billsReceivable.CompanyName = Company.Name;
                billsReceivable.AccountName = GetMasterName((byte)MasterType.Account, accountCode);
                billsReceivable.AccountPrintName = GetMasterPrintName((int)MasterType.Account, accountCode);
                billsReceivable.FromDate = financialYearStartDate;
                billsReceivable.ToDate = DateTime.Now;
                // The ledger closing balance is read before the bills query and is only attached
                // after the limit check passes.
                ledgerClosingBalance = GetAccountClosingBalance(accountCode);
                command = CreateCommand(QueryHelperForAccess.BillsReceivableReport());
                AddInParameter(command, "@accountCode", OleDbType.Integer, accountCode);
                AddInParameter(command, "@startDate", OleDbType.DBDate, financialYearStartDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    IList<EDSBill> bills = new List<EDSBill>();
                    EDSBill bill = null;
                    while (dataReader.Read())
                    {
                        bill = new EDSBill();
                        bill.Date = GetValue<DateTime>(dataReader, "Date");
                        bill.Type = GetValue<short>(dataReader, "Type");
                        bill.TypeName = bill.Type.GetVoucherName(true);
                        bill.Number = GetValue<string>(dataReader, "Number");
                        bill.TotalAmount = GetValue<double>(dataReader, "TotalAmount");
                        bill.PendingAmount = GetValue<double>(dataReader, "PendingAmount");
                        bill.DueDate = GetValue<DateTime>(dataReader, "DueDate");
                        bill.ReferenceNumber = GetValue<string>(dataReader, "RefNo");
                        bill.ExceededDays = GetValue<int>(dataReader, "ExceededDay");
                        bill.ContactNumber = GetValue<string>(dataReader, "ContactNumber");
                        // A bill is kept when ExceededDays equals dayAfter or is a multiple of
                        // dayInterval + 1; with dayAfter 0 and dayInterval 2, days 0, 3, 6 and 9
                        // match.
                        if (dayAfter == 0)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                            {
                                bills.Add(bill);
                            }
                        }
                        else
                        {
                            // For a non-zero dayAfter, a bill must also be at least dayAfter days
                            // overdue; with dayAfter 5 and dayInterval 6, days 5, 7 and 14 match
                            // but 6 and 3 do not.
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
                    // Both totals add only negative values, so positive amounts on kept bills do
                    // not count toward them.
                    billsReceivable.TotalAmount = bills.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                    billsReceivable.PendingAmount = bills.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);
                    // The limit compares the magnitude of the pending total, so a pending total of
                    // -800 with a limit of 1000 returns null and no balances are set.
                    if (limit != null && Math.Abs(billsReceivable.PendingAmount) < limit) return null;
                    billsReceivable.LedgerBalance = ledgerClosingBalance;
                    // AccountBalance is the ledger balance minus the account's pending amount,
                    // taken from a second query after the bills reader has been disposed.
                    billsReceivable.AccountBalance = ledgerClosingBalance - GetPendingAmount(accountCode);
                }
            }
            finally
            {
                DropCommand(command);
            }
            return billsReceivable;
        }

        /// <summary>
        /// Builds the same receivable report for every account under a group, either as per-bill
        /// rows or as per-account summary rows.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReportGroupWise(long groupCode, double? limit, int dayAfter,
                                                                 int dayInterval, bool includePreviousFinancialYear, bool summaryOnly)
        {
            OleDbCommand command = null;
            IList<EDSBill> bills = null;
            EDSBillsReceivable1 billsReceivable = null;
            try
            {
                bills = new List<EDSBill>();
                billsReceivable = new EDSBillsReceivable1();
                DateTime financialYearStartDate = GetFinancialYearStartDate(GetFinancialYear());
                if (includePreviousFinancialYear) financialYearStartDate = financialYearStartDate.AddYears(-1);
                SetConnectionString(GetDatabase(GetFinancialYear()));

                billsReceivable.CompanyName = Company.Name;
                billsReceivable.AccountName = GetMasterName((byte)MasterType.AccountGroup, groupCode);
                billsReceivable.AccountPrintName = GetMasterPrintName((int)MasterType.AccountGroup, groupCode);
                billsReceivable.FromDate = financialYearStartDate;
                billsReceivable.ToDate = DateTime.Now;
                // GetAllAccountCode expands the group into account codes; a group with no accounts
                // returns null before any bills query is built.
                IList<long> accountCodes = GetAllAccountCode(groupCode, 0);
                if (accountCodes.Count == 0) return null;

                // The account codes go into the query text rather than a parameter, so only the
                // three date parameters are bound, in this order.
                command = CreateCommand(QueryHelperForAccess.BillsReceivableReport(accountCodes, summaryOnly));
                AddInParameter(command, "@startDate", OleDbType.DBDate, financialYearStartDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@statusDate", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader dataReader = ExecuteReader(command))
                {
                    EDSBill bill;
                    while (dataReader.Read())
                    {
                        bill = new EDSBill();
                        // Summary rows carry only the account and pending amount, so ExceededDays
                        // keeps whatever value a new EDSBill holds when the day filter below
                        // checks it.
                        if (summaryOnly)
                        {
                            bill.Account = GetValue<string>(dataReader, "Account");
                            // Pending amounts are rounded to two decimals through a formatted
                            // string, so 0.004 becomes 0 and 12.346 becomes 12.35; the format and
                            // parse both use the current culture.
                            bill.PendingAmount = double.Parse(string.Format("{0:0.00}", GetValue<double>(dataReader, "PendingAmount")));
                        }
                        else
                        {
                            bill.Account = GetValue<string>(dataReader, "Account");
                            bill.Date = GetValue<DateTime>(dataReader, "Date");
                            bill.Type = GetValue<short>(dataReader, "Type");
                            bill.TypeName = bill.Type.GetVoucherName(true);
                            bill.Number = GetValue<string>(dataReader, "Number");
                            bill.TotalAmount = GetValue<double>(dataReader, "TotalAmount");
                            bill.PendingAmount = double.Parse(string.Format("{0:0.00}", GetValue<double>(dataReader, "PendingAmount")));
                            bill.DueDate = GetValue<DateTime>(dataReader, "DueDate");
                            bill.ReferenceNumber = GetValue<string>(dataReader, "RefNo");
                            bill.ExceededDays = GetValue<int>(dataReader, "ExceededDay");
                            bill.ContactNumber = GetValue<string>(dataReader, "ContactNumber");
                        }
                        // The same day-filter rule as the single-account report is applied to each
                        // row here.
                        if (dayAfter == 0)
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
                }
                //remove pending amount 0 bills
                bills = bills.Where(t => t.PendingAmount != 0).ToList();
                // After the zero-pending filter, bills whose amount rounded to 0.00 are gone, so
                // BillCount counts only bills with a non-zero pending amount.
                billsReceivable.Bills = bills;
                billsReceivable.BillCount = bills.Count;
                billsReceivable.TotalAmount = bills.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                // The positive and negative parts are summed separately and then added, which
                // gives the net pending total, for example 500 and -300 give 200.
                billsReceivable.PendingAmount = bills.Sum(t => t.PendingAmount > 0 ? t.PendingAmount : 0) + 
                                                bills.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);
                // A report whose net pending magnitude is under limit becomes null here, after
                // every field has been filled.
                if (limit != null && Math.Abs(billsReceivable.PendingAmount) < limit) return null;
            }
            finally
            {
                DropCommand(command);
            }
            return billsReceivable;
        }
        #endregion
    }
}
