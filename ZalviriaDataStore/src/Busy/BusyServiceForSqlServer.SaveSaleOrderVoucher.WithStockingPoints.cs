/*
 * Saves one sale order voucher into the accounting database picked by the fiscal year of its date,
 * then may send a notice about it. Checks come first: the fiscal year, company options, the
 * series, party, item and unit masters are tested and any failure throws before a row is written,
 * while a voucher whose UID, MID, user and type already map to a stored voucher returns at once
 * with that code. When stocking points are set up, the godown and sale type may be remapped, and
 * the voucher number and codes are drawn before a transaction opens. Inside that one transaction
 * the header row, rows for each item, bill sundries, an optional check-list entry and a tracking
 * row are inserted, and the voucher object is then filled with its code, number and names. The
 * finally block drops the last command and hands the success flag to EndTransaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Tally;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region IBusyService Members

        /// <summary>
        /// Method for saving sale order vouchers into busy 
        /// </summary>
        /// <param name="voucherToSync">EDSSaleOrderVoucher type object</param>
        /// <param name="notificationConfiguration">EDSNotificationConfiguration</param>
        public void SaveSaleOrderVoucher(EDSSaleOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {


            // Declared outside the try so the finally block can reach them; tran stays null on
            // every path that throws or returns before BeginTransaction.
            SqlTransaction tran = null;
            // Set to true only as the last step of the try, so any exception or early return
            // leaves it false for EndTransaction and for the notice check after the finally block.
            Boolean success = false;
            // Reused for every statement in this method; only the command held last is passed to
            // DropCommand in the finally block.
            SqlCommand command = null;

            try
            {
                // Each fiscal year has its own database, so the year derived from the voucher date
                // decides which database is checked, switched to and written.
                short fiscalYear = GetFiscalYear(voucherToSync.Date);

                // Rejects a date whose fiscal-year database is missing; the message shows the raw
                // voucher date, not the computed year.
                if (!IsDatabaseExists(GetDatabase(fiscalYear)))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                DateTime fYStartDate = GetFinancialYearStartDate(fiscalYear);

                // A second check that the voucher date actually falls in the year starting at
                // fYStartDate, with the same message as the missing-database case.
                if (!BusyUtility.ValidateFinancialYear(fYStartDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                // Read before SetConnectionString switches the connection; its B10 flag later
                // decides the header's approval status and its B2 flag the record type of item and
                // bill-sundry rows.
                BusyConfiguration saleOrderVoucherApprovalParam = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (byte)SeriesConfigurationType.BussinessUnit, voucherToSync.Type);

                // Open connection to database
                SetConnectionString(GetDatabase(fiscalYear));

                // Upgrade database
                UpgradeDatabase();

                // Check if voucher alreay exists
                Int64 code;
                // Retry guard: a tracking row keyed by type, UID, MID and user is written at the
                // end of every successful save, so finding one here means this voucher may already
                // be stored.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    // The tracking row holds the voucher code that was saved with it.
                    code = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // Only when that code still exists as a voucher does the method stop; a
                    // tracking row pointing at a missing voucher falls through and a fresh voucher
                    // with a new code is saved.
                    if (IsVoucherExist(voucherToSync.Type, code))
                    {
                        // Hands the existing code back to the caller; success stays false and tran
                        // is null, so nothing is committed and no notice is sent on this path.
                        voucherToSync.Code = code;
                        return;
                    }
                }

                // Company options used throughout: B22 gates order processing, B9 and B78 gate the
                // sale-type and godown checks, B136 approval, B117 signatures, B47 the check list
                // and C1 the currency name.
                BusyConfiguration companyConfiguration = GetCompanyConfiguration((byte)CompanyConfigurationType.ThirdCompanyParameters);//Company Parameters

                // Without this option no sale order can be saved, so it fails before any master
                // lookup.
                if (!companyConfiguration.B22) //Need Order Processing
                {
                    throw new Exception(string.Format("{0}: Order processing is not enabled.", Company.Code));
                }

                // The series code must exist because numbering, stocking-point and approval
                // settings are all read per series later.
                if (!IsMasterExist((byte)MasterType.VoucherSeries, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }

                if (!IsMasterExist((byte)MasterType.AccountGroup, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }

                // The sale type is only checked when the company uses sale types; otherwise it is
                // cleared to 0 below.
                if (companyConfiguration.B9 && !IsMasterExist((byte)MasterType.SaleType, voucherToSync.SaleTypeCode))
                {
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));
                }

                // Same rule for the godown: only checked when B78 is on, otherwise replaced with
                // the fixed code below.
                if (companyConfiguration.B78 && !IsMasterExist((byte)MasterType.Godown, voucherToSync.GodownCode))
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                }

                // A voucher with a null or empty item list is rejected, so the item loops below
                // always have at least one entry.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                }

                // Stops at the first item whose item code or unit is not a master; nothing has
                // been written yet at this point.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    if (!IsMasterExist((byte)MasterType.Item, item.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));
                    }

                    if (!IsMasterExist((byte)MasterType.Unit, item.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                    }
                }

                // Done after validation so a sale type sent for a company without sale types never
                // reaches the inserts.
                if (!companyConfiguration.B9)
                {
                    voucherToSync.SaleTypeCode = 0;
                }

                if (!companyConfiguration.B78)
                {
                    voucherToSync.GodownCode = 201; //Godown Self
                }

                #region Get max limit from Stocking Point Configuration

                // Company-wide stocking-point settings; B2 turns the feature on and I1, I2 and I3
                // must all be set for the remapping to run.
                BusyConfiguration stockingPointConfig = GetCompanyConfiguration((byte)CompanyConfigurationType.StockingPoint);

                // Stocking-point settings for this series; its I1 decides whether a missing sale
                // type is filled from the company setting I2.
                BusyConfiguration Con2 = GetSeriesConfiguration(voucherToSync.SeriesCode, 6 /* Stocking Point */);

                // All three values I1, I2 and I3 must be positive, so a null or zero in any of
                // them skips the whole remapping.
                if (stockingPointConfig != null && stockingPointConfig.B2 &&
                    stockingPointConfig.I1 != 0 && stockingPointConfig.I1 != null && stockingPointConfig.I1 > 0 &&
                    stockingPointConfig.I2 != 0 && stockingPointConfig.I2 != null && stockingPointConfig.I2 > 0 &&
                    stockingPointConfig.I3 != 0 && stockingPointConfig.I3 != null && stockingPointConfig.I3 > 0)
                {
                    // Only godown codes at or above the threshold I3 are remapped; code 0 is left
                    // alone.
                    if (voucherToSync.GodownCode != 0 && voucherToSync.GodownCode >= stockingPointConfig.I3)
                    {
                        // Runs before BeginTransaction, so this read and the insert below are not
                        // part of the voucher transaction.
                        command = CreateCommand(QueryHelperForSqlServer.SelectMaxCodeFromMasterTable());
                        var result = command.ExecuteScalar();

                        if (result != null)
                        {
                            // The godown code is capped at this maximum. For example, with I3 =
                            // 1000 and a maximum of 1200, a godown of 1500 becomes 1200 and then
                            // 1201 after the increment below, while 1100 stays and becomes 1101.
                            int newCode = Convert.ToInt32(result);

                            if (voucherToSync.GodownCode >= newCode)
                            {
                                voucherToSync.GodownCode = newCode;
                            }
                        }

                        // When the series option is 1 or 2 and no sale type has been set, the
                        // company's I2 value is used as the sale type.
                        if (Con2.I1 == 1 || Con2.I1 == 2)
                        {
                            if (voucherToSync.SaleTypeCode == 0)
                            {
                                if (stockingPointConfig.I2 != null)
                                {
                                    voucherToSync.SaleTypeCode = (int)stockingPointConfig.I2;
                                }
                            }
                        }


                        // Always applied once the threshold test passes, so the code written to
                        // every row is one above the capped value.
                        voucherToSync.GodownCode = voucherToSync.GodownCode + 1;

                        // Looks up the remapped godown; the lookup takes an Int32, so the code is
                        // cast here.
                        DataTable godown = GetMasterDetails((byte)MasterType.Godown, (Int32)voucherToSync.GodownCode);

                        /* If Desied Godown not found in system ,it will added in master tables by InsertIntoBUComponentAndDetails stored procedure */

                        if (godown.Rows.Count < 1)
                        {
                            // Creates the missing godown through a query built for the company
                            // version, so later rows can refer to the new code; like the max-code
                            // read it runs outside the voucher transaction.
                            command = CreateCommand(QueryHelperForSqlServer.InsertIntoBUComponentAndDetails(Company.Version, (Int32)voucherToSync.GodownCode));
                            command.ExecuteScalar();
                        }
                    }
                }
                #endregion

                // Set to each item at the top of the item loop and read by every per-item insert
                // in that pass.
                EDSItem voucherItem;

                // Numbering settings decide between automatic and manual voucher numbers and give
                // the number length.
                BusyConfiguration seriesConfigurationForSOrder = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)SeriesConfigurationType.Numbering);
                // Its C23 value is passed to SaveImageToDisk when a signature is stored.
                BusyConfiguration seriesConfigurationForStockingPoint = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)SeriesConfigurationType.StockingPoint);



                String number;
                Int32 autoNumber;

                // Update Rule
                switch (seriesConfigurationForSOrder.SaleOrderType)
                {
                    // The next auto number is drawn for the series and date, then formatted with
                    // the series settings and fiscal year into the text number stored on every
                    // row.
                    case SaleOrderType.Auto:
                        autoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesConfigurationForSOrder.VoucherNumberLength);
                        number = BusyUtility.GetVoucherNumber(seriesConfigurationForSOrder, autoNumber, fiscalYear);
                        break;
                    // Manual numbering keeps the number sent with the voucher and stores 0 as the
                    // auto number.
                    case SaleOrderType.Manual:
                        autoNumber = 0;
                        number = voucherToSync.Number;

                        // A manual number already used in this series and type throws before any
                        // row is inserted.
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, number))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, number));
                        }
                        break;
                    // Any other numbering type saves the voucher with an empty number.
                    default:
                        autoNumber = 0;
                        number = string.Empty;
                        break;
                }



                // Entry Parameters
                code = GetNextVoucherCode();
                // The first reference code; it is advanced once per item when the reference rows
                // are written, so items get consecutive codes.
                Int64 newRefCode = GetNextReferenceCode();
                // The voucher date is split into its time and date parts, used for creation time
                // and for the date columns of each row.
                DateTime time = GetTimePart(voucherToSync.Date);
                DateTime date = GetDatePart(voucherToSync.Date);
                // Used only for the narration row's date column.
                DateTime minDate = GetMinDate();

                // Stored back on the voucher because the item loop reads it to choose how tax
                // columns are filled.
                voucherToSync.TaxationType = MapSaleTaxationType(voucherToSync);


                #region Create Voucher

                // Everything from here to the tracking row runs on this transaction, so all
                // voucher rows commit or fail together.
                tran = BeginTransaction();

                #region tran1

                // Header row for the voucher: one per voucher, keyed by the new code, carrying
                // number, series, party, godown, sale type, broker and amount.
                command = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoTran1(), tran);

                AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, autoNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.BrokerCode);
                // The same amount is written as both current and original voucher amount.
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@status", SqlDbType.SmallInt, (short)0);
                // The approval status is 2 only when the company option B136 and the series option
                // B10 are both on; otherwise 0.
                AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, companyConfiguration.B136 && saleOrderVoucherApprovalParam.B10 ? (short)2 : (short)0); //For approval required, 'approval pending'.. 0: Approved, 1: NotRequired, 2:Pending
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, time);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, date);
                // Stock updation uses the same date part as the creation date.
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, date);

                ExecuteQuery(command);

                #endregion

                #region tran1 other info

                //Insert into vch_other_info (vch_code, narration, [date]) values (@vchCode, @narration, @date)
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), tran);

                    AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, minDate);

                    ExecuteQuery(command);
                }
                // Needs both a non-blank signature and the company option B117; the file is named
                // by the voucher number, and this disk write is not covered by the SQL
                // transaction.
                if (String.IsNullOrWhiteSpace(voucherToSync.Signature) == false && companyConfiguration.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesConfigurationForStockingPoint.C23, number);
                }

                #endregion

                #region tran2

                // Each item adds an item row, a GST summary row for some versions, a reference
                // row, a description row and one row per item parameter.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    voucherItem = item;

                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoTran2(Company.Version), tran);

                    // B2 of the series approval setting picks the record type: off gives the
                    // approval item type, on the plain sale order item type.
                    if (!saleOrderVoucherApprovalParam.B2)
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)RecType.SaleOrderApprovalVoucherItem);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)RecType.SaleOrderVoucherItem);
                    }
                    AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherItem.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, voucherItem.SerialNo);
                    // Quantities and amount are written negated on the item row; a quantity of 5
                    // is stored as -5.
                    AddInParameter(command, "@value1", SqlDbType.Float, voucherItem.Quantity * -1);
                    AddInParameter(command, "@value2", SqlDbType.Float, voucherItem.AltQuantity * -1);
                    AddInParameter(command, "@value3", SqlDbType.Float, voucherItem.Amount * -1);
                    // The unit the item was entered in decides the quantity, prices, conversion
                    // factor and second unit; an unlisted unit type adds none of these parameters.
                    switch (voucherItem.UnitType)
                    {
                        case DSUnitType.Alt:
                            // Alternate unit: the negated alt quantity is used, and the price
                            // slots take the discount price when a discount is present, else the
                            // alt price.
                            AddInParameter(command, "@d1", SqlDbType.Float, voucherItem.AltQuantity * -1);
                            AddInParameter(command, "@d2", SqlDbType.Float, voucherItem.Discount == null ? voucherItem.AltPrice : voucherItem.Discount.AltPrice);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, voucherItem.AltPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, voucherItem.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, voucherItem.Discount == null ? voucherItem.AltPrice : voucherItem.Discount.AltPrice);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            // The factor is inverted for the alternate unit, so a factor of 12 is
                            // stored as about 0.0833; a factor of 0 is stored as 1 to avoid
                            // dividing by zero.
                            AddInParameter(command, "@d8", SqlDbType.Float, voucherItem.ConversionFactor == 0 ? 1 : 1 / voucherItem.ConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float, voucherItem.Discount == null ? 0 : voucherItem.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, voucherItem.Discount == null ? 0 : voucherItem.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, voucherItem.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, voucherItem.AltUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, voucherItem.Discount == null ? 0 : voucherItem.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, voucherItem.Discount == null ? string.Empty : voucherItem.Discount.Value);
                            break;
                        case DSUnitType.Main:
                            // Main unit: the factor is always 1 and both unit columns hold the
                            // main unit.
                            AddInParameter(command, "@d1", SqlDbType.Float, voucherItem.Quantity * -1);
                            AddInParameter(command, "@d2", SqlDbType.Float, voucherItem.Discount == null ? voucherItem.Price : voucherItem.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, voucherItem.Price);
                            AddInParameter(command, "@d5", SqlDbType.Float, voucherItem.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, voucherItem.Discount == null ? voucherItem.Price : voucherItem.Discount.Price);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            AddInParameter(command, "@d8", SqlDbType.Float, 1);
                            AddInParameter(command, "@d9", SqlDbType.Float, voucherItem.Discount == null ? 0 : voucherItem.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, voucherItem.Discount == null ? 0 : voucherItem.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, voucherItem.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, voucherItem.Unit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, voucherItem.Discount == null ? 0 : voucherItem.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, voucherItem.Discount == null ? string.Empty : voucherItem.Discount.Value);
                            break;
                        case DSUnitType.Packaging:
                            // Packaging unit: the packaging quantity and price are used, with the
                            // discount price when a discount is present.
                            AddInParameter(command, "@d1", SqlDbType.Float, voucherItem.PkgQuantity * -1);
                            AddInParameter(command, "@d2", SqlDbType.Float, voucherItem.Discount == null ? voucherItem.PkgPrice : voucherItem.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, voucherItem.PkgPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, voucherItem.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, voucherItem.Discount == null ? voucherItem.PkgPrice : voucherItem.Discount.Price);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            // The packaging factor is stored as given, not inverted, and 0 becomes
                            // 1.
                            AddInParameter(command, "@d8", SqlDbType.Float, voucherItem.PkgConversionFactor == 0 ? 1 : voucherItem.PkgConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float, voucherItem.Discount == null ? 0 : voucherItem.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, voucherItem.Discount == null ? 0 : voucherItem.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, voucherItem.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, voucherItem.PkgUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, voucherItem.Discount == null ? 0 : voucherItem.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, voucherItem.Discount == null ? string.Empty : voucherItem.Discount.Value);
                            break;
                    }

                    // Item-wise tax within the state: d11 holds the total of CGST, SGST and IGST,
                    // d12 and d14 the CGST rate and amount, d33 and d34 the SGST rate and amount.
                    // For 9 percent CGST and SGST on 100, d11 is 18.
                    if ((voucherToSync.RegionType == DSRegionType.Intra_State) && voucherToSync.TaxationType == DSTaxationType.ItemWise)//only for chhattisgarh
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float, voucherItem.Tax.CgstAmount + voucherItem.Tax.SgstAmount + voucherItem.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, voucherItem.Tax.CgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, voucherItem.Tax.CgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, voucherItem.Tax.SgstRate);
                        AddInParameter(command, "@d34", SqlDbType.Float, voucherItem.Tax.SgstAmount);
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // Item-wise tax across states puts IGST in d11, d12 and d14 and zero in
                        // the SGST slots.
                        AddInParameter(command, "@d11", SqlDbType.Float, voucherItem.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, voucherItem.Tax.IgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, voucherItem.Tax.IgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }
                    else
                    {
                        // Any other region or taxation type sends zeros, so the parameters exist
                        // in every case.
                        AddInParameter(command, "@d11", SqlDbType.Float, 0);
                        AddInParameter(command, "@d12", SqlDbType.Float, 0);
                        AddInParameter(command, "@d14", SqlDbType.Float, 0);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }

                    AddInParameter(command, "@d18", SqlDbType.Float, voucherItem.MRPPrice);

                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, date);

                    // Item row is written before the summary, reference and description rows of
                    // the same item.
                    ExecuteQuery(command);

                    // The GST summary row is only written for company versions 17 to 21; the
                    // version is compared as exact text.
                    if (Company.Version == "17" || Company.Version == "18" || Company.Version == "19" || Company.Version == "20" || Company.Version == "21")
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoVchGSTSumItemWise(), tran);

                        AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, voucherItem.Code);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, voucherItem.SerialNo);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", SqlDbType.Int, voucherItem.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", SqlDbType.Int, voucherToSync.SaleTypeCode);
                        AddInParameter(command, "@hsnCode", SqlDbType.VarChar, voucherItem.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", SqlDbType.VarChar, voucherItem.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        // The billing-side state values are filled from the party's state values.
                        AddInParameter(command, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", SqlDbType.Float, voucherItem.Amount);
                        // When RegionType converts to 0, the CGST and SGST values fill the two
                        // rate and amount slots; otherwise IGST goes in the first slot and 0 in
                        // the second. A null Tax gives 0 in all four.
                        AddInParameter(command, "@taxRate", SqlDbType.Float, voucherItem.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? voucherItem.Tax.CgstRate : voucherItem.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", SqlDbType.Float, voucherItem.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? voucherItem.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", SqlDbType.Float, voucherItem.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? voucherItem.Tax.CgstAmount : voucherItem.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", SqlDbType.Float, voucherItem.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? voucherItem.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", SqlDbType.Float, voucherItem.Amount);
                        // Quantities here are positive, unlike the negated values on the item row.
                        AddInParameter(command, "@itemMainQty", SqlDbType.Float, voucherItem.Quantity);
                        AddInParameter(command, "@itemAltQty", SqlDbType.Float, voucherItem.AltQuantity);

                        /* An extra value given during sale entry (such as catalog, local or timber) 
                           that can be used to tell the kind of sale apart */

                        if(!string.IsNullOrWhiteSpace(voucherItem.VchType)&&(!string.IsNullOrWhiteSpace(voucherItem.NoteNo)))
                        {
                            /* converting it into sum of Utf-8 bytes*/
                            int product=0;

                            // Adds up the UTF-8 bytes of VchType followed by NoteNo, modulo 256. For example,
                            // "AB" and "1" give 65 + 66 + 49 = 180. When either value is blank, 0
                            // is sent instead.
                            byte[] valueInByte =Encoding.UTF8.GetBytes(string.Concat(voucherItem.VchType,voucherItem.NoteNo));

                            foreach (byte bt in valueInByte)
                            {
                                // The byte cast keeps the running total in 0 to 255 so it always
                                // fits the TinyInt parameter; 200 plus 100 becomes 44.
                                product = (byte)(product + bt);
                            }

                            AddInParameter(command, "@notUsed", SqlDbType.TinyInt,product );
                        }
                        else
                        {
                            AddInParameter(command, "@notUsed", SqlDbType.TinyInt,0 );
                        }

                        ExecuteQuery(command);
                    }

                    #endregion

                    #region tran3

                    // Reference row for the item, linking the item and party to this voucher with
                    // positive quantity and prices.
                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoTran3(), tran);

                    // The post-increment sends the current code and moves it on, so the first item
                    // gets the code from GetNextReferenceCode and the next one that code plus one.
                    AddInParameter(command, "@refCode", SqlDbType.Int, newRefCode++);
                    AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)RecType.ReferenceItem);
                    AddInParameter(command, "@method", SqlDbType.SmallInt, (short)RecType.AccountsVoucherItem);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherItem.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                    // Every reference row uses serial 1; the item's own serial goes in itemSrNo.
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@date", SqlDbType.DateTime, date);
                    AddInParameter(command, "@dueDate", SqlDbType.DateTime, date);
                    // The reference number is built from the voucher number and the item serial
                    // number.
                    AddInParameter(command, "@No", SqlDbType.VarChar, BusyUtility.GetReferenceNumber(number, voucherItem.SerialNo));
                    AddInParameter(command, "@status", SqlDbType.SmallInt, (short)1);
                    AddInParameter(command, "@type", SqlDbType.SmallInt, (short)1);
                    AddInParameter(command, "@value1", SqlDbType.Float, voucherItem.Quantity);
                    AddInParameter(command, "@value2", SqlDbType.Float, voucherItem.AltQuantity);
                    AddInParameter(command, "@value3", SqlDbType.Float, voucherItem.Price);
                    AddInParameter(command, "@balance1", SqlDbType.Float, voucherItem.AltPrice);
                    AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, voucherItem.SerialNo);
                    AddInParameter(command, "@mfgDate", SqlDbType.DateTime, date);
                    // Carries the godown code, after any stocking-point remapping.
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@newRefAmount", SqlDbType.Float, voucherItem.Amount); // adding wrong amount, busy rectify it
                    ExecuteQuery(command);

                    #endregion

                    #region tranadv5

                    // One description row per item; null descriptions are stored as empty text.
                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoItemDesc(), tran);

                    AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                    AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, voucherItem.SerialNo);
                    AddInParameter(command, "@desc1", SqlDbType.VarChar, voucherItem.Description1 ?? string.Empty);
                    AddInParameter(command, "@desc2", SqlDbType.VarChar, voucherItem.Description2 ?? string.Empty);
                    AddInParameter(command, "@desc3", SqlDbType.VarChar, voucherItem.Description3 ?? string.Empty);
                    ExecuteQuery(command);

                    #endregion

                    #region trans7

                    // Each parameter row repeats the voucher and item keys and stores negated
                    // quantities and amount.
                    foreach (EDSItemParameter parameter in voucherItem.Parameters)
                    {
                            command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), tran);

                            AddInParameter(command, "@date", SqlDbType.DateTime, date);
                            AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                            AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                            AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                            AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)RecType.SaleOrderVoucherItemParameter);
                            AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, voucherItem.SerialNo);
                            AddInParameter(command, "@itemCode", SqlDbType.Int, voucherItem.Code);
                            AddInParameter(command, "@serialNo", SqlDbType.SmallInt, parameter.SerialNo);
                            AddInParameter(command, "@p1Value", SqlDbType.VarChar, parameter.P1Value ?? string.Empty);
                            AddInParameter(command, "@p2Value", SqlDbType.VarChar, parameter.P2Value ?? string.Empty);
                            AddInParameter(command, "@p3Value", SqlDbType.VarChar, parameter.P3Value ?? string.Empty);
                            AddInParameter(command, "@p1Alias", SqlDbType.VarChar, parameter.P1Alias ?? string.Empty);
                            AddInParameter(command, "@p2Alias", SqlDbType.VarChar, parameter.P2Alias ?? string.Empty);
                            AddInParameter(command, "@p3Alias", SqlDbType.VarChar, parameter.P3Alias ?? string.Empty);
                            AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                            AddInParameter(command, "@quantity", SqlDbType.Float, parameter.Quantity * -1);
                            AddInParameter(command, "@altQuantity", SqlDbType.Float, parameter.AltQuantity * -1);
                            AddInParameter(command, "@price", SqlDbType.Float, parameter.Price);
                            AddInParameter(command, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                            AddInParameter(command, "@amount", SqlDbType.Float, parameter.Amount * -1);

                            // Versions 16 to 21 take three extra columns, the negated amount and
                            // both prices; other versions get only the conversion factor.
                            if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18" || Company.Version == "19" || Company.Version == "20" || Company.Version == "21")
                            {
                                // A parameter conversion factor of 0 is stored as 1 in both
                                // branches.
                                AddInParameter(command, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                                AddInParameter(command, "@d7", SqlDbType.Float, parameter.Amount * -1);
                                AddInParameter(command, "@d8", SqlDbType.Float, parameter.Price);
                                AddInParameter(command, "@d9", SqlDbType.Float, parameter.AltPrice);
                            }
                            else
                            {
                                AddInParameter(command, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                            }
                            ExecuteQuery(command);
                    }

                    #endregion
                }

                // Bill Sundry
                #region Bill Sundry
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    // Bill sundries are added only when the voucher carries a non-empty list.
                    foreach (EDSVoucherTax billSundry in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleBillSundryIntoTran2(), tran);

                        // The record type follows the same B2 rule as the item rows.
                        if (!saleOrderVoucherApprovalParam.B2)
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)RecType.SaleOrderApprovalVoucherTax);//10 is for Accounts
                        }
                        else
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)RecType.SaleOrderVoucherTax); //3 is for Accounts
                        }


                        AddInParameter(command, "@vchCode", SqlDbType.Int, code);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, number);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, billSundry.Code);
                        AddInParameter(command, "@cm1", SqlDbType.Int, billSundry.SaleAccountCode);
                        AddInParameter(command, "@cm2", SqlDbType.Int, billSundry.PartyAccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, billSundry.SerialNo);
                        // A null rate gives 0 in both value1 and value2; with a rate of 5 and a
                        // sale amount of 1000, value1 is 5, value2 1000 and value3 the sundry's
                        // own amount.
                        AddInParameter(command, "@value1", SqlDbType.Float, billSundry.Rate ?? 0);//value1 used for rate
                        AddInParameter(command, "@value2", SqlDbType.Float, billSundry.Rate == null ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", SqlDbType.Float, billSundry.Amount);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, date);
                        ExecuteQuery(command);

                    }
                }

                #endregion

                #region tran below which check list and approval entry password

                // A check-list entry marked as approval requested is added only when the company
                // option B47 is on.
                if (companyConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), tran);
                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, (short)CheckListObjectType.Voucher);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, (short)CheckListActionType.ApprovalRequested);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, code);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    // Uses the current clock, not the voucher's time part.
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    // Totals over all items; the list is known to be non-empty from the earlier
                    // check.
                    AddInParameter(command, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(command);
                }
                #endregion

                #region t_peddle - table for identifying SFA transaction

                // This row ties UID, MID and user to the new voucher code; it is what the retry
                // guard at the start finds on a later call, and it commits together with the
                // voucher.
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), tran);

                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, code);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);

                ExecuteQuery(command);

                #endregion

                #endregion

                // The voucher object is updated only after every insert has run, so a failed save
                // leaves its code and number unchanged.
                voucherToSync.Code = code;
                // Replaces any number the caller sent with the number actually stored, which
                // matters for automatic numbering.
                voucherToSync.Number = number;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                // The false argument is passed straight to the name lookup for the voucher type.
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // Last statement of the try, so it is reached only when no insert or lookup threw.
                success = true;
            }
            finally
            {
                // Runs on success, on exception and on the early return for an existing voucher,
                // dropping whichever command was assigned last.
                DropCommand(command);
                // On the early-return and validation-failure paths tran is still null; after the
                // inserts it receives the success flag.
                EndTransaction(tran, success);
            }
            // Notices are sent only when a configuration is passed in, and only after the
            // voucher has been committed.
            if (success && notificationConfiguration != null)
            {
                // Runs outside the try and finally, so an exception raised while sending reaches
                // the caller even though the voucher has already been saved.
                SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }

        }
        #endregion



    }

}
