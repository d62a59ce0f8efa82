/*
 * Saves one mobile-entered sales order voucher into the accounting database for its financial
 * year. If a peddle record shows that the same voucher is already saved, it returns early instead.
 * Before any write, it validates the year, the company configuration and each referenced master.
 * It then allocates a voucher code and a starting reference code, and picks the voucher number
 * according to the series' numbering mode. Inside one transaction it writes a header row, an
 * optional narration row, a group of rows per item, bill-level tax rows, an optional checklist row
 * and finally a peddle record that ties the mobile identifiers to the new code. After the commit
 * it fills the voucher's output fields and optionally sends a notification.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Win.Core;

namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForAccess : AccessBase, IDisposable
	{
		#region Save Method
		
		/// <summary>
		/// Saves one sales order voucher from a mobile user into the accounting database for the
		/// voucher's financial year. On success voucherToSync.Code, Number, CurrencyName and
		/// TypeName are filled in. All inserts share one transaction, which is committed after the
		/// last insert, before the notification.
		/// </summary>
		public void SaveSaleOrderVoucher(EDSSaleOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			// Declared outside the try so the finally block can reach whatever was created before
			// an exception; both are set to null after the commit, so the finally block then
			// receives null rather than the committed objects.
			OleDbTransaction tran = null;
			// Stays false: the commit is made in the try block, so on any exception before it the
			// finally block ends the transaction without committing and no partial insert is kept.
			bool isDone = false;
			// Reassigned for every insert below, so it always holds the most recent command for
			// the finally block to drop if a later step throws.
			OleDbCommand command = null;

			try
			{
				// The year is read first because it decides which database file the rest of the
				// method talks to; the voucher date must fall within it according to
				// ValidateFinancialYear.
				short financialYear = GetFinancialYear();
				DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);
				if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

				// From here on every query, including the existence checks, code allocation and
				// all inserts, runs against the selected year's database, and UpgradeDatabase runs
				// before any of them.
				SetConnectionString(GetDatabase(financialYear));
				UpgradeDatabase();

				long code;

				// A repeat sync is matched by type, UID, MID and username. If its peddle record
				// points to a voucher that still exists, only Code is set and the method returns
				// with nothing written; Number, CurrencyName and TypeName stay as they were. If
				// the record exists but the voucher does not, the save continues as a new voucher.
				if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
				{
					code = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
					if (IsVoucherExist(voucherToSync.Type, code))
					{
						voucherToSync.Code = code;
						return;
					}
				}

				// Loaded once and read throughout: B22 gates the whole save, B9 and B78 gate the
				// sale type and godown checks and their defaults, B117 the signature, B47 the
				// checklist row and C1 the currency name.
				BusyConfiguration companyConfiguration = GetCompanyConfiguration(5);
				if (!companyConfiguration.B22)
					throw new Exception(string.Format("{0}: Order processing is not enabled.", Company.Code));

				// Checks run in order and throw on the first missing master; no transaction is
				// open yet, so a failure here leaves the database unchanged.
				if (!IsMasterExist(21, voucherToSync.SeriesCode))
					throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

				if (!IsMasterExist(2, voucherToSync.PartyCode))
					throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

				// Sale type and godown are only checked when their flags are set; otherwise the
				// input values are replaced further down rather than validated.
				if (companyConfiguration.B9 && !IsMasterExist(13, voucherToSync.SaleTypeCode))
					throw new Exception(string.Format("{0}: SaleType master \"{1}\" does not exists.", Company.Code, voucherToSync.SaleTypeCode));

				if (companyConfiguration.B78 && !IsMasterExist(11, voucherToSync.GodownCode))
					throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));

				// Rejects a null or empty list, which guarantees that the item loops and the
				// checklist sums below see at least one item.
				if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
					throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));

				foreach (EDSItem item in voucherToSync.Items)
				{
					EDSItem itemToSync = item;

					if (!IsMasterExist(6, itemToSync.Code))
						throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, itemToSync.Code));
					
					if (!IsMasterExist(8, itemToSync.Unit))
						throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, itemToSync.Unit));
				}

				// Example: with B9 false, a SaleTypeCode of 7 from the device becomes 0 before it
				// reaches header cm1, detail cm4 and the GST summary stptCode.
				if (!companyConfiguration.B9)
					voucherToSync.SaleTypeCode = 0;

				// With B78 false, the godown becomes 201 everywhere it is written: header
				// masterCode2, each detail row, the reference row cm1 and each parameter row
				// mcCode.
				if (!companyConfiguration.B78)
					voucherToSync.GodownCode = 201;

				// Two settings of the same series: the first supplies C23 for the signature save,
				// and the second supplies I1 (numbering mode) and I2 (passed to the auto-number
				// lookup).
				BusyConfiguration seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
				BusyConfiguration autoVoucherNoConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

				// Both codes are allocated before the transaction opens. refCode is only the first
				// of a run: it is advanced once per item when the reference row is written.
				long vchCode = GetNextVoucherCode();
				long refCode = GetNextReferenceCode();

				int autoVchNo = 0;
				string VchNo = string.Empty;

				// Mode 0 leaves the number empty and autoVchNo at 0. Mode 1 takes the next auto
				// number for the series and date and formats it. Mode 2 uses the device's number
				// and rejects one already present for this series and type. Any other value falls
				// through with an empty number and 0.
				switch (autoVoucherNoConfiguration.I1)
				{
					case 0:
						VchNo = string.Empty;
						break;
					case 1:
						autoVchNo = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, autoVoucherNoConfiguration.I2);
						VchNo = BusyUtility.GetVoucherNumber(autoVoucherNoConfiguration, autoVchNo);
						break;
					case 2:
						VchNo = voucherToSync.Number;
						if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, VchNo))
							throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, VchNo));
						break;
				}

				// The voucher date is split into separate time and date values for the header;
				// minDate is used only for the narration row.
				DateTime timePart = GetTimePart(voucherToSync.Date);
				DateTime datePart = GetDatePart(voucherToSync.Date);
				DateTime minDate = GetMinDate();

				#region Database Operations


				// The transaction opens only after all validation and allocation. Each command
				// below is created on it, so the inserts commit or roll back together.
				tran = BeginTransaction();

				// OleDb binds parameters by position, so if AddInParameter appends to the
				// command's list, the order of these calls must match the placeholders in each
				// query. This matters most where version-dependent parameters are added mid-list.
				// The amount is written twice here, as the base and the original voucher amount.
				command = CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoTran1(), tran);
				AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
				AddInParameter(command, "@vchNo", OleDbType.VarChar, VchNo);
				AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoVchNo);
				AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
				AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
				AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
				AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.SaleTypeCode);
				AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
				AddInParameter(command, "@status", OleDbType.SmallInt, 0);
				AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@creationTime", OleDbType.Date, timePart);             //  timePart
				AddInParameter(command, "@creationDate", OleDbType.Date, datePart);             //  datePart
				AddInParameter(command, "@stockUpdationDate", OleDbType.Date, datePart);        //  datePart
				ExecuteQuery(command);

				// Only a null or empty narration is skipped; a whitespace-only narration is still
				// written.
				if (!string.IsNullOrEmpty(voucherToSync.Narration))
				{
					command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), tran);
					AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
					AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? string.Empty);
					AddInParameter(command, "@date", OleDbType.Date, minDate);
					ExecuteQuery(command);
				}

				// Runs after the header and narration and before the items. In numbering mode 0
				// the number passed here is empty.
				if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
				{
					SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, VchNo);
				}


				// Each item produces rows in a fixed order: a detail row, a GST summary row on
				// version 17, a reference row, a description row and one row per parameter.
				foreach (EDSItem item in voucherToSync.Items)
				{
					// Both the query text and the parameter list depend on Company.Version: only
					// "17" adds d33 and d34 below.
					command = CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoTran2(Company.Version), tran);
					AddInParameter(command, "@recType", OleDbType.SmallInt, (short)4);                   //  4 : Value 1, Value 2, Value 3, D01 to D11, CM1 to CM7 and C1
					AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
					AddInParameter(command, "@vchNo", OleDbType.VarChar, VchNo);
					AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
					AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
					AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
					AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
					AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
					// Detail rows store quantities and amount negated, so a quantity of 5 is
					// written as -5; the reference row further down stores them positive.
					AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * (-1));
					AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * (-1));
					AddInParameter(command, "@value3", OleDbType.Double, item.Amount * (-1));

					// In the alt-unit branch d1 is the negated alt quantity, prices come from
					// AltPrice and cm3 gets AltUnit. d8 is the reciprocal of the conversion
					// factor, so a factor of 4 writes 1 / 4, while a factor of 0 writes 1 instead
					// of dividing by zero.
					if (item.IsAltUnitUsed)
					{
						AddInParameter(command, "@d1", OleDbType.Double, item.AltQuantity * (-1));
						// d2 and d6 carry the discounted price when a Discount is present and the
						// plain price otherwise, while d4 always carries the undiscounted price.
						// d9, d10, cm7 and c1 default to 0 or empty without a Discount.
						AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
						AddInParameter(command, "@d3", OleDbType.Double, 0);
						AddInParameter(command, "@d4", OleDbType.Double, item.AltPrice);
						AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
						AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.AltPrice : item.Discount.AltPrice);
						AddInParameter(command, "@d7", OleDbType.Double, 0);
						AddInParameter(command, "@d8", OleDbType.Double, item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor);
						AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
						AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);

						AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
						AddInParameter(command, "@cm3", OleDbType.Integer, item.AltUnit);
						AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
						AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value.ToString());
					}
					else
					{
						// In the main-unit branch d8 is fixed at 1 and both cm2 and cm3 hold the
						// main unit.
						AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * (-1));
						AddInParameter(command, "@d2", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
						AddInParameter(command, "@d3", OleDbType.Double, 0);
						AddInParameter(command, "@d4", OleDbType.Double, item.Price);
						AddInParameter(command, "@d5", OleDbType.Double, item.AmountWithTax);
						AddInParameter(command, "@d6", OleDbType.Double, item.Discount == null ? item.Price : item.Discount.Price);
						AddInParameter(command, "@d7", OleDbType.Double, 0);
						AddInParameter(command, "@d8", OleDbType.Double, 1);
						AddInParameter(command, "@d9", OleDbType.Double, item.Discount == null ? 0 : item.Discount.Discount);
						AddInParameter(command, "@d10", OleDbType.Double, item.Discount == null ? 0 : item.Discount.DiffPrice);

						AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
						AddInParameter(command, "@cm3", OleDbType.Integer, item.Unit);
						AddInParameter(command, "@cm7", OleDbType.Integer, item.Discount == null ? 0 : item.Discount.Code);
						AddInParameter(command, "@c1", OleDbType.VarChar, item.Discount == null ? string.Empty : item.Discount.Value.ToString());
					}

					// Intra-state item-wise writes total GST, CGST rate and CGST amount, plus SGST
					// rate and amount on version 17. Inter-state item-wise writes IGST amount,
					// rate and amount. Every other combination, including any non-item-wise
					// taxation, writes zeros. item.Tax must be set for the two item-wise branches.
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
					// These parameters follow the tax ones on every version, so their position
					// shifts by two when d33 and d34 are present.
					AddInParameter(command, "@d18", OleDbType.Double, item.MRPPrice);

					AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
					AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.SaleTypeCode);
					AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
					AddInParameter(command, "@shortNar", OleDbType.VarChar, string.Empty);
					AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
					ExecuteQuery(command);

					// One summary row per item, written only on version 17, keyed by voucher code,
					// item code and item serial number.
					if (Company.Version == "17")
					{
						command = CreateCommand(QueryHelperForAccess.InsertSaleIntoVchGSTSumItemWise(), tran);
						AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
						AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
						AddInParameter(command, "@vchNo", OleDbType.VarChar, VchNo);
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
						// For inter-state orders, the second rate and amount are written as 0
						// because only IGST applies. An item without Tax writes zeros.
						AddInParameter(command, "@taxRate", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstRate : item.Tax.IgstRate));
						// Unlike the detail row, this row picks CGST/SGST or IGST by RegionType
						// alone, whatever the TaxationType. Intra-state rates 9 and 9 give taxRate
						// 9 and taxRate1 9; an inter-state rate of 18 gives 18 and 0.
						AddInParameter(command, "@taxRate1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstRate : 0));
						AddInParameter(command, "@taxAmt", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.CgstAmount : item.Tax.IgstAmount));
						AddInParameter(command, "@taxAmt1", OleDbType.Double, item.Tax == null ? 0 : (voucherToSync.RegionType == DSRegionType.Intra_State ? item.Tax.SgstAmount : 0));

						AddInParameter(command, "@locType", OleDbType.SmallInt, 0);     //  0 : Interstate Sale, 1 : IntraState Sale
						AddInParameter(command, "@zeroTaxType", OleDbType.SmallInt, 3);  //  3 : GST

						// SaleAmount is the voucher-level figure, repeated unchanged on every
						// item's summary row.
						AddInParameter(command, "@actualSaleAmt", OleDbType.Double, voucherToSync.SaleAmount);
						AddInParameter(command, "@itemMainQty", OleDbType.Double, item.Quantity);
						AddInParameter(command, "@itemAltQty", OleDbType.Double, item.AltQuantity);

						ExecuteQuery(command);
					}

					command = CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoTran3(), tran);
					// The post-increment gives the first item the allocated code and each next
					// item one more: starting at 500, three items get 500, 501 and 502.
					AddInParameter(command, "@refCode", OleDbType.Integer, refCode++);
					AddInParameter(command, "@recType", OleDbType.SmallInt, (short)4);
					AddInParameter(command, "@method", OleDbType.SmallInt, (short)1);
					AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
					AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
					AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
					AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.PartyCode);
					AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
					AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);
					AddInParameter(command, "@date", OleDbType.Date, datePart);
					AddInParameter(command, "@dueDate", OleDbType.Date, datePart);          //  Busy set it this way
					// The reference number is built from the voucher number and the item serial
					// number, so it is only distinct per item if serial numbers are.
					AddInParameter(command, "@no", OleDbType.VarChar, BusyUtility.GetReferenceNumber(VchNo, item.SerialNo));
					AddInParameter(command, "@status", OleDbType.SmallInt, 1);
					AddInParameter(command, "@type", OleDbType.SmallInt, 1);

					// Positive here, unlike the negated detail row, and value3 and balance1 carry
					// the plain price and alt price rather than discounted ones.
					AddInParameter(command, "@value1", OleDbType.Double, item.Quantity);
					AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity);
					AddInParameter(command, "@value3", OleDbType.Double, item.Price);
					AddInParameter(command, "@balance1", OleDbType.Double, item.AltPrice);

					AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, item.SerialNo);
					AddInParameter(command, "@mfgDate", OleDbType.Date, datePart);

					AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
					AddInParameter(command, "@newRefAmount", OleDbType.Double, item.Amount);
					ExecuteQuery(command);

					// One description row per item; a null description is written as an empty
					// string.
					command = CreateCommand(QueryHelperForAccess.InsertSaleOrderIntoItemDesc(), tran);
					AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
					AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
					AddInParameter(command, "@desc1", OleDbType.VarChar, item.Description1 ?? string.Empty);
					AddInParameter(command, "@desc2", OleDbType.VarChar, item.Description2 ?? string.Empty);
					AddInParameter(command, "@desc3", OleDbType.VarChar, item.Description3 ?? string.Empty);
					ExecuteQuery(command);

					// Parameters is iterated without a null check, so each item needs a non-null
					// list, though it may be empty. Quantities and amount are negated as on the
					// detail row.
					foreach (EDSItemParameter p in item.Parameters)
					{
						command = CreateCommand(QueryHelperForAccess.InsertIntoItemParamDet(Company.Version), tran);
						AddInParameter(command, "@date", OleDbType.Date, datePart);
						AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
						AddInParameter(command, "@vchNo", OleDbType.VarChar, VchNo);
						AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
						AddInParameter(command, "@recType", OleDbType.SmallInt, (short)2);
						AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
						AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
						AddInParameter(command, "@serialNo", OleDbType.SmallInt, p.SerialNo);
						AddInParameter(command, "@p1Value", OleDbType.VarChar, p.P1Value ?? string.Empty);
						AddInParameter(command, "@p2Value", OleDbType.VarChar, p.P2Value ?? string.Empty);
						AddInParameter(command, "@p3Value", OleDbType.VarChar, p.P3Value ?? string.Empty);
						AddInParameter(command, "@p1Alias", OleDbType.VarChar, p.P1Alias ?? string.Empty);
						AddInParameter(command, "@p2Alias", OleDbType.VarChar, p.P2Alias ?? string.Empty);
						AddInParameter(command, "@p3Alias", OleDbType.VarChar, p.P3Alias ?? string.Empty);
						AddInParameter(command, "@partyCode", OleDbType.Integer, voucherToSync.PartyCode);
						AddInParameter(command, "@quantity", OleDbType.Double, p.Quantity * (-1));
						AddInParameter(command, "@altQuantity", OleDbType.Double, p.AltQuantity * (-1));
						AddInParameter(command, "@price", OleDbType.Double, p.Price);
						AddInParameter(command, "@altPrice", OleDbType.Double, p.AltPrice);
						AddInParameter(command, "@amount", OleDbType.Double, p.Amount * (-1));

						// A conversion factor of 0 is written as 1 here, and the factor itself is
						// stored, not its reciprocal as in d8 of the alt-unit detail row. Versions
						// 16 and 17 also get d7 to d9.
						if (Company.Version == "16" || Company.Version == "17")
						{
							AddInParameter(command, "@d6", OleDbType.Double, (p.ConversionFactor == 0 ? 1 : p.ConversionFactor));
							AddInParameter(command, "@d7", OleDbType.Double, p.Amount * (-1));
							AddInParameter(command, "@d8", OleDbType.Double, p.Price);
							AddInParameter(command, "@d9", OleDbType.Double, p.AltPrice);
						}
						else
						{
							AddInParameter(command, "@d6", OleDbType.Double, (p.ConversionFactor == 0 ? 1 : p.ConversionFactor));
						}
						ExecuteQuery(command);
					}
				}

				// Bill-level taxes are optional; a null or empty list writes no rows.
				if (voucherToSync.VoucherTaxes != null && voucherToSync.VoucherTaxes.Count > 0)
				{
					foreach (EDSVoucherTax vt in voucherToSync.VoucherTaxes)
					{
						command = CreateCommand(QueryHelperForAccess.InsertSaleBillSundryIntoTran2(), tran);
						AddInParameter(command, "@recType", OleDbType.SmallInt, (short)3);           //  3  -  Billwise Disc / Billwise Taxes 
						AddInParameter(command, "@vchCode", OleDbType.Integer, vchCode);
						AddInParameter(command, "@vchNo", OleDbType.VarChar, VchNo);
						AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
						AddInParameter(command, "@masterCode1", OleDbType.Integer, vt.Code);
						AddInParameter(command, "@srNo", OleDbType.SmallInt, vt.SerialNo);
						// With a Rate, value1 is the rate and value2 is the voucher's SaleAmount
						// as the base. For example, rate 5 on 1000 with Amount 50 writes 5, 1000
						// and 50. Without a Rate both are 0 and only the given Amount is stored,
						// never recomputed.
						AddInParameter(command, "@value1", OleDbType.Double, vt.Rate == null ? 0 : vt.Rate);
						AddInParameter(command, "@value2", OleDbType.Double, vt.Rate == null ? 0 : voucherToSync.SaleAmount);
						AddInParameter(command, "@value3", OleDbType.Double, vt.Amount);
						AddInParameter(command, "@creationDate", OleDbType.DBDate, datePart);
						ExecuteQuery(command);
					}
				}

				// Only written when B47 is set. Quantities are summed across items, so items with
				// quantities 2 and 3 give 5, and the time is the current clock, not the voucher
				// date.
				if (companyConfiguration.B47)
				{
					command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), tran);
					AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);          //	1 - Master 2 - Voucher  
					AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);          //	1 - Add 2 - Edit 3 - Delete  
					AddInParameter(command, "@vchCode", OleDbType.BigInt, vchCode);         //	Primary Key of Master (Code) 
					AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
					AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);  //  All Vouchers are Listed by these Dates 
					AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
					AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
					AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
					AddInParameter(command, "@approvalNotes", OleDbType.VarChar, ""); //	Approval or Rejection Note
					AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device);
					ExecuteQuery(command);
				}

				// Written last inside the transaction, mapping UID, MID, username and type to the
				// new code as sId. It therefore only persists if every voucher row commits, and it
				// is what the early-return check finds on a repeat sync.
				command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), tran);
				AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
				AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
				AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
				AddInParameter(command, "@sId", OleDbType.Integer, vchCode);
				AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
				AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
				AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? string.Empty);
				ExecuteQuery(command);

				#endregion

				// Commit before the notification, so a failed notification cannot roll it back.
				DropCommand(command, false);
				// Nulled right after use so the finally block gets null instead of the dropped
				// command and the committed transaction.
				command = null;
				EndTransaction(tran, true, true);
				tran = null;

				// Set code and number
				voucherToSync.Code = vchCode;
				// Overwrites the device's number: empty in mode 0, the formatted auto number in
				// mode 1, and the same value in mode 2.
				voucherToSync.Number = VchNo;

				// Output fields for the caller and the notification: currency from company C1 and
				// a type name derived from the voucher type.
				voucherToSync.CurrencyName = companyConfiguration.C1;
				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

				// The notification is sent after the commit. If sending throws, the voucher stays
				// saved.
				if (notificationConfiguration != null)
				{
					// Receives the voucher after Code, Number, CurrencyName and TypeName are set,
					// together with party, series and username.
					SendSmsOrEmail<EDSSaleOrderVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
				}
			}
			finally
			{
				// Runs on every exit. On the early return and after a successful commit both
				// values are null; after an exception they hold whatever was last created.
				DropCommand(command, false);
				EndTransaction(tran, isDone, true);
			}
		}
		
		#endregion

	}
}
