/*
 * Posts a purchase-return voucher into the Access database kept for the fiscal year of its date.
 * The method first points the connection at that year's file. It returns early when a resend of an
 * already-posted voucher is recognised, and it checks every needed master before anything is
 * written. Inside one OleDb transaction it then writes the header, optional detail rows, per-item
 * stock, folio, daily-sum and tax rows, account and cost-centre postings, bill references and a
 * resend-tracking row. Results are copied onto the caller's object only after the commit, and the
 * notification is sent last.
 */
namespace Zalviria.Data.Store.Busy
{
    #region Using
    using Zalviria.Data.Access;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Enumerations;
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.IO;
    using System.Linq;
    #endregion

    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Methods

        /// <summary>
        /// Posts one purchase-return voucher into the database of the fiscal year its date falls
        /// in. Nothing is written until these checks pass: the year's database file exists, the
        /// date lies inside that year, the series, party, item and unit masters exist, the purchase
        /// type and godown masters exist when their company flags are on, and there is at least one
        /// item. Every write after BeginTransaction goes through dBTran, which is committed after
        /// the last write and before the notification; an exception before the commit reaches the
        /// finally block, which rolls it back. On success the caller's object carries the new Code,
        /// Number, CurrencyName and TypeName.
        /// </summary>
        public void SavePurchaseReturnVoucher(EDSPurchaseReturnVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            DateTime financialYearStartDate;
            DateTime financialYearEndDate;
            short fiscalYear;
            int financialMonth;
            long voucherCode;
            BusyConfiguration approvalConfiguration;
            BusyConfiguration companyConfiguration;
            BusyConfiguration seriesUpConfiguration;
            BusyConfiguration seriesConfiguration;
            EDSItem item;
            // voucherAutoNo is the key written as @vchCode or @sId on most rows of this voucher,
            // and it ends up in voucherToSync.Code. voucherAutoNumber is the running number within
            // the series. It is set only when the series numbers its vouchers automatically and
            // stays 0 otherwise.
            long voucherAutoNo;
            // referenceCode starts as the next free bill-reference key. It is advanced once for
            // each New reference written below, so several new references in one voucher get
            // consecutive keys.
            long referenceCode;
            int voucherAutoNumber;
            string voucherNumber;
            EDSVoucherConfiguration voucherConfig;
            DateTime creationTime;
            DateTime creationDate;
            DateTime minDate;
            double itemClosingStock;
            List<long> parentGroupList;
            // closingBalance is the item's stock at the godown up to the day before the voucher
            // date, and itemBalance is that figure less the returned quantity. Both are used only
            // when a new daily-sum row has to be created for the item.
            double closingBalance;
            double itemBalance;
            // Index of the folio column to update. It is a FolioField base value plus
            // financialMonth, so each month of the financial year has its own column for each
            // field.
            int folioColumn;
            // These three are declared outside the try so the finally block can read them. dBTran
            // stays null until BeginTransaction and is set back to null after the commit.
            // oleDbCommand holds whichever command was created last.
            System.Data.OleDb.OleDbTransaction dBTran = null;
            bool hasTransactionCompleted = false;
            System.Data.OleDb.OleDbCommand oleDbCommand = null;
            // There is no catch block. Every exception, including the validation failures below,
            // passes through the finally block and reaches the caller unchanged.
            try
            {
                // The fiscal year is taken from the voucher date, and the database file for that
                // year must exist on disk before anything else happens. Without the file the
                // voucher is rejected with a financial-year error that names the company code and
                // the date.
                fiscalYear = this.GetFiscalYear(voucherToSync.Date);
                if (!System.IO.File.Exists(this.GetDatabase(new System.Nullable<short>(fiscalYear))))
                {
                    throw new System.Exception(System.String.Format("{0}: Financial year \"{1}\" is not valid.", Zalviria.Data.Store.Busy.Company.Code, voucherToSync.Date));
                }
                // Start and end of the financial year are computed from the year number. The start
                // date is what the date check and the month index below rely on.
                financialYearStartDate = this.GetFinancialYearStartDate(fiscalYear);
                financialYearEndDate = this.GetFinancialYearEndDate(financialYearStartDate);
                // A second guard: even when the year's file exists, ValidateFinancialYear must
                // accept the voucher date against the year's start. Otherwise the same error text
                // as for a missing file is thrown.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    throw new System.Exception(System.String.Format("{0}: Financial year \"{1}\" is not valid.", Zalviria.Data.Store.Busy.Company.Code, voucherToSync.Date));
                }
                // These approval settings for the series and voucher type feed two later
                // decisions. B10, together with company flag B136, sets the header's approval
                // status. B2 picks between the two record-type codes used on item, bill-sundry and
                // account rows.
                approvalConfiguration = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, VoucherSeries.Voucher, voucherToSync.Type);
                // Month position of the voucher date within the financial year. It is added to
                // FolioField base values to select the per-month folio columns.
                financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);
                // From here on, commands run against the selected year's database, so the resend
                // check and all master lookups see that year's data. UpgradeDatabase is called
                // only after the connection string has been switched.
                this.SetConnectionString(GetDatabase(new System.Nullable<short>(fiscalYear)));
                this.UpgradeDatabase();
                // Resend detection: the type, UID, MID and username are the same four values that
                // the PeddleVoucher insert at the end of this method stores. When the stored
                // record points at a voucher that still exists, its code is handed back and
                // nothing is written. If that voucher no longer exists, posting continues and a
                // second tracking record is added.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (this.IsVoucherExist(voucherToSync.Type, voucherCode))
                    {
                        voucherToSync.Code = voucherCode;
                        // This return happens before any transaction or command exists, so the
                        // finally block runs with both variables null. On this path only Code is
                        // set; Number, CurrencyName and TypeName are left as the caller sent them.
                        return;
                    }
                }
                // Flags read from this configuration below: B9 gates the purchase-type check and
                // value, B78 the godown check and the godown used for stock, B117 saving the
                // signature, B136 (with B10) pending approval, and B47 the check-list row. C1
                // becomes CurrencyName.
                companyConfiguration = this.GetCompanyConfiguration(CompanyConfiguration.EnableRetailFeatures);
                // Masters are checked in this order: series, party, then purchase type and godown
                // (each only with its flag on), then each item and its unit. The first missing
                // master throws with its code, before any row is written.
                if (!this.IsMasterExist(Zalviria.Data.Store.Enumerations.Master.Series, voucherToSync.SeriesCode))
                {
                    throw new System.Exception(System.String.Format("{0}: Series master \"{1}\" does not exists.", Zalviria.Data.Store.Busy.Company.Code, voucherToSync.SeriesCode));
                }
                if (!this.IsMasterExist(Zalviria.Data.Store.Enumerations.Master.Account, voucherToSync.PartyCode))
                {
                    throw new System.Exception(System.String.Format("{0}: Party master \"{1}\" does not exists.", Zalviria.Data.Store.Busy.Company.Code, voucherToSync.PartyCode));
                }
                if (companyConfiguration.B9 && !this.IsMasterExist(Zalviria.Data.Store.Enumerations.Master.PurchaseType, voucherToSync.PurchaseTypeCode))
                {
                    throw new System.Exception(System.String.Format("{0}: PurchaseType master \"{1}\" does not exists.", Zalviria.Data.Store.Busy.Company.Code, voucherToSync.PurchaseTypeCode));
                }
                if (companyConfiguration.B78 && !this.IsMasterExist(Zalviria.Data.Store.Enumerations.Master.Godown, voucherToSync.GodownCode))
                {
                    throw new System.Exception(System.String.Format("{0}: Godown master \"{1}\" does not exists.", Zalviria.Data.Store.Busy.Company.Code, voucherToSync.GodownCode));
                }
                // A null or empty item list is rejected here. This also means the item loops and
                // the two Sum calls in the check-list row below always have at least one element
                // to work on.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    throw new System.Exception(System.String.Format("{0}: There are no items in voucher.", Zalviria.Data.Store.Busy.Company.Code));
                }
                // Each item needs its item master and the unit given in item.Unit. The alt and
                // packaging unit codes are not checked against masters here.
                foreach (EDSItem voucherItem in voucherToSync.Items)
                {
                    item = voucherItem;
                    if (!this.IsMasterExist(Master.Item, item.Code))
                    {
                        throw new System.Exception(System.String.Format("{0}: Item master \"{1}\" does not exists.", Zalviria.Data.Store.Busy.Company.Code, item.Code));
                    }
                    if (!this.IsMasterExist(Master.Unit, item.Unit))
                    {
                        throw new System.Exception(System.String.Format("{0}: Unit master \"{1}\" does not exists.", Zalviria.Data.Store.Busy.Company.Code, item.Unit));
                    }
                }
                // Defaults are applied only after validation. With purchase types off the code
                // becomes 0, and with godowns off the godown becomes the fixed code 201. Whatever
                // the caller sent for a disabled feature is replaced and was never checked.
                if (!companyConfiguration.B9)
                {
                    voucherToSync.PurchaseTypeCode = (long)0;
                }
                if (!companyConfiguration.B78)
                {
                    voucherToSync.GodownCode = (long)201;
                }
                // Two configurations of the same series are read. The Up one supplies C23 for the
                // signature image call. The Voucher one decides numbering through I1 and I2.
                seriesUpConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, VoucherSeries.Up);
                seriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, VoucherSeries.Voucher);
                // The voucher key and the first reference key are both obtained before the
                // transaction begins. The same voucherAutoNo is then used for every row that
                // carries the voucher code.
                voucherAutoNo = this.GetNextVoucherCode();
                referenceCode = this.GetNextReferenceCode();
                voucherAutoNumber = 0;
                voucherNumber = System.String.Empty;
                // I1 selects how the number is made. With 1, the next automatic number for the
                // series and date is fetched (passing I2) and formatted by GetVoucherNumber with
                // the fiscal year. With 2, the caller's Number is used as is and must not already
                // exist for this series and type. Any other value leaves the number empty and the
                // auto number 0.
                switch (seriesConfiguration.I1)
                {
                    case 1:
                        voucherAutoNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesConfiguration, voucherAutoNumber, fiscalYear);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new System.Exception(System.String.Format("{0}: Voucher number \"{1}\" already exists.", Zalviria.Data.Store.Busy.Company.Code, voucherNumber));
                        }
                        break;
                }
                // Warning settings: the negative-stock check in the item loop runs only when I6
                // equals 3. A null configuration leaves the check off.
                voucherConfig = this.GetWarningAlarmConfiguration();
                // The voucher's DateTime is split into its time and date parts. creationDate is
                // the date stored on nearly every row and the day used to find or create daily-sum
                // rows.
                creationTime = GetTimePart(voucherToSync.Date);
                creationDate = GetDatePart(voucherToSync.Date);
                // minDate is used as the transport date when no transport details are given, so
                // the narration row can still be written without them.
                minDate = this.GetMinDate();
                // Every command from here to the commit is created with dBTran, so the database
                // writes of this voucher are committed together or not at all.
                dBTran = this.BeginTransaction();
                // VoucherBase
                oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleIntoTran1(Zalviria.Data.Store.Busy.Company.Version), dBTran);
                // Header row of the voucher. OleDb binds the parameters of text commands by
                // position, so the order of these AddInParameter calls, not their names, has to
                // follow the placeholders in the query text returned for this company version.
                this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                this.AddInParameter(oleDbCommand, "@autoVchNo", System.Data.OleDb.OleDbType.Integer, voucherAutoNumber);
                this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                this.AddInParameter(oleDbCommand, "@vchSeriesCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SeriesCode);
                this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, voucherToSync.PartyCode);
                // After the defaults above, @masterCode2 is 201 whenever godowns are off, and @cm1
                // is 0 whenever purchase types are off. @cm6 takes PurchaseAccountCode, which is
                // not among the masters checked earlier.
                this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, voucherToSync.GodownCode);
                this.AddInParameter(oleDbCommand, "@cm1", System.Data.OleDb.OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                this.AddInParameter(oleDbCommand, "@cm6", System.Data.OleDb.OleDbType.Integer, voucherToSync.PurchaseAccountCode);
                // Amount is sent twice, once as the base-currency amount and once as the original
                // amount. PurchaseAmount goes separately into @VchSalePurcAmt.
                this.AddInParameter(oleDbCommand, "@vchAmtBaseCur", System.Data.OleDb.OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(oleDbCommand, "@VchSalePurcAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.PurchaseAmount);
                this.AddInParameter(oleDbCommand, "@orgVchAmtBaseCur", System.Data.OleDb.OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(oleDbCommand, "@stamp", System.Data.OleDb.OleDbType.SmallInt, (short)VoucherStatus.CanPost);
                // The header is marked pending approval only when the company has approval on
                // (B136) and the series requires it (B10); otherwise it is stored as Approved. For
                // example, B136 true with B10 false gives Approved. @stamp is CanPost and @status
                // is None for every voucher posted here.
                this.AddInParameter(oleDbCommand, "@approvalStatus", System.Data.OleDb.OleDbType.SmallInt, (companyConfiguration.B136 && approvalConfiguration.B10 ? (short)VoucherApprovalStatus.PendingApproval : (short)VoucherApprovalStatus.Approved));
                this.AddInParameter(oleDbCommand, "@status", System.Data.OleDb.OleDbType.SmallInt, (short)VoucherApprovalStatus.None);
                // The username is stored as the creator here and is reused later for the
                // check-list and resend-tracking rows.
                this.AddInParameter(oleDbCommand, "@createdBy", System.Data.OleDb.OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(oleDbCommand, "@creationTime", System.Data.OleDb.OleDbType.Date, creationTime);
                // The date part of the voucher date also serves as the stock update date.
                this.AddInParameter(oleDbCommand, "@creationDate", System.Data.OleDb.OleDbType.Date, creationDate);
                this.AddInParameter(oleDbCommand, "@stockUpdationDate", System.Data.OleDb.OleDbType.Date, creationDate);
                // The GST report basis exists only for versions 17 and 18. With no billing details
                // it is 0. AsPerPartyMaster maps across, and any other basis is stored as
                // AsPerPlaceOfSupply.
                if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                {
                    this.AddInParameter(oleDbCommand, "@gstReportBasis", System.Data.OleDb.OleDbType.Integer, voucherToSync.BillingDetails == null ? 0 : (voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? (int)GssReportBasis.AsPerPartyMaster : (int)GssReportBasis.AsPerPlaceOfSupply));
                }
                // The header is written first. Most later rows carry the same voucherAutoNo as
                // their @vchCode.
                this.ExecuteQuery(oleDbCommand);

                // VchOtherInfoDet
                if (!System.String.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null)
                {
                    // Written when there is a narration or transport details. Missing strings
                    // become empty, and without transport details the date is minDate, so the row
                    // is complete even for a narration alone.
                    oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), dBTran);
                    this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                    this.AddInParameter(oleDbCommand, "@narration", System.Data.OleDb.OleDbType.VarChar, voucherToSync.Narration ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.DBDate, voucherToSync.TransportDetails == null ? minDate : GetDatePart(voucherToSync.TransportDetails.Date));
                    this.AddInParameter(oleDbCommand, "@grNo", System.Data.OleDb.OleDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.GrNo ?? System.String.Empty : System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@transport", System.Data.OleDb.OleDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.Transport ?? System.String.Empty : System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@station", System.Data.OleDb.OleDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.Station ?? System.String.Empty : System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@vechileNo", System.Data.OleDb.OleDbType.VarChar, voucherToSync.TransportDetails != null ? voucherToSync.TransportDetails.VechileNo ?? System.String.Empty : System.String.Empty);
                    this.ExecuteQuery(oleDbCommand);
                }

                // BillingDet
                if (voucherToSync.BillingDetails != null)
                {
                    // Billing address row, written only when billing details exist. Version 14
                    // gets no ITPAN parameter, and only versions 17 and 18 get the state code and
                    // dealer type. This matches the column list the helper builds per version, and
                    // GSTNo is always added last.
                    oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertBillingDetailsIntoBillingDet(Zalviria.Data.Store.Busy.Company.Version), dBTran);
                    this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                    this.AddInParameter(oleDbCommand, "@partyName", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@address1", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@address2", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@address3", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@address4", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@mobileNo", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@email", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.Email ?? System.String.Empty);
                    if (Zalviria.Data.Store.Busy.Company.Version != "14")
                    {
                        this.AddInParameter(oleDbCommand, "@ITPAN", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? System.String.Empty);
                    }
                    if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                    {
                        this.AddInParameter(oleDbCommand, "@stateCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.BillingDetails.StateCode);
                        this.AddInParameter(oleDbCommand, "@typeofDealer", System.Data.OleDb.OleDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }
                    this.AddInParameter(oleDbCommand, "@GSTNo", System.Data.OleDb.OleDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? System.String.Empty);
                    this.ExecuteQuery(oleDbCommand);
                }

                // VchSign
                if (!System.String.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
                {
                    // Runs only for a non-blank signature with company flag B117. It receives the
                    // voucher number, so it has to come after numbering. It is not passed dBTran.
                    this.SaveImageToDisk(voucherToSync.Signature, seriesUpConfiguration.C23, voucherNumber);
                }

                // Second pass over the items, now writing. For each item it runs, in order, the
                // stock check, folio totals, daily stock sum, the item row, the GST summary row,
                // parameter rows and serial-number rows.
                foreach (EDSItem voucherItem in voucherToSync.Items)
                {
                    item = voucherItem;
                    // CheckingNegativeStockCondition
                    if (voucherConfig != null && voucherConfig.I6 == 3)
                    {
                        // Closing stock is read as of the current clock time, not the voucher
                        // date. With godowns on it uses the voucher's godown, otherwise godown 0.
                        itemClosingStock = 0;
                        if (companyConfiguration.B78)
                            itemClosingStock = this.GetItemClosingStock(oleDbCommand, dBTran, voucherToSync.GodownCode, item.Code, System.DateTime.Now, item.UnitType);
                        else
                            itemClosingStock = this.GetItemClosingStock(oleDbCommand, dBTran, (long)0, item.Code, System.DateTime.Now, item.UnitType);

                        // Main-unit items are compared against Quantity, and every other unit type
                        // against AltQuantity. For example, closing stock 3 with a main-unit
                        // Quantity of 5 throws and names the item, while stock 5 with Quantity 5
                        // passes. A negative closing stock always throws.
                        if (item.UnitType == DSUnitType.Main)
                        {
                            if (itemClosingStock < 0 || itemClosingStock < item.Quantity)
                                throw new System.Exception(System.String.Format("{0}: Stock of item \"{1}\" is going negative.", Zalviria.Data.Store.Busy.Company.Code, this.GetMasterName(Master.Item, item.Code)));
                        }
                        else
                        {
                            if (itemClosingStock < 0 || itemClosingStock < item.AltQuantity)
                                throw new System.Exception(System.String.Format("{0}: Stock of item \"{1}\" is going negative.", Zalviria.Data.Store.Busy.Company.Code, this.GetMasterName(Master.Item, item.Code)));
                        }
                    }

                    // FolioSaleInfo
                    parentGroupList = null;
                    // The item's parent groups plus the item itself form the code list. The three
                    // folio updates below therefore add to every group above the item as well.
                    // Quantity goes to both SaleTotalQuantity and SalePTotalQuantity, and Amount
                    // to SaleTotalAmount, each offset by the month.
                    parentGroupList = this.GetParentGrouplist(item.Code, 0, dBTran);
                    parentGroupList.Add(item.Code);
                    this.AddSaleIntoFolio1(dBTran, (int)FolioField.SaleTotalQuantity + financialMonth, item.Quantity, parentGroupList);
                    this.AddSaleIntoFolio1(dBTran, (int)FolioField.SalePTotalQuantity + financialMonth, item.Quantity, parentGroupList);
                    this.AddSaleIntoFolio1(dBTran, (int)FolioField.SaleTotalAmount + financialMonth, item.Amount, parentGroupList);
                    // A daily stock row is keyed by item, godown and date. If one exists, it is
                    // updated with the negated quantity, since the return takes stock out. Both
                    // the query text and @d1 and @d2 receive that negative figure.
                    if (this.CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, creationDate, dBTran))
                    {
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.UpdateInventoryEnteryIntoDailySum(item.Quantity * -1), dBTran);
                        this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, item.Amount);
                        this.AddInParameter(oleDbCommand, "@d1", System.Data.OleDb.OleDbType.Double, item.Quantity * -1);
                        this.AddInParameter(oleDbCommand, "@d2", System.Data.OleDb.OleDbType.Double, item.Quantity * -1);
                        this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, item.Code);
                        this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, voucherToSync.GodownCode);
                        this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.Date, creationDate);
                        this.ExecuteQuery(oleDbCommand);
                    }
                    else
                    {
                        // A new daily row needs a running balance: closing stock up to the
                        // previous day minus this quantity. For example, 40 on hand yesterday and
                        // a return of 5 gives itemBalance 35 for @d1 and @d2, while @quantity1 and
                        // @quantity2 carry 5 unsigned.
                        closingBalance = this.GetItemClosingStock(oleDbCommand, dBTran, voucherToSync.GodownCode, item.Code, System.Convert.ToDateTime(creationDate.AddDays(-1)), item.UnitType);
                        itemBalance = closingBalance + (-1 * item.Quantity);
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertInventoryEnteryIntoDailySum(item.Quantity * -1), dBTran);
                        this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, item.Code);
                        this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, voucherToSync.GodownCode);
                        this.AddInParameter(oleDbCommand, "@masterType", System.Data.OleDb.OleDbType.Integer, (byte)Zalviria.Data.Store.Enumerations.Master.Item);
                        this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.Date, creationDate);
                        this.AddInParameter(oleDbCommand, "@quantity1", System.Data.OleDb.OleDbType.Double, item.Quantity);
                        this.AddInParameter(oleDbCommand, "@quantity2", System.Data.OleDb.OleDbType.Double, item.Quantity);
                        this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, item.Amount);
                        this.AddInParameter(oleDbCommand, "@d1", System.Data.OleDb.OleDbType.Double, itemBalance);
                        this.AddInParameter(oleDbCommand, "@d2", System.Data.OleDb.OleDbType.Double, itemBalance);
                        this.ExecuteQuery(oleDbCommand);
                    }

                    // STVchInfoPurc1
                    oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleVoucherIntoTran2(Zalviria.Data.Store.Busy.Company.Version), dBTran);
                    // Item record type is 9 when approval flag B2 is off and 2 when it is on.
                    // Bill-sundry rows (10 or 3) and account rows (8 or 1) follow the same switch.
                    if (!approvalConfiguration.B2)
                    {
                        this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)9);
                    }
                    else
                    {
                        this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)2);
                    }
                    this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                    this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                    this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                    this.AddInParameter(oleDbCommand, "@vchSeriesCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, item.Code);
                    this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, voucherToSync.GodownCode);
                    this.AddInParameter(oleDbCommand, "@priceCategory", System.Data.OleDb.OleDbType.Integer, item.PriceCategoryCode);
                    this.AddInParameter(oleDbCommand, "@srNo", System.Data.OleDb.OleDbType.SmallInt, item.SerialNo);
                    // Quantity, alt quantity and amount are stored negated, matching the negative
                    // daily-sum entry above. The parameters that follow depend on the unit the
                    // item was entered in.
                    this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, item.Quantity * -1);
                    this.AddInParameter(oleDbCommand, "@value2", System.Data.OleDb.OleDbType.Double, item.AltQuantity * -1);
                    this.AddInParameter(oleDbCommand, "@value3", System.Data.OleDb.OleDbType.Double, item.Amount * -1);
                    // In each case @d1 is the negated quantity in that unit. @d2 and @d6 hold the
                    // discounted price when a Discount is present and the list price otherwise,
                    // and @d4 is always the list price. A unit type other than these three adds
                    // none of these parameters.
                    switch (item.UnitType)
                    {
                        // Alt unit: @d8 is the inverse of ConversionFactor, or 1 when the factor
                        // is 0 so there is no division by zero. For example, factor 12 gives about
                        // 0.0833. @cm3 is the alt unit.
                        case DSUnitType.Alt:
                            this.AddInParameter(oleDbCommand, "@d1", System.Data.OleDb.OleDbType.Double, item.AltQuantity * -1);
                            this.AddInParameter(oleDbCommand, "@d2", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? item.AltPrice : item.Discount.AltPrice));
                            this.AddInParameter(oleDbCommand, "@d3", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d4", System.Data.OleDb.OleDbType.Double, item.AltPrice);
                            this.AddInParameter(oleDbCommand, "@d5", System.Data.OleDb.OleDbType.Double, item.AmountWithTax);
                            this.AddInParameter(oleDbCommand, "@d6", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? item.AltPrice : item.Discount.AltPrice));
                            this.AddInParameter(oleDbCommand, "@d7", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d8", System.Data.OleDb.OleDbType.Double, (item.ConversionFactor == 0 ? 1 : (1 / item.ConversionFactor)));
                            this.AddInParameter(oleDbCommand, "@d9", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? 0 : item.Discount.Discount));
                            this.AddInParameter(oleDbCommand, "@d10", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? 0 : item.Discount.DiffPrice));
                            this.AddInParameter(oleDbCommand, "@cm2", System.Data.OleDb.OleDbType.Integer, item.Unit);
                            this.AddInParameter(oleDbCommand, "@cm3", System.Data.OleDb.OleDbType.Integer, item.AltUnit);
                            this.AddInParameter(oleDbCommand, "@cm7", System.Data.OleDb.OleDbType.Integer, (item.Discount == null ? 0 : item.Discount.Code));
                            this.AddInParameter(oleDbCommand, "@c1", System.Data.OleDb.OleDbType.VarChar, item.Discount != null ? item.Discount.Value ?? System.String.Empty : System.String.Empty);
                            break;
                        // Main unit: the factor in @d8 is fixed at 1, and both unit columns take
                        // item.Unit.
                        case DSUnitType.Main:
                            this.AddInParameter(oleDbCommand, "@d1", System.Data.OleDb.OleDbType.Double, item.Quantity * -1);
                            this.AddInParameter(oleDbCommand, "@d2", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? item.Price : item.Discount.Price));
                            this.AddInParameter(oleDbCommand, "@d3", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d4", System.Data.OleDb.OleDbType.Double, item.Price);
                            this.AddInParameter(oleDbCommand, "@d5", System.Data.OleDb.OleDbType.Double, item.AmountWithTax);
                            this.AddInParameter(oleDbCommand, "@d6", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? item.Price : item.Discount.Price));
                            this.AddInParameter(oleDbCommand, "@d7", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d8", System.Data.OleDb.OleDbType.Double, 1);
                            this.AddInParameter(oleDbCommand, "@d9", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? 0 : item.Discount.Discount));
                            this.AddInParameter(oleDbCommand, "@d10", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? 0 : item.Discount.DiffPrice));
                            this.AddInParameter(oleDbCommand, "@cm2", System.Data.OleDb.OleDbType.Integer, item.Unit);
                            this.AddInParameter(oleDbCommand, "@cm3", System.Data.OleDb.OleDbType.Integer, item.Unit);
                            this.AddInParameter(oleDbCommand, "@cm7", System.Data.OleDb.OleDbType.Integer, (item.Discount == null ? 0 : item.Discount.Code));
                            this.AddInParameter(oleDbCommand, "@c1", System.Data.OleDb.OleDbType.VarChar, item.Discount != null ? item.Discount.Value ?? System.String.Empty : System.String.Empty);
                            break;
                        // Packaging: @d8 is PkgConversionFactor itself (1 when it is 0), and @cm3
                        // is the package unit. With a discount, the price comes from
                        // Discount.Price, the same field the main unit uses.
                        case DSUnitType.Packaging:
                            this.AddInParameter(oleDbCommand, "@d1", System.Data.OleDb.OleDbType.Double, item.PkgQuantity * -1);
                            this.AddInParameter(oleDbCommand, "@d2", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? item.PkgPrice : item.Discount.Price));
                            this.AddInParameter(oleDbCommand, "@d3", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d4", System.Data.OleDb.OleDbType.Double, item.PkgPrice);
                            this.AddInParameter(oleDbCommand, "@d5", System.Data.OleDb.OleDbType.Double, item.AmountWithTax);
                            this.AddInParameter(oleDbCommand, "@d6", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? item.PkgPrice : item.Discount.Price));
                            this.AddInParameter(oleDbCommand, "@d7", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d8", System.Data.OleDb.OleDbType.Double, (item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor));
                            this.AddInParameter(oleDbCommand, "@d9", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? 0 : item.Discount.Discount));
                            this.AddInParameter(oleDbCommand, "@d10", System.Data.OleDb.OleDbType.Double, (item.Discount == null ? 0 : item.Discount.DiffPrice));
                            this.AddInParameter(oleDbCommand, "@cm2", System.Data.OleDb.OleDbType.Integer, item.Unit);
                            this.AddInParameter(oleDbCommand, "@cm3", System.Data.OleDb.OleDbType.Integer, item.PkgUnit);
                            this.AddInParameter(oleDbCommand, "@cm7", System.Data.OleDb.OleDbType.Integer, (item.Discount == null ? 0 : item.Discount.Code));
                            this.AddInParameter(oleDbCommand, "@c1", System.Data.OleDb.OleDbType.VarChar, item.Discount != null ? item.Discount.Value ?? System.String.Empty : System.String.Empty);
                            break;
                    }
                    // Item-wise tax only. Intra-state: @d11 is the sum of the CGST, SGST and IGST
                    // amounts, @d12 and @d14 are the CGST rate and amount, and versions 17 and 18
                    // add the SGST pair. For example, CGST 45 and SGST 45 give @d11 90. item.Tax
                    // is read without a null check here, so item-wise vouchers need Tax on every
                    // item.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        this.AddInParameter(oleDbCommand, "@d11", System.Data.OleDb.OleDbType.Double, item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount);
                        this.AddInParameter(oleDbCommand, "@d12", System.Data.OleDb.OleDbType.Double, item.Tax.CgstRate);
                        this.AddInParameter(oleDbCommand, "@d14", System.Data.OleDb.OleDbType.Double, item.Tax.CgstAmount);
                        if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                        {
                            this.AddInParameter(oleDbCommand, "@d33", System.Data.OleDb.OleDbType.Double, item.Tax.SgstRate);
                            this.AddInParameter(oleDbCommand, "@d34", System.Data.OleDb.OleDbType.Double, item.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // Inter-state item-wise: IGST fills @d11, @d12 and @d14, and the SGST pair
                        // is sent as 0.
                        this.AddInParameter(oleDbCommand, "@d11", System.Data.OleDb.OleDbType.Double, item.Tax.IgstAmount);
                        this.AddInParameter(oleDbCommand, "@d12", System.Data.OleDb.OleDbType.Double, item.Tax.IgstRate);
                        this.AddInParameter(oleDbCommand, "@d14", System.Data.OleDb.OleDbType.Double, item.Tax.IgstAmount);
                        if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                        {
                            this.AddInParameter(oleDbCommand, "@d33", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d34", System.Data.OleDb.OleDbType.Double, 0);
                        }
                    }
                    else
                    {
                        // Any other combination, including voucher-level taxation, stores zero
                        // item tax. The version 17 and 18 parameters are still added, so each
                        // branch sends the same parameter set.
                        this.AddInParameter(oleDbCommand, "@d11", System.Data.OleDb.OleDbType.Double, 0);
                        this.AddInParameter(oleDbCommand, "@d12", System.Data.OleDb.OleDbType.Double, 0);
                        this.AddInParameter(oleDbCommand, "@d14", System.Data.OleDb.OleDbType.Double, 0);
                        if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                        {
                            this.AddInParameter(oleDbCommand, "@d33", System.Data.OleDb.OleDbType.Double, 0);
                            this.AddInParameter(oleDbCommand, "@d34", System.Data.OleDb.OleDbType.Double, 0);
                        }
                    }
                    // MRP, party and purchase type complete the item row, with @cfMode fixed at 1
                    // and an empty short narration.
                    this.AddInParameter(oleDbCommand, "@d18", System.Data.OleDb.OleDbType.Double, item.MRPPrice);
                    this.AddInParameter(oleDbCommand, "@cm1", System.Data.OleDb.OleDbType.Integer, voucherToSync.PartyCode);
                    this.AddInParameter(oleDbCommand, "@cm4", System.Data.OleDb.OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                    this.AddInParameter(oleDbCommand, "@cfMode", System.Data.OleDb.OleDbType.SmallInt, (short)1);
                    this.AddInParameter(oleDbCommand, "@shortNar", System.Data.OleDb.OleDbType.VarChar, System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@creationDate", System.Data.OleDb.OleDbType.DBDate, creationDate);
                    this.ExecuteQuery(oleDbCommand);

                    // STVchGSTSumByItemTaxRate
                    if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                    {
                        // GST summary row per item, written only for versions 17 and 18. Unlike
                        // the item row above, a null Tax is accepted here and gives zeros.
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleIntoVchGSTSumItemWise(), dBTran);
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@vchSeriesCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oleDbCommand, "@itemCode", System.Data.OleDb.OleDbType.Integer, item.Code);
                        this.AddInParameter(oleDbCommand, "@itemSrNo", System.Data.OleDb.OleDbType.SmallInt, item.SerialNo);
                        this.AddInParameter(oleDbCommand, "@partyCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.PartyCode);
                        this.AddInParameter(oleDbCommand, "@taxCatCode", System.Data.OleDb.OleDbType.Integer, item.TaxCategoryCode);
                        this.AddInParameter(oleDbCommand, "@stptCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                        this.AddInParameter(oleDbCommand, "@hsnCode", System.Data.OleDb.OleDbType.VarChar, item.HsnCode ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@seNo", System.Data.OleDb.OleDbType.VarChar, item.SeNo ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@partyStateTinDigit", System.Data.OleDb.OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@partyStateCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.PartyStateCode);
                        this.AddInParameter(oleDbCommand, "@bdStateTinDigit", System.Data.OleDb.OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@bdStateCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.PartyStateCode);
                        this.AddInParameter(oleDbCommand, "@taxableAmt", System.Data.OleDb.OleDbType.Double, item.Amount);
                        // Intra-state splits the tax into CGST (taxRate, taxAmt) and SGST
                        // (taxRate1, taxAmt1). Any other region puts IGST in the first pair and 0
                        // in the second. For example, Inter-state IGST 18 gives taxRate 18 and
                        // taxRate1 0.
                        this.AddInParameter(oleDbCommand, "@taxRate", System.Data.OleDb.OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        this.AddInParameter(oleDbCommand, "@taxRate1", System.Data.OleDb.OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
                        this.AddInParameter(oleDbCommand, "@taxAmt", System.Data.OleDb.OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        this.AddInParameter(oleDbCommand, "@taxAmt1", System.Data.OleDb.OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));
                        // @locType 0 and @zeroTaxType 3 are fixed values. @actualSaleAmt is the
                        // whole voucher's PurchaseAmount, repeated on every item's row.
                        this.AddInParameter(oleDbCommand, "@locType", System.Data.OleDb.OleDbType.SmallInt, 0);
                        this.AddInParameter(oleDbCommand, "@zeroTaxType", System.Data.OleDb.OleDbType.SmallInt, 3);
                        this.AddInParameter(oleDbCommand, "@actualSaleAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.PurchaseAmount);
                        this.AddInParameter(oleDbCommand, "@itemMainQty", System.Data.OleDb.OleDbType.Double, item.Quantity);
                        this.AddInParameter(oleDbCommand, "@itemAltQty", System.Data.OleDb.OleDbType.Double, item.AltQuantity);
                        this.ExecuteQuery(oleDbCommand);
                    }

                    // ItemParamDet
                    foreach (EDSItemParameter itemParameter in item.Parameters)
                    {
                        // One row per item parameter. item.Parameters must not be null, because a
                        // foreach over null throws and the transaction is then not committed.
                        // Quantities and amount are negated like the item row, and a
                        // ConversionFactor of 0 is stored as 1.
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Zalviria.Data.Store.Busy.Company.Version), dBTran);
                        this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.Date, creationDate);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oleDbCommand, "@mcCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.GodownCode);
                        this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)2);
                        this.AddInParameter(oleDbCommand, "@itemSerialNo", System.Data.OleDb.OleDbType.SmallInt, item.SerialNo);
                        this.AddInParameter(oleDbCommand, "@itemCode", System.Data.OleDb.OleDbType.Integer, item.Code);
                        // @serialNo is the parameter's own serial, while @itemSerialNo ties the
                        // row to its item line.
                        this.AddInParameter(oleDbCommand, "@serialNo", System.Data.OleDb.OleDbType.SmallInt, itemParameter.SerialNo);
                        this.AddInParameter(oleDbCommand, "@p1Value", System.Data.OleDb.OleDbType.VarChar, itemParameter.P1Value ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@p2Value", System.Data.OleDb.OleDbType.VarChar, itemParameter.P2Value ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@p3Value", System.Data.OleDb.OleDbType.VarChar, itemParameter.P3Value ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@p1Alias", System.Data.OleDb.OleDbType.VarChar, itemParameter.P1Alias ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@p2Alias", System.Data.OleDb.OleDbType.VarChar, itemParameter.P2Alias ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@p3Alias", System.Data.OleDb.OleDbType.VarChar, itemParameter.P3Alias ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@partyCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.PartyCode);
                        this.AddInParameter(oleDbCommand, "@quantity", System.Data.OleDb.OleDbType.Double, itemParameter.Quantity * -1);
                        this.AddInParameter(oleDbCommand, "@altQuantity", System.Data.OleDb.OleDbType.Double, itemParameter.AltQuantity * -1);
                        this.AddInParameter(oleDbCommand, "@price", System.Data.OleDb.OleDbType.Double, itemParameter.Price);
                        this.AddInParameter(oleDbCommand, "@altPrice", System.Data.OleDb.OleDbType.Double, itemParameter.AltPrice);
                        this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, itemParameter.Amount * -1);
                        // Versions 16, 17 and 18 take three more columns. @d7 is the parameter's
                        // own negated amount when the item has no discount, and the item's negated
                        // amount when it has one. @d8 and @d9 follow the same rule for the prices.
                        // Other versions send @d6 only.
                        if (Zalviria.Data.Store.Busy.Company.Version == "16" || Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                        {
                            this.AddInParameter(oleDbCommand, "@d6", System.Data.OleDb.OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                            this.AddInParameter(oleDbCommand, "@d7", System.Data.OleDb.OleDbType.Double, item.Discount == null ? itemParameter.Amount * -1 : item.Amount * -1);
                            this.AddInParameter(oleDbCommand, "@d8", System.Data.OleDb.OleDbType.Double, item.Discount == null ? itemParameter.Price : item.Discount.Price);
                            this.AddInParameter(oleDbCommand, "@d9", System.Data.OleDb.OleDbType.Double, item.Discount == null ? itemParameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                        {
                            this.AddInParameter(oleDbCommand, "@d6", System.Data.OleDb.OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                        }
                        this.ExecuteQuery(oleDbCommand);
                    }

                    // ItemSerialNo
                    foreach (EDSItemSerialNo itemSerialNo in item.SerialNumbers)
                    {
                        // One row per serial number, so item.SerialNumbers must not be null. The
                        // godown and date come from the serial entry, not from the voucher, and
                        // the number is passed through ResizeSerialNumber before binding.
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoItemSerialNo(), dBTran);
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oleDbCommand, "@vchItemSN", System.Data.OleDb.OleDbType.SmallInt, item.SerialNo);
                        this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.Date, itemSerialNo.Date);
                        this.AddInParameter(oleDbCommand, "@itemCode", System.Data.OleDb.OleDbType.Integer, item.Code);
                        this.AddInParameter(oleDbCommand, "@mcCode", System.Data.OleDb.OleDbType.Integer, itemSerialNo.GodownCode);
                        this.AddInParameter(oleDbCommand, "@gridSN", System.Data.OleDb.OleDbType.Integer, itemSerialNo.GridSerialNo);
                        this.AddInParameter(oleDbCommand, "@serialNo", System.Data.OleDb.OleDbType.VarChar, this.ResizeSerialNumber(itemSerialNo.SerialNo));
                        this.AddInParameter(oleDbCommand, "@autoSrNo", System.Data.OleDb.OleDbType.Integer, 0);
                        // @value1 and @value2 are -1 on every serial row, and @autoSrNo is 0.
                        this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, -1);
                        this.AddInParameter(oleDbCommand, "@value2", System.Data.OleDb.OleDbType.Double, -1);
                        // The purchase price fills both @d1 and @d2, followed by MRP and sales
                        // price.
                        this.AddInParameter(oleDbCommand, "@d1", System.Data.OleDb.OleDbType.Double, itemSerialNo.PurchasePrice);
                        this.AddInParameter(oleDbCommand, "@d2", System.Data.OleDb.OleDbType.Double, itemSerialNo.PurchasePrice);
                        this.AddInParameter(oleDbCommand, "@d3", System.Data.OleDb.OleDbType.Double, itemSerialNo.MRP);
                        this.AddInParameter(oleDbCommand, "@d4", System.Data.OleDb.OleDbType.Double, itemSerialNo.SalesPrice);
                        this.AddInParameter(oleDbCommand, "@monthVal", System.Data.OleDb.OleDbType.SmallInt, itemSerialNo.MonthNo);
                        this.AddInParameter(oleDbCommand, "@c1", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description1 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c2", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description2 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c3", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description3 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c4", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description4 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c5", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description5 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c6", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description6 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c7", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description7 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c8", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description8 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c9", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description9 ?? System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@c10", System.Data.OleDb.OleDbType.VarChar, itemSerialNo.Description10 ?? System.String.Empty);
                        this.ExecuteQuery(oleDbCommand);
                    }
                }

                // Link to the original purchase, when one is given: its number, the date part of
                // its date, and its taxable and tax amounts. Versions 17 and 18 also take the
                // second tax amount and the surcharge.
                if (voucherToSync.OriginalPurchase != null)
                {
                    oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoORGSalePurc(Zalviria.Data.Store.Busy.Company.Version), dBTran);
                    this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                    // A missing original number becomes an empty string.
                    this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherToSync.OriginalPurchase.VchNumber ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@vchDate", System.Data.OleDb.OleDbType.DBDate, GetDatePart(voucherToSync.OriginalPurchase.VchDate));
                    this.AddInParameter(oleDbCommand, "@taxableAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.OriginalPurchase.TaxableAmount);
                    this.AddInParameter(oleDbCommand, "@taxAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.OriginalPurchase.TaxAmount);
                    this.AddInParameter(oleDbCommand, "@regType", System.Data.OleDb.OleDbType.Integer, 0);
                    if (Zalviria.Data.Store.Busy.Company.Version == "17" || Zalviria.Data.Store.Busy.Company.Version == "18")
                    {
                        this.AddInParameter(oleDbCommand, "@taxAmt1", System.Data.OleDb.OleDbType.Double, voucherToSync.OriginalPurchase.TaxAmount1);
                        this.AddInParameter(oleDbCommand, "@schgAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.OriginalPurchase.SchgAmount);
                    }
                    this.ExecuteQuery(oleDbCommand);
                }
                // VchBillSundryInfo
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    // One bill-sundry row per voucher tax. With a Rate, @value1 is the rate and
                    // @value2 the voucher's PurchaseAmount it applies to. Without a rate both are
                    // 0, and only @value3, the Amount, carries the value. For example, Rate 5
                    // gives 5 and the purchase amount.
                    foreach (EDSVoucherTax voucherTax in voucherToSync.VoucherTaxes)
                    {
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleBillSundryIntoTran2(), dBTran);
                        if (!approvalConfiguration.B2)
                        {
                            this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)10);
                        }
                        else
                        {
                            this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)3);
                        }
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@vchSeriesCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, voucherTax.Code);
                        // @cm1 takes the tax entry's SaleAccountCode and @cm2 its
                        // PartyAccountCode.
                        this.AddInParameter(oleDbCommand, "@cm1", System.Data.OleDb.OleDbType.Integer, voucherTax.SaleAccountCode);
                        this.AddInParameter(oleDbCommand, "@cm2", System.Data.OleDb.OleDbType.Integer, voucherTax.PartyAccountCode);
                        this.AddInParameter(oleDbCommand, "@srNo", System.Data.OleDb.OleDbType.SmallInt, voucherTax.SerialNo);
                        this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, voucherTax.Rate == null ? 0 : (double)voucherTax.Rate);
                        this.AddInParameter(oleDbCommand, "@value2", System.Data.OleDb.OleDbType.Double, voucherTax.Rate == null ? (double)0 : voucherToSync.PurchaseAmount);
                        this.AddInParameter(oleDbCommand, "@value3", System.Data.OleDb.OleDbType.Double, voucherTax.Amount);
                        this.AddInParameter(oleDbCommand, "@creationDate", System.Data.OleDb.OleDbType.DBDate, creationDate);
                        this.ExecuteQuery(oleDbCommand);
                    }
                }
                // STVchInfoPurc2
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    // Each account line is written and then posted to the folio and the daily sum.
                    // Its sign comes from AmountType alone: Debit gives minus the absolute Amount
                    // and anything else gives plus it. So 500 and -500 marked Debit both become
                    // -500.
                    foreach (EDSAccount account in voucherToSync.Accounts)
                    {
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleAccountsEntryIntoTran2(), dBTran);
                        if (!approvalConfiguration.B2)
                        {
                            this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)8);
                        }
                        else
                        {
                            this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)1);
                        }
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@vchSeriesCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, account.Code);
                        this.AddInParameter(oleDbCommand, "@srNo", System.Data.OleDb.OleDbType.SmallInt, account.SerialNo);
                        // @value1 holds the signed amount. The folio and daily-sum steps below
                        // repeat the same sign expression.
                        this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, (account.AmountType == (int)AmountTypes.Debit ? (System.Math.Abs(account.Amount) * -1) : System.Math.Abs(account.Amount)));
                        this.AddInParameter(oleDbCommand, "@shortNar", System.Data.OleDb.OleDbType.VarChar, System.String.Empty);
                        this.AddInParameter(oleDbCommand, "@creationDate", System.Data.OleDb.OleDbType.DBDate, creationDate);
                        this.ExecuteQuery(oleDbCommand);

                        // AccountingEnteryFolio1
                        parentGroupList = null;
                        // The account and all its parent groups are updated at once. The column is
                        // BalanceDebitAmountOpening when the signed value is above zero and
                        // BalanceCreditAmount otherwise, plus the month. For example, Debit 500
                        // signs to -500 and selects BalanceCreditAmount, while a credit of 500
                        // selects BalanceDebitAmountOpening; the absolute 500 is added either way.
                        // Zero selects BalanceCreditAmount.
                        parentGroupList = this.GetParentGrouplist(account.Code, 0, dBTran);
                        parentGroupList.Add(account.Code);
                        folioColumn = ((account.AmountType == (int)AmountTypes.Debit ? (System.Math.Abs(account.Amount) * -1) : System.Math.Abs(account.Amount)) > 0 ? (int)FolioField.BalanceDebitAmountOpening : (int)FolioField.BalanceCreditAmount) + financialMonth;
                        // The column number and the comma-joined code list are formatted into the
                        // query text. For example, parents 12 and 45 with account 300 give
                        // "12,45,300". Only @amount is bound as a parameter.
                        oleDbCommand = this.CreateCommand(System.String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioColumn, System.String.Join<long>(",", parentGroupList)), dBTran);
                        this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, System.Math.Abs(account.Amount));
                        this.ExecuteQuery(oleDbCommand);

                        // AccountingEnteryIntoDailySum
                        if (this.CheckAccountingEnteryExistInDailySum(account.Code, creationDate, dBTran))
                        {
                            // The query text is built from the signed value, while @amount carries
                            // the absolute amount, as in the folio update.
                            oleDbCommand = this.CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum((account.AmountType == (int)AmountTypes.Debit ? (System.Math.Abs(account.Amount) * -1) : System.Math.Abs(account.Amount))), dBTran);
                            this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, System.Math.Abs(account.Amount));
                            this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, account.Code);
                            this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.Date, creationDate);
                            this.ExecuteQuery(oleDbCommand);
                        }
                        else
                        {
                            // When there is no row for this account and day yet, one is inserted
                            // with godown 0 and master type Account. The query text is again
                            // shaped from the signed amount, while @amount is the absolute value.
                            oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum((account.AmountType == (int)AmountTypes.Debit ? (System.Math.Abs(account.Amount) * -1) : System.Math.Abs(account.Amount))), dBTran);
                            this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, account.Code);
                            this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, 0);
                            this.AddInParameter(oleDbCommand, "@masterType", System.Data.OleDb.OleDbType.Integer, (byte)Zalviria.Data.Store.Enumerations.Master.Account);
                            this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.Date, creationDate);
                            this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, System.Math.Abs(account.Amount));
                            this.ExecuteQuery(oleDbCommand);
                        }
                    }
                }
                // PostFields
                if (voucherToSync.SettlementDetails != null)
                {
                    // Settlement row, written when settlement details exist. Version 14 leaves out
                    // the five account-code columns, which other versions add after the
                    // narrations.
                    oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSettlementDetailsIntoPostDet(Zalviria.Data.Store.Busy.Company.Version), dBTran);
                    this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                    this.AddInParameter(oleDbCommand, "@cashAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.SettlementDetails.CashAmount);
                    this.AddInParameter(oleDbCommand, "@cashRecdAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.SettlementDetails.CashRecdAmount);
                    this.AddInParameter(oleDbCommand, "@chequeAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.SettlementDetails.ChequeAmount);
                    this.AddInParameter(oleDbCommand, "@cCAmt1", System.Data.OleDb.OleDbType.Double, voucherToSync.SettlementDetails.CC1Amount);
                    this.AddInParameter(oleDbCommand, "@cCAmt2", System.Data.OleDb.OleDbType.Double, voucherToSync.SettlementDetails.CC2Amount);
                    this.AddInParameter(oleDbCommand, "@cCAmt3", System.Data.OleDb.OleDbType.Double, voucherToSync.SettlementDetails.CC3Amount);
                    this.AddInParameter(oleDbCommand, "@cashNarr", System.Data.OleDb.OleDbType.VarChar, voucherToSync.SettlementDetails.CashNarr ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@chequeNarr", System.Data.OleDb.OleDbType.VarChar, voucherToSync.SettlementDetails.ChequeNarr ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@cCNarr1", System.Data.OleDb.OleDbType.VarChar, voucherToSync.SettlementDetails.CC1Narr ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@cCNarr2", System.Data.OleDb.OleDbType.VarChar, voucherToSync.SettlementDetails.CC2Narr ?? System.String.Empty);
                    this.AddInParameter(oleDbCommand, "@cCNarr3", System.Data.OleDb.OleDbType.VarChar, voucherToSync.SettlementDetails.CC3Narr ?? System.String.Empty);
                    if (Zalviria.Data.Store.Busy.Company.Version != "14")
                    {
                        this.AddInParameter(oleDbCommand, "@cashAccCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SettlementDetails.CashAccCode);
                        this.AddInParameter(oleDbCommand, "@cCAccCode1", System.Data.OleDb.OleDbType.Integer, voucherToSync.SettlementDetails.CC1AccCode);
                        this.AddInParameter(oleDbCommand, "@cCAccCode2", System.Data.OleDb.OleDbType.Integer, voucherToSync.SettlementDetails.CC2AccCode);
                        this.AddInParameter(oleDbCommand, "@cCAccCode3", System.Data.OleDb.OleDbType.Integer, voucherToSync.SettlementDetails.CC3AccCode);
                        this.AddInParameter(oleDbCommand, "@chequeAccCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SettlementDetails.ChequeAccCode);
                    }
                    this.ExecuteQuery(oleDbCommand);
                }

                // VchAllocations
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each allocation row links a cost centre (@masterCode1) to an account
                    // (@masterCode2), with the allocation amount and serial number.
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), dBTran);
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, costCentre.CostCentreCode);
                        this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, costCentre.AccountCode);
                        this.AddInParameter(oleDbCommand, "@srNo", System.Data.OleDb.OleDbType.SmallInt, costCentre.SerialNo);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@creationDate", System.Data.OleDb.OleDbType.Date, creationDate);
                        this.AddInParameter(oleDbCommand, "@vchNo", System.Data.OleDb.OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oleDbCommand, "@vchSeriesCode", System.Data.OleDb.OleDbType.Integer, voucherToSync.SeriesCode);
                        // @value1 takes the allocation amount with its sign as given.
                        this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, costCentre.Amount);
                        this.AddInParameter(oleDbCommand, "@shortNarration", System.Data.OleDb.OleDbType.VarChar, costCentre.ShortNarration ?? System.String.Empty);
                        this.ExecuteQuery(oleDbCommand);

                        // AccountingEnteryFolio1
                        parentGroupList = null;
                        // The cost centre and its groups take the amount; the account's folio is
                        // already updated by its account line.
                        parentGroupList = this.GetParentGrouplist(costCentre.CostCentreCode, 0, dBTran);
                        parentGroupList.Add(costCentre.CostCentreCode);
                        // Here the column comes from the amount's own sign, not from an AmountType
                        // as for account lines. Above zero selects BalanceDebitAmountOpening; zero
                        // or below selects BalanceCreditAmount. The absolute amount is added, so
                        // -200 adds 200 to the BalanceCreditAmount column of the month.
                        folioColumn = ((costCentre.Amount > 0 ? (int)FolioField.BalanceDebitAmountOpening : (int)FolioField.BalanceCreditAmount)) + financialMonth;
                        oleDbCommand = this.CreateCommand(System.String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioColumn, System.String.Join<long>(",", parentGroupList)), dBTran);
                        this.AddInParameter(oleDbCommand, "@amount", System.Data.OleDb.OleDbType.Double, System.Math.Abs(costCentre.Amount));
                        this.ExecuteQuery(oleDbCommand);
                    }
                }

                // BillWisePurc
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    // Bill references. A New reference must not exist yet for the account, and it
                    // takes the next key from referenceCode, which is post-incremented. With a
                    // start of 120, two new references get 120 and 121. Any other method must name
                    // an existing number and keeps the caller's ReferenceCode and method.
                    foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
                    {
                        if (accountReference.AdjustmentMethodType == (short)ReferenceAdjustmentMethodType.New)
                        {
                            // The error message names the account, looked up through
                            // GetMasterName, rather than the company code.
                            if (this.IsReferenceNumberExist(oleDbCommand, dBTran, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new System.Exception(System.String.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName(Zalviria.Data.Store.Enumerations.Master.Account, accountReference.AccountCode), accountReference.RefNumber));
                            }
                            oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleIntoTran3(), dBTran);
                            this.AddInParameter(oleDbCommand, "@refCode", System.Data.OleDb.OleDbType.Integer, referenceCode++);
                            this.AddInParameter(oleDbCommand, "@method", System.Data.OleDb.OleDbType.SmallInt, (short)ReferenceAdjustmentMethodType.New);
                            this.AddInParameter(oleDbCommand, "@type", System.Data.OleDb.OleDbType.SmallInt, (short)ReferenceType.New);
                            this.AddInParameter(oleDbCommand, "@No", System.Data.OleDb.OleDbType.VarChar, accountReference.RefNumber);
                            this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, accountReference.Amount);
                        }
                        else
                        {
                            if (!this.IsReferenceNumberExist(oleDbCommand, dBTran, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new System.Exception(System.String.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName(Zalviria.Data.Store.Enumerations.Master.Account, accountReference.AccountCode), accountReference.RefNumber));
                            }
                            oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertSaleIntoTran3(), dBTran);
                            // Existing references reuse the caller's key, so referenceCode is not
                            // advanced for them.
                            this.AddInParameter(oleDbCommand, "@refCode", System.Data.OleDb.OleDbType.Integer, accountReference.ReferenceCode);
                            this.AddInParameter(oleDbCommand, "@method", System.Data.OleDb.OleDbType.SmallInt, accountReference.AdjustmentMethodType);
                            this.AddInParameter(oleDbCommand, "@type", System.Data.OleDb.OleDbType.SmallInt, (short)ReferenceType.Existing);
                            this.AddInParameter(oleDbCommand, "@No", System.Data.OleDb.OleDbType.VarChar, accountReference.RefNumber);
                            this.AddInParameter(oleDbCommand, "@value1", System.Data.OleDb.OleDbType.Double, accountReference.Amount);
                        }
                        // Both branches add the same five leading parameters in the same order, so
                        // the shared ones can follow here. The reference is dated on the voucher
                        // date and has its own due date, status 2 and the voucher's godown in
                        // @cm1.
                        this.AddInParameter(oleDbCommand, "@recType", System.Data.OleDb.OleDbType.SmallInt, (short)1);
                        this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                        this.AddInParameter(oleDbCommand, "@vchType", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                        this.AddInParameter(oleDbCommand, "@masterCode1", System.Data.OleDb.OleDbType.Integer, accountReference.AccountCode);
                        this.AddInParameter(oleDbCommand, "@masterCode2", System.Data.OleDb.OleDbType.Integer, 0);
                        this.AddInParameter(oleDbCommand, "@refGrp", System.Data.OleDb.OleDbType.Integer, 0);
                        this.AddInParameter(oleDbCommand, "@srNo", System.Data.OleDb.OleDbType.SmallInt, accountReference.SerialNo);
                        this.AddInParameter(oleDbCommand, "@date", System.Data.OleDb.OleDbType.DBDate, creationDate);
                        // DueDate keeps only its date part, and @mfgDate is the voucher date.
                        this.AddInParameter(oleDbCommand, "@dueDate", System.Data.OleDb.OleDbType.DBDate, GetDatePart(accountReference.DueDate));
                        this.AddInParameter(oleDbCommand, "@status", System.Data.OleDb.OleDbType.SmallInt, 2);
                        this.AddInParameter(oleDbCommand, "@itemSrNo", System.Data.OleDb.OleDbType.SmallInt, 0);
                        this.AddInParameter(oleDbCommand, "@mfgDate", System.Data.OleDb.OleDbType.DBDate, creationDate);
                        this.AddInParameter(oleDbCommand, "@cm1", System.Data.OleDb.OleDbType.Integer, voucherToSync.GodownCode);
                        this.ExecuteQuery(oleDbCommand);
                    }
                }

                // CheckList
                if (companyConfiguration.B47)
                {
                    // Check-list entry, written when B47 is on. It holds the totals of main and
                    // alt quantities over all items, the voucher amount, and the creating user and
                    // device. It is stamped with the current clock time rather than the voucher
                    // time.
                    oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), dBTran);
                    this.AddInParameter(oleDbCommand, "@objectType", System.Data.OleDb.OleDbType.SmallInt, (short)2);
                    this.AddInParameter(oleDbCommand, "@actionType", System.Data.OleDb.OleDbType.SmallInt, (short)1);
                    this.AddInParameter(oleDbCommand, "@vchCode", System.Data.OleDb.OleDbType.BigInt, voucherAutoNo);
                    this.AddInParameter(oleDbCommand, "@createdBy", System.Data.OleDb.OleDbType.VarChar, voucherToSync.Username);
                    this.AddInParameter(oleDbCommand, "@creationTime", System.Data.OleDb.OleDbType.Date, System.DateTime.Now);
                    this.AddInParameter(oleDbCommand, "@mainQty", System.Data.OleDb.OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                    this.AddInParameter(oleDbCommand, "@vchAltQty", System.Data.OleDb.OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                    this.AddInParameter(oleDbCommand, "@vchAmt", System.Data.OleDb.OleDbType.Double, voucherToSync.Amount);
                    this.AddInParameter(oleDbCommand, "@approvalNotes", System.Data.OleDb.OleDbType.VarChar, "");
                    this.AddInParameter(oleDbCommand, "@computerName", System.Data.OleDb.OleDbType.VarChar, voucherToSync.Device ?? System.String.Empty);
                    this.ExecuteQuery(oleDbCommand);
                }

                // Stores this submission's UID, MID, user and type against voucherAutoNo; this is
                // the record the resend check near the start looks for. It is written inside the
                // same transaction, so it is kept only together with the voucher.
                oleDbCommand = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), dBTran);
                // @createdOn is today's date, not the voucher date.
                this.AddInParameter(oleDbCommand, "@createdOn", System.Data.OleDb.OleDbType.DBDate, System.DateTime.Now);
                this.AddInParameter(oleDbCommand, "@createdBy", System.Data.OleDb.OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(oleDbCommand, "@uId", System.Data.OleDb.OleDbType.VarChar, voucherToSync.UID);
                this.AddInParameter(oleDbCommand, "@mId", System.Data.OleDb.OleDbType.Integer, voucherToSync.MID);
                this.AddInParameter(oleDbCommand, "@sId", System.Data.OleDb.OleDbType.Integer, voucherAutoNo);
                this.AddInParameter(oleDbCommand, "@type", System.Data.OleDb.OleDbType.SmallInt, (short)voucherToSync.Type);
                // Latitude, longitude and location are stored as sent, and a null location becomes
                // empty.
                this.AddInParameter(oleDbCommand, "@latitude", System.Data.OleDb.OleDbType.Double, voucherToSync.Latitude);
                this.AddInParameter(oleDbCommand, "@longitude", System.Data.OleDb.OleDbType.Double, voucherToSync.Longitude);
                this.AddInParameter(oleDbCommand, "@location", System.Data.OleDb.OleDbType.VarChar, voucherToSync.Location ?? System.String.Empty);
                this.ExecuteQuery(oleDbCommand);

                // The voucher is committed before the results are written back and before the
                // notification, so a failed notification cannot roll it back.
                this.DropCommand(oleDbCommand, false);
                // Clearing the variable after dropping the command leaves no command for the
                // finally block to drop a second time.
                oleDbCommand = null;
                this.EndTransaction(dBTran, true, true);
                // With dBTran null, the finally block finds no open transaction, so the committed
                // voucher is not ended again there.
                dBTran = null;

                // Only after the commit does the caller's object get its key and number. The
                // currency name comes from company C1, and the type name from GetVoucherName.
                voucherToSync.Code = voucherAutoNo;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The notification is sent after the commit. An exception from it leaves the
                // voucher saved; hasTransactionCompleted is false only for the finally block,
                // which then has nothing to end.
                if (notificationConfiguration != null)
                {
                    // The notification receives the voucher after its Code, Number, CurrencyName
                    // and TypeName have been filled in.
                    this.SendSmsOrEmail<EDSPurchaseReturnVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // Runs on every exit. After an exception between BeginTransaction and the commit,
                // dBTran is still set and is ended with hasTransactionCompleted false, together
                // with the last command if one was created. On every other path both variables are
                // null here.
                this.DropCommand(oleDbCommand, false);
                this.EndTransaction(dBTran, hasTransactionCompleted, true);
            }
        }

        #endregion
    }
}
