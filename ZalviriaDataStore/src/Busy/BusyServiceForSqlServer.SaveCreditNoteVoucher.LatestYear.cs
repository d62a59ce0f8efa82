/*
 * Saves one credit note voucher into the database of the current financial year as a voucher
 * header plus its detail rows, with every write made inside one SQL transaction. Before the
 * transaction opens, the method works out the financial year and month and checks the voucher date
 * against them. It then points the connection at that year's database and returns early if the
 * voucher was already saved. It also checks the series and account masters and fixes the voucher
 * number. The writes then go in order: header, optional other info, per-account rows with folio
 * and daily-sum totals, cost centres, references, an optional audit row and a link row. The
 * finally block closes the last command and ends the transaction with the success flag, which is
 * set only after the link row is written.
 */
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using Zalviria.Win.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        public void SaveCreditNoteVoucher(EDSCreditNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // These three locals are declared outside the try so the finally block can reach them;
            // on the early-return path none of them has been assigned, so null and false reach the
            // cleanup.
            SqlTransaction transaction = null;
            Boolean success = false;
            SqlCommand command = null;

            try
            {
                //get FY
                short fy = GetFinancialYear();

                //get start/end dates of FY
                DateTime start = GetFinancialYearStartDate(fy);
                // The end date is derived from the start date, not looked up from the year number.
                DateTime end = GetFinancialYearEndDate(start);

                //check whether date falls in FY or not
                if (!BusyUtility.ValidateFinancialYear(start, end, voucherToSync.Date))
                {
                    // A date outside the start–end range stops the save before any database switch
                    // or write.
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.",
                       Company.Code, voucherToSync.Date, start.ToString(LocalResources.DateFormat), end.ToString(LocalResources.DateFormat)));
                }

                // The financial month is measured from the year start and later added as an offset
                // to a folio type, choosing the month column for receipts or payments.
                Int32 fm = BusyUtility.GetFinancialMonth(start, voucherToSync.Date);

                // Only the B2 flag of this series setting is read, to choose the record type
                // written on each account row.
                BusyConfiguration configurationSC = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, 6);

                // Year, dates, month and series approval setting above come from the connection
                // that was active on entry; from here on every query runs against the database
                // returned for this year.
                SetConnectionString(GetDatabase(fy));

                // UpgradeDatabase runs before any lookup against the year database.
                UpgradeDatabase();

                Int64 vchCode;
                // A link row keyed on type, UID, MID and username marks a voucher already saved
                // from the same source. If that link exists and the voucher it points to still
                // exists, the method sets Code and returns without writing, so sending the same
                // voucher again does not create a second one. If the link exists but the voucher
                // is gone, the method goes on and saves a new voucher and a further link row.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    vchCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, vchCode))
                    {
                        voucherToSync.Code = vchCode;
                        return;
                    }
                }


                // Company setting 5 drives several later choices: B136 sets approval status, B116
                // enables signature saving, B47 enables the audit row and C1 gives the currency
                // name returned to the caller.
                BusyConfiguration configurationCCC = GetCompanyConfiguration(5);

                //verify series exists or not
                if (!IsMasterExist((Byte)MasterType.Series, voucherToSync.SeriesCode))
                {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.",
                        Company.Code, voucherToSync.SeriesCode));
                }

                // A null or empty list is rejected here, which also guarantees accounts[0] exists
                // when the header row is written.
                if (voucherToSync.CreditNotes == null || voucherToSync.CreditNotes.Count <= 0)
                {
                    throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.",
                      Company.Code));
                }

                // All account masters are checked in this loop before the transaction begins, so
                // one unknown account code aborts the save with nothing written. Each amount is
                // copied into an EDSAccount with a null short narration turned into an empty
                // string.
                List<EDSAccount> accounts = new List<EDSAccount>();
                foreach (EDSAmount amount in voucherToSync.CreditNotes)
                {
                    if (!IsMasterExist((Byte)MasterType.Account, amount.Code))
                    {
                        throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.",
                       Company.Code, amount.Code));
                    }

                    EDSAccount acc = new EDSAccount();
                    acc.Code = amount.Code;
                    acc.Amount = amount.Amount;
                    acc.SerialNo = amount.SerialNo;
                    acc.ShortNarration = amount.ShortNarration ?? String.Empty;
                    accounts.Add(acc);
                }

                // Series setting 1 supplies C23, passed to signature saving; series setting 6
                // supplies the numbering mode in I1 and the value I2 given to the auto-number
                // lookup.
                BusyConfiguration configurationSC1 = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration configurationSC2 = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both next codes are read before the transaction starts. The voucher code is
                // reused for every row of this voucher, while the reference code is advanced once
                // per new reference.
                Int64 nextVoucherCode = GetNextVoucherCode();
                Int64 nextRefCode = GetNextReferenceCode();

                Int32 autoVoucherNumber = 0;
                String voucherNumber = String.Empty;
                // Mode 1 generates the number from the series and date; mode 2 takes the number
                // sent by the caller and rejects it if already used in this series and type. Any
                // other mode leaves the number empty and the auto number at 0.
                switch (configurationSC2.I1)
                {
                    case 1: //auto
                        autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, configurationSC2.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(configurationSC2, autoVoucherNumber);
                        break;
                    case 2: //manual
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.",
                    Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher date is split into a time part and a date part; the time part fills
                // the header creation time and the date part fills every row date. The minimum
                // date fills the other-info date field.
                DateTime timePart = GetTimePart(voucherToSync.Date);
                DateTime datePart = GetDatePart(voucherToSync.Date);
                DateTime minDateTime = GetMinDate();

                //start transaction
                transaction = BeginTransaction();

                //insert voucher
                command = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran1(), transaction);
                // The header row takes the first account as its main account and the voucher total
                // as both its amount fields. Its approval status is Pending when company flag B136
                // is set, otherwise Authorised.
                AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, autoVoucherNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(command, "@masterCode1", SqlDbType.Int, accounts[0].Code);
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@tranType", SqlDbType.SmallInt, (Int16)TransactionType.New);
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, configurationCCC.B136 ? (Int16)ApprovalStatus.Pending : (Int16)ApprovalStatus.Authorised);
                AddInParameter(command, "@status", SqlDbType.SmallInt, (Int16)VoucherStatus.Active);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, timePart);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                ExecuteQuery(command);

                // Other info is written only when a narration is present, so GR number, transport,
                // station and vehicle number are not stored for a voucher with an empty narration.
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    //insert other info
                    command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? String.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, minDateTime);
                    AddInParameter(command, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? String.Empty);
                    AddInParameter(command, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? String.Empty);
                    AddInParameter(command, "@station", SqlDbType.VarChar, voucherToSync.Station ?? String.Empty);
                    AddInParameter(command, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? String.Empty);
                    ExecuteQuery(command);
                }

                // The signature is written only when it is non-blank and company flag B116 is set.
                // SaveImageToDisk is not given the transaction, so rolling back the database rows
                // does not undo this write.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && configurationCCC.B116)
                {
                    SaveImageToDisk(voucherToSync.Signature, configurationSC1.C23, voucherNumber);
                }

                // Each account gets three steps in this order: its transaction row, a folio update
                // across its group chain, and a daily-sum insert or update.
                foreach (EDSAccount account in accounts)
                {
                    EDSAccount acc = account;

                    //insert transaction
                    command = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran2(), transaction);

                    // When series flag B2 is false the row is tagged as item information; when
                    // true, as master information.
                    if (!configurationSC.B2)
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (Int16)TransactionReceiptType.ItemInformation);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (Int16)TransactionReceiptType.MasterInformation);
                    }

                    AddInParameter(command, "@tranType", SqlDbType.SmallInt, (Int16)TransactionType.New);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, acc.Code);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, acc.SerialNo);
                    AddInParameter(command, "@shortNarration", SqlDbType.VarChar, acc.ShortNarration ?? String.Empty);
                    AddInParameter(command, "@value1", SqlDbType.Float, acc.Amount);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                    ExecuteQuery(command);

                    //fetch parent group list till the root of the tree
                    List<Int64> accountGroup = new List<Int64>();
                    // The parent group list is read inside the transaction, and the account's own
                    // code is then appended so the folio update covers the account and every
                    // parent. For example, parents 10 and 3 for account 57 give the list "10,3,57"
                    // in the query.
                    accountGroup = GetParentGrouplist(acc.Code, 0, transaction);
                    accountGroup.Add(acc.Code);

                    //perform this action for itself and its all parent accounts
                    Int32 typeOfFolio = ((acc.Amount > 0) ? (Int32)(TypeOfFolio.ReceiptsL + (Int32)fm) : (Int32)(TypeOfFolio.PaymentsL + (Int32)fm));
                    command = CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), typeOfFolio, String.Join(",", accountGroup)), transaction);
                    AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(acc.Amount));
                    ExecuteQuery(command);

                    // The daily sum is an upsert done as a check followed by an update or an
                    // insert for the account and date. Both query texts are built from the signed
                    // amount while the amount parameter is its absolute value.
                    if (CheckAccountingEnteryExistInDailySum(acc.Code, datePart, transaction))
                    {
                        command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(acc.Amount), transaction);
                        AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(acc.Amount));
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, acc.Code);
                        AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(acc.Amount), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, acc.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@masterType", SqlDbType.Int, (Byte)MasterType.Account);
                        AddInParameter(command, "@date", SqlDbType.Date, datePart);
                        AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(acc.Amount));
                        ExecuteQuery(command);
                    }
                } //for each amounts list

                // Each cost centre gets its own transaction row and a folio update for itself and
                // its parent groups, using the same sign rule as accounts. No daily-sum row is
                // written for cost centres.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        //insert cost centre
                        command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", SqlDbType.Float, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? String.Empty);
                        ExecuteQuery(command);

                        //fetch parent group list till the root of the tree
                        List<Int64> accountGroup = new List<Int64>();
                        accountGroup = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        accountGroup.Add(costCentre.CostCentreCode);

                        //perform this action for itself and its all parent accounts
                        Int32 typeOfFolio = ((costCentre.Amount > 0) ? (Int32)(TypeOfFolio.ReceiptsL + (Int32)fm) : (Int32)(TypeOfFolio.PaymentsL + (Int32)fm));
                        command = CreateCommand(String.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), typeOfFolio, String.Join(",", accountGroup)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    } //for each cost centers
                }

                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
                    {
                        //insert account reference
                        if (accountReference.AdjustmentMethodType == (Int16)AdjustmentMethodType.New)
                        {
                            // A new reference must not already exist for the account; it receives
                            // the next reference code, post-incremented so the first new reference
                            // gets the value read earlier and the next one gets that plus one.
                            if (IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.",
                                 GetMasterName((Byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            //new
                            command = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, nextRefCode++); //new

                            AddInParameter(command, "@method", SqlDbType.SmallInt, (Int16)AdjustmentMethodType.New); //new
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 1); //new
                            AddInParameter(command, "@No", SqlDbType.VarChar, accountReference.RefNumber); //new
                            AddInParameter(command, "@value1", SqlDbType.Float, accountReference.Amount); //new
                        }
                        else
                        {
                            //existing
                            if (!IsReferenceNumberExist(command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.",
                                 GetMasterName((Byte)MasterType.Account, accountReference.AccountCode), accountReference.RefNumber));
                            }

                            command = CreateCommand(QueryHelperForSqlServer.InsertCreditNoteIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, accountReference.ReferenceCode); //existing
                            AddInParameter(command, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType); //existing
                            AddInParameter(command, "@type", SqlDbType.SmallInt, 2); //existing
                            AddInParameter(command, "@No", SqlDbType.VarChar, accountReference.RefNumber); //existing
                            AddInParameter(command, "@value1", SqlDbType.Float, accountReference.Amount); //existing
                        }

                        // These parameters are common to both branches and are added to whichever
                        // command the branch created. Each reference is stored as pending with a
                        // zero balance.
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (Int16)TransactionReceiptType.MasterInformation);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(accountReference.DueDate));
                        AddInParameter(command, "@status", SqlDbType.SmallInt, (Int16)ReferenceStatus.Pending);
                        AddInParameter(command, "@balance1", SqlDbType.Float, 0d);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter(command, "@mfgDate", SqlDbType.DateTime, datePart);
                        AddInParameter(command, "@cm1", SqlDbType.Int, 0);
                        ExecuteQuery(command);
                    } //for account reference list
                }

                // The audit row is written only when company flag B47 is set, and stores the
                // device name, the voucher amount and the current local time.
                if (configurationCCC.B47)
                {
                    //save audit trail of device id
                    command = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), transaction);
                    AddInParameter(command, "@objectType", SqlDbType.SmallInt, (Int16)InstanceType.Voucher);
                    AddInParameter(command, "@actionType", SqlDbType.SmallInt, (Int16)ActionType.New);
                    AddInParameter(command, "@vchCode", SqlDbType.BigInt, nextVoucherCode);
                    AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    AddInParameter(command, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter(command, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter(command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(command);
                }

                //insert peddle voucher link
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                // This link row is what the duplicate check near the start finds on a later call.
                // It ties UID, MID, username and type to the new voucher code, with the location
                // stored as empty text when null.
                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, nextVoucherCode);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? String.Empty);
                ExecuteQuery(command);

                //return
                voucherToSync.Code = nextVoucherCode;
                // These fields are written back to the caller's object only after every insert has
                // run, returning the assigned code and number, the currency name and the voucher
                // type name.
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = configurationCCC.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // Setting success here, before notification, means an exception raised while
                // sending still reaches the finally block with success true.
                success = true;

                //send sms or email
                if (notificationConfiguration != null)
                {
                    // Notification is attempted only when a configuration is supplied, and is
                    // passed the party code, the series, the user and the saved voucher.
                    SendSmsOrEmail<EDSCreditNoteVoucher>(notificationConfiguration, voucherToSync.PartyCode,
                        voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // The last command is dropped first and the transaction is then ended with the
                // success flag.
                DropCommand(command, false);
                EndTransaction(transaction, success, true);
            }
        }
    }
}
