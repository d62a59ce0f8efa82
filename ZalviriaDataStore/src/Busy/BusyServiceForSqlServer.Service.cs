/*
 * Reads dashboard figures, notification formats, messaging settings, the company list, company
 * configuration, users and master lists from SQL Server. Every query method follows the same
 * sequence. It points the shared connection string at a database, builds a command from the
 * matching QueryHelperForSqlServer text, and adds any parameters. It then maps each reader row
 * through GetValue and releases the command in a finally block. The database is the financial-year
 * database from GetDatabase with GetFinancialYear, the one from parameterless GetDatabase, or
 * "Master". Each call sets the connection string itself before its queries, so calls can run in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        private double GetCashAccountAmount()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                // Selects the database for the current financial year. The same call opens most
                // figure and master methods here, so each method works against the year that
                // GetFinancialYear reports at the moment of the call.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                // The list of account codes shapes the SQL text produced by CashAccountAmount, so
                // the query can change with the group's contents.
                var accountGroupList = this.GetAllAccountCode(BusyDefaultMasterAccountGroup.BalanceSheet_CashInHand_111);
                command = this.CreateCommand(QueryHelperForSqlServer.CashAccountAmount(accountGroupList));
                var date = this.GetDatePart(DateTime.Now);
                // Unlike the bank, receivable and payable queries, this one passes the GetDatePart
                // result typed as DateTime rather than Date.
                this.AddInParameter(command, "@date", System.Data.SqlDbType.DateTime, date);
                using (var reader = this.ExecuteReader(command))
                {
                    // Each row overwrites value, so if the query yields several rows the last
                    // row's ClosingBalance is returned.
                    while (reader.Read())
                    {
                        value = this.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                // Runs whether or not an earlier step threw. If SetConnectionString,
                // GetAllAccountCode or CreateCommand failed, command is still null when passed
                // here.
                this.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// Works like the cash figure, but uses the BalanceSheet_BankAccounts_112 group and the
        /// BankAccountAmount query. It returns the last row's ClosingBalance, or 0.0 when no row
        /// comes back.
        /// </summary>
        private double GetBankAccountAmount()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                var accountGroupList = this.GetAllAccountCode(BusyDefaultMasterAccountGroup.BalanceSheet_BankAccounts_112);
                command = this.CreateCommand(QueryHelperForSqlServer.BankAccountAmount(accountGroupList));

                // Passes DateTime.Now as it is, without GetDatePart, with the parameter typed
                // Date.
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, DateTime.Now);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        value = this.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return value;
        }

        private double GetAmountReceivable()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.AmountReceivable());
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, DateTime.Now);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Last row wins; 0.0 when the reader is empty.
                        value = this.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// Mirrors the receivable figure using the AmountPayable query, returning the last row's
        /// ClosingBalance or 0.0.
        /// </summary>
        private double GetAmountPayable()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.AmountPayable());
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, DateTime.Now);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        value = this.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return value;
        }

        /// <summary>
        /// Totals expenses across two account groups, direct and indirect. Both code lists go into
        /// the Expense query text. Unlike the balance methods, rows are summed rather than
        /// overwritten.
        /// </summary>
        private double GetExpense()
        {
            SqlCommand command = null;
            var value = 0.0;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));

                // Both lists are fetched before the command is created, so a failure in either
                // lookup leaves command null for the finally block.
                var directExpenseAccountGroupList = this.GetAllAccountCode(BusyDefaultMasterAccountGroup.ProfitAndLoss_DirectExpenses_124);
                var indirectExpenseAccountGroupList = this.GetAllAccountCode(BusyDefaultMasterAccountGroup.ProfitAndLoss_IndirectExpenses_125);
                command = this.CreateCommand(QueryHelperForSqlServer.Expense(directExpenseAccountGroupList, indirectExpenseAccountGroupList));
                var date = this.GetDatePart(DateTime.Now);
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, date);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Adds every row's expense column. For example, rows of 1500.0 and 250.5
                        // give 1750.5, and no rows give 0.0.
                        value += this.GetValue<double>(reader, "expense");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }
            return value;
        }

        /// <summary>
        /// Totals income from the direct and indirect income groups using the same summing pattern
        /// as the expense figure, reading the Income column of each row.
        /// </summary>
        private double GetIncome()
        {
            SqlCommand command = null;
            var value = 0.0;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                var directIncomeAccountGroupList = this.GetAllAccountCode(BusyDefaultMasterAccountGroup.ProfitAndLoss_DirectIncome_126);
                var indirectIncomeAccountGroupList = this.GetAllAccountCode(BusyDefaultMasterAccountGroup.ProfitAndLoss_IndirectIncome_127);

                command = this.CreateCommand(QueryHelperForSqlServer.Income(directIncomeAccountGroupList, indirectIncomeAccountGroupList));
                var date = this.GetDatePart(DateTime.Now);
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, date);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Summed across rows. Two rows of 800.0 and 200.0 return 1000.0.
                        value += this.GetValue<double>(reader, "Income");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }
            return value;
        }

        /// <summary>
        /// Returns the TotalStock value for today's date from the financial-year database. The last
        /// row read wins, and the result is 0.0 if there are none.
        /// </summary>
        private double GetTotalStock()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.TotalStock());
                var date = this.GetDatePart(DateTime.Now);
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, date);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        value = this.GetValue<double>(reader, "TotalStock");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return value;
        }

        private double GetPurchaseOrders()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.PurchaseOrders());
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, DateTime.Now);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Overwritten per row, so only the final row's pending amount survives.
                        value = this.GetValue<double>(reader, "TotalPendingAmount");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }
            return value;
        }

        /// <summary>
        /// Same shape as the purchase order figure but runs the SaleOrders query. It returns the
        /// last row's TotalPendingAmount or 0.0.
        /// </summary>
        private double GetSaleOrders()
        {
            SqlCommand command = null;
            var value = 0.0d;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.SaleOrders());
                this.AddInParameter(command, "@date", System.Data.SqlDbType.Date, DateTime.Now);
                using (var reader = this.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        value = this.GetValue<double>(reader, "TotalPendingAmount");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }
            return value;
        }

        /// <summary>
        /// Lists email notification formats from the database chosen by parameterless GetDatabase
        /// rather than a financial-year one. The list is created once the reader opens, so a normal
        /// return gives a list, empty when there are no rows.
        /// </summary>
        public IList<EDSNotificationFormat> ListEmailFormat()
        {
            SqlCommand command = null;
            IList<EDSNotificationFormat> list = null;
            try
            {
                this.SetConnectionString(this.GetDatabase());

                command = this.CreateCommand(QueryHelperForSqlServer.ListEmailFormat());

                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSNotificationFormat>();
                    while (reader.Read())
                    {
                        var item = new EDSNotificationFormat();
                        // Each row yields one format carrying Name, RepID and I12. No filtering or
                        // de-duplication is applied, so duplicate rows give duplicate entries.
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.RepID = this.GetValue<short>(reader, "RepID");
                        item.I12 = this.GetValue<short>(reader, "I12");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Identical mapping to the email format list but driven by the ListSmsFormat query.
        /// Callers get Name, RepID and I12 for each row in reader order.
        /// </summary>
        public IList<EDSNotificationFormat> ListSmsFormat()
        {
            SqlCommand command = null;
            IList<EDSNotificationFormat> list = null;
            try
            {
                this.SetConnectionString(this.GetDatabase());

                command = this.CreateCommand(QueryHelperForSqlServer.ListSmsFormat());

                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSNotificationFormat>();
                    while (reader.Read())
                    {
                        var item = new EDSNotificationFormat();
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.RepID = this.GetValue<short>(reader, "RepID");
                        item.I12 = this.GetValue<short>(reader, "I12");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Loads the SMS gateway settings for a named format from the financial-year database. An
        /// object is always returned on normal completion. If no row matches, every property keeps
        /// its default; if several match, the last row's values stand.
        /// </summary>
        public EDSSMSConfiguration GetSmsConfiguration(string formatName)
        {
            SqlCommand command = null;
            EDSSMSConfiguration item = null;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));

                command = this.CreateCommand(QueryHelperForSqlServer.GetSmsConfiguration());
                // The format name is bound as a VarChar parameter, not concatenated into the SQL
                // text.
                this.AddInParameter(command, "@Formatname", System.Data.SqlDbType.VarChar, formatName);
                using (var reader = this.ExecuteReader(command))
                {
                    // Created before reading so that an empty result still yields an object rather
                    // than null.
                    item = new EDSSMSConfiguration();
                    while (reader.Read())
                    {
                        item.ParameterUsername = this.GetValue<string>(reader, "ParameterUsername");
                        item.ParameterPassword = this.GetValue<string>(reader, "ParameterPassword");
                        item.ParameterReceipient = this.GetValue<string>(reader, "ParameterReceipient");
                        item.ParameterMessage = this.GetValue<string>(reader, "ParameterMessage");
                        item.ParameterSID = this.GetValue<string>(reader, "ParameterSID");
                        item.API = this.GetValue<string>(reader, "API");
                        item.UserName = this.GetValue<string>(reader, "UserName");
                        item.Password = this.GetValue<string>(reader, "Password");
                        item.SID = this.GetValue<string>(reader, "SID");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return item;
        }

        /// <summary>
        /// Reads SMTP settings for the user name returned by GetSuperUser, from the database chosen
        /// by parameterless GetDatabase. As with the SMS settings, a no-row result returns an
        /// object with default properties, and multiple rows leave the last one's values.
        /// </summary>
        public EDSEmailConfiguration GetEmailConfigurationForUser()
        {
            SqlCommand command = null;
            EDSEmailConfiguration item = null;
            try
            {
                this.SetConnectionString(this.GetDatabase());

                command = this.CreateCommand(QueryHelperForSqlServer.GetEmailConfigurationForUser());
                this.AddInParameter(command, "@userName", System.Data.SqlDbType.VarChar, GetSuperUser());
                using (var reader = this.ExecuteReader(command))
                {
                    item = new EDSEmailConfiguration();
                    while (reader.Read())
                    {
                        item.SmtpServer = this.GetValue<string>(reader, "SmtpServer");
                        item.UserName = this.GetValue<string>(reader, "UserName");
                        item.Password = this.GetValue<string>(reader, "Password");
                        item.From = this.GetValue<string>(reader, "From");
                        item.ReplyTo = this.GetValue<string>(reader, "ReplyTo");
                        item.EmailHeader = this.GetValue<string>(reader, "EmailHeader");
                        item.EmailFooter = this.GetValue<string>(reader, "EmailFooter");
                        // PortNo is read as a short, so the column must map to that type for
                        // GetValue.
                        item.PortNo = this.GetValue<short>(reader, "PortNo");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return item;
        }

        /// <summary>
        /// Reads a voucher series row by code and derives two flags, IsSendSms and IsSendEmail.
        /// Each flag comes from the first character of the string columns C27 and C28. With no
        /// matching row, the returned object keeps SeriesCode 0 and both flags false.
        /// </summary>
        public EDSVoucherConfiguation GetVoucherConfiguration(long voucherSeriesCode)
        {
            SqlCommand command = null;
            EDSVoucherConfiguation item = null;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.GetVoucherConfiguration());
                this.AddInParameter(command, "@code", System.Data.SqlDbType.Int, voucherSeriesCode);
                using (var reader = this.ExecuteReader(command))
                {
                    item = new EDSVoucherConfiguation();
                    while (reader.Read())
                    {
                        item.SeriesCode = this.GetValue<int>(reader, "L1");
                        var sbValues = this.GetValue<string>(reader, "C27");
                        // Only the first character counts. For example, C27 of "1..." makes
                        // IsSendSms true and "0..." makes it false; any other first character also
                        // gives false.
                        var sendSms = sbValues.Substring(0, 1) == "1" ? 1 : 0;
                        item.IsSendSms = sendSms == 1;
                        var sbValue = this.GetValue<string>(reader, "C28");
                        // The same first-character rule for C28 drives IsSendEmail independently
                        // of the SMS flag.
                        var sendEmail = sbValue.Substring(0, 1) == "1" ? 1 : 0;
                        item.IsSendEmail = sendEmail == 1;
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return item;
        }

        /// <summary>
        /// Fetches a party's code, mobile and email by party code from the financial-year database.
        /// It returns an object with default values when no row matches.
        /// </summary>
        public EDSMasterLite GetPartyConfiguration(long partyCode)
        {
            SqlCommand command = null;
            EDSMasterLite item = null;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.GetPartyConfiguration());
                this.AddInParameter(command, "@code", System.Data.SqlDbType.Int, partyCode);
                using (var reader = this.ExecuteReader(command))
                {
                    item = new EDSMasterLite();
                    while (reader.Read())
                    {
                        item.Code = this.GetValue<int>(reader, "MasterCode");
                        item.Mobile = this.GetValue<string>(reader, "Mobile");
                        item.Email = this.GetValue<string>(reader, "Email");
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return item;
        }

        /// <summary>
        /// Builds the company list by reading database names from the "Master" connection. An
        /// eight-character company code is cut from each name and its details are looked up with
        /// GetCompanyInfo. A company whose lookup throws is still listed, marked invalid with the
        /// exception message.
        /// </summary>
        public IList<EDSCompanyLite> ListCompanies()
        {
            SqlCommand command = null;
            IList<EDSCompanyLite> list = null;
            try
            {
                // Unlike the other methods, this connects by the literal name "Master" instead of
                // going through GetDatabase.
                this.SetConnectionString("Master");
                command = this.CreateCommand(QueryHelperForSqlServer.GetCompanies());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSCompanyLite>();
                    while (reader.Read())
                    {
                        var dbName = this.GetValue<string>(reader, "Name");

                        // Takes the eight characters starting at index 4. For a twelve-character
                        // name, the code is its last eight characters.
                        var companyCode = dbName.Substring(4, 8);
                        // The substring always has eight characters, so this only skips codes made
                        // entirely of whitespace.
                        if (String.IsNullOrWhiteSpace(companyCode))
                            continue;
                        var item = new EDSCompanyLite();
                        // The stored code is upper-cased, while GetCompanyInfo receives the code
                        // in its original case.
                        item.Code = companyCode.ToUpper();
                        // The try is per company, so one failing lookup marks only that entry
                        // invalid and the loop continues with the rest.
                        try
                        {
                            var info = this.GetCompanyInfo(companyCode);
                            item.Name = info.Name;
                            item.Desc = string.Empty;
                            item.IsValid = true;
                        }
                        catch (Exception ex)
                        {
                            item.Name = string.Empty;
                            // The exception text is kept in Desc so callers can show why the
                            // company could not be read; Name is left empty.
                            item.Desc = ex.Message;
                            item.IsValid = false;
                        }
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Assembles the full company configuration. Identity fields are copied from Company, which
        /// must be assigned before this is called. Settings then come from three configuration sets
        /// read from the financial-year database. Pricing settings are gathered into a nested
        /// EDSPricingConfiguration.
        /// </summary>
        public EDSCompanyFull GetConfiguration()
        {
            var item = new EDSCompanyFull();
            item.Code = Company.Code;
            item.Name = Company.Name;
            item.Print = Company.Print;
            item.Version = Company.Version;
            item.GSTIN = Company.GSTIN;
            item.Email = Company.Email;
            item.Mobile = Company.Mobile;
            item.Address = Company.Address;
            var financialYear = GetFinancialYear();
            // Must precede the GetCompanyConfiguration calls, which read from whatever database
            // the connection string currently names.
            this.SetConnectionString(this.GetDatabase((short?)financialYear));

            var config1 = this.GetCompanyConfiguration(BusyConfigurationSet.ApplicationParameter1);
            // Amount and quantity decimal counts are narrowed to byte.
            item.AmountDecimals = (byte)config1.I1;
            item.PostDatedCheque = config1.B81;
            item.BillAdjustment = config1.B8;
            item.QuantityDecimals = (byte)config1.I3;
            item.TaxApplicable = config1.B9;
            item.MultiGodown = config1.B78;
            item.CostCentre = config1.B3;
            item.EnforceCostCentre = config1.B68;
            // Bill-by-bill and price-and-discount settings are loaded up front because fields from
            // config2 and config3 are spread across both the pricing object and the outer item.
            var config2 = this.GetCompanyConfiguration(BusyConfigurationSet.BillByBillCalculation1);
            var config3 = this.GetCompanyConfiguration(BusyConfigurationSet.PriceAndDiscount1);

            var item2 = new EDSPricingConfiguration();
            item2.UpdateLastSalePrice = config1.B14;
            item2.UpdateLastPurchasePrice = config1.B15;
            item2.PriceListAfterParty = config1.B54;
            item2.PriceListAfterItem = config1.B55;
            item2.TreatMRPasSalePrice = config1.B86;
            // Casting a number to an enum does not check that it is a defined member, so
            // unexpected stored values pass through as undefined enum values.
            item2.PricingMode = (DSPricingMode)config1.PricingMode;
            item2.DateWisePricing = config2.B69;

            item2.PricingModeApplicableOn = (DSPricingModeApplicableOn)config3.I13;
            item2.PriceAndDiscountStructure = (DSPriceAndDiscountStructure)config3.I15;
            // The unit-wise flag depends on the pricing mode set above. With Last_Item_Price,
            // config3.B10 is used; any other mode uses config3.B8. PricingMode therefore has to be
            // assigned before this line.
            item2.LastItemPriceUnitWise = item2.PricingMode == DSPricingMode.Last_Item_Price ? config3.B10 : config3.B8;
            item.PricingConfiguration = item2;

            item.DiscountType = (DSDiscountType)config2.I22;
            item.EnforceBillAdjustment = config2.B32;
            return item;
        }

        /// <summary>
        /// Lists user names from the database chosen by parameterless GetDatabase. Each row's Name
        /// becomes one EDSUser, and there is no filtering.
        /// </summary>
        public IList<EDSUser> ListUsers()
        {
            SqlCommand command = null;
            IList<EDSUser> list = null;
            try
            {
                this.SetConnectionString(this.GetDatabase());
                command = this.CreateCommand(QueryHelperForSqlServer.ListUser());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSUser>();
                    while (reader.Read())
                    {
                        var item = new EDSUser();
                        item.Username = this.GetValue<string>(reader, "Name");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of Broker
        /// </summary>
        public IList<EDSMasterLite> ListBrokerMasters()
        {
            SqlCommand command = null;
            IList<EDSMasterLite> list = null;
            try
            {
                // Master lists read from the financial-year database, so results reflect the year
                // GetFinancialYear returns at call time.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.ListBrokerMaster());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Group = this.GetValue<int>(reader, "Group");
                        // Type is read as a short and narrowed to byte. The same five-field
                        // mapping, Code, Name, Alias, Group and Type, is repeated in the party,
                        // item, cash and bank lists.
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of parties
        /// </summary>
        public IList<EDSMasterLite> ListPartyMasters()
        {
            SqlCommand command = null;
            IList<EDSMasterLite> list = null;
            try
            {
                // Same flow and mapping as the broker list; only the ListPartyMaster query text
                // differs.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.ListPartyMaster());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Group = this.GetValue<int>(reader, "Group");
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of items
        /// </summary>
        public IList<EDSMasterLite> ListItemMasters()
        {
            SqlCommand command = null;
            IList<EDSMasterLite> list = null;
            try
            {
                // The parameterless ListItemMaster query returns the five lite fields. The paged
                // overload below maps a much wider row.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.ListItemMaster());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Group = this.GetValue<int>(reader, "Group");
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of cashMaster
        /// </summary>
        public IList<EDSMasterLite> ListCashMasters()
        {
            SqlCommand command = null;
            IList<EDSMasterLite> list = null;
            try
            {
                // Shares the lite mapping above, driven by the ListCashMaster query.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.ListCashMaster());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Group = this.GetValue<int>(reader, "Group");
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of bankMaster
        /// </summary>
        public IList<EDSMasterLite> ListBankMasters()
        {
            SqlCommand command = null;
            IList<EDSMasterLite> list = null;
            try
            {
                // Shares the lite mapping above, driven by the ListBankMaster query.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.ListBankMaster());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterLite>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterLite();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Group = this.GetValue<int>(reader, "Group");
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of accountLedger parties
        /// </summary>
        public IList<EDSMasterFull> ListAccountMasters()
        {
            SqlCommand command = null;
            IList<EDSMasterFull> list = null;
            try
            {
                // Returns full account masters from the financial-year database. Besides the
                // generic numbered columns, state code, mobile, email and address are mapped into
                // PL1, PS1, PS2 and PS3.
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                command = this.CreateCommand(QueryHelperForSqlServer.ListAccountMaster());
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterFull>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterFull();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        item.SubType = (Byte)this.GetValue<short>(reader, "SubType");
                        item.Date = this.GetValue<DateTime>(reader, "Date");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Print = this.GetValue<string>(reader, "Print");
                        item.Group = this.GetValue<int>(reader, "Group");
                        // A master counts as enabled only when it is neither blocked nor
                        // deactivated. For example, BlockedMaster false and DeactiveMaster true
                        // gives Enabled false.
                        item.Enabled = !this.GetValue<Boolean>(reader, "BlockedMaster") && !this.GetValue<Boolean>(reader, "DeactiveMaster");
                        item.CM1 = this.GetValue<int>(reader, "CM1");
                        item.CM2 = this.GetValue<int>(reader, "CM2");
                        item.CM3 = this.GetValue<int>(reader, "CM3");
                        item.CM4 = this.GetValue<int>(reader, "CM4");
                        item.D1 = this.GetValue<double>(reader, "D1");
                        item.D2 = this.GetValue<double>(reader, "D2");
                        item.D3 = this.GetValue<double>(reader, "D3");
                        item.I1 = this.GetValue<short>(reader, "I1");
                        item.I2 = this.GetValue<short>(reader, "I2");
                        item.I3 = this.GetValue<short>(reader, "I3");
                        item.B2 = this.GetValue<Boolean>(reader, "B2");
                        item.B11 = this.GetValue<Boolean>(reader, "B11");
                        // The StateCode column lands in PL1 and the contact columns land in PS1,
                        // PS2 and PS3. Consumers must read these positional fields, not named
                        // properties.
                        item.PL1 = this.GetValue<int>(reader, "StateCode");
                        item.PS1 = this.GetValue<string>(reader, "Mobile");
                        item.PS2 = this.GetValue<string>(reader, "Email");
                        item.PS3 = this.GetValue<string>(reader, "Address");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Retrieving list of itemLedger
        /// </summary>
        public IList<EDSMasterFull> ListItemMasters(byte pageIndex)
        {
            SqlCommand command = null;
            IList<EDSMasterFull> list = null;
            try
            {
                this.SetConnectionString(this.GetDatabase((short?)GetFinancialYear()));
                // The query text is chosen from Company.Version, so Company must be assigned
                // before this call. pageIndex is not passed to the query.
                command = this.CreateCommand(QueryHelperForSqlServer.ListItemMaster(this.Company.Version));
                using (var reader = this.ExecuteReader(command))
                {
                    list = new List<EDSMasterFull>();
                    while (reader.Read())
                    {
                        var item = new EDSMasterFull();
                        item.Code = this.GetValue<int>(reader, "Code");
                        item.Type = (Byte)this.GetValue<short>(reader, "Type");
                        item.Date = this.GetValue<DateTime>(reader, "Date");
                        item.Name = this.GetValue<string>(reader, "Name");
                        item.Alias = this.GetValue<string>(reader, "Alias");
                        item.Print = this.GetValue<string>(reader, "Print");
                        item.HsnCode = this.GetValue<string>(reader, "HsnCode");
                        item.Group = this.GetValue<int>(reader, "Group");
                        // Uses the same blocked-or-deactivated rule as the account list to derive
                        // Enabled.
                        item.Enabled = !this.GetValue<Boolean>(reader, "BlockedMaster") && !this.GetValue<Boolean>(reader, "DeactiveMaster");
                        item.C3 = this.GetValue<string>(reader, "C3");
                        item.CM1 = this.GetValue<int>(reader, "CM1");
                        item.CM2 = this.GetValue<int>(reader, "CM2");
                        item.CM3 = this.GetValue<int>(reader, "CM3");
                        item.CM8 = this.GetValue<int>(reader, "CM8");
                        item.D1 = this.GetValue<double>(reader, "D1");
                        item.D2 = this.GetValue<double>(reader, "D2");
                        item.D3 = this.GetValue<double>(reader, "D3");
                        item.D4 = this.GetValue<double>(reader, "D4");
                        item.D16 = this.GetValue<double>(reader, "D16");
                        item.D21 = this.GetValue<double>(reader, "D21");
                        item.D22 = this.GetValue<double>(reader, "D22");
                        item.I1 = this.GetValue<short>(reader, "I1");
                        item.I2 = this.GetValue<short>(reader, "I2");
                        item.I3 = this.GetValue<short>(reader, "I3");
                        item.I7 = this.GetValue<short>(reader, "I7");
                        item.I8 = this.GetValue<short>(reader, "I8");
                        item.B16 = this.GetValue<Boolean>(reader, "B16");
                        item.B20 = this.GetValue<Boolean>(reader, "B20");
                        item.B25 = this.GetValue<Boolean>(reader, "B25");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Company is read by GetConfiguration and by the paged item list. Both dereference it
        /// directly, so it must hold a value before either is called.
        /// </summary>
        private EDSCompany Company { get; set; }
    }
}
