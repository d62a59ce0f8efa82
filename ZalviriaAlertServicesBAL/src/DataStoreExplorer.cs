/*
 * Business-layer gateway to an external data store described by a saved data configuration. It
 * tests the connection, lists companies, and, for a given company code and configuration ID, lists
 * material centers, accounts, account groups, item groups and items, and checks account mail. Each
 * method opens its own DAL.DataStoreExplorer in a using block, forwards its arguments unchanged
 * and returns the DAL result, so no state is shared and calls need no order. Errors are logged
 * through LogHelper and turned into a BusinessException whose code marks the area: 410 connection
 * test, 400 companies, 409 material centers, 401 accounts, 402 account groups, 403 mail check, 405
 * item groups, 404 items.
 */
using Zalviria.Alert.Services.DAL;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System;
using System.Collections.Generic;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Keeps no fields, so Dispose has nothing to release; each method disposes its own DAL object.
    /// </summary>
    public class DataStoreExplorer : IDisposable
    {
        #region "constructor"
        public DataStoreExplorer()
        {
        }
        public void Dispose()
        {

        }
        #endregion
        #region "method"
        /// <summary>
        /// Takes the configuration entity itself rather than an ID, so the caller passes the
        /// connection settings directly. The DAL decides what true and false mean, and an exception
        /// during the test surfaces as code 410, not as a false result.
        /// </summary>
        public bool TestDatabaseConnection(Alert.Common.Entites.EDataConfiguration dataConfiguration)
        {
            // false is returned only when the DAL reports it; a thrown error never reaches this
            // return.
            bool isConnected = false;
            try
            {
                // The DAL object lives only for this call and is disposed as the block exits, even
                // when the call throws.
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    isConnected = dataStoreExplorerDAL.TestDatabaseConnection(dataConfiguration);
                }

            }
            catch (DatabaseException ex)
            {
                // DatabaseException is caught first because a general Exception catch placed above
                // it would not compile; both handlers log the original error and throw the same
                // BusinessException.
                LogHelper.WriteLog(ex);
                // The original exception is not attached, so the log is the only record of the
                // cause.
                throw new BusinessException(410, "Error while testing database connection.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(410, "Error while testing database connection.");
            }
            return isConnected;
        }
        /// <summary>
        /// Lists companies for one data configuration, identified by its ID rather than by the
        /// entity as in the connection test.
        /// </summary>
        public IList<Alert.Common.Entites.ECompany> ListCompanies(long dataConfigurationID)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.ECompany> companies = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    companies = dataStoreExplorerDAL.ListCompanies(dataConfigurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(400, "Error listing data store companies.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(400, "Error listing data store companies.");
            }

            return companies;
        }
        /// <summary>
        /// The company code and configuration ID are forwarded as given; no check on the code is
        /// done here.
        /// </summary>
        public IList<Alert.Common.Entites.EMaterialCenter> ListMaterialCenter(string companyCode, long dataConfigurationID)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EMaterialCenter> materialCenters = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    materialCenters = dataStoreExplorerDAL.ListMaterialCenter(companyCode, dataConfigurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(409, "Error listing data store material centers.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(409, "Error listing data store material centers.");
            }
            return materialCenters;
        }
        /// <summary>
        /// The three ListAccounts overloads share code 401 and the same message, so a caller cannot
        /// tell from the exception which overload failed.
        /// </summary>
        public IList<Alert.Common.Entites.EAccount> ListAccounts(string companyCode, long dataConfigurationID)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EAccount> accounts = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    accounts = dataStoreExplorerDAL.ListAccounts(companyCode, dataConfigurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error listing data store accounts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error listing data store accounts.");
            }
            return accounts;
        }

        /// <summary>
        /// Passes a list of numeric codes and three filter strings through unchanged; the DAL
        /// decides how the field, relation operator and optional field build the filter.
        /// </summary>
        public IList<Alert.Common.Entites.EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EAccount> accounts = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    accounts = dataStoreExplorerDAL.ListAccounts(companyCode, dataConfigurationID, codes, filterQueryField, relationOperator, filterQueryOptionalField);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error listing data store accounts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error listing data store accounts.");
            }
            return accounts;
        }

        /// <summary>
        /// The three ListAccountGroup overloads differ only in the extra key they pass along: none,
        /// a numeric code, or a group name. All of them report failures as code 402.
        /// </summary>
        public IList<Alert.Common.Entites.EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EAccountGroup> accountGroups = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    accountGroups = dataStoreExplorerDAL.ListAccountGroup(companyCode, dataConfigurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing data store account's group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing data store account's group.");
            }
            return accountGroups;
        }
        /// <summary>
        /// Narrows the group lookup by a single numeric code, forwarded as given.
        /// </summary>
        public IList<Alert.Common.Entites.EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, long code)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EAccountGroup> accountGroups = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    accountGroups = dataStoreExplorerDAL.ListAccountGroup(companyCode, dataConfigurationID, code);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing data store account's group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing data store account's group.");
            }
            return accountGroups;
        }
        /// <summary>
        /// codes arrives here as one string, unlike the List&lt;long&gt; taken by the filtered
        /// ListAccounts overload, and isGroup is forwarded unchanged for the DAL to interpret.
        /// </summary>
        public bool IsAccountMailExist(string companyCode, long dataConfigurationID, bool isGroup, string codes)
        {
            // The starting value true is never returned: either the DAL result replaces it or an
            // exception is thrown.
            bool exception = true;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    exception = dataStoreExplorerDAL.IsAccountMailExist(companyCode, dataConfigurationID, isGroup, codes);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(403, "Error while loading account's mail.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(403, "Error while loading account's mail.");
            }
            // Returns the DAL answer as is; a failed lookup throws code 403 instead of returning a
            // value.
            return exception;
        }

        /// <summary>
        /// Lists item groups for the company and configuration; failures map to code 405.
        /// </summary>
        public IList<Alert.Common.Entites.EItemGroup> ListItemGroups(string companyCode, long dataConfigurationID)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EItemGroup> itemGroups = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    itemGroups = dataStoreExplorerDAL.ListItemGroups(companyCode, dataConfigurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(405, "Error listing data store item's groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(405, "Error listing data store item's groups.");
            }
            return itemGroups;
        }

        /// <summary>
        /// Lists items for the company and configuration; failures map to code 404.
        /// </summary>
        public IList<Alert.Common.Entites.EItem> ListItems(string companyCode, long dataConfigurationID)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EItem> items = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    items = dataStoreExplorerDAL.ListItems(companyCode, dataConfigurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(404, "Error listing data store item.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(404, "Error listing data store item.");
            }
            return items;
        }

        /// <summary>
        /// Filters accounts by a list of names and a filter string; isOptionalField is passed
        /// through unchanged and is interpreted only by the DAL.
        /// </summary>
        public IList<Alert.Common.Entites.EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<string> names, string filter, bool isOptionalField)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EAccount> accounts = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    accounts = dataStoreExplorerDAL.ListAccounts(companyCode, dataConfigurationID, names, filter, isOptionalField);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error listing data store accounts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error listing data store accounts.");
            }
            return accounts;
        }
        /// <summary>
        /// Looks up account groups by name; like the other two overloads, it reports failures as
        /// code 402.
        /// </summary>
        public IList<Alert.Common.Entites.EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, string groupName)
        {
            System.Collections.Generic.IList<Alert.Common.Entites.EAccountGroup> accountGroups = null;
            try
            {
                using (DAL.DataStoreExplorer dataStoreExplorerDAL = new DAL.DataStoreExplorer())
                {
                    accountGroups = dataStoreExplorerDAL.ListAccountGroup(companyCode, dataConfigurationID, groupName);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing data store account's group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing data store account's group.");
            }
            // null comes back only if the DAL returns null, since every failure path throws.
            return accountGroups;
        }
        #endregion
    }
}
