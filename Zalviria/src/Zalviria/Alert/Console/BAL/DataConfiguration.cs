/*
 * Wraps each data-configuration operation (field map, listing, lookup, save, delete, description
 * check) around a DAL.DataConfiguration instance that is created and disposed inside one call. No
 * state is shared between calls, so they may come in any order. Every data-access method handles
 * failures the same way: it logs the error, rethrows a CommunicationException as the same object,
 * and replaces a DatabaseException or any other exception with a BusinessException carrying that
 * method's code and message. The two filtered listings load every connection and filter in memory,
 * and the parameterless List delegates to the filtered overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Alert.Common.Entites;
using System.Security.Cryptography;
using Zalviria.Logging;
using Zalviria.Alert.Common.Enumerations;

namespace Zalviria.Alert.Console.BAL
{
    /// <summary>
    /// Business wrapper over data source connections; errors are logged and mapped to codes 300 to
    /// 303.
    /// </summary>
    public class DataConfiguration:BALBase,IDisposable
    {
       
        /// <summary>
        /// Adds nothing to the BALBase constructor.
        /// </summary>
        public DataConfiguration():base()
        {

        }

       
        /// <summary>
        /// Empty override: this class holds no resources, since every call disposes its own
        /// data-layer instance.
        /// </summary>
        public void Dispose()
        {
           
        }

        /// <summary>
        /// Excluded from XML serialization; each read opens a fresh data-layer instance and queries
        /// again.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<ApplicationType, string>> ApplicationTypes
        {
            // Exceptions here are not logged or wrapped, unlike the methods below.
            get
            {
                List<KeyValuePair<ApplicationType, string>> applicationTypes = null;
                // The data-layer object is disposed when the block ends, after its list has been
                // read into the local, so the caller receives that reference even though the
                // object that produced it has been disposed.
                using (var dal = new DAL.DataConfiguration())
                {
                    applicationTypes = dal.ApplicationTypes;
                }
                // This is null only if the data layer itself returns null, since the local starts
                // as null and is overwritten inside the block.
                return applicationTypes;
            }
        }

        /// <summary>
        /// Built like ApplicationTypes: it is excluded from XML serialization and not cached, and
        /// any exception from the data layer passes straight to the caller without logging or a
        /// business code.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<DatabaseType, string>> DatabaseTypes
        {
            get
            {
                List<KeyValuePair<DatabaseType, string>> databaseTypes = null;
                using (var dal = new DAL.DataConfiguration())
                {
                    databaseTypes = dal.DatabaseTypes;
                }
                return databaseTypes;
            }
        }

        /// <summary>
        /// Field map failures map to code 300.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            // Starts as null but is returned only after the data-layer call succeeds; every
            // failure path throws instead, so callers never see this initial null because of an
            // error.
            IDictionary<string, string> fields = null;
            try
            {
                // The using sits inside the try, so the data-layer object is disposed before any
                // catch runs, and an exception thrown by its Dispose is caught and mapped like one
                // from the call itself.
                using (var dal= new DAL.DataConfiguration())
                {
                    fields = dal.Fields();
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                // The communication error is rethrown as the same exception object after logging,
                // so callers can tell a connection problem apart from a business failure that
                // carries a code.
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // A database error and any other exception (next clause) both end as
                // BusinessException 300 with the same message; the original exception reaches only
                // the log.
                throw new Win.Core.Exceptions.BusinessException(300, "Error while loading data configuration fields.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(300, "Error while loading data configuration fields.");
            }
            return fields;
        }

        /// <summary>
        /// Returns the id produced by the data layer for the saved connection.
        /// </summary>
        public long Save(EDataConfiguration configuration)
        {
            // Zero is never returned from a failure, since every catch throws; it comes back only
            // if the data layer's Save itself yields zero.
            long id = 0;
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    // The entity is passed on as received; this method performs no checks of its
                    // own before the save.
                    id = dal.Save(configuration);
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
                throw new Win.Core.Exceptions.BusinessException(301, "Error while saving data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(301, "Error while saving data configuration.");
            }
            return id;
        }
        /// <summary>
        /// Filtered listing by one field name and value, forwarded as given.
        /// </summary>
        public List<EDataConfiguration> List(string fieldName, string fieldValue)
        {
            List<EDataConfiguration> configurations = null;
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    // Both filter strings go to the data layer without trimming or null checks, so
                    // how an empty or null filter is treated is decided there.
                    configurations = dal.List(fieldName, fieldValue);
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
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            return configurations;
        }

        /// <summary>
        /// Lists all connections with empty filter values; failures from the overload are
        /// re-wrapped under the same code 302.
        /// </summary>
        public List<EDataConfiguration> List()
        {
            List<EDataConfiguration> configurations = null;
            try
            {
                // A failure inside the overload has already been logged and turned into
                // BusinessException 302. It therefore lands in the generic catch below, is logged
                // a second time and is replaced by a new 302. A communication error is likewise
                // logged twice before being rethrown.
                configurations = List(string.Empty, string.Empty);
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            return configurations;
        }

        /// <summary>
        /// Loads every connection and keeps only those of application type Busy; filtering
        /// happens in memory after the full load.
        /// </summary>
        public List<EDataConfiguration> ListconfigurationBusy()
        {
            List<EDataConfiguration> configurations = null;
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    // Calls the data layer directly rather than this class's List overload, so a
                    // failure is logged only once; with no field filter, every stored connection
                    // comes back before the filter below.
                    configurations = dal.List(string.Empty, string.Empty);
                    // Throws if the data layer returns null, and that error is reported as code
                    // 302.
                    configurations = configurations.Where(t => t.ApplicationType == ApplicationType.Busy).ToList();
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
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            // Returns the new list built by ToList. For example, 5 loaded connections with 2 of
            // type Busy give a 2-item list, and with none of that type the result is an empty list
            // rather than null.
            return configurations;
        }
        /// <summary>
        /// Same as the Business listing, but keeps only connections of application type Tally.
        /// </summary>
        public List<EDataConfiguration> ListconfigurationTally()
        {
            List<EDataConfiguration> configurations = null;
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    configurations = dal.List(string.Empty, string.Empty);
                    // A null from the data layer makes Where throw, which the generic catch
                    // reports as code 302; with no Tally entries the result is an empty list.
                    configurations = configurations.Where(t => t.ApplicationType == ApplicationType.Tally).ToList();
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
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            return configurations;
        }


        /// <summary>
        /// Returns the connection with this id, or whatever the data layer returns when none
        /// exists.
        /// </summary>
        public EDataConfiguration Get(long id)
        {
            // This stays null only if the data layer returns null for this id; how a missing id is
            // handled is decided by the data layer.
            EDataConfiguration config = null;
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    config = dal.Get(id);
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
                // Lookup failures share code 302 with the listings, so callers cannot tell a
                // failed Get from a failed List by the code alone.
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(302, "Error while loading data configuration.");
            }
            return config;
        }
        /// <summary>
        /// Delete failures map to code 303.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    // No result is returned; finishing without an exception is the only signal
                    // that the data layer accepted the delete.
                    dal.Delete(id);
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
                throw new Win.Core.Exceptions.BusinessException(303, "Error while deleting data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(303, "Error while deleting data configuration.");
            }
        }
        /// <summary>
        /// Description existence check; its failures are reported with the save code 301.
        /// </summary>
        public bool IsDescriptionExist(string desc)
        {
            bool isDataConfigExist = false;
            try
            {
                using (var dal = new DAL.DataConfiguration())
                {
                    // The description is forwarded unchanged, so any handling of letter case or
                    // whitespace belongs to the data layer.
                    isDataConfigExist = dal.IsDescriptionExist(desc);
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
                throw new Win.Core.Exceptions.BusinessException(301, "Error while saving data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(301, "Error while saving data configuration.");
            }
            return isDataConfigExist;
        }

    }
}
