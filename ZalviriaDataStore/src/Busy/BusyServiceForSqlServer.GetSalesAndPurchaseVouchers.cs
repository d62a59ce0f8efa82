/*
 * Builds complete sale, sale return, purchase, purchase return, stock transfer and receipt voucher
 * objects from the SQL Server database chosen by the current financial year. Each public getter
 * points the connection string at that database, confirms the voucher exists, and reads the header
 * row from one query, keeping the voucher type it finds. It then fills child collections through
 * the private helpers in the Voucher Detail region. Each helper resets the connection string and
 * runs its own command, so the helpers can be called in any order or on their own. Every method
 * releases its command through DropCommand in a finally block, whether reading succeeded or threw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Voucher Detail
        /// <summary>
        /// Reads every line item of a voucher into a new list, one EDSItem per row of the
        /// ListVoucherItems query. Quantities and amounts come back as magnitudes. Tax and discount
        /// are fetched with separate calls for each row, keyed by voucher code, item code and
        /// voucher type. The list is created before the command runs, so a voucher with no item
        /// rows yields an empty list rather than null; an exception from any step propagates after
        /// the command is dropped.
        /// </summary>
        private IList<EDSItem> ListItems(long voucherCode, byte voucherType)
        {
            SqlCommand command = null;
            IList<EDSItem> items = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                items = new List<EDSItem>();
                command = CreateCommand(QueryHelperForSqlServer.ListVoucherItems());

                // The voucher code is the only filter on the item query; voucherType is used only
                // for the tax and discount lookups below.
                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSItem item = new EDSItem();
                        item.ItemName = GetValue<string>(reader, "ItemName");
                        item.ItemPrintName = GetValue<string>(reader, "ItemPrintName");
                        item.Code = GetValue<int>(reader, "ItemCode");
                        item.ConversionFactor = GetValue<double>(reader, "ConversionFactor");
                        // Quantity, AltQuantity, Amount and AmountWithTax are stored as
                        // magnitudes, so a row holding -12 for Quantity and -1500 for Amount
                        // becomes 12 and 1500 whatever sign the stored row uses.
                        item.Quantity = Math.Abs(GetValue<double>(reader, "Quantity"));
                        item.AltQuantity = Math.Abs(GetValue<double>(reader, "AltQuantity"));
                        // Price and MRPPrice are copied with their sign unchanged, unlike the
                        // quantity and amount fields around them.
                        item.Price = GetValue<double>(reader, "Price");
                        item.MRPPrice = GetValue<double>(reader, "MRPPrice");
                        item.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        item.AmountWithTax = Math.Abs(GetValue<double>(reader, "AmountWithTax"));
                        item.Unit = GetValue<int>(reader, "UnitCode");
                        item.UnitName = GetValue<string>(reader, "UnitName");
                        item.UnitPrintName = GetValue<string>(reader, "UnitPrintName");
                        item.SerialNo = GetValue<short>(reader, "SrNo");
                        // These two lookups run once for each item row while this reader is still
                        // open, so a voucher with n items makes 2n further calls. They need
                        // item.Code, so they must stay after the ItemCode column is read.
                        item.Tax = GetItemTax(voucherCode, item.Code, voucherType);
                        item.Discount = GetItemDiscount(voucherCode, item.Code, voucherType);

                        items.Add(item);
                    }
                }
            }
            finally
            {
                // Runs on success and on failure, so the command created above is always handed
                // back even when reading throws; the reader itself is already closed by its using
                // block.
                DropCommand(command, true);
            }

            return items;
        }

        /// <summary>
        /// Reads the original-sale figures linked to a return voucher. A new detail object is
        /// created for each row, so when the query returns several rows only the last one survives,
        /// and when it returns none the method returns null.
        /// </summary>
        private EDSOriginalSaleDetail GetOrignalSaleDetail(long voucherCode)
        {
            SqlCommand command = null;
            EDSOriginalSaleDetail detail = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Uses the same GetORGSalePurc query as the purchase variant below; only the
                // result type differs.
                command = CreateCommand(QueryHelperForSqlServer.GetORGSalePurc());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Recreated on every row rather than reused, which is why the last row
                        // wins.
                        detail = new EDSOriginalSaleDetail();
                        detail.VchDate = GetValue<DateTime>(reader, "VchDate");
                        detail.VchNumber = GetValue<string>(reader, "VchNo");
                        detail.TaxableAmount = GetValue<double>(reader, "TaxableAmt");
                        detail.TaxAmount = GetValue<double>(reader, "TaxAmt");
                        detail.TaxAmount1 = GetValue<double>(reader, "TaxAmt1");
                        detail.SchgAmount = GetValue<double>(reader, "SchgAmt");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return detail;
        }

        /// <summary>
        /// Purchase-side twin of GetOrignalSaleDetail. It runs the same query and maps the same
        /// columns into an EDSOriginalPurchaseDetail, with the same last-row-wins and
        /// null-on-no-rows behaviour.
        /// </summary>
        private EDSOriginalPurchaseDetail GetOrignalPurchaseDetail(long voucherCode)
        {
            SqlCommand command = null;
            EDSOriginalPurchaseDetail detail = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.GetORGSalePurc());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // As in the sale variant, each row replaces the previous object, so
                        // callers see only the final row's values.
                        detail = new EDSOriginalPurchaseDetail();
                        detail.VchDate = GetValue<DateTime>(reader, "VchDate");
                        detail.VchNumber = GetValue<string>(reader, "VchNo");
                        detail.TaxableAmount = GetValue<double>(reader, "TaxableAmt");
                        detail.TaxAmount = GetValue<double>(reader, "TaxAmt");
                        detail.TaxAmount1 = GetValue<double>(reader, "TaxAmt1");
                        detail.SchgAmount = GetValue<double>(reader, "SchgAmt");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return detail;
        }

        /// <summary>
        /// Lists the bill-sundry tax lines of a voucher, one EDSVoucherTax per row, in the order
        /// the query returns them. An empty list comes back when the voucher has no tax rows.
        /// voucherType is accepted but is not passed to the query.
        /// </summary>
        private IList<EDSVoucherTax> ListVoucherTax(long voucherCode, byte voucherType)
        {
            SqlCommand command = null;
            IList<EDSVoucherTax> taxes = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                taxes = new List<EDSVoucherTax>();
                command = CreateCommand(QueryHelperForSqlServer.ListVoucherTax());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                // The record-type filter is fixed at 3 here, while the reference and transaction
                // helpers pass 1; the value has to be a short to match the SmallInt parameter
                // type.
                AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)3);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSVoucherTax item = new EDSVoucherTax();
                        item.Code = GetValue<int>(reader, "Code");
                        item.BillSundryName = GetValue<string>(reader, "BillSundryName");
                        item.BillSundryPrintName = GetValue<string>(reader, "BillSundryPrintName");
                        // Both the sale and the purchase account fields are filled from the single
                        // SalePurcAccountCode/SalePurcAccountName pair, so a tax line carries the
                        // same account in both places whichever voucher kind it belongs to.
                        item.SaleAccountCode = GetValue<int>(reader, "SalePurcAccountCode");
                        item.SaleAccountName = GetValue<string>(reader, "SalePurcAccountName");
                        item.PurchaseAccountCode = GetValue<int>(reader, "SalePurcAccountCode");
                        item.PurchaseAccountName = GetValue<string>(reader, "SalePurcAccountName");
                        item.PartyAccountCode = GetValue<int>(reader, "PartyAccountCode");
                        item.PartyAccountName = GetValue<string>(reader, "PartyAccountName");
                        // Amount and Rate keep their stored sign; no Math.Abs is applied to tax
                        // lines.
                        item.Amount = GetValue<double>(reader, "Amount");
                        item.Rate = GetValue<double>(reader, "Rate");
                        item.TaxNature = GetValue<short>(reader, "TaxNature");
                        item.SerialNo = GetValue<short>(reader, "SrNo");

                        taxes.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return taxes;
        }

        /// <summary>
        /// Lists the bill-by-bill references for a voucher, one EDSAccountReference per row. The
        /// type argument is sent as a SmallInt filter alongside a fixed record type of 1. An empty
        /// list means no reference rows matched.
        /// </summary>
        private IList<EDSAccountReference> ListAccountReferences(long voucherCode, byte type)
        {
            SqlCommand command = null;
            IList<EDSAccountReference> references = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                references = new List<EDSAccountReference>();
                command = CreateCommand(QueryHelperForSqlServer.ListAccountReferences());

                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                // The byte type is widened to fit the SmallInt parameter; a voucher whose header
                // produced no rows arrives here with type 0.
                AddInParameter(command, "@type", SqlDbType.SmallInt, type);
                AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAccountReference item = new EDSAccountReference();
                        // The account code is taken from the generic MasterCode1 column, while the
                        // name and print name come from their own joined columns.
                        item.AccountCode = GetValue<int>(reader, "MasterCode1");
                        item.AccountName = GetValue<string>(reader, "AccountName");
                        item.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        item.AdjustmentMethodType = GetValue<short>(reader, "Method");
                        item.RefNumber = GetValue<string>(reader, "No");
                        item.ReferenceCode = GetValue<int>(reader, "RefCode");
                        item.DueDate = GetValue<DateTime>(reader, "DueDate");
                        item.SerialNo = GetValue<short>(reader, "SrNo");
                        // The reference amount comes from Value1 with its sign kept, unlike the
                        // item and header amounts elsewhere in this class.
                        item.Amount = GetValue<double>(reader, "Value1");

                        references.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return references;
        }

        /// <summary>
        /// Reads the account lines of an accounting voucher, one EDSAccount per row. Only the
        /// voucher code and a fixed record type of 1 reach the query; the type argument is not
        /// used. Returns an empty list when there are no rows.
        /// </summary>
        private IList<EDSAccount> ListTransaction(long voucherCode, byte type)
        {
            SqlCommand command = null;
            IList<EDSAccount> accounts = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                accounts = new List<EDSAccount>();
                command = CreateCommand(QueryHelperForSqlServer.ListTransactions());

                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSAccount item = new EDSAccount();
                        item.Code = GetValue<int>(reader, "AccountCode");
                        item.AccountName = GetValue<string>(reader, "AccountName");
                        item.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        item.SerialNo = GetValue<short>(reader, "SrNo");
                        // Amount keeps the stored sign, so debit and credit lines can be told
                        // apart by the caller if the data is signed.
                        item.Amount = GetValue<double>(reader, "Amount");
                        item.ShortNarration = GetValue<string>(reader, "ShortNarration");

                        accounts.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return accounts;
        }

        /// <summary>
        /// Lists the cost-centre allocations of a voucher. Each row pairs a cost centre with the
        /// account it is charged to, and the amount is kept with its stored sign. An empty list
        /// comes back when nothing is allocated.
        /// </summary>
        private IList<EDSCostCentre> ListCostCentres(long voucherCode, byte type)
        {
            SqlCommand command = null;
            IList<EDSCostCentre> costCentres = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                costCentres = new List<EDSCostCentre>();
                command = CreateCommand(QueryHelperForSqlServer.ListCostCentre());

                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                // The voucher type goes in under the name @vchType here, not @type as in
                // ListAccountReferences.
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, type);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSCostCentre item = new EDSCostCentre();
                        // MasterCode1 holds the cost-centre code and MasterCode2 the account code;
                        // swapping them would misassign every allocation.
                        item.CostCentreCode = GetValue<int>(reader, "MasterCode1");
                        item.CostCentreName = GetValue<string>(reader, "CostCentreName");
                        item.CostCentrePrintName = GetValue<string>(reader, "CostCentrePrintName");
                        item.AccountCode = GetValue<int>(reader, "MasterCode2");
                        item.AccountName = GetValue<string>(reader, "AccountName");
                        item.AccountPrintName = GetValue<string>(reader, "AccountPrintName");
                        item.SerialNo = GetValue<short>(reader, "SrNo");
                        item.Amount = GetValue<double>(reader, "Value1");
                        item.ShortNarration = GetValue<string>(reader, "ShortNar");

                        costCentres.Add(item);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return costCentres;
        }

        /// <summary>
        /// Reads the transport details of a voucher; voucherType is accepted but not sent to the
        /// query. As with the original-detail readers, each row replaces the previous object, so
        /// the last row wins and no rows yields null.
        /// </summary>
        private EDSTransportDetails GetTransportDetails(long voucherCode, byte voucherType)
        {
            SqlCommand command = null;
            EDSTransportDetails detail = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForSqlServer.GetTransportDetails());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        detail = new EDSTransportDetails();
                        detail.Date = GetValue<DateTime>(reader, "GrDate");
                        detail.GrNo = GetValue<string>(reader, "GrNo");
                        detail.Transport = GetValue<string>(reader, "Transport");
                        detail.Station = GetValue<string>(reader, "Station");
                        detail.VechileNo = GetValue<string>(reader, "VehicleNo");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return detail;
        }
        #endregion

        #region 1-Sales Vouchers
        /// <summary>
        /// Assembles a sale voucher. It sets the connection, checks existence, then reads the
        /// header with GetInventoryVoucher. The voucher type read there selects the type passed to
        /// transport, items, taxes, references and cost centres. When the voucher does not exist an
        /// exception carrying the company code is thrown before any object is built.
        /// </summary>
        public EDSSaleVoucher GetSalesVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSSaleVoucher voucher = null;
            // Stays 0 if the header query returns no rows, and the child helpers are then called
            // with type 0.
            byte type = 0;

            try
            {
                // Must come first so that the existence check and every query after it address the
                // financial-year database.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (!IsVoucherExist(voucherCode))
                {
                    // For company code C01 and voucher 42 the message reads: C01: Voucher with
                    // code "42" does not exists.
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                voucher = new EDSSaleVoucher();
                command = CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    // Header fields are assigned on every row, so if the query returned several
                    // rows the last row's values would remain.
                    while (reader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        // The type is read as Int16 and narrowed to byte; values above 255 would
                        // wrap under the default unchecked cast.
                        voucher.Type = (byte)GetValue<Int16>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        // The first two characters of the series name are dropped, so "ABMain"
                        // becomes "Main"; a name shorter than two characters makes Substring throw
                        // ArgumentOutOfRangeException.
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(reader, "Number");
                        voucher.SaleTypeCode = GetValue<int>(reader, "TypeCode");
                        voucher.SaleTypeName = GetValue<string>(reader, "TypeName");
                        voucher.SaleAccountCode = GetValue<int>(reader, "AccountCode");
                        voucher.SaleAccountName = GetValue<string>(reader, "AccountName");
                        voucher.GodownCode = GetValue<int>(reader, "GodownCode");
                        voucher.GodownName = GetValue<string>(reader, "GodownName");
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.PartyName = GetValue<string>(reader, "PartyName");
                        voucher.PartyPrintName = GetValue<string>(reader, "PartyPrintName");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        // Header totals are stored as magnitudes, so -25000 becomes 25000.
                        voucher.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        voucher.SaleAmount = Math.Abs(GetValue<double>(reader, "SalePurcAmount"));

                        // Copied out of the loop so the helpers below receive the type even though
                        // they run after the reader is closed.
                        type = voucher.Type;
                    }
                }

                // Each helper opens its own command after the header reader has closed. Their
                // order only decides which exception surfaces first if several would fail.
                voucher.TransportDetails = GetTransportDetails(voucherCode, type);
                voucher.Items = ListItems(voucherCode, type);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
            }
            finally
            {
                // Drops only the header command; each helper drops its own.
                DropCommand(command, true);
            }

            return voucher;
        }
        #endregion

        #region 2-Sales Return
        /// <summary>
        /// Same flow as GetSalesVoucher, with two differences: PartyPrintName is not read from the
        /// header, and the original sale detail is attached at the end. That detail may be null
        /// when the query returns no row.
        /// </summary>
        public EDSSaleReturnVoucher GetSalesReturnVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSSaleReturnVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                voucher = new EDSSaleReturnVoucher();
                command = CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(reader, "Number");
                        voucher.SaleTypeCode = GetValue<int>(reader, "TypeCode");
                        voucher.SaleTypeName = GetValue<string>(reader, "TypeName");
                        voucher.SaleAccountCode = GetValue<int>(reader, "AccountCode");
                        voucher.SaleAccountName = GetValue<string>(reader, "AccountName");
                        voucher.GodownCode = GetValue<int>(reader, "GodownCode");
                        voucher.GodownName = GetValue<string>(reader, "GodownName");
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.PartyName = GetValue<string>(reader, "PartyName");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        voucher.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        voucher.SaleAmount = Math.Abs(GetValue<double>(reader, "SalePurcAmount"));

                        type = voucher.Type;
                    }
                }

                voucher.TransportDetails = GetTransportDetails(voucherCode, type);
                voucher.Items = ListItems(voucherCode, type);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                // Fetched by voucher code alone; the return's own type does not reach this query.
                voucher.OriginalSale = GetOrignalSaleDetail(voucherCode);
            }
            finally
            {
                DropCommand(command, true);
            }

            return voucher;
        }
        #endregion

        #region 3-Purchase Vouchers
        /// <summary>
        /// Assembles a purchase voucher with the same header query and helpers as a sale. The
        /// TypeCode, AccountCode and SalePurcAmount columns land in the purchase-named properties
        /// instead of the sale ones.
        /// </summary>
        public EDSPurchaseVoucher GetPurchaseVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSPurchaseVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                voucher = new EDSPurchaseVoucher();
                command = CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(reader, "Number");
                        // TypeCode and TypeName from the shared inventory query become the
                        // purchase type here.
                        voucher.PurchaseTypeCode = GetValue<int>(reader, "TypeCode");
                        voucher.PurchaseTypeName = GetValue<string>(reader, "TypeName");
                        voucher.PurchaseAccountCode = GetValue<int>(reader, "AccountCode");
                        voucher.PurchaseAccountName = GetValue<string>(reader, "AccountName");
                        voucher.GodownCode = GetValue<int>(reader, "GodownCode");
                        voucher.GodownName = GetValue<string>(reader, "GodownName");
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.PartyName = GetValue<string>(reader, "PartyName");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        voucher.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        // SalePurcAmount is the shared column for both directions; here it becomes
                        // PurchaseAmount as a magnitude.
                        voucher.PurchaseAmount = Math.Abs(GetValue<double>(reader, "SalePurcAmount"));

                        type = voucher.Type;
                    }
                }

                voucher.TransportDetails = GetTransportDetails(voucherCode, type);
                voucher.Items = ListItems(voucherCode, type);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
            }
            finally
            {
                DropCommand(command, true);
            }

            return voucher;
        }
        #endregion

        #region 4-Purchase Return Vouchers
        /// <summary>
        /// Mirrors GetPurchaseVoucher and adds the original purchase detail, which is null when no
        /// linked row is found.
        /// </summary>
        public EDSPurchaseReturnVoucher GetPurchaseReturnVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSPurchaseReturnVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                voucher = new EDSPurchaseReturnVoucher();
                command = CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(reader, "Number");
                        voucher.PurchaseTypeCode = GetValue<int>(reader, "TypeCode");
                        voucher.PurchaseTypeName = GetValue<string>(reader, "TypeName");
                        voucher.PurchaseAccountCode = GetValue<int>(reader, "AccountCode");
                        voucher.PurchaseAccountName = GetValue<string>(reader, "AccountName");
                        voucher.GodownCode = GetValue<int>(reader, "GodownCode");
                        voucher.GodownName = GetValue<string>(reader, "GodownName");
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.PartyName = GetValue<string>(reader, "PartyName");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        voucher.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        voucher.PurchaseAmount = Math.Abs(GetValue<double>(reader, "SalePurcAmount"));

                        type = voucher.Type;
                    }
                }

                voucher.TransportDetails = GetTransportDetails(voucherCode, type);
                voucher.Items = ListItems(voucherCode, type);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                // Called last, after all the collections, and keyed only by voucher code.
                voucher.OriginalPurchase = GetOrignalPurchaseDetail(voucherCode);
            }
            finally
            {
                DropCommand(command, true);
            }
            return voucher;
        }
        #endregion

        #region 6-Stock Transfer Vouchers
        /// <summary>
        /// Assembles a stock transfer from the same inventory header query. The party columns are
        /// read as the source godown and the godown columns as the destination. Only items and
        /// taxes are attached; transport, references and cost centres are not loaded.
        /// </summary>
        public EDSStockTransferVoucher GetStockTransferVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSStockTransferVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                voucher = new EDSStockTransferVoucher();
                command = CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(reader, "Number");
                        // The source godown is read from PartyCode/PartyName, so both godowns come
                        // from one header row.
                        voucher.FromGodownCode = GetValue<int>(reader, "PartyCode");
                        voucher.FromGodownName = GetValue<string>(reader, "PartyName");
                        voucher.ToGodownCode = GetValue<int>(reader, "GodownCode");
                        voucher.ToGodownName = GetValue<string>(reader, "GodownName");
                        voucher.Narration = GetValue<string>(reader, "Narration");
                        voucher.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        // The shared SalePurcAmount total is kept as a magnitude in SaleAmount.
                        voucher.SaleAmount = Math.Abs(GetValue<double>(reader, "SalePurcAmount"));

                        type = voucher.Type;
                    }
                }

                voucher.Items = ListItems(voucherCode, type);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, type);
            }
            finally
            {
                DropCommand(command, true);
            }
            return voucher;
        }
        #endregion

        #region 12-Receipt Voucher
        /// <summary>
        /// Assembles a receipt voucher from the accounting header query, then attaches the account
        /// lines, cost centres and references. The party may be replaced afterwards from the first
        /// account line.
        /// </summary>
        public EDSReceiptVoucher GetReceiptVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSReceiptVoucher voucher = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                voucher = new EDSReceiptVoucher();
                // Receipts use GetAccountingVoucher, not the inventory query, so the column set
                // differs: no godown or type fields, but cheque columns.
                command = CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                AddInParameter(command, "@voucherCode", SqlDbType.Int, voucherCode);
                using (SqlDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(reader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(reader, "PartyCode");
                        voucher.PartyName = GetValue<string>(reader, "PartyName");
                        voucher.PartyPrintName = GetValue<string>(reader, "PartyPrintName");
                        voucher.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(reader, "Number");
                        // TranType is read straight into DSChequeType, so the stored number must
                        // match one of that enumeration's values to be meaningful.
                        voucher.ChequeType = GetValue<DSChequeType>(reader, "TranType");
                        voucher.ChequeDate = GetValue<DateTime>(reader, "PDCDate");
                        // The receipt total keeps its stored sign; no Math.Abs is applied here,
                        // unlike the inventory vouchers.
                        voucher.Amount = GetValue<double>(reader, "Amount");
                        voucher.Narration = GetValue<string>(reader, "Narration");

                        type = voucher.Type;
                    }
                }

                // The account lines are loaded before the party check below, which reads them.
                voucher.Receipts = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);

                // Only when there are two or more account lines is the party replaced by the first
                // line. With lines for accounts 501 and 702, PartyCode becomes 501; with a single
                // line the party read from the header is kept.
                if (voucher.Receipts != null && voucher.Receipts.Count > 1)
                {
                    voucher.PartyCode = voucher.Receipts[0].Code;
                    voucher.PartyName = voucher.Receipts[0].AccountName;
                    voucher.PartyPrintName = voucher.Receipts[0].AccountPrintName;
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            // The voucher is never null here: a missing voucher throws above, and an existing one
            // is always constructed before the header query runs.
            return voucher;
        }
        #endregion
    }
}
