/*
 * Posts a synced receipt voucher into an accounting database over OLE DB, in one method of a
 * partial class. It checks the voucher date against the financial year, points the connection at
 * that year's database and upgrades it, and returns early for a voucher that was already posted.
 * It then validates masters, cheque date and lines, and builds one signed line per account. After
 * choosing a voucher number, it writes the voucher rows, per-account folio and daily-sum updates,
 * cost centres, references, an optional check-list row and the sync record inside one transaction.
 * After the commit it fills in the caller's voucher and may send a notification, and the shared
 * command and transaction variables are released in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;
using Zalviria.Win.Core;

namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForAccess : AccessBase, IDisposable
	{
		/// <summary>
		/// Posts one synced receipt voucher into the financial-year database. Every write happens
		/// under a single transaction that commits after the last write, before the notification,
		/// so any exception before it rolls all rows back. A voucher already synced with the same
		/// type, UID, MID and username is not posted twice.
		/// </summary>
		public void SaveReceiptVoucher(EDSReceiptVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
		{
			// Declared before the try so the finally block can reach them; each stays null until
			// it is created.
			OleDbTransaction tran=null;
			bool success=false;
			OleDbCommand command=null;
			try
			{
				// The year's start date feeds both the date check and the month index used later
				// for folio columns.
				short financialYear=this.GetFinancialYear();
				DateTime financialYearStartDate=this.GetFinancialYearStartDate(financialYear);
				if(!BusyUtility.ValidateFinancialYear(financialYearStartDate,voucherToSync.Date))
				{
					throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.",Company.Code,voucherToSync.Date));
				}
				int financialMonth=BusyUtility.GetFinancialMonth(financialYearStartDate,voucherToSync.Date);
				// Order matters here: the connection is switched to this year's database before
				// the upgrade and before any lookup, so every later read and write goes to that
				// database.
				this.SetConnectionString(this.GetDatabase(financialYear));
				this.UpgradeDatabase();
				// The early return happens only when both the sync record and the voucher it
				// points to exist; if the sync record survives but the voucher is gone, posting
				// continues with a new voucher code.
				if(this.IsPeddleVoucherExist(voucherToSync.Type,voucherToSync.UID,voucherToSync.MID,voucherToSync.Username))
				{
					long vchCode=this.GetPeddleVoucherID(voucherToSync.Type,voucherToSync.UID,voucherToSync.MID,voucherToSync.Username);
					if(this.IsVoucherExist(voucherToSync.Type,vchCode))
					{
						// On this path only Code is set; Number, CurrencyName and TypeName keep
						// whatever the caller sent.
						voucherToSync.Code=vchCode;
						return;
					}
				}

				// This one configuration record supplies every company flag read below (B81, B26,
				// B116, B47) and C1, the currency name copied onto the voucher after the commit.
				BusyConfiguration companyConfiguration=this.GetCompanyConfiguration((byte)CompanyConfiguration.AllowNarrationInMasters);
				if(!this.IsMasterExist((byte)MasterType.Series,voucherToSync.SeriesCode))
				{
					throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.",Company.Code,voucherToSync.SeriesCode));
				}

				if(!this.IsMasterExist((byte)MasterType.Account,voucherToSync.PartyCode))
				{
					throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.",Company.Code,voucherToSync.PartyCode));
				}

				// The cheque date is checked only when the B81 flag is set.
				if(companyConfiguration.B81&&!this.IsChequeValid(voucherToSync.ChequeType,voucherToSync.ChequeDate,voucherToSync.Date))
				{
					throw new Exception(string.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.",Company.Code,voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));
				}

				// A null list and an empty list are rejected alike, before any write.
				if(voucherToSync.Receipts==null||voucherToSync.Receipts.Count<=0)
				{
					throw new Exception(string.Format("{0}: There are no accounts (cash or cheque) in voucher.",Company.Code));
				}
				
				List<EDSAccount> receipts=new List<EDSAccount>();
				// Every receipt account is checked before any write. Amounts are negated so
				// receipts carry the opposite sign to the party. With a voucher amount of 500 and
				// receipts of 300 and 200, the lines become +500, -300 and -200.
				foreach(EDSAmount item in voucherToSync.Receipts)
				{
					if(!this.IsMasterExist((byte)MasterType.Account,item.Code))
					{
						throw new Exception(string.Format("{0}: Account master \"{1}\" does not exists.",Company.Code,item.Code));
					}
					EDSAccount account=new EDSAccount();
					account.Code=item.Code;
					account.Amount=item.Amount*-1;
					// With B26 set, each receipt serial moves up by one to leave serial 1 for the
					// party. For example, receipts 1 and 2 become 2 and 3, and the party line is
					// 1.
					account.SerialNo=(companyConfiguration.B26?item.SerialNo+1:item.SerialNo);
					account.ShortNarration=(item.ShortNarration??string.Empty);
					receipts.Add(account);
				}

				EDSAccount partyAccount=new EDSAccount();
				partyAccount.Code=voucherToSync.PartyCode;
				partyAccount.Amount=voucherToSync.Amount;
				partyAccount.ShortNarration=string.Empty;
				// With B26 the party line goes first, so receipts[0] is the party and the header's
				// masterCode1 gets 0. Without it the party line goes last with serial Count+1 (3
				// for two receipts), and receipts[0] is the first receipt account.
				if(companyConfiguration.B26)
				{
					partyAccount.SerialNo=1;
					receipts.Insert(0,partyAccount);
				}
				else
				{
					partyAccount.SerialNo=voucherToSync.Receipts.Count+1;
					receipts.Add(partyAccount);
				}
				// The first series record supplies C23, passed with the signature image. The
				// second drives numbering: I1 of 1 means automatic numbers, I1 of 2 means the
				// number sent with the voucher. Any other value leaves the number empty and
				// autoNumber at 0.
				BusyConfiguration seriesConfiguration=this.GetSeriesConfiguration(voucherToSync.SeriesCode,(byte)SeriesConfiguration.VoucherNumbering);
				BusyConfiguration seriesConfiguration1=this.GetSeriesConfiguration(voucherToSync.SeriesCode,(byte)SeriesConfiguration.VoucherSerialNumber);
				// Both codes are read before the transaction begins. referenceCode is then
				// advanced locally, once for each new reference written below.
				long nextVoucherCode=this.GetNextVoucherCode();
				int autoNumber=0;
				string number=string.Empty;
				long referenceCode=this.GetNextReferenceCode();
				switch(seriesConfiguration1.I1)
				{
					case 1:
						// The automatic number depends on series, date and I2; only the formatted
						// string is stored as the voucher number.
						autoNumber=this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode,voucherToSync.Date,seriesConfiguration1.I2);
						number=BusyUtility.GetVoucherNumber(seriesConfiguration1,autoNumber);
						break;
					case 2:
						// A manual number is rejected if the same series and voucher type already
						// use it.
						number=voucherToSync.Number;
						if(this.IsVoucherNumberExist(voucherToSync.SeriesCode,voucherToSync.Type,number))
						{
							throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.",Company.Code,number));
						}
						break;
				}
				
				// Date and time parts are stored in separate creation columns. minDate fills the
				// date of the narration row.
				DateTime time=this.GetTimePart(voucherToSync.Date);
				DateTime date=this.GetDatePart(voucherToSync.Date);
				DateTime minDate=this.GetMinDate();

				// Everything above only reads and validates. From here on, each command is created
				// with tran so all writes commit or roll back together.
				tran=this.BeginTransaction();

				//Transaction1
				command=this.CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran1(),tran);
				this.AddInParameter(command,"@vchCode",OleDbType.Integer,nextVoucherCode);
				this.AddInParameter(command,"@vchNo",OleDbType.VarChar,number);
				this.AddInParameter(command,"@autoVchNo",OleDbType.Integer,autoNumber);
				this.AddInParameter(command,"@vchType",OleDbType.SmallInt,voucherToSync.Type);
				this.AddInParameter(command,"@vchSeriesCode",OleDbType.Integer,voucherToSync.SeriesCode);
				this.AddInParameter(command,"@masterCode1",OleDbType.Integer,(companyConfiguration.B26?0:receipts[0].Code));
				this.AddInParameter(command,"@vchAmtBaseCur",OleDbType.Double,voucherToSync.Amount);
				this.AddInParameter(command,"@orgVchAmtBaseCur",OleDbType.Double,voucherToSync.Amount);
				this.AddInParameter(command,"@tranType",OleDbType.SmallInt,voucherToSync.ChequeType);
				// A post-dated cheque stores its cheque date here; any other cheque type stores
				// the minimum date.
				if(voucherToSync.ChequeType==DSChequeType.PostDated)
				{
					this.AddInParameter(command,"@stockUpdationDate",OleDbType.Date,voucherToSync.ChequeDate);
				}
				else
				{
					this.AddInParameter(command,"@stockUpdationDate",OleDbType.Date,this.GetMinDate());
				}
				this.AddInParameter(command,"@stamp",OleDbType.SmallInt,1);
				this.AddInParameter(command,"@status",OleDbType.SmallInt,0);
				this.AddInParameter(command,"@createdBy",OleDbType.VarChar,voucherToSync.Username);
				this.AddInParameter(command,"@creationTime",OleDbType.Date,time);
				this.AddInParameter(command,"@creationDate",OleDbType.Date,date);
				this.ExecuteQuery(command);

				// A narration row is written only for a non-empty narration.
				if(!string.IsNullOrEmpty(voucherToSync.Narration))
				{
					command=this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(),tran);
					this.AddInParameter(command,"@vchCode",OleDbType.Integer,nextVoucherCode);
					this.AddInParameter(command,"@narration",OleDbType.VarChar,(voucherToSync.Narration??string.Empty));
					this.AddInParameter(command,"@date",OleDbType.Date,minDate);
					this.ExecuteQuery(command);
				}

				// The image is saved only when B116 is set. The call does not receive tran, so it
				// is not part of the database transaction.
				if(!string.IsNullOrWhiteSpace(voucherToSync.Signature)&&companyConfiguration.B116)
				{
					this.SaveImageToDisk(voucherToSync.Signature,seriesConfiguration.C23,number);
				}

				// Each line gets its entry row, a folio update for the account and its parent
				// groups, and a daily-sum update or insert.
				foreach (EDSAccount account in receipts)
				{
					List<long> groups = new List<long>();
					int month = 0;
					
					//Transaction2
					command=this.CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran2(),tran);
					if(voucherToSync.ChequeType==DSChequeType.PostDated)
					{
						this.AddInParameter(command,"@recType",OleDbType.SmallInt,(short)RecordType.PostdatedCheque);
					}
					else
					{
						this.AddInParameter(command,"@recType",OleDbType.SmallInt,(short)RecordType.Voucher);
					}
					this.AddInParameter(command,"@tranType",OleDbType.SmallInt,voucherToSync.ChequeType);
					this.AddInParameter(command,"@vchCode",OleDbType.Integer,nextVoucherCode);
					this.AddInParameter(command,"@vchNo",OleDbType.VarChar,number);
					this.AddInParameter(command,"@vchType",OleDbType.SmallInt,voucherToSync.Type);
					this.AddInParameter(command,"@vchSeriesCode",OleDbType.Integer,voucherToSync.SeriesCode);
					this.AddInParameter(command,"@masterCode1",OleDbType.Integer,account.Code);
					this.AddInParameter(command,"@srNo",OleDbType.SmallInt,account.SerialNo);
					this.AddInParameter(command,"@shortNarration",OleDbType.VarChar,(account.ShortNarration??string.Empty));
					this.AddInParameter(command,"@value1",OleDbType.Double,account.Amount);
					// Only positive amounts count as cash flow. The party's +500 stores 500, while
					// a receipt's -300 stores 0.
					this.AddInParameter(command,"@cashFlow",OleDbType.Double,(account.Amount>0?account.Amount:0));
					this.AddInParameter(command,"@creationDate",OleDbType.Date,date);
					this.ExecuteQuery(command);

					//Update Folio
					groups=this.GetParentGrouplist(account.Code,0,tran);
					groups.Add(account.Code);
					// A positive amount goes to the receipt folio column and a negative one to the
					// payment column, offset by the financial month. The absolute value is added.
					month=(account.Amount>0?(short)FolioType.Receipt:(short)FolioType.Payment)+financialMonth;
					command=this.CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(),month,String.Join(",",groups)),tran);
					this.AddInParameter(command,"@amount",OleDbType.Double,Math.Abs(account.Amount));
					this.ExecuteQuery(command);

					// The existence check runs inside tran, so if the same account appears on two
					// lines, the second line finds the row the first one inserted. The amount's
					// sign picks the column in the query text, and the parameter is the absolute
					// value.
					if(this.CheckAccountingEnteryExistInDailySum(account.Code,date,tran))
					{
						//Update  Snap
						command=this.CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(account.Amount),tran);
						this.AddInParameter(command,"@amount",OleDbType.Double,Math.Abs(account.Amount));
						this.AddInParameter(command,"@masterCode1",OleDbType.Integer,account.Code);
						this.AddInParameter(command,"@date",OleDbType.Date,date);
						this.ExecuteQuery(command);

					}
					else
					{
						//Insert Snap
						command=this.CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(account.Amount),tran);
						this.AddInParameter(command,"@masterCode1",OleDbType.Integer,account.Code);
						this.AddInParameter(command,"@masterCode2",OleDbType.Integer,0);
						this.AddInParameter(command,"@masterType",OleDbType.Integer,(byte)MasterType.Account);
						this.AddInParameter(command,"@date",OleDbType.Date,date);
						this.AddInParameter(command,"@amount",OleDbType.Double,Math.Abs(account.Amount));
						this.ExecuteQuery(command);
					}
				}

				//Transaction5
				if(voucherToSync.CostCentre!=null&&voucherToSync.CostCentre.Count>0)
				{
					foreach(EDSCostCentre costCentre in voucherToSync.CostCentre)
					{
						List<long> groups=new List<long>();
						int month=0;
						command=this.CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(),tran);
						this.AddInParameter(command,"@vchCode",OleDbType.Integer,nextVoucherCode);
						this.AddInParameter(command,"@masterCode1",OleDbType.Integer,costCentre.CostCentreCode);
						this.AddInParameter(command,"@masterCode2",OleDbType.Integer,costCentre.AccountCode);
						this.AddInParameter(command,"@srNo",OleDbType.SmallInt,costCentre.SerialNo);
						this.AddInParameter(command,"@vchType",OleDbType.SmallInt,voucherToSync.Type);
						this.AddInParameter(command,"@creationDate",OleDbType.Date,date);
						this.AddInParameter(command,"@vchNo",OleDbType.VarChar,number);
						this.AddInParameter(command,"@vchSeriesCode",OleDbType.Integer,voucherToSync.SeriesCode);
						this.AddInParameter(command,"@value1",OleDbType.Double,costCentre.Amount);
						this.AddInParameter(command,"@shortNarration",OleDbType.VarChar,(costCentre.ShortNarration??string.Empty));
						this.ExecuteQuery(command);

						//Update Folio
						groups=this.GetParentGrouplist(costCentre.CostCentreCode,0,tran);
						groups.Add(costCentre.CostCentreCode);
						// Cost-centre amounts roll into the folio of the cost centre and its
						// parent groups. The account's folio is already updated by its account line
						// above.
						month=(costCentre.Amount>0?(short)FolioType.Receipt:(short)FolioType.Payment)+financialMonth;
						command=this.CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(),month,String.Join(",",groups)),tran);
						this.AddInParameter(command,"@amount",OleDbType.Double,Math.Abs(costCentre.Amount));
						this.ExecuteQuery(command);
					}
				}

				//Transaction3
				if(voucherToSync.AccountReferences!=null&&voucherToSync.AccountReferences.Count>0)
				{
					foreach(EDSAccountReference accountReference in voucherToSync.AccountReferences)
					{
						// A new reference must not yet exist for the account; it gets a fresh code
						// and type Bill. Any other method needs an existing reference and keeps
						// the caller's ReferenceCode, method and the Adjustment type.
						if(accountReference.AdjustmentMethodType==(short)AdjustmentMethod.New)
						{
							if(this.IsReferenceNumberExist(command,tran,accountReference.AccountCode,accountReference.RefNumber))
							{
								throw new Exception(string.Format("{0}: Reference number \"{1}\" already exists.",this.GetMasterName((byte)MasterType.Account,accountReference.AccountCode),accountReference.RefNumber));
							}

							command=this.CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran3(),tran);
							// The postfix increment gives the first new reference the code from
							// GetNextReferenceCode, and each later one gets that code plus one.
							this.AddInParameter(command,"@refCode",OleDbType.Integer,referenceCode++);
							this.AddInParameter(command,"@method",OleDbType.SmallInt,(short)AdjustmentMethod.New);
							this.AddInParameter(command,"@type",OleDbType.SmallInt,(short)ReferenceType.Bill);
							this.AddInParameter(command,"@No",OleDbType.VarChar,accountReference.RefNumber);
							this.AddInParameter(command,"@value1",OleDbType.Double,accountReference.Amount);
						}
						else
						{
							if(!this.IsReferenceNumberExist(command,tran,accountReference.AccountCode,accountReference.RefNumber))
							{
								throw new Exception(string.Format("{0}: Reference number \"{1}\" does not exists.",this.GetMasterName((byte)MasterType.Account,accountReference.AccountCode),accountReference.RefNumber));
							}
							command=this.CreateCommand(QueryHelperForAccess.InsertReceiptIntoTran3(),tran);
							this.AddInParameter(command,"@refCode",OleDbType.Integer,accountReference.ReferenceCode);
							this.AddInParameter(command,"@method",OleDbType.SmallInt,accountReference.AdjustmentMethodType);
							this.AddInParameter(command,"@type",OleDbType.SmallInt,(short)ReferenceType.Adjustment);
							this.AddInParameter(command,"@No",OleDbType.VarChar,accountReference.RefNumber);
							this.AddInParameter(command,"@value1",OleDbType.Double,accountReference.Amount);
						}
						// OLE DB text commands bind parameters by position, not by name. These
						// shared parameters, added after the branch-specific ones, must stay in
						// the order the query's placeholders expect.
						this.AddInParameter(command,"@recType",OleDbType.SmallInt,(short)RecordType.Voucher);
						this.AddInParameter(command,"@vchCode",OleDbType.Integer,nextVoucherCode);
						this.AddInParameter(command,"@vchType",OleDbType.SmallInt,voucherToSync.Type);
						this.AddInParameter(command,"@masterCode1",OleDbType.Integer,accountReference.AccountCode);
						this.AddInParameter(command,"@masterCode2",OleDbType.Integer,0);
						this.AddInParameter(command,"@refGrp",OleDbType.Integer,0);
						this.AddInParameter(command,"@srNo",OleDbType.SmallInt,accountReference.SerialNo);
						// Reference dates are bound as DBDate, unlike the Date type used in the
						// other tables.
						this.AddInParameter(command,"@date",OleDbType.DBDate,date);
						this.AddInParameter(command,"@dueDate",OleDbType.DBDate,this.GetDatePart(accountReference.DueDate));
						this.AddInParameter(command,"@status",OleDbType.SmallInt,(short)TransactionStatus.Balance);
						this.AddInParameter(command,"@itemSrNo",OleDbType.SmallInt,0);
						this.AddInParameter(command,"@mfgDate",OleDbType.DBDate,date);
						this.AddInParameter(command,"@cm1",OleDbType.Integer,0);
						this.ExecuteQuery(command);
					}
				}

				// A check-list row is written only when B47 is set.
				if(companyConfiguration.B47)
				{
					command=this.CreateCommand(QueryHelperForAccess.InsertIntoCheckList(),tran);
					this.AddInParameter(command,"@objectType",OleDbType.SmallInt,2);
					this.AddInParameter(command,"@actionType",OleDbType.SmallInt,(short)CheckListVoucherAction.Created);
					this.AddInParameter(command,"@vchCode",OleDbType.BigInt,nextVoucherCode);
					this.AddInParameter(command,"@createdBy",OleDbType.VarChar,voucherToSync.Username);
					this.AddInParameter(command,"@creationTime",OleDbType.Date,DateTime.Now);
					this.AddInParameter(command,"@mainQty",OleDbType.Double,0);
					this.AddInParameter(command,"@vchAltQty",OleDbType.Double,0);
					this.AddInParameter(command,"@vchAmt",OleDbType.Double,voucherToSync.Amount);
					this.AddInParameter(command,"@approvalNotes",OleDbType.VarChar,"");
					this.AddInParameter(command,"@computerName",OleDbType.VarChar,voucherToSync.Device);
					this.ExecuteQuery(command);
				}

				// The sync record ties type, UID, MID and username to the new voucher code. It
				// commits together with the voucher, and the duplicate check at the start matches
				// on those same four values.
				command=this.CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(),tran);
				this.AddInParameter(command,"@createdOn",OleDbType.Date,DateTime.Now);
				this.AddInParameter(command,"@createdBy",OleDbType.VarChar,voucherToSync.Username);
				this.AddInParameter(command,"@uId",OleDbType.VarChar,voucherToSync.UID);
				this.AddInParameter(command,"@mId",OleDbType.Integer,voucherToSync.MID);
				this.AddInParameter(command,"@sId",OleDbType.Integer,nextVoucherCode);
				this.AddInParameter(command,"@type",OleDbType.SmallInt,voucherToSync.Type);
				this.AddInParameter(command,"@latitude",OleDbType.Double,voucherToSync.Latitude);
				this.AddInParameter(command,"@longitude",OleDbType.Double,voucherToSync.Longitude);
				this.AddInParameter(command,"@location",OleDbType.VarChar,(voucherToSync.Location??string.Empty));
				this.ExecuteQuery(command);

				// The voucher is committed before the notification, so a failed notification
				// cannot roll it back.
				this.DropCommand(command,false);
				command=null;
				this.EndTransaction(tran,true,true);
				tran=null;

				// The voucher object is updated for the caller only after the commit.
				voucherToSync.Code=nextVoucherCode;
				voucherToSync.Number=number;
				voucherToSync.CurrencyName=companyConfiguration.C1;
				// CurrencyName and TypeName are filled in for the caller and are not read from the
				// input.
				voucherToSync.TypeName=BusyUtility.GetVoucherName(voucherToSync.Type,false);

				// The notification is sent after the transaction is committed.
				if(notificationConfiguration!=null)
				{
					// An exception thrown here still reaches the caller, even though the voucher
					// is committed and Code is already set.
					this.SendSmsOrEmail(notificationConfiguration,voucherToSync.PartyCode,voucherToSync.SeriesCode,voucherToSync.Username,voucherToSync,voucherToSync.Type);
				}
			}
			finally
			{
				// The command is dropped before the transaction ends. EndTransaction rolls back a
				// transaction still open after an exception; after the commit above, and on the
				// early-return path, tran is null.
				this.DropCommand(command,false);
				this.EndTransaction(tran,success,true);
			}			
		}
	}
}
