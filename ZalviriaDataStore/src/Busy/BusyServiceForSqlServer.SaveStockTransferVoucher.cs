/*
 * Writes one stock transfer voucher into the company's fiscal-year database inside a single
 * transaction, then writes the new code and number back onto the input object.
 * SaveStockTransferVoucher first validates the date, series, godowns, items and units, and returns
 * early when the same voucher was already stored. It then picks a voucher number and inserts a
 * header row. For each item it writes a receipt row for the destination godown and a negated issue
 * row for the source godown, each with folio, daily-sum and parameter rows. Tax rows, an optional
 * checklist row and a link row tying the caller's identifiers to the new code come last, and the
 * finally block ends the transaction using the committed flag.
 */
namespace Zalviria.Data.Store.Busy
{
    using Zalviria.Data.SqlServer;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Enumerations;
    using Zalviria.Data.Store.Resources;
    using Zalviria.Win.Core;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Validation and the lookups that can throw all run before the transaction begins. Any
        /// exception after BeginTransaction leaves committed false, and the finally block passes
        /// that false to EndTransaction. On success the method returns nothing but updates
        /// voucherToSync with Code, Number, CurrencyName and TypeName. A null
        /// notificationConfiguration only skips the notification step at the end.
        /// </summary>
        public void SaveStockTransferVoucher(EDSStockTransferVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Stays null on the early-return and validation paths, so the finally block can
            // receive a null transaction as well as a null command.
            SqlTransaction trans = null;
            // Set to true only after every insert has run; it is the only signal the finally block
            // passes to EndTransaction about the outcome.
            bool committed = false;
            // Reassigned for every statement below; only the instance held when the method leaves
            // is passed to DropCommand.
            SqlCommand command = null;
            try
            {
                // The fiscal year comes from the voucher date and is used twice: here to name the
                // database whose existence is checked, and further down to switch the connection
                // to that same database. Both failures give the same message, so the text does not
                // show whether the database is missing or the date falls outside the year.
                short num = this.GetFiscalYear(voucherToSync.Date);
                if (!this.IsDatabaseExists(this.GetDatabase(new short?(num))))
                {
                    throw new Exception($"{Company.Code}: Financial year \"{voucherToSync.Date}\" is not valid.");
                }
                // The end date is derived from the start date, not from the year number.
                // ValidateFinancialYear then checks the voucher date against that start and end
                // pair.
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(num);
                DateTime financialYearEndDate = this.GetFinancialYearEndDate(financialYearStartDate);
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, financialYearEndDate, voucherToSync.Date))
                {
                    throw new Exception($"{Company.Code}: Financial year \"{voucherToSync.Date}\" is not valid.");
                }
                // Read before the connection is switched to the fiscal-year database below. Its
                // flags B10 and B2 later decide the header's approval status and the recType of
                // every item and tax row.
                BusyConfiguration seriesVoucherApprovalConfiguration = this.GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
                // Computed from the year start date and the voucher date, then added to fixed
                // bases for the second argument of every AddSaleIntoFolio1 call. With
                // financialMonth 3 the destination calls receive 25, 49 and 73, and the source
                // calls receive 13, 37 and 61.
                int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);
                // Every call after this point runs under the connection string set here, including
                // the duplicate check and the transaction. UpgradeDatabase is therefore called
                // with the fiscal-year database already set.
                this.SetConnectionString(this.GetDatabase(new short?(num)));
                this.UpgradeDatabase();
                // A voucher sent again with the same Type, UID, MID and Username as a stored link
                // row is not inserted twice. The call counts as done only when the linked code is
                // also found as a voucher. The caller then gets that existing code in
                // voucherToSync.Code, Number stays as passed in, and no transaction has been
                // started. If the link row exists but the voucher does not, execution falls
                // through and a fresh voucher with a new code is created.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    long peddleVoucherID = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (this.IsVoucherExist(voucherToSync.Type, peddleVoucherID))
                    {
                        voucherToSync.Code = peddleVoucherID;
                        return;
                    }
                }
                // Company configuration group 5 is read once and reused throughout. B78 gates the
                // godown checks and the godown used for the stock check, B136 the approval status,
                // B117 the signature image, B47 the checklist row, and C1 supplies the currency
                // name returned to the caller.
                BusyConfiguration companyConfiguration = this.GetCompanyConfiguration((byte)5);
                // The series is checked as master type 21 and both godowns as master type 11. When
                // B78 is false the godown lookups are skipped and the godown codes go straight
                // into the inserts.
                if (!this.IsMasterExist(21, voucherToSync.SeriesCode))
                {
                    throw new Exception($"{Company.Code}: Series master \"{voucherToSync.SeriesCode}\" does not exists.");
                }
                if (companyConfiguration.B78 && !this.IsMasterExist(11, voucherToSync.FromGodownCode))
                {
                    throw new Exception($"{Company.Code}: Godown master \"{voucherToSync.FromGodownCode}\" does not exists.");
                }
                if (companyConfiguration.B78 && !this.IsMasterExist(11, voucherToSync.ToGodownCode))
                {
                    throw new Exception($"{Company.Code}: Godown master \"{voucherToSync.ToGodownCode}\" does not exists.");
                }
                // A null or empty item list is rejected before the per-item checks. Because of
                // this, the Sum calls for the checklist row below never run over a null list.
                if ((voucherToSync.Items == null) || (voucherToSync.Items.Count <= 0))
                {
                    throw new Exception($"{Company.Code}: There are no items in voucher.");
                }
                // Each item code must exist as master type 6 and its Unit as master type 8. The
                // first missing one stops the whole voucher before anything is written.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    if (!this.IsMasterExist(6, item.Code))
                    {
                        throw new Exception($"{Company.Code}: Item master \"{item.Code}\" does not exists.");
                    }
                    if (!this.IsMasterExist(8, item.Unit))
                    {
                        throw new Exception($"{Company.Code}: Unit master \"{item.Unit}\" does not exists.");
                    }
                }
                // Series configuration group 1 supplies C23, which is passed along with the
                // signature image. Group 6 supplies the numbering mode I1 and the value I2 given
                // to the auto-number lookup.
                BusyConfiguration seriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)1);
                BusyConfiguration configuration3 = this.GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)6);
                // Fetched before the transaction starts. nextVoucherCode keys every row written
                // below and becomes voucherToSync.Code on success.
                long nextVoucherCode = this.GetNextVoucherCode();
                long nextReferenceCode = this.GetNextReferenceCode();
                // autoNumberSerial stays 0 and voucherNumber stays empty unless the switch below
                // sets them; the header is inserted with these values either way.
                int autoNumberSerial = 0;
                string voucherNumber = string.Empty;
                // I1 chooses the numbering mode. Mode 1 draws the next auto number for this series
                // and date using I2 and formats it with the fiscal year; mode 2 takes the number
                // supplied on the voucher. Any other value matches no case, so the voucher is
                // saved with an empty number and auto number 0.
                switch (configuration3.I1)
                {
                    case 1:
                        autoNumberSerial = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, configuration3.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(configuration3, autoNumberSerial, num);
                        break;

                    // A manual number must not already be used for the same series and voucher
                    // type. The check runs before the transaction, so a clash writes nothing.
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception($"{Company.Code}: Voucher number \"{voucherNumber}\" already exists.");
                        }
                        break;
                }
                // May return null. The stock check below treats null as no check, and turns on
                // only when I6 equals 3.
                EDSVoucherConfiguration warningAlarmConfiguration = this.GetWarningAlarmConfiguration();
                // The voucher date is split into a time part and a date part. The date part
                // becomes the creation, stock-updation and daily-sum date; minDate is used only as
                // the narration row's date.
                DateTime timePart = this.GetTimePart(voucherToSync.Date);
                DateTime datePart = this.GetDatePart(voucherToSync.Date);
                DateTime minDate = this.GetMinDate();
                // From here on every command is created with trans, so all rows for this voucher
                // belong to one transaction whose outcome the finally block decides from
                // committed.
                trans = base.BeginTransaction();
                // One header row per voucher: masterCode1 is the source godown and masterCode2 the
                // destination. Each item row below sets masterCode2 to its own godown and cm1 to
                // the opposite one.
                command = base.CreateCommand(QueryHelperForSqlServer.InsertStockTransferIntoTran1(), trans);
                base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                base.AddInParameter(command, "@autoVchNo", SqlDbType.Int, autoNumberSerial);
                base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                base.AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherToSync.FromGodownCode);
                base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.ToGodownCode);
                // The same Amount is written as both the voucher amount and the original voucher
                // amount.
                base.AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                base.AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                base.AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
                // Approval status is 2 only when company flag B136 and series flag B10 are both
                // true; otherwise it is 0.
                base.AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, ((companyConfiguration.B136 && seriesVoucherApprovalConfiguration.B10) ? 2 : 0));
                base.AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                base.AddInParameter(command, "@creationTime", SqlDbType.DateTime, timePart);
                base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                base.AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, datePart);
                base.ExecuteQuery(command);
                // The narration row is skipped for null or empty narration and is keyed by the
                // same nextVoucherCode as the header.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), trans);
                    base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    base.AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    base.AddInParameter(command, "@date", SqlDbType.DateTime, minDate);
                    base.ExecuteQuery(command);
                }
                // The signature image is written only when the text is not blank and company flag
                // B117 is set. It is passed the series value C23 and the chosen voucher number.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
                {
                    this.SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }
                // Each item produces two mirrored sets of rows: first the receipt into
                // ToGodownCode, then the issue from FromGodownCode with quantities and amounts
                // negated. Both sets share nextVoucherCode, voucherNumber and the same
                // parent-group list.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    // The negative-stock check runs per item inside the transaction. If a later
                    // item fails after earlier items were written, committed stays false for all
                    // of them. Stock is read as of DateTime.Now, not the voucher date.
                    if ((warningAlarmConfiguration != null) && (warningAlarmConfiguration.I6 == 3))
                    {
                        double itemClosingStock = 0.0;
                        // With B78 off, godown 0 is passed, so stock is read without naming the
                        // source godown.
                        if (companyConfiguration.B78)
                            itemClosingStock = this.GetItemClosingStock(command, trans, voucherToSync.FromGodownCode, item.Code, DateTime.Now, item.UnitType);
                        else
                            itemClosingStock = this.GetItemClosingStock(command, trans, 0, item.Code, DateTime.Now, item.UnitType);

                        // The comparison follows the item's UnitType: Main compares against
                        // Quantity, and every other type, Packaging included, compares against
                        // AltQuantity. A Main item with closing stock 4 and Quantity 5 throws,
                        // while closing stock 5 passes, since only a strictly smaller stock fails.
                        if (item.UnitType == DSUnitType.Main)
                        {
                            if ((itemClosingStock < 0) || (itemClosingStock < item.Quantity))
                            {
                                throw new Exception($"{Company.Code}: Stock of item \"{this.GetMasterName(6, item.Code)}\" is going negative.");
                            }
                        }
                        else if ((itemClosingStock < 0) || (itemClosingStock < item.AltQuantity))
                        {
                            throw new Exception($"{Company.Code}: Stock of item \"{this.GetMasterName(6, item.Code)}\" is going negative.");
                        }
                    }
                    // The item's parent groups, with the item's own code appended, form the list
                    // given to every folio call for this item on both sides.
                    List<long> list = null;
                    list = this.GetParentGrouplist(item.Code, 0, trans);
                    list.Add(item.Code);
                    // The destination side uses bases 22, 0x2e (46) and 70: the first two receive
                    // Quantity and the third receives Amount. The source side further down uses
                    // bases 10, 0x22 (34) and 0x3a (58) with the same values.
                    this.AddSaleIntoFolio1(trans, 22 + financialMonth, item.Quantity, list);
                    this.AddSaleIntoFolio1(trans, 0x2e + financialMonth, item.Quantity, list);
                    this.AddSaleIntoFolio1(trans, 70 + financialMonth, item.Amount, list);
                    // Daily-sum row for the destination godown on the voucher's date. An existing
                    // row is updated by the item's quantity; otherwise a new row is inserted whose
                    // d1 and d2 carry a running balance.
                    if (this.CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.ToGodownCode, datePart, trans))
                    {
                        // The query builder also receives the quantity: positive here, negated on
                        // the source side.
                        command = base.CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(item.Quantity), trans);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.ToGodownCode);
                        base.AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        base.AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
                        base.AddInParameter(command, "@d1", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@d2", SqlDbType.Float, item.Quantity);
                        base.ExecuteQuery(command);
                    }
                    else
                    {
                        // The running balance starts from the destination's closing stock as of
                        // the day before the voucher date. With 40 in stock and Quantity 5, d1 and
                        // d2 become 45. Stock is read in the item's UnitType, but the amount added
                        // is always Quantity.
                        double num6 = this.GetItemClosingStock(command, trans, voucherToSync.ToGodownCode, item.Code, datePart.AddDays(-1.0), item.UnitType);
                        double num7 = num6 + item.Quantity;
                        command = base.CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(item.Quantity), trans);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.ToGodownCode);
                        // masterType 6 matches the master type the item codes were validated
                        // against.
                        base.AddInParameter(command, "@masterType", SqlDbType.Int, 6);
                        base.AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        base.AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
                        base.AddInParameter(command, "@d1", SqlDbType.Float, num7);
                        base.AddInParameter(command, "@d2", SqlDbType.Float, num7);
                        base.ExecuteQuery(command);
                    }
                    // Destination item row. recType is 9 when series flag B2 is false and 2 when
                    // it is true; the source row and its tax rows follow the same flag.
                    command = base.CreateCommand(QueryHelperForSqlServer.InsertStockTransferIntoTran2(), trans);
                    if (!seriesVoucherApprovalConfiguration.B2)
                    {
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)9);
                    }
                    else
                    {
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)2);
                    }
                    base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    base.AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                    base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.ToGodownCode);
                    // The destination row uses the item's own SerialNo; the matching source row
                    // adds 0x3e8 (1000), so serial 3 becomes 1003 there.
                    base.AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    base.AddInParameter(command, "@value1", SqlDbType.Float, item.Quantity);
                    base.AddInParameter(command, "@value2", SqlDbType.Float, item.AltQuantity);
                    base.AddInParameter(command, "@value3", SqlDbType.Float, item.Amount);
                    // The unit type decides which quantity, price and unit go into d1, d2, d4, d6,
                    // d8 and cm3, while value1 to value3 always hold Quantity, AltQuantity and
                    // Amount. A non-null Discount replaces the price in d2 and d6 and fills d9,
                    // d10, cm7 and c1; without one those hold 0 or an empty string.
                    switch (item.UnitType)
                    {
                        case DSUnitType.Main:
                            base.AddInParameter(command, "@d1", SqlDbType.Float, item.Quantity);
                            // d2 and d6 take the discounted price when Discount is set, while d4
                            // always keeps the undiscounted Price.
                            base.AddInParameter(command, "@d2", SqlDbType.Float, (item.Discount == null) ? item.Price : item.Discount.Price);
                            base.AddInParameter(command, "@d3", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d4", SqlDbType.Float, item.Price);
                            base.AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (item.Discount == null) ? item.Price : item.Discount.Price);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, 0.0);
                            // Main lines always store factor 1 in d8.
                            base.AddInParameter(command, "@d8", SqlDbType.Float, 1);
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.Discount);
                            base.AddInParameter(command, "@d10", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.DiffPrice);
                            base.AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm3", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm7", SqlDbType.Int, (item.Discount == null) ? 0L : item.Discount.Code);
                            base.AddInParameter(command, "@c1", SqlDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value);
                            break;

                        case DSUnitType.Alt:
                            base.AddInParameter(command, "@d1", SqlDbType.Float, item.AltQuantity);
                            base.AddInParameter(command, "@d2", SqlDbType.Float, (item.Discount == null) ? item.AltPrice : item.Discount.AltPrice);
                            base.AddInParameter(command, "@d3", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d4", SqlDbType.Float, item.AltPrice);
                            base.AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (item.Discount == null) ? item.AltPrice : item.Discount.AltPrice);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, 0.0);
                            // d8 is the reciprocal of the conversion factor, so a factor of 4
                            // gives 0.25. A zero factor falls back to 1, since 1.0 / 0.0 would
                            // give infinity.
                            base.AddInParameter(command, "@d8", SqlDbType.Float, (item.ConversionFactor == 0.0) ? 1.0 : (1.0 / item.ConversionFactor));
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.Discount);
                            base.AddInParameter(command, "@d10", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.DiffPrice);
                            base.AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm3", SqlDbType.Int, item.AltUnit);
                            base.AddInParameter(command, "@cm7", SqlDbType.Int, (item.Discount == null) ? 0L : item.Discount.Code);
                            base.AddInParameter(command, "@c1", SqlDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value);
                            break;

                        case DSUnitType.Packaging:
                            base.AddInParameter(command, "@d1", SqlDbType.Float, item.PkgQuantity);
                            base.AddInParameter(command, "@d2", SqlDbType.Float, (item.Discount == null) ? item.PkgPrice : item.Discount.Price);
                            base.AddInParameter(command, "@d3", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d4", SqlDbType.Float, item.PkgPrice);
                            base.AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (item.Discount == null) ? item.PkgPrice : item.Discount.Price);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, 0.0);
                            // Packaging lines store the packaging factor itself, not its
                            // reciprocal, also falling back to 1 for zero; a factor of 6 stays 6.
                            base.AddInParameter(command, "@d8", SqlDbType.Float, (item.PkgConversionFactor == 0.0) ? 1.0 : item.PkgConversionFactor);
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.Discount);
                            base.AddInParameter(command, "@d10", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.DiffPrice);
                            base.AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm3", SqlDbType.Int, item.PkgUnit);
                            base.AddInParameter(command, "@cm7", SqlDbType.Int, (item.Discount == null) ? 0L : item.Discount.Code);
                            base.AddInParameter(command, "@c1", SqlDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value);
                            break;
                    }
                    // These fields are the same for every unit type; here cm1 holds the source
                    // godown, the opposite of masterCode2.
                    base.AddInParameter(command, "@d11", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@d12", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@d14", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@d18", SqlDbType.Float, item.MRPPrice);
                    base.AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.FromGodownCode);
                    base.AddInParameter(command, "@cm4", SqlDbType.Int, 0);
                    base.AddInParameter(command, "@cfMode", SqlDbType.SmallInt, (short)1);
                    base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                    base.ExecuteQuery(command);
                    // One parameter-detail row per item parameter, tied to this item's SerialNo,
                    // with the destination godown as mcCode; partyCode is the source godown on
                    // both sides. Parameters is iterated directly, so it must be a non-null
                    // collection.
                    foreach (EDSItemParameter parameter in item.Parameters)
                    {
                        command = base.CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), trans);
                        base.AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        base.AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.ToGodownCode);
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)2);
                        base.AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                        base.AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        base.AddInParameter(command, "@serialNo", SqlDbType.SmallInt, parameter.SerialNo);
                        base.AddInParameter(command, "@p1Value", SqlDbType.VarChar, parameter.P1Value ?? string.Empty);
                        base.AddInParameter(command, "@p2Value", SqlDbType.VarChar, parameter.P2Value ?? string.Empty);
                        base.AddInParameter(command, "@p3Value", SqlDbType.VarChar, parameter.P3Value ?? string.Empty);
                        base.AddInParameter(command, "@p1Alias", SqlDbType.VarChar, parameter.P1Alias ?? string.Empty);
                        base.AddInParameter(command, "@p2Alias", SqlDbType.VarChar, parameter.P2Alias ?? string.Empty);
                        base.AddInParameter(command, "@p3Alias", SqlDbType.VarChar, parameter.P3Alias ?? string.Empty);
                        base.AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.FromGodownCode);
                        base.AddInParameter(command, "@quantity", SqlDbType.Float, parameter.Quantity);
                        base.AddInParameter(command, "@altQuantity", SqlDbType.Float, parameter.AltQuantity);
                        base.AddInParameter(command, "@price", SqlDbType.Float, parameter.Price);
                        base.AddInParameter(command, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, parameter.Amount);
                        // For Company.Version "16", "17" or "18" the row also carries d7 to d9.
                        // These come from the item's amount and discount when a discount exists,
                        // and from the parameter otherwise. Any other version adds only d6. The
                        // same version string also selects the SQL text from
                        // InsertIntoItemParamDet.
                        if ((((Company.Version == "16") || (Company.Version == "17")) || (Company.Version == "18")))
                        {
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (parameter.ConversionFactor == 0.0) ? 1.0 : parameter.ConversionFactor);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, (item.Discount == null) ? parameter.Amount : item.Amount);
                            base.AddInParameter(command, "@d8", SqlDbType.Float, (item.Discount == null) ? parameter.Price : item.Discount.Price);
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? parameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                        {
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (parameter.ConversionFactor == 0.0) ? 1.0 : parameter.ConversionFactor);
                        }
                        base.ExecuteQuery(command);
                    }
                    // Source-side folio updates, with the same quantity and amount as the
                    // destination side but bases 10, 34 and 58.
                    this.AddSaleIntoFolio1(trans, 10 + financialMonth, item.Quantity, list);
                    this.AddSaleIntoFolio1(trans, 0x22 + financialMonth, item.Quantity, list);
                    this.AddSaleIntoFolio1(trans, 0x3a + financialMonth, item.Amount, list);
                    // Daily-sum row for the source godown. An existing row is updated with the
                    // negated quantity, so its d1 and d2 move down by Quantity.
                    if (this.CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.FromGodownCode, datePart, trans))
                    {
                        command = base.CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(item.Quantity * -1.0), trans);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.FromGodownCode);
                        base.AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        base.AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
                        base.AddInParameter(command, "@d1", SqlDbType.Float, (double)(-1.0 * item.Quantity));
                        base.AddInParameter(command, "@d2", SqlDbType.Float, (double)(-1.0 * item.Quantity));
                        base.ExecuteQuery(command);
                    }
                    else
                    {
                        // Unlike the destination side, closing stock here is read as of the
                        // voucher date itself, then reduced by Quantity; 40 in stock and Quantity
                        // 5 give 35.
                        double num8 = this.GetItemClosingStock(command, trans, voucherToSync.FromGodownCode, item.Code, datePart, item.UnitType);
                        double num9 = num8 + (-1.0 * item.Quantity);
                        command = base.CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(item.Quantity * -1.0), trans);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                        base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.FromGodownCode);
                        base.AddInParameter(command, "@masterType", SqlDbType.Int, 6);
                        base.AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        base.AddInParameter(command, "@quantity1", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@quantity2", SqlDbType.Float, item.Quantity);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, item.Amount);
                        base.AddInParameter(command, "@d1", SqlDbType.Float, num9);
                        base.AddInParameter(command, "@d2", SqlDbType.Float, num9);
                        base.ExecuteQuery(command);
                    }
                    // Source item row: the destination row mirrored, with masterCode2 set to the
                    // source godown and cm1 to the destination godown.
                    command = base.CreateCommand(QueryHelperForSqlServer.InsertStockTransferIntoTran2(), trans);
                    if (!seriesVoucherApprovalConfiguration.B2)
                    {
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)9);
                    }
                    else
                    {
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)2);
                    }
                    base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    base.AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                    base.AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.FromGodownCode);
                    // Adding 1000 keeps this serial apart from the destination row of the same
                    // item; the sum must still fit the SmallInt parameter.
                    base.AddInParameter(command, "@srNo", SqlDbType.SmallInt, 0x3e8 + item.SerialNo);
                    // value1 to value3 and d1 are negated so this row records the issue; prices,
                    // d5 and the discount fields keep their positive values.
                    base.AddInParameter(command, "@value1", SqlDbType.Float, (double)(-1.0 * item.Quantity));
                    base.AddInParameter(command, "@value2", SqlDbType.Float, (double)(-1.0 * item.AltQuantity));
                    base.AddInParameter(command, "@value3", SqlDbType.Float, (double)(-1.0 * item.Amount));
                    switch (item.UnitType)
                    {
                        case DSUnitType.Main:
                            base.AddInParameter(command, "@d1", SqlDbType.Float, (double)(-1.0 * item.Quantity));
                            base.AddInParameter(command, "@d2", SqlDbType.Float, (item.Discount == null) ? item.Price : item.Discount.Price);
                            base.AddInParameter(command, "@d3", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d4", SqlDbType.Float, item.Price);
                            base.AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (item.Discount == null) ? item.Price : item.Discount.Price);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d8", SqlDbType.Float, 1);
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.Discount);
                            base.AddInParameter(command, "@d10", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.DiffPrice);
                            base.AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm3", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm7", SqlDbType.Int, (item.Discount == null) ? 0L : item.Discount.Code);
                            base.AddInParameter(command, "@c1", SqlDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value);
                            break;

                        case DSUnitType.Alt:
                            base.AddInParameter(command, "@d1", SqlDbType.Float, (double)(-1.0 * item.AltQuantity));
                            base.AddInParameter(command, "@d2", SqlDbType.Float, (item.Discount == null) ? item.AltPrice : item.Discount.AltPrice);
                            base.AddInParameter(command, "@d3", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d4", SqlDbType.Float, item.AltPrice);
                            base.AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (item.Discount == null) ? item.AltPrice : item.Discount.AltPrice);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d8", SqlDbType.Float, (item.ConversionFactor == 0.0) ? 1.0 : (1.0 / item.ConversionFactor));
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.Discount);
                            base.AddInParameter(command, "@d10", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.DiffPrice);
                            base.AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm3", SqlDbType.Int, item.AltUnit);
                            base.AddInParameter(command, "@cm7", SqlDbType.Int, (item.Discount == null) ? 0L : item.Discount.Code);
                            base.AddInParameter(command, "@c1", SqlDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value);
                            break;

                        case DSUnitType.Packaging:
                            base.AddInParameter(command, "@d1", SqlDbType.Float, (double)(-1.0 * item.PkgQuantity));
                            base.AddInParameter(command, "@d2", SqlDbType.Float, (item.Discount == null) ? item.PkgPrice : item.Discount.Price);
                            base.AddInParameter(command, "@d3", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d4", SqlDbType.Float, item.PkgPrice);
                            base.AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (item.Discount == null) ? item.PkgPrice : item.Discount.Price);
                            base.AddInParameter(command, "@d7", SqlDbType.Float, 0.0);
                            base.AddInParameter(command, "@d8", SqlDbType.Float, (item.PkgConversionFactor == 0.0) ? 1.0 : item.PkgConversionFactor);
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.Discount);
                            base.AddInParameter(command, "@d10", SqlDbType.Float, (item.Discount == null) ? 0.0 : item.Discount.DiffPrice);
                            base.AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            base.AddInParameter(command, "@cm3", SqlDbType.Int, item.PkgUnit);
                            base.AddInParameter(command, "@cm7", SqlDbType.Int, (item.Discount == null) ? 0L : item.Discount.Code);
                            base.AddInParameter(command, "@c1", SqlDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value);
                            break;
                    }
                    base.AddInParameter(command, "@d11", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@d12", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@d14", SqlDbType.Float, 0);
                    base.AddInParameter(command, "@d18", SqlDbType.Float, item.MRPPrice);
                    // cm1 now holds the destination godown, the reverse of the destination row.
                    base.AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.ToGodownCode);
                    base.AddInParameter(command, "@cm4", SqlDbType.Int, 0);
                    base.AddInParameter(command, "@cfMode", SqlDbType.SmallInt, (short)1);
                    base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                    base.ExecuteQuery(command);
                    // Parameter rows for the source side. mcCode is the source godown,
                    // itemSerialNo carries the same 1000 offset as the item row, and quantity,
                    // altQuantity and amount are negated while prices stay positive.
                    foreach (EDSItemParameter parameter in item.Parameters)
                    {
                        command = base.CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), trans);
                        base.AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        base.AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.FromGodownCode);
                        base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)2);
                        base.AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, 0x3e8 + item.SerialNo);
                        base.AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        base.AddInParameter(command, "@serialNo", SqlDbType.SmallInt, parameter.SerialNo);
                        base.AddInParameter(command, "@p1Value", SqlDbType.VarChar, parameter.P1Value ?? string.Empty);
                        base.AddInParameter(command, "@p2Value", SqlDbType.VarChar, parameter.P2Value ?? string.Empty);
                        base.AddInParameter(command, "@p3Value", SqlDbType.VarChar, parameter.P3Value ?? string.Empty);
                        base.AddInParameter(command, "@p1Alias", SqlDbType.VarChar, parameter.P1Alias ?? string.Empty);
                        base.AddInParameter(command, "@p2Alias", SqlDbType.VarChar, parameter.P2Alias ?? string.Empty);
                        base.AddInParameter(command, "@p3Alias", SqlDbType.VarChar, parameter.P3Alias ?? string.Empty);
                        base.AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.FromGodownCode);
                        base.AddInParameter(command, "@quantity", SqlDbType.Float, (double)(-1.0 * parameter.Quantity));
                        base.AddInParameter(command, "@altQuantity", SqlDbType.Float, (double)(-1.0 * parameter.AltQuantity));
                        base.AddInParameter(command, "@price", SqlDbType.Float, parameter.Price);
                        base.AddInParameter(command, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                        base.AddInParameter(command, "@amount", SqlDbType.Float, (double)(-1.0 * parameter.Amount));
                        if ((((Company.Version == "16") || (Company.Version == "17")) || (Company.Version == "18")))
                        {
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (parameter.ConversionFactor == 0.0) ? 1.0 : parameter.ConversionFactor);
                            // d7 is negated as well, mirroring the value written for the
                            // destination side.
                            base.AddInParameter(command, "@d7", SqlDbType.Float, (item.Discount == null) ? (parameter.Amount * -1) : (item.Amount * -1));
                            base.AddInParameter(command, "@d8", SqlDbType.Float, (item.Discount == null) ? parameter.Price : item.Discount.Price);
                            base.AddInParameter(command, "@d9", SqlDbType.Float, (item.Discount == null) ? parameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                        {
                            base.AddInParameter(command, "@d6", SqlDbType.Float, (parameter.ConversionFactor == 0.0) ? 1.0 : parameter.ConversionFactor);
                        }
                        base.ExecuteQuery(command);
                    }
                }
                // Tax rows are written once per voucher, after all items; a null or empty list
                // writes none. recType is 10 when series flag B2 is false and 3 when it is true.
                if ((voucherToSync.VoucherTaxes != null) && (voucherToSync.VoucherTaxes.Count > 0))
                {
                    foreach (EDSVoucherTax tax in voucherToSync.VoucherTaxes)
                    {
                        command = base.CreateCommand(QueryHelperForSqlServer.InsertSaleReturnBillSundryIntoTran2(), trans);
                        if (!seriesVoucherApprovalConfiguration.B2)
                        {
                            base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)10);
                        }
                        else
                        {
                            base.AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)3);
                        }
                        base.AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        base.AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        base.AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        base.AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        base.AddInParameter(command, "@masterCode1", SqlDbType.Int, tax.Code);
                        base.AddInParameter(command, "@srNo", SqlDbType.SmallInt, tax.SerialNo);
                        // value1 is the tax rate, or 0 when no rate is given. value2 is the
                        // voucher's SaleAmount only when a rate exists, otherwise 0. value3 always
                        // carries the tax amount.
                        base.AddInParameter(command, "@value1", SqlDbType.Float, tax.Rate.HasValue ? tax.Rate.GetValueOrDefault() : 0.0);
                        base.AddInParameter(command, "@value2", SqlDbType.Float, (!tax.Rate.HasValue ? 0 : voucherToSync.SaleAmount));
                        base.AddInParameter(command, "@value3", SqlDbType.Float, tax.Amount);
                        base.AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                        base.ExecuteQuery(command);
                    }
                }
                // With company flag B47 set, a checklist row records the voucher with totals over
                // all items; items with Quantity 2 and 3 give mainQty 5. It is stamped with the
                // current clock time, not the voucher date.
                if (companyConfiguration.B47)
                {
                    command = base.CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), trans);
                    base.AddInParameter(command, "@objectType", SqlDbType.SmallInt, 2);
                    base.AddInParameter(command, "@actionType", SqlDbType.SmallInt, 1);
                    base.AddInParameter(command, "@vchCode", SqlDbType.BigInt, nextVoucherCode);
                    base.AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    base.AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    base.AddInParameter(command, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    base.AddInParameter(command, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    base.AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    base.AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    base.AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    base.ExecuteQuery(command);
                }
                // The link row stores Username, UID, MID and Type with the new voucher code as
                // sId. These are the same values the duplicate check at the top passes to
                // IsPeddleVoucherExist and GetPeddleVoucherID.
                command = base.CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), trans);
                base.AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                base.AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                base.AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                base.AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                base.AddInParameter(command, "@sId", SqlDbType.Int, nextVoucherCode);
                base.AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                base.AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                base.AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                base.AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                base.ExecuteQuery(command);
                // Reached only after every insert succeeded; Number receives the number chosen
                // above, replacing whatever the caller sent.
                voucherToSync.Code = nextVoucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // committed is set before the notification, so an exception from SendSmsOrEmail
                // still reaches the finally block with committed true.
                committed = true;
                // The notification receives 0 as its second argument and the updated voucher
                // object, so it sees the assigned code, number, currency name and type name.
                if (notificationConfiguration != null)
                {
                    this.SendSmsOrEmail<EDSStockTransferVoucher>(notificationConfiguration, 0L, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // DropCommand gets the command last assigned. EndTransaction receives committed,
                // which is false on the early return and on every exception thrown before
                // committed is set.
                base.DropCommand(command, false);
                base.EndTransaction(trans, committed, true);
            }
        }
    }
}
