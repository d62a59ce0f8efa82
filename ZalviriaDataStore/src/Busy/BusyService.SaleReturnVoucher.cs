/*
 * Records a sale return voucher in the SQL Server database of the fiscal year its date falls in,
 * writing all its rows in one transaction. It checks the fiscal year and the series, party, sale
 * type, godown, item and unit masters. It returns early when the same peddle voucher was already
 * saved, then switches the instance's connection string to that year's database and reserves codes
 * and a voucher number. Inside the transaction it writes the header, optional details, per-item
 * stock and tax rows, sundries, accounts, settlement, cost centres, references, a checklist row
 * and the peddle link, then copies the results onto the input.
 */
namespace Zalviria.Data.Store.Busy
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using Zalviria.Data.SqlServer;
    using Entities;
    using Enumerations;

    internal partial class BusyServiceForSqlServer : SqlServerBase
    {
        #region Interface Members

        /// <summary>
        /// Saves the sales return voucher.
        /// </summary>
        /// <param name="voucherToSync">The voucher to sync.</param>
        /// <param name="notificationConfiguration">The notification configuration.</param>
        public void SaveSalesReturnVoucher(EDSSaleReturnVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // transaction and command start at their defaults so the finally block can run even
            // when validation throws or the duplicate check returns before either is created.
            // isCommitted starts false, so those paths never count as committed.
            var transaction = default(SqlTransaction);
            var isCommitted = false;
            var command = default(SqlCommand);
            try
            {
                // The voucher date picks the fiscal year and so the database used. The two checks
                // below throw the same message: one when that year's database is missing, the
                // other when BusyUtility.ValidateFinancialYear rejects the date against the year's
                // start date.
                var fiscalYear = GetFiscalYear(voucherToSync.Date);
                if (IsDatabaseExists(GetDatabase(fiscalYear)) == false)
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                var fiscalYearStartDate = GetFinancialYearStartDate(fiscalYear);
                var fiscalYearEndDate = GetFinancialYearEndDate(fiscalYearStartDate);
                if (BusyUtility.ValidateFinancialYear(fiscalYearStartDate, voucherToSync.Date) == false)
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                // This is fetched with the series code, the constant 6 and the voucher type. Its
                // B10 feeds the header's approval status, and its B2 picks the record types of the
                // item, bill sundry and account rows written later.
                var voucherSeriesApprovalConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // fiscalMonth is a month number counted from the fiscal-year start. It is added to
                // base column numbers for folio updates; with fiscalMonth 3, the item quantity
                // column 22 + fiscalMonth becomes 25.
                var fiscalMonth = BusyUtility.GetFinancialMonth(fiscalYearStartDate, voucherToSync.Date);
                // Every database call from here on runs against the fiscal-year database.
                // UpgradeDatabase is called after the switch, and the duplicate check, master
                // checks and code allocation below all run after it.
                SetConnectionString(GetDatabase(fiscalYear));
                UpgradeDatabase();
                var code = 0L;
                // code is assigned inside the condition. Because && short-circuits,
                // GetPeddleVoucherID runs only when a peddle record exists for this type, UID, MID
                // and username, and IsVoucherExist then checks that the voucher it points to is
                // still present. A peddle record whose voucher is gone does not stop the save, and
                // a new voucher is created.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username) == true && this.IsVoucherExist(voucherToSync.Type, code = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username)) == true)
                {
                    // On a repeat sync the caller gets the existing voucher code and nothing is
                    // written; Number, CurrencyName and TypeName stay as passed in. The return
                    // still goes through finally with no transaction opened, and it skips the
                    // notification at the end.
                    voucherToSync.Code = code;
                    return;
                }
                // The company configuration is fetched with 5. B9 and B78 decide whether the sale
                // type and godown are validated and kept, B117 gates the signature image, B136
                // feeds the approval status and B47 the checklist row, and C1 is copied to
                // CurrencyName.
                var configuration = GetCompanyConfiguration(5);
                // All validation runs before the transaction starts, so a missing master throws
                // before any row is written. Series and party are always checked; sale type is
                // checked only when B9 is set, and godown only when B78 is set.
                if (IsMasterExist((byte)21, voucherToSync.SeriesCode) == false)
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }
                if (IsMasterExist((byte)2, voucherToSync.PartyCode) == false)
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }
                if (configuration.B9 == true && IsMasterExist((byte)13, voucherToSync.SaleTypeCode) == false)
                {
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));
                }
                if (configuration.B78 == true && IsMasterExist((byte)11, voucherToSync.GodownCode) == false)
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                }
                // A null or empty item list is rejected here. The later per-item loops and the Sum
                // calls for the checklist therefore always see at least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                }

                // Every item's code and main unit must exist, and the first failure throws with
                // the missing code. AltUnit and PkgUnit, which some unit types store later, are
                // not checked here.
                foreach (var t in voucherToSync.Items)
                {
                    var item = t;
                    if (IsMasterExist((byte)6, item.Code) == false)
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));
                    }
                    if (IsMasterExist((byte)8, item.Unit) == false)
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                    }
                }

                // When a setting is off, the field on the input object itself is overwritten
                // instead of validated: sale type becomes 0 and godown becomes 201. These values
                // then reach the header, Tran2, daily-sum and reference rows.
                if (configuration.B9 == false)
                {
                    voucherToSync.SaleTypeCode = 0;
                }
                if (configuration.B78 == false)
                {
                    voucherToSync.GodownCode = 201;
                }

                // Both come from the series configuration, read with 1 and 6. seriesConfiguration
                // supplies C23 for the signature image. In numberConfiguration, I1 selects the
                // numbering mode and I2 is passed to the auto-number lookup.
                var seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var numberConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);
                // Voucher and reference codes are taken before the transaction begins. voucherCode
                // keys every row written below. referenceCode is used only by new references and
                // advances once for each of them.
                var voucherCode = GetNextVoucherCode();
                var referenceCode = GetNextReferenceCode();
                var voucherAutoNumber = 0;
                var voucherNumber = string.Empty;
                // An I1 of 1 builds the number from the next auto number for the series and date,
                // formatted with the fiscal year. An I1 of 2 takes the caller's Number and throws
                // if the series already has it for this type. Any other value leaves the number
                // empty and the auto number 0.
                switch (numberConfiguration.I1)
                {
                    case 1:
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, numberConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(numberConfiguration, voucherAutoNumber, fiscalYear);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber) == true)
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher date is split into a time part and a date part. vchDate is used by
                // the daily sums and by every creation and stock date. minDate fills date columns
                // when transport or original-sale details are absent.
                var vchTime = GetTimePart(voucherToSync.Date);
                var vchDate = GetDatePart(voucherToSync.Date);
                var minDate = GetMinDate();

                // The transaction starts only after all validation. Every write that follows is
                // bound to it and ends together in the finally block.
                transaction = BeginTransaction();
                // The query text depends on Company.Version, so the parameters bound here must
                // stay in step with each version's query. The party goes to masterCode1 and the
                // godown to masterCode2.
                command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoTran1(Company.Version), transaction);
                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, voucherAutoNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.BrokerCode);
                AddInParameter(command, "@cm6", SqlDbType.Int, voucherToSync.SaleAccountCode);
                // Amount is written twice, as the base-currency amount and as the original amount.
                // SaleAmount goes to its own column and is reused later for every bill sundry that
                // has a rate.
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", SqlDbType.Float, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
                // The approval status is 2 only when both the company B136 flag and the series B10
                // flag are true; otherwise it is 0.
                AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, (configuration.B136 == true && voucherSeriesApprovalConfiguration.B10 == true) ? 2 : 0);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, vchTime);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, vchDate);
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, vchDate);
                // Versions 17 and 18 take an extra GST parameter. It is 0 when there are no
                // billing details or the basis is AsPerPartyMaster, and 1 for any other basis.
                if (Company.Version == "17" || Company.Version == "18")
                {
                    AddInParameter(command, "@gstReportBasis", SqlDbType.Int, voucherToSync.BillingDetails == null ? 0 : voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? 0 : 1);
                }
                ExecuteQuery(command);

                // The other-info row is written when there is a narration or transport details.
                // Missing pieces fall back to empty strings and minDate, so every parameter is
                // always bound.
                if (string.IsNullOrEmpty(voucherToSync.Narration) == false || voucherToSync.TransportDetails != null)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, voucherToSync.TransportDetails == null ? minDate : GetDatePart(voucherToSync.TransportDetails.Date));
                    AddInParameter(command, "@grNo", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.Transport ?? string.Empty);
                    AddInParameter(command, "@station", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.VechileNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                // In the billing row every string is coalesced to empty. ITPAN is bound for every
                // version except 14, and state code and dealer type only for 17 and 18, matching
                // the version-specific query text.
                if (voucherToSync.BillingDetails != null)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertBillingDetailsIntoBillingDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@partyName", SqlDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? string.Empty);
                    AddInParameter(command, "@address1", SqlDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? string.Empty);
                    AddInParameter(command, "@address2", SqlDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? string.Empty);
                    AddInParameter(command, "@address3", SqlDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? string.Empty);
                    AddInParameter(command, "@address4", SqlDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? string.Empty);
                    AddInParameter(command, "@mobileNo", SqlDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? string.Empty);
                    AddInParameter(command, "@email", SqlDbType.VarChar, voucherToSync.BillingDetails.Email ?? string.Empty);
                    if (Company.Version != "14")
                    {
                        AddInParameter(command, "@ITPAN", SqlDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? string.Empty);
                    }
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        AddInParameter(command, "@stateCode", SqlDbType.Int, voucherToSync.BillingDetails.StateCode);
                        AddInParameter(command, "@typeOfDealer", SqlDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }
                    AddInParameter(command, "@GSTNo", SqlDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                // The signature is saved only when it is not blank and configuration B117 is on.
                // Its name uses seriesConfiguration.C23 and the voucher number, so this step has
                // to follow number assignment.
                if (string.IsNullOrWhiteSpace(voucherToSync.Signature) == false && configuration.B117 == true)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }

                // Each item is written in this order: folio totals, daily inventory sum, the Tran2
                // line, the GST summary on versions 17 and 18, parameter rows and serial-number
                // rows. Every command is bound to the transaction.
                foreach (var t in voucherToSync.Items)
                {
                    var item = t;
                    var folioCodes = default(List<long>);
                    // GetParentGrouplist returns the codes above the item, and the item's own code
                    // is appended, so each AddSaleIntoFolio1 call covers the item and all its
                    // groups. Quantity goes to 22 and 46 plus fiscalMonth, and Amount to 70 plus
                    // fiscalMonth; with fiscalMonth 2 those columns are 24, 48 and 72.
                    folioCodes = GetParentGrouplist(item.Code, 0, transaction);
                    folioCodes.Add(item.Code);
                    AddSaleIntoFolio1(transaction, 22 + fiscalMonth, item.Quantity, folioCodes);
                    AddSaleIntoFolio1(transaction, 46 + fiscalMonth, item.Quantity, folioCodes);
                    AddSaleIntoFolio1(transaction, 70 + fiscalMonth, item.Amount, folioCodes);

                    // If a daily-sum row already exists for this item, godown and date, the
                    // quantity and amount are added through the update query. Otherwise a new row
                    // is seeded from the previous day's closing stock.
                    if (CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, vchDate, transaction) == true)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(item.Quantity), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", SqlDbType.Date, vchDate);
                        AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
                        AddInParameter(command, "@d1", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@d2", SqlDbType.Float, item.Quantity);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // Closing stock is the stock at the end of the previous day plus this
                        // return's quantity. With 40 in stock yesterday and 5 returned, 45 is
                        // written to both d1 and d2. The item's UnitType is passed to the stock
                        // lookup.
                        var stock = GetItemClosingStock(command, transaction, voucherToSync.GodownCode, item.Code, vchDate.AddDays(-1), item.UnitType);
                        var closingStock = stock + item.Quantity;
                        command = CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(item.Quantity), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", SqlDbType.Int, 6);
                        AddInParameter(command, "@date", SqlDbType.Date, vchDate);
                        AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
                        AddInParameter(command, "@d1", SqlDbType.Float, closingStock);
                        AddInParameter(command, "@d2", SqlDbType.Float, closingStock);
                        ExecuteQuery(command);
                    }

                    // The Tran2 line gets record type 9 when the series B2 flag is false and 2
                    // when it is true. Bill sundry rows use 10 and 3, and account rows use 8 and
                    // 1, under the same flag.
                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnVoucherIntoTran2(Company.Version), transaction);
                    if (voucherSeriesApprovalConfiguration.B2 == false)
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)9);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)2);
                    }
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@value1", SqlDbType.Float, item.Quantity);
                    AddInParameter(command, "@value2", SqlDbType.Float, item.AltQuantity);
                    AddInParameter(command, "@value3", SqlDbType.Float, item.Amount);
                    // The unit type chooses which quantity, price and second unit are stored. Alt
                    // uses AltQuantity, AltPrice and AltUnit with d8 as 1 / ConversionFactor, so a
                    // factor of 12 gives about 0.0833 and 0 gives 1. Main stores Quantity and
                    // Price, uses Unit for both units and sets d8 to 1. Packaging uses
                    // PkgQuantity, PkgPrice and PkgUnit with the factor as given. A discount
                    // replaces d2 and d6 and fills d9, d10, cm7 and c1. An unlisted unit type
                    // binds none of these.
                    switch (item.UnitType)
                    {
                        case DSUnitType.Alt:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.AltQuantity);
                            AddInParameter(command, "@d2", SqlDbType.Float, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.AltPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            AddInParameter(command, "@d8", SqlDbType.Float, item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.AltUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Main:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.Quantity);
                            AddInParameter(command, "@d2", SqlDbType.Float, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.Price);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            AddInParameter(command, "@d8", SqlDbType.Float, 1);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Packaging:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.PkgQuantity);
                            AddInParameter(command, "@d2", SqlDbType.Float, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.PkgPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            AddInParameter(command, "@d8", SqlDbType.Float, item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.PkgUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                    }
                    // Tax columns are filled only for item-wise taxation. For Local, d11 is the
                    // sum of the CGST, SGST and IGST amounts (9 + 9 + 0 = 18), with CGST in d12
                    // and d14 and SGST in d33 and d34. For Inter_State, IGST fills d11, d12 and
                    // d14 and the SGST columns are 0. Both branches read item.Tax directly, so an
                    // item-wise voucher needs Tax set on every item.
                    if (voucherToSync.RegionType == DSRegionType.Local && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float, item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, item.Tax.CgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, item.Tax.CgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, item.Tax.SgstRate);
                        AddInParameter(command, "@d34", SqlDbType.Float, item.Tax.SgstAmount);
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float, item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, item.Tax.IgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, item.Tax.IgstAmount);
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
                    // MRP, party and sale type are bound for every unit type and region, and
                    // cfMode is always 0.
                    AddInParameter(command, "@d18", SqlDbType.Float, item.MRPPrice);
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", SqlDbType.SmallInt, 0);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, vchDate);
                    ExecuteQuery(command);

                    // The original sale number and date come from OriginalSale when it is present,
                    // and are otherwise empty and minDate. The party's state fields are bound
                    // twice, once as the party state and once as the billing-detail state.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@orgVchNo", SqlDbType.VarChar, voucherToSync.OriginalSale == null ? string.Empty : voucherToSync.OriginalSale.VchNumber ?? string.Empty);
                        AddInParameter(command, "@orgVchDate", SqlDbType.DateTime, voucherToSync.OriginalSale == null ? minDate : GetDatePart(voucherToSync.OriginalSale.VchDate));
                        AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", SqlDbType.Int, item.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", SqlDbType.Int, voucherToSync.SaleTypeCode);
                        AddInParameter(command, "@hsnCode", SqlDbType.VarChar, item.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", SqlDbType.VarChar, item.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", SqlDbType.Float, item.Amount);
                        // Any region other than Local is treated as IGST here. Unlike the Tran2
                        // tax columns, this row is written for every item on versions 17 and 18,
                        // whatever the taxation type, with zeros for an item without a Tax.
                        AddInParameter(command, "@taxRate", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", SqlDbType.Float, item.Amount);
                        AddInParameter(command, "@itemMainQty", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@itemAltQty", SqlDbType.Float, item.AltQuantity);
                        ExecuteQuery(command);
                    }

                    // Parameters is iterated without a null check, so every item needs a non-null
                    // list, which may be empty. Each entry becomes one parameter-detail row with
                    // record type 2, tied to its item by the item's SerialNo.
                    foreach (var t1 in item.Parameters)
                    {
                        var parameter = t1;
                        command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(command, "@date", SqlDbType.DateTime, vchDate);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)2);
                        AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@serialNo", SqlDbType.SmallInt, parameter.SerialNo);
                        AddInParameter(command, "@p1Value", SqlDbType.VarChar, parameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", SqlDbType.VarChar, parameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", SqlDbType.VarChar, parameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", SqlDbType.VarChar, parameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", SqlDbType.VarChar, parameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", SqlDbType.VarChar, parameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(command, "@quantity", SqlDbType.Float, parameter.Quantity);
                        AddInParameter(command, "@altQuantity", SqlDbType.Float, parameter.AltQuantity);
                        AddInParameter(command, "@price", SqlDbType.Float, parameter.Price);
                        AddInParameter(command, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                        AddInParameter(command, "@amount", SqlDbType.Float, parameter.Amount);
                        // Versions 16, 17 and 18 also get d7 to d9. Without a discount these are
                        // the parameter's own amount, price and alt price. With a discount, d7
                        // becomes the whole item's Amount and d8 and d9 take the discount's
                        // prices. Every version gets d6 as the conversion factor, with 0 replaced
                        // by 1.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                            AddInParameter(command, "@d7", SqlDbType.Float, item.Discount == null ? parameter.Amount : item.Amount);
                            AddInParameter(command, "@d8", SqlDbType.Float, item.Discount == null ? parameter.Price : item.Discount.Price);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? parameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                        {
                            AddInParameter(command, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                        }
                        ExecuteQuery(command);
                    }

                    // SerialNumbers must also be non-null. Each serial becomes one row with both
                    // quantities fixed at 1, using its own date and godown rather than the
                    // voucher's. The number passes through ResizeSerialNumber before it is bound.
                    foreach (var t2 in item.SerialNumbers)
                    {
                        var serialNumber = t2;
                        command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoItemSerialNo(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchItemSN", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.Date, serialNumber.Date);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@mcCode", SqlDbType.Int, serialNumber.GodownCode);
                        AddInParameter(command, "@gridSN", SqlDbType.Int, serialNumber.GridSerialNo);
                        AddInParameter(command, "@serialNo", SqlDbType.VarChar, ResizeSerialNumber(serialNumber.SerialNo));
                        AddInParameter(command, "@autoSrNo", SqlDbType.Int, 0);
                        AddInParameter(command, "@value1", SqlDbType.Float, 1);
                        AddInParameter(command, "@value2", SqlDbType.Float, 1);
                        AddInParameter(command, "@d1", SqlDbType.Float, serialNumber.PurchasePrice);
                        AddInParameter(command, "@d2", SqlDbType.Float, serialNumber.PurchasePrice);
                        AddInParameter(command, "@d3", SqlDbType.Float, serialNumber.MRP);
                        AddInParameter(command, "@d4", SqlDbType.Float, serialNumber.SalesPrice);
                        AddInParameter(command, "@monthVal", SqlDbType.SmallInt, serialNumber.MonthNo);
                        AddInParameter(command, "@c1", SqlDbType.VarChar, serialNumber.Description1 ?? string.Empty);
                        AddInParameter(command, "@c2", SqlDbType.VarChar, serialNumber.Description2 ?? string.Empty);
                        AddInParameter(command, "@c3", SqlDbType.VarChar, serialNumber.Description3 ?? string.Empty);
                        AddInParameter(command, "@c4", SqlDbType.VarChar, serialNumber.Description4 ?? string.Empty);
                        AddInParameter(command, "@c5", SqlDbType.VarChar, serialNumber.Description5 ?? string.Empty);
                        AddInParameter(command, "@c6", SqlDbType.VarChar, serialNumber.Description6 ?? string.Empty);
                        AddInParameter(command, "@c7", SqlDbType.VarChar, serialNumber.Description7 ?? string.Empty);
                        AddInParameter(command, "@c8", SqlDbType.VarChar, serialNumber.Description8 ?? string.Empty);
                        AddInParameter(command, "@c9", SqlDbType.VarChar, serialNumber.Description9 ?? string.Empty);
                        AddInParameter(command, "@c10", SqlDbType.VarChar, serialNumber.Description10 ?? string.Empty);
                        ExecuteQuery(command);
                    }
                }

                // At most one original-sale row is written, keyed by the new voucher code, with
                // the original number, date and tax amounts; regType is fixed at 0.
                if (voucherToSync.OriginalSale != null)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoORGSalePurc(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherToSync.OriginalSale.VchNumber ?? string.Empty);
                    AddInParameter(command, "@vchDate", SqlDbType.DateTime, GetDatePart(voucherToSync.OriginalSale.VchDate));
                    AddInParameter(command, "@taxableAmt", SqlDbType.Float, voucherToSync.OriginalSale.TaxableAmount);
                    AddInParameter(command, "@taxAmt", SqlDbType.Float, voucherToSync.OriginalSale.TaxAmount);
                    AddInParameter(command, "@regType", SqlDbType.Int, 0);
                    AddInParameter(command, "@taxAmt1", SqlDbType.Float, voucherToSync.OriginalSale.TaxAmount1);
                    AddInParameter(command, "@schgAmt", SqlDbType.Float, voucherToSync.OriginalSale.SchgAmount);
                    ExecuteQuery(command);
                }

                // Each bill sundry becomes a Tran2 row. When a rate is given, value1 is the rate
                // and value2 is the voucher's SaleAmount; with no rate both are 0 and only Amount
                // is recorded. A rate of 5 on a SaleAmount of 1000 stores 5, 1000 and the sundry's
                // amount.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (var t in voucherToSync.VoucherTaxes)
                    {
                        var tax = t;
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnBillSundryIntoTran2(), transaction);
                        if (voucherSeriesApprovalConfiguration.B2 == false)
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)10);
                        }
                        else
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)3);
                        }
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, tax.Code);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, tax.SerialNo);
                        AddInParameter(command, "@value1", SqlDbType.Float, tax.Rate ?? 0);
                        AddInParameter(command, "@value2", SqlDbType.Float, tax.Rate == null ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", SqlDbType.Float, tax.Amount);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, vchDate);
                        ExecuteQuery(command);
                    }
                }

                // Each account entry is written to Tran2, then to the folio of the account and its
                // parent groups, then to the daily sum. AmountType 1 makes the signed value
                // positive and any other type makes it negative, whatever sign Amount had.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    foreach (var t in voucherToSync.Accounts)
                    {
                        var account = t;
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnAccountsEntryIntoTran2(), transaction);
                        if (voucherSeriesApprovalConfiguration.B2 == false)
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)8);
                        }
                        else
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
                        }
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, account.SerialNo);
                        // For example, AmountType 1 with Amount -500 stores 500, and AmountType 2
                        // with Amount 500 stores -500.
                        AddInParameter(command, "@value1", SqlDbType.Float, account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, vchDate);
                        ExecuteQuery(command);

                        var folioCodes = default(List<long>);
                        folioCodes = GetParentGrouplist(account.Code, 0, transaction);
                        folioCodes.Add(account.Code);
                        // A positive signed value goes to column 22 plus fiscalMonth, and a zero
                        // or negative one to 10 plus fiscalMonth; the bound value is always the
                        // absolute amount. With fiscalMonth 4 and Amount 500, AmountType 1 adds
                        // 500 to column 26, while any other type adds 500 to column 14.
                        var column = ((account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1) > 0 ? 22 : 10) + fiscalMonth;
                        // The column number and the comma-joined codes are formatted into the
                        // query text, so codes 7, 15 and 30 become 7,15,30. Only the amount is
                        // passed as a parameter.
                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), column, string.Join(",", folioCodes)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(account.Amount));
                        ExecuteQuery(command);

                        // The signed value is passed to the query builder on both the update and
                        // the insert path, while @amount binds Amount as supplied. A new daily-sum
                        // row gets masterType 2 and masterCode2 0.
                        if (CheckAccountingEnteryExistInDailySum(account.Code, vchDate, transaction) == true)
                        {
                            command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1), transaction);
                            AddInParameter(command, "@amount", SqlDbType.Float, account.Amount);
                            AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                            AddInParameter(command, "@date", SqlDbType.Date, vchDate);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1), transaction);
                            AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                            AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                            AddInParameter(command, "@masterType", SqlDbType.Int, 2);
                            AddInParameter(command, "@date", SqlDbType.Date, vchDate);
                            AddInParameter(command, "@amount", SqlDbType.Float, account.Amount);
                            ExecuteQuery(command);
                        }
                    }
                }

                if (voucherToSync.SettlementDetails != null)
                {
                    // At most one settlement row is written. The amounts and account codes are
                    // bound as given, and the narrations are coalesced to empty.
                    command = CreateCommand(QueryHelperForSqlServer.InsertSettlementDetailsIntoPostDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@cashAmt", SqlDbType.Float, voucherToSync.SettlementDetails.CashAmount);
                    AddInParameter(command, "@cashRecdAmt", SqlDbType.Float, voucherToSync.SettlementDetails.CashRecdAmount);
                    AddInParameter(command, "@chequeAmt", SqlDbType.Float, voucherToSync.SettlementDetails.ChequeAmount);
                    AddInParameter(command, "@cCAmt1", SqlDbType.Float, voucherToSync.SettlementDetails.CC1Amount);
                    AddInParameter(command, "@cCAmt2", SqlDbType.Float, voucherToSync.SettlementDetails.CC2Amount);
                    AddInParameter(command, "@cCAmt3", SqlDbType.Float, voucherToSync.SettlementDetails.CC3Amount);
                    AddInParameter(command, "@cashNarr", SqlDbType.VarChar, voucherToSync.SettlementDetails.CashNarr ?? string.Empty);
                    AddInParameter(command, "@chequeNarr", SqlDbType.VarChar, voucherToSync.SettlementDetails.ChequeNarr ?? string.Empty);
                    AddInParameter(command, "@cCNarr1", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC1Narr ?? string.Empty);
                    AddInParameter(command, "@cCNarr2", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC2Narr ?? string.Empty);
                    AddInParameter(command, "@cCNarr3", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC3Narr ?? string.Empty);
                    AddInParameter(command, "@cashAccCode", SqlDbType.Int, voucherToSync.SettlementDetails.CashAccCode);
                    AddInParameter(command, "@cCAccCode1", SqlDbType.Int, voucherToSync.SettlementDetails.CC1AccCode);
                    AddInParameter(command, "@cCAccCode2", SqlDbType.Int, voucherToSync.SettlementDetails.CC2AccCode);
                    AddInParameter(command, "@cCAccCode3", SqlDbType.Int, voucherToSync.SettlementDetails.CC3AccCode);
                    AddInParameter(command, "@chequeAccCode", SqlDbType.Int, voucherToSync.SettlementDetails.ChequeAccCode);
                    ExecuteQuery(command);
                }

                // Each cost centre gets a Tran5 row and a folio update for the centre and its
                // parent groups. The column is 22 plus fiscalMonth for a positive amount and 10
                // plus fiscalMonth for zero or negative. Because the bound value is absolute, -250
                // with fiscalMonth 1 adds 250 to column 11.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var t in voucherToSync.CostCentre)
                    {
                        var costCentre = t;
                        command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, vchDate);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", SqlDbType.Float, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        var folioCodes = default(List<long>);
                        folioCodes = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        folioCodes.Add(costCentre.CostCentreCode);
                        var column = (costCentre.Amount > 0 ? 22 : 10) + fiscalMonth;
                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), column, string.Join(",", folioCodes)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }

                // A reference with AdjustmentMethodType 1 is new: its number must not already
                // exist for the account, and it takes the next reserved reference code. Any other
                // method must match an existing number, keeps its supplied ReferenceCode and
                // method, and is stored with type 2. A violation throws with the account name from
                // GetMasterName.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var t in voucherToSync.AccountReferences)
                    {
                        var reference = t;
                        if (reference.AdjustmentMethodType == 1)
                        {
                            if (IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber) == true)
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)2, reference.AccountCode), reference.RefNumber));
                            }
                            command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoTran3(), transaction);

                            // The post-increment binds the current code and then advances it, so
                            // two new references in one voucher get N and N+1.
                            AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, 1);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 1);
                            AddInParameter(command, "@No", SqlDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, reference.Amount);
                        }
                        else
                        {
                            if (IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber) == false)
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)2, reference.AccountCode), reference.RefNumber));
                            }
                            command = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoTran3(), transaction);

                            AddInParameter(command, "@refCode", SqlDbType.Int, reference.ReferenceCode);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, reference.AdjustmentMethodType);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 2);
                            AddInParameter(command, "@No", SqlDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, reference.Amount);
                        }

                        // These parameters are shared by both kinds of reference, added to the
                        // command whose method-specific parameters were bound above. Status is 2,
                        // balance is 0, and the godown is stored in cm1.
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, reference.AccountCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, reference.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.DateTime, vchDate);
                        AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(reference.DueDate));
                        AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
                        AddInParameter(command, "@balance1", SqlDbType.Float, 0);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", SqlDbType.DateTime, vchDate);
                        AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                }

                // With B47 on, a checklist row records the creator, the current time, the summed
                // main and alt quantities of all items, the voucher amount and the device name,
                // with empty approval notes. Items with quantities 3 and 2 give a mainQty of 5.
                if (configuration.B47 == true)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, (short)2);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, (short)1);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    // The creation time here is the clock at save time, not the voucher time used
                    // for the header.
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(command, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(command);
                }

                // This peddle row carries the type, UID, MID and username that the check at the
                // start of the method reads, with sId set to the new voucher code. Once it is
                // committed, repeating the same sync returns that code instead of saving again.
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);

                // The results are written back onto the input: the new code, the final voucher
                // number (generated or supplied), the currency name from configuration C1, and the
                // voucher type name.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = configuration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // This flag is set only after every write has succeeded. Any earlier throw
                // reaches the finally block with isCommitted still false.
                isCommitted = true;
            }
            finally
            {
                // finally runs after success, after any throw and after the early duplicate
                // return; on that return, command and transaction are still at their defaults.
                // DropCommand gets only the last command object, and EndTransaction gets the
                // transaction together with the isCommitted flag.
                DropCommand(command, false);
                EndTransaction(transaction, isCommitted, true);
            }

            // Notification runs only after EndTransaction has committed the voucher.
            if (isCommitted && notificationConfiguration != null)
            {
                // The notification uses the party, series, username and type of the saved voucher,
                // after Code and Number have been filled in.
                this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
        }

        #endregion
    }
}
