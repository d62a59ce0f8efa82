/*
 * Writes one sales voucher received from outside into the Access database for the fiscal year of
 * its date, as a single database transaction. SaveSalesVoucher first resolves and validates the
 * fiscal year and switches the connection to that year's database. It then returns early if the
 * voucher was already recorded through the peddle mapping, and checks that each referenced master
 * exists before any write. Next it inserts the header, the item lines with their stock and folio
 * totals, bill sundries, accounts, settlement, cost centres, references, an optional checklist row
 * and the peddle mapping, all under one voucher code and transaction. After the commit it writes
 * the assigned code and number back onto the passed object and may send a notification.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System.IO;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Operations

        #region Sale Voucher

        /// <summary>
        /// Changes voucherToSync in place. On the early duplicate path only Code is set. On success
        /// Code, Number, CurrencyName and TypeName are overwritten, and SaleTypeCode or GodownCode
        /// may already have been replaced by defaults during validation. Failures throw a plain
        /// Exception whose message starts with Company.Code; reference-number failures start with
        /// the account name instead. There is no catch, so every exception reaches the caller after
        /// the finally block has run.
        /// </summary>
        public void SaveSalesVoucher(EDSSaleVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Stays null until BeginTransaction, so failures during validation reach the finally
            // block with no transaction to end. It is set back to null after the explicit commit,
            // so the finally block then receives null rather than the committed transaction.
            OleDbTransaction tran = null;
            // Passed to EndTransaction in the finally block as the outcome flag. Nothing in this
            // method assigns true to it, so the only call with true is the explicit one after the
            // peddle row is inserted.
            var result = false;
            // One variable is reused for every statement: each CreateCommand overwrites it, and
            // the finally block drops whichever command was created last.
            OleDbCommand command = null;

            try
            {
                // The fiscal year comes from the voucher date alone, and it selects the database
                // file that every later query uses.
                var fiscalYear = GetFiscalYear(voucherToSync.Date);

                // A missing database file for that year and a date outside the computed year range
                // give the same invalid-financial-year message, so the message alone does not show
                // which check failed.
                if (!File.Exists(GetDatabase(fiscalYear)))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                var financialYearStartDate = GetFinancialYearStartDate(fiscalYear);
                var financialYearEndDate = GetFinancialYearEndDate(financialYearStartDate);

                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // Approval settings for the voucher's series and type. B10 feeds the header
                // approval status. B2 chooses between the plain and the detail record type for the
                // item, bill sundry and account rows in Tran2.
                var approvalConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);

                // Month index of the voucher date within the financial year. It is added to fixed
                // folio offsets below, so vouchers from different months update different folio
                // columns.
                var financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // From here on every command runs against the fiscal-year database.
                // UpgradeDatabase is called before any lookup or insert against it.
                SetConnectionString(GetDatabase(fiscalYear));

                UpgradeDatabase();

                // Makes a repeated sync of the same voucher a no-op. A peddle row keyed by type,
                // UID, MID and username maps to an earlier voucher code, and if that voucher is
                // still present the method returns its code without writing anything. If the
                // mapping exists but the voucher is gone, the save continues and records a new
                // voucher.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    var sID = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    if (IsVoucherExist(voucherToSync.Type, sID))
                    {
                        // Only Code is written back on this path; Number and the other output
                        // fields keep what the caller sent. The finally block runs with no command
                        // and no transaction.
                        voucherToSync.Code = sID;
                        return;
                    }
                }

                // Company settings whose flags switch features on and off below: B9 sale type, B78
                // godown, B136 header approval status, B117 signature image and B47 checklist row.
                // C1 becomes the currency name returned to the caller.
                var companyConfiguration = GetCompanyConfiguration(5);

                // Every master check runs before the transaction begins. A missing series, party,
                // sale type, godown, item or unit therefore throws before any row is written.
                if (!IsMasterExist((byte)DSMasterType.VoucherSeries, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                if (!IsMasterExist((byte)DSMasterType.Account, voucherToSync.PartyCode))
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                // Sale type and godown are checked only when their company flag is on. When the
                // flag is off the code is replaced with a default further down and is not
                // validated.
                if (companyConfiguration.B9 && !IsMasterExist((byte)DSMasterType.SaleType, voucherToSync.SaleTypeCode))
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));

                if (companyConfiguration.B78 && !IsMasterExist((byte)DSMasterType.Godown, voucherToSync.GodownCode))
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));

                // A null or empty item list is rejected here. The item loops and the Items.Sum
                // calls for the checklist therefore always see at least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));

                // Each line is checked only for its item code and its unit. AltUnit, PkgUnit,
                // price category and tax category are written later without a master check.
                foreach (var item in voucherToSync.Items)
                {
                    if (!IsMasterExist((byte)DSMasterType.Item, item.Code))
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));

                    if (!IsMasterExist((byte)DSMasterType.Unit, item.Unit))
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }

                // Runs after validation, so when the feature is off a sale type sent by the caller
                // is discarded, not rejected.
                if (!companyConfiguration.B9)
                    voucherToSync.SaleTypeCode = 0;

                // Same pattern for godown. With B78 off, every stock, daily summary, Tran2,
                // parameter and reference row below uses 201 in place of the caller's godown.
                if (!companyConfiguration.B78)
                    voucherToSync.GodownCode = 201;

                // Two configuration records of the same series. The first supplies C23, which is
                // passed with the signature image. The second drives numbering: I1 picks the mode
                // and I2 feeds the auto-number lookup.
                var voucherSeriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var currencyConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are fetched before the transaction begins. voucherCode keys every row
                // written below. referenceCode is consumed and incremented only by new account
                // references.
                var voucherCode = GetNextVoucherCode();
                var referenceCode = GetNextReferenceCode();
                // These defaults stay when the numbering mode is neither 1 nor 2: the voucher is
                // written with an empty number and auto number 0, and no uniqueness check runs.
                var autoSerialNumber = 0;
                var serialNumber = string.Empty;

                switch (currencyConfiguration.I1)
                {
                    // Mode 1: the next auto number for the series and date is formatted, together
                    // with the fiscal year, into the voucher number. The caller's Number is
                    // ignored and later overwritten with this value.
                    case 1:
                        autoSerialNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, currencyConfiguration.I2);
                        serialNumber = BusyUtility.GetVoucherNumber(currencyConfiguration, autoSerialNumber, fiscalYear);
                        break;
                    // Mode 2: the caller's number is used as given, but it must not already exist
                    // for this series and type. A clash throws before anything is written.
                    case 2:
                        serialNumber = voucherToSync.Number;

                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, serialNumber))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, serialNumber));
                        break;
                }

                // May be null. The negative-stock check in the item loop runs only when this
                // setting exists and its I6 equals 3.
                var warningAlarmConfiguration = GetWarningAlarmConfiguration();

                // The voucher date is split into a time part and a date part. creationDate is the
                // posting date for almost every row and daily-summary lookup below. minDate fills
                // the transport date when no transport details are given.
                var creationTime = GetTimePart(voucherToSync.Date);
                var creationDate = GetDatePart(voucherToSync.Date);
                var minDate = GetMinDate();

                // Every write from here to the explicit EndTransaction call shares this
                // transaction. An exception in between leaves tran non-null, and the finally block
                // receives it with result still false.
                tran = BeginTransaction();

                // Header row. OLE DB binds parameters by position, so the order of the
                // AddInParameter calls must match the placeholders in the query text chosen for
                // Company.Version. The version-conditional parameter must stay in its place at the
                // end.
                command = CreateCommand(QueryHelperForAccess.InsertSaleIntoTran1(Company.Version), tran);
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoSerialNumber);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.BrokerCode);
                AddInParameter(command, "@cm6", OleDbType.Integer, voucherToSync.SaleAccountCode);
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", OleDbType.Double, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                // The status is 2 only when both the company flag B136 and the series approval
                // flag B10 are on; otherwise it is 0.
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, (companyConfiguration.B136 && approvalConfiguration.B10) ? 2 : 0);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", OleDbType.Date, creationTime);
                AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                AddInParameter(command, "@stockUpdationDate", OleDbType.Date, creationDate);

                // Versions 17 and 18 take one extra trailing value. It is 0 when billing details
                // are absent or follow the party master, and 1 for any other report basis.
                if (Company.Version == "17" || Company.Version == "18")
                    AddInParameter(command, "@gstReportBasis", OleDbType.Integer, voucherToSync.BillingDetails == null ? 0 : (voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? 0 : 1));

                ExecuteQuery(command);

                // A VchOtherInfo row is written when there is a narration, transport details, or
                // both. A missing part is filled with empty strings, or with minDate for the date,
                // so every parameter still gets a value.
                if (!string.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), tran);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.DBDate, voucherToSync.TransportDetails == null ? minDate : GetDatePart(voucherToSync.TransportDetails.Date));
                    AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.Transport ?? string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.TransportDetails == null ? string.Empty : voucherToSync.TransportDetails.VechileNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                // Billing details row. Version 14 leaves out ITPAN, and only versions 17 and 18
                // add state code and dealer type. GSTNo always goes last, so the parameter order
                // follows the version-specific query.
                if (voucherToSync.BillingDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertBillingDetailsIntoBillingDet(Company.Version), tran);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@partyName", OleDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? string.Empty);
                    AddInParameter(command, "@address1", OleDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? string.Empty);
                    AddInParameter(command, "@address2", OleDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? string.Empty);
                    AddInParameter(command, "@address3", OleDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? string.Empty);
                    AddInParameter(command, "@address4", OleDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? string.Empty);
                    AddInParameter(command, "@mobileNo", OleDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? string.Empty);
                    AddInParameter(command, "@email", OleDbType.VarChar, voucherToSync.BillingDetails.Email ?? string.Empty);

                    if (Company.Version != "14")
                        AddInParameter(command, "@ITPAN", OleDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? string.Empty);

                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        AddInParameter(command, "@stateCode", OleDbType.Integer, voucherToSync.BillingDetails.StateCode);
                        AddInParameter(command, "@typeofDealer", OleDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }

                    AddInParameter(command, "@GSTNo", OleDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? string.Empty);
                    ExecuteQuery(command);
                }


                // The signature image is saved only when one is supplied and company flag B117 is
                // on. It is passed with series setting C23 and the final voucher number, which is
                // empty in numbering modes other than 1 and 2.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
                    SaveImageToDisk(voucherToSync.Signature, voucherSeriesConfiguration.C23, serialNumber);

                // Each item line writes, in this order: an optional stock check, folio totals, the
                // daily stock summary, the Tran2 line, a GST summary row for versions 17 and 18,
                // then its parameter rows and serial-number rows.
                foreach (var item in voucherToSync.Items)
                {
                    #region Item

                    // Negative-stock guard, evaluated against stock as of DateTime.Now. It uses
                    // godown 0 when godown tracking is off. Main-unit lines are compared with
                    // Quantity, and any other unit type with AltQuantity. Example: closing stock 5
                    // and a main-unit quantity of 8 throws, before the explicit commit.
                    if (warningAlarmConfiguration != null && warningAlarmConfiguration.I6 == 3)
                    {
                        var itemClosingStock = 0.0;

                        if (companyConfiguration.B78)
                            itemClosingStock = GetItemClosingStock(command, tran, voucherToSync.GodownCode, item.Code, DateTime.Now, item.UnitType);
                        else
                            itemClosingStock = GetItemClosingStock(command, tran, 0, item.Code, DateTime.Now, item.UnitType);

                        if (item.UnitType == DSUnitType.Main)
                        {
                            if (itemClosingStock < 0 || itemClosingStock < item.Quantity)
                                throw new Exception(string.Format("{0}: Stock of item \"{1}\" is going negative.", Company.Code, GetMasterName((byte)DSMasterType.Item, item.Code)));
                        }
                        else
                        {
                            if (itemClosingStock < 0 || itemClosingStock < item.AltQuantity)
                                throw new Exception(string.Format("{0}: Stock of item \"{1}\" is going negative.", Company.Code, GetMasterName((byte)DSMasterType.Item, item.Code)));
                        }
                    }

                    // Folio totals go to the item and to the groups GetParentGrouplist returns for
                    // it. The item code is appended to that list so it is updated in the same
                    // statements as its groups.
                    var parentGroups = new List<long>();

                    parentGroups = GetParentGrouplist(item.Code, 0, tran);
                    parentGroups.Add(item.Code);

                    // Three calls are made, with offsets 10, 34 and 58 added to the financial
                    // month: the first two carry the quantity and the third the amount. Example:
                    // financial month 4 gives indexes 14, 38 and 62.
                    AddSaleIntoFolio1(tran, 10 + financialMonth, item.Quantity, parentGroups);
                    AddSaleIntoFolio1(tran, 34 + financialMonth, item.Quantity, parentGroups);
                    AddSaleIntoFolio1(tran, 58 + financialMonth, item.Amount, parentGroups);

                    // The daily summary is keyed by item, godown and posting date. An existing row
                    // is updated with the negated quantity. Otherwise a new row is inserted, whose
                    // running stock is the closing stock of the day before minus this quantity.
                    // Example: closing stock 20 the day before and a quantity of 3 store 17 in d1
                    // and d2.
                    if (CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, creationDate, tran))
                    {
                        command = CreateCommand(QueryHelperForAccess.UpdateInventoryEnteryIntoDailySum(item.Quantity * -1), tran);
                        AddInParameter(command, "@amount", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * -1);
                        AddInParameter(command, "@d2", OleDbType.Double, item.Quantity * -1);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // Closing stock is read as of the day before the posting date, through the
                        // open transaction, and in the unit type of this line.
                        var itemClosingStock = GetItemClosingStock(command, tran, voucherToSync.GodownCode, item.Code, creationDate.AddDays(-1), item.UnitType);
                        var currentStock = itemClosingStock + (-1 * (item.Quantity));

                        command = CreateCommand(QueryHelperForAccess.InsertInventoryEnteryIntoDailySum(item.Quantity * -1), tran);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", OleDbType.Integer, (byte)DSMasterType.Item);
                        AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        AddInParameter(command, "@quantity1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, currentStock);
                        AddInParameter(command, "@d2", OleDbType.Double, currentStock);
                        ExecuteQuery(command);
                    }

                    // Tran2 item line. Quantities and amount are stored negated for this outgoing
                    // sale. B2 from the series approval settings switches the record type to its
                    // detail variant.
                    command = CreateCommand(QueryHelperForAccess.InsertSaleVoucherIntoTran2(Company.Version), tran);

                    if (!approvalConfiguration.B2)
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.Item);
                    else
                      AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.DetailItem);

                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@priceCategory", OleDbType.Integer, item.PriceCategoryCode);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * -1);
                    AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * -1);
                    AddInParameter(command, "@value3", OleDbType.Double, item.Amount * -1);

                    // The unit type decides which quantity, price, second unit and conversion
                    // factor the line carries. Alt stores the alternate quantity and price, with
                    // d8 set to 1 divided by the factor. Main stores the main quantity and price,
                    // with d8 of 1 and cm3 equal to the main unit. Packaging stores the package
                    // quantity and price, with the package factor itself in d8. Alt and Packaging
                    // both turn a zero factor into 1, so no division by zero occurs. Any other
                    // unit type adds none of these parameters.
                    switch (item.UnitType)
                    {
                        case DSUnitType.Alt:
                            AddInParameter(command, "@d1", OleDbType.Double, item.AltQuantity * -1);
                            // With a discount, d2 and d6 take the discount's price: AltPrice for
                            // Alt, and Price for Main and Packaging. d4 keeps the undiscounted
                            // price. d9, d10, cm7 and c1 come from the discount, or default to 0
                            // and an empty string when there is none.
                            AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, item.AltPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d7", OleDbType.Double, 0);
                            AddInParameter(command, "@d8", OleDbType.Double, item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor);
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.AltUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value ?? string.Empty);
                            break;
                        case DSUnitType.Main:
                            AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * -1);
                            AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, item.Price);
                            AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d7", OleDbType.Double, 0);
                            AddInParameter(command, "@d8", OleDbType.Double, 1);
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value ?? string.Empty);
                            break;
                        case DSUnitType.Packaging:
                            AddInParameter(command, "@d1", OleDbType.Double, item.PkgQuantity * -1);
                            AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, item.PkgPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d7", OleDbType.Double, 0);
                            AddInParameter(command, "@d8", OleDbType.Double, item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor);
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.PkgUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value ?? string.Empty);
                            break;
                    }

                    // Item-wise tax columns. RegionType 0 puts CGST rate and amount in d12 and
                    // d14, and the sum of all three tax amounts in d11; for example CGST 9, SGST 9
                    // and IGST 0 give d11 = 18. Inter_State puts IGST in all three. Any other
                    // combination, bill-wise taxation included, writes zeros. Both taxed branches
                    // read item.Tax directly, so item-wise vouchers must carry Tax on every item.
                    if ((byte)voucherToSync.RegionType == 0 && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, item.Tax.CgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, item.Tax.CgstAmount);

                        // Versions 17 and 18 add SGST rate and amount as d33 and d34. The other
                        // branches pass zeros there, so the parameter count is the same in every
                        // branch.
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, item.Tax.SgstRate);
                            AddInParameter(command, "@d34", OleDbType.Double, item.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, item.Tax.IgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, item.Tax.IgstAmount);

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

                    // Trailing values shared by all unit types: party and sale type on the line, a
                    // fixed cfMode of 1, an empty short narration and the posting date.
                    AddInParameter(command, "@d18", OleDbType.Double, item.MRPPrice);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@creationDate", OleDbType.DBDate, creationDate);
                    ExecuteQuery(command);

                    // GST summary row, for versions 17 and 18 only. Here item.Tax is checked for
                    // null, and both the party and the billing state fields are filled from the
                    // voucher's party state values. RegionType 0 splits tax into CGST for the
                    // first pair and SGST for the second. Any other region puts IGST in the first
                    // pair and 0 in the second.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleIntoVchGSTSumItemWise(), tran);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", OleDbType.Integer, item.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", OleDbType.Integer, voucherToSync.SaleTypeCode);
                        AddInParameter(command, "@hsnCode", OleDbType.VarChar, item.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", OleDbType.VarChar, item.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@bdStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@taxRate", OleDbType.Double, item.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", OleDbType.Double, item.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", OleDbType.Double, item.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, item.Tax == null ? 0 : ((byte)voucherToSync.RegionType == 0 ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        // actualSaleAmt repeats the voucher-level SaleAmount on each item's row,
                        // while taxableAmt is the item's own amount.
                        AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.SaleAmount);
                        AddInParameter(command, "@itemMainQty", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@itemAltQty", OleDbType.Double, item.AltQuantity);
                        ExecuteQuery(command);
                    }
                    #endregion

                    #region Item Parameter

                    // Item parameter rows are always written as detail records, with quantity, alt
                    // quantity and amount negated, and a zero conversion factor turned into 1.
                    // item.Parameters and item.SerialNumbers are iterated without null checks, so
                    // callers must supply empty lists rather than null.
                    foreach (var itemParameter in item.Parameters)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), tran);
                        AddInParameter(command, "@date", OleDbType.Date, creationDate);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.DetailItem);
                        AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@serialNo", OleDbType.SmallInt, itemParameter.SerialNo);
                        AddInParameter(command, "@p1Value", OleDbType.VarChar, itemParameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", OleDbType.VarChar, itemParameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", OleDbType.VarChar, itemParameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", OleDbType.VarChar, itemParameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", OleDbType.VarChar, itemParameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", OleDbType.VarChar, itemParameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@quantity", OleDbType.Double, itemParameter.Quantity * -1);
                        AddInParameter(command, "@altQuantity", OleDbType.Double, itemParameter.AltQuantity * -1);
                        AddInParameter(command, "@price", OleDbType.Double, itemParameter.Price);
                        AddInParameter(command, "@altPrice", OleDbType.Double, itemParameter.AltPrice);
                        AddInParameter(command, "@amount", OleDbType.Double, itemParameter.Amount * -1);

                        // Versions 16, 17 and 18 add three more values. When the item has a
                        // discount, d7 takes the negated item amount and d8 and d9 take the
                        // discount's prices. Without a discount they come from the parameter row
                        // itself.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                            AddInParameter(command, "@d7", OleDbType.Double, item.Discount == null ? itemParameter.Amount * -1 : item.Amount * -1);
                            AddInParameter(command, "@d8", OleDbType.Double, item.Discount == null ? itemParameter.Price : item.Discount.Price);
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? itemParameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                        }

                        ExecuteQuery(command);
                    }

                    #endregion

                    #region Item Serial Number

                    // One row per serial number. It uses the serial's own date and godown rather
                    // than the voucher's. value1 and value2 are fixed at -1, and the number goes
                    // through ResizeSerialNumber before the insert.
                    foreach (var itemSerial in item.SerialNumbers)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoItemSerialNo(), tran);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                        AddInParameter(command, "@vchItemSN", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@date", OleDbType.Date, itemSerial.Date);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, itemSerial.GodownCode);
                        AddInParameter(command, "@gridSN", OleDbType.Integer, itemSerial.GridSerialNo);
                        AddInParameter(command, "@serialNo", OleDbType.VarChar, ResizeSerialNumber(itemSerial.SerialNo));
                        AddInParameter(command, "@autoSrNo", OleDbType.Integer, 0);
                        AddInParameter(command, "@value1", OleDbType.Double, -1);
                        AddInParameter(command, "@value2", OleDbType.Double, -1);
                        AddInParameter(command, "@d1", OleDbType.Double, itemSerial.PurchasePrice);
                        AddInParameter(command, "@d2", OleDbType.Double, itemSerial.PurchasePrice);
                        AddInParameter(command, "@d3", OleDbType.Double, itemSerial.MRP);
                        AddInParameter(command, "@d4", OleDbType.Double, itemSerial.SalesPrice);
                        AddInParameter(command, "@monthVal", OleDbType.SmallInt, itemSerial.MonthNo);
                        AddInParameter(command, "@c1", OleDbType.VarChar, itemSerial.Description1 ?? string.Empty);
                        AddInParameter(command, "@c2", OleDbType.VarChar, itemSerial.Description2 ?? string.Empty);
                        AddInParameter(command, "@c3", OleDbType.VarChar, itemSerial.Description3 ?? string.Empty);
                        AddInParameter(command, "@c4", OleDbType.VarChar, itemSerial.Description4 ?? string.Empty);
                        AddInParameter(command, "@c5", OleDbType.VarChar, itemSerial.Description5 ?? string.Empty);
                        AddInParameter(command, "@c6", OleDbType.VarChar, itemSerial.Description6 ?? string.Empty);
                        AddInParameter(command, "@c7", OleDbType.VarChar, itemSerial.Description7 ?? string.Empty);
                        AddInParameter(command, "@c8", OleDbType.VarChar, itemSerial.Description8 ?? string.Empty);
                        AddInParameter(command, "@c9", OleDbType.VarChar, itemSerial.Description9 ?? string.Empty);
                        AddInParameter(command, "@c10", OleDbType.VarChar, itemSerial.Description10 ?? string.Empty);
                        ExecuteQuery(command);
                    }
                    #endregion
                }

                #region Sales taxes If Any

                // Bill sundry rows. When Rate is null, value1 and value2 are both 0. Otherwise
                // value1 is the rate and value2 is the voucher's SaleAmount. Example: rate 5 on a
                // sale amount of 1000 writes 5 and 1000, with the sundry's own Amount in value3.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (var sales in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleBillSundryIntoTran2(), tran);

                        if (!approvalConfiguration.B2)
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.BillSundry);
                        else
                          AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.DetailBillSundry);

                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, sales.Code);
                        AddInParameter(command, "@cm1", OleDbType.Integer, sales.SaleAccountCode);
                        AddInParameter(command, "@cm2", OleDbType.Integer, sales.PartyAccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, sales.SerialNo);
                        AddInParameter(command, "@value1", OleDbType.Double, sales.Rate == null ? (double)0 : sales.Rate);
                        AddInParameter(command, "@value2", OleDbType.Double, sales.Rate == null ? (double)0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", OleDbType.Double, sales.Amount);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, creationDate);
                        ExecuteQuery(command);
                    }
                }
                #endregion

                #region Account If Any

                // Each account entry writes a Tran2 row, folio totals for the account and its
                // groups, and a daily summary row. AmountType 2 forces the signed amount negative,
                // and any other type forces it positive, whatever sign Amount had. Example:
                // AmountType 2 with Amount 500 gives -500, and AmountType 1 with Amount -500 gives
                // 500.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    foreach (var account in voucherToSync.Accounts)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleAccountsEntryIntoTran2(), tran);
                        // Same B2 switch as for items and bill sundries, with the condition
                        // written the other way round: B2 true selects the detail record type.
                        if (approvalConfiguration.B2)
                          AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.DetailCashAccount);
                        else
                          AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.CashAccount);

                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, account.SerialNo);
                        AddInParameter(command, "@value1", OleDbType.Double, account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount));
                        AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, creationDate);
                        ExecuteQuery(command);

                        var parentGroups = new List<long>();
                        parentGroups = GetParentGrouplist(account.Code, 0, tran);
                        parentGroups.Add(account.Code);

                        // The sign of the signed amount picks the folio offset: 22 when positive,
                        // 10 otherwise, plus the financial month. The value written is always the
                        // absolute amount. Example: AmountType 2, Amount 500 and financial month 3
                        // give -500, so column 13 is updated by 500. The column and the group code
                        // list are formatted into the query text rather than bound as parameters.
                        var folioColumns = ((account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount)) > 0 ? 22 : 10) + financialMonth;
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioColumns, string.Join(",", parentGroups)), tran);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(command);

                        // Daily summary per account and posting date. In both the update and the
                        // insert, the signed amount goes into the query text and the absolute
                        // amount into @amount. Account rows use 0 as the second master code.
                        if (CheckAccountingEnteryExistInDailySum(account.Code, creationDate, tran))
                        {
                            command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount)), tran);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                            AddInParameter(command, "@date", OleDbType.Date, creationDate);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount)), tran);
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                            AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                            AddInParameter(command, "@masterType", OleDbType.Integer, (byte)DSMasterType.Account);
                            AddInParameter(command, "@date", OleDbType.Date, creationDate);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                            ExecuteQuery(command);
                        }
                    }
                }
                #endregion

                #region Settlement Details

                // At most one settlement row. Version 14 leaves out the five account-code
                // parameters, which follow the narration parameters in the other versions.
                if (voucherToSync.SettlementDetails != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertSettlementDetailsIntoPostDet(Company.Version), tran);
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
                }

                #endregion

                #region Cost Centre

                // Cost centre rows store the amount as given. Its sign alone picks folio offset 22
                // for a positive amount and 10 for zero or negative, plus the financial month, and
                // the column is updated by the absolute amount. Example: amount -250 in financial
                // month 2 updates column 12 by 250 for the cost centre and its groups.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (var costCentre in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), tran);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, serialNumber);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        var parentGroups = new List<long>();
                        parentGroups = GetParentGrouplist(costCentre.CostCentreCode, 0, tran);
                        parentGroups.Add(costCentre.CostCentreCode);

                        var folioColumns = (costCentre.Amount > 0 ? 22 : 10) + financialMonth;
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioColumns, string.Join(",", parentGroups)), tran);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }
                #endregion

                #region Account References
                // A new reference must not already exist for the account, and it takes consecutive
                // codes from referenceCode, starting at the value fetched before the transaction.
                // Any other adjustment method must name an existing reference number and reuses
                // the caller's ReferenceCode. Example: referenceCode 40 with two new references
                // writes 40, then 41.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var reference in voucherToSync.AccountReferences)
                    {
                        if (reference.AdjustmentMethodType == (byte)DSAccountReferenceType.New)
                        {
                            if (IsReferenceNumberExist(command, tran, reference.AccountCode, reference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)DSMasterType.Account, reference.AccountCode), reference.RefNumber));

                            command = CreateCommand(QueryHelperForAccess.InsertSaleIntoTran3(), tran);
                            AddInParameter(command, "@refCode", OleDbType.Integer, referenceCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, (short)DSAccountReferenceType.New);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                            AddInParameter(command, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, reference.Amount);
                        }
                        else
                        {
                            if (!IsReferenceNumberExist(command, tran, reference.AccountCode, reference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)DSMasterType.Account, reference.AccountCode), reference.RefNumber));

                            command = CreateCommand(QueryHelperForAccess.InsertSaleIntoTran3(), tran);
                            AddInParameter(command, "@refCode", OleDbType.Integer, reference.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, reference.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 2);
                            AddInParameter(command, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, reference.Amount);
                        }

                        // These shared parameters are added after the branch-specific ones, so
                        // both branches give InsertSaleIntoTran3 the same parameter order. The
                        // type parameter is 1 for new references and 2 for adjustments.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)DSVchTran2RecordType.Account);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, reference.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, reference.SerialNo);
                        AddInParameter(command, "@date", OleDbType.DBDate, creationDate);
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(reference.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, (short)DSAccountReferenceStatus.Active);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, creationDate);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                }
                #endregion

                #region Approval

                // Checklist row, written only when company flag B47 is on. Quantities are summed
                // over all items; for example, quantities 2 and 3 give mainQty 5. creationTime is
                // the current clock time, not the voucher's.
                if (companyConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), tran);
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
                }

                #endregion

                #region Insert into Peddle Voucher

                // Peddle mapping row linking the caller's type, UID, MID and username to the new
                // voucher code, together with the latitude, longitude and location. It is written
                // inside the same transaction, so it is committed together with the voucher rows
                // it points to.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), tran);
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

                // Committed before the notification, so a failed notification cannot roll it back.
                DropCommand(command);
                // Clearing command and tran here means the finally block receives nulls after a
                // successful commit.
                command = null;
                EndTransaction(tran, true);
                tran = null;

                // Results go back to the caller through the same object: the new code, the final
                // number (which replaces the caller's value in mode 1), the currency name from C1
                // and the voucher type name.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = serialNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The notification is optional and runs only after the commit. An exception thrown
                // by it still reaches the caller, even though the voucher is already saved.
                if (notificationConfiguration != null)
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
            finally
            {
                // Runs on every exit path, the early duplicate return included. After success both
                // values are null. After an exception it receives the last command created and the
                // open transaction, with result still false.
                DropCommand(command);
                EndTransaction(tran, result);
            }
        }

       #endregion
        #endregion
    }
}
