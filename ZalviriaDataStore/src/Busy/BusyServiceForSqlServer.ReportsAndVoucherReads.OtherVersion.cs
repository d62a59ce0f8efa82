/*
 * Builds accounting reports (an account ledger, a day book, purchase and sale registers, and
 * account and inventory summaries) and loads receipt, payment and journal vouchers by mapping
 * SqlDataReader rows into entity objects. Each query method follows one pattern. It points the
 * shared connection at a yearly database with SetConnectionString, builds a command from
 * QueryHelperForSqlServer, and binds parameters. It then reads rows with GetValue and calls
 * DropCommand in a finally block. The connection target is instance state, so every query method
 * sets it again before querying instead of relying on an earlier call. The voucher loaders read
 * the header row first, then use its voucher type to fetch transactions, cost centres and account
 * references through private list helpers.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Builds a ledger for one account from every yearly database between startDate.Year and
        /// endDate.Year, skipping years whose database is missing, and carries one running balance
        /// across all of them. For example, a start of 2021-06-01 and an end of 2023-02-28 visits
        /// 2021, 2022 and 2023 in that order. Each year is queried with the same date parameters,
        /// so the rows come back grouped by year.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(long accountCode, DateTime startDate, DateTime endDate)
        {
            // Declared outside try so the finally block can reach it.
            SqlCommand command = null;
            EDSAccountLedger result = null;
            IList<EDSTransaction> transactions = null;
            // The year counter drives the loop. It is compared against endDate.Year + 1 only at
            // the bottom, so the body runs at least once.
            short year = (short)startDate.Year;
            // Sum of all amounts seen so far. It is added to OpeningBalance to give each row's
            // Balance and the final ClosingBalance.
            double runningBalance = 0;
            // Makes sure the header fields and opening balance are filled only once, from the
            // first year whose database exists.
            bool isSetReportValue = false;
            try
            {
                result = new EDSAccountLedger();
                transactions = new List<EDSTransaction>();

                do
                {
                    // A missing yearly database is skipped. The year is advanced before continue,
                    // because continue in a do-while jumps straight to the while condition and
                    // would otherwise test the same year again.
                    if (!IsDatabaseExists(GetDatabase(year)))
                    {
                        ++year;
                        continue;
                    }

                    // The header lookups below run after this call, so on the first pass they run
                    // with the connection pointing at the first existing year's database.
                    SetConnectionString(GetDatabase(year));

                    if (!isSetReportValue)
                    {
                        result.CompanyName = Company.Name;
                        result.AccountName = GetMasterName((byte)Enumerations.DSMasterType.Account, accountCode);
                        result.FromDate = startDate;
                        result.ToDate = endDate;
                        // The opening balance is the closing balance as of the day before
                        // startDate; a start of 2022-04-01 asks for the balance on 2022-03-31. If
                        // no yearly database exists, this never runs and OpeningBalance keeps its
                        // default.
                        result.OpeningBalance = GetAccountClosingBalanceMain(accountCode, startDate.AddDays(-1));
                        isSetReportValue = true;
                    }

                    // accountCode goes into the query builder and also into the @accountCode
                    // parameter. The same startDate and endDate are bound for every year's
                    // database.
                    command = CreateCommand(QueryHelperForSqlServer.AccountLedgerReport(accountCode));
                    AddInParameter(command, "@accountCode", System.Data.SqlDbType.Int, accountCode);
                    AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                    AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                    // Each year's reader is disposed by using before the loop moves on, so only
                    // one reader is open at a time.
                    using (SqlDataReader reader = ExecuteReader(command))
                    {
                        while (reader.Read())
                        {
                            EDSTransaction tran = new EDSTransaction();
                            tran.Date = GetValue<DateTime>(reader, "Date");
                            tran.Type = GetValue<short>(reader, "Type");
                            // TypeName is derived from the numeric type through BusyUtility rather
                            // than read from a column.
                            tran.TypeName = BusyUtility.GetVoucherName(tran.Type, true);
                            tran.Number = GetValue<string>(reader, "Number");
                            tran.Code = GetValue<int>(reader, "Code");
                            tran.Amount = GetValue<double>(reader, "Amount");
                            // Balances chain across years because runningBalance is never reset
                            // per year. For example, an opening of 1000 followed by rows of -200
                            // and +50 gives Balance values of 800 and then 850.
                            runningBalance += tran.Amount;
                            tran.Balance = result.OpeningBalance + runningBalance;
                            tran.Desc = GetValue<string>(reader, "Narration");

                            transactions.Add(tran);
                        }
                    }

                    // Moves to the next yearly database. The loop stops after endDate.Year has
                    // been processed.
                    ++year;
                }
                while (year != (endDate.Year + 1));

                result.Transactions = transactions;
                result.TransactionCount = transactions.Count;
                // Amounts are signed: negatives are summed as debits and positives as credits, so
                // TotalDebit is zero or negative. With rows of -200 and +50, TotalDebit is -200,
                // TotalCredit is 50 and ClosingBalance is 1000 + (-150) = 850.
                result.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                result.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                result.ClosingBalance = result.OpeningBalance + runningBalance;
            }
            finally
            {
                // Runs even when a query throws. command holds whatever CreateCommand last
                // returned, and it is null if no yearly database was found.
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Lists every voucher row between startDate and endDate from the current financial year's
        /// database only, unlike the ledger, which walks several yearly databases. The totals use
        /// the same sign rule as the ledger: negative amounts go to TotalDebit and positive amounts
        /// to TotalCredit.
        /// </summary>
        public EDSDayBook DayBookReport(DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSDayBook result = null;

            try
            {
                // The database is chosen from GetFinancialYear rather than from the dates, so the
                // query sees only that year's data.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The header fields are set before the query runs, so a range with no rows still
                // returns the company name and dates.
                result = new EDSDayBook();
                result.CompanyName = Company.Name;
                result.FromDate = startDate;
                result.ToDate = endDate;

                command = CreateCommand(QueryHelperForSqlServer.DayBookReport());
                AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    // The list is filled inside the reader block and assigned after the last row.
                    // An empty result set therefore gives an empty list and zero totals.
                    IList<EDSTransaction> transactions = new List<EDSTransaction>();
                    while (reader.Read())
                    {
                        // Unlike the ledger rows, each row here also carries the account code and
                        // account name.
                        EDSTransaction tran = new EDSTransaction();
                        tran.Code = GetValue<int>(reader, "Code");
                        tran.Date = GetValue<DateTime>(reader, "Date");
                        tran.Type = GetValue<short>(reader, "Type");
                        tran.TypeName = BusyUtility.GetVoucherName(tran.Type, true);
                        tran.Number = GetValue<string>(reader, "Number");
                        tran.AccountCode = GetValue<int>(reader, "AccountCode");
                        tran.AccountName = GetValue<string>(reader, "AccountName");
                        tran.Amount = GetValue<double>(reader, "Amount");
                        tran.Desc = GetValue<string>(reader, "Narration");

                        transactions.Add(tran);
                    }

                    result.Transactions = transactions;
                    result.TransactionCount = transactions.Count;
                    result.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
                    result.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Lists purchase rows for the given account and purchase type within the date range, read
        /// from the current financial year's database. The two codes are passed to the query
        /// builder and shape the SQL text; only the dates are bound as parameters.
        /// </summary>
        public EDSPurchaseRegister PurchaseRegisterReport(long accountCode, long purchaseTypeCode, DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSPurchaseRegister result = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                result = new EDSPurchaseRegister();
                result.CompanyName = Company.Name;
                // Names are looked up with the extra true argument, unlike the two-argument call
                // in the ledger. The purchase type is looked up as a Stock1 master.
                result.AccountName = GetMasterName((byte)Enumerations.DSMasterType.Account, accountCode, true);
                result.PurchaseTypeName = GetMasterName((byte)Enumerations.DSMasterType.Stock1, purchaseTypeCode, true);
                result.FromDate = startDate;
                result.ToDate = endDate;

                command = CreateCommand(QueryHelperForSqlServer.PurchaseRegisterReport(accountCode, purchaseTypeCode));
                AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    IList<EDSTransaction2> transactions = new List<EDSTransaction2>();
                    while (reader.Read())
                    {
                        // EDSTransaction2 adds PurchaseAmount and the godown fields to the common
                        // transaction columns.
                        EDSTransaction2 tran = new EDSTransaction2();
                        tran.Code = GetValue<int>(reader, "Code");
                        tran.Date = GetValue<DateTime>(reader, "Date");
                        tran.Type = GetValue<short>(reader, "Type");
                        tran.TypeName = BusyUtility.GetVoucherName(tran.Type, true);
                        tran.Number = GetValue<string>(reader, "Number");
                        tran.AccountCode = GetValue<int>(reader, "AccountCode");
                        tran.AccountName = GetValue<string>(reader, "AccountName");
                        tran.Amount = GetValue<double>(reader, "Amount");
                        tran.PurchaseAmount = GetValue<double>(reader, "PurchaseAmount");
                        tran.GodownCode = GetValue<int>(reader, "GodownCode");
                        tran.GodownName = GetValue<string>(reader, "GodownName");

                        transactions.Add(tran);
                    }

                    result.Transactions = transactions;
                    result.TransactionCount = transactions.Count;
                    // Only positive values count toward either total; negative rows stay in the
                    // list but are left out of the sums. For example, Amount values of 500, -100
                    // and 200 give a TotalAmount of 700.
                    result.TotalAmount = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    result.TotalPurchaseAmount = transactions.Sum(t => t.PurchaseAmount > 0 ? t.PurchaseAmount : 0);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Follows the same pattern as the purchase register, with the same database choice, the
        /// same date parameters and the same positive-only totals. EDSTransaction1 rows carry
        /// SaleAmount. Only the account and sale type are resolved to names; seriesCode is used
        /// only to build the query.
        /// </summary>
        public EDSSaleRegister SaleRegisterReport(long accountCode, long seriesCode, long saleTypeCode, DateTime startDate, DateTime endDate)
        {
            SqlCommand command = null;
            EDSSaleRegister result = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                result = new EDSSaleRegister();
                result.CompanyName = Company.Name;
                result.AccountName = GetMasterName((byte)Enumerations.DSMasterType.Account, accountCode, true);
                result.SaleTypeName = GetMasterName((byte)Enumerations.DSMasterType.Stock1, saleTypeCode, true);
                result.FromDate = startDate;
                result.ToDate = endDate;

                command = CreateCommand(QueryHelperForSqlServer.SaleRegisterReport(accountCode, seriesCode, saleTypeCode));
                AddInParameter(command, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    IList<EDSTransaction1> transactions = new List<EDSTransaction1>();
                    while (reader.Read())
                    {
                        EDSTransaction1 tran = new EDSTransaction1();
                        tran.Code = GetValue<int>(reader, "Code");
                        tran.Date = GetValue<DateTime>(reader, "Date");
                        tran.Type = GetValue<short>(reader, "Type");
                        tran.TypeName = BusyUtility.GetVoucherName(tran.Type, true);
                        tran.Number = GetValue<string>(reader, "Number");
                        tran.AccountCode = GetValue<int>(reader, "AccountCode");
                        tran.AccountName = GetValue<string>(reader, "AccountName");
                        tran.Amount = GetValue<double>(reader, "Amount");
                        tran.SaleAmount = GetValue<double>(reader, "SaleAmount");
                        tran.GodownCode = GetValue<int>(reader, "GodownCode");
                        tran.GodownName = GetValue<string>(reader, "GodownName");

                        transactions.Add(tran);
                    }

                    result.Transactions = transactions;
                    result.TransactionCount = transactions.Count;
                    result.TotalAmount = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
                    // As in the purchase register, negative SaleAmount values are left out, so a
                    // row of -300 does not reduce TotalSaleAmount.
                    result.TotalSaleAmount = transactions.Sum(t => t.SaleAmount > 0 ? t.SaleAmount : 0);
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Assembles a summary from six helper calls made one after another. It creates no command
        /// itself, so any connection setup is left to those helpers.
        /// </summary>
        public EDSAccountDetails AccountAmountDetailsReport()
        {
            EDSAccountDetails result = new EDSAccountDetails();
            result.CompanyName = Company.Name;
            result.CashAmount = GetCashAccountAmount();
            result.BankAmount = GetBankAccountAmount();
            result.AmountPayables = GetAmountPayable();
            result.AmountReceivables = GetAmountReceivable();
            result.Expense = GetExpense();
            result.Income = GetIncome();

            return result;
        }

        /// <summary>
        /// Same pattern as the account summary, filling the stock and pending-order figures from
        /// three helper calls.
        /// </summary>
        public EDSInventoryDetails InventoryStockDetailsReport()
        {
            EDSInventoryDetails result = new EDSInventoryDetails();
            result.CompanyName = Company.Name;
            result.TotalStock = GetTotalStock();
            result.PendingPurchaseOrders = GetPurchaseOrders();
            result.PendingSaleOrders = GetSaleOrders();

            return result;
        }

        #region Private Methods

        /// <summary>
        /// Reads the tax figures for one item on one voucher, choosing the query text by
        /// Company.Version. It returns null when no row matches. When several rows match, each loop
        /// pass replaces the object, so the last row wins.
        /// </summary>
        private EDSItemTax GetItemTax(long voucherCode, long itemCode, byte voucherType)
        {
            SqlCommand command = null;
            EDSItemTax result = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.GetItemTax(Company.Version));
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(command, "@itemCode", System.Data.SqlDbType.Int, itemCode);
                // Binds the Item record type so that the lookup is limited to item records of the
                // voucher.
                AddInParameter(command, "@recType", System.Data.SqlDbType.SmallInt, (short)Enumerations.DSVoucherRecordType.Item);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        result = new EDSItemTax();

                        result.CgstAmount = GetValue<double>(reader, "Amount1");
                        result.CgstRate = GetValue<double>(reader, "Rate1");

                        result.SgstAmount = GetValue<double>(reader, "Amount2");
                        result.SgstRate = GetValue<double>(reader, "Rate2");

                        result.IgstAmount = GetValue<double>(reader, "Amount1");
                        result.IgstRate = GetValue<double>(reader, "Rate1");

                        // TotalGstAmount is read directly from the TotalAmount column rather than
                        // summed from the component fields.
                        result.TotalGstAmount = GetValue<double>(reader, "TotalAmount");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Lists the item lines of one voucher and attaches tax data to each by calling GetItemTax.
        /// That call issues one more query per item while this reader is still open. It returns an
        /// empty list when the voucher has no item rows.
        /// </summary>
        private IList<EDSItem> ListItems(long voucherCode, byte voucherType)
        {
            SqlCommand command = null;
            IList<EDSItem> results = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                results = new List<EDSItem>();
                command = CreateCommand(QueryHelperForSqlServer.ListVoucherItems());
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(command, "@recType", System.Data.SqlDbType.SmallInt, (short)Enumerations.DSVoucherRecordType.Item);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSItem result = new EDSItem();
                        result.Code = GetValue<int>(reader, "ItemCode");
                        result.ConversionFactor = GetValue<double>(reader, "ConversionFactor");
                        // Quantity, Amount and AmountWithTax are stored as absolute values, so a
                        // stored -3 becomes 3. Price and MRPPrice keep their sign.
                        result.Quantity = Math.Abs(GetValue<double>(reader, "Quantity"));
                        result.Price = GetValue<double>(reader, "Price");
                        result.MRPPrice = GetValue<double>(reader, "MRPPrice");
                        result.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        result.AmountWithTax = Math.Abs(GetValue<double>(reader, "AmountWithTax"));
                        result.Unit = GetValue<int>(reader, "UnitCode");
                        result.SerialNo = GetValue<short>(reader, "SrNo");

                        // GetItemTax sets the connection string again on each call and may return
                        // null, in which case Tax stays null for that item.
                        result.Tax = GetItemTax(voucherCode, result.Code, voucherType);

                        results.Add(result);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return results;
        }

        /// <summary>
        /// Loads the original voucher's date, number and tax figures for the given voucher code. It
        /// returns null if no row is found. With several rows the last one wins, because each pass
        /// creates a new object.
        /// </summary>
        private EDSOriginalSaleDetail GetOrignalSaleDetail(long voucherCode)
        {
            SqlCommand command = null;
            EDSOriginalSaleDetail result = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForSqlServer.GetORGSalePurc());
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        result = new EDSOriginalSaleDetail();
                        result.VchDate = GetValue<DateTime>(reader, "VchDate");
                        result.VchNumber = GetValue<string>(reader, "VchNo");
                        result.TaxableAmount = GetValue<double>(reader, "TaxableAmt");
                        result.TaxAmount = GetValue<double>(reader, "TaxAmt");
                        result.TaxAmount1 = GetValue<double>(reader, "TaxAmt1");
                        result.SchgAmount = GetValue<double>(reader, "SchgAmt");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Lists the tax lines of a voucher using the Tax record type. It returns an empty list
        /// when none exist.
        /// </summary>
        private IList<EDSVoucherTax> ListVoucherTax(long voucherCode, byte voucherType)
        {
            SqlCommand command = null;
            IList<EDSVoucherTax> results = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                results = new List<EDSVoucherTax>();
                command = CreateCommand(QueryHelperForSqlServer.ListVoucherTax());
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(command, "@recType", System.Data.SqlDbType.SmallInt, (short)Enumerations.DSVoucherRecordType.Tax);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSVoucherTax result = new EDSVoucherTax();
                        result.Code = GetValue<int>(reader, "Code");
                        result.Amount = GetValue<double>(reader, "Amount");
                        result.Rate = GetValue<double>(reader, "Rate");
                        result.SerialNo = GetValue<short>(reader, "SrNo");
                        results.Add(result);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return results;
        }

        /// <summary>
        /// Lists the reference entries recorded against a voucher. Rows are filtered by voucher
        /// code, by the voucher type passed in by the caller, and by the Account record type.
        /// </summary>
        private IList<EDSAccountReference> ListAccountReferences(long voucherCode, byte type)
        {
            SqlCommand command = null;
            IList<EDSAccountReference> results = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                results = new List<EDSAccountReference>();
                command = CreateCommand(QueryHelperForSqlServer.ListAccountReferences());
                AddInParameter(command, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(command, "@type", System.Data.SqlDbType.SmallInt, type);
                AddInParameter(command, "@recType", System.Data.SqlDbType.SmallInt, (short)Enumerations.DSVoucherRecordType.Account);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAccountReference result = new EDSAccountReference();
                        // Generic columns are renamed here: MasterCode1 becomes the account,
                        // Method the adjustment method, No the reference number and Value1 the
                        // amount.
                        result.AccountCode = GetValue<int>(reader, "MasterCode1");
                        result.AdjustmentMethodType = GetValue<short>(reader, "Method");
                        result.RefNumber = GetValue<string>(reader, "No");
                        result.ReferenceCode = GetValue<int>(reader, "RefCode");
                        result.DueDate = GetValue<DateTime>(reader, "DueDate");
                        result.SerialNo = GetValue<short>(reader, "SrNo");
                        result.Amount = GetValue<double>(reader, "Value1");
                        results.Add(result);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return results;
        }

        /// <summary>
        /// Returns the account lines of a voucher as one EDSAmount per row, with a signed amount.
        /// All three voucher loaders use it for their Receipts, Payments or Journals list.
        /// </summary>
        private IList<EDSAmount> ListTransaction(long voucherCode, byte type)
        {
            SqlCommand command = null;
            IList<EDSAmount> results = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                results = new List<EDSAmount>();
                command = CreateCommand(QueryHelperForSqlServer.ListTransactions());
                // These parameter names are @vchCode and @vchType, unlike the @voucherCode used by
                // the header query. They must match the names used in the text from
                // ListTransactions.
                AddInParameter(command, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vchType", System.Data.SqlDbType.SmallInt, type);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAmount result = new EDSAmount();
                        result.Code = GetValue<int>(reader, "AccountCode");
                        result.SerialNo = GetValue<short>(reader, "SrNo");
                        result.Amount = GetValue<double>(reader, "Amount");
                        result.ShortNarration = GetValue<string>(reader, "ShortNarration");
                        results.Add(result);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return results;
        }

        /// <summary>
        /// Lists the cost-centre splits of a voucher. MasterCode1 is read as the cost centre,
        /// MasterCode2 as the account code and Value1 as the amount.
        /// </summary>
        private IList<EDSCostCentre> ListCostCentres(long voucherCode, byte type)
        {
            SqlCommand command = null;
            IList<EDSCostCentre> results = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                results = new List<EDSCostCentre>();
                command = CreateCommand(QueryHelperForSqlServer.ListCostCentre());
                AddInParameter(command, "@vchCode", System.Data.SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vchType", System.Data.SqlDbType.SmallInt, type);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSCostCentre result = new EDSCostCentre();
                        result.CostCentreCode = GetValue<int>(reader, "MasterCode1");
                        result.AccountCode = GetValue<int>(reader, "MasterCode2");
                        result.SerialNo = GetValue<short>(reader, "SrNo");
                        result.Amount = GetValue<double>(reader, "Value1");
                        result.ShortNarration = GetValue<string>(reader, "ShortNar");
                        results.Add(result);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return results;
        }
        #endregion

        #region Public methods, Voucher - Load Details

        /// <summary>
        /// Loads a receipt voucher in two stages: the header row first, then three child lists
        /// keyed by the header's voucher type. The header must be read first because the type comes
        /// from it. If no header row is found, the result is still returned with default fields,
        /// and the lists are queried with type 0.
        /// </summary>
        public EDSReceiptVoucher GetReceiptVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSReceiptVoucher result = null;
            byte voucherType = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                result = new EDSReceiptVoucher();

                command = CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    // If the query returns several rows, each pass overwrites the same object, so
                    // the header holds the last row's values.
                    while (reader.Read())
                    {
                        result.Date = GetValue<DateTime>(reader, "Date");
                        // Type is read as a short and narrowed to a byte. That byte is the type
                        // passed to the child list queries.
                        result.Type = (byte)GetValue<short>(reader, "Type");
                        result.TypeName = BusyUtility.GetVoucherName(result.Type, true);
                        result.PartyCode = GetValue<int>(reader, "PartyCode");
                        result.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        result.Number = GetValue<string>(reader, "Number");
                        // TranType is read directly into the cheque type enumeration, and PDCDate
                        // into ChequeDate.
                        result.ChequeType = GetValue<Enumerations.DSChequeType>(reader, "TranType");
                        result.ChequeDate = GetValue<DateTime>(reader, "PDCDate");
                        result.Amount = GetValue<double>(reader, "Amount");
                        result.Narration = GetValue<string>(reader, "Narration");
                        voucherType = result.Type;
                    }
                }

                // Each helper sets the connection to the current financial year's database again
                // before running its own query.
                result.Receipts = ListTransaction(voucherCode, voucherType);
                result.CostCentre = ListCostCentres(voucherCode, voucherType);
                result.AccountReferences = ListAccountReferences(voucherCode, voucherType);

            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Same two-stage load as the receipt voucher, using the same header query, with the
        /// account lines stored in Payments.
        /// </summary>
        public EDSPaymentVoucher GetPaymentVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSPaymentVoucher result = null;
            byte voucherType = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                result = new EDSPaymentVoucher();

                command = CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        result.Date = GetValue<DateTime>(reader, "Date");
                        result.Type = (byte)GetValue<short>(reader, "Type");
                        result.TypeName = BusyUtility.GetVoucherName(result.Type, true);
                        result.PartyCode = GetValue<int>(reader, "PartyCode");
                        result.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        result.Number = GetValue<string>(reader, "Number");
                        result.ChequeType = GetValue<Enumerations.DSChequeType>(reader, "TranType");
                        result.ChequeDate = GetValue<DateTime>(reader, "PDCDate");
                        result.Amount = GetValue<double>(reader, "Amount");
                        result.Narration = GetValue<string>(reader, "Narration");
                        voucherType = result.Type;
                    }
                }

                result.Payments = ListTransaction(voucherCode, voucherType);
                result.CostCentre = ListCostCentres(voucherCode, voucherType);
                result.AccountReferences = ListAccountReferences(voucherCode, voucherType);

            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Uses the same header query and child lists as the receipt and payment loaders, but reads
        /// no cheque type or cheque date, and stores the account lines in Journals.
        /// </summary>
        public EDSJournalVoucher GetJournalVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSJournalVoucher result = null;
            byte voucherType = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                result = new EDSJournalVoucher();

                command = CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());
                AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        result.Date = GetValue<DateTime>(reader, "Date");
                        result.Type = (byte)GetValue<short>(reader, "Type");
                        result.TypeName = BusyUtility.GetVoucherName(result.Type, true);
                        result.PartyCode = GetValue<int>(reader, "PartyCode");
                        result.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        result.Number = GetValue<string>(reader, "Number");
                        result.Amount = GetValue<double>(reader, "Amount");
                        result.Narration = GetValue<string>(reader, "Narration");
                        // voucherType changes only when a header row is read, so it stays 0 when
                        // the voucher code matches nothing.
                        voucherType = result.Type;
                    }
                }

                result.Journals = ListTransaction(voucherCode, voucherType);
                result.CostCentre = ListCostCentres(voucherCode, voucherType);
                result.AccountReferences = ListAccountReferences(voucherCode, voucherType);

            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        #endregion
    }
}
