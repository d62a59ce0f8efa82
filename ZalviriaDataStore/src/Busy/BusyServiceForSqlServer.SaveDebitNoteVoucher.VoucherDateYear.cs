/*
 * Saves a debit note voucher into the SQL Server database for the fiscal year of its date, after
 * checking the year, the series, every account master and any reference numbers. A voucher already
 * recorded under the same type, UID, MID and user name is not written again. Otherwise the voucher
 * code, reference code and number are worked out first, and one transaction then writes the header
 * row, optional other info, each account line with its folio and daily-sum updates, cost-centre
 * rows, reference rows, an optional checklist row and the row that maps the incoming IDs to the
 * new voucher code. On success the new code, number, currency name and type name are written back
 * onto the voucher, and a notification may be sent. The finally block always drops the last
 * command and ends the transaction, passing a flag that is true only when every step has run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;

namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
	{
		#region Private Properties

		/// <summary>
		/// Supplies the company code that starts every error message thrown below.
		/// </summary>
		private EDSCompany Company { get; set; }

		#endregion

		#region Save DebitNote Voucher

		public void SaveDebitNoteVoucher(EDSDebitNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			// These three are declared outside the try so the finally block can reach them,
			// including after an early return when no transaction was begun.
			SqlTransaction transaction = null;
			bool isOperationSuccessful = false;
			SqlCommand command = null;
			try
			{
				// The fiscal year picks the year database, and the database must exist before any
				// year dates can be read.
				short fiscalYear = GetFiscalYear(voucherToSync.Date);

				if (!IsDatabaseExists(GetDatabase(fiscalYear)))
				{
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
				}

				DateTime fyStartDate = GetFinancialYearStartDate(fiscalYear);
				DateTime fyEndDate = GetFinancialYearEndDate(fyStartDate);

				if (!BusyUtility.ValidateFinancialYear(fyStartDate, fyEndDate, voucherToSync.Date))
				{
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, fyStartDate.ToString(LocalResources.DateFormat), fyEndDate.ToString(LocalResources.DateFormat)));
				}

				BusyConfiguration masterApprovalConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, (short)VoucherType.DebitNote, voucherToSync.Type);

				// The month index is later added to 22 or 10 to choose which folio column a line
				// posts to.
				int financialMonth = BusyUtility.GetFinancialMonth(fyStartDate, voucherToSync.Date);

				// Queries from here on run against the year database, including the duplicate
				// lookup and the company configuration read.
				SetConnectionString(GetDatabase(fiscalYear));

				UpgradeDatabase();

				// Makes a repeated sync of the same voucher a no-op: when the mapping row exists
				// and its voucher still exists, only Code is set and the method returns with
				// isOperationSuccessful still false. If the mapping exists but the voucher is
				// gone, a new voucher is created.
				if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
				{
					long peddleVoucherID = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

					if (IsVoucherExist(voucherToSync.Type, peddleVoucherID))
					{
						voucherToSync.Code = peddleVoucherID;

						return;
					}
				}

				// Flags from this configuration drive the rest: B136 for approval, B116 for saving
				// the signature, B47 for the checklist row and C1 for the currency name written
				// back.
				BusyConfiguration generalConfiguration = GetCompanyConfiguration((short)GeneralConfiguration.General);

				if (!IsMasterExist((byte)MasterType.MasterApproval, voucherToSync.SeriesCode))
				{
					throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
				}

				// At least one line is required because the header row below uses the first line's
				// account code.
				if (voucherToSync.DebitNotes == null || voucherToSync.DebitNotes.Count <= 0)
				{
					throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
				}

				// Every line is checked and copied before any write, so a missing account master
				// throws before the transaction starts. A null short narration is stored as an
				// empty string.
				List<EDSAccount> debitNotes = new List<EDSAccount>();

				foreach (EDSAccount account in voucherToSync.DebitNotes)
				{
					if (!IsMasterExist((byte)MasterType.Account, account.Code))
					{
						throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, account.Code));
					}

					debitNotes.Add(new EDSAccount
					{
						Code = account.Code,
						Amount = account.Amount,
						SerialNo = account.SerialNo,
						ShortNarration = (account.ShortNarration ?? string.Empty)
					});
				}

				BusyConfiguration seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (short)SeriesConfiguration.TaxClassification);

				BusyConfiguration voucherNumberingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, (short)SeriesConfiguration.VoucherNumbering);

				// Both codes are fetched before the transaction begins. The reference code is then
				// increased once for each new reference added below.
				long voucherCode = GetNextVoucherCode();

				long referenceCode = GetNextReferenceCode();

				int autoVoucherNumber = 0;

				string voucherNumber = string.Empty;

				// I1 of 1 generates the number from the series counter, and I1 of 2 takes the
				// number supplied with the voucher. Any other value leaves the number empty and
				// the auto number 0.
				switch (voucherNumberingConfiguration.I1)
				{
					case 1:
						{
							autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, voucherNumberingConfiguration.I2);

							voucherNumber = BusyUtility.GetVoucherNumber(voucherNumberingConfiguration, autoVoucherNumber, fiscalYear);
						}
						break;
					case 2:
						{
							voucherNumber = voucherToSync.Number;

							// A supplied number must be unique within the series for this voucher
							// type, or the voucher is rejected before any write.
							if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
							{
								throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
							}
						}
						break;
				}

				// The voucher's date and time are stored in separate columns, so the incoming
				// value is split here.
				DateTime voucherTime = GetTimePart(voucherToSync.Date);

				DateTime voucherDate = GetDatePart(voucherToSync.Date);

				DateTime minDate = GetMinDate();

				// The transaction starts only after all checks pass, and every command below is
				// created inside it.
				transaction = BeginTransaction();

				// The header row carries the voucher total as both the current and the original
				// amount.
				command = CreateCommand(QueryHelperForSqlServer.InsertDebitNoteIntoTran1(), transaction);
				AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
				AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
				AddInParameter(command, "@autoVchNo", SqlDbType.Int, autoVoucherNumber);
				AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
				AddInParameter(command, "@masterCode1", SqlDbType.Int, debitNotes[0].Code);
				AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
				AddInParameter(command, "@tranType", SqlDbType.SmallInt, 0);
				AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
				AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
				// The voucher waits for approval only when the company-wide B136 flag and the
				// series' B10 flag are both set.
				AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, generalConfiguration.B136 && masterApprovalConfiguration.B10 ? (short)ApprovalStatus.PendingForApproval : (short)ApprovalStatus.NotRequired);
				AddInParameter(command, "@status", SqlDbType.SmallInt, 0);
				AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@creationTime", SqlDbType.DateTime, voucherTime);
				AddInParameter(command, "@creationDate", SqlDbType.DateTime, voucherDate);
				ExecuteQuery(command);

				// The other-info row is written only when there is a narration. Its other text
				// fields fall back to empty strings.
				if (!string.IsNullOrEmpty(voucherToSync.Narration))
				{
					command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);
					AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
					AddInParameter(command, "@narration", SqlDbType.VarChar, (voucherToSync.Narration ?? string.Empty));
					AddInParameter(command, "@date", SqlDbType.DateTime, minDate);
					AddInParameter(command, "@grNo", SqlDbType.VarChar, (voucherToSync.GrNo ?? string.Empty));
					AddInParameter(command, "@transport", SqlDbType.VarChar, (voucherToSync.Transport ?? string.Empty));
					AddInParameter(command, "@station", SqlDbType.VarChar, (voucherToSync.Station ?? string.Empty));
					AddInParameter(command, "@vechileNo", SqlDbType.VarChar, (voucherToSync.VechileNo ?? string.Empty));
					ExecuteQuery(command);
				}

				// The signature is saved only when it is non-blank and the company's B116 flag is
				// set, using the series' C23 value and the voucher number.
				if (!string.IsNullOrWhiteSpace(voucherToSync.Signature) && generalConfiguration.B116)
				{
					SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
				}

				// Each line gets a row in Tran2, an update to the folio of the account and all its
				// parent groups, and an update or insert in the daily sum for that account and
				// date.
				foreach (var debitNote in debitNotes)
				{
					var account = debitNote;

					command = CreateCommand(QueryHelperForSqlServer.InsertDebitNoteIntoTran2(), transaction);

					// The record type is 8 when the series' B2 flag is off and 1 when it is on.
					if (!masterApprovalConfiguration.B2)
					{
						AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)8);
					}
					else
					{
						AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
					}

					AddInParameter(command, "@tranType", SqlDbType.SmallInt, 0);
					AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
					AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
					AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
					AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
					AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
					AddInParameter(command, "@srNo", SqlDbType.SmallInt, account.SerialNo);
					AddInParameter(command, "@shortNarration", SqlDbType.VarChar, (account.ShortNarration ?? string.Empty));
					AddInParameter(command, "@value1", SqlDbType.Float, account.Amount);
					AddInParameter(command, "@creationDate", SqlDbType.DateTime, voucherDate);
					ExecuteQuery(command);

					List<long> parentGroupList = new List<long>();

					// The account itself is added to its parent groups, so one folio statement
					// updates the account and every group above it.
					parentGroupList = GetParentGrouplist(account.Code, 0, transaction);

					parentGroupList.Add(account.Code);

					// The folio column is chosen by sign, and the value passed is always positive.
					// For example, with financial month 3, an amount of 500 posts 500 to 25 (22 +
					// 3), while -500 posts 500 to 13 (10 + 3). An amount of exactly 0 is treated
					// as the 10 side.
					int voucherDRorCR = (account.Amount > 0) ? 22 : 10;

					int folioMasterType = voucherDRorCR + financialMonth;

					// The column number and the comma-joined code list are formatted into the
					// query text rather than passed as parameters.
					command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioMasterType, string.Join<long>(",", parentGroupList)), transaction);
					AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(account.Amount));
					ExecuteQuery(command);

					// The daily sum keeps one row per account and date: an existing row is
					// updated, otherwise a new one is inserted. Both queries are built from the
					// signed amount, while the parameter holds its absolute value.
					if (CheckAccountingEnteryExistInDailySum(account.Code, voucherDate, transaction))
					{
						command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(account.Amount), transaction);
						AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(account.Amount));
						AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
						AddInParameter(command, "@date", SqlDbType.Date, voucherDate);
						ExecuteQuery(command);
					}
					else
					{
						command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(account.Amount), transaction);
						AddInParameter(command, "@masterCode1", SqlDbType.Int, account.Code);
						AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
						AddInParameter(command, "@masterType", SqlDbType.Int, (byte)MasterType.Account);
						AddInParameter(command, "@date", SqlDbType.Date, voucherDate);
						AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(account.Amount));
						ExecuteQuery(command);
					}
				}

				// Each cost-centre row records the cost centre as masterCode1 and the account it
				// belongs to as masterCode2.
				if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
				{
					foreach (EDSCostCentre item in voucherToSync.CostCentre)
					{
						command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
						AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
						AddInParameter(command, "@masterCode1", SqlDbType.Int, item.CostCentreCode);
						AddInParameter(command, "@masterCode2", SqlDbType.Int, item.AccountCode);
						AddInParameter(command, "@srNo", SqlDbType.SmallInt, item.SerialNo);
						AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@creationDate", SqlDbType.DateTime, voucherDate);
						AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
						AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
						AddInParameter(command, "@value1", SqlDbType.Float, item.Amount);
						AddInParameter(command, "@shortNarration", SqlDbType.VarChar, (item.ShortNarration ?? string.Empty));
						ExecuteQuery(command);

						List<long> parentGroupList = new List<long>();

						parentGroupList = GetParentGrouplist(item.CostCentreCode, 0, transaction);

						parentGroupList.Add(item.CostCentreCode);

						// Cost-centre lines post to the folio of the cost centre, using the same
						// sign rule as the voucher lines.
						int voucherDRorCR = (item.Amount > 0) ? 22 : 10;

						int folioMasterType = voucherDRorCR + financialMonth;

						command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), folioMasterType, string.Join<long>(",", parentGroupList)), transaction);
						AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(item.Amount));
						ExecuteQuery(command);
					}
				}

				// Adjustment method 1 creates a new reference: its number must not exist yet, and
				// it takes the next reference code with type 1. Any other method adjusts an
				// existing reference: its number must exist, and it keeps the supplied reference
				// code and method with type 2.
				if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
				{
					foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
					{
						if (accountReference.AdjustmentMethodType == 1)
						{
							if (IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
							{
								throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
							}

							command = CreateCommand(QueryHelperForSqlServer.InsertDebitNoteIntoTran3(), transaction);
							// Post-increment means the first new reference gets the code fetched
							// before the transaction, and each later one gets one more.
							AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
							AddInParameter(command, "@method", SqlDbType.SmallInt, (short)1);
							AddInParameter(command, "@type", SqlDbType.SmallInt, 1);
							AddInParameter(command, "@No", SqlDbType.VarChar, accountReference.RefNumber);
							AddInParameter(command, "@value1", SqlDbType.Float, accountReference.Amount);
						}
						else
						{
							if (!IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
							{
								throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
							}

							command = CreateCommand(QueryHelperForSqlServer.InsertDebitNoteIntoTran3(), transaction);
							AddInParameter(command, "@refCode", SqlDbType.Int, accountReference.ReferenceCode);
							AddInParameter(command, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType);
							AddInParameter(command, "@type", SqlDbType.SmallInt, 2);
							AddInParameter(command, "@No", SqlDbType.VarChar, accountReference.RefNumber);
							AddInParameter(command, "@value1", SqlDbType.Float, accountReference.Amount);
						}

						// The parameters shared by both branches are added here to whichever
						// command the branch just created.
						AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)1);
						AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
						AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
						AddInParameter(command, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
						AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
						AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
						AddInParameter(command, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
						AddInParameter(command, "@date", SqlDbType.DateTime, voucherDate);
						AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(accountReference.DueDate));
						AddInParameter(command, "@status", SqlDbType.SmallInt, 2);
						AddInParameter(command, "@balance1", SqlDbType.Float, 0d);
						AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
						AddInParameter(command, "@mfgDate", SqlDbType.DateTime, voucherDate);
						AddInParameter(command, "@cm1", SqlDbType.Int, 0);
						ExecuteQuery(command);
					}
				}

				// The checklist row is written only when the company's B47 flag is set, and it is
				// stamped with the current clock time rather than the voucher time.
				if (generalConfiguration.B47)
				{
					command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
					AddInParameter(command, "@objectType", SqlDbType.SmallInt, 2);
					AddInParameter(command, "@actionType", SqlDbType.SmallInt, 1);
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

				// This mapping row links the incoming UID, MID and type to the new voucher code.
				// It is the row the duplicate lookup finds when the same voucher is synced again.
				command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
				AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
				AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
				AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
				AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
				AddInParameter(command, "@sId", SqlDbType.Int, voucherCode);
				AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
				AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
				AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
				AddInParameter(command, "@location", SqlDbType.VarChar, (voucherToSync.Location ?? string.Empty));
				ExecuteQuery(command);

				// The caller receives the stored code and number, which may differ from what it
				// sent when the number was generated.
				voucherToSync.Code = voucherCode;

				voucherToSync.Number = voucherNumber;

				voucherToSync.CurrencyName = generalConfiguration.C1;

				voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

				// The flag is set only after every insert and update above has run, and the
				// finally block hands it on to EndTransaction.
				isOperationSuccessful = true;

				// A notification is sent only when a configuration is given, addressed by the
				// voucher's party, series and user.
				if (notificationConfiguration != null)
				{
					SendSmsOrEmail<EDSDebitNoteVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
				}
			}
			finally
			{
				// Runs on success, on exceptions and on the early return for an already-synced
				// voucher. In that last case the transaction is still null and the flag is false.
				DropCommand(command, false);

				EndTransaction(transaction, isOperationSuccessful, true);
			}
		}

		#endregion
	}
}
