/*
 * Saves one sale return voucher from a synced client into the Access database for its financial
 * year, then optionally sends an SMS or e-mail. The voucher date picks the year and its database
 * file. A peddle-voucher lookup on Type, UID, MID and Username makes a resubmitted voucher return
 * its stored code instead of being saved twice. Masters are checked, and the number and codes are
 * chosen, before a transaction opens. Inside it, the header, detail rows, item stock and folio
 * rows, accounts, cost centres, references and finally the peddle row are written and committed,
 * and the caller's object then receives the new code and number.
 */
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Tally;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Throws on an invalid year, a missing master, an empty item list, a duplicate voucher
        /// number, or a reference number that breaks its method's rule. The voucher object is
        /// changed in place: SaleTypeCode and GodownCode may be reset before saving, and Code,
        /// Number, CurrencyName and TypeName are filled in after the commit.
        /// </summary>
        public void SaveSalesReturnVoucher(EDSSaleReturnVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Declared outside the try so the finally block can drop the last command and end the
            // transaction on every exit path, including the early return and any exception.
            OleDbTransaction transaction = null;
            var flag = false;
            OleDbCommand command = null;
            try
            {
                // The voucher date chooses the financial year, and each year has its own database
                // file; a date whose file is absent is rejected before the connection string is
                // changed.
                var financialYear = GetFiscalYear(voucherToSync.Date);
                if (!File.Exists(GetDatabase(financialYear)))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                var financialYearStartDate = GetFinancialYearStartDate(financialYear);
                var financialYearEndDate = GetFinancialYearEndDate(financialYearStartDate);
                // BusyUtility.ValidateFinancialYear compares the year's start date with the
                // voucher date; a false result throws the same message as the missing-file case,
                // so the two failures read alike.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // Read before the connection string is switched below. Its B10 takes part in the
                // header's approval status, and its B2 picks the record type of every item,
                // bill-sundry and account row written later.
                var seriesVocherConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (byte)VoucherType.SaleReturn, voucherToSync.Type);
                // monthIndex is added to every folio type code below, so the same voucher posts to
                // a different folio code in each month of the year; for example, the month at
                // index 2 uses ItemSold + 2.
                var monthIndex = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // All later queries, including the duplicate check, run against this year's file,
                // and UpgradeDatabase is called on it before anything reads from it.
                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();

                long id;
                // A peddle row links the client's Type, UID, MID and Username to a saved voucher
                // code. When that voucher still exists, the call is treated as a repeat: only Code
                // is set and the method returns before any transaction is opened. When the peddle
                // row exists but its voucher does not, saving continues and writes a new voucher
                // and a further peddle row.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    id = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, id))
                    {
                        voucherToSync.Code = id;
                        return;
                    }
                }

                // The company configuration read with key 5 supplies the flags B9, B78, B136, B117
                // and B47 and the currency name C1 that are used through the rest of the method.
                var multipleConfiguration = GetCompanyConfiguration(5);
                // Series and party masters are always required; the sale type and godown masters
                // are checked only when B9 and B78 are set, respectively.
                if (!IsMasterExist((byte)MasterType.Series, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                if (!IsMasterExist((byte)MasterType.Account, voucherToSync.PartyCode))
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                if (multipleConfiguration.B9 && !IsMasterExist((byte)MasterType.SaleType, voucherToSync.SaleTypeCode))
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));

                if (multipleConfiguration.B78 && !IsMasterExist((byte)MasterType.Godown, voucherToSync.GodownCode))
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));

                // The item check comes after the master checks, so a voucher with a missing series
                // or party reports that error first even when it has no items. A null list and an
                // empty list both throw here.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));

                // Every item code and its Unit must exist as masters before anything is written;
                // the first missing one throws and stops the loop.
                foreach (var voucherItem in voucherToSync.Items)
                {
                    if (!IsMasterExist((byte)MasterType.Item, voucherItem.Code))
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, voucherItem.Code));
                    if (!IsMasterExist((byte)MasterType.Unit, voucherItem.Unit))
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, voucherItem.Unit));
                }

                // When B9 or B78 is off, the caller's SaleTypeCode becomes 0 and GodownCode
                // becomes 201. These writes happen before the transaction, so they stay on the
                // object even if the save fails later, and every later row uses the replaced
                // values.
                if (!multipleConfiguration.B9)
                    voucherToSync.SaleTypeCode = 0;
                if (!multipleConfiguration.B78)
                    voucherToSync.GodownCode = 201;

                // The General configuration supplies C23, which is passed along with the
                // signature; the Voucher configuration controls numbering through I1 and I2.
                var seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)SeriesType.General);
                var seriesNumberingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, ((byte)SeriesType.Voucher));
                // Both codes are fetched before the transaction starts. vchCode identifies the
                // voucher in every row written below; refCode is the first code given to a new
                // reference and grows by one for each new reference.
                var vchCode = GetNextVoucherCode();
                var refCode = GetNextReferenceCode();
                var autoVoucherNumber = 0;
                var vchNo = string.Empty;

                // I1 of 1 numbers the voucher automatically from the series, the date and I2; I1
                // of 2 takes the client's Number and rejects it if the series already has that
                // number for this Type. Any other I1 leaves vchNo empty and autoVoucherNumber at
                // 0.
                switch (seriesNumberingConfiguration.I1)
                {
                    case 1:
                        autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesNumberingConfiguration.I2);
                        // autoVoucherNumber is stored in the header, and vchNo is the formatted
                        // text built from it, the numbering configuration and the financial year.
                        vchNo = BusyUtility.GetVoucherNumber(seriesNumberingConfiguration, autoVoucherNumber, financialYear);
                        break;
                    case 2:
                        vchNo = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, vchNo))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, vchNo));
                        break;
                }

                // The voucher date is split into a time part and a date part, and the date part
                // serves as the creation and stock date for every row. nonApplicableDate from
                // GetMinDate is used whenever transport details or an original sale are absent.
                var vchCreationTime = GetTimePart(voucherToSync.Date);
                var vchCreationDate = GetDatePart(voucherToSync.Date);
                var nonApplicableDate = GetMinDate();

                // Everything from here to the commit shares this one transaction, and the peddle
                // row that marks the voucher as synced is written last inside it, so that row is
                // ended together with the voucher rows.
                transaction = BeginTransaction();
                // OLE DB binds parameters by position, not by name, so the order of the
                // AddInParameter calls must match the placeholder order in the text the helper
                // builds for Company.Version. The @ names only label the slots, and the same holds
                // for every command below.
                command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoTran1(Company.Version), transaction);
                AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoVoucherNumber);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.BrokerCode);
                AddInParameter(command, "@cm6", OleDbType.Integer, voucherToSync.SaleAccountCode);
                // Amount is bound twice, once as the base amount and once as the original amount,
                // while SaleAmount goes into its own slot.
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", OleDbType.Double, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                // Every synced sale return gets the fixed values stamp 1 and status 0.
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                // The voucher is written as not approved only when both the company flag B136 and
                // the series flag B10 are set; otherwise it is approved.
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, (multipleConfiguration.B136 && seriesVocherConfiguration.B10) ? StockTransferVoucherApprovalStatus.NotApproved : StockTransferVoucherApprovalStatus.Approved);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                // The time part is bound as the creation time, and the date part serves as both
                // the creation date and the stock-update date.
                AddInParameter(command, "@creationTime", OleDbType.Date, vchCreationTime);
                AddInParameter(command, "@creationDate", OleDbType.DBDate, vchCreationDate);
                AddInParameter(command, "@stockUpdationDate", OleDbType.DBDate, vchCreationDate);
                // Company.Version is compared as text, so only the exact strings "17" and "18" add
                // this last slot. Missing billing details give 0, AsPerPartyMaster gives 0, and
                // any other basis gives 1.
                if (Company.Version == "17" || Company.Version == "18")
                    AddInParameter(command, "@gstReportBasis", OleDbType.Integer, voucherToSync.BillingDetails == null ? 0 : (voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? 0 : 1));
                ExecuteQuery(command);

                // An other-info row is written when there is a narration, transport details or
                // both. With only transport details, the narration is bound as empty; with only a
                // narration, the date is nonApplicableDate and the four transport texts are empty.
                if (!string.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.DBDate, voucherToSync.TransportDetails == null ? nonApplicableDate : GetDatePart(voucherToSync.TransportDetails.Date));
                    // These four texts use the overload that takes a size, 200, with VarWChar,
                    // while the narration uses VarChar with no size.
                    AddInParameter(command, "@grNo", OleDbType.VarWChar, 200, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.GrNo ?? string.Empty : string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarWChar, 200, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.Transport ?? string.Empty : string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarWChar, 200, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.Station ?? string.Empty : string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarWChar, 200, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.VechileNo ?? string.Empty : string.Empty);
                    ExecuteQuery(command);
                }

                // The billing row exists only when the client sent billing details, and each
                // missing text becomes an empty string.
                if (voucherToSync.BillingDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertBillingDetailsIntoBillingDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@partyName", OleDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? string.Empty);
                    AddInParameter(command, "@address1", OleDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? string.Empty);
                    AddInParameter(command, "@address2", OleDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? string.Empty);
                    AddInParameter(command, "@address3", OleDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? string.Empty);
                    AddInParameter(command, "@address4", OleDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? string.Empty);
                    AddInParameter(command, "@mobileNo", OleDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? string.Empty);
                    AddInParameter(command, "@email", OleDbType.VarChar, voucherToSync.BillingDetails.Email ?? string.Empty);
                    // The slot list depends on the version: version 14 has no ITPAN, versions 17
                    // and 18 add state code and dealer type, and GSTNo is always last. Because
                    // binding is positional, adding a slot for one version also means changing the
                    // helper's text for that version.
                    if (Company.Version != "14")
                        AddInParameter(command, "@ITPAN", OleDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? string.Empty);
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        AddInParameter(command, "@stateCode", OleDbType.Integer, voucherToSync.BillingDetails.StateCode);
                        AddInParameter(command, "@typeofDealer ", OleDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }
                    AddInParameter(command, "@GSTNo", OleDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                // The signature is saved only when it has non-blank text and B117 is set. It is
                // passed the series' C23 and vchNo, so it relies on numbering having produced
                // vchNo.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && multipleConfiguration.B117)
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, vchNo);

                // For each item, in order: three folio updates, a daily stock update or insert,
                // the item's transaction row, a GST summary row for versions 17 and 18, its
                // parameter rows, and its serial-number rows.
                foreach (var voucherItem in voucherToSync.Items)
                {
                    var itemParentGroupCodes = (List<long>)null;

                    // The list holds the item's parent groups plus the item itself, and every
                    // folio update below touches each code in it, so totals roll up from the item
                    // to all of its groups.
                    itemParentGroupCodes = GetParentGrouplist(voucherItem.Code, 0, transaction);
                    itemParentGroupCodes.Add(voucherItem.Code);

                    // Quantity is posted twice, under ItemSold and ItemSoldMainQty, and Amount is
                    // posted under ItemSaleAmount, each code offset by monthIndex.
                    AddSaleIntoFolio1(transaction, (byte)FolioType.ItemSold + monthIndex, voucherItem.Quantity, itemParentGroupCodes);
                    AddSaleIntoFolio1(transaction, (byte)FolioType.ItemSoldMainQty + monthIndex, voucherItem.Quantity, itemParentGroupCodes);
                    AddSaleIntoFolio1(transaction, (byte)FolioType.ItemSaleAmount + monthIndex, voucherItem.Amount, itemParentGroupCodes);

                    // Daily stock sums are keyed by item, godown and date. When a row already
                    // exists for the voucher date, it is updated with this item's quantity and
                    // amount, and the quantity is also passed to the query builder.
                    if (CheckInventoryEnteryExistInDailySum(voucherItem.Code, voucherToSync.GodownCode, vchCreationDate, transaction))
                    {
                        command = CreateCommand(QueryHelperForAccess.UpdateInventoryEnteryIntoDailySum(voucherItem.Quantity), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, voucherItem.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, voucherItem.Quantity);
                        AddInParameter(command, "@d2", OleDbType.Double, voucherItem.Quantity);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherItem.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", OleDbType.Date, vchCreationDate);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // With no row for the date, the new row starts from the closing stock of
                        // the previous day and adds the returned quantity. For example, a closing
                        // stock of 10 and a return of 4 store 14 in both d1 and d2.
                        var closingQuantity = GetItemClosingStock(command, transaction, voucherToSync.GodownCode, voucherItem.Code, vchCreationDate.AddDays(-1), voucherItem.UnitType);
                        var updatedClosingQuanity = closingQuantity + voucherItem.Quantity;

                        command = CreateCommand(QueryHelperForAccess.InsertInventoryEnteryIntoDailySum(voucherItem.Quantity), transaction);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherItem.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Item);
                        AddInParameter(command, "@date", OleDbType.Date, vchCreationDate);
                        AddInParameter(command, "@quantity1", OleDbType.Double, voucherItem.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, voucherItem.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, voucherItem.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, updatedClosingQuanity);
                        AddInParameter(command, "@d2", OleDbType.Double, updatedClosingQuanity);
                        ExecuteQuery(command);
                    }

                    command = CreateCommand(QueryHelperForAccess.InsertSaleReturnVoucherIntoTran2(Company.Version), transaction);
                    // B2 sets the record type: without it the row is a sale-return inventory line,
                    // with it a plain inventory entry. The same flag also switches the record type
                    // of the bill-sundry and account rows below.
                    if (!seriesVocherConfiguration.B2)
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherSaleReturnForInventory);
                    else
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherInventoryEntry);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherItem.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, voucherItem.SerialNo);
                    // value1, value2 and value3 hold the main quantity, the alternate quantity and
                    // the amount, whatever unit the item was entered in.
                    AddInParameter(command, "@value1", OleDbType.Double, voucherItem.Quantity);
                    AddInParameter(command, "@value2", OleDbType.Double, voucherItem.AltQuantity);
                    AddInParameter(command, "@value3", OleDbType.Double, voucherItem.Amount);
                    // The unit the client used decides which quantity, prices, conversion and unit
                    // codes fill d1 to d10, cm2 and cm3. A UnitType outside these three cases adds
                    // none of these slots.
                    switch (voucherItem.UnitType)
                    {
                        case DSUnitType.Alt:
                            // For the alternate unit, d8 stores the inverse of ConversionFactor,
                            // so a factor of 12 gives about 0.0833 and a factor of 0 gives 1. With
                            // a discount, d2 and d6 take the discount's AltPrice, while d4 keeps
                            // the item's own AltPrice.
                            AddInParameter(command, "@d1", OleDbType.Double, voucherItem.AltQuantity);
                            AddInParameter(command, "@d2", OleDbType.Double, voucherItem.Discount == null ? voucherItem.AltPrice : voucherItem.Discount.AltPrice);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, voucherItem.AltPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, voucherItem.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, voucherItem.Discount == null ? voucherItem.AltPrice : voucherItem.Discount.AltPrice);
                            AddInParameter(command, "@d7", OleDbType.Double, 0);
                            AddInParameter(command, "@d8", OleDbType.Double, voucherItem.ConversionFactor == 0 ? 1 : (1 / voucherItem.ConversionFactor));
                            AddInParameter(command, "@d9", OleDbType.Double, voucherItem.Discount == null ? 0 : voucherItem.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, voucherItem.Discount == null ? 0 : voucherItem.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, voucherItem.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, voucherItem.AltUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, voucherItem.Discount == null ? 0 : voucherItem.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarWChar, 200, voucherItem.Discount != null ? voucherItem.Discount.Value ?? string.Empty : string.Empty);
                            break;
                        case DSUnitType.Main:
                            // For the main unit, d8 is always 1 and both unit codes are the item's
                            // Unit.
                            AddInParameter(command, "@d1", OleDbType.Double, voucherItem.Quantity);
                            AddInParameter(command, "@d2", OleDbType.Double, voucherItem.Discount == null ? voucherItem.Price : voucherItem.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, voucherItem.Price);
                            AddInParameter(command, "@d5", OleDbType.Double, voucherItem.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, voucherItem.Discount == null ? voucherItem.Price : voucherItem.Discount.Price);
                            AddInParameter(command, "@d7", OleDbType.Double, 0);
                            AddInParameter(command, "@d8", OleDbType.Double, 1);
                            AddInParameter(command, "@d9", OleDbType.Double, voucherItem.Discount == null ? 0 : voucherItem.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, voucherItem.Discount == null ? 0 : voucherItem.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, voucherItem.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, voucherItem.Unit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, voucherItem.Discount == null ? 0 : voucherItem.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarWChar, 200, voucherItem.Discount != null ? voucherItem.Discount.Value ?? string.Empty : string.Empty);
                            break;
                        case DSUnitType.Packaging:
                            // For packaging, d8 is PkgConversionFactor itself rather than its
                            // inverse, or 1 when it is 0. With a discount, d2 and d6 take the
                            // discount's Price rather than a packaging price.
                            AddInParameter(command, "@d1", OleDbType.Double, voucherItem.PkgQuantity);
                            AddInParameter(command, "@d2", OleDbType.Double, voucherItem.Discount == null ? voucherItem.PkgPrice : voucherItem.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, voucherItem.PkgPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, voucherItem.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, voucherItem.Discount == null ? voucherItem.PkgPrice : voucherItem.Discount.Price);
                            AddInParameter(command, "@d7", OleDbType.Double, 0);
                            AddInParameter(command, "@d8", OleDbType.Double, voucherItem.PkgConversionFactor == 0 ? 1 : voucherItem.PkgConversionFactor);
                            AddInParameter(command, "@d9", OleDbType.Double, voucherItem.Discount == null ? 0 : voucherItem.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, voucherItem.Discount == null ? 0 : voucherItem.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, voucherItem.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, voucherItem.PkgUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, voucherItem.Discount == null ? 0 : voucherItem.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarWChar, 200, voucherItem.Discount != null ? voucherItem.Discount.Value ?? string.Empty : string.Empty);
                            break;
                    }
                    // The tax slots depend on region and taxation type. RegionType 0 with
                    // item-wise tax stores the sum of all three amounts in d11 and the CGST rate
                    // and amount in d12 and d14; for example, CGST 45 and SGST 45 give d11 = 90.
                    // Item-wise inter-state tax uses IGST alone. Every other case binds zeros, so
                    // Tax is read only in the two item-wise branches.
                    if ((byte)voucherToSync.RegionType == 0 && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, voucherItem.Tax.CgstAmount + voucherItem.Tax.SgstAmount + voucherItem.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, voucherItem.Tax.CgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, voucherItem.Tax.CgstAmount);
                        // Versions 17 and 18 also carry the SGST rate and amount in d33 and d34;
                        // other versions have no such slots.
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, voucherItem.Tax.SgstRate);
                            AddInParameter(command, "@d34", OleDbType.Double, voucherItem.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, voucherItem.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, voucherItem.Tax.IgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, voucherItem.Tax.IgstAmount);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0);
                            AddInParameter(command, "@d34", OleDbType.Double, 0);
                        }
                    }
                    else
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, 0);
                        AddInParameter(command, "@d12", OleDbType.Double, 0);
                        AddInParameter(command, "@d14", OleDbType.Double, 0);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0);
                            AddInParameter(command, "@d34", OleDbType.Double, 0);
                        }
                    }
                    // These slots close the item row and are the same for every unit and tax case:
                    // MRP, party, sale type, cfMode 0, an empty short narration and the creation
                    // date.
                    AddInParameter(command, "@d18", OleDbType.Double, voucherItem.MRPPrice);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", OleDbType.SmallInt, 0);
                    AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@creationDate", OleDbType.DBDate, vchCreationDate);
                    ExecuteQuery(command);

                    // For versions 17 and 18, every item also gets a GST summary row. Tax is read
                    // here whatever TaxationType is; an item without Tax gets zeros. Intra_State
                    // puts CGST in taxRate/taxAmt and SGST in the second pair; any other region
                    // puts IGST in the first pair and 0 in the second.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        // Without an original sale, the original number is empty and its date is
                        // nonApplicableDate.
                        AddInParameter(command, "@orgVchNo", OleDbType.VarWChar, 200, voucherToSync.OriginalSale != null ? voucherToSync.OriginalSale.VchNumber ?? string.Empty : string.Empty);
                        AddInParameter(command, "@orgVchDate", OleDbType.DBDate, voucherToSync.OriginalSale == null ? nonApplicableDate : GetDatePart(voucherToSync.OriginalSale.VchDate));
                        AddInParameter(command, "@itemCode", OleDbType.Integer, voucherItem.Code);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, voucherItem.SerialNo);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", OleDbType.Integer, voucherItem.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", OleDbType.Integer, voucherToSync.SaleTypeCode);
                        AddInParameter(command, "@hsnCode", OleDbType.VarChar, voucherItem.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", OleDbType.VarChar, voucherItem.SeNo ?? string.Empty);
                        // The billing-state slots repeat the party's state values; the billing
                        // details' own StateCode is not used in this row.
                        AddInParameter(command, "@partyStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@bdStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", OleDbType.Double, voucherItem.Amount);
                        AddInParameter(command, "@taxRate", OleDbType.Double, voucherItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? voucherItem.Tax.CgstRate : voucherItem.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", OleDbType.Double, voucherItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? voucherItem.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", OleDbType.Double, voucherItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? voucherItem.Tax.CgstAmount : voucherItem.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, voucherItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? voucherItem.Tax.SgstAmount : 0));
                        // locType 0 and zeroTaxType 3 are fixed for every row, and actualSaleAmt
                        // is the voucher's SaleAmount, repeated on each item's row.
                        AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.SaleAmount);
                        AddInParameter(command, "@itemMainQty", OleDbType.Double, voucherItem.Quantity);
                        AddInParameter(command, "@itemAltQty", OleDbType.Double, voucherItem.AltQuantity);
                        ExecuteQuery(command);
                    }

                    // Parameters and SerialNumbers are iterated without a null check, so each item
                    // must carry both lists; an empty list writes no rows.
                    foreach (var voucherItemParameter in voucherItem.Parameters)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(command, "@date", OleDbType.Date, vchCreationDate);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherItemAdvanceInformation);
                        AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, voucherItem.SerialNo);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, voucherItem.Code);
                        AddInParameter(command, "@serialNo", OleDbType.SmallInt, voucherItemParameter.SerialNo);
                        AddInParameter(command, "@p1Value", OleDbType.VarChar, voucherItemParameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", OleDbType.VarChar, voucherItemParameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", OleDbType.VarChar, voucherItemParameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", OleDbType.VarChar, voucherItemParameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", OleDbType.VarChar, voucherItemParameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", OleDbType.VarChar, voucherItemParameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@quantity", OleDbType.Double, voucherItemParameter.Quantity);
                        AddInParameter(command, "@altQuantity", OleDbType.Double, voucherItemParameter.AltQuantity);
                        AddInParameter(command, "@price", OleDbType.Double, voucherItemParameter.Price);
                        AddInParameter(command, "@altPrice", OleDbType.Double, voucherItemParameter.AltPrice);
                        AddInParameter(command, "@amount", OleDbType.Double, voucherItemParameter.Amount);
                        // Versions 16 to 18 add d7 to d9. With a discount, these take the item's
                        // Amount and the discount's prices; without one, they take the parameter
                        // row's own Amount, Price and AltPrice. Older versions get only d6, and in
                        // both cases a conversion factor of 0 is stored as 1.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, voucherItemParameter.ConversionFactor == 0 ? 1 : voucherItemParameter.ConversionFactor);
                            AddInParameter(command, "@d7", OleDbType.Double, voucherItem.Discount == null ? voucherItemParameter.Amount : voucherItem.Amount);
                            AddInParameter(command, "@d8", OleDbType.Double, voucherItem.Discount == null ? voucherItemParameter.Price : voucherItem.Discount.Price);
                            AddInParameter(command, "@d9", OleDbType.Double, voucherItem.Discount == null ? voucherItemParameter.AltPrice : voucherItem.Discount.AltPrice);
                        }
                        else
                            AddInParameter(command, "@d6", OleDbType.Double, voucherItemParameter.ConversionFactor == 0 ? 1 : voucherItemParameter.ConversionFactor);
                        ExecuteQuery(command);
                    }

                    foreach (var voucherItemSerialNumber in voucherItem.SerialNumbers)
                    {
                        // Each serial number becomes one row with a quantity of 1 in value1 and
                        // value2. Its date and godown come from the serial entry, not from the
                        // voucher, and its text passes through ResizeSerialNumber before binding.
                        command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoItemSerialNo(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(command, "@vchItemSN", OleDbType.SmallInt, voucherItem.SerialNo);
                        AddInParameter(command, "@date", OleDbType.Date, voucherItemSerialNumber.Date);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, voucherItem.Code);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherItemSerialNumber.GodownCode);
                        AddInParameter(command, "@gridSN", OleDbType.Integer, voucherItemSerialNumber.GridSerialNo);
                        AddInParameter(command, "@serialNo", OleDbType.VarChar, ResizeSerialNumber(voucherItemSerialNumber.SerialNo));
                        AddInParameter(command, "@autoSrNo", OleDbType.Integer, 0);
                        AddInParameter(command, "@value1", OleDbType.Double, 1);
                        AddInParameter(command, "@value2", OleDbType.Double, 1);
                        // PurchasePrice fills both d1 and d2, and MRP and SalesPrice follow in d3
                        // and d4.
                        AddInParameter(command, "@d1", OleDbType.Double, voucherItemSerialNumber.PurchasePrice);
                        AddInParameter(command, "@d2", OleDbType.Double, voucherItemSerialNumber.PurchasePrice);
                        AddInParameter(command, "@d3", OleDbType.Double, voucherItemSerialNumber.MRP);
                        AddInParameter(command, "@d4", OleDbType.Double, voucherItemSerialNumber.SalesPrice);
                        AddInParameter(command, "@monthVal", OleDbType.SmallInt, voucherItemSerialNumber.MonthNo);
                        AddInParameter(command, "@c1", OleDbType.VarChar, voucherItemSerialNumber.Description1 ?? string.Empty);
                        AddInParameter(command, "@c2", OleDbType.VarChar, voucherItemSerialNumber.Description2 ?? string.Empty);
                        AddInParameter(command, "@c3", OleDbType.VarChar, voucherItemSerialNumber.Description3 ?? string.Empty);
                        AddInParameter(command, "@c4", OleDbType.VarChar, voucherItemSerialNumber.Description4 ?? string.Empty);
                        AddInParameter(command, "@c5", OleDbType.VarChar, voucherItemSerialNumber.Description5 ?? string.Empty);
                        AddInParameter(command, "@c6", OleDbType.VarChar, voucherItemSerialNumber.Description6 ?? string.Empty);
                        AddInParameter(command, "@c7", OleDbType.VarChar, voucherItemSerialNumber.Description7 ?? string.Empty);
                        AddInParameter(command, "@c8", OleDbType.VarChar, voucherItemSerialNumber.Description8 ?? string.Empty);
                        AddInParameter(command, "@c9", OleDbType.VarChar, voucherItemSerialNumber.Description9 ?? string.Empty);
                        AddInParameter(command, "@c10", OleDbType.VarChar, voucherItemSerialNumber.Description10 ?? string.Empty);
                        ExecuteQuery(command);
                    }
                }

                // The link to the original sale is written once per voucher, after all items.
                // Unlike the GST summary, this row takes the original sale's own date with no
                // fallback, and regType is fixed at 0.
                if (voucherToSync.OriginalSale != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoORGSalePurc(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherToSync.OriginalSale.VchNumber ?? string.Empty);
                    AddInParameter(command, "@vchDate", OleDbType.DBDate, GetDatePart(voucherToSync.OriginalSale.VchDate));
                    AddInParameter(command, "@taxableAmt", OleDbType.Double, voucherToSync.OriginalSale.TaxableAmount);
                    AddInParameter(command, "@taxAmt", OleDbType.Double, voucherToSync.OriginalSale.TaxAmount);
                    AddInParameter(command, "@regType", OleDbType.Integer, 0);
                    // Versions 17 and 18 also store TaxAmount1 and the surcharge amount.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, voucherToSync.OriginalSale.TaxAmount1);
                        AddInParameter(command, "@schgAmt", OleDbType.Double, voucherToSync.OriginalSale.SchgAmount);
                    }
                    ExecuteQuery(command);
                }

                // Each voucher tax becomes a bill-sundry row. With a Rate, value1 is the rate and
                // value2 is the voucher's SaleAmount; without one, both are 0. For example, Rate 5
                // and SaleAmount 1000 give 5 and 1000, and Amount goes into value3 either way.
                if (voucherToSync.VoucherTaxes != null 
                    && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (var voucherTax in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleReturnBillSundryIntoTran2(), transaction);
                        if (!seriesVocherConfiguration.B2)
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherSaleReturnBillSundry);
                        else
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherLedgerPostings);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherTax.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, voucherTax.SerialNo);
                        AddInParameter(command, "@value1", OleDbType.Double, voucherTax.Rate != null ? (double)voucherTax.Rate : 0);
                        AddInParameter(command, "@value2", OleDbType.Double, voucherTax.Rate == null ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", OleDbType.Double, voucherTax.Amount);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, vchCreationDate);
                        ExecuteQuery(command);
                    }
                }

                if (voucherToSync.Accounts != null 
                    && voucherToSync.Accounts.Count > 0)
                {
                    // Account lines are written one at a time, each followed by its folio update
                    // and its daily-sum update, all inside the transaction.
                    foreach (var voucherAccount in voucherToSync.Accounts)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleReturnAccountsEntryIntoTran2(), transaction);

                        if (!seriesVocherConfiguration.B2)
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherSaleReturnAccountEntry);
                        else
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherLedgerPostings);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherAccount.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, voucherAccount.SerialNo);
                        // The stored value ignores the sign the client sent: a credit becomes
                        // negative and anything else becomes positive. So an Amount of -250 stores
                        // 250 with a debit type and -250 with a credit type.
                        AddInParameter(command, "@value1", OleDbType.Double, voucherAccount.AmountType == (byte)AmountType.Credit ? Math.Abs(voucherAccount.Amount) * -1 : Math.Abs(voucherAccount.Amount));
                        AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, vchCreationDate);
                        ExecuteQuery(command);

                        var accountParentGroupCodes = (List<long>)null;
                        var folioTypeCode = 0;

                        // The account and its parent groups form the code list for the folio
                        // update, just as for items.
                        accountParentGroupCodes = GetParentGrouplist(voucherAccount.Code, 0, transaction);
                        accountParentGroupCodes.Add(voucherAccount.Code);
                        // A positive signed amount, meaning a non-zero debit line, picks
                        // SaleReturnWRTSaleAccCredit; a credit line or an amount of 0 picks
                        // SaleReturnWRTSaleAccDebit; monthIndex is then added.
                        folioTypeCode = (((voucherAccount.AmountType == (byte)AmountType.Credit ? Math.Abs(voucherAccount.Amount) * -1 : Math.Abs(voucherAccount.Amount)) > 0) ? (byte)FolioType.SaleReturnWRTSaleAccCredit : (byte)FolioType.SaleReturnWRTSaleAccDebit) + monthIndex;

                        // The folio type and the codes are formatted into the query text rather
                        // than bound, with the codes joined into a list such as 3,7,120; only the
                        // absolute amount is a parameter.
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioTypeCode, string.Join(",", accountParentGroupCodes)), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(voucherAccount.Amount));
                        ExecuteQuery(command);

                        if (CheckAccountingEnteryExistInDailySum(voucherAccount.Code, vchCreationDate, transaction))
                        {
                            // The signed value is passed into the query builder, while @amount
                            // binds the absolute Amount, as in the folio update. Both go into the
                            // same statement.
                            command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(voucherAccount.AmountType == (byte)AmountType.Credit ? Math.Abs(voucherAccount.Amount) * -1 : Math.Abs(voucherAccount.Amount)), transaction);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(voucherAccount.Amount));
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherAccount.Code);
                            AddInParameter(command, "@date", OleDbType.Date, vchCreationDate);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            // The insert builder also receives the signed amount, while @amount
                            // binds its absolute value, and masterCode2 is fixed at 0 for
                            // accounts.
                            command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(voucherAccount.AmountType == (byte)AmountType.Credit ? Math.Abs(voucherAccount.Amount) * -1 : Math.Abs(voucherAccount.Amount)), transaction);
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherAccount.Code);
                            AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                            AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Account);
                            AddInParameter(command, "@date", OleDbType.Date, vchCreationDate);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(voucherAccount.Amount));
                            ExecuteQuery(command);
                        }
                    }
                }

                // Settlement details become one row when present, and missing narrations become
                // empty strings.
                if (voucherToSync.SettlementDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertSettlementDetailsIntoPostDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                    AddInParameter(command, "@cashAmt", OleDbType.Double, voucherToSync.SettlementDetails.CashAmount);
                    AddInParameter(command, "@cashRecdAmt", OleDbType.Double, voucherToSync.SettlementDetails.CashRecdAmount);
                    AddInParameter(command, "@chequeAmt", OleDbType.Double, voucherToSync.SettlementDetails.ChequeAmount);
                    AddInParameter(command, "@cCAmt1", OleDbType.Double, voucherToSync.SettlementDetails.CC1Amount);
                    AddInParameter(command, "@cCAmt2", OleDbType.Double, voucherToSync.SettlementDetails.CC2Amount);
                    AddInParameter(command, "@cCAmt3", OleDbType.Double, voucherToSync.SettlementDetails.CC3Amount);
                    AddInParameter(command, "@cashNarr", OleDbType.VarChar, voucherToSync.SettlementDetails.CashNarr ?? string.Empty);
                    AddInParameter(command, "@chequeNarr", OleDbType.VarChar, voucherToSync.SettlementDetails.ChequeNarr ?? string.Empty);
                    AddInParameter(command, "@cCNarr1", OleDbType.VarChar, voucherToSync.SettlementDetails.CC1Narr ?? string.Empty);
                    AddInParameter(command, "@cCNarr2", OleDbType.VarChar, voucherToSync.SettlementDetails.CC2Narr ?? string.Empty);
                    AddInParameter(command, "@cCNarr3", OleDbType.VarChar, voucherToSync.SettlementDetails.CC3Narr ?? string.Empty);
                    // Version 14 stops after the narrations; other versions add the five
                    // settlement account codes in this order.
                    if (Company.Version != "14")
                    {
                        AddInParameter(command, "@cashAccCode", OleDbType.Integer, voucherToSync.SettlementDetails.CashAccCode);
                        AddInParameter(command, "@cCAccCode1", OleDbType.Integer, voucherToSync.SettlementDetails.CC1AccCode);
                        AddInParameter(command, "@cCAccCode2", OleDbType.Integer, voucherToSync.SettlementDetails.CC2AccCode);
                        AddInParameter(command, "@cCAccCode3", OleDbType.Integer, voucherToSync.SettlementDetails.CC3AccCode);
                        AddInParameter(command, "@chequeAccCode", OleDbType.Integer, voucherToSync.SettlementDetails.ChequeAccCode);
                    }
                    ExecuteQuery(command);
                }

                // Each cost-centre row also updates the folio for its cost centre and that cost
                // centre's parent groups; the account's folio is updated by its account line.
                if (voucherToSync.CostCentre != null 
                    && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var costCentre in voucherToSync.CostCentre)
                    {
                        // Each cost-centre row carries the cost centre and its account, with the
                        // client's Amount stored as given, sign included.
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, vchCreationDate);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, vchNo);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        var accountParentGroupCodes = (List<long>)null;
                        var folioTypeCode = 0;

                        accountParentGroupCodes = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        accountParentGroupCodes.Add(costCentre.CostCentreCode);
                        // Here the folio type follows the sign of the cost centre's own Amount:
                        // above 0 picks the credit code, and 0 or below picks the debit code,
                        // while the folio receives the absolute value.
                        folioTypeCode = ((costCentre.Amount > 0) ? (byte)FolioType.SaleReturnWRTSaleAccCredit : (byte)FolioType.SaleReturnWRTSaleAccDebit) + monthIndex;

                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioTypeCode, string.Join(",", accountParentGroupCodes)), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }

                if (voucherToSync.AccountReferences != null 
                    && voucherToSync.AccountReferences.Count > 0)
                {
                    // Each account reference is checked against the existing references of its
                    // account before its row is built. A failed check throws inside the
                    // transaction and names the account by its master name.
                    foreach (var accountReference in voucherToSync.AccountReferences)
                    {
                        // Method 1 creates a new reference: its number must not exist yet, it
                        // takes the next refCode, and its type is 1. The post-increment gives the
                        // first new reference the code fetched before the transaction and each
                        // later one the next integer.
                        if (accountReference.AdjustmentMethodType == 1)
                        {
                            if (IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));

                            command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, refCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, (short)1);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                            AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        else
                        {
                            // Any other method adjusts an existing reference: the number must
                            // already exist, the client's ReferenceCode and method are kept, and
                            // the type is 2.
                            if (!IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));

                            command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, accountReference.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, accountReference.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 2);
                            AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        // The shared slots are added after the five set in each branch, so both
                        // methods keep one slot order.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecordType.VoucherAccountsReference);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, accountReference.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter(command, "@date", OleDbType.DBDate, vchCreationDate);
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(accountReference.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, (short)2);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        // The voucher date is used as both the reference date and mfgDate, and cm1
                        // takes the godown code.
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, vchCreationDate);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                }

                // When B47 is set, a check-list row records the voucher with its creator, the
                // current time, the summed main and alternate quantities and the voucher amount; a
                // null Device becomes empty.
                if (multipleConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", OleDbType.SmallInt, (byte)2);
                    AddInParameter(command, "@actionType", OleDbType.SmallInt, (byte)1);
                    AddInParameter(command, "@vchCode", OleDbType.BigInt, vchCode);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    // The sums run over all items; for example, quantities 2, 3 and 5 give a
                    // mainQty of 10.
                    AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device != null ? voucherToSync.Device : string.Empty);
                    ExecuteQuery(command);
                }

                // The peddle row ties UID, MID, Username and Type to vchCode. It is the row the
                // duplicate check at the start looks for on the next submission, and it is written
                // in the same transaction as the voucher.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                // createdOn is bound from the current time, not from the voucher date. The
                // location text defaults to empty, while latitude and longitude are bound as
                // given.
                AddInParameter(command, "@createdOn", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(command, "@sId", OleDbType.Integer, vchCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);

                // The transaction is committed here, after the last command is dropped. Clearing
                // both leaves the finally block with nothing to end, as on the early-return path.
                DropCommand(command);
                command = null;
                EndTransaction(transaction, true);
                transaction = null;

                // These values are written back to the caller's object only after the commit has
                // succeeded, so they are set before the notification uses the voucher.
                voucherToSync.Code = vchCode;
                voucherToSync.Number = vchNo;
                // CurrencyName comes from the company configuration's C1, and TypeName from
                // BusyUtility.GetVoucherName with false.
                voucherToSync.CurrencyName = multipleConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The notification runs only after the voucher rows are committed, so an
                // exception thrown here cannot roll them back.
                if (notificationConfiguration != null)
                    this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                // flag stays false; the commit is done above. Any exception before it, and the
                // early return for an already-synced voucher, reach EndTransaction with flag false.
            }
            finally
            {
                // On success and on the early return, both values are null here. After an
                // exception, command holds the last statement created and the transaction is still
                // open, so EndTransaction receives it with flag false.
                DropCommand(command);
                EndTransaction(transaction, flag);
            }
        }
    }
}
