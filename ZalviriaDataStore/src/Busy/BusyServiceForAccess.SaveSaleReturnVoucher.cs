/*
 * Posts one sale return voucher to a company's Access database inside one OleDb transaction, then
 * optionally sends a notification. The voucher date fixes the financial year and month, the
 * connection is pointed at that year's database and upgraded, and a repeated sync of an already
 * posted voucher returns early with only its Code set. Masters, items, units and the voucher
 * number are checked before the transaction starts, so those failures write no rows. The header,
 * item lines with their stock and folio totals, sundries, accounts, cost centres, references, an
 * optional check list row and a tracking row follow in fixed order. Most of these rows carry the
 * same voucherNextCode. The transaction is committed before the caller's object is updated and the
 * notification is sent.
 */
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Win.Core;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Xml.XPath;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Method - Public

        /// <summary>
        /// Writes one sale return voucher and, on success, fills Code, Number, CurrencyName and
        /// TypeName on voucherToSync. Each failed check throws an Exception whose message starts
        /// with the company code, or with the account name for reference checks. A null
        /// notificationConfiguration skips only the notification step.
        /// </summary>
        public void SaveSaleReturnVoucher(EDSSaleReturnVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Declared outside the try so the finally block can reach it. It is set back to null
            // right after the commit, so the finally call is then passed null instead of the
            // committed transaction.
            OleDbTransaction transaction = null;
            // Stays false: the transaction is committed in the try block after the last write,
            // so EndTransaction in the finally block only rolls back what an exception left open.
            bool isCompleted = false;
            // One variable is reused for every statement. Each CreateCommand call replaces it, and
            // whichever command is current when an exception escapes is the one the finally block
            // drops.
            OleDbCommand command = null;

            try
            {
                // The year is read before SetConnectionString below switches the connection to
                // that year's database. Its start date then anchors both the date check and the
                // month number used for the folio columns.
                short financialYear = GetFinancialYear();
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);
                DateTime financialYearEndDate = GetFinancialYearEndDate(financialYearStartDate);

                // A voucher whose date fails ValidateFinancialYear against the year's start date
                // is rejected here. No connection switch, upgrade or write has happened yet, and
                // the message carries the company code and the voucher date.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.",
                        Company.Code, voucherToSync.Date));
                }

                // This month number is added to the folio offsets further down. For example,
                // financialMonth 3 makes the item updates use columns 25, 49 and 73, and a
                // positive account amount use column 25.
                int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // Every later lookup and insert runs against the database chosen for this
                // financial year, so the switch must come before the upgrade and before any master
                // check.
                SetConnectionString(GetDatabase(financialYear));

                // Runs once per call, after the switch and before any master lookup or insert, on
                // the database just selected.
                UpgradeDatabase();

                // Used only by the repeat check below; the new voucher's code is voucherNextCode,
                // read later.
                long voucherCode;

                // Repeat check: the tracking row written at the end of this method is looked up by
                // Type, UID, MID and Username. Only if that row exists and its voucher still
                // exists is the call treated as already done.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // When the tracking row exists but its voucher is gone, the method falls
                    // through and posts the voucher again under a new code, writing a second
                    // tracking row.
                    if (IsVoucherExist(voucherToSync.Type, voucherCode))
                    {
                        // On this path only Code is set; Number, CurrencyName and TypeName keep
                        // the caller's values and no notification is sent. The finally block still
                        // runs, with a null command and a null transaction.
                        voucherToSync.Code = voucherCode;
                        return;
                    }
                }

                // The company's voucher settings supply the booleans B9, B78, B117 and B47 tested
                // below and C1, which becomes CurrencyName after the commit.
                BusyConfiguration configuration = GetCompanyConfiguration(CompanyConfigurationType.Voucher);

                // The series is looked up under the SaleInvoice type value, not under
                // voucherToSync.Type.
                if (!IsMasterExist((Int32)VoucherType.SaleInvoice, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.",
                       Company.Code, voucherToSync.SeriesCode));
                }

                // The party must exist as an account master. Its code goes into the header, each
                // item line, each GST summary row and each parameter row.
                if (!IsMasterExist((Int32)BusyDomainTable.Account, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.",
                       Company.Code, voucherToSync.PartyCode));
                }

                // The sale type is checked only when B9 is true. When B9 is false the incoming
                // value is never checked and is replaced with 0 further down.
                if (configuration.B9 && !IsMasterExist((Int32)BusyDomainTable.SaleType, voucherToSync.SaleTypeCode))
                {
                    throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.",
                       Company.Code, voucherToSync.SaleTypeCode));
                }

                // The godown is checked only when B78 is true; otherwise the incoming value is
                // replaced with 201 further down.
                if (configuration.B78 && !IsMasterExist((Int32)BusyDomainTable.Godown, voucherToSync.GodownCode))
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.",
                       Company.Code, voucherToSync.GodownCode));
                }

                // A null or empty Items list is rejected before any write, so every posted voucher
                // has at least one item line.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                }

                // All items are checked before the transaction starts, so a missing item or unit
                // master aborts the call with no voucher rows written.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    if (!IsMasterExist((Int32)BusyDomainTable.Item, item.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.",
                            Company.Code, item.Code));
                    }

                    if (!IsMasterExist((Int32)BusyDomainTable.Unit, item.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.",
                            Company.Code, item.Unit));
                    }
                }

                // The replacements come after validation, so an unchecked incoming value never
                // reaches the database; every insert below reads the replaced value.
                if (!configuration.B9)
                {
                    voucherToSync.SaleTypeCode = 0;
                }

                if (!configuration.B78)
                {
                    // This godown code is then used by the header, the daily stock rows, each item
                    // line, each parameter row and each reference row.
                    voucherToSync.GodownCode = 201;
                }

                // Two series settings are read: seriesConfiguration only supplies C23 for the
                // signature image, while seriesControlConfiguration is switched on below to decide
                // how the voucher number is produced.
                BusyConfiguration seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, SeriesConfigurationType.SeriesVoucher);
                BusyConfiguration seriesControlConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, SeriesConfigurationType.SeriesDefault);

                // Both counters are read before the transaction starts. The voucher code is shared
                // by the voucher's rows; the reference code is used and then incremented once for
                // each new reference in the reference loop.
                long voucherNextCode = GetNextVoucherCode();
                long nextReferenceCode = GetNextReferenceCode();

                // These defaults stand when I1 is neither 1 nor 2: the number stays empty,
                // @autoVchNo gets 0, and no duplicate check is made.
                int voucherNumberSince = 0;
                string voucherNumber = string.Empty;

                switch (seriesControlConfiguration.I1)
                {
                    // Case 1: the next auto number for this series and date is fetched, with I2
                    // passed along, and then formatted by GetVoucherNumber. The raw counter is
                    // kept for @autoVchNo and the formatted text for @vchNo.
                    case 1:
                        {
                            voucherNumberSince = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesControlConfiguration.I2);
                            voucherNumber = BusyUtility.GetVoucherNumber(seriesControlConfiguration, voucherNumberSince);
                        }
                        break;
                    // Case 2: the caller's Number is used as given and must not already exist for
                    // this series and voucher type; @autoVchNo stays 0.
                    case 2:
                        {
                            voucherNumber = voucherToSync.Number;

                            if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                            {
                                throw new System.Exception(string.Format("{0}: Voucher number \"{1}\" already exists.",
                                    Company.Code, voucherNumber));
                            }
                        }
                        break;
                }

                // The time part goes only to the header's @creationTime. The date part keys the
                // daily sums and the item, reference and cost centre rows, and it also selects the
                // previous day for the closing stock.
                DateTime timePart = GetTimePart(voucherToSync.Date);
                DateTime datePart = GetDatePart(voucherToSync.Date);
                // minDate fills date columns that have no real value: the narration row's date
                // and, for version "17", the original sale date when there is no original sale.
                DateTime minDate = GetMinDate();

                // The transaction starts only after the checks above. Every statement from here on
                // is given it, so an exception below leaves the transaction for the finally block,
                // uncommitted.
                transaction = BeginTransaction();
                // Header row. OleDb matches parameters by position rather than by name, so the
                // order of these calls must stay in step with the placeholders in the query text.
                command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoTran1(), transaction);
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherNumberSince);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.SaleTypeCode);
                AddInParameter(command, "@cm6", OleDbType.Integer, voucherToSync.SaleAccountCode);
                // Amount is passed twice, as the base currency amount and as the original amount;
                // SaleAmount is written as the separate sale and purchase figure.
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@VchSalePurcAmt", OleDbType.Double, voucherToSync.SaleAmount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                // Both creation fields come from the voucher's own date, not from the clock; the
                // stock update date is the same date part.
                AddInParameter(command, "@creationTime", OleDbType.Date, timePart);
                AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                AddInParameter(command, "@stockUpdationDate", OleDbType.DBDate, datePart);
                ExecuteQuery(command);

                // The narration row is written only when Narration is non-empty. GrNo, Transport,
                // Station and VechileNo are stored only in this row, so they are not written when
                // there is no narration.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    // This row is dated minDate rather than the voucher date and carries the same
                    // voucher code as the header.
                    command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.DBDate, minDate);
                    AddInParameter(command, "@grNo", OleDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter(command, "@transport", OleDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter(command, "@station", OleDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter(command, "@vechileNo", OleDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    ExecuteQuery(command);
                }

                // The signature is saved only when it has non-whitespace text and B117 is true,
                // with C23 and the voucher number passed along. The call is not given the
                // transaction.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && configuration.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }

                // Each item is posted in a fixed order: folio totals, daily stock, the item line,
                // the GST summary for version "17", then its parameter rows.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    List<long> parent = null;

                    // The group list is read inside the transaction, and the item's own code is
                    // appended, so the folio updates touch the item and each code
                    // GetParentGrouplist returned.
                    parent = GetParentGrouplist(item.Code, 0, transaction);
                    parent.Add(item.Code);

                    // Three folio columns per item, each at its own offset plus the financial
                    // month: the quantity twice and the amount once. With financialMonth 0 the
                    // columns are 22, 46 and 70.
                    AddSaleIntoFolio1(transaction, 22 + financialMonth, item.Quantity, parent);
                    AddSaleIntoFolio1(transaction, 46 + financialMonth, item.Quantity, parent);
                    AddSaleIntoFolio1(transaction, 70 + financialMonth, item.Amount, parent);

                    // The unit choice only matters in the insert branch below, where it selects
                    // which closing stock is read.
                    DSUnitType itemType = item.IsAltUnitUsed ? DSUnitType.AlternateUnit : DSUnitType.WholeUnit;

                    // There is one daily stock row per item, godown and date: an existing row is
                    // updated, otherwise a new one is inserted with a balance figure.
                    if (CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, datePart, transaction))
                    {
                        // The quantity also shapes the query text. In this branch d1 and d2
                        // receive the item quantity itself, whereas the insert branch passes a
                        // computed balance.
                        command = CreateCommand(QueryHelperForAccess.UpdateInventoryEnteryIntoDailySum(item.Quantity), transaction);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        AddInParameter(command, "@quantity1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@d2", OleDbType.Double, item.Quantity);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        // The balance starts from the closing stock at the end of the previous
                        // day, in the chosen unit, plus this return's quantity. For example,
                        // closing stock 40 and a return of 5 give 45 for d1 and d2.
                        double masterOriginalQuantity = GetItemClosingStock(command, transaction, voucherToSync.GodownCode, item.Code, datePart.AddDays(-1), itemType);
                        double masterQuantity = masterOriginalQuantity + item.Quantity;

                        // The insert adds the Item master type and, as in the update branch,
                        // builds its query text from the quantity.
                        command = CreateCommand(QueryHelperForAccess.InsertInventoryEnteryIntoDailySum(item.Quantity), transaction);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@masterType", OleDbType.Integer, (Int32)BusyDomainTable.Item);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        AddInParameter(command, "@quantity1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@quantity2", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@amount", OleDbType.Double, item.Amount);
                        AddInParameter(command, "@d1", OleDbType.Double, masterQuantity);
                        AddInParameter(command, "@d2", OleDbType.Double, masterQuantity);
                        ExecuteQuery(command);
                    }

                    // Item line. The query depends on Company.Version, and version "17" adds d33
                    // and d34, so each version branch below must add exactly the parameters that
                    // query expects, in its order.
                    command = CreateCommand(QueryHelperForAccess.InsertSaleReturnVoucherIntoTran2(Company.Version), transaction);
                    AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)VoucherRecordType.Item);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@value1", OleDbType.Double, item.Quantity);
                    AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity);
                    AddInParameter(command, "@value3", OleDbType.Double, item.Amount);

                    // With the alternate unit, quantities and prices are the alternate ones and
                    // both unit columns are filled separately. A conversion factor of 0 writes 1
                    // instead of dividing.
                    if (item.IsAltUnitUsed)
                    {
                        AddInParameter(command, "@d1", OleDbType.Double, item.AltQuantity);
                        // With a discount attached, d2 and d6 take the discount's price; otherwise
                        // the plain price. d4 keeps the undiscounted price in both cases.
                        AddInParameter(command, "@d2", OleDbType.Double, (item.Discount == null) ? item.AltPrice : item.Discount.AltPrice);
                        AddInParameter(command, "@d3", OleDbType.Double, 0);
                        AddInParameter(command, "@d4", OleDbType.Double, item.AltPrice);
                        AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                        AddInParameter(command, "@d6", OleDbType.Double, (item.Discount == null) ? item.AltPrice : item.Discount.AltPrice);
                        AddInParameter(command, "@d7", OleDbType.Double, 0);
                        AddInParameter(command, "@d8", OleDbType.Double, (item.ConversionFactor == 0) ? 1 : (1 / item.ConversionFactor));
                        AddInParameter(command, "@d9", OleDbType.Double, (item.Discount == null) ? 0 : item.Discount.Discount);
                        AddInParameter(command, "@d10", OleDbType.Double, (item.Discount == null) ? 0 : item.Discount.DiffPrice);
                        AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                        AddInParameter(command, "@cm3", OleDbType.Integer, item.AltUnit);
                        AddInParameter(command, "@cm7", OleDbType.Integer, (item.Discount == null) ? 0 : item.Discount.Code);
                        // Without a discount, cm7 is 0 and c1 is empty; otherwise c1 holds the
                        // ToString text of Discount.Value.
                        AddInParameter(command, "@c1", OleDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value.ToString());
                    }
                    else
                    {
                        // With the main unit, d1 is the main quantity, d8 is 1 and both cm2 and
                        // cm3 hold item.Unit.
                        AddInParameter(command, "@d1", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@d2", OleDbType.Double, (item.Discount == null) ? item.Price : item.Discount.Price);
                        AddInParameter(command, "@d3", OleDbType.Double, 0);
                        AddInParameter(command, "@d4", OleDbType.Double, item.Price);
                        AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                        AddInParameter(command, "@d6", OleDbType.Double, (item.Discount == null) ? item.Price : item.Discount.Price);
                        AddInParameter(command, "@d7", OleDbType.Double, 0);
                        AddInParameter(command, "@d8", OleDbType.Double, 1);
                        AddInParameter(command, "@d9", OleDbType.Double, (item.Discount == null) ? 0 : item.Discount.Discount);
                        AddInParameter(command, "@d10", OleDbType.Double, (item.Discount == null) ? 0 : item.Discount.DiffPrice);
                        AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                        AddInParameter(command, "@cm3", OleDbType.Integer, item.Unit);
                        AddInParameter(command, "@cm7", OleDbType.Integer, (item.Discount == null) ? 0 : item.Discount.Code);
                        AddInParameter(command, "@c1", OleDbType.VarChar, (item.Discount == null) ? string.Empty : item.Discount.Value.ToString());
                    }

                    // Tax columns depend on region and taxation type. Intra-state item-wise tax
                    // writes the total GST and the CGST part, plus SGST for version "17";
                    // inter-state item-wise writes IGST; any other combination writes zeros.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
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
                        // IGST goes to both d11 and d14, and for version "17" the second tax
                        // columns are 0.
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
                        AddInParameter(command, "@d11", OleDbType.Double, 0);
                        AddInParameter(command, "@d12", OleDbType.Double, 0);
                        AddInParameter(command, "@d14", OleDbType.Double, 0);

                        if (Company.Version == "17")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0);
                            AddInParameter(command, "@d34", OleDbType.Double, 0);
                        }
                    }

                    // These follow the tax columns in every branch, so they must stay after them
                    // to keep the parameter positions right.
                    AddInParameter(command, "@d18", OleDbType.Double, item.MRPPrice);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.SaleTypeCode);
                    AddInParameter(command, "@cfMode", OleDbType.SmallInt, 0);
                    AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                    ExecuteQuery(command);

                    // Only version "17" gets a GST summary row per item. It repeats the item's
                    // codes, quantities and tax split and links to the original sale number and
                    // date when one is given.
                    if (Company.Version == "17")
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@orgVchNo", OleDbType.VarChar, voucherToSync.OriginalSale != null ? (voucherToSync.OriginalSale.VchNumber ?? string.Empty) : string.Empty);
                        // Without an original sale, the number is empty and the date is minDate.
                        AddInParameter(command, "@orgVchDate", OleDbType.DBDate, voucherToSync.OriginalSale == null ? minDate : GetDatePart(voucherToSync.OriginalSale.VchDate));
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
                        // An item without Tax writes zeros.
                        AddInParameter(command, "@taxRate", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        // The second rate and amount carry SGST only for intra-state; inter-state
                        // writes 0. For example, intra-state CGST 9 and SGST 9 write 9 and 9,
                        // while inter-state IGST 18 writes 18 and 0.
                        AddInParameter(command, "@taxRate1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        // The voucher's SaleAmount, not the item amount, is written on each item's
                        // row.
                        AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.SaleAmount);
                        AddInParameter(command, "@itemMainQty", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@itemAltQty", OleDbType.Double, item.AltQuantity);
                        ExecuteQuery(command);
                    }

                    // Each parameter row repeats the item's serial number and code, tying it to
                    // its item line. item.Parameters is iterated without a null check, so a null
                    // list throws and leaves the transaction to the finally block.
                    foreach (EDSItemParameter itemParameter in item.Parameters)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)VoucherRecordType.SingleSerialNumber);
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
                        AddInParameter(command, "@quantity", OleDbType.Double, itemParameter.Quantity);
                        AddInParameter(command, "@altQuantity", OleDbType.Double, itemParameter.AltQuantity);
                        AddInParameter(command, "@price", OleDbType.Double, itemParameter.Price);
                        AddInParameter(command, "@altPrice", OleDbType.Double, itemParameter.AltPrice);
                        AddInParameter(command, "@amount", OleDbType.Double, itemParameter.Amount);

                        // Versions "16" and "17" take three more columns. With a discount, d7
                        // holds the whole item amount and d8 and d9 the discounted prices; without
                        // one, the parameter's own amount and prices. A conversion factor of 0 is
                        // written as 1.
                        if (Company.Version == "16" || Company.Version == "17")
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, (itemParameter.ConversionFactor == 0) ? 1 : itemParameter.ConversionFactor);
                            AddInParameter(command, "@d7", OleDbType.Double, (item.Discount == null) ? itemParameter.Amount : item.Amount);
                            AddInParameter(command, "@d8", OleDbType.Double, (item.Discount == null) ? itemParameter.Price : item.Discount.Price);
                            AddInParameter(command, "@d9", OleDbType.Double, (item.Discount == null) ? itemParameter.AltPrice : item.Discount.AltPrice);
                        }
                        else
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, (itemParameter.ConversionFactor == 0) ? 1 : itemParameter.ConversionFactor);
                        }

                        ExecuteQuery(command);
                    }
                }

                // One link row to the original sale is written per voucher when OriginalSale is
                // set, and version "17" adds the second tax amount and the surcharge. The region
                // column is written as Intra_State regardless of the voucher's RegionType.
                if (voucherToSync.OriginalSale != null)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoORGSalePurc(Company.Version), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherToSync.OriginalSale.VchNumber ?? string.Empty);
                    AddInParameter(command, "@vchDate", OleDbType.DBDate, GetDatePart(voucherToSync.OriginalSale.VchDate));
                    AddInParameter(command, "@taxableAmt", OleDbType.Double, voucherToSync.OriginalSale.TaxableAmount);
                    AddInParameter(command, "@taxAmt", OleDbType.Double, voucherToSync.OriginalSale.TaxAmount);
                    AddInParameter(command, "@regType", OleDbType.Integer, (Int32)DSRegionType.Intra_State);

                    if (Company.Version == "17")
                    {
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, voucherToSync.OriginalSale.TaxAmount1);
                        AddInParameter(command, "@schgAmt", OleDbType.Double, voucherToSync.OriginalSale.SchgAmount);
                    }

                    ExecuteQuery(command);
                }

                // Bill sundries become lines in the same table as items, marked SundryParty. A
                // null Rate writes 0 as both rate and base. Otherwise the base is the voucher's
                // SaleAmount, so Rate 5 on SaleAmount 1000 writes 5 and 1000, with Amount as
                // given.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (EDSVoucherTax sundry in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleReturnBillSundryIntoTran2(), transaction);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)VoucherRecordType.SundryParty);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, sundry.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, sundry.SerialNo);
                        AddInParameter(command, "@value1", OleDbType.Double, sundry.Rate ?? 0);
                        AddInParameter(command, "@value2", OleDbType.Double, (sundry.Rate == null) ? 0 : voucherToSync.SaleAmount);
                        AddInParameter(command, "@value3", OleDbType.Double, sundry.Amount);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                        ExecuteQuery(command);
                    }
                }

                // Each account gets a line, a folio update over its groups and a daily ledger
                // entry. The signed amount is Amount for the party account and its negation for
                // any other.
                if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0)
                {
                    foreach (EDSAccount account in voucherToSync.Accounts)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleReturnAccountsEntryIntoTran2(), transaction);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)VoucherRecordType.Account);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, account.SerialNo);
                        // For example, a non-party account with Amount 200 is written as -200,
                        // while the party account with 200 stays 200.
                        AddInParameter(command, "@value1", OleDbType.Double, account.IsPartyAccount ? account.Amount : account.Amount * -1);
                        AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
                        ExecuteQuery(command);

                        List<long> parent = null;
                        parent = GetParentGrouplist(account.Code, 0, transaction);
                        parent.Add(account.Code);

                        // The column follows the sign: a positive signed amount uses 22 plus the
                        // month, anything else 10 plus the month. With financialMonth 4, the party
                        // at 200 gives 26 and a non-party at 200 gives 14; a signed 0 also lands
                        // on 14.
                        int folio = ((account.IsPartyAccount ? account.Amount : account.Amount * -1) > 0 ? 22 : 10) + financialMonth;

                        // The folio number and the comma-joined codes are placed into the query
                        // text with string.Format; only the amount is a parameter.
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folio, string.Join(",", parent)), transaction);
                        // Only the size is stored; the direction is carried by which folio column
                        // was chosen.
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        ExecuteQuery(command);

                        // The daily ledger row for this account and date is updated if it exists,
                        // otherwise inserted. The signed value is used to build the statement, and
                        // the absolute Amount is passed as the parameter, as in the folio update.
                        if (CheckAccountingEnteryExistInDailySum(account.Code, datePart, transaction))
                        {
                            command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.IsPartyAccount ? account.Amount : account.Amount * -1), transaction);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                            AddInParameter(command, "@date", OleDbType.Date, datePart);
                            ExecuteQuery(command);
                        }
                        else
                        {
                            // A new ledger row uses masterCode2 0 and the Account master type.
                            command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.IsPartyAccount ? account.Amount : account.Amount * -1), transaction);
                            AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
                            AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                            AddInParameter(command, "@masterType", OleDbType.Integer, (Int32)BusyDomainTable.Account);
                            AddInParameter(command, "@date", OleDbType.Date, datePart);
                            AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                            ExecuteQuery(command);
                        }
                    }
                }

                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        // A cost centre line links the cost centre to its account under the
                        // voucher's code and number.
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", OleDbType.Date, datePart);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        // The amount keeps its sign on this line, while the folio update below
                        // stores its absolute value.
                        AddInParameter(command, "@value1", OleDbType.Double, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery(command);

                        List<long> parent = null;
                        parent = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        parent.Add(costCentre.CostCentreCode);

                        // A cost centre amount is added to the folio of the cost centre and its
                        // groups by the same rule as for accounts; the account's folio is already
                        // updated by its account line. A positive amount uses offset 22, otherwise
                        // 10, and the absolute value is stored.
                        int folio = (costCentre.Amount > 0 ? 22 : 10) + financialMonth;

                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folio, string.Join(",", parent)), transaction);
                        AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }

                // References split by method. A new reference must not exist yet for the account
                // and takes the next reference code; any other method must name an existing
                // reference and keeps the caller's ReferenceCode. These messages start with the
                // account name.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference reference in voucherToSync.AccountReferences)
                    {
                        if (reference.AdjustmentMethodType == (Int16)AccountReferenceMethodType.NewReference)
                        {
                            if (IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.",
                                    GetMasterName((Int32)BusyDomainTable.Account, reference.AccountCode), reference.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoTran3(), transaction);
                            // The counter is read once before the transaction and incremented
                            // after each use, so two new references in one voucher get consecutive
                            // codes, for example 500 and 501.
                            AddInParameter(command, "@refCode", OleDbType.Integer, nextReferenceCode++);
                            AddInParameter(command, "@method", OleDbType.SmallInt, (Int16)AccountReferenceMethodType.NewReference);
                            AddInParameter(command, "@type", OleDbType.SmallInt, (Int16)AccountReferenceType.AfterBillReference);
                            AddInParameter(command, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, reference.Amount);
                        }
                        else
                        {
                            if (!IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.",
                                    GetMasterName((Int32)BusyDomainTable.Account, reference.AccountCode), reference.RefNumber));
                            }

                            // Other methods pass the caller's method value and the
                            // BeforeBillReference type.
                            command = CreateCommand(QueryHelperForAccess.InsertSaleReturnIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", OleDbType.Integer, reference.ReferenceCode);
                            AddInParameter(command, "@method", OleDbType.SmallInt, reference.AdjustmentMethodType);
                            AddInParameter(command, "@type", OleDbType.SmallInt, (Int16)AccountReferenceType.BeforeBillReference);
                            AddInParameter(command, "@No", OleDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", OleDbType.Double, reference.Amount);
                        }

                        // Both branches build the same query, adding five parameters each; these
                        // shared ones are appended after them, so the order must match its
                        // placeholders in both cases.
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)VoucherRecordType.ReferenceAccount);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherNextCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, reference.AccountCode);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, reference.SerialNo);
                        AddInParameter(command, "@date", OleDbType.DBDate, datePart);
                        // The due date is cut to its date part like the voucher date, and mfgDate
                        // reuses the voucher date.
                        AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(reference.DueDate));
                        AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", OleDbType.DBDate, datePart);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                        ExecuteQuery(command);
                    }
                }

                // A check list row is written only when B47 is true. Its creation time is the
                // clock, unlike the header, and its quantities are sums over all items; items of 2
                // and 3 give mainQty 5.
                if (configuration.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);
                    AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);
                    // The voucher code is passed here as BigInt, while the other inserts pass it
                    // as Integer.
                    AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherNextCode);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device ?? string.Empty);
                    ExecuteQuery(command);
                }

                // The tracking row ties UID, MID, Username and Type to the new voucher code and is
                // what the repeat check at the top finds. It is written inside the same
                // transaction as the voucher rows.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", OleDbType.DBDate, DateTime.Now);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                AddInParameter(command, "@sId", OleDbType.Integer, voucherNextCode);
                AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(command);

                // The voucher is committed before the notification, so a failed notification
                // cannot roll it back.
                DropCommand(command, false);
                // Clearing both variables means the finally block receives null for the command
                // and the transaction.
                command = null;
                EndTransaction(transaction, true, true);
                transaction = null;

                // The caller's object is updated after the commit.
                voucherToSync.Code = voucherNextCode;
                // Number is replaced with the number actually written: the generated one in case
                // 1, the caller's in case 2, and empty otherwise.
                voucherToSync.Number = voucherNumber;
                // C1 from the company configuration becomes CurrencyName, and TypeName is derived
                // from Type.
                voucherToSync.CurrencyName = configuration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The notification is sent after the commit. If sending throws, the voucher
                // stays posted.
                if (notificationConfiguration != null)
                {
                    // The notification receives the party, series and user along with the whole
                    // updated voucher, so it sees the new Code and Number.
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode,
                        voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // Always runs, on success, on early return and on exception. A transaction still
                // open here is not committed as complete; after the commit it is null.
                DropCommand(command, false);
                EndTransaction(transaction, isCompleted, true);
            }
        }

        #endregion
    }
}
