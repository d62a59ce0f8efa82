/*
 * Reads configuration and master data from an Access database over OleDb and maps each result row
 * onto an entity object; it also finds or creates cash and bank account masters and works out the
 * next voucher number. Every list method follows one sequence: point the connection string at a
 * database with SetConnectionString, build the command from QueryHelperForAccess, copy each reader
 * row into a new list, and call DropCommand from a finally block. The connection string is set
 * through a method call rather than handed to each command, so every method sets it itself before
 * querying, and the user-based lookups set it twice. A method that returns before running its
 * query gives null, while a query that finds no rows gives an empty list.
 */
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess
    {
        #region Configuration

        /// <summary>
        /// Returns one EDSVoucherConfiguration per row of the voucher configuration query. Each
        /// column is copied to the property of the same name, and the generic argument of each
        /// GetValue call picks the type the column is read as: bool, double, short, int or string.
        /// </summary>
        public IList<EDSVoucherConfiguration> ListVoucherConfiguration()
        {
            // Declared outside the try so the finally block can reach it; it is still null if an
            // exception is thrown before CreateCommand returns.
            OleDbCommand cmd = null;
            // Stays null until the reader is open. After that the method returns a list, which is
            // empty when the query yields no rows.
            IList<EDSVoucherConfiguration> records = null;

            try
            {
                // The financial-year database must be selected before the command is built,
                // because the query runs against whatever database the connection string names at
                // that moment.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListVoucherConfiguration());
                // The using block disposes the reader as soon as the rows have been read, before
                // DropCommand runs in the finally block.
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSVoucherConfiguration>();
                    // Each Read call moves to the next row, so the list keeps the row order of the
                    // query.
                    while (reader.Read())
                    {
                        EDSVoucherConfiguration record = new EDSVoucherConfiguration();
                        record.B3 = GetValue<bool>(reader, "B3");
                        record.B4 = GetValue<bool>(reader, "B4");
                        record.B7 = GetValue<bool>(reader, "B7");
                        record.B8 = GetValue<bool>(reader, "B8");
                        record.B9 = GetValue<bool>(reader, "B9");
                        record.B10 = GetValue<bool>(reader, "B10");
                        record.B11 = GetValue<bool>(reader, "B11");
                        record.B12 = GetValue<bool>(reader, "B12");
                        record.B13 = GetValue<bool>(reader, "B13");
                        record.B40 = GetValue<bool>(reader, "B40");
                        record.B41 = GetValue<bool>(reader, "B41");
                        record.B61 = GetValue<bool>(reader, "B61");
                        record.B63 = GetValue<bool>(reader, "B63");
                        record.B66 = GetValue<bool>(reader, "B66");
                        record.B68 = GetValue<bool>(reader, "B68");
                        record.B102 = GetValue<bool>(reader, "B102");
                        record.B103 = GetValue<bool>(reader, "B103");
                        record.B104 = GetValue<bool>(reader, "B104");
                        record.B105 = GetValue<bool>(reader, "B105");
                        record.B106 = GetValue<bool>(reader, "B106");
                        record.B107 = GetValue<bool>(reader, "B107");
                        record.B108 = GetValue<bool>(reader, "B108");
                        record.B109 = GetValue<bool>(reader, "B109");
                        record.B110 = GetValue<bool>(reader, "B110");
                        record.B111 = GetValue<bool>(reader, "B111");
                        record.B112 = GetValue<bool>(reader, "B112");
                        record.B113 = GetValue<bool>(reader, "B113");
                        record.B115 = GetValue<bool>(reader, "B115");
                        record.B131 = GetValue<bool>(reader, "B131");
                        // D1 and D2 are the only double columns in this configuration.
                        record.D1 = GetValue<double>(reader, "D1");
                        record.D2 = GetValue<double>(reader, "D2");
                        record.I1 = GetValue<short>(reader, "I1");
                        record.I2 = GetValue<short>(reader, "I2");
                        record.I3 = GetValue<short>(reader, "I3");
                        record.I4 = GetValue<short>(reader, "I4");
                        record.I5 = GetValue<short>(reader, "I5");
                        record.I6 = GetValue<short>(reader, "I6");
                        record.I7 = GetValue<short>(reader, "I7");
                        record.I8 = GetValue<short>(reader, "I8");
                        record.I11 = GetValue<short>(reader, "I11");
                        record.I13 = GetValue<short>(reader, "I13");
                        record.I16 = GetValue<short>(reader, "I16");
                        record.I17 = GetValue<short>(reader, "I17");
                        record.I18 = GetValue<short>(reader, "I18");
                        record.I19 = GetValue<short>(reader, "I19");
                        record.I20 = GetValue<short>(reader, "I20");
                        record.I21 = GetValue<short>(reader, "I21");
                        record.I22 = GetValue<short>(reader, "I22");
                        record.I23 = GetValue<short>(reader, "I23");
                        record.I24 = GetValue<short>(reader, "I24");
                        record.I25 = GetValue<short>(reader, "I25");
                        record.I34 = GetValue<short>(reader, "I34");
                        record.I35 = GetValue<short>(reader, "I35");
                        record.L2 = GetValue<int>(reader, "L2");
                        record.L3 = GetValue<int>(reader, "L3");
                        record.L4 = GetValue<int>(reader, "L4");
                        record.L11 = GetValue<int>(reader, "L11");
                        record.L12 = GetValue<int>(reader, "L12");
                        record.L13 = GetValue<int>(reader, "L13");
                        record.L14 = GetValue<int>(reader, "L14");
                        record.L15 = GetValue<int>(reader, "L15");
                        record.L16 = GetValue<int>(reader, "L16");
                        record.L17 = GetValue<int>(reader, "L17");
                        record.L18 = GetValue<int>(reader, "L18");
                        // M1 is the only string column in this record.
                        record.M1 = GetValue<string>(reader, "M1");
                        record.SeriesCode = GetValue<int>(reader, "SeriesCode");
                        // Rectype is read as a short and narrowed to byte. In C#'s default
                        // unchecked context a value outside 0–255 wraps, so a stored 300 would
                        // become 44; stored values must stay in byte range.
                        record.Rectype = (byte)GetValue<short>(reader, "Rectype");

                        // Each row produces one record.
                        records.Add(record);
                    }
                }
            }
            finally
            {
                // Runs on success, on exception and on early return alike, so DropCommand is
                // reached whatever happened while reading.
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Maps barcode configuration rows to ten string columns, C1 to C10, and three short
        /// columns, I1, I2 and I4. No I3 is read, so a column with that name in the result is never
        /// copied.
        /// </summary>
        public IList<EDSBarcodeConfiguration> ListBarcodeConfiguration()
        {
            OleDbCommand cmd = null;
            IList<EDSBarcodeConfiguration> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListBarcodeConfiguration());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSBarcodeConfiguration>();
                    while (reader.Read())
                    {
                        EDSBarcodeConfiguration record = new EDSBarcodeConfiguration();
                        // Each C column is read as a string.
                        record.C1 = GetValue<string>(reader, "C1");
                        record.C2 = GetValue<string>(reader, "C2");
                        record.C3 = GetValue<string>(reader, "C3");
                        record.C4 = GetValue<string>(reader, "C4");
                        record.C5 = GetValue<string>(reader, "C5");
                        record.C6 = GetValue<string>(reader, "C6");
                        record.C7 = GetValue<string>(reader, "C7");
                        record.C8 = GetValue<string>(reader, "C8");
                        record.C9 = GetValue<string>(reader, "C9");
                        record.C10 = GetValue<string>(reader, "C10");
                        record.I1 = GetValue<short>(reader, "I1");
                        record.I2 = GetValue<short>(reader, "I2");
                        record.I4 = GetValue<short>(reader, "I4");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Maps serial-number structure rows to eleven string columns, C1 to C11, and short columns
        /// I1 through I27, producing one record per row in query order.
        /// </summary>
        public IList<EDSSerialNoStructConfiguration> ListSerialNoStructConfiguration()
        {
            OleDbCommand cmd = null;
            IList<EDSSerialNoStructConfiguration> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListSerialNoStructConfiguration());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSSerialNoStructConfiguration>();
                    while (reader.Read())
                    {
                        EDSSerialNoStructConfiguration record = new EDSSerialNoStructConfiguration();
                        record.C1 = GetValue<string>(reader, "C1");
                        record.C2 = GetValue<string>(reader, "C2");
                        record.C3 = GetValue<string>(reader, "C3");
                        record.C4 = GetValue<string>(reader, "C4");
                        record.C5 = GetValue<string>(reader, "C5");
                        record.C6 = GetValue<string>(reader, "C6");
                        record.C7 = GetValue<string>(reader, "C7");
                        record.C8 = GetValue<string>(reader, "C8");
                        record.C9 = GetValue<string>(reader, "C9");
                        record.C10 = GetValue<string>(reader, "C10");
                        record.C11 = GetValue<string>(reader, "C11");
                        record.I1 = GetValue<short>(reader, "I1");
                        record.I2 = GetValue<short>(reader, "I2");
                        record.I3 = GetValue<short>(reader, "I3");
                        record.I4 = GetValue<short>(reader, "I4");
                        record.I5 = GetValue<short>(reader, "I5");
                        record.I6 = GetValue<short>(reader, "I6");
                        record.I7 = GetValue<short>(reader, "I7");
                        record.I8 = GetValue<short>(reader, "I8");
                        record.I9 = GetValue<short>(reader, "I9");
                        record.I10 = GetValue<short>(reader, "I10");
                        record.I11 = GetValue<short>(reader, "I11");
                        record.I12 = GetValue<short>(reader, "I12");
                        record.I13 = GetValue<short>(reader, "I13");
                        record.I14 = GetValue<short>(reader, "I14");
                        record.I15 = GetValue<short>(reader, "I15");
                        record.I16 = GetValue<short>(reader, "I16");
                        record.I17 = GetValue<short>(reader, "I17");
                        record.I18 = GetValue<short>(reader, "I18");
                        record.I19 = GetValue<short>(reader, "I19");
                        record.I20 = GetValue<short>(reader, "I20");
                        record.I21 = GetValue<short>(reader, "I21");
                        record.I21 = GetValue<short>(reader, "I21");
                        record.I22 = GetValue<short>(reader, "I22");
                        record.I23 = GetValue<short>(reader, "I23");
                        record.I24 = GetValue<short>(reader, "I24");
                        record.I25 = GetValue<short>(reader, "I25");
                        record.I26 = GetValue<short>(reader, "I26");
                        record.I27 = GetValue<short>(reader, "I27");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Maps rows of other company configuration values. Each record holds voucher and record
        /// types narrowed from short to byte, a date, two master codes, one string, five doubles
        /// (D1 to D4 and D7) and one short.
        /// </summary>
        public IList<EDSCompanyOtherConfigurations> ListCompanyOtherConfigurations()
        {
            OleDbCommand cmd = null;
            IList<EDSCompanyOtherConfigurations> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var companyConfiguration = GetCompanyConfiguration((byte)CompanyConfigurationType.Inventory);
                cmd = CreateCommand(QueryHelperForAccess.ListCompanyOtherConfigurations());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSCompanyOtherConfigurations>();
                    while (reader.Read())
                    {
                        EDSCompanyOtherConfigurations record = new EDSCompanyOtherConfigurations();
                        // This uses the same short-to-byte narrowing as Rectype, so both VchType
                        // and RecType must fit in 0–255.
                        record.VchType = (byte)GetValue<short>(reader, "VchType");
                        record.RecType = (byte)GetValue<short>(reader, "RecType");
                        // The Date column is read as DateTime.
                        record.Date = GetValue<DateTime>(reader, "Date");
                        // Both master codes are read as 32-bit ints.
                        record.MasterCode1 = GetValue<int>(reader, "MasterCode1");
                        record.MasterCode2 = GetValue<int>(reader, "MasterCode2");
                        record.C1 = GetValue<string>(reader, "C1");
                        record.D1 = GetValue<double>(reader, "D1");
                        record.D2 = GetValue<double>(reader, "D2");
                        record.D3 = GetValue<double>(reader, "D3");
                        record.D4 = GetValue<double>(reader, "D4");
                        record.D7 = GetValue<double>(reader, "D7");
                        record.I1 = GetValue<short>(reader, "I1");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        #endregion

        #region Account

        /// <summary>
        /// Returns balance, credit limit and contact details for the accounts chosen by masterCodes
        /// and accountSelectionType. Both arguments go into the query text built by
        /// QueryHelperForAccess, so no parameters are added to the command.
        /// </summary>
        public IList<EDSMasterLite2> ListAccountUpdates(IList<long> masterCodes, byte accountSelectionType)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite2> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListAccountUpdates(masterCodes, accountSelectionType));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite2>();
                    while (reader.Read())
                    {
                        EDSMasterLite2 record = new EDSMasterLite2();
                        // Code is read as int. Type and SubType are read as short and narrowed to
                        // byte.
                        record.Code = GetValue<int>(reader, "Code");
                        record.Type = (byte)GetValue<short>(reader, "Type");
                        record.SubType = (byte)GetValue<short>(reader, "SubType");
                        // The query's ClosingBalance column fills Balance. Because the column and
                        // property names differ, renaming either one means changing this line.
                        record.Balance = GetValue<double>(reader, "ClosingBalance");
                        record.CreditLimit = GetValue<double>(reader, "CreditLimit");
                        // Mobile and Email are read as strings.
                        record.Mobile = GetValue<string>(reader, "Mobile");
                        record.Email = GetValue<string>(reader, "Email");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        #endregion

        #region Item

        /// <summary>
        /// Works like ListAccountUpdates but for items. The query builder also receives
        /// Company.Version, so the query text can vary with the company's version as well as with
        /// the codes and selection type.
        /// </summary>
        public IList<EDSMasterLite3> ListItemUpdates(IList<long> masterCodes, byte itemSelectionType)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite3> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemUpdates(Company.Version, masterCodes, itemSelectionType));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite3>();
                    while (reader.Read())
                    {
                        EDSMasterLite3 record = new EDSMasterLite3();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Type = (byte)GetValue<short>(reader, "Type");
                        // The ClosingStock column from the query fills Stock, another place where
                        // the column and property names differ.
                        record.Stock = GetValue<double>(reader, "ClosingStock");
                        record.SalePrice = GetValue<double>(reader, "SalePrice");
                        record.PurchasePrice = GetValue<double>(reader, "PurchasePrice");
                        // B20, I7, I8, D21 and D22 are copied under their column names, read as
                        // bool, short and double.
                        record.B20 = GetValue<bool>(reader, "B20");
                        record.I7 = GetValue<short>(reader, "I7");
                        record.I8 = GetValue<short>(reader, "I8");
                        record.D21 = GetValue<double>(reader, "D21");
                        record.D22 = GetValue<double>(reader, "D22");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Turns each parameter-definition row into one EDSParameter for each parameter slot. The
        /// inventory company configuration is read first; if its B121 flag is false, the method
        /// returns null without running any query, so callers must handle null separately from an
        /// empty list.
        /// </summary>
        public IList<EDSParameter> ListItemParameters()
        {
            OleDbCommand cmd = null;
            IList<EDSParameter> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                var companyConfiguration = GetCompanyConfiguration((byte)CompanyConfigurationType.Inventory);

                if (!companyConfiguration.B121)
                {
                    // At this point cmd is still null and records is still null, so the finally
                    // block runs with no command created.
                    return records;
                }

                cmd = CreateCommand(QueryHelperForAccess.ListItemParameters());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // This list is built only when B121 is true. From here on, a result with no
                    // rows gives an empty list rather than null.
                    records = new List<EDSParameter>();

                    while (reader.Read())
                    {
                        // This is the slot count for the row. A NoOfParameters of 0 or less falls
                        // back to the company-wide I24 value, so a row with NoOfParameters 0 and
                        // an I24 of 4 produces four records.
                        int count = GetValue<short>(reader, "NoOfParameters");

                        if (count <= 0)
                        {
                            count = companyConfiguration.I24;
                        }

                        // Slots are numbered from 1, so index 1 reads I1 and C1 and index 2 reads
                        // I2 and C2. A count of 3 gives three records from the same row.
                        for (int index = 1; index <= count; index++)
                        {
                            EDSParameter record = new EDSParameter();
                            // L1 is read again for each slot, so every record from one row carries
                            // the same group code.
                            record.GroupCode = GetValue<int>(reader, "L1");
                            // The slot's type comes from column I{index}, read directly as
                            // DSParameterType, and its name comes from column C{index}.
                            record.Type = GetValue<DSParameterType>(reader, String.Format("I{0}", index));
                            record.Name = GetValue<string>(reader, String.Format("C{0}", index));

                            // Only Fixed slots are given a Value; for every other slot type, Value
                            // is left as the new object had it.
                            if (record.Type == DSParameterType.Fixed)
                            {
                                // M1 holds the fixed values for the whole row. When it contains
                                // ';', each parameter slot takes the segment at its own position,
                                // so with "10;20;30" and index 3 the value is "30", and a slot past
                                // the last segment gets an empty value. Without ';', the whole M1
                                // string is used for every fixed slot in the row.
                                record.Value = GetValue<string>(reader, "M1");

                                if (record.Value.Contains(';'))
                                {
                                    var values = record.Value.Split(';');
                                    // index counts from 1 while the split array counts from 0,
                                    // which is why the segment is taken at index - 1.
                                    record.Value = index <= values.Length ? values[index - 1] : string.Empty;
                                }
                            }

                            // A row adds as many records as its slot count, so the list can be
                            // longer than the number of rows read.
                            records.Add(record);
                        }
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        #endregion

        #region Master Lite

        /// <summary>
        /// Returns the code and name of the accounts that the query selects for the group code
        /// looked up from username. The lookup runs against GetDatabase() with no financial year,
        /// and only then is the connection string switched to the financial-year database for the
        /// account query. Swapping these steps would send each query to the other database.
        /// </summary>
        public IList<EDSMasterLite> ListAccountsByUser(string username)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase());
                var code = GetMasterSeriesGroupCode(username);

                // A code of 0 or less ends the method with null before any account query runs, so
                // callers must tell null apart from an empty list.
                if (code <= 0)
                {
                    return records;
                }

                // The second SetConnectionString replaces the one used for the group lookup; from
                // here on, queries go to the financial-year database.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The group code is built into the query text rather than bound as a parameter.
                cmd = CreateCommand(QueryHelperForAccess.ListAccountsByUser(code));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Returns the code and name of the accounts selected by brokerCode. Unlike the user-based
        /// lookup, the code is bound as a command parameter instead of being placed in the query
        /// text.
        /// </summary>
        public IList<EDSMasterLite> ListAccountsByBroker(long brokerCode)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListAccountsByBroker());
                // OleDb binds parameters by position, not by name, so the order of AddInParameter
                // calls must follow the placeholders in the query text. OleDbType.Integer is
                // 32-bit, so brokerCode must fit in int range.
                AddInParameter(cmd, "@brokerCode", OleDbType.Integer, brokerCode);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Returns a lite list of account masters with code, name, alias, parent group and type,
        /// with Type narrowed from short to byte.
        /// </summary>
        public IList<EDSMasterLite> ListAccountMasterLite()
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListAccountMasterLite());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");
                        record.Alias = GetValue<string>(reader, "Alias");
                        // Group is read as an int from a column named Group.
                        record.Group = GetValue<int>(reader, "Group");
                        record.Type = (byte)GetValue<short>(reader, "Type");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Has the same shape as ListAccountMasterLite but for account groups, and reads no Type
        /// column.
        /// </summary>
        public IList<EDSMasterLite> ListAccountGroupLite()
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListAccountGroupLite());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");
                        record.Alias = GetValue<string>(reader, "Alias");
                        record.Group = GetValue<int>(reader, "Group");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Item version of ListAccountsByUser. It uses the same two-database sequence and returns
        /// the same null result when the user's group code is 0 or less.
        /// </summary>
        public IList<EDSMasterLite> ListItemsByUser(string username)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                // Looks up the group code before the financial-year database is selected, exactly
                // as ListAccountsByUser does.
                SetConnectionString(GetDatabase());
                var code = GetMasterSeriesGroupCode(username);

                if (code <= 0)
                {
                    return records;
                }

                // Switches to the financial-year database only after a positive group code is
                // found.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemsByUser(code));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Item version of ListAccountsByBroker. brokerCode is bound by position as a 32-bit
        /// integer in the same way.
        /// </summary>
        public IList<EDSMasterLite> ListItemsByBroker(long brokerCode)
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemsByBroker());
                // The same positional, 32-bit binding rule applies as in ListAccountsByBroker.
                AddInParameter(cmd, "@brokerCode", OleDbType.Integer, brokerCode);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Returns a lite list of item masters with code, name, alias and group. Unlike the account
        /// version, it reads no Type column.
        /// </summary>
        public IList<EDSMasterLite> ListItemMasterLite()
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemMasterLite());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");
                        record.Alias = GetValue<string>(reader, "Alias");
                        record.Group = GetValue<int>(reader, "Group");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        /// <summary>
        /// Returns a lite list of item groups with the same four columns as ListItemMasterLite.
        /// </summary>
        public IList<EDSMasterLite> ListItemGroupLite()
        {
            OleDbCommand cmd = null;
            IList<EDSMasterLite> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemGroupLite());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        EDSMasterLite record = new EDSMasterLite();
                        record.Code = GetValue<int>(reader, "Code");
                        record.Name = GetValue<string>(reader, "Name");
                        record.Alias = GetValue<string>(reader, "Alias");
                        record.Group = GetValue<int>(reader, "Group");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        #endregion

        #region Masters

        /// <summary>
        /// Maps rows from the pending serial-number query. Each record holds item and godown codes,
        /// a date, a grid row number, a month number, the serial number, three prices and ten
        /// description columns.
        /// </summary>
        public IList<EDSItemSerialNo> ListItemPendingSerialNo()
        {
            OleDbCommand cmd = null;
            IList<EDSItemSerialNo> records = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListItemPendingSerialNo());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    records = new List<EDSItemSerialNo>();
                    while (reader.Read())
                    {
                        EDSItemSerialNo record = new EDSItemSerialNo();
                        record.ItemCode = GetValue<int>(reader, "ItemCode");
                        record.GodownCode = GetValue<int>(reader, "GodownCode");
                        // Date is read as DateTime and MonthNo as short; the two are read
                        // separately and not derived from each other.
                        record.Date = GetValue<DateTime>(reader, "Date");
                        record.GridSerialNo = GetValue<int>(reader, "GridSerialNo");
                        record.MonthNo = GetValue<short>(reader, "MonthNo");
                        // The serial number is read as a string.
                        record.SerialNo = GetValue<string>(reader, "SerialNo");
                        record.SalesPrice = GetValue<double>(reader, "SalesPrice");
                        record.PurchasePrice = GetValue<double>(reader, "PurchasePrice");
                        record.MRP = GetValue<double>(reader, "MRP");
                        record.Description1 = GetValue<string>(reader, "Description1");
                        record.Description2 = GetValue<string>(reader, "Description2");
                        record.Description3 = GetValue<string>(reader, "Description3");
                        record.Description4 = GetValue<string>(reader, "Description4");
                        record.Description5 = GetValue<string>(reader, "Description5");
                        record.Description6 = GetValue<string>(reader, "Description6");
                        record.Description7 = GetValue<string>(reader, "Description7");
                        record.Description8 = GetValue<string>(reader, "Description8");
                        record.Description9 = GetValue<string>(reader, "Description9");
                        record.Description10 = GetValue<string>(reader, "Description10");

                        records.Add(record);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return records;
        }

        #endregion

        #region Masters

        /// <summary>
        /// Finds or creates an account master in the cash group and returns its code. If
        /// IsMasterExist reports a master with the same type and name, that master's code is
        /// returned and nothing is saved; otherwise the new account is saved. A repeated call with
        /// the same name therefore returns the existing code instead of saving again.
        /// </summary>
        public long AddCashMaster(string name)
        {
            var account = new EDSAccountMaster();
            // A new GUID is generated on every call, even when an existing master is found and
            // this object is thrown away.
            account.UID = System.Guid.NewGuid().ToString();
            account.MID = 0;

            account.Name = name;
            account.Alias = String.Empty;
            // Print is set to the same text as Name, and Alias is set to an empty string.
            account.Print = name;
            account.Type = (byte)MasterType.Account;
            // The group is the only field that differs from AddBankMaster.
            account.GroupCode = (long)AccountGroup.Cash;

            account.Date = DateTime.Now;
            account.Device = System.Environment.MachineName;
            // Date and device are taken at the time of the call, and the record is attributed to
            // the user returned by GetSuperUser, not to anyone the caller supplies.
            account.Username = GetSuperUser();

            // Set before the existence check, so the financial-year database is already selected
            // for the lookup and the save that follow.
            SetConnectionString(GetDatabase(GetFinancialYear()));

            if (IsMasterExist(account.Type, account.Name))
            {
                // On this path the code comes from GetMasterCode using the same type and name that
                // IsMasterExist matched.
                account.Code = GetMasterCode(account.Type, account.Name);
                return account.Code;
            }

            // false is passed as the second argument. The value returned is whatever account.Code
            // holds after this call, since this method never assigns Code on the new-master path.
            SaveAccountMaster(account, false);

            return account.Code;
        }

        /// <summary>
        /// Follows the same find-or-create sequence as AddCashMaster, differing only in using the
        /// bank group code.
        /// </summary>
        public long AddBankMaster(string name)
        {
            var account = new EDSAccountMaster();
            account.UID = System.Guid.NewGuid().ToString();
            account.MID = 0;

            account.Name = name;
            account.Alias = String.Empty;
            account.Print = name;
            account.Type = (byte)MasterType.Account;
            account.GroupCode = (long)AccountGroup.Bank;

            account.Date = DateTime.Now;
            account.Device = System.Environment.MachineName;
            account.Username = GetSuperUser();

            SetConnectionString(GetDatabase(GetFinancialYear()));

            // The existence check matches on type and name only, so an existing non-bank account
            // with this name is returned as it is.
            if (IsMasterExist(account.Type, account.Name))
            {
                account.Code = GetMasterCode(account.Type, account.Name);
                return account.Code;
            }

            SaveAccountMaster(account, false);

            return account.Code;
        }

        #endregion

        #region Voucher (Misc)

        /// <summary>
        /// Returns the next automatic voucher number for seriesCode, or 0 when the series is not
        /// set to automatic numbering. The series configuration of the Other kind is read after the
        /// financial-year database is selected.
        /// </summary>
        public long GetNextVoucherNumber(long seriesCode)
        {
            long vchnumber = 0;

            SetConnectionString(GetDatabase(GetFinancialYear()));
            // The configuration is looked up by seriesCode; its I1 chooses the numbering mode.
            var vchconfiguration = GetSeriesConfiguration(seriesCode, (byte)VoucherConfigurationType.Other);

            switch (vchconfiguration.I1)
            {
                case (short)VoucherNumberType.Auto:
                    {
                        // DateTime.Now is passed as the date, so the number is computed for the
                        // moment of the call, and I2 from the series configuration is passed to
                        // GetNextVoucherAutoNumber unchanged.
                        vchnumber = GetNextVoucherAutoNumber(seriesCode, DateTime.Now, vchconfiguration.I2);
                    }
                    break;
                // Any I1 value other than Auto gives 0, so callers must treat 0 as meaning no
                // automatic number was produced.
                default:
                    {
                        vchnumber = 0;
                    }
                    break;
            }

            return vchnumber;
        }

        #endregion
    }
}
