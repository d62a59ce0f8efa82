/*
 * Saves a sale order voucher into the company's Access database for the voucher's fiscal year. The
 * method finds the fiscal year from the voucher date and points the connection at that year's
 * database. It returns early when an earlier sync with the same type, UID, MID and user already
 * produced a voucher that still exists. It then checks the masters and picks a voucher number.
 * Inside one transaction it writes the header, narration, item rows with their GST, godown,
 * description and parameter rows, bill sundries, an optional check-list row, and a peddle row that
 * links the client ids to the new voucher code. After the commit it fills in the caller's voucher
 * and may send a notification.
 */
namespace Zalviria.Data.Store.Busy {
    using Zalviria.Data.Access;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Enumerations;
    using System;
    using System.Data.OleDb;
    using System.IO;
    using System.Linq;

    internal partial class BusyServiceForAccess : AccessBase, IDisposable {
        /// <summary>
        /// The voucher is both input and output: on success its Code, Number, CurrencyName and
        /// TypeName are overwritten. notificationConfiguration may be null, in which case no SMS or
        /// email step runs. Any failed check throws an Exception whose message starts with the
        /// company code.
        /// </summary>
        public void SaveSaleOrderVoucher(EDSSaleOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration) {
            // Stays null until the inserts start, so a check that fails before that point reaches
            // the finally block with no transaction to end.
            OleDbTransaction transaction = null;
            // Never set to true here. The finally block therefore always ends a still-open
            // transaction without committing, and a successful save has already committed and
            // cleared the transaction by then.
            Boolean commit = false;
            OleDbCommand command = null;
            try {
                // Every later read and write goes to the database of this fiscal year, so a date
                // in the wrong year lands in a different file.
                Int16 fiscalYear = this.GetFiscalYear(voucherToSync.Date);
                // Checks that the per-year database file exists before anything is opened; if it
                // is missing, the voucher is rejected.
                if (!File.Exists(this.GetDatabase(fiscalYear))) {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(fiscalYear);
                // A second check with the same message: the file exists, but the voucher date must
                // also fit the financial year that starts on the date found here.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date)) {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                // Read before the connection is pointed at the fiscal-year database below. It
                // supplies B10 for the header approval status and B2 for the record types of the
                // item and bill sundry rows.
                BusyConfiguration seriesVoucherApprovalConfigurationForOrderProcessing = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // From here on every query, including the duplicate check, runs against the
                // selected year's database.
                this.SetConnectionString(this.GetDatabase(fiscalYear));
                // Runs before any read of the year's tables, so the duplicate check and the
                // inserts see the schema in its current form.
                this.UpgradeDatabase();
                Int64 voucherID;
                // Retry guard: the peddle row written at the end of a successful save maps this
                // type, UID, MID and username to a voucher code. If the mapping exists and the
                // voucher still exists, the method sets Code and returns without writing. If the
                // mapping exists but the voucher is gone, it falls through and saves the voucher
                // again.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username)) {
                    voucherID = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (this.IsVoucherExist(voucherToSync.Type, voucherID)) {
                        voucherToSync.Code = voucherID;
                        return;
                    }
                }
                #region Master Validation
                // The company settings drive most later branches: B22 (required), B9 and B78
                // (which masters to check), B136 (approval), B117 (signature), B47 (check list)
                // and C1 (currency name).
                BusyConfiguration companyConfiguration = this.GetCompanyConfiguration(5);
                if (!companyConfiguration.B22) {
                    throw new Exception(String.Format("{0}: Order processing is not enabled.", Company.Code));
                }
                // The number passed with each master check selects the master kind, as the error
                // messages show: 21 series, 2 party, 13 sale type, 11 godown, 6 item, 8 unit.
                if (!this.IsMasterExist(21, voucherToSync.SeriesCode)) {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }
                if (!this.IsMasterExist(2, voucherToSync.PartyCode)) {
                    throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }
                // Sale type and godown are only checked when the company setting for them is on.
                // Otherwise the codes are replaced further down, so whatever the client sent is
                // never used.
                if (companyConfiguration.B9 && !this.IsMasterExist(13, voucherToSync.SaleTypeCode)) {
                    throw new Exception(String.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));
                }
                if (companyConfiguration.B78 && !this.IsMasterExist(11, voucherToSync.GodownCode)) {
                    throw new Exception(String.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                }
                // A null or empty item list is rejected, so the check-list sums and the item loop
                // below always have at least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0) {
                    throw new Exception(String.Format("{0}: There are no items in voucher.", Company.Code));
                }
                // Every item and unit is checked before the transaction begins, so one unknown
                // item code throws with nothing written.
                foreach (EDSItem item in voucherToSync.Items) {
                    EDSItem i = item;
                    if (!this.IsMasterExist(6, i.Code)) {
                        throw new Exception(String.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, i.Code));
                    }
                    if (!this.IsMasterExist(8, i.Unit)) {
                        throw new Exception(String.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, i.Unit));
                    }
                }
                if (!companyConfiguration.B9) {
                    // With sale types off, 0 is written to the header, the item rows and the GST
                    // summary in place of the client's value.
                    voucherToSync.SaleTypeCode = 0;
                }
                if (!companyConfiguration.B78) {
                    // With godowns off, the fixed code 201 is written wherever the godown goes:
                    // header, item rows, godown rows and parameter rows.
                    voucherToSync.GodownCode = 201;
                }
                #endregion
                // Type 1 series settings are used only for C23, the signature location. Type 6
                // settings govern numbering.
                BusyConfiguration seriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration seriesConfigurationForOrderProcessing = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 6);
                // Both codes are fetched before the transaction starts. referenceCode is then
                // increased once per item by the godown insert.
                Int64 voucherCode = this.GetNextVoucherCode();
                Int64 referenceCode = this.GetNextReferenceCode();
                Int32 voucherAutoNumber = 0;
                String voucherNumber = String.Empty;
                // I1 selects the numbering mode. When it is 1, the next auto number is taken for
                // the series and date and then formatted. When it is 2, the client's number is
                // used and must not already exist for the series and type. For any other value the
                // auto number stays 0 and the number stays empty.
                switch (seriesConfigurationForOrderProcessing.I1) {
                    case 1:
                        voucherAutoNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesConfigurationForOrderProcessing.I2);
                        voucherNumber = Zalviria.Data.Store.Busy.BusyUtility.GetVoucherNumber(seriesConfigurationForOrderProcessing, voucherAutoNumber, fiscalYear);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber)) {
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }
                // The time part goes into the header's creation time. The date part is used for
                // creation, stock, reference and parameter dates. minDate is used only for the
                // narration row.
                DateTime timePart = this.GetTimePart(voucherToSync.Date);
                DateTime datePart = this.GetDatePart(voucherToSync.Date);
                DateTime minDate = this.GetMinDate();
                #region Voucher
                // Every insert from here to the commit shares this transaction, so an exception in
                // any of them leaves the finally block to end it uncommitted.
                transaction = this.BeginTransaction();
                // The header row. Its voucherCode is the key that every later row for this voucher
                // repeats.
                command = this.CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoTran1(), transaction);
                // OLE DB commands bind parameters by their order, so the order of these calls has
                // to match the placeholders in the query text.
                this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                this.AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherAutoNumber);
                this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                this.AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                this.AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                this.AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.SaleTypeCode);
                this.AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.BrokerCode);
                // The same amount is written as both the voucher amount and the original voucher
                // amount.
                this.AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                // 2 only when the company has approval on (B136) and the series approval setting
                // B10 is also set. In every other case 0 is written.
                this.AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, companyConfiguration.B136 && seriesVoucherApprovalConfigurationForOrderProcessing.B10 ? 2 : 0);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(command, "@creationTime", OleDbType.Date, timePart);
                this.AddInParameter(command, "@creationDate", OleDbType.Date, datePart);
                this.AddInParameter(command, "@stockUpdationDate", OleDbType.Date, datePart);
                this.ExecuteQuery(command);
                #endregion
                #region OtherInfo
                // The narration row is written only for a non-empty narration. A voucher without
                // one gets no other-info row.
                if (!String.IsNullOrEmpty(voucherToSync.Narration)) {
                    command = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? String.Empty);
                    this.AddInParameter(command, "@date", OleDbType.Date, minDate);
                    this.ExecuteQuery(command);
                }
                #endregion
                #region Signature
                // The signature is written only when it is not blank and B117 is on. It is saved
                // under the series' C23 value with the voucher number, so manual numbering uses
                // the client's number here.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117) {
                    this.SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }
                #endregion
                #region Items
                foreach (EDSItem item in voucherToSync.Items) {
                    EDSItem i = item;
                    // The query text depends on Company.Version, and versions "17" and "18" take
                    // the extra @d33/@d34 values added below. The parameters added must match the
                    // query for that version.
                    command = this.CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoTran2(Company.Version), transaction);
                    // The same B2 setting picks the record type: 15 when it is off and 4 when it
                    // is on. The bill sundry rows use 10 and 3 for the same cases.
                    if (!seriesVoucherApprovalConfigurationForOrderProcessing.B2) {
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)15);
                    }
                    else {
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)4);
                    }
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, i.Code);
                    this.AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, i.SerialNo);
                    // Item rows store quantities and amount as negatives, for example quantity 5
                    // is stored as -5. The godown rows below keep them positive.
                    this.AddInParameter(command, "@value1", OleDbType.Double, i.Quantity * -1);
                    this.AddInParameter(command, "@value2", OleDbType.Double, i.AltQuantity * -1);
                    this.AddInParameter(command, "@value3", OleDbType.Double, i.Amount * -1);
                    // The unit the item was entered in decides which quantity, price, conversion
                    // factor and second unit are written. There is no default branch, so any other
                    // unit type adds none of @d1 to @c1.
                    switch (i.UnitType) {
                        case DSUnitType.Alt: {
                            this.AddInParameter(command, "@d1", OleDbType.Double, i.AltQuantity * -1);
                            // With a discount object, the discounted alt price goes into @d2 and
                            // @d6 and the list alt price stays in @d4. Without one, all three hold
                            // the alt price.
                            this.AddInParameter(command, "@d2", OleDbType.Double, i.Discount == null ? i.AltPrice : i.Discount.AltPrice);
                            this.AddInParameter(command, "@d3", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d4", OleDbType.Double, i.AltPrice);
                            this.AddInParameter(command, "@d5", OleDbType.Double, i.AmountWithTax);
                            this.AddInParameter(command, "@d6", OleDbType.Double, i.Discount == null ? i.AltPrice : i.Discount.AltPrice);
                            this.AddInParameter(command, "@d7", OleDbType.Double, 0D);
                            // The alt conversion is stored inverted: a factor of 4 gives 0.25, and
                            // a factor of 0 gives 1, which avoids dividing by zero.
                            this.AddInParameter(command, "@d8", OleDbType.Double, i.ConversionFactor == 0 ? 1 : 1 / i.ConversionFactor);
                            this.AddInParameter(command, "@d9", OleDbType.Double, i.Discount == null ? 0 : i.Discount.Discount);
                            this.AddInParameter(command, "@d10", OleDbType.Double, i.Discount == null ? 0 : i.Discount.DiffPrice);
                            this.AddInParameter(command, "@cm2", OleDbType.Integer, i.Unit);
                            // Alt entry stores the main unit in @cm2 and the alt unit in @cm3.
                            // Main entry stores the main unit in both, and packaging entry stores
                            // the package unit in @cm3.
                            this.AddInParameter(command, "@cm3", OleDbType.Integer, i.AltUnit);
                            this.AddInParameter(command, "@cm7", OleDbType.Integer, i.Discount == null ? 0 : i.Discount.Code);
                            this.AddInParameter(command, "@c1", OleDbType.VarChar, i.Discount == null ? String.Empty : i.Discount.Value ?? String.Empty);
                            break;
                        }
                        case DSUnitType.Main: {
                            this.AddInParameter(command, "@d1", OleDbType.Double, i.Quantity * -1);
                            // Main unit entry uses quantity and price with a fixed conversion of
                            // 1. The discount's Price replaces the price when a discount is
                            // present.
                            this.AddInParameter(command, "@d2", OleDbType.Double, i.Discount == null ? i.Price : i.Discount.Price);
                            this.AddInParameter(command, "@d3", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d4", OleDbType.Double, i.Price);
                            this.AddInParameter(command, "@d5", OleDbType.Double, i.AmountWithTax);
                            this.AddInParameter(command, "@d6", OleDbType.Double, i.Discount == null ? i.Price : i.Discount.Price);
                            this.AddInParameter(command, "@d7", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d8", OleDbType.Double, 1);
                            this.AddInParameter(command, "@d9", OleDbType.Double, i.Discount == null ? 0 : i.Discount.Discount);
                            this.AddInParameter(command, "@d10", OleDbType.Double, i.Discount == null ? 0 : i.Discount.DiffPrice);
                            this.AddInParameter(command, "@cm2", OleDbType.Integer, i.Unit);
                            this.AddInParameter(command, "@cm3", OleDbType.Integer, i.Unit);
                            this.AddInParameter(command, "@cm7", OleDbType.Integer, i.Discount == null ? 0 : i.Discount.Code);
                            this.AddInParameter(command, "@c1", OleDbType.VarChar, i.Discount == null ? String.Empty : i.Discount.Value ?? String.Empty);
                            break;
                        }
                        case DSUnitType.Packaging: {
                            // Packaging entry uses the package quantity and price, and the
                            // discount's main Price when one is present. Unlike the alt case, the
                            // package factor is stored as given, with 0 again becoming 1.
                            this.AddInParameter(command, "@d1", OleDbType.Double, i.PkgQuantity * -1);
                            this.AddInParameter(command, "@d2", OleDbType.Double, i.Discount == null ? i.PkgPrice : i.Discount.Price);
                            this.AddInParameter(command, "@d3", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d4", OleDbType.Double, i.PkgPrice);
                            this.AddInParameter(command, "@d5", OleDbType.Double, i.AmountWithTax);
                            this.AddInParameter(command, "@d6", OleDbType.Double, i.Discount == null ? i.PkgPrice : i.Discount.Price);
                            this.AddInParameter(command, "@d7", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d8", OleDbType.Double, i.PkgConversionFactor == 0 ? 1 : i.PkgConversionFactor);
                            this.AddInParameter(command, "@d9", OleDbType.Double, i.Discount == null ? 0 : i.Discount.Discount);
                            this.AddInParameter(command, "@d10", OleDbType.Double, i.Discount == null ? 0 : i.Discount.DiffPrice);
                            this.AddInParameter(command, "@cm2", OleDbType.Integer, i.Unit);
                            this.AddInParameter(command, "@cm3", OleDbType.Integer, i.PkgUnit);
                            this.AddInParameter(command, "@cm7", OleDbType.Integer, i.Discount == null ? 0 : i.Discount.Code);
                            this.AddInParameter(command, "@c1", OleDbType.VarChar, i.Discount == null ? String.Empty : i.Discount.Value ?? String.Empty);
                            break;
                        }
                    }
                    // Tax values are written only for item-wise taxation, and these branches read
                    // i.Tax without a null check, so each item needs a Tax object here. Local
                    // supply stores total tax in @d11, for example CGST 9 + SGST 9 + IGST 0 = 18,
                    // with CGST rate and amount in @d12 and @d14.
                    if (voucherToSync.RegionType == DSRegionType.Local && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
                        this.AddInParameter(command, "@d11", OleDbType.Double, i.Tax.CgstAmount + i.Tax.SgstAmount + i.Tax.IgstAmount);
                        this.AddInParameter(command, "@d12", OleDbType.Double, i.Tax.CgstRate);
                        this.AddInParameter(command, "@d14", OleDbType.Double, i.Tax.CgstAmount);
                        // Versions "17" and "18" also store SGST rate and amount. This matches the
                        // version-specific query text built above.
                        if (Company.Version == "17" || Company.Version == "18") {
                            this.AddInParameter(command, "@d33", OleDbType.Double, i.Tax.SgstRate);
                            this.AddInParameter(command, "@d34", OleDbType.Double, i.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
                        this.AddInParameter(command, "@d11", OleDbType.Double, i.Tax.IgstAmount);
                        this.AddInParameter(command, "@d12", OleDbType.Double, i.Tax.IgstRate);
                        this.AddInParameter(command, "@d14", OleDbType.Double, i.Tax.IgstAmount);
                        if (Company.Version == "17" || Company.Version == "18") {
                            this.AddInParameter(command, "@d33", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d34", OleDbType.Double, 0D);
                        }
                    }
                    else {
                        this.AddInParameter(command, "@d11", OleDbType.Double, 0D);
                        this.AddInParameter(command, "@d12", OleDbType.Double, 0D);
                        this.AddInParameter(command, "@d14", OleDbType.Double, 0D);
                        if (Company.Version == "17" || Company.Version == "18") {
                            this.AddInParameter(command, "@d33", OleDbType.Double, 0D);
                            this.AddInParameter(command, "@d34", OleDbType.Double, 0D);
                        }
                    }
                    this.AddInParameter(command, "@d18", OleDbType.Double, i.MRPPrice);
                    this.AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    this.AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.SaleTypeCode);
                    this.AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
                    this.AddInParameter(command, "@shortNar", OleDbType.VarChar, String.Empty);
                    this.AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                    this.ExecuteQuery(command);

                    #region VchGSTSumItemWise
                    // The item-wise GST summary row is written only for versions "17" and "18".
                    // Other versions get only the Tran2, godown, description and parameter rows.
                    if (Company.Version == "17" || Company.Version == "18") {
                        #region GST
                        command = this.CreateCommand(QueryHelperForAccess.InsertSaleIntoVchGSTSumItemWise(), transaction);
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);

                        this.AddInParameter(command, "@itemCode", OleDbType.Integer, i.Code);
                        this.AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, i.SerialNo);
                        this.AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        this.AddInParameter(command, "@taxCatCode", OleDbType.Integer, i.TaxCategoryCode);
                        this.AddInParameter(command, "@stptCode", OleDbType.Integer, voucherToSync.SaleTypeCode);
                        this.AddInParameter(command, "@hsnCode", OleDbType.VarChar, i.HsnCode ?? String.Empty);
                        this.AddInParameter(command, "@seNo", OleDbType.VarChar, i.SeNo ?? String.Empty);
                        this.AddInParameter(command, "@partyStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? String.Empty);
                        this.AddInParameter(command, "@partyStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        // The party's state values are written into the @bdState fields as well as
                        // the @partyState fields.
                        this.AddInParameter(command, "@bdStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? String.Empty);
                        this.AddInParameter(command, "@bdStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        this.AddInParameter(command, "@taxableAmt", OleDbType.Double, i.Amount);
                        // Unlike the item row, these lines check for a null Tax and write 0 in
                        // that case. Local supply uses the CGST rate and amount plus the SGST
                        // values in the second fields, and any other region uses IGST with 0 in
                        // the second fields.
                        this.AddInParameter(command, "@taxRate", OleDbType.Double, i.Tax == null ? 0 : voucherToSync.RegionType == DSRegionType.Local ? i.Tax.CgstRate : i.Tax.IgstRate);
                        this.AddInParameter(command, "@taxRate1", OleDbType.Double, voucherToSync.RegionType == DSRegionType.Local && i.Tax != null ? i.Tax.SgstRate : 0);
                        this.AddInParameter(command, "@taxAmt", OleDbType.Double, i.Tax == null ? 0 : voucherToSync.RegionType == DSRegionType.Local ? i.Tax.CgstAmount : i.Tax.IgstAmount);
                        this.AddInParameter(command, "@taxAmt1", OleDbType.Double, voucherToSync.RegionType == DSRegionType.Local && i.Tax != null ? i.Tax.SgstAmount : 0);
                        this.AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        this.AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        // The voucher-level sale amount is repeated on every item's summary row.
                        this.AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.SaleAmount);
                        this.AddInParameter(command, "@itemMainQty", OleDbType.Double, i.Quantity);
                        this.AddInParameter(command, "@itemAltQty", OleDbType.Double, i.AltQuantity);

                        this.ExecuteQuery(command);
                        #endregion
                    }
                    #endregion

                    #region Godown
                    // One godown row per item. The post-increment hands out consecutive reference
                    // codes: if the first fetch gave 100, the first item gets 100 and the second
                    // 101.
                    command = this.CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoTran3(), transaction);
                    this.AddInParameter(command, "@refCode", OleDbType.Integer, referenceCode++);
                    this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)4);
                    this.AddInParameter(command, "@method", OleDbType.SmallInt, (Int16)1);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, i.Code);
                    this.AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.PartyCode);
                    this.AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);
                    this.AddInParameter(command, "@date", OleDbType.Date, datePart);
                    this.AddInParameter(command, "@dueDate", OleDbType.Date, datePart);
                    // The reference number is built from the voucher number and the item's serial
                    // number, which ties each godown row to one item line.
                    this.AddInParameter(command, "@no", OleDbType.VarChar, Zalviria.Data.Store.Busy.BusyUtility.GetReferenceNumber(voucherNumber, i.SerialNo));
                    this.AddInParameter(command, "@status", OleDbType.SmallInt, 1);
                    this.AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                    this.AddInParameter(command, "@value1", OleDbType.Double, i.Quantity);
                    this.AddInParameter(command, "@value2", OleDbType.Double, i.AltQuantity);
                    this.AddInParameter(command, "@value3", OleDbType.Double, i.Price);
                    this.AddInParameter(command, "@balance1", OleDbType.Double, i.AltPrice);
                    this.AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, i.SerialNo);
                    this.AddInParameter(command, "@mfgDate", OleDbType.Date, datePart);
                    this.AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                    this.AddInParameter(command, "@newRefAmount", OleDbType.Double, i.Amount);
                    this.ExecuteQuery(command);
                    #endregion

                    #region ItemDesc
                    // One description row per item, keyed by voucher code and item serial number.
                    // Null descriptions are written as empty strings.
                    command = this.CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoItemDesc(), transaction);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, i.SerialNo);
                    this.AddInParameter(command, "@desc1", OleDbType.VarChar, i.Description1 ?? String.Empty);
                    this.AddInParameter(command, "@desc2", OleDbType.VarChar, i.Description2 ?? String.Empty);
                    this.AddInParameter(command, "@desc3", OleDbType.VarChar, i.Description3 ?? String.Empty);
                    this.ExecuteQuery(command);
                    #endregion

                    #region Parameter
                    // Each item parameter gets its own row with negated quantities and amount, the
                    // same sign rule as the item row. Prices keep their sign.
                    foreach (EDSItemParameter parameter in i.Parameters) {
                        command = this.CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), transaction);
                        this.AddInParameter(command, "@date", OleDbType.Date, datePart);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)2);
                        this.AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, i.SerialNo);
                        this.AddInParameter(command, "@itemCode", OleDbType.Integer, i.Code);
                        this.AddInParameter(command, "@serialNo", OleDbType.SmallInt, parameter.SerialNo);
                        this.AddInParameter(command, "@p1Value", OleDbType.VarChar, parameter.P1Value ?? String.Empty);
                        this.AddInParameter(command, "@p2Value", OleDbType.VarChar, parameter.P2Value ?? String.Empty);
                        this.AddInParameter(command, "@p3Value", OleDbType.VarChar, parameter.P3Value ?? String.Empty);
                        this.AddInParameter(command, "@p1Alias", OleDbType.VarChar, parameter.P1Alias ?? String.Empty);
                        this.AddInParameter(command, "@p2Alias", OleDbType.VarChar, parameter.P2Alias ?? String.Empty);
                        this.AddInParameter(command, "@p3Alias", OleDbType.VarChar, parameter.P3Alias ?? String.Empty);
                        this.AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        this.AddInParameter(command, "@quantity", OleDbType.Double, parameter.Quantity * -1);
                        this.AddInParameter(command, "@altQuantity", OleDbType.Double, parameter.AltQuantity * -1);
                        this.AddInParameter(command, "@price", OleDbType.Double, parameter.Price);
                        this.AddInParameter(command, "@altPrice", OleDbType.Double, parameter.AltPrice);
                        this.AddInParameter(command, "@amount", OleDbType.Double, parameter.Amount * -1);
                        // Versions "16", "17" and "18" take three more columns: a copy of the
                        // negated amount and both prices. Older versions get only the conversion
                        // factor, with 0 again stored as 1.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18") {
                            this.AddInParameter(command, "@d6", OleDbType.Double, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor); // MainUnit conversion
                            this.AddInParameter(command, "@d7", OleDbType.Double, parameter.Amount * -1);
                            this.AddInParameter(command, "@d8", OleDbType.Double, parameter.Price);
                            this.AddInParameter(command, "@d9", OleDbType.Double, parameter.AltPrice);
                        }
                        else {
                            this.AddInParameter(command, "@d6", OleDbType.Double, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                        }
                        this.ExecuteQuery(command);
                    }
                    #endregion
                }
                #endregion
                #region Bill Sundry
                // A null or empty tax list skips the bill sundry rows entirely.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0) {
                    foreach (EDSVoucherTax voucherTax in voucherToSync.VoucherTaxes) {
                        command = this.CreateCommand(QueryHelperForAccess.InsertSaleBillSundryIntoTran2(), transaction);
                        // B2 chooses record type 10 when it is off and 3 when it is on. This
                        // mirrors the 15/4 choice for the item rows.
                        if (!seriesVoucherApprovalConfigurationForOrderProcessing.B2) {
                            this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)10);
                        }
                        else {
                            this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)3);
                        }
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherTax.Code);
                        this.AddInParameter(command, "@cm1", OleDbType.Integer, voucherTax.SaleAccountCode);
                        this.AddInParameter(command, "@cm2", OleDbType.Integer, voucherTax.PartyAccountCode);
                        this.AddInParameter(command, "@srNo", OleDbType.SmallInt, voucherTax.SerialNo);
                        // A sundry without a rate stores 0 as rate and 0 as base. With a rate, for
                        // example 5, the base is the voucher's sale amount and the stored amount
                        // is taken as given.
                        this.AddInParameter(command, "@value1", OleDbType.Double, voucherTax.Rate ?? 0);
                        this.AddInParameter(command, "@value2", OleDbType.Double, voucherTax.Rate.HasValue ? voucherToSync.SaleAmount : 0);
                        this.AddInParameter(command, "@value3", OleDbType.Double, voucherTax.Amount);
                        this.AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                        this.ExecuteQuery(command);
                    }
                }
                #endregion

                #region CheckList
                // A check-list row is written only when B47 is on. Its totals are sums over all
                // items, for example items with quantities 2 and 3 give 5.
                if (companyConfiguration.B47) {
                    command = this.CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    this.AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);
                    this.AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);
                    this.AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherCode);
                    this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    // Creation time here and in the peddle row is the server's current time, not
                    // the voucher date.
                    this.AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    this.AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                    this.AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                    this.AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    this.AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    this.AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device);
                    this.ExecuteQuery(command);
                }
                #endregion

                #region PeddleVoucher
                // This is the row the duplicate check at the top looks for. It links the client's
                // UID and MID to the new voucher code, so a retry of the same voucher returns
                // early after the commit.
                command = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                this.AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                this.AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                this.AddInParameter(command, "@sId", OleDbType.Integer, voucherCode);
                this.AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                this.AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                this.AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? String.Empty);
                this.ExecuteQuery(command);
                #endregion
                // The rows are committed before the notification, so a failed notification
                // cannot roll them back.
                this.DropCommand(command);
                // Cleared after the drop so the finally block passes null instead of dropping the
                // same command again.
                command = null;
                this.EndTransaction(transaction, true);
                // Cleared after the commit so the finally block passes null instead of the
                // committed transaction.
                transaction = null;
                // The caller's object is filled in only after all rows are committed. The early
                // duplicate return sets Code alone.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                // The currency name comes from the company setting C1, not from the voucher.
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = Zalviria.Data.Store.Busy.BusyUtility.GetVoucherName(voucherToSync.Type, false);
                #region SendSmsOrEmail
                if (notificationConfiguration != null) {
                    // This runs after the commit. If sending throws, the rows stay saved.
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
                #endregion
            }
            finally {
                // This runs on success, on exception and on the early duplicate return. An
                // exception before the commit ends the transaction with commit false; after the
                // commit and on the early return the transaction is null.
                this.DropCommand(command);
                // On an exception this is the only place the open transaction is ended, and commit
                // is false, so none of the rows written so far are kept.
                this.EndTransaction(transaction, commit);
            }
        }
    }
}
