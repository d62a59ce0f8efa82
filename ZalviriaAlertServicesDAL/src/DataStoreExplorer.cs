/*
 * Reads companies, accounts, account groups, items, item groups and material centers from an
 * external data store and converts them into the alert service's own entity types. Every public
 * method follows the same sequence: get a DataStoreManager from the base class, run one query on
 * it, map each returned store record through the matching private Parse overload, and dispose the
 * manager in a finally block. No state is kept between calls, so the methods can be called in any
 * order and on separate instances. Any failure is logged and replaced by a DatabaseException
 * carrying a numeric code and a fixed message.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Entities;
using Zalviria.Logging;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.DAL
{
    public class DataStoreExplorer : DALBase, IDisposable
    {
        #region Constructor
        public DataStoreExplorer()
        {
            
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases nothing because the class holds no fields; each public method creates and
        /// disposes its own DataStoreManager.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The Parse overloads copy fields one to one from a store record into a new service
        /// entity. The compiler picks the overload from the record's static type in each foreach
        /// loop. A null record makes the property read throw NullReferenceException, which the
        /// calling method's catch turns into its DatabaseException.
        /// </summary>
        ECompany Parse(EDSCompanyLite dataStoreObject)
        {
            ECompany company = new ECompany();
            company.Code = dataStoreObject.Code;
            company.Name = dataStoreObject.Name;
            company.Desc = dataStoreObject.Desc;
            company.IsValid = dataStoreObject.IsValid;
            return company;
        }

        /// <summary>
        /// Besides Code and Name, carries the parent group code and name and the Email and Mobile
        /// contact fields, so one account list holds both grouping and contact data.
        /// </summary>
        EAccount Parse(EDSAccountLite1 dataStoreObject)
        {
            EAccount account = new EAccount();
            account.Code = dataStoreObject.Code;
            account.ParentGroup = dataStoreObject.ParentGroup;
            account.ParentGroupName = dataStoreObject.ParentGroupName;
            account.Name = dataStoreObject.Name;
            account.Email = dataStoreObject.Email;
            account.Mobile = dataStoreObject.Mobile;
            account.Status = dataStoreObject.Status;
            return account;
        }

        EAccountGroup Parse(EDSAccountGroup dataStoreObject)
        {
            EAccountGroup accountGroup = new EAccountGroup();
            accountGroup.Code = dataStoreObject.Code;
            accountGroup.Name = dataStoreObject.Name;
            accountGroup.CompanyName = dataStoreObject.CompanyName;
            accountGroup.Status = dataStoreObject.Status;
            return accountGroup;
        }

        EItem Parse(EDSItemLite1 dataStoreObject)
        {
            EItem item = new EItem();
            item.Code = dataStoreObject.Code;
            item.Name = dataStoreObject.Name;
            item.CompanyName = dataStoreObject.CompanyName;
            return item;
        }

        EItemGroup Parse(EDSItemGroup dataStoreObject)
        {
            EItemGroup itemGroup = new EItemGroup();
            itemGroup.Code = dataStoreObject.Code;
            itemGroup.Name = dataStoreObject.Name;
            itemGroup.CompanyName = dataStoreObject.CompanyName;
            return itemGroup;
        }

        /// <summary>
        /// Only Code and Name are set on the result; unlike the item and group mappings, no company
        /// name is copied.
        /// </summary>
        EMaterialCenter Parse(EDSMaterialCenter dataStoreObject)
        {
            EMaterialCenter materialCenter = new EMaterialCenter();
            materialCenter.Code = dataStoreObject.Code;
            materialCenter.Name = dataStoreObject.Name;
            return materialCenter;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Unlike the list methods, takes the configuration object itself rather than a
        /// configuration ID, and no company code.
        /// </summary>
        public bool TestDatabaseConnection(EDataConfiguration dataConfiguration)
        {
            bool canConnect = false;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(dataConfiguration);
                // The manager's own answer is returned as is, so false means the test ran and
                // reported no connection, while any thrown error surfaces as DatabaseException
                // 1310 instead.
                canConnect = _obj.TestDatabaseConnection();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception is only logged; callers see code 1310 and a fixed
                // message, not the underlying cause.
                throw new DatabaseException(1310, "Error while testing database connection.");
            }
            finally
            {
                // _obj stays null if CreateDataStoreObject threw, so this check prevents a
                // NullReferenceException in finally that would replace the DatabaseException being
                // thrown.
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return canConnect;
        }

        /// <summary>
        /// Uses the ID-only overload of CreateDataStoreObject; the other list methods also pass a
        /// company code.
        /// </summary>
        public IList<ECompany> ListCompanies(long dataConfigurationID)
        {
            IList<ECompany> eList = null;
            IList<EDSCompanyLite> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(dataConfigurationID);
                dsList = _obj.ListCompanies();

                // A null result from the store yields null, not an empty list, so callers must
                // check for null; an empty store list yields an empty list. The early return still
                // runs the finally block, so the manager is disposed either way.
                if (dsList == null)
                    return eList;

                // The new list holds one service entity per store record, in the order the store
                // returned them.
                eList = new List<ECompany>();
                ECompany e;
                foreach (EDSCompanyLite ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1300, "Error listing data store companies from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }


        /// <summary>
        /// Scoped to one company through the company-code overload of CreateDataStoreObject, as are
        /// all the remaining lookups.
        /// </summary>
        public IList<EMaterialCenter> ListMaterialCenter(string companyCode, long dataConfigurationID)
        {
            IList<EMaterialCenter> eList = null;
            IList<EDSMaterialCenter> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListMaterialCenter();

                if (dsList == null)
                    return eList;

                eList = new List<EMaterialCenter>();
                EMaterialCenter e;
                foreach (EDSMaterialCenter ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Material center failures use their own code, 1309.
                throw new DatabaseException(1309, "Error listing material center from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }
        
        /// <summary>
        /// Unfiltered account list: whatever ListAccount returns for the company, mapped record by
        /// record.
        /// </summary>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID)
        {
            IList<EAccount> eList = null;
            IList<EDSAccountLite1> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListAccount();

                if (dsList == null)
                    return eList;

                eList = new List<EAccount>();
                EAccount e;
                foreach (EDSAccountLite1 ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 1301 is shared by all the account and account-group lookups, so the code
                // alone does not tell which one failed.
                throw new DatabaseException(1301, "Error listing data store accounts from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }

        /// <summary>
        /// The codes, field, operator and optional field are forwarded unchanged to the manager's
        /// ListAccount; how they form a filter is decided there, not here.
        /// </summary>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField)
        {
            IList<EAccount> eList = null;
            IList<EDSAccountLite1> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListAccount(codes, filterQueryField, relationOperator, filterQueryOptionalField);

                if (dsList == null)
                    return eList;

                eList = new List<EAccount>();
                EAccount e;
                foreach (EDSAccountLite1 ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1301, "Error listing data store accounts from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }

        /// <summary>
        /// Unfiltered account-group list for the company; the two overloads below narrow it by
        /// numeric code or by group name.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID)
        {
            IList<EAccountGroup> eList = null;
            IList<EDSAccountGroup> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListAccountGroup();

                if (dsList == null)
                    return eList;

                eList = new List<EAccountGroup>();
                EAccountGroup e;
                foreach (EDSAccountGroup ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1301, "Error listing data store accounts from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }
        
        /// <summary>
        /// Selected over the string groupName overload by the type of the third argument: a long
        /// picks this one.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, long code)
        {
            IList<EAccountGroup> eList = null;
            IList<EDSAccountGroup> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListAccountGroup(code);

                if (dsList == null)
                    return eList;

                eList = new List<EAccountGroup>();
                EAccountGroup e;
                foreach (EDSAccountGroup ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1301, "Error listing data store accounts from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }

        /// <summary>
        /// Returns the manager's boolean directly with no mapping; isGroup and codes are forwarded
        /// unchanged. On failure the initial true is never returned, because the catch always
        /// throws.
        /// </summary>
        public bool IsAccountMailExist(string companyCode, long dataConfigurationID,bool isGroup, string codes)
        {
            bool isExist = true;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                isExist = _obj.IsAccountMailExist(isGroup, codes);

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Uses code 1303, distinct from the listing codes.
                throw new DatabaseException(1303, "Error while loading account's mail from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return isExist;
        }

        /// <summary>
        /// Item lookups report failures as 1304, item-group lookups as 1305.
        /// </summary>
        public IList<EItem> ListItems(string companyCode, long dataConfigurationID)
        {
            IList<EItem> eList = null;
            IList<EDSItemLite1> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListItem();

                if (dsList == null)
                    return eList;

                eList = new List<EItem>();
                EItem e;
                foreach (EDSItemLite1 ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1304, "Error listing data store items from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }

        public IList<EItemGroup> ListItemGroups(string companyCode, long dataConfigurationID)
        {
            IList<EItemGroup> eList = null;
            IList<EDSItemGroup> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListItemGroup();

                if (dsList == null)
                    return eList;

                eList = new List<EItemGroup>();
                EItemGroup e;
                foreach (EDSItemGroup ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1305, "Error listing data store item's groups from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }

        /// <summary>
        /// Name-based account lookup: takes a list of strings, a single filter string and a flag,
        /// where the codes overload takes numbers plus a field and a relation operator.
        /// </summary>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<string> names, string filter, bool isOptionalField)
        {
            IList<EAccount> eList = null;
            IList<EDSAccountLite1> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyCode, dataConfigurationID);
                dsList = _obj.ListAccount(names, filter, isOptionalField);

                if (dsList == null)
                    return eList;

                eList = new List<EAccount>();
                EAccount e;
                foreach (EDSAccountLite1 ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1301, "Error listing data store accounts from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }
            return eList;
        }

        /// <summary>
        /// Lookup by group name; its first argument is passed to CreateDataStoreObject in the same
        /// position the other overloads pass companyCode.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroup(string companyName, long dataConfigurationID, string groupName)
        {
            IList<EAccountGroup> eList = null;
            IList<EDSAccountGroup> dsList = null;

            Data.Store.DataStoreManager _obj = null;
            try
            {
                _obj = base.CreateDataStoreObject(companyName, dataConfigurationID);
                dsList = _obj.ListAccountGroup(groupName);

                if (dsList == null)
                    return eList;

                eList = new List<EAccountGroup>();
                EAccountGroup e;
                foreach (EDSAccountGroup ds in dsList)
                {
                    e = Parse(ds);
                    eList.Add(e);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1301, "Error listing data store accounts from database.");
            }
            finally
            {
                if (_obj != null)
                {
                    _obj.Dispose();
                }
            }

            return eList;
        }

        #endregion

    }
}
