/*
 * Saves one sale order from a sync client into the accounting database for the voucher's financial
 * year. It picks and upgrades the yearly database first. If the same client voucher was already
 * stored, it returns the stored code and stops. Otherwise it validates the voucher against the
 * company's masters and configuration flags, reserves codes and settles the voucher number outside
 * the transaction, then writes the header, optional narration, per-item rows, voucher tax rows, an
 * optional checklist row and a tracking row inside one transaction. On success it copies the
 * generated identifiers back onto the caller's voucher and, only after that, may send a notice.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Tally;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Fills in the passed voucher rather than returning a value. On success Code, Number,
        /// CurrencyName and TypeName are set. SaleTypeCode and GodownCode may also be overwritten
        /// by the configuration defaults below. Any failed check throws a plain Exception whose
        /// message starts with the company code.
        /// </summary>
        public void SaveSaleOrderVoucher(EDSSaleOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These three are declared outside the try so the finally block can reach them. The
            // committed flag starts false, so every exit that skips the assignment near the end
            // ends the transaction with false.
            SqlTransaction transaction = null;
            bool committed = false;
            SqlCommand cmd = null;
            try
            {
                // The year is read from the currently configured connection. The voucher date is
                // then checked against that year's start date before any connection change or
                // write happens.
                short year = GetFinancialYear();
                DateTime startDate = GetFinancialYearStartDate(year);
                if (!BusyUtility.ValidateFinancialYear(startDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                // From here on every lookup and insert runs against the database for that year.
                // This includes the duplicate check below, so the switch must come before it.
                SetConnectionString(GetDatabase(year));
                // Runs on the switched database before any lookup or insert against it.
                UpgradeDatabase();
                long vchCode;
                // A repeat sync is recognised by type, UID, MID and username. If the tracking
                // entry exists and the voucher it points to still exists, only Code is set and the
                // method returns. No transaction is started, no notice is sent, and Number and the
                // other outputs are left as received. If the tracking entry exists but the voucher
                // does not, the flow continues and writes a new voucher and a new tracking row.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    vchCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, vchCode))
                    {
                        voucherToSync.Code = vchCode;
                        return;
                    }
                }
                // This single configuration read supplies every flag used later: B22 for the
                // enabled check, B9 and B78 for the sale type and godown, B117 for the signature,
                // B47 for the checklist row, and C1 for the currency name.
                BusyConfiguration busyConfiguration = GetCompanyConfiguration((short)ConfigOption.SalesOptionPart1);
                {
                    //Validate
                    if (!busyConfiguration.B22)
                        throw new Exception(string.Format("{0}: Order processing is not enabled.", Company.Code));
                    // Checks run in a fixed order and the first missing master throws. All of them
                    // happen before BeginTransaction, so a rejected voucher leaves no rows behind.
                    if (!IsMasterExist((byte)BusyVoucherType.SM, voucherToSync.SeriesCode))
                        throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                    if (!IsMasterExist((byte)BusyVoucherType.PM, voucherToSync.PartyCode))
                        throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                    // The sale type code is checked only when B9 is set. Otherwise it is replaced
                    // with 0 further down.
                    if (busyConfiguration.B9 && !IsMasterExist((byte)BusyVoucherType.ST, voucherToSync.SaleTypeCode))
                        throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));
                    // The godown code is checked only when B78 is set. Otherwise it is replaced
                    // with 201 further down.
                    if (busyConfiguration.B78 && !IsMasterExist((byte)BusyVoucherType.GM, voucherToSync.GodownCode))
                        throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                    // Rejecting a null or empty list here lets the loops and the Items.Sum calls
                    // later assume at least one item.
                    if ((voucherToSync.Items == null) || (voucherToSync.Items.Count < 1))
                        throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                    foreach (EDSItem item in voucherToSync.Items)
                    {
                        // Each item's Code and Unit are checked. AltUnit, which the alternate-unit
                        // branch writes, is not looked up.
                        if (!IsMasterExist((byte)BusyVoucherType.IM, item.Code))
                            throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));
                        if (!IsMasterExist((byte)BusyVoucherType.UM, item.Unit))
                            throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                    }
                }
                // Because the overwrites go onto the voucher object, the header, item rows and GST
                // summary all use the same value, and the caller sees the changed codes
                // afterwards.
                if (!busyConfiguration.B9)
                    voucherToSync.SaleTypeCode = 0;
                if (!busyConfiguration.B78)
                    voucherToSync.GodownCode = 201;
                // Two configurations are read for the same series. The first is used only to
                // supply C23 to the signature save. The second drives numbering through I1 and I2.
                BusyConfiguration tranSeriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (short)ConfigOption.SaleOrderSeries);
                BusyConfiguration seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (short)ConfigOption.AutoVoucherNumber);
                // Both codes are fetched before the transaction opens. nextVoucherCode is shared
                // by every row of this voucher, and nextRefCode is advanced once per item.
                long nextVoucherCode = GetNextVoucherCode();
                long nextRefCode = GetNextReferenceCode();
                int autoVchNo = 0;
                string voucherNumber = string.Empty;
                //Series Type
                switch (seriesConfiguration.I1)
                {
                    // Series type 1 draws the next auto number for the series and date, using I2.
                    // That number is then formatted into the voucher number, and autoVchNo keeps
                    // the raw number for the header.
                    case 1:
                        autoVchNo = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesConfiguration, autoVchNo);
                        break;
                    // Series type 2 takes the caller's number as is and throws if that number
                    // already exists for this series and type. Any other I1 value leaves autoVchNo
                    // at 0 and the number as initialised.
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        break;
                }
                // The voucher's single DateTime is split. The time part feeds creationTime, and
                // the date part feeds creation, stock, reference and parameter dates. minDate is
                // used only for the narration row.
                DateTime time = GetTimePart(voucherToSync.Date);
                DateTime date = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();

                // The transaction opens only after all reads and validation, so everything from
                // here to the commit flag succeeds or fails as a unit at the SQL level.
                transaction = BeginTransaction();
                // Header row. The same Amount is written both as the current and as the original
                // amount.
                cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoTran1(), transaction);
                AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(cmd, "@autoVchNo", SqlDbType.Int, autoVchNo);
                AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(cmd, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(cmd, "@cm1", SqlDbType.Int, voucherToSync.SaleTypeCode);
                AddInParameter(cmd, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(cmd, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(cmd, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(cmd, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@creationTime", SqlDbType.DateTime, time);
                AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, date);
                AddInParameter(cmd, "@stockUpdationDate", SqlDbType.DateTime, date);
                ExecuteQuery(cmd);

                // A narration row is written only when the text is non-empty.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(cmd, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(cmd, "@date", SqlDbType.DateTime, minDate);
                    ExecuteQuery(cmd);
                }
                // The signature is saved only when it is non-blank and B117 is set. The save is
                // called with the series C23 value and the final voucher number, not with the
                // transaction or a command.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && busyConfiguration.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, tranSeriesConfiguration.C23, voucherNumber);
                }

                // Each item produces one main row, an optional GST summary row, one reference row,
                // one description row and one row per parameter. All of them are tied together by
                // nextVoucherCode and item.SerialNo.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    // The SQL text depends on Company.Version, so the parameter set below must
                    // match every version's query.
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoTran2(Company.Version), transaction);
                    AddInParameter(cmd, "@recType", SqlDbType.SmallInt, 4);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(cmd, "@masterCode1", SqlDbType.Int, item.Code);
                    AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    // The main row stores quantity, alternate quantity and amount negated; for
                    // example, Quantity 5 is written as -5. The reference row later stores the
                    // same values positive.
                    AddInParameter(cmd, "@value1", SqlDbType.Float, item.Quantity * -1);
                    AddInParameter(cmd, "@value2", SqlDbType.Float, item.AltQuantity * -1);
                    AddInParameter(cmd, "@value3", SqlDbType.Float, item.Amount * -1);
                    // With an alternate unit, prices come from the alternate fields, cm3 is the
                    // alternate unit, and d8 is the reciprocal of the conversion factor. For
                    // example, a factor of 4 gives 0.25, and a factor of 0 gives 1.00 so that no
                    // division by zero occurs. The else branch uses the main price, repeats Unit
                    // in cm3 and writes d8 as 1.
                    if (item.IsAltUnitUsed)
                    {
                        AddInParameter(cmd, "@d1", SqlDbType.Float, item.AltQuantity * -1);
                        // When no discount is attached, d2 and d6 fall back to the undiscounted
                        // price, and d9, d10, cm7 and c1 become zero or empty.
                        AddInParameter(cmd, "@d2", SqlDbType.Float, (item.Discount == null ? item.AltPrice : item.Discount.AltPrice));
                        AddInParameter(cmd, "@d3", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d4", SqlDbType.Float, item.AltPrice);
                        AddInParameter(cmd, "@d5", SqlDbType.Float, item.AmountWithTax);
                        AddInParameter(cmd, "@d6", SqlDbType.Float, (item.Discount == null ? item.AltPrice : item.Discount.AltPrice));
                        AddInParameter(cmd, "@d7", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d8", SqlDbType.Float, item.ConversionFactor == 0.00 ? 1.00 : 1.00 / item.ConversionFactor);
                        AddInParameter(cmd, "@d9", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.Discount));
                        AddInParameter(cmd, "@d10", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.DiffPrice));
                        AddInParameter(cmd, "@cm2", SqlDbType.Int, item.Unit);
                        AddInParameter(cmd, "@cm3", SqlDbType.Int, item.AltUnit);
                        AddInParameter(cmd, "@cm7", SqlDbType.Int, (item.Discount == null ? 0 : item.Discount.Code));
                        AddInParameter(cmd, "@c1", SqlDbType.VarChar, (item.Discount == null ? string.Empty : item.Discount.Value));
                    }
                    else
                    {
                        AddInParameter(cmd, "@d1", SqlDbType.Float, item.Quantity * -1);
                        AddInParameter(cmd, "@d2", SqlDbType.Float, (item.Discount == null ? item.Price : item.Discount.Price));
                        AddInParameter(cmd, "@d3", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d4", SqlDbType.Float, item.Price);
                        AddInParameter(cmd, "@d5", SqlDbType.Float, item.AmountWithTax);
                        AddInParameter(cmd, "@d6", SqlDbType.Float, (item.Discount == null ? item.Price : item.Discount.Price));
                        AddInParameter(cmd, "@d7", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d8", SqlDbType.Float, 1);
                        AddInParameter(cmd, "@d9", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.Discount));
                        AddInParameter(cmd, "@d10", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.DiffPrice));
                        AddInParameter(cmd, "@cm2", SqlDbType.Int, item.Unit);
                        AddInParameter(cmd, "@cm3", SqlDbType.Int, item.Unit);
                        AddInParameter(cmd, "@cm7", SqlDbType.Int, (item.Discount == null ? 0 : item.Discount.Code));
                        AddInParameter(cmd, "@c1", SqlDbType.VarChar, (item.Discount == null ? string.Empty : item.Discount.Value));
                    }
                    // For an intra-state voucher taxed item-wise, d11 holds the total GST, d12 and
                    // d14 hold the CGST rate and amount, and d33 and d34 hold the SGST rate and
                    // amount.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) //Intra-State 
                    {
                        // item.Tax is dereferenced only in the two item-wise branches. The GST
                        // summary row below reads it whenever the version is "17", and writes
                        // zeros when it is null.
                        AddInParameter(cmd, "@d11", SqlDbType.Float, item.Tax.TotalGstAmount);
                        AddInParameter(cmd, "@d12", SqlDbType.Float, item.Tax.CgstRate);
                        AddInParameter(cmd, "@d14", SqlDbType.Float, item.Tax.CgstAmount);
                        AddInParameter(cmd, "@d33", SqlDbType.Float, item.Tax.SgstRate);
                        AddInParameter(cmd, "@d34", SqlDbType.Float, item.Tax.SgstAmount);
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) //Inter-State                    
                    {
                        // For an inter-state voucher taxed item-wise, the IGST amount goes into
                        // both d11 and d14, the IGST rate into d12, and the SGST columns are
                        // written as zero.
                        AddInParameter(cmd, "@d11", SqlDbType.Float, item.Tax.IgstAmount);
                        AddInParameter(cmd, "@d12", SqlDbType.Float, item.Tax.IgstRate);
                        AddInParameter(cmd, "@d14", SqlDbType.Float, item.Tax.IgstAmount);
                        AddInParameter(cmd, "@d33", SqlDbType.Float, 0.00);
                        AddInParameter(cmd, "@d34", SqlDbType.Float, 0.00);
                    }
                    else
                    {
                        // Any other combination, including a taxation type that is not item-wise,
                        // writes zeros to all five tax columns.
                        AddInParameter(cmd, "@d11", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d12", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d14", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d33", SqlDbType.Float, 0);
                        AddInParameter(cmd, "@d34", SqlDbType.Float, 0);
                    }
                    AddInParameter(cmd, "@d18", SqlDbType.Float, item.MRPPrice);
                    AddInParameter(cmd, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(cmd, "@cm4", SqlDbType.Int, voucherToSync.SaleTypeCode);
                    AddInParameter(cmd, "@cfMode", SqlDbType.SmallInt, 1);
                    AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, date);
                    ExecuteQuery(cmd);
                    // The summary row is written only when the version string equals "17" exactly.
                    if (Company.Version == "17")
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(cmd, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(cmd, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(cmd, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(cmd, "@taxCatCode", SqlDbType.Int, item.TaxCategoryCode);
                        AddInParameter(cmd, "@stptCode", SqlDbType.Int, voucherToSync.SaleTypeCode);
                        AddInParameter(cmd, "@hsnCode", SqlDbType.VarChar, item.HsnCode ?? string.Empty);
                        AddInParameter(cmd, "@seNo", SqlDbType.VarChar, item.SeNo ?? string.Empty);
                        AddInParameter(cmd, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(cmd, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        // The bd state fields receive the party state values.
                        AddInParameter(cmd, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(cmd, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        AddInParameter(cmd, "@taxableAmt", SqlDbType.Float, item.Amount);
                        // Intra-state vouchers fill the first pair with CGST and the second with
                        // SGST; every other region fills the first with IGST and the second with
                        // 0. For example, intra CGST 9 and SGST 9 give taxRate 9 and taxRate1 9,
                        // while inter IGST 18 gives 18 and 0. A null Tax gives all zeros.
                        AddInParameter(cmd, "@taxRate", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(cmd, "@taxRate1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0.00));
                        AddInParameter(cmd, "@taxAmt", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(cmd, "@taxAmt1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0.00));
                        AddInParameter(cmd, "@locType", SqlDbType.SmallInt, 0);
                        AddInParameter(cmd, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        AddInParameter(cmd, "@actualSaleAmt", SqlDbType.Float, item.Amount);
                        AddInParameter(cmd, "@itemMainQty", SqlDbType.Float, item.Quantity);
                        AddInParameter(cmd, "@itemAltQty", SqlDbType.Float, item.AltQuantity);
                        ExecuteQuery(cmd);
                    }
                    // A reference row is written per item with positive quantities, the item's
                    // price, the party as the second master, and the voucher date as both the date
                    // and the due date.
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoTran3(), transaction);
                    // Post-increment gives this item the current value and advances it for the
                    // next one. With three items starting at 500, the rows get 500, 501 and 502.
                    AddInParameter(cmd, "@refCode", SqlDbType.Int, nextRefCode++);
                    AddInParameter(cmd, "@recType", SqlDbType.SmallInt, 4);
                    AddInParameter(cmd, "@method", SqlDbType.SmallInt, 1);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(cmd, "@masterCode1", SqlDbType.Int, item.Code);
                    AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(cmd, "@refGrp", SqlDbType.Int, 0);
                    AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, 1);
                    AddInParameter(cmd, "@date", SqlDbType.DateTime, date);
                    AddInParameter(cmd, "@dueDate", SqlDbType.DateTime, date);
                    // The reference number is derived from the final voucher number and the item
                    // serial, so it depends on the numbering chosen above.
                    AddInParameter(cmd, "@No", SqlDbType.VarChar, BusyUtility.GetReferenceNumber(voucherNumber, item.SerialNo));
                    AddInParameter(cmd, "@status", SqlDbType.SmallInt, 1);
                    AddInParameter(cmd, "@type", SqlDbType.SmallInt, 1);
                    AddInParameter(cmd, "@value1", SqlDbType.Float, item.Quantity);
                    AddInParameter(cmd, "@value2", SqlDbType.Float, item.AltQuantity);
                    AddInParameter(cmd, "@value3", SqlDbType.Float, item.Price);
                    AddInParameter(cmd, "@balance1", SqlDbType.Float, item.AltPrice);
                    AddInParameter(cmd, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
                    AddInParameter(cmd, "@mfgDate", SqlDbType.DateTime, date);
                    AddInParameter(cmd, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(cmd, "@newRefAmount", SqlDbType.Float, item.Amount);
                    ExecuteQuery(cmd);

                    // One description row is written per item, with null descriptions stored as
                    // empty strings.
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleOrderIntoItemDesc(), transaction);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(cmd, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                    AddInParameter(cmd, "@desc1", SqlDbType.VarChar, item.Description1 ?? string.Empty);
                    AddInParameter(cmd, "@desc2", SqlDbType.VarChar, item.Description2 ?? string.Empty);
                    AddInParameter(cmd, "@desc3", SqlDbType.VarChar, item.Description3 ?? string.Empty);
                    ExecuteQuery(cmd);

                    // One parameter row is written per entry in item.Parameters, keyed by the
                    // voucher, the item serial and the parameter's own serial.
                    foreach (EDSItemParameter itemParameter in item.Parameters)
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(cmd, "@date", SqlDbType.DateTime, date);
                        AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(cmd, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(cmd, "@recType", SqlDbType.SmallInt, 2);
                        AddInParameter(cmd, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(cmd, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(cmd, "@serialNo", SqlDbType.SmallInt, itemParameter.SerialNo);
                        AddInParameter(cmd, "@p1Value", SqlDbType.VarChar, itemParameter.P1Value ?? string.Empty);
                        AddInParameter(cmd, "@p2Value", SqlDbType.VarChar, itemParameter.P2Value ?? string.Empty);
                        AddInParameter(cmd, "@p3Value", SqlDbType.VarChar, itemParameter.P3Value ?? string.Empty);
                        AddInParameter(cmd, "@p1Alias", SqlDbType.VarChar, itemParameter.P1Alias ?? string.Empty);
                        AddInParameter(cmd, "@p2Alias", SqlDbType.VarChar, itemParameter.P2Alias ?? string.Empty);
                        AddInParameter(cmd, "@p3Alias", SqlDbType.VarChar, itemParameter.P3Alias ?? string.Empty);
                        AddInParameter(cmd, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        // Quantity, alternate quantity and amount are negated like the main item
                        // row, while both prices are stored as given.
                        AddInParameter(cmd, "@quantity", SqlDbType.Float, itemParameter.Quantity * -1);
                        AddInParameter(cmd, "@altQuantity", SqlDbType.Float, itemParameter.AltQuantity * -1);
                        AddInParameter(cmd, "@price", SqlDbType.Float, itemParameter.Price);
                        AddInParameter(cmd, "@altPrice", SqlDbType.Float, itemParameter.AltPrice);
                        AddInParameter(cmd, "@amount", SqlDbType.Float, itemParameter.Amount * -1);
                        // Versions "16" and "17" take three extra columns that repeat the amount
                        // and both prices. Every version gets d6. Unlike d8 on the item row, d6 is
                        // the factor itself rather than its reciprocal, with 0 replaced by 1.00.
                        if (Company.Version == "16" || Company.Version == "17")
                        {
                            AddInParameter(cmd, "@d6", SqlDbType.Float, itemParameter.ConversionFactor == 0.00 ? 1.00 : itemParameter.ConversionFactor);
                            AddInParameter(cmd, "@d7", SqlDbType.Float, itemParameter.Amount * -1);
                            AddInParameter(cmd, "@d8", SqlDbType.Float, itemParameter.Price);
                            AddInParameter(cmd, "@d9", SqlDbType.Float, itemParameter.AltPrice);
                        }
                        else
                        {
                            AddInParameter(cmd, "@d6", SqlDbType.Float, itemParameter.ConversionFactor == 0.00 ? 1.00 : itemParameter.ConversionFactor);
                        }
                        ExecuteQuery(cmd);
                    }
                }

                // Voucher-level tax rows are optional. A null or empty list skips them.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                    foreach (EDSVoucherTax voucherTax in voucherToSync.VoucherTaxes)
                    {
                        cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleBillSundryIntoTran2(), transaction);
                        AddInParameter(cmd, "@recType", SqlDbType.SmallInt, 3);
                        AddInParameter(cmd, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(cmd, "@masterCode1", SqlDbType.Int, voucherTax.Code);
                        AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, voucherTax.SerialNo);
                        // A null Rate writes 0 to both value1 and value2. A Rate of 18 with
                        // SaleAmount 1000 writes 18 and 1000. value3 always carries Amount.
                        AddInParameter(cmd, "@value1", SqlDbType.Float, voucherTax.Rate ?? 0.00);
                        AddInParameter(cmd, "@value2", SqlDbType.Float, voucherTax.Rate.HasValue ? voucherToSync.SaleAmount : 0.00);
                        AddInParameter(cmd, "@value3", SqlDbType.Float, voucherTax.Amount);
                        AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, date);
                        ExecuteQuery(cmd);
                    }

                // A checklist row is written only when B47 is set. It records the current clock
                // time rather than the voucher date.
                if (busyConfiguration.B47)
                {
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    AddInParameter(cmd, "@objectType", SqlDbType.SmallInt, (short)BillObject.SaleBill);
                    AddInParameter(cmd, "@actionType", SqlDbType.SmallInt, (short)BillAction.Add);
                    AddInParameter(cmd, "@vchCode", SqlDbType.BigInt, nextVoucherCode);
                    AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(cmd, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    // The totals are summed over all items. For example, quantities 2 and 3 give
                    // 5.
                    AddInParameter(cmd, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(cmd, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(cmd, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(cmd, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(cmd, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(cmd);
                }
                // The tracking row stores type, UID, MID and username with the new voucher code,
                // the same keys that the repeat-sync check at the start is given. It also stores
                // the caller's coordinates and location.
                cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(cmd, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(cmd, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(cmd, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(cmd, "@sId", SqlDbType.Int, nextVoucherCode);
                AddInParameter(cmd, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(cmd, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(cmd, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(cmd, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(cmd);

                // The outputs are written back only after every insert has returned, so a failure
                // part-way leaves them as received.
                voucherToSync.Code = nextVoucherCode;
                voucherToSync.Number = voucherNumber;
                // CurrencyName is taken from C1 of the sale options configuration. TypeName comes
                // from the voucher type.
                voucherToSync.CurrencyName = busyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // The flag is set only after every insert has returned.
                committed = true;
            }
            finally
            {
                // The finally block runs on success, on exceptions and on the early duplicate
                // return. Only the command last assigned to cmd is passed here. The transaction is
                // still null if the method left before BeginTransaction, and the flag tells
                // EndTransaction whether every insert finished.
                DropCommand(cmd);
                EndTransaction(transaction, committed);
            }
            // Notices are sent only when a configuration is passed in, and only after the
            // voucher has been committed.
            if (committed && notificationConfiguration != null)
                SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
        }
        
    }
}
