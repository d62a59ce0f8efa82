/*
 * Client-side access to data configuration records held by a remote data service, plus two fixed
 * lists of application and database types for display. Each service method builds the service
 * address by putting the local machine name into the cached URL template, then calls one
 * IDataService operation through ServiceHelper with the class's timeout constant. The result is
 * copied out of the lambda into a local and returned. Failures are logged and rethrown in three
 * tiers: service faults keep their message, other system errors become a generic connection error,
 * and anything else becomes a DatabaseException with a code for that operation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Alert.Console.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;

namespace Zalviria.Alert.Console.DAL
{
    public class DataConfiguration : DALBase, IDisposable
    {
        /// <summary>
        /// Passed as the last argument to every ServiceHelper.Call in this class; as a byte it
        /// cannot exceed 255.
        /// </summary>
        private const byte TimeOutInMinutes = 10;
        /// <summary>
        /// Shown for any SystemException that is not a FaultException, so the user never sees the
        /// underlying message; that detail goes only to the log.
        /// </summary>
        private const string CommunicationError = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";

        public DataConfiguration()
        {
            
        }

        /// <summary>
        /// This class declares no instance fields, so there is nothing of its own to release here.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// XmlIgnore keeps these computed lists out of XML serialization. Each get builds a new
        /// list, so a caller that changes one does not affect later reads.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<ApplicationType, string>> ApplicationTypes
        {
            get { return ListApplicationTypes(); }
        }

        [XmlIgnore]
        public List<KeyValuePair<DatabaseType, string>> DatabaseTypes
        {
            get { return ListDatabaseTypes(); }
        }

        private List<KeyValuePair<ApplicationType, string>> ListApplicationTypes()
        {
            // The order of entries here is the order a bound list shows them in, and each label is
            // just the enum name.
            var applicationTypes = new List<KeyValuePair<ApplicationType, string>>
            {
                new KeyValuePair<ApplicationType, string>(ApplicationType.Busy, ApplicationType.Busy.ToString()),
                new KeyValuePair<ApplicationType, string>(ApplicationType.Tally, ApplicationType.Tally.ToString())
            };
            return applicationTypes;
        }

        private List<KeyValuePair<DatabaseType, string>> ListDatabaseTypes()
        {
            // Labels come from the enum names, except the security-file entry, whose name is cut
            // at the underscore and given a suffix.
            var databaseTypes = new List<KeyValuePair<DatabaseType, string>>
            {
                new KeyValuePair<DatabaseType, string>(DatabaseType.Access, DatabaseType.Access.ToString()),
                new KeyValuePair<DatabaseType, string>(DatabaseType.FileSystem, DatabaseType.FileSystem.ToString()),
                new KeyValuePair<DatabaseType, string>(DatabaseType.SqlServer_SecurityFile, DatabaseType.SqlServer_SecurityFile.ToString().Split('_')[0] + " (SecurtyFile)"),
                new KeyValuePair<DatabaseType, string>(DatabaseType.SqlServer, DatabaseType.SqlServer.ToString())
            };
            return databaseTypes;
        }

        public IDictionary<string, string> Fields()
        {
            // Only the lambda's assignment from the service sets this; the method returns whatever
            // the service gave back.
            IDictionary<string, string> fields = null;
            try
            {
                // DataServiceUrl is a format string whose {0} receives the machine name. A
                // template with a higher placeholder would throw FormatException, a
                // SystemException, and surface as a connection error.
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    fields = service.ListDataConfigurationFields();
                }, url, TimeOutInMinutes);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // FaultException derives from SystemException, so this catch must stay ahead of
                // the next one or it could never be reached. The service's own fault message is
                // passed through unchanged.
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                // Any other SystemException lands here, including timeouts and unreachable
                // endpoints, but also plain runtime errors such as a null reference, all reported
                // as a connection failure.
                LogHelper.WriteLog(ex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, CommunicationError);
            }
            catch (Exception ex)
            {
                // Only exceptions outside SystemException reach this branch; their message is
                // replaced by a fixed text and a field-loading code.
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_CODE, "Error while loading data configuration fields through service.");
            }
            return fields;
        }

        /// <summary>
        /// Both arguments are passed to the service as given; no filtering or checking happens on
        /// this side.
        /// </summary>
        public List<EDataConfiguration> List(string fieldName, string fieldValue)
        {
            List<EDataConfiguration> configurations = null;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    configurations = service.ListDataConfiguration(fieldName, fieldValue);
                }, url, TimeOutInMinutes);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, CommunicationError);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE, "Error while loading data Configuration through service.");
            }
            // May be null or empty exactly as the service returned it.
            return configurations;
        }

        public long Save(EDataConfiguration companyConfiguration)
        {
            // Starts at 0 and is overwritten by the ID the service returns for the saved record.
            var ID = 0L;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    ID = service.SaveDataConfiguration(companyConfiguration);
                }, url, TimeOutInMinutes);                
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, CommunicationError);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE, "Error while saving data configuration through service.");
            }
            return ID;
        }

        /// <summary>
        /// Uses the same load error code and message as List, so callers cannot tell from the
        /// exception which of the two failed.
        /// </summary>
        public EDataConfiguration Get(long ID)
        {
            EDataConfiguration configuration = null;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    configuration = service.GetDataConfiguration(ID);
                }, url, TimeOutInMinutes);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, CommunicationError);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE, "Error while loading data Configuration through service.");
            }

            // Null when the service returns no record for this ID.
            return configuration;
        }

        /// <summary>
        /// Returns nothing; completing without an exception is the only sign the delete went
        /// through.
        /// </summary>
        public void Delete(long ID)
        {
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    service.DeleteDataConfiguration(ID);
                }, url, TimeOutInMinutes);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, CommunicationError);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE, "Error while deleting data Configuration through service.");
            }
        }

        /// <summary>
        /// The check is made by the service, so the answer reflects the stored data at the time of
        /// the call.
        /// </summary>
        public bool IsDescriptionExist(string desc)
        {
            bool isDescExists = false;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    isDescExists = service.IsDatadDescriptionExist(desc);
                }, url, TimeOutInMinutes); 
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, CommunicationError);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Failures here carry the save-configuration code and message, so a caller sees
                // them as a save error.
                throw new DatabaseException((int)ExceptionCodes.DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE, "Error while saving data configuration through service.");
            }

            return isDescExists;
        }
    }
}
