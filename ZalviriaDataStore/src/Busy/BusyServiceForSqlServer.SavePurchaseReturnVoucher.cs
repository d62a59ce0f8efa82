/*
 * Posts one purchase return voucher sent by a device into the database for the voucher's fiscal
 * year. Every check that needs no writes runs first: fiscal year, date range, whether the device
 * voucher was already posted, the masters, the items and the voucher number. A single transaction
 * then writes the header and the optional detail rows. Each item adds stock, folio, daily summary,
 * line, GST, parameter and serial rows, followed by tax, account, settlement, cost centre,
 * reference, checklist and device rows. The connection string is switched to the fiscal-year
 * database partway through, so lookups made before that point use the earlier connection. Results
 * are written back onto the voucher, and a notification is sent only after the finally block has
 * ended the transaction with the success flag.
 */
namespace Zalviria.Data.Store.Busy
{
    using Zalviria.Data.SqlServer;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Enumerations;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Posts a purchase return in one transaction, or returns early when the device voucher was
        /// already posted. Every invalid input throws an Exception whose message starts with the
        /// company code. On success, Code, Number, CurrencyName and TypeName are written back onto
        /// voucherToSync.
        /// </summary>
        public void SavePurchaseReturnVoucher(EDSPurchaseReturnVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Declared outside the try so that the finally block can end the transaction and drop
            // the last command.
            SqlTransaction sqlTransaction = null;
            // Stays false on every path that throws and on the early return for a voucher that was
            // already posted. The notification check after the finally block reads the same flag,
            // so neither of those paths sends a notification.
            bool blnIsTransactionSuccessful = false;
            // A single command variable is reassigned for every statement in the method. It is
            // also passed as an argument to GetItemClosingStock and IsReferenceNumberExist, so
            // those calls receive whichever command was assigned most recently.
            SqlCommand m_objSqlCommand = null;

            // There is no catch block. Any exception thrown in the try reaches the caller after
            // the finally block has run, and the caller sees the message built at the throw site
            // unchanged.
            try
            {
                // The fiscal year picks the database. An unknown year fails before anything else
                // is read.
                short shrFiscalYear = this.GetFiscalYear(voucherToSync.Date);

                // GetDatabase maps the fiscal year to the database that IsDatabaseExists tests.
                // The same mapping is later given to SetConnectionString, so the database tested
                // here is the one every write goes to.
                if (!this.IsDatabaseExists(this.GetDatabase(shrFiscalYear)))
                {
                    // The message shows the raw voucher date, not the fiscal year. The later
                    // date-range check throws this same text, so a caller cannot tell which of the
                    // two checks failed.
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Zalviria.Data.Store.Company.Code, voucherToSync.Date));
                }

                // The start date is the anchor for the date-range check, for the financial month
                // that offsets the folio columns, and for the end date computed next.
                DateTime datFinancialYearStartDate = this.GetFinancialYearStartDate(shrFiscalYear);
                DateTime datFinancialYearEndDate = this.GetFinancialYearEndDate(datFinancialYearStartDate);

