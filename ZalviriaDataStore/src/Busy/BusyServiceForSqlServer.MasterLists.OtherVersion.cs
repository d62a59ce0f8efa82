/*
 * Reads master data for the current company from SQL Server and maps each row into entity objects:
 * master and support lists, account and item updates, item parameters and prices, parties and
 * items filtered by user or broker, a last sale price and pending bills. It also returns the next
 * voucher number for a series and creates cash or bank account masters. Each method overwrites the
 * shared connection string with SetConnectionString(GetDatabase(GetFinancialYear())) before the
 * steps that need the year database. Rows are read with GetValue by column name. Methods that
 * build a command release it with DropCommand in a finally block, and several return null rather
 * than an empty list when a configuration check or lookup stops them early.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.SqlClient;

using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForSqlServer : SqlServerBase
    {
        /// <summary>
        /// Returns godowns, then series, then the rows of the other-master query, all in one list
        /// in that order. ListGodowns and ListSeries run before this method sets the connection
        /// string, so they run under whatever connection is current or whatever they set
        /// themselves. The result is non-null whenever no exception escapes, even when every source
        /// is empty.
        /// </summary>
        public IList<EDSMasterFull> ListOtherMasters(string username)
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterFull>);

            try
            {
                var masters = new List<EDSMasterFull>();
                masters.AddRange(ListGodowns(username));
                masters.AddRange(ListSeries(username));

                items = new List<EDSMasterFull>();
                // From here items and masters are the same list object, so the rows read below are
                // appended after the godowns and series already in it.
                items = masters;

                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The query is built from Company.Version, so the column names read below have to
                // exist in the query produced for that version.
                command = CreateCommand(QueryHelperForSqlServer.ListOtherMaster(Company.Version));

                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var item = new EDSMasterFull();
                        item.Code = GetValue<int>(reader, "Code");
                        // Type is read as a short column and narrowed to byte by the explicit
                        // cast.
                        item.Type = (byte)GetValue<short>(reader, "Type");
                        item.Date = GetValue<DateTime>(reader, "Date");
                        item.Name = GetValue<String>(reader, "Name");
                        item.Alias = GetValue<String>(reader, "Alias");
                        item.Print = GetValue<String>(reader, "Print");
                        item.Group = GetValue<int>(reader, "Group");
                        // A master counts as enabled only when it is neither blocked nor
                        // deactivated; either flag being true disables it.
                        item.Enabled = !GetValue<Boolean>(reader, "BlockedMaster") && !GetValue<Boolean>(reader, "DeactiveMaster");
                        item.B2 = GetValue<Boolean>(reader, "B2");
                        item.B3 = GetValue<Boolean>(reader, "B3");
                        item.B6 = GetValue<Boolean>(reader, "B6");
                        item.B9 = GetValue<Boolean>(reader, "B9");
                        item.B11 = GetValue<Boolean>(reader, "B11");
                        item.B12 = GetValue<Boolean>(reader, "B12");
                        item.B13 = GetValue<Boolean>(reader, "B13");
                        item.B23 = GetValue<Boolean>(reader, "B23");
                        item.C1 = GetValue<String>(reader, "C1");
                        item.CM1 = GetValue<int>(reader, "CM1");
                        item.CM2 = GetValue<int>(reader, "CM2");
                        item.CM3 = GetValue<int>(reader, "CM3");
                        item.CM4 = GetValue<int>(reader, "CM4");
                        item.CM7 = GetValue<int>(reader, "CM7");
                        item.CM11 = GetValue<int>(reader, "CM11");
                        item.D1 = GetValue<double>(reader, "D1");
                        item.D2 = GetValue<double>(reader, "D2");
                        item.D3 = GetValue<double>(reader, "D3");
                        item.D4 = GetValue<double>(reader, "D4");
                        item.I1 = GetValue<short>(reader, "I1");
                        item.I2 = GetValue<short>(reader, "I2");
                        item.I3 = GetValue<short>(reader, "I3");
                        item.I5 = GetValue<short>(reader, "I5");
                        item.I6 = GetValue<short>(reader, "I6");
                        item.M1 = GetValue<String>(reader, "M1");
                        // PL1 and PB1 are filled from the DsStructure and ItemDiscount columns,
                        // not from columns of their own names.
                        item.PL1 = GetValue<int>(reader, "DsStructure");
                        item.PB1 = GetValue<Boolean>(reader, "ItemDiscount");
                        items.Add(item);
                    }
                }
            }
            finally
            {
                // Runs on success and on failure; if an exception occurs before CreateCommand,
                // command still holds its default null when it is handed to DropCommand.
                DropCommand(command, true);
            }
            return items;
        }

        /// <summary>
        /// Returns every row of the version-specific support query. The list is created only after
        /// ExecuteReader returns, so a successful call with no rows yields an empty list, not null.
        /// </summary>
        public IList<EDSMasterSupport> ListMasterSupport()
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterSupport>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListMasterSupport(Company.Version));

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterSupport>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterSupport();
                        item.MasterCode = GetValue<int>(reader, "MasterCode");
                        // Type and SubType are both short columns narrowed to byte for the entity.
                        item.Type = (byte)GetValue<short>(reader, "Type");
                        item.SubType = (byte)GetValue<short>(reader, "SubType");
                        item.Date = GetValue<DateTime>(reader, "Date");
                        item.C1 = GetValue<string>(reader, "C1");
                        item.CM1 = GetValue<int>(reader, "CM1");
                        item.CM2 = GetValue<int>(reader, "CM2");
                        item.CM3 = GetValue<int>(reader, "CM3");
                        item.CM4 = GetValue<int>(reader, "CM4");
                        item.D1 = GetValue<double>(reader, "D1");
                        item.D2 = GetValue<double>(reader, "D2");
                        item.D3 = GetValue<double>(reader, "D3");
                        item.D4 = GetValue<double>(reader, "D4");
                        item.D5 = GetValue<double>(reader, "D5");
                        item.D8 = GetValue<double>(reader, "D8");
                        item.I1 = GetValue<short>(reader, "I1");
                        item.I2 = GetValue<short>(reader, "I2");
                        item.I3 = GetValue<short>(reader, "I3");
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
        /// Returns each account's enabled state, closing balance, credit limit, mobile and email.
        /// Unlike most queries in this class, this one is built without Company.Version.
        /// </summary>
        public IList<EDSMasterLite2> ListAccountUpdates()
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterLite2>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListAccountUpdates());

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterLite2>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterLite2();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Type = (byte)GetValue<short>(reader, "Type");
                        item.SubType = (byte)GetValue<short>(reader, "SubType");
                        item.Enabled = !GetValue<Boolean>(reader, "BlockedMaster") && !GetValue<Boolean>(reader, "DeactiveMaster");
                        // Balance is filled from the ClosingBalance column.
                        item.Balance = GetValue<double>(reader, "ClosingBalance");
                        item.CreditLimit = GetValue<double>(reader, "CreditLimit");
                        item.Mobile = GetValue<string>(reader, "Mobile");
                        item.Email = GetValue<string>(reader, "Email");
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
        /// Returns each item's enabled state, closing stock, sale and purchase prices and a few
        /// flag and numeric fields, one entity per row of the version-specific query.
        /// </summary>
        public IList<EDSMasterLite3> ListItemUpdates()
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterLite3>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListItemUpdates(Company.Version));

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterLite3>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterLite3();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Type = (byte)GetValue<short>(reader, "Type");
                        item.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        item.Stock = GetValue<double>(reader, "ClosingStock");
                        item.SalePrice = GetValue<double>(reader, "SalePrice");
                        item.PurchasePrice = GetValue<double>(reader, "PurchasePrice");
                        item.B20 = GetValue<bool>(reader, "B20");
                        item.I7 = GetValue<short>(reader, "I7");
                        item.I8 = GetValue<short>(reader, "I8");
                        item.D21 = GetValue<double>(reader, "D21");
                        item.D22 = GetValue<double>(reader, "D22");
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
        /// Expands each row of the item-parameter query into several EDSParameter entries, one per
        /// parameter slot. Returns null, not an empty list, when the stock configuration's B121 is
        /// false, and in that case no command is created.
        /// </summary>
        public IList<EDSParameter> ListItemParameters()
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSParameter>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // B121 decides whether the method runs at all, and I24 supplies the fallback
                // parameter count used for each row below.
                var companyConfiguration = GetCompanyConfiguration(BusinessType.Stock);
                // Returning here skips CreateCommand, so the finally block hands DropCommand the
                // default null command.
                if (companyConfiguration.B121 == false) return items;

                command = CreateCommand(QueryHelperForSqlServer.ListItemParameters());

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSParameter>();

                    while (reader.Read())
                    {
                        int noOfParameters = GetValue<short>(reader, "NoOfParameters");
                        // A row with a count of zero or less falls back to the company-wide I24.
                        // For example, a row with NoOfParameters 0 and an I24 of 4 produces four
                        // entries.
                        if (noOfParameters <= 0) noOfParameters = companyConfiguration.I24;

                        // Slot i reads column I{i} for its type and C{i} for its name, so a row
                        // with three parameters supplies I1 to I3 and C1 to C3. Every entry from
                        // one row shares that row's L1 as its GroupCode.
                        for (int i = 1; i <= noOfParameters; i++)
                        {
                            var item = new EDSParameter();
                            item.GroupCode = GetValue<int>(reader, "L1");
                            item.Type = GetValue<DSParameterType>(reader, String.Format("I{0}", i));
                            item.Name = GetValue<String>(reader, String.Format("C{0}", i));

                            // Only fixed-type parameters are given a Value here; entries of any
                            // other type are added without one being set.
                            if (item.Type == DSParameterType.Fixed)
                            {
                                item.Value = GetValue<string>(reader, "M1");
                                // When M1 holds a ';'-separated list, parameter i takes segment
                                // i-1, so for "A;B;C" the second parameter gets "B". A parameter
                                // past the last segment gets an empty value.
                                // Without a ';', every fixed parameter gets the whole of M1.
                                if (item.Value.Contains(';')) { string[] values = item.Value.Split(';'); item.Value = i <= values.Length ? values[i - 1] : string.Empty; }
                            }

                            items.Add(item);
                        }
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
        /// Reads item price rows only when the stock configuration's pricing mode is Exclusive or
        /// FourPrices. For any other mode no query runs and the method returns null, with command
        /// still null when the finally block reaches DropCommand.
        /// </summary>
        public IList<EDSItemPrice> ListItemPrices()
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSItemPrice>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var companyConfiguration = GetCompanyConfiguration(BusinessType.Stock);

                if (companyConfiguration.PricingMode == BusyPricingMode.Exclusive || companyConfiguration.PricingMode == BusyPricingMode.FourPrices)
                {
                    command = CreateCommand(QueryHelperForSqlServer.ListItemPrices());

                    using (var reader = ExecuteReader(command))
                    {
                        items = new List<EDSItemPrice>();

                        while (reader.Read())
                        {
                            var item = new EDSItemPrice();
                            item.VchType = (byte)GetValue<short>(reader, "VchType");
                            item.RecType = (byte)GetValue<short>(reader, "RecType");
                            item.Date = GetValue<DateTime>(reader, "Date");
                            item.MasterCode1 = GetValue<int>(reader, "MasterCode1");
                            item.MasterCode2 = GetValue<int>(reader, "MasterCode2");
                            item.C1 = GetValue<string>(reader, "C1");
                            item.D1 = GetValue<double>(reader, "D1");
                            item.D2 = GetValue<double>(reader, "D2");
                            item.D3 = GetValue<double>(reader, "D3");
                            item.D4 = GetValue<double>(reader, "D4");
                            item.D7 = GetValue<double>(reader, "D7");
                            item.I1 = GetValue<short>(reader, "I1");
                            items.Add(item);
                        }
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
        /// Lists the parties linked to a user. The user's master series group code is looked up
        /// first, under the connection string from GetDatabase() with no year argument. A code of
        /// zero or less ends the method with null, and a positive code is passed to the query
        /// helper for the year database.
        /// </summary>
        public IList<EDSMasterLite> ListPartiesByUser(string username)
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterLite>);

            try
            {
                SetConnectionString(GetDatabase());
                long masterSeriesGroupCode = GetMasterSeriesGroupCode(username);

                // No command exists yet on this path, so the finally block receives a null command
                // and the caller receives null.
                if (masterSeriesGroupCode <= 0) return items;

                // The switch to the year database comes only after the lookup, which had to run
                // under the connection string set just before it.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListPartiesByUser(masterSeriesGroupCode));

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Name = GetValue<String>(reader, "Name");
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

        public IList<EDSMasterLite> ListPartiesByBroker(long brokerCode)
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterLite>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListPartiesByBroker());
                AddInParameter(command, "@brokerCode", SqlDbType.Int, brokerCode);

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Name = GetValue<String>(reader, "Name");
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
        /// Same flow as ListPartiesByUser, but for items: a group code of zero or less returns null
        /// before any query runs.
        /// </summary>
        public IList<EDSMasterLite> ListItemsByUser(string username)
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterLite>);

            try
            {
                SetConnectionString(GetDatabase());
                long masterSeriesGroupCode = GetMasterSeriesGroupCode(username);

                if (masterSeriesGroupCode <= 0) return items;

                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListItemsByUser(masterSeriesGroupCode));

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Name = GetValue<String>(reader, "Name");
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

        public IList<EDSMasterLite> ListItemsByBroker(long brokerCode)
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSMasterLite>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListItemsByBroker());
                AddInParameter(command, "@brokerCode", SqlDbType.Int, brokerCode);

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = GetValue<int>(reader, "Code");
                        item.Name = GetValue<String>(reader, "Name");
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
        /// Fetches the last sale price for a party and an item. The loop replaces price on every
        /// row, so if the query returns several rows the last one read wins. With no rows the
        /// method returns null.
        /// </summary>
        public EDSItemPrice GetItemPrice(long partyCode, long itemCode)
        {
            var command = default(SqlCommand);
            var price = default(EDSItemPrice);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.GetLastSaleItemPrice(partyCode, itemCode));

                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        price = new EDSItemPrice();
                        // Price and MRP go into D2 and D7, the same fields ListItemPrices fills
                        // from its D2 and D7 columns.
                        price.D2 = GetValue<double>(reader, "Price");
                        price.D7 = GetValue<double>(reader, "MRP");
                        price.Date = GetValue<DateTime>(reader, "Date");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return price;
        }

        /// <summary>
        /// Returns a number only when the series configuration's I1 is 1, the auto-number case,
        /// passing the current local time and the configuration's I2 to GetNextVoucherAutoNumber.
        /// Any other I1 value returns 0. No command is built here, so there is no finally block.
        /// </summary>
        public long GetNextVoucherNumber(long seriesCode)
        {
            var nextNumber = default(long);
            SetConnectionString(GetDatabase(GetFinancialYear()));
            var shortConfiguration = GetSeriesConfiguration(seriesCode, BusinessType.Other);

            switch (shortConfiguration.I1)
            {
                // auto number
                case 1:
                    {
                        nextNumber = GetNextVoucherAutoNumber(seriesCode, DateTime.Now, shortConfiguration.I2);
                        break;
                    }
            }
            return nextNumber;
        }

        /// <summary>
        /// Returns the code of a cash-in-hand account with this name and creates it only when the
        /// existence check finds none. When one is found, its code is returned and the object built
        /// here is discarded, so its new UID is never saved.
        /// </summary>
        public long AddCashMaster(string name)
        {
            var master = new EDSAccountMaster();
            master.UID = Guid.NewGuid().ToString();
            master.MID = 0;
            master.Name = name;
            master.Alias = String.Empty;
            master.Print = name;
            master.Type = (byte)MasterType.Account;
            master.GroupCode = (byte)AccountMasterGroup.CashInHand;
            master.Date = DateTime.Now;
            master.Device = Environment.MachineName;
            // The recorded user is the one GetSuperUser returns, not a caller-supplied name.
            master.Username = GetSuperUser();

            SetConnectionString(GetDatabase(GetFinancialYear()));
            // The check receives only the type and the name, and cash and bank masters share
            // MasterType.Account, so nothing passed to it separates the two groups.
            if (IsMasterExist(master.Type, master.Name)) { master.Code = GetMasterCode(master.Type, master.Name); return master.Code; }

            // The method returns master.Code as it stands after this call.
            SaveAccountMaster(master, false);
            return master.Code;
        }

        /// <summary>
        /// Bank-account counterpart of AddCashMaster with the same existence check. Only GroupCode
        /// differs, set to BankAccount.
        /// </summary>
        public long AddBankMaster(string name)
        {
            var master = new EDSAccountMaster();
            master.UID = Guid.NewGuid().ToString();
            master.MID = 0;
            master.Name = name;
            master.Alias = String.Empty;
            master.Print = name;
            master.Type = (byte)MasterType.Account;
            master.GroupCode = (byte)AccountMasterGroup.BankAccount;
            master.Date = DateTime.Now;
            master.Username = GetSuperUser();
            master.Device = Environment.MachineName;

            SetConnectionString(GetDatabase(GetFinancialYear()));
            if (IsMasterExist(master.Type, master.Name)) { master.Code = GetMasterCode(master.Type, master.Name); return master.Code; }

            SaveAccountMaster(master, false);
            return master.Code;
        }

        public IList<EDSBill> PendingBills(long accountCode)
        {
            var command = default(SqlCommand);
            var items = default(IList<EDSBill>);

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.PendingBills());
                AddInParameter(command, "@accountCode", SqlDbType.Int, accountCode);

                using (var reader = ExecuteReader(command))
                {
                    items = new List<EDSBill>();

                    while (reader.Read())
                    {
                        var item = new EDSBill();
                        item.Date = GetValue<DateTime>(reader, "Date");
                        item.ReferenceCode = GetValue<int>(reader, "RefCode");
                        item.Type = GetValue<short>(reader, "Type");
                        // TypeName is not read from the query; it is derived from the numeric
                        // voucher type through BusyUtility.GetVoucherName.
                        item.TypeName = BusyUtility.GetVoucherName(item.Type, true);
                        item.Number = GetValue<string>(reader, "Number");
                        item.TotalAmount = GetValue<double>(reader, "TotalAmount");
                        item.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        item.DueDate = GetValue<DateTime>(reader, "DueDate");
                        item.ReferenceNumber = GetValue<string>(reader, "RefNo");
                        item.ContactNumber = GetValue<string>(reader, "ContactNumber");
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
    }
}
