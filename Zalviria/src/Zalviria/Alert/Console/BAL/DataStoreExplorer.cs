/*
 * Passes each request about a stored data connection's contents to a new DAL.DataStoreExplorer
 * that is disposed before the method returns, so calls share no state and need no order. The
 * requests cover the connection test, companies, material centers, accounts, account groups, item
 * groups, items and the account-mail check. Most lookups take a company code and the id of a saved
 * data configuration, which the class forwards unchanged; the connection test takes the
 * configuration entity itself. Every method logs any failure, rethrows a CommunicationException as
 * the same object, and turns a DatabaseException or any other exception into a BusinessException
 * with a per-method code.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;

namespace Zalviria.Alert.Console.BAL
{
    /// <summary>
    /// Business wrapper over the data-layer explorer of the accounting data; errors map to codes 550 to 556.
    /// </summary>
    public class DataStoreExplorer : BALBase, IDisposable
    {
        /// <summary>
        /// Works from the entity passed in rather than a stored id, so the test uses whatever
        /// settings the caller supplies. An exception during the test surfaces as BusinessException
        /// 1307 rather than as a false result.
        /// </summary>
        public bool TestDatabaseConnection(EDataConfiguration dataConfiguration)
        {
            bool result = false;
            try
            {
                // The using block ends before the catch clauses run, so the data-layer object is
                // already disposed by the time an error is logged.
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.TestDatabaseConnection(dataConfiguration);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                // Communication errors keep their own type, so callers can react to a lost
                // connection separately from the coded business errors.
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(1307, "Error while testing database connection.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(1307, "Error while testing database connection.");
            }
            return result;
        }

        /// <summary>
        /// This is the only lookup here that takes no company code; failures map to 550.
        /// </summary>
        public IList<ECompany> ListCompanies(long dataConfigurationID)
        {
            IList<ECompany> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListCompanies(dataConfigurationID);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(550, "Error listing companies.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(550, "Error listing companies.");
            }
            return result;
        }

        /// <summary>
        /// Both arguments are forwarded unchanged; failures map to 556, so the codes in this class
        /// do not follow method order.
        /// </summary>
        public IList<EMaterialCenter> ListMaterialCenter(string companyCode, long dataConfigurationID)
        {
            IList<EMaterialCenter> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListMaterialCenter(companyCode, dataConfigurationID);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(556, "Error listing material center.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(556, "Error listing material center.");
            }
            return result;
        }

        /// <summary>
        /// This is the unfiltered account listing. It and the two overloads below all report
        /// failures as code 551, so the code alone does not tell which filter was in use.
        /// </summary>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID)
        {
            IList<EAccount> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListAccounts(companyCode, dataConfigurationID);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(551, "Error listing accounts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(551, "Error listing accounts.");
            }
            return result;
        }

        /// <summary>
        /// Selects by numeric codes plus the filter field, relation operator and optional field
        /// strings, all forwarded unchanged; how they combine into a query is decided by the data
        /// layer. This overload is chosen over the names overload when the list argument is a
        /// List&lt;long&gt;.
        /// </summary>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField)
        {
            IList<EAccount> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListAccounts(companyCode, dataConfigurationID, codes, filterQueryField, relationOperator, filterQueryOptionalField);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(551, "Error listing accounts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(551, "Error listing accounts.");
            }
            return result;
        }

        /// <summary>
        /// Chosen when the list argument is a List&lt;string&gt;; the names, the filter text and
        /// the isOptionalField flag are passed through as received.
        /// </summary>
        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID, List<string> names, string filter, bool isOptionalField)
        {
            IList<EAccount> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListAccounts(companyCode, dataConfigurationID, names, filter, isOptionalField);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(551, "Error listing accounts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(551, "Error listing accounts.");
            }
            return result;
        }

        /// <summary>
        /// This is the unfiltered group listing; like the two overloads below, it maps failures to
        /// 552.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID)
        {
            IList<EAccountGroup> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListAccountGroup(companyCode, dataConfigurationID);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(552, "Error listing groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(552, "Error listing groups.");
            }
            return result;
        }

        /// <summary>
        /// Overload resolution picks this one for a numeric code and the next one for a name. For
        /// example, passing 5 as the third argument selects this overload, while passing a string
        /// selects the name overload.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, long code)
        {
            IList<EAccountGroup> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListAccountGroup(companyCode, dataConfigurationID, code);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(552, "Error listing groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(552, "Error listing groups.");
            }
            return result;
        }

        /// <summary>
        /// A literal null as the third argument binds here, because the long parameter of the
        /// previous overload cannot take null.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID, string groupName)
        {
            IList<EAccountGroup> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListAccountGroup(companyCode, dataConfigurationID, groupName);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(552, "Error listing groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(552, "Error listing groups.");
            }
            return result;
        }

        /// <summary>
        /// The codes arrive as one string, and isGroup is forwarded as received. A false result and
        /// an error stay distinct, since errors throw BusinessException 553 instead of returning
        /// false.
        /// </summary>
        public bool IsAccountMailExist(string companyCode, long dataConfigurationID, bool isGroup, string codes)
        {
            bool result = false;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.IsAccountMailExist(companyCode, dataConfigurationID, isGroup, codes);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(553, "Error while getting account mail.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(553, "Error while getting account mail.");
            }
            return result;
        }

        /// <summary>
        /// Item groups map failures to 554 and items (next method) to 555; both take the same
        /// company code and configuration id.
        /// </summary>
        public IList<EItemGroup> ListItemGroups(string companyCode, long dataConfigurationID)
        {
            IList<EItemGroup> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListItemGroups(companyCode, dataConfigurationID);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(554, "Error listing item group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(554, "Error listing item group.");
            }
            return result;
        }

        /// <summary>
        /// The result stays null only if the data layer returns null; any failure throws 555
        /// instead.
        /// </summary>
        public IList<EItem> ListItems(string companyCode, long dataConfigurationID)
        {
            IList<EItem> result = null;
            try
            {
                using (var dal = new DAL.DataStoreExplorer())
                {
                    result = dal.ListItems(companyCode, dataConfigurationID);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(555, "Error listing items.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(555, "Error listing items.");
            }
            return result;
        }
    }
}
