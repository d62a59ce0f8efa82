/*
 * Reads accounting data as XML and maps it into the store's entity types: companies, account
 * groups, ledgers and contacts, stock items, stock groups and material centers (GODOWN records),
 * plus ledger, bills receivable, post-dated voucher and stock status reports. Every public method
 * follows the same path. It builds a query with QueryHelperForTally, passes it to the inherited
 * LoadData, parses the returned text into an XmlDocument with external resolution turned off,
 * selects nodes by XPath and copies their text or attributes into new entities. Every public
 * method except ListCompanies reads Company.Name, so the instance must be built with a non-blank
 * company name. Some reports chain calls: the bills report reads the ledger closing balance, which
 * adds the report rows to the opening balance taken from the ledger list, and the stock report
 * first lists items to decide which names to keep.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Zalviria.Win.Core.Utilities;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Tally;
using Zalviria.Data.Store.Entities;

namespace Zalviria.Peddle.Data.Store.Tally
{
    /// <summary>
    /// Holds a source name and an optional company, and answers each request by loading fresh XML;
    /// nothing parsed is kept between calls, so every method makes its own LoadData call.
    /// </summary>
    internal class TallyServiceForFile : TallyBase, IDisposable
    {
        /// <summary>
        /// The store name passed to the constructor; the same text is also assigned to the
        /// inherited ConnectionString.
        /// </summary>
        private string dataSourceName;
        /// <summary>
        /// Null when no company name was given; otherwise an entity carrying only the name, which
        /// every company-scoped query reads.
        /// </summary>
        private EDSCompany company;

        /// <summary>
        /// Builds an instance with no company, which leaves Company null; only ListCompanies can be
        /// called on it without a NullReferenceException.
        /// </summary>
        public TallyServiceForFile(string databaseStore): this(databaseStore, string.Empty)
        {
        }

        #region Construction & Destruction

        /// <summary>
        /// Guards Dispose so its body runs at most once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// The company is not looked up: GetCompanyInfo only wraps the name, so a name that matches
        /// no company is not detected here.
        /// </summary>
        public TallyServiceForFile(string databaseStore, string companyName)
        {
            this.DataSourceName = databaseStore;
            // The store name doubles as the connection string for the inherited LoadData calls.
            this.ConnectionString = this.DataSourceName;
            // Blank or whitespace names count as no company.
            this.Company = string.IsNullOrWhiteSpace(companyName) ? null : this.GetCompanyInfo(companyName);
        }

        /// <summary>
        /// Nothing is released in either branch; the only effect is setting the flag, so later
        /// calls do nothing further.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose resources
                }
                this.disposed = true;
            }
        }

        #endregion

        #region Properties

        // DataSourceName property

        private string DataSourceName
        {
            get { return this.dataSourceName; }
            set { this.dataSourceName = value; }
        }

        // Company property

        private EDSCompany Company
        {
            get { return this.company; }
            set { this.company = value; }
        }

        #endregion

        #region Public Methods

        #region Company

        private void SetConnectionString()
        {
            this.ConnectionString = this.ConnectionString;
        }

        /// <summary>
        /// Builds the entity from the name alone; no other company fields are filled in.
        /// </summary>
        private EDSCompany GetCompanyInfo(string companyName)
        {
            EDSCompany company = new EDSCompany() { Name = companyName };

            return company;
        }

        /// <summary>
        /// Needs no company, so it also works on an instance built with the one-argument
        /// constructor. Each child of COMPANYNAME.LIST becomes one entry named by its inner text; a
        /// response without that element makes SelectSingleNode return null and the loop throw.
        /// </summary>
        public IList<EDSCompanyLite> ListCompanies()
        {
            IList<EDSCompanyLite> resultList = null;

            string xml = LoadData(QueryHelperForTally.GetCompanies());

            XmlDocument doc = new XmlDocument();
            // Turns off resolution of external DTDs and entities while the response is parsed;
            // every method below sets this the same way.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/COMPANYNAME.LIST";
            XmlNode companyNameList = doc.DocumentElement.SelectSingleNode(path);

            resultList = new List<EDSCompanyLite>();
            EDSCompanyLite companyLite = null;

            // ChildNodes yields every child node, including any text or comment nodes, so each one
            // becomes an entry.
            foreach (XmlNode node in companyNameList.ChildNodes)
            {
                companyLite = new EDSCompanyLite();
                companyLite.Name = node.InnerText;
                resultList.Add(companyLite);
            }

            return resultList;
        }
        #endregion Company

        #region Account

        /// <summary>
        /// Returns the groups whose PARENT equals groupName by exact, case-sensitive comparison;
        /// the lowercase value "primary" also selects top-level groups, those with an empty or
        /// blank PARENT.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup(string groupName)
        {
            IList<EDSAccountGroup> resultList = null;
            EDSAccountGroup accountGroup = null;

            string xml = LoadData(QueryHelperForTally.ListGroupAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/GROUP";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string parentGroupName = string.Empty;

            resultList = new List<EDSAccountGroup>();

            foreach (XmlNode accountData in nodeList)
            {
                accountGroup = new EDSAccountGroup();
                accountGroup.CompanyName = this.Company.Name;
                // Each GROUP must have a PARENT child and a NAME attribute; if either is missing,
                // the member access throws NullReferenceException.
                parentGroupName = accountData.SelectSingleNode("PARENT").InnerText;
                accountGroup.Name = accountData.Attributes["NAME"].Value;
                // Example: with groupName "primary", a group with blank PARENT matches here and
                // one whose PARENT is literally "primary" matches in the next branch; with
                // "Primary", blank-parent groups are not returned.
                if (string.IsNullOrWhiteSpace(parentGroupName) && string.Equals(groupName, "primary"))
                {
                    resultList.Add(accountGroup);
                }
                else if (string.Equals(parentGroupName, groupName))
                {
                    resultList.Add(accountGroup);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Same query and parsing as the filtered overload, but every GROUP is returned whatever
        /// its parent.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup()
        {
            IList<EDSAccountGroup> resultList = null;
            EDSAccountGroup accountGroup = null;

            string xml = LoadData(QueryHelperForTally.ListGroupAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/GROUP";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string parentGroupName = string.Empty;

            resultList = new List<EDSAccountGroup>();

            foreach (XmlNode accountData in nodeList)
            {
                accountGroup = new EDSAccountGroup();
                accountGroup.CompanyName = this.Company.Name;
                parentGroupName = accountData.SelectSingleNode("PARENT").InnerText;
                accountGroup.Name = accountData.Attributes["NAME"].Value;
                resultList.Add(accountGroup);
            }

            return resultList;
        }

        /// <summary>
        /// Maps every LEDGER into an account with parent group, name, mobile and email; each LEDGER
        /// needs PARENT, LEDGERMOBILE and EMAIL children and a NAME attribute, or the loop throws.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount()
        {
            IList<EDSAccountLite1> resultList = null;

            string xml = LoadData(QueryHelperForTally.ListAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string ledgerParent = string.Empty;

            resultList = new List<EDSAccountLite1>();
            EDSAccountLite1 account = null;

            foreach (XmlNode node in nodeList)
            {
                account = new EDSAccountLite1();
                account.CompanyName = this.Company.Name;
                account.ParentGroupName = node.SelectSingleNode("PARENT").InnerText;
                account.Name = node.Attributes["NAME"].Value;
                account.Mobile = node.SelectSingleNode("LEDGERMOBILE").InnerText;
                account.Email = node.SelectSingleNode("EMAIL").InnerText;
                account.CompanyName = this.Company.Name;
                resultList.Add(account);
            }

            return resultList;
        }


        /// <summary>
        /// Only names takes part in the filtering: a ledger is kept when its PARENT equals one of
        /// the names exactly.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(List<string> names, string filter, bool isOptionalField)
        {
            IList<EDSAccountLite1> resultList = null;

            string xml = LoadData(QueryHelperForTally.ListAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string ledgerParent = string.Empty;

            resultList = new List<EDSAccountLite1>();
            EDSAccountLite1 account = null;

            // Names drive the outer loop, so results come grouped in the order of names, and a
            // name listed twice adds its ledgers twice.
            foreach (string name in names)
            {
                foreach (XmlNode node in nodeList)
                {
                    account = new EDSAccountLite1();
                    account.CompanyName = this.Company.Name;
                    account.ParentGroupName = node.SelectSingleNode("PARENT").InnerText;
                    account.Name = node.Attributes["NAME"].Value;
                    account.Mobile = node.SelectSingleNode("LEDGERMOBILE").InnerText;
                    account.Email = node.SelectSingleNode("EMAIL").InnerText;
                    account.CompanyName = this.Company.Name;
                    if (string.Equals(account.ParentGroupName, name))
                    {
                        resultList.Add(account);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// True only when every account selected by ListAccount(byGroup, codes) has a non-blank
        /// email; an empty selection also gives true. Email format is not checked, and the loop
        /// stops at the first account without an email.
        /// </summary>
        public bool IsAccountMailExist(bool byGroup, string codes)
        {
            bool resultValue = true;
            IList<EDSAccountLite1> resultList = this.ListAccount(byGroup, codes);

            foreach (EDSAccountLite1 account in resultList)
            {
                if (string.IsNullOrWhiteSpace(account.Email))
                {
                    resultValue = false;
                    break;
                }
            }

            return resultValue;
        }

        /// <summary>
        /// names is a comma-separated list, matched against PARENT when byGroup is true and against
        /// the ledger NAME otherwise; the single value "0" returns every ledger.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(bool byGroup, string names)
        {
            IList<EDSAccountLite1> resultList = null;

            string xml = null;
            xml = LoadData(QueryHelperForTally.ListAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string ledgerParent = string.Empty;

            resultList = new List<EDSAccountLite1>();
            EDSAccountLite1 account = null;
            
            // Split does not trim, so "A, B" yields " B", which only matches text with that
            // leading space; a null names throws here.
            List<string> namesList = names.Split(',').ToList();

            foreach(string name in namesList)
            {
                foreach (XmlNode node in nodeList)
                {
                    account = new EDSAccountLite1();
                    account.CompanyName = this.Company.Name;
                    account.ParentGroupName = node.SelectSingleNode("PARENT").InnerText;
                    account.Name = node.Attributes["NAME"].Value;
                    account.Mobile = node.SelectSingleNode("LEDGERMOBILE").InnerText;
                    account.Email = node.SelectSingleNode("EMAIL").InnerText;
                    account.CompanyName = this.Company.Name;
                    // The whole string is compared, not the current element: "0" splits to one
                    // element, so each ledger is added once, while "0,X" has no special meaning.
                    if (names == "0")
                    {
                        resultList.Add(account);
                    }
                    else
                    {
                        if (byGroup)
                        {
                            if (string.Equals(account.ParentGroupName, name))
                                resultList.Add(account);
                        }
                        else
                        {
                            if (string.Equals(account.Name, name))
                                resultList.Add(account);
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Keeps ledgers whose NAME equals one of names and that have a usable email or a mobile
        /// number; birthday, anniversary and address are always empty strings.
        /// </summary>
        public IList<EDSContact> ListContact(List<string> names)
        {
            IList<EDSContact> resultList = new List<EDSContact>();

            string xml = LoadData(QueryHelperForTally.ListAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string ledgerParent = string.Empty;

            EDSContact contact = null;            

            foreach (string name in names)
            {
                foreach (XmlNode node in nodeList)
                {
                    contact = new EDSContact();
                    contact.CompanyName = this.Company.Name;
                    contact.Name = node.Attributes["NAME"].Value;
                    contact.Mobile = node.SelectSingleNode("LEDGERMOBILE").InnerText;
                    contact.Email = node.SelectSingleNode("EMAIL").InnerText;
                    contact.CompanyName = this.Company.Name;
                    contact.Birthday = string.Empty;
                    contact.Anniversary = string.Empty;
                    contact.Address = string.Empty;

                    // For a matching ledger, a valid email keeps the contact as it is. An email
                    // that RegexUtility.IsValidEmail rejects is cleared, and the contact is kept
                    // only if a mobile is present. With no email, the contact is kept only if it
                    // has a mobile. Example: email "x" with a blank mobile drops the contact;
                    // email "x" with a mobile keeps it with Email empty.
                    if (string.Equals(contact.Name, name))
                    {
                        if (!string.IsNullOrWhiteSpace(contact.Email))
                        {
                            if (RegexUtility.IsValidEmail(contact.Email))
                            {
                                resultList.Add(contact);
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(contact.Mobile))
                                {
                                    contact.Email = string.Empty;
                                    resultList.Add(contact);
                                }                                
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(contact.Mobile))
                            {                                
                                resultList.Add(contact);
                            }
                        }
                    }
                }
            }          

            return resultList;
        }

        #endregion Account

        #region StockItem

        /// <summary>
        /// Selects STOCKITEM entries by a comma-separated list, compared with PARENT when byGroup
        /// is true and with NAME otherwise; only CompanyName and Name are filled, and "0" has no
        /// special meaning here.
        /// </summary>
        public IList<EDSItemLite1> ListItem(bool byGroup, string names)
        {
            IList<EDSItemLite1> resultList = new List<EDSItemLite1>();

            string xml = LoadData(QueryHelperForTally.ListItems(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/STOCKITEM";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string groupName = string.Empty;

            EDSItemLite1 item = null;

            // As in ListAccount, elements are not trimmed and names drive the outer loop, so the
            // order follows names and repeated names repeat results.
            List<string> namesList = names.Split(',').ToList();
            foreach (string name in namesList)
            {
                foreach (XmlNode node in nodeList)
                {
                    item = new EDSItemLite1();
                    item.CompanyName = this.Company.Name;
                    groupName = node.SelectSingleNode("PARENT").InnerText;
                    item.Name = node.Attributes["NAME"].Value;
                    if (byGroup)
                    {
                        if (string.Equals(groupName, name))
                            resultList.Add(item);
                    }
                    else
                    {
                        if (string.Equals(item.Name, name))
                            resultList.Add(item);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Returns every STOCKITEM with its PARENT copied into Group; StockStatusReport uses this
        /// to expand the "0" selection.
        /// </summary>
        public IList<EDSItemLite1> ListItem()
        {
            IList<EDSItemLite1> resultList = new List<EDSItemLite1>();

            string xml = LoadData(QueryHelperForTally.ListItems(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/STOCKITEM";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string groupName = string.Empty;

            EDSItemLite1 item = null;

            foreach (XmlNode node in nodeList)
            {
                item = new EDSItemLite1();
                item.CompanyName = this.Company.Name;
                item.Group = node.SelectSingleNode("PARENT").InnerText;
                item.Name = node.Attributes["NAME"].Value;
                resultList.Add(item);                
            }

            return resultList;
        }

        /// <summary>
        /// Returns every STOCKGROUP by its NAME attribute.
        /// </summary>
        public IList<EDSItemGroup> ListItemGroup()
        {
            IList<EDSItemGroup> resultList = new List<EDSItemGroup>();

            string xml = LoadData(QueryHelperForTally.ListItemGroups(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/STOCKGROUP";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string groupName = string.Empty;

            EDSItemGroup itemGroup = null;

            foreach (XmlNode node in nodeList)
            {
                itemGroup = new EDSItemGroup();
                itemGroup.CompanyName = this.Company.Name;
                itemGroup.Name = node.Attributes["NAME"].Value;
                resultList.Add(itemGroup);
            }

            return resultList;
        }


        /// <summary>
        /// Returns every GODOWN by its NAME attribute; only Name is set on each entry.
        /// </summary>
        public IList<EDSMaterialCenter> ListMaterialCenter()
        {
            string xml = LoadData(QueryHelperForTally.ListMaterialCenter(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/GODOWN";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string groupName = string.Empty;

            IList<EDSMaterialCenter> resultList = new List<EDSMaterialCenter>();
            EDSMaterialCenter materialCenter = null;

            foreach (XmlNode node in nodeList)
            {
                materialCenter = new EDSMaterialCenter();
                materialCenter.Name = node.Attributes["NAME"].Value;
                resultList.Add(materialCenter);
            }

            return resultList;
        }

        #endregion StockItem

        #region Accounts Statement

        /// <summary>
        /// Adds the amounts of all rows of the ledger report to the OPENINGBALANCE read from the
        /// ledger list. Example: opening 500 and rows with amounts 200 and -50 give 650.
        /// </summary>
        public double GetAccountClosingBalance(string ledgerName)
        {
            double accountClosingBalance = 0.0;
            double accountClosingBalanceMain = this.GetAccountClosingBalanceMain(ledgerName);

            string xml = LoadData(QueryHelperForTally.AccountLedgerReport(this.Company.Name, ledgerName));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            XmlNodeList topNodeList = doc.DocumentElement.SelectNodes("/ENVELOPE");
            double transactionBalance = 0.0;

            foreach (XmlNode topTallyMsg in topNodeList)
            {
                // Rows are stored as parallel sibling lists directly under ENVELOPE: the i-th
                // date, debit and credit belong together, so the debit and credit lists need at
                // least as many entries as the date list.
                XmlNodeList dateNodeList = topTallyMsg.SelectNodes("DSPVCHDATE");
                XmlNodeList debitNodeList = topTallyMsg.SelectNodes("DSPVCHDRAMT");
                XmlNodeList creditNodeList = topTallyMsg.SelectNodes("DSPVCHCRAMT");

                for (int i = 0; i < dateNodeList.Count; i++)
                {
                    EDSTransaction transaction = new EDSTransaction();
                    {
                        if (string.IsNullOrWhiteSpace(debitNodeList[i].InnerText))
                            transactionBalance += Convert.ToDouble(creditNodeList[i].InnerText);
                        else
                            transactionBalance += Convert.ToDouble(debitNodeList[i].InnerText);
                    }
                }
            }

            accountClosingBalance = transactionBalance + accountClosingBalanceMain;

            return accountClosingBalance;
        }

        /// <summary>
        /// Returns the OPENINGBALANCE of the first LEDGER whose NAME equals ledgerName exactly,
        /// despite the method's name; returns 0 when no ledger matches or the value does not parse.
        /// </summary>
        private double GetAccountClosingBalanceMain(string ledgerName)
        {
            double accountClosingBalance = 0.0;

            string xml = LoadData(QueryHelperForTally.ListAccount(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);
            string ledgerParent = string.Empty;

            string accountName = string.Empty;
            double closingBalance;

            foreach (XmlNode node in nodeList)
            {
                accountName = node.Attributes["NAME"].Value;
                if (ledgerName.Equals(accountName))
                {
        
                    closingBalance = 0;
                    // TryParse sets closingBalance to 0 on failure, so a malformed value counts as
                    // zero and does not throw; a missing OPENINGBALANCE element still throws.
                    Double.TryParse(node.SelectSingleNode("OPENINGBALANCE").InnerText, out closingBalance);
                    accountClosingBalance = closingBalance;
                    break;
                }
            }

            return accountClosingBalance;
        }

        /// <summary>
        /// Reads a compact date whose first four characters are the year, the next two the month
        /// and the next two the day; text shorter than eight characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private DateTime ConvertPDCdateStringToDate(string dateString)
        {
            int day = Convert.ToInt32(dateString.Substring(6, 2));
            int month = Convert.ToInt32(dateString.Substring(4, 2));
            int year = Convert.ToInt32(dateString.Substring(0, 4));
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Parses day, abbreviated month name and year with the invariant culture. A one-digit day
        /// such as "5" is first padded to "05" because the dd pattern needs two digits; text with
        /// fewer than three hyphen-separated parts throws IndexOutOfRangeException.
        /// </summary>
        private DateTime SetDateTimeValue(string dateString)
        {
            DateTime resultValue = DateTime.MinValue;
            var d1 = dateString.Split('-')[0];
            var d2 = dateString.Split('-')[1];
            var d3 = dateString.Split('-')[2];

            if (d1.Length == 1)
            {
                string dateFormat = string.Format("0{0}-{1}-{2}", d1, d2, d3);
                resultValue = DateTime.ParseExact(dateFormat, "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                resultValue = DateTime.ParseExact(dateString, "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            return resultValue;
        }

        /// <summary>
        /// Reads a numeric day-month-year separated by hyphens; the parts go to the DateTime
        /// constructor, which throws for out-of-range values such as month 13.
        /// </summary>
        private DateTime ConvertStringToDate(string dateString)
        {
            int day = Convert.ToInt32(dateString.Split('-')[0]);
            int month = Convert.ToInt32(dateString.Split('-')[1]);
            int year = Convert.ToInt32(dateString.Split('-')[2]);
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Builds the ledger statement: an opening balance from the ledger list, then one
        /// transaction per report row with a running balance, and then totals. Returns null when
        /// limit is set and the absolute closing balance is below it.
        /// </summary>
        public EDSAccountLedger AccountLedgerReport(string ledgerName, double? limit)
        {
            EDSAccountLedger resultValue = new EDSAccountLedger();
            resultValue.ToDate = DateTime.Now;
            resultValue.CompanyName = this.Company.Name;
            resultValue.AccountName = ledgerName;
            resultValue.OpeningBalance = this.GetAccountClosingBalanceMain(ledgerName);

            string xml = LoadData(QueryHelperForTally.AccountLedgerReport(this.Company.Name, ledgerName));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            XmlNodeList nodeList = doc.DocumentElement.SelectNodes("/ENVELOPE");
            IList<EDSTransaction> transactions = new List<EDSTransaction>();
            double transactionBalance = 0.0;

            foreach (XmlNode node in nodeList)
            {
                XmlNodeList dateNodeList = node.SelectNodes("DSPVCHDATE");
                XmlNodeList typeNameNodeList = node.SelectNodes("DSPVCHTYPE");
                XmlNodeList accountNameNodeList = node.SelectNodes("DSPVCHLEDACCOUNT");
                XmlNodeList debitNodeList = node.SelectNodes("DSPVCHDRAMT");
                XmlNodeList creditNodeList = node.SelectNodes("DSPVCHCRAMT");
                XmlNodeList referenceNumberNodeList = node.SelectNodes("DSPEXPLVCHNUMBER");

                for (int i = 0; i < dateNodeList.Count; i++)
                {
                    EDSTransaction transaction = new EDSTransaction();
                    // Row dates here are numeric day-month-year, unlike the bills report, which
                    // expects month abbreviations.
                    transaction.Date = ConvertStringToDate(dateNodeList[i].InnerText.ToString());
                    transaction.TypeName = typeNameNodeList[i].InnerText;
                    transaction.AccountName = accountNameNodeList[i].InnerText;
                    // Takes the text between the first and second colons and drops its last
                    // character. Example: "No.:42)" gives "42)" and then "42"; text with no colon
                    // throws IndexOutOfRangeException.
                    var reff = referenceNumberNodeList[i].InnerText.Split(':')[1];
                    reff = reff.Remove(reff.Length - 1);
                    transaction.Number = reff;
                    if (string.IsNullOrWhiteSpace(debitNodeList[i].InnerText))
                        transaction.Amount = Convert.ToDouble(creditNodeList[i].InnerText);
                    else
                        transaction.Amount = Convert.ToDouble(debitNodeList[i].InnerText);
                    transactionBalance += transaction.Amount;
                    // The running balance after this row. Example: opening 100 and amounts 30 then
                    // -10 give balances 130 and 120.
                    transaction.Balance = resultValue.OpeningBalance + transactionBalance;

                    transactions.Add(transaction);
                }
            }

            resultValue.Transactions = transactions;
            resultValue.TransactionCount = transactions.Count;
            // Negative amounts are totalled as debit and positive ones as credit, so TotalDebit is
            // zero or negative.
            resultValue.TotalDebit = transactions.Sum(t => t.Amount < 0 ? t.Amount : 0);
            resultValue.TotalCredit = transactions.Sum(t => t.Amount > 0 ? t.Amount : 0);
            resultValue.ClosingBalance = resultValue.OpeningBalance + transactionBalance;

            // Example: limit 100 and a closing balance of -50 give an absolute value of 50, which
            // is below the limit, so the statement is dropped; with no limit it is always
            // returned.
            if (limit != null && Convert.ToDouble(resultValue.ClosingBalance >= 0 ? resultValue.ClosingBalance : resultValue.ClosingBalance * -1) < limit)
            {
                resultValue = null;
            }

            return resultValue;
        }

        /// <summary>
        /// Lists a party's pending bills whose overdue days fall on the reminder schedule set by
        /// dayAfter and dayInterval, and returns null when limit is set and the absolute pending
        /// total is below it.
        /// </summary>
        public EDSBillsReceivable1 BillsReceivableReport(string ledgerName, double? limit, int dayAfter, int dayInterval)
        {
            double accountBalance = 0;
            double totalBillAmount = 0;
            EDSBillsReceivable1 resultValue = new EDSBillsReceivable1();

            resultValue.CompanyName = this.Company.Name;            
            resultValue.AccountName = ledgerName;
            resultValue.ToDate = DateTime.Now;
            string xml = LoadData(QueryHelperForTally.BillsReceivableReport(this.Company.Name, ledgerName, resultValue.FromDate, resultValue.ToDate));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // This balance costs two more LoadData calls through GetAccountClosingBalance, one for
            // the ledger report and one for the ledger list.
            accountBalance = this.GetAccountClosingBalance(ledgerName);
            
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes("/ENVELOPE");
            IList<EDSBill> bills = new List<EDSBill>();

            foreach (XmlNode node in nodeList)
            {
                // Bill fields sit in parallel sibling lists under ENVELOPE: the i-th BILLFIXED,
                // BILLCL, BILLDUE and BILLOVERDUE describe one bill, and BILLFIXED carries the
                // party, date and reference.
                XmlNodeList fixedPartyLedgerNodeList = node.SelectNodes("BILLFIXED");
                XmlNodeList closingAmountNodeList = node.SelectNodes("BILLCL");
                XmlNodeList dueNodeList = node.SelectNodes("BILLDUE");
                XmlNodeList overDueNodeList = node.SelectNodes("BILLOVERDUE");

                for (int i = 0; i < fixedPartyLedgerNodeList.Count; i++)
                {
                    EDSBill bill = new EDSBill();
                    string account = fixedPartyLedgerNodeList[i].SelectSingleNode("BILLPARTY").InnerText;

                    // Bills of other parties are skipped before any parsing, so they neither
                    // appear in the list nor count toward totalBillAmount.
                    if (!account.Equals(ledgerName))
                    {
                         continue;
                    }
                                          
                    bill.Date = SetDateTimeValue(fixedPartyLedgerNodeList[i].SelectSingleNode("BILLDATE").InnerText);
                    bill.ReferenceNumber = fixedPartyLedgerNodeList[i].SelectSingleNode("BILLREF").InnerText;
                    bill.PendingAmount = Convert.ToDouble(closingAmountNodeList[i].InnerText);
                    bill.DueDate = SetDateTimeValue(dueNodeList[i].InnerText.ToString());
                    // A blank overdue value counts as 0 days.
                    bill.ExceededDays = Convert.ToInt32(overDueNodeList[i].InnerText == string.Empty ? "0" : overDueNodeList[i].InnerText);

                    // With dayAfter 0, a bill is kept when it is exactly 0 days overdue or its
                    // overdue days are a multiple of dayInterval + 1. Example: dayInterval 6 keeps
                    // 0, 7, 14 and so on; dayInterval -1 divides by zero and throws.
                    if (dayAfter == 0)
                    {
                        if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                        {
                            bills.Add(bill);
                        }
                    }
                    else
                    {
                        // With any other dayAfter, the bill must be at least dayAfter days
                        // overdue, and then either exactly dayAfter or a multiple of dayInterval +
                        // 1 counted from zero, not from dayAfter. Example: dayAfter 10 and
                        // dayInterval 6 keep 10, 14, 21 and 28.
                        if (bill.ExceededDays >= dayAfter)
                        {
                            if (bill.ExceededDays - dayAfter == 0 || bill.ExceededDays % (dayInterval + 1) == 0)
                            {                                
                                bills.Add(bill);
                            }
                        }
                    }
                    // Every bill of the party is added here, whether selected or not, so
                    // AccountBalance subtracts all of the party's pending bills.
                    totalBillAmount += bill.PendingAmount;
                }
            }

            resultValue.Bills = bills;
            resultValue.BillCount = bills.Count;
            // Only negative values are summed for both totals; positive amounts do not count.
            resultValue.TotalAmount = bills.Sum(t => t.TotalAmount < 0 ? t.TotalAmount : 0);
            resultValue.PendingAmount = bills.Sum(t => t.PendingAmount < 0 ? t.PendingAmount : 0);

            // The limit test uses the absolute value of the negative pending total. When the
            // result is kept, AccountBalance is the ledger balance minus all pending amounts.
            // Example: a balance of 1000 and pending bills of 300 and 200 give 500.
            if (limit != null && Convert.ToDouble(resultValue.PendingAmount >= 0 ? resultValue.PendingAmount : resultValue.PendingAmount * -1) < limit)
            {
                resultValue = null;
            }
            else
            {
                resultValue.LedgerBalance = accountBalance;
                resultValue.AccountBalance = accountBalance - totalBillAmount;
            }

            return resultValue;
        }

        /// <summary>
        /// Returns the post-dated vouchers for one party dated exactly dayBefore days from now,
        /// optionally only those with an amount of at least limit.
        /// </summary>
        public IList<EDSPDC> PDCReport(string ledgerName, double? limit, int dayBefore)
        {
            IList<EDSPDC> resultValue = new List<EDSPDC>();

            // Only the calendar date is compared below, so the time of day does not matter; a
            // negative dayBefore looks into the past.
            DateTime currentDate = DateTime.Now.AddDays(dayBefore);            

            string xml = LoadData(QueryHelperForTally.PDCReport(this.Company.Name));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);            

            string path = "/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE";
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes(path);

            foreach (XmlNode node in nodeList)
            {
                EDSPDC pdc = new EDSPDC();
                XmlNode voucherNode = node.SelectSingleNode("VOUCHER");
                // Every TALLYMESSAGE must hold a VOUCHER with PARTYLEDGERNAME and DATE; the date
                // is parsed before the party check, so a malformed date in any voucher throws even
                // when it belongs to another party.
                string partyLedgerName = voucherNode.SelectSingleNode("PARTYLEDGERNAME").InnerText;

                pdc.Date = ConvertPDCdateStringToDate(voucherNode.SelectSingleNode("DATE").InnerText);
                if (partyLedgerName == ledgerName && pdc.Date.Date == currentDate.Date)
                {
                    pdc.Narration = voucherNode.SelectSingleNode("NARRATION").InnerText;
                    // The amount comes from the first ALLLEDGERENTRIES.LIST entry only.
                    pdc.Amount = Convert.ToDouble(voucherNode.SelectSingleNode("ALLLEDGERENTRIES.LIST").SelectSingleNode("AMOUNT").InnerText);
                    if (limit.HasValue)
                    {
                        // The raw signed amount is compared, with no absolute value as in the
                        // other reports, so a negative amount falls below any positive limit.
                        if (pdc.Amount >= limit)
                        {
                            resultValue.Add(pdc);
                        }
                    }
                    else
                    {
                        resultValue.Add(pdc);
                    }
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Reports closing stock for the chosen items or item groups at one material center or at
        /// all of them, optionally filtered by stockQuantity against limit, and totals the
        /// quantities.
        /// </summary>
        public EDSStockStatus StockStatusReport(string itemOrGroupNames, string materialCenterName, byte stockQuantity, double? limit, bool isGroup)
        {
            EDSStockStatus stockStatus = new EDSStockStatus();
            IList<EDSStock> resultValue = new List<EDSStock>();
            stockStatus.CompanyName = this.Company.Name;
             stockStatus.GodownName = materialCenterName;
             stockStatus.StatusDate = DateTime.Now;

            string xmlString = LoadData(QueryHelperForTally.StockStatusReportMcWise(this.Company.Name));

            string parentTag = "/ENVELOPE";
            string[] namesArray =null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlString);

            // "0" selects all items in both modes. In group mode, other values are group names
            // expanded to item names through ListItem(true, ...); otherwise they are item names
            // used as given, untrimmed.
            if (isGroup)
            {
                if (itemOrGroupNames == "0")
                    namesArray = this.ListItem().Select(t => t.Name).ToArray();
                else
                    namesArray = this.ListItem(isGroup, itemOrGroupNames).Select(t => t.Name).ToArray();
            }
            else
            {
                if (itemOrGroupNames == "0")
                    namesArray = this.ListItem().Select(t => t.Name).ToArray();
                else
                    namesArray = itemOrGroupNames.Split(',');
            }

            // Each DSPACCNAME under ENVELOPE starts one item's block; the sibling nodes that
            // follow it hold its stock figures.
            XmlNodeList nodeList = xmlDoc.DocumentElement.SelectNodes(parentTag);            
            foreach (XmlNode node in nodeList)
            {
                XmlNodeList nodeListTemp = node.SelectNodes("DSPACCNAME");
                foreach (XmlNode nodeTemp in nodeListTemp)
                {
                    EDSStock item = new EDSStock();
                    string strTemp = nodeTemp.InnerText;
                    if (namesArray.Contains(strTemp))
                    {
                        XmlNode stockNode = null;
                        // With "All", the node right after the name holds the overall stock.
                        // Otherwise the block is read as the name, an info node, then pairs of
                        // center and stock nodes. The loop steps two siblings at a time until a
                        // center's text matches exactly, and gives up at the end of the parent or
                        // at the next DSPACCNAME.
                        if (materialCenterName.Equals("All"))
                        {
                            stockNode = nodeTemp.NextSibling;
                        }
                        else
                        {
                            XmlNode infoNode = nodeTemp.NextSibling;
                            XmlNode centerNode = infoNode.NextSibling;
                            stockNode = centerNode.NextSibling;
                            while (centerNode.InnerText != materialCenterName)
                            {
                                XmlNode nextNode = stockNode.NextSibling;
                                if (nextNode == null || nextNode.Name == "DSPACCNAME")
                                {
                                    stockNode = null;
                                    break;
                                }
                                centerNode = nextNode;
                                stockNode = centerNode.NextSibling;
                            }
                        }

                        // An item with no matching center is left out rather than reported with
                        // zero stock.
                        if (stockNode != null)
                        {
                            item.ItemName = nodeTemp.InnerText;
                            XmlNode quantityNode = stockNode.SelectSingleNode("DSPSTKCL/DSPCLQTY");

                            // DSPCLQTY holds a number and a unit separated by a space, so "12 kg"
                            // gives 12 and "kg". Empty text gives 0 and an empty unit. Text
                            // without a space makes the unit lookup throw
                            // IndexOutOfRangeException, and the number is parsed with the current
                            // culture.
                            item.ClosingStock = quantityNode.InnerText == string.Empty ? 0 : double.Parse(quantityNode.InnerText.Split(' ')[0]);
                            item.UnitName = quantityNode.InnerText == string.Empty ? string.Empty : quantityNode.InnerText.Split(' ')[1];
                            resultValue.Add(item);
                        }
                    }
                }
            }

            // stockQuantity picks the comparison: 0 keeps stock above limit, 1 keeps stock equal
            // to it, and 2 keeps stock below it. Any other value, or a null limit, keeps every
            // item. Example: limit 5 with stockQuantity 2 keeps an item holding 4.9 and drops one
            // holding 5.
            if (limit.HasValue)
            {
                if (stockQuantity == 0)
                {
                    resultValue = (from t in resultValue
                                   where t.ClosingStock > limit.GetValueOrDefault()
                                   select t).ToList();
                }
                else if (stockQuantity == 1)
                {
                    resultValue = (from t in resultValue
                                   where t.ClosingStock == limit.GetValueOrDefault()
                                   select t).ToList();
                }
                else if (stockQuantity == 2)
                {
                    resultValue = (from t in resultValue
                                   where t.ClosingStock < limit.GetValueOrDefault()
                                   select t).ToList();
                }
            }

            stockStatus.Stocks = resultValue;
            stockStatus.ItemCount = resultValue.Count;
            // Quantities are added regardless of unit, so items measured in different units are
            // summed as plain numbers.
            stockStatus.TotalQuantity = resultValue.Sum(t => t.ClosingStock);

            return stockStatus;
        }

        #endregion Accounts Statement

        #endregion Public Methods
    }
}
