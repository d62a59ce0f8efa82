/*
 * Reads a company's dashboard figures, notification and voucher settings, company configuration
 * and master lists from its Access databases through OLE DB. Nearly every reader follows one path:
 * point the shared connection string at the company database or the current financial-year
 * database, build a command from a QueryHelperForAccess query, bind any parameters, copy rows into
 * entity objects, and release the command in a finally block. The connection string is class state
 * that each call replaces, so the database a method reads depends on the last setting.
 * GetItemConfiguration never sets it and reads whichever database the previous call chose.
 * ListCompanies works on folders instead, scanning the data directory, and GetConfiguration
 * combines the loaded Company with three stored configuration records.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System.IO;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Dashboard

        /// <summary>
        /// Returns the ClosingBalance from the AmountReceivable query in the current financial-year
        /// database. Each row overwrites the previous value, so with several rows the last one
        /// wins, and with no rows the result stays 0.0.
        /// </summary>
        private double GetAmountReceivable()
        {
            // Declared before the try so the finally block can reach it even when building or
            // running the command fails.
            OleDbCommand command = null;
            double amountReceivable = 0.0;

            try
            {
                // The command created next runs on this connection string, so the financial-year
                // database must be selected before the command is built.
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.AmountReceivable());

                // Binds the full DateTime.Now, time of day included. The expense, income and stock
                // methods bind the value passed through GetDatePart instead.
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amountReceivable = base.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                // Runs on success and on exception alike, so the command is released however the
                // read ends.
                base.DropCommand(command, true);
            }

            return amountReceivable;
        }

        /// <summary>
        /// Same steps as GetAmountReceivable, using the AmountPayable query. The last row's
        /// ClosingBalance wins, and the result is 0.0 when no row comes back.
        /// </summary>
        private double GetAmountPayable()
        {
            OleDbCommand command = null;
            double amountPayable = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.AmountPayable());

                // Bound with DateTime.Now, as for receivables.
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        amountPayable = base.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return amountPayable;
        }

        /// <summary>
        /// Adds the expense column over every returned row rather than keeping the last one. For
        /// rows of 1200.5 and 300 the result is 1500.5, and with no rows it is 0.0.
        /// </summary>
        private double GetExpense()
        {
            OleDbCommand command = null;
            double expense = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Two account-code lists, fetched with two different arguments to
                // GetAllAccountCode, go to the query builder. Only the date is bound as a
                // parameter afterwards.
                IList<long> lstDirectCodes = GetAllAccountCode(124);
                IList<long> lstIndirectCodes = GetAllAccountCode(125);

                command = base.CreateCommand(QueryHelperForAccess.Expense(lstDirectCodes, lstIndirectCodes));

                DateTime date = GetDatePart(DateTime.Now);
                // The value passed through GetDatePart, not DateTime.Now itself, becomes @date.
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);
                string query = this.GetTargetQuery(command);
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Accumulates rather than assigns, so every row contributes to the total.
                        expense = expense + base.GetValue<double>(reader, "expense");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return expense;

        }

        /// <summary>
        /// Same summing pattern as GetExpense, using the Income query and its own pair of
        /// account-code lists. Rows of 500 and 250 give 750, and no rows give 0.0.
        /// </summary>
        private double GetIncome()
        {
            OleDbCommand command = null;
            double income = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));
                IList<long> lstDirectCodes = GetAllAccountCode(126);
                IList<long> lstIndirectCodes = GetAllAccountCode(127);

                command = base.CreateCommand(QueryHelperForAccess.Income(lstDirectCodes, lstIndirectCodes));

                DateTime date = GetDatePart(DateTime.Now);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        income = income + base.GetValue<double>(reader, "Income");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return income;
        }

        /// <summary>
        /// Reads TotalStock for the date passed through GetDatePart. The last row wins, and the
        /// result is 0.0 with none.
        /// </summary>
        private double GetTotalStock()
        {
            OleDbCommand command = null;
            double totalStock = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.TotalStock());

                DateTime date = GetDatePart(DateTime.Now);
                base.AddInParameter(command, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        totalStock = base.GetValue<double>(reader, "TotalStock");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return totalStock;
        }

        /// <summary>
        /// Reads TotalPendingAmount from the PurchaseOrders query using the current timestamp. The
        /// last row wins, and the result is 0.0 when nothing is returned.
        /// </summary>
        private double GetPurchaseOrders()
        {
            OleDbCommand command = null;
            double purchaseOrders = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.PurchaseOrders());

                // Binds DateTime.Now unchanged, as the balance methods do.
                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        purchaseOrders = base.GetValue<double>(reader, "TotalPendingAmount");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return purchaseOrders;
        }

        /// <summary>
        /// Same as GetPurchaseOrders but with the SaleOrders query. It returns the last row's
        /// TotalPendingAmount, or 0.0.
        /// </summary>
        private double GetSaleOrders()
        {
            OleDbCommand command = null;
            double saleOrders = 0.0;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.SaleOrders());

                base.AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        saleOrders = base.GetValue<double>(reader, "TotalPendingAmount");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return saleOrders;
        }

        #endregion

        #region Notification
        /// <summary>
        /// Lists notification formats with Name, RepID and I12, one entry per row. The list is
        /// created only once the reader is open, so a query with no rows returns an empty list,
        /// while a failing query throws instead of returning.
        /// </summary>
        public IList<EDSNotificationFormat> ListEmailFormat()
        {
            OleDbCommand command = null;
            IList<EDSNotificationFormat> ListFormat = null;
            try
            {
                // No financial year is passed, unlike the dashboard methods, so formats come from
                // the database GetDatabase returns without a year argument.
                SetConnectionString(GetDatabase());

                command = base.CreateCommand(QueryHelperForAccess.ListEmailFormat());
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    ListFormat = new List<EDSNotificationFormat>();
                    while (reader.Read())
                    {
                        var format = new EDSNotificationFormat();
                        format.Name = base.GetValue<string>(reader, "Name");
                        format.RepID = base.GetValue<Int16>(reader, "RepID");
                        format.I12 = base.GetValue<Int16>(reader, "I12");
                        ListFormat.Add(format);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return ListFormat;
        }

        /// <summary>
        /// Same shape as ListEmailFormat, driven by the ListSmsFormat query and reading from the
        /// same year-less database.
        /// </summary>
        public IList<EDSNotificationFormat> ListSmsFormat()
        {
            OleDbCommand command = null;
            IList<EDSNotificationFormat> ListFormat = null;
            try
            {
                SetConnectionString(GetDatabase());

                command = base.CreateCommand(QueryHelperForAccess.ListSmsFormat());
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    ListFormat = new List<EDSNotificationFormat>();
                    while (reader.Read())
                    {
                        var format = new EDSNotificationFormat();
                        format.Name = base.GetValue<string>(reader, "Name");
                        format.RepID = base.GetValue<Int16>(reader, "RepID");
                        format.I12 = base.GetValue<Int16>(reader, "I12");
                        ListFormat.Add(format);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return ListFormat;
        }

        /// <summary>
        /// Builds the SMS configuration for one format name from the financial-year database. The
        /// object is created before reading, so when no row matches the caller gets an instance
        /// with unset fields rather than null. With several rows each one overwrites the previous,
        /// leaving the last.
        /// </summary>
        public EDSSMSConfiguration GetSmsConfiguration(string formatName)
        {
            OleDbCommand command = null;
            EDSSMSConfiguration config = null;
            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.GetSmsConfiguration());
                // The format name is bound as a VarChar parameter rather than being placed into
                // the query text.
                base.AddInParameter(command, "@Formatname", OleDbType.VarChar, formatName);
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    config = new EDSSMSConfiguration();
                    while (reader.Read())
                    {
                        config.ParameterUsername = base.GetValue<string>(reader, "ParameterUsername");
                        config.ParameterPassword = base.GetValue<string>(reader, "ParameterPassword");
                        config.ParameterReceipient = base.GetValue<string>(reader, "ParameterReceipient");
                        config.ParameterMessage = base.GetValue<string>(reader, "ParameterMessage");
                        config.ParameterSID = base.GetValue<string>(reader, "ParameterSID");
                        config.API = base.GetValue<string>(reader, "API");
                        config.UserName = base.GetValue<string>(reader, "UserName");
                        config.Password = base.GetValue<string>(reader, "Password");
                        config.SID = base.GetValue<string>(reader, "SID");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return config;
        }

        /// <summary>
        /// Loads SMTP settings from the company database, with no financial year. It behaves like
        /// GetSmsConfiguration: an empty object when no row matches, and the last row when several
        /// do.
        /// </summary>
        public EDSEmailConfiguration GetEmailConfigurationForUser()
        {
            OleDbCommand command = null;
            EDSEmailConfiguration config = null;
            try
            {
                SetConnectionString(GetDatabase());

                command = base.CreateCommand(QueryHelperForAccess.GetEmailConfigurationForUser());
                // The user name is not an argument of this method; it always comes from
                // GetSuperUser.
                base.AddInParameter(command, "@userName", OleDbType.VarChar, GetSuperUser());
                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    config = new EDSEmailConfiguration();
                    while (reader.Read())
                    {
                        config.SmtpServer = base.GetValue<string>(reader, "SmtpServer");
                        config.UserName = base.GetValue<string>(reader, "UserName");
                        config.Password = base.GetValue<string>(reader, "Password");
                        config.From = base.GetValue<string>(reader, "From");
                        config.ReplyTo = base.GetValue<string>(reader, "ReplyTo");
                        config.EmailHeader = base.GetValue<string>(reader, "EmailHeader");
                        config.EmailFooter = base.GetValue<string>(reader, "EmailFooter");
                        config.PortNo = base.GetValue<Int16>(reader, "PortNo");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return config;
        }

        /// <summary>
        /// Reads the send-SMS and send-email flags for one voucher series from the financial-year
        /// database. When no row matches, the returned object keeps its default values.
        /// </summary>
        public EDSVoucherConfiguation GetVoucherConfiguration(long voucherSeriesCode)
        {
            OleDbCommand command = null;
            EDSVoucherConfiguation voucherConfig = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.GetVoucherConfiguration());
                // The long series code is bound as OleDbType.Integer, which is a 32-bit type.
                base.AddInParameter(command, "@code", OleDbType.Integer, voucherSeriesCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    voucherConfig = new EDSVoucherConfiguation();
                    while (reader.Read())
                    {
                        // The series code is taken from the row's L1 column rather than copied
                        // from the argument.
                        voucherConfig.SeriesCode = base.GetValue<int>(reader, "L1");
                        string sms = base.GetValue<string>(reader, "C27");
                        // Only the second character of C27 decides the flag: "01" or "11" give
                        // true, and "10" gives false. The string must have at least two
                        // characters, because Substring(1, 1) throws ArgumentOutOfRangeException
                        // on anything shorter.
                        voucherConfig.IsSendSms = (sms.Substring(1, 1) == "1" ? true : false);
                        string email = base.GetValue<string>(reader, "C28");
                        // C28 is read the same way for email: a second character of "1" means
                        // true, and anything else means false.
                        voucherConfig.IsSendEmail = (email.Substring(1, 1) == "1" ? true : false);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return voucherConfig;
        }

        #endregion

        

        /// <summary>
        /// Reads CM1, CM2, CM8, the HSN code, SENO and I9 for one item code. It never calls
        /// SetConnectionString, so it queries whatever database the connection string last pointed
        /// at, and a caller must select the right one first. When no row matches, the object is
        /// returned with its defaults.
        /// </summary>
        private EDSMasterFull GetItemConfiguration(long itemCode)
        {
            OleDbCommand command = null;
            EDSMasterFull itemInfo = null;

            try
            {
                command = base.CreateCommand(QueryHelperForAccess.GetItemConfiguration());

                base.AddInParameter(command, "@itemCode", OleDbType.Integer, itemCode);

                itemInfo = new EDSMasterFull();

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        itemInfo.CM1 = base.GetValue<int>(reader, "CM1");
                        itemInfo.CM2 = base.GetValue<int>(reader, "CM2");
                        itemInfo.CM8 = base.GetValue<int>(reader, "CM8");
                        itemInfo.HsnCode = base.GetValue<string>(reader, "HSNCode");
                        itemInfo.SeNo = base.GetValue<string>(reader, "SENO");
                        itemInfo.I9 = base.GetValue<Int16>(reader, "I9");
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return itemInfo;
        }

        #region Voucher

        /// <summary>
        /// Returns the code, mobile and email of one party from the financial-year database. Code
        /// is read from the MasterCode column. Whenever the query runs, a non-null object is
        /// returned, holding defaults if no row matched.
        /// </summary>
        public EDSMasterLite GetPartyConfiguration(long partyCode)
        {
            OleDbCommand command = null;
            EDSMasterLite partyConfigInfo = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.GetPartyConfiguration());

                base.AddInParameter(command, "@code", OleDbType.Integer, partyCode);

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    partyConfigInfo = new EDSMasterLite();
                    while (reader.Read())
                    {
                        partyConfigInfo.Code = base.GetValue<int>(reader, "MasterCode");
                        partyConfigInfo.Mobile = base.GetValue<string>(reader, "Mobile");
                        partyConfigInfo.Email = base.GetValue<string>(reader, "Email");

                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return partyConfigInfo;
        }
        #endregion


        /// <summary>
        /// Lists one entry per company folder in DataDirectory whose database file exists; folders
        /// without that file are skipped without notice. A company whose details cannot be read is
        /// still listed, flagged invalid with the exception message in Desc, so one broken company
        /// does not stop the listing.
        /// </summary>
        public IList<EDSCompanyLite> ListCompanies()
        {
            IList<EDSCompanyLite> companies = new List<EDSCompanyLite>();
            // Keeps only subfolders whose names match the COMP pattern. Directory.GetDirectories
            // returns full paths, not bare names.
            string[] comapnyDataFolders = Directory.GetDirectories(DataDirectory, "COMP????*");

            foreach (string comapnyDataFolder in comapnyDataFolders)
            {
                // Reduces the full path to the folder name, which then serves as the company code.
                // Any part after a final dot is dropped.
                string strCompanyCode = Path.GetFileNameWithoutExtension(comapnyDataFolder);

                // Passes the folder name to GetDatabase; only folders whose resulting database
                // file is on disk go on.
                if (!File.Exists(GetDatabase(strCompanyCode)))
                    continue;

                EDSCompanyLite company = new EDSCompanyLite();
                // Upper-cased only for the returned entry. GetDatabase and GetCompanyInfo receive
                // the name in its original case.
                company.Code = strCompanyCode.ToUpper();

                try
                {
                    // Any exception from GetCompanyInfo, or from reading Name off its result,
                    // lands in the catch below.
                    var outdatedCompany = GetCompanyInfo(strCompanyCode);
                    company.Name = outdatedCompany.Name;
                    company.Desc = String.Empty;
                    company.IsValid = true;
                }
                catch (Exception ex)
                {
                    // On failure the entry is still added, with an empty Name, the exception
                    // message in Desc and IsValid set to false.
                    company.Name = String.Empty;
                    company.Desc = ex.Message;
                    company.IsValid = false;
                }

                companies.Add(company);
            }

            return companies;
        }

        /// <summary>
        /// Builds the full company configuration. Identity fields are copied from the already
        /// loaded Company, and accounting, pricing and discount settings come from three records
        /// read with GetCompanyConfiguration. It repoints the connection string at the
        /// financial-year database, which later calls that do not set their own, such as
        /// GetItemConfiguration, will then use.
        /// </summary>
        public EDSCompanyFull GetConfiguration()
        {
            EDSCompanyFull company = new EDSCompanyFull();
            // These fields are copied from Company, which must already be loaded.
            company.Code = Company.Code;
            company.Name = Company.Name;
            company.Print = Company.Print;
            // Version is narrowed to Int16 by an explicit cast.
            company.Version = (Int16)Company.Version;
            company.GSTIN = Company.GSTIN;
            company.Email = Company.Email;
            company.Mobile = Company.Mobile;
            company.Address = Company.Address;

            short financialYear = GetFinancialYear();
            // The configuration records below are read through this connection, so the year
            // database must be chosen before the first GetCompanyConfiguration call.
            SetConnectionString(GetDatabase(financialYear));

            // The record fetched with 5 supplies most company flags: decimals, post-dated cheques,
            // bill adjustment, tax, cost centres, godowns and several pricing switches.
            BusyConfiguration busyConfigAmountDeimals = GetCompanyConfiguration(5);

            // I1 and I3 are narrowed to byte by explicit casts, which in an unchecked context keep
            // only the low eight bits.
            company.AmountDecimals = (byte)busyConfigAmountDeimals.I1;
            company.PostDatedCheque = busyConfigAmountDeimals.B81;
            company.BillAdjustment = busyConfigAmountDeimals.B8;
            company.QuantityDecimals = (byte)busyConfigAmountDeimals.I3;
            company.TaxApplicable = busyConfigAmountDeimals.B9;
            company.CostCentre = busyConfigAmountDeimals.B3;
            company.EnforceCostCentre = busyConfigAmountDeimals.B68;
            company.MultiGodown = busyConfigAmountDeimals.B78;

            // The record fetched with 63 supplies date-wise pricing, discount type and enforced
            // bill adjustment. The record fetched with 111 supplies the pricing-mode target, the
            // price-and-discount structure and the unit-wise flags.
            BusyConfiguration busyConfigDateWisePricing = GetCompanyConfiguration(63);
            BusyConfiguration busyConfigLiveDiscount = GetCompanyConfiguration(111);

            EDSPricingConfiguration pricingConfiguration = new EDSPricingConfiguration();
            pricingConfiguration.UpdateLastSalePrice = busyConfigAmountDeimals.B14;
            pricingConfiguration.UpdateLastPurchasePrice = busyConfigAmountDeimals.B15;
            pricingConfiguration.PriceListAfterParty = busyConfigAmountDeimals.B54;
            pricingConfiguration.PriceListAfterItem = busyConfigAmountDeimals.B55;
            pricingConfiguration.TreatMRPasSalePrice = busyConfigAmountDeimals.B86;
            // The stored number is cast straight to DSPricingMode, and C# enum casts do not check
            // that the value is a defined member.
            pricingConfiguration.PricingMode = (DSPricingMode)busyConfigAmountDeimals.PricingMode;
            pricingConfiguration.DateWisePricing = busyConfigDateWisePricing.B69;
            pricingConfiguration.PricingModeApplicableOn = (DSPricingModeApplicableOn)busyConfigLiveDiscount.I13;
            pricingConfiguration.PriceAndDiscountStructure = (DSPriceAndDiscountStructure)busyConfigLiveDiscount.I15;
            // The flag taken from record 111 depends on the mode just set: B10 when PricingMode is
            // Last_Item_Price, B8 for any other mode. With Last_Item_Price, B10 true and B8 false,
            // the result is true; with any other mode and the same flags it is false.
            pricingConfiguration.LastItemPriceUnitWise = (pricingConfiguration.PricingMode == DSPricingMode.Last_Item_Price) ? busyConfigLiveDiscount.B10 : busyConfigLiveDiscount.B8;

            company.PricingConfiguration = pricingConfiguration;

            // DiscountType and EnforceBillAdjustment come from record 63, not record 5.
            company.DiscountType = (DSDiscountType)busyConfigDateWisePricing.I22;
            company.EnforceBillAdjustment = busyConfigDateWisePricing.B32;
            return company;
        }

        #region Master

        /// <summary>
        /// Lists user names from the company database, with no financial year. Each row's Name
        /// becomes EDSUser.Username, and an empty list is returned when there are no rows.
        /// </summary>
        public IList<EDSUser> ListUsers()
        {

            OleDbCommand command = null;
            IList<EDSUser> listUser = null;

            try
            {

                SetConnectionString(GetDatabase());
                command = base.CreateCommand(QueryHelperForAccess.ListUser());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    listUser = new List<EDSUser>();

                    while (reader.Read())
                    {
                        var entity = new EDSUser();
                        entity.Username = base.GetValue<string>(reader, "Name");
                        listUser.Add(entity);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return listUser;
        }

        /// <summary>
        /// Returns lightweight broker masters from the financial-year database, each with code,
        /// name, alias, group and type. ListPartyMasters, ListCashMasters, ListBankMasters and the
        /// parameterless ListItemMasters repeat this mapping and differ only in the query.
        /// </summary>
        public IList<EDSMasterLite> ListBrokerMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListBrokerMaster());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Group = base.GetValue<int>(reader, "Group");
                        // Type is read as Int16 and narrowed to byte by an explicit cast.
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return masters;
        }

        /// <summary>
        /// Party version of the lite master listing; it returns an empty list when no rows match.
        /// </summary>
        public IList<EDSMasterLite> ListPartyMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListPartyMaster());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Group = base.GetValue<int>(reader, "Group");
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return masters;
        }

        /// <summary>
        /// Cash version of the lite master listing, with the same column mapping.
        /// </summary>
        public IList<EDSMasterLite> ListCashMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListCashMaster());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Group = base.GetValue<int>(reader, "Group");
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return masters;
        }

        /// <summary>
        /// Bank version of the lite master listing, with the same column mapping.
        /// </summary>
        public IList<EDSMasterLite> ListBankMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListBankMaster());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Group = base.GetValue<int>(reader, "Group");
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return masters;
        }

        /// <summary>
        /// Returns full account masters for the financial year, including numeric, flag and contact
        /// fields. Contact data goes into generic slots: StateCode into PL1, Mobile into PS1, Email
        /// into PS2 and Address into PS3.
        /// </summary>
        public IList<EDSMasterFull> ListAccountMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListAccountMaster());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterFull>();

                    while (reader.Read())
                    {
                        EDSMasterFull master = new EDSMasterFull();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        master.SubType = (byte)base.GetValue<Int16>(reader, "SubType");
                        master.Date = base.GetValue<DateTime>(reader, "Date");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Print = base.GetValue<string>(reader, "Print");
                        master.Group = base.GetValue<int>(reader, "Group");

                        // A master is enabled only when it is neither blocked nor deactivated.
                        // BlockedMaster false and DeactiveMaster false give true; either one true
                        // gives false.
                        master.Enabled = (!base.GetValue<bool>(reader, "BlockedMaster")) && (!base.GetValue<bool>(reader, "DeactiveMaster"));

                        master.CM1 = base.GetValue<int>(reader, "CM1");
                        master.CM2 = base.GetValue<int>(reader, "CM2");
                        master.CM3 = base.GetValue<int>(reader, "CM3");
                        master.D1 = base.GetValue<double>(reader, "D1");
                        master.D2 = base.GetValue<double>(reader, "D2");
                        master.D3 = base.GetValue<double>(reader, "D3");
                        master.I1 = base.GetValue<Int16>(reader, "I1");
                        master.I2 = base.GetValue<Int16>(reader, "I2");
                        master.I3 = base.GetValue<Int16>(reader, "I3");
                        master.B2 = base.GetValue<bool>(reader, "B2");
                        master.B11 = base.GetValue<bool>(reader, "B11");
                        master.PL1 = base.GetValue<int>(reader, "StateCode");
                        master.PS1 = base.GetValue<string>(reader, "Mobile");
                        master.PS2 = base.GetValue<string>(reader, "Email");
                        master.PS3 = base.GetValue<string>(reader, "Address");
                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return masters;
        }

        /// <summary>
        /// Lite item listing with the same mapping as the broker list, using ListItemMaster without
        /// a version argument.
        /// </summary>
        public IList<EDSMasterLite> ListItemMasters()
        {
            OleDbCommand command = null;
            IList<EDSMasterLite> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListItemMaster());

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterLite>();

                    while (reader.Read())
                    {
                        EDSMasterLite master = new EDSMasterLite();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Group = base.GetValue<int>(reader, "Group");
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return masters;
        }

        public IList<EDSMasterFull> ListItemMasters(byte pageIndex)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> masters = null;

            try
            {
                SetConnectionString(GetDatabase(GetFinancialYear()));

                command = base.CreateCommand(QueryHelperForAccess.ListItemMaster(Company.Version));

                using (OleDbDataReader reader = base.ExecuteReader(command))
                {
                    masters = new List<EDSMasterFull>();

                    while (reader.Read())
                    {
                        EDSMasterFull master = new EDSMasterFull();
                        master.Code = base.GetValue<int>(reader, "Code");
                        master.Type = (byte)base.GetValue<Int16>(reader, "Type");
                        master.Date = base.GetValue<DateTime>(reader, "Date");
                        master.Name = base.GetValue<string>(reader, "Name");
                        master.Alias = base.GetValue<string>(reader, "Alias");
                        master.Print = base.GetValue<string>(reader, "Print");
                        master.HsnCode = base.GetValue<string>(reader, "HsnCode");
                        master.Group = base.GetValue<int>(reader, "Group");

                        // Same enabled rule as for account masters: true only when the item is
                        // neither blocked nor deactivated.
                        master.Enabled = (!base.GetValue<bool>(reader, "BlockedMaster")) && (!base.GetValue<bool>(reader, "DeactiveMaster"));

                        master.C3 = base.GetValue<string>(reader, "C3");

                        master.CM1 = base.GetValue<int>(reader, "CM1");
                        master.CM2 = base.GetValue<int>(reader, "CM2");
                        master.CM3 = base.GetValue<int>(reader, "CM3");
                        master.CM8 = base.GetValue<int>(reader, "CM8");


                        master.D1 = base.GetValue<double>(reader, "D1");
                        master.D2 = base.GetValue<double>(reader, "D2");
                        master.D3 = base.GetValue<double>(reader, "D3");
                        master.D4 = base.GetValue<double>(reader, "D4");
                        master.D16 = base.GetValue<double>(reader, "D16");
                        master.D21 = base.GetValue<double>(reader, "D21");
                        master.D22 = base.GetValue<double>(reader, "D22");



                        master.I1 = base.GetValue<Int16>(reader, "I1");
                        master.I2 = base.GetValue<Int16>(reader, "I2");
                        master.I3 = base.GetValue<Int16>(reader, "I3");
                        master.I7 = base.GetValue<Int16>(reader, "I7");
                        master.I7 = base.GetValue<Int16>(reader, "I7");
                        master.I8 = base.GetValue<Int16>(reader, "I8");

                        master.B16 = base.GetValue<bool>(reader, "B16");
                        master.B20 = base.GetValue<bool>(reader, "B20");
                        master.B25 = base.GetValue<bool>(reader, "B25");

                        masters.Add(master);
                    }
                }
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return masters;
        }

        #endregion
    }
}
