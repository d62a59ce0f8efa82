/*
 * Imports one sale voucher into the database for its date's financial year, and writes every row
 * for the voucher inside one OleDb transaction. Before any write, it selects and upgrades that
 * year's database, returns early if a tracking record and the voucher it points to both already
 * exist, and checks every referenced master. The voucher code, the reference code and the voucher
 * number are obtained before the transaction begins. Each row written afterwards carries that
 * code, and the folio and daily-summary totals are adjusted next to the rows they summarise. A
 * tracking row is inserted last, then the transaction is committed, the voucher object receives
 * its assigned values, and SendSmsOrEmail runs if a configuration was passed.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Imports one field-staff sale invoice in a single transaction. On success the passed
        /// voucher is updated in place with the assigned code, number, currency name and type name.
        /// The transaction is committed after the last write, before the notification; an
        /// exception before that reaches the finally block, which ends it without committing.
        /// </summary>
        public void SaveSaleVoucher(EDSSaleVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Starts as null so that the finally block gets null when a failure happens before the
            // transaction is opened, for example during validation or in the early-return path.
            OleDbTransaction trans = null;
            // Stays false: the commit is made in the try block, so every return or exception
            // reaches EndTransaction with false.
            bool isCommit = false;
            // Holds the most recent command and is reused by every write, so the finally block
            // only ever receives the last one created.
            OleDbCommand command = null;

            try
            {                
                // The year, its start date and its end date are read from the currently connected
                // database, before the connection is switched to that year's database below.
                var financialYear = GetFinancialYear();
                var financialYearStartDate = GetFinancialYearStartDate(financialYear);
                var financialYearEndDate = GetFinancialYearEndDate(financialYearStartDate);

                // Rejects a voucher whose date does not fit the financial year derived from the
                // start date, and this happens before any database change. The message shows the
                // voucher date, not the year.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // The month position within the financial year is the base offset for every folio
                // column chosen later (item, account and cost-centre totals). A wrong value here
                // would post all totals into the wrong period.
                var busyMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // From this point every read and write goes to the database of that financial
                // year. Calls made before it, such as GetFinancialYear, use the earlier
                // connection.
                SetConnectionString(GetDatabase(financialYear));

                // Runs before the first lookup against the year database, so that the lookups and
                // inserts below can rely on whatever UpgradeDatabase puts in place.
                UpgradeDatabase();

                //Get voucher id 

                long voucherId;

                // Guards against importing the same voucher twice. The tracking record is matched
                // on type, UID, MID and Username. If that record exists but the voucher it names
                // does not, the import continues and a second tracking row is added at the end.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherId = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // Only a voucher that is still present counts as already imported. A tracking
                    // row that points to a missing voucher does not stop a fresh import.
                    if (IsVoucherExist(voucherToSync.Type, voucherId))
                    {
                        // On this path only Code is filled in. Number, CurrencyName and TypeName
                        // stay as the caller sent them.
                        voucherToSync.Code = voucherId;

                        // The return comes before BeginTransaction, so trans and command are still
                        // null when the finally block runs.
                        return;
                    }
                }

                //Get configuaration

                var companyConfiguration = GetCompanyConfiguration(5);

                //Validation

                if (!IsMasterExist(21, voucherToSync.SeriesCode))
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                // All master checks run before the transaction opens, so a missing series, party,
                // sale type, godown, item or unit writes nothing.
                if (!IsMasterExist(2, voucherToSync.PartyCode))
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                // The sale type is checked only when B9 is set. When B9 is off, the code is later
                // forced to 0, whatever value was sent.
                if (companyConfiguration.B9 && !IsMasterExist(13, voucherToSync.SaleTypeCode))
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));

                // The godown is checked only when B78 is set. When B78 is off, the code is later
                // replaced by 201.
                if (companyConfiguration.B78 && !IsMasterExist(11, voucherToSync.GodownCode))
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));

                // A null or empty item list is rejected here. The loops below, and the checklist
                // totals, assume at least one item is present.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));

                EDSItem item;
                // Every item's code and unit are checked before the first insert. Alternate units
                // are not checked here.
                foreach (var voucherToSyncItem in voucherToSync.Items)
                {
                    item = voucherToSyncItem;
                    if (!IsMasterExist(6, item.Code))
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));

                    if (!IsMasterExist(8, item.Unit))
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }

                //Logic

                if (!companyConfiguration.B9)
                    voucherToSync.SaleTypeCode = 0;

                // This overrides the incoming godown, so the header, the stock summary, the item
                // rows, the parameter rows and the reference rows all carry 201 when B78 is off.
                if (!companyConfiguration.B78)
                    voucherToSync.GodownCode = 201;

                // Two settings records of the same series are read. seriesConfiguration provides
                // C23 for the signature image, and numberConfiguration decides how the voucher
                // number is produced.
                var seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                var numberConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are taken before the transaction begins. The voucher code ties
                // together every row written below, and the reference code is advanced once for
                // each new reference created.
                var voucherCode = GetNextVoucherCode();
                var referenceCode = GetNextReferenceCode();

                // These defaults are kept when I1 is neither 1 nor 2: the voucher is then saved
                // with an empty number and an automatic number of 0.
                int autoVoucherNumber = 0;
                string voucherNumber = string.Empty;

                // I1 selects automatic numbering (1), where the number is generated, or manual
                // numbering (2), where the number sent with the voucher is used.
                switch (numberConfiguration.I1)
                {
                    case 1:
                        // The next automatic number depends on the series, the voucher date and
                        // I2. GetVoucherNumber then formats it with the series settings into the
                        // text number stored on every row.
                        autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, numberConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(numberConfiguration, autoVoucherNumber);
                        break;
                    case 2:
                        // In manual mode the incoming number is used exactly as sent. It must not
                        // already exist for the same series and voucher type, or the import stops
                        // before any write.
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        break;
                }

                // The voucher's date-time is split into a time for the header's creation time and
                // a date used as the posting date in all the tables. dummyDate goes only into the
                // narration row.
                var time = GetTimePart(voucherToSync.Date);
                var date = GetDatePart(voucherToSync.Date);
                var dummyDate = GetMinDate();

                // Opened only after every read and validation has finished, so the transaction
                // covers just the writes that follow.
                trans = BeginTransaction();

                // The header row in Tran1 stores the voucher's code, number, series, party,
                // godown, sale type and sale account. The same Amount is bound both as the voucher
                // amount and as the original amount.
                command =
                    CreateCommand(
                        QueryHelperForAccess.InsertSaleIntoTran1(), trans);
                // The OLE DB provider matches parameters by position, not by name, so the order of
                // these AddInParameter calls must follow the placeholders in the query text.
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoVoucherNumber);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm6", OleDbType.Integer, voucherToSync.SaleAccountCode);
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", OleDbType.Double, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", OleDbType.Date, time);
                AddInParameter(command, "@creationDate", OleDbType.DBDate, date);
                AddInParameter(command, "@stockUpdationDate", OleDbType.DBDate, date);

                ExecuteQuery(command);

                // The narration row is written only when a narration is present. A voucher that
                // has a GR number, transport, station or vehicle number but no narration stores
                // none of those values.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command =
                    CreateCommand(
                        QueryHelperForAccess.InsertVoucherIntoOtherInfo(), trans);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.DBDate, dummyDate);
                    AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);

                    ExecuteQuery(command);
                }


                // The image is written only when a signature is present and B117 is set. It
                // receives C23 from the series settings and the final voucher number, and the call
                // happens before the commit.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);

                // Each item updates the stock folio totals, the daily stock summary, its Tran2
                // line, its GST summary (in version 17) and its parameter rows, in that order, all
                // under the same transaction.
                foreach (var dataRow in voucherToSync.Items)
                {
                    item = dataRow;
                    var parentGrouplist = new List<long>();
                    // The item's parent groups plus the item itself form the list of codes whose
                    // folio totals are updated, so each group total rises along with its item.
                    parentGrouplist = GetParentGrouplist(item.Code, 0, trans);
                    parentGrouplist.Add(item.Code);
                    // Three folio columns are updated for each item: quantity at offsets 10 and
                    // 34, and amount at offset 58, all counted from busyMonth.
                    AddSaleIntoFolio1(trans, busyMonth + 10, item.Quantity, parentGrouplist);
                    AddSaleIntoFolio1(trans, busyMonth + 34, item.Quantity, parentGrouplist);
                    AddSaleIntoFolio1(trans, busyMonth + 58, item.Amount, parentGrouplist);

                    // The unit type only affects the closing-stock lookup used when a new
                    // daily-summary row is inserted.
                    DSUnitType dsUnitType = item.IsAltUnitUsed ? DSUnitType.AltUnit : DSUnitType.MainUnit;

                    // The daily stock summary has one row per item, godown and date. An existing
                    // row is updated with the negated quantity, which is built into the query text
                    // and also bound as d1 and d2.
                    if (CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, date, trans))
                    {
                        command = CreateCommand(QueryHelperForAccess.UpdateInventoryEnteryIntoDailySum(item.Quantity * -1), trans);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", OleDbType.Date, date);
                        AddInParameter(command, "@quantity1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * -1);
                        AddInParameter(command, "@d2", OleDbType.Double, item.Quantity * -1);                        
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // A new row is seeded from the previous day's closing stock less the sold
                        // quantity. For example, a closing stock of 40 and a quantity of 5 store
                        // 35 in d1 and d2.
                        var itemClosingStock = GetItemClosingStock(command, trans, voucherToSync.GodownCode, item.Code, date.AddDays(-1), dsUnitType);
                        var busyClosingStock = itemClosingStock + (-1 * item.Quantity);

                        command = CreateCommand(QueryHelperForAccess.InsertInventoryEnteryIntoDailySum(item.Quantity * -1), trans);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", OleDbType.Integer, 6);
                        AddInParameter(command, "@date", OleDbType.Date, date);
                        AddInParameter(command, "@quantity1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, busyClosingStock);
                        AddInParameter(command, "@d2", OleDbType.Double, busyClosingStock);
                        ExecuteQuery(command);
                    }

                    // The item line uses record type 2. The query text depends on Company.Version,
                    // so the version-17 parameters added below must exist only when that query
                    // expects them.
                    command =
                    CreateCommand(
                        QueryHelperForAccess.InsertSaleVoucherIntoTran2(Company.Version), trans);
                    AddInParameter(command, "@recType", OleDbType.SmallInt, 2);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                    // Sale quantities and the amount are stored as negative values. For example, a
                    // quantity of 5 and an amount of 250 become -5 and -250.
                    AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * -1);
                    AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * -1);
                    AddInParameter(command, "@value3", OleDbType.Double, item.Amount * -1);

                    // An alternate-unit line stores the alternate quantity and alternate prices.
                    // The discounted alternate price is used in place of the plain alternate price
                    // when a discount exists.
                    if (item.IsAltUnitUsed)
                    {
                        AddInParameter(command, "@d1", OleDbType.Double, item.AltQuantity * -1);
                        AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                        AddInParameter(command, "@d3", OleDbType.Double, 0);
                        AddInParameter(command, "@d4", OleDbType.Double, item.AltPrice);
                        AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                        AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                        AddInParameter(command, "@d7", OleDbType.Double, 0);
                        // d8 is the reciprocal of the conversion factor, so a factor of 12 gives
                        // about 0.0833. A factor of 0 gives 1, which avoids dividing by zero.
                        AddInParameter(command, "@d8", OleDbType.Double, item.ConversionFactor == 0 ? 1 : (1 / item.ConversionFactor));

                        // Without a discount, d9, d10 and cm7 are 0 and c1 is empty. With a
                        // discount, they carry the discount, the price difference, the code and
                        // the value as text.
                        if (item.Discount == null)
                        {
                            AddInParameter(command, "@d9", OleDbType.Double, 0);
                            AddInParameter(command, "@d10", OleDbType.Double, 0);
                        }
                        else
                        {
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount.DiffPrice);
                        }
                        
                        AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                        AddInParameter(command, "@cm3", OleDbType.Integer, item.AltUnit);
                        AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
                        AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value.ToString());
                    }
                    else
                    {
                        // A main-unit line stores the main quantity and main prices. d8 is fixed
                        // at 1, and both unit columns carry the main unit.
                        AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * -1);
                        AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
                        AddInParameter(command, "@d3", OleDbType.Double, 0);
                        AddInParameter(command, "@d4", OleDbType.Double, item.Price);
                        AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                        AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
                        AddInParameter(command, "@d7", OleDbType.Double, 0);
                        AddInParameter(command, "@d8", OleDbType.Double, 1);

                        if (item.Discount == null)
                        {
                            AddInParameter(command, "@d9", OleDbType.Double, 0);
                            AddInParameter(command, "@d10", OleDbType.Double, 0);
                        }
                        else
                        {
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount.DiffPrice);
                        }

                        AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                        AddInParameter(command, "@cm3", OleDbType.Integer, item.Unit);
                        AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
                        AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value.ToString());
                    }

                    // Tax columns are filled only for item-wise taxation. These branches read
                    // item.Tax without a null check, so every item of an item-wise voucher needs
                    // its Tax set.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // For an intra-state sale, d11 holds the total GST, while d12 and d14 hold
                        // the CGST rate and amount. Version 17 adds the SGST rate and amount in
                        // d33 and d34.
                        AddInParameter(command, "@d11", OleDbType.Double, item.Tax.TotalGstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, item.Tax.CgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, item.Tax.CgstAmount);

                        if (Company.Version == "17")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, item.Tax.SgstRate);
                            AddInParameter(command, "@d34", OleDbType.Double, item.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // For an inter-state sale, the IGST amount goes into both d11 and d14 and
                        // the IGST rate into d12. The version-17 columns are zero.
                        AddInParameter(command, "@d11", OleDbType.Double, item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, item.Tax.IgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, item.Tax.IgstAmount);

                        if (Company.Version == "17")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0);
                            AddInParameter(command, "@d34", OleDbType.Double, 0);
                        }
                    }
                    else
                    {
                        // Voucher-level taxation, or any other region type, leaves every item tax
                        // column at 0.
                        AddInParameter(command, "@d11", OleDbType.Double, 0);
                        AddInParameter(command, "@d12", OleDbType.Double, 0);
                        AddInParameter(command, "@d14", OleDbType.Double, 0);

                        if (Company.Version == "17")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0);
                            AddInParameter(command, "@d34", OleDbType.Double, 0);
                        }
                    }

                    // The trailing parameters are shared by all branches and must stay after the
                    // branch-specific ones because of positional binding.
                    AddInParameter(command, "@d18", OleDbType.Double, item.MRPPrice);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@creationDate", OleDbType.DBDate, date);
                    
                    ExecuteQuery(command);

                    // The item-wise GST summary row is written only for version 17. For
                    // intra-state sales the rate and amount carry CGST with SGST in the second
                    // columns, and for inter-state sales they carry IGST with zeros in the second
                    // columns. An item without Tax gets zeros.
                    if (Company.Version == "17")
                    {
                        command =
                        CreateCommand(
                            QueryHelperForAccess.InsertSaleIntoVchGSTSumItemWise(), trans);
                        // Both the party state and the billing state are filled from the voucher's
                        // party state fields. @actualSaleAmt holds the whole voucher's sale amount
                        // on each item's row.
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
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
                        AddInParameter(command, "@taxRate", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.SaleAmount);
                        AddInParameter(command, "@itemMainQty", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@itemAltQty", OleDbType.Double, item.AltQuantity);
                        
                        ExecuteQuery(command);
                    }

                    // Every item must have a non-null Parameters list, since the loop reads it
                    // directly. An empty list writes no parameter rows.
                    foreach (var itemParameter in item.Parameters)
                    {
                        command =
                        CreateCommand(
                            QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), trans);
                        AddInParameter(command, "@date", OleDbType.Date, date);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, 1);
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
                        // Parameter quantities and amounts are negated in the same way as the item
                        // line. Prices are stored unchanged.
                        AddInParameter(command, "@quantity", OleDbType.Double, itemParameter.Quantity * -1);
                        AddInParameter(command, "@altQuantity", OleDbType.Double, itemParameter.AltQuantity * -1);
                        AddInParameter(command, "@price", OleDbType.Double, itemParameter.Price);
                        AddInParameter(command, "@altPrice", OleDbType.Double, itemParameter.AltPrice);
                        AddInParameter(command, "@amount", OleDbType.Double, itemParameter.Amount * -1);

                        // Versions 16 and 17 take four value columns, while others take only d6.
                        // d6 falls back to 1 when the conversion factor is 0.
                        if (Company.Version == "16" || Company.Version == "17")
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, itemParameter.ConversionFactor == 0 ? 1 : itemParameter.ConversionFactor);
                            // With a discount, d7 holds the whole item's negated amount instead of
                            // the parameter's. For example, an item amount of 100 with a parameter
                            // amount of 40 stores -100 rather than -40.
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
                }

                // Each bill sundry becomes a Tran2 row with record type 3. A null list or an empty
                // list writes nothing.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (var taxItem in voucherToSync.VoucherTaxes)
                    {
                        command =
                        CreateCommand(
                            QueryHelperForAccess.InsertSaleBillSundryIntoTran2(), trans);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, 3);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, taxItem.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, taxItem.SerialNo);
                        // A sundry that has a rate stores that rate and the voucher's sale amount
                        // as the base. For example, Rate 5 stores 5 and SaleAmount, while a null
                        // Rate stores 0 for both and only the amount.
                        AddInParameter(command, "@value1", OleDbType.Double, taxItem.Rate ?? 0);
                        AddInParameter(command, "@value2", OleDbType.Double, !taxItem.Rate.HasValue ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", OleDbType.Double, taxItem.Amount);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, date);
                       
                        ExecuteQuery(command);
                    }
                }

                // Each account line becomes a Tran2 row with record type 1. The party account's
                // amount is negated, and all other accounts keep the sign they were sent with.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    foreach (var dataRow2 in voucherToSync.Accounts)
                    {
                        command =
                        CreateCommand(
                            QueryHelperForAccess.InsertSaleAccountsEntryIntoTran2(), trans);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, 1);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, dataRow2.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, dataRow2.SerialNo);
                        // A party account amount of 500 is stored as -500, while a sale account
                        // amount of 500 stays at 500.
                        AddInParameter(command, "@value1", OleDbType.Double, dataRow2.IsPartyAccount ? dataRow2.Amount * -1 : dataRow2.Amount);
                        AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, date);

                        ExecuteQuery(command);

                        var parentGrouplist = new List<long>();
                        // The account and its parent groups form the list of codes whose folio
                        // totals are raised by the absolute amount.
                        parentGrouplist = GetParentGrouplist(dataRow2.Code, 0, trans);
                        parentGrouplist.Add(dataRow2.Code);
                        // A signed amount above zero posts to offset 22, and zero or below posts
                        // to offset 10. For example, party 500 becomes -500 and goes to
                        // busyMonth+10, while a non-party 500 goes to busyMonth+22.
                        var busyMonth2 = (dataRow2.IsPartyAccount ? dataRow2.Amount * -1 : dataRow2.Amount) > 0 ? (busyMonth + 22) : (busyMonth + 10);

                        // The column offset and the comma-joined codes are placed into the query
                        // text by string.Format. Only the amount is bound as a parameter, and it
                        // is always the absolute value.
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), busyMonth2, string.Join(",", parentGrouplist)), trans);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(dataRow2.Amount));
                        ExecuteQuery(command);

                        // The daily ledger summary keeps one row per account and date. It is
                        // updated if the row exists and inserted otherwise, with the signed amount
                        // built into the query text and the absolute amount bound.
                        if (CheckAccountingEnteryExistInDailySum(dataRow2.Code, date, trans))
                        {
                            command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(dataRow2.IsPartyAccount ? dataRow2.Amount * -1 : dataRow2.Amount), trans);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(dataRow2.Amount));
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, dataRow2.Code);
                            AddInParameter(command, "@date", OleDbType.Date, date);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(dataRow2.IsPartyAccount ? dataRow2.Amount * -1 : dataRow2.Amount), trans);
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, dataRow2.Code);
                            AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                            AddInParameter(command, "@masterType", OleDbType.Integer, 2);
                            AddInParameter(command, "@date", OleDbType.Date, date);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(dataRow2.Amount));
                            ExecuteQuery(command);
                        }
                    }
                }

                // Cost centre rows post to the folio of the cost centre and its groups using the
                // raw sign of the amount, with no flip for the party account. The account's folio
                // is updated by its account line.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each cost-centre split is stored in Tran5 with its own code, the linked
                    // account and an optional short narration.
                    foreach (var dataRow2 in voucherToSync.CostCentre)
                    {
                        command =
                        CreateCommand(
                            QueryHelperForAccess.InsertCostCentreIntoTran5(), trans);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, dataRow2.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, dataRow2.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, dataRow2.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, date);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", OleDbType.Double, dataRow2.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, dataRow2.ShortNarration ?? string.Empty);
                        
                        ExecuteQuery(command);

                        var parentGrouplist3 = new List<long>();
                        parentGrouplist3 = GetParentGrouplist(dataRow2.CostCentreCode, 0, trans);
                        parentGrouplist3.Add(dataRow2.CostCentreCode);
                        // For example, an amount of -200 posts 200 to busyMonth+10, and an amount
                        // of 200 posts 200 to busyMonth+22.
                        var busyMonth3 = dataRow2.Amount > 0 ? busyMonth + 22 : busyMonth + 10;

                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), busyMonth3, string.Join(",", parentGrouplist3)), trans);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(dataRow2.Amount));
                        ExecuteQuery(command);
                    }
                }

                // Each reference row goes to Tran3. Method 1 creates a new reference, and any
                // other method must point to a reference that already exists for that account.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (var dataRow2 in voucherToSync.AccountReferences)
                    {
                        if (dataRow2.AdjustmentMethodType == 1)
                        {
                            // A new reference number must not already exist for the account. The
                            // error message names the account through GetMasterName, and the
                            // exception ends the transaction without a commit.
                            if (IsReferenceNumberExist(command, trans, dataRow2.AccountCode, dataRow2.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName(2, dataRow2.AccountCode), dataRow2.RefNumber));

                            command =
                                CreateCommand(
                                    QueryHelperForAccess.InsertSaleIntoTran3(), trans);
                            // The post-increment gives each new reference its own code: starting
                            // from 900, two new references get 900 and 901.
                            AddInParameter(command, "@refCode", OleDbType.Integer, referenceCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, 1);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                            AddInParameter(command, "@No", OleDbType.VarChar, dataRow2.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, dataRow2.Amount);
                        }
                        else
                        {
                            // An adjustment against a reference uses the reference code sent with
                            // it, the incoming method and type 2. No new code is taken.
                            if (!IsReferenceNumberExist(command, trans, dataRow2.AccountCode, dataRow2.RefNumber))
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName(2, dataRow2.AccountCode), dataRow2.RefNumber));

                            command =
                                CreateCommand(
                                    QueryHelperForAccess.InsertSaleIntoTran3(), trans);
                            AddInParameter(command, "@refCode", OleDbType.Integer, dataRow2.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, dataRow2.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, 2);
                            AddInParameter(command, "@No", OleDbType.VarChar, dataRow2.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, dataRow2.Amount);
                        }

                        // These shared parameters are added after the branch-specific ones, which
                        // keeps the positional order the same for both kinds of reference.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, 1);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, dataRow2.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, dataRow2.SerialNo);
                        AddInParameter(command, "@date", OleDbType.DBDate, date);
                        // The due date is reduced to its date part, in the same way as the voucher
                        // date.
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(dataRow2.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, date);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);

                        ExecuteQuery(command);
                    }
                }

                // The checklist row is written only when B47 is set. Its quantities are summed
                // over all items, and its creation time is the current clock, not the voucher's
                // time.
                if (companyConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), trans);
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

                // The tracking row stores the same type, UID, MID and Username that the check at
                // the start matches on, together with the new voucher code. A later import of the
                // same voucher is recognised through this row.
                command =
                    CreateCommand(
                        QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), trans);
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

                // Committed before the notification, so a failed notification cannot roll the
                // voucher back.
                DropCommand(command, false);
                // Clearing the reference means the finally block receives null instead of this
                // command, which has already been dropped.
                command = null;
                EndTransaction(trans, true, true);
                // Clearing trans means the finally block receives null, so the committed
                // transaction is not ended a second time.
                trans = null;

                // The voucher object is updated only after the commit. A failure before this point
                // leaves these fields as the caller sent them.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                // The currency name comes from the company settings read at the start, and the
                // type name is derived from the voucher type alone.
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // Notification runs after the commit, so an exception thrown while sending leaves
                // the voucher saved.
                if(notificationConfiguration != null)
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }
            finally
            {
                // The last command and a transaction left open by an exception are released on
                // every path; EndTransaction rolls it back.
                DropCommand(command, false);
                EndTransaction(trans, isCommit, true);
            }
        }
    }
}
