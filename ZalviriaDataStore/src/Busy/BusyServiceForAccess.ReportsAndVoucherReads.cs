/*
 * Reads account and inventory reports, and voucher details with their child records, from the
 * per-year Access databases of one company. Each query method first points the shared connection
 * string at a year's database with SetConnectionString(GetDatabase(year)). It then builds a
 * command from QueryHelperForAccess, binds parameters, copies reader rows into entity objects and
 * drops the command in a finally block. Every method resets the connection string before its own
 * query, so a call made in the middle of another method leaves the connection pointed at the year
 * that call chose. The voucher readers load the header row first, then pass its voucher type to
 * ListTransaction, ListCostCentres and ListAccountReferences to fill the child lists.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Service Implementations

        #region Reports

        /// <summary>
        /// Builds a ledger that can cross financial years. It runs the same dated query against
        /// every year's database from startDate.Year through endDate.Year and threads one running
        /// balance through all of them, so balances continue across year boundaries instead of
        /// restarting.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(long accountCode, DateTime startDate, DateTime endDate)
        {
            OleDbCommand command = null;
            EDSAccountLedger report = null;
            IList<EDSTransaction> transactions = null;
            // The year counter starts at the start date's calendar year and is also the loop
            // cursor. Each database holds one year, so the loop visits one database per step.
            short financialYear = (short)startDate.Year;
            // The running sum of amounts across every year read so far. It is added to the opening
            // balance to give each row's balance and, at the end, the closing balance.
            double balance = 0D;
            // Becomes true once the header fields have been filled. This keeps the opening balance
            // from being fetched again for later years.
            bool isFirstTime = false;
            try
            {
                transactions = new List<EDSTransaction>();
                report = new EDSAccountLedger();
                do
                {
                    // Years with no database file are skipped. If no year in the range has a file,
                    // the header fields keep their defaults and OpeningBalance stays 0.
                    if (!File.Exists(GetDatabase(financialYear)))
                    {
                        // This increment must come before continue. In a do-while, continue jumps
                        // straight to the condition, so without it the same missing year would be
                        // tested forever.
                        financialYear++;
                        continue;
                    }

                    SetConnectionString(GetDatabase(financialYear));

                    // The header is filled from the first database that exists. The opening
                    // balance is taken there as the closing balance on the day before startDate.
                    if (!isFirstTime)
                    {
                        report.CompanyName = this.Company.Name;
                        report.AccountName = GetMasterName((byte)MasterType.Accounts, accountCode);
                        report.FromDate = startDate;
                        report.ToDate = endDate;
                        report.OpeningBalance = GetAccountClosingBalanceMain(accountCode, startDate.AddDays(-1));
                        isFirstTime = true;
                    }

                    // OLE DB binds parameters by position, not by name. The order of these
                    // AddInParameter calls must therefore match the order of the placeholders in
                    // the query text. The same unchanged date range is sent to every year's
                    // database.
                    command = CreateCommand(QueryHelperForAccess.AccountLedgerReport(accountCode));
                    AddInParameter(command, "@accountCode", OleDbType.Integer, accountCode);
                    AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                    AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);

                    using (OleDbDataReader reader = ExecuteReader(command))
                    {
                        while (reader.Read())
                        {
                            EDSTransaction transaction = new EDSTransaction();
                            transaction.Date = GetValue<DateTime>(reader, "Date");
                            transaction.Type = GetValue<short>(reader, "Type");
                            transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                            transaction.Number = GetValue<string>(reader, "Number");
                            transaction.Code = GetValue<int>(reader, "Code");
                            transaction.Amount = GetValue<double>(reader, "Amount");
                            // Each row's balance is the opening balance plus everything read so
                            // far. For example, with an opening balance of 1000 and amounts -200
                            // then 500, the row balances are 800 and 1300.
                            balance += transaction.Amount;
                            transaction.Balance = report.OpeningBalance + balance;
                            transaction.Desc = GetValue<string>(reader, "Narration");

                            transactions.Add(transaction);
                        }
                    }

                    // The loop stops after the year equal to endDate.Year has been handled. For a
                    // start in 2021 and an end in 2023, it visits 2021, 2022 and 2023.
                    financialYear++;
                } while (financialYear != endDate.Year + 1);

                report.Transactions = transactions;
                report.TransactionCount = transactions.Count;
                // Negative amounts count as debits and positive amounts as credits. TotalDebit
                // therefore comes out as zero or negative. For amounts -200 and 500, TotalDebit is
                // -200 and TotalCredit is 500.
                report.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                report.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                // The closing balance matches the last row's balance when there are rows, and
                // equals the opening balance when there are none.
                report.ClosingBalance = report.OpeningBalance + balance;
            }
            finally
            {
                DropCommand(command, true);
            }

            return report;
        }

        /// <summary>
        /// Lists every transaction between the two dates. Unlike the ledger, it reads only the
        /// database of the current financial year from GetFinancialYear, and it keeps no running
        /// balance.
        /// </summary>
        public EDSDayBook DayBookReport(DateTime startDate, DateTime endDate)
        {
            OleDbCommand command = null;
            EDSDayBook report = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                report = new EDSDayBook();
                report.CompanyName = this.Company.Name;
                report.FromDate = startDate;
                report.ToDate = endDate;

                command = CreateCommand(QueryHelperForAccess.DayBookReport());
                AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSTransaction> transactions = new List<EDSTransaction>();

                    while (reader.Read())
                    {
                        EDSTransaction transaction = new EDSTransaction();
                        transaction.Code = GetValue<int>(reader, "Code");
                        transaction.Date = GetValue<DateTime>(reader, "Date");
                        transaction.Type = GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = GetValue<string>(reader, "Number");
                        transaction.AccountCode = GetValue<int>(reader, "AccountCode");
                        transaction.AccountName = GetValue<string>(reader, "AccountName");
                        transaction.Amount = GetValue<double>(reader, "Amount");
                        transaction.Desc = GetValue<string>(reader, "Narration");

                        transactions.Add(transaction);
                    }

                    report.Transactions = transactions;
                    report.TransactionCount = transactions.Count;
                    // The totals split rows by sign, as in the ledger: negative amounts add to
                    // TotalDebit and positive amounts add to TotalCredit.
                    report.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                    report.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return report;
        }

        /// <summary>
        /// Builds a sale register for one database year. The account, series and sale-type filters
        /// go into the query text through QueryHelperForAccess, while the dates are bound as
        /// parameters. The header names are looked up through GetMasterName before the query runs.
        /// </summary>
        public EDSSaleRegister SaleRegisterReport(long accountCode, long seriesCode, long saleTypeCode, DateTime startDate,
            DateTime endDate)
        {
            OleDbCommand command = null;
            EDSSaleRegister report = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                report = new EDSSaleRegister();
                report.CompanyName = this.Company.Name;
                report.AccountName = GetMasterName((byte)MasterType.Accounts, accountCode, true);
                report.SaleTypeName = GetMasterName((byte)MasterType.SaleType, saleTypeCode, true);
                report.FromDate = startDate;
                report.ToDate = endDate;

                // The three codes shape the query text itself. Only the two dates are sent as
                // parameters, so just those two are added below.
                command = CreateCommand(QueryHelperForAccess.SaleRegisterReport(accountCode, seriesCode, saleTypeCode));
                AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSTransaction1> transactions = new List<EDSTransaction1>();

                    while (reader.Read())
                    {
                        EDSTransaction1 transaction = new EDSTransaction1();
                        transaction.Code = GetValue<int>(reader, "Code");
                        transaction.Date = GetValue<DateTime>(reader, "Date");
                        transaction.Type = GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = GetValue<string>(reader, "Number");
                        transaction.AccountCode = GetValue<int>(reader, "AccountCode");
                        transaction.AccountName = GetValue<string>(reader, "AccountName");
                        transaction.Amount = GetValue<double>(reader, "Amount");
                        transaction.SaleAmount = GetValue<double>(reader, "SaleAmount");
                        transaction.GodownCode = GetValue<int>(reader, "GodownCode");
                        transaction.GodownName = GetValue<string>(reader, "GodownName");

                        transactions.Add(transaction);
                    }

                    report.Transactions = transactions;
                    report.TransactionCount = transactions.Count;
                    // Only positive values count toward each total. For Amount values 100 and -30,
                    // TotalAmount is 100. SaleAmount is summed separately by the same rule.
                    report.TotalAmount = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    report.TotalSaleAmount = transactions.Sum(t => t.SaleAmount > 0 ? t.SaleAmount : 0);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return report;
        }

        /// <summary>
        /// Builds a purchase register the same way as the sale register. It uses the same
        /// single-year database, with the account and purchase-type codes built into the query text
        /// and the dates bound as parameters.
        /// </summary>
        public EDSPurchaseRegister PurchaseRegisterReport(long accountCode, long purchaseTypeCode, DateTime startDate,
            DateTime endDate)
        {
            OleDbCommand command = null;
            EDSPurchaseRegister report = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                report = new EDSPurchaseRegister();
                report.CompanyName = this.Company.Name;
                report.AccountName = GetMasterName((byte)MasterType.Accounts, accountCode, true);
                report.PurchaseTypeName = GetMasterName((byte)MasterType.SaleType, purchaseTypeCode, true);
                report.FromDate = startDate;
                report.ToDate = endDate;

                command = CreateCommand(QueryHelperForAccess.PurchaseRegisterReport(accountCode, purchaseTypeCode));
                AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    IList<EDSTransaction2> transactions = new List<EDSTransaction2>();

                    while (reader.Read())
                    {
                        EDSTransaction2 transaction = new EDSTransaction2();
                        transaction.Code = GetValue<int>(reader, "Code");
                        transaction.Date = GetValue<DateTime>(reader, "Date");
                        transaction.Type = GetValue<short>(reader, "Type");
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = GetValue<string>(reader, "Number");
                        transaction.AccountCode = GetValue<int>(reader, "AccountCode");
                        transaction.AccountName = GetValue<string>(reader, "AccountName");
                        transaction.Amount = GetValue<double>(reader, "Amount");
                        transaction.PurchaseAmount = GetValue<double>(reader, "PurchaseAmount");
                        transaction.GodownCode = GetValue<int>(reader, "GodownCode");
                        transaction.GodownName = GetValue<string>(reader, "GodownName");

                        transactions.Add(transaction);
                    }

                    report.Transactions = transactions;
                    report.TransactionCount = transactions.Count;
                    // As in the sale register, negative Amount and PurchaseAmount values are left
                    // out of both totals.
                    report.TotalAmount = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    report.TotalPurchaseAmount = transactions.Sum(t => t.PurchaseAmount > 0 ? t.PurchaseAmount : 0);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return report;
        }

        /// <summary>
        /// Builds a summary from six helper calls, each run in turn. This method sets no connection
        /// string itself, so each figure comes from whatever database its helper selects.
        /// </summary>
        public EDSAccountDetails AccountAmountDetailsReport()
        {
            EDSAccountDetails report = null;

            report = new EDSAccountDetails();
            report.CompanyName = this.Company.Name;
            report.CashAmount = GetCashAccountAmount();
            report.BankAmount = GetBankAccountAmount();
            report.AmountPayables = GetAmountPayable();
            report.AmountReceivables = GetAmountReceivable();
            report.Expense = GetExpense();
            report.Income = GetIncome();

            return report;
        }

        /// <summary>
        /// Combines the company name with three inventory figures, each produced by its own helper
        /// in the order shown.
        /// </summary>
        public EDSInventoryDetails InventoryStockDetailsReport()
        {
            EDSInventoryDetails report = null;

            report = new EDSInventoryDetails();
            report.CompanyName = this.Company.Name;
            report.TotalStock = GetTotalStock();
            report.PendingPurchaseOrders = GetPurchaseOrders();
            report.PendingSaleOrders = GetSaleOrders();

            return report;
        }

        #endregion

        #region Transaction

        /// <summary>
        /// Reads the tax breakdown for one item on one voucher. The query text depends on
        /// Company.Version. It returns null when no row matches.
        /// </summary>
        private EDSItemTax GetItemTax(long voucherCode, long itemCode, byte voucherType)
        {
            OleDbCommand command = null;
            EDSItemTax item = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.GetItemTax(Company.Version));
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@itemCode", OleDbType.Integer, itemCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)2); // items

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    // A new object is created for each row, so when several rows match only the
                    // last one is returned.
                    while (reader.Read())
                    {
                        item = new EDSItemTax();
                        item.CgstAmount = GetValue<double>(reader, "Amount1");
                        item.CgstRate = GetValue<double>(reader, "Rate1");
                        item.SgstAmount = GetValue<double>(reader, "Amount2");
                        item.SgstRate = GetValue<double>(reader, "Rate2");
                        item.IgstAmount = GetValue<double>(reader, "Amount1");
                        item.IgstRate = GetValue<double>(reader, "Rate1");
                        item.TotalGstAmount = GetValue<double>(reader, "TotalAmount");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return item;
        }

        /// <summary>
        /// Loads the item lines of a voucher and attaches each line's tax figures. This costs one
        /// extra query per item row.
        /// </summary>
        private IList<EDSItem> ListItems(long voucherCode, byte voucherType)
        {
            OleDbCommand command = null;
            IList<EDSItem> items = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                items = new List<EDSItem>();

                command = CreateCommand(QueryHelperForAccess.ListVoucherItems());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)2); // items

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSItem item = new EDSItem();
                        item.Code = GetValue<int>(reader, "ItemCode");
                        item.ConversionFactor = GetValue<double>(reader, "ConversionFactor");
                        // Quantity, Amount and AmountWithTax are stored as absolute values, so a
                        // negative sign in the database never reaches the caller. Price and
                        // MRPPrice keep their sign.
                        item.Quantity = Math.Abs(GetValue<double>(reader, "Quantity"));
                        item.Price = GetValue<double>(reader, "Price");
                        item.MRPPrice = GetValue<double>(reader, "MRPPrice");
                        item.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        item.AmountWithTax = Math.Abs(GetValue<double>(reader, "AmountWithTax"));
                        item.Unit = GetValue<int>(reader, "UnitCode");
                        item.SerialNo = GetValue<short>(reader, "SrNo");
                        // GetItemTax resets the connection string and runs its own command while
                        // this reader is still open. Its result may be null for an item with no
                        // tax row.
                        item.Tax = GetItemTax(voucherCode, item.Code, voucherType);

                        items.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return items;
        }

        /// <summary>
        /// Reads the original sale details for a voucher. It returns null when no row matches, and
        /// when several rows match, the last one wins.
        /// </summary>
        private EDSOriginalSaleDetail GetOrignalSaleDetail(long voucherCode)
        {
            OleDbCommand command = null;
            EDSOriginalSaleDetail sale = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.GetORGSalePurc());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        sale = new EDSOriginalSaleDetail();
                        sale.VchDate = GetValue<DateTime>(reader, "VchDate");
                        sale.VchNumber = GetValue<string>(reader, "VchNo");
                        sale.TaxableAmount = GetValue<double>(reader, "TaxableAmt");
                        sale.TaxAmount = GetValue<double>(reader, "TaxAmt");
                        sale.TaxAmount1 = GetValue<double>(reader, "TaxAmt1");
                        sale.SchgAmount = GetValue<double>(reader, "SchgAmt");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return sale;
        }

        /// <summary>
        /// Loads the tax lines of a voucher, one entry per tax row, in the order the reader returns
        /// them. It returns an empty list when there are none.
        /// </summary>
        private IList<EDSVoucherTax> ListVoucherTax(long voucherCode, byte voucherType)
        {
            OleDbCommand command = null;
            IList<EDSVoucherTax> voucherTaxes = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                voucherTaxes = new List<EDSVoucherTax>();

                command = CreateCommand(QueryHelperForAccess.ListVoucherTax());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)3); // taxes

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSVoucherTax voucherTax = new EDSVoucherTax();
                        voucherTax.Code = GetValue<int>(reader, "Code");
                        voucherTax.Amount = GetValue<double>(reader, "Amount");
                        voucherTax.Rate = GetValue<double>(reader, "Rate");
                        voucherTax.SerialNo = GetValue<short>(reader, "SrNo");

                        voucherTaxes.Add(voucherTax);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return voucherTaxes;
        }

        /// <summary>
        /// Loads the reference records of a voucher, filtered by voucher code, voucher type and
        /// record type. It returns an empty list when none match.
        /// </summary>
        private IList<EDSAccountReference> ListAccountReferences(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            IList<EDSAccountReference> references = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                references = new List<EDSAccountReference>();

                command = CreateCommand(QueryHelperForAccess.ListAccountReferences());
                // These three parameters must stay in this order, because OLE DB matches them by
                // position to the placeholders in the query.
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, type);
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1); // references

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAccountReference reference = new EDSAccountReference();
                        reference.AccountCode = GetValue<int>(reader, "MasterCode1");
                        reference.AdjustmentMethodType = GetValue<short>(reader, "Method");
                        reference.RefNumber = GetValue<string>(reader, "No");
                        reference.ReferenceCode = GetValue<int>(reader, "RefCode");
                        reference.DueDate = GetValue<DateTime>(reader, "DueDate");
                        reference.SerialNo = GetValue<short>(reader, "SrNo");
                        reference.Amount = GetValue<double>(reader, "Value1");

                        references.Add(reference);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return references;
        }

        /// <summary>
        /// Loads the account amounts posted by a voucher of the given type. These become the
        /// Receipts, Payments or Journals list of the voucher readers below.
        /// </summary>
        private IList<EDSAmount> ListTransaction(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            IList<EDSAmount> amounts = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                amounts = new List<EDSAmount>();

                command = CreateCommand(QueryHelperForAccess.ListTransactions());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, type);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAmount amount = new EDSAmount();
                        amount.Code = GetValue<int>(reader, "AccountCode");
                        amount.Amount = GetValue<double>(reader, "Amount");
                        amount.ShortNarration = GetValue<string>(reader, "ShortNarration");

                        amounts.Add(amount);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return amounts;
        }

        /// <summary>
        /// Loads the cost-centre split of a voucher. Each row links a cost centre code to an
        /// account code with its amount and short narration. It returns an empty list when none
        /// match.
        /// </summary>
        private IList<EDSCostCentre> ListCostCentres(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            IList<EDSCostCentre> costCentres = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                costCentres = new List<EDSCostCentre>();

                command = CreateCommand(QueryHelperForAccess.ListCostCentre());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, type);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSCostCentre costCentre = new EDSCostCentre();
                        costCentre.CostCentreCode = GetValue<int>(reader, "MasterCode1");
                        costCentre.AccountCode = GetValue<int>(reader, "MasterCode2");
                        costCentre.SerialNo = GetValue<short>(reader, "SrNo");
                        costCentre.Amount = GetValue<double>(reader, "Value1");
                        costCentre.ShortNarration = GetValue<string>(reader, "ShortNar");

                        costCentres.Add(costCentre);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return costCentres;
        }

        #endregion

        #region Receipt Voucher

        /// <summary>
        /// Reads a receipt voucher in two phases. First the header row is read; then the receipt
        /// amounts, cost centres and references are loaded using the voucher type taken from that
        /// header.
        /// </summary>
        public EDSReceiptVoucher GetReceiptVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            EDSReceiptVoucher voucher = null;
            // Holds the header's voucher type for the child queries. If no header row is found it
            // stays 0, and the child lists are still queried with type 0.
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSReceiptVoucher();

                command = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    // Every header field is overwritten on each row, so if several rows come back
                    // the last one wins. If none come back, the voucher keeps its default values.
                    while (reader.Read())
                    {
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<short>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.Number = GetValue<string>(reader, "Number");
                        voucher.ChequeType = GetValue<DSChequeType>(reader, "TranType");
                        voucher.ChequeDate = GetValue<DateTime>(reader, "PDCDate");
                        voucher.Amount = GetValue<double>(reader, "Amount");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        type = voucher.Type;
                    }
                }

                // The child queries run only after the header reader has closed. Each child method
                // uses and drops its own command; the finally block below drops only the header
                // command.
                voucher.Receipts = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                DropCommand(command, true);
            }

            return voucher;
        }

        #endregion

        #region Payment Voucher

        /// <summary>
        /// Reads a payment voucher with the same query and two-phase order as GetReceiptVoucher.
        /// The only difference is that the posted amounts go into Payments.
        /// </summary>
        public EDSPaymentVoucher GetPaymentVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            EDSPaymentVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSPaymentVoucher();

                command = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<short>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.Number = GetValue<string>(reader, "Number");
                        voucher.ChequeType = GetValue<DSChequeType>(reader, "TranType");
                        voucher.ChequeDate = GetValue<DateTime>(reader, "PDCDate");
                        voucher.Amount = GetValue<double>(reader, "Amount");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        type = voucher.Type;
                    }
                }

                // The type read from the header keeps the child rows limited to this voucher's
                // type. Without a header row, the type stays 0.
                voucher.Payments = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                DropCommand(command, true);
            }

            return voucher;
        }

        #endregion

        #region Journal Voucher

        /// <summary>
        /// Reads a journal voucher with the same header query as the receipt and payment readers.
        /// It skips the cheque type and cheque date fields and puts the posted amounts into
        /// Journals.
        /// </summary>
        public EDSJournalVoucher GetJournalVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            EDSJournalVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSJournalVoucher();

                command = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // As with the other voucher readers, the fields of the last returned row
                        // are kept, and type takes that row's voucher type for the child queries.
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<short>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.Number = GetValue<string>(reader, "Number");
                        voucher.Amount = GetValue<double>(reader, "Amount");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        type = voucher.Type;
                    }
                }

                voucher.Journals = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                DropCommand(command, true);
            }

            return voucher;
        }

        #endregion

        #endregion
    }
}
