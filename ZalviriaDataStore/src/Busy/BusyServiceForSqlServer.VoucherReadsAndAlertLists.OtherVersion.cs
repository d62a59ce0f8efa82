using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Builds a debit-note voucher from the accounting-voucher header row, then loads its
        /// transactions, cost centres and account references. If the query returns several rows,
        /// the last row's values win. If it returns none, the voucher keeps its default values and
        /// voucherType stays 0, and that 0 is what the child lists are queried with.
        /// </summary>
        public EDSDebitNoteVoucher GetDebitNoteVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSDebitNoteVoucher voucher = null;
            byte voucherType = 0;
            try
            {
                // The database depends on the financial year, so the connection string has to be
                // set before any command is created, or the query would run against whichever
                // database was selected last.
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSDebitNoteVoucher();

                command = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());
                
                base.AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        voucher.Date = base.GetValue<System.DateTime>(r, "Date");
                        // The Type column is read as a short and narrowed to a byte. Under C#'s
                        // default unchecked conversion, a value above 255 wraps around rather than
                        // throwing.
                        voucher.Type = (byte)base.GetValue<short>(r, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = base.GetValue<int>(r, "PartyCode");
                        voucher.SeriesCode = base.GetValue<int>(r, "VchSeriesCode");
                        voucher.Number = base.GetValue<string>(r, "Number");
                        voucher.Amount = base.GetValue<double>(r, "Amount");
                        voucher.Narration = base.GetValue<string>(r, "Narration");
                        // The type is copied out of the loop so that the child-list calls below,
                        // which run after the reader is closed, use the header's type.
                        voucherType = voucher.Type;
                    }
                }
                // These calls run after the using block has disposed the reader, and each one
                // issues its own command.
                voucher.DebitNotes = this.ListTransaction(voucherCode, voucherType);
                voucher.CostCentre = this.ListCostCentres(voucherCode, voucherType);
                voucher.AccountReferences = this.ListAccountReferences(voucherCode, voucherType);
            }
            finally 
            {
                // This runs even when a read throws. If SetConnectionString or CreateCommand
                // failed, command is still null when it reaches DropCommand.
                base.DropCommand(command,true);
            }
            return voucher;
        }
        /// <summary>
        /// Same flow and query as GetDebitNoteVoucher, except that the transaction list is stored
        /// in CreditNotes.
        /// </summary>
        public EDSCreditNoteVoucher GetCreditNoteVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSCreditNoteVoucher voucher = null;
            byte voucherType = 0;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSCreditNoteVoucher();

                command = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                base.AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        voucher.Date = base.GetValue<System.DateTime>(r, "Date");
                        voucher.Type = (byte)base.GetValue<short>(r, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = base.GetValue<int>(r, "PartyCode");
                        voucher.SeriesCode = base.GetValue<int>(r, "VchSeriesCode");
                        voucher.Number = base.GetValue<string>(r, "Number");
                        voucher.Amount = base.GetValue<double>(r, "Amount");
                        voucher.Narration = base.GetValue<string>(r, "Narration");
                        voucherType = voucher.Type;
                    }
                }
                voucher.CreditNotes = this.ListTransaction(voucherCode, voucherType);
                voucher.CostCentre = this.ListCostCentres(voucherCode, voucherType);
                voucher.AccountReferences = this.ListAccountReferences(voucherCode, voucherType);
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return voucher;
        }
        /// <summary>
        /// Reads a sale voucher through the inventory-voucher query, which adds sale type, sale
        /// account and godown columns. Amount and SaleAmount are stored as absolute values, so a
        /// stored -1500.0 becomes 1500.0 and callers never see the sign.
        /// </summary>
        public EDSSaleVoucher GetSaleVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSSaleVoucher voucher = null;
            byte voucherType = 0;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSSaleVoucher();

                command = base.CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                base.AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        voucher.Date = base.GetValue<System.DateTime>(r, "Date");
                        voucher.Type = (byte)base.GetValue<short>(r, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = base.GetValue<int>(r, "VchSeriesCode");
                        voucher.Number = base.GetValue<string>(r, "Number");
                        voucher.SaleTypeCode = base.GetValue<int>(r, "SaleTypeCode");
                        voucher.SaleAccountCode = base.GetValue<int>(r, "SaleAccountCode");
                        voucher.GodownCode = base.GetValue<int>(r, "GodownCode");
                        voucher.PartyCode = base.GetValue<int>(r, "PartyCode");
                        voucher.Narration = base.GetValue<string>(r, "Narration");
                        voucher.Amount = Math.Abs(base.GetValue<double>(r, "Amount"));
                        voucher.SaleAmount = Math.Abs(base.GetValue<double>(r, "SaleAmount"));
                        voucherType = voucher.Type;
                    }
                }
                // The items, taxes, account references and cost centres are all keyed by the same
                // code and type pair taken from the header.
                voucher.Items = this.ListItems(voucherCode, voucherType);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, voucherType);

                voucher.AccountReferences = this.ListAccountReferences(voucherCode, voucherType);
                voucher.CostCentre = this.ListCostCentres(voucherCode, voucherType);
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return voucher;
        }

        /// <summary>
        /// Uses the same query and field mapping as GetSaleVoucher. OriginalSale is set to a new,
        /// empty EDSOriginalSaleDetail, and this method does not fill it from the database.
        /// </summary>
        public EDSSaleReturnVoucher GetSaleReturnVoucher(long voucherCode)
        {
            SqlCommand command = null;
            EDSSaleReturnVoucher voucher = null;
            byte voucherType = 0;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                voucher = new EDSSaleReturnVoucher();

                command = base.CreateCommand(QueryHelperForSqlServer.GetInventoryVoucher());

                base.AddInParameter(command, "@voucherCode", System.Data.SqlDbType.Int, voucherCode);
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        voucher.Date = base.GetValue<DateTime>(r, "Date");
                        voucher.Type = (byte)base.GetValue<short>(r, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.SeriesCode = base.GetValue<int>(r, "VchSeriesCode");
                        voucher.Number = base.GetValue<string>(r, "Number");
                        voucher.SaleTypeCode = base.GetValue<int>(r, "SaleTypeCode");
                        voucher.SaleAccountCode = base.GetValue<int>(r, "SaleAccountCode");
                        voucher.GodownCode = base.GetValue<int>(r, "GodownCode");
                        voucher.PartyCode = base.GetValue<int>(r, "PartyCode");
                        voucher.Narration = base.GetValue<string>(r, "Narration");
                        voucher.Amount = Math.Abs(base.GetValue<double>(r, "Amount"));
                        voucher.SaleAmount = Math.Abs(base.GetValue<double>(r, "SaleAmount"));
                        voucherType = voucher.Type;
                    }
                }
                voucher.Items = this.ListItems(voucherCode, voucherType);
                voucher.VoucherTaxes = ListVoucherTax(voucherCode, voucherType);

                voucher.AccountReferences = this.ListAccountReferences(voucherCode, voucherType);
                voucher.CostCentre = this.ListCostCentres(voucherCode, voucherType);
                voucher.OriginalSale = new EDSOriginalSaleDetail();
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return voucher;
        }
        /// <summary>
        /// Adds up PendingAmount over every returned row for the account, with the status date set
        /// to the current local time. No rows gives 0. The method does not set the connection
        /// string, so it runs against whatever database the caller last selected.
        /// </summary>
        private double GetTotalPendingAmount(long accountCode)
        {
            SqlCommand command = null;
            double res = 0;
            try
            {
                command = base.CreateCommand(QueryHelperForSqlServer.GetPendingAmount());

                base.AddInParameter(command, "@accountCode", System.Data.SqlDbType.Int, accountCode);
                base.AddInParameter(command, "@statusDate", System.Data.SqlDbType.DateTime, DateTime.Now);
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        res += base.GetValue<double>(r, "PendingAmount");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return res;
        }

        /// <summary>
        /// Returns the single scalar value for the account-master optional field named by
        /// fieldName, with the query text built from that name. Like the item variant below, it
        /// does not select a database itself.
        /// </summary>
        private string GetAccountMasterOptionalFieldName(string fieldName)
        {
            SqlCommand command = null;
            string response = string.Empty;
            try
            {
                command = base.CreateCommand(QueryHelperForSqlServer.GetAccountMasterOptionalField(fieldName));

                response = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return response;
        }

        /// <summary>
        /// Item-master counterpart of the method above. ListAccountToReminde uses it to find the
        /// column that holds "Cycle".
        /// </summary>
        private string GetItemMasterOptionalFieldName(string fieldName)
        {
            SqlCommand command = null;
            string response = string.Empty;
            try
            {
                command = base.CreateCommand(QueryHelperForSqlServer.GetItemMasterOptionalField(fieldName));

                response = base.ExecuteScalar<string>(command);
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return response;
        }

        /// <summary>
        /// Returns the codes of type-2 entries under a group and descends into each type-1 entry as
        /// a sub-group. Every level appends its rows to the shared field tempAccountCodes, and
        /// count 0 resets that field, so outside callers must pass 0. Example: group G returns
        /// [A(type 1), X(type 2)]. The scan finds A at index 0 and recurses with count 1, and A's
        /// rows [Y(type 2)] are appended, giving [A, X, Y]. The inner scan starts at index 1, finds
        /// no type 1 and returns. G then yields [X, Y].
        /// </summary>
        private IList<long> GetAllAccountCode(long groupCode, int count)
        {
            SqlCommand command = null;
            IList<EDSMasterLite> templateMasterLites = null;
            IList<long> response = null;
            try
            {
                command = base.CreateCommand(QueryHelperForSqlServer.GetAllAccountCode());

                base.AddInParameter(command, "@groupCode", System.Data.SqlDbType.Int, groupCode);
                if (count == 0)
                {
                    tempAccountCodes = new List<EDSMasterLite>();
                }
                templateMasterLites = new List<EDSMasterLite>();
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    // This points at the shared field rather than a private list, so rows added at
                    // any depth are visible to the calls further up.
                    templateMasterLites = tempAccountCodes;
                    int i = count;
                    while (r.Read())
                    {
                        EDSMasterLite masterLite = new EDSMasterLite();
                        masterLite.Code = base.GetValue<int>(r, "Code");
                        masterLite.Type = (byte)base.GetValue<short>(r, "Type");
                        templateMasterLites.Add(masterLite);
                    }
                    // The scan starts at count, the index just past the group that caused this
                    // call, so entries already scanned by outer levels are not scanned again.
                    while (i <= templateMasterLites.Count - 1)
                    {
                        EDSMasterLite masterLite = templateMasterLites[i];
                        if (masterLite.Type == 1)
                        {
                            // The recursive call's return value is ignored. Its rows reach this
                            // level only through the shared list, and the break leaves any
                            // remaining sub-groups for the inner call's scan.
                            i++;
                            tempAccountCodes = templateMasterLites;
                            GetAllAccountCode(masterLite.Code, i);
                            break;
                        }
                        i++;
                    }
                    // Only type-2 entries are returned. Group entries (type 1) serve only to drive
                    // the recursion.
                    response = templateMasterLites.Where(t => t.Type == 2).Select(t => t.Code).ToList();
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return response;
        }
        /// <summary>
        /// Same walk as GetAllAccountCode, but it descends into type-5 entries, returns type-6
        /// codes and shares tempItemCodes. It issues the same GetAllAccountCode query text.
        /// </summary>
        private IList<long> GetAllItemCode(long groupCode, int count)
        {
            SqlCommand command = null;
            IList<EDSMasterLite> templateMasterLites = null;
            IList<long> response = null;
            try
            {
                command = base.CreateCommand(QueryHelperForSqlServer.GetAllAccountCode());

                base.AddInParameter(command, "@groupCode", System.Data.SqlDbType.Int, groupCode);
                if (count == 0)
                {
                    tempItemCodes = new List<EDSMasterLite>();
                }
                templateMasterLites = new List<EDSMasterLite>();
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    templateMasterLites = tempItemCodes;
                    int i = count;
                    while (r.Read())
                    {
                        EDSMasterLite masterLite = new EDSMasterLite();
                        masterLite.Code = base.GetValue<int>(r, "Code");
                        masterLite.Type = (byte)base.GetValue<short>(r, "Type");
                        templateMasterLites.Add(masterLite);
                    }
                    while (i <= templateMasterLites.Count - 1)
                    {
                        EDSMasterLite masterLite = templateMasterLites[i];
                        if (masterLite.Type == 5)
                        {
                            i++;
                            tempItemCodes = templateMasterLites;
                            GetAllItemCode(masterLite.Code, i);
                            break;
                        }
                        i++;
                    }
                    response = templateMasterLites.Where(t => t.Type == 6).Select(t => t.Code).ToList();
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return response;
        }

        /// <summary>
        /// Returns the accounts due a service reminder for the given items. For each item that has
        /// a Cycle value, it takes each account's latest sale date of that item. An account is due
        /// when that date plus Cycle days falls on or before today within the financial year.
        /// Example: a latest sale on some date with Cycle "30" becomes due 30 days later. If the
        /// item master has no Cycle optional field, an empty list comes back at once.
        /// </summary>
        private IList<EDSAccountLite1> ListAccountToReminde(List<long> itemsCode)
        {
            SqlCommand command = null;
            IList<EDSAccountLite1> accountList = new List<EDSAccountLite1>();
            try
            {
                List<EDSServiceReminderTemp> itemTempList = new List<EDSServiceReminderTemp>();
                List<EDSServiceReminderTemp> itemSalesTempList = new List<EDSServiceReminderTemp>();
                List<long> accountCodes = new List<long>();

                this.SetConnectionString(GetDatabase(GetFinancialYear()));


                //Get All Items Cycle
                string itemCycle = GetItemMasterOptionalFieldName("Cycle");
                // An empty or null field name means no cycle column could be resolved, so there is
                // nothing to compare against.
                if (string.IsNullOrEmpty(itemCycle))
                {
                    return accountList;
                }

                // The resolved column name and the item codes both go into the query text built by
                // QueryHelperForSqlServer.
                command = base.CreateCommand(QueryHelperForSqlServer.GetAllItemWithCycle(itemCycle, itemsCode));
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        var temp = new EDSServiceReminderTemp
                        {
                            Name = base.GetValue<string>(r, "Name"),
                            ItemCode = base.GetValue<int>(r, "ItemCode"),
                            Cycle = base.GetValue<string>(r, "Cycle")
                        };
                        itemTempList.Add(temp);
                    }
                }
                //Get All Item Account Sales Info
                command = base.CreateCommand(QueryHelperForSqlServer.ListItemSale(itemsCode));
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        var temp = new EDSServiceReminderTemp
                        {
                            ItemCode = base.GetValue<int>(r, "ItemCode"),
                            AccountCode = base.GetValue<int>(r, "AccountCode"),
                            Date = base.GetValue<DateTime>(r, "Date")
                        };
                        itemSalesTempList.Add(temp);
                    }
                }

                if (itemSalesTempList !=null && itemTempList != null)
                {
                    if (itemSalesTempList.Count > 0)
                    {
                        // Today's date is built with the financial year as its year and the
                        // current month and day, so sale dates are compared within the selected
                        // year.
                        DateTime todaysDate = new DateTime(GetFinancialYear(), DateTime.Now.Month, DateTime.Now.Day);

                        //Filter Accounts
                        foreach (var temItemCycle in itemTempList)
                        {
                            // Where followed by ToList never yields null. An item with no sales
                            // gives an empty list, which produces no groups below.
                            var saleItemWithCycle = itemSalesTempList.Where(all => all.ItemCode == temItemCycle.ItemCode).ToList();
                            if (saleItemWithCycle != null)
                            {
                                // Grouping by account and taking the maximum date means only each
                                // account's most recent sale of this item counts.
                                var filteredAccountCodes = saleItemWithCycle.GroupBy(g => new { g.AccountCode }).Select(s => new EDSServiceReminderTemp { AccountCode = s.Key.AccountCode, Date = s.Max(x => x.Date) }).ToList();
                                foreach (var fil in filteredAccountCodes)
                                {
                                    DateTime saleDate = fil.Date;
                                    // int.Parse throws FormatException when Cycle is not an
                                    // integer string. That exception leaves the method after the
                                    // finally block runs.
                                    DateTime saleDateWithCycle = saleDate.AddDays(int.Parse(temItemCycle.Cycle));
                                    if (saleDateWithCycle<= todaysDate)
                                    {
                                        // An account that is due for several items is added only
                                        // once.
                                        if (!accountCodes.Contains(fil.AccountCode))
                                        {
                                            accountCodes.Add(fil.AccountCode);
                                        }
                                    }
                                }
                            }
                        }

                        if (accountCodes != null && accountCodes.Count > 0)
                        {
                            // byGroup is false, so the joined codes are used as account codes
                            // without group expansion. Accounts whose Notes equals string.Empty
                            // are dropped, while null Notes pass the filter.
                            accountList =ListAccount(false, string.Join(",", accountCodes)).Where(t => t.Notes != string.Empty).ToList();
                        }
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return accountList;
        }

        /// <summary>
        /// Points the connection at msdb and runs a test query, returning true once a reader opens.
        /// A connection or query failure propagates as an exception instead of returning false. The
        /// connection string is left on msdb, and the year-based methods reset it on entry.
        /// </summary>
        public bool TestDatabaseConnection()
        {
            SqlCommand command = null;
            bool response = false;
            try
            {
                this.SetConnectionString("msdb");

                command = base.CreateCommand(QueryHelperForSqlServer.TestConnection());
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    response = true;
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return response;
        }
        /// <summary>
        /// Returns one entry per material-center row, or an empty list when there are none.
        /// </summary>
        public IList<EDSMaterialCenter> ListMaterialCenter()
        {
            IList<EDSMaterialCenter> materialCenters = new List<EDSMaterialCenter>();
            EDSMaterialCenter materialCenter = null;
            SqlCommand command = null;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForSqlServer.ListMaterialCenter());
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        materialCenter = new EDSMaterialCenter();
                        materialCenter.Name = base.GetValue<string>(r, "Name");
                        materialCenter.Code = base.GetValue<int>(r, "Code");
                        materialCenters.Add(materialCenter);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return materialCenters;
        }
        /// <summary>
        /// Returns every account group. DeactiveMaster true maps to "Disabled" and false to
        /// "Enabled", and CompanyName comes from this.Company.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup()
        {
            IList<EDSAccountGroup> accountGroups = new List<EDSAccountGroup>();
            EDSAccountGroup accountGroup = null;
            SqlCommand command = null;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForSqlServer.ListAccountGroup());
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        accountGroup = new EDSAccountGroup();
                        accountGroup.CompanyName = this.Company.Name;
                        accountGroup.Name = base.GetValue<string>(r, "Name");
                        accountGroup.Status = base.GetValue<bool>(r, "DeactiveMaster") ? "Disabled" : "Enabled";
                        accountGroup.Code = base.GetValue<int>(r, "Code");
                        accountGroups.Add(accountGroup);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return accountGroups;
        }
        /// <summary>
        /// Overload that filters the query by the given code. Unlike the parameterless version, it
        /// leaves Status unset.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup(long code)
        {
            IList<EDSAccountGroup> accountGroups = new List<EDSAccountGroup>();
            EDSAccountGroup accountGroup = null;
            SqlCommand command = null;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForSqlServer.ListAccountGroup(code));
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        accountGroup = new EDSAccountGroup();
                        accountGroup.CompanyName = this.Company.Name;
                        accountGroup.Name = base.GetValue<string>(r, "Name");
                        accountGroup.Code = base.GetValue<int>(r, "Code");
                        accountGroups.Add(accountGroup);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return accountGroups;
        }

        /// <summary>
        /// When byGroup is true and codes is not "0", each comma-separated group code is expanded
        /// to its account codes, with a fresh count of 0 per group. The joined result then replaces
        /// codes. Example: "10,20" becomes the account codes under group 10 followed by those under
        /// group 20, so overlapping groups can repeat a code. Convert.ToInt64 throws on a piece
        /// that is not a number. If the groups contain no accounts, codes becomes an empty string.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(bool byGroup, string codes)
        {
            IList<EDSAccountLite1> accountList = new List<EDSAccountLite1>();
            EDSAccountLite1 accountLite = null;
            SqlCommand command = null;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                if (byGroup && codes != "0")
                {
                    List<long> values = new List<long>();
                    List<string> splitIds = codes.Split(',').ToList();
                    foreach (string k in splitIds)
                    {
                        values.AddRange(this.GetAllAccountCode(Convert.ToInt64(k),0));
                    }
                    codes = string.Join(",", values);
                }
                command = base.CreateCommand(QueryHelperForSqlServer.ListAccount(codes));
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        accountLite = new EDSAccountLite1();
                        accountLite.Name = base.GetValue<string>(r, "Name");
                        accountLite.Code = base.GetValue<int>(r, "Code");
                        accountLite.Email = base.GetValue<string>(r, "Email");
                        accountLite.Mobile = base.GetValue<string>(r, "Mobile");
                        // MasterNotes becomes Notes, which ListAccountToReminde filters on.
                        accountLite.Notes = base.GetValue<string>(r, "MasterNotes");
                        accountLite.CompanyName = this.Company.Name;
                        accountList.Add(accountLite);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return accountList;
        }

        /// <summary>
        /// Here codes holds item or item-group codes, not account codes. "0" selects every item
        /// from ListItem. With byGroup, each group is expanded through GetAllItemCode. Otherwise
        /// the codes are parsed directly, so "5,7" becomes [5, 7]. The resulting item codes go to
        /// ListAccountToReminde.
        /// </summary>
        public IList<EDSAccountLite1> ListFilterdAccount(bool byGroup, string codes)
        {
            List<long> values = new List<long>();
            //Filter Ids
            if(codes == "0")
            {
                values = this.ListItem().Select(t => t.Code).ToList();
            }
            else
            {
                if (byGroup)
                {
                    List<string> splitIds = codes.Split(',').ToList();
                    foreach (string k in splitIds)
                    {
                        values.AddRange(this.GetAllItemCode(Convert.ToInt64(k), 0));
                    } 
                }
                else
                {
                    values = codes.Split(',').ToList().ConvertAll<long>(Convert.ToInt64);
                }
            }
            IList<EDSAccountLite1> accountList = this.ListAccountToReminde(values);
            return accountList;
        }
        /// <summary>
        /// Lists every account with its status, parent group, contact fields and notes, and stamps
        /// each one with the current company name.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount()
        {
            IList<EDSAccountLite1> accountList = new List<EDSAccountLite1>();

            SqlCommand command = null;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                EDSAccountLite1 accountLite = null;
                command = base.CreateCommand(QueryHelperForSqlServer.ListAccount());
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        accountLite = new EDSAccountLite1();
                        accountLite.Name = base.GetValue<string>(r, "Name");
                        accountLite.Status = base.GetValue<bool>(r, "DeactiveMaster") ? "Disabled" : "Enabled";
                        accountLite.Code = base.GetValue<int>(r, "Code");
                        accountLite.ParentGroup = base.GetValue<int>(r, "ParentGrp");
                        accountLite.Mobile = base.GetValue<string>(r, "Mobile");
                        accountLite.Email = base.GetValue<string>(r, "Email");
                        accountLite.Notes = base.GetValue<string>(r, "MasterNotes");
                        accountLite.CompanyName = this.Company.Name;
                        accountList.Add(accountLite);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return accountList;
        }
        /// <summary>
        /// Before the query is built, each token that directly precedes a LIKE token (matched
        /// case-insensitively) in filterQueryOnOptionalField is replaced by the account-master
        /// optional field name looked up for it. Example: "Region LIKE '%N%'" has Region replaced
        /// by the looked-up name. The split is on single spaces, and Join restores the same
        /// spacing.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(List<long> codes, string filterQueryOnField, string relationOperator, string filterQueryOnOptionalField)
        {
            IList<EDSAccountLite1> accountList = new List<EDSAccountLite1>();

            SqlCommand command = null;
            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                if (!string.IsNullOrWhiteSpace(filterQueryOnOptionalField))
                {
                    var splitQuery = filterQueryOnOptionalField.Split(' ').ToList();
                    for(int i=0;i < splitQuery.Count; i++)
                    {
                        if(string.Equals("LIKE",splitQuery[i],StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The lookup runs after SetConnectionString, so it queries the
                            // financial-year database.
                            splitQuery[i - 1] = this.GetAccountMasterOptionalFieldName(splitQuery[i - 1]);
                        }
                    }
                    filterQueryOnOptionalField = string.Join(" ",splitQuery);
                }
                EDSAccountLite1 accountLite = null;
                // The code list, field filter, relation operator and rewritten optional-field
                // filter are all passed to the query builder. Status and Notes are not read in
                // this overload.
                command = base.CreateCommand(QueryHelperForSqlServer.ListAccount(codes, filterQueryOnField, relationOperator, filterQueryOnOptionalField));
                using (SqlDataReader r = base.ExecuteReader(command))
                {
                    while (r.Read())
                    {
                        accountLite = new EDSAccountLite1();
                        accountLite.Name = base.GetValue<string>(r, "Name");
                        accountLite.Code = base.GetValue<int>(r, "Code");
                        accountLite.ParentGroup = base.GetValue<int>(r, "ParentGrp");
                        accountLite.Mobile = base.GetValue<string>(r, "Mobile");
                        accountLite.Email = base.GetValue<string>(r, "Email");
                        accountLite.CompanyName = this.Company.Name;
                        accountList.Add(accountLite);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return accountList;
        }
    }
}
