/*
 * Saves one sale voucher into the SQL Server database for its financial year, all inside one
 * transaction. The voucher date first picks the year and its database and is checked against that
 * year. A voucher already recorded under the same Type, UID, MID and Username is not saved again.
 * Every referenced master is then checked, and codes and a number are allocated. The header,
 * optional other info, per-item stock and tax rows, bill sundries, account entries, cost centres,
 * bill references, an optional checklist row and a mapping row are then written. The `commited`
 * flag is set only after the last write and is passed to `EndTransaction` in `finally`, and the
 * notification is sent only when it is true. The new code, number, currency name and type name are
 * written back into the caller's `voucherToSync`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Tally;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Sale Voucher
        /// <summary>
        /// Has no catch block, so every validation or database exception leaves `commited` false
        /// and propagates to the caller after `finally` has run. Besides writing rows, the method
        /// changes `voucherToSync`: it may overwrite SaleTypeCode and GodownCode, and it sets Code,
        /// Number, CurrencyName and TypeName.
        /// </summary>
        public void SaveSaleVoucher(EDSSaleVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These are declared outside the try so that `finally` can reach them. On the
            // early-return path no transaction has been started, so `oTransaction` is still null
            // when `EndTransaction` receives it.
            SqlTransaction oTransaction = null;
            // Becomes true only as the very last statement of the try. It both decides what
            // `EndTransaction` does with the transaction and gates the notification after
            // `finally`.
            var commited = false;
            // This single variable is reassigned by every `CreateCommand` below, and `finally`
            // passes only the last assigned command to `DropCommand`.
            SqlCommand command = null;
            try
            {
                // Validate
                short fy = GetFinancialYear();
                DateTime fs = GetFinancialYearStartDate(fy);
                DateTime fe = GetFinancialYearEndDate(fs);
                // The voucher date must fall in the financial year that starts at `fs`, and a date
                // outside it stops the save before any database is chosen. The computed end date
                // `fe` is not used again in this method.
                if (!BusyUtility.ValidateFinancialYear(fs, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                // `fm` is the voucher date's month position within the financial year. It is added
                // to the fixed offsets used for every folio update below, so all of them move
                // together with the month.
                int fm = BusyUtility.GetFinancialMonth(fs, voucherToSync.Date);
                // Switches this instance to the database for year `fy` and upgrades it. Every
                // later existence check, code allocation and insert therefore runs against that
                // year's database, so this step must come before them.
                SetConnectionString(GetDatabase(fy));
                UpgradeDatabase();

                // Stays 0 unless a matching record is found. If the record exists but the voucher
                // it points to is gone, the method falls through and saves the voucher again as a
                // new one.
                var voucherCode = 0L;
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, voucherCode))
                    {
                        // The voucher is already stored, so the caller gets the existing code back
                        // and nothing else is written. `commited` stays false here, so no
                        // notification is sent for a repeated submission.
                        voucherToSync.Code = voucherCode;
                        return;
                    }
                }

                // One configuration block supplies every company-level switch used in this method:
                // B9 (sale type check), B78 (godown check), B117 (signature image), B47 (checklist
                // row) and C1 (the currency name returned to the caller).
                var cConfig = GetCompanyConfiguration(5);
                // Master checks all run before the transaction begins, so an unknown code fails
                // fast. Each failure throws with the company code and the offending value in the
                // message.
                if (!IsMasterExist((byte)MasterTypes.Series, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                if (!IsMasterExist((byte)MasterTypes.Party, voucherToSync.PartyCode))
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                if (cConfig.B9 && !IsMasterExist((byte)MasterTypes.SaleType, voucherToSync.SaleTypeCode))
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));
                if (cConfig.B78 && !IsMasterExist((byte)MasterTypes.Godown, voucherToSync.GodownCode))
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                // An empty or null item list is rejected here. Without this check a voucher with a
                // header but no item rows could be written.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                // Every item's code and unit must exist as masters. The alternate unit is not
                // checked here, although it is written to `@cm3` when the alternate unit is used.
                foreach (var item in voucherToSync.Items)
                {
                    if (!IsMasterExist((byte)MasterTypes.Item, item.Code))
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));
                    if (!IsMasterExist((byte)MasterTypes.Unit, item.Unit))
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }
                // When these switches are off, the caller's values are replaced before anything is
                // written. Every later row carries 0 as the sale type and 201 as the godown, and
                // these replacements persist in the caller's object.
                if (!cConfig.B9) voucherToSync.SaleTypeCode = 0L;
                if (!cConfig.B78) voucherToSync.GodownCode = 201L;

                // Two series-level configuration blocks are read. `sConfig` only supplies C23 for
                // the signature image, and `nConfig` drives voucher numbering through I1 and I2.
                var sConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var nConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are fetched before the transaction begins. `tvcCode` keys every row
                // written for this voucher, and `tmrCode` is the first code handed out to new bill
                // references further down.
                var tvcCode = GetNextVoucherCode();
                var tmrCode = GetNextReferenceCode();

                // When `nConfig.I1` is neither 1 nor 2, neither case runs. The voucher is then
                // saved with an empty number and an auto number of 0.
                var autoVoucherNumber = 0;
                var voucherNumber = string.Empty;
                switch (nConfig.I1)
                {
                    case 1:
                        // Mode 1 generates the number: an auto number is taken for the series and
                        // date using `nConfig.I2`, then formatted by
                        // `BusyUtility.GetVoucherNumber` with the series settings.
                        autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, nConfig.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(nConfig, autoVoucherNumber);
                        break;
                    case 2:
                        // Mode 2 keeps the number the caller sent. It is rejected only if the same
                        // series and voucher type already hold that number.
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        break;
                }

                // The voucher date is split into a time part and a date part. The date part is
                // used as the creation date, the stock date and the key for daily totals in every
                // row below, while `poDate` comes from `GetMinDate` and is used only for the
                // other-info row.
                var poCreationTime = GetTimePart(voucherToSync.Date);
                var poCreationDate = GetDatePart(voucherToSync.Date);
                var poDate = GetMinDate();

                // Every write from here on is passed `oTransaction`. The validation reads and code
                // lookups above run without it.
                oTransaction = BeginTransaction();

                // The header row stores the same voucher amount in both `@vchAmtBaseCur` and
                // `@orgVchAmtBaseCur`, with fixed stamp 1 and status 0. The creation date also
                // serves as the stock update date.
                command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran1(), oTransaction);
                AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, autoVoucherNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm6", SqlDbType.Int, voucherToSync.SaleAccountCode);
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", SqlDbType.Float, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, poCreationTime);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, poCreationDate);
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, poCreationDate);
                ExecuteQuery(command);

                // The other-info row is written only when a narration is present. A voucher with
                // GrNo, Transport, Station or VechileNo but no narration stores none of those
                // fields.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), oTransaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(command, "@station", SqlDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, poDate);
                    ExecuteQuery(command);
                }

                // The image is written only when a non-blank signature is supplied and company
                // switch B117 is on. It is handed the series setting C23 and the final voucher
                // number, so it must run after numbering.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && cConfig.B117)
                    SaveImageToDisk(voucherToSync.Signature, sConfig.C23, voucherNumber);

                // Each item goes through the same sequence: folio totals, the daily stock total,
                // the item row, an extra GST row when the version is "17", and one row per item
                // parameter.
                foreach (var tItem in voucherToSync.Items)
                {
                    var items = (List<long>)null;
                    // The item's parent group list plus the item's own code forms the set of
                    // masters whose folio totals change. For example, parents [5, 9] and item 42
                    // give [5, 9, 42].
                    items = GetParentGrouplist(tItem.Code, 0, oTransaction);
                    items.Add(tItem.Code);
                    // Three folio updates are made per item, each at a fixed offset plus the
                    // financial month. With fm = 3 they land at 13 and 37 with the quantity and at
                    // 61 with the amount.
                    AddSaleIntoFolio1(oTransaction, 10 + fm, tItem.Quantity, items);
                    AddSaleIntoFolio1(oTransaction, 34 + fm, tItem.Quantity, items);
                    AddSaleIntoFolio1(oTransaction, 58 + fm, tItem.Amount, items);

                    // This unit type is used only when reading closing stock for a new daily row.
                    // The quantities written for the daily total are always `tItem.Quantity`.
                    var tUnitType = tItem.IsAltUnitUsed ? (byte)DSUnitType.AlternateUnit : (byte)DSUnitType.MainUnit;
                    // The daily total is keyed by item, godown and creation date. An existing row
                    // is adjusted by the negated quantity, and a missing one is created from the
                    // current closing stock.
                    if (CheckInventoryEnteryExistInDailySum(tItem.Code, voucherToSync.GodownCode, poCreationDate, oTransaction))
                    {
                        // The negated quantity goes into the query text as well as into `@d1` and
                        // `@d2`, so both the statement and its parameters reflect the stock going
                        // out.
                        command = CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum((-1) * tItem.Quantity), oTransaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tItem.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", SqlDbType.Date, poCreationDate);
                        AddInParameter(command, "@quantity1", SqlDbType.Float, tItem.Quantity);
                        AddInParameter(command, "@quantity2", SqlDbType.Float, tItem.Quantity);
                        AddInParameter(command, "@amount", SqlDbType.Float, tItem.Amount);
                        AddInParameter(command, "@d1", SqlDbType.Float, ((-1) * tItem.Quantity));
                        AddInParameter(command, "@d2", SqlDbType.Float, ((-1) * tItem.Quantity));
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // A new daily row needs its starting figure. It is the closing stock less
                        // this sale: closing 50 and quantity 5 give 45, which is stored in both
                        // `@d1` and `@d2`.
                        double iClosingStock = GetItemClosingStock(command, oTransaction, voucherToSync.GodownCode, tItem.Code, poCreationDate, (DSUnitType)tUnitType);
                        var iOpeningStock = iClosingStock + (-1) * tItem.Quantity;
                        command = CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum((-1) * tItem.Quantity), oTransaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tItem.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", SqlDbType.Int, (byte)MasterTypes.Item);
                        AddInParameter(command, "@date", SqlDbType.Date, poCreationDate);
                        AddInParameter(command, "@quantity1", SqlDbType.Float, tItem.Quantity);
                        AddInParameter(command, "@quantity2", SqlDbType.Float, tItem.Quantity);
                        AddInParameter(command, "@amount", SqlDbType.Float, tItem.Amount);
                        AddInParameter(command, "@d1", SqlDbType.Float, iOpeningStock);
                        AddInParameter(command, "@d2", SqlDbType.Float, iOpeningStock);
                        ExecuteQuery(command);
                    }

                    // The item row has record type 2. Quantity, alternate quantity and amount are
                    // stored negated, the sign a sale uses throughout this method, so quantity 5
                    // is stored as -5.
                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleVoucherIntoTran2(Company.Version), oTransaction);
                    AddInParameter(command, "@recType", SqlDbType.SmallInt, 2);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, tItem.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, tItem.SerialNo);
                    AddInParameter(command, "@value1", SqlDbType.Float, tItem.Quantity * (-1));
                    AddInParameter(command, "@value2", SqlDbType.Float, tItem.AltQuantity * (-1));
                    AddInParameter(command, "@value3", SqlDbType.Float, tItem.Amount * (-1));

                    // Both branches fill the same parameter set. When a Discount is present, `@d2`
                    // and `@d6` take its price instead of the list price, and `@d9`, `@d10`,
                    // `@cm7` and `@c1` take its values; otherwise those four get 0 or an empty
                    // string.
                    if (tItem.IsAltUnitUsed)
                    {
                        AddInParameter(command, "@d1", SqlDbType.Float, tItem.AltQuantity * (-1));
                        AddInParameter(command, "@d2", SqlDbType.Float, tItem.Discount == null ? tItem.AltPrice : tItem.Discount.AltPrice);
                        AddInParameter(command, "@d3", SqlDbType.Float, 0);
                        AddInParameter(command, "@d4", SqlDbType.Float, tItem.AltPrice);
                        AddInParameter(command, "@d5", SqlDbType.Float, tItem.AmountWithTax);
                        AddInParameter(command, "@d6", SqlDbType.Float, tItem.Discount == null ? tItem.AltPrice : tItem.Discount.AltPrice);
                        AddInParameter(command, "@d7", SqlDbType.Float, 0);
                        // This stores the reciprocal of the conversion factor. A factor of 12
                        // gives 1/12 ≈ 0.0833, and a factor of 0 is treated as 1 so there is no
                        // division by zero.
                        AddInParameter(command, "@d8", SqlDbType.Float, tItem.ConversionFactor == 0 ? 1 : 1 / tItem.ConversionFactor);
                        AddInParameter(command, "@d9", SqlDbType.Float, tItem.Discount == null ? 0 : tItem.Discount.Discount);
                        AddInParameter(command, "@d10", SqlDbType.Float, tItem.Discount == null ? 0 : tItem.Discount.DiffPrice);
                        AddInParameter(command, "@cm2", SqlDbType.Int, tItem.Unit);
                        AddInParameter(command, "@cm3", SqlDbType.Int, tItem.AltUnit);
                        AddInParameter(command, "@cm7", SqlDbType.Int, tItem.Discount == null ? 0 : tItem.Discount.Code);
                        AddInParameter(command, "@c1", SqlDbType.VarChar, tItem.Discount == null ? string.Empty : tItem.Discount.Value);
                    }
                    else
                    {
                        AddInParameter(command, "@d1", SqlDbType.Float, tItem.Quantity * (-1));
                        AddInParameter(command, "@d2", SqlDbType.Float, tItem.Discount == null ? tItem.Price : tItem.Discount.Price);
                        AddInParameter(command, "@d3", SqlDbType.Float, 0);
                        AddInParameter(command, "@d4", SqlDbType.Float, tItem.Price);
                        AddInParameter(command, "@d5", SqlDbType.Float, tItem.AmountWithTax);
                        AddInParameter(command, "@d6", SqlDbType.Float, tItem.Discount == null ? tItem.Price : tItem.Discount.Price);
                        AddInParameter(command, "@d7", SqlDbType.Float, 0);
                        // With the main unit no conversion applies, so the factor is fixed at 1
                        // and `@cm3` repeats the main unit.
                        AddInParameter(command, "@d8", SqlDbType.Float, 1);
                        AddInParameter(command, "@d9", SqlDbType.Float, tItem.Discount == null ? 0 : tItem.Discount.Discount);
                        AddInParameter(command, "@d10", SqlDbType.Float, tItem.Discount == null ? 0 : tItem.Discount.DiffPrice);
                        AddInParameter(command, "@cm2", SqlDbType.Int, tItem.Unit);
                        AddInParameter(command, "@cm3", SqlDbType.Int, tItem.Unit);
                        AddInParameter(command, "@cm7", SqlDbType.Int, tItem.Discount == null ? 0 : tItem.Discount.Code);
                        AddInParameter(command, "@c1", SqlDbType.VarChar, tItem.Discount == null ? string.Empty : tItem.Discount.Value);
                    }
                    // Tax columns are filled only for item-wise taxation. The HaryanaLocal region
                    // splits tax into CGST and SGST, Inter_State puts IGST into both `@d11` and
                    // `@d14`, and every other combination gets zeros. Both item-wise branches read
                    // `tItem.Tax` directly, so it must be set there.
                    if ((byte)voucherToSync.RegionType == (byte)DSRegionType.HaryanaLocal && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float, tItem.Tax.TotalGstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, tItem.Tax.CgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, tItem.Tax.CgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, tItem.Tax.SgstRate);
                        AddInParameter(command, "@d34", SqlDbType.Float, tItem.Tax.SgstAmount);
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float, tItem.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, tItem.Tax.IgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, tItem.Tax.IgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }
                    else
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float, 0);
                        AddInParameter(command, "@d12", SqlDbType.Float, 0);
                        AddInParameter(command, "@d14", SqlDbType.Float, 0);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }
                    // These columns are set for every item regardless of unit or tax branch.
                    // `@cfMode` is fixed at 1.
                    AddInParameter(command, "@d18", SqlDbType.Float, tItem.MRPPrice);
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, poCreationDate);

                    ExecuteQuery(command);

                    // Only when the company version is the string "17" is an extra per-item GST
                    // summary row written.
                    if (Company.Version == "17")
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoVchGSTSumItemWise(), oTransaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, tItem.Code);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, tItem.SerialNo);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", SqlDbType.Int, tItem.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", SqlDbType.Int, voucherToSync.SaleTypeCode);
                        AddInParameter(command, "@hsnCode", SqlDbType.VarChar, tItem.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", SqlDbType.VarChar, tItem.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        // The billing-state fields are filled from the party's state values, so
                        // both state pairs in the row hold the same data.
                        AddInParameter(command, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", SqlDbType.Float, tItem.Amount);
                        // Unlike the `@d` columns above, these rates depend on RegionType alone,
                        // not TaxationType. HaryanaLocal takes CGST and SGST, any other region
                        // takes IGST with 0 as the second rate, and a null Tax gives 0 for every
                        // rate and amount.
                        AddInParameter(command, "@taxRate", SqlDbType.Float, tItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.HaryanaLocal ? tItem.Tax.CgstRate : tItem.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", SqlDbType.Float, tItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.HaryanaLocal ? tItem.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", SqlDbType.Float, tItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.HaryanaLocal ? tItem.Tax.CgstAmount : tItem.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", SqlDbType.Float, tItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.HaryanaLocal ? tItem.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", SqlDbType.Float, tItem.Amount);
                        AddInParameter(command, "@itemMainQty", SqlDbType.Float, tItem.Quantity);
                        AddInParameter(command, "@itemAltQty", SqlDbType.Float, tItem.AltQuantity);
                        ExecuteQuery(command);
                    }

                    // One row is written per parameter entry of the item, all with record type 1,
                    // linked to the item's serial number and code.
                    foreach (var parameter in tItem.Parameters)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), oTransaction);
                        AddInParameter(command, "@date", SqlDbType.DateTime, poCreationDate);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, 1);
                        AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, tItem.SerialNo);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, tItem.Code);
                        AddInParameter(command, "@serialNo", SqlDbType.SmallInt, parameter.SerialNo);
                        AddInParameter(command, "@p1Value", SqlDbType.VarChar, parameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", SqlDbType.VarChar, parameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", SqlDbType.VarChar, parameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", SqlDbType.VarChar, parameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", SqlDbType.VarChar, parameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", SqlDbType.VarChar, parameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        // Parameter quantities and amount are negated like the item row. The
                        // prices are stored as given.
                        AddInParameter(command, "@quantity", SqlDbType.Float, parameter.Quantity * (-1));
                        AddInParameter(command, "@altQuantity", SqlDbType.Float, parameter.AltQuantity * (-1));
                        AddInParameter(command, "@price", SqlDbType.Float, parameter.Price);
                        AddInParameter(command, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                        AddInParameter(command, "@amount", SqlDbType.Float, parameter.Amount * (-1));
                        // Versions "16" and "17" get three extra columns beyond the conversion
                        // factor. When the item has a Discount, `@d7` holds the negated item
                        // amount rather than the parameter amount, and the prices come from the
                        // discount.
                        if (Company.Version == "16" || Company.Version == "17")
                        {
                            AddInParameter(command, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                            AddInParameter(command, "@d7", SqlDbType.Float, tItem.Discount == null ? parameter.Amount * (-1) : tItem.Amount * (-1));
                            AddInParameter(command, "@d8", SqlDbType.Float, tItem.Discount == null ? parameter.Price : tItem.Discount.Price);
                            AddInParameter(command, "@d9", SqlDbType.Float, tItem.Discount == null ? parameter.AltPrice : tItem.Discount.AltPrice);
                        }
                        else
                            AddInParameter(command, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                        ExecuteQuery(command);
                    }
                }

                // Bill sundry rows use record type 3. A null or empty list writes nothing.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (var tBill in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleBillSundryIntoTran2(), oTransaction);
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, 3);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tBill.Code);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, tBill.SerialNo);
                        // A rate-based sundry stores its rate, and the voucher's sale amount as
                        // its base. A sundry without a rate stores 0 for both, and only its amount
                        // is kept.
                        AddInParameter(command, "@value1", SqlDbType.Float, tBill.Rate == null ? 0 : (double)tBill.Rate);
                        AddInParameter(command, "@value2", SqlDbType.Float, tBill.Rate == null ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", SqlDbType.Float, tBill.Amount);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, poCreationDate);
                        ExecuteQuery(command);
                    }
                }

                // Each account entry writes a record type 1 row, updates folio totals for the
                // account and its parent groups, and adjusts or creates that day's account total.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    foreach (var tAccount in voucherToSync.Accounts)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleAccountsEntryIntoTran2(), oTransaction);
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, 1);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tAccount.Code);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, tAccount.SerialNo);
                        // For the party account the amount's sign is flipped. The same signed
                        // value decides the folio offset and is used in the daily-total query
                        // text.
                        AddInParameter(command, "@value1", SqlDbType.Float, tAccount.IsPartyAccount ? tAccount.Amount * (-1) : tAccount.Amount);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, poCreationDate);
                        ExecuteQuery(command);

                        var items = (List<long>)null;
                        items = GetParentGrouplist(tAccount.Code, 0, oTransaction);
                        items.Add(tAccount.Code);
                        // The offset is 22 when the signed amount is positive and 10 otherwise,
                        // plus fm. For example, a party account with amount 1000 is signed -1000,
                        // so with fm = 2 it uses 12, while a non-party amount of 500 uses 24. The
                        // value written is always the absolute amount.
                        int po_ = ((tAccount.IsPartyAccount ? tAccount.Amount * (-1) : tAccount.Amount) > 0 ? 22 : 10) + fm;
                        // The offset and the comma-joined master codes are placed into the query
                        // text itself. Only the amount is passed as a parameter.
                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), po_, string.Join(",", items)), oTransaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(tAccount.Amount));
                        ExecuteQuery(command);

                        if (CheckAccountingEnteryExistInDailySum(tAccount.Code, poCreationDate, oTransaction))
                        {
                            // The signed amount goes into the query text, while `@amount` receives
                            // the unsigned amount. Both branches follow this pattern for the same
                            // account and creation date.
                            command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(tAccount.IsPartyAccount ? tAccount.Amount * (-1) : tAccount.Amount), oTransaction);
                            AddInParameter(command, "@amount", SqlDbType.Float, tAccount.Amount);
                            AddInParameter(command, "@masterCode1", SqlDbType.Int, tAccount.Code);
                            AddInParameter(command, "@date", SqlDbType.Date, poCreationDate);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(tAccount.IsPartyAccount ? tAccount.Amount * (-1) : tAccount.Amount), oTransaction);
                            AddInParameter(command, "@masterCode1", SqlDbType.Int, tAccount.Code);
                            AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                            AddInParameter(command, "@masterType", SqlDbType.Int, (byte)MasterTypes.Account);
                            AddInParameter(command, "@date", SqlDbType.Date, poCreationDate);
                            AddInParameter(command, "@amount", SqlDbType.Float, tAccount.Amount);
                            ExecuteQuery(command);
                        }
                    }
                }

                // Cost centre rows are linked to both the cost centre and the account. Folio
                // totals are updated for the cost centre and its parent groups.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var tCostCenter in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), oTransaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tCostCenter.CostCentreCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, tCostCenter.AccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, tCostCenter.SerialNo);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, poCreationDate);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", SqlDbType.Float, tCostCenter.Amount);
                        AddInParameter(command, "@shortNarration", SqlDbType.VarChar, tCostCenter.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        var items = (List<long>)null;
                        items = GetParentGrouplist(tCostCenter.CostCentreCode, 0, oTransaction);
                        items.Add(tCostCenter.CostCentreCode);
                        // The same offset rule as for accounts applies, but on the raw amount
                        // without any party sign flip. For example, -200 with fm = 1 gives offset
                        // 11 and value 200.
                        int po_ = (tCostCenter.Amount > 0 ? 22 : 10) + fm;
                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), po_, string.Join(",", items)), oTransaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(tCostCenter.Amount));
                        ExecuteQuery(command);
                    }
                }

                // Bill references share one insert statement. The branch picks the reference code,
                // method and type, and the common parameters are added after it.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var tBillSundry in voucherToSync.AccountReferences)
                    {
                        // Method 1 creates a new reference, so its number must not already exist
                        // for the account. Any other method adjusts an existing reference, so its
                        // number must already exist. The error messages name the account rather
                        // than the company.
                        if (tBillSundry.AdjustmentMethodType == 1)
                        {
                            if (IsReferenceNumberExist(command, oTransaction, tBillSundry.AccountCode, tBillSundry.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)MasterTypes.Account, tBillSundry.AccountCode), tBillSundry.RefNumber));
                            command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran3(), oTransaction);
                            // Each new reference takes the next code in sequence. The
                            // post-increment gives the first new reference `tmrCode`, the second
                            // `tmrCode + 1`, and so on, and references that adjust existing ones
                            // do not consume a code.
                            AddInParameter(command, "@refCode", SqlDbType.Int, tmrCode++);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, 1);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 1);
                            AddInParameter(command, "@No", SqlDbType.VarChar, tBillSundry.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, tBillSundry.Amount);
                        }
                        else
                        {
                            if (!IsReferenceNumberExist(command, oTransaction, tBillSundry.AccountCode, tBillSundry.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)MasterTypes.Account, tBillSundry.AccountCode), tBillSundry.RefNumber));
                            command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran3(), oTransaction);
                            // An adjustment reuses the reference code sent by the caller and
                            // passes its method type through unchanged, with type 2.
                            AddInParameter(command, "@refCode", SqlDbType.Int, tBillSundry.ReferenceCode);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, tBillSundry.AdjustmentMethodType);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 2);
                            AddInParameter(command, "@No", SqlDbType.VarChar, tBillSundry.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, tBillSundry.Amount);
                        }

                        // These values are common to both branches: record type 1, status 2, a
                        // zero balance, and the godown stored in `@cm1`. The manufacturing date is
                        // set to the creation date.
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, 1);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, tvcCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tBillSundry.AccountCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, tBillSundry.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.DateTime, poCreationDate);
                        AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(tBillSundry.DueDate));
                        AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
                        AddInParameter(command, "@balance1", SqlDbType.Float, 0);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", SqlDbType.DateTime, poCreationDate);
                        AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                }

                // The checklist row is written only when company switch B47 is on. Its creation
                // time is the current clock time, not the voucher date.
                if (cConfig.B47)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), oTransaction);
                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, 2);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, tvcCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    // The totals are summed over all items of the voucher: item quantities 3 and 4
                    // give `@mainQty` 7.
                    AddInParameter(command, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(command);
                }

                // This mapping row stores the same Type, UID, MID and Username that the existence
                // checks at the start receive, with `sId` set to the new voucher code. It is
                // written inside the same transaction, so it is saved together with the voucher
                // rows.
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), oTransaction);
                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, tvcCode);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);

                // These write-backs happen only after every insert has succeeded, so the caller
                // sees the stored code and number only when the method returns normally.
                voucherToSync.Code = tvcCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = cConfig.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // This must remain the last statement in the try. Anything placed after it could
                // fail while the flag already says the work is complete.
                commited = true;
            }
            finally
            {
                // `finally` runs on success, on the early return and on any exception. The command
                // goes to `DropCommand` first, then the transaction and the `commited` flag go to
                // `EndTransaction`.
                DropCommand(command, false);
                EndTransaction(oTransaction, commited, true);
            }
            // The notification is sent only after the voucher has been committed.
            if(commited && notificationConfiguration != null)
                this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
        }
        #endregion
    }
}
