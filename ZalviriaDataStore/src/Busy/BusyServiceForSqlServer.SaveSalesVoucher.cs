/*
 * Writes one sales voucher, given as an EDSSaleVoucher, into the SQL Server database chosen by the
 * fiscal year of the voucher date. SaveSalesVoucher resolves and checks that year, points the
 * connection at its database and returns early when a link row shows the voucher was already
 * saved. It then checks the series, party, item and unit masters, and the sale type and godown
 * masters when the company configuration asks for them, and draws new codes and a voucher number.
 * Inside one transaction it writes the header, the other-info and billing rows, per-item stock,
 * tax, parameter and serial rows, bill sundries, accounts, settlement, cost centres, account
 * references, an optional check-list row and a link row. A flag set as the last step of the try
 * tells EndTransaction whether to commit, and a notice goes out only after a commit.
 */
namespace Zalviria.Data.Store.Busy {
    using Zalviria.Data.Access;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Enumerations;
    using Zalviria.Data.SqlServer;
    using System;
    using System.Data.SqlClient;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;


    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable { 
        #region Methods
        /// <summary>
        /// The voucher object is both input and output. On success its Code, Number, CurrencyName
        /// and TypeName are filled in, and when an earlier save is found only Code is set.
        /// Exceptions from validation or from any insert reach the caller after the finally block
        /// has run. notificationConfiguration is read only after a commit.
        /// </summary>
        public void SaveSalesVoucher(EDSSaleVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration) {
            // Stays null until BeginTransaction is called, so an exception or the early return
            // before that point reaches the finally block with a null transaction and a false
            // commit flag.
            SqlTransaction transaction = null;
            // Passed to EndTransaction in the finally block and tested again before the
            // notification, so both depend on the try block reaching its last statement.
            Boolean isCommitted = false;
            // One command variable is reassigned for every statement below and is also handed to
            // GetItemClosingStock and IsReferenceNumberExist. The finally block passes whatever
            // value it holds at that moment to DropCommand.
            SqlCommand command = null;

            try {
                //Financial Year
                short fy = GetFiscalYear(voucherToSync.Date);
                // GetDatabase maps the fiscal year to a database. If that database is not present,
                // the voucher is rejected before the connection string changes, and the message
                // carries the company code and the raw voucher date.
                if(!IsDatabaseExists(GetDatabase(fy)))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                // The start date of the year is read here and the end date derived from it. The
                // start date is reused for the date check below and for the financial month.
                DateTime fyStartDt = GetFinancialYearStartDate(fy);
                DateTime fyEndDt = GetFinancialYearEndDate(fyStartDt);
                // A second check that the voucher date fits the year starting at fyStartDt. It
                // throws the same text as the database check, so the message alone does not show
                // which check failed.
                if(!BusyUtility.ValidateFinancialYear(fyStartDt, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // This series approval configuration is read before SetConnectionString switches
                // to the fiscal year database. Its B10 flag later decides, together with
                // company_CFG.B136, whether the header is stored as pending or approved.
                BusyConfiguration seriesConfig = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (byte) DSVoucherApprovalConfigType.AllowUnapprovedVouchers, voucherToSync.Type);
                // month is the position of the voucher date within the financial year, as
                // BusyUtility computes it. It is added to the fixed offsets used by the folio
                // updates for items, accounts and cost centres.
                int month = BusyUtility.GetFinancialMonth(fyStartDt, voucherToSync.Date);

                //Opening Database
                SetConnectionString(GetDatabase(fy));

                //Upgrading Database
                UpgradeDatabase();

                //Voucher already synced
                if(IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username)) {
                    // Duplicate guard: a link row already exists for this type, UID, MID and
                    // username, and the voucher code stored with it is fetched here.
                    long existingVoucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // The save is skipped only when that code still names an existing voucher. The
                    // code is written back and the method returns, so the finally block runs with
                    // nothing committed and the notification after it is not reached. If the link
                    // exists but the voucher is gone, execution falls through and the voucher is
                    // saved again under fresh codes.
                    if(IsVoucherExist(voucherToSync.Type, existingVoucherCode)) {
                        voucherToSync.Code = existingVoucherCode;
                        return;
                    }
                }

                //Company Configuration
                BusyConfiguration company_CFG = GetCompanyConfiguration(5);

                //Series
                if(!IsMasterExist((byte) DSMasterType.Series, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                //Party
                if(!IsMasterExist((byte) DSMasterType.Account, voucherToSync.PartyCode))
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                //SaleType
                if(company_CFG.B9 && !IsMasterExist((byte) DSMasterType.SaleType, voucherToSync.SaleTypeCode))
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));

                //If Godown is mandatory and supplied code is not valid
                if(company_CFG.B78 && !IsMasterExist((byte) DSMasterType.Godown, voucherToSync.GodownCode))
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));

                // The checks run in order: series, party, optional sale type, optional godown,
                // then items. The first failure throws, and all of them run before
                // BeginTransaction, so a rejected voucher writes no voucher rows. A null or empty
                // item list is rejected here, which means the item loops and the check-list sums
                // below always see at least one item.
                if(voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));

