/*
 * Saves a payment voucher from an outside source into the accounting database for its financial
 * year, and returns early if the same source record was already saved. The method checks the date,
 * series, party, accounts, cheque date and voucher number before it starts a transaction. Inside
 * one transaction it writes the voucher header, an optional narration, one ledger line per account
 * plus a balancing party line, balance and daily-sum updates, cost centres, bill references, an
 * optional check-list row, and a link row back to the source keys. It commits, copies the
 * generated code and number back onto the entity, and only then sends any notification.
 */
using System;
using System.Data.OleDb;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Tally;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy {
    internal partial class BusyServiceForAccess : AccessBase, IDisposable {
        #region Voucher logics

        /// <summary>
        /// The voucher is changed in place: on success, or when it was saved before, Code holds the
        /// stored voucher code, and a new save also fills Number, CurrencyName and TypeName. Every
        /// failed check throws an Exception whose message starts with the company code, or with the
        /// account name for reference errors.
        /// </summary>
        public void SavePaymentVoucher(EDSPaymentVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration) {
            // These stay null until the transaction starts, so the finally block can tell how far
            // the method got.
            OleDbTransaction transaction = null;
            Boolean commited = false;
            OleDbCommand command = null;
            try {
                #region Validate and initialize standard fields

                // get financial year and its start date
                short financialYear = this.GetFinancialYear();
                // The voucher date must fall inside the financial year that starts on this date.
                // Otherwise the save stops before any database is chosen.
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                if (!(BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))) {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }
                // The month number counted from the year start is used later to pick the balance
                // column written for each amount.
                int financialMonth = BusyUtility.GetFinancialMonth(financialYearStartDate, voucherToSync.Date);

                // get database based on financial year
                this.SetConnectionString(this.GetDatabase(financialYear));

                // This and every later query run against the database that was just picked for the
                // voucher's year, so the connection must be switched before them.
                this.UpgradeDatabase();

                // if voucher has already been saved then update voucher number and exit
                long sysCodeForPeddleVoucher;
                // Makes repeated syncs harmless. The row written near the end links the source
                // keys to the voucher code. If that row and the voucher both exist, only the code
                // is returned. If the link exists but the voucher is gone, the voucher is saved
                // again.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username)) {
                    sysCodeForPeddleVoucher = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (this.IsVoucherExist(voucherToSync.Type, sysCodeForPeddleVoucher)) {
                        voucherToSync.Code = sysCodeForPeddleVoucher;
                        // Returns before any transaction is opened, so nothing is written on a
                        // repeat sync.
                        return;
                    }
                }

                // Flags from this configuration decide cheque checks, line numbering, signature
                // saving and check-list rows below.
                BusyConfiguration configurations = this.GetCompanyConfiguration(5);

                // ensure series master is existing
                if (!(IsMasterExist(21, voucherToSync.SeriesCode))) {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }

                // ensure party master is existing
                if (!(IsMasterExist(2, voucherToSync.PartyCode))) {
                    throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }

                // if cheque payment validate the cheque date
                if ((configurations.B81) && (!(this.IsChequeValid(voucherToSync.ChequeType, voucherToSync.ChequeDate, voucherToSync.Date)))) {
                    // The cheque date is checked only when B81 is set, and the check gets the
                    // cheque type, cheque date and voucher date.
                    throw new Exception(String.Format("{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.", Company.Code, voucherToSync.ChequeDate.ToString(LocalResources.DateFormat)));
                }

                // ensure transaction contain accounts
                if ((voucherToSync.Payments == null) || (voucherToSync.Payments.Count <= 0)) {
                    // A null or empty payment list is rejected, so a voucher always has at least
                    // one account line besides the party.
                    throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }

                // get details
                List<EDSAccount> details = new List<EDSAccount>();
                EDSAccount detail;
                // Each payment must name an existing account. One unknown code fails the whole
                // voucher before anything is written.
                foreach (EDSAmount entity in voucherToSync.Payments) {
                    if (!(IsMasterExist(2, entity.Code))) {
                        throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, entity.Code));
                    }
                    detail = new EDSAccount();
                    detail.Code = entity.Code;
                    detail.Amount = entity.Amount;
                    // With B26 set, each serial number goes up by one so the party line can take
                    // 1. For example, payments numbered 1 and 2 become 2 and 3.
                    detail.SerialNo = ((configurations.B26) ? (Int16)(entity.SerialNo + 1) : entity.SerialNo);
                    // A null short narration is stored as an empty string.
                    detail.ShortNarration = entity.ShortNarration ?? String.Empty;
                    details.Add(detail);
                }

                EDSAccount partyDetail = new EDSAccount();
                partyDetail.Code = voucherToSync.PartyCode;
                // The party line carries the voucher amount with its sign reversed. A voucher of
                // 500 gives a party line of -500, while the payment lines keep their own signs.
                partyDetail.Amount = (voucherToSync.Amount * (-1));
                partyDetail.ShortNarration = String.Empty;
                // With B26 set, the party line goes first with serial 1. Otherwise it goes last,
                // numbered one past the payment count, so two payments give it serial 3.
                if (configurations.B26) {
                    partyDetail.SerialNo = 1;
                    details.Insert(0, partyDetail);
                }
                else {
                    partyDetail.SerialNo = (short)(voucherToSync.Payments.Count + 1);
                    details.Add(partyDetail);
                }

                // Section 1 of the series configuration supplies the signature folder (C23).
                // Section 6 supplies the numbering mode (I1) and the value passed on as I2.
                BusyConfiguration seriesConfigurations = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration seriesNumberConfigurations = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // get voucher code
                long voucherCode = this.GetNextVoucherCode();
                // If I1 is neither 1 nor 2, the voucher is saved with an empty number and auto
                // number 0.
                int voucherAutoNumber = 0;
                String voucherNumber = String.Empty;
                switch (seriesNumberConfigurations.I1) {
                    case 1:
                        // Mode 1 takes the next auto number for the series and date, then formats
                        // it into the voucher number using the series settings.
                        voucherAutoNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesNumberConfigurations.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesNumberConfigurations, voucherAutoNumber);
                        break;
                    case 2:
                        // Mode 2 keeps the number sent with the voucher and rejects it if the
                        // series and type already have it.
                        voucherNumber = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber)) {
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher's date-time is split so that creation time and creation date go into
                // separate fields.
                DateTime time = GetTimePart(voucherToSync.Date);
                DateTime date = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();

                #endregion

                // All checks have passed by this point, so a rejected voucher never leaves partial
                // rows behind.
                transaction = this.BeginTransaction();

                #region Save transaction

                // OleDb with Access matches parameters by position, not by name. Each
                // AddInParameter order must follow the placeholder order in the query text.
                command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran1(), transaction);
                this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                this.AddInParameter(command, "@autoVchNo", OleDbType.Integer, voucherAutoNumber);
                this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                // With B26 set the header's first account is 0. Otherwise it is details[0], the
                // first payment account, because the party line was appended last.
                this.AddInParameter(command, "@masterCode1", OleDbType.Integer, ((configurations.B26) ? 0 : details[0].Code));
                this.AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                this.AddInParameter(command, "@tranType", OleDbType.SmallInt, voucherToSync.ChequeType);
                // A post-dated cheque stores its cheque date here, and any other cheque type
                // stores the minimum date.
                if (voucherToSync.ChequeType == DSChequeType.PostDated) {
                    this.AddInParameter(command, "@stockUpdationDate", OleDbType.Date, voucherToSync.ChequeDate);
                } else {
                    this.AddInParameter(command, "@stockUpdationDate", OleDbType.Date, GetMinDate());
                }
                this.AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(command, "@creationTime", OleDbType.Date, time);
                this.AddInParameter(command, "@creationDate", OleDbType.Date, date);
                this.ExecuteQuery(command);

                // save narration
                if (!(String.IsNullOrEmpty(voucherToSync.Narration))) {
                    // A narration row is written only for a non-empty narration.
                    command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(command, "@narration", OleDbType.VarChar, (voucherToSync.Narration ?? String.Empty));
                    this.AddInParameter(command, "@date", OleDbType.Date, minDate);
                    this.ExecuteQuery(command);
                }

                // save digital signature
                if ((!String.IsNullOrWhiteSpace(voucherToSync.Signature)) && (configurations.B116)) {
                    // The signature is saved only when one was sent and B116 is set. The image is
                    // named after the voucher number and placed in the series' C23 setting.
                    this.SaveImageToDisk(voucherToSync.Signature, seriesConfigurations.C23, voucherNumber);
                }

                // save details
                List<Int64> parents;
                // For each ledger line, including the party line, four steps run in turn: insert
                // the line, update the balance columns of the account and all its parent groups,
                // then update or insert the daily total.
                foreach (EDSAccount entity in details) {
                    detail = entity;

                    command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran2(), transaction);
                    // Post-dated cheques mark the line with record type 5, and all other cheque
                    // types use 1.
                    if (voucherToSync.ChequeType == DSChequeType.PostDated) {
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)5);
                    } else {
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)1);
                    }
                    this.AddInParameter(command, "@tranType", OleDbType.SmallInt, voucherToSync.ChequeType);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                    this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, detail.Code);
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, detail.SerialNo);
                    this.AddInParameter(command, "@shortNarration", OleDbType.VarChar, (detail.ShortNarration ?? String.Empty));
                    this.AddInParameter(command, "@value1", OleDbType.Double, detail.Amount);
                    // Only positive amounts count as cash flow. Negative lines, such as the party
                    // line, store 0.
                    this.AddInParameter(command, "@cashFlow", OleDbType.Double, ((detail.Amount > 0) ? detail.Amount : 0));
                    this.AddInParameter(command, "@creationDate", OleDbType.Date, date);
                    this.ExecuteQuery(command);

                    parents = null;
                    // The parent group list gets the account's own code added, so one update
                    // statement touches the account and every group above it.
                    parents = GetParentGrouplist(detail.Code, 0, transaction);
                    parents.Add(detail.Code);
                    // The sign picks a column range and the month offsets into it. For month 3, an
                    // amount of 300 writes column 25 and the party's -500 writes column 13. Both
                    // store the absolute value.
                    int fieldIndex = ((detail.Amount > 0) ? 22 : 10) + financialMonth;
                    command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), fieldIndex, String.Join<Int64>(",", parents)), transaction);
                    this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(detail.Amount));
                    this.ExecuteQuery(command);

                    // Keeps one daily-sum row per account and date. An existing row is updated,
                    // otherwise a new account row is inserted.
                    if (this.CheckAccountingEnteryExistInDailySum(detail.Code, date, transaction)) {
                        // The signed amount goes to the query builder while the parameter carries
                        // its absolute value. The query text therefore carries the direction of
                        // the entry.
                        command = CreateCommand(QueryHelperForAccess.UpdateAccountEnteryIntoDailySum(detail.Amount), transaction);
                        this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(detail.Amount));
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, detail.Code);
                        this.AddInParameter(command, "@date", OleDbType.Date, date);
                        this.ExecuteQuery(command);
                    }
                    else {
                        command = CreateCommand(QueryHelperForAccess.InsertAccountEnteryIntoDailySum(detail.Amount), transaction);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, detail.Code);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@masterType", OleDbType.Integer, (byte)KnownMaster.Account);
                        this.AddInParameter(command, "@date", OleDbType.Date, date);
                        this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(detail.Amount));
                        this.ExecuteQuery(command);
                    }
                }

                // save cost centres
                if ((voucherToSync.CostCentre != null) && (voucherToSync.CostCentre.Count > 0)) {
                    // Each cost-centre allocation is stored against the voucher, its account and
                    // its serial number, and then added into the balance columns of the cost
                    // centre's group chain.
                    foreach (EDSCostCentre entity in voucherToSync.CostCentre) {
                        command = CreateCommand(QueryHelperForAccess.InsertCostCentreIntoTran5(), transaction);
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, entity.CostCentreCode);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, entity.AccountCode);
                        this.AddInParameter(command, "@srNo", OleDbType.SmallInt, entity.SerialNo);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@creationDate", OleDbType.Date, date);
                        this.AddInParameter(command, "@vchNo", OleDbType.VarChar, voucherNumber);
                        this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        this.AddInParameter(command, "@value1", OleDbType.Double, entity.Amount);
                        this.AddInParameter(command, "@shortNarration", OleDbType.VarChar, (entity.ShortNarration ?? String.Empty));
                        this.ExecuteQuery(command);

                        parents = null;
                        parents = GetParentGrouplist(entity.CostCentreCode, 0, transaction);
                        parents.Add(entity.CostCentreCode);
                        // Cost-centre amounts update the balance columns of the cost centre and
                        // its groups, using the same sign and month rule as the ledger lines. The
                        // account's columns are already updated by its ledger line.
                        int fieldIndex = ((entity.Amount > 0) ? 22 : 10) + financialMonth;
                        command = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), fieldIndex, String.Join<Int64>(",", parents)), transaction);
                        this.AddInParameter(command, "@amount", OleDbType.Double, Math.Abs(entity.Amount));
                        this.ExecuteQuery(command);
                    }
                }

                // get reference codes
                long refCode = this.GetNextReferenceCode();

                // save account references
                if ((voucherToSync.AccountReferences != null) && (voucherToSync.AccountReferences.Count > 0)) {
                    // refCode is read once before this loop and goes up by one for each new
                    // reference, so several new references in one voucher get consecutive codes.
                    // Other methods reuse the code sent with the reference.
                    foreach (EDSAccountReference reference in voucherToSync.AccountReferences) {
                        // A new reference must not exist yet for the account. It is stored as type
                        // 1 with a freshly assigned code.
                        if (reference.AdjustmentMethodType == (Int16)DSAdjustmentMethodType.New) {
                            if (this.IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber)) {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName(2, reference.AccountCode), reference.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran3(), transaction);
                            this.AddInParameter(command, "@refCode", OleDbType.Integer, refCode++);
                            this.AddInParameter(command, "@method", OleDbType.SmallInt, (Int16)DSAdjustmentMethodType.New);
                            this.AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                            this.AddInParameter(command, "@No", OleDbType.VarChar, reference.RefNumber);
                            this.AddInParameter(command, "@value1", OleDbType.Double, reference.Amount);
                        } else {
                            // Any other adjustment method must point at a reference that already
                            // exists. It is stored as type 2 with the sent method and code.
                            if (!(this.IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))) {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName(2, reference.AccountCode), reference.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForAccess.InsertPaymentIntoTran3(), transaction);
                            this.AddInParameter(command, "@refCode", OleDbType.Integer, reference.ReferenceCode);
                            this.AddInParameter(command, "@method", OleDbType.SmallInt, reference.AdjustmentMethodType);
                            this.AddInParameter(command, "@type", OleDbType.SmallInt, 2);
                            this.AddInParameter(command, "@No", OleDbType.VarChar, reference.RefNumber);
                            this.AddInParameter(command, "@value1", OleDbType.Double, reference.Amount);
                        }
                        // These parameters are added after the branch. Their position after
                        // @value1 must match the shared insert query for both branches.
                        this.AddInParameter(command, "@recType", OleDbType.SmallInt, (Int16)1);
                        this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucherCode);
                        this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        this.AddInParameter(command, "@masterCode1", OleDbType.Integer, reference.AccountCode);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@srNo", OleDbType.SmallInt, reference.SerialNo);
                        this.AddInParameter(command, "@date", OleDbType.DBDate, date);
                        this.AddInParameter(command, "@dueDate", OleDbType.DBDate, GetDatePart(reference.DueDate));
                        this.AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        this.AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, 0);
                        this.AddInParameter(command, "@mfgDate", OleDbType.DBDate, date);
                        this.AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                        this.ExecuteQuery(command);
                    }
                }

                // insert a check-list record
                if (configurations.B47) {
                    // A check-list row is written only when B47 is set. It is stamped with the
                    // current clock time, not the voucher time.
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    this.AddInParameter(command, "@objectType", OleDbType.SmallInt, (Int16)DSObjectType.Voucher);
                    this.AddInParameter(command, "@actionType", OleDbType.SmallInt, (Int16)DSActionType.Saved);
                    this.AddInParameter(command, "@vchCode", OleDbType.BigInt, voucherCode);
                    this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    this.AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);
                    this.AddInParameter(command, "@mainQty", OleDbType.Double, 0);
                    this.AddInParameter(command, "@vchAltQty", OleDbType.Double, 0);
                    this.AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                    this.AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                    this.AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device);
                    this.ExecuteQuery(command);
                }

                // insert a record into peddle voucher
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                // This row links the source keys (UID, MID, user, type) to the new voucher code.
                // The existence check at the start of the method looks for it on a later sync.
                this.AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                this.AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                this.AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                this.AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                this.AddInParameter(command, "@sId", OleDbType.Integer, voucherCode);
                this.AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                this.AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                this.AddInParameter(command, "@location", OleDbType.VarChar, (voucherToSync.Location ?? String.Empty));
                this.ExecuteQuery(command);

                // commit before the notification, so a failed notification cannot roll back the
                // voucher
                this.DropCommand(command, false);
                command = null;
                // Setting transaction to null after the commit leaves the finally block nothing to
                // end.
                this.EndTransaction(transaction, true, true);
                transaction = null;

                // assign generated code & number to entity
                voucherToSync.Code = voucherCode;
                // The generated code and number are written back only after the commit, so a
                // failed save leaves them unchanged on a new voucher.
                voucherToSync.Number = voucherNumber;

                // C1 from the company configuration becomes the currency name, and the type name
                // comes from the voucher type.
                voucherToSync.CurrencyName = configurations.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                #endregion

                #region Send Email or Sms 

                // The notification runs outside the transaction, so its exceptions reach the
                // caller with the voucher already stored.
                if (notificationConfiguration != null)
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);

                #endregion
            }
            finally {
                // Runs on every exit: after an early return, a validation error, a failed write or
                // a completed save. The command is dropped and the transaction state is handed to
                // EndTransaction.
                this.DropCommand(command, false);
                // After the commit above there is nothing left to end. Any exception before it
                // rolls back all ledger, balance, reference and origin rows written above.
                this.EndTransaction(transaction, commited, true);
            }
        }

        #endregion
    }
}
