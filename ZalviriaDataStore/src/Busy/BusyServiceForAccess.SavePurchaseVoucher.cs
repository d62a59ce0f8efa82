/*
 * Saves one purchase voucher into the current company's Access database for the voucher's fiscal
 * year. If a log row already ties the caller's UID, MID, username and type to a stored voucher, it
 * only returns that voucher's code. Otherwise it checks the masters and picks a voucher number
 * outside any transaction. It then opens one OleDb transaction and writes the header, the optional
 * narration, billing and settlement rows, the item, bill-sundry, account, cost-centre and
 * reference rows, and the folio and daily-summary totals. Company.Version picks both the query
 * text and which parameters are added, and the calls stay in query order because OleDb text
 * commands bind parameters by position. After the commit, the stored code, number, currency name
 * and type name are written back onto the voucher object, and a notification may be sent.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Entities;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Save Voucher...

        /// <summary>
        /// Gives no return value. The caller reads the results from voucherToSync, whose Code,
        /// Number, CurrencyName and TypeName are set on success. Each validation failure throws a
        /// plain Exception whose message starts with the company code, or with the account name for
        /// reference errors. notificationConfiguration may be null, and then no notification is
        /// sent.
        /// </summary>
        public void SavePurchaseVoucher(EDSPurchaseVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These are declared outside the try so that the finally block can still reach
            // whichever transaction and command are live when the method leaves.
            OleDbTransaction transaction = null;
            bool success = false;
            OleDbCommand command = null;
            try
            {
                // The fiscal year comes from the voucher date, and each year has its own database
                // file. A date whose year has no file is rejected here with the same message used
                // by the date check below.
                short fiscalYear = GetFiscalYear(voucherToSync.Date);
                if (!File.Exists(GetDatabase(fiscalYear))) throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                DateTime financialYearStartDate = GetFinancialYearStartDate(fiscalYear);
                DateTime financialYearEndDate = GetFinancialYearEndDate(financialYearStartDate);
                // A second check compares the voucher date with the start of the computed
                // financial year. It uses the same "not valid" message, so the two failures cannot
                // be told apart by their text.
                if ((!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))) throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                BusyConfiguration voucherApprovalConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (byte)EntityType.PurchaseVoucher, voucherToSync.Type);
                // The month index inside the financial year is used below as an offset into the
                // folio slots, for example 22 + financialMonth. Every folio update in this method
                // depends on it.
                int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);
                // From this point on, every read and write goes to the year database chosen above.
                // UpgradeDatabase runs on that database before any voucher data is read from it.
                SetConnectionString(GetDatabase(fiscalYear));
                UpgradeDatabase();
                long peddleVoucherId;
                // Duplicate guard. The lookup key is the same four values that the peddle voucher
                // log row written near the end of this method stores: type, UID, MID and username.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleVoucherId = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // The early return happens only when the logged code still points at an
                    // existing voucher, and it sets only Code, not Number or the names. If the log
                    // row exists but the voucher does not, execution falls through and saves a new
                    // voucher, which also adds another log row.
                    if (IsVoucherExist(voucherToSync.Type, peddleVoucherId))
                    {
                        voucherToSync.Code = peddleVoucherId;
                        return;
                    }
                }
                // This company-level configuration supplies the flags used throughout: B9
                // (purchase type), B78 (godown), B117 (signature), B136 (approval status), B47
                // (approval log) and C1 (currency name).
                BusyConfiguration configurationForObjectIssue = GetCompanyConfiguration((byte)EntityType.ObjectIssue);
                #region Master Validations...
                // Master checks run before the transaction opens, so a missing series, party, item
                // or unit throws before any row is written.
                if (!IsMasterExist((byte)EntityType.Series, voucherToSync.SeriesCode)) throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                if (!IsMasterExist((byte)EntityType.Account, voucherToSync.PartyCode)) throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                // The purchase type and godown masters are checked only when their company flags
                // are on. When a flag is off, the code is overwritten a few lines below instead of
                // being validated.
                if (configurationForObjectIssue.B9 && !IsMasterExist((byte)EntityType.PurchaseType, voucherToSync.PurchaseTypeCode)) throw new Exception(string.Format("{0}: PurchaseType master \"{1}\" does not exists.", Company.Code, voucherToSync.PurchaseTypeCode));
                if (configurationForObjectIssue.B78 && !IsMasterExist((byte)EntityType.Godown, voucherToSync.GodownCode)) throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                // A null or empty item list is rejected here. Because of this, the item loop,
                // Items.Sum in the approval log and the per-item folio updates can all rely on at
                // least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0) throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                foreach (var item in voucherToSync.Items)
                {
                    // Each item's main Unit is checked against the unit master. This loop checks
                    // only Code and Unit.
                    if (!IsMasterExist((byte)EntityType.Item, item.Code)) throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));
                    if (!IsMasterExist((byte)EntityType.Unit, item.Unit)) throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }
                #endregion
                // These overwrites come after validation. With B9 off, the purchase type written
                // to the header, item and GST rows is 0. With B78 off, the godown is 201
                // everywhere, including the daily-summary and reference rows.
                if (!configurationForObjectIssue.B9) voucherToSync.PurchaseTypeCode = (Int64)0;
                if (!configurationForObjectIssue.B78) voucherToSync.GodownCode = (Int64)201; // Default Godown
                // The general series configuration is used only for C23, the signature location.
                // The voucher series configuration drives numbering through I1, I2 and the format
                // used by GetVoucherNumber.
                BusyConfiguration seriesGeneralConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)EntityType.Configuration);
                BusyConfiguration seriesVoucherConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)EntityType.PurchaseVoucher);
                // Both codes are taken before the transaction begins. voucherCode keys every row
                // written for this voucher. refCode is the first code handed out to new references
                // and is increased once for each new reference.
                Int64 voucherCode = GetNextVoucherCode();
                Int64 refCode = GetNextReferenceCode();
                int voucherNumberAutomaticOrManual = 0;
                string voucherNumber = string.Empty;
                // I1 = 1 means automatic numbering: the next auto number for the series and date,
                // formatted with the fiscal year. I1 = 2 means manual numbering: the caller's
                // Number is used and must not already exist in the series for this type. For any
                // other I1, the auto number stays 0 and the voucher number stays empty.
                switch (seriesVoucherConfiguration.I1)
                {
                    case 1:
                        voucherNumberAutomaticOrManual = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesVoucherConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesVoucherConfiguration, voucherNumberAutomaticOrManual, fiscalYear);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        // The duplicate check applies only in manual mode. In automatic mode, the
                        // number comes from GetNextVoucherAutoNumber and is not checked here.
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber)) throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        break;
                }
                // The date and time parts are split once and reused for every row. minimumDate
                // fills the transport date in the other-info row when no transport details are
                // given.
                DateTime timePart = GetTimePart(voucherToSync.Date);
                DateTime datePart = GetDatePart(voucherToSync.Date);
                DateTime minimumDate = GetMinDate();
                // Every command created after this point is given this transaction. Nothing is
                // written to the year database before it, and everything that follows is written
                // inside it.
                transaction = BeginTransaction();
                // Header row. The query text depends on Company.Version, and the parameters must
                // be added in the same order as its placeholders. gstReportBasis is appended last,
                // and only for versions 17 and 18.
                command = CreateCommand(QueryHelperForAccess.InsertPurchaseIntoTran1(Company.Version), transaction);
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherNumberAutomaticOrManual);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                AddInParameter(command, "@cm6", OleDbType.Integer, voucherToSync.PurchaseAccountCode);
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", OleDbType.Double, voucherToSync.PurchaseAmount);
                // The original amount field gets the same value as the base-currency amount.
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                // Approval status is 2 only when both the company flag B136 and the series
                // approval flag B10 are on. For example, B136 true with B10 false gives 0.
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, configurationForObjectIssue.B136 && voucherApprovalConfiguration.B10 ? 2 : 0);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", OleDbType.Date, timePart);
                AddInParameter(command, "@creationDate", OleDbType.Date, datePart);
                AddInParameter(command, "@stockUpdationDate", OleDbType.Date, datePart);
                if (Company.Version == "17" || Company.Version == "18")
                {
                    // With no billing details, the value is 0. With billing details, it is 0 for
                    // AsPerPartyMaster and 1 for any other report basis.
                    AddInParameter(command, "@gstReportBasis", OleDbType.Integer, voucherToSync.BillingDetails == null ? 0 : voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? 0 : 1);
                }
                ExecuteQuery(command);
                // The other-info row is written when there is a non-empty narration or any
                // transport details. Each missing part is written as an empty string, or as
                // minimumDate for the transport date.
                if (!string.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.DBDate, voucherToSync.TransportDetails == null ? minimumDate : GetDatePart(voucherToSync.TransportDetails.Date));
                    AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.Transport ?? string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.VechileNo ?? string.Empty);
                    ExecuteQuery(command);
                }
                // The billing-details parameter list depends on the version. ITPAN is added for
                // every version except 14, state code and dealer type only for 17 and 18, and
                // GSTNo is always added last.
                if (voucherToSync.BillingDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertBillingDetailsIntoBillingDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@partyName", OleDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? string.Empty);
                    AddInParameter(command, "@address1", OleDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? string.Empty);
                    AddInParameter(command, "@address2", OleDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? string.Empty);
                    AddInParameter(command, "@address3", OleDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? string.Empty);
                    AddInParameter(command, "@address4", OleDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? string.Empty);
                    AddInParameter(command, "@mobileNo", OleDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? string.Empty);
                    AddInParameter(command, "@email", OleDbType.VarChar, voucherToSync.BillingDetails.Email ?? string.Empty);
                    if (Company.Version != "14")
                    {
                        AddInParameter(command, "@ITPAN", OleDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? string.Empty);
                    }
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        AddInParameter(command, "@stateCode", OleDbType.Integer, voucherToSync.BillingDetails.StateCode);
                        AddInParameter(command, "@typeofDealer", OleDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }
                    AddInParameter(command, "@GSTNo", OleDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? string.Empty);
                    ExecuteQuery(command);
                }
                // The signature is saved only when it is non-blank and company flag B117 is on.
                // The voucher number is passed along, which may be an empty string for an
                // unrecognised I1. This call runs before the item rows, so a later failure in this
                // method happens after it has already run.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && configurationForObjectIssue.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesGeneralConfiguration.C23, voucherNumber);
                }
                // One list variable is reused for every folio update below. Each use resets it and
                // rebuilds it from GetParentGrouplist.
                List<Int64> parentCodeList = null;
                foreach (var itemToSync in voucherToSync.Items)
                {
                    #region Folio
                    parentCodeList = null;
                    // The parent-group list for the item is built inside the transaction, and then
                    // the item's own code is appended. Each folio update therefore touches the
                    // item and all its groups.
                    parentCodeList = GetParentGrouplist(itemToSync.Code, (Int64)0, transaction);
                    parentCodeList.Add(itemToSync.Code);
                    // Three folio slots are updated per item, offset by the financial month.
                    // Quantity goes to 22+m and 46+m, and Amount goes to 70+m. For example, with m
                    // = 4 the quantity goes to 26 and 50 and the amount to 74.
                    AddSaleIntoFolio1(transaction, 22 + financialMonth, itemToSync.Quantity, parentCodeList);
                    AddSaleIntoFolio1(transaction, 46 + financialMonth, itemToSync.Quantity, parentCodeList);
                    AddSaleIntoFolio1(transaction, 70 + financialMonth, itemToSync.Amount, parentCodeList);
                    #endregion
                    #region Daily Summary
                    // The daily summary holds one row per item, godown and date. An existing row
                    // is updated, and a missing row is inserted. The query text for both paths is
                    // built from the item quantity.
                    if (CheckInventoryEnteryExistInDailySum(itemToSync.Code, voucherToSync.GodownCode, datePart, transaction))
                    {
                        command = CreateCommand(QueryHelperForAccess.UpdateInventoryEnteryIntoDailySum(itemToSync.Quantity), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, itemToSync.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, itemToSync.Quantity);
                        AddInParameter(command, "@d2", OleDbType.Double, itemToSync.Quantity);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, itemToSync.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // A new row needs the running stock. This takes the closing stock as of
                        // the day before the voucher date, in the item's unit type, and adds this
                        // quantity. For example, a closing stock of 40 plus 10 gives 50 for d1 and
                        // d2.
                        double preQty = GetItemClosingStock(command, transaction, voucherToSync.GodownCode, itemToSync.Code, datePart.AddDays(-1), itemToSync.UnitType);
                        double currentQty = preQty + itemToSync.Quantity;
                        command = CreateCommand(QueryHelperForAccess.InsertInventoryEnteryIntoDailySum(itemToSync.Quantity), transaction);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, itemToSync.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", OleDbType.Integer, (byte)EntityType.Item);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        AddInParameter(command, "@quantity1", OleDbType.Double, itemToSync.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, itemToSync.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, itemToSync.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, currentQty);
                        AddInParameter(command, "@d2", OleDbType.Double, currentQty);
                        ExecuteQuery(command);
                    }
                    #endregion
                    #region Stock Journal
                    // This is the item's stock journal row. The record type is Purchase normally
                    // and MaterialIn when the series approval flag B2 is on.
                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseVoucherIntoTran2(Company.Version), transaction);
                    if (!voucherApprovalConfiguration.B2) AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.Purchase); else AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.MaterialIn);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, itemToSync.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@priceCategory", OleDbType.Integer, itemToSync.PriceCategoryCode);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, itemToSync.SerialNo);
                    AddInParameter(command, "@value1", OleDbType.Double, itemToSync.Quantity);
                    AddInParameter(command, "@value2", OleDbType.Double, itemToSync.AltQuantity);
                    AddInParameter(command, "@value3", OleDbType.Double, itemToSync.Amount);
                    // The unit type decides which quantity, price, factor and second unit fill d1
                    // to d10, cm2 and cm3. When there is a discount, d2 and d6 take the discounted
                    // price, while d4 always keeps the list price. For a unit type outside these
                    // three cases, none of these parameters is added.
                    switch (itemToSync.UnitType)
                    {
                        case DSUnitType.Alt:
                            AddInParameter(command, "@d1", OleDbType.Double, itemToSync.AltQuantity);
                            AddInParameter(command, "@d2", OleDbType.Double, itemToSync.Discount == null ? itemToSync.AltPrice : itemToSync.Discount.AltPrice);
                            AddInParameter(command, "@d3", OleDbType.Double, 0d);
                            AddInParameter(command, "@d4", OleDbType.Double, itemToSync.AltPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, itemToSync.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, itemToSync.Discount == null ? itemToSync.AltPrice : itemToSync.Discount.AltPrice);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            // For the alternate unit, d8 is 1 divided by ConversionFactor, and a
                            // factor of 0 gives 1 instead of dividing by zero. The packaging case
                            // below stores its factor as it is, and the main unit always stores 1.
                            AddInParameter(command, "@d8", OleDbType.Double, itemToSync.ConversionFactor == 0 ? 1 : 1 / itemToSync.ConversionFactor);
                            AddInParameter(command, "@d9", OleDbType.Double, itemToSync.Discount == null ? 0 : itemToSync.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, itemToSync.Discount == null ? (double)0 : itemToSync.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, itemToSync.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, itemToSync.AltUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, itemToSync.Discount == null ? (double)0 : itemToSync.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarChar, itemToSync.Discount == null ? string.Empty : itemToSync.Discount.Value ?? string.Empty);
                            break;
                        case DSUnitType.Main:
                            AddInParameter(command, "@d1", OleDbType.Double, itemToSync.Quantity);
                            AddInParameter(command, "@d2", OleDbType.Double, itemToSync.Discount == null ? itemToSync.Price : itemToSync.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0d);
                            AddInParameter(command, "@d4", OleDbType.Double, itemToSync.Price);
                            AddInParameter(command, "@d5", OleDbType.Double, itemToSync.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, itemToSync.Discount == null ? itemToSync.Price : itemToSync.Discount.Price);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            AddInParameter(command, "@d8", OleDbType.Double, 1);
                            AddInParameter(command, "@d9", OleDbType.Double, itemToSync.Discount == null ? 0 : itemToSync.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, itemToSync.Discount == null ? (double)0 : itemToSync.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, itemToSync.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, itemToSync.Unit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, itemToSync.Discount == null ? (double)0 : itemToSync.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarChar, itemToSync.Discount == null ? string.Empty : itemToSync.Discount.Value ?? string.Empty);
                            break;
                        case DSUnitType.Packaging:
                            AddInParameter(command, "@d1", OleDbType.Double, itemToSync.PkgQuantity);
                            // In the packaging case, the discounted price is taken from
                            // Discount.Price, as in the main-unit case, while the undiscounted
                            // values use PkgPrice.
                            AddInParameter(command, "@d2", OleDbType.Double, itemToSync.Discount == null ? itemToSync.PkgPrice : itemToSync.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0d);
                            AddInParameter(command, "@d4", OleDbType.Double, itemToSync.PkgPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, itemToSync.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, itemToSync.Discount == null ? itemToSync.PkgPrice : itemToSync.Discount.Price);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            AddInParameter(command, "@d8", OleDbType.Double, itemToSync.PkgConversionFactor == 0 ? 1 : itemToSync.PkgConversionFactor);
                            AddInParameter(command, "@d9", OleDbType.Double, itemToSync.Discount == null ? 0 : itemToSync.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, itemToSync.Discount == null ? (double)0 : itemToSync.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, itemToSync.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, itemToSync.PkgUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, itemToSync.Discount == null ? (double)0 : itemToSync.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarChar, itemToSync.Discount == null ? string.Empty : itemToSync.Discount.Value ?? string.Empty);
                            break;
                    }
                    // Tax fields are filled only for item-wise taxation. These two branches read
                    // Tax without a null check, so every item of an item-wise voucher must carry
                    // Tax. In the intra-state branch, d11 is the sum of all three amounts, for
                    // example CGST 45 + SGST 45 + IGST 0 = 90.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, itemToSync.Tax.CgstAmount + itemToSync.Tax.SgstAmount + itemToSync.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, itemToSync.Tax.CgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, itemToSync.Tax.CgstAmount);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, itemToSync.Tax.SgstRate);
                            AddInParameter(command, "@d34", OleDbType.Double, itemToSync.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, itemToSync.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, itemToSync.Tax.IgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, itemToSync.Tax.IgstAmount);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0d);
                            AddInParameter(command, "@d34", OleDbType.Double, 0d);
                        }
                    }
                    else
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, 0d);
                        AddInParameter(command, "@d12", OleDbType.Double, 0d);
                        AddInParameter(command, "@d14", OleDbType.Double, 0d);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0d);
                            AddInParameter(command, "@d34", OleDbType.Double, 0d);
                        }
                    }
                    AddInParameter(command, "@d18", OleDbType.Double, itemToSync.MRPPrice);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                    AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                    ExecuteQuery(command);
                    // Versions 17 and 18 also get one GST summary row per item, keyed by voucher,
                    // item and the item's serial number.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertPurchaseIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, itemToSync.Code);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, itemToSync.SerialNo);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", OleDbType.Integer, itemToSync.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                        AddInParameter(command, "@hsnCode", OleDbType.VarChar, itemToSync.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", OleDbType.VarChar, itemToSync.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        // The state fields in this group are filled from the voucher's party
                        // state, the same values used for the party fields just above.
                        AddInParameter(command, "@bdStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", OleDbType.Double, itemToSync.Amount);
                        // This uses RegionType alone, not TaxationType. An item without Tax, as
                        // when tax is not item-wise, writes zeros. Intra-state stores CGST and
                        // SGST, and any other region stores IGST with zero in the second pair.
                        AddInParameter(command, "@taxRate", OleDbType.Double, itemToSync.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? itemToSync.Tax.CgstRate : itemToSync.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", OleDbType.Double, itemToSync.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? itemToSync.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", OleDbType.Double, itemToSync.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? itemToSync.Tax.CgstAmount : itemToSync.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, itemToSync.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? itemToSync.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        // Every item's GST row carries the whole voucher's PurchaseAmount here,
                        // not the item amount.
                        AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.PurchaseAmount);
                        AddInParameter(command, "@itemMainQty", OleDbType.Double, itemToSync.Quantity);
                        AddInParameter(command, "@itemAltQty", OleDbType.Double, itemToSync.AltQuantity);
                        ExecuteQuery(command);
                    }
                    // Parameters and SerialNumbers are enumerated without a null check, so each
                    // item must carry both collections, even if empty. Parameter rows always use
                    // the MaterialIn record type, whatever B2 says.
                    foreach (var itemParameter in itemToSync.Parameters)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.MaterialIn);
                        AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, itemToSync.SerialNo);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, itemToSync.Code);
                        AddInParameter(command, "@serialNo", OleDbType.SmallInt, itemParameter.SerialNo);
                        AddInParameter(command, "@p1Value", OleDbType.VarChar, itemParameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", OleDbType.VarChar, itemParameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", OleDbType.VarChar, itemParameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", OleDbType.VarChar, itemParameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", OleDbType.VarChar, itemParameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", OleDbType.VarChar, itemParameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@quantity", OleDbType.Double, itemParameter.Quantity);
                        AddInParameter(command, "@altQuantity", OleDbType.Double, itemParameter.AltQuantity);
                        AddInParameter(command, "@price", OleDbType.Double, itemParameter.Price);
                        AddInParameter(command, "@altPrice", OleDbType.Double, itemParameter.AltPrice);
                        AddInParameter(command, "@amount", OleDbType.Double, itemParameter.Amount);
                        // Versions 16 to 18 take four extra values. d7 is the parameter's own
                        // amount when the item has no discount and the item's amount when it does.
                        // For example, a parameter amount of 200 on a discounted item with amount
                        // 180 stores 180.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                            AddInParameter(command, "@d7", OleDbType.Double, itemToSync.Discount == null ? itemParameter.Amount : itemToSync.Amount);
                            AddInParameter(command, "@d8", OleDbType.Double, itemToSync.Discount == null ? itemParameter.Price : itemToSync.Discount.Price );
                            AddInParameter(command, "@d9", OleDbType.Double, itemToSync.Discount == null ? itemParameter.AltPrice : itemToSync.Discount.AltPrice);
                        }
                        else
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                        }
                        ExecuteQuery(command);
                    }
                    // Each serial number is one unit, so value1 and value2 are fixed at 1. Its
                    // godown and date come from the serial entry itself, not from the voucher.
                    foreach (var itemSerialNo in itemToSync.SerialNumbers)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoItemSerialNo(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchItemSN", OleDbType.SmallInt, itemToSync.SerialNo);
                        AddInParameter(command, "@date", OleDbType.Date, itemSerialNo.Date);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, itemToSync.Code);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, itemSerialNo.GodownCode);
                        AddInParameter(command, "@gridSN", OleDbType.Integer, itemSerialNo.GridSerialNo);
                        // The serial number text passes through ResizeSerialNumber before it is
                        // stored.
                        AddInParameter(command, "@serialNo", OleDbType.VarChar, ResizeSerialNumber(itemSerialNo.SerialNo));
                        AddInParameter(command, "@autoSrNo", OleDbType.Integer, 0);
                        AddInParameter(command, "@value1", OleDbType.Double, 1);
                        AddInParameter(command, "@value2", OleDbType.Double, 1);
                        AddInParameter(command, "@d1", OleDbType.Double, itemSerialNo.PurchasePrice);
                        AddInParameter(command, "@d2", OleDbType.Double, itemSerialNo.PurchasePrice);
                        AddInParameter(command, "@d3", OleDbType.Double, itemSerialNo.MRP);
                        AddInParameter(command, "@d4", OleDbType.Double, itemSerialNo.SalesPrice);
                        AddInParameter(command, "@monthVal", OleDbType.SmallInt, itemSerialNo.MonthNo);
                        AddInParameter(command, "@c1", OleDbType.VarChar, itemSerialNo.Description1 ?? string.Empty);
                        AddInParameter(command, "@c2", OleDbType.VarChar, itemSerialNo.Description2 ?? string.Empty);
                        AddInParameter(command, "@c3", OleDbType.VarChar, itemSerialNo.Description3 ?? string.Empty);
                        AddInParameter(command, "@c4", OleDbType.VarChar, itemSerialNo.Description4 ?? string.Empty);
                        AddInParameter(command, "@c5", OleDbType.VarChar, itemSerialNo.Description5 ?? string.Empty);
                        AddInParameter(command, "@c6", OleDbType.VarChar, itemSerialNo.Description6 ?? string.Empty);
                        AddInParameter(command, "@c7", OleDbType.VarChar, itemSerialNo.Description7 ?? string.Empty);
                        AddInParameter(command, "@c8", OleDbType.VarChar, itemSerialNo.Description8 ?? string.Empty);
                        AddInParameter(command, "@c9", OleDbType.VarChar, itemSerialNo.Description9 ?? string.Empty);
                        AddInParameter(command, "@c10", OleDbType.VarChar, itemSerialNo.Description10 ?? string.Empty);
                        ExecuteQuery(command);
                    }
                    #endregion
                }
                // Bill-sundry rows are written only when there are voucher taxes. The record type
                // is BillSundry normally and VoucherTax when B2 is on.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    #region Bill Sundry
                    foreach (var voucherTax in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertPurchaseBillSundryIntoTran2(), transaction);
                        if (!voucherApprovalConfiguration.B2) AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.BillSundry); else AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.VoucherTax);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherTax.Code);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherTax.PurchaseAccountCode);
                        AddInParameter(command, "@cm2", OleDbType.Integer, voucherTax.PartyAccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, voucherTax.SerialNo);
                        // value1 is the rate, and value2 is the base the rate applies to. A rate
                        // of 5 on a PurchaseAmount of 1000 stores 5 and 1000. A null rate stores 0
                        // and 0, leaving only the fixed Amount.
                        AddInParameter(command, "@value1", OleDbType.Double, voucherTax.Rate ?? 0);
                        AddInParameter(command, "@value2", OleDbType.Double, voucherTax.Rate == null ? 0 : voucherToSync.PurchaseAmount);
                        AddInParameter(command, "@value3", OleDbType.Double, voucherTax.Amount);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                        ExecuteQuery(command);
                    }
                    #endregion
                }
                // Each account line writes a journal row, a folio update and a daily-summary row.
                // The record type is Sundry normally and MaterialDue when B2 is on.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    #region Account Entery
                    foreach (var account in voucherToSync.Accounts)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertPurchaseAccountsEntryIntoTran2(), transaction);
                        if (!voucherApprovalConfiguration.B2) AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.Sundry); else AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)StockJournalType.MaterialDue);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, account.SerialNo);
                        // The sign comes from AmountType alone, and the sign of Amount is dropped.
                        // AmountType 1 with Amount -250 stores 250, and any other AmountType
                        // stores -250.
                        AddInParameter(command, "@value1", OleDbType.Double, account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1);
                        AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                        ExecuteQuery(command);
                        parentCodeList = null;
                        parentCodeList = GetParentGrouplist(account.Code, (Int64)0, transaction);
                        parentCodeList.Add(account.Code);
                        // The folio slot follows the signed value: positive gives 22+m, and zero
                        // or negative gives 10+m. For example, AmountType 2 with Amount 500 and m
                        // = 3 gives slot 13. The bound amount is always the absolute value.
                        int incrementDetail = ((account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1) > 0 ? 22 : 10) + financialMonth;
                        // The slot number and the comma-joined codes are formatted into the query
                        // text rather than bound. For example, groups 5 and 12 plus account 301
                        // give "5,12,301".
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), incrementDetail, string.Join(",", parentCodeList)), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(command);
                        // The account's daily-summary row is keyed by account code and date only.
                        // When no row exists, it is inserted with godown 0 and the Account master
                        // type.
                        if (CheckAccountingEnteryExistInDailySum(account.Code, datePart, transaction))
                        {
                            // The query text is built from the signed value, and @amount is
                            // bound to the absolute amount, as in the folio update.
                            command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1), transaction);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                            AddInParameter(command, "@date", OleDbType.Date, datePart);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1), transaction);
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                            AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                            AddInParameter(command, "@masterType", OleDbType.Integer, (byte)EntityType.Account);
                            AddInParameter(command, "@date", OleDbType.Date, datePart);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                            ExecuteQuery(command);
                        }
                    }
                    #endregion
                }
                // At most one settlement row is written. The five account codes are added for
                // every version except 14.
                if (voucherToSync.SettlementDetails != null)
                {
                    #region Settlement Details
                    command = CreateCommand(QueryHelperForAccess.InsertSettlementDetailsIntoPostDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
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
                    if (Company.Version != "14")
                    {
                        AddInParameter(command, "@cashAccCode", OleDbType.Integer, voucherToSync.SettlementDetails.CashAccCode);
                        AddInParameter(command, "@cCAccCode1", OleDbType.Integer, voucherToSync.SettlementDetails.CC1AccCode);
                        AddInParameter(command, "@cCAccCode2", OleDbType.Integer, voucherToSync.SettlementDetails.CC2AccCode);
                        AddInParameter(command, "@cCAccCode3", OleDbType.Integer, voucherToSync.SettlementDetails.CC3AccCode);
                        AddInParameter(command, "@chequeAccCode", OleDbType.Integer, voucherToSync.SettlementDetails.ChequeAccCode);
                    }
                    ExecuteQuery(command);
                    #endregion
                }
                // Each cost-centre row is followed by a folio update. Unlike account lines, the
                // slot is chosen from the sign of Amount itself. For example, -300 with m = 2
                // gives slot 12 with an amount of 300.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    #region Cost Centre
                    foreach (var costCentre in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, datePart);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);
                        parentCodeList = null;
                        // The amount goes to the folio of the cost centre and its groups; the
                        // account's folio is already updated by its account line.
                        parentCodeList = GetParentGrouplist(costCentre.CostCentreCode, (Int64)0, transaction);
                        parentCodeList.Add(costCentre.CostCentreCode);
                        int incrementDetail = (costCentre.Amount > 0 ? 22 : 10) + financialMonth;
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), incrementDetail, string.Join(",", parentCodeList)), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                    #endregion
                }
                // Reference rows link amounts to bill references on party accounts.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    #region Reference
                    foreach (var accountReference in voucherToSync.AccountReferences)
                    {
                        // A new reference must not already exist for the account. It takes the
                        // next value of the local refCode counter, so two new references starting
                        // from 1001 get 1001 and 1002, and it is stored with type 1.
                        if (accountReference.AdjustmentMethodType == (byte)DSAdjustmentMethodType.New_Reference)
                        {
                            if (IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber)) throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)EntityType.Account, accountReference.AccountCode), accountReference.RefNumber));
                            command = CreateCommand(QueryHelperForAccess.InsertPurchaseIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, refCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, (Int16)accountReference.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                            AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        else
                        {
                            // Any other adjustment method must name an existing reference. It
                            // stores the caller's ReferenceCode with type 2.
                            if (!IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber)) throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)EntityType.Account, accountReference.AccountCode), accountReference.RefNumber));
                            command = CreateCommand(QueryHelperForAccess.InsertPurchaseIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, accountReference.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, accountReference.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 2);
                            AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
                        }
                        // These shared parameters are added after the branch-specific ones. The
                        // query from InsertPurchaseIntoTran3 expects them in this order in both
                        // branches.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)1);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, accountReference.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter(command, "@date", OleDbType.DBDate, datePart);
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(accountReference.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, datePart);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                    #endregion
                }
                // The approval log is written only when company flag B47 is on. Its quantities are
                // totals across all items, for example 2 + 3 = 5, and its time is the current
                // clock time, not the voucher time.
                if (configurationForObjectIssue.B47)
                {
                    #region Approval Logs
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);
                    AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(command);
                    #endregion
                }
                #region Peddle Voucher Log
                // The log row is always written for a newly saved voucher and links the caller's
                // UID, MID, username and type to voucherCode. This is the row that the duplicate
                // lookup at the top of the method finds on a repeated call.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(command, "@sId", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);
                #endregion
                // The voucher is committed before it is written back and before the
                // notification, so a failed notification cannot roll it back.
                DropCommand(command, false);
                // Clearing both variables means the finally block receives null for the command
                // and the transaction after a successful commit.
                command = null;
                EndTransaction(transaction, true, true);
                transaction = null;
                // These are written back to the caller's object only after the commit.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                // CurrencyName comes from the company configuration's C1, and TypeName comes from
                // the voucher type through BusyUtility.
                voucherToSync.CurrencyName = configurationForObjectIssue.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // The notification goes out after the commit. If sending throws, the voucher
                // stays saved.
                if (notificationConfiguration != null)
                {
                    // The notification is sent with the voucher object after its code and number
                    // have been filled in, so these values are available when the message is
                    // built.
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // This runs on every exit: a throw, the early return for an already-synced
                // voucher, or after the commit, when nothing is left to end. Only the last
                // command created is passed to DropCommand.
                DropCommand(command, false);
                EndTransaction(transaction, success, true);
            }
        }

        #endregion

    }

}
