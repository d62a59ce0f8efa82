/*
 * Records a payment voucher in the accounting database for the voucher's fiscal year. It checks
 * that the year's database exists and that the date falls in that year, points the connection at
 * that database, and upgrades it. If a peddle record shows the voucher was already saved, it
 * returns early. Otherwise it validates the masters, builds the ledger lines, and picks the
 * voucher code and number. It then writes the header, lines, folio and daily totals, cost centres,
 * references, activity and peddle link inside one transaction. The finally block commits only when
 * every step succeeded, and notifications go out after that.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Win.Core;


namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForSqlServer : SqlServerBase
	{
		/// <summary>
		/// On success the caller's voucher object is filled in with the new code, number, currency
		/// name and type name. Any failed validation or query throws, and the transaction then ends
		/// with success still false.
		/// </summary>
		public void SavePaymentVoucher(EDSPaymentVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			// These are declared outside the try so the finally block can release the last command
			// and end the transaction, even when it was never started.
			var tran = default(SqlTransaction);
			var success = false;
			var command = default(SqlCommand);

			try
			{
				short fiscalYear = GetFiscalYear(voucherToSync.Date);
				
				// The year database is checked before the connection is switched, so the series
				// configuration read below still runs against the connection that was in place on
				// entry.
				if (!IsDatabaseExists(GetDatabase(fiscalYear))) //if database for year does not exist
				{
					throw new Exception($"{Company.Code}: Financial year \"{voucherToSync.Date}\" is not valid.");
				}
				
				var financialYearStartDate = GetFinancialYearStartDate(fiscalYear);
				
				if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
				{
					throw new Exception($"{Company.Code}: Financial year \"{voucherToSync.Date}\" is not valid.");
				}

				BusyConfiguration configurationPaymentVoucher = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type); //(6, PaymentVoucher)

				int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

				// Every later lookup and write targets this year database, so this must come
				// before UpgradeDatabase and the master checks.
				SetConnectionString(GetDatabase(fiscalYear));

				UpgradeDatabase();

				long autoVoucherCode;

				// A voucher is treated as already synced when a peddle row exists for the same
				// type, UID, MID and user and its linked voucher still exists. The stored code is
				// then copied back and the method returns: the finally block runs, but no
				// notification is sent.
				if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
				{
					autoVoucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
					if (IsVoucherExist(voucherToSync.Type, autoVoucherCode))
					{
						voucherToSync.Code = autoVoucherCode;
						return;
					}
				}

				var global = GetCompanyConfiguration(5); //Voucher Entry



				if (!IsMasterExist((byte)SPMasterType.Series, voucherToSync.SeriesCode))
				{
					throw new Exception($"{Company.Code}: Series master \"{voucherToSync.SeriesCode}\" does not exists.");
				}

				if (!IsMasterExist((byte)SPMasterType.Account, voucherToSync.PartyCode))
				{
					throw new Exception($"{Company.Code}: Party master \"{voucherToSync.PartyCode}\" does not exists.");
				}

				// The cheque-date check only applies when the company flag B81 is set.
				if (global.B81 && !IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date))
				{
					throw new Exception($"{Company.Code}: Cheque date \"{voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)}\" must be after voucher date in case of PDC.");
				}

				if(voucherToSync.Payments == null || voucherToSync.Payments.Count <= 0)
				{
					throw new Exception($"{Company.Code}: There are no accounts (cash or cheque) in voucher.");
				}

				var listSales = new List<EDSAccount>();
				EDSAccount account;
				
				foreach (var a in voucherToSync.Payments)
				{
					if (!IsMasterExist((byte)SPMasterType.Account, a.Code))
					{
						throw new Exception($"{Company.Code}: Account master \"{a.Code}\" does not exists.");
					}
					
					account = new EDSAccount();
					account.Code = a.Code;
					account.Amount = a.Amount;
					// When B26 is set, the party line takes serial 1, so each payment line moves
					// up by one: payments numbered 1 and 2 become 2 and 3.
					account.SerialNo = global.B26 ? (a.SerialNo + 1) : a.SerialNo;
					account.ShortNarration = a.ShortNarration ?? string.Empty;
					listSales.Add(account);
				}

				//Party
				
				var accountParty = new EDSAccount();
				accountParty.Code = voucherToSync.PartyCode;
				// The party line carries the negated voucher total to balance the payment lines. A
				// voucher of 500 gives the party -500.
				accountParty.Amount = voucherToSync.Amount * -1;
				accountParty.ShortNarration = string.Empty;

				if (global.B26)
				{
					accountParty.SerialNo = 1;
					listSales.Insert(0, accountParty);
				}
				else
				{
					// Without B26 the party line goes last. With two payment lines it gets serial
					// 3.
					accountParty.SerialNo = voucherToSync.Payments.Count + 1;
					listSales.Add(accountParty);
				}

				var configurationSeries = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
				var voucherNumberType = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

				// The voucher code is fetched before the transaction begins.
				long voucherCode = GetNextVoucherCode();
				int voucherCodeAuto = 0;
				string voucherNumber = string.Empty;


				// Type 1 draws the next automatic number for the series and date and formats it.
				// Type 2 uses the caller's number and rejects duplicates within the series and
				// type. Any other value leaves the number empty and the auto number 0.
				switch (voucherNumberType.I1)
				{
					case 1: //Automatic
						voucherCodeAuto = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, voucherNumberType.I2);
						voucherNumber = BusyUtility.GetVoucherNumber(voucherNumberType, voucherCodeAuto, fiscalYear);
						break;
					case 2: //Manual
						voucherNumber = voucherToSync.Number;
						if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
						{
							throw new Exception($"{Company.Code}: Voucher number \"{voucherNumber}\" already exists.");
						}
						break;
				}

				var voucherTime = GetTimePart(voucherToSync.Date);
				var voucherDate = GetDatePart(voucherToSync.Date);
				var originalDate = GetMinDate();

				// All inserts and updates from here to the peddle row share this transaction. A
				// throw anywhere leaves success false, so EndTransaction receives false.
				tran = BeginTransaction();

				#region Voucher Entry

				command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran1(), tran);

				AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
				AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
				AddInParameter(command, "@autoVchNo", SqlDbType.Int, voucherCodeAuto);
				AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
				// The header's first master is 0 when the party line leads (B26). Otherwise it is
				// the first payment account in the list.
				AddInParameter(command, "@masterCode1", SqlDbType.Int, global.B26 ? 0 : listSales[0].Code);
				AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(command, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);
				// Post-dated cheques store the cheque date in this column. Every other cheque type
				// stores the value from GetMinDate.
				if (voucherToSync.ChequeType == DSChequeType.PostDated)
				{
					AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, voucherToSync.ChequeDate);				
				}
				else
				{
					AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
				}
				AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
				AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
				// Approval status is 2 only when both the company flag B136 and the series flag
				// B10 are set, and 0 otherwise.
				AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, global.B136 && configurationPaymentVoucher.B10 ? 2 : 0);
				AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@creationTime", SqlDbType.DateTime, voucherTime);
				AddInParameter(command, "@creationDate", SqlDbType.DateTime, voucherDate);
				
				ExecuteQuery(command);

				#region Narration

				// The other-info row is only inserted when a narration was supplied.
				if (!string.IsNullOrEmpty(voucherToSync.Narration))
				{
					command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), tran);

					AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
					AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
					AddInParameter(command, "@date", SqlDbType.DateTime, originalDate);

					ExecuteQuery(command);
				}

				#endregion

				#region Signature

				if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && global.B116)
				{
					// The signature is saved only when it is non-blank and B116 is set. The target
					// comes from the series configuration's C23 and the voucher number.
					SaveImageToDisk(voucherToSync.Signature, configurationSeries.C23, voucherNumber);
				}

				#endregion

				#endregion

				#region Tran 2

				// Each line, party included, gets a ledger row, a folio update for the account and
				// its parent groups, and a daily-sum entry, all in the shared transaction.
				foreach (var a in listSales)
				{
					account = a;

					command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran2(), tran);

					// The record type is 8 when the voucher configuration's B2 is off. When it is
					// on, the type is 5 for post-dated cheques and 1 otherwise.
					if (!configurationPaymentVoucher.B2)
					{
						AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)8);
					}
					else
					{
						if (voucherToSync.ChequeType == DSChequeType.PostDated)
						{
							AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)5);
						}
						else
						{
							AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
						}
					}

					AddInParameter(command, "@tranType", SqlDbType.SmallInt, voucherToSync.ChequeType);
					AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
					AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
					AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
					AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
					AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
					AddInParameter(command, "@srNo", SqlDbType.SmallInt, account.SerialNo);
					AddInParameter(command, "@shortNarration", SqlDbType.VarChar, account.ShortNarration ?? string.Empty);
					AddInParameter(command, "@value1", SqlDbType.Float, account.Amount);
					// Cash flow keeps only positive amounts. A line of -500 records 0 here, while
					// value1 keeps -500.
					AddInParameter(command, "@cashFlow", SqlDbType.Float, account.Amount > 0 ? account.Amount : 0); //cash flow
					AddInParameter(command, "@creationDate", SqlDbType.DateTime, voucherDate);

					ExecuteQuery(command);

					#region Update Amount

					// The parent groups of the account are collected, and the account itself is
					// appended so its own folio row is updated too.
					var listMaster = GetParentGrouplist(account.Code, 0, tran);
					listMaster.Add(account.Code);

					// The sign picks the folio column block, offset by the financial month. With
					// month 3, a positive amount gives position 25 and a negative one gives 13.
					int monthPosition = (account.Amount > 0 ? 22 : 10) + financialMonth;

					// The column position and the comma-joined master codes are formatted into the
					// query text. Only the absolute amount travels as a parameter.
					command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), monthPosition, string.Join(",", listMaster)), tran);

					AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(account.Amount));

					ExecuteQuery(command);

					#endregion

					#region Daily Sum

					// The daily sum is keyed by account and date: an existing row is updated,
					// otherwise a new one is inserted. Both query texts are chosen by passing the
					// signed amount, while the parameter is always the absolute value.
					if (CheckAccountingEnteryExistInDailySum(account.Code, voucherDate, tran))
					{
						command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.Amount), tran);

						AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(account.Amount));
						AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
						AddInParameter(command, "@date", SqlDbType.Date, voucherDate);

						ExecuteQuery(command);
					}
					else
					{
						command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(account.Amount), tran);

						AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
						AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
						AddInParameter(command, "@masterType", SqlDbType.Int, (byte)SPMasterType.Account);
						AddInParameter(command, "@date", SqlDbType.Date, voucherDate);
						AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(account.Amount));

						ExecuteQuery(command);
					}
					#endregion
				}

				#endregion

				#region Tran 5

				// Cost-centre rows are optional and are skipped when the list is null or empty.
				if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
				{
					EDSCostCentre costCentre;

					foreach (var c in voucherToSync.CostCentre)
					{
						costCentre = c;

						command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), tran);

						AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
						AddInParameter(command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
						AddInParameter(command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
						AddInParameter(command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
						AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@creationDate", SqlDbType.DateTime, voucherDate);
						AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
						AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
						AddInParameter(command, "@value1", SqlDbType.Float, costCentre.Amount);
						AddInParameter(command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
						
						ExecuteQuery(command);


						#region Update Amount

						// Folio totals move for the cost centre master and its groups.
						var listMaster = GetParentGrouplist(costCentre.CostCentreCode, 0, tran);
						listMaster.Add(costCentre.CostCentreCode);

						// The same sign-to-column rule as the account lines applies: a positive
						// amount uses 22 plus the month, a negative one uses 10 plus the month.
						int monthPosition = (costCentre.Amount > 0 ? 22 : 10) + financialMonth;

						command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), monthPosition, string.Join(",", listMaster)), tran);

						AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));

						ExecuteQuery(command);

						#endregion
					}
				}

				#endregion

				#region Tran 3

				// One reference code is read up front. Each new reference takes the current value
				// and the post-increment advances it, so two new references in one voucher get
				// consecutive codes.
				long referenceCode = GetNextReferenceCode();

				if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
				{
					foreach (var r in voucherToSync.AccountReferences)
					{
						// Method 1 creates a reference and fails if the number already exists for
						// that account. Any other method adjusts against an existing reference,
						// must find the number, and reuses the caller's ReferenceCode with type 2.
						if (r.AdjustmentMethodType == 1) //New Reference
						{
							if (IsReferenceNumberExist(command, tran, r.AccountCode, r.RefNumber))
							{
								throw new Exception($"{GetMasterName((byte)SPMasterType.Account, r.AccountCode)}: Reference number \"{r.RefNumber}\" already exists.");
							}

							command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran3(), tran);

							AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
							AddInParameter(command, "@method", SqlDbType.SmallInt, (short)1);
							AddInParameter(command, "@type", SqlDbType.SmallInt, 1);
							AddInParameter(command, "@No", SqlDbType.VarChar, r.RefNumber);
							AddInParameter(command, "@value1", SqlDbType.Float, r.Amount);
						}
						else //Adjust Againts
						{
							if (!IsReferenceNumberExist(command, tran, r.AccountCode, r.RefNumber))
							{
								throw new Exception($"{GetMasterName((byte)SPMasterType.Account, r.AccountCode)}: Reference number \"{r.RefNumber}\" does not exists.");
							}

							command = CreateCommand(QueryHelperForSqlServer.InsertPaymentIntoTran3(), tran);

							AddInParameter(command, "@refCode", SqlDbType.Int, r.ReferenceCode);
							AddInParameter(command, "@method", SqlDbType.SmallInt, r.AdjustmentMethodType);
							AddInParameter(command, "@type", SqlDbType.SmallInt, 2);
							AddInParameter(command, "@No", SqlDbType.VarChar, r.RefNumber);
							AddInParameter(command, "@value1", SqlDbType.Float, r.Amount);
						}

						// These shared parameters are added to whichever command the branch above
						// created, so the branch must run first.
						AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
						AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
						AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@masterCode1", SqlDbType.Int, r.AccountCode);
						AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
						AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
						AddInParameter(command, "@srNo", SqlDbType.SmallInt, r.SerialNo);
						AddInParameter(command, "@date", SqlDbType.DateTime, voucherDate);
						AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(r.DueDate));
						AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
						AddInParameter(command, "@balance1", SqlDbType.Float, 0d);
						AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
						AddInParameter(command, "@mfgDate", SqlDbType.DateTime, voucherDate);
						AddInParameter(command, "@cm1", SqlDbType.Int, 0);

						ExecuteQuery(command);
					}
				}

				#endregion

				#region Voucher Activity

				// The activity row is written only when the company flag B47 is set, using the
				// current clock time rather than the voucher time.
				if (global.B47)
				{
					command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), tran);

					AddInParameter(command, "@objectType", SqlDbType.SmallInt, (int)ActivityRecordTypeV6.Voucher);
					AddInParameter(command, "@actionType", SqlDbType.SmallInt, (int)ActivityuActionTypeV6.Accepted);
					AddInParameter(command, "@vchCode", SqlDbType.BigInt, voucherCode);
					AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
					AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
					AddInParameter(command, "@mainQty", SqlDbType.Float, 0);
					AddInParameter(command, "@vchAltQty", SqlDbType.Float, 0);
					AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
					AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
					AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);

					ExecuteQuery(command);
				}

				#endregion

				#region Peddle Voucher

				// This row links the UID, MID and user to the new voucher code. It is what the
				// early check at the top finds when the same voucher is sent again.
				command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), tran);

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

				// These results are written back before success is set. If the commit in the
				// finally block then fails, the caller's object may still hold them.
				voucherToSync.Code = voucherCode;
				voucherToSync.Number = voucherNumber;
				voucherToSync.CurrencyName = global.C1;
				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

				success = true;
			}
			finally
			{
				// The last command is dropped first, then the transaction is committed or rolled
				// back according to success.
				DropCommand(command, false);
				EndTransaction(tran, success, true);
			}

			// Notices go out only after the voucher has been committed.
			if (success && notificationConfiguration != null)
			{
				// Sends the SMS or email for the party, series and user using the saved voucher
				// data, only when a configuration was passed.
				SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
			}
		}
	}
}
