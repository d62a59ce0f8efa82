using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Services.Common.Utilities;
using Zalviria.Data.SqlLite;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// This class is responsible for managing contact.
    /// </summary>
    [Serializable]
    public class Contact : DALBase, IDisposable
    {
        #region Constructor

        public Contact()
        {
        }

        #endregion Constructor

        #region Destructor

        public void Dispose()
        {
        }

        #endregion Destructor

        #region Public

        /// <summary>
        /// This method returns all contact fields.
        /// </summary>
        /// <returns>An IDictionary containing all contact field in key value pair, field caption will be in key part and field name will be in value part.</returns>
        public IDictionary<string, string> Fields()
        {
            SQLiteCommand cmd = null;
            IDictionary<string, string> fields = null;

            try
            {
                cmd = CreateCommand(QueryHelper.GetContactFields());

                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    fields = new Dictionary<string, string>();

                    while (dataReader.Read())
                    {
                        fields.Add(GetValue<string>(dataReader, "FieldName"), GetValue<string>(dataReader, "FieldValue"));
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactFieldListingFailed, "Error while loading contact fields from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return fields;
        }

        /// <summary>
        /// This method returns all contact from storage.
        /// </summary>
        /// <param name="fieldName">SQL layer internal table column name of a field on which search will be performed.</param>
        /// <param name="fieldValue">Filter value.</param>
        /// <returns>List of contact.</returns>
        public List<EContact> ListContact(string fieldName, string fieldValue)
        {
            SQLiteCommand cmd = null;
            List<EContact> contacts = null;
            EContact contact = null;
            try
            {
                contacts = new List<EContact>();

                // Create command and fire query
                cmd = CreateCommand(QueryHelper.ListContact(fieldName, fieldValue));
                AddInParameter(cmd, "@FieldValue", DbType.String, fieldValue);

                // Execute query
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        contact = new EContact();
                        contact.ID = GetValue<long>(dataReader, "ID");
                        contact.Name = GetValue<string>(dataReader, "Name");
                        contact.Company = GetValue<string>(dataReader, "Company");
                        contact.Email = GetValue<string>(dataReader, "Email");
                        contact.AlternateEmail = GetValue<string>(dataReader, "AlternateEmail");
                        contact.Mobile = GetValue<string>(dataReader, "Mobile");
                        contact.AlternateMobile = GetValue<string>(dataReader, "AlternateMobile");
                        contact.Address = GetValue<string>(dataReader, "Address");
                        contact.Description = GetValue<string>(dataReader, "Description");
                        contact.GroupID = GetValue<long>(dataReader, "GroupID");
                        contact.Birthday = GetValue<string>(dataReader, "DateOfBirth");
                        contact.Anniversary = GetValue<string>(dataReader, "AnniversaryDate");
                        contact.Status = GetValue<bool>(dataReader, "Status");
                        contact.DND = GetValue<bool>(dataReader, "DoNotDisturb");
                        contact.DNDString = contact.DND ? "Yes" : "No";
                        contact.GroupName = GetValue<string>(dataReader, "GroupName");

                        // Add contact to generic list
                        contacts.Add(contact);
                    } // End of looping
                } // End of raeder
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return contacts;
        }

        /// <summary>
        /// This method saves a contact to the storage.
        /// </summary>
        /// <param name="contact">Contact entity.</param>
        /// <returns>Saved contact identifier.</returns>
        public long SaveContact(EContact contact)
        {
            SQLiteCommand cmd = null;
            long id = 0;

            try
            {
                cmd = CreateCommand(QueryHelper.GetContact());

                // If the customer already exists then
                // call edit method
                bool exists = IsContactExists(cmd, contact.ID);
                DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {
                    cmd = CreateCommand(QueryHelper.EditContact());
                    EditContact(contact, cmd);
                }
                else
                {
                    // Else fire save query
                    cmd = CreateCommand(QueryHelper.SaveContact());
                    id = contact.ID = AddContact(contact, cmd);
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactAdditionFailed, "Error while saving contact to database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            // Returns contact ID
            return id;
        }

        /// <summary>
        /// This method imports contact from excel file to pre-defined contact group to database.
        /// </summary>
        /// <param name="file">File location.</param>
        /// <param name="sheet">Excel sheet to get.</param>
        public long Import(string file, string sheet)
        {
            SQLiteCommand cmd = null;
            List<EContact> contacts = null;
            SQLiteTransaction trans = null;

            bool isSuccess = false;

            long count = 0;

            try
            {
                contacts = ListContactFromExcel(file, sheet);
                trans = BeginTransaction();

                foreach (EContact contact in contacts)
                {
                    if (!string.IsNullOrWhiteSpace(contact.Email))
                    {
                        if (IsContactEmailExist(contact.Name, contact.Email, cmd, trans))
                        {
                            cmd = CreateCommand(QueryHelper.EditContactByEmail(), trans);
                            EditContact(contact, cmd);
                        }
                        else
                        {
                            cmd = CreateCommand(QueryHelper.SaveContact(), trans);
                            AddContact(contact, cmd);
                        }
                    }
                    else
                    {
                        if (IsContactMobileExists(contact.Name, contact.Mobile, cmd, trans))
                        {
                            cmd = CreateCommand(QueryHelper.EditContactByMobile(), trans);
                            EditContact(contact, cmd);
                        }
                        else
                        {
                            cmd = CreateCommand(QueryHelper.SaveContact(), trans);
                            AddContact(contact, cmd);
                        }
                    }

                    count++;
                }

                isSuccess = true;
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactExportFailed, "Error while importing contact from database.");
            }
            finally
            {
                DropCommand(cmd, false);
                EndTransaction(trans, isSuccess);
            }

            return count;
        }

        /// <summary>
        /// This method imports all the contacts from DSLogic
        /// </summary>
        /// <param name="companyCode">Busy company to load</param>
        /// <param name="configurationID">specifc business in company settings</param>
        /// <param name="codes">included groups to be loaded</param>
        /// <param name="groupID">local list of alert contact goup name</param>
        /// <returns>number of contact loaded to the local contact group</returns>
        public long Import(string companyCode, long configurationID, List<long> codes, long groupID)
        {
            SQLiteCommand cmd = null;
            List<EContact> contacts = null;
            SQLiteTransaction trans = null;
            bool isSuccess = false;
            long count = 0;
            try
            {
                contacts = ListContactFromBusy(companyCode, configurationID, codes, groupID);
                trans = BeginTransaction();

                foreach (EContact contact in contacts)
                {
                    if (!string.IsNullOrWhiteSpace(contact.Email))
                    {
                        if (IsContactEmailExist(contact.Name, contact.Email, cmd, trans))
                        {
                            cmd = CreateCommand(QueryHelper.EditContactByEmail(), trans);
                            EditContact(contact, cmd);
                        }
                        else
                        {
                            cmd = CreateCommand(QueryHelper.SaveContact(), trans);
                            AddContact(contact, cmd);
                        }
                    }
                    else
                    {
                        if (IsContactMobileExists(contact.Name, contact.Mobile, cmd, trans))
                        {
                            cmd = CreateCommand(QueryHelper.EditContactByMobile(), trans);
                            EditContact(contact, cmd);
                        }
                        else
                        {
                            cmd = CreateCommand(QueryHelper.SaveContact(), trans);
                            AddContact(contact, cmd);
                        }
                    }

                    count++;
                }

                isSuccess = true;
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactExportFailed, "Error while importing contact from database.");
            }
            finally
            {
                DropCommand(cmd, false);
                EndTransaction(trans, isSuccess);
            }

            return count;
        }

        /// <summary>
        /// This method imports all the contact from Tally
        /// </summary>
        /// <param name="companyCode">company to be searched</param>
        /// <param name="configurationID">business in setting, configuration identity</param>
        /// <param name="accountsName">list of names contact, need to get </param>
        /// <param name="groupID">local contact group id</param>
        /// <returns>number of contact loaded to the local contact group</returns>
        public long Import(string companyCode, long configurationID, List<string> accountsName, long groupID)
        {
            SQLiteCommand cmd = null;
            List<EContact> contacts = null;
            SQLiteTransaction trans = null;
            bool isSuccess = false;
            long count = 0;
            try
            {
                contacts = ListContactFromTally(companyCode, configurationID, accountsName, groupID);
                trans = BeginTransaction();

                foreach (EContact localContact in contacts)
                {
                    if (!string.IsNullOrWhiteSpace(localContact.Email))
                    {
                        if (IsContactEmailExist(localContact.Name, localContact.Email, cmd, trans))
                        {
                            cmd = CreateCommand(QueryHelper.EditContactByEmail(), trans);
                            EditContact(localContact, cmd);
                        }
                        else
                        {
                            cmd = CreateCommand(QueryHelper.SaveContact(), trans);
                            AddContact(localContact, cmd);
                        }
                    }
                    else
                    {
                        if (IsContactMobileExists(localContact.Name, localContact.Mobile, cmd, trans))
                        {
                            cmd = CreateCommand(QueryHelper.EditContactByMobile(), trans);
                            EditContact(localContact, cmd);
                        }
                        else
                        {
                            cmd = CreateCommand(QueryHelper.SaveContact(), trans);
                            AddContact(localContact, cmd);
                        }
                    }

                    count++;
                }

                isSuccess = true;
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactExportFailed, "Error while importing contact from database.");
            }
            finally
            {
                DropCommand(cmd, false);
                EndTransaction(trans, isSuccess);
            }

            return count;
        }

        /// <summary>
        /// This method returns all contact from storage.
        /// </summary>
        /// <param name="date">Current date.</param>
        /// <param name="isbirthDay">true if you want to search for birthday and false if you want to search for anniversary.</param>
        /// <returns>List of contact.</returns>
        public List<EContact> ListContact(string date, bool isbirthDay)
        {
            SQLiteCommand cmd = null;
            List<EContact> contacts = null;
            EContact contact = null;
            try
            {
                contacts = new List<EContact>();

                // Create command and fire query
                cmd = CreateCommand(QueryHelper.ListContactToWish(date.Split(',')[0], isbirthDay));
                AddInParameter(cmd, "@Date", DbType.String, date.Split(',')[0]);

                // Execute query
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        contact = new EContact();
                        contact.ID = GetValue<long>(dataReader, "ID");
                        contact.Name = GetValue<string>(dataReader, "Name");
                        contact.Company = GetValue<string>(dataReader, "Company");
                        contact.Email = GetValue<string>(dataReader, "Email");
                        contact.AlternateEmail = GetValue<string>(dataReader, "AlternateEmail");
                        contact.Mobile = GetValue<string>(dataReader, "Mobile");
                        contact.AlternateMobile = GetValue<string>(dataReader, "AlternateMobile");
                        contact.Address = GetValue<string>(dataReader, "Address");
                        contact.Description = GetValue<string>(dataReader, "Description");
                        contact.GroupID = GetValue<long>(dataReader, "GroupID");
                        contact.Birthday = GetValue<string>(dataReader, "DateOfBirth");
                        contact.Anniversary = GetValue<string>(dataReader, "AnniversaryDate");
                        contact.Status = GetValue<bool>(dataReader, "Status");
                        contact.DND = GetValue<bool>(dataReader, "DoNotDisturb");

                        // Add contact to generic list
                        contacts.Add(contact);
                    } // End of looping
                } // End of raeder
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return contacts;
        }

        /// <summary>
        /// Returns contact by group
        /// </summary>
        /// <param name="groupID">Identity of contact group.</param>
        /// <returns>List of contact.</returns>
        public List<EContact> ListByGroup(long groupID)
        {
            SQLiteCommand cmd = null;
            List<EContact> contacts = null;
            EContact contact = null;
            try
            {
                contacts = new List<EContact>();

                // Create command and fire query
                cmd = CreateCommand(QueryHelper.ListContactByGroup());

                AddInParameter(cmd, "@GroupID", DbType.Int64, groupID);

                // Execute query
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        contact = new EContact();
                        contact.ID = GetValue<long>(dataReader, "ID");
                        contact.Name = GetValue<string>(dataReader, "Name");
                        contact.Company = GetValue<string>(dataReader, "Company");
                        contact.Email = GetValue<string>(dataReader, "Email");
                        contact.AlternateEmail = GetValue<string>(dataReader, "AlternateEmail");
                        contact.Mobile = GetValue<string>(dataReader, "Mobile");
                        contact.AlternateMobile = GetValue<string>(dataReader, "AlternateMobile");
                        contact.Address = GetValue<string>(dataReader, "Address");
                        contact.Description = GetValue<string>(dataReader, "Description");
                        contact.GroupID = GetValue<long>(dataReader, "GroupID");
                        contact.Birthday = GetValue<string>(dataReader, "DateOfBirth");
                        contact.Anniversary = GetValue<string>(dataReader, "AnniversaryDate");
                        contact.Status = GetValue<bool>(dataReader, "Status");
                        contact.DND = GetValue<bool>(dataReader, "DoNotDisturb");

                        // Add contact to generic list
                        contacts.Add(contact);
                    } // End of looping
                } // End of raeder
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return contacts;
        }

        /// <summary>
        /// This method returns an instance of EContact entity which
        /// has given identity.
        /// </summary>
        /// <param name="id">Desired contact identity.</param>
        /// <returns>EContact entity.</returns>
        public EContact Get(long id)
        {
            SQLiteCommand cmd = null;
            EContact contact = null;

            try
            {
                cmd = CreateCommand(QueryHelper.GetContact());
                AddInParameter(cmd, "@ID", DbType.Int64, id);

                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        contact = new EContact();
                        contact.ID = GetValue<long>(dataReader, "ID");
                        contact.Name = GetValue<string>(dataReader, "Name");
                        contact.Company = GetValue<string>(dataReader, "Company");
                        contact.Email = GetValue<string>(dataReader, "Email");
                        contact.AlternateEmail = GetValue<string>(dataReader, "AlternateEmail");
                        contact.Mobile = GetValue<string>(dataReader, "Mobile");
                        contact.AlternateMobile = GetValue<string>(dataReader, "AlternateMobile");
                        contact.Address = GetValue<string>(dataReader, "Address");
                        contact.Description = GetValue<string>(dataReader, "Description");
                        contact.GroupID = GetValue<long>(dataReader, "GroupID");
                        contact.Birthday = GetValue<string>(dataReader, "DateOfBirth");
                        contact.Anniversary = GetValue<string>(dataReader, "AnniversaryDate");
                        contact.Status = GetValue<bool>(dataReader, "Status");
                        contact.DND = GetValue<bool>(dataReader, "DoNotDisturb");
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return contact;
        }

        /// <summary>
        /// This method returns an instance of EContact entity which
        /// matches given recipient.
        /// </summary>
        /// <param name="recipient">Email or Mobile associated with one or more contact.</param>
        /// <param name="isSMS">true if recipient is mobile number, false  if recipient is email address.</param>
        /// <returns>EContact entity.</returns>
        public EContact Get(string recipient, bool isSMS)
        {
            SQLiteCommand cmd = null;
            EContact contact = null;

            try
            {
                cmd = CreateCommand(QueryHelper.Get(recipient, isSMS));
                AddInParameter(cmd, "@Recipient", DbType.String, recipient);

                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    contact = new EContact();
                    if (dataReader.Read())
                    {
                        contact.Name = GetValue<string>(dataReader, "Name");
                        contact.Company = GetValue<string>(dataReader, "Company");
                        contact.Email = GetValue<string>(dataReader, "Email");
                        contact.Mobile = GetValue<string>(dataReader, "Mobile");
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return contact;
        }

        /// <summary>
        /// This method deletes a set of contacts whose ID is in a provided list.
        /// </summary>
        /// <param name="id">List containing IDs of contacts to be deleted</param>
        public void Delete(List<long> id)
        {
            SQLiteCommand cmd = null;

            try
            {
                cmd = CreateCommand(QueryHelper.DeleteContact(id));
                for (int i = 0; i < id.Count; i++)
                    AddInParameter(cmd, "@ID" + i, DbType.Int64, id[i]);
                ExecuteQuery(cmd);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactDeletionFailed, "Error while deleting contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// This method checks whether a contact exists or not.
        /// </summary>
        /// <param name="email">Email of contact.</param>
        /// <returns>true if contact exist, false otherwise.</returns>
        public bool IsContactExist(string email)
        {
            bool isExist = false;

            SQLiteCommand cmd = null;

            try
            {
                cmd = CreateCommand(QueryHelper.IsMailExists());

                AddInParameter(cmd, "@mail", DbType.String, email.ToLower());

                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                    {
                        isExist = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return isExist;
        }

        #endregion Public

        #region Private

        /// <summary>
        /// This method finds id of group in which a contact to be added.
        /// </summary>
        /// <param name="groupName">Group name provided by user.</param>
        /// <returns>Group ID.</returns>
        private long GetGroupID(string groupName)
        {
            long groupID = 0;

            // Create and obnect contact group object
            ContactGroup group = new ContactGroup();

            // Check if group already exist then
            // fetch and return ID
            if (group.IsGroupExist(groupName))
            {
                var groups = group.List(string.Empty, string.Empty, false);
                var groupData = groups.Where(t => t.Name == groupName).FirstOrDefault();
                groupID = groupData.ID;
            }
            else
            {
                // else save a group and return ID
                EContactGroup contactGroup = new EContactGroup { Name = groupName, Status = true };
                groupID = group.Save(contactGroup);
            }

            return groupID;
        }

        /// <summary>
        /// This method says whether a mail exists or not.
        /// </summary>
        /// <param name="mail">Email of contact.</param>
        /// <returns>true if contact exist, false otherwise.</returns>
        private bool IsMailExists(string mail)
        {
            bool isExist = false;
            SQLiteCommand cmd = null;

            try
            {
                cmd = CreateCommand(QueryHelper.IsMailExists());
                AddInParameter(cmd, "@mail", DbType.String, mail);

                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        isExist = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }
            finally
            {
                DropCommand(cmd);
            }

            return isExist;
        }

        /// <summary>
        /// This method returns all contact from Tally.
        /// </summary>
        /// <param name="companyName">Company to be searched.</param>
        /// <param name="configurationID">Configuration identity.</param>
        /// <param name="accountsName">Names of accounts to get.</param>
        /// <param name="groupID">Local contact group id.</param>
        /// <returns>List of contact.</returns>
        private List<EContact> ListContactFromTally(string companyName, long configurationID, List<string> accountsName, long groupID)
        {
            IList<EDSContact> dsContacts = null;
            EContact contact = null;
            EDataConfiguration configuration = null;

            // Create an empty generic list
            List<EContact> contacts = new List<EContact>();

            using (DataConfiguration config = new DataConfiguration())
            {
                configuration = config.Get(configurationID);
            }

            if (configuration != null)
            {
                using (DataStoreManager manager = new DataStoreManager())
                {
                    manager.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(configuration.ApplicationType);
                    manager.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(configuration.DatabaseType);
                    manager.DatabaseStore = configuration.DatabaseStore;
                    manager.CompanyCode = companyName;
                    dsContacts = manager.ListContact(accountsName);
                }

                foreach (EDSContact dsContact in dsContacts)
                {
                    // Create instance of contact entity
                    contact = new EContact();

                    // Set all field from data store contact to the Contact entity

                    contact.Name = dsContact.Name.Trim();
                    contact.Email = dsContact.Email.Trim();
                    contact.AlternateEmail = string.Empty;
                    contact.Company = dsContact.CompanyName;
                    contact.Mobile = dsContact.Mobile.Trim();
                    contact.AlternateMobile = string.Empty;
                    contact.Address = dsContact.Address;
                    contact.Status = true;
                    contact.DND = false;

                    if (!string.IsNullOrEmpty(dsContact.Birthday))
                    {
                        dsContact.Birthday = DateTime.ParseExact(dsContact.Birthday, "yyyyMMdd", CultureInfo.InvariantCulture).ToString(Utility.DateFormat);
                    }

                    if (!string.IsNullOrEmpty(dsContact.Anniversary))
                    {
                        dsContact.Anniversary = DateTime.ParseExact(dsContact.Anniversary, "yyyyMMdd", CultureInfo.InvariantCulture).ToString(Utility.DateFormat);
                    }

                    contact.Birthday = dsContact.Birthday;
                    contact.Anniversary = dsContact.Anniversary;
                    contact.GroupID = groupID;

                    // Add contact to generic list
                    contacts.Add(contact);
                }
            }

            // Return contact list
            return contacts;
        }

        /// <summary>
        /// This method list all the contact from DSLogic
        /// </summary>
        /// <param name="companyCode">Company to load.</param>
        /// <param name="configurationID">Configuration identity.</param>
        /// <param name="codes">Included groups to be loaded.</param>
        /// <param name="groupID">Local contact group id.</param>
        /// <returns>List of contact.</returns>
        private List<EContact> ListContactFromBusy(string companyCode, long configurationID, List<long> codes, long groupID)
        {
            IList<EDSContact> dsContacts = null;
            EContact contact = null;
            EDataConfiguration configuration = null;

            // Create an empty generic list
            List<EContact> contacts = new List<EContact>();

            using (DataConfiguration config = new DataConfiguration())
            {
                configuration = config.Get(configurationID);
            }

            if (configuration != null)
            {
                using (DataStoreManager manager = new DataStoreManager())
                {
                    manager.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(configuration.ApplicationType);
                    manager.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(configuration.DatabaseType);
                    manager.DatabaseStore = configuration.DatabaseStore;
                    manager.CompanyCode = companyCode;
                    dsContacts = manager.ListContact(codes);
                }

                foreach (EDSContact dsContact in dsContacts)
                {
                    // Create instance of contact entity
                    contact = new EContact();

                    // Set all field from data store contact to the Contact entity

                    contact.Name = dsContact.Name.Trim();
                    contact.Email = dsContact.Email.Trim();
                    contact.AlternateEmail = string.Empty;
                    contact.Company = dsContact.CompanyName;
                    contact.Mobile = dsContact.Mobile.Trim();
                    contact.AlternateMobile = string.Empty;
                    contact.Address = dsContact.Address;
                    contact.Status = true;
                    contact.DND = false;

                    if (!string.IsNullOrEmpty(dsContact.Birthday))
                    {
                        dsContact.Birthday = DateTime.ParseExact(dsContact.Birthday, "yyyyMMdd", CultureInfo.InvariantCulture).ToString(Utility.DateFormat);
                    }

                    if (!string.IsNullOrEmpty(dsContact.Anniversary))
                    {
                        dsContact.Anniversary = DateTime.ParseExact(dsContact.Anniversary, "yyyyMMdd", CultureInfo.InvariantCulture).ToString(Utility.DateFormat);
                    }

                    contact.Birthday = dsContact.Birthday;
                    contact.Anniversary = dsContact.Anniversary;
                    contact.GroupID = groupID;

                    // Add contact to generic list
                    contacts.Add(contact);
                }
            }

            // Return contact list
            return contacts;
        }

        /// <summary>
        /// This method returns all contact from Excel.
        /// </summary>
        /// <param name="file">File location.</param>
        /// <param name="sheet">Excel sheet to get.</param>
        /// <returns>List of contact.</returns>
        private List<EContact> ListContactFromExcel(string file, string sheet)
        {
            EContact contact = null;

            // Create an empty generic list
            List<EContact> contacts = new List<EContact>();

            OleDbConnection connection = null;

            DataSet ds = null;

            OleDbDataAdapter adapter = null;

            try
            {
                OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
                builder.Provider = "Microsoft.ACE.OLEDB.12.0";
                builder.DataSource = file;
                builder["Extended Properties"] = "Excel 12.0 Xml;HDR=YES";

                connection = new OleDbConnection(builder.ConnectionString);

                adapter = new OleDbDataAdapter(string.Format("select * from [{0}$]", (sheet ?? string.Empty).Replace("]", string.Empty)), connection);
                adapter.TableMappings.Add("Table", "Contact");

                ds = new DataSet();

                adapter.Fill(ds);

                // Get all row on by one
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if ((!string.IsNullOrWhiteSpace(row["Name"].ToString())) &&
                        (!string.IsNullOrWhiteSpace(row["Email"].ToString()) || !string.IsNullOrWhiteSpace(row["Mobile"].ToString())) &&
                        !string.IsNullOrWhiteSpace(row["Company"].ToString()) && !string.IsNullOrWhiteSpace(row["Group"].ToString()))
                    {
                        // Create instance of contact entity
                        contact = new EContact();

                        // Set all field from Excel source the Contact entity

                        contact.Name = row["Name"].ToString().Trim();
                        contact.Email = row["Email"].ToString().Trim();
                        contact.AlternateEmail = row["Alternate Email"].ToString().Trim();
                        contact.Company = row["Company"].ToString().Trim();
                        contact.Mobile = row["Mobile"].ToString().Trim();
                        contact.AlternateMobile = row["Alternate Mobile"].ToString();
                        contact.Status = (row["Status"].ToString().Trim() == "True" ? true : false);
                        contact.DND = (row["DND"].ToString().Trim() == "True" ? true : false);
                        contact.Birthday = row["Birthday"].ToString().Trim();
                        contact.Anniversary = row["Anniversary"].ToString().Trim();
                        contact.Address = row["Address"].ToString().Trim();
                        contact.Description = row["Description"].ToString().Trim();
                        string groupName = row["Group"].ToString().Trim();
                        contact.GroupID = GetGroupID(groupName);

                        // Add contact to generic list
                        contacts.Add(contact);
                    }
                } // End of looping
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }

                if (ds != null) ds.Dispose();
            }

            // Return contact list
            return contacts;
        }

        /// <summary>
        /// This method saves contact to database.
        /// </summary>
        /// <param name="contact">Object of Contact.</param>
        /// <param name="cmd">Sql command object.</param>
        /// <returns>Id of added contact.</returns>
        private long AddContact(EContact contact, SQLiteCommand cmd)
        {
            long id = 0;

            try
            {
                // Add all parameters with their respective values
                AddInParameter(cmd, "@Name", DbType.String, contact.Name);
                AddInParameter(cmd, "@Company", DbType.String, contact.Company);
                AddInParameter(cmd, "@Email", DbType.String, contact.Email);
                AddInParameter(cmd, "@AlternateEmail", DbType.String, contact.AlternateEmail);
                AddInParameter(cmd, "@Mobile", DbType.String, contact.Mobile);
                AddInParameter(cmd, "@AlternateMobile", DbType.String, contact.AlternateMobile);
                AddInParameter(cmd, "@Address", DbType.String, contact.Address);
                AddInParameter(cmd, "@Description", DbType.String, contact.Description);
                AddInParameter(cmd, "@Status", DbType.Boolean, contact.Status ? 1 : 0);
                AddInParameter(cmd, "@DND", DbType.Boolean, contact.DND ? 1 : 0);
                AddInParameter(cmd, "@GroupID", DbType.Int64, contact.GroupID);
                AddInParameter(cmd, "@DateOfBirth", DbType.String, contact.Birthday);
                AddInParameter(cmd, "@Annirversary", DbType.String, contact.Anniversary);

                // Added contac will be a freshly added (last) row
                id = ExecuteScalar<long>(cmd);
            }
            catch (Exception exception)
            {
                // Log and rethrow
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactAdditionFailed, "Error while saving contact to database.");
            }

            return id;
        }

        /// <summary>
        /// This method edits a contact in database.
        /// </summary>
        /// <param name="contact">Object of Contact.</param>
        /// <param name="cmd">Sql command object.</param>
        private void EditContact(EContact contact, SQLiteCommand cmd)
        {
            try
            {
                // Add all parameters with their respective values
                AddInParameter(cmd, "@ID", DbType.Int64, contact.ID);
                AddInParameter(cmd, "@Name", DbType.String, contact.Name);
                AddInParameter(cmd, "@Company", DbType.String, contact.Company);
                AddInParameter(cmd, "@Email", DbType.String, contact.Email);
                AddInParameter(cmd, "@AlternateEmail", DbType.String, contact.AlternateEmail);
                AddInParameter(cmd, "@Mobile", DbType.String, contact.Mobile);
                AddInParameter(cmd, "@AlternateMobile", DbType.String, contact.AlternateMobile);
                AddInParameter(cmd, "@Address", DbType.String, contact.Address);
                AddInParameter(cmd, "@Description", DbType.String, contact.Description);
                AddInParameter(cmd, "@Status", DbType.String, contact.Status ? 1 : 0);
                AddInParameter(cmd, "@DND", DbType.Boolean, contact.DND ? 1 : 0);
                AddInParameter(cmd, "@GroupID", DbType.Int64, contact.GroupID);
                AddInParameter(cmd, "@DateOfBirth", DbType.String, contact.Birthday);
                AddInParameter(cmd, "@Annirversary", DbType.String, contact.Anniversary);

                // Update the contact
                ExecuteQuery(cmd);
            }
            catch (Exception exception)
            {
                // Log and rethrow
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactUpdationFailed, "Error while updaing contact to database.");
            }
        }

        /// <summary>
        /// This method determines whether a contact exist with
        /// give id or not.
        /// </summary>
        /// <param name="cmd">Sql command object.</param>
        /// <param name="ID">Identity of contact.</param>
        /// <returns>true if contact exist, false otherwise.</returns>
        private bool IsContactExists(SQLiteCommand cmd, long ID)
        {
            bool isExists = false;

            try
            {
                // Append ID as query parameter
                AddInParameter(cmd, "@ID", DbType.Int64, ID);

                // Get data reader object
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    if (reader.HasRows) isExists = true;
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }

            return isExists;
        }

        /// <summary>
        /// This method says whether a exist contact with same email or not.
        /// </summary>
        /// <param name="cmd">Sql object.</param>
        /// <param name="name">Name of contact.</param>
        /// <param name="email">Email of contact.</param>
        /// <param name="trans">Sql transaction object.</param>
        /// <returns>true if contact exist, false otherwise.</returns>
        private bool IsContactEmailExist(string name, string email, SQLiteCommand cmd, SQLiteTransaction trans)
        {
            bool isExists = false;

            try
            {
                cmd = CreateCommand(QueryHelper.IsContactEmailExists(), trans);

                AddInParameter(cmd, "@Email", DbType.String, email.ToLower());
                AddInParameter(cmd, "@Name", DbType.String, name.ToLower());

                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                    {
                        isExists = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }

            return isExists;
        }

        /// <summary>
        /// This method checks whether a contact is exist with same mobile or not.
        /// </summary>
        /// <param name="name">Name of contact.</param>
        /// <param name="mobile">Mobile of contact.</param>
        /// <param name="cmd">Sql object.</param>
        /// <param name="trans">Sql transaction object.</param>
        /// <returns>true if contact exist, false otherwise.</returns>
        private bool IsContactMobileExists(string name, string mobile, SQLiteCommand cmd, SQLiteTransaction trans)
        {
            bool isExists = false;

            try
            {
                cmd = CreateCommand(QueryHelper.IsContactMobileExists(), trans);

                AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                AddInParameter(cmd, "@Name", DbType.String, name.ToLower());

                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                    {
                        isExists = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)ExceptionCode.ContactListingFailed, "Error while loading contact from database.");
            }

            return isExists;
        }
        #endregion Private
    }
}
