/*
 * Saves one purchase voucher into the SQL Server database for its financial year, as a single
 * transaction. Checks on the date, the masters and the items run first. Next come the voucher
 * code, the reference code and the voucher number. The header row, optional narration, billing,
 * settlement and cost-centre rows, the item lines with stock and running totals, the tax lines,
 * the account lines and the account references follow in that order. A link row keyed by UID, MID,
 * username and type is written last. When that row already points at an existing voucher, a later
 * call with the same keys returns the saved code and writes nothing.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Zalviria.Data.Store.Busy {
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable {
        /// <summary>
        /// The method ends in one of three ways. It can return early with voucherToSync.Code set to
        /// an existing voucher. It can throw an Exception whose message starts with the company
        /// code, or with the account name for reference errors. Or it can finish with status true
        /// and the caller's object updated in place. Most checks run before BeginTransaction, so
        /// they fail while transaction is still null. The reference-number checks and any failing
        /// insert throw inside the open transaction.
        /// </summary>
        public void SavePurchaseVoucher(EDSPurchaseVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration) {
            // Stays null until BeginTransaction is called. If a check throws, or the early return
            // is taken, it reaches EndTransaction in the finally block still null.
            SqlTransaction transaction = null;
            // Becomes true only after every write has succeeded. An exception anywhere, or the
            // early return for an already-synced voucher, leaves it false when the finally block
            // ends the transaction.
            Boolean status = false;
            // One reference is reused for every statement in the method. Each CreateCommand call
            // replaces it, and whichever command it holds on exit is the one passed to
            // DropCommand.
            SqlCommand dbCommand = null;
            try {
                //Validate financial year

                Int16 financialYear = this.GetFiscalYear(voucherToSync.Date);
                if (!this.IsDatabaseExists(this.GetDatabase(financialYear)))
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // The start date comes from the year number, and the voucher date is then checked
                // against it. Both this check and the missing-database check throw the same
                // message, so a caller cannot tell which one failed.
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                DateTime financialYearEndDate = this.GetFinancialYearEndDate(financialYearStartDate);
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // This configuration is fetched with the series code, the constant 6 and the
                // voucher type. Its B10 flag feeds the header's approval status. Its B2 flag picks
                // the recType of the item, bill-sundry and account lines in Tran2. It is read
                // before the connection string is switched below.
                BusyConfiguration busyConfigurationForSeriesVoucherApproval = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // The month number is an offset added to base field numbers in the folio updates
                // further down. For items the bases are 22, 46 and 70. For accounts and cost
                // centres the base is 10 or 22. For example, month 4 gives fields 26, 50 and 74
                // for an item.
                Int32 financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // The connection string is pointed at the year's database before UpgradeDatabase
                // and before all the lookups and writes that follow.
                this.SetConnectionString(this.GetDatabase(financialYear));
                this.UpgradeDatabase();

                Int64 voucherCode;
                // The link row written at the end of this method is looked up here by voucher
                // type, UID, MID and username. Finding one means this voucher may already have
                // been saved by an earlier call.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username)) {
                    voucherCode = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // If the linked voucher no longer exists, control falls through. A new voucher
                    // is then created with a new code, and a second link row is inserted at the
                    // end.
                    if (this.IsVoucherExist(voucherToSync.Type, voucherCode)) {
                        voucherToSync.Code = voucherCode;

                        // Nothing is written on this path, so no notification is sent. Number,
                        // CurrencyName and TypeName on the caller's object are left as they came
                        // in; only Code is set.
                        return;
                    }
                }

                // The company configuration is read with the numeric value of EntityType.Company.
                // Its flags B9, B78, B117, B136 and B47, and its C1 value, decide which of the
                // optional steps below run.
                BusyConfiguration busyConfigurationForCompany = this.GetCompanyConfiguration((Int16)EntityType.Company);

                // Master checks run in a fixed order: series, party, purchase type, godown, then
                // the items. The first missing master stops the save.
                if (!this.IsMasterExist((Byte)EntityType.VoucherSeries, voucherToSync.SeriesCode))
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                if (!this.IsMasterExist((Byte)EntityType.Party, voucherToSync.PartyCode))
                    throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                // The purchase type is checked only when B9 is set, and the godown only when B78
                // is set. When a flag is off, whatever code the caller sent is not checked, and it
                // is overwritten further down.
                if (busyConfigurationForCompany.B9 && !this.IsMasterExist((Byte)EntityType.PurchaseType, voucherToSync.PurchaseTypeCode))
                    throw new Exception(String.Format("{0}: PurchaseType master \"{1}\" does not exists.", Company.Code, voucherToSync.PurchaseTypeCode));

                if (busyConfigurationForCompany.B78 && !this.IsMasterExist((Byte)EntityType.Godown, voucherToSync.GodownCode))
                    throw new Exception(String.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));


                // A null or empty item list is rejected. The item loops and the quantity sums for
                // the checklist row both depend on at least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                    throw new Exception(String.Format("{0}: There are no items in voucher.", Company.Code));

                // Each item needs both its item master and the master for item.Unit to exist. The
                // first failure throws before any later item is looked at.
                foreach (var item in voucherToSync.Items) {
                    if (!this.IsMasterExist((Byte)EntityType.Item, item.Code))
                        throw new Exception(String.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));

                    if (!this.IsMasterExist((Byte)EntityType.Unit, item.Unit))
                        throw new Exception(String.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }

                // These assignments change the caller's object. With B9 off, purchase type 0 is
                // written to the header, the item lines and the GST rows. With B78 off, godown 201
                // is written to the header, stock rows, item lines, parameter rows and references.
                // The caller also sees the changed values after the call returns.
                if (!busyConfigurationForCompany.B9)
                    voucherToSync.PurchaseTypeCode = 0;

                if (!busyConfigurationForCompany.B78)
                    voucherToSync.GodownCode = 201;

                // Series configuration 1 supplies C23, which is used for the signature image.
                // Series configuration 6 supplies I1 and I2, which drive voucher numbering.
                BusyConfiguration busyConfigurationForSeries = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration busyConfigurationForVoucher = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are fetched before the transaction begins. referenceCode is only the
                // starting value: it goes up by one for each New account reference written below.
                Int64 voucherCode2 = this.GetNextVoucherCode();
                Int64 referenceCode = this.GetNextReferenceCode();

                // These defaults stay in place when I1 is neither 1 nor 2. In that case the
                // voucher is written with number 0 and an empty number string.
                Int32 voucherNumber = 0;
                String voucherNumberAsString = String.Empty;

                switch (busyConfigurationForVoucher.I1) {
                    case 1:
                        // Automatic numbering: the next number for the series and date is fetched
                        // using I2, then formatted with the series configuration and the financial
                        // year. That formatted string is used on every row that carries a voucher
                        // number.
                        voucherNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, busyConfigurationForVoucher.I2);
                        voucherNumberAsString = BusyUtility.GetVoucherNumber(busyConfigurationForVoucher, voucherNumber, financialYear);
                        break;
                    case 2:
                        // Manual numbering: the caller's Number is used as given and is rejected
                        // if the same series and type already have it. @autoVchNo then stays 0.
                        voucherNumberAsString = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumberAsString))
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumberAsString));

                        break;
                }

                // The voucher's DateTime is split in two. The time part goes to creationTime and
                // the date part to every date column. minDate is used as the transport date when
                // only a narration is present.
                TimeSpan voucherTime = this.GetTimePart(voucherToSync.Date);
                DateTime voucherDate = this.GetDatePart(voucherToSync.Date);
                DateTime minDate = this.GetMinDate();

                // Every statement from here on runs in this transaction. A throw at any later
                // point leaves status false when the transaction is ended in the finally block.
                transaction = this.BeginTransaction();
                // The header row in Tran1 uses query text chosen by Company.Version. The
                // parameters added below follow the same version checks, so the two have to change
                // together.
                dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseIntoTran1(Company.Version), transaction);
                this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                this.AddInParameter(dbCommand, "@autoVchNo", SqlDbType.Int, voucherNumber);
                this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(dbCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                this.AddInParameter(dbCommand, "@cm1", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                this.AddInParameter(dbCommand, "@cm6", SqlDbType.Int, voucherToSync.PurchaseAccountCode);
                // Amount fills both the base-currency amount and the original amount.
                // PurchaseAmount fills only VchSalePurcAmt, and it is used again for the
                // bill-sundry value2 further down.
                this.AddInParameter(dbCommand, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                this.AddInParameter(dbCommand, "@VchSalePurcAmt", SqlDbType.Float, voucherToSync.PurchaseAmount);
                this.AddInParameter(dbCommand, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                this.AddInParameter(dbCommand, "@stamp", SqlDbType.SmallInt, 1);
                this.AddInParameter(dbCommand, "@status", SqlDbType.SmallInt, 0);
                // The approval status is 2 only when the company flag B136 and the series approval
                // flag B10 are both set. For example, B136 true with B10 false gives 0.
                this.AddInParameter(dbCommand, "@approvalStatus", SqlDbType.SmallInt, (busyConfigurationForCompany.B136 && busyConfigurationForSeriesVoucherApproval.B10) ? 2 : 0);
                this.AddInParameter(dbCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(dbCommand, "@creationTime", SqlDbType.DateTime, voucherTime);
                this.AddInParameter(dbCommand, "@creationDate", SqlDbType.DateTime, voucherDate);
                this.AddInParameter(dbCommand, "@stockUpdationDate", SqlDbType.DateTime, voucherDate);
                // Only versions 17 and 18 take @gstReportBasis. No billing details, or a basis of
                // AsPerPartyMaster, gives 0; any other basis gives 1.
                if (Company.Version == "17" || Company.Version == "18")
                    this.AddInParameter(dbCommand, "@gstReportBasis", SqlDbType.Int, voucherToSync.BillingDetails == null ? 0 : voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? 0 : 1);

                this.ExecuteQuery(dbCommand);

                // The row is written when there is a non-empty narration or a transport block.
                // With a narration but no transport, the date is minDate and the four transport
                // strings are empty. With transport but a null narration, the narration is written
                // as an empty string.
                if (!String.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null) {
                    dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), transaction);
                    this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                    this.AddInParameter(dbCommand, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? String.Empty);
                    this.AddInParameter(dbCommand, "@date", SqlDbType.DateTime, voucherToSync.TransportDetails == null ? minDate : this.GetDatePart(voucherToSync.TransportDetails.Date));
                    this.AddInParameter(dbCommand, "@grNo", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? String.Empty : voucherToSync.TransportDetails.GrNo ?? String.Empty);
                    this.AddInParameter(dbCommand, "@transport", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? String.Empty : voucherToSync.TransportDetails.Transport ?? String.Empty);
                    this.AddInParameter(dbCommand, "@station", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? String.Empty : voucherToSync.TransportDetails.Station ?? String.Empty);
                    this.AddInParameter(dbCommand, "@vechileNo", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? String.Empty : voucherToSync.TransportDetails.VechileNo ?? String.Empty);
                    this.ExecuteQuery(dbCommand);
                }

                // One billing row is written per voucher, and its parameters vary with the
                // version. Null text fields become empty strings, so none of these VarChar
                // parameters is null.
                if (voucherToSync.BillingDetails != null) {
                    dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertBillingDetailsIntoBillingDet(Company.Version), transaction);
                    this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                    this.AddInParameter(dbCommand, "@partyName", SqlDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? String.Empty);
                    this.AddInParameter(dbCommand, "@address1", SqlDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? String.Empty);
                    this.AddInParameter(dbCommand, "@address2", SqlDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? String.Empty);
                    this.AddInParameter(dbCommand, "@address3", SqlDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? String.Empty);
                    this.AddInParameter(dbCommand, "@address4", SqlDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? String.Empty);
                    this.AddInParameter(dbCommand, "@mobileNo", SqlDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? String.Empty);
                    this.AddInParameter(dbCommand, "@email", SqlDbType.VarChar, voucherToSync.BillingDetails.Email ?? String.Empty);
                    // Version 14 gets no @ITPAN parameter. Every other version gets it.
                    if (Company.Version != "14")
                        this.AddInParameter(dbCommand, "@ITPAN", SqlDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? String.Empty);

                    // Only versions 17 and 18 add the state code and the dealer type, matching the
                    // version passed to the query builder.
                    if (Company.Version == "17" || Company.Version == "18") {
                        this.AddInParameter(dbCommand, "@stateCode", SqlDbType.Int, voucherToSync.BillingDetails.StateCode);
                        this.AddInParameter(dbCommand, "@typeOfDealer", SqlDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }

                    this.AddInParameter(dbCommand, "@GSTNo", SqlDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? String.Empty);
                    this.ExecuteQuery(dbCommand);
                }

                // The signature image is saved only when Signature is not blank and the company
                // flag B117 is set. It is saved with the series value C23 and the final voucher
                // number string.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && busyConfigurationForCompany.B117)
                    this.SaveImageToDisk(voucherToSync.Signature, busyConfigurationForSeries.C23, voucherNumberAsString);

                // This one list is reused for items, accounts and cost centres. Each time it is
                // rebuilt from GetParentGrouplist for a code, and the code itself is appended. For
                // example, ancestors [3, 17] for item 250 become [3, 17, 250], so the master and
                // all its groups get the same folio update.
                List<Int64> parentGroupCodeListOfMasterItem = null;
                foreach (var item in voucherToSync.Items) {
                    parentGroupCodeListOfMasterItem = null;
                    parentGroupCodeListOfMasterItem = this.GetParentGrouplist(item.Code, 0, transaction);
                    parentGroupCodeListOfMasterItem.Add(item.Code);

                    // Three running totals are updated for the item and its groups in the current
                    // month. The quantity goes into fields 22 and 46 plus the month, and the
                    // amount into field 70 plus the month.
                    this.AddSaleIntoFolio1(transaction, 22 + financialMonth, item.Quantity, parentGroupCodeListOfMasterItem);
                    this.AddSaleIntoFolio1(transaction, 46 + financialMonth, item.Quantity, parentGroupCodeListOfMasterItem);
                    this.AddSaleIntoFolio1(transaction, 70 + financialMonth, item.Amount, parentGroupCodeListOfMasterItem);

                    // The daily stock row is keyed by item, godown and date. If that row already
                    // exists it is updated with a query built from the quantity, and d1 and d2
                    // receive the plain quantity.
                    if (this.CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, voucherDate, transaction)) {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(item.Quantity), transaction);
                        this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, item.Code);
                        this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        this.AddInParameter(dbCommand, "@date", SqlDbType.Date, voucherDate);
                        this.AddInParameter(dbCommand, "@quantity1", SqlDbType.Float, item.Quantity);
                        this.AddInParameter(dbCommand, "@quantity2", SqlDbType.Float, item.Quantity);
                        this.AddInParameter(dbCommand, "@amount", SqlDbType.Float, item.Amount);
                        this.AddInParameter(dbCommand, "@d1", SqlDbType.Float, item.Quantity);
                        this.AddInParameter(dbCommand, "@d2", SqlDbType.Float, item.Quantity);
                        this.ExecuteQuery(dbCommand);
                    } else {
                        // When no row exists for that date, the closing stock before this voucher
                        // is read and the quantity added to it. For example, a closing stock of 40
                        // with a quantity of 10 writes 50 to both d1 and d2 of the new row.
                        Double closingStockQuantity = this.GetItemClosingStock(dbCommand, transaction, voucherToSync.GodownCode, item.Code, voucherDate, item.UnitType);
                        Double closingBalanceQuantity = closingStockQuantity + item.Quantity;

                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(item.Quantity), transaction);
                        this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, item.Code);
                        this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        this.AddInParameter(dbCommand, "@masterType", SqlDbType.Int, (Int32)EntityType.Item);
                        this.AddInParameter(dbCommand, "@date", SqlDbType.Date, voucherDate);
                        this.AddInParameter(dbCommand, "@quantity1", SqlDbType.Float, item.Quantity);
                        this.AddInParameter(dbCommand, "@quantity2", SqlDbType.Float, item.Quantity);
                        this.AddInParameter(dbCommand, "@amount", SqlDbType.Float, item.Amount);
                        this.AddInParameter(dbCommand, "@d1", SqlDbType.Float, closingBalanceQuantity);
                        this.AddInParameter(dbCommand, "@d2", SqlDbType.Float, closingBalanceQuantity);
                        this.ExecuteQuery(dbCommand);
                    }

                    // One Tran2 line is written per item, with query text chosen by
                    // Company.Version.
                    dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseVoucherIntoTran2(Company.Version), transaction);

                    // When the series approval flag B2 is off the record type is 9, otherwise 2.
                    // The same B2 choice gives 10 or 3 for bill sundries and 8 or 1 for accounts.
                    if (!busyConfigurationForSeriesVoucherApproval.B2)
                        this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)9);
                    else
                        this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)2);

                    this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                    this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                    this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(dbCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, item.Code);
                    this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    this.AddInParameter(dbCommand, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, item.Quantity);
                    this.AddInParameter(dbCommand, "@value2", SqlDbType.Float, item.AltQuantity);
                    this.AddInParameter(dbCommand, "@value3", SqlDbType.Float, item.Amount);
                    this.AddInParameter(dbCommand, "@priceCategory", SqlDbType.Int, item.PriceCategoryCode);

                    // The unit type decides where quantity, price, factor and second unit come
                    // from. Each case adds the same set of parameters, d1 to d10, cm2, cm3, cm7
                    // and c1. A unit type outside the three cases adds none of them.
                    switch (item.UnitType) {
                        case DSUnitType.Alt:
                            this.AddInParameter(dbCommand, "@d1", SqlDbType.Float, item.AltQuantity);
                            // When the item has a Discount, its price goes into d2 and d6 and d4
                            // keeps the undiscounted price. Without a Discount all three columns
                            // carry the item's own price.
                            this.AddInParameter(dbCommand, "@d2", SqlDbType.Float, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            this.AddInParameter(dbCommand, "@d3", SqlDbType.Float, 0d);
                            this.AddInParameter(dbCommand, "@d4", SqlDbType.Float, item.AltPrice);
                            this.AddInParameter(dbCommand, "@d5", SqlDbType.Float, item.AmountWithTax);
                            this.AddInParameter(dbCommand, "@d6", SqlDbType.Float, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            this.AddInParameter(dbCommand, "@d7", SqlDbType.Float, 0d);
                            // d8 is 1 divided by ConversionFactor for the Alt unit. A factor of 0
                            // gives 1 instead, so the division is never evaluated with a zero
                            // divisor.
                            this.AddInParameter(dbCommand, "@d8", SqlDbType.Float, item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor);
                            this.AddInParameter(dbCommand, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            this.AddInParameter(dbCommand, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            this.AddInParameter(dbCommand, "@cm2", SqlDbType.Int, item.Unit);
                            this.AddInParameter(dbCommand, "@cm3", SqlDbType.Int, item.AltUnit);
                            this.AddInParameter(dbCommand, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            this.AddInParameter(dbCommand, "@c1", SqlDbType.VarChar, item.Discount == null ? String.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Main:
                            this.AddInParameter(dbCommand, "@d1", SqlDbType.Float, item.Quantity);
                            this.AddInParameter(dbCommand, "@d2", SqlDbType.Float, item.Discount == null ? item.Price : item.Discount.Price);
                            this.AddInParameter(dbCommand, "@d3", SqlDbType.Float, 0d);
                            this.AddInParameter(dbCommand, "@d4", SqlDbType.Float, item.Price);
                            this.AddInParameter(dbCommand, "@d5", SqlDbType.Float, item.AmountWithTax);
                            this.AddInParameter(dbCommand, "@d6", SqlDbType.Float, item.Discount == null ? item.Price : item.Discount.Price);
                            this.AddInParameter(dbCommand, "@d7", SqlDbType.Float, 0d);
                            this.AddInParameter(dbCommand, "@d8", SqlDbType.Float, 1);
                            this.AddInParameter(dbCommand, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            this.AddInParameter(dbCommand, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            this.AddInParameter(dbCommand, "@cm2", SqlDbType.Int, item.Unit);
                            // For the main unit both unit columns carry item.Unit and the factor
                            // is fixed at 1.
                            this.AddInParameter(dbCommand, "@cm3", SqlDbType.Int, item.Unit);
                            this.AddInParameter(dbCommand, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            this.AddInParameter(dbCommand, "@c1", SqlDbType.VarChar, item.Discount == null ? String.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Packaging:
                            this.AddInParameter(dbCommand, "@d1", SqlDbType.Float, item.PkgQuantity);
                            this.AddInParameter(dbCommand, "@d2", SqlDbType.Float, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            this.AddInParameter(dbCommand, "@d3", SqlDbType.Float, 0d);
                            this.AddInParameter(dbCommand, "@d4", SqlDbType.Float, item.PkgPrice);
                            this.AddInParameter(dbCommand, "@d5", SqlDbType.Float, item.AmountWithTax);
                            this.AddInParameter(dbCommand, "@d6", SqlDbType.Float, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            this.AddInParameter(dbCommand, "@d7", SqlDbType.Float, 0d);
                            // For packaging the factor is PkgConversionFactor itself rather than
                            // its inverse, with 0 again replaced by 1. The second unit column
                            // carries PkgUnit.
                            this.AddInParameter(dbCommand, "@d8", SqlDbType.Float, item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor);
                            this.AddInParameter(dbCommand, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            this.AddInParameter(dbCommand, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            this.AddInParameter(dbCommand, "@cm2", SqlDbType.Int, item.Unit);
                            this.AddInParameter(dbCommand, "@cm3", SqlDbType.Int, item.PkgUnit);
                            this.AddInParameter(dbCommand, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            this.AddInParameter(dbCommand, "@c1", SqlDbType.VarChar, item.Discount == null ? String.Empty : item.Discount.Value);
                            break;
                    }


                    // Tax columns are filled only for item-wise taxation, with a different layout
                    // for intra-state and inter-state. For example, CGST 9 and SGST 9 with IGST 0
                    // give d11 = 18, d14 = 9 and d34 = 9, with the two rates in d12 and d33.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
                        this.AddInParameter(dbCommand, "@d11", SqlDbType.Float, item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount);
                        this.AddInParameter(dbCommand, "@d12", SqlDbType.Float, item.Tax.CgstRate);
                        this.AddInParameter(dbCommand, "@d14", SqlDbType.Float, item.Tax.CgstAmount);
                        this.AddInParameter(dbCommand, "@d33", SqlDbType.Float, item.Tax.SgstRate);
                        this.AddInParameter(dbCommand, "@d34", SqlDbType.Float, item.Tax.SgstAmount);
                    } else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
                        // For inter-state, IGST fills both the total in d11 and the first tax
                        // amount in d14. The second tax rate and amount are written as zero.
                        this.AddInParameter(dbCommand, "@d11", SqlDbType.Float, item.Tax.IgstAmount);
                        this.AddInParameter(dbCommand, "@d12", SqlDbType.Float, item.Tax.IgstRate);
                        this.AddInParameter(dbCommand, "@d14", SqlDbType.Float, item.Tax.IgstAmount);
                        this.AddInParameter(dbCommand, "@d33", SqlDbType.Float, 0d);
                        this.AddInParameter(dbCommand, "@d34", SqlDbType.Float, 0d);
                    } else {
                        // Any other combination writes zeros, including every voucher whose
                        // taxation type is not ItemWise. In that case item.Tax is not read here at
                        // all.
                        this.AddInParameter(dbCommand, "@d11", SqlDbType.Float, 0);
                        this.AddInParameter(dbCommand, "@d12", SqlDbType.Float, 0);
                        this.AddInParameter(dbCommand, "@d14", SqlDbType.Float, 0);
                        this.AddInParameter(dbCommand, "@d33", SqlDbType.Float, 0);
                        this.AddInParameter(dbCommand, "@d34", SqlDbType.Float, 0);
                    }

                    // The party, the purchase type (possibly defaulted above), cfMode 1 and the
                    // voucher date are written the same way for every unit type.
                    this.AddInParameter(dbCommand, "@d18", SqlDbType.Float, item.MRPPrice);
                    this.AddInParameter(dbCommand, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    this.AddInParameter(dbCommand, "@cm4", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                    this.AddInParameter(dbCommand, "@cfMode", SqlDbType.SmallInt, 1);
                    this.AddInParameter(dbCommand, "@creationDate", SqlDbType.DateTime, voucherDate);

                    this.ExecuteQuery(dbCommand);

                    // For versions 17 and 18 this block runs for every item, whatever the
                    // taxation type. An item without a Tax gets zero tax rates and amounts.
                    if (Company.Version == "17" || Company.Version == "18") {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseIntoVchGSTSumItemWise(), transaction);
                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                        this.AddInParameter(dbCommand, "@itemCode", SqlDbType.Int, item.Code);
                        this.AddInParameter(dbCommand, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
                        this.AddInParameter(dbCommand, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        this.AddInParameter(dbCommand, "@taxCatCode", SqlDbType.Int, item.TaxCategoryCode);
                        this.AddInParameter(dbCommand, "@stptCode", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                        this.AddInParameter(dbCommand, "@hsnCode", SqlDbType.VarChar, item.HsnCode ?? String.Empty);
                        this.AddInParameter(dbCommand, "@seNo", SqlDbType.VarChar, item.SeNo ?? String.Empty);
                        this.AddInParameter(dbCommand, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? String.Empty);
                        this.AddInParameter(dbCommand, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        this.AddInParameter(dbCommand, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? String.Empty);
                        this.AddInParameter(dbCommand, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        this.AddInParameter(dbCommand, "@taxableAmt", SqlDbType.Float, item.Amount);
                        // With Intra_State, the two rate and amount pairs take CGST and SGST. With
                        // any other region they take IGST and zero. For example, an inter-state
                        // item with IGST 18 and amount 36 writes taxRate 18, taxAmt 36, taxRate1 0
                        // and taxAmt1 0.
                        this.AddInParameter(dbCommand, "@taxRate", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        this.AddInParameter(dbCommand, "@taxRate1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
                        this.AddInParameter(dbCommand, "@taxAmt", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        this.AddInParameter(dbCommand, "@taxAmt1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));
                        this.AddInParameter(dbCommand, "@locType", SqlDbType.SmallInt, 0);
                        this.AddInParameter(dbCommand, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        this.AddInParameter(dbCommand, "@actualSaleAmt", SqlDbType.Float, item.Amount);
                        this.AddInParameter(dbCommand, "@itemMainQty", SqlDbType.Float, item.Quantity);
                        this.AddInParameter(dbCommand, "@itemAltQty", SqlDbType.Float, item.AltQuantity);

                        this.ExecuteQuery(dbCommand);
                    }

                    // One ItemParamDet row is written per parameter, always with record type 2,
                    // carrying the godown, party and voucher keys. A ConversionFactor of 0 is
                    // written as 1.
                    foreach (var parameter in item.Parameters) {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), transaction);
                        this.AddInParameter(dbCommand, "@date", SqlDbType.DateTime, voucherDate);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                        this.AddInParameter(dbCommand, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)2);
                        this.AddInParameter(dbCommand, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                        this.AddInParameter(dbCommand, "@itemCode", SqlDbType.Int, item.Code);
                        this.AddInParameter(dbCommand, "@serialNo", SqlDbType.SmallInt, parameter.SerialNo);
                        this.AddInParameter(dbCommand, "@p1Value", SqlDbType.VarChar, parameter.P1Value ?? String.Empty);
                        this.AddInParameter(dbCommand, "@p2Value", SqlDbType.VarChar, parameter.P2Value ?? String.Empty);
                        this.AddInParameter(dbCommand, "@p3Value", SqlDbType.VarChar, parameter.P3Value ?? String.Empty);
                        this.AddInParameter(dbCommand, "@p1Alias", SqlDbType.VarChar, parameter.P1Alias ?? String.Empty);
                        this.AddInParameter(dbCommand, "@p2Alias", SqlDbType.VarChar, parameter.P2Alias ?? String.Empty);
                        this.AddInParameter(dbCommand, "@p3Alias", SqlDbType.VarChar, parameter.P3Alias ?? String.Empty);
                        this.AddInParameter(dbCommand, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        this.AddInParameter(dbCommand, "@quantity", SqlDbType.Float, parameter.Quantity);
                        this.AddInParameter(dbCommand, "@altQuantity", SqlDbType.Float, parameter.AltQuantity);
                        this.AddInParameter(dbCommand, "@price", SqlDbType.Float, parameter.Price);
                        this.AddInParameter(dbCommand, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                        this.AddInParameter(dbCommand, "@amount", SqlDbType.Float, parameter.Amount);

                        // Versions 16 to 18 take three extra columns. With no Discount, d7, d8 and
                        // d9 take the parameter's amount, price and alternate price. With a
                        // Discount they take the item's amount and the discount's prices instead.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18") {
                            this.AddInParameter(dbCommand, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                            this.AddInParameter(dbCommand, "@d7", SqlDbType.Float, item.Discount == null ? parameter.Amount : item.Amount);
                            this.AddInParameter(dbCommand, "@d8", SqlDbType.Float, item.Discount == null ? parameter.Price : item.Discount.Price);
                            this.AddInParameter(dbCommand, "@d9", SqlDbType.Float, item.Discount == null ? parameter.AltPrice : item.Discount.AltPrice);
                        } else {
                            this.AddInParameter(dbCommand, "@d6", SqlDbType.Float, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                        }

                        this.ExecuteQuery(dbCommand);
                    }

                    // One ItemSerialNo row is written per serial number. It uses the godown and
                    // date stored on that serial entry, not the voucher's.
                    foreach (var itemSerialNo in item.SerialNumbers) {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoItemSerialNo(), transaction);
                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                        this.AddInParameter(dbCommand, "@vchItemSN", SqlDbType.SmallInt, item.SerialNo);
                        this.AddInParameter(dbCommand, "@date", SqlDbType.Date, itemSerialNo.Date);
                        this.AddInParameter(dbCommand, "@itemCode", SqlDbType.Int, item.Code);
                        this.AddInParameter(dbCommand, "@mcCode", SqlDbType.Int, itemSerialNo.GodownCode);
                        this.AddInParameter(dbCommand, "@gridSN", SqlDbType.Int, itemSerialNo.GridSerialNo);
                        // The serial number is passed through ResizeSerialNumber before it is
                        // stored. The auto serial number is fixed at 0 and value1 and value2 at
                        // -1. The purchase price fills both d1 and d2.
                        this.AddInParameter(dbCommand, "@serialNo", SqlDbType.VarChar, ResizeSerialNumber(itemSerialNo.SerialNo));
                        this.AddInParameter(dbCommand, "@autoSrNo", SqlDbType.Int, 0);
                        this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, -1);
                        this.AddInParameter(dbCommand, "@value2", SqlDbType.Float, -1);
                        this.AddInParameter(dbCommand, "@d1", SqlDbType.Float, itemSerialNo.PurchasePrice);
                        this.AddInParameter(dbCommand, "@d2", SqlDbType.Float, itemSerialNo.PurchasePrice);
                        this.AddInParameter(dbCommand, "@d3", SqlDbType.Float, itemSerialNo.MRP);
                        this.AddInParameter(dbCommand, "@d4", SqlDbType.Float, itemSerialNo.SalesPrice);
                        this.AddInParameter(dbCommand, "@monthVal", SqlDbType.SmallInt, itemSerialNo.MonthNo);
                        this.AddInParameter(dbCommand, "@c1", SqlDbType.VarChar, itemSerialNo.Description1 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c2", SqlDbType.VarChar, itemSerialNo.Description2 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c3", SqlDbType.VarChar, itemSerialNo.Description3 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c4", SqlDbType.VarChar, itemSerialNo.Description4 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c5", SqlDbType.VarChar, itemSerialNo.Description5 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c6", SqlDbType.VarChar, itemSerialNo.Description6 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c7", SqlDbType.VarChar, itemSerialNo.Description7 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c8", SqlDbType.VarChar, itemSerialNo.Description8 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c9", SqlDbType.VarChar, itemSerialNo.Description9 ?? String.Empty);
                        this.AddInParameter(dbCommand, "@c10", SqlDbType.VarChar, itemSerialNo.Description10 ?? String.Empty);
                        this.ExecuteQuery(dbCommand);
                    }
                }

                // One bill-sundry line is written in Tran2 per voucher tax. A null or empty list
                // writes nothing.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0) {
                    foreach (var voucherTax in voucherToSync.VoucherTaxes) {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseBillSundryIntoTran2(), transaction);

                        if (!busyConfigurationForSeriesVoucherApproval.B2)
                            this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)10);
                        else
                            this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)3);

                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, voucherTax.Code);
                        this.AddInParameter(dbCommand, "@cm1", SqlDbType.Int, voucherTax.PurchaseAccountCode);
                        this.AddInParameter(dbCommand, "@cm2", SqlDbType.Int, voucherTax.PartyAccountCode);
                        this.AddInParameter(dbCommand, "@srNo", SqlDbType.SmallInt, voucherTax.SerialNo);
                        // With no Rate, both value1 and value2 are 0. With a Rate of 5, value1 is
                        // 5 and value2 is the voucher's PurchaseAmount. value3 always carries the
                        // tax's own Amount.
                        this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, voucherTax.Rate ?? 0);
                        this.AddInParameter(dbCommand, "@value2", SqlDbType.Float, (!voucherTax.Rate.HasValue ? 0 : voucherToSync.PurchaseAmount));
                        this.AddInParameter(dbCommand, "@value3", SqlDbType.Float, voucherTax.Amount);
                        this.AddInParameter(dbCommand, "@creationDate", SqlDbType.DateTime, voucherDate);

                        this.ExecuteQuery(dbCommand);
                    }
                }

                // Each account entry produces a Tran2 line, a folio update for the account and its
                // groups, and a daily-sum update or insert.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0) {
                    foreach (var account in voucherToSync.Accounts) {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseAccountsEntryIntoTran2(), transaction);

                        if (!busyConfigurationForSeriesVoucherApproval.B2)
                            this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)8);
                        else
                            this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)1);

                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, account.Code);
                        this.AddInParameter(dbCommand, "@srNo", SqlDbType.SmallInt, account.SerialNo);
                        // The sign comes only from AmountType, never from the sign of Amount.
                        // AmountType 1 with Amount -250 writes 250; any other type with Amount 250
                        // writes -250.
                        this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1);
                        this.AddInParameter(dbCommand, "@creationDate", SqlDbType.DateTime, voucherDate);
                        this.ExecuteQuery(dbCommand);

                        parentGroupCodeListOfMasterItem = null;
                        parentGroupCodeListOfMasterItem = this.GetParentGrouplist(account.Code, 0, transaction);
                        parentGroupCodeListOfMasterItem.Add(account.Code);

                        // The folio field is chosen by the sign worked out the same way. Positive
                        // uses base 22, and zero or negative uses base 10, plus the month. For
                        // example, month 3 gives 25 for AmountType 1 and a non-zero amount, and 13
                        // otherwise.
                        Int32 amountField = ((account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1) > 0 ? 22 : 10) + financialMonth;
                        // The field number and the joined group codes are formatted straight into
                        // the query text, for example "5,12,301". Only the absolute amount travels
                        // as a parameter.
                        dbCommand = this.CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), amountField, String.Join(",", parentGroupCodeListOfMasterItem)), transaction);
                        this.AddInParameter(dbCommand, "@value", SqlDbType.Float, Math.Abs(account.Amount));
                        this.ExecuteQuery(dbCommand);

                        // The daily account row is keyed by account and date. Either branch builds
                        // its query text from the signed amount and passes account.Amount as the
                        // @amount parameter.
                        if (this.CheckAccountingEnteryExistInDailySum(account.Code, voucherDate, transaction)) {
                            dbCommand = this.CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1), transaction);
                            this.AddInParameter(dbCommand, "@amount", SqlDbType.Float, account.Amount);
                            this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, account.Code);
                            this.AddInParameter(dbCommand, "@date", SqlDbType.Date, voucherDate);
                            this.ExecuteQuery(dbCommand);
                        } else {
                            dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(account.AmountType == 1 ? Math.Abs(account.Amount) : Math.Abs(account.Amount) * -1), transaction);
                            this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, account.Code);
                            this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, 0);
                            this.AddInParameter(dbCommand, "@masterType", SqlDbType.Int, (Int32)EntityType.Account);
                            this.AddInParameter(dbCommand, "@date", SqlDbType.Date, voucherDate);
                            this.AddInParameter(dbCommand, "@amount", SqlDbType.Float, account.Amount);
                            this.ExecuteQuery(dbCommand);
                        }
                    }
                }

                // At most one settlement row is written. It holds cash, cheque and three card
                // amounts, each with its narration and account code, and null narrations become
                // empty strings.
                if (voucherToSync.SettlementDetails != null) {
                    dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertSettlementDetailsIntoPostDet(Company.Version), transaction);
                    this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                    this.AddInParameter(dbCommand, "@cashAmt", SqlDbType.Float, voucherToSync.SettlementDetails.CashAmount);
                    this.AddInParameter(dbCommand, "@cashRecdAmt", SqlDbType.Float, voucherToSync.SettlementDetails.CashRecdAmount);
                    this.AddInParameter(dbCommand, "@chequeAmt", SqlDbType.Float, voucherToSync.SettlementDetails.ChequeAmount);
                    this.AddInParameter(dbCommand, "@cCAmt1", SqlDbType.Float, voucherToSync.SettlementDetails.CC1Amount);
                    this.AddInParameter(dbCommand, "@cCAmt2", SqlDbType.Float, voucherToSync.SettlementDetails.CC2Amount);
                    this.AddInParameter(dbCommand, "@cCAmt3", SqlDbType.Float, voucherToSync.SettlementDetails.CC3Amount);
                    this.AddInParameter(dbCommand, "@cashNarr", SqlDbType.VarChar, voucherToSync.SettlementDetails.CashNarr ?? String.Empty);
                    this.AddInParameter(dbCommand, "@chequeNarr", SqlDbType.VarChar, voucherToSync.SettlementDetails.ChequeNarr ?? String.Empty);
                    this.AddInParameter(dbCommand, "@cCNarr1", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC1Narr ?? String.Empty);
                    this.AddInParameter(dbCommand, "@cCNarr2", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC2Narr ?? String.Empty);
                    this.AddInParameter(dbCommand, "@cCNarr3", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC3Narr ?? String.Empty);
                    this.AddInParameter(dbCommand, "@cashAccCode", SqlDbType.Int, voucherToSync.SettlementDetails.CashAccCode);
                    this.AddInParameter(dbCommand, "@cCAccCode1", SqlDbType.Int, voucherToSync.SettlementDetails.CC1AccCode);
                    this.AddInParameter(dbCommand, "@cCAccCode2", SqlDbType.Int, voucherToSync.SettlementDetails.CC2AccCode);
                    this.AddInParameter(dbCommand, "@cCAccCode3", SqlDbType.Int, voucherToSync.SettlementDetails.CC3AccCode);
                    this.AddInParameter(dbCommand, "@chequeAccCode", SqlDbType.Int, voucherToSync.SettlementDetails.ChequeAccCode);
                    this.ExecuteQuery(dbCommand);
                }

                // Each cost-centre entry writes a Tran5 line and then updates the folio of the
                // cost centre and its groups.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0) {
                    foreach (var costCentre in voucherToSync.CostCentre) {
                        dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        this.AddInParameter(dbCommand, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@creationDate", SqlDbType.DateTime, voucherDate);
                        this.AddInParameter(dbCommand, "@vchNo", SqlDbType.VarChar, voucherNumberAsString);
                        this.AddInParameter(dbCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, costCentre.Amount);
                        this.AddInParameter(dbCommand, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? String.Empty);
                        this.ExecuteQuery(dbCommand);

                        parentGroupCodeListOfMasterItem = null;
                        parentGroupCodeListOfMasterItem = this.GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        parentGroupCodeListOfMasterItem.Add(costCentre.CostCentreCode);

                        // Unlike accounts, the field here follows the sign of Amount itself. For
                        // example, -80 in month 2 updates field 12 by 80, and 80 updates field 24.
                        Int32 amountField = (costCentre.Amount > 0 ? 22 : 10) + financialMonth;
                        dbCommand = this.CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), amountField, String.Join(",", parentGroupCodeListOfMasterItem)), transaction);
                        this.AddInParameter(dbCommand, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        this.ExecuteQuery(dbCommand);
                    }
                }

                // Reference numbers are checked per account, inside the transaction. A clash or a
                // missing reference throws, and the message names the account instead of the
                // company code.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0) {
                    foreach (var accountReference in voucherToSync.AccountReferences) {
                        // A New reference must not already exist. It is written with method New
                        // and type 1, and with the next code from the running counter.
                        if (accountReference.AdjustmentMethodType == (Byte)AdjustmentMethodType.New) {
                            if (this.IsReferenceNumberExist(dbCommand, transaction, accountReference.AccountCode, accountReference.RefNumber))
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName((Byte)EntityType.Account, accountReference.AccountCode), accountReference.RefNumber));

                            dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseIntoTran3(), transaction);
                            // The counter is increased after its value is used. For example, if
                            // GetNextReferenceCode returned 1000, the first New reference gets
                            // 1000 and the second gets 1001. References of other methods leave the
                            // counter alone.
                            this.AddInParameter(dbCommand, "@refCode", SqlDbType.Int, referenceCode++);
                            this.AddInParameter(dbCommand, "@method", SqlDbType.SmallInt, (Int16)AdjustmentMethodType.New);
                            this.AddInParameter(dbCommand, "@type", SqlDbType.SmallInt, 1);
                            this.AddInParameter(dbCommand, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, accountReference.Amount);
                        } else {
                            // Any other method must refer to an existing number. It keeps the
                            // caller's ReferenceCode and method value and is written with type 2.
                            if (!this.IsReferenceNumberExist(dbCommand, transaction, accountReference.AccountCode, accountReference.RefNumber))
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName((Byte)EntityType.Account, accountReference.AccountCode), accountReference.RefNumber));

                            dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertPurchaseIntoTran3(), transaction);
                            this.AddInParameter(dbCommand, "@refCode", SqlDbType.Int, accountReference.ReferenceCode);
                            this.AddInParameter(dbCommand, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType);
                            this.AddInParameter(dbCommand, "@type", SqlDbType.SmallInt, 2);
                            this.AddInParameter(dbCommand, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            this.AddInParameter(dbCommand, "@value1", SqlDbType.Float, accountReference.Amount);
                        }

                        // These parameters are added after the branch, to whichever Tran3 command
                        // the branch created. Status 2, record type 1, the godown in cm1 and the
                        // voucher date as mfgDate are the same for both kinds.
                        this.AddInParameter(dbCommand, "@recType", SqlDbType.SmallInt, (Int16)1);
                        this.AddInParameter(dbCommand, "@vchCode", SqlDbType.Int, voucherCode2);
                        this.AddInParameter(dbCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(dbCommand, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
                        this.AddInParameter(dbCommand, "@masterCode2", SqlDbType.Int, 0);
                        this.AddInParameter(dbCommand, "@refGrp", SqlDbType.Int, 0);
                        this.AddInParameter(dbCommand, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
                        this.AddInParameter(dbCommand, "@date", SqlDbType.DateTime, voucherDate);
                        this.AddInParameter(dbCommand, "@dueDate", SqlDbType.DateTime, this.GetDatePart(accountReference.DueDate));
                        this.AddInParameter(dbCommand, "@status", SqlDbType.SmallInt, 2);
                        this.AddInParameter(dbCommand, "@balance1", SqlDbType.Float, 0d);
                        this.AddInParameter(dbCommand, "@itemSrNo", SqlDbType.SmallInt, 0);
                        this.AddInParameter(dbCommand, "@mfgDate", SqlDbType.DateTime, voucherDate);
                        this.AddInParameter(dbCommand, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                        this.ExecuteQuery(dbCommand);
                    }
                }

                // A checklist row is written only when the company flag B47 is set. It carries the
                // summed main and alternate quantities of all items and the voucher amount.
                if (busyConfigurationForCompany.B47) {
                    dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    this.AddInParameter(dbCommand, "@objectType", SqlDbType.SmallInt, 2);
                    this.AddInParameter(dbCommand, "@actionType", SqlDbType.SmallInt, 1);
                    this.AddInParameter(dbCommand, "@vchCode", SqlDbType.BigInt, voucherCode2);
                    this.AddInParameter(dbCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    // The creation time here is the server's clock at save time, not the voucher's
                    // own time used in the header.
                    this.AddInParameter(dbCommand, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    this.AddInParameter(dbCommand, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    this.AddInParameter(dbCommand, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    this.AddInParameter(dbCommand, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    this.AddInParameter(dbCommand, "@approvalNotes", SqlDbType.VarChar, "");
                    this.AddInParameter(dbCommand, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? String.Empty);
                    this.ExecuteQuery(dbCommand);
                }

                // The link row is the last insert, so it is committed only together with
                // everything above. It stores the keys that the existence check at the top looks
                // up, which is what makes a repeated call with the same UID, MID, user and type
                // return early.
                dbCommand = this.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                this.AddInParameter(dbCommand, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                this.AddInParameter(dbCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(dbCommand, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                this.AddInParameter(dbCommand, "@mId", SqlDbType.Int, voucherToSync.MID);
                this.AddInParameter(dbCommand, "@sId", SqlDbType.Int, voucherCode2);
                this.AddInParameter(dbCommand, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(dbCommand, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                this.AddInParameter(dbCommand, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                this.AddInParameter(dbCommand, "@location", SqlDbType.VarChar, voucherToSync.Location ?? String.Empty);
                this.ExecuteQuery(dbCommand);

                // The results are written back to the caller's object only after every insert has
                // succeeded. This gives the caller the new code, the final number string, the
                // company currency name from C1 and the display name of the voucher type.
                voucherToSync.Code = voucherCode2;
                voucherToSync.Number = voucherNumberAsString;
                voucherToSync.CurrencyName = busyConfigurationForCompany.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // This is the last statement inside the try block. Anything that throws before it
                // leaves status false.
                status = true;
            } finally {
                // This block runs on every exit, including exceptions and the early return. On
                // those paths dbCommand or transaction may still be null when they are handed over
                // here.
                this.DropCommand(dbCommand, false);
                this.EndTransaction(transaction, status, true);
            }
            // The notification is sent only after the voucher has been committed.
            if (status && notificationConfiguration != null)
                this.SendSmsOrEmail<EDSPurchaseVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
        }
    }
}
