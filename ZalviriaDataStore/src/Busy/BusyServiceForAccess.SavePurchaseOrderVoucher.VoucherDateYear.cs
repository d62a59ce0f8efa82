/*
 * Writes one purchase order voucher into the Access database for its fiscal year, using helpers
 * from the partial BusyServiceForAccess class for configuration lookups, master checks, numbering
 * and parameterised commands. The steps run in a fixed order. It selects and checks the year's
 * database, then skips the save if a peddle row shows the voucher is already stored. It validates
 * the referenced masters, reserves codes and a voucher number, and then inserts header, item, tax,
 * checklist and peddle rows inside one OleDb transaction. After the commit it copies the assigned
 * values back onto the input object and may send a notification.
 */
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Tally;
using Zalviria.Win.Core;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Internal Members

        #region Public Members

        /// <summary>
        /// Saves the voucher and changes the object passed in. On success it fills Code, Number,
        /// CurrencyName and TypeName, and it may first replace PurchaseTypeCode and GodownCode with
        /// defaults. If a matching peddle row and voucher already exist, it only sets Code and
        /// returns. A null notificationConfiguration skips the notification. Every validation
        /// failure throws before the transaction begins.
        /// </summary>
        public void SavePurchaseOrderVoucher(EDSPurchaseOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            #region Declaration
            // Declared outside the try so the finally block can reach it. It stays null until
            // BeginTransaction and is set back to null right after the commit, so the finally
            // block only ends a transaction that was never committed.
            OleDbTransaction transaction = null;
            bool isTransactionSuccess = false;
            // Reassigned for each insert. The last one is dropped before the commit, and the
            // finally block drops whichever command is current when an exception escapes.
            OleDbCommand command = null;
            #endregion

            #region Execution
            // There is no catch here, so every exception thrown below, validation messages
            // included, reaches the caller once the finally block has run.
            try
            {
                // The fiscal year taken from the voucher date decides which database file the
                // whole save runs against. The same year is passed to the auto-number formatter
                // later.
                short year = GetFiscalYear(voucherToSync.Date);
                // If no database file exists for the computed year, the save stops here with the
                // financial-year error, before the connection is switched.
                if (!File.Exists(GetDatabase(year)))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                DateTime startDate = GetFinancialYearStartDate(year);
                // A second check on the same date. Even when the file exists,
                // ValidateFinancialYear must accept the date against the year's start date, or the
                // same message is thrown.
                if (!BusyUtility.ValidateFinancialYear(startDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                // Read before SetConnectionString switches to the year's database. Its B10 flag
                // later sets the header's approval status, and its B2 flag picks the record types
                // for item and tax rows.
                BusyConfiguration seriesVoucherApprovalConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);

                // From here on, every lookup, master check, code generator and insert uses the
                // fiscal year's database chosen above. UpgradeDatabase is called after the switch,
                // so it works on that database.
                SetConnectionString(GetDatabase(year));
                UpgradeDatabase();

                #region Peddle
                long peddleId;
                // Duplicate guard. A peddle row keyed by type, UID, MID and user name marks a
                // voucher saved by an earlier call, which lets a repeated sync return without
                // inserting the order twice.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleId = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // The peddle row alone is not enough. If the voucher it points to no longer
                    // exists, execution falls through, the voucher is saved again and a new peddle
                    // row is added at the end.
                    if (IsVoucherExist(voucherToSync.Type, peddleId))
                    {
                        // Only Code is set on this path. Number, CurrencyName and TypeName keep
                        // whatever the caller passed, and no notification is sent.
                        voucherToSync.Code = peddleId;
                        return;
                    }
                }
                #endregion

                #region Validation

                // Company configuration 5 supplies the flags tested in this method. B22 must be on
                // or nothing is saved, and B9 and B78 make purchase type and godown required
                // masters. B136, B117 and B47 later control the approval status, the signature and
                // the checklist row.
                BusyConfiguration companyConfiguration = GetCompanyConfiguration(5);
                if (!companyConfiguration.B22)
                {
                    throw new Exception(string.Format("{0}: Order processing is not enabled.", Company.Code));
                }
                // IsMasterExist takes a master kind and a code. The kinds used here match their
                // error messages: 21 series, 2 party, 14 purchase type, 11 godown, 6 item and 8
                // unit.
                if (!IsMasterExist(21, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }
                if (!IsMasterExist(2, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }
                // Purchase type is checked only when B9 is set. When B9 is off, the code is
                // overwritten with 0 further down, so any value sent is ignored.
                if (companyConfiguration.B9 && !IsMasterExist(14, voucherToSync.PurchaseTypeCode))
                {
                    throw new Exception(string.Format("{0}: PurchaseType master \"{1}\" does not exists.", Company.Code, voucherToSync.PurchaseTypeCode));
                }
                // In the same way, godown is checked only under B78. Otherwise every row gets
                // godown 201 instead of the value sent.
                if (companyConfiguration.B78 && !IsMasterExist(11, voucherToSync.GodownCode))
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                }
                // A null or empty item list is rejected here, so the per-item inserts and the
                // later Sum calls always have at least one item.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                }
                // Every item and unit is checked before anything is written, so one bad line
                // rejects the whole voucher and leaves no partial order.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    if (!IsMasterExist(6, item.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));
                    }
                    if (!IsMasterExist(8, item.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                    }
                }

                #endregion

                #region Variables
                // These defaults are written back onto voucherToSync. They reach the header, item,
                // GST summary, reference and peddle rows alike, and the caller sees them after the
                // call.
                voucherToSync.PurchaseTypeCode = companyConfiguration.B9 ? voucherToSync.PurchaseTypeCode : 0;
                voucherToSync.GodownCode = companyConfiguration.B78 ? voucherToSync.GodownCode : 201;
                // Series configuration 1 is used only for its C23 value when saving the signature.
                // Configuration 6 drives numbering through I1 and I2 and is also passed to the
                // number formatter.
                BusyConfiguration seriesNumberConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration seriesNumberConfiguration6 = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);
                // Both codes are taken before the transaction begins. voucherCode identifies every
                // row written for this voucher, and referenceCode is the first of a run that grows
                // by one per item.
                long voucherCode = GetNextVoucherCode();
                long referenceCode = GetNextReferenceCode();
                int voucherNumber = 0;
                string voucherNo = string.Empty;
                // I1 picks the numbering mode. Mode 1 generates the next auto number for the
                // series and date, and mode 2 takes the caller's Number and rejects it if it
                // already exists for the series and type. Any other value leaves voucherNumber at
                // 0 and voucherNo empty.
                switch (seriesNumberConfiguration6.I1)
                {
                    case 1:
                        voucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesNumberConfiguration6.I2);
                        voucherNo = BusyUtility.GetVoucherNumber(seriesNumberConfiguration6, voucherNumber, year);
                        break;
                    // In manual mode voucherNumber stays 0, so the header's autoVchNo column gets
                    // 0 and only the text number identifies the voucher.
                    case 2:
                        voucherNo = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNo))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNo));
                        }
                        break;
                }
                // The voucher date is split in two. The time part goes only to the header's
                // creationTime, and the date part fills the date columns of the header, item,
                // reference, parameter and tax rows. minDate is used only for the other-info row.
                DateTime time = GetTimePart(voucherToSync.Date);
                DateTime date = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();
                #endregion

                #region Save Header Details

                #region Transaction

                // From here until the commit after the peddle row, every insert shares this
                // transaction and is committed or undone together.
                transaction = BeginTransaction();

                #region Save Header

                // The header row is written once per voucher and keyed by voucherCode. The amount
                // goes into both the current and the original amount columns, and masterCode1 and
                // masterCode2 carry the party and the godown.
                command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoTran1(), transaction);
                AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNo);
                AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherNumber);
                AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                // Approval status is 2 only when both the company flag B136 and the series flag
                // B10 are on, and 0 otherwise. For example, B136 true with B10 false gives 0.
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, companyConfiguration.B136 && seriesVoucherApprovalConfiguration.B10 ? 2 : 0);
                AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", OleDbType.Date, time);
                AddInParameter(command, "@creationDate", OleDbType.Date, date);
                AddInParameter(command, "@stockUpdationDate", OleDbType.Date, date);

                ExecuteQuery(command);
                #endregion

                #region Save Other Info
                // The other-info row is written only when there is a narration. A null or empty
                // narration leaves no row at all.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(command, "@date", OleDbType.Date, minDate);
                    ExecuteQuery(command);
                }
                #endregion

                #region Save Signature
                // The signature is passed on only when it contains non-whitespace text and company
                // flag B117 is on. The call gets no transaction and runs between the header
                // inserts and the item rows.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesNumberConfiguration.C23, voucherNo);
                }
                #endregion
                #endregion

                #endregion

                #region Save Items

                // For each item, rows go in this order: the item line, the GST summary on versions
                // 17 and 18, a reference row, a description row, then one row per item parameter.
                // All of them carry voucherCode and item.SerialNo to tie them together.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    #region Save Items
                    // The insert text depends on Company.Version, in step with the version-only
                    // columns d33 and d34 added further down.
                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoTran2(Company.Version), transaction);
                    // Record type 15 is used when the series flag B2 is off, and 4 when it is on.
                    // The voucher tax rows follow the same flag with 10 and 3.
                    if (!seriesVoucherApprovalConfiguration.B2)
                    {
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)15);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)4);
                    }
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNo);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                    // Quantities are stored negated, while value3 keeps the amount positive. For
                    // example, Quantity 5 and AltQuantity 60 are stored as -5 and -60.
                    AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * -1);
                    AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * -1);
                    AddInParameter(command, "@value3", OleDbType.Double, item.Amount);
                    // UnitType picks the quantity, price and conversion factor that describe the
                    // line. In each branch, d2 is the discount's price when a Discount is attached
                    // and the plain price otherwise, and d6 is that price negated. d4 is the
                    // undiscounted price for that unit, and cm2 holds item.Unit.
                    switch (item.UnitType)
                    {
                        case DSUnitType.Alt:
                            AddInParameter(command, "@d1", OleDbType.Double, item.AltQuantity * -1);
                            AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
                            AddInParameter(command, "@d3", OleDbType.Double, 0d);
                            AddInParameter(command, "@d4", OleDbType.Double, item.AltPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.AltPrice * -1 : item.Discount.AltPrice * -1);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            // The alternate line stores the reciprocal of ConversionFactor. A
                            // factor of 0 is treated as 1, which avoids dividing by zero.
                            AddInParameter(command, "@d8", OleDbType.Double, (item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor));
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.AltUnit);
                            // cm7 and c1 hold the discount's code and value text, or 0 and an
                            // empty string when there is no discount. The same pattern repeats in
                            // the other two branches.
                            AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0d : item.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.LongVarWChar, item.Discount != null ? item.Discount.Value ?? string.Empty : string.Empty);
                            break;
                        case DSUnitType.Main:
                            AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * -1);
                            AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0d);
                            AddInParameter(command, "@d4", OleDbType.Double, item.Price);
                            AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.Price * -1 : item.Discount.Price * -1);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            // A main-unit line has no conversion, so d8 is fixed at 1 and both
                            // unit columns, cm2 and cm3, hold item.Unit.
                            AddInParameter(command, "@d8", OleDbType.Double, 1);
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0d : item.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.LongVarWChar, item.Discount != null ? item.Discount.Value ?? string.Empty : string.Empty);
                            break;
                        case DSUnitType.Packaging:
                            AddInParameter(command, "@d1", OleDbType.Double, item.PkgQuantity * -1);
                            // With a discount, the packaging branch takes Discount.Price, the same
                            // field the main-unit branch uses.
                            AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.PkgPrice : item.Discount.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, 0d);
                            AddInParameter(command, "@d4", OleDbType.Double, item.PkgPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.PkgPrice * -1 : item.Discount.Price * -1);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            // Unlike the alternate branch, the packaging factor is stored as it is
                            // rather than inverted, again with 0 replaced by 1.
                            AddInParameter(command, "@d8", OleDbType.Double, (item.PkgConversionFactor == 0 ? 1 : item.PkgConversionFactor));
                            AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
                            AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.PkgUnit);
                            AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0d : item.Discount.Code);
                            AddInParameter(command, "@c1", OleDbType.LongVarWChar, item.Discount != null ? item.Discount.Value ?? string.Empty : string.Empty);
                            break;
                    }
                    // Item-level tax columns are filled only for item-wise taxation. A local
                    // voucher stores the sum of all three amounts in d11, CGST rate and amount in
                    // d12 and d14, and SGST in d33 and d34 on versions 17 and 18. For example,
                    // CGST 90, SGST 90 and IGST 0 at 9% give d11 180, d12 9 and d14 90.
                    if (voucherToSync.RegionType == DSRegionType.Local && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        AddInParameter(command, "@d11", OleDbType.Double, item.Tax.CgstAmount + item.Tax.SgstAmount + item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, item.Tax.CgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, item.Tax.CgstAmount);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, item.Tax.SgstRate);
                            AddInParameter(command, "@d34", OleDbType.Double, item.Tax.SgstAmount);
                        }
                    }
                    else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise)
                    {
                        // An inter-state voucher stores IGST in d11, d12 and d14, and zeros in the
                        // SGST columns.
                        AddInParameter(command, "@d11", OleDbType.Double, item.Tax.IgstAmount);
                        AddInParameter(command, "@d12", OleDbType.Double, item.Tax.IgstRate);
                        AddInParameter(command, "@d14", OleDbType.Double, item.Tax.IgstAmount);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0d);
                            AddInParameter(command, "@d34", OleDbType.Double, 0d);
                        }
                    }
                    else
                    {
                        // Any other region or taxation type writes zeros, so the version's query
                        // still receives every tax parameter it expects.
                        AddInParameter(command, "@d11", OleDbType.Double, 0d);
                        AddInParameter(command, "@d12", OleDbType.Double, 0d);
                        AddInParameter(command, "@d14", OleDbType.Double, 0d);
                        if (Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d33", OleDbType.Double, 0d);
                            AddInParameter(command, "@d34", OleDbType.Double, 0d);
                        }
                    }
                    // These trailing columns are the same for every unit type. cm1 repeats the
                    // party, and cm4 repeats the purchase type, which may have been replaced by
                    // the default.
                    AddInParameter(command, "@d18", OleDbType.Double, item.MRPPrice);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                    AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
                    AddInParameter(command, "@creationDate", OleDbType.DBDate, date);
                    ExecuteQuery(command);
                    // The GST summary row exists only for versions 17 and 18. It reads item.Tax
                    // whatever the taxation type; an item without Tax gets zeros. Any region
                    // other than Local is handled as inter-state here.
                    if (Company.Version == "17" || Company.Version == "18")
                    {
                        // Both state columns take the party's state values. actualSaleAmt is the
                        // voucher-wide PurchaseAmount, repeated on every item's summary row.
                        command = CreateCommand(QueryHelperForAccess.InsertSaleIntoVchGSTSumItemWise(), transaction);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNo);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@taxCatCode", OleDbType.Integer, item.TaxCategoryCode);
                        AddInParameter(command, "@stptCode", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                        AddInParameter(command, "@hsnCode", OleDbType.VarChar, item.HsnCode ?? string.Empty);
                        AddInParameter(command, "@seNo", OleDbType.VarChar, item.SeNo ?? string.Empty);
                        AddInParameter(command, "@partyStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@partyStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@bdStateTinDigit", OleDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
                        AddInParameter(command, "@bdStateCode", OleDbType.Integer, voucherToSync.PartyStateCode);
                        AddInParameter(command, "@taxableAmt", OleDbType.Double, item.Amount);
                        // For a local voucher, the first rate and amount are CGST and the second
                        // pair is SGST. Otherwise the first pair is IGST and the second pair is 0.
                        // For example, an inter-state line with IGST rate 18 and amount 180 gives
                        // taxRate 18, taxAmt 180, taxRate1 0 and taxAmt1 0.
                        AddInParameter(command, "@taxRate", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.CgstRate : item.Tax.IgstRate));
                        AddInParameter(command, "@taxRate1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.SgstRate : 0));
                        AddInParameter(command, "@taxAmt", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.CgstAmount : item.Tax.IgstAmount));
                        AddInParameter(command, "@taxAmt1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Local ? item.Tax.SgstAmount : 0));
                        AddInParameter(command, "@locType", OleDbType.SmallInt, 0);
                        AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);
                        AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.PurchaseAmount);
                        // Unlike the item line, quantities in the summary row are stored as
                        // positive values.
                        AddInParameter(command, "@itemMainQty", OleDbType.Double, item.Quantity);
                        AddInParameter(command, "@itemAltQty", OleDbType.Double, item.AltQuantity);
                        ExecuteQuery(command);
                    }
                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoTran3(), transaction);
                    // The post-increment gives each item its own reference code. For example, if
                    // GetNextReferenceCode returned 500, three items get 500, 501 and 502.
                    AddInParameter(command, "@refCode", OleDbType.Integer, referenceCode++);
                    AddInParameter(command, "@recType", OleDbType.SmallInt, (short)4);
                    AddInParameter(command, "@method", OleDbType.SmallInt, (short)1);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.PartyCode);
                    AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                    AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@date", OleDbType.Date, date);
                    AddInParameter(command, "@dueDate", OleDbType.Date, date);
                    AddInParameter(command, "@no", OleDbType.VarChar, BusyUtility.GetReferenceNumber(voucherNo, item.SerialNo));
                    AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                    AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                    // Quantities and newRefAmount are negated as in the item line, while value3
                    // and balance1 carry the main and alternate prices unchanged. The voucher date
                    // also fills dueDate and mfgDate.
                    AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * -1);
                    AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * -1);
                    AddInParameter(command, "@value3", OleDbType.Double, item.Price);
                    AddInParameter(command, "@balance1", OleDbType.Double, item.AltPrice);
                    AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@mfgDate", OleDbType.Date, date);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@newRefAmount", OleDbType.Double, item.Amount * -1);
                    ExecuteQuery(command);
                    #endregion

                    #region Save Item Description

                    // One description row is written per item even when all three descriptions are
                    // null, because nulls become empty strings.
                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoItemDesc(), transaction);
                    AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
                    AddInParameter(command, "@desc1", OleDbType.VarChar, item.Description1 ?? string.Empty);
                    AddInParameter(command, "@desc2", OleDbType.VarChar, item.Description2 ?? string.Empty);
                    AddInParameter(command, "@desc3", OleDbType.VarChar, item.Description3 ?? string.Empty);
                    ExecuteQuery(command);

                    #endregion
                    #region Item Parameter

                    // One row is written for each entry in item.Parameters, with recType 2 and
                    // with quantities and amount negated.
                    foreach (EDSItemParameter parameter in item.Parameters)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), transaction);
                        AddInParameter(command, "@date", OleDbType.Date, date);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNo);
                        AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)2);
                        AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@serialNo", OleDbType.SmallInt, parameter.SerialNo);
                        AddInParameter(command, "@p1Value", OleDbType.VarChar, parameter.P1Value ?? string.Empty);
                        AddInParameter(command, "@p2Value", OleDbType.VarChar, parameter.P2Value ?? string.Empty);
                        AddInParameter(command, "@p3Value", OleDbType.VarChar, parameter.P3Value ?? string.Empty);
                        AddInParameter(command, "@p1Alias", OleDbType.VarChar, parameter.P1Alias ?? string.Empty);
                        AddInParameter(command, "@p2Alias", OleDbType.VarChar, parameter.P2Alias ?? string.Empty);
                        AddInParameter(command, "@p3Alias", OleDbType.VarChar, parameter.P3Alias ?? string.Empty);
                        AddInParameter(command, "@quantity", OleDbType.Double, parameter.Quantity * -1);
                        AddInParameter(command, "@altQuantity", OleDbType.Double, parameter.AltQuantity * -1);
                        AddInParameter(command, "@price", OleDbType.Double, parameter.Price);
                        AddInParameter(command, "@altPrice", OleDbType.Double, parameter.AltPrice);
                        AddInParameter(command, "@amount", OleDbType.Double, parameter.Amount * -1);
                        // Versions 16, 17 and 18 take three more columns: the negated amount and
                        // the two prices again in d7 to d9. Other versions get only d6. The query
                        // text is chosen by the same version, so the parameter list has to match
                        // it.
                        if (Company.Version == "16" || Company.Version == "17" || Company.Version == "18")
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                            AddInParameter(command, "@d7", OleDbType.Double, parameter.Amount * -1);
                            AddInParameter(command, "@d8", OleDbType.Double, parameter.Price);
                            AddInParameter(command, "@d9", OleDbType.Double, parameter.AltPrice);
                        }
                        else
                        {
                            AddInParameter(command, "@d6", OleDbType.Double, parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor);
                        }
                        ExecuteQuery(command);
                    }
                    #endregion

                }
                #endregion

                #region Save Taxes

                // Voucher-level taxes are optional. A null or empty list writes no tax rows.
                if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
                {
                    foreach (EDSVoucherTax tax in voucherToSync.VoucherTaxes)
                    {
                        command = CreateCommand(QueryHelperForAccess.InsertSaleBillSundryIntoTran2(), transaction);
                        // Same approval switch as the item lines: 10 when B2 is off and 3 when it
                        // is on.
                        if (!seriesVoucherApprovalConfiguration.B2)
                        {
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)10);
                        }
                        else
                        {
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)3);
                        }
                        AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNo);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, tax.Code);
                        AddInParameter(command, "@cm1", OleDbType.Integer, tax.SaleAccountCode);
                        AddInParameter(command, "@cm2", OleDbType.Integer, tax.PartyAccountCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, tax.SerialNo);
                        // value1 is the rate or 0, value2 is the purchase amount only when a rate
                        // is given, and value3 is the tax amount. For example, rate 5 on
                        // PurchaseAmount 1000 with Amount 50 stores 5, 1000 and 50, while a tax
                        // with no rate stores 0, 0 and 50.
                        AddInParameter(command, "@value1", OleDbType.Double, tax.Rate ?? 0);
                        AddInParameter(command, "@value2", OleDbType.Double, tax.Rate == null ? 0 : voucherToSync.PurchaseAmount);
                        AddInParameter(command, "@value3", OleDbType.Double, tax.Amount);
                        AddInParameter(command, "@creationDate", OleDbType.DBDate, date);
                        ExecuteQuery(command);
                    }
                }

                #endregion

                #region Save Check List
                // The checklist row is written only under company flag B47. It uses the current
                // clock time rather than the voucher's time.
                if (companyConfiguration.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);
                    AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherCode);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    // Totals are summed over all items as positive quantities. For example, items
                    // with quantities 2 and 3 give mainQty 5.
                    AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(command);
                }
                #endregion

                #region Save Peddle
                // The peddle row links the caller's UID, MID and user name to voucherCode, and it
                // is what the duplicate check near the start finds on a later call with the same
                // identifiers. It is the last insert inside the transaction.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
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

                // The order is committed before the notification, so a failed notification
                // cannot roll it back.
                DropCommand(command, false);
                // Setting command and transaction to null after ending them stops the finally
                // block from acting on them a second time.
                command = null;
                EndTransaction(transaction, true, true);
                transaction = null;

                // Results are copied onto the input only after the commit, so a failed save leaves
                // Code and Number as the caller sent them. Only the defaults set earlier may have
                // changed.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNo;
                // These are filled before the notification call, which receives the whole voucher
                // object.
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // The notification runs after the commit. If sending throws, the order stays saved.
                if (notificationConfiguration != null)
                {
                    SendSmsOrEmail<EDSPurchaseOrderVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username,
                                                            voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // The finally block runs on every exit, including the early duplicate return and
                // thrown validation errors. At those points, and after the commit, command and
                // transaction may be null; isTransactionSuccess stays false, so an open
                // transaction is rolled back.
                DropCommand(command, false);
                EndTransaction(transaction, isTransactionSuccess, true);
            }
            #endregion
        }

        #endregion

        #endregion
    }
}
