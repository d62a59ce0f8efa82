/*
 * Wraps calls from the console to a remote data service behind IDataService, with one public
 * method per query. Every method follows the same path: it builds the service URL from the cached
 * template and the local machine name, then hands a delegate to ServiceHelper<IDataService>.Call
 * that copies the service's answer into a local of the method. Some methods then sort that result
 * before returning it. Failures are logged with LogHelper and rethrown as the application's own
 * CommunicationException or DatabaseException, and each method uses its own numeric code for the
 * last case. The class keeps no fields, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;
using DatabaseException = Zalviria.Win.Core.Exceptions.DatabaseException;


namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// An instance holds no state; each method rebuilds the URL and calls the helper afresh, so one
    /// instance can serve any number of queries.
    /// </summary>
    public class DataStoreExplorer : IDisposable
    {
        /// <summary>
        /// Tests the database connection.
        /// </summary>
        /// <param name="dataConfiguration">The data configuration.</param>
        public bool TestDatabaseConnection(EDataConfiguration dataConfiguration)
        {
            // Starts false, so if the delegate never assigns it, the method reports no connection
            // rather than throwing.
            var isConnnected = false;

            try
            {
                // The cached DataServiceUrl is used as a format string whose placeholder {0}
                // receives the machine name, so a template containing {0} on host PC1 yields a URL
                // naming PC1. Because the cache is read on every call, each call uses whatever
                // value the cache holds at that moment.
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The lambda only copies the service's answer into the outer local. The third
                // argument, 10, is passed to the helper unchanged in every method here.
                ServiceHelper<IDataService>.Call(service =>
                {
                    isConnnected = service.TestDatabaseConnection(dataConfiguration);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                // FaultException must be caught first. It derives from
                // System.ServiceModel.CommunicationException, which is a SystemException, so
                // moving it below the next clause would hide the service's own fault text behind
                // the generic code 105. Here the fault message is passed on as the message of the
                // new exception.
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                // Any other SystemException, including endpoint, timeout, null and argument errors
                // raised while calling or handling the result, becomes code 105 with a message
                // asking the user to start the service.
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                // Only exceptions outside the SystemException hierarchy reach this clause, such as
                // those derived directly from Exception or ApplicationException; they become
                // DatabaseException 1307, a code used only by this method.
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1307, "Error while testing database connection through service.");
            }

            // Reached only when no exception was thrown, so the value is whatever the delegate
            // last assigned.
            return isConnnected;
        }

        /// <summary>
        /// Lists the companies.
        /// </summary>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        public IList<ECompany> ListCompanies(long dataConfigurationID)
        {
            // Stays null until the delegate assigns it.
            IList<ECompany> companies = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    companies = service.ListCompanies(dataConfigurationID);
                }, url, 10);

                // Sorts companies by Name in ascending order with the default comparer and copies
                // them into a new list. If the service returned null, OrderBy throws
                // ArgumentNullException, a SystemException, which the second catch turns into code
                // 105.
                companies = companies.OrderBy(t => t.Name).ToList();
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // Code 1300 marks a failed company listing; the other methods here use 1301 to
                // 1307.
                throw new DatabaseException(1300, "Error listing companies through service.");
            }

            return companies;
        }

        /// <summary>
        /// Lists the material center.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        public IList<EMaterialCenter> ListMaterialCenter(string companyCode, long dataConfigurationID)
        {
            IList<EMaterialCenter> materialCenters = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    materialCenters = service.ListMaterialCenter(companyCode, dataConfigurationID);
                }, url, 10);

                // Like ListCompanies, this sorts by Name in ascending order; the account, group
                // and item methods return the service's order unchanged.
                materialCenters = materialCenters.OrderBy(t => t.Name).ToList();
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1306 is used only by this method.
                throw new DatabaseException(1306, "Error listing material center through service.");
            }

            return materialCenters;
        }

        /// <summary>
        /// Lists the accounts.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID)
        {
            IList<EAccount> accounts = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Returned as the service sends it, with no sorting and no null check, so a
                    // null from the service reaches the caller as null.
                    accounts = service.ListAccounts(companyCode, dataConfigurationID);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1301 is shared by all three ListAccounts overloads, so the code alone does not
                // tell which query failed.
                throw new DatabaseException(1301, "Error listing accounts through service.");
            }

            return accounts;
        }

        /// <summary>
        /// Lists the accounts.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        /// <param name="codes">The codes.</param>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField)
        {
            IList<EAccount> accounts = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // This overload filters by a list of group codes plus a field, an operator and
                    // an optional field. All of these are forwarded to ListAccountByGroup without
                    // checks, so an empty or null codes list is passed as is.
                    accounts = service.ListAccountByGroup(companyCode, dataConfigurationID, codes, filterQueryField, relationOperator, filterQueryOptionalField);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1301, "Error listing accounts through service.");
            }

            return accounts;
        }

        /// <summary>
        /// Lists the account group.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID)
        {
            IList<EAccountGroup> groups = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // This overload takes no filter argument; the overloads taking a code or a
                    // name forward to ListGroup and ListAccountGroupByName instead.
                    groups = service.ListAccountGroup(companyCode, dataConfigurationID);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1302 is shared by all three ListAccountGroup overloads.
                throw new DatabaseException(1302, "Error listing account group through service.");
            }

            return groups;
        }

        /// <summary>
        /// Lists the account group.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        /// <param name="code">The code.</param>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, long code)
        {
            IList<EAccountGroup> groups = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The long code is forwarded to ListGroup, a different service operation from
                    // the one used by the unfiltered overload.
                    groups = service.ListGroup(companyCode, dataConfigurationID, code);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1302, "Error listing account group through service.");
            }

            return groups;
        }

        /// <summary>
        /// Determines whether an account mail exists.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        /// <param name="isGroup">if set to <c>true</c> [is group].</param>
        /// <param name="codes">The codes.</param>
        public bool IsAccountMailExist(string companyCode, long dataConfigurationID, bool isGroup, string codes)
        {
            // Unlike the other results, this starts true, so if the delegate never assigns it, the
            // method reports that a mail exists.
            var exist = true;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // codes is a single string here, unlike the list parameters of the
                    // ListAccounts overloads; isGroup and codes are forwarded unchanged.
                    exist = service.IsAccountMailExist(companyCode, dataConfigurationID, isGroup, codes);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1303 is used only by this method.
                throw new DatabaseException(1303, "Error while getting account mail through service.");
            }

            return exist;
        }

        /// <summary>
        /// Lists the item group.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        public IList<EItemGroup> ListItemGroups(string companyCode, long dataConfigurationID)
        {
            IList<EItemGroup> groups = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Item groups are returned in service order, without sorting.
                    groups = service.ListItemGroups(companyCode, dataConfigurationID);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1304 is used only by this method.
                throw new DatabaseException(1304, "Error listing item groups through service.");
            }

            return groups;
        }

        /// <summary>
        /// Lists the items.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        public IList<EItem> ListItems(string companyCode, long dataConfigurationID)
        {
            IList<EItem> items = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Items are returned in service order, without sorting or a null check.
                    items = service.ListItems(companyCode, dataConfigurationID);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1305 is used only by this method.
                throw new DatabaseException(1305, "Error listing items through service.");
            }

            return items;
        }

        /// <summary>
        /// Lists the account group.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        /// <param name="groupName">Name of the group.</param>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, string groupName)
        {
            IList<EAccountGroup> groups = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Filters by group name through ListAccountGroupByName; the name is forwarded
                    // unchanged, including null or empty values.
                    groups = service.ListAccountGroupByName(companyCode, dataConfigurationID, groupName);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1302, "Error listing account group through service.");
            }

            return groups;
        }

        /// <summary>
        /// Lists the accounts.
        /// </summary>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dataConfigurationID">The data configuration ID.</param>
        /// <param name="names">The names.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="isOptionalField">if set to <c>true</c> [is optional field].</param>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<string> names, string filter, bool isOptionalField)
        {
            IList<EAccount> accounts = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Matches accounts by a list of group names, a filter string and the
                    // isOptionalField flag through ListAccountByGroupName. It differs from the
                    // codes overload in both the key type and the service operation it calls.
                    accounts = service.ListAccountByGroupName(companyCode, dataConfigurationID, names, filter, isOptionalField);
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // Same code as the other ListAccounts overloads.
                throw new DatabaseException(1301, "Error listing accounts through service.");
            }

            return accounts;
        }

        #region IDisposable Members

        /// <summary>
        /// Nothing to release, because the class holds no fields; the method lets callers wrap an
        /// instance in a using block.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion
    }
}
