/*
 * Reads and updates approval state in an Access company database through OleDb. It lists vouchers
 * awaiting approval in a user's approval series, walks account and item group trees, finds
 * accounts due a service reminder, lists material centers, and approves or rejects masters and
 * vouchers. Most methods first point the shared connection string at the current financial year's
 * database, then create a command, bind parameters, run it, and release the command in a finally
 * block. The approve and reject methods run their statements under one transaction and tell
 * EndTransaction whether every statement finished. The group walks keep their working list in
 * instance fields across recursive calls.
 */
#region References

using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Returns a header carrying the company name and the requested date range, plus one
        /// EDSVoucherEx per voucher returned for the series this user is given by
        /// ListVoucherApprovalSeries. Each voucher also gets detail rows from follow-up lookups
        /// chosen by its type, so one call runs one list query and up to two more queries per
        /// voucher.
        /// </summary>
        public EDSUnapprovedVoucher ListUnapprovedVoucher(string username, byte voucherType, long seriesCode, DateTime startDate,DateTime endDate, bool includeRejected)
        {
            OleDbCommand command = null;
            EDSUnapprovedVoucher unapprovedVoucher = null;
            try
            {
                unapprovedVoucher = new EDSUnapprovedVoucher();
                unapprovedVoucher.CompanyName = Company.Name;
                unapprovedVoucher.FromDate = startDate;
                unapprovedVoucher.ToDate = endDate;

                var approvalSeries = ListVoucherApprovalSeries(username, voucherType, seriesCode);
                
                // A null or empty series list returns the header early, with Vouchers never
                // assigned by this method, before the connection string is switched.
                if (approvalSeries == null || approvalSeries.Count <= 0)
                {
                    return unapprovedVoucher;
                }

                // Selects the database for the current financial year; the series lookup above ran
                // before this switch.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListUnapprovedVoucher(voucherType, approvalSeries,includeRejected));
                // OleDb binds parameters by position, so they are added in the order the generated
                // query expects: the two dates, then the optional type, then one per series.
                AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);
                // A voucherType of 0 adds no type parameter; the same value goes to the query
                // builder above, and both must agree on whether a type filter exists or the
                // positional binding shifts.
                if (voucherType > 0)
                    AddInParameter(command, "@voucherType", OleDbType.TinyInt, voucherType);
                // Series codes are bound as @series0, @series1 and so on, one per entry handed to
                // the query builder; with three series the names run from @series0 to @series2.
                for (int i = 0; i < approvalSeries.Count; i++)
                    AddInParameter(command, "@series" + i, OleDbType.Integer, approvalSeries[i]);

                using (var reader = ExecuteReader(command))
                {
                    IList<EDSVoucherEx> vouchers = new List<EDSVoucherEx>();
                    while (reader.Read())
                    {
                        var voucher = new EDSVoucherEx();
                        voucher.SeriesCode = GetValue<int>(reader, "SeriesCode");
                        // Drops the first two characters of the stored series name, so "ABMain"
                        // becomes "Main"; a name shorter than two characters throws
                        // ArgumentOutOfRangeException.
                        voucher.SeriesName = GetValue<string>(reader, "SeriesName").Substring(2);
                        voucher.Party = GetValue<string>(reader, "Party");
                        voucher.Godown = GetValue<string>(reader, "Godown");
                        // The column is read as a short and narrowed to byte to match the Type
                        // field and the switch below.
                        voucher.Type = (byte)GetValue<short>(reader, "VoucherType");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.Number = GetValue<string>(reader, "VoucherNumber");
                        voucher.Amount = GetValue<double>(reader, "Amount");
                        voucher.Narration = GetValue<string>(reader, "Narration1");
                        voucher.VoucherCode = GetValue<int>(reader, "VoucherCode");
                        voucher.Date = GetValue<DateTime>(reader, "Date");
                        voucher.CreationTime = GetValue<DateTime>(reader, "CreationTime");
                        voucher.CreatedBy = GetValue<string>(reader, "CreatedBy");
                        voucher.RejectedBy = GetValue<string>(reader, "RejectedBy");
                        voucher.RejectionDate = GetValue<DateTime>(reader, "RejectionDate");
                        voucher.RejectionReason = GetValue<string>(reader, "RejectionReason");
                        voucher.RejectionStatus = GetValue<bool>(reader, "RejectionStatus");

                        // Types 12 and 13 load items and taxes under the sale-challan unapproved
                        // record types, types 2, 3, 5, 9 and 10 load items and taxes under the
                        // sales unapproved record types, and types 14 to 19 load account
                        // transactions only. A voucher of any other type is added with no detail
                        // rows.
                        switch (voucher.Type)
                        {
                            case 12:
                            case 13:
                                voucher.Items = ListItemsLite(voucher.VoucherCode, (byte)RecordType.INVSaleChallanUnpprovedItem);
                                voucher.VoucherTaxes = ListVoucherTaxLite(voucher.VoucherCode, (byte)RecordType.INVSaleChallanUnpprovedTax);
                                break;
                            case 2:
                            case 3:
                            case 5:
                            case 9:
                            case 10:
                                voucher.Items = ListItemsLite(voucher.VoucherCode, (byte)RecordType.INVSalesUnpprovedItem);
                                voucher.VoucherTaxes = ListVoucherTaxLite(voucher.VoucherCode, (byte)RecordType.INVSalesUnpprovedTax);
                                break;
                            case 14:
                            case 15:
                            case 16:
                            case 17:
                            case 18:
                            case 19:
                                voucher.Transactions = ListTransactionLite(voucher.VoucherCode, (byte)RecordType.ACCUnapprovedTransaction);
                                break;
                        }

                        vouchers.Add(voucher);
                    }

                    unapprovedVoucher.Vouchers = vouchers;
                }
            }
            finally
            {
                // Runs on the early return and on exceptions too; on the early return the command
                // is still null.
                DropCommand(command, true);
            }

            return unapprovedVoucher;
        }

        /// <summary>
        /// Looks up a name for an account-master optional field through a scalar query built from
        /// fieldName. It does not set the connection string, so it queries whichever database the
        /// last SetConnectionString call selected.
        /// </summary>
        private string GetAccountMasterOptionalFieldName(string fieldName)
        {
            OleDbCommand command = null;
            string accoutMasterOptionalFieldName = string.Empty;

            try
            {
                command = CreateCommand(QueryHelperForAccess.GetAccountMasterOptionalFieldName(fieldName));

                accoutMasterOptionalFieldName = ExecuteScalar<string>(command);
            }
            finally
            {
                DropCommand(command, true);
            }
            return accoutMasterOptionalFieldName;
        }

        /// <summary>
        /// Item-master counterpart of the lookup above; ListAccountToRemind calls it with "Cycle"
        /// after selecting the financial-year database and returns no accounts when the result is
        /// null or empty.
        /// </summary>
        private string GetItemMasterOptionalFieldName(string fieldName)
        {
            OleDbCommand command = null;
            string itemMasterOptionalFieldName = string.Empty;

            try
            {
                command = CreateCommand(QueryHelperForAccess.GetItemMasterOptionalFieldName(fieldName));

                itemMasterOptionalFieldName = ExecuteScalar<string>(command);
            }
            finally
            {
                DropCommand(command, true);
            }
            return itemMasterOptionalFieldName;
        }

        /// <summary>
        /// Collects the codes of Type 2 rows under groupCode, descending into Type 1 rows, with the
        /// tempAccountCodes field as a shared queue; call it with count 0. Trace: the root's
        /// children [A(2), G1(1), B(2)] fill the list, and the scan from index 0 finds G1 at 1 and
        /// recurses with count 2. G1's children [C(2), G2(1)] are appended, and the scan from 2
        /// finds G2 at 4 and recurses with count 5, appending D(2). The result is A, B, C, D.
        /// </summary>
        private IList<long> GetAllAccountCode(long groupCode, int count)
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> table = null;
            IList<long> accountCode = null;
            try
            {
                command = CreateCommand(QueryHelperForAccess.GetAllMasterCode());
                AddInParameter(command, "@groupCode", OleDbType.Integer, groupCode);
                // Only the top-level call with count 0 starts a fresh list; nested calls append to
                // the same one, so a walk must finish before another top-level call resets it.
                if (count == 0)
                {
                    tempAccountCodes = new List<EDSMasterLite>();
                }

                table = new List<EDSMasterLite>();
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    // Rows go into the shared field list rather than the list created just above,
                    // which lets nested calls see and extend the parent's rows.
                    table = tempAccountCodes;
                    var i = count;
                    while (reader.Read())
                    {
                        var temp = new EDSMasterLite();
                        temp.Code = GetValue<int>(reader, "Code");
                        temp.Type = (byte)GetValue<short>(reader, "Type");
                        table.Add(temp);
                    }

                    // Scans forward from count, the first index not yet examined, and stops at the
                    // first Type 1 row. The recursive call appends that group's children to the
                    // end and continues the scan from the next index, so this call breaks instead
                    // of scanning further.
                    while (i <= (table.Count - 1))
                    {
                        var rows = table[i];
                        if (rows.Type == 1)
                        {
                            i++;
                            tempAccountCodes = table;
                            // The return value is ignored because the nested call has already
                            // appended to the shared list. Each group found adds one level of
                            // recursion, so depth grows with the total number of groups rather
                            // than with tree depth.
                            GetAllAccountCode(rows.Code, i);
                            break;
                        }
                        i++;
                    }
                    // Every call filters the whole shared list, so the top-level result includes
                    // codes found by all nested calls, not only this group's direct children.
                    accountCode = table.Where(t => t.Type == 2).Select(t => t.Code).ToList();
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return accountCode;
        }

        /// <summary>
        /// Same walk as GetAllAccountCode over the tempItemCodes field, descending into Type 5 rows
        /// and returning the codes of Type 6 rows; call it with count 0.
        /// </summary>
        private IList<long> GetAllItemCode(long groupCode, int count)
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> table = null;
            IList<long> itemCode = null;
            try
            {
                command = CreateCommand(QueryHelperForAccess.GetAllMasterCode());
                AddInParameter(command, "@groupCode", OleDbType.Integer, groupCode);
                if (count == 0)
                {
                    tempItemCodes = new List<EDSMasterLite>();
                }

                table = new List<EDSMasterLite>();
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    table = tempItemCodes;
                    var i = count;
                    while (reader.Read())
                    {
                        var temp = new EDSMasterLite();
                        temp.Code = GetValue<int>(reader, "Code");
                        temp.Type = (byte)GetValue<short>(reader, "Type");
                        table.Add(temp);
                    }

                    while (i <= (table.Count - 1))
                    {
                        var rows = table[i];
                        // Type 5 is the row type descended into here, where the account walk uses
                        // Type 1.
                        if (rows.Type == 5)
                        {
                            i++;
                            tempItemCodes = table;
                            GetAllItemCode(rows.Code, i);
                            break;
                        }
                        i++;
                    }
                    itemCode = table.Where(t => t.Type == 6).Select(t => t.Code).ToList();
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return itemCode;
        }

        /// <summary>
        /// Returns the accounts whose latest sale of one of the given items, moved forward by that
        /// item's Cycle value in days, lands on today. It needs the item-master optional field for
        /// "Cycle"; without it, or with no sales or no due accounts, an empty list comes back.
        /// Account details come from ListAccount, keeping only accounts whose Notes is not equal to
        /// string.Empty.
        /// </summary>
        private IList<EDSAccountLite1> ListAccountToRemind(List<long> itemsCode)
        {
            OleDbCommand command = null;
            IList<EDSAccountLite1> accounts = null;
            List<EDSServiceReminderTemp> itemCycle = null;
            List<EDSServiceReminderTemp> itemSale = null;
            List<long> accountCode = null;
            try
            {
                accounts = new List<EDSAccountLite1>();
                accountCode = new List<long>();
                itemCycle = new List<EDSServiceReminderTemp>();
                itemSale = new List<EDSServiceReminderTemp>();


                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The cycle column name is looked up in the financial-year database selected just
                // above and is then handed to the next query builder.
                var cycle = GetItemMasterOptionalFieldName("Cycle");
                if (string.IsNullOrEmpty(cycle)) 
                {
                    return accounts;
                }
                
                // Loads each requested item with its Cycle text; the value stays a string and is
                // parsed per sale below.
                command = CreateCommand(QueryHelperForAccess.GetAllItemWithCycle(cycle, itemsCode));
                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        itemCycle.Add(new EDSServiceReminderTemp()
                        {
                            Name = GetValue<string>(reader, "Name"),
                            ItemCode = GetValue<int>(reader, "ItemCode"),
                            Cycle = GetValue<string>(reader, "Cycle"),

                        });
                    }
                }
                // Loads every sale row of the requested items with its item, account and date; the
                // command field is reused for this second query.
                command = CreateCommand(QueryHelperForAccess.ListItemSale(itemsCode));
                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        itemSale.Add(new EDSServiceReminderTemp()
                        {
                            ItemCode = GetValue<int>(reader, "ItemCode"),
                            AccountCode = GetValue<int>(reader, "AccountCode"),
                            Date = GetValue<DateTime>(reader, "Date"),


                        });

                    }
                }
                // With no sales there is nothing to compare, so the empty list is returned.
                if (itemSale == null || itemCycle == null || itemSale.Count <= 0)
                {
                    return accounts;
                }
                // Today's date with the time part removed, so the comparison below is against
                // midnight.
                var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                foreach (var itemCycle1 in itemCycle)
                {
                    // Sales of the current item are grouped by account and reduced to the latest
                    // date per account, so only the most recent purchase counts. Example: an
                    // account that bought the item on 1 March and 15 March with Cycle "30" is due
                    // only on 14 April.
                    var itemSale1 = itemSale.Where(item => item.ItemCode == itemCycle1.ItemCode).ToList();
                    if (itemSale1 == null) continue;
                    itemSale1 = itemSale1.GroupBy(s => new { s.AccountCode })
                             .Select(g => new EDSServiceReminderTemp { AccountCode = g.Key.AccountCode, Date = g.Max(x => x.Date)   }).ToList();
                    foreach (var itemSale2 in itemSale1)
                    {
                        var date = itemSale2.Date;
                        // A sale triggers a reminder only when its date plus the item's cycle in
                        // days equals today exactly. A day that is skipped is never caught up. The
                        // comparison also holds only when the stored sale date has no time part.
                        // Example: a sale on 1 March with Cycle "30" matches only on 31 March.
                        // An item whose Cycle value is empty or non-numeric produces no reminder.
                        int cycleDays;
                        if (!int.TryParse(itemCycle1.Cycle, out cycleDays)) continue;
                        var net = date.AddDays(cycleDays);
                        if (net == today)
                        {
                            // An account that is due for several items is added once.
                            if (!accountCode.Contains(itemSale2.AccountCode))
                            {
                                accountCode.Add(itemSale2.AccountCode);

                            }

                        }
                    }
                }
                if (accountCode == null || accountCode.Count <= 0)
                {
                    return accounts;
                }
                // The due codes are passed to ListAccount as comma-separated text, for example
                // "101,205".
                accounts = ListAccount(false, string.Join(",", accountCode)).Where(t => t.Notes != string.Empty).ToList();
            }
            finally
            {
                DropCommand(command, true);
            }
            return accounts;
        }

        /// <summary>
        /// Returns true when DataDirectory holds at least one subdirectory matching COMP????*; it
        /// checks only the folder layout and opens no database connection. A missing DataDirectory
        /// makes Directory.GetDirectories throw instead of returning false.
        /// </summary>
        public bool TestDatabaseConnection()
        {
            if (Directory.GetDirectories(DataDirectory, "COMP????*").ToList().Count > 0) return true;
            else return false;
        }

        /// <summary>
        /// Lists the name and code of each material center in the current financial-year database;
        /// an empty table yields an empty list, never null.
        /// </summary>
        public IList<EDSMaterialCenter> ListMaterialCenter()
        {
            IList<EDSMaterialCenter> materialCenters = new List<EDSMaterialCenter>();
            EDSMaterialCenter materialCenter = null;
            OleDbCommand command = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListMaterialCenter());

                using (var reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        materialCenter = new EDSMaterialCenter();
                        materialCenter.Name = GetValue<string>(reader, "Name");
                        materialCenter.Code = GetValue<int>(reader, "Code");
                        materialCenters.Add(materialCenter);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }

            return materialCenters;
        }
        /// <summary>
        /// Marks a master approved by the given user, updates its Help1 record and logs an approved
        /// action in the approval checklist, all in one transaction on the financial-year database.
        /// </summary>
        public void ApproveMaster(EDSApprovalInfo approvalInfo)
        {
            bool strans = false;
            OleDbCommand command = null;
            OleDbTransaction sourceTran = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The transaction begins after the connection string is set, and each command
                // below is created on it so the three statements share it.
                sourceTran = BeginTransaction();

                // Parameters bind by position: authorising user, approval status, master code,
                // master type. The status is sent as a short under a VarChar type.
                command = CreateCommand(QueryHelperForAccess.UpdateApproveMasterIntoMaster1(),sourceTran);
                AddInParameter(command, "@authorisedBy", OleDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@approvalStatus", OleDbType.VarChar, (short)ApprovalCode.Approved);
                AddInParameter(command, "@masterCode",OleDbType.Integer , approvalInfo.Code);
                AddInParameter(command, "@masterType", OleDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelperForAccess.UpdateApproveMasterIntoHelp1(), sourceTran);
                AddInParameter(command, "@status", OleDbType.TinyInt, (byte)ApprovalCode.Pending);
                AddInParameter(command, "@masterCode", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@masterType", OleDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);

                // Adds one checklist row of kind ApprovalCode.Master recording who acted, when,
                // from which device, and the remarks.
                command = CreateCommand(QueryHelperForAccess.InsertApprovalInfoCheckList(), sourceTran);
                AddInParameter(command, "@Type", OleDbType.SmallInt, (short)ApprovalCode.Master);
                AddInParameter(command, "@code", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@action", OleDbType.SmallInt, (short)ApprovalCode.ApprovedAction);
                AddInParameter(command, "@userName", OleDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@actionTime", OleDbType.Date, approvalInfo.ActionTime);
                AddInParameter(command, "@device", OleDbType.VarChar, approvalInfo.Device);
                AddInParameter(command, "@notes", OleDbType.VarChar, approvalInfo.Remarks);
                ExecuteQuery(command);

                // Reached only after all three statements ran without an exception; otherwise
                // strans is still false when EndTransaction runs.
                strans  = true;
            }
            finally
            {
                // Runs on success and failure alike, handing EndTransaction the transaction and
                // whether every statement completed.
                DropCommand(command, false);
                EndTransaction(sourceTran, strans,true);
            }
        }

        /// <summary>
        /// Sets the master's rejection status to 1 and logs a rejected action in the approval
        /// checklist, in one transaction; unlike approval, it does not update the Help1 record.
        /// </summary>
        public  void RejectMaster(EDSApprovalInfo approvalInfo)
        {
            bool strans = false;
            OleDbCommand command = null;
            OleDbTransaction sourceTran = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                sourceTran = BeginTransaction();

                command = CreateCommand(QueryHelperForAccess.UpdateRejectMasterIntoMater1(), sourceTran);
                AddInParameter(command, "@rejectionStatus", OleDbType.VarChar, 1);
                AddInParameter(command, "@masterCode", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@masterType", OleDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);


                command = CreateCommand(QueryHelperForAccess.InsertApprovalInfoCheckList(), sourceTran);
                AddInParameter(command, "@Type", OleDbType.SmallInt, (short)ApprovalCode.Master);
                AddInParameter(command, "@code", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@action", OleDbType.SmallInt, (short)ApprovalCode.RejectedAction);
                AddInParameter(command, "@userName", OleDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@actionTime", OleDbType.Date, approvalInfo.ActionTime);
                AddInParameter(command, "@device", OleDbType.VarChar, approvalInfo.Device);
                AddInParameter(command, "@notes", OleDbType.VarChar, approvalInfo.Remarks);
                ExecuteQuery(command);

                // Set only after both statements succeed, so a failure in either reaches
                // EndTransaction with strans false.
                strans = true;
            }
            finally
            {
                DropCommand(command, false);
                EndTransaction(sourceTran, strans, true);
            }
        }

        /// <summary>
        /// Approves a voucher by setting its approval status in Tran1, running Tran2 updates chosen
        /// by voucher type, and logging an approved action, all in one transaction.
        /// </summary>
        public  void ApproveVoucher(EDSApprovalInfo approvalInfo)
        {
            bool strans = false;
            OleDbCommand command = null;
            OleDbTransaction sourceTran = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                sourceTran = BeginTransaction();

                command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran1(), sourceTran);
                AddInParameter(command, "@approvalStatus", OleDbType.SmallInt, (short)ApprovalCode.Approved);
                AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);

                // Each Tran2 update receives one pair of approved and unapproved record types for
                // this voucher code and type. Types 12 and 13 pass item and tax pairs, and types
                // 2, 3, 5, 9 and 10 pass item, tax and account-transaction pairs, although the
                // listing loads only items and taxes for them. Types 14 to 19 pass the
                // account-transaction pair only, and any other type gets no Tran2 update.
                switch (approvalInfo.Type)
                {
                    case 12:
                    case 13:
                        command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran2(), sourceTran);
                        AddInParameter(command, "@recTypeApproved", OleDbType.TinyInt, (byte)RecordType.INVSaleChallan);
                        AddInParameter(command, "@recTypeUnApproved", OleDbType.TinyInt, (byte)RecordType.INVSaleChallanUnpprovedItem);
                        AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                        AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                        ExecuteQuery(command);
                        command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran2(), sourceTran);
                        AddInParameter(command, "@recTypeApproved", OleDbType.TinyInt, (byte)RecordType.INVSaleChallanTax);
                        AddInParameter(command, "@recTypeUnApproved", OleDbType.TinyInt, (byte)RecordType.INVSaleChallanUnpprovedTax);
                        AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                        AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                        ExecuteQuery(command);
                        break;
                    case 2:
                    case 3:
                    case 5:
                    case 9:
                    case 10:
                        command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran2(), sourceTran);
                        AddInParameter(command, "@recTypeApproved", OleDbType.TinyInt, (byte)RecordType.INVSales);
                        AddInParameter(command, "@recTypeUnApproved", OleDbType.TinyInt, (byte)RecordType.INVSalesUnpprovedItem);
                        AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                        AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                        ExecuteQuery(command);
                        command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran2(), sourceTran);
                        AddInParameter(command, "@recTypeApproved", OleDbType.TinyInt, (byte)RecordType.INVSalesTax);
                        AddInParameter(command, "@recTypeUnApproved", OleDbType.TinyInt, (byte)RecordType.INVSalesUnpprovedTax);
                        AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                        AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                        ExecuteQuery(command);
                        command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran2(), sourceTran);
                        AddInParameter(command, "@recTypeApproved", OleDbType.TinyInt, (byte)RecordType.ACCTransaction);
                        AddInParameter(command, "@recTypeUnApproved", OleDbType.TinyInt, (byte)RecordType.ACCUnapprovedTransaction);
                        AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                        AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                        ExecuteQuery(command);
                        break;

                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        command = CreateCommand(QueryHelperForAccess.UpdateApproveVoucherIntoTran2(), sourceTran);
                        AddInParameter(command, "@recTypeApproved", OleDbType.TinyInt, (byte)RecordType.ACCTransaction);
                        AddInParameter(command, "@recTypeUnApproved", OleDbType.TinyInt, (byte)RecordType.ACCUnapprovedTransaction);
                        AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                        AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                        ExecuteQuery(command);
                        break;
                }

                // The checklist row is of kind ApprovalCode.Transaction, which separates voucher
                // actions from master actions logged with ApprovalCode.Master.
                command = CreateCommand(QueryHelperForAccess.InsertApprovalInfoCheckList(), sourceTran);
                AddInParameter(command, "@type", OleDbType.SmallInt, (short)ApprovalCode.Transaction);
                AddInParameter(command, "@code", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@action", OleDbType.SmallInt, (short)ApprovalCode.ApprovedAction);
                AddInParameter(command, "@userName", OleDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@actionTime", OleDbType.Date, approvalInfo.ActionTime);
                AddInParameter(command, "@device", OleDbType.VarChar, approvalInfo.Device);
                AddInParameter(command, "@notes", OleDbType.VarChar, approvalInfo.Remarks);
                ExecuteQuery(command);

                strans = true;
            }
            finally
            {
                DropCommand(command, false);
                EndTransaction(sourceTran, strans,true);
            }
        }

        /// <summary>
        /// Sets the voucher's rejection status to 1 in Tran1 and logs a rejected action, in one
        /// transaction; no Tran2 update runs, so the voucher's detail rows keep the record types
        /// they had.
        /// </summary>
        public  void RejectVoucher(EDSApprovalInfo approvalInfo)
        {
            bool strans = false;
            OleDbCommand command = null;
            OleDbTransaction sourceTran = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                sourceTran = BeginTransaction();

                command = CreateCommand(QueryHelperForAccess.UpdateRejectVoucherIntoTran1(), sourceTran);
                AddInParameter(command, "@rejectionStatus", OleDbType.TinyInt,1);
                AddInParameter(command, "@voucherCode", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@voucherType", OleDbType.TinyInt, approvalInfo.Type);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelperForAccess.InsertApprovalInfoCheckList(), sourceTran);
                AddInParameter(command, "@type", OleDbType.SmallInt, (byte)ApprovalCode.Transaction);
                AddInParameter(command, "@code", OleDbType.Integer, approvalInfo.Code);
                AddInParameter(command, "@action", OleDbType.SmallInt, (short)ApprovalCode.RejectedAction);
                AddInParameter(command, "@userName", OleDbType.VarChar, approvalInfo.Username);
                AddInParameter(command, "@actionTime", OleDbType.Date, approvalInfo.ActionTime);
                AddInParameter(command, "@device", OleDbType.VarChar, approvalInfo.Device);
                AddInParameter(command, "@notes", OleDbType.VarChar, approvalInfo.Remarks);
                ExecuteQuery(command);

                // Set only after both statements succeed, so a failure in either reaches
                // EndTransaction with strans false.
                strans = true;
            }
            finally
            {
                DropCommand(command, false);
                EndTransaction(sourceTran, strans,true);
            }
        }
    }
}
