/*
 * Saves a sale return voucher from a caller into that financial year's database and hands the
 * assigned code and number back through the voucher object. The method finds the financial year
 * and switches the connection to that year's database. It then returns early when a peddle record
 * already links the caller's type, UID, MID and username to a voucher that still exists. Otherwise
 * it checks the series, party, item and unit masters, plus the optional ones, and picks the
 * voucher number. Inside one transaction it writes the header, item rows, folio and daily-sum
 * totals, tax summaries, bill sundries, accounts, cost centres, references and finally the peddle
 * link. The commit flag is set as the last step of the try block and handed to EndTransaction, and
 * a notification is sent only when it was set.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Tally;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForSqlServer: SqlServerBase, IDisposable
	{
		/// <summary>
		/// voucherToSync is both input and output. On a fresh save, Code, Number, CurrencyName and
		/// TypeName are overwritten; on the duplicate path only Code is set. Any exception thrown
		/// below reaches the caller after the finally block has run. A null
		/// notificationConfiguration only skips the notification.
		/// </summary>
		public void SaveSaleReturnVoucher(EDSSaleReturnVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			// These three are declared outside the try so the finally block can release them.
			// commit stays false on any exception and on the early duplicate return, so no
			// notification is sent in those cases.
			SqlTransaction tran = null;
			bool commit = false;
			SqlCommand cmd = null;
			try {
				// The year and its start date are read before SetConnectionString below, so these
				// lookups run on the connection that was active when the method was entered. The
				// end date is derived from the start date.
				short fy = this.GetFinancialYear();
				DateTime dtSD = this.GetFinancialYearStartDate((short)fy);
				DateTime dtED = this.GetFinancialYearEndDate(dtSD);
				// When ValidateFinancialYear rejects the voucher date against the year start, the
				// save stops here. No transaction exists yet and nothing has been written.
				if (!BusyUtility.ValidateFinancialYear(dtSD, voucherToSync.Date)) { 
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
				}
				// financialMonth is the offset added to every folio column base used later: 22, 46
				// and 70 for items, and 10 or 22 for accounts and cost centres. It must come from
				// the same dtSD that passed validation.
				int financialMonth = BusyUtility.GetFinancialMonth(dtSD, voucherToSync.Date);
				// From here on, every lookup, the upgrade, the duplicate check and all inserts run
				// against the database chosen for year fy.
				this.SetConnectionString(GetDatabase((short)fy));
				this.UpgradeDatabase();
                // This is the retry guard. If a peddle link exists and the voucher it points to is
                // still present, the existing code is copied back and the method returns without
                // writing. tran is still null at that point when the finally block runs. If the
                // link exists but its voucher is gone, a new voucher is created.
                bool isPeddlePresent= this.IsPeddleVoucherExist(voucherToSync.Type,voucherToSync.UID,voucherToSync.MID,voucherToSync.Username);
                if (isPeddlePresent)
                {
                    long peddleVoucherCode=this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    bool isVoucherPresent = this.IsVoucherExist(voucherToSync.Type, peddleVoucherCode);
                    if (isVoucherPresent)
                    {
                        voucherToSync.Code = peddleVoucherCode;
                        return;
                    }
                }
				// config1 supplies the flags B9, B78, B117 and B47 and the text C1, all of which
				// are read further down. It is loaded once and reused.
				BusyConfiguration config1 = GetCompanyConfiguration(5);
				// All master checks happen before the transaction begins, so a missing master
				// throws with nothing written. Each message starts with Company.Code.
				if (!this.IsMasterExist(21, voucherToSync.SeriesCode)) {
					throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
				}
				if (!this.IsMasterExist(2, voucherToSync.PartyCode)) {
					throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
				}
                // When config1.B9 is false, neither the sales person nor the sale type is checked,
                // and the sale type code is later forced to 0.
                if (config1.B9 && !this.IsMasterExist(18, voucherToSync.SalesPersonCode))
                {
                    throw new Exception(string.Format("{0}: SalesPerson master \"{1}\" does not exists.", Company.Code, voucherToSync.SalesPersonCode));
                }
				if (config1.B9 && !this.IsMasterExist(13, voucherToSync.SaleTypeCode)) {
					throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));
				}
				// When config1.B78 is false, the godown is not checked and is later replaced with
				// 201.
				if (config1.B78 && !this.IsMasterExist(11, voucherToSync.GodownCode)) {
					throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
				}
				// A null or empty Items list is rejected here. The loops and the Sum and
				// FirstOrDefault calls further down rely on this and do not check Items again.
				if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0) {
					throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
				}
				// Only each item's Code and Unit are checked. AltUnit, tax category and parameters
				// are written later without a master check.
				foreach (EDSItem itemToSync in voucherToSync.Items) {
					if (!this.IsMasterExist(6, itemToSync.Code)) {
						throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, itemToSync.Code));
					}
					if (!this.IsMasterExist(8, itemToSync.Unit)) {
						throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, itemToSync.Unit));
					}
				}
				// These overrides run after validation, so a caller's sale type or godown is
				// ignored rather than rejected when its flag is off. The replaced value then goes
				// into every row written below that carries it.
				if (!config1.B9) {
					voucherToSync.SaleTypeCode = 0;
				}
                if (!config1.B78)
                {
                    voucherToSync.GodownCode = 201;
                }
				// config2 is used only for C23 in the signature save. config3 drives numbering
				// through I1 and I2 and is also passed to GetVoucherNumber.
				BusyConfiguration config2 = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
				BusyConfiguration config3 = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);
				// Both codes are fetched before the transaction starts. refCode is only the first
				// code given to new references; it is incremented per new reference further down.
				long vchCode = GetNextVoucherCode();
				long refCode = GetNextReferenceCode();
				int autoVchNo = 0;
				string vchNo = string.Empty;
				// With I1 equal to 1, the number is the next auto number for the series and date,
				// formatted from config3. With 2, the caller's Number is used and a duplicate in
				// the same series and type throws. Any other value leaves vchNo empty and
				// autoVchNo at 0.
				switch (config3.I1)
				{
					case 1: 
						autoVchNo = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, (int)config3.I2);
						vchNo = BusyUtility.GetVoucherNumber(config3, autoVchNo);
						break;
					case 2: 
						vchNo = voucherToSync.Number;
						if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, vchNo)) {
							throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, vchNo));
						}
						break;
				}
				// The voucher date is split once. The header stores timePart as creation time and
				// datePart as creation and stock date; minDate fills date columns that have no
				// value.
				DateTime timePart = this.GetTimePart(voucherToSync.Date);
				DateTime datePart = this.GetDatePart(voucherToSync.Date);
				DateTime minDate = this.GetMinDate();
				// The transaction begins only after every check has passed. Every command created
				// below is bound to tran, so they succeed or fail together.
				tran = this.BeginTransaction();
				// Header row. Amount is sent both as the base-currency amount and as the original
				// amount; stamp 1 and status 0 are fixed values.
				cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoTran1(), tran);
				AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
				AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
				AddInParameter(cmd, "@autoVchNo", SqlDbType.Int, autoVchNo);
				AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
				AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
				AddInParameter(cmd, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
				AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(cmd, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(cmd, "@VchSalePurcAmt", SqlDbType.Float, voucherToSync.SaleAmount);
				AddInParameter(cmd, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(cmd, "@stamp", SqlDbType.SmallInt, 1);
				AddInParameter(cmd, "@status", SqlDbType.SmallInt, 0);
				AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
				AddInParameter(cmd, "@creationTime", SqlDbType.DateTime, timePart);
				AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, datePart);
				AddInParameter(cmd, "@stockUpdationDate", SqlDbType.DateTime, datePart);
                AddInParameter(cmd, "@cm1", SqlDbType.VarChar, voucherToSync.SaleTypeCode);
                AddInParameter(cmd, "@cm6", SqlDbType.Int, voucherToSync.SaleAccountCode);
                AddInParameter(cmd, "@c1", SqlDbType.VarChar, voucherToSync.OrsOrderNo);
                AddInParameter(cmd, "@c2", SqlDbType.VarChar, voucherToSync.PoNo);
                AddInParameter(cmd, "@d1", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(cmd, "@d2", SqlDbType.Float, voucherToSync.Longitude);
				ExecuteQuery(cmd);
				// The other-info row is written only when Narration is non-empty. GR number,
				// transport, station and vehicle number are therefore not stored when there is no
				// narration, and any null among them is sent as an empty string.
				if (!string.IsNullOrEmpty(voucherToSync.Narration)) {
					cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), tran);
					AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
					AddInParameter(cmd, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
					AddInParameter(cmd, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
					AddInParameter(cmd, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? string.Empty);
					AddInParameter(cmd, "@station", SqlDbType.VarChar, voucherToSync.Station ?? string.Empty);
					AddInParameter(cmd, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
					AddInParameter(cmd, "@date", SqlDbType.DateTime, minDate);
					ExecuteQuery(cmd);
				}
				// The signature is saved only when it is not blank and config1.B117 is set, under
				// config2.C23 with vchNo in the call. It is not passed tran, so it is not part of
				// the database transaction.
				if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && config1.B117) {
					this.SaveImageToDisk(voucherToSync.Signature, config2.C23, vchNo);
				}
				// This list is reused for items, accounts and cost centres. Each time it holds the
				// ancestors returned by GetParentGrouplist plus the code itself, so the folio
				// update touches the code and all of its groups.
				List<long> arrItemParentGroup = null;
				foreach (EDSItem item in voucherToSync.Items) {
					arrItemParentGroup = null;
					arrItemParentGroup = GetParentGrouplist(item.Code, 0, tran);
					arrItemParentGroup.Add(item.Code);
					// Each item makes three folio updates, at offsets 22, 46 and 70 from
					// financialMonth. For example, with financialMonth 3, columns 25 and 49 get
					// Quantity and column 73 gets Amount.
					this.AddSaleIntoFolio1(tran, 22 + financialMonth, item.Quantity, arrItemParentGroup);
					this.AddSaleIntoFolio1(tran, 46 + financialMonth, item.Quantity, arrItemParentGroup);
					this.AddSaleIntoFolio1(tran, 70 + financialMonth, item.Amount, arrItemParentGroup);
					// The unit type is used only for the closing-stock lookup: 1 when the
					// alternate unit is used, otherwise 0.
					DSUnitType itemUnitType = (DSUnitType)(item.IsAltUnitUsed ? 1 : 0);
					// There is one daily-sum row per item, godown and date. An existing row is
					// updated with quantity, amount and tax; otherwise a new row is inserted and
					// seeded from the closing stock. Both query texts are built with Quantity.
					if (this.CheckInventoryEnteryExistInDailySum(item.Code, voucherToSync.GodownCode, datePart, tran)) {
						cmd = CreateCommand(QueryHelperForSqlServer.UpdateInventoryEnteryIntoDailySum(item.Quantity), tran);
						AddInParameter(cmd, "@masterCode1", SqlDbType.Int, item.Code);
						AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
						AddInParameter(cmd, "@date", SqlDbType.Date, datePart);
						AddInParameter(cmd, "@quantity1", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@quantity2", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@amount", SqlDbType.Float, item.Amount);
						AddInParameter(cmd, "@d1", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@d2", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@d3", SqlDbType.Float, item.TaxAmt);
						ExecuteQuery(cmd);
					} else {
						// The closing stock is taken as of the day before the voucher date and the
						// returned quantity is added to it. For example, closing stock 40 and
						// Quantity 5 store 45 in d1 and d2.
						double itemClsgStk = this.GetItemClosingStock(cmd, tran, voucherToSync.GodownCode, item.Code, datePart.AddDays(-1), itemUnitType);
						double itemTotClsgStk = itemClsgStk + item.Quantity;
						cmd = CreateCommand(QueryHelperForSqlServer.InsertInventoryEnteryIntoDailySum(item.Quantity), tran);
						AddInParameter(cmd, "@masterCode1", SqlDbType.Int, item.Code);
						AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
						AddInParameter(cmd, "@masterType", SqlDbType.Int, 6);
						AddInParameter(cmd, "@date", SqlDbType.Date, datePart);
						AddInParameter(cmd, "@quantity1", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@quantity2", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@amount", SqlDbType.Float, item.Amount);
						AddInParameter(cmd, "@d1", SqlDbType.Float, itemTotClsgStk);
						AddInParameter(cmd, "@d2", SqlDbType.Float, itemTotClsgStk);
						ExecuteQuery(cmd);
					}
					// One Tran2 row per item with record type Item and the item's own SerialNo.
					// The query text depends on Company.Version.
					cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnVoucherIntoTran2(Company.Version), tran);
					AddInParameter(cmd, "@recType", SqlDbType.SmallInt, DSVoucherRecordType.Item);
					AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
					AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
					AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
					AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
					AddInParameter(cmd, "@masterCode1", SqlDbType.Int, item.Code);
					AddInParameter(cmd, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
					AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, item.SerialNo);
					AddInParameter(cmd, "@value1", SqlDbType.Float, item.Quantity);
					AddInParameter(cmd, "@value2", SqlDbType.Float, item.AltQuantity);
					AddInParameter(cmd, "@value3", SqlDbType.Float, item.Amount);
					AddInParameter(cmd, "@cm2", SqlDbType.Int, item.Unit);
					AddInParameter(cmd, "@cm3", SqlDbType.Int, item.AltUnit);
					// The alternate-unit branch sends AltQuantity and AltPrice, and d8 gets the
					// reciprocal of ConversionFactor, with a factor of 0 sent as 1 so it is never
					// used as a divisor. The main-unit branch sends Quantity and Price with d8
					// fixed at 1. Without a Discount, the discount code, value and amounts are 0
					// or empty, and the plain price is used.
					if (item.IsAltUnitUsed) {
						AddInParameter(cmd, "@d1", SqlDbType.Float, item.AltQuantity);
						AddInParameter(cmd, "@d2", SqlDbType.Float, (item.Discount == null ? item.AltPrice : item.Discount.AltPrice));
						AddInParameter(cmd, "@d3", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d4", SqlDbType.Float, item.AltPrice);
						AddInParameter(cmd, "@d5", SqlDbType.Float, item.AmountWithTax);
						AddInParameter(cmd, "@d6", SqlDbType.Float, (item.Discount == null ? item.AltPrice : item.Discount.AltPrice));
						AddInParameter(cmd, "@d7", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d8", SqlDbType.Float, (item.ConversionFactor == 0 ? 1 : (1 / item.ConversionFactor)));
						AddInParameter(cmd, "@d9", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.Discount));
						AddInParameter(cmd, "@d10", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.DiffPrice));
						AddInParameter(cmd, "@cm7", SqlDbType.Int, (item.Discount == null ? 0 : item.Discount.Code));
						AddInParameter(cmd, "@c1", SqlDbType.VarChar, (item.Discount == null ? string.Empty : item.Discount.Value));
						AddInParameter(cmd, "@c3", SqlDbType.VarChar, item.SampleNo == null ? string.Empty : item.SampleNo);
					} else {
						AddInParameter(cmd, "@d1", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@d2", SqlDbType.Float, (item.Discount == null ? item.Price : item.Discount.Price));
						AddInParameter(cmd, "@d3", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d4", SqlDbType.Float, item.Price);
						AddInParameter(cmd, "@d5", SqlDbType.Float, item.AmountWithTax);
						AddInParameter(cmd, "@d6", SqlDbType.Float, (item.Discount == null ? item.Price : item.Discount.Price));
						AddInParameter(cmd, "@d7", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d8", SqlDbType.Float, 1);
						AddInParameter(cmd, "@d9", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.Discount));
						AddInParameter(cmd, "@d10", SqlDbType.Float, (item.Discount == null ? 0 : item.Discount.DiffPrice));
						AddInParameter(cmd, "@cm7", SqlDbType.Int, (item.Discount == null ? 0 : item.Discount.Code));
						AddInParameter(cmd, "@c1", SqlDbType.VarChar, (item.Discount == null ? string.Empty : item.Discount.Value));
						AddInParameter(cmd, "@c3", SqlDbType.VarChar, item.SampleNo == null ? string.Empty : item.SampleNo);
					}
					// Item-wise tax is split by region. Intra-state halves both the rate and the
					// amount into d12/d14 and d33/d34; for example, rate 18 and TaxAmt 90 give 9,
					// 45, 9, 45, with d11 holding 90. Inter-state puts the whole rate and amount
					// in d12/d14 and zero in d33/d34. Any other combination writes zeros.
					if ((DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
						AddInParameter(cmd, "@d11", SqlDbType.Float, item.TaxAmt);
						AddInParameter(cmd, "@d12", SqlDbType.Float, item.TaxRate / 2);
						AddInParameter(cmd, "@d14", SqlDbType.Float, item.TaxAmt / 2);
						AddInParameter(cmd, "@d33", SqlDbType.Float, item.TaxRate / 2);
						AddInParameter(cmd, "@d34", SqlDbType.Float, item.TaxAmt / 2);
					} else if (voucherToSync.RegionType == DSRegionType.Inter_State && voucherToSync.TaxationType == DSTaxationType.ItemWise) {
						AddInParameter(cmd, "@d11", SqlDbType.Float, item.TaxAmt);
						AddInParameter(cmd, "@d12", SqlDbType.Float, item.TaxRate);
						AddInParameter(cmd, "@d14", SqlDbType.Float, item.TaxAmt);
						AddInParameter(cmd, "@d33", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d34", SqlDbType.Float, 0);
					} else {
						AddInParameter(cmd, "@d11", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d12", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d14", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d33", SqlDbType.Float, 0);
						AddInParameter(cmd, "@d34", SqlDbType.Float, 0);
					}
					// These values are the same on every branch: MRP, party, sale type, a cfMode
					// of 0 and the creation date.
					AddInParameter(cmd, "@d18", SqlDbType.Float, item.MRPPrice);
					AddInParameter(cmd, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
					AddInParameter(cmd, "@cm4", SqlDbType.Int, voucherToSync.SaleTypeCode);
					AddInParameter(cmd, "@cfMode", SqlDbType.SmallInt, 0);
					AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, datePart);
					ExecuteQuery(cmd);
					// Only versions "17" and "18" get a per-item GST row. Without an OriginalSale,
					// the original number is empty and the original date is minDate. locType is 0
					// for intra-state and 1 otherwise, and the rate and amount are halved for
					// intra-state in the same way as above.
					if (Company.Version == "17" || Company.Version== "18")
					{
						cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoVchGSTSumItemWise(), tran);
						AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
						AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
						AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
						AddInParameter(cmd, "@orgVchNo", SqlDbType.VarChar, voucherToSync.OriginalSale == null ? string.Empty : (voucherToSync.OriginalSale.VchNumber ?? string.Empty));
						AddInParameter(cmd, "@orgVchDate", SqlDbType.DateTime, voucherToSync.OriginalSale == null ? minDate : this.GetDatePart(voucherToSync.OriginalSale.VchDate));
						AddInParameter(cmd, "@itemCode", SqlDbType.Int, item.Code);
						AddInParameter(cmd, "@itemSrNo", SqlDbType.SmallInt, item.SerialNo);
						AddInParameter(cmd, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
						AddInParameter(cmd, "@taxCatCode", SqlDbType.Int, item.TaxCategoryCode);
						AddInParameter(cmd, "@stptCode", SqlDbType.Int, voucherToSync.SaleTypeCode);
						AddInParameter(cmd, "@hsnCode", SqlDbType.VarChar, item.HsnCode ?? string.Empty);
						AddInParameter(cmd, "@seNo", SqlDbType.VarChar, item.SeNo ?? string.Empty);
						AddInParameter(cmd, "@partyStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
						AddInParameter(cmd, "@partyStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
						AddInParameter(cmd, "@bdStateTinDigit", SqlDbType.VarChar, voucherToSync.PartyStateTinDigit ?? string.Empty);
						AddInParameter(cmd, "@bdStateCode", SqlDbType.Int, voucherToSync.PartyStateCode);
						AddInParameter(cmd, "@taxableAmt", SqlDbType.Float, item.Amount);
						AddInParameter(cmd, "@taxRate", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? item.TaxRate / 2 : item.TaxRate);
						AddInParameter(cmd, "@taxRate1", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? item.TaxRate / 2 : 0);
						AddInParameter(cmd, "@taxAmt", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? item.TaxAmt / 2 : item.TaxAmt);
						AddInParameter(cmd, "@taxAmt1", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? item.TaxAmt / 2 : 0);
						AddInParameter(cmd, "@locType", SqlDbType.SmallInt, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? 0 : 1);
						AddInParameter(cmd, "@zeroTaxType", SqlDbType.SmallInt, 0);
						AddInParameter(cmd, "@actualSaleAmt", SqlDbType.Float, item.Amount);
						AddInParameter(cmd, "@itemMainQty", SqlDbType.Float, item.Quantity);
						AddInParameter(cmd, "@itemAltQty", SqlDbType.Float, item.AltQuantity);
						ExecuteQuery(cmd);
					}
					// One parameter row is written per item parameter. Parameters is iterated
					// without a null check, so it must be non-null; an empty list writes nothing.
					// Versions 16 to 18 also get d7 to d9: with a Discount, the item's Amount and
					// the discount prices; without one, the parameter's own amount and prices.
					foreach (EDSItemParameter itemParameter in item.Parameters) {
						cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoItemParamDet(Company.Version), tran);
						AddInParameter(cmd, "@date", SqlDbType.DateTime, datePart);
						AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
						AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
						AddInParameter(cmd, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
						AddInParameter(cmd, "@recType", SqlDbType.SmallInt, DSVoucherRecordType.Item);
						AddInParameter(cmd, "@itemSerialNo", SqlDbType.SmallInt, item.SerialNo);
						AddInParameter(cmd, "@itemCode", SqlDbType.Int, item.Code);
						AddInParameter(cmd, "@serialNo", SqlDbType.SmallInt, itemParameter.SerialNo);
						AddInParameter(cmd, "@p1Value", SqlDbType.VarChar, itemParameter.P1Value ?? string.Empty);
						AddInParameter(cmd, "@p2Value", SqlDbType.VarChar, itemParameter.P2Value ?? string.Empty);
						AddInParameter(cmd, "@p3Value", SqlDbType.VarChar, itemParameter.P3Value ?? string.Empty);
						AddInParameter(cmd, "@p1Alias", SqlDbType.VarChar, itemParameter.P1Alias ?? string.Empty);
						AddInParameter(cmd, "@p2Alias", SqlDbType.VarChar, itemParameter.P2Alias ?? string.Empty);
						AddInParameter(cmd, "@p3Alias", SqlDbType.VarChar, itemParameter.P3Alias ?? string.Empty);
						AddInParameter(cmd, "@partyCode", SqlDbType.Int, voucherToSync.PartyCode);
						AddInParameter(cmd, "@quantity", SqlDbType.Float, itemParameter.Quantity);
						AddInParameter(cmd, "@altQuantity", SqlDbType.Float, itemParameter.AltQuantity);
						AddInParameter(cmd, "@price", SqlDbType.Float, itemParameter.Price);
						AddInParameter(cmd, "@altPrice", SqlDbType.Float, itemParameter.AltPrice);
						AddInParameter(cmd, "@amount", SqlDbType.Float, itemParameter.Amount);
						if (Company.Version == "16" || Company.Version== "17" || Company.Version== "18") {
							AddInParameter(cmd, "@d6", SqlDbType.Float, (itemParameter.ConversionFactor == 0 ? 1: itemParameter.ConversionFactor));
							AddInParameter(cmd, "@d7", SqlDbType.Float, (item.Discount == null ? itemParameter.Amount : item.Amount));
							AddInParameter(cmd, "@d8", SqlDbType.Float, (item.Discount == null ? itemParameter.Price : item.Discount.Price));
							AddInParameter(cmd, "@d9", SqlDbType.Float, (item.Discount == null ? itemParameter.AltPrice : item.Discount.AltPrice));
						} else {
							AddInParameter(cmd, "@d6", SqlDbType.Float, (itemParameter.ConversionFactor == 0 ? 1: itemParameter.ConversionFactor));
						}
						ExecuteQuery(cmd);
					}
				}
                // After all items are written, one voucher-level GST row is added for item-wise
                // taxation. For example, amounts 100 and 200 with TaxAmt 18 and 36 and rate 18 on
                // the first item give: intra-state, taxableAmt 300, taxRate 9, taxRate1 9, taxAmt
                // 27, taxAmt1 27; inter-state, taxRate 18, taxAmt 54 and zeros in taxRate1 and
                // taxAmt1.
                if (voucherToSync.TaxationType == DSTaxationType.ItemWise)
                {
                    cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleVoucherIntoVchGSTSum(), tran);
                    AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
                    AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
                    AddInParameter(cmd, "@taxableAmt", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Amount));
                    AddInParameter(cmd, "@taxRate", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? voucherToSync.Items.FirstOrDefault() == null ? 0 : voucherToSync.Items.FirstOrDefault().TaxRate / 2 : voucherToSync.Items.FirstOrDefault() == null ? 0 : voucherToSync.Items.FirstOrDefault().TaxRate);
                    AddInParameter(cmd, "@taxRate1", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? voucherToSync.Items.FirstOrDefault() == null ? 0 : voucherToSync.Items.FirstOrDefault().TaxRate / 2 : 0);
                    AddInParameter(cmd, "@taxAmt", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? voucherToSync.Items.Sum(t => t.TaxAmt) / 2 : voucherToSync.Items.Sum(t => t.TaxAmt));
                    AddInParameter(cmd, "@taxAmt1", SqlDbType.Float, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? voucherToSync.Items.Sum(t => t.TaxAmt) / 2 : 0);
                    AddInParameter(cmd, "@locType", SqlDbType.SmallInt, (DSRegionType)voucherToSync.RegionType == DSRegionType.Intra_State ? 0 : 1);
                    ExecuteQuery(cmd);
                }  
			    // When an original sale is supplied, a link row stores its number, date part and
			    // tax totals. recType and type are fixed at 1 and regType at 0.
			    if (voucherToSync.OriginalSale != null) {
					cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoORGSalePurc(Company.Version), tran);
					AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
					AddInParameter(cmd, "@recType", SqlDbType.Int, 1);
					AddInParameter(cmd, "@type", SqlDbType.SmallInt, 1);
					AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, voucherToSync.OriginalSale.VchNumber ?? string.Empty);
					AddInParameter(cmd, "@vchDate", SqlDbType.DateTime, GetDatePart(voucherToSync.OriginalSale.VchDate));
					AddInParameter(cmd, "@taxableAmt", SqlDbType.Float, voucherToSync.OriginalSale.TaxableAmount);
					AddInParameter(cmd, "@taxAmt", SqlDbType.Float, voucherToSync.OriginalSale.TaxAmount);
					AddInParameter(cmd, "@regType", SqlDbType.Int, 0);
					AddInParameter(cmd, "@taxAmt1", SqlDbType.Float, voucherToSync.OriginalSale.TaxAmount1);
					AddInParameter(cmd, "@schgAmt", SqlDbType.Float, voucherToSync.OriginalSale.SchgAmount);
					ExecuteQuery(cmd);
				}
				// One bill-sundry row per voucher tax. A null Rate sends 0 for both value1 and
				// value2. With a Rate, value2 carries the voucher SaleAmount, and value3 always
				// holds the tax Amount.
				if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0) {
					foreach (EDSVoucherTax voucherTaxToSync in voucherToSync.VoucherTaxes) {
						cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnBillSundryIntoTran2(), tran);
						AddInParameter(cmd, "@recType", SqlDbType.SmallInt, DSVoucherRecordType.BillSundry);
						AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
						AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
						AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
						AddInParameter(cmd, "@masterCode1", SqlDbType.Int, voucherTaxToSync.Code);
						AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, voucherTaxToSync.SerialNo);
                        AddInParameter(cmd, "@value1", SqlDbType.Float, voucherTaxToSync.Rate ?? (0));
                        AddInParameter(cmd, "@value2", SqlDbType.Float,  (voucherTaxToSync.Rate != null ? voucherToSync.SaleAmount : 0));
						AddInParameter(cmd, "@value3", SqlDbType.Float, voucherTaxToSync.Amount);
						AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, datePart);
						ExecuteQuery(cmd);
					}
				}
				if (voucherToSync.Accounts != null && voucherToSync.Accounts.Count > 0) {
					foreach (EDSAccount accountToSync in voucherToSync.Accounts) {
						cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnAccountsEntryIntoTran2(), tran);
						AddInParameter(cmd, "@recType", SqlDbType.SmallInt, DSVoucherRecordType.Account);
						AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
						AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
						AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
						AddInParameter(cmd, "@masterCode1", SqlDbType.Int, accountToSync.Code);
						AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, accountToSync.SerialNo);
						// Party accounts keep their sign and all other accounts are negated. For
						// example, 1000 on the party gives +1000 and 1000 on another account gives
						// -1000.
						AddInParameter(cmd, "@value1", SqlDbType.Float, (accountToSync.IsPartyAccount ? accountToSync.Amount : accountToSync.Amount * -1));
						AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, datePart);
						ExecuteQuery(cmd);
						arrItemParentGroup = null;
						arrItemParentGroup = GetParentGrouplist(accountToSync.Code, 0, tran);
						arrItemParentGroup.Add(accountToSync.Code);
						// The folio column is chosen from the signed amount: above 0 uses 22,
						// otherwise 10, plus financialMonth. With financialMonth 4, the party's
						// 1000 goes to 26 and another account's 1000 goes to 14, as would an
						// amount of 0. The group list and column are formatted into the query
						// text, and the value is always the absolute Amount.
						int iMonthNo = ((accountToSync.IsPartyAccount ? accountToSync.Amount : accountToSync.Amount * -1) > (0) ? 22 : 10) + financialMonth;
						 
						cmd = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), iMonthNo, string.Join(",", arrItemParentGroup)), tran);
						AddInParameter(cmd, "@value", SqlDbType.Float, Math.Abs(accountToSync.Amount));
						ExecuteQuery(cmd);
						// There is one daily-sum row per account and date. The query text is built
						// from the signed amount, while @amount receives the unsigned Amount. New
						// rows use masterCode2 0 and masterType 2.
						if (this.CheckAccountingEnteryExistInDailySum(accountToSync.Code, datePart, tran)) {
							cmd = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(accountToSync.IsPartyAccount ? accountToSync.Amount : accountToSync.Amount * -1), tran);
							AddInParameter(cmd, "@amount", SqlDbType.Float, accountToSync.Amount);
							AddInParameter(cmd, "@masterCode1", SqlDbType.Int, accountToSync.Code);
							AddInParameter(cmd, "@date", SqlDbType.Date, datePart);
							ExecuteQuery(cmd);
						} else {
							cmd = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(accountToSync.IsPartyAccount ? accountToSync.Amount : accountToSync.Amount * -1), tran);
							AddInParameter(cmd, "@masterCode1", SqlDbType.Int, accountToSync.Code);
							AddInParameter(cmd, "@masterCode2", SqlDbType.Int, 0);
							AddInParameter(cmd, "@masterType", SqlDbType.Int, 2);
							AddInParameter(cmd, "@date", SqlDbType.Date, datePart);
							AddInParameter(cmd, "@amount", SqlDbType.Float, accountToSync.Amount);
							ExecuteQuery(cmd);
						}
					}
				}
				if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0) {
					// Each cost centre gets a row plus a folio update for the cost centre and its
					// groups, using the same 22-or-10 rule on the sign of its Amount. Cost centres
					// get no daily-sum update.
					foreach (EDSCostCentre ccToSync in voucherToSync.CostCentre) {
						cmd = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), tran);
						AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
						AddInParameter(cmd, "@masterCode1", SqlDbType.Int, ccToSync.CostCentreCode);
						AddInParameter(cmd, "@masterCode2", SqlDbType.Int, ccToSync.AccountCode);
						AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, ccToSync.SerialNo);
						AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(cmd, "@creationDate", SqlDbType.DateTime, datePart);
						AddInParameter(cmd, "@vchNo", SqlDbType.VarChar, vchNo);
						AddInParameter(cmd, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
						AddInParameter(cmd, "@value1", SqlDbType.Float, ccToSync.Amount);
						AddInParameter(cmd, "@shortNarration", SqlDbType.VarChar, ccToSync.ShortNarration ?? string.Empty);
						ExecuteQuery(cmd);
						arrItemParentGroup = null;
						arrItemParentGroup = GetParentGrouplist(ccToSync.CostCentreCode, 0, tran);
						arrItemParentGroup.Add(ccToSync.CostCentreCode);
						int iMonthNo = (ccToSync.Amount > (0) ? 22 : 10) + financialMonth;
						cmd = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), iMonthNo, string.Join(",", arrItemParentGroup)), tran);
						AddInParameter(cmd, "@value", SqlDbType.Float, Math.Abs(ccToSync.Amount));
						ExecuteQuery(cmd);
					}
				}
				if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0) {
					foreach (EDSAccountReference arToSync in voucherToSync.AccountReferences) {
						// Method 1 creates a reference, which must not exist yet, and takes
						// consecutive codes from refCode; for example, a start of 500 gives 500
						// and then 501, with type 1. Other methods require an existing reference
						// and keep the caller's ReferenceCode and method, with type 2. Both error
						// messages name the account through GetMasterName.
						if (arToSync.AdjustmentMethodType == 1) {
							if (this.IsReferenceNumberExist(cmd, tran, arToSync.AccountCode, arToSync.RefNumber)) {
								throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName(2, arToSync.AccountCode), arToSync.RefNumber));
							}
							cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoTran3(), tran);
							AddInParameter(cmd, "@refCode", SqlDbType.Int, refCode++);
							AddInParameter(cmd, "@method", SqlDbType.SmallInt, 1);
							AddInParameter(cmd, "@type", SqlDbType.SmallInt, 1);
							AddInParameter(cmd, "@No", SqlDbType.VarChar, arToSync.RefNumber);
							AddInParameter(cmd, "@value1", SqlDbType.Float, arToSync.Amount);
						} else {
							if (!this.IsReferenceNumberExist(cmd, tran, arToSync.AccountCode, arToSync.RefNumber)) {
								throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName(2, arToSync.AccountCode), arToSync.RefNumber));
							}
							cmd = CreateCommand(QueryHelperForSqlServer.InsertSaleReturnIntoTran3(), tran);
							AddInParameter(cmd, "@refCode", SqlDbType.Int, arToSync.ReferenceCode);
							AddInParameter(cmd, "@method", SqlDbType.SmallInt, arToSync.AdjustmentMethodType);
							AddInParameter(cmd, "@type", SqlDbType.SmallInt, 2);
							AddInParameter(cmd, "@No", SqlDbType.VarChar, arToSync.RefNumber);
							AddInParameter(cmd, "@value1", SqlDbType.Float, arToSync.Amount);
						}
						// These parameters are shared by both branches. The godown goes into cm1,
						// datePart is used for both the date and mfgDate, and the balance and item
						// serial are 0.
						AddInParameter(cmd, "@recType", SqlDbType.SmallInt, DSVoucherRecordType.Account);
						AddInParameter(cmd, "@vchCode", SqlDbType.Int, vchCode);
						AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(cmd, "@masterCode1", SqlDbType.Int, arToSync.AccountCode);
						AddInParameter(cmd, "@masterCode2", SqlDbType.Int, 0);
						AddInParameter(cmd, "@refGrp", SqlDbType.Int, 0);
						AddInParameter(cmd, "@srNo", SqlDbType.SmallInt, arToSync.SerialNo);
						AddInParameter(cmd, "@date", SqlDbType.DateTime, datePart);
						AddInParameter(cmd, "@dueDate", SqlDbType.DateTime, this.GetDatePart(arToSync.DueDate));
						AddInParameter(cmd, "@status", SqlDbType.SmallInt, DSReferenceStatus.Reference);
						AddInParameter(cmd, "@balance1", SqlDbType.Float, 0);
						AddInParameter(cmd, "@itemSrNo", SqlDbType.SmallInt, 0);
						AddInParameter(cmd, "@mfgDate", SqlDbType.DateTime, datePart);
						AddInParameter(cmd, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
						ExecuteQuery(cmd);
					}
				}
				// When config1.B47 is set, a checklist row records the voucher with total
				// quantities and amount. Its creation time is the current clock time, not the
				// voucher's time.
				if (config1.B47) {
					cmd = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), tran);
					AddInParameter(cmd, "@objectType", SqlDbType.SmallInt, DSApprovalObjectType.Sale);
					AddInParameter(cmd, "@actionType", SqlDbType.SmallInt, DSApprovalActionType.Added);
					AddInParameter(cmd, "@vchCode", SqlDbType.BigInt, vchCode);
					AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
					AddInParameter(cmd, "@creationTime", SqlDbType.DateTime, DateTime.Now);
					AddInParameter(cmd, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
					AddInParameter(cmd, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
					AddInParameter(cmd, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
					AddInParameter(cmd, "@approvalNotes", SqlDbType.VarChar, "");
					AddInParameter(cmd, "@computerName", SqlDbType.VarChar, voucherToSync.Device ?? string.Empty);
					ExecuteQuery(cmd);
				}
				// This peddle link is the record the retry guard at the top matches on. Once the
				// transaction is committed, a resend with the same type, UID, MID and username
				// returns this voucher instead of creating another.
				cmd = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), tran);
				AddInParameter(cmd, "@createdOn", SqlDbType.DateTime, DateTime.Now);
				AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
				AddInParameter(cmd, "@uId", SqlDbType.VarChar, voucherToSync.UID);
				AddInParameter(cmd, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(cmd, "@sId", SqlDbType.Int, vchCode);
				AddInParameter(cmd, "@type", SqlDbType.SmallInt, voucherToSync.Type);
				AddInParameter(cmd, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
				AddInParameter(cmd, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
				AddInParameter(cmd, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
				ExecuteQuery(cmd);
				// The outputs are written back before commit is set. If an exception occurred
				// before this point, the caller's object keeps its old Code and Number.
				voucherToSync.Code = vchCode;
				voucherToSync.Number = vchNo;
				voucherToSync.CurrencyName = config1.C1;
				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
				// Set last so that every insert and the peddle record have to finish before the
				// transaction is committed.
				commit = true;
			} finally {
				// The finally block runs on success, on exception and on the early duplicate
				// return, where tran is still null. Only the command last assigned to cmd is
				// passed to DropCommand, and the commit flag tells EndTransaction how to finish.
				DropCommand(cmd, false);
				EndTransaction(tran, commit, true);
			}
			// The notification is sent only after the voucher has been committed.
			if (commit && notificationConfiguration != null) {
				this.SendSmsOrEmail<EDSSaleReturnVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
			}
		}

	}
}
