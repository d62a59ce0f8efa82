/*
 * Saves one journal voucher into the database for its fiscal year. It checks the date, the series,
 * every account and the voucher number. In a single SQL transaction it then writes the voucher
 * header, optional narration, one row per journal line with its balance updates, cost-centre rows,
 * bill references, an optional checklist entry and a peddle-voucher row. The peddle-voucher row
 * ties the caller's UID, MID, type and username to the new voucher code. Before any insert, that
 * same link is looked up, so a voucher already stored is not written twice. The finally block
 * always drops the last command and ends the transaction, passing whether every write finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Tally;

namespace Zalviria.Data.Store.Busy
{
    #region BusyServiceForSqlServer

    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Validates and inserts the voucher, then writes the assigned code, number, currency name
        /// and type name back onto voucherToSync before an optional SMS or email notification. When
        /// the voucher was already synced, it only sets voucherToSync.Code and returns. A null
        /// notificationConfiguration skips notification.
        /// </summary>
        public void SaveJournalVoucher(EDSJournalVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Declared outside the try so the finally block can reach them; transaction stays null
            // when an early check throws or the duplicate path returns.
            SqlTransaction transaction = null;
            // Becomes true only after the last insert, and is the flag EndTransaction receives to
            // decide the transaction's outcome.
            bool isSaved = false;
            SqlCommand command = null;
            try
            {
                // The fiscal year comes from the voucher date and selects which per-year database
                // the voucher goes into; that database must already exist.
                short financialYear = GetFiscalYear(voucherToSync.Date);
                if (!IsDatabaseExists(GetDatabase(financialYear)))
                {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                DateTime financialStartDate = GetFinancialYearStartDate(financialYear);
                DateTime financialEndDate = GetFinancialYearEndDate(financialStartDate);
                // Even with an existing database, the date must also fall between the year's start
                // and end dates.
                if (!BusyUtility.ValidateFinancialYear(financialStartDate, financialEndDate, voucherToSync.Date))
                {
                    throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, financialStartDate.ToString(LocalResources.DateFormat), financialEndDate.ToString(LocalResources.DateFormat)));
                }
                // Fetched before the connection switch below; its B10 and B2 flags later set the
                // approval status and the journal record type.
                BusyConfiguration seriesVoucherApproveConfiguration = GetSeriesVoucherApprovalConfiguration(voucherToSync.SeriesCode, EVchType.Journal, voucherToSync.Type);

                // Month index inside the fiscal year, counted from financialStartDate; added to
                // the monthly debit or credit base when the folio column is chosen for every line.
                int currentFinancialMonth = BusyUtility.GetFinancialMonth(financialStartDate, voucherToSync.Date);
                // Every query from here on runs against the fiscal-year database, so the
                // connection must be switched before the duplicate check and the master lookups.
                SetConnectionString(GetDatabase(financialYear));
                UpgradeDatabase();
                long peddleVoucherID;
                // Duplicate guard. A previous sync with the same type, UID, MID and username left
                // a peddle-voucher row. If the voucher it points to still exists, the caller gets
                // that code and nothing is inserted. The return still runs the finally block, with
                // a null transaction and isSaved false.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    peddleVoucherID = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist(voucherToSync.Type, peddleVoucherID))
                    {
                        voucherToSync.Code = peddleVoucherID;
                        return;
                    }
                }
                // Company configuration block 5; its flags B26, B136, B116 and B47 and its C1
                // value are read further down.
                BusyConfiguration masterConfiguration = GetCompanyConfiguration(5);
                if (!IsMasterExist((byte)EMaster.Series, voucherToSync.SeriesCode))
                {
                    throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }
                // A null or empty line list is rejected here, which also keeps journals[0] valid
                // for the header insert.
                if (voucherToSync.Journals == null || voucherToSync.Journals.Count <= 0)
                {
                    throw new Exception(String.Format("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }
                // Each line is copied into a fresh EDSAccount after its account master is checked;
                // a null short narration becomes an empty string. One unknown account aborts the
                // whole save before any write.
                List<EDSAccount> journals = new List<EDSAccount>();
                EDSAccount journal;
                foreach (EDSAccount account in voucherToSync.Journals)
                {
                    if (!IsMasterExist((byte)EMaster.AccountOnly, account.Code))
                    {
                        throw new Exception(String.Format("{0}: Account master \"{1}\" does not exists.", Company.Code, account.Code));
                    }
                    journal = new EDSAccount();
                    journal.Code = account.Code;
                    journal.Amount = account.Amount;
                    journal.SerialNo = account.SerialNo;
                    journal.ShortNarration = account.ShortNarration ?? String.Empty;
                    journals.Add(journal);
                }
                BusyConfiguration seriesConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, EVchType.Receipt);
                BusyConfiguration seriesJournalConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, EVchType.Journal);
                // Both codes are taken before the transaction starts. referenceCode is then
                // incremented once for each new reference written below.
                long voucherCode = GetNextVoucherCode();
                long referenceCode = GetNextReferenceCode();
                int voucherAutoNumber = 0;
                string voucherNumber = String.Empty;
                // Journal series setting I1 picks the numbering. 1 draws the next auto number for
                // the series and date and formats it. 2 uses the caller's number, which must not
                // already exist in the series for this voucher type. Any other value leaves
                // voucherNumber empty and voucherAutoNumber 0.
                switch (seriesJournalConfiguration.I1)
                {
                    case 1: // Formate without date
                        voucherAutoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, seriesJournalConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(seriesJournalConfiguration, voucherAutoNumber, financialYear);
                        break;
                    case 2: // Manual
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }
                // The voucher date is split into a time part and a date part; the date part keys
                // the line, daily-sum and reference rows.
                DateTime creationTime = GetTimePart(voucherToSync.Date);
                DateTime creationDate = GetDatePart(voucherToSync.Date);
                DateTime minDate = GetMinDate();
                // Transaction started
                transaction = BeginTransaction();
                // Header row. Every later insert reuses voucherCode and the same transaction, so
                // they stay together with this row.
                command = CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran1(), transaction);
                AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(command, "@autoVchNo", SqlDbType.Int, voucherAutoNumber);
                AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                // The header's first master is 0 when the company's B26 flag is set, otherwise the
                // account of the first journal line.
                AddInParameter(command, "@masterCode1", SqlDbType.Int, masterConfiguration.B26 ? 0 : journals[0].Code);
                AddInParameter(command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(command, "@tranType", SqlDbType.SmallInt, (short)ETranType.Original);
                AddInParameter(command, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate());
                AddInParameter(command, "@stamp", SqlDbType.SmallInt, (short)1);
                // Status 2 is stored only when both the company's B136 flag and the series
                // approval flag B10 are set; otherwise 0.
                AddInParameter(command, "@approvalStatus", SqlDbType.SmallInt, masterConfiguration.B136 && seriesVoucherApproveConfiguration.B10 ? (short)2 : (short)0);
                AddInParameter(command, "@status", SqlDbType.SmallInt, (short)0);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@creationTime", SqlDbType.DateTime, creationTime);
                AddInParameter(command, "@creationDate", SqlDbType.DateTime, creationDate);
                ExecuteQuery(command);

                // The other-info row, carrying narration, GR number, transport, station and
                // vehicle number, is written only when a narration is present.
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), transaction);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? String.Empty);
                    AddInParameter(command, "@date", SqlDbType.DateTime, minDate);
                    AddInParameter(command, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? String.Empty);
                    AddInParameter(command, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? String.Empty);
                    AddInParameter(command, "@station", SqlDbType.VarChar, voucherToSync.Station ?? String.Empty);
                    AddInParameter(command, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? String.Empty);
                    ExecuteQuery(command);
                }

                // The signature is stored only when one is supplied and company flag B116 is on.
                // It uses seriesConfiguration.C23 and the voucher number, and the call does not
                // receive the SQL transaction.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && masterConfiguration.B116)
                {
                    SaveImageToDisk(voucherToSync.Signature, seriesConfiguration.C23, voucherNumber);
                }

                List<long> masterCodes;
                int seriesMonth;
                // For each line: insert the line row, add its absolute amount to the monthly folio
                // of the account and all its parent groups, then update or create that account's
                // daily sum for the voucher date.
                foreach (EDSAccount journal1 in journals)
                {
                    journal = journal1;
                    command = CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran2(), transaction);
                    // Series approval flag B2 decides the record type of every line row: SDR when
                    // set, BGT when not.
                    if (!seriesVoucherApproveConfiguration.B2)
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)EJournalType.BGT);
                    }
                    else
                    {
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)EJournalType.SDR);
                    }
                    AddInParameter(command, "@tranType", SqlDbType.SmallInt, (short)ETranType.Original);
                    AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", SqlDbType.Int, journal.Code);
                    AddInParameter(command, "@srNo", SqlDbType.SmallInt, journal.SerialNo);
                    AddInParameter(command, "@shortNarration", SqlDbType.VarChar, journal.ShortNarration ?? String.Empty);
                    AddInParameter(command, "@value1", SqlDbType.Float, journal.Amount);
                    AddInParameter(command, "@creationDate", SqlDbType.DateTime, creationDate);
                    ExecuteQuery(command);

                    masterCodes = null;
                    // The account's parent groups are read inside the transaction, and the account
                    // itself is appended, so one UPDATE adds the amount at every level.
                    masterCodes = GetParentGrouplist(journal.Code, 0, transaction);
                    masterCodes.Add(journal.Code);
                    // The sign chooses the side and the month shifts the column. For example, an
                    // amount of -500.0 in month 3 selects BCR + 3 and adds 500, while +500.0
                    // selects BDR + 3.
                    seriesMonth = (journal.Amount > 0 ? (short)EMonthlyBalance.BDR : (short)EMonthlyBalance.BCR) + currentFinancialMonth;
                    // The column number and the comma-joined code list are formatted into the SQL
                    // text; only the amount travels as a parameter.
                    command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), seriesMonth, String.Join(",", masterCodes)), transaction);
                    AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(journal.Amount));
                    ExecuteQuery(command);

                    // The daily sum behaves as an upsert per account and date. The helper receives
                    // the signed amount to build its query text, while the parameter is always the
                    // absolute value.
                    if (CheckAccountingEnteryExistInDailySum(journal.Code, creationDate, transaction))
                    {
                        command = CreateCommand(QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum(journal.Amount), transaction);
                        AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(journal.Amount));
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, journal.Code);
                        AddInParameter(command, "@date", SqlDbType.Date, creationDate);
                        ExecuteQuery(command);
                    }
                    else
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum(journal.Amount), transaction);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, journal.Code);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@masterType", SqlDbType.Int, (byte)EMaster.AccountOnly);
                        AddInParameter(command, "@date", SqlDbType.Date, creationDate);
                        AddInParameter(command, "@amount", SqlDbType.Float, Math.Abs(journal.Amount));
                        ExecuteQuery(command);
                    }
                }

                // Cost-centre rows are optional; a null or empty list writes nothing.
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        command = CreateCommand(QueryHelperForSqlServer.InsertCostCentreIntoTran5(), transaction);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@creationDate", SqlDbType.DateTime, creationDate);
                        AddInParameter(command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter(command, "@value1", SqlDbType.Float, costCentre.Amount);
                        AddInParameter(command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? String.Empty);
                        ExecuteQuery(command);

                        // Cost-centre lines update balances for their cost-centre code and its parent
                        // groups, using the same sign rule as journal lines.
                        masterCodes = null;
                        masterCodes = GetParentGrouplist(costCentre.CostCentreCode, 0, transaction);
                        masterCodes.Add(costCentre.CostCentreCode);
                        seriesMonth = (costCentre.Amount > 0 ? (short)EMonthlyBalance.BDR : (short)EMonthlyBalance.BCR) + currentFinancialMonth;
                        command = CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), seriesMonth, String.Join(",", masterCodes)), transaction);
                        AddInParameter(command, "@value", SqlDbType.Float, Math.Abs(costCentre.Amount));
                        ExecuteQuery(command);
                    }
                }

                // Bill references. AdjustmentMethodType 1 creates a new reference: its number must
                // not exist yet for the account, and it takes the next referenceCode. Any other
                // method adjusts an existing reference: the number must exist, and the caller's
                // ReferenceCode is kept.
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference reference in voucherToSync.AccountReferences)
                    {
                        if (reference.AdjustmentMethodType == 1)
                        {
                            // This check runs on the same transaction, so a duplicate number
                            // appearing twice in this voucher's list should also be caught once
                            // the first one is inserted.
                            if (IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" already exists.", GetMasterName((byte)EMaster.AccountOnly, reference.AccountCode), reference.RefNumber));
                            }
                            command = CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, referenceCode++);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, (short)1);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, (short)1); //// On Account
                            AddInParameter(command, "@No", SqlDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, reference.Amount);
                        }
                        else
                        {
                            if (!IsReferenceNumberExist(command, transaction, reference.AccountCode, reference.RefNumber))
                            {
                                throw new Exception(String.Format("{0}: Reference number \"{1}\" does not exists.", GetMasterName((byte)EMaster.AccountOnly, reference.AccountCode), reference.RefNumber));
                            }
                            command = CreateCommand(QueryHelperForSqlServer.InsertJournalIntoTran3(), transaction);
                            AddInParameter(command, "@refCode", SqlDbType.Int, reference.ReferenceCode);
                            AddInParameter(command, "@method", SqlDbType.SmallInt, reference.AdjustmentMethodType);
                            AddInParameter(command, "@type", SqlDbType.SmallInt, (short)2); //// Ref Received
                            AddInParameter(command, "@No", SqlDbType.VarChar, reference.RefNumber);
                            AddInParameter(command, "@value1", SqlDbType.Float, reference.Amount);
                        }
                        // Parameters shared by both branches. Every reference row is stored as SDR
                        // with status Unadjusted and a zero balance, dated to the voucher date.
                        AddInParameter(command, "@recType", SqlDbType.SmallInt, (short)EJournalType.SDR);
                        AddInParameter(command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter(command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", SqlDbType.Int, reference.AccountCode);
                        AddInParameter(command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter(command, "@srNo", SqlDbType.SmallInt, reference.SerialNo);
                        AddInParameter(command, "@date", SqlDbType.DateTime, creationDate);
                        // Only the date part of the due date is kept.
                        AddInParameter(command, "@dueDate", SqlDbType.DateTime, GetDatePart(reference.DueDate));
                        AddInParameter(command, "@status", SqlDbType.SmallInt, (int)EReferenceStatus.Unadjusted);
                        AddInParameter(command, "@balance1", SqlDbType.Float, 0d);
                        AddInParameter(command, "@itemSrNo", SqlDbType.SmallInt, (short)0);
                        AddInParameter(command, "@mfgDate", SqlDbType.DateTime, creationDate);
                        AddInParameter(command, "@cm1", SqlDbType.Int, 0);
                        ExecuteQuery(command);
                    }
                }

                // A checklist entry is written only when company flag B47 is set. It carries the
                // voucher code, user, device name and total amount.
                if (masterConfiguration.B47)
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

                // This row is what the duplicate guard near the start looks up: it maps UID, MID,
                // type and username to the new voucher code.
                command = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), transaction);
                AddInParameter(command, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(command, "@sId", SqlDbType.Int, voucherCode);
                AddInParameter(command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? String.Empty);
                ExecuteQuery(command);

                // Written back only after every insert has run, so the caller sees the assigned
                // code and number only when the voucher was saved.
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = masterConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);
                // Set before the notification call, so an exception from sending still reaches
                // EndTransaction with isSaved true.
                isSaved = true;

                if (notificationConfiguration != null)
                {
                    // Runs before the finally block, while the transaction is still open.
                    SendSmsOrEmail<EDSJournalVoucher>(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // Runs on success, on any exception and on the early duplicate return, releasing
                // the last command and ending the transaction with the isSaved flag.
                DropCommand(command, false);
                EndTransaction(transaction, isSaved, true);
            }
        }
    }

    #endregion
}