                // Each item must name an existing product master and an existing unit master,
                // checked item by item until the first one that fails.
                foreach(EDSItem item in voucherToSync.Items) {
                    //Item
                    if(!IsMasterExist((byte) DSMasterType.Product, item.Code))
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));

                    //Unit
                    if(!IsMasterExist((byte) DSMasterType.Unit, item.Unit))
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }

                //If Godown is not mandatory update godowncode to 201
                if(!company_CFG.B78)
                    voucherToSync.GodownCode = 201;

                //If SaleType is not mandatory and sale type code is zero update to 0
                if(!company_CFG.B9)
                    voucherToSync.SaleTypeCode = 0;

                // Both reads run after the godown and sale type overrides above. From here on, a
                // company without flag B78 uses godown 201 and one without flag B9 uses sale type
                // 0 in every row carrying those codes. sequenceConfig is used only for the
                // signature image; numberingConfig drives the numbering switch.
                BusyConfiguration sequenceConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte) DSSeriesConfigType.Sequence);
                BusyConfiguration numberingConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, (byte) DSSeriesConfigType.Numbering);

                //Get Autonumbers
                long voucherCode = GetNextVoucherCode();
                // voucherCode and referenceCode are taken before the transaction starts.
                // referenceCode is the first code given to a new account reference and is advanced
                // once per new reference further down.
                long referenceCode = GetNextReferenceCode();
                // These defaults stay in effect when numberingConfig.I1 matches neither case. The
                // auto number then remains 0 and the voucher number empty in every row written
                // below.
                int voucherAutoNumber = 0;
                string voucherNumber = string.Empty;
                switch(numberingConfig.I1) {
                    case (int) DSVoucherNumberingType.Auto:
                        // Automatic numbering asks for the next number of the series for the
                        // voucher date, passing numberingConfig.I2. BusyUtility then formats that
                        // number into the text voucher number, using the numbering configuration
                        // and the fiscal year.
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, numberingConfig.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(numberingConfig, voucherAutoNumber, fy);
                        break;
                    case (int) DSVoucherNumberingType.Manual:
                        // Manual numbering keeps the caller's Number and rejects it when the same
                        // series and voucher type already hold it.
                        voucherNumber = voucherToSync.Number;
                        if(IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        break;
                }

                // May be null; the per-item stock check tests for null before reading I6.
                EDSVoucherConfiguration warningAlarmConfig = GetWarningAlarmConfiguration();

                //Date and Timings
                DateTime timePart = GetTimePart(voucherToSync.Date);
                // timePart and datePart split the voucher date. datePart is the date stamped on
                // nearly every row and used for the daily-summary lookups, while timePart is
                // stored only as the header creation time.
                DateTime datePart = GetDatePart(voucherToSync.Date);
                // minDate fills the other-info date when the voucher has no transport details.
                DateTime minDate = GetMinDate();

                //Start Transaction
                transaction = BeginTransaction();

                #region tran1

                // The header row. The query text depends on Company.Version, and the GST report
                // basis parameter is added only for versions "17" and "18". Amount is bound twice,
                // as the base-currency amount and as the original amount.
                command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran1(Company.Version), transaction);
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
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", SqlDbType.Float, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@status", SqlDbType.SmallInt, (byte) DSVoucherStatus.Open);
                // The header is Pending only when both the company flag B136 and the series flag
                // B10 are set. Any other combination stores Approved.
                AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, (company_CFG.B136 && seriesConfig.B10) ? (int) DSVoucherApprovalStatus.Pending : (int) DSVoucherApprovalStatus.Approved);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, timePart);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                // The stock updation date and the creation date both take the date part of the
                // voucher date, not the current time.
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, datePart);
                // No billing details gives 0, AsPerPartyMaster gives 0, and any other basis gives
                // 1.
                if (Company.Version == "17" || Company.Version == "18")
                    AddInParameter(command, "@gstReportBasis", SqlDbType.Int, voucherToSync.BillingDetails == null ? 0 : voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? 0 : 1);
                ExecuteQuery(command);
                #endregion


                #region OtherInfo, BillingDetails
                // The other-info row is written when there is a narration, transport details or
                // both. A missing part is stored as empty text, and a missing transport date as
                // minDate. Example: a narration with no transport stores the narration, minDate
                // and four empty strings.
                if(!string.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null) {
                    //OtherInfo
                    command = CreateCommand(QueryHelperForSqlServer.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, voucherToSync.TransportDetails == null ? minDate : GetDatePart(voucherToSync.TransportDetails.Date));
                    AddInParameter(command, "@grNo", SqlDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.GrNo ?? string.Empty : string.Empty);
                    AddInParameter(command, "@transport", SqlDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.Transport ?? string.Empty : string.Empty);
                    AddInParameter(command, "@station", SqlDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.Station ?? string.Empty : string.Empty);
                    AddInParameter(command, "@vechileNo", SqlDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.VechileNo ?? string.Empty : string.Empty);
                    ExecuteQuery(command);
                }

                // Billing details get a row only when supplied, and null text fields become empty
                // strings. ITPAN is bound for every version except "14", and state code and dealer
                // type only for "17" and "18". The same version string is passed to the query
                // builder.
                if (voucherToSync.BillingDetails != null) {
                    //BillingDetails
                    command = CreateCommand(QueryHelperForSqlServer.InsertBillingDetailsIntoBillingDet(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@partyName", SqlDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? string.Empty);
                    AddInParameter(command, "@address1", SqlDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? string.Empty);
                    AddInParameter(command, "@address2", SqlDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? string.Empty);
                    AddInParameter(command, "@address3", SqlDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? string.Empty);
                    AddInParameter(command, "@address4", SqlDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? string.Empty);
                    AddInParameter(command, "@mobileNo", SqlDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? string.Empty);
                    AddInParameter(command, "@email", SqlDbType.VarChar, voucherToSync.BillingDetails.Email ?? string.Empty);
                    if(Company.Version != "14")
                        AddInParameter(command, "@ITPAN", SqlDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? string.Empty);
                    if (Company.Version == "17" || Company.Version == "18") {
                        AddInParameter(command, "@stateCode", SqlDbType.Int, voucherToSync.BillingDetails.StateCode);
                        AddInParameter(command, "@typeOfDealer", SqlDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }
                    AddInParameter(command, "@GSTNo", SqlDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                // The signature is saved only when its text is not blank and company flag B117 is
                // set. The series sequence setting C23 and the final voucher number are passed
                // along with it.
                if(!string.IsNullOrWhiteSpace(voucherToSync.Signature) && company_CFG.B117)
                    SaveImageToDisk(voucherToSync.Signature, sequenceConfig.C23, voucherNumber);
                #endregion

                // Declared outside the loops and reused by the item, account and cost-centre
                // sections. Each use reloads it from GetParentGrouplist and then appends the code
                // itself.
                List<long> parentCodes = null;

                foreach(EDSItem item in voucherToSync.Items) {
                    #region Warning Alarm

                    // The stock check runs only when a warning configuration exists and its I6 is
                    // 3. Closing stock is read through the open transaction as of DateTime.Now,
                    // for the voucher godown when flag B78 is set and with godown 0 otherwise.
                    if(warningAlarmConfig != null && warningAlarmConfig.I6 == 3) {
                        double closingStock = 0.0;
                        if(company_CFG.B78)
                            closingStock = GetItemClosingStock(command, transaction, voucherToSync.GodownCode, item.Code, DateTime.Now, item.UnitType);
                        else
                            closingStock = GetItemClosingStock(command, transaction, 0, item.Code, DateTime.Now, item.UnitType);

                        // Main-unit lines compare the stock with Quantity, and every other unit
                        // type compares it with AltQuantity. Example: closing stock 5 against
                        // Quantity 8 on a main-unit line throws with the product name, and the
                        // commit flag stays false.
                        if(item.UnitType == DSUnitType.Main) {
                            if(closingStock < 0 || closingStock < item.Quantity)
                                throw new Exception(string.Format("{0}: Stock of item \"{1}\" is going negative.", Company.Code, GetMasterName((byte) DSMasterType.Product, item.Code)));
                        }
                        else {
                            if(closingStock < 0 || closingStock < item.AltQuantity)
                                throw new Exception(string.Format("{0}: Stock of item \"{1}\" is going negative.", Company.Code, GetMasterName((byte) DSMasterType.Product, item.Code)));
                        }
                    }

                    #endregion

                    parentCodes = null;

                    // The codes to update are the item's parent groups followed by the item
                    // itself.
                    parentCodes = GetParentGrouplist(item.Code, 0, transaction);
                    parentCodes.Add(item.Code);

                    // Three folio updates use offsets 10, 34 and 58 plus month: the first two add
                    // the quantity and the third the amount. Example: month 4 gives positions 14,
                    // 38 and 62.
                    AddSaleIntoFolio1(transaction, 10 + month, item.Quantity, parentCodes);
                    AddSaleIntoFolio1(transaction, 34 + month, item.Quantity, parentCodes);
                    AddSaleIntoFolio1(transaction, 58 + month, item.Amount, parentCodes);

                    #region tran2

                    #region tran2

                    // Daily summary for this item, godown and date: an existing row is updated,
                    // and otherwise a new row is inserted. Both query texts are built from the
                    // negated quantity of this item.
                    if(CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, datePart, transaction)) {
                        command = CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(item.Quantity * -1), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
						// In the update branch @d1 and @d2 carry the negated quantity, whereas the
						// insert branch binds the opening computed below.
						AddInParameter(command, "@d1", SqlDbType.Float, -1* item.Quantity);
						AddInParameter(command, "@d2", SqlDbType.Float, -1* item.Quantity);
						ExecuteQuery(command);
                    }
                    else {
                        // The closing stock of the item in this godown on the voucher date is read
                        // through the transaction, and the sold quantity is subtracted from it.
                        // Example: closing 40 and Quantity 6 give an opening of 34.
                        double itemClosing = GetItemClosingStock(command, transaction, voucherToSync.GodownCode, item.Code, datePart, item.UnitType);
                        double itemOpeningForDay = itemClosing + (-1 * item.Quantity);

                        command = CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(item.Quantity * -1), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", SqlDbType.Int, (byte) DSMasterType.Product);
                        AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
						AddInParameter(command, "@d1", SqlDbType.Float, itemOpeningForDay);
						AddInParameter(command, "@d2", SqlDbType.Float, itemOpeningForDay);
						ExecuteQuery(command);
                    }

                    // The item's tran2 row. Its record type is TransactionEntry unless series flag
                    // B2 is set, which selects StockEntry.
                    command = CreateCommand(QueryHelperForSqlServer.InsertSaleVoucherIntoTran2(Company.Version), transaction);
                    if(!seriesConfig.B2)
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran2Type.TransactionEntry);
                    else
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran2Type.StockEntry);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    // Quantity, alternate quantity and amount are stored negated. Example: a sale
                    // of 3 units for 150 is stored as -3 and -150.
                    AddInParameter(command, "@value1", SqlDbType.Float, item.Quantity * -1);
                    AddInParameter(command, "@value2", SqlDbType.Float, item.AltQuantity * -1);
                    AddInParameter(command, "@value3", SqlDbType.Float, item.Amount * -1);
                    AddInParameter(command, "@priceCategory", SqlDbType.Int, item.PriceCategoryCode);
                    // The unit type decides which quantity, prices, conversion factor and units
                    // fill @d1 to @d10, @cm2, @cm3, @cm7 and @c1. When a discount exists, its
                    // price replaces the list price in @d2 and @d6, while @d4 keeps the list
                    // price. A unit type outside these three cases adds none of these parameters.
                    switch(item.UnitType) {
                        case DSUnitType.Alt:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.AltQuantity * -1);
                            AddInParameter(command, "@d2", SqlDbType.Float, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.AltPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            // Alternate-unit lines store the reciprocal of the conversion factor,
                            // with 0 replaced by 1 rather than divided. Example: a factor of 4
                            // stores 0.25.
                            AddInParameter(command, "@d8", SqlDbType.Float, item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.AltUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Main:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.Quantity * -1);
                            AddInParameter(command, "@d2", SqlDbType.Float, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.Price);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            // Main-unit lines use a factor of 1 and the main unit for both unit
                            // codes.
                            AddInParameter(command, "@d8", SqlDbType.Float, 1);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Packaging:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.PkgQuantity * -1);
                            AddInParameter(command, "@d2", SqlDbType.Float, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.PkgPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d7", SqlDbType.Float, 0);
                            // Packaging lines store the packaging factor as it is, again with 0
                            // replaced by 1, and use the packaging unit as the second unit code.
                            AddInParameter(command, "@d8", SqlDbType.Float, item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.PkgUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int, item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                    }

                    //Tax
                    if(voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
                        // Item-wise, intra-state: @d11 is the sum of the CGST, SGST and IGST
                        // amounts, @d12 and @d14 take the CGST rate and amount, and @d33 and @d34
                        // take the SGST rate and amount.
                        AddInParameter(command, "@d11", SqlDbType.Float, (item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount));
                        AddInParameter(command, "@d12", SqlDbType.Float, item.Tax.CgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, item.Tax.CgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, item.Tax.SgstRate);
                        AddInParameter(command, "@d34", SqlDbType.Float, item.Tax.SgstAmount);
                    }
                    else if(voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
                        // Item-wise, inter-state: IGST fills @d11, @d12 and @d14, and the SGST
                        // pair is zero.
                        AddInParameter(command, "@d11", SqlDbType.Float, (item.Tax.IgstAmount));
                        AddInParameter(command, "@d12", SqlDbType.Float, item.Tax.IgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, item.Tax.IgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }
                    else {
                        // Any other region or taxation type writes zero in all five tax columns.
                        AddInParameter(command, "@d11", SqlDbType.Float, 0);
                        AddInParameter(command, "@d12", SqlDbType.Float, 0);
                        AddInParameter(command, "@d14", SqlDbType.Float, 0);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }
                    // These parameters are shared by every unit type and tax case: MRP, party,
                    // sale type, the manual closing update mode and the voucher date.
                    AddInParameter(command, "@d18", SqlDbType.Float, item.MRPPrice);
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", SqlDbType.SmallInt, (byte) DSCFClosingUpdateMode.Manual);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                    ExecuteQuery(command);
                    #endregion
                    #region Tax
                    // Written for versions 17 and 18 whatever the taxation type. An item without
                    // a Tax gets zero tax rates and amounts.
                    if (Company.Version == "17" || Company.Version == "18") {
                        // GST summary row. Intra-state puts CGST in the first rate and amount and
                        // SGST in the second, and any other region puts IGST first and zero
                        // second. Example: CGST 9 and SGST 9 give 9 and 9, and IGST 18 gives 18
                        // and 0. The billing-state fields take the party's state values.
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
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
                        AddInParameter(command, "@taxRate", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", SqlDbType.Float, item.Amount);
                        AddInParameter(command, "@itemMainQty", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@itemAltQty", SqlDbType.Float, item.AltQuantity);
                        ExecuteQuery(command);
                    }
                    #endregion
                    #region tran3 - ItemParam and ItemSN

                    // One detail row per item parameter, with quantity, alternate quantity and
                    // amount negated. The conversion factor is stored with 0 replaced by 1 for
                    // every version.
                    foreach(EDSItemParameter itemParameter in item.Parameters) {
                        command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran3Type.VoucherEntry);
                        AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@serialNo", SqlDbType.SmallInt, itemParameter.SerialNo);
                        AddInParameter(command, "@p1Value", SqlDbType.VarChar, itemParameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", SqlDbType.VarChar, itemParameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", SqlDbType.VarChar, itemParameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", SqlDbType.VarChar, itemParameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", SqlDbType.VarChar, itemParameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", SqlDbType.VarChar, itemParameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(command, "@quantity", SqlDbType.Float, itemParameter.Quantity * -1);
                        AddInParameter(command, "@altQuantity", SqlDbType.Float, itemParameter.AltQuantity * -1);
                        AddInParameter(command, "@price", SqlDbType.Float, itemParameter.Price);
                        AddInParameter(command, "@altPrice", SqlDbType.Float, itemParameter.AltPrice);
                        AddInParameter(command, "@amount", SqlDbType.Float, itemParameter.Amount * -1);
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18") {
                            AddInParameter(command, "@d6", SqlDbType.Float, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                            // Only versions "16", "17" and "18" get @d7 to @d9. A discounted item
                            // stores its own negated amount and discount prices in them, and an
                            // undiscounted one stores the parameter's negated amount and prices.
                            AddInParameter(command, "@d7", SqlDbType.Float, item.Discount == null ? (itemParameter.Amount * -1) : (item.Amount * -1));
                            AddInParameter(command, "@d8", SqlDbType.Float, item.Discount == null ? itemParameter.Price : item.Discount.Price);
                            AddInParameter(command, "@d9", SqlDbType.Float, item.Discount == null ? itemParameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                            AddInParameter(command, "@d6", SqlDbType.Float, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                        ExecuteQuery(command);
                    }

                    // One row per serial number, tied to the item line by its serial position. The
                    // godown comes from the serial entry rather than the voucher, both values are
                    // stored as -1, and the serial text passes through ResizeSerialNumber first.
                    foreach(EDSItemSerialNo itemSN in item.SerialNumbers) {
                        command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoItemSerialNo(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchItemSN", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.Date, itemSN.Date);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@mcCode", SqlDbType.Int, itemSN.GodownCode);
                        AddInParameter(command, "@gridSN", SqlDbType.Int, itemSN.GridSerialNo);
                        AddInParameter(command, "@serialNo", SqlDbType.VarChar, ResizeSerialNumber(itemSN.SerialNo));
                        AddInParameter(command, "@autoSrNo", SqlDbType.Int, 0);
                        AddInParameter(command, "@value1", SqlDbType.Float, -1);
                        AddInParameter(command, "@value2", SqlDbType.Float, -1);
                        AddInParameter(command, "@d1", SqlDbType.Float, itemSN.PurchasePrice);
                        AddInParameter(command, "@d2", SqlDbType.Float, itemSN.PurchasePrice);
                        AddInParameter(command, "@d3", SqlDbType.Float, itemSN.MRP);
                        AddInParameter(command, "@d4", SqlDbType.Float, itemSN.SalesPrice);
                        AddInParameter(command, "@monthVal", SqlDbType.SmallInt, itemSN.MonthNo);
                        AddInParameter(command, "@c1", SqlDbType.VarChar, itemSN.Description1 ?? string.Empty);
                        AddInParameter(command, "@c2", SqlDbType.VarChar, itemSN.Description2 ?? string.Empty);
                        AddInParameter(command, "@c3", SqlDbType.VarChar, itemSN.Description3 ?? string.Empty);
                        AddInParameter(command, "@c4", SqlDbType.VarChar, itemSN.Description4 ?? string.Empty);
                        AddInParameter(command, "@c5", SqlDbType.VarChar, itemSN.Description5 ?? string.Empty);
                        AddInParameter(command, "@c6", SqlDbType.VarChar, itemSN.Description6 ?? string.Empty);
                        AddInParameter(command, "@c7", SqlDbType.VarChar, itemSN.Description7 ?? string.Empty);
                        AddInParameter(command, "@c8", SqlDbType.VarChar, itemSN.Description8 ?? string.Empty);
                        AddInParameter(command, "@c9", SqlDbType.VarChar, itemSN.Description9 ?? string.Empty);
                        AddInParameter(command, "@c10", SqlDbType.VarChar, itemSN.Description10 ?? string.Empty);
                        ExecuteQuery(command);
                    }

                    #endregion
                    #endregion
                }

                #region tran2
                //tran2 billsundry

                if(voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0) {
                    foreach(EDSVoucherTax voucherTax in voucherToSync.VoucherTaxes) {
                        #region tran2

                        // Bill sundry rows take their record type from series flag B2, as the item
                        // rows do.
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleBillSundryIntoTran2(), transaction);
                        if(!seriesConfig.B2)
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran2Type.BillSundryForAccounting);
                        else
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran2Type.BillSundryForStock);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherTax.Code);
                        AddInParameter(command, "@cm1", SqlDbType.Int, voucherTax.SaleAccountCode);
                        AddInParameter(command, "@cm2", SqlDbType.Int, voucherTax.PartyAccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, voucherTax.SerialNo);
                        AddInParameter(command, "@value1", SqlDbType.Float, voucherTax.Rate ?? 0);
                        // A sundry with a rate stores that rate and the voucher sale amount as its
                        // base, and one without a rate stores 0 for both. Example: rate 5 on a
                        // sale of 1000 stores 5 and 1000, and the given amount is kept unchanged.
                        AddInParameter(command, "@value2", SqlDbType.Float, voucherTax.Rate == null ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", SqlDbType.Float, voucherTax.Amount);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                        ExecuteQuery(command);

                        #endregion
                    }
                }

                #endregion
                #region tran2
                //tran2 account
                if(voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0) {
                    foreach(EDSAccount account in voucherToSync.Accounts) {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleAccountsEntryIntoTran2(), transaction);
                        // With B2 clear the record type is AccountsEntry, and with it set it is
                        // the value of DSAccountsType.LedgerAccount.
                        if(!seriesConfig.B2)
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran2Type.AccountsEntry);
                        else
                            AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSAccountsType.LedgerAccount);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, account.SerialNo);
                        // Signed amount: AmountType 2 makes it negative and any other type makes
                        // it positive, whatever sign Amount had. Example: Amount -300 with type 1
                        // stores 300, and with type 2 stores -300.
                        AddInParameter(command, "@value1", SqlDbType.Float, account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount));
        
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                        ExecuteQuery(command);

                        parentCodes = null;
                        parentCodes = GetParentGrouplist(account.Code, 0, transaction);
                        parentCodes.Add(account.Code);

                        // The folio column comes from the signed amount: positive gives 22, and
                        // zero or negative gives 10, then month is added. Example: type 2, amount
                        // 500 and month 3 give position 13, and the value bound is 500.
                        int folioPosition = (account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount)) > 0 ? 22 : 10;
                        folioPosition += month;

                        // The position and the comma-joined codes go into the query text through
                        // string.Format, while the amount is bound as a parameter.
                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioPosition, string.Join(",", parentCodes)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(account.Amount));
                        ExecuteQuery(command);

                        // Account daily summary: update when a row exists for this account and
                        // date, and otherwise insert one with godown 0. Both query texts are built
                        // from the signed amount, while @amount is bound to Amount as given.
                        if(CheckAccountingEnteryExistInDailySum(account.Code, datePart, transaction)) {
                            command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount)), transaction);
                            AddInParameter(command, "@amount", SqlDbType.Float, account.Amount);
                            AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                            AddInParameter(command, "@date", SqlDbType.Date, datePart);
                            ExecuteQuery(command);
                        }
                        else {
                            command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(account.AmountType == 2 ? Math.Abs(account.Amount) * -1 : Math.Abs(account.Amount)), transaction);
                            AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
                            AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                            AddInParameter(command, "@masterType", SqlDbType.Int, (byte) DSMasterType.Account);
                            AddInParameter(command, "@date", SqlDbType.Date, datePart);
                            AddInParameter(command, "@amount", SqlDbType.Float, account.Amount);
                            ExecuteQuery(command);
                        }
                    }
                }

                #endregion
                #region tran4

                // At most one settlement row, written only when details are supplied. Null
                // narrations become empty strings.
                if(voucherToSync.SettlementDetails != null) {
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

                #endregion
                #region CostCenter

                // Each cost-centre row also updates the folio of the centre and its parent groups.
                // A positive amount selects 22, zero or negative selects 10, month is added, and
                // the absolute amount is the value. Example: -250 in month 2 gives position 12
                // with value 250.
                if(voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0) {
                    foreach(EDSCostCentre costCentre in voucherToSync.CostCentre) {
                        command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", SqlDbType.Float, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        parentCodes = null;
                        parentCodes = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        parentCodes.Add(costCentre.CostCentreCode);

                        int folioPosition = (costCentre.Amount > 0 ? 22 : 10);
                        folioPosition += month;

                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioPosition, string.Join(",", parentCodes)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }

                #endregion
                #region Account Reference

                //Account Reference
                if(voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0) {
                    foreach(EDSAccountReference accountReference in voucherToSync.AccountReferences) {
                        // A new reference must not exist yet for the account, and it takes the
                        // next code from referenceCode, which the post-increment advances after
                        // binding. Example: a starting code of 700 gives 700 and 701 to two new
                        // references.
                        if(accountReference.AdjustmentMethodType == (int) DSRefAdjMethodType.NewReference) {
                            if(IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte) DSMasterType.Account, accountReference.AccountCode), accountReference.RefNumber));

                            command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, (short) DSRefAdjMethodType.NewReference);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, (int) DSVoucherType.BankPayment);
                            AddInParameter(command, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, accountReference.Amount);
                        }
                        else {
                            // Any other adjustment method must name a reference that already
                            // exists, and it keeps the caller's ReferenceCode and method.
                            if(!IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte) DSMasterType.Account, accountReference.AccountCode), accountReference.RefNumber));

                            command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, accountReference.ReferenceCode);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, (int) DSVoucherType.Sales);
                            AddInParameter(command, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, accountReference.Amount);
                        }
                        // Parameters shared by both reference kinds are bound after the branch,
                        // onto whichever command that branch created.
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) DSTran3Type.AccountReference);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        // The due date is trimmed to its date part like the voucher date, and
                        // every reference row gets status Set and a zero balance.
                        AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(accountReference.DueDate));
                        AddInParameter(command, "@status", SqlDbType.SmallInt, (int) DSRefStatus.Set);
                        AddInParameter(command, "@balance1", SqlDbType.Float, 0.0);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                }
                #endregion

                #region Check List
                // The check-list row is written only when company flag B47 is set. Its quantities
                // are summed over all items, and the device name fills the computer name.
                if(company_CFG.B47) {
                    //Check_List
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, (int) DSChkLstObjectType.Voucher);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, (int) DSChkLstActionType.Insertion);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(command, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(command);
                }
                #endregion

                #region Peddler

                // The link row ties the type, UID, MID and username, the same values the duplicate
                // guard at the start is keyed on, to the new voucher code, together with the
                // location data.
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

                #endregion

                //End Transaction
                voucherToSync.Code = voucherCode;
                // The generated code and number, the company currency name and the display name of
                // the type are copied onto the caller's object before the commit flag is set.
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = company_CFG.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // Last statement of the try, so it is reached only when every insert succeeded.
                // Any exception before it leaves the flag false for EndTransaction below.
                isCommitted = true;
            }
            finally {
                // Runs on success, on any exception and on the early return for an already-saved
                // voucher. EndTransaction receives the commit flag, which is true only when the
                // try block reached its last statement.
                DropCommand(command, false);
                EndTransaction(transaction, isCommitted, true);
            }
            // Notices are sent only after the voucher has been committed. A null
            // configuration skips notification.
            if (isCommitted && notificationConfiguration != null)
                SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
        }
        #endregion

    }
}
