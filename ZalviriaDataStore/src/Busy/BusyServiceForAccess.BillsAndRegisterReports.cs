/*
 * Builds report objects for account statements, outstanding bills, registers and dashboard
 * summaries from a company's Access database through OleDb. Most public methods follow the same
 * sequence. They point the shared connection string at the current financial year's database, fill
 * the report header from Company and master names, and build SQL with QueryHelperForAccess. They
 * then bind date parameters, read each row into an entity, and compute counts and signed totals in
 * memory. The account ledger instead walks one database per fiscal year, carrying its opening and
 * running balance across them. Each command is released in a finally block through DropCommand, so
 * a failing query still reaches that release.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess
    {
        #region AccountStatementReports

        /// <summary>
        /// Returns the header fields and the bill rows the receivable query yields for one account.
        /// billStatus goes into the query text and is also copied onto the report, so the caller
        /// can see which filter produced it.
        /// </summary>
        public EDSBillsReceivable BillsReceivableReport(long accountCode, DateTime startDate, DateTime endDate,
            DateTime statusDate,
            DSBillStatus billStatus)
        {
            // Both are declared outside the try so the finally block can reach the command and the
            // report can be returned after it.
            OleDbCommand cmd = null;
            EDSBillsReceivable ll = null;
            try
            {
                // The connection string is shared state. It is switched to the current financial
                // year's database before any lookup or command below, which depend on it.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSBillsReceivable
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    AccountName = GetMasterName((byte) DSMasterType.Account, accountCode),
                    FromDate = startDate,
                    ToDate = endDate,
                    StatusDate = statusDate,
                    BillStatus = billStatus
                };
                // The account and status filters are built into the SQL text, while the three
                // dates are bound as DBDate parameters. OleDb binds text-command parameters by
                // position, not by name, so these AddInParameter calls must stay in the same order
                // as the placeholders in the generated query.
                cmd = CreateCommand(QueryHelperForAccess.BillsReceivableReport(accountCode, billStatus));
                AddInParameter(cmd, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmd, "@endDate", OleDbType.DBDate, endDate);
                AddInParameter(cmd, "@statusDate", OleDbType.DBDate, statusDate);
                // The using block disposes the reader before the finally block drops the command.
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSBill>();
                    while (dr.Read())
                    {
                        var bb = new EDSBill
                        {
                            Date = GetValue<DateTime>(dr, "Date"),
                            Type = GetValue<short>(dr, "Type"),
                            Code = GetValue<int>(dr, "Code")
                        };
                        // TypeName is set after the initializer because it is derived from Type,
                        // which has to be read first.
                        bb.TypeName = BusyUtility.GetVoucherName(bb.Type, true);
                        bb.Number = GetValue<string>(dr, "Number");
                        bb.TotalAmount = GetValue<double>(dr, "TotalAmount");
                        bb.PendingAmount = GetValue<double>(dr, "PendingAmount");
                        bb.DueDate = GetValue<DateTime>(dr, "DueDate");
                        bb.ReferenceCode = GetValue<int>(dr, "RefCode");
                        bb.ReferenceNumber = GetValue<string>(dr, "RefNo");
                        // ExceededDays comes straight from the query's ExceededDay column; nothing
                        // in this method compares DueDate with statusDate itself.
                        bb.ExceededDays = GetValue<int>(dr, "ExceededDay");
                        bb.ContactNumber = GetValue<string>(dr, "ContactNumber");
                        tt.Add(bb);
                    }
                    ll.Bills = tt;
                    // BillCount is taken from the list, so an empty result gives a count of zero
                    // and an empty, non-null Bills list.
                    ll.BillCount = tt.Count;
                    // Receivable totals keep only negative values and keep their sign. For rows
                    // with TotalAmount -500, 300 and -200, TotalAmount becomes -700; the 300 row
                    // is still listed but adds nothing. The same rule applies to PendingAmount.
                    ll.TotalAmount = tt.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
                    ll.PendingAmount = tt.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        /// <summary>
        /// Mirrors BillsReceivableReport with the payable query. The only difference in the C# is
        /// the sign of the values kept by the totals below.
        /// </summary>
        public EDSBillsPayable BillsPayableReport(long accountCode, DateTime startDate, DateTime endDate,
            DateTime statusDate,
            DSBillStatus billStatus)
        {
            OleDbCommand cmd = null;
            EDSBillsPayable ll = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSBillsPayable
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    AccountName = GetMasterName((byte) DSMasterType.Account, accountCode),
                    FromDate = startDate,
                    ToDate = endDate,
                    StatusDate = statusDate,
                    BillStatus = billStatus
                };
                // As in the receivable report, the three date parameters are positional and must
                // match the placeholder order of the generated SQL.
                cmd = CreateCommand(QueryHelperForAccess.BillsPayableReport(accountCode, billStatus));
                AddInParameter(cmd, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmd, "@endDate", OleDbType.DBDate, endDate);
                AddInParameter(cmd, "@statusDate", OleDbType.DBDate, statusDate);
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSBill>();
                    while (dr.Read())
                    {
                        var bb = new EDSBill
                        {
                            Date = GetValue<DateTime>(dr, "Date"),
                            Code = GetValue<int>(dr, "Code"),
                            Type = GetValue<short>(dr, "Type")
                        };
                        bb.TypeName = BusyUtility.GetVoucherName(bb.Type, true);
                        bb.Number = GetValue<string>(dr, "Number");
                        bb.TotalAmount = GetValue<double>(dr, "TotalAmount");
                        bb.PendingAmount = GetValue<double>(dr, "PendingAmount");
                        bb.DueDate = GetValue<DateTime>(dr, "DueDate");
                        bb.ReferenceCode = GetValue<int>(dr, "RefCode");
                        bb.ReferenceNumber = GetValue<string>(dr, "RefNo");
                        bb.ExceededDays = GetValue<int>(dr, "ExceededDay");
                        bb.ContactNumber = GetValue<string>(dr, "ContactNumber");
                        tt.Add(bb);
                    }
                    ll.Bills = tt;
                    ll.BillCount = tt.Count;
                    // Payable totals keep only positive values, the reverse of the receivable
                    // report. For -500, 300 and 200, TotalAmount is 500. With no rows both totals
                    // are zero.
                    ll.TotalAmount = tt.Sum(t => t.TotalAmount > 0 ? t.TotalAmount : 0);
                    ll.PendingAmount = tt.Sum(t => t.PendingAmount > 0 ? t.PendingAmount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        /// <summary>
        /// Lists accounts with an outstanding receivable amount as of reportDate, optionally
        /// narrowed to one account group and the codes GetChildGroups returns for it.
        /// </summary>
        public EDSAmountReceivable AmountReceivableReport(long groupCode, DateTime reportDate)
        {
            OleDbCommand cmd = null;
            EDSAmountReceivable ll = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSAmountReceivable
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    ReportDate = reportDate
                };
                // When groupCode is 0 this empty list is what reaches the query helper, and
                // AccountGroupName stays unset on the report.
                List<long> accountcodes = new List<long>();
                if (groupCode != 0)
                {
                    ll.AccountGroupName = GetMasterName((byte) DSMasterType.AccountGroup, groupCode);
                    // The group's expanded code list is passed into the query text rather than
                    // bound as parameters.
                    accountcodes = GetChildGroups(groupCode, 1);
                }
                cmd = CreateCommand(QueryHelperForAccess.AmountReceivableReport(accountcodes));
                // reportDate is the only bound parameter; any group filter lives in the SQL text.
                AddInParameter(cmd, "@reportDate", OleDbType.DBDate, reportDate);
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSAmount1>();
                    while (dr.Read())
                    {
                        var bb = new EDSAmount1();
                        bb.Code = GetValue<long>(dr, "Code");
                        bb.AccountName = GetValue<string>(dr, "Name");
                        bb.MobileNo = GetValue<string>(dr, "Mobile");
                        // Amounts are stored as absolute values, so a row of -1250 becomes 1250
                        // and the sign returned by the query is dropped.
                        bb.Amount = Math.Abs(GetValue<double>(dr, "Amount"));
                        tt.Add(bb);
                    }
                    ll.Amounts = tt;
                    // Every Amount is already non-negative, so the > 0 filter only skips zero
                    // rows. For 1250, 0 and 300 the total is 1550.
                    ll.TotalAmount = tt.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        /// <summary>
        /// Same flow as AmountReceivableReport using the payable query, including the optional
        /// group expansion when groupCode is not 0.
        /// </summary>
        public EDSAmountPayable AmountPayableReport(long groupCode, DateTime reportDate)
        {
            OleDbCommand cmd = null;
            EDSAmountPayable ll = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSAmountPayable
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    ReportDate = reportDate
                };
                List<long> accountcodes = new List<long>();
                if (groupCode != 0)
                {
                    ll.AccountGroupName = GetMasterName((byte) DSMasterType.AccountGroup, groupCode);
                    accountcodes = GetChildGroups(groupCode, 1);
                }
                ll.ReportDate = reportDate;
                cmd = CreateCommand(QueryHelperForAccess.AmountPayableReport(accountcodes));
                AddInParameter(cmd, "@reportDate", OleDbType.DBDate, reportDate);
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSAmount1>();
                    while (dr.Read())
                    {
                        var bb = new EDSAmount1();
                        bb.Code = GetValue<long>(dr, "Code");
                        bb.AccountName = GetValue<string>(dr, "Name");
                        bb.MobileNo = GetValue<string>(dr, "Mobile");
                        // The absolute value is taken here too, so the listed amounts and the
                        // total are positive whatever sign the payable query returns.
                        bb.Amount = Math.Abs(GetValue<double>(dr, "Amount"));
                        tt.Add(bb);
                    }
                    ll.Amounts = tt;
                    ll.TotalAmount = tt.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        /// <summary>
        /// Builds a ledger that can span several yearly database files. The opening balance is read
        /// once, for the day before startDate, from the first database that exists. Each year's
        /// transactions are then appended with a running balance.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(long accountCode, DateTime startDate, DateTime endDate)
        {
            OleDbCommand cmd = null;
            EDSAccountLedger ll = null;
            IList<EDSTransaction> tt = null;
            // This calendar-year value is replaced by GetFiscalYear(startDate) inside the try
            // before it is first used.
            var fiscalYear = (short) startDate.Year;
            // Holds only the sum of movements, not the opening balance, and keeps growing across
            // every yearly database read.
            double closingBalance = 0;
            // Ensures the header and opening balance are filled from the first existing database
            // only, not overwritten on later years.
            var foundOpening = false;
            try
            {
                tt = new List<EDSTransaction>();
                ll = new EDSAccountLedger();
                fiscalYear = GetFiscalYear(startDate);
                do
                {
                    // Years without a database file are skipped. In a do-while, continue jumps to
                    // the loop condition, so the incremented year is still checked against the end
                    // year before another pass.
                    if (!File.Exists(GetDatabase(fiscalYear)))
                    {
                        fiscalYear++;
                        continue;
                    }
                    SetConnectionString(GetDatabase(fiscalYear));
                    if (!foundOpening)
                    {
                        ll.CompanyName = Company.Name;
                        ll.CompanyPrintName = Company.Print;
                        ll.AccountName = GetMasterName((byte) DSMasterType.Account, accountCode);
                        ll.FromDate = startDate;
                        ll.ToDate = endDate;
                        // The opening balance is the account's balance at the end of the day
                        // before startDate, so movements on startDate itself fall into the
                        // transaction list instead.
                        ll.OpeningBalance = GetAccountClosingBalanceMain(accountCode, startDate.AddDays(-1));
                        foundOpening = true;
                    }
                    // A fresh command is built for each yearly database. accountCode is used both
                    // in the query text and as the first positional parameter, ahead of the two
                    // dates.
                    cmd = CreateCommand(QueryHelperForAccess.AccountLedgerReport(accountCode));
                    AddInParameter(cmd, "@accountCode", OleDbType.Integer, accountCode);
                    AddInParameter(cmd, "@startDate", OleDbType.DBDate, startDate);
                    AddInParameter(cmd, "@endDate", OleDbType.DBDate, endDate);
                    using (var dr = ExecuteReader(cmd))
                    {
                        EDSTransaction bb;
                        while (dr.Read())
                        {
                            bb = new EDSTransaction();
                            bb.Date = GetValue<DateTime>(dr, "Date");
                            bb.Type = GetValue<short>(dr, "Type");
                            bb.TypeName = BusyUtility.GetVoucherName(bb.Type, true);
                            bb.Number = GetValue<string>(dr, "Number");
                            bb.Code = GetValue<int>(dr, "Code");
                            bb.Amount = GetValue<double>(dr, "Amount");
                            closingBalance += bb.Amount;
                            // Running balance example: OpeningBalance 1000 with amounts -200 then
                            // 500 gives Balance 800 then 1300. The sum carries over into the next
                            // year's rows.
                            bb.Balance = ll.OpeningBalance + closingBalance;
                            bb.Desc = GetValue<string>(dr, "Narration");
                            tt.Add(bb);
                        }
                    }
                    fiscalYear++;
                } while (fiscalYear != endDate.Year + 1);
                ll.Transactions = tt;
                ll.TransactionCount = tt.Count;
                // Debits are the sum of negative amounts and credits the sum of positive ones, so
                // TotalDebit is zero or negative. For -200 and 500, TotalDebit is -200 and
                // TotalCredit 500.
                ll.TotalDebit = tt.Sum(t => t.Amount < 0 ? t.Amount : 0);
                ll.TotalCredit = tt.Sum(t => t.Amount > 0 ? t.Amount : 0);
                // When rows exist this equals the last transaction's Balance. With none it equals
                // OpeningBalance.
                ll.ClosingBalance = ll.OpeningBalance + closingBalance;
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        /// <summary>
        /// Lists the rows the day book query returns for the date range in the current financial
        /// year's database, each with its account. Totals are split into negative debits and
        /// positive credits, as in the ledger.
        /// </summary>
        public EDSDayBook DayBookReport(DateTime startDate, DateTime endDate)
        {
            OleDbCommand cmd = null;
            EDSDayBook ll = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSDayBook
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    FromDate = startDate,
                    ToDate = endDate
                };
                // The query takes no filters in its text; the date range is bound positionally as
                // start then end.
                cmd = CreateCommand(QueryHelperForAccess.DayBookReport());
                AddInParameter(cmd, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmd, "@endDate", OleDbType.DBDate, endDate);
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSTransaction>();
                    while (dr.Read())
                    {
                        var bb = new EDSTransaction();
                        bb.Code = GetValue<int>(dr, "Code");
                        bb.Date = GetValue<DateTime>(dr, "Date");
                        bb.Type = GetValue<short>(dr, "Type");
                        bb.TypeName = BusyUtility.GetVoucherName(bb.Type, true);
                        bb.Number = GetValue<string>(dr, "Number");
                        bb.AccountCode = GetValue<int>(dr, "AccountCode");
                        bb.AccountName = GetValue<string>(dr, "AccountName");
                        bb.Amount = GetValue<double>(dr, "Amount");
                        bb.Desc = GetValue<string>(dr, "Narration");
                        tt.Add(bb);
                    }
                    ll.Transactions = tt;
                    ll.TransactionCount = tt.Count;
                    ll.TotalDebit = tt.Sum(t => t.Amount < 0 ? t.Amount : 0);
                    ll.TotalCredit = tt.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        #endregion

        #region Registers

        /// <summary>
        /// Reads the sale register for the current financial year. accountCode, seriesCode and
        /// saleTypeCode are applied in the query text, while only the account and sale type names
        /// are looked up for the header.
        /// </summary>
        public EDSSaleRegister SaleRegisterReport(long accountCode, long seriesCode, long saleTypeCode,
            DateTime startDate, DateTime endDate)
        {
            OleDbCommand cmd = null;
            EDSSaleRegister ll = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSSaleRegister
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    AccountName = GetMasterName((byte) DSMasterType.Account, accountCode, true),
                    SaleTypeName = GetMasterName((byte) DSMasterType.ItemGroup, saleTypeCode, true),
                    FromDate = startDate,
                    ToDate = endDate
                };
                cmd = CreateCommand(QueryHelperForAccess.SaleRegisterReport(accountCode, seriesCode, saleTypeCode));
                AddInParameter(cmd, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmd, "@endDate", OleDbType.DBDate, endDate);
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSTransaction1>();
                    while (dr.Read())
                    {
                        var tran = new EDSTransaction1();
                        tran.Code = GetValue<int>(dr, "Code");
                        tran.Date = GetValue<DateTime>(dr, "Date");
                        tran.Type = GetValue<short>(dr, "Type");
                        tran.TypeName = BusyUtility.GetVoucherName(tran.Type, true);
                        tran.Number = GetValue<string>(dr, "Number");
                        tran.AccountCode = GetValue<int>(dr, "AccountCode");
                        tran.AccountName = GetValue<string>(dr, "AccountName");
                        tran.Amount = GetValue<double>(dr, "Amount");
                        tran.SaleAmount = GetValue<double>(dr, "SaleAmount");
                        tran.SaleTypeCode = GetValue<int>(dr, "SaleTypeCode");
                        tran.SaleTypeName = GetValue<string>(dr, "SaleTypeName");
                        tt.Add(tran);
                    }
                    ll.Transactions = tt;
                    ll.TransactionCount = tt.Count;
                    // Totals count only positive Amount and SaleAmount values. A row with Amount
                    // -40 is listed but adds nothing, and an empty register gives zeros.
                    ll.TotalAmount = tt.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    ll.TotalSaleAmount = tt.Sum(t => t.SaleAmount > 0 ? t.SaleAmount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        /// <summary>
        /// Same pattern as SaleRegisterReport without a series filter. purchaseTypeCode is likewise
        /// resolved as an ItemGroup master for the header name.
        /// </summary>
        public EDSPurchaseRegister PurchaseRegisterReport(long accountCode, long purchaseTypeCode, DateTime startDate,
            DateTime endDate)
        {
            OleDbCommand cmd = null;
            EDSPurchaseRegister ll = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                ll = new EDSPurchaseRegister
                {
                    CompanyName = Company.Name,
                    CompanyPrintName = Company.Print,
                    AccountName = GetMasterName((byte) DSMasterType.Account, accountCode, true),
                    PurchaseTypeName = GetMasterName((byte) DSMasterType.ItemGroup, purchaseTypeCode, true),
                    FromDate = startDate,
                    ToDate = endDate
                };
                cmd = CreateCommand(QueryHelperForAccess.PurchaseRegisterReport(accountCode, purchaseTypeCode));
                AddInParameter(cmd, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmd, "@endDate", OleDbType.DBDate, endDate);
                using (var dr = ExecuteReader(cmd))
                {
                    var tt = new List<EDSTransaction2>();
                    while (dr.Read())
                    {
                        var tran = new EDSTransaction2();
                        tran.Code = GetValue<int>(dr, "Code");
                        tran.Date = GetValue<DateTime>(dr, "Date");
                        tran.Type = GetValue<short>(dr, "Type");
                        tran.TypeName = BusyUtility.GetVoucherName(tran.Type, true);
                        tran.Number = GetValue<string>(dr, "Number");
                        tran.AccountCode = GetValue<int>(dr, "AccountCode");
                        tran.AccountName = GetValue<string>(dr, "AccountName");
                        tran.Amount = GetValue<double>(dr, "Amount");
                        tran.PurchaseAmount = GetValue<double>(dr, "PurchaseAmount");
                        tran.PurchaseTypeCode = GetValue<int>(dr, "PurchaseTypeCode");
                        tran.PurchaseTypeName = GetValue<string>(dr, "PurchaseTypeName");
                        tt.Add(tran);
                    }
                    ll.Transactions = tt;
                    ll.TransactionCount = tt.Count;
                    // As in the sale register, only positive Amount and PurchaseAmount values are
                    // summed; negative rows stay listed but add nothing.
                    ll.TotalAmount = tt.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    ll.TotalPurchaseAmount = tt.Sum(t => t.PurchaseAmount > 0 ? t.PurchaseAmount : 0);
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ll;
        }

        #endregion

        #region Details

        /// <summary>
        /// Assembles a summary from separate helper calls, each returning one figure. This method
        /// sets no connection string itself, so it relies on whatever those helpers do.
        /// </summary>
        public EDSAccountDetails AccountAmountDetailsReport()
        {
            // An object initializer evaluates its assignments in written order, so the helpers run
            // one after another from cash to income.
            var ll = new EDSAccountDetails
            {
                CompanyName = Company.Name,
                CashAmount = GetCashAccountAmount(),
                BankAmount = GetBankAccountAmount(),
                AmountPayables = GetAmountPayable(),
                AmountReceivables = GetAmountReceivable(),
                Expense = GetExpense(),
                Income = GetIncome()
            };
            return ll;
        }

        /// <summary>
        /// Same composition approach for total stock and pending purchase and sale orders, with
        /// only CompanyName taken from the header.
        /// </summary>
        public EDSInventoryDetails InventoryStockDetailsReport()
        {
            var ll = new EDSInventoryDetails
            {
                CompanyName = Company.Name,
                TotalStock = GetTotalStock(),
                PendingPurchaseOrders = GetPurchaseOrders(),
                PendingSaleOrders = GetSaleOrders()
            };
            return ll;
        }

        #endregion

        #region Transaction

        /// <summary>
        /// Reads tax figures for one item line in a voucher, with query text chosen by
        /// Company.Version. Each row read replaces tax, so with several rows the last one is
        /// returned, and with none the result is null.
        /// </summary>
        private EDSItemTax GetItemTax(long voucherCode, long itemCode, byte voucherType)
        {
            OleDbCommand cmd = null;
            EDSItemTax tax = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.GetItemTax(Company.Version));
                // voucherCode and itemCode are bound positionally in this order, which must match
                // the placeholders of the version-specific query.
                AddInParameter(cmd, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(cmd, "@itemCode", OleDbType.Integer, itemCode);
                using (var dr = ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        // TotalGstAmount is read from its own column rather than summed from the
                        // component amounts.
                        tax = new EDSItemTax
                        {
                            CgstAmount = GetValue<double>(dr, "Amount1"),
                            CgstRate = GetValue<double>(dr, "Rate1"),
                            SgstAmount = GetValue<double>(dr, "Amount2"),
                            SgstRate = GetValue<double>(dr, "Rate2"),
                            IgstAmount = GetValue<double>(dr, "Amount1"),
                            IgstRate = GetValue<double>(dr, "Rate1"),
                            TotalGstAmount = GetValue<double>(dr, "TotalAmount")
                        };
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return tax;
        }

        /// <summary>
        /// Reads discount details for one item line in a voucher. As in GetItemTax, each row
        /// replaces discount, so the last matching row wins and no rows yields null.
        /// </summary>
        private EDSDiscount GetItemDiscount(long voucherCode, long itemCode, byte voucherType)
        {
            OleDbCommand cmd = null;
            EDSDiscount discount = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.GetItemDiscount());
                AddInParameter(cmd, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(cmd, "@itemCode", OleDbType.Integer, itemCode);
                using (var dr = ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        // Value is read as text while the other figures are doubles or an int.
                        discount = new EDSDiscount
                        {
                            Price = GetValue<double>(dr, "Price"),
                            AltPrice = GetValue<double>(dr, "Price"),
                            DiffPrice = GetValue<double>(dr, "DiffPrice"),
                            Code = GetValue<int>(dr, "Code"),
                            Discount = GetValue<double>(dr, "Discount"),
                            Value = GetValue<string>(dr, "Value")
                        };
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return discount;
        }

        #endregion
    }
}
