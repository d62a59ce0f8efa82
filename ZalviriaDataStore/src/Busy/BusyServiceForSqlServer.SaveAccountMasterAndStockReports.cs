/*
 * Writes a new account master into a financial-year database and builds four kinds of stock and
 * order report from that same database. Saving picks the year's database through GetFinancialYear
 * and GetDatabase, can check the master's date against the year start, and runs UpgradeDatabase.
 * It returns early when a PeddleMaster mapping already points at an existing master. Otherwise it
 * inserts the Master1, Folio1, Help1, address, checklist and PeddleMaster rows in one transaction,
 * and the finally block passes the outcome to EndTransaction. Each report method selects the
 * current year's database, fills a header from Company and master lookups, runs one query from
 * QueryHelperForSqlServer, and maps the rows into a list with counts and totals.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.SqlServer;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase
    {
        #region Master Methods

        /// <summary>
        /// Save Master To The Busy Database
        /// </summary>
        public void SaveAccountMaster(EDSAccountMaster masterToSync, Boolean validateFinancialYear)
        {

            #region Variable Declaration

            // The transaction stays null until just before the first insert, so a failure in
            // validation, lookup or upgrade reaches EndTransaction with a null transaction.
            // isCommited becomes true only as the last step of the try block, so any exception
            // leaves it false for EndTransaction.
            SqlTransaction transaction = null;
            Boolean isCommited = false;

            // One command variable is reused for every insert. Each CreateCommand call overwrites
            // it, so only the last command created reaches DropCommand in the finally block.
            SqlCommand command = null;

            #endregion

            #region Code
            try
            {
                #region Validate Finacial Year
                // The financial year is read even when validation is off, because it also chooses
                // the database the connection is switched to below.
                Int16 financialYear = GetFinancialYear();

                if (validateFinancialYear == true)
                {
                    DateTime startDate = GetFinancialYearStartDate(financialYear);

                    // When ValidateFinancialYear returns false for the master's Date against the
                    // year's start date, the save stops before the connection switch and before
                    // any write. The message reports the master's date, not the year number.
                    if (BusyUtility.ValidateFinancialYear(startDate, masterToSync.Date) == false)
                    {
                        throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, masterToSync.Date));
                    }
                }
                #endregion

                // The connection string must point at the year's database before UpgradeDatabase
                // and every lookup, because they run against whatever connection string is
                // current.
                SetConnectionString(GetDatabase(financialYear));

                UpgradeDatabase();

                #region Peddle Master
                // This lookup keeps repeated syncs from creating duplicates. A master already
                // mapped under the same Type, UID, MID and Username returns its existing code
                // without writing anything. If the mapping exists but its master is gone,
                // execution falls through and creates a new master with a new code and another
                // mapping row.
                if (IsPeddleMasterExist(masterToSync.Type, masterToSync.UID, masterToSync.MID, masterToSync.Username) == true)
                {
                    Int64 masterCode = GetPeddleMasterID(masterToSync.Type, masterToSync.UID, masterToSync.MID, masterToSync.Username);

                    if (IsMasterExist(masterToSync.Type, masterCode) == true)
                    {
                        masterToSync.Code = masterCode;
                        return;
                    }
                }
                #endregion

                BusyConfiguration configuration = GetCompanyConfiguration(ConfigMode.Master);

                // The group is checked by passing type 1 with GroupCode. The save aborts before
                // the transaction starts if no such master is found.
                if (IsMasterExist(Convert.ToByte(1), masterToSync.GroupCode) == false)
                {
                    throw new Exception(String.Format("{0}: Group master \"{1}\" does not exists.", Company.Code, masterToSync.GroupCode));
                }

                // The next code is read before the transaction begins. The same value keys the
                // Master1, Folio1, Help1, address, checklist and PeddleMaster rows, and it is
                // written back to masterToSync.Code only on success.
                Int64 nextMasterCode = GetNextMasterCode();

                DateTime creationTime = GetTimePart(DateTime.Now);
                // Only the date part of the master's Date is used; it is what Master1 receives as
                // its creation time.
                DateTime date = GetDatePart(masterToSync.Date);

                DateTime minDate = GetMinDate();

                // Every insert from here through the PeddleMaster mapping row runs inside this
                // transaction. None of them is final until EndTransaction receives the commit
                // flag.
                transaction = BeginTransaction();

                #region Master1
                // The Master1 row takes the new code, the names, the type and the parent group
                // from masterToSync. @I6 and @stamp are fixed at 1, and createdBy is the syncing
                // username.
                command = CreateCommand(QueryHelperForSqlServer.InsertMasterIntoMaster1(), transaction);

                AddInParameter(command, "@code", SqlDbType.VarChar, nextMasterCode);
                AddInParameter(command, "@name", SqlDbType.VarChar, masterToSync.Name);
                AddInParameter(command, "@alias", SqlDbType.VarChar, masterToSync.Alias); 
                AddInParameter(command, "@print", SqlDbType.VarChar, masterToSync.Print);
                AddInParameter(command, "@type", SqlDbType.SmallInt, masterToSync.Type);
                AddInParameter(command, "@parent", SqlDbType.Int, masterToSync.GroupCode);
                AddInParameter(command, "@I6", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, masterToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, date);

                ExecuteQuery(command);
                #endregion

                #region Folio1
                // Folio1 receives a row for the new code with master type fixed at 2. It is
                // written whatever the master's own Type is.
                command = CreateCommand(QueryHelperForSqlServer.InsertMasterIntoFolio1(), transaction);

                AddInParameter(command, "@masterCode", SqlDbType.Int, nextMasterCode);
                AddInParameter(command, "@masterType", SqlDbType.SmallInt, 2);

                ExecuteQuery(command);
                #endregion

                #region Save Signature
                // The image is written only when Signature is non-blank and configuration.B112 is
                // true, using configuration.C21 and the master's Name. This disk write happens
                // outside the SQL transaction.
                if (string.IsNullOrWhiteSpace(masterToSync.Signature) == false && configuration.B112 == true)
                {
                    SaveImageToDisk(masterToSync.Signature, configuration.C21, masterToSync.Name);
                }
                #endregion

                // The root group decides which extra rows are added. Roots 111 and 112 get Help1
                // entries 1, 101, 104 and 107. Roots 113 and 114 get those four plus 108. Any
                // other root gets no Help1 or address rows. In both listed cases an address row is
                // added only when Mobile or Email is non-blank.
                Int64 rootParentGroup = GetRootParentGroup(masterToSync.GroupCode);

                switch (rootParentGroup)
                {
                    #region Sundry Creditors or Sundry Debtors

                    case 111:
                    case 112:

                        AddMasterToHelp1(transaction, 1, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 101, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 104, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 107, nextMasterCode, masterToSync);

                        if (string.IsNullOrWhiteSpace(masterToSync.Mobile) == false || string.IsNullOrWhiteSpace(masterToSync.Email) == false)
                            AddMasterToAddressInfo(transaction, nextMasterCode, masterToSync);

                        break;

                    #endregion

                    #region Cash Or Bank

                    case 113:
                    case 114:

                        AddMasterToHelp1(transaction, 1, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 101, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 104, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 107, nextMasterCode, masterToSync);
                        AddMasterToHelp1(transaction, 108, nextMasterCode, masterToSync);

                        if (string.IsNullOrWhiteSpace(masterToSync.Mobile) == false || string.IsNullOrWhiteSpace(masterToSync.Email) == false)
                            AddMasterToAddressInfo(transaction, nextMasterCode, masterToSync);

                        break;

                    #endregion
                }

                #region Checklist
                // A checklist row is added only when configuration.B47 is true. Object and action
                // types are fixed at 1, the quantities and amount are zero, and the approval notes
                // are empty. Its creation time is the current moment, unlike the date-only value
                // given to Master1.
                if (configuration.B47 == true)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);

                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, nextMasterCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, masterToSync.Username);
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(command, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, 0);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, masterToSync.Device);

                    ExecuteQuery(command);
                }
                #endregion

                #region Map Master & Transaction
                // This mapping row links UID, MID and Type to the new code as @sId. It is what
                // IsPeddleMasterExist and GetPeddleMasterID find on a later sync of the same
                // master. A null Location is stored as an empty string, and Latitude and Longitude
                // pass through unchanged.
                command = CreateCommand(QueryHelperForSqlServer.InsertMasterIntoPeddleMaster(), transaction);

                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, masterToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, masterToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, masterToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, nextMasterCode);
                AddInParameter(command, "@type", SqlDbType.SmallInt, masterToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, masterToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, masterToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, masterToSync.Location ?? string.Empty);

                ExecuteQuery(command);
                #endregion

                // The caller sees the new code only after every insert has run. On the
                // early-return path the existing mapped code is assigned instead.
                masterToSync.Code = nextMasterCode;

                // Setting the flag last means an exception in any earlier insert leaves it false
                // when the finally block runs.
                isCommited = true;
            }
            finally
            {
                #region Cleaning
                DropCommand(command, false);

                // The commit flag decides how EndTransaction finishes the transaction. This runs
                // on every exit, including the early return and the validation exceptions, when
                // transaction is still null.
                EndTransaction(transaction, isCommited, isCreated: true);
                #endregion
            }
            #endregion
        }

        #endregion

        #region Report Method
        /// <summary>
        /// Stock Status Report
        /// </summary>
        public EDSStockStatus StockStatusReport(Int64 godownCode, List<Int64> itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime statusDate)
        {
            #region Variable Declaration

            SqlCommand command = null;
            EDSStockStatus stockStatus = null;

            #endregion

            #region Code
            try
            {
                // The database is chosen from GetFinancialYear, not from statusDate. A status date
                // outside that year is still queried against the current year's database.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                stockStatus = new EDSStockStatus();
                stockStatus.CompanyName = Company.Name;
                stockStatus.CompanyPrintName = Company.Print;
                stockStatus.GodownCode = godownCode;
                // GetMasterName is called with a third argument of true here, as in the analysis
                // and pending-order reports. The item ledger omits it.
                stockStatus.GodownName = GetMasterName(BusyItemType.GodownMaster, godownCode, true);
                stockStatus.UnitType = unitType;
                stockStatus.StockQuantity = stockQuantity;
                stockStatus.StatusDate = statusDate;

                // The item list, godown, unit type and stock-quantity option go into the query
                // builder. Only the status date is bound as a SQL parameter.
                command = CreateCommand(QueryHelperForSqlServer.StockStatusReport(itemCode, godownCode, unitType, stockQuantity));

                AddInParameter(command, "@statusDate", SqlDbType.DateTime, statusDate);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    List<EDSStock> stocks = new List<EDSStock>();
                    EDSStock stock;

                    // Each row becomes one EDSStock. ItemCode is read as Int32 even though the
                    // incoming item codes are Int64.
                    while (reader.Read())
                    {
                        stock = new EDSStock();
                        stock.ItemCode = GetValue<Int32>(reader, "ItemCode");
                        stock.ItemName = GetValue<String>(reader, "ItemName");
                        stock.UnitName = GetValue<String>(reader, "UnitName");
                        stock.GroupName = GetValue<String>(reader, "GroupName");
                        stock.ClosingStock = GetValue<Double>(reader, "ClosingStock");

                        stocks.Add(stock);
                    }
                    stockStatus.Stocks = stocks;
                    stockStatus.ItemCount = stocks.Count;
                    // The totals come from the mapped rows. For closing stocks of 10, 5.5 and -2,
                    // ItemCount is 3 and TotalQuantity is 13.5. An empty result gives an empty
                    // list, a count of 0 and a total of 0.
                    stockStatus.TotalQuantity = stocks.Sum(t => t.ClosingStock);
                }
                
            }
            finally
            {
                DropCommand(command, true);
            }

            return stockStatus;
            #endregion
        }
        #endregion

        #region Report Method
        /// <summary>
        /// Stock Analysis Report
        /// </summary>
        public EDSStockAnalysis StockAnalysisReport(Int64 godownCode, List<Int64> itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime startDate, DateTime endDate)
        {
            #region Variable Declaration

            SqlCommand command = null;
            // The variable is named stockStatus but holds the analysis result, which carries a
            // date range instead of a single status date.
            EDSStockAnalysis stockStatus = null;

            #endregion

            #region Code
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                stockStatus = new EDSStockAnalysis();
                stockStatus.CompanyName = Company.Name;
                stockStatus.CompanyPrintName = Company.Print;
                stockStatus.GodownCode = godownCode;
                stockStatus.GodownName = GetMasterName(BusyItemType.GodownMaster, godownCode, true);
                stockStatus.UnitType = unitType;
                stockStatus.StockQuantity = stockQuantity;
                stockStatus.FromDate = startDate;
                stockStatus.ToDate = endDate;

                // As in the status report, the filters shape the query text. The start and end
                // dates are the only bound parameters.
                command = CreateCommand(QueryHelperForSqlServer.StockAnalysisReport(itemCode, godownCode, unitType, stockQuantity));

                AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    List<EDSStock1> stocks = new List<EDSStock1>();
                    EDSStock1 stock;

                    while (reader.Read())
                    {
                        // Each row carries opening, incoming, outgoing and closing stock, all read
                        // as stored by the query. No figure is recomputed here.
                        stock = new EDSStock1();
                        stock.ItemCode = GetValue<Int32>(reader, "ItemCode");
                        stock.ItemName = GetValue<String>(reader, "ItemName");
                        stock.UnitName = GetValue<String>(reader, "UnitName");
                        stock.GroupName = GetValue<String>(reader, "GroupName");
                        stock.OpeningStock = GetValue<Double>(reader, "OpeningStock");
                        stock.IncomingStock = GetValue<Double>(reader, "IncomingStock");
                        stock.OutgoingStock = GetValue<Double>(reader, "OutgoingStock");
                        stock.ClosingStock = GetValue<Double>(reader, "ClosingStock");

                        stocks.Add(stock);
                    }
                    stockStatus.Stocks = stocks;
                    stockStatus.ItemCount = stocks.Count;
                    // Only closing stock is totalled across rows. Opening, incoming and outgoing
                    // figures are kept per item but not summed.
                    stockStatus.TotalQuantity = stocks.Sum(t => t.ClosingStock);
                }

            }
            finally
            {
                DropCommand(command, true);
            }

            return stockStatus;
            #endregion
        }
        #endregion
        #region Report Method
        /// <summary>
        /// Item Ledger Report
        /// </summary>
        public EDSItemLedger ItemLedgerReport(Int64 godownCode, Int64 itemCode, DSUnitType unitType, DateTime startDate, DateTime endDate)
        {
            #region Variable Declaration

            SqlCommand command = null;
            EDSItemLedger itemLedger = null;

            #endregion

            #region Code
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                itemLedger = new EDSItemLedger();
                itemLedger.CompanyName = Company.Name;
                itemLedger.CompanyPrintName = Company.Print;
                // The godown and item names are looked up without the extra argument the other
                // reports pass. The unit name is resolved separately for the requested unit type.
                itemLedger.GodownName = GetMasterName(BusyItemType.GodownMaster, godownCode);
                itemLedger.ItemName = GetMasterName(BusyItemType.Item, itemCode);
                itemLedger.UnitName = GetUnitName(itemCode, unitType);
                itemLedger.UnitType = unitType;
                itemLedger.FromDate = startDate;
                itemLedger.ToDate = endDate;
                // Opening stock is the item's closing stock on the day before startDate. For a
                // start of 1 April, it is the closing stock as of 31 March in the same godown and
                // unit.
                itemLedger.OpeningStock = GetItemClosingStock(godownCode, itemCode, startDate.AddDays(-1.0), unitType);   

                // Only the unit type shapes the query text. Godown, item and both dates are bound
                // parameters.
                command = CreateCommand(QueryHelperForSqlServer.ItemLedgerReport(unitType));

                AddInParameter(command, "@godownCode", SqlDbType.Int, godownCode);
                AddInParameter(command, "@itemCode", SqlDbType.Int, itemCode);
                AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);

                using (SqlDataReader reader = ExecuteReader(command))
                {
                    List<EDSTransaction> transactions = new List<EDSTransaction>();
                    EDSTransaction transaction;

                    // Running sum of signed transaction quantities, used to move from opening to
                    // closing stock.
                    Double quantity = 0.0;
                    while (reader.Read())
                    {
                        transaction = new EDSTransaction();
                        transaction.Code = GetValue<Int32>(reader, "Code");
                        transaction.Date = GetValue<DateTime>(reader, "Date");
                        transaction.Type = GetValue<Int16>(reader, "Type");
                        // The display name is derived from the voucher type read from the row,
                        // using BusyUtility.GetVoucherName with true.
                        transaction.TypeName = BusyUtility.GetVoucherName(transaction.Type, true);
                        transaction.Number = GetValue<String>(reader, "Number");
                        transaction.Quantity = GetValue<Double>(reader, "Quantity");
                        quantity += transaction.Quantity;
                        transaction.Amount = GetValue<Double>(reader, "Amount");
                        

                        transactions.Add(transaction);
                    }
                    itemLedger.Transactions = transactions;
                    itemLedger.TransactionCount = transactions.Count;
                    // Stock in sums the positive quantities. Stock out sums the negative ones, so
                    // it is zero or negative. With opening 20 and quantities +10, -4 and -3,
                    // TotalStockIn is 10, TotalStockOut is -7 and ClosingStock is 23.
                    itemLedger.TotalStockIn = transactions.Sum(t => (t.Quantity > 0) ? t.Quantity : 0);
                    itemLedger.TotalStockOut = transactions.Sum(t => (t.Quantity < 0) ? t.Quantity : 0);
                    // Closing stock is opening plus the net movement, not a separate database
                    // figure. With no transactions it equals the opening stock.
                    itemLedger.ClosingStock = itemLedger.OpeningStock + quantity;
                }

            }
            finally
            {
                DropCommand(command, true);
            }

            return itemLedger;
            #endregion
        }
        #endregion
        #region Report Method
        /// <summary>
        /// Pending Sale Order Status
        /// </summary>
        public EDSPendingSaleOrders PendingSaleOrdersReport(Int64 accountCode, DateTime startDate, DateTime endDate, DateTime statusDate, DSOrderStatus orderStatus, DSUnitType unitType)
        {
            #region Variable Declaration

            SqlCommand command = null;
            EDSPendingSaleOrders pendingSaleOrders = null;
     
            #endregion

            #region Code
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                pendingSaleOrders = new EDSPendingSaleOrders();
                pendingSaleOrders.CompanyName = Company.Name;
                pendingSaleOrders.CompanyPrintName = Company.Print;
                // The account name is looked up before the branch, so the lookup also runs when
                // accountCode is zero or negative.
                pendingSaleOrders.AccountName = GetMasterName(BusyItemType.Account, accountCode, true);
                pendingSaleOrders.FromDate = startDate;
                pendingSaleOrders.ToDate = endDate;
                pendingSaleOrders.StatusDate = statusDate;
                pendingSaleOrders.OrderStatus = orderStatus;

                // A positive account code selects the detail query, with one row per order line
                // for that account. Zero or a negative code selects the summary query, with one
                // row per account.
                if (accountCode > 0)
                {
                    // The order status and unit type shape the query text. The account and the
                    // three dates are bound parameters.
                    command = CreateCommand(QueryHelperForSqlServer.PendingSaleOrdersForSpecificAccountReport(orderStatus, unitType));
                    AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                    AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                    AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);
                    AddInParameter(command, "@statusDate", SqlDbType.DateTime, statusDate);
                    

                    using (SqlDataReader reader = ExecuteReader(command))
                    {
                        List<EDSOrder> orders = new List<EDSOrder>();
                        EDSOrder order;

                        while (reader.Read())
                        {
                            order = new EDSOrder();

                            // Detail rows fill the voucher fields, reference, due date, quantities
                            // and amounts. The voucher type name comes from GetVoucherName, as in
                            // the item ledger.
                            order.Date = GetValue<DateTime>(reader, "Date");
                            order.Code = GetValue<Int32>(reader, "Code");
                            order.Type = GetValue<Int16>(reader, "Type");
                            order.TypeName = BusyUtility.GetVoucherName(order.Type, true);
                            order.ItemName = GetValue<String>(reader, "ItemName");
                            order.UnitName = GetValue<String>(reader, "UnitName");
                            order.DueDate = GetValue<DateTime>(reader, "DueDate");
                            order.ReferenceCode = GetValue<Int32>(reader, "RefCode");
                            order.ReferenceNumber = GetValue<String>(reader, "RefNo");
                            order.Quantity = GetValue<Double>(reader, "Quantity");
                            order.Price = GetValue<Double>(reader, "Price");
                            order.Amount = GetValue<Double>(reader, "Amount");
                            order.PendingQuantity = GetValue<Double>(reader, "PendingQuantity");
                            order.PendingAmount = GetValue<Double>(reader, "PendingAmount");

                            orders.Add(order);
                        }
                        pendingSaleOrders.Orders = orders;
                        pendingSaleOrders.OrderCount = orders.Count;
                        // Totals cover pending quantity and amount only, summed over the order
                        // lines returned.
                        pendingSaleOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                        pendingSaleOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                    }

                }
                else
                {
                    // The summary query takes no account parameter, only the three dates.
                    command = CreateCommand(QueryHelperForSqlServer.PendingSaleOrdersForAllAccountReport(orderStatus, unitType));
                    AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                    AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);
                    AddInParameter(command, "@statusDate", SqlDbType.DateTime, statusDate);

                    using (SqlDataReader reader = ExecuteReader(command))
                    {
                        List<EDSOrder> orders = new List<EDSOrder>();
                        EDSOrder order;

                        while (reader.Read())
                        {
                            order = new EDSOrder();

                            // Summary rows fill only AccountName, AccountCode and the pending
                            // figures. Date, Code, ItemName and the other detail fields keep their
                            // defaults.
                            order.AccountName = GetValue<String>(reader, "AccountName");
                            order.AccountCode = GetValue<Int32>(reader, "AccountCode");
                            order.PendingQuantity = GetValue<Double>(reader, "PendingQuantity");
                            order.PendingAmount = GetValue<Double>(reader, "PendingAmount");
                            
                            // Price is derived as the average pending rate. Pending amount 1500
                            // over pending quantity 60 gives 25. Because both are Double, a
                            // pending quantity of 0 yields infinity or NaN, not an exception.
                            order.Price = order.PendingAmount / order.PendingQuantity;
                            

                            orders.Add(order);
                        }
                        pendingSaleOrders.Orders = orders;
                        pendingSaleOrders.OrderCount = orders.Count;
                        pendingSaleOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                        // For the summary, TotalPendingAmount over accounts with pending amounts
                        // 1500 and 500 is 2000, and OrderCount counts accounts, not order lines.
                        pendingSaleOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                    }

                }
            }
            finally
            {
                // DropCommand receives whichever command was created in the branch taken, or null
                // if a failure occurred before either command was created.
                DropCommand(command, true);
            }

            return pendingSaleOrders;
            #endregion
        }
        #endregion
        #region Report Method
        /// <summary>
        /// Pending Purchase Order Report
        /// </summary>
        public EDSPendingPurchaseOrders PendingPurchaseOrdersReport(Int64 accountCode, DateTime startDate, DateTime endDate, DateTime statusDate, DSOrderStatus orderStatus, DSUnitType unitType)
        {
            #region Variable Declaration

            SqlCommand command = null;
            EDSPendingPurchaseOrders pendingPurchaseOrders = null;

            #endregion

            #region Code
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                pendingPurchaseOrders = new EDSPendingPurchaseOrders();
                pendingPurchaseOrders.CompanyName = Company.Name;
                pendingPurchaseOrders.CompanyPrintName = Company.Print;
                // This report follows the same header, branching and totals as the sale-order
                // report, but uses the purchase-order query builders.
                pendingPurchaseOrders.AccountName = GetMasterName(BusyItemType.Account, accountCode, true);
                pendingPurchaseOrders.FromDate = startDate;
                pendingPurchaseOrders.ToDate = endDate;
                pendingPurchaseOrders.StatusDate = statusDate;
                pendingPurchaseOrders.OrderStatus = orderStatus;

                // As with sale orders, a positive account code gives per-line detail, and zero or
                // a negative code gives one summary row per account.
                if (accountCode > 0)
                {
                    command = CreateCommand(QueryHelperForSqlServer.PendingPurchaseOrdersForSpecificAccountReport(orderStatus, unitType));
                    AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);
                    AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                    AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);
                    AddInParameter(command, "@statusDate", SqlDbType.DateTime, statusDate);


                    using (SqlDataReader reader = ExecuteReader(command))
                    {
                        List<EDSOrder> orders = new List<EDSOrder>();
                        EDSOrder order;

                        while (reader.Read())
                        {
                            order = new EDSOrder();

                            // Detail rows map the same columns as the sale-order detail, including
                            // RefCode and RefNo as the reference code and number.
                            order.Date = GetValue<DateTime>(reader, "Date");
                            order.Code = GetValue<Int32>(reader, "Code");
                            order.Type = GetValue<Int16>(reader, "Type");
                            order.TypeName = BusyUtility.GetVoucherName(order.Type, true);
                            order.ItemName = GetValue<String>(reader, "ItemName");
                            order.UnitName = GetValue<String>(reader, "UnitName");
                            order.DueDate = GetValue<DateTime>(reader, "DueDate");
                            order.ReferenceCode = GetValue<Int32>(reader, "RefCode");
                            order.ReferenceNumber = GetValue<String>(reader, "RefNo");
                            order.Quantity = GetValue<Double>(reader, "Quantity");
                            order.Price = GetValue<Double>(reader, "Price");
                            order.Amount = GetValue<Double>(reader, "Amount");
                            order.PendingQuantity = GetValue<Double>(reader, "PendingQuantity");
                            order.PendingAmount = GetValue<Double>(reader, "PendingAmount");

                            orders.Add(order);
                        }
                        pendingPurchaseOrders.Orders = orders;
                        pendingPurchaseOrders.OrderCount = orders.Count;
                        // The pending quantity and amount are summed over the returned lines. An
                        // empty result gives zero for both and an OrderCount of 0.
                        pendingPurchaseOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                        pendingPurchaseOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                    }

                }
                else
                {
                    // The summary query binds only the start, end and status dates.
                    command = CreateCommand(QueryHelperForSqlServer.PendingPurchaseOrdersForAllAccountReport(orderStatus, unitType));
                    AddInParameter(command, "@startDate", SqlDbType.DateTime, startDate);
                    AddInParameter(command, "@endDate", SqlDbType.DateTime, endDate);
                    AddInParameter(command, "@statusDate", SqlDbType.DateTime, statusDate);

                    using (SqlDataReader reader = ExecuteReader(command))
                    {
                        List<EDSOrder> orders = new List<EDSOrder>();
                        EDSOrder order;

                        while (reader.Read())
                        {
                            order = new EDSOrder();

                            order.AccountName = GetValue<String>(reader, "AccountName");
                            order.AccountCode = GetValue<Int32>(reader, "AccountCode");
                            order.PendingQuantity = GetValue<Double>(reader, "PendingQuantity");
                            order.PendingAmount = GetValue<Double>(reader, "PendingAmount");

                            // The same average rate as for sale orders: pending amount 900 over
                            // pending quantity 30 gives 30. A zero pending quantity gives infinity
                            // or NaN.
                            order.Price = order.PendingAmount / order.PendingQuantity;


                            orders.Add(order);
                        }
                        pendingPurchaseOrders.Orders = orders;
                        pendingPurchaseOrders.OrderCount = orders.Count;
                        pendingPurchaseOrders.TotalPendingQuantity = orders.Sum(t => t.PendingQuantity);
                        // With pending amounts 900 and 100 across two accounts, TotalPendingAmount
                        // is 1000 and OrderCount is 2.
                        pendingPurchaseOrders.TotalPendingAmount = orders.Sum(t => t.PendingAmount);
                    }

                }
            }
            finally
            {
                // The command is released on every exit, whether the reader loop finished or
                // threw.
                DropCommand(command, true);
            }

            return pendingPurchaseOrders;
            #endregion
        }
        #endregion
    }
}
