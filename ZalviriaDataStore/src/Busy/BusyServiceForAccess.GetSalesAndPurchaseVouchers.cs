/*
 * Reads sale, sale-return, purchase, purchase-return and stock-transfer vouchers from the Access
 * database of the current financial year and builds each one into an entity with its child
 * collections. Each public method first confirms the voucher exists, then reads the header row
 * through the shared inventory-voucher query and keeps the voucher type from that row. It then
 * calls the private child readers for items, taxes, references, cost centres and transport
 * details, passing along the voucher code and that type. The return variants also attach the
 * original sale or purchase details. Every reader follows the same pattern: point the connection
 * at the financial year's database, build a command from a QueryHelperForAccess query, bind
 * parameters, map reader columns through GetValue, and drop the command in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : Access.AccessBase, IDisposable
    {
        #region Methods

        #region - List Voucher's Child Methods -

        /// <summary>
        /// Builds one EDSItem per row of the voucher-items query, which is bound on the voucher
        /// code only. voucherType is passed on to the per-item tax and discount lookups. The list
        /// is created before the reader runs, so a voucher with no item rows yields an empty list
        /// rather than null.
        /// </summary>
        private IList<Entities.EDSItem> ListItems(long voucherCode, byte voucherType)
        {
            // Declared outside the try so the finally block can pass it to DropCommand even when
            // building or executing the command throws part-way.
            OleDbCommand command = null;
            IList<Entities.EDSItem> data = null;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                //Initialize List<T>
                data = new List<Entities.EDSItem>();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.ListVoucherItems());
                // OleDb binds parameters by position rather than by name, so the order of these
                // calls has to follow the placeholders in the query text. The long code is bound
                // as a 32-bit OleDbType.Integer, so codes are expected to fit in a signed 32-bit
                // range.
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    //Change Object
                    while (reader.Read())
                    {
                        Entities.EDSItem row = new Entities.EDSItem();

                        //Initialise entity
                        row.ItemName = GetValue<string>(reader, "ItemName");
                        row.ItemPrintName = GetValue<string>(reader, "ItemPrintName");
                        // Code is read here, ahead of the tax and discount lookups further down,
                        // because those lookups key on it.
                        row.Code = GetValue<int>(reader, "ItemCode");
                        row.ConversionFactor = GetValue<double>(reader, "ConversionFactor");
                        // Quantity, AltQuantity, Amount and AmountWithTax are stored as
                        // magnitudes: a stored -12.5 becomes 12.5, so the sign recorded in the
                        // database does not reach the entity. Price and MRPPrice, by contrast, are
                        // copied exactly as stored.
                        row.Quantity = Math.Abs(GetValue<double>(reader, "Quantity"));
                        row.AltQuantity = Math.Abs(GetValue<double>(reader, "AltQuantity"));
                        row.Price = GetValue<double>(reader, "Price");
                        row.MRPPrice = GetValue<double>(reader, "MRPPrice");
                        row.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        row.AmountWithTax = Math.Abs(GetValue<double>(reader, "AmountWithTax"));
                        row.Unit = GetValue<int>(reader, "UnitCode");
                        row.UnitName = GetValue<string>(reader, "UnitName");
                        row.UnitPrintName = GetValue<string>(reader, "UnitPrintName");
                        // SrNo is read as a 16-bit value, matching the SerialNo type used by the
                        // other child readers in this class.
                        row.SerialNo = GetValue<Int16>(reader, "SrNo");
                        // Two further lookups run for every row, keyed by voucher code, item code
                        // and voucher type. They run while this reader is still open, so a voucher
                        // with 20 items triggers 40 extra calls.
                        row.Tax = GetItemTax(voucherCode, row.Code, voucherType);
                        row.Discount = GetItemDiscount(voucherCode, row.Code, voucherType);

                        //Add item
                        data.Add(row);
                    }
                }
            }
            finally
            {
                // Runs whether the loop completed or threw, releasing the command created in the
                // try block.
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Get OriginalSaleDetail of Original Voucher, SaleReturn Voucher Details
        /// </summary>
        /// <param name="voucherCode"></param>
        /// <returns></returns>
        private Entities.EDSOriginalSaleDetail GetOrignalSaleDetail(long voucherCode)
        {
            OleDbCommand command = null;
            // Stays null when the query yields no row, and that null is what GetSalesReturnVoucher
            // stores in OriginalSale.
            Entities.EDSOriginalSaleDetail data = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Uses the same GetORGSalePurc query and the same column set as
                // GetOrignalPurchaseDetail. The two methods differ only in the entity type they
                // fill.
                command = CreateCommand(QueryHelperForAccess.GetORGSalePurc());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // A new object is created on every row, so when several rows match, only
                        // the last one survives.
                        data = new Entities.EDSOriginalSaleDetail();

                        data.VchDate = GetValue<DateTime>(reader, "VchDate");
                        data.VchNumber = GetValue<string>(reader, "VchNo");
                        data.TaxableAmount = GetValue<double>(reader, "TaxableAmt");
                        data.TaxAmount = GetValue<double>(reader, "TaxAmt");
                        data.TaxAmount1 = GetValue<double>(reader, "TaxAmt1");
                        data.SchgAmount = GetValue<double>(reader, "SchgAmt");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return data;
        }

        /// <summary>
        /// Get OriginalPurchaseDetail of Original Voucher, PurchaseReturn Voucher Details
        /// </summary>
        /// <param name="voucherCode"></param>
        /// <returns></returns>
        private Entities.EDSOriginalPurchaseDetail GetOrignalPurchaseDetail(long voucherCode)
        {
            OleDbCommand command = null;
            // Stays null when no row matches, and GetPurchaseReturnVoucher then stores null in
            // OriginalPurchase.
            Entities.EDSOriginalPurchaseDetail data = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Shares its query and column mapping with GetOrignalSaleDetail, bound on the
                // voucher code alone.
                command = CreateCommand(QueryHelperForAccess.GetORGSalePurc());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        data = new Entities.EDSOriginalPurchaseDetail();

                        data.VchDate = GetValue<DateTime>(reader, "VchDate");
                        data.VchNumber = GetValue<string>(reader, "VchNo");
                        data.TaxableAmount = GetValue<double>(reader, "TaxableAmt");
                        data.TaxAmount = GetValue<double>(reader, "TaxAmt");
                        data.TaxAmount1 = GetValue<double>(reader, "TaxAmt1");
                        data.SchgAmount = GetValue<double>(reader, "SchgAmt");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Lists the bill-sundry tax rows of a voucher as EDSVoucherTax entities. The query is
        /// filtered by voucher code and a fixed record type of 3, and it returns an empty list when
        /// nothing matches.
        /// </summary>
        private IList<Entities.EDSVoucherTax> ListVoucherTax(long voucherCode, byte voucherType)
        {
            OleDbCommand command = null;
            IList<Entities.EDSVoucherTax> data = null;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                //Initialize List<T>
                data = new List<Entities.EDSVoucherTax>();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.ListVoucherTax());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);
                // The cast gives the literal the 16-bit type that matches OleDbType.SmallInt.
                // ListAccountReferences and ListTransaction pass 1 for the same parameter name.
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)3);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        Entities.EDSVoucherTax row = new Entities.EDSVoucherTax();

                        //Initialise entity
                        row.Code = GetValue<int>(reader, "Code");
                        row.BillSundryName = GetValue<string>(reader, "BillSundryName");
                        row.BillSundryPrintName = GetValue<string>(reader, "BillSundryPrintName");
                        // The query returns one combined sale/purchase account column. It fills
                        // both the sale and the purchase properties, so the same row serves either
                        // voucher kind and callers read whichever pair fits.
                        row.SaleAccountCode = GetValue<int>(reader, "SalePurcAccountCode");
                        row.PurchaseAccountCode = GetValue<int>(reader, "SalePurcAccountCode");
                        row.SaleAccountName = GetValue<string>(reader, "SalePurcAccountName");
                        row.PurchaseAccountName = GetValue<string>(reader, "SalePurcAccountName");
                        row.PartyAccountCode = GetValue<int>(reader, "PartyAccountCode");
                        row.PartyAccountName = GetValue<string>(reader, "PartyAccountName");
                        // Amount keeps its stored sign here, unlike the item amounts in ListItems,
                        // which pass through Math.Abs.
                        row.Amount = GetValue<double>(reader, "Amount");
                        row.Rate = GetValue<double>(reader, "Rate");
                        // TaxNature is read as a short and stored without interpretation.
                        row.TaxNature = GetValue<short>(reader, "TaxNature");
                        row.SerialNo = GetValue<Int16>(reader, "SrNo");

                        //Add item
                        data.Add(row);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Reads the bill-by-bill references of a voucher, filtered by voucher code, voucher type
        /// and record type 1. Generic columns are mapped to named fields: MasterCode1 is the
        /// account, Value1 the amount, Method the adjustment method and No the reference number.
        /// </summary>
        private IList<Entities.EDSAccountReference> ListAccountReferences(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            IList<Entities.EDSAccountReference> data = null;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                //Initialize List<T>
                data = new List<Entities.EDSAccountReference>();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.ListAccountReferences());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                // type is a byte bound as SmallInt; unlike the record-type constant below, it is
                // passed without an explicit cast.
                AddInParameter(command, "@vchType", OleDbType.SmallInt, type);
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        Entities.EDSAccountReference row = new Entities.EDSAccountReference();

                        //Initialise entity
                        row.AccountCode = GetValue<int>(reader, "MasterCode1");
                        row.AccountName = GetValue<string>(reader, "AccountName");
                        row.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        row.AdjustmentMethodType = GetValue<short>(reader, "Method");
                        row.RefNumber = GetValue<string>(reader, "No");
                        row.ReferenceCode = GetValue<int>(reader, "RefCode");
                        row.DueDate = GetValue<DateTime>(reader, "DueDate");
                        row.SerialNo = GetValue<Int16>(reader, "SrNo");
                        row.Amount = GetValue<double>(reader, "Value1");

                        //Add item
                        data.Add(row);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Lists account rows for a voucher, with only the voucher code and record type 1 bound.
        /// The amount keeps its stored sign, and an empty list comes back when nothing matches.
        /// </summary>
        private IList<Entities.EDSAccount> ListTransaction(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            IList<Entities.EDSAccount> data = null;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                //Initialize List<T>
                data = new List<Entities.EDSAccount>();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.ListTransactions());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        Entities.EDSAccount row = new Entities.EDSAccount();

                        //Initialise entity
                        row.Code = GetValue<int>(reader, "AccountCode");
                        row.AccountName = GetValue<string>(reader, "AccountName");
                        row.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        row.Amount = GetValue<double>(reader, "Amount");
                        row.ShortNarration = GetValue<string>(reader, "ShortNarration");

                        //Add item
                        data.Add(row);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Lists the cost-centre allocations of a voucher, filtered by voucher code and voucher
        /// type. MasterCode1 maps to the cost centre and MasterCode2 to the account. Both are ints,
        /// so swapping those two assignments would exchange the codes without any error.
        /// </summary>
        private IList<Entities.EDSCostCentre> ListCostCentres(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            IList<Entities.EDSCostCentre> data = null;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                //Initialize List<T>
                data = new List<Entities.EDSCostCentre>();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.ListCostCentre());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                // Here the voucher type is bound under the name @type rather than @vchType as in
                // ListAccountReferences; with positional binding, only the order matters.
                AddInParameter(command, "@type", OleDbType.SmallInt, type);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        Entities.EDSCostCentre row = new Entities.EDSCostCentre();

                        //Initialise entity
                        row.CostCentreCode = GetValue<int>(reader, "MasterCode1");
                        row.CostCentreName = GetValue<string>(reader, "CostCentreName");
                        row.CostCentrePrintName = GetValue<string>(reader, "CostCentrePrintName");
                        row.AccountCode = GetValue<int>(reader, "MasterCode2");
                        row.AccountName = GetValue<string>(reader, "AccountName");
                        row.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        row.SerialNo = GetValue<Int16>(reader, "SrNo");
                        row.Amount = GetValue<double>(reader, "Value1");
                        row.ShortNarration = GetValue<string>(reader, "ShortNar");

                        //Add item
                        data.Add(row);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Returns the GR date and number, transport, station and vehicle number, bound on the
        /// voucher code alone. It returns null when the query yields no row, and the last row wins
        /// when several come back.
        /// </summary>
        private Entities.EDSTransportDetails GetTransportDetails(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            Entities.EDSTransportDetails data = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.GetTransportDetails());
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        data = new Entities.EDSTransportDetails();

                        data.Date = GetValue<DateTime>(reader, "GrDate");
                        data.GrNo = GetValue<string>(reader, "GrNo");
                        data.Transport = GetValue<string>(reader, "Transport");
                        data.Station = GetValue<string>(reader, "Station");
                        data.VechileNo = GetValue<string>(reader, "VehicleNo");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return data;
        }

        /// <summary>
        /// Reads the billing party's name, four address lines, mobile and email, plus tax
        /// identifiers whose columns depend on Company.Version. The same version string selects
        /// both the query text and which columns are read below, so the two must stay in agreement.
        /// Returns null when no row comes back.
        /// </summary>
        private Entities.EDSBillingDetails GetBillingDetails(long voucherCode, byte type)
        {
            OleDbCommand command = null;
            Entities.EDSBillingDetails data = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = CreateCommand(QueryHelperForAccess.GetBillingDetails(Company.Version));
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        data = new Entities.EDSBillingDetails();

                        data.PartyName = GetValue<string>(reader, "PartyName");
                        data.Address1 = GetValue<string>(reader, "Address1");
                        data.Address2 = GetValue<string>(reader, "Address2");
                        data.Address3 = GetValue<string>(reader, "Address3");
                        data.Address4 = GetValue<string>(reader, "Address4");
                        data.MobileNo = GetValue<string>(reader, "MobileNo");
                        data.Email = GetValue<string>(reader, "Email");
                        // Version "14" reads only the tax number, from STNo. "16" adds ITPAN.
                        // Every other version string, including any not listed here, reads ITPAN,
                        // StateCode and the dealer type, and takes the tax number from a GSTNo
                        // column instead. Fields that a branch skips keep their default values.
                        if (Company.Version == "14")
                        {
                            data.GSTNo = GetValue<string>(reader, "STNo");
                        }
                        else if(Company.Version == "16")
                        {
                            data.ITPAN= GetValue<string>(reader, "ITPAN");
                            data.GSTNo = GetValue<string>(reader, "STNo");
                        }
                        else
                        {
                            data.ITPAN = GetValue<string>(reader, "ITPAN");
                            data.StateCode = GetValue<int>(reader, "StateCode");
                            // The TypeOfDealer column is converted straight to the DSDealerType
                            // enum through GetValue.
                            data.DealerType = GetValue<Enumerations.DSDealerType>(reader, "TypeOfDealer");
                            data.GSTNo = GetValue<string>(reader, "GSTNo");
                        }
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return data;
        }

        #endregion

        #region - Public Methods -

        /// <summary>
        /// Get Sales Voucher.
        /// </summary>
        /// <param name="voucherCode">Voucher Code of the Voucher to be fetched.</param>
        /// <returns></returns>
        public Entities.EDSSaleVoucher GetSalesVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            Entities.EDSSaleVoucher data = null;
            // Stays 0 when the header query returns no row, and 0 is then the type every child
            // reader receives.
            byte type = 0;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Existence is checked before any entity is built. A missing code raises a plain
                // Exception whose message carries the company code and the voucher code, and the
                // finally block still runs.
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format(
                        "{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                //Initialize Object
                data = new Entities.EDSSaleVoucher();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                // The header query takes the voucher code alone; the same query feeds all five
                // public readers.
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    // Treated as a single-row read: if several rows come back, each overwrites the
                    // fields and the last one wins. The company name and print name come from
                    // Company, not from the reader.
                    while (reader.Read())
                    {
                        //Initialise entity
                        data.CompanyName = Company.Name;
                        data.CompanyPrintName = Company.Print;
                        data.Date = GetValue<DateTime>(reader, "Date");
                        // The 16-bit type is narrowed to a byte; in the default unchecked context
                        // only the low 8 bits survive, so types are expected to lie between 0 and
                        // 255.
                        data.Type = (byte)GetValue<Int16>(reader, "Type");
                        data.TypeName = BusyUtility.GetVoucherName(data.Type, true);
                        data.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        // Drops the first two characters of the stored series name, so a value
                        // such as "ABMain" becomes "Main". A name shorter than two characters
                        // makes Substring throw ArgumentOutOfRangeException.
                        data.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        data.Number = GetValue<string>(reader, "Number");
                        data.SaleTypeCode = GetValue<int>(reader, "TypeCode");
                        data.SaleTypeName = GetValue<string>(reader, "TypeName");
                        data.SaleAccountCode = GetValue<int>(reader, "AccountCode");
                        data.SaleAccountName = GetValue<string>(reader, "AccountName");
                        data.GodownCode = GetValue<int>(reader, "GodownCode");
                        data.GodownName = GetValue<string>(reader, "GodownName");
                        data.PartyCode = GetValue<int>(reader, "PartyCode");
                        data.PartyName = GetValue<string>(reader, "PartyName");
                        data.PartyPrintName = GetValue<string>(reader, "PartyPrintName");
                        data.Narration = GetValue<string>(reader, "Narration");
                        // Both totals are stored as magnitudes, so a stored -500 becomes 500.
                        data.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        data.SaleAmount = Math.Abs(GetValue<double>(reader, "SalePurAmount"));
                        // Copied to a local so the child readers below receive the type taken from
                        // the header row.
                        type = data.Type;
                    }
                }

                //Parse child data
                data.TransportDetails = GetTransportDetails(voucherCode, type);
                // The child readers run after the header reader has been closed by its using
                // block. Each reader sets the connection string again and drops its own command,
                // and all of them rely on type having been read first.
                data.Items = ListItems(voucherCode, type);
                data.VoucherTaxes = ListVoucherTax(voucherCode, type);
                data.AccountReferences = ListAccountReferences(voucherCode, type);
                data.CostCentre = ListCostCentres(voucherCode, type);
            }
            finally
            {
                // Drops only the header command; each child reader releases its own command.
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Get Sales Return Voucher.
        /// </summary>
        /// <param name="voucherCode">Voucher Code of the Voucher to be fetched.</param>
        /// <returns></returns>
        public Entities.EDSSaleReturnVoucher GetSalesReturnVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            Entities.EDSSaleReturnVoucher data = null;
            byte type = 0;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Same existence check and message as GetSalesVoucher, raised before any entity or
                // command is created.
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format(
                        "{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                //Initialize Object
                data = new Entities.EDSSaleReturnVoucher();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        //Initialise entity
                        data.CompanyName = Company.Name;
                        data.CompanyPrintName = Company.Print;
                        data.Date = GetValue<DateTime>(reader, "Date");
                        data.Type = (byte)GetValue<Int16>(reader, "Type");
                        data.TypeName = BusyUtility.GetVoucherName(data.Type, true);
                        data.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        data.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        data.Number = GetValue<string>(reader, "Number");
                        // The return voucher reuses the sale property names and the same column
                        // mapping as GetSalesVoucher, including the Math.Abs on the amounts and
                        // the two-character trim of the series name.
                        data.SaleTypeCode = GetValue<int>(reader, "TypeCode");
                        data.SaleTypeName = GetValue<string>(reader, "TypeName");
                        data.SaleAccountCode = GetValue<int>(reader, "AccountCode");
                        data.SaleAccountName = GetValue<string>(reader, "AccountName");
                        data.GodownCode = GetValue<int>(reader, "GodownCode");
                        data.GodownName = GetValue<string>(reader, "GodownName");
                        data.PartyCode = GetValue<int>(reader, "PartyCode");
                        data.PartyName = GetValue<string>(reader, "PartyName");
                        data.PartyPrintName = GetValue<string>(reader, "PartyPrintName");
                        data.Narration = GetValue<string>(reader, "Narration");
                        data.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        data.SaleAmount = Math.Abs(GetValue<double>(reader, "SalePurAmount"));
                        // Kept for the child readers, exactly as in GetSalesVoucher; it stays 0 if
                        // no header row was read.
                        type = data.Type;
                    }
                }
                //Parse child data
                data.TransportDetails = GetTransportDetails(voucherCode, type);
                data.Items = ListItems(voucherCode, type);
                data.VoucherTaxes = ListVoucherTax(voucherCode, type);
                data.AccountReferences = ListAccountReferences(voucherCode, type);
                data.CostCentre = ListCostCentres(voucherCode, type);
                // The only addition over GetSalesVoucher: the original sale's date, number and tax
                // amounts, or null when GetOrignalSaleDetail finds no row.
                data.OriginalSale = GetOrignalSaleDetail(voucherCode);
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Get Purchase Voucher.
        /// </summary>
        /// <param name="voucherCode">Voucher Code of the Voucher to be fetched.</param>
        /// <returns></returns>
        public Entities.EDSPurchaseVoucher GetPurchaseVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            Entities.EDSPurchaseVoucher data = null;
            byte type = 0;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Throws before any entity is built when the voucher code is not found, naming the
                // company code in the message.
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format(
                        "{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                //Initialize Object
                data = new Entities.EDSPurchaseVoucher();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        //Initialise entity
                        data.CompanyName = Company.Name;
                        data.CompanyPrintName = Company.Print;
                        data.Date = GetValue<DateTime>(reader, "Date");
                        data.Type = (byte)GetValue<Int16>(reader, "Type");
                        data.TypeName = BusyUtility.GetVoucherName(data.Type, true);
                        data.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        data.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        data.Number = GetValue<string>(reader, "Number");
                        // Same header columns as the sale readers; here TypeCode, AccountCode and
                        // SalePurAmount fill the purchase-named properties.
                        data.PurchaseTypeCode = GetValue<int>(reader, "TypeCode");
                        data.PurchaseTypeName = GetValue<string>(reader, "TypeName");
                        data.PurchaseAccountCode = GetValue<int>(reader, "AccountCode");
                        data.PurchaseAccountName = GetValue<string>(reader, "AccountName");
                        data.GodownCode = GetValue<int>(reader, "GodownCode");
                        data.GodownName = GetValue<string>(reader, "GodownName");
                        data.PartyCode = GetValue<int>(reader, "PartyCode");
                        data.PartyName = GetValue<string>(reader, "PartyName");
                        data.PartyPrintName = GetValue<string>(reader, "PartyPrintName");
                        data.Narration = GetValue<string>(reader, "Narration");
                        data.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        // The shared SalePurAmount column becomes PurchaseAmount, made
                        // non-negative as on the sale side.
                        data.PurchaseAmount = Math.Abs(GetValue<double>(reader, "SalePurAmount"));
                        type = data.Type;
                    }
                }

                //Parse child data
                data.TransportDetails = GetTransportDetails(voucherCode, type);
                // The same child readers as GetSalesVoucher, called with the voucher code and the
                // type read from the header.
                data.Items = ListItems(voucherCode, type);
                data.VoucherTaxes = ListVoucherTax(voucherCode, type);
                data.AccountReferences = ListAccountReferences(voucherCode, type);
                data.CostCentre = ListCostCentres(voucherCode, type);
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Get Purchase Return Voucher.
        /// </summary>
        /// <param name="voucherCode">Voucher Code of the Voucher to be fetched.</param>
        /// <returns></returns>
        public Entities.EDSPurchaseReturnVoucher GetPurchaseReturnVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            Entities.EDSPurchaseReturnVoucher data = null;
            byte type = 0;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Same existence guard as the other public readers; the finally block runs even
                // when this throws.
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format(
                        "{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                //Initialize Object
                data = new Entities.EDSPurchaseReturnVoucher();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        //Initialise entity
                        data.CompanyName = Company.Name;
                        data.CompanyPrintName = Company.Print;
                        data.Date = GetValue<DateTime>(reader, "Date");
                        data.Type = (byte)GetValue<Int16>(reader, "Type");
                        data.TypeName = BusyUtility.GetVoucherName(data.Type, true);
                        data.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        data.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        data.Number = GetValue<string>(reader, "Number");
                        data.PurchaseTypeCode = GetValue<int>(reader, "TypeCode");
                        data.PurchaseTypeName = GetValue<string>(reader, "TypeName");
                        data.PurchaseAccountCode = GetValue<int>(reader, "AccountCode");
                        data.PurchaseAccountName = GetValue<string>(reader, "AccountName");
                        data.GodownCode = GetValue<int>(reader, "GodownCode");
                        data.GodownName = GetValue<string>(reader, "GodownName");
                        data.PartyCode = GetValue<int>(reader, "PartyCode");
                        data.PartyName = GetValue<string>(reader, "PartyName");
                        data.PartyPrintName = GetValue<string>(reader, "PartyPrintName");
                        data.Narration = GetValue<string>(reader, "Narration");
                        data.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        // Stored as a magnitude, so the sign of the stored amount is not carried
                        // into the entity.
                        data.PurchaseAmount = Math.Abs(GetValue<double>(reader, "SalePurAmount"));
                        type = data.Type;
                    }
                }

                //Parse child data
                data.TransportDetails = GetTransportDetails(voucherCode, type);
                data.Items = ListItems(voucherCode, type);
                data.VoucherTaxes = ListVoucherTax(voucherCode, type);
                data.AccountReferences = ListAccountReferences(voucherCode, type);
                data.CostCentre = ListCostCentres(voucherCode, type);
                // The only addition over GetPurchaseVoucher: the original purchase details, or
                // null when GetOrignalPurchaseDetail finds no row.
                data.OriginalPurchase = GetOrignalPurchaseDetail(voucherCode);
            }
            finally
            {
                DropCommand(command, true);
            }

            return data;
        }

        /// <summary>
        /// Get StockTransfer Voucher.
        /// </summary>
        /// <param name="voucherCode">Voucher Code of the Voucher to be fetched.</param>
        /// <returns></returns>
        public Entities.EDSStockTransferVoucher GetStockTransferVoucher(long voucherCode)
        {
            OleDbCommand command = null;
            Entities.EDSStockTransferVoucher data = null;
            byte type = 0;

            try
            {
                //Set accessible databse connection
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The existence check comes before the entity is created, so a missing voucher
                // never produces a partly filled object.
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format(
                        "{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                //Initialize Object
                data = new Entities.EDSStockTransferVoucher();

                //Create command object
                command = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                AddInParameter(command, "@voucherCode", OleDbType.Integer, voucherCode);

                //Execute Data Reader
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        //Initialise entity  
                        data.CompanyName = Company.Name;
                        data.CompanyPrintName = Company.Print;
                        data.Date = GetValue<DateTime>(reader, "Date");
                        data.Type = (byte)GetValue<Int16>(reader, "Type");
                        data.TypeName = BusyUtility.GetVoucherName(data.Type, true);
                        data.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        data.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        data.Number = GetValue<string>(reader, "Number");
                        // For a stock transfer, the header's party columns hold the source godown
                        // and its godown columns the destination. So From is read from
                        // PartyCode/PartyName and To from GodownCode/GodownName.
                        data.FromGodownCode = GetValue<int>(reader, "PartyCode");
                        data.FromGodownName = GetValue<string>(reader, "PartyName");
                        data.ToGodownCode = GetValue<int>(reader, "GodownCode");
                        data.ToGodownName = GetValue<string>(reader, "GodownName");

                        data.Narration = GetValue<string>(reader, "Narration");
                        data.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        // The shared SalePurAmount column fills SaleAmount here, stored as a
                        // magnitude like the other totals.
                        data.SaleAmount = Math.Abs(GetValue<double>(reader, "SalePurAmount"));
                        type = data.Type;
                    }
                }

                //Parse child data
                data.Items = ListItems(voucherCode, type);
                data.VoucherTaxes = ListVoucherTax(voucherCode, type);

            }
            finally
            {
                // Releases the header command even when the existence check or a child reader
                // throws.
                DropCommand(command, true);
            }

            return data;
        }

        #endregion

        #endregion
    }
}
