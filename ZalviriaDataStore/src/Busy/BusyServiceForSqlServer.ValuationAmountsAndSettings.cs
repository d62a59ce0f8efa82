/*
 * Reads company data from SQL Server for the Busy service: the voucher series list, stock
 * valuation prices, dashboard totals, per-user download stamps, notification formats and settings,
 * and the list of company databases. Each query method first calls SetConnectionString to pick the
 * company database (GetDatabase()), the financial-year database (GetDatabase(GetFinancialYear()))
 * or "Master". It then builds SQL through QueryHelperForSqlServer, binds parameters and reads the
 * results, and DropCommand runs in a finally block even when a query throws. The selected
 * connection string is instance state, so it must be set before CreateCommand.
 * GetCallSubStatusName and IsVoucherExist do not set it and run against whatever database the
 * previous call left selected. Where a query returns several rows, most methods keep only the last
 * row's value; GetExpense and GetIncome add all rows together.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Entities;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Enumerations;
using System.Text.RegularExpressions;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy {
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable {
        /// <summary>
        /// Builds the voucher series visible to the user. The series group code must be read first,
        /// while the company database is selected; only then does the method switch to the
        /// financial-year database for the series query. Swapping these steps would run the group
        /// lookup against the wrong database. Returns an empty list when no series match, and
        /// exceptions pass to the caller after the command is dropped.
        /// </summary>
        private IList<EDSMasterFull> ListSeries(string username) {
            SqlCommand cmd = null; IList<EDSMasterFull> result = null;

            try {
                this.SetConnectionString(this.GetDatabase());
                long seriesCode = this.GetVouchrerSeriesGroupCode(username);
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                cmd = base.CreateCommand(QueryHelperForSqlServer.ListSeries(Company.Version, seriesCode));
                using (var recordSet = base.ExecuteReader(cmd)) {
                    result = new List<EDSMasterFull>();
                    while (recordSet.Read()) {
                        var item = new EDSMasterFull();
                        item.Code = base.GetValue<int>(recordSet, "Code");
                        // The column is read as a short and then narrowed to byte, so values above
                        // 255 wrap.
                        item.Type = (byte)base.GetValue<short>(recordSet, "Type");
                        item.Date = base.GetValue<DateTime>(recordSet, "Date");
                        item.Name = base.GetValue<string>(recordSet, "Name");
                        item.Alias = base.GetValue<string>(recordSet, "Alias");
                        item.Print = base.GetValue<string>(recordSet, "Print");
                        item.Group = base.GetValue<int>(recordSet, "Group");
                        // A series counts as enabled only when it is neither blocked nor
                        // deactivated; either flag set makes Enabled false.
                        item.Enabled = !base.GetValue<bool>(recordSet, "BlockedMaster") &&
                            !base.GetValue<bool>(recordSet, "DeactiveMaster");
                        item.B2 = base.GetValue<bool>(recordSet, "B2");
                        item.B3 = base.GetValue<bool>(recordSet, "B3");
                        item.B6 = base.GetValue<bool>(recordSet, "B6");
                        item.B9 = base.GetValue<bool>(recordSet, "B9");
                        item.B10 = base.GetValue<bool>(recordSet, "B10");
                        item.B11 = base.GetValue<bool>(recordSet, "B11");
                        item.B12 = base.GetValue<bool>(recordSet, "B12");
                        item.B13 = base.GetValue<bool>(recordSet, "B13");
                        item.B14 = base.GetValue<bool>(recordSet, "B14");
                        item.B23 = base.GetValue<bool>(recordSet, "B23");
                        item.C1 = base.GetValue<string>(recordSet, "C1");
                        item.CM1 = base.GetValue<int>(recordSet, "CM1");
                        item.CM2 = base.GetValue<int>(recordSet, "CM2");
                        item.CM3 = base.GetValue<int>(recordSet, "CM3");
                        item.CM4 = base.GetValue<int>(recordSet, "CM4");
                        item.CM7 = base.GetValue<int>(recordSet, "CM7");
                        item.CM10 = base.GetValue<int>(recordSet, "CM10");
                        item.CM11 = base.GetValue<int>(recordSet, "CM11");
                        item.D1 = base.GetValue<double>(recordSet, "D1");
                        item.D2 = base.GetValue<double>(recordSet, "D2");
                        item.D3 = base.GetValue<double>(recordSet, "D3");
                        item.D4 = base.GetValue<double>(recordSet, "D4");
                        item.I1 = base.GetValue<short>(recordSet, "I1");
                        item.I2 = base.GetValue<short>(recordSet, "I2");
                        item.I3 = base.GetValue<short>(recordSet, "I3");
                        item.I5 = base.GetValue<short>(recordSet, "I5");
                        item.I6 = base.GetValue<short>(recordSet, "I6");
                        item.M1 = base.GetValue<string>(recordSet, "M1");
                        // PL1 and PB1 are filled from the DsStructure and ItemDiscount columns
                        // rather than from columns of the same name.
                        item.PL1 = base.GetValue<int>(recordSet, "DsStructure");
                        item.PB1 = base.GetValue<bool>(recordSet, "ItemDiscount");
                        result.Add(item);
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Chooses the master type for the lookup: 62 when the call status is Closed and 65 for
        /// every other status. The name is then read through GetCallSubStatusName.
        /// </summary>
        private string GetSubStatusMasterName(long Code, DSCallStatus callStatus) {
            if (callStatus == DSCallStatus.Closed)
                return GetCallSubStatusName(Code, 62);
            else
                return GetCallSubStatusName(Code, 65);
        }

        /// <summary>
        /// Returns the master name for a code and master type as a single scalar. It uses the
        /// connection string already selected, because it does not call SetConnectionString itself.
        /// </summary>
        private string GetCallSubStatusName(long code, byte type) {
            var cmd = default(SqlCommand);
            var result = string.Empty;
            try {
                cmd = CreateCommand(QueryHelperForSqlServer.GetMasterName());
                AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                AddInParameter(cmd, "@code", SqlDbType.Int, code);
                result = ExecuteScalar<string>(cmd);
            } finally {
                DropCommand(cmd);
            }
            return result;
        }

        /// <summary>
        /// Right-aligns the serial number by left-padding it with spaces to the length of the blank
        /// template. It removes as many trailing spaces as the serial has characters and then
        /// appends the serial. For example, "AB12" becomes a template-length string whose last four
        /// characters are "AB12". A serial longer than the template makes Remove throw
        /// ArgumentOutOfRangeException, and a null serial throws NullReferenceException.
        /// </summary>
        private string ResizeSerialNumber(string serialNumber) {
            string temp = "                                                            ";
            string result = temp.Remove(temp.Length - serialNumber.Length, serialNumber.Length);
            result = result + serialNumber;

            return result;
        }

        /// <summary>
        /// Checks only whether the query returns any row; no row is read. It runs on the currently
        /// selected connection.
        /// </summary>
        private bool IsVoucherExist(long voucherCode) {
            var cmd = default(SqlCommand);
            var result = default(bool);
            try {
                cmd = CreateCommand(QueryHelperForSqlServer.IsVoucherExist1());
                AddInParameter(cmd, "@code", SqlDbType.Int, voucherCode);
                using (var recordSet = ExecuteReader(cmd)) {
                    // HasRows is true as soon as at least one matching row exists, so duplicates
                    // make no difference.
                    result = recordSet.HasRows;
                }

            } finally {
                DropCommand(cmd);
            }
            return result;
        }

        /// <summary>
        /// Computes a stock-weighted average price across the godowns listed by the stock status
        /// query. Each godown's closing stock is multiplied by a price chosen by the valuation
        /// method, and the sum is divided by the total stock. For example, 10 units priced 5 plus
        /// 30 units priced 7 give 260 / 40 = 6.5. Methods 1 and 2 use the last sale or purchase
        /// price of the given type, and method 3 uses the last inward quantity price. For any other
        /// method the price stays 0, so the result is 0.
        /// </summary>
        public double GetItemAveragePrice(byte stockValuationMethod, long itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime statusDate, byte type) {
            var cmd = default(SqlCommand);
            var result = default(double);
            var stockTotal = default(double);
            var stockValue = default(double);
            try {
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetGodownStockStatus(itemCode, unitType, stockQuantity));
                this.AddInParameter(cmd, "@statusDate", SqlDbType.DateTime, statusDate);

                using (var recordSet = base.ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        long godownCode = GetValue<int>(recordSet, "Code");
                        double stock = GetValue<double>(recordSet, "ClosingStock");
                        double stockPrice = 0;
                        switch (stockValuationMethod) {
                            case 1:
                            case 2:
                                // Runs a separate price query for each godown row read, so the
                                // cost grows with the number of godowns.
                                stockPrice = GetPriceByLastSalePurc(itemCode, godownCode, type);

                                break;
                            case 3:
                                stockPrice = GetPriceByLastQuantityIn(itemCode, godownCode);
                                break;
                        }


                        stockTotal = stockTotal + stock;
                        stockValue = stockValue + stock * stockPrice;

                    }
                }
                // When the closing stocks add up to zero, including when no rows come back, 0 is
                // returned instead of dividing by zero.
                result = stockTotal != 0 ? stockValue / stockTotal : 0;
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Picks the valuation price for one item. A godown code of 0 means all godowns, which goes
        /// to the weighted average in GetItemAveragePrice; any other code prices that single
        /// godown. Method 1 passes type 2 and methods 2 and 3 pass type 9. For method 3 with all
        /// godowns, the type has no effect because GetItemAveragePrice's method-3 branch ignores
        /// it. Methods 5 to 10, and any unlisted method, return 0.
        /// </summary>
        private double GetStockValuationPrice(byte stockValuationMethod, long itemCode, long godownCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime statusDate) {
            double stockPrice = 0;
            switch (stockValuationMethod) {
                case 1:
                    if (godownCode == 0)
                        stockPrice = GetItemAveragePrice(stockValuationMethod, itemCode, unitType, stockQuantity, statusDate, 2);
                    else
                        stockPrice = GetPriceByLastSalePurc(itemCode, godownCode, 2);

                    break;
                case 2:
                    if (godownCode == 0)
                        stockPrice = GetItemAveragePrice(stockValuationMethod, itemCode, unitType, stockQuantity, statusDate, 9);
                    else
                        stockPrice = GetPriceByLastSalePurc(itemCode, godownCode, 9);
                    break;
                case 3:
                    if (godownCode == 0)
                        stockPrice = GetItemAveragePrice(stockValuationMethod, itemCode, unitType, stockQuantity, statusDate, 9);
                    else
                        stockPrice = GetPriceByLastQuantityIn(itemCode, godownCode);
                    break;
                case 5:
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    break;
            }
            return stockPrice;
        }

        /// <summary>
        /// Returns the Price of the last row the query yields for the item, godown and type, or 0
        /// when there is no row. It switches to the financial-year database itself, so it can be
        /// called on its own.
        /// </summary>
        private double GetPriceByLastSalePurc(long itemCode, long godwnCode, byte type) {
            var cmd = default(SqlCommand);
            double value = 0;
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetPriceByLastSalePurc(itemCode, godwnCode, type));
                using (var recordSet = base.ExecuteReader(cmd)) {
                    // Every row overwrites value, so only the final row's price is kept.
                    while (recordSet.Read()) {
                        value = base.GetValue<double>(recordSet, "Price");
                    }
                }
                return value;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Same pattern as GetPriceByLastSalePurc, using the last inward quantity price query: the
        /// last row wins, and no row gives 0.
        /// </summary>
        private double GetPriceByLastQuantityIn(long itemCode, long godwnCode) {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetPriceByLastQuantityIn(itemCode, godwnCode));
                using (var recordSet = base.ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = base.GetValue<double>(recordSet, "Price");
                    }
                }
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the closing balance, as of today, of the accounts collected by
        /// GetAllAccountCode(111). The account codes are built into the SQL text, and only the date
        /// is sent as a parameter.
        /// </summary>
        private double GetCashAccountAmount() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var accounts = GetAllAccountCode(111);
                cmd = CreateCommand(QueryHelperForSqlServer.CashAccountAmount(accounts));
                // GetDatePart is applied because the parameter is typed DateTime and would
                // otherwise carry the current time of day.
                var dateFrom = GetDatePart(DateTime.Now);
                AddInParameter(cmd, "@date", SqlDbType.DateTime, dateFrom);
                using (var recordSet = ExecuteReader(cmd)) {

                    while (recordSet.Read()) {
                        result = GetValue<double>(recordSet, "ClosingBalance");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns today's closing balance for the accounts from GetAllAccountCode(112). If the
        /// query returns several rows, only the last one's balance is kept.
        /// </summary>
        private double GetBankAccountAmount() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var accounts = GetAllAccountCode(112);
                cmd = CreateCommand(QueryHelperForSqlServer.BankAccountAmount(accounts));
                // DateTime.Now is passed unchanged here; the SqlDbType.Date parameter sends only
                // the date part.
                AddInParameter(cmd, "@date", SqlDbType.Date, DateTime.Now);
                using (var recordSet = ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = GetValue<double>(recordSet, "ClosingBalance");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the receivable closing balance dated today, read from the last row the query
        /// yields, or 0 when there is none.
        /// </summary>
        private double GetAmountReceivable() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = this.CreateCommand(QueryHelperForSqlServer.AmountReceivable());
                this.AddInParameter(cmd, "@date", SqlDbType.Date, DateTime.Now);
                using (var recordSet = this.ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = this.GetValue<double>(recordSet, "ClosingBalance");
                    }
                }
                return result;
            } finally {
                this.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the payable closing balance dated today, read from the last row, or 0 when the
        /// query yields nothing.
        /// </summary>
        private double GetAmountPayable() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = this.CreateCommand(QueryHelperForSqlServer.AmountPayable());
                this.AddInParameter(cmd, "@date", SqlDbType.Date, DateTime.Now);
                using (var recordSet = this.ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = this.GetValue<double>(recordSet, "ClosingBalance");
                    }
                }
                return result;
            } finally {
                this.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Builds the expense query from two account lists, GetAllAccountCode(124) and (125), and
        /// dates it today. Unlike the balance methods, it adds the expense column across every
        /// returned row. No rows give 0.
        /// </summary>
        private double GetExpense() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var expenseAccounts = GetAllAccountCode(124);
                var incomeAccounts = GetAllAccountCode(125);
                cmd = CreateCommand(QueryHelperForSqlServer.Expense(expenseAccounts, incomeAccounts));
                var dateFrom = GetDatePart(DateTime.Now);
                AddInParameter(cmd, "@date", SqlDbType.Date, dateFrom);
                using (var recordSet = ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        // Adding rather than overwriting means a query that splits the figure
                        // across rows is totalled, for example rows of 120 and 30 give 150.
                        result = result + GetValue<double>(recordSet, "expense");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Mirrors GetExpense with the account lists from GetAllAccountCode(126) and (127), and
        /// totals the Income column over all rows.
        /// </summary>
        private double GetIncome() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var incomeAccounts = GetAllAccountCode(126);
                var expenseAccounts = GetAllAccountCode(127);
                cmd = CreateCommand(QueryHelperForSqlServer.Income(incomeAccounts, expenseAccounts));
                var dateFrom = GetDatePart(DateTime.Now);
                AddInParameter(cmd, "@date", SqlDbType.Date, dateFrom);
                using (var recordSet = ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = result + GetValue<double>(recordSet, "Income");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the TotalStock value dated today from the last row, or 0 when nothing is
        /// returned.
        /// </summary>
        private double GetTotalStock() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForSqlServer.TotalStock());
                var dateFrom = GetDatePart(DateTime.Now);
                AddInParameter(cmd, "@date", SqlDbType.Date, dateFrom);
                using (var recordSet = ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = GetValue<double>(recordSet, "TotalStock");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the pending purchase order amount as of today from the last row, or 0 when
        /// nothing is returned.
        /// </summary>
        private double GetPurchaseOrders() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForSqlServer.PurchaseOrders());
                AddInParameter(cmd, "@date", SqlDbType.Date, DateTime.Now);
                using (var recordSet = ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = GetValue<double>(recordSet, "TotalPendingAmount");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the pending sale order amount as of today, taken the same way as
        /// GetPurchaseOrders.
        /// </summary>
        private double GetSaleOrders() {
            var cmd = default(SqlCommand);
            var result = default(double);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForSqlServer.SaleOrders());
                AddInParameter(cmd, "@date", SqlDbType.Date, DateTime.Now);
                using (var recordSet = ExecuteReader(cmd)) {
                    while (recordSet.Read()) {
                        result = GetValue<double>(recordSet, "TotalPendingAmount");
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Replaces the user's account download stamps. First all rows for the user are deleted,
        /// then the rows built from the selection type and master codes are inserted. The delete
        /// must come first or earlier stamps would remain beside the new ones. UpgradeDatabase runs
        /// on the financial-year database before either statement.
        /// </summary>
        public void SaveAccountDownloadStamp(long userID, byte selectionType, IList<long> masterCodes) {
            var cmd = default(SqlCommand);
            try {
                var financialYear = GetFinancialYear();
                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();
                cmd = CreateCommand(QueryHelperForSqlServer.DeleteFromAccountDownload());
                AddInParameter(cmd, "@userID", SqlDbType.Int, userID);
                ExecuteQuery(cmd);

                // The insert SQL is built from the selection type and code list, and only the user
                // ID is bound as a parameter.
                cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoAccountDownload(selectionType, masterCodes));
                AddInParameter(cmd, "@userID", SqlDbType.Int, userID);
                ExecuteQuery(cmd);
            } finally {
                DropCommand(cmd, false);
            }
        }

        /// <summary>
        /// Item-side counterpart of SaveAccountDownloadStamp. It deletes the user's item stamps and
        /// then inserts the new set, after UpgradeDatabase on the financial-year database.
        /// </summary>
        public void SaveItemDownloadStamp(long userID, byte selectionType, IList<long> masterCodes) {
            var cmd = default(SqlCommand);
            try {
                var financialYear = GetFinancialYear();
                SetConnectionString(GetDatabase(financialYear));

                UpgradeDatabase();
                cmd = CreateCommand(QueryHelperForSqlServer.DeleteFromItemDownload());
                AddInParameter(cmd, "@userID", SqlDbType.Int, userID);
                ExecuteQuery(cmd);

                cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoItemDownload(selectionType, masterCodes));
                AddInParameter(cmd, "@userID", SqlDbType.Int, userID);
                ExecuteQuery(cmd);
            } finally {
                DropCommand(cmd, false);
            }
        }

        /// <summary>
        /// Lists the account codes and stamps stored for the user in the financial-year database,
        /// calling UpgradeDatabase first as the save method does. Returns an empty list when the
        /// user has no stamps.
        /// </summary>
        public IList<EDSMasterLite> ListAccountDownloadStamp(long userID) {
            var cmd = default(SqlCommand);
            var result = default(IList<EDSMasterLite>);

            try {
                short financialYear = GetFinancialYear();
                SetConnectionString(GetDatabase(financialYear));

                UpgradeDatabase();

                cmd = CreateCommand(QueryHelperForSqlServer.ListAccountDownloadStamp());
                AddInParameter(cmd, "@userID", SqlDbType.Int, userID);

                using (var recordSet = ExecuteReader(cmd)) {
                    result = new List<EDSMasterLite>();
                    while (recordSet.Read()) {
                        var account = new EDSMasterLite();
                        account.Code = GetValue<Int64>(recordSet, "Code");
                        account.Stamp = GetValue<Int64>(recordSet, "Stamp");
                        result.Add(account);
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Lists the user's item codes and stamps in the same way as ListAccountDownloadStamp,
        /// reading both columns as Int64.
        /// </summary>
        public IList<EDSMasterLite> ListItemDownloadStamp(long userID) {
            var cmd = default(SqlCommand);
            var result = default(IList<EDSMasterLite>);

            try {
                short financialYear = GetFinancialYear();
                SetConnectionString(GetDatabase(financialYear));

                UpgradeDatabase();
                cmd = CreateCommand(QueryHelperForSqlServer.ListItemDownloadStamp());

                AddInParameter(cmd, "@userID", SqlDbType.Int, userID);
                using (var recordSet = ExecuteReader(cmd)) {
                    result = new List<EDSMasterLite>();
                    while (recordSet.Read()) {
                        var item = new EDSMasterLite();
                        item.Code = GetValue<Int64>(recordSet, "Code");
                        item.Stamp = GetValue<Int64>(recordSet, "Stamp");
                        result.Add(item);
                    }
                }
                return result;
            } finally {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Reads the email formats from the company database, not the financial-year one, mapping
        /// Name, RepID and I12 for each row. Returns an empty list when none exist.
        /// </summary>
        public IList<EDSNotificationFormat> ListEmailFormat() {
            var cmd = default(SqlCommand);
            var result = default(IList<EDSNotificationFormat>);
            try {
                this.SetConnectionString(this.GetDatabase());
                cmd = this.CreateCommand(QueryHelperForSqlServer.ListEmailFormat());

                using (var recordSet = this.ExecuteReader(cmd)) {
                    result = new List<EDSNotificationFormat>();
                    while (recordSet.Read()) {
                        var tBTransType = new EDSNotificationFormat();
                        tBTransType.Name = this.GetValue<string>(recordSet, "Name");
                        tBTransType.RepID = this.GetValue<short>(recordSet, "RepID");
                        tBTransType.I12 = this.GetValue<short>(recordSet, "I12");
                        result.Add(tBTransType);
                    }
                }
                return result;
            } finally {
                this.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Same mapping as ListEmailFormat, applied to the SMS format query on the company
        /// database.
        /// </summary>
        public IList<EDSNotificationFormat> ListSmsFormat() {
            var cmd = default(SqlCommand);
            var result = default(IList<EDSNotificationFormat>);
            try {
                this.SetConnectionString(this.GetDatabase());
                cmd = this.CreateCommand(QueryHelperForSqlServer.ListSmsFormat());

                using (var recordSet = this.ExecuteReader(cmd)) {
                    result = new List<EDSNotificationFormat>();
                    while (recordSet.Read()) {
                        var tBTransType = new EDSNotificationFormat();
                        tBTransType.Name = this.GetValue<string>(recordSet, "Name");
                        tBTransType.RepID = this.GetValue<short>(recordSet, "RepID");
                        tBTransType.I12 = this.GetValue<short>(recordSet, "I12");
                        result.Add(tBTransType);
                    }
                }
                return result;
            } finally {
                this.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Loads the SMS gateway settings for the named format from the financial-year database. A
        /// new configuration object is always returned: it has default fields when no row matches,
        /// and the last row's values when several match.
        /// </summary>
        public EDSSMSConfiguration GetSmsConfiguration(string formatName) {
            var cmd = default(SqlCommand);
            var result = default(EDSSMSConfiguration);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetSmsConfiguration());
                AddInParameter(cmd, "@Formatname", SqlDbType.VarChar, formatName);
                using (var recordSet = base.ExecuteReader(cmd)) {
                    result = new EDSSMSConfiguration();
                    while (recordSet.Read()) {
                        result.ParameterUsername = GetValue<string>(recordSet, "ParameterUsername");
                        result.ParameterPassword = base.GetValue<string>(recordSet, "ParameterPassword");
                        result.ParameterReceipient = base.GetValue<string>(recordSet, "ParameterReceipient");
                        result.ParameterMessage = base.GetValue<string>(recordSet, "ParameterMessage");
                        result.ParameterSID = base.GetValue<string>(recordSet, "ParameterSID");
                        result.API = base.GetValue<string>(recordSet, "API");
                        result.UserName = base.GetValue<string>(recordSet, "UserName");
                        result.Password = base.GetValue<string>(recordSet, "Password");
                        result.SID = base.GetValue<string>(recordSet, "SID");

                    }
                }
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Loads the email settings stored for the user returned by GetSuperUser, whoever calls the
        /// method, from the company database. An object with default fields is returned when no row
        /// is found.
        /// </summary>
        public EDSEmailConfiguration GetEmailConfigurationForUser() {
            var cmd = default(SqlCommand);
            var result = default(EDSEmailConfiguration);
            try {
                SetConnectionString(GetDatabase());
                cmd = CreateCommand(QueryHelperForSqlServer.GetEmailConfigurationForUser());
                AddInParameter(cmd, "@userName", SqlDbType.VarChar, this.GetSuperUser());
                using (var recordSet = ExecuteReader(cmd)) {
                    result = new EDSEmailConfiguration();
                    while (recordSet.Read()) {
                        result.SmtpServer = base.GetValue<string>(recordSet, "SmtpServer");
                        result.UserName = base.GetValue<string>(recordSet, "UserName");
                        result.Password = base.GetValue<string>(recordSet, "Password");
                        result.From = base.GetValue<string>(recordSet, "From");
                        result.ReplyTo = base.GetValue<string>(recordSet, "ReplyTo");
                        result.EmailHeader = base.GetValue<string>(recordSet, "EmailHeader");
                        result.EmailFooter = base.GetValue<string>(recordSet, "EmailFooter");
                        result.PortNo = base.GetValue<short>(recordSet, "PortNo");

                    }
                }
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Reads the voucher series notification flags. The first character of C27 decides
        /// IsSendSms, and the first character of C28 decides IsSendEmail; only "1" counts as true.
        /// An empty C27 or C28 makes Substring throw. With no matching row, the returned object
        /// keeps its defaults.
        /// </summary>
        public EDSVoucherConfiguration GetVoucherConfiguration(long voucherSeriesCode) {
            var cmd = default(SqlCommand);
            var result = default(EDSVoucherConfiguration);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetVoucherConfiguration());

                AddInParameter(cmd, "@code", SqlDbType.Int, voucherSeriesCode);

                using (var recordSet = base.ExecuteReader(cmd)) {
                    result = new EDSVoucherConfiguration();
                    while (recordSet.Read()) {
                        result.SeriesCode = base.GetValue<int>(recordSet, "L1");
                        var c27 = base.GetValue<string>(recordSet, "C27");

                        result.IsSendSms = c27.Substring(0, 1) == "1" ? true : false;
                        var c28 = base.GetValue<string>(recordSet, "C28");

                        result.IsSendEmail = c28.Substring(0, 1) == "1" ? true : false;

                    }
                }
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the party's master code, mobile and email from the financial-year database. With
        /// no matching row the fields stay at their defaults; with several rows the last row is
        /// kept.
        /// </summary>
        public EDSMasterLite GetPartyConfiguration(long partyCode) {
            var cmd = default(SqlCommand);
            var result = default(EDSMasterLite);
            try {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetPartyConfiguration());
                AddInParameter(cmd, "@code", SqlDbType.Int, partyCode);
                using (var recordSet = base.ExecuteReader(cmd)) {
                    result = new EDSMasterLite();
                    while (recordSet.Read()) {
                        result.Code = base.GetValue<int>(recordSet, "MasterCode");
                        result.Mobile = base.GetValue<string>(recordSet, "Mobile");
                        result.Email = base.GetValue<string>(recordSet, "Email");
                    }
                }
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }

        /// <summary>
        /// Lists company databases from the "Master" connection. The company code is taken from
        /// characters 4 to 11 of each database name, so any name shorter than 12 characters makes
        /// Substring throw, and that exception ends the whole call. Codes made only of whitespace
        /// are skipped.
        /// </summary>
        public IList<EDSCompanyLite> ListCompanies() {
            var cmd = default(SqlCommand);
            var result = default(IList<EDSCompanyLite>);

            try {
                this.SetConnectionString("Master");
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetCompanies());
                using (var recordSet = base.ExecuteReader(cmd)) {
                    result = new List<EDSCompanyLite>();
                    while (recordSet.Read()) {
                        var dbName = base.GetValue<string>(recordSet, "Name");
                        var companyCode = dbName.Substring(4, 8);
                        if (!string.IsNullOrWhiteSpace(companyCode)) {
                            var item = new EDSCompanyLite();
                            // The stored code is upper-cased, but GetCompanyInfo below receives it
                            // with its original case.
                            item.Code = companyCode.ToUpper();
                            // A failure while reading one company's details is caught here. The
                            // company is listed with IsValid false and the error message in Desc,
                            // and the loop goes on to the remaining databases.
                            try {
                                var companyInfo = this.GetCompanyInfo(companyCode);
                                item.Name = companyInfo.Name;
                                item.Desc = string.Empty;
                                item.IsValid = true;
                            } catch (Exception ex) {
                                item.Name = string.Empty;
                                item.Desc = ex.Message;
                                item.IsValid = false;
                            }
                            result.Add(item);
                        }
                    }
                }
                return result;
            } finally {
                base.DropCommand(cmd);
            }
        }
    }
}
