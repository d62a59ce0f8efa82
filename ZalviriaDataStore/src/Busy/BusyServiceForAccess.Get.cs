/*
 * Reads company settings and master records from an Access database through OLE DB and copies them
 * into the EDS entity types. Each public method points the shared connection string at a database
 * with SetConnectionString and GetDatabase. The list methods then build SQL through
 * QueryHelperForAccess, run it with CreateCommand and ExecuteReader, map every row column by
 * column through GetValue, and pass the command to DropCommand in a finally block. Most methods
 * use the database of the current financial year; ListUsers uses the one GetDatabase returns with
 * no argument. Each method sets the connection string itself rather than relying on what an
 * earlier call left behind.
 */
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForAccess
    {
        #region Public methods...
        /// <summary>
        /// Builds one EDSCompanyFull from three sources, in order: the Company object,
        /// GetBeginningYear, and three company configuration records (5, 63 and 111). The
        /// configuration records are fetched only after the connection string has been moved to the
        /// current financial-year database.
        /// </summary>
        public EDSCompanyFull GetConfiguration()
        {
            var edsCompanyFull = new EDSCompanyFull();

            // Identity and contact fields are copied straight from Company before any database
            // switch, so they reflect whatever Company holds at the moment of the call.
            edsCompanyFull.Code = Company.Code;
            edsCompanyFull.Name = Company.Name;
            edsCompanyFull.Print = Company.Print;
            edsCompanyFull.Version = Company.Version;
            edsCompanyFull.GSTIN = Company.GSTIN;
            edsCompanyFull.Email = Company.Email;
            edsCompanyFull.Mobile = Company.Mobile;
            edsCompanyFull.Address = Company.Address;
            // GetBeginningYear runs before SetConnectionString below, so it is not affected by the
            // switch to the financial-year database.
            edsCompanyFull.BeginningYear = GetBeginningYear();

            // The financial year is looked up once and reused to choose the database for all
            // configuration reads that follow.
            var financialYear = GetFinancialYear();

            // All three GetCompanyConfiguration calls come after this switch; keep any new
            // configuration read below this line so it follows the same order.
            SetConnectionString(GetDatabase(financialYear));

            // Record 5 supplies most of the settings: decimals, flags, currency, state and country
            // codes, both pricing modes, and the barcode and serial-number fields below. Field
            // names such as I1 or B81 are used as they are stored.
            var busyConfiguration = GetCompanyConfiguration(5);

            // A plain (byte) cast keeps only the low 8 bits in an unchecked context, so a stored
            // 300 would come out as 44 instead of failing.
            edsCompanyFull.AmountDecimals = (byte)busyConfiguration.I1;
            edsCompanyFull.PostDatedCheque = busyConfiguration.B81;
            edsCompanyFull.BillAdjustment = busyConfiguration.B8;
            edsCompanyFull.QuantityDecimals = (byte)busyConfiguration.I3;
            edsCompanyFull.TaxApplicable = busyConfiguration.B9;
            edsCompanyFull.CostCentre = busyConfiguration.B3;
            edsCompanyFull.EnforceCostCentre = busyConfiguration.B68;
            edsCompanyFull.AdvancePOS = busyConfiguration.B75;
            edsCompanyFull.MultiGodown = busyConfiguration.B78;
            edsCompanyFull.ItemSerialNo = busyConfiguration.B109;
            edsCompanyFull.Currency = busyConfiguration.C2;
            edsCompanyFull.SubCurrency = busyConfiguration.C3;
            edsCompanyFull.StateCode = busyConfiguration.I9;
            edsCompanyFull.CountryCode = busyConfiguration.I8;
            // Both names are derived from the codes assigned just above, so these lines must stay
            // after CountryCode and StateCode are set; the state lookup also needs the country
            // code.
            edsCompanyFull.CountryName = BusyUtility.GetCountryName(edsCompanyFull.CountryCode);
            edsCompanyFull.StateName = BusyUtility.GetStateName(edsCompanyFull.StateCode, edsCompanyFull.CountryCode);

            // Records 63 and 111 are each read once and shared by the discount, bill adjustment
            // and packaging flags and by the sales, purchase and serial-number sections.
            var _config63 = GetCompanyConfiguration(63);
            var _config111 = GetCompanyConfiguration(111);

            // The value is narrowed to byte first and then cast to the enum; an enum cast does not
            // check that the number matches a defined member, so an unknown value is kept as a
            // bare number of that enum type.
            edsCompanyFull.DiscountType = (DSDiscountType)(byte)_config63.I22;
            edsCompanyFull.EnforceBillAdjustment = _config63.B32;
            edsCompanyFull.PackagingnUnit = _config111.B41;
            // The sales and purchase sections mirror each other but read different fields: sales
            // uses PricingMode, I15, B14, B54, B55, I13 and B10, while purchase uses
            // PricingModeForPurc, I16, B15, B118, B119, I14 and B11. PriceAndDiscountStructure is
            // cast straight from the stored value without the byte step. DateWisePricing comes
            // from the same _config63.B69 in both sections, so one stored flag drives both.
            edsCompanyFull.SalesPriceConfiguration = (new EDSSalesPriceConfiguration()
            {
                PricingMode = (DSPricingMode)(byte)busyConfiguration.PricingMode,
                PriceAndDiscountStructure = (DSPriceAndDiscountStructure)_config111.I15,
                UpdateLastSalePrice = busyConfiguration.B14,
                PriceListAfterParty = busyConfiguration.B54,
                PriceListAfterItem = busyConfiguration.B55,
                TreatMRPasSalePrice = busyConfiguration.B86,
                DateWisePricing = _config63.B69,
                PricingModeApplicableOn = (DSPricingModeApplicableOn)(byte)_config111.I13,
                LastItemPriceUnitWise = _config111.B10
            });

            // TreatMRPasSalePrice has no counterpart in this section; it is set only on the sales
            // configuration.
            edsCompanyFull.PurchasePriceConfiguration = (new EDSPurchasePriceConfiguration()
            {
                PricingMode = (DSPricingMode)(byte)busyConfiguration.PricingModeForPurc,
                PriceAndDiscountStructure = (DSPriceAndDiscountStructure)_config111.I16,
                UpdateLastPurchasePrice = busyConfiguration.B15,
                PriceListAfterParty = busyConfiguration.B118,
                PriceListAfterItem = busyConfiguration.B119,
                DateWisePricing = _config63.B69,
                PricingModeApplicableOn = (DSPricingModeApplicableOn)(byte)_config111.I14,
                LastItemPriceUnitWise = _config111.B11
            });

            // Convert.ToBoolean turns any nonzero I13 into true, so 2 gives true and 0 gives
            // false. For a numeric value outside 0 to 255, Convert.ToByte throws OverflowException
            // instead of wrapping the way the (byte) casts above do.
            edsCompanyFull.POSConfiguration = (new EDSPOSConfiguration()
            {
                CompositBarCode = Convert.ToBoolean(busyConfiguration.I13),
                NoOfCharacter = busyConfiguration.I15,
                BarcodeStructureType = Convert.ToByte(busyConfiguration.I14),
                BarcodeStructureTagging = Convert.ToByte(busyConfiguration.B80),
                Delimiter = busyConfiguration.C7,
                DefaultStructure = busyConfiguration.C8
            });

            // Serial-number settings combine record 5 with FullQtyAllocation from record 63. All
            // ten description titles are copied from C9 to C18 in order, whatever the value of
            // NoOfDescription, which is copied separately from I23.
            edsCompanyFull.ItemSerialNoConfiguration = (new EDSItemSerialNoConfiguration()
            {
                SerialNoDescription = busyConfiguration.B110,
                SerialNoWarranty = busyConfiguration.B120,
                PickSerialNoFromAllMC = busyConfiguration.B125,
                SerialNoInstallationDet = busyConfiguration.B126,
                MaintainMRP = busyConfiguration.B131,
                MaintainSalesPrice = busyConfiguration.B132,
                FullQtyAllocation = _config63.B48,
                NoOfDescription = busyConfiguration.I23,
                DescTitle1 = busyConfiguration.C9,
                DescTitle2 = busyConfiguration.C10,
                DescTitle3 = busyConfiguration.C11,
                DescTitle4 = busyConfiguration.C12,
                DescTitle5 = busyConfiguration.C13,
                DescTitle6 = busyConfiguration.C14,
                DescTitle7 = busyConfiguration.C15,
                DescTitle8 = busyConfiguration.C16,
                DescTitle9 = busyConfiguration.C17,
                DescTitle10 = busyConfiguration.C18
            });
            // A new object is built on every call; Company is only read here, never changed.
            return edsCompanyFull;
        }
        /// <summary>
        /// Lists user names from the database GetDatabase returns with no argument, not the
        /// financial-year database the other list methods use. An empty table yields an empty list.
        /// An exception from any step propagates after the finally block has run, so a failure
        /// never surfaces as a null return.
        /// </summary>
        public IList<EDSUser> ListUsers()
        {
            // Declared outside the try so that the finally block can reach it; it is still null if
            // SetConnectionString or CreateCommand throws.
            OleDbCommand command = null;
            IList<EDSUser> edsUser = null;
            try
            {
                SetConnectionString(GetDatabase());
                command = CreateCommand(QueryHelperForAccess.ListUser());

                // The using block disposes the reader before the finally block drops the command,
                // so the command outlives the reader built from it.
                using (var reader = ExecuteReader(command))
                {
                    edsUser = new List<EDSUser>();
                    while (reader.Read())
                    {
                        var user = new EDSUser();
                        // Only the Name column is mapped; every other field of EDSUser keeps its
                        // default.
                        user.Username = GetValue<string>(reader, "Name");
                        edsUser.Add(user);
                    }
                }
            }
            finally
            {
                // Runs on success and on exception alike, so the command is handed to DropCommand
                // even when reading fails partway through.
                DropCommand(command, true);
            }
            return edsUser;
        }
        /// <summary>
        /// The six lightweight list methods from here through ListBankMasters share one shape and
        /// differ only in the QueryHelperForAccess method they call. Each mapping expects its query
        /// to return Code, Name, Alias, Group and Type, so a renamed column in one query breaks
        /// only that method's mapping.
        /// </summary>
        public IList<EDSMasterLite> ListBrokerMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> edsMaster = null;

            try
            {
                // GetFinancialYear is called again on every list call, so the database follows
                // whatever year is current at the moment of the call.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListBrokerMaster());

                using (var reader = ExecuteReader(command))
                {
                    // The list is created only after the reader opens, so a query that matches
                    // nothing gives an empty list rather than null.
                    edsMaster = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        // Type is read as a 16-bit value and narrowed to byte; in an unchecked
                        // context 257 becomes 1 and -1 becomes 255.
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Same mapping as ListBrokerMasters, applied to the executive query.
        /// </summary>
        public IList<EDSMasterLite> ListExecutiveMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListExecutiveMaster());

                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Same mapping as ListBrokerMasters, applied to the party query.
        /// </summary>
        public IList<EDSMasterLite> ListPartyMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListPartyMaster());

                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// This parameterless overload returns lite rows; the overload that takes lastMasterCode
        /// returns full item rows with many more columns.
        /// </summary>
        public IList<EDSMasterLite> ListItemMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListItemMaster());

                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Same mapping as ListBrokerMasters, applied to the cash query.
        /// </summary>
        public IList<EDSMasterLite> ListCashMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListCashMaster());

                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Same mapping as ListBrokerMasters, applied to the bank query.
        /// </summary>
        public IList<EDSMasterLite> ListBankMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListBankMaster());

                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterLite();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Returns full account rows. Company.Version, lastMasterCode, selectionType and
        /// masterCodes are passed unchanged to QueryHelperForAccess.ListAccountMaster, which
        /// decides which rows come back; this method only maps the columns of each row.
        /// </summary>
        public IList<EDSMasterFull> ListAccountMasters(long lastMasterCode, byte selectionType, IList<long> masterCodes)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListAccountMaster(Company.Version, lastMasterCode, selectionType, masterCodes));

                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterFull>();
                    while (reader.Read())
                    {
                        var master = new EDSMasterFull();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        master.SubType = (byte)GetValue<Int16>(reader, "SubType");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Stamp = GetValue<int>(reader, "Stamp");
                        // Enabled is false when either flag is set: BlockedMaster false and
                        // DeactiveMaster true gives !(false || true), which is false. The ||
                        // short-circuits, so DeactiveMaster is not read when BlockedMaster is
                        // already true.
                        master.Enabled = !(GetValue<bool>(reader, "BlockedMaster") || GetValue<bool>(reader, "DeactiveMaster"));
                        master.CM1 = GetValue<int>(reader, "CM1");
                        master.CM2 = GetValue<int>(reader, "CM2");
                        master.CM3 = GetValue<int>(reader, "CM3");
                        master.D1 = GetValue<double>(reader, "D1");
                        master.D2 = GetValue<double>(reader, "D2");
                        master.D3 = GetValue<double>(reader, "D3");
                        master.I1 = GetValue<short>(reader, "I1");
                        master.I2 = GetValue<short>(reader, "I2");
                        master.I3 = GetValue<short>(reader, "I3");
                        master.I8 = GetValue<short>(reader, "I8");
                        master.B2 = GetValue<bool>(reader, "B2");
                        master.B11 = GetValue<bool>(reader, "B11");
                        // Named columns go into generic slots: StateCode into PL1, Mobile, Email
                        // and Address into PS1 to PS3, and MainClosingBal and AltClosingBal into
                        // PD1 and PD2. Callers see these values only under the slot names.
                        master.PL1 = GetValue<int>(reader, "StateCode");
                        master.PS1 = GetValue<string>(reader, "Mobile");
                        master.PS2 = GetValue<string>(reader, "Email");
                        master.PS3 = GetValue<string>(reader, "Address");
                        master.PD1 = GetValue<double>(reader, "MainClosingBal");
                        master.PD2 = GetValue<double>(reader, "AltClosingBal");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Full item rows, selected the same way as in ListAccountMasters but through
        /// QueryHelperForAccess.ListItemMaster. SubType is not read here, so it keeps its default.
        /// </summary>
        public IList<EDSMasterFull> ListItemMasters(long lastMasterCode, byte selectionType, IList<long> masterCodes)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> edsMaster = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListItemMaster(Company.Version, lastMasterCode, selectionType, masterCodes));
                using (var reader = ExecuteReader(command))
                {
                    edsMaster = new List<EDSMasterFull>();

                    while (reader.Read())
                    {
                        var master = new EDSMasterFull();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        // HsnCode is filled only by this method among the list methods here.
                        master.HsnCode = GetValue<string>(reader, "HsnCode");
                        master.Group = GetValue<int>(reader, "Group");
                        master.Stamp = GetValue<int>(reader, "Stamp");
                        master.Enabled = !(GetValue<bool>(reader, "BlockedMaster") || GetValue<bool>(reader, "DeactiveMaster"));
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
                        // The slot layout differs from ListAccountMasters: PL1 here holds the L1
                        // column, not a state code, while PD1 and PD2 still carry MainClosingBal
                        // and AltClosingBal.
                        master.PL1 = GetValue<int>(reader, "L1");
                        master.PD1 = GetValue<double>(reader, "MainClosingBal");
                        master.PD2 = GetValue<double>(reader, "AltClosingBal");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMaster;
        }
        /// <summary>
        /// Builds one combined list in a fixed order: godown rows from ListGodowns, then series
        /// rows from ListSeries, then the rows of the other-master query. username goes only to the
        /// first two calls; the query here depends only on Company.Version.
        /// </summary>
        public IList<EDSMasterFull> ListOtherMasters(string username)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> edsMaster = null;

            try
            {
                var edsMasters = new List<EDSMasterFull>();
                // ListGodowns and ListSeries run before this method sets its own connection
                // string, so whatever connection string they leave is replaced by the
                // SetConnectionString call below.
                edsMasters.AddRange(ListGodowns(username));
                edsMasters.AddRange(ListSeries(username));

                edsMaster = new List<EDSMasterFull>();
                // edsMaster now refers to the list that already holds the godown and series rows,
                // so the rows read below are appended after them.
                edsMaster = edsMasters;

                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListOtherMaster(Company.Version));
                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var master = new EDSMasterFull();
                        master.Code = GetValue<int>(reader, "Code");
                        master.Type = (byte)GetValue<Int16>(reader, "Type");
                        master.Date = GetValue<DateTime>(reader, "Date");
                        master.Name = GetValue<string>(reader, "Name");
                        master.Alias = GetValue<string>(reader, "Alias");
                        master.Print = GetValue<string>(reader, "Print");
                        master.Group = GetValue<int>(reader, "Group");
                        // Same Enabled rule as the other full lists: Enabled is true only when
                        // neither BlockedMaster nor DeactiveMaster is set.
                        master.Enabled = !(GetValue<bool>(reader, "BlockedMaster") || GetValue<bool>(reader, "DeactiveMaster"));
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
                        // DsStructure goes into PL1 and ItemDiscount into PB1, so these slots mean
                        // something different here than in the account and item lists.
                        master.PL1 = GetValue<int>(reader, "DsStructure");
                        master.PB1 = GetValue<bool>(reader, "ItemDiscount");
                        edsMaster.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            // When the query returns no rows, the result still holds the godown and series rows
            // gathered first.
            return edsMaster;
        }
        /// <summary>
        /// Reads configuration rows keyed by MasterCode from the financial-year database; the query
        /// depends only on Company.Version. The remaining columns map one to one onto the
        /// EDSMasterConfigurations fields with the same names.
        /// </summary>
        public IList<EDSMasterConfigurations> ListMasterSupport()
        {
            OleDbCommand command = null;
            IList<EDSMasterConfigurations> edsMasterConfigurations = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListMasterSupport(Company.Version));

                using (var reader = ExecuteReader(command))
                {
                    edsMasterConfigurations = new List<EDSMasterConfigurations>();

                    while (reader.Read())
                    {
                        var config = new EDSMasterConfigurations();
                        config.MasterCode = GetValue<int>(reader, "MasterCode");
                        // Type and SubType are read as 16-bit values and narrowed to byte, so
                        // values outside 0 to 255 wrap in an unchecked context.
                        config.Type = (byte)GetValue<Int16>(reader, "Type");
                        config.SubType = (byte)GetValue<Int16>(reader, "SubType");
                        config.Date = GetValue<DateTime>(reader, "Date");
                        config.C1 = GetValue<string>(reader, "C1");
                        config.CM1 = GetValue<int>(reader, "CM1");
                        config.CM2 = GetValue<int>(reader, "CM2");
                        config.CM3 = GetValue<int>(reader, "CM3");
                        config.CM4 = GetValue<int>(reader, "CM4");
                        config.D1 = GetValue<double>(reader, "D1");
                        config.D2 = GetValue<double>(reader, "D2");
                        config.D3 = GetValue<double>(reader, "D3");
                        config.D4 = GetValue<double>(reader, "D4");
                        config.D5 = GetValue<double>(reader, "D5");
                        config.D8 = GetValue<double>(reader, "D8");
                        config.I1 = GetValue<short>(reader, "I1");
                        config.I2 = GetValue<short>(reader, "I2");
                        config.I3 = GetValue<short>(reader, "I3");

                        edsMasterConfigurations.Add(config);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return edsMasterConfigurations;
        }
        /// <summary>
        /// Returns stock for each godown and item pair, with masterCodes and itemSelectionType
        /// passed straight to the query builder. Each row is reshaped into EDSMasterConfigurations:
        /// the godown code goes into MasterCode, the item code into MasterCode1, and MainStock and
        /// AltStock into D1 and D2.
        /// </summary>
        public IList<EDSMasterConfigurations> ListGodownStock(IList<long> masterCodes, byte itemSelectionType)
        {
            OleDbCommand command = null;
            IList<EDSMasterConfigurations> edsMasterConfigurations = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListGodownStock(masterCodes, itemSelectionType));

                using (var reader = ExecuteReader(command))
                {
                    edsMasterConfigurations = new List<EDSMasterConfigurations>();

                    while (reader.Read())
                    {
                        var config = new EDSMasterConfigurations();
                        config.MasterCode = GetValue<int>(reader, "GodownCode");
                        config.MasterCode1 = GetValue<int>(reader, "ItemCode");
                        // Type is not read from the query; every row gets the fixed value 11 here.
                        config.Type = 11;
                        config.D1 = GetValue<double>(reader, "MainStock");
                        config.D2 = GetValue<double>(reader, "AltStock");

                        edsMasterConfigurations.Add(config);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            // As with the other lists, an empty result gives an empty list, and an exception
            // propagates after DropCommand has run.
            return edsMasterConfigurations;
        }
        #endregion
    }
}