                // This rejects a date outside the year that starts at datFinancialYearStartDate.
                if (!BusyUtility.ValidateFinancialYear(datFinancialYearStartDate, voucherToSync.Date))
                {
                    // This fires when the fiscal year's database exists but the voucher date lies
                    // outside the financial year that begins at the start date. The text is
                    // identical to the earlier error.
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Zalviria.Data.Store.Company.Code, voucherToSync.Date));
                }

                // Read before the connection is switched. Its B10 flag, together with company flag
                // B136, sets the header approval status. Its B2 flag picks the record types for
                // item, tax and account rows in Tran2.
                BusyConfiguration objSeriesVocherApprovalConfiguration = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // The financial month is added to the fixed folio bases 10, 22, 34 and 58 used
                // later. It stays the same for every row this voucher writes.
                Int32 intFinancialMonth = BusyUtility.GetFinancialMonth(datFinancialYearStartDate, voucherToSync.Date);

                // Every lookup and write from here on runs against the database of the voucher's
                // financial year.
                this.SetConnectionString(this.GetDatabase(shrFiscalYear));
                // UpgradeDatabase runs only after the switch, so it acts on the fiscal-year
                // database and runs before any voucher, master or configuration lookup on that
                // database.
                this.UpgradeDatabase();

                // On a resend, this holds the voucher code that the device record stored as sId
                // when the voucher was first posted.
                Int64 intSId;

                // A device voucher is identified by Type, UID, MID and Username together. If it
                // was recorded before and its voucher still exists, only Code is set and the
                // method returns without writing anything, so a resent voucher is never posted
                // twice. Number, CurrencyName and TypeName keep their incoming values on this
                // path. If the record exists but its voucher has gone, the voucher is posted again
                // and a second device record is added at 797.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    intSId = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // The voucher is looked up by type and stored code. If it is found, the resend
                    // is treated as already done; if not, posting continues as if the voucher were
                    // new.
                    if (this.IsVoucherExist(voucherToSync.Type, intSId))
                    {
                        // Only Code is written back on this path. The transaction was never
                        // started, so the finally block receives a null transaction and the
                        // success flag as false.
                        voucherToSync.Code = intSId;
                        return;
                    }
                }

                // Company configuration group 5 supplies every company switch this method reads:
                // B9 purchase type, B78 godowns, B117 signature, B136 approval, B47 checklist, and
                // C1, the currency name written back at the end.
                BusyConfiguration objBSSCompanyConfiguration = this.GetCompanyConfiguration(5);

                // The masters are checked in a fixed order: series, party, purchase type, godown,
                // then each item and unit. Only the first failure is reported, and each message
                // names the code that was not found.
                if (!this.IsMasterExist((byte)MasterType.SeriesMaster, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Zalviria.Data.Store.Company.Code, voucherToSync.SeriesCode));
                }

                if (!this.IsMasterExist((byte)MasterType.Party, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Zalviria.Data.Store.Company.Code, voucherToSync.PartyCode));
                }

                // The && short-circuits, so the purchase type lookup runs only when B9 is on. With
                // B9 off, any code the device sent is accepted here and replaced later.
                if (objBSSCompanyConfiguration.B9 && !this.IsMasterExist((byte)MasterType.PurchaseType, voucherToSync.PurchaseTypeCode))
                {
                    throw new Exception(string.Format("{0}: PurchaseType master \"{1}\" does not exists.", Zalviria.Data.Store.Company.Code, voucherToSync.PurchaseTypeCode));
                }

                // As with purchase type, the godown code is checked only when company switch B78
                // is on. A code sent with godowns off is never looked up.
                if (objBSSCompanyConfiguration.B78 && !this.IsMasterExist((byte)MasterType.Godown, voucherToSync.GodownCode))
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Zalviria.Data.Store.Company.Code, voucherToSync.GodownCode));
                }

                // A voucher without items is rejected before any master lookup on items.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    // Count cannot be negative, so this rejects a null list or an empty one. Every
                    // later item loop and the checklist sums can rely on at least one item being
                    // present.
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Zalviria.Data.Store.Company.Code));
                }

                // All items are validated before anything is written, so one unknown item or unit
                // fails the whole voucher.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    // The loop variable is already typed EDSItem, so the as cast gives back the
                    // same reference. A null entry in the list would throw a
                    // NullReferenceException at the Code access below, not a coded Exception.
                    EDSItem objItem = item as EDSItem;

                    if (!this.IsMasterExist((byte)MasterType.Item, objItem.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Zalviria.Data.Store.Company.Code, objItem.Code));
                    }

                    // Only the item's main Unit is checked against the unit masters. AltUnit and
                    // PkgUnit, which the Tran2 row stores for Alt and Packaging items, are not
                    // looked up here.
                    if (!this.IsMasterExist((byte)MasterType.Unit, objItem.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Zalviria.Data.Store.Company.Code, objItem.Unit));
                    }
                }

                // Checks above only test PurchaseTypeCode and GodownCode when their company
                // switches are on. When a switch is off, the code is overwritten here, after
                // validation, so every later row uses the fixed value.
                if (!objBSSCompanyConfiguration.B9)
                {
                    voucherToSync.PurchaseTypeCode = 0;
                }

                if (!objBSSCompanyConfiguration.B78)
                {
                    // With godowns off, all stock, item and reference rows use godown code 201.
                    voucherToSync.GodownCode = 201;
                }

                // Series configuration group 1 is read only for C23, which is passed to
                // SaveImageToDisk together with the signature and the voucher number.
                BusyConfiguration objSeriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                // Series configuration group 6 holds the numbering mode I1 and the value I2 passed
                // to the auto-number call. Both are read only in the switch that follows.
                BusyConfiguration objVoucherSeriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are taken before the transaction begins. intReferenceCode is then
                // advanced once for each New reference at 738.
                Int64 intVchCode = this.GetNextVoucherCode();
                Int64 intReferenceCode = this.GetNextReferenceCode();

                // These defaults stand when I1 is neither 1 nor 2. The header then stores an empty
                // number with auto number 0, and an empty Number is written back onto the voucher.
                Int32 intVoucherAutoNumber = 0;
                string strVchNo = string.Empty;

                // I1 1 takes the next automatic number for the series and date and formats it. I1
                // 2 uses the number sent by the device and rejects one already used in the series
                // and type. Any other value leaves strVchNo empty and the auto number 0.
                switch (objVoucherSeriesConfiguration.I1)
                {
                    case 1:
                        // The next automatic number depends on the series, the voucher date and
                        // I2. It is taken before the transaction begins, and the formatted text
                        // also receives the fiscal year.
                        intVoucherAutoNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, objVoucherSeriesConfiguration.I2);
                        strVchNo = BusyUtility.GetVoucherNumber(objVoucherSeriesConfiguration, intVoucherAutoNumber, shrFiscalYear);
                        break;
                    case 2:
                        // In this mode, the device's Number is stored exactly as sent, with no
                        // formatting. The auto number stays 0 in the header.
                        strVchNo = voucherToSync.Number;

                        // The duplicate check covers the series and voucher type together. The
                        // same number is therefore accepted for a different type in the same
                        // series.
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, strVchNo))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Zalviria.Data.Store.Company.Code, strVchNo));
                        }
                        break;
                }


                // May be null. In that case, the stock check inside the item loop is skipped for
                // every item.
                EDSVoucherConfiguration objWarningAlarmConfiguration = this.GetWarningAlarmConfiguration();

                // The voucher date is split once. datToday supplies every date column below, and
                // datTime only the creation time.
                DateTime datTime = this.GetTimePart(voucherToSync.Date);
                DateTime datToday = this.GetDatePart(voucherToSync.Date);

                // Used only as the transport date of the VchOtherInfo row when the voucher carries
                // a narration but no transport details.
                DateTime datMinDate = this.GetMinDate();

                // Every write after this point goes through sqlTransaction. All master, item and
                // number checks above run before it, so a bad voucher fails before anything is
                // written.
                sqlTransaction = base.BeginTransaction();

                #region QueryRegion

                #region 3.1.1) Insert into Tran1

                // The header is the first row inside the transaction. intVchCode is its key, and
                // every later row written for this voucher carries it.
                m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran1(Zalviria.Data.Store.Company.Version), sqlTransaction);
                base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                base.AddInParameter(m_objSqlCommand, "@autoVchNo", SqlDbType.Int, intVoucherAutoNumber);
                base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(m_objSqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                // Party goes to masterCode1 and godown to masterCode2. With godowns off,
                // masterCode2 is already 201, and with purchase types off, cm1 is already 0.
                base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                base.AddInParameter(m_objSqlCommand, "@cm1", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                base.AddInParameter(m_objSqlCommand, "@cm6", SqlDbType.Int, voucherToSync.PurchaseAccountCode);
                // Both the base-currency amount and the original base-currency amount take Amount,
                // while VchSalePurcAmt takes PurchaseAmount.
                base.AddInParameter(m_objSqlCommand, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(m_objSqlCommand, "@VchSalePurcAmt", SqlDbType.Float, voucherToSync.PurchaseAmount);
                base.AddInParameter(m_objSqlCommand, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                // Stamp 1 and status 0 are fixed for every purchase return written here. Neither
                // depends on the voucher or the configuration.
                base.AddInParameter(m_objSqlCommand, "@stamp", SqlDbType.SmallInt, 1);
                base.AddInParameter(m_objSqlCommand, "@status", SqlDbType.SmallInt, (0));
                // The header is marked for approval (2) only when both the company switch B136 and
                // the series switch B10 are on. Otherwise it is 0.
                base.AddInParameter(m_objSqlCommand, "@approvalStatus", SqlDbType.SmallInt, objBSSCompanyConfiguration.B136 && objSeriesVocherApprovalConfiguration.B10 ? (object)2 : (object)0);
                // The same Username is stored as the creator here, in the checklist row, and in
                // the device record. It is also part of the key used to spot a resend.
                base.AddInParameter(m_objSqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                // Creation time and date come from the voucher date, not the clock. The checklist
                // and device rows use DateTime.Now instead.
                base.AddInParameter(m_objSqlCommand, "@creationTime", SqlDbType.DateTime, datTime);
                base.AddInParameter(m_objSqlCommand, "@creationDate", SqlDbType.DateTime, datToday);
                // The stock updation date is the voucher's date part, the same value the daily
                // summary rows are keyed on.
                base.AddInParameter(m_objSqlCommand, "@stockUpdationDate", SqlDbType.DateTime, datToday);

                // The parameter set must match the query text that InsertSaleIntoTran1 builds for
                // the same version. Only 17 and 18 take gstReportBasis. Missing billing details or
                // AsPerPartyMaster give 0, and any other basis gives 1.
                if (Zalviria.Data.Store.Company.Version == "17" || Zalviria.Data.Store.Company.Version == "18")
                {
                    base.AddInParameter(m_objSqlCommand, "@gstReportBasis", SqlDbType.Int, voucherToSync.BillingDetails == null ? (object)0 : voucherToSync.BillingDetails.GstReportBasis == DSGSTReportBasis.AsPerPartyMaster ? (object)0 : (object)1);
                }

                // If this insert fails, nothing else has been written inside the transaction. The
                // only earlier side effects are the database upgrade and the number lookups.
                base.ExecuteQuery(m_objSqlCommand);

                #endregion

                #region 3.1.2) Insert into VchOtherInfo

                // The row is written only when there is a narration or transport details. Missing
                // transport stores datMinDate and empty strings.
                if (!string.IsNullOrEmpty(voucherToSync.Narration) || voucherToSync.TransportDetails != null)
                {
                    // At most one VchOtherInfo row is written per voucher. It is keyed only by
                    // intVchCode.
                    m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertNarrationAndTransportDetailsIntoVchOtherInfo(), sqlTransaction);
                    base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                    base.AddInParameter(m_objSqlCommand, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    // A transport date is cut to its date part. Without transport details, the
                    // minimum date from GetMinDate is stored.
                    base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.DateTime, voucherToSync.TransportDetails == null ? (object)datMinDate : (object)this.GetDatePart(voucherToSync.TransportDetails.Date));
                    // ?? binds tighter than ?:, so a null GrNo, and likewise Transport, Station
                    // and VechileNo, is stored as an empty string.
                    base.AddInParameter(m_objSqlCommand, "@grNo", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? (object)string.Empty : (object)voucherToSync.TransportDetails.GrNo ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@transport", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? (object)string.Empty : (object)voucherToSync.TransportDetails.Transport ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@station", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? (object)string.Empty : (object)voucherToSync.TransportDetails.Station ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@vechileNo", SqlDbType.VarChar, voucherToSync.TransportDetails == null ? (object)string.Empty : (object)voucherToSync.TransportDetails.VechileNo ?? string.Empty);
                    base.ExecuteQuery(m_objSqlCommand);
                }

                #endregion

                #region 3.1.1.3) Insert into VchBillingDet

                if (voucherToSync.BillingDetails != null)
                {
                    // The billing row is written only when BillingDetails is present. The same
                    // field also decides the header's gstReportBasis for versions 17 and 18.
                    m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertBillingDetailsIntoBillingDet(Zalviria.Data.Store.Company.Version), sqlTransaction);
                    base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                    // Every text field of the billing details is stored as an empty string when it
                    // is null, so the row never holds a database null for them.
                    base.AddInParameter(m_objSqlCommand, "@partyName", SqlDbType.VarChar, voucherToSync.BillingDetails.PartyName ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@address1", SqlDbType.VarChar, voucherToSync.BillingDetails.Address1 ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@address2", SqlDbType.VarChar, voucherToSync.BillingDetails.Address2 ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@address3", SqlDbType.VarChar, voucherToSync.BillingDetails.Address3 ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@address4", SqlDbType.VarChar, voucherToSync.BillingDetails.Address4 ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@mobileNo", SqlDbType.VarChar, voucherToSync.BillingDetails.MobileNo ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@email", SqlDbType.VarChar, voucherToSync.BillingDetails.Email ?? string.Empty);

                    // Version 14 takes no ITPAN, and only 17 and 18 take state code and dealer
                    // type. The query text is built for the same version.
                    if (Zalviria.Data.Store.Company.Version != "14")
                    {
                        base.AddInParameter(m_objSqlCommand, "@ITPAN", SqlDbType.VarChar, voucherToSync.BillingDetails.ITPAN ?? string.Empty);
                    }

                    if (Zalviria.Data.Store.Company.Version == "17" || Zalviria.Data.Store.Company.Version == "18")
                    {
                        // StateCode and DealerType are stored without any lookup or null
                        // substitution.
                        base.AddInParameter(m_objSqlCommand, "@stateCode", SqlDbType.Int, voucherToSync.BillingDetails.StateCode);
                        base.AddInParameter(m_objSqlCommand, "@typeOfDealer", SqlDbType.SmallInt, voucherToSync.BillingDetails.DealerType);
                    }

                    // GSTNo is added for every version, after any version-specific parameters.
                    base.AddInParameter(m_objSqlCommand, "@GSTNo", SqlDbType.VarChar, voucherToSync.BillingDetails.GSTNo ?? string.Empty);
                    base.ExecuteQuery(m_objSqlCommand);
                }

                #endregion

                // The signature file is written to disk, which is outside the SQL transaction. If
                // a later step throws, the rollback does not remove the file.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && objBSSCompanyConfiguration.B117)
                {
                    // With I1 neither 1 nor 2, strVchNo is empty when it reaches SaveImageToDisk.
                    // The signature is saved only when it has non-blank text and company switch
                    // B117 is on.
                    this.SaveImageToDisk(voucherToSync.Signature, objSeriesConfiguration.C23, strVchNo);
                }

                // A single list variable is reused for items, accounts and cost centres. Each use
                // resets it and rebuilds it from the code being posted.
                List<long> liItemGroups = null;

                foreach (EDSItem item in voucherToSync.Items)
                {
                    EDSItem objItem = item as EDSItem;

                    // The stock check runs only when the warning setting I6 is 3. It reads closing
                    // stock at DateTime.Now, not at the voucher date. With godowns on (B78) it
                    // uses the voucher's godown, otherwise godown 0. Main units compare Quantity
                    // and every other unit type compares AltQuantity. For example, closing stock 5
                    // with quantity 6 throws, and 6 with 6 passes.
                    if (objWarningAlarmConfiguration != null && objWarningAlarmConfiguration.I6 == 3)
                    {
                        double dblItemClosingStock = 0;

                        if (objBSSCompanyConfiguration.B78)
                            dblItemClosingStock = this.GetItemClosingStock(m_objSqlCommand, sqlTransaction, voucherToSync.GodownCode, objItem.Code, DateTime.Now, objItem.UnitType);
                        else
                            dblItemClosingStock = this.GetItemClosingStock(m_objSqlCommand, sqlTransaction, 0, objItem.Code, DateTime.Now, objItem.UnitType);

                        if (objItem.UnitType == DSUnitType.Main)
                        {
                            // The negative test makes a stock that is already below zero fail even
                            // for a zero quantity. For example, closing stock -1 with quantity 0
                            // throws.
                            if (dblItemClosingStock < 0 || dblItemClosingStock < objItem.Quantity)
                            {
                                // Unlike the master errors, this message names the item through
                                // GetMasterName rather than giving its code. It still starts with
                                // the company code.
                                throw new Exception(string.Format("{0}: Stock of item \"{1}\" is going negative.", Zalviria.Data.Store.Company.Code, this.GetMasterName((byte)MasterType.Item, objItem.Code)));
                            }
                        }
                        else
                        {
                            if (dblItemClosingStock < 0 || dblItemClosingStock < objItem.AltQuantity)
                            {
                                throw new Exception(string.Format("{0}: Stock of item \"{1}\" is going negative.", Zalviria.Data.Store.Company.Code, this.GetMasterName((byte)MasterType.Item, objItem.Code)));
                            }
                        }
                    }

                    // Cleared before the parent chain for this item is fetched, so the previous
                    // item's list is never reused.
                    liItemGroups = null;

                    // The parent chain comes back without the item itself, so the item's code is
                    // appended so that its own folio row is included.
                    liItemGroups = this.GetParentGrouplist(objItem.Code, 0, sqlTransaction);
                    liItemGroups.Add(objItem.Code);

                    // Folio columns are offset by the financial month. With intFinancialMonth 3
                    // the item quantity goes to columns 13 and 37 and the amount to 61. Each row
                    // in liItemGroups is updated, which means the item and every parent group.
                    this.AddSaleIntoFolio1(sqlTransaction, 10 + intFinancialMonth, objItem.Quantity, liItemGroups);
                    // Quantity is added twice, at base 10 and base 34. The amount goes to base 58,
                    // and all three updates use the positive item values.
                    this.AddSaleIntoFolio1(sqlTransaction, 34 + intFinancialMonth, objItem.Quantity, liItemGroups);
                    this.AddSaleIntoFolio1(sqlTransaction, 58 + intFinancialMonth, objItem.Amount, liItemGroups);

                    // An existing daily summary row for item, godown and date is adjusted in place
                    // by the negated quantity. Otherwise a new row is inserted carrying a running
                    // balance.
                    if (this.CheckInventoryEnteryExistInDailySum(objItem.Code, voucherToSync.GodownCode, datToday, sqlTransaction))
                    {
                        #region Update Inventory Entery

                        // The query text takes the negated quantity, and d1 and d2 also carry it
                        // as a change. Quantity 4 gives -4.0 in the text and -4 in both
                        // parameters.
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(objItem.Quantity * -1.0), sqlTransaction);
                        base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, objItem.Code);
                        base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.Date, datToday);
                        // Quantity1, quantity2 and amount are passed positive, while the change
                        // columns d1 and d2 carry the negated quantity.
                        base.AddInParameter(m_objSqlCommand, "@quantity1", SqlDbType.Float, objItem.Quantity);
                        base.AddInParameter(m_objSqlCommand, "@quantity2", SqlDbType.Float, objItem.Quantity);
                        base.AddInParameter(m_objSqlCommand, "@amount", SqlDbType.Float, objItem.Amount);
                        base.AddInParameter(m_objSqlCommand, "@d1", SqlDbType.Float, (-1.0 * objItem.Quantity));
                        base.AddInParameter(m_objSqlCommand, "@d2", SqlDbType.Float, (-1.0 * objItem.Quantity));
                        base.ExecuteQuery(m_objSqlCommand);

                        #endregion
                    }
                    else
                    {
                        #region Insert Inventory Entery

                        // This closing stock is read at the voucher date, inside the transaction,
                        // and for the voucher's godown, even when godowns are off and the code is
                        // 201.
                        double dblClosingStock = this.GetItemClosingStock(m_objSqlCommand, sqlTransaction, voucherToSync.GodownCode, objItem.Code, datToday, objItem.UnitType);
                        // The running balance is the closing stock at the voucher date less the
                        // returned quantity. Closing 50 and quantity 4 store 46 in d1 and d2.
                        // Quantity is used here whatever the unit type.
                        double dblRunningBalance = dblClosingStock + (-1.0 * objItem.Quantity);

                        // The insert takes the same negated quantity in its query text as the
                        // update, but here d1 and d2 hold the running balance instead of the
                        // change.
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(objItem.Quantity * -1.0), sqlTransaction);
                        base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, objItem.Code);
                        base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                        // The daily summary row is tagged as an item row. Account rows written
                        // later use the account master type with godown 0.
                        base.AddInParameter(m_objSqlCommand, "@masterType", SqlDbType.Int, (byte)MasterType.Item);
                        base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.Date, datToday);
                        base.AddInParameter(m_objSqlCommand, "@quantity1", SqlDbType.Float, objItem.Quantity);
                        base.AddInParameter(m_objSqlCommand, "@quantity2", SqlDbType.Float, objItem.Quantity);
                        base.AddInParameter(m_objSqlCommand, "@amount", SqlDbType.Float, objItem.Amount);
                        base.AddInParameter(m_objSqlCommand, "@d1", SqlDbType.Float, dblRunningBalance);
                        base.AddInParameter(m_objSqlCommand, "@d2", SqlDbType.Float, dblRunningBalance);
                        base.ExecuteQuery(m_objSqlCommand);

                        #endregion
                    }

                    #region 3.2.1) Insert into Tran2

                    // One Tran2 line row is written per item, and the query text is chosen by
                    // company version.
                    m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleVoucherIntoTran2(Zalviria.Data.Store.Company.Version), sqlTransaction);

                    // The approval setting B2 picks the row type: 9 for item rows without it, 2
                    // with it. Tax rows at 564 follow the same rule with 10 and 3, and account
                    // rows at 598 use None and Transactions.
                    if (!objSeriesVocherApprovalConfiguration.B2)
                    {
                        base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)9);
                    }
                    else
                    {
                        base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)2);
                    }

                    // Every Tran2 row of this voucher repeats the code, number, type and series,
                    // so each line can be found both by voucher code and by number.
                    base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                    base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                    base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    base.AddInParameter(m_objSqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, objItem.Code);
                    base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    // The item's SerialNo also ties the GST summary, parameter and serial number
                    // rows back to this line.
                    base.AddInParameter(m_objSqlCommand, "@srNo", SqlDbType.SmallInt, objItem.SerialNo);
                    // Return rows carry negated quantity, alternate quantity and amount, so a
                    // return of 5 is stored as -5.
                    base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, objItem.Quantity * -1.0);
                    base.AddInParameter(m_objSqlCommand, "@value2", SqlDbType.Float, objItem.AltQuantity * -1.0);
                    base.AddInParameter(m_objSqlCommand, "@value3", SqlDbType.Float, objItem.Amount * -1.0);
                    // PriceCategoryCode is stored as given, with no lookup.
                    base.AddInParameter(m_objSqlCommand, "@priceCategory", SqlDbType.Int, objItem.PriceCategoryCode);

                    // Quantity, prices, conversion factor and second unit depend on the unit type.
                    // A unit type other than these three adds none of the d1 to c1 parameters.
                    switch (objItem.UnitType)
                    {
                        case DSUnitType.Alt:
                            // For Alt items, d1 carries the negated AltQuantity, while value1
                            // above still carries the negated main Quantity.
                            base.AddInParameter(m_objSqlCommand, "@d1", SqlDbType.Float, objItem.AltQuantity * -1.0);
                            // When a discount is present, its price is used for d2 and d6. d4
                            // always keeps the undiscounted price.
                            base.AddInParameter(m_objSqlCommand, "@d2", SqlDbType.Float, objItem.Discount == null ? objItem.AltPrice : objItem.Discount.AltPrice);
                            base.AddInParameter(m_objSqlCommand, "@d3", SqlDbType.Float, 0);
                            base.AddInParameter(m_objSqlCommand, "@d4", SqlDbType.Float, objItem.AltPrice);
                            // d5 carries AmountWithTax unnegated, whereas value3 carries the
                            // negated Amount.
                            base.AddInParameter(m_objSqlCommand, "@d5", SqlDbType.Float, objItem.AmountWithTax);
                            base.AddInParameter(m_objSqlCommand, "@d6", SqlDbType.Float, objItem.Discount == null ? objItem.AltPrice : objItem.Discount.AltPrice);
                            base.AddInParameter(m_objSqlCommand, "@d7", SqlDbType.Float, 0);
                            // The Alt row stores the inverse of the conversion factor, so a factor
                            // of 12 stores about 0.0833. A factor of 0 is stored as 1 so that it
                            // is never divided by.
                            base.AddInParameter(m_objSqlCommand, "@d8", SqlDbType.Float, objItem.ConversionFactor == 0.0 ? 1.0 : (1.0 / objItem.ConversionFactor));
                            base.AddInParameter(m_objSqlCommand, "@d9", SqlDbType.Float, objItem.Discount == null ? 0 : objItem.Discount.Discount);
                            base.AddInParameter(m_objSqlCommand, "@d10", SqlDbType.Float, objItem.Discount == null ? 0 : objItem.Discount.DiffPrice);
                            // cm2 is always the main Unit. cm3 is the unit of the chosen type:
                            // AltUnit here, Unit for Main and PkgUnit for Packaging.
                            base.AddInParameter(m_objSqlCommand, "@cm2", SqlDbType.Int, objItem.Unit);
                            base.AddInParameter(m_objSqlCommand, "@cm3", SqlDbType.Int, objItem.AltUnit);
                            base.AddInParameter(m_objSqlCommand, "@cm7", SqlDbType.Int, objItem.Discount == null ? 0 : objItem.Discount.Code);
                            base.AddInParameter(m_objSqlCommand, "@c1", SqlDbType.VarChar, objItem.Discount == null ? string.Empty : objItem.Discount.Value);
                            break;
                        case DSUnitType.Main:
                            // For Main items, d1 equals value1, since both carry the negated
                            // Quantity.
                            base.AddInParameter(m_objSqlCommand, "@d1", SqlDbType.Float, objItem.Quantity * -1.0);
                            base.AddInParameter(m_objSqlCommand, "@d2", SqlDbType.Float, objItem.Discount == null ? objItem.Price : objItem.Discount.Price);
                            base.AddInParameter(m_objSqlCommand, "@d3", SqlDbType.Float, 0);
                            base.AddInParameter(m_objSqlCommand, "@d4", SqlDbType.Float, objItem.Price);
                            base.AddInParameter(m_objSqlCommand, "@d5", SqlDbType.Float, objItem.AmountWithTax);
                            base.AddInParameter(m_objSqlCommand, "@d6", SqlDbType.Float, objItem.Discount == null ? objItem.Price : objItem.Discount.Price);
                            base.AddInParameter(m_objSqlCommand, "@d7", SqlDbType.Float, 0);
                            // Main units store a factor of 1 in d8, without reading any conversion
                            // factor.
                            base.AddInParameter(m_objSqlCommand, "@d8", SqlDbType.Float, 1);
                            base.AddInParameter(m_objSqlCommand, "@d9", SqlDbType.Float, objItem.Discount == null ? 0 : objItem.Discount.Discount);
                            base.AddInParameter(m_objSqlCommand, "@d10", SqlDbType.Float, objItem.Discount == null ? 0 : objItem.Discount.DiffPrice);
                            base.AddInParameter(m_objSqlCommand, "@cm2", SqlDbType.Int, objItem.Unit);
                            // cm2 and cm3 both hold Unit, because a Main item has only one unit.
                            base.AddInParameter(m_objSqlCommand, "@cm3", SqlDbType.Int, objItem.Unit);
                            base.AddInParameter(m_objSqlCommand, "@cm7", SqlDbType.Int, objItem.Discount == null ? 0 : objItem.Discount.Code);
                            base.AddInParameter(m_objSqlCommand, "@c1", SqlDbType.VarChar, objItem.Discount == null ? string.Empty : objItem.Discount.Value);
                            break;
                        case DSUnitType.Packaging:
                            // Packaging rows carry the negated PkgQuantity in d1, and value1 and
                            // value2 still carry main and alt quantities.
                            base.AddInParameter(m_objSqlCommand, "@d1", SqlDbType.Float, objItem.PkgQuantity * -1.0);
                            // When a discount is present, d2 and d6 take Discount.Price, the same
                            // field the Main case uses, instead of a package price.
                            base.AddInParameter(m_objSqlCommand, "@d2", SqlDbType.Float, objItem.Discount == null ? objItem.PkgPrice : objItem.Discount.Price);
                            base.AddInParameter(m_objSqlCommand, "@d3", SqlDbType.Float, 0);
                            base.AddInParameter(m_objSqlCommand, "@d4", SqlDbType.Float, objItem.PkgPrice);
                            base.AddInParameter(m_objSqlCommand, "@d5", SqlDbType.Float, objItem.AmountWithTax);
                            base.AddInParameter(m_objSqlCommand, "@d6", SqlDbType.Float, objItem.Discount == null ? objItem.PkgPrice : objItem.Discount.Price);
                            base.AddInParameter(m_objSqlCommand, "@d7", SqlDbType.Float, 0);
                            // Packaging stores its factor as given, not inverted, and 0 becomes 1.
                            base.AddInParameter(m_objSqlCommand, "@d8", SqlDbType.Float, (objItem.PkgConversionFactor == 0.0 ? 1.0 : objItem.PkgConversionFactor));
                            base.AddInParameter(m_objSqlCommand, "@d9", SqlDbType.Float, objItem.Discount == null ? 0 : objItem.Discount.Discount);
                            base.AddInParameter(m_objSqlCommand, "@d10", SqlDbType.Float, objItem.Discount == null ? 0 : objItem.Discount.DiffPrice);
                            base.AddInParameter(m_objSqlCommand, "@cm2", SqlDbType.Int, objItem.Unit);
                            // cm3 holds PkgUnit, the package unit, which was not checked against
                            // the unit masters.
                            base.AddInParameter(m_objSqlCommand, "@cm3", SqlDbType.Int, objItem.PkgUnit);
                            base.AddInParameter(m_objSqlCommand, "@cm7", SqlDbType.Int, objItem.Discount == null ? 0 : objItem.Discount.Code);
                            base.AddInParameter(m_objSqlCommand, "@c1", SqlDbType.VarChar, objItem.Discount == null ? string.Empty : objItem.Discount.Value);
                            break;
                    }

                    // In item-wise taxation, an Unknown region stores the sum of all three tax
                    // amounts in d11, CGST in d12 and d14, and SGST in d33 and d34. Inter_State
                    // stores IGST with no second tax. Every other combination stores zeros.
                    if (voucherToSync.RegionType == DSRegionType.Unknown && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // Tax is read here without a null check, so in item-wise taxation every
                        // item needs a Tax. For example, CGST 9 and SGST 9 on 100 store 18 in d11.
                        base.AddInParameter(m_objSqlCommand, "@d11", SqlDbType.Float, objItem.Tax.CgstAmount + objItem.Tax.SgstAmount + objItem.Tax.IgstAmount);
                        base.AddInParameter(m_objSqlCommand, "@d12", SqlDbType.Float, objItem.Tax.CgstRate);
                        base.AddInParameter(m_objSqlCommand, "@d14", SqlDbType.Float, objItem.Tax.CgstAmount);
                        base.AddInParameter(m_objSqlCommand, "@d33", SqlDbType.Float, objItem.Tax.SgstRate);
                        base.AddInParameter(m_objSqlCommand, "@d34", SqlDbType.Float, objItem.Tax.SgstAmount);
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // Inter-state item-wise rows put the IGST amount in both d11 and d14, and
                        // the IGST rate in d12.
                        base.AddInParameter(m_objSqlCommand, "@d11", SqlDbType.Float, objItem.Tax.IgstAmount);
                        base.AddInParameter(m_objSqlCommand, "@d12", SqlDbType.Float, objItem.Tax.IgstRate);
                        base.AddInParameter(m_objSqlCommand, "@d14", SqlDbType.Float, objItem.Tax.IgstAmount);
                        base.AddInParameter(m_objSqlCommand, "@d33", SqlDbType.Float, 0);
                        base.AddInParameter(m_objSqlCommand, "@d34", SqlDbType.Float, 0);
                    }
                    else
                    {
                        // Tax is not read on this path, so an item without a Tax is accepted when
                        // taxation is not item-wise.
                        base.AddInParameter(m_objSqlCommand, "@d11", SqlDbType.Float, 0);
                        base.AddInParameter(m_objSqlCommand, "@d12", SqlDbType.Float, 0);
                        base.AddInParameter(m_objSqlCommand, "@d14", SqlDbType.Float, 0);
                        base.AddInParameter(m_objSqlCommand, "@d33", SqlDbType.Float, 0);
                        base.AddInParameter(m_objSqlCommand, "@d34", SqlDbType.Float, 0);
                    }

                    // d18 carries the item's MRP, with no sign change.
                    base.AddInParameter(m_objSqlCommand, "@d18", SqlDbType.Float, objItem.MRPPrice);
                    base.AddInParameter(m_objSqlCommand, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    // cm4 is the purchase type code after the override, so it is 0 for every row
                    // when company switch B9 is off.
                    base.AddInParameter(m_objSqlCommand, "@cm4", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                    // cfMode is fixed at 1 for every item row.
                    base.AddInParameter(m_objSqlCommand, "@cfMode", SqlDbType.SmallInt, 1);
                    base.AddInParameter(m_objSqlCommand, "@creationDate", SqlDbType.DateTime, datToday);
                    base.ExecuteQuery(m_objSqlCommand);

                    #endregion

                    #region 3.2.1.2) Insert into VchGSTSumItemWise

                    if (Zalviria.Data.Store.Company.Version == "17" || Zalviria.Data.Store.Company.Version == "18")
                    {
                        // One GST summary row is written per item, and only for versions 17 and
                        // 18.
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleIntoVchGSTSumItemWise(), sqlTransaction);
                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                        base.AddInParameter(m_objSqlCommand, "@itemCode", SqlDbType.Int, objItem.Code);
                        base.AddInParameter(m_objSqlCommand, "@itemSrNo", SqlDbType.SmallInt, objItem.SerialNo);
                        base.AddInParameter(m_objSqlCommand, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        // The tax category code is stored as given. Only the item and unit were
                        // checked against masters.
                        base.AddInParameter(m_objSqlCommand, "@taxCatCode", SqlDbType.Int, objItem.TaxCategoryCode);
                        base.AddInParameter(m_objSqlCommand, "@stptCode", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                        // Null HSN, SE number and party TIN text are stored as empty strings.
                        base.AddInParameter(m_objSqlCommand, "@hsnCode", SqlDbType.VarChar, objItem.HsnCode ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@seNo", SqlDbType.VarChar, objItem.SeNo ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        // Billing state columns take the party's state values.
                        base.AddInParameter(m_objSqlCommand, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        base.AddInParameter(m_objSqlCommand, "@taxableAmt", SqlDbType.Float, objItem.Amount);
                        // For versions 17 and 18 this row is written whatever the taxation type,
                        // with zeros for an item without a Tax. An Unknown
                        // region stores CGST and SGST. Any other region stores IGST with a second
                        // rate and amount of 0. CgstRate 9 and SgstRate 9 store 9 and 9.
                        base.AddInParameter(m_objSqlCommand, "@taxRate", SqlDbType.Float, objItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Unknown ? objItem.Tax.CgstRate : objItem.Tax.IgstRate));
                        base.AddInParameter(m_objSqlCommand, "@taxRate1", SqlDbType.Float, objItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Unknown ? objItem.Tax.SgstRate : 0));
                        base.AddInParameter(m_objSqlCommand, "@taxAmt", SqlDbType.Float, objItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Unknown ? objItem.Tax.CgstAmount : objItem.Tax.IgstAmount));
                        base.AddInParameter(m_objSqlCommand, "@taxAmt1", SqlDbType.Float, objItem.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Unknown ? objItem.Tax.SgstAmount : 0));
                        // locType 0 and zeroTaxType 3 are fixed for every row.
                        base.AddInParameter(m_objSqlCommand, "@locType", SqlDbType.SmallInt, 0);
                        base.AddInParameter(m_objSqlCommand, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        // Taxable and actual sale amounts take the positive item Amount, unlike
                        // the negated value3 in the Tran2 line.
                        base.AddInParameter(m_objSqlCommand, "@actualSaleAmt", SqlDbType.Float, objItem.Amount);
                        // Both the main and the alt quantity are stored positive.
                        base.AddInParameter(m_objSqlCommand, "@itemMainQty", SqlDbType.Float, objItem.Quantity);
                        base.AddInParameter(m_objSqlCommand, "@itemAltQty", SqlDbType.Float, objItem.AltQuantity);
                        base.ExecuteQuery(m_objSqlCommand);
                    }

                    #endregion

                    #region 3.6.1) Insert item parameters

                    // Parameters and SerialNumbers are enumerated without a null check, so both
                    // must be non-null, even if empty. A foreach over null throws a
                    // NullReferenceException.
                    foreach (EDSItemParameter itemParameter in objItem.Parameters)
                    {
                        // One ItemParamDet row is written per parameter, with the query text
                        // chosen by version. An empty list writes nothing.
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Zalviria.Data.Store.Company.Version), sqlTransaction);
                        base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.DateTime, datToday);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                        base.AddInParameter(m_objSqlCommand, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        // recType is fixed at 2 here and does not follow the approval switch B2
                        // that the Tran2 rows use.
                        base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)2);
                        // itemSerialNo ties the parameter to its item line, and serialNo orders
                        // the parameters within that line.
                        base.AddInParameter(m_objSqlCommand, "@itemSerialNo", SqlDbType.SmallInt, objItem.SerialNo);
                        base.AddInParameter(m_objSqlCommand, "@itemCode", SqlDbType.Int, objItem.Code);
                        base.AddInParameter(m_objSqlCommand, "@serialNo", SqlDbType.SmallInt, itemParameter.SerialNo);
                        base.AddInParameter(m_objSqlCommand, "@p1Value", SqlDbType.VarChar, itemParameter.P1Value ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@p2Value", SqlDbType.VarChar, itemParameter.P2Value ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@p3Value", SqlDbType.VarChar, itemParameter.P3Value ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@p1Alias", SqlDbType.VarChar, itemParameter.P1Alias ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@p2Alias", SqlDbType.VarChar, itemParameter.P2Alias ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@p3Alias", SqlDbType.VarChar, itemParameter.P3Alias ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        // Quantity, alt quantity and amount are negated, while price and alt price
                        // are stored as they are.
                        base.AddInParameter(m_objSqlCommand, "@quantity", SqlDbType.Float, itemParameter.Quantity * -1.0);
                        base.AddInParameter(m_objSqlCommand, "@altQuantity", SqlDbType.Float, itemParameter.AltQuantity * -1.0);
                        base.AddInParameter(m_objSqlCommand, "@price", SqlDbType.Float, itemParameter.Price);
                        base.AddInParameter(m_objSqlCommand, "@altPrice", SqlDbType.Float, itemParameter.AltPrice);
                        base.AddInParameter(m_objSqlCommand, "@amount", SqlDbType.Float, itemParameter.Amount * -1.0);

                        // Versions 16 to 18 add d7 to d9. When the item has a discount, d7 takes
                        // the item's amount instead of the parameter's, and d8 and d9 take the
                        // discount prices.
                        if (Zalviria.Data.Store.Company.Version == "16" || Zalviria.Data.Store.Company.Version == "17" || Zalviria.Data.Store.Company.Version == "18")
                        {
                            // A conversion factor of 0 is stored as 1, and any other factor as
                            // given. The ternary mixes a boxed 1.0 with a double, so both branches
                            // reach AddInParameter as object.
                            base.AddInParameter(m_objSqlCommand, "@d6", SqlDbType.Float, itemParameter.ConversionFactor == 0.0 ? (object)1.0 : itemParameter.ConversionFactor);
                            // Parameter Amount 40 with item Amount 100 stores -40 without a
                            // discount and -100 with one.
                            base.AddInParameter(m_objSqlCommand, "@d7", SqlDbType.Float, objItem.Discount == null ? itemParameter.Amount * -1.0 : objItem.Amount * -1.0);
                            base.AddInParameter(m_objSqlCommand, "@d8", SqlDbType.Float, objItem.Discount == null ? itemParameter.Price : objItem.Discount.Price);
                            base.AddInParameter(m_objSqlCommand, "@d9", SqlDbType.Float, objItem.Discount == null ? itemParameter.AltPrice : objItem.Discount.AltPrice);
                        }
                        else
                        {
                            // Versions other than 16, 17 and 18 add only d6, so the query text for
                            // those versions takes no d7 to d9.
                            base.AddInParameter(m_objSqlCommand, "@d6", SqlDbType.Float, itemParameter.ConversionFactor == 0.0 ? (object)1.0 : itemParameter.ConversionFactor);
                        }

                        base.ExecuteQuery(m_objSqlCommand);
                    }

                    #endregion

                    #region 3.6.2) Insert into ItemSerialNo

                    foreach (EDSItemSerialNo itemSerialNumber in objItem.SerialNumbers)
                    {
                        // One ItemSerialNo row is written per serial entry.
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoItemSerialNo(), sqlTransaction);
                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                        base.AddInParameter(m_objSqlCommand, "@vchItemSN", SqlDbType.SmallInt, objItem.SerialNo);
                        // The date and godown come from the serial entry itself, not from the
                        // voucher date or the voucher's godown.
                        base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.Date, itemSerialNumber.Date);
                        base.AddInParameter(m_objSqlCommand, "@itemCode", SqlDbType.Int, objItem.Code);
                        base.AddInParameter(m_objSqlCommand, "@mcCode", SqlDbType.Int, itemSerialNumber.GodownCode);
                        base.AddInParameter(m_objSqlCommand, "@gridSN", SqlDbType.Int, itemSerialNumber.GridSerialNo);
                        // The serial text passes through ResizeSerialNumber before it is bound.
                        base.AddInParameter(m_objSqlCommand, "@serialNo", SqlDbType.VarChar, this.ResizeSerialNumber(itemSerialNumber.SerialNo));
                        base.AddInParameter(m_objSqlCommand, "@autoSrNo", SqlDbType.Int, 0);
                        // Each serial number entry counts as one unit going out.
                        base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, (-1));
                        base.AddInParameter(m_objSqlCommand, "@value2", SqlDbType.Float, (-1));
                        // The purchase price fills both d1 and d2, MRP goes to d3, and the sales
                        // price goes to d4.
                        base.AddInParameter(m_objSqlCommand, "@d1", SqlDbType.Float, itemSerialNumber.PurchasePrice);
                        base.AddInParameter(m_objSqlCommand, "@d2", SqlDbType.Float, itemSerialNumber.PurchasePrice);
                        base.AddInParameter(m_objSqlCommand, "@d3", SqlDbType.Float, itemSerialNumber.MRP);
                        base.AddInParameter(m_objSqlCommand, "@d4", SqlDbType.Float, itemSerialNumber.SalesPrice);
                        base.AddInParameter(m_objSqlCommand, "@monthVal", SqlDbType.SmallInt, itemSerialNumber.MonthNo);
                        // All ten description fields are stored as empty strings when null.
                        base.AddInParameter(m_objSqlCommand, "@c1", SqlDbType.VarChar, itemSerialNumber.Description1 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c2", SqlDbType.VarChar, itemSerialNumber.Description2 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c3", SqlDbType.VarChar, itemSerialNumber.Description3 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c4", SqlDbType.VarChar, itemSerialNumber.Description4 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c5", SqlDbType.VarChar, itemSerialNumber.Description5 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c6", SqlDbType.VarChar, itemSerialNumber.Description6 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c7", SqlDbType.VarChar, itemSerialNumber.Description7 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c8", SqlDbType.VarChar, itemSerialNumber.Description8 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c9", SqlDbType.VarChar, itemSerialNumber.Description9 ?? string.Empty);
                        base.AddInParameter(m_objSqlCommand, "@c10", SqlDbType.VarChar, itemSerialNumber.Description10 ?? string.Empty);
                        base.ExecuteQuery(m_objSqlCommand);
                    }

                    #endregion
                }

                #region OrignalSalePurc
                if (voucherToSync.OriginalPurchase != null)
                {
                    // The link to the original purchase is written only when OriginalPurchase is
                    // present. It is keyed by this voucher's code.
                    m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoORGSalePurc(Zalviria.Data.Store.Company.Version), sqlTransaction);
                    base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                    // vchNo here is the original purchase's number, not strVchNo. A null number is
                    // stored as an empty string.
                    base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, voucherToSync.OriginalPurchase.VchNumber ?? string.Empty);
                    // Only the date part of the original voucher date is stored.
                    base.AddInParameter(m_objSqlCommand, "@vchDate", SqlDbType.DateTime, GetDatePart(voucherToSync.OriginalPurchase.VchDate));
                    base.AddInParameter(m_objSqlCommand, "@taxableAmt", SqlDbType.Float, voucherToSync.OriginalPurchase.TaxableAmount);
                    base.AddInParameter(m_objSqlCommand, "@taxAmt", SqlDbType.Float, voucherToSync.OriginalPurchase.TaxAmount);
                    // regType is fixed at 0.
                    base.AddInParameter(m_objSqlCommand, "@regType", SqlDbType.Int, 0);
                    base.AddInParameter(m_objSqlCommand, "@taxAmt1", SqlDbType.Float, voucherToSync.OriginalPurchase.TaxAmount1);
                    base.AddInParameter(m_objSqlCommand, "@schgAmt", SqlDbType.Float, voucherToSync.OriginalPurchase.SchgAmount);
                    base.ExecuteQuery(m_objSqlCommand);
                }
                #endregion
                #region 3.3.1) Insert Tax related entry into Tran2

                // Rate is nullable. Without a rate, value1 and value2 are 0. With one, value2 is
                // the voucher's PurchaseAmount, not a per-tax base.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    // One Tran2 row is written per voucher tax. A null or empty list writes
                    // nothing.
                    foreach (EDSVoucherTax voucherTax in voucherToSync.VoucherTaxes)
                    {
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleBillSundryIntoTran2(), sqlTransaction);

                        if (!objSeriesVocherApprovalConfiguration.B2)
                        {
                            base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)10);
                        }
                        else
                        {
                            base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)3);
                        }
                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, voucherTax.Code);
                        // SaleAccountCode goes to cm1 and PartyAccountCode to cm2, with no master
                        // lookup.
                        base.AddInParameter(m_objSqlCommand, "@cm1", SqlDbType.Int, voucherTax.SaleAccountCode);
                        base.AddInParameter(m_objSqlCommand, "@cm2", SqlDbType.Int, voucherTax.PartyAccountCode);
                        base.AddInParameter(m_objSqlCommand, "@srNo", SqlDbType.SmallInt, voucherTax.SerialNo);
                        // Rate 5 with PurchaseAmount 1000 and Amount 50 stores 5, 1000 and 50. The
                        // tax amount is not negated, unlike the item values.
                        base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, voucherTax.Rate == null ? 0 : (double)voucherTax.Rate);
                        base.AddInParameter(m_objSqlCommand, "@value2", SqlDbType.Float, voucherTax.Rate == null ? 0 : voucherToSync.PurchaseAmount);
                        base.AddInParameter(m_objSqlCommand, "@value3", SqlDbType.Float, voucherTax.Amount);
                        // Tax rows share datToday as their creation date with every other row that
                        // has one.
                        base.AddInParameter(m_objSqlCommand, "@creationDate", SqlDbType.DateTime, datToday);
                        base.ExecuteQuery(m_objSqlCommand);
                    }
                }

                #endregion

                #region 3.4.1) Insert Accounts Entery into Tran2

                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    // Each account entry writes a Tran2 row, then a folio update, then a daily
                    // summary update or insert.
                    foreach (EDSAccount voucherAccount in voucherToSync.Accounts)
                    {
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleAccountsEntryIntoTran2(), sqlTransaction);

                        if (!objSeriesVocherApprovalConfiguration.B2)
                        {
                            base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)DSAccountEntryType.None);
                        }
                        else
                        {
                            base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)DSAccountEntryType.Transactions);
                        }

                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        // The account code is stored with no master lookup, and GetMasterName is
                        // not used for it here.
                        base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, voucherAccount.Code);
                        base.AddInParameter(m_objSqlCommand, "@srNo", SqlDbType.SmallInt, voucherAccount.SerialNo);
                        // AmountType 2 makes the amount negative and any other type makes it
                        // positive, whatever sign Amount had. Amount 250 with type 2 gives -250,
                        // and -250 with type 1 gives 250.
                        base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, (voucherAccount.AmountType == 2 ? Math.Abs(voucherAccount.Amount) * -1.0 : Math.Abs(voucherAccount.Amount)));
                        base.AddInParameter(m_objSqlCommand, "@creationDate", SqlDbType.DateTime, datToday);
                        base.ExecuteQuery(m_objSqlCommand);

                        // The list is rebuilt from the account's own parent chain, and the account
                        // code is then appended.
                        liItemGroups = null;

                        // The second argument 0 is the same one used for items and cost centres.
                        liItemGroups = this.GetParentGrouplist(voucherAccount.Code, 0, sqlTransaction);
                        liItemGroups.Add(voucherAccount.Code);

                        // A positive signed amount goes to column 22 plus the month, and a
                        // negative or zero one to 10 plus the month. With month 3, type 1 goes to
                        // 25 and type 2 to 13. The folio always receives the absolute value.
                        int intFolioColumn = ((voucherAccount.AmountType == 2 ? Math.Abs(voucherAccount.Amount) * -1.0 : Math.Abs(voucherAccount.Amount)) > 0 ? 22 : 10) + intFinancialMonth;

                        // The column number and the group code list are formatted into the SQL
                        // text, not passed as parameters. Both come from ints and longs built in
                        // this method.
                        m_objSqlCommand = base.CreateCommand(
                            string.Format(
                                          QueryHelperForSqlServer.UpdateAmountIntoFolio(),
                                          intFolioColumn,
                                          string.Join<long>(",", liItemGroups)
                                         ),
                            sqlTransaction);
                        // For example, Amount -250 with type 2 adds 250 to column 10 plus the
                        // month.
                        base.AddInParameter(m_objSqlCommand, "@value", SqlDbType.Float, Math.Abs(voucherAccount.Amount));
                        base.ExecuteQuery(m_objSqlCommand);

                        // Daily summary rows for accounts are matched on account code and date
                        // only, with no godown.
                        if (this.CheckAccountingEnteryExistInDailySum(voucherAccount.Code, datToday, sqlTransaction))
                        {
                            // The signed amount is built into the query text, while @amount
                            // carries Amount exactly as received.
                            m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum((voucherAccount.AmountType == 2 ? Math.Abs(voucherAccount.Amount) * -1.0 : Math.Abs(voucherAccount.Amount))), sqlTransaction);
                            base.AddInParameter(m_objSqlCommand, "@amount", SqlDbType.Float, voucherAccount.Amount);
                            base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, voucherAccount.Code);
                            base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.Date, datToday);
                            base.ExecuteQuery(m_objSqlCommand);
                        }
                        else
                        {
                            // No row exists yet, so one is inserted with godown 0 and the account
                            // master type. The signed amount goes into the query text.
                            m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum((voucherAccount.AmountType == 2 ? Math.Abs(voucherAccount.Amount) * -1.0 : Math.Abs(voucherAccount.Amount))), sqlTransaction);
                            base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, voucherAccount.Code);
                            base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, 0);
                            base.AddInParameter(m_objSqlCommand, "@masterType", SqlDbType.Int, (byte)MasterType.Account);
                            base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.Date, datToday);
                            // @amount is bound exactly as received, without the sign set by
                            // AmountType.
                            base.AddInParameter(m_objSqlCommand, "@amount", SqlDbType.Float, voucherAccount.Amount);

                            base.ExecuteQuery(m_objSqlCommand);
                        }
                    }
                }

                #endregion

                #region 3.4.2) Insert into PostDetails

                if (voucherToSync.SettlementDetails != null)
                {
                    // At most one settlement row is written, and only when SettlementDetails is
                    // present. Its query text depends on the version.
                    m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSettlementDetailsIntoPostDet(Zalviria.Data.Store.Company.Version), sqlTransaction);
                    base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                    base.AddInParameter(m_objSqlCommand, "@cashAmt", SqlDbType.Float, voucherToSync.SettlementDetails.CashAmount);
                    base.AddInParameter(m_objSqlCommand, "@cashRecdAmt", SqlDbType.Float, voucherToSync.SettlementDetails.CashRecdAmount);
                    base.AddInParameter(m_objSqlCommand, "@chequeAmt", SqlDbType.Float, voucherToSync.SettlementDetails.ChequeAmount);
                    base.AddInParameter(m_objSqlCommand, "@cCAmt1", SqlDbType.Float, voucherToSync.SettlementDetails.CC1Amount);
                    base.AddInParameter(m_objSqlCommand, "@cCAmt2", SqlDbType.Float, voucherToSync.SettlementDetails.CC2Amount);
                    base.AddInParameter(m_objSqlCommand, "@cCAmt3", SqlDbType.Float, voucherToSync.SettlementDetails.CC3Amount);
                    // Every narration is stored as an empty string when null.
                    base.AddInParameter(m_objSqlCommand, "@cashNarr", SqlDbType.VarChar, voucherToSync.SettlementDetails.CashNarr ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@chequeNarr", SqlDbType.VarChar, voucherToSync.SettlementDetails.ChequeNarr ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@cCNarr1", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC1Narr ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@cCNarr2", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC2Narr ?? string.Empty);
                    base.AddInParameter(m_objSqlCommand, "@cCNarr3", SqlDbType.VarChar, voucherToSync.SettlementDetails.CC3Narr ?? string.Empty);
                    // The account codes for cash, the three card slots and the cheque are stored
                    // as given, with no lookup.
                    base.AddInParameter(m_objSqlCommand, "@cashAccCode", SqlDbType.Int, voucherToSync.SettlementDetails.CashAccCode);
                    base.AddInParameter(m_objSqlCommand, "@cCAccCode1", SqlDbType.Int, voucherToSync.SettlementDetails.CC1AccCode);
                    base.AddInParameter(m_objSqlCommand, "@cCAccCode2", SqlDbType.Int, voucherToSync.SettlementDetails.CC2AccCode);
                    base.AddInParameter(m_objSqlCommand, "@cCAccCode3", SqlDbType.Int, voucherToSync.SettlementDetails.CC3AccCode);
                    base.AddInParameter(m_objSqlCommand, "@chequeAccCode", SqlDbType.Int, voucherToSync.SettlementDetails.ChequeAccCode);
                    base.ExecuteQuery(m_objSqlCommand);
                }

                #endregion

                #region 3.7.1) Insert cost center into Tran5

                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        // One Tran5 row is written per cost centre, and each row is followed by a
                        // folio update for the cost centre's group chain.
                        m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), sqlTransaction);
                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        base.AddInParameter(m_objSqlCommand, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@creationDate", SqlDbType.DateTime, datToday);
                        base.AddInParameter(m_objSqlCommand, "@vchNo", SqlDbType.VarChar, strVchNo);
                        base.AddInParameter(m_objSqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        // value1 keeps the cost centre's signed amount, while the folio update
                        // below adds its absolute value.
                        base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, costCentre.Amount);
                        base.AddInParameter(m_objSqlCommand, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        base.ExecuteQuery(m_objSqlCommand);

                        liItemGroups = null;
                        // The chain starts from the cost centre code, not from the account code
                        // stored in masterCode2.
                        liItemGroups = this.GetParentGrouplist(costCentre.CostCentreCode, 0, sqlTransaction);
                        liItemGroups.Add(costCentre.CostCentreCode);

                        // Cost centres choose the folio column by the sign of Amount itself, not
                        // by an amount type. Zero goes to 10 plus the month.
                        int intFolioColumn = (costCentre.Amount > 0 ? 22 : 10) + intFinancialMonth;

                        m_objSqlCommand = base.CreateCommand(
                            string.Format(
                                          QueryHelperForSqlServer.UpdateAmountIntoFolio(),
                                          intFolioColumn,
                                          string.Join<long>(",", liItemGroups)
                                         ),
                            sqlTransaction);
                        // Amount -75 with month 3 adds 75 to column 13. Amount 75 adds 75 to
                        // column 25.
                        base.AddInParameter(m_objSqlCommand, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        base.ExecuteQuery(m_objSqlCommand);
                    }
                }

                #endregion

                #region 3.4.3) Insert into Tran3

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    // References are checked and written one at a time, so an error on a later
                    // reference leaves earlier rows written only inside the transaction.
                    foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
                    {
                        // A New reference must not already exist for the account. It gets the next
                        // reference code and type 1. Any other method must name an existing
                        // reference, keeps its ReferenceCode and uses type 2.
                        if (accountReference.AdjustmentMethodType == (short)DSReferenceAdjustmentType.New)
                        {
                            // The existence check uses the current transaction, so it also sees
                            // references written earlier in this same loop.
                            if (this.IsReferenceNumberExist(m_objSqlCommand, sqlTransaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                // Unlike the other errors, this message begins with the account's
                                // name rather than the company code.
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran3(), sqlTransaction);
                            // The postfix increment binds the current code and then advances it.
                            // If GetNextReferenceCode returned 500, two New references get 500 and
                            // 501.
                            base.AddInParameter(m_objSqlCommand, "@refCode", SqlDbType.Int, intReferenceCode++);
                            base.AddInParameter(m_objSqlCommand, "@method", SqlDbType.SmallInt, (short)DSReferenceAdjustmentType.New);
                            base.AddInParameter(m_objSqlCommand, "@type", SqlDbType.SmallInt, 1);
                            base.AddInParameter(m_objSqlCommand, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, accountReference.Amount);
                        }
                        else
                        {
                            if (!this.IsReferenceNumberExist(m_objSqlCommand, sqlTransaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertSaleIntoTran3(), sqlTransaction);
                            // An adjusting reference keeps the ReferenceCode sent with it and does
                            // not consume a new code.
                            base.AddInParameter(m_objSqlCommand, "@refCode", SqlDbType.Int, accountReference.ReferenceCode);
                            base.AddInParameter(m_objSqlCommand, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType);
                            base.AddInParameter(m_objSqlCommand, "@type", SqlDbType.SmallInt, 2);
                            base.AddInParameter(m_objSqlCommand, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                            base.AddInParameter(m_objSqlCommand, "@value1", SqlDbType.Float, accountReference.Amount);
                        }

                        // Every reference is written as an on-account record. masterCode2 and
                        // refGrp are fixed at 0.
                        base.AddInParameter(m_objSqlCommand, "@recType", SqlDbType.SmallInt, (short)DSRefRecType.OnAccount);
                        base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.Int, intVchCode);
                        base.AddInParameter(m_objSqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(m_objSqlCommand, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
                        base.AddInParameter(m_objSqlCommand, "@masterCode2", SqlDbType.Int, 0);
                        base.AddInParameter(m_objSqlCommand, "@refGrp", SqlDbType.Int, 0);
                        base.AddInParameter(m_objSqlCommand, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
                        base.AddInParameter(m_objSqlCommand, "@date", SqlDbType.DateTime, datToday);
                        // Only the date part of the due date is stored, and the manufacturing date
                        // is the voucher date.
                        base.AddInParameter(m_objSqlCommand, "@dueDate", SqlDbType.DateTime, GetDatePart(accountReference.DueDate));
                        // Every reference row is written as completely adjusted with a balance of
                        // 0.
                        base.AddInParameter(m_objSqlCommand, "@status", SqlDbType.SmallInt, (int)DSRefVchStatus.CompletelyAdjusted);
                        base.AddInParameter(m_objSqlCommand, "@balance1", SqlDbType.Float, 0);
                        base.AddInParameter(m_objSqlCommand, "@itemSrNo", SqlDbType.SmallInt, 0);
                        base.AddInParameter(m_objSqlCommand, "@mfgDate", SqlDbType.DateTime, datToday);
                        // cm1 carries the godown code, which is 201 when godowns are off.
                        base.AddInParameter(m_objSqlCommand, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                        base.ExecuteQuery(m_objSqlCommand);
                    }
                }

                #endregion

                // The checklist row is written only when company switch B47 is on. Its totals sum
                // Quantity and AltQuantity over all items, whatever each item's unit type.
                if (objBSSCompanyConfiguration.B47)
                {
                    m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), sqlTransaction);
                    // objectType 2 and actionType 1 are fixed. vchCode is bound as BigInt here,
                    // although the other rows bind it as Int.
                    base.AddInParameter(m_objSqlCommand, "@objectType", SqlDbType.SmallInt, (short)2);
                    base.AddInParameter(m_objSqlCommand, "@actionType", SqlDbType.SmallInt, (short)1);
                    base.AddInParameter(m_objSqlCommand, "@vchCode", SqlDbType.BigInt, intVchCode);
                    base.AddInParameter(m_objSqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    // The creation time is the clock time at insert, not the voucher time stored
                    // in the header.
                    base.AddInParameter(m_objSqlCommand, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    // Items with quantities 3 and 2 sum to 5, whatever their unit types.
                    base.AddInParameter(m_objSqlCommand, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    base.AddInParameter(m_objSqlCommand, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    base.AddInParameter(m_objSqlCommand, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    base.AddInParameter(m_objSqlCommand, "@approvalNotes", SqlDbType.VarChar, "");
                    // A null Device is stored as an empty string.
                    base.AddInParameter(m_objSqlCommand, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    base.ExecuteQuery(m_objSqlCommand);
                }

                #region InsertVoucherIntoPeddleVoucher

                // The device record is written last and inside the transaction, so it commits only
                // together with the voucher it points to. This is the row the check at 49 finds
                // when the same voucher is sent again. sId stores intVchCode.
                m_objSqlCommand = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), sqlTransaction);
                // The created-on value is the clock time at insert.
                base.AddInParameter(m_objSqlCommand, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                base.AddInParameter(m_objSqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                // UID, MID, Type and the Username above form the key that IsPeddleVoucherExist
                // looks up on a resend.
                base.AddInParameter(m_objSqlCommand, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                base.AddInParameter(m_objSqlCommand, "@mId", SqlDbType.Int, voucherToSync.MID);
                base.AddInParameter(m_objSqlCommand, "@sId", SqlDbType.Int, intVchCode);
                base.AddInParameter(m_objSqlCommand, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                // The location text is stored as an empty string when null, and latitude and
                // longitude are stored as given.
                base.AddInParameter(m_objSqlCommand, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                base.AddInParameter(m_objSqlCommand, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                base.AddInParameter(m_objSqlCommand, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                base.ExecuteQuery(m_objSqlCommand);

                #endregion

                // Set only after every row is written. Code is the new voucher code and Number the
                // final number, including an automatic one.
                voucherToSync.Code = intVchCode;
                voucherToSync.Number = strVchNo;
                // The currency name is company configuration C1, not anything the device sent.
                voucherToSync.CurrencyName = objBSSCompanyConfiguration.C1;
                // The type name comes from GetVoucherName for the voucher type, with false as its
                // second argument.
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                #endregion

                // This must stay the last statement of the try. Any throw before it leaves the
                // flag false for EndTransaction.
                blnIsTransactionSuccessful = true;
            }
            finally
            {
                // The finally block also runs on the early return at 56 and on failed checks
                // before 145, when no transaction has begun and sqlTransaction is still null.
                base.DropCommand(m_objSqlCommand, false);
                // DropCommand above receives null whenever the try ended before the header insert,
                // since the command variable is first assigned there.
                base.EndTransaction(sqlTransaction, blnIsTransactionSuccessful, true);
            }

            // Notification runs only after the voucher has been committed.
            if (blnIsTransactionSuccessful && notificationConfiguration != null)
            {
                // A throw here reaches the caller even though the transaction has already ended.
                // The voucher it receives carries the written-back Code, Number, CurrencyName and
                // TypeName.
                this.SendSmsOrEmail<EDSPurchaseReturnVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
        }
    }
}
