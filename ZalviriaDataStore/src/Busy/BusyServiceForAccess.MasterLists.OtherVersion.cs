/*
 * Reads master data from the Access company databases and returns it as entity lists. It also does
 * a few single-value lookups and has two helpers that quickly create cash and bank accounts. Most
 * methods follow one path: set the shared connection string from GetDatabase, build a query
 * through QueryHelperForAccess, read rows through an OleDbDataReader with GetValue, and release
 * the command with DropCommand in a finally block. The connection string is shared state on the
 * instance, so each method sets it itself before querying. The user-based lookups switch it twice:
 * first to GetDatabase(null) for the series group code, then to the financial-year database.
 * Several methods return null instead of an empty list when configuration or a lookup rules the
 * query out, so callers must tell null apart from an empty result.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region master others
        /// <summary>
        /// List all Godowns, Series & other masters
        /// </summary>
        /// <returns>All godowns, series and other masters</returns>
        public IList<EDSMasterFull> ListOtherMasters(string username)
        {
            // cmd starts as null, so if an exception occurs before CreateCommand runs, the finally
            // block hands DropCommand a null.
            OleDbCommand cmd = null;
            IList<EDSMasterFull> masters = null;

            try
            {
                // Godowns and series are loaded first through their own methods, so the combined
                // result holds them ahead of the other masters read below.
                List<EDSMasterFull> masters1 = new List<EDSMasterFull>();

                masters1.AddRange(ListGodowns(username));
                masters1.AddRange(ListSeries(username));

                masters = new List<EDSMasterFull>();
                // masters now refers to the same list as masters1, so every row read below is
                // appended after the godowns and series already in it.
                masters = masters1;

                // The connection string is set here, after ListGodowns and ListSeries have
                // returned, so the query below runs against the financial-year database whatever
                // those calls did.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The query text depends on Company.Version, so the columns read below must all be
                // produced by that version's query.
                cmd = CreateCommand(QueryHelperForAccess.ListOtherMaster(Company.Version));

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        EDSMasterFull master = new EDSMasterFull();
                        master.Code = GetValue<int>(reader, "Code");
                        // Type is read as a short and narrowed to byte; only values from 0 to 255
                        // keep their value through the cast.
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        master.Group = GetValue<int>(reader, "Group");
                        // A master counts as enabled only when it is neither blocked nor
                        // deactivated: BlockedMaster false with DeactiveMaster true gives Enabled
                        // false, and both false gives true.
                        master.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");

                        // These flag, text, code, amount and short columns are copied one for one
                        // into properties of the same name; only PL1 and PB1 below take columns
                        // with other names.
                        master.B2 = GetValue<bool>(reader, "B2");
                        master.B3 = GetValue<bool>(reader, "B3");
                        master.B6 = GetValue<bool>(reader, "B6");
                        master.B9 = GetValue<bool>(reader, "B9");
                        master.B11 = GetValue<bool>(reader, "B11");
                        master.B12 = GetValue<bool>(reader, "B12");
                        master.B13 = GetValue<bool>(reader, "B13");
                        master.B23 = GetValue<bool>(reader, "B23");
                        master.C1 = GetValue<string>(reader, "C1");
                        master.CM1 = GetValue<int>(reader, "CM1");
                        master.CM2 = GetValue<int>(reader, "CM2");
                        master.CM3 = GetValue<int>(reader, "CM3");
                        master.CM4 = GetValue<int>(reader, "CM4");
                        master.CM7 = GetValue<int>(reader, "CM7");
                        master.CM11 = GetValue<int>(reader, "CM11");
                        master.D1 = GetValue<double>(reader, "D1");
                        master.D2 = GetValue<double>(reader, "D2");
                        master.D3 = GetValue<double>(reader, "D3");
                        master.D4 = GetValue<double>(reader, "D4");
                        master.I1 = GetValue<short>(reader, "I1");
                        master.I2 = GetValue<short>(reader, "I2");
                        master.I3 = GetValue<short>(reader, "I3");
                        master.I5 = GetValue<short>(reader, "I5");
                        master.I6 = GetValue<short>(reader, "I6");
                        master.M1 = GetValue<string>(reader, "M1");
                        // PL1 comes from DsStructure and PB1 from ItemDiscount, so these two
                        // properties depend on the query exposing those exact column names.
                        master.PL1 = GetValue<int>(reader, "DsStructure");
                        master.PB1 = GetValue<bool>(reader, "ItemDiscount");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                // Runs on success and on exception alike; cmd is still null here if the failure
                // came before CreateCommand.
                DropCommand(cmd);
            }

            // Godowns, series and other masters come back in one list; if the query returns no
            // rows, the list still holds the godowns and series.
            return masters;
        }
        #endregion

        #region parties masters
        /// <summary>
        /// Get supporting information about parties like Outstanding Amount, Last voucher date, etc. in Full Detail List
        /// </summary>
        /// <returns></returns>
        public IList<EDSMasterSupport> ListMasterSupport()
        {
            OleDbCommand cmd = null;
            // The list is created only once the reader is open, so a query with no rows yields an
            // empty list, not null.
            IList<EDSMasterSupport> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Like the other-master query, this query text is chosen by Company.Version.
                cmd = CreateCommand(QueryHelperForAccess.ListMasterSupport(Company.Version));

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterSupport>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterSupport();
                        // Support rows carry MasterCode rather than Code, which ties each record
                        // to a master's code.
                        master.MasterCode = GetValue<int>(reader, "MasterCode");
                        // Type and SubType are both narrowed from short to byte, so only values
                        // from 0 to 255 carry over intact.
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.SubType = (byte)GetValue<short>(reader, "SubType");
                        master.Date = GetValue<DateTime>(reader, "Date");

                        master.C1 = GetValue<string>(reader, "C1");
                        master.CM1 = GetValue<int>(reader, "CM1");
                        master.CM2 = GetValue<int>(reader, "CM2");
                        master.CM3 = GetValue<int>(reader, "CM3");
                        master.CM4 = GetValue<int>(reader, "CM4");
                        master.D1 = GetValue<double>(reader, "D1");
                        master.D2 = GetValue<double>(reader, "D2");
                        master.D3 = GetValue<double>(reader, "D3");
                        master.D4 = GetValue<double>(reader, "D4");
                        master.D5 = GetValue<double>(reader, "D5");
                        master.D8 = GetValue<double>(reader, "D8");
                        master.I1 = GetValue<short>(reader, "I1");
                        master.I2 = GetValue<short>(reader, "I2");
                        master.I3 = GetValue<short>(reader, "I3");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }
        #endregion

        #region account master updates
        /// <summary>
        /// Needed only for perpetual tables
        /// </summary>
        /// <returns></returns>
        public IList<EDSMasterLite2> ListAccountUpdates()
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite2> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Unlike most list queries here, ListAccountUpdates takes no Company.Version, so
                // one query shape serves every version.
                cmd = CreateCommand(QueryHelperForAccess.ListAccountUpdates());

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterLite2>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite2();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.SubType = (byte)GetValue<short>(reader, "SubType");
                        // The enabled rule is the same as for other masters: either the blocked
                        // flag or the deactivated flag set makes the master disabled.
                        master.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        // Balance and CreditLimit are copied as read from ClosingBalance and
                        // CreditLimit; no sign or unit conversion happens here.
                        master.Balance = GetValue<double>(reader, "ClosingBalance");
                        master.CreditLimit = GetValue<double>(reader, "CreditLimit");
                        master.Mobile = GetValue<string>(reader, "Mobile");
                        master.Email = GetValue<string>(reader, "Email");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }
        #endregion

        #region item masters
        /// <summary>
        /// Get list of item masters with limited informational fields
        /// Needed only for perpetual tables
        /// </summary>
        /// <returns></returns>
        public IList<EDSMasterLite3> ListItemUpdates()
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite3> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The item query is version-dependent, so the columns read below must match what
                // that version's query returns.
                cmd = CreateCommand(QueryHelperForAccess.ListItemUpdates(Company.Version));

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterLite3>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite3();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        // Stock comes from ClosingStock. The prices and the B20, I7, I8, D21 and
                        // D22 columns pass through under their own names.
                        master.Stock = GetValue<double>(reader, "ClosingStock");
                        master.SalePrice = GetValue<double>(reader, "SalePrice");
                        master.PurchasePrice = GetValue<double>(reader, "PurchasePrice");
                        master.B20 = GetValue<bool>(reader, "B20");
                        master.I7 = GetValue<short>(reader, "I7");
                        master.I8 = GetValue<short>(reader, "I8");
                        master.D21 = GetValue<double>(reader, "D21");
                        master.D22 = GetValue<double>(reader, "D22");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }
        #endregion

        #region item parameters
        /// <summary>
        /// Needed only for perpetual tables
        /// </summary>
        /// <returns></returns>
        public IList<EDSParameter> ListItemParameters()
        {
            OleDbCommand cmd = null;
            // masters stays null when the company configuration turns the feature off, so callers
            // get null rather than an empty list in that case.
            IList<EDSParameter> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Get configuration
                var conf = GetCompanyConfiguration(5);
                // When conf.B121 is false, the method returns before any query is built; cmd is
                // still null, and the finally block still calls DropCommand with it.
                if (!conf.B121)
                    return masters;

                cmd = CreateCommand(QueryHelperForAccess.ListItemParameters());

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSParameter>();
                    while (reader.Read())
                    {
                        // Each row holds up to NoOfParameters slots; zero or less falls back to
                        // conf.I24. Example: NoOfParameters 0 and conf.I24 of 3 make the loop
                        // below emit three parameters for that row.
                        int noOfParameters = GetValue<short>(reader, "NoOfParameters");
                        if (noOfParameters <= 0)
                            noOfParameters = conf.I24;

                        // i starts at 1 to match the column suffixes: slot 1 reads its type from
                        // I1 and its name from C1, slot 2 from I2 and C2, so the query must expose
                        // columns up to the largest count used.
                        for (int i = 1; i <= noOfParameters; i++)
                        {
                            var prm = new EDSParameter();
                            // Every parameter built from one row shares that row's L1 value as its
                            // GroupCode.
                            prm.GroupCode = GetValue<int>(reader, "L1");
                            // The I-column value is read directly as a DSParameterType, so the
                            // stored number must match a member of that enumeration.
                            prm.Type = GetValue<DSParameterType>(reader, string.Format("I{0}", i));
                            prm.Name = GetValue<string>(reader, string.Format("C{0}", i));

                            // fixed type value is in master.m1
                            if (prm.Type == Enumerations.DSParameterType.Fixed)
                            {
                                // Value is assigned only for Fixed parameters; other types keep
                                // the Value that a new EDSParameter starts with.
                                prm.Value = GetValue<string>(reader, "M1");
                                // M1 holds either one value for all fixed slots or a semicolon
                                // list with one entry per slot. Example: "Red;Blue" gives slot 1
                                // "Red", slot 2 "Blue" and slot 3 an empty string; "Red" alone
                                // gives "Red" to every fixed slot.
                                if (prm.Value.Contains(';'))
                                {
                                    var values = prm.Value.Split(';');
                                    // The bounds check gives slots past the end of the split list
                                    // an empty string instead of indexing beyond values.
                                    prm.Value = i <= values.Length ? values[i - 1] : string.Empty;
                                }
                            }

                            // One EDSParameter is added per slot, so a row with three slots
                            // contributes three entries to the flat result.
                            masters.Add(prm);
                        }
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }
        #endregion

        #region item pricelist
        /// <summary>
        /// Get list of prices for each items
        /// Needed only for perpetual tables
        /// </summary>
        /// <returns></returns>
        public IList<EDSItemPrice> ListItemPrices()
        {
            OleDbCommand cmd = null;
            IList<EDSItemPrice> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The company configuration is read after the connection string is set, so it
                // comes from the financial-year database.
                var conf = GetCompanyConfiguration(5);
                // Prices are queried only when PricingMode is 2 or 3; for any other mode no
                // command is created and the method returns null.
                if (conf.PricingMode == 3 || conf.PricingMode == 2)
                {
                    cmd = CreateCommand(QueryHelperForAccess.ListItemPrices());

                    using (OleDbDataReader reader = ExecuteReader(cmd))
                    {
                        masters = new List<EDSItemPrice>();
                        while (reader.Read())
                        {
                            var master = new EDSItemPrice();
                            // VchType and RecType are narrowed from short to byte, the same as
                            // Type in the other lists.
                            master.VchType = (byte)GetValue<short>(reader, "VchType");
                            master.RecType = (byte)GetValue<short>(reader, "RecType");
                            master.Date = GetValue<DateTime>(reader, "Date");
                            // Each price row links two masters, through MasterCode1 and
                            // MasterCode2, and keeps its own Date.
                            master.MasterCode1 = GetValue<int>(reader, "MasterCode1");
                            master.MasterCode2 = GetValue<int>(reader, "MasterCode2");

                            master.C1 = GetValue<string>(reader, "C1");
                            master.D1 = GetValue<double>(reader, "D1");
                            master.D2 = GetValue<double>(reader, "D2");
                            master.D3 = GetValue<double>(reader, "D3");
                            master.D4 = GetValue<double>(reader, "D4");
                            master.D7 = GetValue<double>(reader, "D7");
                            master.I1 = GetValue<short>(reader, "I1");

                            masters.Add(master);
                        }
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }
        #endregion

        #region order masters
        /// <summary>
        /// List Parties by username based on the allowed Series
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public IList<EDSMasterLite> ListPartiesByUser(string username)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                // GetMasterSeriesGroupCode runs against the database that GetDatabase returns for
                // null, not the financial-year one, so the connection string is pointed there
                // first.
                SetConnectionString(GetDatabase(null));
                long masterSeriesCode = GetMasterSeriesGroupCode(username);
                // A code of zero or less means no series group applies to this user; the method
                // returns null before the financial-year database is touched.
                if (masterSeriesCode <= 0)
                    return masters;

                // The shared connection string is switched to the financial-year database before
                // the party query is built.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The series group code goes into the query builder itself, whereas the broker
                // lookups below bind their code as a command parameter.
                cmd = CreateCommand(QueryHelperForAccess.ListPartiesByUser(masterSeriesCode));

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }

        /// <summary>
        /// List Parties based on broker
        /// </summary>
        /// <param name="brokerCode"></param>
        /// <returns></returns>
        public IList<EDSMasterLite> ListPartiesByBroker(long brokerCode)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListPartiesByBroker());
                // brokerCode is bound as OleDbType.Integer, so its value has to fit a 32-bit
                // integer. OleDb binds parameters by position, so this must line up with the
                // query's placeholder order.
                AddInParameter(cmd, "@brokerCode", OleDbType.Integer, brokerCode);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }

        /// <summary>
        /// List Items by username based on the allowed Series
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public IList<EDSMasterLite> ListItemsByUser(string username)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                // As with the party lookup, the series group code is resolved against
                // GetDatabase(null) before switching to the financial-year database.
                SetConnectionString(GetDatabase(null));
                long masterSeriesCode = GetMasterSeriesGroupCode(username);
                // No series group for the user means null is returned and no item query runs.
                if (masterSeriesCode <= 0)
                    return masters;

                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemsByUser(masterSeriesCode));

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }

        /// <summary>
        /// List Items based on broker
        /// </summary>
        /// <param name="brokerCode"></param>
        /// <returns></returns>
        public IList<EDSMasterLite> ListItemsByBroker(long brokerCode)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemsByBroker());
                // The broker code is bound the same way as for parties: by position, as a 32-bit
                // integer.
                AddInParameter(cmd, "@brokerCode", OleDbType.Integer, brokerCode);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    masters = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return masters;
        }
        #endregion

        #region pricelist master
        /// <summary>
        /// Get last sale item price based on party and item; useful for sales orders
        /// </summary>
        /// <returns></returns>
        public EDSItemPrice GetItemPrice(long partyCode, long itemCode)
        {
            OleDbCommand cmd = null;
            EDSItemPrice price = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // partyCode and itemCode are passed straight into the query builder rather than
                // bound as parameters.
                cmd = CreateCommand(QueryHelperForAccess.GetLastSaleItemPrice(partyCode, itemCode));

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // Each row replaces price, so when several rows come back the last one read is
                    // returned; with no rows the method returns null.
                    while (reader.Read())
                    {
                        price = new EDSItemPrice();
                        // Price goes into D2 and MRP into D7, the same slots that ListItemPrices
                        // fills from its own D2 and D7 columns.
                        price.D2 = GetValue<double>(reader, "Price");
                        price.D7 = GetValue<double>(reader, "MRP");
                        price.Date = GetValue<DateTime>(reader, "Date");
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            return price;
        }
        #endregion

        #region hash no
        public long GetNextVoucherNumber(long seriesCode)
        {
            // number starts at 0, which is also the result for every series that is not
            // auto-numbered.
            long number = 0L;

            // No command is created here, so there is no try/finally. The connection string is
            // still set first, so the series configuration and numbering lookups read the
            // financial-year database.
            SetConnectionString(GetDatabase(GetFinancialYear()));
            // Get the series configuration type
            var config = GetSeriesConfiguration(seriesCode, 6);

            // There will be 2 types of numbering
            // 1. "Auto" - Basis series name ( auto generate codes )
            // 2. "Manual" - Even auto basis setting ( auto generate codes ) but USER CAN ALTER, means unpredictable. No special differenciation

            // Import nos only in auto
            switch (config.I1)
            {
                // Only an I1 of 1 produces a number; it is computed from the series code, the
                // current time and config.I2 from the series configuration.
                case 1: // Auto
                    number = GetNextVoucherAutoNumber(seriesCode, DateTime.Now, config.I2);
                    break;
                // Every other I1 value yields 0, leaving the number to the user.
                default: // Manual
                    number = 0L;
                    break;
            }

            return number;
        }
        #endregion

        #region save quick masters
        public long AddCashMaster(string name)
        {
            var master = new EDSAccountMaster();
            // A fresh GUID is generated on every call, even when an existing master is found below
            // and nothing is saved.
            master.UID = Guid.NewGuid().ToString();
            master.MID = 0L;
            master.Name = name;
            master.Alias = string.Empty;
            master.Print = name; // (print b12=n) * (alias nil) * (name) * -> busy will takes printname if its blank
            master.Type = 2; // faccount
            master.GroupCode = 111L; // Cash-in-hand
            master.Date = DateTime.Now;
            master.Device = Environment.MachineName;
            // The master is recorded under the super user returned by GetSuperUser, not under a
            // caller-supplied user name.
            master.Username = GetSuperUser();

            // The connection string is set before the existence check, so IsMasterExist,
            // GetMasterCode and SaveAccountMaster all work on the financial-year database.
            SetConnectionString(GetDatabase(GetFinancialYear()));
            // Get Master code
            if (IsMasterExist(master.Type, master.Name))
            {
                // When a type-2 master with this name already exists, its code is returned and
                // nothing is saved, so a repeated name gives back the earlier code.
                master.Code = GetMasterCode(master.Type, master.Name);
                return master.Code;
            }

            // The result is whatever master.Code holds after SaveAccountMaster(master, false); MID
            // is passed in as 0.
            SaveAccountMaster(master, false);
            return master.Code;
        }

        public long AddBankMaster(string name)
        {
            var master = new EDSAccountMaster();
            master.UID = Guid.NewGuid().ToString();
            master.MID = 0L;
            master.Name = name;
            master.Alias = string.Empty;
            master.Print = name; // (print b12=n) * (alias nil) * (name) * -> busy will takes printname if its blank
            master.Type = 2; // faccount
            // This GroupCode is the only value that differs from AddCashMaster; every other step
            // runs the same way.
            master.GroupCode = 112L; // Bank accounts
            master.Date = DateTime.Now;
            master.Device = Environment.MachineName;
            master.Username = GetSuperUser();

            SetConnectionString(GetDatabase(GetFinancialYear()));
            // Get Master code
            if (IsMasterExist(master.Type, master.Name))
            {
                // A bank master whose name already exists is reused by code instead of being saved
                // a second time.
                master.Code = GetMasterCode(master.Type, master.Name);
                return master.Code;
            }

            SaveAccountMaster(master, false);
            return master.Code;
        }
        #endregion

        #region bills
        /// <summary>
        /// Get List of all pending bills for an account
        /// </summary>
        /// <param name="accountCode">Account master code</param>
        /// <returns>List of pending bills</returns>
        public IList<EDSBill> PendingBills(long accountCode)
        {
            OleDbCommand cmd = null;
            IList<EDSBill> bills = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The pending-bill query takes the account code as its single bound parameter.
                cmd = CreateCommand(QueryHelperForAccess.PendingBills());
                // accountCode is bound as OleDbType.Integer, so its value has to fit a 32-bit
                // integer.
                AddInParameter(cmd, "@accountCode", OleDbType.Integer, accountCode);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    bills = new List<EDSBill>();
                    while (reader.Read())
                    {
                        EDSBill bill = new EDSBill();
                        bill.Date = GetValue<DateTime>(reader, "Date");
                        bill.ReferenceCode = GetValue<int>(reader, "RefCode");
                        bill.Type = GetValue<short>(reader, "Type");
                        // TypeName is derived from the numeric Type through
                        // BusyUtility.GetVoucherName with true as its second argument, so it
                        // follows that call's mapping.
                        bill.TypeName = BusyUtility.GetVoucherName(bill.Type, true);
                        bill.Number = GetValue<string>(reader, "Number");
                        bill.TotalAmount = GetValue<double>(reader, "TotalAmount");
                        bill.PendingAmount = GetValue<double>(reader, "PendingAmount");
                        bill.DueDate = GetValue<DateTime>(reader, "DueDate");
                        bill.ReferenceNumber = GetValue<string>(reader, "RefNo");
                        // RefNo and ContactNumber are copied as text, with no parsing.
                        bill.ContactNumber = GetValue<string>(reader, "ContactNumber");

                        bills.Add(bill);
                    }
                }
            }
            finally
            {
                DropCommand(cmd);
            }

            // An account with no pending bills yields an empty list rather than null.
            return bills;
        }
        #endregion
    }
}
