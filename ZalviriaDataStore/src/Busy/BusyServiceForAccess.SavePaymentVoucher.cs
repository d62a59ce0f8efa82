/*
 * Records one payment voucher from a sync payload in the Access database for the fiscal year that
 * holds the voucher date. If a voucher is already linked to the same type, UID, MID and username,
 * it returns that voucher's code and writes nothing. Otherwise it checks the series, party,
 * cheque, payment accounts and numbering, then builds the entry lines: every payment line plus a
 * party line carrying the negated voucher amount. It writes the header, lines, folio totals, daily
 * sums, cost centres, references, checklist and the peddle link in one transaction. It commits,
 * fills the voucher's output fields and only then sends any SMS or email notification.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using Zalviria.Data.Access;
using Zalviria.Data;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForAccess : AccessBase, IDisposable
	{
		/// <summary>
		/// Every validation failure throws a plain Exception whose message starts with the company
		/// code. On success the voucher's Code, Number, CurrencyName and TypeName are overwritten.
		/// On the early-return path only Code is set.
		/// </summary>
		public void SavePaymentVoucher(EDSPaymentVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			OleDbTransaction oleDbTransaction = null;
			bool hasExecuted = false;
			OleDbCommand command = null;
			
			try
			{
				// The fiscal year derived from the voucher date selects which database file is
				// used. A year with no file on disk is rejected before anything else runs.
				var financialYear = GetFiscalYear(voucherToSync.Date);
				
				if(!File.Exists(GetDatabase(financialYear)))
				{
					throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
				}
				
				var financialYearStartDate = GetFinancialYearStartDate(financialYear);
				
				// This second check confirms that the date falls inside the year that begins at
				// the start date read for that year. It uses the same message as the missing-file
				// case.
				if(!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
				{
					throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
				}
				
				var configurationSeries = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6, voucherToSync.Type);
				var financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);
				
				// All voucher reads and writes after this point go to the fiscal year's database.
				// UpgradeDatabase runs before the first of them.
				SetConnectionString(GetDatabase(financialYear));
				UpgradeDatabase();
				
				long voucherCode;
				
				// The peddle link makes resending the same payload harmless. If the link exists
				// but its voucher is gone, the code falls through and saves the payload again as a
				// new voucher with a new code.
				if(IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
				{
					voucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
					
					if(IsVoucherExist(voucherToSync.Type, voucherCode))
					{
						voucherToSync.Code = voucherCode;
						return;
					}
				}
				
				var configurationCompany5 = GetCompanyConfiguration(5);
				
				if(!IsMasterExist((byte)MasterType.VoucherSeries, voucherToSync.SeriesCode))
				{
					throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
				}
				
				if(!IsMasterExist((byte)MasterType.Account, voucherToSync.PartyCode))
				{
					throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
				}
				
				// The cheque date check runs only when company flag B81 is set. Otherwise any
				// cheque date is accepted.
				if(configurationCompany5.B81 && !IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date))
				{
					throw new Exception(String.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.", Company.Code, voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));
				}
				
				// Both a null list and an empty list are rejected, so the loop below always adds
				// at least one line.
				if(voucherToSync.Payments == null || voucherToSync.Payments.Count <= 0)
				{
					throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
				}
				
				var accounts = new List<EDSAccount>();
				
				foreach(var item in voucherToSync.Payments)
				{
					if(!IsMasterExist((byte)MasterType.Account, item.Code))
					{
						throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, item.Code));
					}
					
					var account = new EDSAccount();
					
					account.Code = item.Code;
					account.Amount = item.Amount;
					// With B26 set, each payment's serial number moves up by one to leave serial 1
					// free for the party line. For example, payments numbered 1 and 2 become 2 and
					// 3.
					account.SerialNo = configurationCompany5.B26 ? item.SerialNo + 1 : item.SerialNo;
					account.ShortNarration = item.ShortNarration ?? String.Empty;
					
					accounts.Add(account);
				}
				
				var accountParty = new EDSAccount();
				
				accountParty.Code = voucherToSync.PartyCode;
				// The party line carries the voucher amount with its sign reversed. An amount of
				// 500 becomes -500, which sends it down the negative branches for cash flow and
				// the folio code below.
				accountParty.Amount = voucherToSync.Amount * -1;
				accountParty.ShortNarration = String.Empty;
				
				// B26 decides where the party line goes. Set: it comes first with serial 1. Clear:
				// it goes last with serial Payments.Count + 1, so two payments numbered 1 and 2
				// get a party line numbered 3.
				if(configurationCompany5.B26)
				{
					accountParty.SerialNo = 1;
					accounts.Insert(0, accountParty);
				}
				else
				{
					accountParty.SerialNo = voucherToSync.Payments.Count + 1;
					accounts.Add(accountParty);
				}
				
				var seriesConfiguation = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
				var seriesConfiguation6 = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

				// The voucher code is reserved before the transaction. The header, every line,
				// cost centre, reference, checklist and peddle row all share this code.
				var voucherCode1 = GetNextVoucherCode();
				var autoNumber = 0;
				var number = String.Empty;

				// Numbering mode 1 takes the next auto number and formats it with the series
				// settings. Mode 2 uses the caller's number and rejects a duplicate. Any other
				// value leaves the number empty and the auto number at 0.
				switch(seriesConfiguation6.I1)
				{
					case 1:
						autoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesConfiguation6.I2);
						number = BusyUtility.GetVoucherNumber(seriesConfiguation6, autoNumber, financialYear);
						break;
					
					case 2:
						number = voucherToSync.Number;
						
						if(IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, number))
						{
							throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, number));
						}
						break;
				}
				
				// The voucher's DateTime is split into separate time and date values for the
				// creation columns. date1 holds the minimum date used for the narration row.
				var time = GetTimePart(voucherToSync.Date);
				var date = GetDatePart(voucherToSync.Date);
				var date1 = GetMinDate();
				
				// Every master, cheque and numbering check runs before this point, so a rejected
				// voucher opens no transaction. Every write below shares this transaction.
				// The transaction is committed after the last write, before the notification, so
				// any exception before that reaches EndTransaction with hasExecuted false.
				oleDbTransaction = BeginTransaction();
				
				command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran1(), oleDbTransaction);
				
				AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode1);
				AddInParameter(command, "@vchNo", OleDbType.VarChar, number);
				AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoNumber);
				AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
				// With B26 the header's master code is 0. Otherwise it is accounts[0], which is
				// the first payment line because the party line was appended at the end.
				AddInParameter(command, "@masterCode1", OleDbType.Integer, configurationCompany5.B26 ? 0 : accounts[0].Code);
				AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
				AddInParameter(command, "@tranType", OleDbType.SmallInt, voucherToSync.ChequeType);
				
				// Only post-dated cheques store their cheque date in the stock updation column.
				// Every other cheque type stores the minimum date.
				if(voucherToSync.ChequeType == DSChequeType.PostDated)
				{
					AddInParameter(command, "@stockUpdationDate", OleDbType.Date, voucherToSync.ChequeDate);
				}
				else
				{
					AddInParameter(command, "@stockUpdationDate", OleDbType.Date, GetMinDate());
				}
				
				AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
				AddInParameter(command, "@status", OleDbType.SmallInt, 0);
				// Approval status becomes 2 only when both company flag B136 and series flag B10
				// are set. Otherwise it is 0.
				AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, configurationCompany5.B136 && configurationSeries.B10 ? 2 : 0);
				AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@creationTime", OleDbType.Date, time);
				AddInParameter(command, "@creationDate", OleDbType.Date, date);
				
				ExecuteQuery(command);
				
				// The narration row is written only for a non-empty narration, so a voucher
				// without one has no row in that table.
				if(!String.IsNullOrEmpty(voucherToSync.Narration))
				{
					command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), oleDbTransaction);
					
					AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode1);
					AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? String.Empty);
					AddInParameter(command, "@date", OleDbType.Date, date1);
					
					ExecuteQuery(command);
				}
				
				if(!String.IsNullOrWhiteSpace(voucherToSync.Signature) && configurationCompany5.B116)
				{
					SaveImageToDisk(voucherToSync.Signature, seriesConfiguation.C23, number);
				}
				
				// Each entry line, including the party line, gets a Tran2 row, a folio update and
				// a daily-sum update, all inside the shared transaction.
				foreach(var account in accounts)
				{
					command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran2(), oleDbTransaction);
					
					// A post-dated cheque always gets record type 5. Otherwise series flag B2
					// picks 1 when set and 8 when clear.
					if(!configurationSeries.B2)
					{
						if(voucherToSync.ChequeType == DSChequeType.PostDated)
						{
							AddInParameter(command, "@recType", OleDbType.SmallInt, (short)5);
						}
						else
						{
							AddInParameter(command, "@recType", OleDbType.SmallInt, (short)8);
						}
					}
					else
					{
						if(voucherToSync.ChequeType == DSChequeType.PostDated)
						{
							AddInParameter(command, "@recType", OleDbType.SmallInt, (short)5);
						}
						else
						{
							AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);
						}
					}
					
					AddInParameter(command, "@tranType", OleDbType.SmallInt, voucherToSync.ChequeType);
					AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode1);
					AddInParameter(command, "@vchNo", OleDbType.VarChar, number);
					AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
					AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
					AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
					AddInParameter(command, "@srNo", OleDbType.SmallInt, account.SerialNo);
					AddInParameter(command, "@shortNarration", OleDbType.VarChar, account.ShortNarration ?? String.Empty);
					AddInParameter(command, "@value1", OleDbType.Double, account.Amount);
					// Cash flow records only positive amounts. The negative party line stores 0
					// here but keeps its signed value in value1.
					AddInParameter(command, "@cashFlow", OleDbType.Double, account.Amount > 0 ? account.Amount : 0);
					AddInParameter(command, "@creationDate", OleDbType.Date, date);
					
					ExecuteQuery(command);
					
					var folios = new List<long>();
					
					// The folio update covers the account and every parent group returned for it.
					// Their codes are joined into a comma-separated list inside the query text.
					folios = GetParentGrouplist(account.Code, 0, oleDbTransaction);
					folios.Add(account.Code);
					
					// The folio column offset is 22 for a positive amount and 10 for zero or a
					// negative one, plus the financial month. For month 3, a payment of 200 uses
					// 25 and the party line of -500 uses 13. The amount is always written as an
					// absolute value.
					var folioCode = (account.Amount > 0 ? 22 : 10) + financialMonth;
					
					command = CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioCode, String.Join(",", folios)), oleDbTransaction);
					
					AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
					
					ExecuteQuery(command);
					
					// A daily-sum row already present for this account and date is updated.
					// Otherwise a new row is inserted. In both cases the query text is chosen from
					// the signed amount and the absolute amount is bound.
					if(CheckAccountingEnteryExistInDailySum(account.Code, date, oleDbTransaction))
					{
						command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount), oleDbTransaction);
						
						AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
						AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
						AddInParameter(command, "@date", OleDbType.Date, date);
						
						ExecuteQuery(command);
					}
					else
					{
						command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount), oleDbTransaction);
						
						AddInParameter(command, "@masterCode1", OleDbType.Integer, account.Code);
						AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
						AddInParameter(command, "@masterType", OleDbType.Integer, (byte)MasterType.Account);
						AddInParameter(command, "@date", OleDbType.Date, date);
						AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(account.Amount));
						
						ExecuteQuery(command);
					}
				}
				
				if(voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count> 0)
				{
					foreach(var costCentre in voucherToSync.CostCentre)
					{
						// Each cost centre row is tied to the voucher by its code, number, type
						// and series. It stores the cost centre as master code 1 and its account
						// as master code 2.
						command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), oleDbTransaction);

						AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode1);
						AddInParameter(command, "@masterCode1", OleDbType.Integer, costCentre.CostCentreCode);
						AddInParameter(command, "@masterCode2", OleDbType.Integer, costCentre.AccountCode);
						AddInParameter(command, "@srNo", OleDbType.SmallInt, costCentre.SerialNo);
						AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@creationDate", OleDbType.Date, date);
						AddInParameter(command, "@vchNo", OleDbType.VarChar, number);
						AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
						AddInParameter(command, "@value1", OleDbType.Double, costCentre.Amount);
						AddInParameter(command, "@shortNarration", OleDbType.VarChar, costCentre.ShortNarration ?? String.Empty);
						
						ExecuteQuery(command);
						
						var folios = new List<long>();
						
						folios = GetParentGrouplist(costCentre.CostCentreCode, 0, oleDbTransaction);
						folios.Add(costCentre.CostCentreCode);
						
						// Cost centre amounts are posted to the folio of their own CostCentreCode
						// and its groups; the account's folio comes from its own line. No daily sum
						// row is written for them.
						var folioCode = (costCentre.Amount > 0 ? 22 : 10) + financialMonth;
						
						command = CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), folioCode, String.Join(",", folios)), oleDbTransaction);
						
						AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(costCentre.Amount));
						
						ExecuteQuery(command);
					}
				}
				
				// One reference code is read here and advanced only for new references. Two new
				// references starting at 50 get 50 and 51, while adjustments keep the codes they
				// arrive with.
				var accountReferenceCode = GetNextReferenceCode();
				
				if(voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
				{
					foreach(var accountReference in voucherToSync.AccountReferences)
					{
						// A new reference must not already exist for the account, and an
						// adjustment must refer to one that does. Either failure throws inside the
						// transaction, so every row written so far is rolled back.
						if(accountReference.AdjustmentMethodType == (byte)ReferenceAdjustmentMethodType.New)
						{
							if(IsReferenceNumberExist(command, oleDbTransaction, accountReference.AccountCode, accountReference.RefNumber))
							{
								throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
							}
							
							command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran3(), oleDbTransaction);
							
							// Both branches add refCode, method, type, No and value1 in the same
							// order before the shared parameters. OleDb binds parameters by
							// position, so this order must match the placeholders in the Tran3
							// query.
							AddInParameter(command, "@refCode", OleDbType.Integer, accountReferenceCode++);
							AddInParameter(command, "@method", OleDbType.SmallInt, (short)ReferenceAdjustmentMethodType.New);
							AddInParameter(command, "@type", OleDbType.SmallInt, 1);
							AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
							AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
						}
						else
						{
							if(!IsReferenceNumberExist(command, oleDbTransaction, accountReference.AccountCode, accountReference.RefNumber))
							{
								throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
							}

							command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran3(), oleDbTransaction);
							
							AddInParameter(command, "@refCode", OleDbType.Integer, accountReference.ReferenceCode);
							AddInParameter(command, "@method", OleDbType.SmallInt, accountReference.AdjustmentMethodType);
							AddInParameter(command, "@type", OleDbType.SmallInt, 2);
							AddInParameter(command, "@No", OleDbType.VarChar, accountReference.RefNumber);
							AddInParameter(command, "@value1", OleDbType.Double, accountReference.Amount);
						}
						
						AddInParameter(command, "@recType", OleDbType.SmallInt, (short)1);
						AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode1);
						AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@masterCode1", OleDbType.Integer, accountReference.AccountCode);
						AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
						AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
						AddInParameter(command, "@srNo", OleDbType.SmallInt, accountReference.SerialNo);
						AddInParameter(command, "@date", OleDbType.DBDate, date);
						AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(accountReference.DueDate));
						AddInParameter(command, "@status", OleDbType.SmallInt, 2);
						AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
						AddInParameter(command, "@mfgDate", OleDbType.DBDate, date);
						AddInParameter(command, "@cm1", OleDbType.Integer, 0);
						
						ExecuteQuery(command);
					}
				}
				
				// The checklist row is written only when company flag B47 is set. Its time is the
				// current clock, not the voucher's date.
				if(configurationCompany5.B47)
				{
					command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), oleDbTransaction);
					
					AddInParameter(command, "@objectType", OleDbType.SmallInt, 2);
					AddInParameter(command, "@actionType", OleDbType.SmallInt, 1);
					AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherCode1);
					AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
					AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
					AddInParameter(command, "@mainQty", OleDbType.Double, 0);
					AddInParameter(command, "@vchAltQty", OleDbType.Double, 0);
					AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
					AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
					AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device);
					
					ExecuteQuery(command);
				}
				
				// The peddle row links the caller's UID, MID and username to the new voucher code.
				// It is the record the early check looks up when the same payload is sent again.
				command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), oleDbTransaction);
				
				AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
				AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
				AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
				AddInParameter(command, "@sId", OleDbType.Integer, voucherCode1);
				AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
				AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
				AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? String.Empty);
				
				ExecuteQuery(command);
				
				// Committed before the notification, so a failed notification cannot roll it back.
				DropCommand(command, false);
				// The command and transaction are cleared after commit so that the finally block
				// receives nulls instead of objects that were already released.
				command = null;
				EndTransaction(oleDbTransaction, true, true);
				oleDbTransaction = null;
				
				// Output fields are filled only after the commit, so a rolled-back save leaves the
				// incoming number and code unchanged. The currency name comes from company setting
				// C1.
				voucherToSync.Code = voucherCode1;
				voucherToSync.Number = number;
				voucherToSync.CurrencyName = configurationCompany5.C1;
				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
				
				// The notification runs only when a configuration is supplied. It receives the
				// voucher after its code and number have been filled.
				if(notificationConfiguration != null)
				{
					SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
				}
			}
			finally
			{
				// On every exit path, including the early return and any thrown exception, this
				// releases the current command and ends whatever transaction is still open.
				DropCommand(command, false);
				EndTransaction(oleDbTransaction, hasExecuted, true);
			}
		}
	}
}
