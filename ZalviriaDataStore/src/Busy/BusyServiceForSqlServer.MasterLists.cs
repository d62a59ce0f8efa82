/*
 * Reads company settings and master records from a SQL Server accounting database and maps them
 * into entity objects. Each public method first points the instance's connection string at a
 * database chosen by GetDatabase, usually the one for the year returned by GetFinancialYear. It
 * then builds a command from QueryHelperForSqlServer, reads every row with ExecuteReader, maps
 * columns by name through GetValue<T>, and hands the command to DropCommand in a finally block.
 * The connection string is shared instance state, so each method sets it before creating its
 * command and leaves it pointing at the last database chosen. GetConfiguration instead merges the
 * in-memory Company fields with three configuration records fetched by number.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using E = Zalviria.Data.Store.Entities;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : Data.SqlServer.SqlServerBase, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Builds the full company description in three stages: identity fields copied from
        /// Company, the beginning year, then settings read from configuration records 5, 63 and 111
        /// after the connection is switched. Several settings are spread across those records, so
        /// the nested sale, purchase, POS and serial-number objects each take fields from more than
        /// one record.
        /// </summary>
        public E.EDSCompanyFull GetConfiguration()
        {
            E.EDSCompanyFull company = new E.EDSCompanyFull();
            company.Code = Company.Code;
            company.Name = Company.Name;
            company.Print = Company.Print;
            company.Version = Company.Version;
            company.GSTIN = Company.GSTIN;
            company.Email = Company.Email;
            company.Mobile = Company.Mobile;
            company.Address = Company.Address;
            // The beginning year is read before the connection string is changed below, so it runs
            // against whatever database the instance was already pointing at.
            company.BeginningYear = GetBeginningYear();

            // Switches the connection to the current financial year's database before the
            // GetCompanyConfiguration calls that follow.
            short financialYear = GetFinancialYear();
            SetConnectionString(GetDatabase(financialYear));

            var config = GetCompanyConfiguration(5);

            // The explicit cast narrows a short to a byte; in an unchecked context a value above
            // 255 wraps, so 258 becomes 2. QuantityDecimals below is narrowed the same way.
            company.AmountDecimals = (byte)config.I1;
            company.PostDatedCheque = config.B81;
            company.BillAdjustment = config.B8;
            company.QuantityDecimals = (byte)config.I3;
            company.TaxApplicable = config.B9;
            company.CostCentre = config.B3;
            company.EnforceCostCentre = config.B68;
            company.AdvancePOS = config.B75;
            company.MultiGodown = config.B78;
            company.ItemSerialNo = config.B109;
            company.Currency = config.C2;
            company.SubCurrency = config.C3;
            company.StateCode = config.I9;
            company.CountryCode = config.I8;
            // Names are looked up from the numeric codes just assigned; the state lookup takes the
            // country code as well, so CountryCode must be filled first.
            company.CountryName = BusyUtility.GetCountryName(company.CountryCode);
            company.StateName = BusyUtility.GetStateName(company.StateCode, company.CountryCode);


            // Record 63 supplies the discount type, bill-adjustment enforcement, date-wise pricing
            // and full-quantity allocation; record 111 supplies packaging and the price-structure
            // and applicability settings.
            var secondaryConfig = GetCompanyConfiguration(63);
            var othersConfig = GetCompanyConfiguration(111);

            company.PackagingnUnit = othersConfig.B41;
            // Casting a short to an enum never fails, so a stored value that matches no named
            // DSDiscountType member is kept as an unnamed enum value.
            company.DiscountType = (DSDiscountType)secondaryConfig.I22;
            company.EnforceBillAdjustment = secondaryConfig.B32;

            // Sale pricing draws from all three records: mode and list-order flags from record 5,
            // structure, applicability and unit-wise last price from record 111, and date-wise
            // pricing from record 63.
            company.SalesPriceConfiguration = new E.EDSSalesPriceConfiguration()
            {
                PricingMode = (DSPricingMode)config.PricingMode,
                PriceAndDiscountStructure = (DSPriceAndDiscountStructure)othersConfig.I15,
                UpdateLastSalePrice = config.B14,
                PriceListAfterParty = config.B54,
                PriceListAfterItem = config.B55,
                TreatMRPasSalePrice = config.B86,
                DateWisePricing = secondaryConfig.B69,
                PricingModeApplicableOn = (DSPricingModeApplicableOn)othersConfig.I13,
                LastItemPriceUnitWise = othersConfig.B10,
            };

            // Mirrors the sale settings using the purchase-side fields (PricingModeForPurc, I16,
            // B15, B118, B119, I14, B11), while DateWisePricing comes from the same record-63 flag
            // as on the sale side, so the two can never differ.
            company.PurchasePriceConfiguration = new E.EDSPurchasePriceConfiguration()
            {
                PricingMode = (DSPricingMode)config.PricingModeForPurc,
                PriceAndDiscountStructure = (DSPriceAndDiscountStructure)othersConfig.I16,
                UpdateLastPurchasePrice = config.B15,
                PriceListAfterParty = config.B118,
                PriceListAfterItem = config.B119,
                DateWisePricing = secondaryConfig.B69,
                PricingModeApplicableOn = (DSPricingModeApplicableOn)othersConfig.I14,
                LastItemPriceUnitWise = othersConfig.B11,
            };

            // Convert.ToBoolean treats any nonzero I13 as true, for example 2 gives true.
            // Convert.ToByte on I14 throws OverflowException outside 0 to 255, unlike the plain
            // casts above. On the bool B80 it gives 1 or 0.
            company.POSConfiguration = new E.EDSPOSConfiguration()
            {
                CompositBarCode = Convert.ToBoolean(config.I13),
                NoOfCharacter = config.I15,
                BarcodeStructureType = Convert.ToByte(config.I14),
                BarcodeStructureTagging = Convert.ToByte(config.B80),
                Delimiter = config.C7,
                DefaultStructure = config.C8,
            };

            // NoOfDescription and the ten title strings C9 to C18 are copied as stored; nothing
            // here ties the count to how many titles are filled. FullQtyAllocation is the one
            // field taken from record 63.
            company.ItemSerialNoConfiguration = new E.EDSItemSerialNoConfiguration()
            {
                SerialNoDescription = config.B110,
                SerialNoWarranty = config.B120,
                PickSerialNoFromAllMC = config.B125,
                SerialNoInstallationDet = config.B126,
                 
                MaintainMRP = config.B131,
                MaintainSalesPrice = config.B132,
                FullQtyAllocation = secondaryConfig.B48,

                NoOfDescription = config.I23,
                DescTitle1 = config.C9,
                DescTitle2 = config.C10,
                DescTitle3 = config.C11,
                DescTitle4 = config.C12,
                DescTitle5 = config.C13,
                DescTitle6 = config.C14,
                DescTitle7 = config.C15,
                DescTitle8 = config.C16,
                DescTitle9 = config.C17,
                DescTitle10 = config.C18,
            };

            return company;
        }

        #endregion

        #region Users operations

        /// <summary>
        /// Returns one entry per row of the user query, with only the user name filled. It uses
        /// GetDatabase() without a financial year, unlike the master methods below.
        /// </summary>
        public IList<E.EDSUser> ListUsers()
        {
            // Starts as null so the finally block can run even when GetDatabase,
            // SetConnectionString or CreateCommand throws; in that case DropCommand receives null
            // and no list is returned.
            SqlCommand command = null;
            IList<E.EDSUser> users = null;

            try
            {
                SetConnectionString(GetDatabase());
                command = CreateCommand(QueryHelperForSqlServer.ListUser());
                using (var reader = ExecuteReader(command))
                {
                    // The list is created only after the reader opens, so a returned empty list
                    // means the query ran and matched no rows.
                    users = new List<E.EDSUser>();
                    while (reader.Read())
                    {
                        var user = new E.EDSUser();
                        user.Username = GetValue<string>(reader, "Name");

                        users.Add(user);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return users;
        }

        #endregion

        #region Masters operations

        /// <summary>
        /// Lists brokers with the five summary columns. This and the next five methods differ only
        /// in the query they request, and each returns an empty list when no rows match.
        /// </summary>
        public IList<E.EDSMasterLite> ListBrokerMasters()
        {
            SqlCommand command = null;
            IList<E.EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListBrokerMaster());
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterLite();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        // The short column is narrowed to a byte; in an unchecked context 300
                        // would wrap to 44. The same narrowing applies in every method that reads
                        // Type or SubType.
                        master.Type = (byte)GetValue<short>(reader, "Type");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Lists executive masters with the same five summary columns as the broker list.
        /// </summary>
        public IList<E.EDSMasterLite> ListExecutiveMasters()
        {
            SqlCommand command = null;
            IList<E.EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListExecutiveMaster());
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterLite();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<short>(reader, "Type");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Lists party masters with the same summary columns; which accounts count as parties is
        /// decided inside the query.
        /// </summary>
        public IList<E.EDSMasterLite> ListPartyMasters()
        {
            SqlCommand command = null;
            IList<E.EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListPartyMaster());
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterLite();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<short>(reader, "Type");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Summary item list taking no arguments; the overload further down with a last code,
        /// selection type and code list returns full item records instead.
        /// </summary>
        public IList<E.EDSMasterLite> ListItemMasters()
        {
            SqlCommand command = null;
            IList<E.EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListItemMaster());
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterLite();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<short>(reader, "Type");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Lists cash masters with the same summary columns as the other summary lists.
        /// </summary>
        public IList<E.EDSMasterLite> ListCashMasters()
        {
            SqlCommand command = null;
            IList<E.EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListCashMaster());
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterLite();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<short>(reader, "Type");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Lists bank masters with the same summary columns as the other summary lists.
        /// </summary>
        public IList<E.EDSMasterLite> ListBankMasters()
        {
            SqlCommand command = null;
            IList<E.EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListBankMaster());
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterLite();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<short>(reader, "Type");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Returns full account records. The last code, selection type and code list are passed
        /// with Company.Version to the query builder, so all filtering happens in SQL and rows are
        /// mapped exactly as returned.
        /// </summary>
        public IList<E.EDSMasterFull> ListAccountMasters(long lastMasterCode, byte selectionType, IList<long> masterCodes)
        {
            SqlCommand command = null;
            IList<E.EDSMasterFull> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListAccountMaster(Company.Version, lastMasterCode, selectionType, masterCodes));
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterFull>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterFull();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.SubType = (byte)GetValue<short>(reader, "SubType");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Stamp = GetValue<int>(reader, "Stamp");
                        // A master is enabled only when it is neither blocked nor deactivated;
                        // BlockedMaster false with DeactiveMaster true gives false.
                        master.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        master.CM1 = GetValue<int>(reader, "CM1");
                        master.CM2 = GetValue<int>(reader, "CM2");
                        master.CM3 = GetValue<int>(reader, "CM3");
                        // CM4 is filled from the "CM4" column.
                        master.CM4 = GetValue<int>(reader, "CM4");
                        master.D1 = GetValue<double>(reader, "D1");
                        master.D2 = GetValue<double>(reader, "D2");
                        master.D3 = GetValue<double>(reader, "D3");
                        master.I1 = GetValue<short>(reader, "I1");
                        master.I2 = GetValue<short>(reader, "I2");
                        master.I3 = GetValue<short>(reader, "I3");
                        master.I8 = GetValue<short>(reader, "I8");
                        master.B2 = GetValue<bool>(reader, "B2");
                        master.B11 = GetValue<bool>(reader, "B11");
                        // Generic slots carry account-specific columns here: PL1 is the state
                        // code, PS1 to PS3 hold mobile, email and address, and PD1 and PD2 the
                        // main and alternate closing balances. The column names differ from the
                        // property names, so this mapping exists only in these lines.
                        master.PL1 = GetValue<int>(reader, "StateCode");
                        master.PS1 = GetValue<string>(reader, "Mobile");
                        master.PS2 = GetValue<string>(reader, "Email");
                        master.PS3 = GetValue<string>(reader, "Address");
                        master.PD1 = GetValue<double>(reader, "MainClosingBal");
                        master.PD2 = GetValue<double>(reader, "AltClosingBal");

                        masters.Add(master);
                    }
                }

            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        public IList<E.EDSMasterFull> ListItemMasters(long lastMasterCode, byte selectionType, IList<long> masterCodes)
        {
            SqlCommand command = null;
            IList<E.EDSMasterFull> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListItemMaster(Company.Version, lastMasterCode, selectionType, masterCodes));
                using (var reader = ExecuteReader(command))
                {
                    masters = new List<E.EDSMasterFull>();
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterFull();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        master.HsnCode = GetValue<string>(reader, "HsnCode");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Stamp = GetValue<int>(reader, "Stamp");
                        master.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        master.C2 = GetValue<string>(reader, "C2");
                        master.C3 = GetValue<string>(reader, "C3");
                        master.C4 = GetValue<string>(reader, "C4");
                        master.CM1 = GetValue<int>(reader, "CM1");
                        master.CM2 = GetValue<int>(reader, "CM2");
                        master.CM3 = GetValue<int>(reader, "CM3");
                        master.CM8 = GetValue<int>(reader, "CM8");
                        master.CM10 = GetValue<int>(reader, "CM10");
                        master.D1 = GetValue<double>(reader, "D1");
                        master.D2 = GetValue<double>(reader, "D2");
                        master.D3 = GetValue<double>(reader, "D3");
                        master.D4 = GetValue<double>(reader, "D4");
                        master.D10 = GetValue<double>(reader, "D10");
                        master.D16 = GetValue<double>(reader, "D16");
                        master.D17 = GetValue<double>(reader, "D17");
                        master.D21 = GetValue<double>(reader, "D21");
                        master.D22 = GetValue<double>(reader, "D22");
                        master.D24 = GetValue<double>(reader, "D24");
                        master.D25 = GetValue<double>(reader, "D25");
                        master.D26 = GetValue<double>(reader, "D26");
                        master.I1 = GetValue<short>(reader, "I1");
                        master.I2 = GetValue<short>(reader, "I2");
                        master.I3 = GetValue<short>(reader, "I3");
                        master.I7 = GetValue<short>(reader, "I7");
                        master.I8 = GetValue<short>(reader, "I8");
                        master.I13 = GetValue<short>(reader, "I13");
                        master.B16 = GetValue<bool>(reader, "B16");
                        master.B17 = GetValue<bool>(reader, "B17");
                        master.B20 = GetValue<bool>(reader, "B20");
                        master.B21 = GetValue<bool>(reader, "B21");
                        master.B22 = GetValue<bool>(reader, "B22");
                        master.B25 = GetValue<bool>(reader, "B25");
                        // Here PL1 holds the L1 column, whereas account records put the state code
                        // there, so the meaning of PL1 depends on which method filled the record.
                        master.PL1 = GetValue<int>(reader, "L1");
                        master.PD1 = GetValue<double>(reader, "MainClosingBal");
                        master.PD2 = GetValue<double>(reader, "AltClosingBal");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        /// <summary>
        /// Returns godowns and series first, both fetched for the given user, then every row of the
        /// other-master query. The user name is not passed to that query, so those rows are the
        /// same for every user.
        /// </summary>
        public IList<E.EDSMasterFull> ListOtherMasters(string username)
        {
            SqlCommand command = null;
            IList<E.EDSMasterFull> masters = null;

            try
            {
                var list = new List<E.EDSMasterFull>();
                // Godowns come first and series second; the result keeps this order ahead of the
                // rows added below.
                list.AddRange(ListGodowns(username));
                list.AddRange(ListSeries(username));

                masters = new List<E.EDSMasterFull>();
                // The masters variable now refers to the same list that holds the godowns and
                // series, so the reader loop appends to it.
                masters = list;


                // The connection is set again after the two helper calls, so the query runs
                // against the financial-year database whatever those helpers left in place.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListOtherMaster(Company.Version));
                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var master = new E.EDSMasterFull();

                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<short>(reader, "Type");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        master.B2 = GetValue<bool>(reader, "B2");
                        master.B3 = GetValue<bool>(reader, "B3");
                        master.B6 = GetValue<bool>(reader, "B6");
                        master.B9 = GetValue<bool>(reader, "B9");
                        master.B10 = GetValue<bool>(reader, "B10");
                        master.B11 = GetValue<bool>(reader, "B11");
                        master.B12 = GetValue<bool>(reader, "B12");
                        master.B13 = GetValue<bool>(reader, "B13");
                        master.B14 = GetValue<bool>(reader, "B14");
                        master.B23 = GetValue<bool>(reader, "B23");
                        master.C1 = GetValue<string>(reader, "C1");
                        master.CM1 = GetValue<int>(reader, "CM1");
                        master.CM2 = GetValue<int>(reader, "CM2");
                        master.CM3 = GetValue<int>(reader, "CM3");
                        master.CM4 = GetValue<int>(reader, "CM4");
                        master.CM7 = GetValue<int>(reader, "CM7");
                        master.CM10 = GetValue<int>(reader, "CM10");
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
                        // PL1 carries the discount-structure column and PB1 the item-discount flag
                        // for these masters.
                        master.PL1 = GetValue<int>(reader, "DsStructure");
                        master.PB1 = GetValue<bool>(reader, "ItemDiscount");

                        masters.Add(master);
                    }
                }

            }
            finally
            {
                DropCommand(command);
            }

            return masters;
        }

        #endregion

        #region Others operations

        /// <summary>
        /// Returns every per-master configuration row for the company version with no other filter.
        /// Rows are keyed by MasterCode, so one master can appear on several rows, distinguished by
        /// Type, SubType and Date.
        /// </summary>
        public IList<E.EDSMasterConfigurations> ListMasterSupport()
        {
            SqlCommand command = null;
            IList<E.EDSMasterConfigurations> list = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListMasterSupport(Company.Version));
                using (var reader = ExecuteReader(command))
                {
                    list = new List<E.EDSMasterConfigurations>();
                    while (reader.Read())
                    {
                        var detail = new E.EDSMasterConfigurations();

                        detail.MasterCode = GetValue<int>(reader, "MasterCode");
                        detail.Type = (byte)GetValue<short>(reader, "Type");
                        detail.SubType = (byte)GetValue<short>(reader, "SubType");
                        detail.Date = GetValue<DateTime>(reader, "Date");
                        detail.C1 = GetValue<string>(reader, "C1");
                        detail.CM1 = GetValue<int>(reader, "CM1");
                        detail.CM2 = GetValue<int>(reader, "CM2");
                        detail.CM3 = GetValue<int>(reader, "CM3");
                        detail.CM4 = GetValue<int>(reader, "CM4");
                        detail.D1 = GetValue<double>(reader, "D1");
                        detail.D2 = GetValue<double>(reader, "D2");
                        detail.D3 = GetValue<double>(reader, "D3");
                        detail.D4 = GetValue<double>(reader, "D4");
                        detail.D5 = GetValue<double>(reader, "D5");
                        detail.D8 = GetValue<double>(reader, "D8");
                        detail.I1 = GetValue<short>(reader, "I1");
                        detail.I2 = GetValue<short>(reader, "I2");
                        detail.I3 = GetValue<short>(reader, "I3");
                        list.Add(detail);
                    }
                }

            }
            finally
            {
                DropCommand(command);
            }

            return list;
        }

        /// <summary>
        /// Returns stock quantities per godown and item pair. The code list and selection type go
        /// only into the query, which decides which items are included.
        /// </summary>
        public IList<E.EDSMasterConfigurations> ListGodownStock(IList<long> masterCodes, byte itemSelectionType)
        {
            SqlCommand command = null;
            IList<E.EDSMasterConfigurations> details = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.ListGodownStock(masterCodes , itemSelectionType));
                using (var reader = ExecuteReader(command))
                {
                    details = new List<E.EDSMasterConfigurations>();
                    while (reader.Read())
                    {
                        var detail = new E.EDSMasterConfigurations();

                        // MasterCode holds the godown and MasterCode1 the item, so one row names
                        // both masters it links.
                        detail.MasterCode = GetValue<int>(reader, "GodownCode");
                        detail.MasterCode1 = GetValue<int>(reader, "ItemCode");
                        // Type is fixed to the item master type for every row rather than read
                        // from the result set.
                        detail.Type = (byte)MasterType.Item;
                        // D1 is the stock in the main unit and D2 in the alternate unit, as
                        // returned by the query.
                        detail.D1 = GetValue<double>(reader, "MainStock");
                        detail.D2 = GetValue<double>(reader, "AltStock");
                        
                        details.Add(detail);
                    }
                }

            }
            finally
            {
                DropCommand(command);
            }

            return details;
        }

        #endregion
    }
}
