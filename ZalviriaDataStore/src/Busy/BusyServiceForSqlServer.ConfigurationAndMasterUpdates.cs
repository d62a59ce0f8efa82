/*
 * Reads configuration rows and lightweight master lists from a SQL Server company database into
 * entity objects, adds account masters by name, and asks for the next automatic voucher number.
 * Nearly every method follows the same sequence: point the shared connection string at the
 * database GetDatabase returns for the current financial year, build a command from a
 * QueryHelperForSqlServer query, read each row with GetValue into a new entity, and release the
 * command in a finally block through DropCommand. Because the connection string is instance state
 * set by SetConnectionString, each method resets it before building its command. The two by-user
 * lookups first use GetDatabase(null) and then switch. Results are new lists, empty when no rows
 * come back and null on the early-return paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Zalviria.Data;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Returns one voucher configuration entity per row, copying each column into the property
        /// of the same name. The type argument passed to GetValue decides how each column is read,
        /// so changing a column's type in the query means changing the type argument here too.
        /// </summary>
        public IList<EDSVoucherConfiguration> ListVoucherConfiguration()
        {
            // Declared outside the try so the finally block can pass it to DropCommand even when
            // setup or reading throws; it is still null if the failure happens before
            // CreateCommand returns.
            SqlCommand cmdLocal = null;
            IList<EDSVoucherConfiguration> lst = null;

            try
            {
                // Runs before CreateCommand, so the command is built only after the connection
                // string points at the database for the current financial year.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListVoucherConfiguration());
                // The using block disposes the reader before the finally block drops the command,
                // so the reader is always closed before its command is released.
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    // Created only once the reader is open, so a query with no rows yields an
                    // empty list rather than null.
                    lst = new List<EDSVoucherConfiguration>();
                    while (dr.Read())
                    {
                        EDSVoucherConfiguration entity = new EDSVoucherConfiguration();
                        entity.B3 = GetValue<bool>(dr, "B3");
                        entity.B4 = GetValue<bool>(dr, "B4");
                        entity.B7 = GetValue<bool>(dr, "B7");
                        entity.B8 = GetValue<bool>(dr, "B8");
                        entity.B9 = GetValue<bool>(dr, "B9");
                        entity.B10 = GetValue<bool>(dr, "B10");
                        entity.B11 = GetValue<bool>(dr, "B11");
                        entity.B12 = GetValue<bool>(dr, "B12");
                        entity.B13 = GetValue<bool>(dr, "B13");
                        entity.B40 = GetValue<bool>(dr, "B40");
                        entity.B41 = GetValue<bool>(dr, "B41");
                        entity.B61 = GetValue<bool>(dr, "B61");
                        entity.B63 = GetValue<bool>(dr, "B63");
                        entity.B66 = GetValue<bool>(dr, "B66");
                        entity.B68 = GetValue<bool>(dr, "B68");
                        entity.B102 = GetValue<bool>(dr, "B102");
                        entity.B103 = GetValue<bool>(dr, "B103");
                        entity.B104 = GetValue<bool>(dr, "B104");
                        entity.B105 = GetValue<bool>(dr, "B105");
                        entity.B106 = GetValue<bool>(dr, "B106");
                        entity.B107 = GetValue<bool>(dr, "B107");
                        entity.B108 = GetValue<bool>(dr, "B108");
                        entity.B109 = GetValue<bool>(dr, "B109");
                        entity.B110 = GetValue<bool>(dr, "B110");
                        entity.B111 = GetValue<bool>(dr, "B111");
                        entity.B112 = GetValue<bool>(dr, "B112");
                        entity.B113 = GetValue<bool>(dr, "B113");
                        entity.B115 = GetValue<bool>(dr, "B115");
                        entity.B131 = GetValue<bool>(dr, "B131");
                        entity.D1 = GetValue<double>(dr, "D1");
                        entity.D2 = GetValue<double>(dr, "D2");
                        entity.L2 = GetValue<int>(dr, "L2");
                        entity.L3 = GetValue<int>(dr, "L3");
                        entity.L4 = GetValue<int>(dr, "L4");
                        entity.L11 = GetValue<int>(dr, "L11");
                        entity.L12 = GetValue<int>(dr, "L12");
                        entity.L13 = GetValue<int>(dr, "L13");
                        entity.L14 = GetValue<int>(dr, "L14");
                        entity.L15 = GetValue<int>(dr, "L15");
                        entity.L16 = GetValue<int>(dr, "L16");
                        entity.L17 = GetValue<int>(dr, "L17");
                        entity.L18 = GetValue<int>(dr, "L18");
                        entity.I1 = GetValue<short>(dr, "I1");
                        entity.I2 = GetValue<short>(dr, "I2");
                        entity.I3 = GetValue<short>(dr, "I3");
                        entity.I4 = GetValue<short>(dr, "I4");
                        entity.I5 = GetValue<short>(dr, "I5");
                        entity.I6 = GetValue<short>(dr, "I6");
                        entity.I7 = GetValue<short>(dr, "I7");
                        entity.I8 = GetValue<short>(dr, "I8");
                        entity.I11 = GetValue<short>(dr, "I11");
                        entity.I13 = GetValue<short>(dr, "I13");
                        entity.I16 = GetValue<short>(dr, "I16");
                        entity.I17 = GetValue<short>(dr, "I17");
                        entity.I18 = GetValue<short>(dr, "I18");
                        entity.I19 = GetValue<short>(dr, "I19");
                        entity.I20 = GetValue<short>(dr, "I20");
                        entity.I21 = GetValue<short>(dr, "I21");
                        entity.I22 = GetValue<short>(dr, "I22");
                        entity.I23 = GetValue<short>(dr, "I23");
                        entity.I24 = GetValue<short>(dr, "I24");
                        entity.I25 = GetValue<short>(dr, "I25");
                        entity.I34 = GetValue<short>(dr, "I34");
                        entity.I35 = GetValue<short>(dr, "I35");
                        entity.M1 = GetValue<string>(dr, "M1");
                        entity.SeriesCode = GetValue<int>(dr, "SeriesCode");
                        // Rectype is read as a short and narrowed to byte; in C#'s default
                        // unchecked context a value above 255 keeps only its low eight bits, so
                        // 300 would arrive as 44.
                        entity.Rectype = (byte)GetValue<short>(dr, "Rectype");

                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                // Runs whether reading succeeds or throws, so the command goes back to the base
                // class on every path; any exception still propagates to the caller afterwards.
                base.DropCommand(cmdLocal, true);
            }

            // Reached only when no exception escaped, so lst is never null at this point.
            return lst;
        }

        /// <summary>
        /// Follows the same read-and-map sequence as ListVoucherConfiguration, filling string
        /// columns C1 to C10 and short columns I1, I2 and I4 for each barcode configuration row.
        /// </summary>
        public IList<EDSBarcodeConfiguration> ListBarcodeConfiguration()
        {
            SqlCommand cmdLocal = null;
            IList<EDSBarcodeConfiguration> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListBarcodeConfiguration());
                // Uses the same connection, command and reader order as the voucher reader above,
                // so the same ordering and cleanup rules apply.
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSBarcodeConfiguration>();
                    while (dr.Read())
                    {
                        EDSBarcodeConfiguration entity = new EDSBarcodeConfiguration();
                        entity.C1 = GetValue<string>(dr, "C1");
                        entity.C2 = GetValue<string>(dr, "C2");
                        entity.C3 = GetValue<string>(dr, "C3");
                        entity.C4 = GetValue<string>(dr, "C4");
                        entity.C5 = GetValue<string>(dr, "C5");
                        entity.C6 = GetValue<string>(dr, "C6");
                        entity.C7 = GetValue<string>(dr, "C7");
                        entity.C8 = GetValue<string>(dr, "C8");
                        entity.C9 = GetValue<string>(dr, "C9");
                        entity.C10 = GetValue<string>(dr, "C10");
                        entity.I1 = GetValue<short>(dr, "I1");
                        entity.I2 = GetValue<short>(dr, "I2");
                        entity.I4 = GetValue<short>(dr, "I4");

                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Reads serial number structure rows in the same way, mapping C1 to C11 as strings and I1
        /// to I27 as shorts onto each entity.
        /// </summary>
        public IList<EDSSerialNoStructConfiguration> ListSerialNoStructConfiguration()
        {
            SqlCommand cmdLocal = null;
            IList<EDSSerialNoStructConfiguration> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListSerialNoStructConfiguration());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSSerialNoStructConfiguration>();
                    while (dr.Read())
                    {
                        EDSSerialNoStructConfiguration entity = new EDSSerialNoStructConfiguration();
                        entity.C1 = GetValue<string>(dr, "C1");
                        entity.C2 = GetValue<string>(dr, "C2");
                        entity.C3 = GetValue<string>(dr, "C3");
                        entity.C4 = GetValue<string>(dr, "C4");
                        entity.C5 = GetValue<string>(dr, "C5");
                        entity.C6 = GetValue<string>(dr, "C6");
                        entity.C7 = GetValue<string>(dr, "C7");
                        entity.C8 = GetValue<string>(dr, "C8");
                        entity.C9 = GetValue<string>(dr, "C9");
                        entity.C10 = GetValue<string>(dr, "C10");
                        entity.C11 = GetValue<string>(dr, "C11");
                        entity.I1 = GetValue<short>(dr, "I1");
                        entity.I2 = GetValue<short>(dr, "I2");
                        entity.I3 = GetValue<short>(dr, "I3");
                        entity.I4 = GetValue<short>(dr, "I4");
                        entity.I5 = GetValue<short>(dr, "I5");
                        entity.I6 = GetValue<short>(dr, "I6");
                        entity.I7 = GetValue<short>(dr, "I7");
                        entity.I8 = GetValue<short>(dr, "I8");
                        entity.I9 = GetValue<short>(dr, "I9");
                        entity.I10 = GetValue<short>(dr, "I10");
                        entity.I11 = GetValue<short>(dr, "I11");
                        entity.I12 = GetValue<short>(dr, "I12");
                        entity.I13 = GetValue<short>(dr, "I13");
                        entity.I14 = GetValue<short>(dr, "I14");
                        entity.I15 = GetValue<short>(dr, "I15");
                        entity.I16 = GetValue<short>(dr, "I16");
                        entity.I17 = GetValue<short>(dr, "I17");
                        entity.I18 = GetValue<short>(dr, "I18");
                        entity.I19 = GetValue<short>(dr, "I19");
                        entity.I20 = GetValue<short>(dr, "I20");
                        entity.I21 = GetValue<short>(dr, "I21");
                        entity.I21 = GetValue<short>(dr, "I21");
                        entity.I22 = GetValue<short>(dr, "I22");
                        entity.I23 = GetValue<short>(dr, "I23");
                        entity.I24 = GetValue<short>(dr, "I24");
                        entity.I25 = GetValue<short>(dr, "I25");
                        entity.I26 = GetValue<short>(dr, "I26");
                        entity.I27 = GetValue<short>(dr, "I27");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Maps company-level configuration rows. VchType and RecType are read as shorts and
        /// narrowed to byte, and Date is read as a DateTime.
        /// </summary>
        public IList<EDSCompanyOtherConfigurations> ListCompanyOtherConfigurations()
        {
            SqlCommand cmdLocal = null;
            IList<EDSCompanyOtherConfigurations> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var conf = GetCompanyConfiguration(5);

                // The query is built without arguments, so any filtering of these rows happens
                // inside the query helper, not in this method.
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListCompanyOtherConfigurations());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSCompanyOtherConfigurations>();
                    while (dr.Read())
                    {
                        EDSCompanyOtherConfigurations entity = new EDSCompanyOtherConfigurations();
                        entity.VchType = (byte)GetValue<short>(dr, "VchType");
                        entity.RecType = (byte)GetValue<short>(dr, "RecType");
                        entity.Date = GetValue<DateTime>(dr, "Date");
                        entity.MasterCode1 = GetValue<int>(dr, "MasterCode1");
                        entity.MasterCode2 = GetValue<int>(dr, "MasterCode2");
                        entity.C1 = GetValue<string>(dr, "C1");
                        entity.D1 = GetValue<double>(dr, "D1");
                        entity.D2 = GetValue<double>(dr, "D2");
                        entity.D3 = GetValue<double>(dr, "D3");
                        entity.D4 = GetValue<double>(dr, "D4");
                        entity.D7 = GetValue<double>(dr, "D7");
                        entity.I1 = GetValue<short>(dr, "I1");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Returns balance, credit limit and contact details for the accounts selected by
        /// masterCodes and accountSelectionType. Both arguments go straight to the query builder,
        /// so the builder decides how an empty list or a given selection type filters the rows.
        /// </summary>
        public IList<EDSMasterLite2> ListAccountUpdates(IList<long> masterCodes, byte accountSelectionType)
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite2> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListAccountUpdates(masterCodes, accountSelectionType));
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite2>();
                    while (dr.Read())
                    {
                        EDSMasterLite2 entity = new EDSMasterLite2();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Type = (byte)GetValue<short>(dr, "Type");
                        entity.SubType = (byte)GetValue<short>(dr, "SubType");
                        // The query's ClosingBalance column feeds the Balance property; because
                        // the names differ, a rename on either side must keep this pairing.
                        entity.Balance = GetValue<double>(dr, "ClosingBalance");
                        entity.CreditLimit = GetValue<double>(dr, "CreditLimit");
                        entity.Mobile = GetValue<string>(dr, "Mobile");
                        entity.Email = GetValue<string>(dr, "Email");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Item counterpart of ListAccountUpdates. The query builder also receives Company.Version,
        /// so the SQL it produces can vary with that value.
        /// </summary>
        public IList<EDSMasterLite3> ListItemUpdates(IList<long> masterCodes, byte itemSelectionType)
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite3> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemUpdates(Company.Version, masterCodes, itemSelectionType));
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite3>();
                    while (dr.Read())
                    {
                        EDSMasterLite3 entity = new EDSMasterLite3();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Type = (byte)GetValue<short>(dr, "Type");
                        // Enabled is true only when both BlockedMaster and DeactiveMaster are
                        // false; for example, BlockedMaster false with DeactiveMaster true gives
                        // false.
                        entity.Enabled = !GetValue<bool>(dr, "BlockedMaster") && !GetValue<bool>(dr, "DeactiveMaster");
                        entity.Stock = GetValue<double>(dr, "ClosingStock");
                        entity.SalePrice = GetValue<double>(dr, "SalePrice");
                        entity.PurchasePrice = GetValue<double>(dr, "PurchasePrice");
                        entity.B20 = GetValue<bool>(dr, "B20");
                        entity.I7 = GetValue<short>(dr, "I7");
                        entity.I8 = GetValue<short>(dr, "I8");
                        entity.D21 = GetValue<double>(dr, "D21");
                        entity.D22 = GetValue<double>(dr, "D22");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Expands each group row into several parameter entities, one per slot, so the list can
        /// hold more entries than the query returned rows. It returns null without running any
        /// query when the B121 flag of GetCompanyConfiguration(5) is false, so callers must handle
        /// a null result as well as an empty list.
        /// </summary>
        public IList<EDSParameter> ListItemParameters()
        {
            SqlCommand cmdLocal = null;
            IList<EDSParameter> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                BusyConfiguration conf = GetCompanyConfiguration(5);
                // This early return leaves lst null. The finally block still runs, with cmdLocal
                // null because no command was created yet.
                if (!conf.B121)
                    return lst;

                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemParameters());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSParameter>();
                    while (dr.Read())
                    {
                        // NoOfParameters is read for each row, and zero or a negative value falls
                        // back to the company-wide I24 value. For example, a row with 0 and I24
                        // equal to 3 produces three entities, read from I1/C1, I2/C2 and I3/C3. If
                        // I24 is also zero or less, the loop never runs and that row adds nothing.
                        int cnt = GetValue<short>(dr, "NoOfParameters");
                        if (cnt <= 0) cnt = conf.I24;
                        for (int fld = 1; fld <= cnt; fld++)
                        {
                            EDSParameter entity = new EDSParameter();
                            // Every entity from the same row shares the L1 group code; only the
                            // type, name and value change with fld.
                            entity.GroupCode = GetValue<int>(dr, "L1");
                            entity.Type = GetValue<DSParameterType>(dr, string.Format("I{0}", fld));
                            entity.Name = GetValue<string>(dr, string.Format("C{0}", fld));
                            if (entity.Type == DSParameterType.Fixed)
                            {
                                // Only Fixed parameters get a value, taken from the row's M1
                                // column; other types leave Value unset.
                                entity.Value = GetValue<string>(dr, "M1");
                                // When M1 holds a semicolon list, slot fld takes the item at
                                // position fld - 1, and slots past the end get an empty string.
                                // For example, M1 "Red;Blue" gives Red to slot 1, Blue to slot 2
                                // and an empty string to slot 3. Without a semicolon, every Fixed
                                // slot in the row receives the whole M1 text.
                                if (entity.Value.Contains(';'))
                                {
                                    string[] values = entity.Value.Split(';');
                                    entity.Value = fld <= values.Length ? values[fld - 1] : string.Empty;
                                }
                            }
                            lst.Add(entity);
                        }
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Returns code and name of the accounts tied to the user's master series group code, or
        /// null when that code is zero or negative. The group code is looked up after pointing the
        /// connection at GetDatabase(null), and only then is the connection moved to the
        /// financial-year database for the main query, so these two steps must stay in this order.
        /// </summary>
        public IList<EDSMasterLite> ListAccountsByUser(string username)
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(null));
                long masterGroup = GetMasterSeriesGroupCode(username);
                // Null, not an empty list, signals that the user has no positive master group;
                // cmdLocal is still null when the finally block runs.
                if (masterGroup <= 0) return lst;

                SetConnectionString(GetDatabase(GetFinancialYear()));
                // masterGroup is passed to the query builder as an argument instead of being bound
                // as a command parameter.
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListAccountsByUser(masterGroup));
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        public IList<EDSMasterLite> ListAccountsByBroker(Int64 brokerCode)
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListAccountsByBroker());
                base.AddInParameter(cmdLocal, "@brokerCode", SqlDbType.Int, brokerCode);
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Returns each account's code, name, alias, group and type; the account group reader below
        /// reads the same columns except Type.
        /// </summary>
        public IList<EDSMasterLite> ListAccountMasterLite()
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListAccountMasterLite());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        entity.Alias = GetValue<string>(dr, "Alias");
                        entity.Group = GetValue<int>(dr, "Group");
                        entity.Type = (byte)GetValue<short>(dr, "Type");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Same mapping as ListAccountMasterLite without the Type column, so Type keeps its default
        /// value on each entity.
        /// </summary>
        public IList<EDSMasterLite> ListAccountGroupLite()
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListAccountGroupLite());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        entity.Alias = GetValue<string>(dr, "Alias");
                        entity.Group = GetValue<int>(dr, "Group");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Item counterpart of ListAccountsByUser, with the same two-database sequence and the same
        /// null result when the master group code is zero or negative.
        /// </summary>
        public IList<EDSMasterLite> ListItemsByUser(string username)
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(null));
                long masterGroup = GetMasterSeriesGroupCode(username);
                if (masterGroup <= 0) return lst;

                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemsByUser(masterGroup));
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        public IList<EDSMasterLite> ListItemsByBroker(Int64 brokerCode)
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemsByBroker());
                base.AddInParameter(cmdLocal, "@brokerCode", SqlDbType.Int, brokerCode);
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Reads code, name, alias and group for each item; ListItemGroupLite below performs the
        /// same mapping against its own query.
        /// </summary>
        public IList<EDSMasterLite> ListItemMasterLite()
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemMasterLite());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        entity.Alias = GetValue<string>(dr, "Alias");
                        entity.Group = GetValue<int>(dr, "Group");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        public IList<EDSMasterLite> ListItemGroupLite()
        {
            SqlCommand cmdLocal = null;
            IList<EDSMasterLite> lst = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemGroupLite());
                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSMasterLite>();
                    while (dr.Read())
                    {
                        EDSMasterLite entity = new EDSMasterLite();
                        entity.Code = GetValue<int>(dr, "Code");
                        entity.Name = GetValue<string>(dr, "Name");
                        entity.Alias = GetValue<string>(dr, "Alias");
                        entity.Group = GetValue<int>(dr, "Group");
                        lst.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Returns one entity per pending serial number row. The item and godown codes, date, grid
        /// position, month number, three prices and ten description columns are copied across as
        /// read.
        /// </summary>
        public IList<EDSItemSerialNo> ListItemPendingSerialNo()
        {
            IList<EDSItemSerialNo> lst = null;
            SqlCommand cmdLocal = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmdLocal = base.CreateCommand(QueryHelperForSqlServer.ListItemPendingSerialNo());

                using (SqlDataReader dr = base.ExecuteReader(cmdLocal))
                {
                    lst = new List<EDSItemSerialNo>();
                    while (dr.Read())
                    {
                        var item = new EDSItemSerialNo();
                        item.ItemCode = GetValue<int>(dr, "ItemCode");
                        item.GodownCode = GetValue<int>(dr, "GodownCode");
                        item.Date = GetValue<DateTime>(dr, "Date");
                        item.GridSerialNo = GetValue<int>(dr, "GridSerialNo");
                        item.MonthNo = GetValue<Int16>(dr, "MonthNo");
                        item.SerialNo = GetValue<string>(dr, "SerialNo");
                        item.SalesPrice = GetValue<double>(dr, "SalesPrice");
                        item.PurchasePrice = GetValue<double>(dr, "PurchasePrice");
                        item.MRP = GetValue<double>(dr, "MRP");
                        item.Description1 = GetValue<string>(dr, "Description1");
                        item.Description2 = GetValue<string>(dr, "Description2");
                        item.Description3 = GetValue<string>(dr, "Description3");
                        item.Description4 = GetValue<string>(dr, "Description4");
                        item.Description5 = GetValue<string>(dr, "Description5");
                        item.Description6 = GetValue<string>(dr, "Description6");
                        item.Description7 = GetValue<string>(dr, "Description7");
                        item.Description8 = GetValue<string>(dr, "Description8");
                        item.Description9 = GetValue<string>(dr, "Description9");
                        item.Description10 = GetValue<string>(dr, "Description10");
                        lst.Add(item);
                    }
                }
            }
            finally
            {
                base.DropCommand(cmdLocal, true);
            }

            return lst;
        }

        /// <summary>
        /// Returns the code of an account master of type 2 in group 111 with the given name,
        /// creating one only when IsMasterExist reports no type 2 master with that name. A repeat
        /// call with the same name returns the existing code instead of adding a second master.
        /// </summary>
        public long AddCashMaster(string name)
        {
            EDSAccountMaster entity = new EDSAccountMaster();
            // The whole entity, including its new UID, is built before the existence check and is
            // discarded when a matching master is found.
            entity.UID = Guid.NewGuid().ToString();
            entity.MID = 0;
            entity.Name = name;
            entity.Alias = string.Empty;
            entity.Print = name;
            entity.Type = 2;
            entity.GroupCode = 111;
            entity.Date = DateTime.Now;
            entity.Device = Environment.MachineName;
            entity.Username = GetSuperUser();

            // The connection is switched after the entity is built but before IsMasterExist, so
            // the lookup, the code fetch and the save all run against the financial-year database.
            SetConnectionString(GetDatabase(GetFinancialYear()));

            if (IsMasterExist(entity.Type, entity.Name))
            {
                entity.Code = GetMasterCode(entity.Type, entity.Name);
                return entity.Code;
            }

            // No Code is assigned here before the save; the value returned is whatever Code holds
            // after SaveAccountMaster runs with false as its second argument.
            SaveAccountMaster(entity, false);
            return entity.Code;
        }

        /// <summary>
        /// Same find-or-create sequence as AddCashMaster, using group code 112. Only type and name
        /// reach the existence check, so a type 2 name already stored under another group returns
        /// that master's code.
        /// </summary>
        public long AddBankMaster(string name)
        {
            EDSAccountMaster entity = new EDSAccountMaster();
            entity.UID = Guid.NewGuid().ToString();
            entity.MID = 0;
            entity.Name = name;
            entity.Alias = string.Empty;
            entity.Print = name;
            entity.Type = 2;
            entity.GroupCode = 112;
            entity.Date = DateTime.Now;
            entity.Username = GetSuperUser();
            entity.Device = Environment.MachineName;

            SetConnectionString(GetDatabase(GetFinancialYear()));
            if (IsMasterExist(entity.Type, entity.Name))
            {
                entity.Code = GetMasterCode(entity.Type, entity.Name);
                return entity.Code;
            }
            SaveAccountMaster(entity, false);
            return entity.Code;
        }

        /// <summary>
        /// Returns the next automatic voucher number for a series, or 0 in every other case. The
        /// series configuration comes from GetSeriesConfiguration(seriesCode, 6). Only an I1 value
        /// of 1 leads to GetNextVoucherAutoNumber, which receives the current time and config.I2;
        /// for example, I1 equal to 2 returns 0.
        /// </summary>
        public long GetNextVoucherNumber(long seriesCode)
        {
            long result = 0;

            SetConnectionString(GetDatabase(GetFinancialYear()));
            BusyConfiguration config = GetSeriesConfiguration(seriesCode, 6);
            // Any I1 value other than 1, including 0 or a negative number, falls to the default
            // branch, so a result of 0 means this method generated no number.
            switch (config.I1)
            {
                case 1:
                    result = GetNextVoucherAutoNumber(seriesCode, DateTime.Now, config.I2);
                    break;
                default:
                    result = 0;
                    break;
            }

            return result;
        }
    }
}
