/*
 * Writes one incoming debit note voucher into the Access database for its financial year, inside a
 * single transaction. The voucher date selects the year database, which must exist and must
 * contain the date; the connection then switches to it and the schema is upgraded. A voucher
 * already linked through the peddle voucher table is not written again, and its stored code is
 * copied back. Otherwise the method checks the masters, picks a number, and inserts the header,
 * narration, account lines with folio and daily-sum updates, cost centres, bill references, an
 * optional checklist row and the peddle link. It then fills the result fields on the entity and
 * may send a notification.
 */
namespace Zalviria.Data.Store.Busy {
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Data.OleDb;
	using System.IO;

	using Zalviria.Data.Access;
	using Zalviria.Data.Store.Entities;
	using Zalviria.Data.Store.Resources;

	#endregion Using Directives

	internal partial class BusyServiceForAccess : AccessBase, IDisposable {

		#region Implementation

		#region Business Functions

		/// <summary>
		/// Needs a non-null voucher with at least one debit note, whose accounts and series must
		/// exist. On success it writes Code, Number, CurrencyName and TypeName back into
		/// voucherToSync, and any failed check throws.
		/// </summary>
		public void SaveDebitNoteVoucher(EDSDebitNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration) {
			OleDbTransaction tran = null;
			// Set to true only after the last insert has run, and handed to EndTransaction in the
			// finally block, so that call receives false whenever an exception escapes earlier.
			bool hasError = false;
			OleDbCommand cmd = null;

			try {
				//Get Busy Database Path
				short finYear = GetFiscalYear(voucherToSync.Date);
				string finYearDbName = this.GetDatabase(finYear);
				// The file check runs before the connection switches to this path, so a missing
				// year fails before any database work is done.
				if(!System.IO.File.Exists(finYearDbName)) {
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date));
				}

				//Get Financial Year Start & End Date
				DateTime finYearStartDate = this.GetFinancialYearStartDate(finYear);
				DateTime finYearEndDate = this.GetFinancialYearEndDate(finYearStartDate);

				// Second check: the year's database exists, but the date must also fall between
				// the computed start and end dates.
				bool isValidFinYear = BusyUtility.ValidateFinancialYear(finYearStartDate, finYearEndDate, voucherToSync.Date);
				if(!isValidFinYear) {
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", this.Company.Code, voucherToSync.Date, finYearStartDate.ToString(LocalResources.DateFormat), finYearEndDate.ToString(LocalResources.DateFormat)));
				}

				// Series-level settings for this voucher type; B10 feeds the approval status and
				// B2 chooses the record type of the account lines.
				BusyConfiguration seriesVoucherConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);

				// Month index within the financial year, used below to choose the folio slot.
				int finMonth = BusyUtility.GetFinancialMonth(finYearStartDate, voucherToSync.Date);
				// Every later query, including the upgrade and the duplicate check, runs against
				// this year database, so this switch must come first.
				this.SetConnectionString(GetDatabase(finYear));

				//Upgrade the database to the latest version
				this.UpgradeDatabase();

				//Check If Voucher Already Exist
				long pId;

