/*
 * Records a debit note voucher in a per-financial-year SQL Server database, then optionally sends
 * a notification. The work runs in three phases. The first phase reads and validates data and runs
 * without a transaction. The second phase inserts the voucher header, account lines, cost centres,
 * references, checklist entry and peddle-voucher link inside one transaction, and updates folio
 * and daily-sum balances as it goes. The last phase writes the final code, number, currency and
 * type name back onto the caller's voucher object. The finally block ends the transaction,
 * committing only if the committed flag was reached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Tally;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Fills in Code, Number, CurrencyName and TypeName on voucherToSync once it succeeds. If a
        /// matching voucher already exists, only Code is set. Any validation failure throws a plain
        /// Exception that carries the company code or master name.
        /// </summary>
        public void SaveDebitNoteVoucher (EDSDebitNoteVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Starts as null and false, so the finally block can run safely on the early duplicate
            // return or on a validation throw that happens before any transaction exists.
            SqlTransaction transaction = null;

            bool committed = false;
            SqlCommand command = null;

            try
            {
                // Get financial year
                short financialYear = GetFinancialYear ();
                // These lookups run before the connection string is switched, so they read from
                // whatever database the connection points at when the method is entered.
                DateTime financialYearStartDate = GetFinancialYearStartDate (financialYear);
                DateTime financialYearEndDate = GetFinancialYearEndDate (financialYearStartDate);

                // Rejects a voucher dated outside the financial year's start and end dates.
                if (!BusyUtility.ValidateFinancialYear (financialYearStartDate, financialYearEndDate, voucherToSync.Date))
                {
                    throw new Exception (string.Format ("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date, financialYearStartDate.ToString (LocalResources.DateFormat), financialYearEndDate.ToString (LocalResources.DateFormat)));
                }

                // Get financial month
                int financialMonth = BusyUtility.GetFinancialMonth (financialYearStartDate, voucherToSync.Date);

                // Get voucher approval config
                BusyConfiguration auNoConfig = GetSeriesVoucherApprovalConfiguration (voucherToSync.SeriesCode, 6);

                // Set connection string
                SetConnectionString (GetDatabase (financialYear));

                UpgradeDatabase ();

                // Allow duplicate vouchers
                long allowDuplicateVchId;
                // Makes a retried sync harmless. If a peddle record exists for this type, UID, MID
                // and username, and the voucher it names still exists, the method reports that
                // voucher's code and returns without writing. A peddle record whose voucher is
                // gone does not stop a new save.
                if (IsPeddleVoucherExist (voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    allowDuplicateVchId = GetPeddleVoucherID (voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    if (IsVoucherExist (voucherToSync.Type, allowDuplicateVchId))
                    {
                        voucherToSync.Code = allowDuplicateVchId;
                        return;
                    }
                }

                // Get transaction configuration
                BusyConfiguration transConfig = GetCompanyConfiguration (5);

                // The voucher's series code must exist in the master list checked with 21, or the
                // save stops.
                if (!IsMasterExist (21, voucherToSync.SeriesCode))
                {
                    throw new Exception (string.Format ("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }


                #region Validate

                // Check accounts
                if (voucherToSync.DebitNotes == null || voucherToSync.DebitNotes.Count <= 0)
                {
                    throw new Exception (string.Format ("{0}: There are no accounts (cash or cheque) in voucher.", Company.Code));
                }

                // Validates every debit note line against account masters and copies it into an
                // EDSAccount list. A null short narration becomes an empty string, so the insert
                // parameters never get null from this field.
                List<EDSAccount> amounts = new List<EDSAccount> ();
                foreach (EDSAmount amount in voucherToSync.DebitNotes)
                {
                    if (!IsMasterExist (2, amount.Code))
                    {
                        throw new Exception (string.Format ("{0}: Account master \"{1}\" does not exists.", Company.Code, amount.Code));

                    }

                    var account = new EDSAccount
                    {
                        Code = amount.Code,
                        Amount = amount.Amount,
                        SerialNo = amount.SerialNo,
                        ShortNarration = amount.ShortNarration ?? string.Empty
                    };
                    amounts.Add (account);
                }
                // Get auto-number series configuration
                BusyConfiguration seriesConfig = GetSeriesConfiguration (voucherToSync.SeriesCode, 1);
                // I1 on this series configuration chooses the numbering mode in the switch below,
                // and I2 is passed to the auto-number generator.
                BusyConfiguration autoNumberSeriesConfig = GetSeriesConfiguration (voucherToSync.SeriesCode, 6);

                // Get voucher code
                long voucherCode = GetNextVoucherCode ();

                // Get reference code
                long referenceCode = GetNextReferenceCode ();

                // Get auto number of voucher
                int autoVoucherNumber = 0;
                string voucherNumber = string.Empty;
                // With mode 1 the number is generated. With mode 2 the caller's number is used and
                // must not already exist in the series. With any other value the voucher number
                // stays empty and the auto number stays 0.
                switch (autoNumberSeriesConfig.I1)
                {
                    case 1:
                        autoVoucherNumber = GetNextVoucherAutoNumber (voucherToSync.SeriesCode, voucherToSync.Date, autoNumberSeriesConfig.I2);

                        voucherNumber = BusyUtility.GetVoucherNumber (autoNumberSeriesConfig, autoVoucherNumber);
                        break;
                    case 2:
                        voucherNumber = voucherToSync.Number;
                        if (IsVoucherNumberExist (voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception (string.Format ("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }
                // Set voucher date
                DateTime voucherDate = GetTimePart (voucherToSync.Date);
                DateTime voucherDateOnly = GetDatePart (voucherToSync.Date);
                DateTime minDate = GetMinDate ();

                #endregion

                #region Save

                // Every write from here on runs on this transaction, so a throw at any later point
                // leaves committed false and the finally block does not commit.
                transaction = BeginTransaction ();

                command = CreateCommand (QueryHelperForSqlServer.InsertDebitNoteIntoTran1 (), transaction);
                AddInParameter (command, "@vchCode", SqlDbType.Int, voucherCode);
                AddInParameter (command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter (command, "@autoVchNo", SqlDbType.Int, autoVoucherNumber);
                AddInParameter (command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter (command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                // Taking the first line is safe because validation already threw when the list was
                // empty. The header records the first account, not every account.
                AddInParameter (command, "@masterCode1", SqlDbType.Int, amounts[0].Code);
                AddInParameter (command, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter (command, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter (command, "@tranType", SqlDbType.SmallInt, 0);
                AddInParameter (command, "@stockUpdationDate", SqlDbType.DateTime, GetMinDate ());
                AddInParameter (command, "@stamp", SqlDbType.SmallInt, 1);
                // Approval status is 2 when transaction configuration flag B136 is set, otherwise
                // 0.
                AddInParameter (command, "@approvalStatus", SqlDbType.SmallInt, (transConfig.B136 ? 2 : 0));
                AddInParameter (command, "@status", SqlDbType.SmallInt, 0);
                AddInParameter (command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter (command, "@creationTime", SqlDbType.DateTime, voucherDate);
                AddInParameter (command, "@creationDate", SqlDbType.DateTime, voucherDateOnly);
                ExecuteQuery (command);

                // Insert voucher into tran0, i.e "Other Voucher Info"
                if (!string.IsNullOrEmpty (voucherToSync.Narration))
                {
                    command = CreateCommand (QueryHelperForSqlServer.InsertVoucherIntoOtherInfo (), transaction);

                    AddInParameter (command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter (command, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter (command, "@date", SqlDbType.DateTime, minDate);
                    AddInParameter (command, "@grNo", SqlDbType.VarChar, voucherToSync.GrNo ?? string.Empty);
                    AddInParameter (command, "@transport", SqlDbType.VarChar, voucherToSync.Transport ?? string.Empty);
                    AddInParameter (command, "@station", SqlDbType.VarChar, voucherToSync.Station ?? string.Empty);
                    AddInParameter (command, "@vechileNo", SqlDbType.VarChar, voucherToSync.VechileNo ?? string.Empty);
                    ExecuteQuery (command);
                }

                // Upload signature
                if (!string.IsNullOrWhiteSpace (voucherToSync.Signature) && transConfig.B116)
                {
                    SaveImageToDisk (voucherToSync.Signature, seriesConfig.C23, voucherNumber);
                }

                // Insert accounts
                foreach (EDSAccount amount in amounts)
                {
                    command = CreateCommand (QueryHelperForSqlServer.InsertDebitNoteIntoTran2 (), transaction);

                    // The record type for each account line depends on the approval configuration:
                    // 8 when B2 is false, 1 when it is true.
                    if (auNoConfig.B2 == false)
                    {
                        AddInParameter (command, "@recType", SqlDbType.SmallInt, (short) 8);
                    }
                    else
                    {
                        AddInParameter (command, "@recType", SqlDbType.SmallInt, (short) 1);
                    }
                    AddInParameter (command, "@tranType", SqlDbType.SmallInt, 0);
                    AddInParameter (command, "@vchCode", SqlDbType.Int, voucherCode);
                    AddInParameter (command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter (command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter (command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);

                    AddInParameter (command, "@masterCode1", SqlDbType.Int, amount.Code);
                    AddInParameter (command, "@srNo", SqlDbType.SmallInt, amount.SerialNo);
                    AddInParameter (command, "@shortNarration", SqlDbType.VarChar, amount.ShortNarration ?? string.Empty);
                    AddInParameter (command, "@value1", SqlDbType.Float, amount.Amount);

                    AddInParameter (command, "@creationDate", SqlDbType.DateTime, voucherDateOnly);
                    ExecuteQuery (command);

                    // Update folio balance
                    List<long> groups = GetParentGrouplist (amount.Code, 0, transaction);

                    // Add master in last
                    groups.Add (amount.Code);

                    // The column is 22 plus the month for a positive amount and 10 plus the month
                    // otherwise. With month 3, +500 updates column 25 and -500 updates column 13.
                    // Either way the stored value is the absolute amount, 500.
                    int folioBalanceFieldNo = (amount.Amount > 0d ? 22 : 10) + financialMonth;
                    command = CreateCommand (string.Format (QueryHelperForSqlServer.UpdateAmountIntoFolio (), folioBalanceFieldNo, string.Join (",", groups)), transaction);
                    AddInParameter (command, "@value", SqlDbType.Float, Math.Abs (amount.Amount));
                    ExecuteQuery (command);

                    // Update daily sum
                    if (CheckAccountingEnteryExistInDailySum (amount.Code, voucherDateOnly, transaction))
                    {
                        command = CreateCommand (QueryHelperForSqlServer.UpdateAccountEnteryIntoDailySum (amount.Amount), transaction);
                        AddInParameter (command, "@amount", SqlDbType.Float, Math.Abs (amount.Amount));
                        AddInParameter (command, "@masterCode1", SqlDbType.Int, amount.Code);
                        AddInParameter (command, "@date", SqlDbType.Date, voucherDateOnly);
                        ExecuteQuery (command);
                    }
                    else
                    {
                        command = CreateCommand (QueryHelperForSqlServer.InsertAccountEnteryIntoDailySum (amount.Amount), transaction);
                        AddInParameter (command, "@masterCode1", SqlDbType.Int, amount.Code);
                        AddInParameter (command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter (command, "@masterType", SqlDbType.Int, (byte) 2);
                        AddInParameter (command, "@date", SqlDbType.Date, voucherDateOnly);
                        AddInParameter (command, "@amount", SqlDbType.Float, Math.Abs (amount.Amount));
                        ExecuteQuery (command);
                    }
                }


                // Insert cost centre
                if (voucherToSync.CostCentre != null && voucherToSync.CostCentre.Count > 0)
                {
                    // Each cost centre row links the cost centre code to an account code under the
                    // same voucher code, number and series.
                    foreach (EDSCostCentre costCentre in voucherToSync.CostCentre)
                    {
                        command = CreateCommand (QueryHelperForSqlServer.InsertCostCentreIntoTran5 (), transaction);
                        AddInParameter (command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter (command, "@masterCode1", SqlDbType.Int, costCentre.CostCentreCode);
                        AddInParameter (command, "@masterCode2", SqlDbType.Int, costCentre.AccountCode);
                        AddInParameter (command, "@srNo", SqlDbType.SmallInt, costCentre.SerialNo);
                        AddInParameter (command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter (command, "@creationDate", SqlDbType.DateTime, voucherDateOnly);
                        AddInParameter (command, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter (command, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                        AddInParameter (command, "@value1", SqlDbType.Float, costCentre.Amount);
                        AddInParameter (command, "@shortNarration", SqlDbType.VarChar, costCentre.ShortNarration ?? string.Empty);
                        ExecuteQuery (command);

                        // Update folio balance
                        List<long> groups = GetParentGrouplist (costCentre.CostCentreCode, 0, transaction);

                        // Add master in last
                        groups.Add (costCentre.CostCentreCode);

                        // Same column rule as for account lines, applied to the cost centre
                        // itself. Cost centres update folio balances but not the daily sum.
                        int folioBalanceFieldNo = (costCentre.Amount > 0d ? 22 : 10) + financialMonth;
                        // The folio update is built the same way as for account lines, but the
                        // group chain belongs to the cost centre code.
                        command = CreateCommand (string.Format (QueryHelperForSqlServer.UpdateAmountIntoFolio (), folioBalanceFieldNo, string.Join (",", groups)), transaction);
                        AddInParameter (command, "@value", SqlDbType.Float, Math.Abs (costCentre.Amount));
                        ExecuteQuery (command);
                    }
                }

                // Insert reference
                if (voucherToSync.AccountReferences != null && voucherToSync.AccountReferences.Count > 0)
                {
                    foreach (EDSAccountReference accountReference in voucherToSync.AccountReferences)
                    {
                        // Method 1 creates a new reference, which must not already exist for the
                        // account. It takes the next reference code and is stored as type 2 with
                        // method 1. Any other method adjusts an existing reference, which must
                        // already exist. That case keeps the caller's reference code and method
                        // and is stored as type 2.
                        if (accountReference.AdjustmentMethodType == 1)
                        {
                            if (IsReferenceNumberExist (command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception (string.Format ("{0}: Reference number \"{1}\" already exists.", GetMasterName (2, accountReference.AccountCode), accountReference.RefNumber));
                            }
                            command = CreateCommand (QueryHelperForSqlServer.InsertDebitNoteIntoTran3 (), transaction);
                            // The increment is applied after the value is used. If
                            // GetNextReferenceCode returned 500 and two new references appear,
                            // they get 500 and 501.
                            AddInParameter (command, "@refCode", SqlDbType.Int, referenceCode++);
                            AddInParameter (command, "@method", SqlDbType.SmallInt, (short) 1);
                            AddInParameter (command, "@type", SqlDbType.SmallInt, 1);
                            AddInParameter (command, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                        }
                        else
                        {
                            if (!IsReferenceNumberExist (command, transaction, accountReference.AccountCode, accountReference.RefNumber))
                            {
                                throw new Exception (string.Format ("{0}: Reference number \"{1}\" does not exists.", GetMasterName (2, accountReference.AccountCode), accountReference.RefNumber));
                            }
                            command = CreateCommand (QueryHelperForSqlServer.InsertDebitNoteIntoTran3 (), transaction);
                            AddInParameter (command, "@refCode", SqlDbType.Int, accountReference.ReferenceCode);
                            AddInParameter (command, "@method", SqlDbType.SmallInt, accountReference.AdjustmentMethodType);
                            AddInParameter (command, "@type", SqlDbType.SmallInt, 2);
                            AddInParameter (command, "@No", SqlDbType.VarChar, accountReference.RefNumber);
                        }
                        // These parameters are shared by both branches and are added to whichever
                        // command the branch just created.
                        AddInParameter (command, "@recType", SqlDbType.SmallInt, (short) 1);
                        AddInParameter (command, "@vchCode", SqlDbType.Int, voucherCode);
                        AddInParameter (command, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter (command, "@masterCode1", SqlDbType.Int, accountReference.AccountCode);
                        AddInParameter (command, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter (command, "@refGrp", SqlDbType.Int, 0);
                        AddInParameter (command, "@srNo", SqlDbType.SmallInt, accountReference.SerialNo);
                        AddInParameter (command, "@date", SqlDbType.DateTime, voucherDateOnly);
                        AddInParameter (command, "@dueDate", SqlDbType.DateTime, GetDatePart (accountReference.DueDate));
                        AddInParameter (command, "@status", SqlDbType.SmallInt, 2);
                        AddInParameter (command, "@value1", SqlDbType.Float, accountReference.Amount);
                        AddInParameter (command, "@balance1", SqlDbType.Float, 0d);
                        AddInParameter (command, "@itemSrNo", SqlDbType.SmallInt, 0);
                        AddInParameter (command, "@mfgDate", SqlDbType.DateTime, voucherDateOnly);
                        AddInParameter (command, "@cm1", SqlDbType.Int, 0);
                        ExecuteQuery (command);
                    }
                }

                // Check list (if enabled), start
                if (transConfig.B47)
                {
                    command = CreateCommand (QueryHelperForSqlServer.InsertIntoCheckList (), transaction);
                    AddInParameter (command, "@objectType", SqlDbType.SmallInt, 2);
                    AddInParameter (command, "@actionType", SqlDbType.SmallInt, 1);
                    AddInParameter (command, "@vchCode", SqlDbType.BigInt, voucherCode);
                    AddInParameter (command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    AddInParameter (command, "@creationTime", SqlDbType.DateTime, System.DateTime.Now);
                    AddInParameter (command, "@mainQty", SqlDbType.Float, 0);
                    AddInParameter (command, "@vchAltQty", SqlDbType.Float, 0);
                    AddInParameter (command, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter (command, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter (command, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery (command);
                }

                // Update peddle voucher
                command = CreateCommand (QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher (), transaction);
                AddInParameter (command, "@createdOn", SqlDbType.DateTime, System.DateTime.Now);
                AddInParameter (command, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter (command, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter (command, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter (command, "@sId", SqlDbType.Int, voucherCode);
                AddInParameter (command, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter (command, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter (command, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter (command, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery (command);

                // Output to voucher
                voucherToSync.Code = voucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = transConfig.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName (voucherToSync.Type, false);

                // The flag is set before the notification step. An exception thrown while sending
                // still leaves committed true when the finally block runs.
                committed = true;

                #endregion

                #region Notification

                // Send notification
                if (notificationConfiguration != null)
                {
                    // Notification runs only when a configuration is supplied, and it uses the
                    // party, series, user and the updated voucher object.
                    SendSmsOrEmail (notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }

                #endregion
            }
            finally
            {
                // The command variable holds whichever command was created last. EndTransaction
                // then receives the committed flag and the transaction, which is null on paths
                // that exit before the save began.
                DropCommand (command, false);
                EndTransaction (transaction, committed, true);
            }
        }
    }
}
