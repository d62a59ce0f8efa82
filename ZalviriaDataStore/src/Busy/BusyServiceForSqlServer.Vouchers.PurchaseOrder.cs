/*
 * Writes a purchase order voucher into a Busy company's fiscal-year database inside one SQL
 * transaction, and returns the assigned code and number through the voucher object that was passed
 * in. SavePurchaseOrderVoucher first validates the year. It then looks up a Peddle voucher
 * mapping, so a voucher already stored for the same type, UID, MID and username is not written
 * again, and confirms that every referenced master exists. Next it obtains a voucher code, a
 * reference code and a voucher number, and runs inserts for a header row, an optional narration,
 * per-item rows, voucher tax rows, an optional checklist row and the Peddle mapping. One command
 * variable is reused for every insert, and the finally block ends the transaction with a flag that
 * is true only when every step ran. Notifications are sent after that, and only on success.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EDSItemDiscount = Zalviria.Data.Store.Entities.EDSItemDiscount;
using EDSLedgerBalanceLimit = Zalviria.Data.Store.Entities.EDSLedgerBalanceLimit;
using EDSVoucher = Zalviria.Data.Store.Entities.EDSVoucher;
using EDSVoucherFilter = Zalviria.Data.Store.Entities.EDSVoucherFilter;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    ///     Provides a SQL Server service to perform DS operations in Busy.
    /// </summary>
    internal partial class BusyServiceForSqlServer : SqlServerBase
    {
        #region Purchase Order - Writing

        /// <summary>
        ///     Save Purchase Order voucher type in Busy.
        /// </summary>
        /// <param name="voucherToSync">Voucher containing Purchase Order information that to be saved.</param>
        /// <param name="notificationConfiguration"></param>
        public void SavePurchaseOrderVoucher(EDSPurchaseOrderVoucher voucherToSync,
            EDSNotificationConfiguration notificationConfiguration)
        {
            // Both transaction and command are declared outside the try so the finally block can
            // reach them. Each stays null if an exception or the early return happens before it is
            // assigned.
            SqlTransaction transaction = null;
            // Two places read this flag after the try: EndTransaction in the finally block, and
            // the notification check below it.
            var isTransactionDone = false;
            SqlCommand command = null;

            try
            {
                // The fiscal year comes from the voucher date. That one year picks the database
                // checked here, the start date checked next and the database the connection is
                // switched to below.
                var financialYear = GetFiscalYear(voucherToSync.Date);

                // This is the first of two year checks, and it fails when the year's database is
                // missing. Both checks throw the same message, built from Company.Code and the
                // voucher date, so the text does not say which check failed.
                if (!IsDatabaseExists(GetDatabase(financialYear)))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code,
                        voucherToSync.Date));
                }

                var financialYearStartDate = GetFinancialYearStartDate(financialYear);

                // This is the second check. ValidateFinancialYear compares the year's start date
                // with the voucher date, so a database can exist and the voucher can still be
                // rejected here.
                if (!financialYearStartDate.ValidateFinancialYear(voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code,
                        voucherToSync.Date));
                }

                // This series approval configuration supplies B10 for the approval status in Step
                // 7 and B2, which picks the record types in Steps 9 and 13. It is read before the
                // connection string is changed below.
                var seriesConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode,
                    (short) DSConfigurationObjectType.Series_Purchase_Order, voucherToSync.Type);

                // The connection string is set to the year's database before UpgradeDatabase and
                // before every lookup and write that follows in this method.
                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();

                #region Step 1

                long voucherId;

                // This is the duplicate guard. The same type, UID, MID and username that Step 15
                // stores are used here to find a voucher ID from an earlier sync.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID,
                    voucherToSync.Username))
                {
                    voucherId = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID,
                        voucherToSync.Username);

                    // The mapping alone is not enough. If the mapping exists but the voucher it
                    // names does not, the method falls through and creates a new voucher under a
                    // new code.
                    if (IsVoucherExist(voucherToSync.Type, voucherId))
                    {
                        // This only happens for a voucher that was already saved. The caller gets
                        // back the existing code, and Number and the other fields are not touched.
                        voucherToSync.Code = voucherId;
                        // The finally block still runs, with a null transaction and a false flag.
                        // Because return leaves the method, the notification block is never
                        // reached on this path.
                        return;
                    }
                }

                // Later steps read several flags from this company configuration: B22, B9, B78,
                // B136, B117 and B47, plus C1 for the currency name.
                var purchaseOrderConfiguration = GetCompanyConfiguration((short) DSConfigurationObjectType.Company);

                // When B22 is false, every purchase order is rejected before any master check or
                // write.
                if (!purchaseOrderConfiguration.B22)
                {
                    throw new Exception(string.Format("{0}: Order processing is not enabled.", Company.Code));
                }

                // Each check goes through IsMasterExist with a DSMasterType. The party code is
                // checked against the Customer master type.
                if (!IsMasterExist((byte)DSMasterType.VoucherSeries, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code,
                        voucherToSync.SeriesCode));
                }

                if (!IsMasterExist((byte)DSMasterType.Customer, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code,
                        voucherToSync.PartyCode));
                }

                // The purchase type is checked only when B9 is on, and it is checked against the
                // SalesType master type. When B9 is off, Step 2 overwrites the code, so an
                // unchecked value never reaches the inserts.
                if (purchaseOrderConfiguration.B9 && !IsMasterExist((byte)DSMasterType.SalesType, voucherToSync.PurchaseTypeCode))
                {
                    throw new Exception(string.Format("{0}: PurchaseType master \"{1}\" does not exists.", Company.Code,
                        voucherToSync.PurchaseTypeCode));
                }

                // The godown is checked only when B78 is on. When B78 is off, Step 2 replaces the
                // godown code before any insert.
                if (purchaseOrderConfiguration.B78 && !IsMasterExist((byte)DSMasterType.Godown, voucherToSync.GodownCode))
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code,
                        voucherToSync.GodownCode));
                }

                // A null or empty item list is rejected here, before any code or number is
                // obtained. This also means the sums in Step 14 always run over at least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                }

                // Every item must pass both checks, and the first unknown code throws with that
                // code in the message, so nothing has been written yet.
                foreach (var item in voucherToSync.Items)
                {
                    if (!IsMasterExist((byte)DSMasterType.Item, item.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code,
                            item.Code));
                    }

                    if (!IsMasterExist((byte)DSMasterType.Unit, item.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code,
                            item.Unit));
                    }
                }

                #endregion

                #region Step 2

                // Step 2 changes the caller's voucher object itself. These overwritten values stay
                // on voucherToSync even if a later step throws.
                if (!purchaseOrderConfiguration.B9)
                {
                    voucherToSync.PurchaseTypeCode = 0;
                }

                if (!purchaseOrderConfiguration.B78)
                {
                    // When B78 is off, the godown becomes 201 no matter what the caller sent. That
                    // value then goes into the header row and into every Tran2, Tran3 and item
                    // parameter row.
                    voucherToSync.GodownCode = 201;
                }

                #endregion

                #region Step 3

                // seriesConfiguration1 is used only for C23 in the signature step.
                // seriesConfiguration6 controls voucher numbering in Step 6.
                var seriesConfiguration1 = GetSeriesConfiguration(voucherToSync.SeriesCode,
                    (short) DSConfigurationObjectType.Series);
                var seriesConfiguration6 = GetSeriesConfiguration(voucherToSync.SeriesCode,
                    (short) DSConfigurationObjectType.Series_Purchase_Order);

                #endregion

                #region Step 4

                // The voucher code is obtained before the transaction begins. It is the key shared
                // by every row written below, and it is returned to the caller as Code.
                var voucherCode = GetNextVoucherCode();

                #endregion

                #region Step 5

                // This is only the starting reference code. Step 11 post-increments it once per
                // item.
                var referenceCode = GetNextReferenceCode();

                #endregion

                #region Step 6

                // These defaults remain if I1 matches neither mode. The voucher is then written
                // with an empty number and an auto number of 0.
                var voucherAutoNumber = 0;
                var voucherNumber = string.Empty;

                switch (seriesConfiguration6.I1)
                {
                    case (short) DSSeriesVoucherNoGenerationMode.Auto:
                        // In Auto mode, the next auto number comes from the series, the voucher
                        // date and I2. It is then formatted into the voucher number, together with
                        // the series configuration and the fiscal year.
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date,
                            seriesConfiguration6.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesConfiguration6, voucherAutoNumber,
                            financialYear);
                        break;
                    case (short) DSSeriesVoucherNoGenerationMode.Prompt:
                        // In Prompt mode, the caller's number is used as given, and it is rejected
                        // if the same series and voucher type already hold that number.
                        voucherNumber = voucherToSync.Number;

                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.",
                                Company.Code, voucherNumber));
                        }
                        break;
                }

                #endregion

                #region Step 7

                // The voucher date is split into two parts. The time part feeds creationTime, and
                // the date part feeds every creation, stock, reference and parameter date below.
                // minDate is used only for the narration row.
                var timePart = voucherToSync.Date.GetTimePart();
                var datePart = voucherToSync.Date.GetDatePart();
                var minDate = GetMinDate();

                // The transaction begins only after all validation and lookups are done. A failure
                // before this line has written nothing, and every command created after it is
                // bound to this transaction.
                transaction = BeginTransaction();

                // The header row for the voucher goes into Tran1.
                command = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoTran1(), transaction);

                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, voucherAutoNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                // The voucher Amount is written to both the base-currency amount and the original
                // amount.
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
                // The status is PendingForApproval only when company flag B136 and series flag B10
                // are both true. For example, B136 true with B10 false gives Approved.
                AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt,
                    purchaseOrderConfiguration.B136 && seriesConfiguration.B10
                        ? (short) DSVoucherApprovalStatus.PendingForApproval
                        : (short) DSVoucherApprovalStatus.Approved);

                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, timePart);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, datePart);

                ExecuteQuery(command);

                #endregion

                #region Step 8

                // The narration row is written only for a non-empty narration. A narration made
                // only of spaces passes IsNullOrEmpty and is still written.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);

                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, minDate);

                    ExecuteQuery(command);
                }

                #endregion

                #region Step 8a

                // The signature is saved only when it is not blank and company flag B117 is on.
                // The call gets the series setting C23 and the voucher number from Step 6.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && purchaseOrderConfiguration.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration1.C23, voucherNumber);
                }

                #endregion

                #region Step 9, 10, 11, 12

                // Each item produces one Tran2 row, an optional GST summary row, one Tran3 row,
                // one description row and one row per item parameter.
                foreach (var item in voucherToSync.Items)
                {
                    #region Step 9

                    // The Tran2 insert text is built for Company.Version.
                    command = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoTran2(Company.Version),
                        transaction);

                    // Series flag B2 chooses between the unapproved and the approved item record
                    // type. Step 13 applies the same rule to tax rows.
                    if (!seriesConfiguration.B2)
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt,
                            (short) DSVoucherRecordType.ItemInformation_UnApproved_4);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt,
                            (short) DSVoucherRecordType.ItemInformation_4);
                    }

                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    // Item quantities are stored negated, while the amount stays positive. For
                    // example, Quantity 5 and AltQuantity 10 are written as -5 and -10.
                    AddInParameter(command, "@value1", SqlDbType.Float, item.Quantity * (-1));
                    AddInParameter(command, "@value2", SqlDbType.Float, item.AltQuantity * (-1));
                    AddInParameter(command, "@value3", SqlDbType.Float, item.Amount);

                    // In each unit branch, d1 is the negated quantity in the chosen unit. d2 is
                    // the effective price, taken from the discount when one is present, d4 is the
                    // undiscounted price, and d6 is the negation of d2. cm2 always holds the main
                    // unit and cm3 holds the chosen unit. Any UnitType value other than these
                    // three adds none of these parameters.
                    switch (item.UnitType)
                    {
                        case DSUnitType.Alt:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.AltQuantity * (-1));
                            // Here is an Alt example. With AltPrice 20 and Discount.AltPrice 18,
                            // d2 is 18, d4 is 20 and d6 is -18. With no discount, d2 is 20 and d6
                            // is -20.
                            AddInParameter(command, "@d2", SqlDbType.Float,
                                item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0d);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.AltPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float,
                                item.Discount == null ? item.AltPrice * (-1) : item.Discount.AltPrice * (-1));
                            AddInParameter(command, "@d7", SqlDbType.Float, 0d);
                            // For the Alt unit, d8 is the reciprocal of the conversion factor. A
                            // factor of 4 gives 0.25, and a factor of 0 gives 1 so the division is
                            // never made.
                            AddInParameter(command, "@d8", SqlDbType.Float,
                                item.ConversionFactor == 0 ? 1 : (1/item.ConversionFactor));
                            AddInParameter(command, "@d9", SqlDbType.Float,
                                item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float,
                                item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.AltUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int,
                                item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar,
                                item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Main:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.Quantity * (-1));
                            AddInParameter(command, "@d2", SqlDbType.Float,
                                item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0d);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.Price);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float,
                                item.Discount == null ? item.Price*(-1) : item.Discount.Price*(-1));
                            AddInParameter(command, "@d7", SqlDbType.Float, 0d);
                            // For the Main unit, the conversion factor is always 1, and cm3
                            // repeats the main unit.
                            AddInParameter(command, "@d8", SqlDbType.Float, 1);
                            AddInParameter(command, "@d9", SqlDbType.Float,
                                item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float,
                                item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm7", SqlDbType.Int,
                                item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar,
                                item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                        case DSUnitType.Packaging:
                            AddInParameter(command, "@d1", SqlDbType.Float, item.PkgQuantity * (-1));
                            AddInParameter(command, "@d2", SqlDbType.Float,
                                item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d3", SqlDbType.Float, 0d);
                            AddInParameter(command, "@d4", SqlDbType.Float, item.PkgPrice);
                            AddInParameter(command, "@d5", SqlDbType.Float, item.AmountWithTax);
                            AddInParameter(command, "@d6", SqlDbType.Float,
                                item.Discount == null ? item.PkgPrice*(-1) : item.Discount.Price*(-1));
                            AddInParameter(command, "@d7", SqlDbType.Float, 0d);
                            // For Packaging, the factor is used as it is, not inverted. A
                            // PkgConversionFactor of 12 gives 12, and 0 gives 1.
                            AddInParameter(command, "@d8", SqlDbType.Float,
                                item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor);
                            AddInParameter(command, "@d9", SqlDbType.Float,
                                item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", SqlDbType.Float,
                                item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", SqlDbType.Int, item.Unit);
                            AddInParameter(command, "@cm3", SqlDbType.Int, item.PkgUnit);
                            AddInParameter(command, "@cm7", SqlDbType.Int,
                                item.Discount == null ? 0 : item.Discount.Code);
                            AddInParameter(command, "@c1", SqlDbType.VarChar,
                                item.Discount == null ? string.Empty : item.Discount.Value);
                            break;
                    }

                    // Tax columns are filled only for item-wise taxation. For an intra-state
                    // voucher, d11 is the total of all three amounts. For example, CGST 9 percent
                    // with 45, SGST 9 percent with 45 and IGST 0 give d11 90, d12 9, d14 45, d33 9
                    // and d34 45.
                    if (voucherToSync.RegionType == DSRegionType.Intra_State &&
                        voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", SqlDbType.Float,
                            item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, item.Tax.CgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, item.Tax.CgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, item.Tax.SgstRate);
                        AddInParameter(command, "@d34", SqlDbType.Float, item.Tax.SgstAmount);
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State &&
                             voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // For an inter-state voucher with IGST 18 percent and an amount of 90, d11
                        // and d14 are 90, d12 is 18, and the second pair is 0.
                        AddInParameter(command, "@d11", SqlDbType.Float, item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", SqlDbType.Float, item.Tax.IgstRate);
                        AddInParameter(command, "@d14", SqlDbType.Float, item.Tax.IgstAmount);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0d);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0d);
                    }
                    else
                    {
                        // Any other combination of region and taxation type, including taxation
                        // that is not item-wise, writes zeros to all five tax columns.
                        AddInParameter(command, "@d11", SqlDbType.Float, 0);
                        AddInParameter(command, "@d12", SqlDbType.Float, 0);
                        AddInParameter(command, "@d14", SqlDbType.Float, 0);
                        AddInParameter(command, "@d33", SqlDbType.Float, 0);
                        AddInParameter(command, "@d34", SqlDbType.Float, 0);
                    }

                    // These parameters are set for every unit type and every tax case.
                    AddInParameter(command, "@d18", SqlDbType.Float, item.MRPPrice);
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", SqlDbType.Int, voucherToSync.PurchaseTypeCode);

                    AddInParameter(command, "@cfMode", SqlDbType.SmallInt, 1); //Tax computation wise
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);

                    ExecuteQuery(command);

                    #endregion

                    #region Step 10

                    // Only versions "17" and "18", compared as strings, get the GST summary row.
                    // This step runs whatever the taxation type, and an item without a Tax gets
                    // zeros. Intra-state fills the first pair with CGST
                    // and the second with SGST. Anything else puts IGST in the first pair and 0 in
                    // the second.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleIntoVchGSTSumItemWise(),
                            transaction);

                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@itemCode", SqlDbType.Int, item.Code);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", SqlDbType.Int, item.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                        AddInParameter(command, "@hsnCode", SqlDbType.VarChar, item.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", SqlDbType.VarChar, item.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
                        // Here the quantities go in positive, unlike the negated values in Step 9.
                        // Both taxableAmt and actualSaleAmt receive item.Amount.
                        AddInParameter(command, "@taxableAmt", SqlDbType.Float, item.Amount);
                        // With CgstRate 9 and SgstRate 9 on an intra-state voucher, taxRate and
                        // taxRate1 are both 9. With IgstRate 18 on an inter-state voucher, they
                        // are 18 and 0.
                        AddInParameter(command, "@taxRate", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", SqlDbType.Float, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", SqlDbType.SmallInt, 0); //0 Local 1 OutState
                        AddInParameter(command, "@zeroTaxType", SqlDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", SqlDbType.Float, item.Amount);
                        AddInParameter(command, "@itemMainQty", SqlDbType.Float, item.Quantity);
                        AddInParameter(command, "@itemAltQty", SqlDbType.Float, item.AltQuantity);

                        ExecuteQuery(command);
                    }

                    #endregion

                    #region Step 11

                    // Each item gets one Tran3 row, keyed by voucher code and item code, with the
                    // party in masterCode2.
                    command = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoTran3(), transaction);

                    // The post-increment gives the first item the starting value. A start of 1000
                    // with three items gives 1000, 1001 and 1002. The counter is local and is not
                    // stored back anywhere.
                    AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
                    // Unlike Step 9, this record type does not depend on series flag B2.
                    AddInParameter(command, "@recType", SqlDbType.SmallInt,
                        (short) DSVoucherRecordType.ItemInformation_4);
                    AddInParameter(command, "@method", SqlDbType.SmallInt, (short) 1);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, item.Code);
                    AddInParameter(command, "@masterCode2", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, 1);
                    AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                    AddInParameter(command, "@dueDate", SqlDbType.DateTime, datePart);
                    // The reference number is built from the voucher number and the item's serial
                    // number, so items in one voucher get different references.
                    AddInParameter(command, "@No", SqlDbType.VarChar,
                        BusyUtility.GetReferenceNumber(voucherNumber, item.SerialNo));
                    AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
                    AddInParameter(command, "@type", SqlDbType.SmallInt, 1); //Header=1, Item wise=2
                    // Both quantities and the new reference amount are negated, while the price
                    // and alt price stay positive.
                    AddInParameter(command, "@value1", SqlDbType.Float, item.Quantity * (-1));
                    AddInParameter(command, "@value2", SqlDbType.Float, item.AltQuantity * (-1));
                    AddInParameter(command, "@value3", SqlDbType.Float, item.Price);
                    AddInParameter(command, "@balance1", SqlDbType.Float, item.AltPrice);
                    AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@mfgDate", SqlDbType.DateTime, datePart);
                    AddInParameter(command, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(command, "@newRefAmount", SqlDbType.Float, item.Amount * (-1));

                    ExecuteQuery(command);

                    #endregion

                    #region Step 11a

                    // A description row is written for every item. Missing descriptions are stored
                    // as empty strings, so the row is written even when all three are empty.
                    command = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoItemDesc(), transaction);

                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@desc1", SqlDbType.VarChar, item.Description1 ?? string.Empty);
                    AddInParameter(command, "@desc2", SqlDbType.VarChar, item.Description2 ?? string.Empty);
                    AddInParameter(command, "@desc3", SqlDbType.VarChar, item.Description3 ?? string.Empty);

                    ExecuteQuery(command);

                    #endregion

                    #region Step 12

                    // Each item parameter adds one row with record type 2. Its quantities and
                    // amount are negated, in the same way as the item quantities.
                    foreach (var parameter in item.Parameters)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version),
                            transaction);

                        AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short) 2);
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
                        AddInParameter(command, "@quantity", SqlDbType.Float, parameter.Quantity * (-1));
                        AddInParameter(command, "@altQuantity", SqlDbType.Float, parameter.AltQuantity * (-1));
                        AddInParameter(command, "@price", SqlDbType.Float, parameter.Price);
                        AddInParameter(command, "@altPrice", SqlDbType.Float, parameter.AltPrice);
                        AddInParameter(command, "@amount", SqlDbType.Float, parameter.Amount * (-1));

                        // Versions 16, 17 and 18, compared as strings, also get d7 to d9. d7 holds
                        // the negated amount, and d8 and d9 hold the two prices. Every version
                        // gets d6, with a factor of 0 mapped to 1.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d6", SqlDbType.Float,
                                parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                            AddInParameter(command, "@d7", SqlDbType.Float, parameter.Amount * (-1));
                            AddInParameter(command, "@d8", SqlDbType.Float, parameter.Price);
                            AddInParameter(command, "@d9", SqlDbType.Float, parameter.AltPrice);
                        }
                        else
                        {
                            AddInParameter(command, "@d6", SqlDbType.Float,
                                parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                        }

                        ExecuteQuery(command);
                    }

                    #endregion
                }

                #endregion

                #region Step 13

                // Voucher taxes are optional. A null or empty list skips this step.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (var voucherTax in voucherToSync.VoucherTaxes)
                    {
                        // The record type follows series flag B2 in the same way as the item rows
                        // in Step 9.
                        command = CreateCommand(QueryHelperForSqlServer.InsertSaleBillSundryIntoTran2(), transaction);

                        if (!seriesConfiguration.B2)
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt,
                                (short) DSVoucherRecordType.TaxInformation_UnApproved_10);
                        }
                        else
                        {
                            AddInParameter(command, "@recType", SqlDbType.SmallInt,
                                (short) DSVoucherRecordType.TaxInformation_10);
                        }

                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, voucherTax.Code);
                        AddInParameter(command, "@cm1", SqlDbType.Int, voucherTax.SaleAccountCode);
                        AddInParameter(command, "@cm2", SqlDbType.Int, voucherTax.PartyAccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, voucherTax.SerialNo);
                        // When Rate is present, value2 is the voucher's PurchaseAmount. For
                        // example, Rate 5, PurchaseAmount 1000 and Amount 50 give 5, 1000 and 50.
                        // When Rate is null, value1 and value2 are both 0 and only the amount is
                        // kept.
                        AddInParameter(command, "@value1", SqlDbType.Float, voucherTax.Rate ?? 0);
                        AddInParameter(command, "@value2", SqlDbType.Float, voucherTax.Rate.HasValue ? voucherToSync.PurchaseAmount : 0);
                        AddInParameter(command, "@value3", SqlDbType.Float, voucherTax.Amount);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);

                        ExecuteQuery(command);
                    }
                }

                #endregion

                #region Step 14

                // The checklist row is written only when company flag B47 is on.
                if (purchaseOrderConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);

                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, 2); //Voucher
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, 1); //Insert
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    // The creation time here is the current clock time, not the voucher date used
                    // everywhere else.
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    // These totals add the positive item quantities. For example, items with
                    // quantities 2 and 3 give 5.
                    AddInParameter(command, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t1=>t1.Quantity));
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t1=>t1.AltQuantity));
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);

                    ExecuteQuery(command);
                }

                #endregion

                #region Step 15

                // The mapping stores the same type, UID, MID and username that Step 1 passes to
                // IsPeddleVoucherExist, with the new voucher code as sId. It is written in the
                // same transaction as the voucher rows.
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

                // Results are copied back to the caller only after every write has run. If a step
                // throws, Code and Number on voucherToSync keep their incoming values, although
                // the Step 2 changes remain.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                // The currency name comes from company setting C1. TypeName comes from the voucher
                // type through GetVoucherName(false).
                voucherToSync.CurrencyName = purchaseOrderConfiguration.C1;
                voucherToSync.TypeName = voucherToSync.Type.GetVoucherName(false);

                // This is set only after every write has succeeded, and
                // EndTransaction receives it. On the early return above the flag stays false and
                // the transaction is still null.
                isTransactionDone = true;
            }
            finally
            {
                // This runs on success, on an exception and on the early return. It receives the
                // last command assigned, which is null if the method stopped before Step 7.
                DropCommand(command, false);
                // On the early return, or on a failure before BeginTransaction, this is called
                // with a null transaction and a false flag.
                EndTransaction(transaction, isTransactionDone, true);
            }

            #region Send Sms & Email

            // Notices go out only after the voucher has been committed.
            if (isTransactionDone && notificationConfiguration != null)
            {
                // The voucher passed here already carries the Code, Number, CurrencyName and
                // TypeName that were set just before the finally block.
                SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode,
                    voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }

            #endregion
        }

        #endregion
    }
}
