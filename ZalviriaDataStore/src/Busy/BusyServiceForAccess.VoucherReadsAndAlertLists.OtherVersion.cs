/*
 * Reads vouchers, master groups and account lists from a financial-year Access database over
 * OleDb, and works out which accounts are due a service reminder. Each public reader first points
 * the connection string at the database for the current financial year, builds its SQL through
 * QueryHelperForAccess, maps rows with GetValue and releases the command in a finally block.
 * Voucher readers load one header row, keep its type and then fill child collections with calls
 * keyed by code and type. ListAccount and ListFilterdAccount expand group codes through
 * GetAllAccountCode and GetAllItemCode. These two walk the group tree recursively and share the
 * tempAccountCodes and tempItemCodes fields between levels. ListFilterdAccount hands the expanded
 * item codes to ListAccountToReminde, which compares each item's last sale to its cycle and
 * returns matching accounts through ListAccount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.IO;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Access;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Loads a debit note by reading the accounting-voucher header, then attaches its
        /// transactions, cost centres and account references. If no header row matches, the
        /// returned instance keeps default values and the child lists are requested with type 0.
        /// </summary>
        public EDSDebitNoteVoucher GetDebitNoteVoucher(long voucherCode)
        {
            OleDbCommand cmd = null;
            EDSDebitNoteVoucher instance = null;
            byte type = 0;

            try
            {
                // The financial-year database must be selected before the command is created,
                // because the command is built against the current connection string.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                instance = new EDSDebitNoteVoucher();
                cmd = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmd, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // Each row overwrites the same instance, so if the query returns several rows
                    // the last one wins.
                    while (reader.Read())
                    {
                        instance.Date = GetValue<DateTime>(reader, "Date");
                        instance.Type = (byte)GetValue<short>(reader, "Type");
                        instance.TypeName = BusyUtility.GetVoucherName(instance.Type, true);
                        instance.PartyCode = GetValue<int>(reader, "PartyCode");
                        instance.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        instance.Number = GetValue<string>(reader, "Number");
                        instance.Amount = GetValue<double>(reader, "Amount");
                        instance.Narration = GetValue<string>(reader, "Narration");

                        // The type is copied out of the loop because the child-list calls run
                        // after the reader is closed, and they need the voucher's stored type
                        // rather than a fixed one.
                        type = instance.Type;
                    }
                }

                instance.DebitNotes = ListTransaction(voucherCode, type);
                instance.CostCentre = ListCostCentres(voucherCode, type);
                instance.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Runs even when a read throws; cmd is still null here if the failure came before
                // CreateCommand.
                DropCommand(cmd, true);
            }

            return instance;
        }

        /// <summary>
        /// Same flow as GetDebitNoteVoucher over the same accounting-voucher query; the only
        /// difference is that the transaction list is stored in CreditNotes.
        /// </summary>
        public EDSCreditNoteVoucher GetCreditNoteVoucher(long voucherCode)
        {
            OleDbCommand cmd = null;
            EDSCreditNoteVoucher instance = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                instance = new EDSCreditNoteVoucher();
                cmd = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmd, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance.Date = GetValue<DateTime>(reader, "Date");
                        instance.Type = (byte)GetValue<short>(reader, "Type");
                        instance.TypeName = BusyUtility.GetVoucherName(instance.Type, true);
                        instance.PartyCode = GetValue<int>(reader, "PartyCode");
                        instance.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        instance.Number = GetValue<string>(reader, "Number");
                        instance.Amount = GetValue<double>(reader, "Amount");
                        instance.Narration = GetValue<string>(reader, "Narration");

                        type = instance.Type;
                    }
                }

                instance.CreditNotes = ListTransaction(voucherCode, type);
                instance.CostCentre = ListCostCentres(voucherCode, type);
                instance.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return instance;
        }

        /// <summary>
        /// Loads a sale from the inventory-voucher query, then attaches items, taxes, account
        /// references and cost centres keyed by the code and the type read from the header.
        /// </summary>
        public EDSSaleVoucher GetSaleVoucher(long voucherCode)
        {
            OleDbCommand cmd = null;
            EDSSaleVoucher instance = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                instance = new EDSSaleVoucher();
                cmd = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                AddInParameter(cmd, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance.Date = GetValue<DateTime>(reader, "Date");
                        instance.Type = (byte)GetValue<short>(reader, "Type");
                        instance.TypeName = BusyUtility.GetVoucherName(instance.Type, true);
                        instance.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        instance.Number = GetValue<string>(reader, "Number");
                        instance.SaleTypeCode = GetValue<int>(reader, "SaleTypeCode");
                        instance.SaleAccountCode = GetValue<int>(reader, "SaleAccountCode");
                        instance.GodownCode = GetValue<int>(reader, "GodownCode");
                        instance.PartyCode = GetValue<int>(reader, "PartyCode");
                        instance.Narration = GetValue<string>(reader, "Narration");
                        // The stored amounts can carry a sign, and Math.Abs drops it, so -1500.0
                        // in the row becomes 1500.0 on the instance.
                        instance.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        instance.SaleAmount = Math.Abs(GetValue<double>(reader, "SaleAmount"));

                        type = instance.Type;
                    }

                }

                instance.Items = ListItems(voucherCode, type);
                instance.VoucherTaxes = ListVoucherTax(voucherCode, type);
                instance.AccountReferences = ListAccountReferences(voucherCode, type);
                instance.CostCentre = ListCostCentres(voucherCode, type);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return instance;
        }

        /// <summary>
        /// Reads a sale return exactly as GetSaleVoucher reads a sale, with the same
        /// inventory-voucher query and child lists.
        /// </summary>
        public EDSSaleReturnVoucher GetSaleReturnVoucher(long voucherCode)
        {
            OleDbCommand cmd = null;
            EDSSaleReturnVoucher instance = null;
            byte type = 0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                instance = new EDSSaleReturnVoucher();
                cmd = CreateCommand(QueryHelperForAccess.GetInventoryVoucher());
                AddInParameter(cmd, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance.Date = GetValue<DateTime>(reader, "Date");
                        instance.Type = (byte)GetValue<short>(reader, "Type");
                        instance.TypeName = BusyUtility.GetVoucherName(instance.Type, true);
                        instance.SeriesCode = GetValue<int>(reader, "VchSeriesCode");
                        instance.Number = GetValue<string>(reader, "Number");
                        instance.SaleTypeCode = GetValue<int>(reader, "SaleTypeCode");
                        instance.SaleAccountCode = GetValue<int>(reader, "SaleAccountCode");
                        instance.GodownCode = GetValue<int>(reader, "GodownCode");
                        instance.PartyCode = GetValue<int>(reader, "PartyCode");
                        instance.Narration = GetValue<string>(reader, "Narration");
                        instance.Amount = Math.Abs(GetValue<double>(reader, "Amount"));
                        instance.SaleAmount = Math.Abs(GetValue<double>(reader, "SaleAmount"));

                        type = instance.Type;
                    }

                }

                instance.Items = ListItems(voucherCode, type);
                instance.VoucherTaxes = ListVoucherTax(voucherCode, type);
                instance.AccountReferences = ListAccountReferences(voucherCode, type);
                instance.CostCentre = ListCostCentres(voucherCode, type);
                // OriginalSale is set to a new, empty detail object; nothing in this method fills
                // it from the database.
                instance.OriginalSale = new EDSOriginalSaleDetail();
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return instance;
        }

        /// <summary>
        /// Turns a user-facing optional-field label of the account master into the column name the
        /// query helper returns, as a single scalar. It does not set the connection string, so the
        /// caller must already have selected the financial-year database, as ListAccount does
        /// before calling it.
        /// </summary>
        private string GetAccountMasterOptionalFieldName(string fieldName)
        {
            var cmd = default(OleDbCommand);
            var response = string.Empty;
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetAccountMasterOptionalFieldName(fieldName));
                response = ExecuteScalar<string>(cmd);

            }
            finally
            {
                DropCommand(cmd, true);
            }

            return response;
        }

        /// <summary>
        /// Item-master counterpart of GetAccountMasterOptionalFieldName; ListAccountToReminde calls
        /// it right after selecting the database.
        /// </summary>
        private string GetItemMasterOptionalFieldName(string fieldName)
        {
            var cmd = default(OleDbCommand);
            var response = string.Empty;
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetItemMasterOptionalFieldName(fieldName));
                response = ExecuteScalar<string>(cmd);

            }
            finally
            {
                DropCommand(cmd, true);
            }

            return response;
        }

        /// <summary>
        /// Collects the codes of every account under groupCode, including accounts in nested
        /// groups, by growing one shared list across recursive calls. count is the index where the
        /// scan for sub-groups resumes: callers pass 0, which starts a fresh list.
        /// </summary>
        private IList<long> GetAllAccountCode(long groupCode, int count)
        {
            var cmd = default(OleDbCommand);
            var includedMastesr = default(IList<EDSMasterLite>);
            var response = default(IList<long>);
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetAllMasterCode());
                AddInParameter(cmd, "@groupCode", OleDbType.Integer, groupCode);

                if (count == 0)
                {
                    // The shared list is reset only on the top-level call; recursive calls pass a
                    // non-zero count and append to the list their caller built.
                    tempAccountCodes = new List<EDSMasterLite>();
                }

                includedMastesr = new List<EDSMasterLite>();
                using (OleDbDataReader reader = base.ExecuteReader(cmd))
                {
                    // The list created just above is replaced by the shared field, so rows from
                    // every recursion level end up in the same list.
                    includedMastesr = tempAccountCodes;
                    int i = count;
                    while (reader.Read())
                    {
                        var temp = new EDSMasterLite();
                        temp.Code = GetValue<Int32>(reader, "Code");
                        temp.Type = (byte)GetValue<Int16>(reader, "Type");
                        includedMastesr.Add(temp);
                    }
                    // Scans from the resume index for the first group entry (type 1), recurses
                    // into it with the index just past it, then stops. The recursive call reads
                    // that group's children and continues the scan itself. Example: group 10
                    // yields [101 (type 2), 20 (type 1)]; at index 1 the scan finds 20 and calls
                    // GetAllAccountCode(20, 2). That call appends 102, scans from index 2 and
                    // finds no group.
                    while (i <= includedMastesr.Count - 1)
                    {
                        var temp = includedMastesr[i];
                        if (temp.Type == 1) // Group
                        {
                            i++;
                            tempAccountCodes = includedMastesr;
                            // The recursive call's return value is discarded; its rows are already
                            // in the shared list, and the filter below reads them from there.
                            GetAllAccountCode(temp.Code, i);
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    // Filtering the whole shared list after the recursion returns keeps only type
                    // 2 entries. For the example above, that returns [101, 102] and leaves out
                    // group 20.
                    response = includedMastesr.Where(t => t.Type == 2).Select(t => t.Code).ToList();
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return response;
        }

        /// <summary>
        /// Item-tree version of GetAllAccountCode with the same shared-list recursion over
        /// tempItemCodes: type 5 entries are treated as groups to descend into, and type 6 codes
        /// are returned.
        /// </summary>
        private IList<long> GetAllItemCode(long groupCode, int count)
        {
            var cmd = default(OleDbCommand);
            var includedMastesr = default(IList<EDSMasterLite>);
            var response = default(IList<long>);
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetAllMasterCode());
                AddInParameter(cmd, "@groupCode", OleDbType.Integer, groupCode);

                if (count == 0)
                {
                    tempItemCodes = new List<EDSMasterLite>();
                }

                includedMastesr = new List<EDSMasterLite>();
                using (OleDbDataReader reader = base.ExecuteReader(cmd))
                {
                    includedMastesr = tempItemCodes;
                    int i = count;
                    while (reader.Read())
                    {
                        var temp = new EDSMasterLite();
                        temp.Code = GetValue<Int32>(reader, "Code");
                        temp.Type = (byte)GetValue<Int16>(reader,"Type");
                        includedMastesr.Add(temp);
                    }
                    while (i <= includedMastesr.Count - 1)
                    {
                        var temp = includedMastesr[i];
                        if (temp.Type == 5) // Group
                        {
                            i++;
                            tempItemCodes = includedMastesr;
                            GetAllItemCode(temp.Code, i);
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    response = includedMastesr.Where(t => t.Type == 6).Select(t => t.Code).ToList();
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return response;
        }

        /// <summary>
        /// Returns the accounts that bought any of the given items and are due again under the
        /// item's cycle. Each item's Cycle optional field holds a number of days. The result comes
        /// from ListAccount and keeps only accounts whose notes are not empty.
        /// </summary>
        private IList<EDSAccountLite1> ListAccountToReminde(List<long> itemsCode)
        {
            OleDbCommand cmd = null;
            IList<EDSAccountLite1> response = default(IList<EDSAccountLite1>);
            List<EDSServiceReminderTemp> items = default(List<EDSServiceReminderTemp>);
            List<EDSServiceReminderTemp> actualData = default(List<EDSServiceReminderTemp>);
            List<EDSServiceReminderTemp> lastServDate = default(List<EDSServiceReminderTemp>);
            List<long> filterdCodes = default(List<long>);
            string cycleField = string.Empty;
            try
            {
                response = new List<EDSAccountLite1>();
                filterdCodes = new List<long>();
                items = new List<EDSServiceReminderTemp>();
                actualData = new List<EDSServiceReminderTemp>();
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cycleField = GetItemMasterOptionalFieldName("Cycle");

                // If the item master has no field mapped to the Cycle label, there is no cycle to
                // compare, so an empty list is returned before any item query runs.
                if (string.IsNullOrEmpty(cycleField))
                {
                    return response;
                }

                cmd = CreateCommand(QueryHelperForAccess.GetAllItemWithCycle(cycleField, itemsCode));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        items.Add(new EDSServiceReminderTemp
                        {
                            Name = GetValue<string>(reader, "Name"),
                            ItemCode = GetValue<int>(reader, "ItemCode"),
                            Cycle = GetValue<string>(reader, "Cycle")
                        });
                    }
                }

                cmd = CreateCommand(QueryHelperForAccess.ListItemSale(itemsCode));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        actualData.Add(new EDSServiceReminderTemp
                        {
                            ItemCode = GetValue<int>(reader, "ItemCode"),
                            AccountCode = GetValue<int>(reader, "AccountCode"),
                            Date = GetValue<DateTime>(reader,"Date")
                        });
                    }
                }

                // Without any sale rows no account can be due, so the empty response is returned.
                if (actualData == null || items == null || actualData.Count <= 0)
                {
                    return response;
                }

                // The comparison date uses the financial-year value, cast to int, as the year,
                // combined with today's month and day.
                int year = (int)GetFinancialYear();
                DateTime currentDate = new DateTime(year,
                    DateTime.Now.Month,
                    DateTime.Now.Day);

                foreach (var itemCycle in items)
                {
                    // Selects the sale rows for this item, across all accounts.
                    lastServDate = actualData
                        .Where(a => itemCycle.ItemCode == a.ItemCode)
                        .ToList();

                    if (lastServDate == null || lastServDate.Count<= 0)
                    {
                        continue;
                    }
                    else
                    {

                        // Reduces the sales to one row per account that holds that account's
                        // latest sale date of this item.
                        lastServDate = lastServDate.GroupBy(s => new { s.AccountCode})
                        .Select(g => new EDSServiceReminderTemp
                        {
                            AccountCode = g.Key.AccountCode,
                            Date = g.Max(x => x.Date)
                        })
                        .ToList();

                        foreach (var item in lastServDate)
                        {
                            var date = item.Date;
                            int cycleDays;
                            // A cycle that is not a whole number of days skips every account for
                            // this item rather than failing the whole call.
                            if (!int.TryParse(itemCycle.Cycle, out cycleDays))
                            {
                                continue;
                            }
                            var tempDate = date.AddDays(cycleDays);
                            // The account is due once the last sale plus the cycle is on or before
                            // the comparison date. Example: a last sale on 2 January with cycle
                            // "30" falls due on 1 February, so a comparison date of 10 February
                            // includes the account.
                            if (tempDate <= currentDate)
                            {
                                // An account due for several items is added once, so the code list
                                // passed to ListAccount has no duplicates.
                                if (!filterdCodes.Contains(item.AccountCode))
                                {
                                    filterdCodes.Add(item.AccountCode);
                                }
                            }
                        }
                    }
                }

                if (filterdCodes == null || filterdCodes.Count <= 0)
                {
                    return response;
                }
                // The due codes are passed as a comma-separated list with byGroup false, so
                // ListAccount uses them as account codes as they are, without group expansion.
                response = this.ListAccount(false, string.Join(",", filterdCodes))
                    .Where(t => t.Notes != string.Empty).ToList();

            }
            finally
            {
                this.DropCommand(cmd, true);
            }

            return response;
        }


        /// <summary>
        /// Reports success when DataDirectory has at least one subdirectory whose name matches the
        /// COMP pattern. No database connection is opened. If DataDirectory does not exist,
        /// Directory.GetDirectories throws instead of returning false.
        /// </summary>
        public bool TestDatabaseConnection()
        {
            List<string> companyDirs = Directory.GetDirectories(DataDirectory, "COMP????*").ToList();
            if (companyDirs.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns one entry per material-centre row, with name and code, from the current
        /// financial-year database.
        /// </summary>
        public IList<EDSMaterialCenter> ListMaterialCenter()
        {
            IList<EDSMaterialCenter> list = new List<EDSMaterialCenter>();

            EDSMaterialCenter instance = null;
            OleDbCommand cmd = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListMaterialCenter());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance = new EDSMaterialCenter();
                        instance.Name = GetValue<string>(reader, "Name");
                        instance.Code = GetValue<int>(reader, "Code");
                        list.Add(instance);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return list;

        }

        /// <summary>
        /// Lists every account group. The Status text comes from the DeactiveMaster flag, and each
        /// entry is stamped with the current company's name.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup()
        {
            IList<EDSAccountGroup> list = new List<EDSAccountGroup>();

            EDSAccountGroup instance = null;
            OleDbCommand cmd = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListAccountGroup());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance = new EDSAccountGroup();
                        instance.CompanyName = Company.Name;
                        instance.Name = GetValue<string>(reader, "Name");
                        instance.Status = (GetValue<bool>(reader, "DeactiveMaster")) ? "Disabled":"Enabled";
                        instance.Code = GetValue<int>(reader, "Code");
                        list.Add(instance);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return list;
        }

        /// <summary>
        /// Same as the parameterless overload but with the query narrowed by code; Status is not
        /// filled here.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup(long code)
        {
            IList<EDSAccountGroup> list = new List<EDSAccountGroup>();

            EDSAccountGroup instance = null;
            OleDbCommand cmd = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = CreateCommand(QueryHelperForAccess.ListAccountGroup(code));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance = new EDSAccountGroup();
                        instance.CompanyName = Company.Name;
                        instance.Name = GetValue<string>(reader, "Name");
                        instance.Code = GetValue<int>(reader, "Code");
                        list.Add(instance);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return list;
        }

        /// <summary>
        /// Lists accounts for a comma-separated code string. When byGroup is true, the codes are
        /// group codes and are first replaced by all account codes beneath them.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(bool byGroup, string codes)
        {
            IList<EDSAccountLite1> list = new List<EDSAccountLite1>();

            EDSAccountLite1 instance = null;
            OleDbCommand cmd = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // The string "0" is passed on to the query unchanged even when byGroup is true, so
                // it is never expanded as a group.
                if (byGroup && codes!="0")
                {
                    var includedGCodes = new List<long>();
                    List<string> groupCodes = codes.Split(',').ToList();

                    foreach (string code in groupCodes)
                    {
                        // Each group is expanded with count 0, which resets the shared list, so
                        // results from one group do not leak into the next. Example: "5,7" becomes
                        // the accounts under 5 followed by those under 7.
                        includedGCodes.AddRange(
                             GetAllAccountCode(Convert.ToInt64(code), 0)
                            );
                    }

                    codes = string.Join(",", includedGCodes);
                }

                cmd = CreateCommand(QueryHelperForAccess.ListAccount(codes));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance = new EDSAccountLite1();
                        instance.Name = GetValue<string>(reader, "Name");
                        instance.Code = GetValue<int>(reader, "Code");
                        instance.Email = GetValue<string>(reader, "Email");
                        instance.Mobile = GetValue<string>(reader, "Mobile");
                        // Notes is taken from the MasterNotes column; ListAccountToReminde relies
                        // on it to drop accounts without notes.
                        instance.Notes = GetValue<string>(reader, "MasterNotes");
                        instance.CompanyName = Company.Name;
                        list.Add(instance);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return list;
        }

        /// <summary>
        /// Builds the list of item codes to check and hands it to ListAccountToReminde. "0" means
        /// all items from ListItem. Otherwise the codes are item-group codes to expand when byGroup
        /// is true, or item codes as given when it is false.
        /// </summary>
        public IList<EDSAccountLite1> ListFilterdAccount(bool byGroup, string codes)
        {
            var safeFilter = new List<long>();
            // The "0" check comes first, so byGroup is ignored when all items are requested.
            if (codes=="0")
            {
                safeFilter = ListItem().Select(t => t.Code).ToList();
            }
            else
            {
                if (byGroup)
                {
                    List<string> groupCodes = codes.Split(',').ToList();

                    foreach (string code in groupCodes)
                    {
                        safeFilter.AddRange(
                        GetAllItemCode(Convert.ToInt64(code), 0)
                        );
                    }
                }
                else
                {
                    // Each comma-separated part is parsed with Convert.ToInt64, so a non-numeric
                    // part throws a FormatException before any reminder query runs.
                    safeFilter = codes.Split(',').ToList().ConvertAll(Convert.ToInt64).ToList();
                }
            }


            var result = ListAccountToReminde(safeFilter);

            return result;
        }

        /// <summary>
        /// Lists every account with its status, parent group and contact details for the current
        /// company.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount()
        {
            IList<EDSAccountLite1> list = new List<EDSAccountLite1>();

            OleDbCommand cmd = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSAccountLite1 instance = null;
                cmd = CreateCommand(QueryHelperForAccess.ListAccount());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance = new EDSAccountLite1();
                        instance.Name = GetValue<string>(reader, "Name");
                        instance.Status = (GetValue<bool>(reader, "DeactiveMaster")) ? "Disabled" : "Enabled";
                        instance.Code = GetValue<int>(reader, "Code");
                        instance.ParentGroup = GetValue<int>(reader, "ParentGrp");
                        instance.Mobile = GetValue<string>(reader, "Mobile");
                        instance.Email = GetValue<string>(reader, "Email");
                        instance.CompanyName = Company.Name;
                        list.Add(instance);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return list;
        }

        /// <summary>
        /// Lists accounts matching the code list and filter text built by QueryHelperForAccess.
        /// Optional-field labels in filterQueryOnOptionalField are first rewritten to their real
        /// column names.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(List<long> codes, string filterQueryOnField,string relationOperator,string filterQueryOnOptionalField)
        {
            IList<EDSAccountLite1> list = new List<EDSAccountLite1>();

            OleDbCommand cmd = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSAccountLite1 instance = null;

                if (!string.IsNullOrWhiteSpace(filterQueryOnOptionalField))
                {
                    // The filter is split on single spaces, and the token just before each LIKE,
                    // matched case-insensitively, is replaced by its mapped column. For example,
                    // "Region LIKE '%North%'" becomes the mapped column name followed by the same
                    // LIKE clause. The filter must not start with LIKE, since the token before it
                    // is read by index.
                    var parts = filterQueryOnOptionalField.Split(new char[] { ' ' }).ToList();

                    for (int i = 0; i < parts.Count; i++)
                    {
                        if ("LIKE".Equals(parts[i], StringComparison.InvariantCultureIgnoreCase))
                        {
                            parts[i - 1] = this.GetAccountMasterOptionalFieldName(parts[i - 1]);
                        }
                    }

                    // Rejoining with single spaces restores the other tokens unchanged, including
                    // empty ones left by repeated spaces.
                    filterQueryOnOptionalField = string.Join(" ", parts);
                }
                cmd = CreateCommand(QueryHelperForAccess.ListAccount(codes, filterQueryOnField,relationOperator,filterQueryOnOptionalField));
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        instance = new EDSAccountLite1();
                        instance.Name = GetValue<string>(reader, "Name");
                        instance.Code = GetValue<int>(reader, "Code");
                        instance.ParentGroup = GetValue<int>(reader, "ParentGrp");
                        instance.Mobile = GetValue<string>(reader, "Mobile");
                        instance.Email = GetValue<string>(reader, "Email");
                        instance.CompanyName = Company.Name;
                        list.Add(instance);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return list;
        }
    }
}
