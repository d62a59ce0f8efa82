/*
 * Posts one debit note voucher from a synced request into the company's Access database for the
 * voucher's financial year, and writes the resulting code and number back onto the request object.
 * It first validates the date, the series, the account masters and the voucher number. It then
 * opens one transaction and writes the header, optional other info, one row per debit line with
 * its monthly folio and daily-sum totals, cost centre rows, bill references, an optional checklist
 * entry and a tracking row keyed by UID and MID. A request whose tracking row already points to a
 * stored voucher is answered from that row and nothing is written. The finally block always drops
 * the command and ends the transaction, passing whether every step finished.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Win.Core;

namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForAccess : AccessBase, System.IDisposable
	{
		/// <summary>
		/// Saves the debit note voucher.
		/// </summary>
		/// <param name="voucherToSync">The voucher to sync.</param>
		/// <param name="notificationConfiguration">The notification configuration.</param>
		public void SaveDebitNoteVoucher(EDSDebitNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			OleDbTransaction oAccessTransaction = null;
			// Becomes true only after every insert and update has run, so any exception before
			// that reaches EndTransaction with false.
			bool oIsSuccess = false;
			OleDbCommand oAccessCommand = null;
			try
			{
				// The year, its start date and its end date are derived in turn, and the voucher
				// date must fall inside that range before anything else happens.
				short currentYear = this.GetFinancialYear();
				var currentYearStartDate = this.GetFinancialYearStartDate(currentYear);
				var currentFinancialYearEndDate = this.GetFinancialYearEndDate(currentYearStartDate);

				if (!BusyUtility.ValidateFinancialYear(currentYearStartDate, currentFinancialYearEndDate, voucherToSync.Date))
					throw new System.Exception($"{Company.Code}: Financial year \"{voucherToSync.Date}\" is not valid.");

				// The month position is taken relative to the year start and is reused later to
				// pick a monthly folio column for every account and cost centre line.
				var monthIndex = BusyUtility.GetFinancialMonth(currentYearStartDate, voucherToSync.Date);

                var seriesConfiguration = this.GetSeriesVoucherApprovalConfiguration((int)voucherToSync.SeriesCode, 6);
				// Queries from here on use the connection string for the database chosen from the
				// current financial year.
				this.SetConnectionString(this.GetDatabase(currentYear));
				this.UpgradeDatabase();

				// Makes repeated syncs of the same request idempotent: the tracking row written at
				// the end of this method links Type, UID, MID and Username to the stored voucher
				// code.
				if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
				{
					var existingVoucherCode = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
					// The early return happens only if the voucher that the tracking row points to
					// still exists; otherwise a new voucher is created, and another tracking row
					// is written for it.
					if (this.IsVoucherExist((int)voucherToSync.Type, existingVoucherCode))
					{
						voucherToSync.Code = existingVoucherCode;
						// Returns with the existing code set on the request and no new rows; the
						// finally block still runs with a null transaction and a false success
						// flag.
						return;
					}
				}

				var companyConfiguration = this.GetCompanyConfiguration(5);
				// These checks all run before the transaction begins, so a missing series or
				// account master stops the save before any voucher row is written.
				if (!IsMasterExist(21, voucherToSync.SeriesCode)) throw new System.Exception($"{Company.Code}: Series master \"{voucherToSync.SeriesCode}\" does not exists.");
				if (voucherToSync.DebitNotes == null || voucherToSync.DebitNotes.Count <= 0)
					throw new System.Exception($"{Company.Code}: There are no accounts (cash or cheque) in voucher.");
                // Each supplied debit amount is copied into an account line after its master is
                // checked, which keeps the order of the request, so the first entry can head the
                // voucher.
                List<EDSAccount> debitAccounts = new List<EDSAccount>();
                EDSAccount account;
                foreach (EDSAmount account2 in voucherToSync.DebitNotes)
				{
					if (!IsMasterExist(2, account2.Code)) throw new System.Exception($"{Company.Code}: Account master \"{ account2.Code}\" does not exists.");
                    account = new EDSAccount();
                    account.Code = account2.Code;
                    account.Amount = account2.Amount;
                    account.SerialNo = account2.SerialNo;
                    // A null short narration becomes an empty string here, so later inserts never
                    // send null for it.
                    account.ShortNarration = account2.ShortNarration ?? string.Empty;
                    debitAccounts.Add(account);
                }
				var sriesConfiguration = this.GetSeriesConfiguration((int)voucherToSync.SeriesCode, 1);
				var voucherConfiguration = this.GetSeriesConfiguration((int)voucherToSync.SeriesCode, 6);
				// The voucher code and the first reference code are read once; the voucher code
				// links every row inserted below, and the reference code is advanced per new bill
				// reference.
				var voucherCode = this.GetNextVoucherCode();
				var referenceCode = this.GetNextReferenceCode();

				int voucherAutoNumber = 0;
				string voucherNumber = string.Empty;
				// For I1 equal to 1 the number is generated from the series, date and I2; for 2
				// the caller's number is used and must be unique in the series and type; any other
				// value leaves the auto number at 0 and the number empty.
				switch (voucherConfiguration.I1)
				{
					case 1:
						voucherAutoNumber = this.GetNextVoucherAutoNumber((int)voucherToSync.SeriesCode, voucherToSync.Date, voucherConfiguration.I2);
						voucherNumber = BusyUtility.GetVoucherNumber(voucherConfiguration, voucherAutoNumber);
						break;
					case 2:
						voucherNumber = voucherToSync.Number;
						if (IsVoucherNumberExist((int)voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
							throw new System.Exception($"{Company.Code}: Voucher number \"{voucherNumber}\" already exists.");
						break;
				}

				// The voucher date is split into a time part and a date part, which are stored
				// separately on the header and reused as the creation date of each child row.
				var creationTimePart = this.GetTimePart(voucherToSync.Date);
				var creationDatePart = this.GetDatePart(voucherToSync.Date);
				var creationDateMinDotValue = this.GetMinDate();

				// The transaction starts only after validation and numbering, and every command
				// created afterwards is bound to it.
				oAccessTransaction = this.BeginTransaction();
				oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertDebitNoteIntoTran1(), oAccessTransaction);
				this.AddInParameter(oAccessCommand, "@vchCode", OleDbType.Integer, voucherCode);
				this.AddInParameter(oAccessCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
				this.AddInParameter(oAccessCommand, "@autoVchNo", OleDbType.Integer, voucherAutoNumber);
				this.AddInParameter(oAccessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
				this.AddInParameter(oAccessCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
				// Safe to index because the check above throws when there are no debit notes, and
				// each one adds exactly one account line.
				this.AddInParameter(oAccessCommand, "@masterCode1", OleDbType.Integer, debitAccounts[0].Code);
				// The header amount comes from the request as supplied, not from a sum of the
				// debit lines.
				this.AddInParameter(oAccessCommand, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				this.AddInParameter(oAccessCommand, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				this.AddInParameter(oAccessCommand, "@tranType", OleDbType.SmallInt, 0);  //0->Normal Bill-Wise, 1-> Reverse Bill-Wise
				this.AddInParameter(oAccessCommand, "@stockUpdationDate", OleDbType.Date, this.GetMinDate());
				this.AddInParameter(oAccessCommand, "@stamp", OleDbType.SmallInt, 1);
				this.AddInParameter(oAccessCommand, "@approvalStatus", OleDbType.SmallInt, (companyConfiguration.B136 ? 2 : 0)); //0-> no approval needed, 2-> approval needed
				this.AddInParameter(oAccessCommand, "@status", OleDbType.SmallInt, 0);  //-1-> cancelled, 0 -> normal
				this.AddInParameter(oAccessCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				this.AddInParameter(oAccessCommand, "@creationTime", OleDbType.Date, creationTimePart);
				this.AddInParameter(oAccessCommand, "@creationDate", OleDbType.Date, creationDatePart);
				this.ExecuteQuery(oAccessCommand);

                // The other-info row is written only when a narration is present, so GR number,
                // transport, station and vehicle number are not stored for a voucher without a
                // narration.
                if (!string.IsNullOrEmpty(voucherToSync.Narration))
                {
                    oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), oAccessTransaction);
                    this.AddInParameter(oAccessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(oAccessCommand, "@narration", OleDbType.VarChar, ((voucherToSync.Narration != null) ? voucherToSync.Narration : string.Empty));
                    this.AddInParameter(oAccessCommand, "@date", OleDbType.Date, creationDateMinDotValue);
                    this.AddInParameter(oAccessCommand, "@grNo", OleDbType.VarChar, (voucherToSync.GrNo ?? string.Empty));
                    this.AddInParameter(oAccessCommand, "@transport", OleDbType.VarChar, (voucherToSync.Transport ?? string.Empty));
                    this.AddInParameter(oAccessCommand, "@station", OleDbType.VarChar, (voucherToSync.Station ?? string.Empty));
                    this.AddInParameter(oAccessCommand, "@vechileNo", OleDbType.VarChar, (voucherToSync.VechileNo ?? string.Empty));
                    this.ExecuteQuery(oAccessCommand);
                }

                // The signature is saved only when present and allowed by B116, using C23 from the
                // series configuration and the final voucher number; this call is not given the
                // transaction.
                if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B116) {
                    this.SaveImageToDisk(voucherToSync.Signature, sriesConfiguration.C23, voucherNumber);
                }
                // Each debit line gets a line row, a monthly folio update across its group chain
                // and a daily-sum entry, in that order.
                foreach (EDSAccount account3 in debitAccounts) {
                    account = account3;
                    oAccessCommand = CreateCommand(QueryHelperForAccess.InsertDebitNoteIntoTran2(), oAccessTransaction);
                    // B2 of the approval series configuration chooses the record type: 8 when
                    // false, 1 when true.
                    if (!seriesConfiguration.B2) {
                        this.AddInParameter(oAccessCommand, "@recType", OleDbType.SmallInt, ((short)8));
                    }else{
                        this.AddInParameter(oAccessCommand, "@recType", OleDbType.SmallInt, ((short)1));
                    }
                    this.AddInParameter(oAccessCommand, "@tranType", OleDbType.SmallInt, ((short)0));
                    this.AddInParameter(oAccessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(oAccessCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                    this.AddInParameter(oAccessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(oAccessCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(oAccessCommand, "@masterCode1", OleDbType.Integer, account.Code);
                    this.AddInParameter(oAccessCommand, "@srNo", OleDbType.SmallInt, account.SerialNo);
                    this.AddInParameter(oAccessCommand, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? string.Empty);
                    this.AddInParameter(oAccessCommand, "@value1", OleDbType.Double, account.Amount);
                    this.AddInParameter(oAccessCommand, "@creationDate", OleDbType.Date, creationDatePart);
                    this.ExecuteQuery(oAccessCommand);

                    // The update must reach every parent group as well as the account, so the
                    // account code is appended to the list of its parents before both are joined.
                    List<long> parentGroupList = new List<long>();
                    parentGroupList = this.GetParentGrouplist(account.Code, 0, oAccessTransaction);
                    parentGroupList.Add(account.Code);

                    // The sign of the amount picks the column and only the magnitude is added;
                    // with monthIndex 3, an amount of 500 uses field 25, while -500 or 0 uses
                    // field 13.
                    var folioFieldIndex = account.Amount > 0 ? (22 + monthIndex) : (10 + monthIndex);
                    // The folio query is formatted with the field index as its first argument and
                    // the comma-joined codes, for example "14,3,1205", as the second, so one
                    // statement updates the whole chain.
                    oAccessCommand = this.CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioFieldIndex, String.Join(",", parentGroupList)), oAccessTransaction);
                    this.AddInParameter(oAccessCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                    this.ExecuteQuery(oAccessCommand);

                    // Daily sums hold one row per account and date: an existing row is updated,
                    // otherwise a new row is inserted.
                    if(this.CheckAccountingEnteryExistInDailySum(account.Code, creationDatePart, oAccessTransaction)){
                        // The signed amount is passed to the query builder, while the parameter
                        // carries its absolute value.
                        oAccessCommand = this.CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), oAccessTransaction);
                        this.AddInParameter(oAccessCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        this.AddInParameter(oAccessCommand, "@masterCode1", OleDbType.Integer, account.Code);
                        this.AddInParameter(oAccessCommand, "@date", OleDbType.Date, creationDatePart);
                        this.ExecuteQuery(oAccessCommand);
                    }
                    else
                    {
                        oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), oAccessTransaction);
                        this.AddInParameter(oAccessCommand, "@masterCode1", OleDbType.Integer, account.Code);
                        // A new daily-sum row has no second master code, and its master type is 2.
                        this.AddInParameter(oAccessCommand, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(oAccessCommand, "@masterType", OleDbType.Integer, 2);
                        this.AddInParameter(oAccessCommand, "@date", OleDbType.Date, creationDatePart);
                        this.AddInParameter(oAccessCommand, "@amount", OleDbType.Double, Math.Abs(account.Amount));
                        this.ExecuteQuery(oAccessCommand);
                    }
                }

                // Cost centre rows are optional; a null or empty list skips this block.
                if ((voucherToSync.CostCentre != null) && (voucherToSync.CostCentre.Count > 0)) {
                    foreach (EDSCostCentre centre in voucherToSync.CostCentre) {
                        oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), oAccessTransaction);
                        this.AddInParameter(oAccessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(oAccessCommand, "@masterCode1", OleDbType.Integer, centre.CostCentreCode);
                        this.AddInParameter(oAccessCommand, "@masterCode2", OleDbType.Integer, centre.AccountCode);
                        this.AddInParameter(oAccessCommand, "@srNo", OleDbType.SmallInt, centre.SerialNo);
                        this.AddInParameter(oAccessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(oAccessCommand, "@creationDate", OleDbType.Date, creationDatePart);
                        this.AddInParameter(oAccessCommand, "@vchNo", OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(oAccessCommand, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(oAccessCommand, "@value1", OleDbType.Double, centre.Amount);
                        this.AddInParameter(oAccessCommand, "@shortNarration", OleDbType.VarChar, (centre.ShortNarration ?? string.Empty));
                        this.ExecuteQuery(oAccessCommand);

                        // The cost centre's own parent chain is looked up inside the same
                        // transaction, then the centre is appended, as is done for accounts.
                        List<long> glist = new List<long>();
                        glist = this.GetParentGrouplist(centre.CostCentreCode, 0, oAccessTransaction);
                        glist.Add(centre.CostCentreCode);

                        // Cost centre lines follow the same monthly balance rule as the account
                        // lines, applied to the cost centre and its parent groups.
                        var cFolioFieldIndex = centre.Amount > 0 ? (22 + monthIndex) : (10 + monthIndex);
                        oAccessCommand = this.CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), cFolioFieldIndex, String.Join(",", glist)), oAccessTransaction);
                        this.AddInParameter(oAccessCommand, "@amount", OleDbType.Double, Math.Abs(centre.Amount));
                        this.ExecuteQuery(oAccessCommand);
                    }
                }

                // Each bill reference either opens a new reference (method 1) or adjusts an
                // existing one; both kinds insert into the same table.
                if ((voucherToSync.AccountReferences != null) && (voucherToSync.AccountReferences.Count > 0)) {
                    foreach (EDSAccountReference reference in voucherToSync.AccountReferences) {
                        if (reference.AdjustmentMethodType == 1) {
                            // A new reference number must not already exist for the account, and
                            // the error names the account master so the user can find the clash.
                            if (this.IsReferenceNumberExist(oAccessCommand, oAccessTransaction, reference.AccountCode, reference.RefNumber)) {
                                string masterName = this.GetMasterName(2, reference.AccountCode);
                                throw new System.Exception($"{masterName}: Reference number \"{reference.RefNumber}\" already exists.");
                            }
                            oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertDebitNoteVoucherIntoTran3(), oAccessTransaction);
                            // The post-increment uses the current code, then advances it; if
                            // GetNextReferenceCode returned 40, two new references get 40 and 41.
                            this.AddInParameter(oAccessCommand, "@refCode", OleDbType.Integer, referenceCode++);
                            this.AddInParameter(oAccessCommand, "@method", OleDbType.SmallInt, (short)1);
                            this.AddInParameter(oAccessCommand, "@type", OleDbType.SmallInt, 1);
                            this.AddInParameter(oAccessCommand, "@No", OleDbType.VarChar, reference.RefNumber);
                            this.AddInParameter(oAccessCommand, "@value1", OleDbType.Double, reference.Amount);
                        } else {
                            // Any method other than 1 needs the reference number to exist already,
                            // and reuses the caller's ReferenceCode with type 2 in place of a
                            // fresh code.
                            if (!this.IsReferenceNumberExist(oAccessCommand, oAccessTransaction, reference.AccountCode, reference.RefNumber)) {
                                string masterName2 = this.GetMasterName(2, reference.AccountCode);
                                throw new System.Exception($"{masterName2}: Reference number \"{reference.RefNumber}\" does not exists.");
                            }
                            oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertDebitNoteVoucherIntoTran3(), oAccessTransaction);
                            this.AddInParameter(oAccessCommand, "@refCode", OleDbType.Integer, reference.ReferenceCode);
                            this.AddInParameter(oAccessCommand, "@method", OleDbType.SmallInt, reference.AdjustmentMethodType);
                            this.AddInParameter(oAccessCommand, "@type", OleDbType.SmallInt, 2);
                            this.AddInParameter(oAccessCommand, "@No", OleDbType.VarChar, reference.RefNumber);
                            this.AddInParameter(oAccessCommand, "@value1", OleDbType.Double, reference.Amount);
                        }
                        // These parameters are shared by both branches and are added after the
                        // branch-specific ones, so their order follows the branch's parameters.
                        this.AddInParameter(oAccessCommand, "@recType", OleDbType.SmallInt, (short)1);
                        this.AddInParameter(oAccessCommand, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(oAccessCommand, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(oAccessCommand, "@masterCode1", OleDbType.Integer, reference.AccountCode);
                        this.AddInParameter(oAccessCommand, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(oAccessCommand, "@refGrp", OleDbType.Integer, 0);
                        this.AddInParameter(oAccessCommand, "@srNo", OleDbType.SmallInt, reference.SerialNo);
                        this.AddInParameter(oAccessCommand, "@date", OleDbType.DBDate, creationDatePart);
                        // The due date is reduced to its date part, like the voucher date, before
                        // it is stored.
                        this.AddInParameter(oAccessCommand, "@dueDate", OleDbType.DBDate, this.GetDatePart(reference.DueDate));
                        this.AddInParameter(oAccessCommand, "@status", OleDbType.SmallInt, 2);
                        this.AddInParameter(oAccessCommand, "@itemSrNo", OleDbType.SmallInt, 0);
                        this.AddInParameter(oAccessCommand, "@mfgDate", OleDbType.DBDate, creationDatePart);
                        this.AddInParameter(oAccessCommand, "@cm1", OleDbType.Integer, 0);
                        this.ExecuteQuery(oAccessCommand);
                    }
                }

				// The checklist row is written only when B47 is set, and its creation time is the
				// current clock time, not the voucher date.
				if (companyConfiguration.B47)
				{
                	oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), oAccessTransaction);
					this.AddInParameter(oAccessCommand, "@objectType", OleDbType.SmallInt, 2);
					this.AddInParameter(oAccessCommand, "@actionType", OleDbType.SmallInt, 1);
					this.AddInParameter(oAccessCommand, "@vchCode", OleDbType.BigInt, voucherCode);
					this.AddInParameter(oAccessCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
					this.AddInParameter(oAccessCommand, "@creationTime", OleDbType.Date, DateTime.Now);
					this.AddInParameter(oAccessCommand, "@mainQty", OleDbType.Double, 0);
					this.AddInParameter(oAccessCommand, "@vchAltQty", OleDbType.Double, 0);
					this.AddInParameter(oAccessCommand, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
					this.AddInParameter(oAccessCommand, "@approvalNotes", OleDbType.VarChar, "");
					this.AddInParameter(oAccessCommand, "@computerName", OleDbType.VarChar, (voucherToSync.Device ?? string.Empty));
                    this.ExecuteQuery(oAccessCommand);
				}

				// This tracking row is the one looked up at the start of the method, and sId
				// stores the new voucher code so a repeated request can be matched to it.
				oAccessCommand = this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), oAccessTransaction);
				this.AddInParameter(oAccessCommand, "@createdOn", OleDbType.Date, DateTime.Now);
				this.AddInParameter(oAccessCommand, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				this.AddInParameter(oAccessCommand, "@uId", OleDbType.VarChar, voucherToSync.UID);
				this.AddInParameter(oAccessCommand, "@mId", OleDbType.Integer, voucherToSync.MID);
				this.AddInParameter(oAccessCommand, "@sId", OleDbType.Integer, voucherCode);
				this.AddInParameter(oAccessCommand, "@type", OleDbType.SmallInt, voucherToSync.Type);
				this.AddInParameter(oAccessCommand, "@latitude", OleDbType.Double, voucherToSync.Latitude);
				this.AddInParameter(oAccessCommand, "@longitude", OleDbType.Double, voucherToSync.Longitude);
				this.AddInParameter(oAccessCommand, "@location", OleDbType.VarChar, (voucherToSync.Location ?? string.Empty));
				this.ExecuteQuery(oAccessCommand);

				// The generated code and number, the currency name C1 and the type name are
				// written back onto the caller's object for use after the save.
				voucherToSync.Code = voucherCode;
				voucherToSync.Number = voucherNumber;
				voucherToSync.CurrencyName = companyConfiguration.C1;
				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
				// Set before the notification, so an exception from SendSmsOrEmail still reaches
				// EndTransaction with the flag true while it propagates to the caller.
				oIsSuccess = true;

				// Notification is skipped when no configuration is supplied.
				if (notificationConfiguration != null)
					this.SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
			}
			finally
			{
				// Runs on success, on an exception and on the early duplicate return; it drops
				// only the last command assigned and passes the success flag so EndTransaction can
				// tell a completed save from a failed one.
				this.DropCommand(oAccessCommand, false);
				this.EndTransaction(oAccessTransaction, oIsSuccess, true);
			}
		}
}
}