				// Lookup by type, UID, MID and user; a match whose voucher still exists returns
				// early with only Code set and no transaction. A match whose voucher is gone falls
				// through and is written again, adding another peddle row.
				if(this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username)) {

					pId = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

					bool vExist = IsVoucherExist(voucherToSync.Type, pId);
					if(vExist) {
						voucherToSync.Code = pId;
						return;
					}
				}

				// Company settings read below: B136 for approval, B116 for signatures, B47 for the
				// checklist row, C1 for the currency name.
				BusyConfiguration configuration = this.GetCompanyConfiguration(5);


				//Check If Series Does Not Exists
				if(!this.IsMasterExist(MasterType.Series, voucherToSync.SeriesCode)) {
					throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", this.Company.Code, voucherToSync.SeriesCode));
				}


				// This rejection also guarantees that lstAccounts[0], used for the header, exists.
				if(voucherToSync.DebitNotes == null || voucherToSync.DebitNotes.Count <= 0) {
					throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", this.Company.Code));
				}


				// Every account master is validated in this loop before the transaction starts, so
				// one unknown code aborts the voucher before any row is written.
				List<EDSAccount> lstAccounts = new List<EDSAccount>();
				EDSAccount account;

				foreach(EDSAccount debitNote in voucherToSync.DebitNotes) {
					//Check If Account Does Not Exists
					if(!this.IsMasterExist(MasterType.Account, debitNote.Code)) {
						throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", this.Company.Code, debitNote.Code));
					}

					account = new EDSAccount();
					account.Code = debitNote.Code;
					account.Amount = debitNote.Amount;
					account.SerialNo = debitNote.SerialNo;
					account.ShortNarration = (debitNote.ShortNarration ?? string.Empty);
					lstAccounts.Add(account);
				}


				//Get EDS Series Configuration
				BusyConfiguration configurationSeriesVoucher = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);

				BusyConfiguration configurationSeriesTransaction = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

				// Both codes are fetched before the transaction; refVchCode is then advanced
				// locally for each new bill reference.
				long voucherCode = GetNextVoucherCode();
				long refVchCode = GetNextReferenceCode();

				int autoVoucherNumber = 0;
				string voucherNumber = string.Empty;
				// I1 = 1 auto-numbers from the series, date and I2 and formats the result with the
				// year; I1 = 2 takes the caller's number and rejects a duplicate within series and
				// type. Any other value leaves the number empty and the auto number 0.
				switch(configurationSeriesTransaction.I1) {
					case 1:
						autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date,configurationSeriesTransaction.I2);
						voucherNumber = BusyUtility.GetVoucherNumber(configurationSeriesTransaction, autoVoucherNumber, finYear);
						break;
					
					case 2:
						voucherNumber = voucherToSync.Number;
						if (IsVoucherNumberExist(voucherToSync.SeriesCode,voucherToSync.Type, voucherNumber)) {
							throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", this.Company.Code, voucherNumber));
						}
						break;
				}


				DateTime timeValue = GetTimePart(voucherToSync.Date);
				DateTime dateValue = GetDatePart(voucherToSync.Date);
				DateTime minDate = GetMinDate();

				// All reads and validations are done by now; every command from here on is bound
				// to this transaction.
				tran = base.BeginTransaction();
				cmd = CreateCommand(QueryHelperForAccess.InsertDebitNoteIntoTran1(), tran);
				base.AddInParameter(cmd, "@vchCode", OleDbType.Integer, voucherCode);
				base.AddInParameter(cmd, "@vchNo", OleDbType.VarChar, voucherNumber);
				base.AddInParameter(cmd, "@autoVchNo", OleDbType.Integer, autoVoucherNumber);
				base.AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
				base.AddInParameter(cmd, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
				// The header's master is the first account in the incoming list order.
				base.AddInParameter(cmd, "@masterCode1", OleDbType.Integer, lstAccounts[0].Code);
				base.AddInParameter(cmd, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				base.AddInParameter(cmd, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				base.AddInParameter(cmd, "@tranType", OleDbType.SmallInt, 0);
				base.AddInParameter(cmd, "@stockUpdationDate", OleDbType.Date, GetMinDate());
				base.AddInParameter(cmd, "@stamp", OleDbType.SmallInt, 1);
				// Status 2 only when both the company flag B136 and the series flag B10 are set;
				// otherwise 0.
				base.AddInParameter(cmd, "@approvalStatus", OleDbType.SmallInt, (!configuration.B136 || !seriesVoucherConfiguration.B10) ? 0 : 2);
				base.AddInParameter(cmd, "@status", OleDbType.SmallInt, 0);
				base.AddInParameter(cmd, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				base.AddInParameter(cmd, "@creationTime", OleDbType.Date,timeValue);
				base.AddInParameter(cmd, "@creationDate", OleDbType.Date, dateValue);
				base.ExecuteQuery(cmd);

				// The other-info row is written only when there is a narration, so GrNo,
				// transport, station and vehicle number are not stored for a voucher without one.
				if (!string.IsNullOrEmpty(voucherToSync.Narration)) {
					cmd = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), tran);
					base.AddInParameter(cmd, "@vchCode", OleDbType.Integer, voucherCode);
					base.AddInParameter(cmd, "@narration", OleDbType.VarChar, (voucherToSync.Narration ?? string.Empty));
					base.AddInParameter(cmd, "@date", OleDbType.Date, minDate);
					base.AddInParameter(cmd, "@grNo", OleDbType.VarChar, (voucherToSync.GrNo ?? string.Empty));
					base.AddInParameter(cmd, "@transport", OleDbType.VarChar, (voucherToSync.Transport ?? string.Empty));
					base.AddInParameter(cmd, "@station", OleDbType.VarChar, (voucherToSync.Station ?? string.Empty));
					base.AddInParameter(cmd, "@vechileNo", OleDbType.VarChar, (voucherToSync.VechileNo ?? string.Empty));
					base.ExecuteQuery(cmd);
				}

				// Runs only for a non-blank signature with company flag B116 set, passing series
				// setting C23 and the voucher number.
				if(!string.IsNullOrWhiteSpace(voucherToSync.Signature) && configuration.B116) {
					SaveImageToDisk(voucherToSync.Signature, configurationSeriesVoucher.C23, voucherNumber);
				}

				//Save Accounts
				List<long> lst = null;
				int folioNumber;
				foreach(EDSAccount acc in lstAccounts) {
					account = acc;
					cmd = CreateCommand(QueryHelperForAccess.InsertDebitNoteIntoTran2(), tran);

					// Series flag B2 off gives the bill-by-bill-none record type; on gives New.
					if(!seriesVoucherConfiguration.B2) {
						base.AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecordType.BillByBillNone);
					}
					else {
						//For Future Tracking
						base.AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecordType.New);
					}


					base.AddInParameter(cmd, "@tranType", OleDbType.SmallInt, 0);
					base.AddInParameter(cmd, "@vchCode", OleDbType.Integer, voucherCode);
					base.AddInParameter(cmd, "@vchNo", OleDbType.VarChar, voucherNumber);
					base.AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
					base.AddInParameter(cmd, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
					base.AddInParameter(cmd, "@masterCode1", OleDbType.Integer, account.Code);
					base.AddInParameter(cmd, "@srNo", OleDbType.SmallInt, account.SerialNo);
					base.AddInParameter(cmd, "@shortNarration", OleDbType.VarChar, (account.ShortNarration ?? string.Empty));
					base.AddInParameter(cmd, "@value1", OleDbType.Double, account.Amount);
					base.AddInParameter(cmd, "@creationDate", OleDbType.Date, dateValue);
					base.ExecuteQuery(cmd);


					//Update Folio Now
					lst = null;
					// The list holds the account's parent groups plus the account itself and is
					// joined into the folio query, so a single statement updates all of them.
					// Example: parents 20 and 3 for account 101 give "20,3,101".
					lst = this.GetParentGrouplist(account.Code,0, tran);
					lst.Add(account.Code);
					// A positive amount uses slot 22 plus the month and zero or negative uses 10
					// plus the month, while the stored amount is always absolute. Example: amount
					// -500 in month 4 adds 500 to slot 14.
					folioNumber = ((account.Amount > 0) ? 22 : 10) + finMonth;//Add financial month

					cmd = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioNumber, string.Join(",", lst)), tran);
					base.AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(account.Amount));
					base.ExecuteQuery(cmd);

					//Update Daily Sum Now
					if(this.CheckAccountingEnteryExistInDailySum(account.Code, dateValue, tran)) {
						cmd = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), tran);
						base.AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(account.Amount));
						base.AddInParameter(cmd, "@masterCode1", OleDbType.Integer, account.Code);
						base.AddInParameter(cmd, "@date", OleDbType.Date, dateValue);
						base.ExecuteQuery(cmd);
					}
					else {
						cmd = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), tran);
						base.AddInParameter(cmd, "@masterCode1", OleDbType.Integer, account.Code);
						base.AddInParameter(cmd, "@masterCode2", OleDbType.Integer, 0);
						base.AddInParameter(cmd, "@masterType", OleDbType.Integer, (byte)MasterType.Account);
						base.AddInParameter(cmd, "@date", OleDbType.Date, dateValue);
						base.AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(account.Amount));
						base.ExecuteQuery(cmd);
					}
				}


				//Save Cost Center
				if(voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0) {
					// Each cost-centre line is inserted with the voucher's code, number, type and
					// series.
					foreach(EDSCostCentre costCentre in voucherToSync.CostCentre) {
						cmd = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), tran);
						base.AddInParameter(cmd, "@vchCode", OleDbType.Integer, voucherCode);
						base.AddInParameter(cmd, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
						base.AddInParameter(cmd, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
						base.AddInParameter(cmd, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
						base.AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						base.AddInParameter(cmd, "@creationDate", OleDbType.Date, dateValue);
						base.AddInParameter(cmd, "@vchNo", OleDbType.VarChar, voucherNumber);
						base.AddInParameter(cmd, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
						base.AddInParameter(cmd, "@value1", OleDbType.Double, costCentre.Amount);
						base.AddInParameter(cmd, "@shortNarration", OleDbType.VarChar, (costCentre.ShortNarration ?? string.Empty));
						base.ExecuteQuery(cmd);

						//Update Folio Now
						lst = null;
						// Cost-centre amounts post to the folio of the cost centre itself,
						// using the same slot rule.
						lst = this.GetParentGrouplist(costCentre.CostCentreCode,0, tran);
						lst.Add(costCentre.CostCentreCode);
						folioNumber = ((costCentre.Amount > 0) ? 22 : 10) + finMonth;//Add financial month

						cmd = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioNumber, string.Join(",", lst)), tran);
						base.AddInParameter(cmd, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
						base.ExecuteQuery(cmd);
					}
				}

				if(voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0) {
					foreach(EDSAccountReference accountReference in voucherToSync.AccountReferences) {
						// A new reference must not already exist for the account; it takes the
						// next local reference code, post-incremented, so with a start of 50 two
						// new references get 50 and 51, with type 1.
						if(accountReference.AdjustmentMethodType == (short)AdjstmentMethodType.New) {
							if(this.IsReferenceNumberExist(cmd, tran, accountReference.AccountCode, accountReference.RefNumber)) {
								throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", this.GetMasterName(MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
							}

							//New Reference
							cmd = CreateCommand(QueryHelperForAccess.InsertDebitNoteVoucherIntoTran3(), tran);
							base.AddInParameter(cmd, "@refCode", OleDbType.Integer, refVchCode++);
							base.AddInParameter(cmd, "@method", OleDbType.SmallInt, (short)AdjstmentMethodType.New);
							base.AddInParameter(cmd, "@type", OleDbType.SmallInt, 1);
							base.AddInParameter(cmd, "@No", OleDbType.VarChar, accountReference.RefNumber);
							base.AddInParameter(cmd, "@value1", OleDbType.Double, accountReference.Amount);
						}
						else {
							// Any other adjustment method must point at an existing reference and
							// keeps the caller's reference code and method, with type 2.
							if(!this.IsReferenceNumberExist(cmd, tran, accountReference.AccountCode, accountReference.RefNumber)) {
								throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", this.GetMasterName(MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
							}

							//Existing Reference
							cmd = CreateCommand(QueryHelperForAccess.InsertDebitNoteVoucherIntoTran3(), tran);
							base.AddInParameter(cmd, "@refCode", OleDbType.Integer, accountReference.ReferenceCode);
							base.AddInParameter(cmd, "@method", OleDbType.SmallInt, accountReference.AdjustmentMethodType);
							base.AddInParameter(cmd, "@type", OleDbType.SmallInt, 2);
							base.AddInParameter(cmd, "@No", OleDbType.VarChar, accountReference.RefNumber);
							base.AddInParameter(cmd, "@value1", OleDbType.Double, accountReference.Amount);
						}


						// OLE DB binds parameters by position, so these shared values must follow
						// the five added above in the order the query expects.
						base.AddInParameter(cmd, "@recType", OleDbType.SmallInt, (short)RecordType.New);
						base.AddInParameter(cmd, "@vchCode", OleDbType.Integer, voucherCode);
						base.AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						base.AddInParameter(cmd, "@masterCode1", OleDbType.Integer, accountReference.AccountCode);
						base.AddInParameter(cmd, "@masterCode2", OleDbType.Integer, 0);
						base.AddInParameter(cmd, "@refGrp", OleDbType.Integer, 0);
						base.AddInParameter(cmd, "@srNo", OleDbType.SmallInt, accountReference.SerialNo);
						// Both dates are stripped to the date part; mfgDate reuses the voucher
						// date.
						base.AddInParameter(cmd, "@date", OleDbType.DBDate, dateValue);
						base.AddInParameter(cmd, "@dueDate", OleDbType.DBDate, GetDatePart(accountReference.DueDate));
						base.AddInParameter(cmd, "@status", OleDbType.SmallInt, (short)2);
						base.AddInParameter(cmd, "@itemSrNo", OleDbType.SmallInt, 0);
						base.AddInParameter(cmd, "@mfgDate", OleDbType.DBDate, dateValue);
						base.AddInParameter(cmd, "@cm1", OleDbType.Integer, 0);
						base.ExecuteQuery(cmd);
					}
				}

				// Company flag B47 adds a checklist entry stamped with the current clock time
				// rather than the voucher date.
				if(configuration.B47) {
					cmd = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), tran);
					base.AddInParameter(cmd, "@objectType", OleDbType.SmallInt, 2);
					base.AddInParameter(cmd, "@actionType", OleDbType.SmallInt, 1);
					base.AddInParameter(cmd, "@vchCode", OleDbType.BigInt, voucherCode);
					base.AddInParameter(cmd, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
					base.AddInParameter(cmd, "@creationTime", OleDbType.Date, DateTime.Now);
					base.AddInParameter(cmd, "@mainQty", OleDbType.Double, 0);
					base.AddInParameter(cmd, "@vchAltQty", OleDbType.Double, 0);
					base.AddInParameter(cmd, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
					base.AddInParameter(cmd, "@approvalNotes", OleDbType.VarChar, "");
					base.AddInParameter(cmd, "@computerName", OleDbType.VarChar, (voucherToSync.Device ?? string.Empty));
					base.ExecuteQuery(cmd);
				}

				//Create Entry in the peddle voucher table
				cmd = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), tran);
				base.AddInParameter(cmd, "@createdOn", OleDbType.Date, DateTime.Now);
				base.AddInParameter(cmd, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				base.AddInParameter(cmd, "@uId", OleDbType.VarChar, voucherToSync.UID);
				base.AddInParameter(cmd, "@mId", OleDbType.Integer, voucherToSync.MID);
				base.AddInParameter(cmd, "@sId", OleDbType.Integer, voucherCode);
				base.AddInParameter(cmd, "@type", OleDbType.SmallInt, voucherToSync.Type);
				base.AddInParameter(cmd, "@latitude", OleDbType.Double, voucherToSync.Latitude);
				base.AddInParameter(cmd, "@longitude", OleDbType.Double, voucherToSync.Longitude);
				base.AddInParameter(cmd, "@location", OleDbType.VarChar, (voucherToSync.Location ?? string.Empty));
				base.ExecuteQuery(cmd);


				// Result fields are filled only on the full write path; the early-return path sets
				// just Code.
				voucherToSync.Code = voucherCode;
				voucherToSync.Number = voucherNumber;
				voucherToSync.CurrencyName = configuration.C1;
				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
				// Marks every insert as done before the notification runs, so an exception thrown
				// while notifying still reaches EndTransaction with true.
				hasError = true;

				//Send Notification
				if(notificationConfiguration != null) {
					this.SendSmsOrEmail<EDSDebitNoteVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
				}
			}
			finally {
				// tran is still null when a check before BeginTransaction throws or the duplicate
				// path returns; cmd holds only the last command created.
				base.DropCommand(cmd, false);
				base.EndTransaction(tran, hasError, true);
			}
		}
		#endregion Business Functions
		#endregion
	}
}
