/*
 * Reads pending bills, last item prices, current stock and parameter-wise stock from SQL Server,
 * and rebuilds closing-balance tables. Most methods first point the connection at the current
 * financial year's database through SetConnectionString(GetDatabase(GetFinancialYear())), build a
 * command from QueryHelperForSqlServer, copy reader rows into entity objects, and release the
 * command with DropCommand in a finally block. GetItemStock does none of this itself and only
 * combines two closing-stock lookups. UpdateClosingBalance runs three delete-then-insert pairs in
 * a fixed order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Builds one EDSBill per row returned for the account. A new list is created once the
        /// reader opens, so a query with no rows yields an empty list rather than null.
        /// </summary>
        public IList<EDSBill> PendingBills(long accountCode)
        {
            SqlCommand command = null;
            IList<EDSBill> bills = null;
            try
            {
                // Selects the database for the current financial year; the pending-bills query
                // below runs against it.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.PendingBills());
                AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                using (var reader = ExecuteReader(command))
                {
                    bills = new List<EDSBill>();
                    while (reader.Read())
                    {
                        var bill = new EDSBill();
                        bill.Date = GetValue<DateTime>(reader, "Date");
                        bill.ReferenceCode = GetValue<int>(reader, "RefCode");
                        bill.Type = GetValue<short>(reader, "Type");
                        // The display name is derived from the voucher type, so Type must be read
                        // before this line.
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = GetValue<string>(reader, "Number");
                        bill.TotalAmount = GetValue<double>(reader, "TotalAmount");
                        bill.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        bill.DueDate = GetValue<DateTime>(reader, "DueDate");
                        bill.ReferenceNumber = GetValue<string>(reader, "RefNo");
                        bill.ContactNumber = GetValue<string>(reader, "ContactNumber");
                        bills.Add(bill);
                    }
                }
            }
            finally
            {
                // Runs even when the query or a read throws, so the command is released on every
                // path; command is still null if the failure happened before CreateCommand.
                DropCommand(command, true);
            }
            return bills;
        }

        /// <summary>
        /// Returns null when the query finds no rows. The query text is built from the three
        /// arguments themselves, and no parameters are added to the command. Price is stored in D2,
        /// MRP in D7, and the row date in Date.
        /// </summary>
        public EDSCompanyOtherConfigurations GetItemPrice(long partyCode, long itemCode, byte type)
        {
            SqlCommand command = null;
            EDSCompanyOtherConfigurations priceConfig = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.GetLastSalePurcPrice1(partyCode, itemCode, type));

                using (var reader = ExecuteReader(command))
                {
                    // Each row replaces priceConfig, so the last row read wins: with two rows
                    // priced 10 and then 12, the result carries 12.
                    while (reader.Read())
                    {
                        priceConfig = new EDSCompanyOtherConfigurations();
                        priceConfig.D2 = GetValue<double>(reader, "Price");
                        priceConfig.D7 = GetValue<double>(reader, "MRP");
                        priceConfig.Date = GetValue<DateTime>(reader, "Date");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return priceConfig;
        }

        /// <summary>
        /// D1 receives the closing stock in the main unit and D2 the closing stock in the alternate
        /// unit, both as of the current time. Each helper is called with its own DateTime.Now, so
        /// the two moments can differ slightly.
        /// </summary>
        public EDSMasterConfigurations GetItemStock(long godownCode, long itemCode)
        {
            var stock = new EDSMasterConfigurations
            {
                D1 = GetItemClosingStockMain(godownCode, itemCode, DateTime.Now),
                D2 = GetItemClosingStockAlt(godownCode, itemCode, DateTime.Now)
            };
            return stock;
        }

        /// <summary>
        /// The company, godown, item and parameter fields of the result are filled before the query
        /// runs. The three parameter strings both shape the query text and are copied into the
        /// result unchanged.
        /// </summary>
        public EDSPendingParameter ListPendingParameter(long godownCode, long itemCode, DateTime date, string param1,
                                                        string param2, string param3)
        {
            EDSPendingParameter pendingParmeter = null;
            SqlCommand command = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                pendingParmeter = new EDSPendingParameter();
                pendingParmeter.CompanyName = Company.Name;
                pendingParmeter.CompanyPrintName = Company.Print;
                pendingParmeter.GodownCode = godownCode;
                // Looks up display names by master type, using the LedgerGroup value cast to byte.
                pendingParmeter.GodownName = GetMasterName((byte)LedgerGroup.Godown, godownCode, true);
                pendingParmeter.ItemCode = itemCode;
                pendingParmeter.ItemName = GetMasterName((byte)LedgerGroup.Item, itemCode, true);
                pendingParmeter.Parameter1 = param1;
                pendingParmeter.Parameter2 = param2;
                pendingParmeter.Parameter3 = param3;
                pendingParmeter.Date = date;
                command = CreateCommand(QueryHelperForSqlServer.ListPendingParameter(param1, param2, param3));
                AddInParameter(command, "@ItemCode", SqlDbType.Int, itemCode);
                AddInParameter(command, "@GodownCode", SqlDbType.Int, godownCode);
                AddInParameter(command, "@date", SqlDbType.DateTime, date);
                using (var reader = ExecuteReader(command))
                {
                    // Stocks is assigned only after every row has been read, so a successful call
                    // with no rows leaves Stocks as an empty list, not null.
                    IList<EDSParameterStock> stocks = new List<EDSParameterStock>();
                    while (reader.Read())
                    {
                        var pendingStock = new EDSParameterStock();
                        pendingStock.Parameter1 = GetValue<string>(reader, "Parameter1");
                        pendingStock.Parameter2 = GetValue<string>(reader, "Parameter2");
                        pendingStock.Parameter3 = GetValue<string>(reader, "Parameter3");
                        pendingStock.Quantity = GetValue<double>(reader, "Quantity");
                        pendingStock.AltQuantity = GetValue<double>(reader, "AltQuantity");
                        pendingStock.Price = GetValue<double>(reader, "Price");
                        pendingStock.MRP = GetValue<double>(reader, "MRP");
                        stocks.Add(pendingStock);
                    }
                    pendingParmeter.Stocks = stocks;
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return pendingParmeter;
        }

        /// <summary>
        /// Calls UpgradeDatabase before touching any closing-balance table. It then rebuilds the
        /// account, item, and item MC-wise closing balances in that order, deleting each table's
        /// rows before inserting fresh ones.
        /// </summary>
        public void UpdateClosingBalance()
        {
            SqlCommand command = null;
            try
            {
                var fromYear = GetFinancialYear();
                SetConnectionString(GetDatabase(fromYear));

                UpgradeDatabase();
                
                // The command variable is reassigned at each step, so the finally block drops
                // whichever command was created last.
                command = CreateCommand(QueryHelperForSqlServer.DeleteFromAccountClosingBalance());
                ExecuteQuery(command);
                command = CreateCommand(QueryHelperForSqlServer.InsertIntoAccountClosingBalance());
                // DateTime.Now is read separately for each insert, so the three tables can receive
                // slightly different update timestamps.
                AddInParameter(command, "@lastUpdationDate", SqlDbType.DateTime, DateTime.Now);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelperForSqlServer.DeleteFromItemClosingBalance());
                ExecuteQuery(command);
                command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemClosingBalance());
                AddInParameter(command, "@lastUpdationDate", SqlDbType.DateTime, DateTime.Now);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelperForSqlServer.DeleteFromItemClosingBalanceMCWise());
                ExecuteQuery(command);
                command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemClosingBalanceMCWise());
                AddInParameter(command, "@lastUpdationDate", SqlDbType.DateTime, DateTime.Now);
                ExecuteQuery(command);
            }
            finally
            {
                DropCommand(command, false);
            }
        }
    }
}
