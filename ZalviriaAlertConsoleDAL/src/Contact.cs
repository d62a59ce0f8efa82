/*
 * Gives the console client access to contact records held behind a remote data service. It can
 * list field names, search, fetch by id, save, delete, check an email and import from three kinds
 * of source. Every method fills the cached data service URL with the local machine name and runs
 * one IDataService operation through ServiceHelper.Call. The result is copied out of the lambda
 * into a local, which the method then returns. Failures are logged and rethrown as
 * CommunicationException or DatabaseException with a numeric code, so callers deal with only those
 * two types.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Caching;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Keeps no fields; every call re-reads the URL from Cache.Instance, so a changed URL takes
    /// effect on the next call and methods need no particular order.
    /// </summary>
    public class Contact : DALBase, IDisposable
    {
        public Contact() { }

        /// <summary>
        /// The body is empty, so disposing releases nothing; the object can still be wrapped in a
        /// using block.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Returns the contact field map reported by the service; it stays null if Call returns
        /// without running the lambda. Every method in this class catches in the same order:
        /// FaultException derives from System.ServiceModel.CommunicationException, which derives
        /// from SystemException, so it must be caught first or service faults would be reported as
        /// a connection failure.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            try
            {
                // The template's {0} is replaced by the machine name. A null template throws
                // ArgumentNullException, and a template with other placeholders such as {1} throws
                // FormatException; both are SystemExceptions and end in the code 105 message
                // below.
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                IDictionary<string, string> fields = null;
                // The result is only reachable through the captured local: the lambda assigns it,
                // and it is read after Call returns.
                ServiceHelper<IDataService>.Call((service) => { fields = service.ListContactFields(); }, serviceUrl, 10);
                return fields;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                // A fault carries the service's own error, so its message is passed on unchanged.
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                // Any other SystemException maps to the fixed code 105. This covers WCF
                // communication and timeout errors as well as format and null-argument errors.
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Only exceptions outside the SystemException hierarchy reach here; they are
                // reported as data error 1150.
                throw new DatabaseException(1150, "Error while loading contact fields through service.");
            }
        }

        /// <summary>
        /// Passes the field name and value straight to the service, which does the matching;
        /// nothing is validated here. Data errors use code 1152.
        /// </summary>
        public List<EContact> List(string fieldName, string fieldValue)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                List<EContact> contacts = null;
                ServiceHelper<IDataService>.Call((service) => { contacts = service.ListContact(fieldName, fieldValue); }, serviceUrl, 10);
                return contacts;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading contact through service.");
            }
        }

        /// <summary>
        /// Returns the id the service reports for the saved contact, or 0 if the lambda never runs;
        /// data errors use code 1151.
        /// </summary>
        public long Save(EContact userContact)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var ID = (long)0;
                ServiceHelper<IDataService>.Call((service) => { ID = service.SaveContact(userContact); }, serviceUrl, 10);
                return ID;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1151, "Error while saving contact through service.");
            }
        }

        /// <summary>
        /// Selects contacts by numeric code, calls ImportContactFromBusy and returns the count the
        /// service reports, or 0 if the lambda never runs. The three Import overloads differ only
        /// in their parameters and the service operation they call, and all use code 1152.
        /// </summary>
        public long Import(string companyCode, long configurationID, List<long> codes, long groupID)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var count = 0L;
                ServiceHelper<IDataService>.Call((service) => { count = service.ImportContactFromBusy(companyCode, configurationID, codes, groupID); }, serviceUrl, 10);
                return count;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading contact through service.");
            }
        }

        /// <summary>
        /// Same flow as the overload above, but it selects by account name and calls
        /// ImportContactFromTally; the string list is what picks this overload.
        /// </summary>
        public long Import(string companyCode, long configurationID, List<string> accountsName, long groupID)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var count = 0L;
                ServiceHelper<IDataService>.Call((service) => { count = service.ImportContactFromTally(companyCode, configurationID, accountsName, groupID); }, serviceUrl, 10);
                return count;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading contact through service.");
            }
        }


        /// <summary>
        /// Asks the service to import from a file and sheet; both are passed as plain text and not
        /// checked here.
        /// </summary>
        public long Import(string file, string sheet)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var count = 0L;
                ServiceHelper<IDataService>.Call((service) => { count = service.ImportContactFromExcel(file, sheet); }, serviceUrl, 10);
                return count;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading contact through service.");
            }
        }

        /// <summary>
        /// Returns the contact with this id, or null when the service returns null or the lambda
        /// never runs.
        /// </summary>
        public EContact Get(long id)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                EContact contact = null;
                ServiceHelper<IDataService>.Call((service) => { contact = service.GetContact(id); }, serviceUrl, 10);
                return contact;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading contact through service.");
            }
        }

        /// <summary>
        /// Deletes every listed contact in one service call. Success is known only by the absence
        /// of an exception; data errors use code 1153.
        /// </summary>
        public void Delete(List<long> id)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call((service) => { service.DeleteContact(id); }, serviceUrl, 10);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1153, "Error while deleting contact through service.");
            }
        }

        /// <summary>
        /// A false result means either that no contact has this email or that the lambda never ran
        /// and the default was kept.
        /// </summary>
        public bool IsContactExist(string email)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var isContactExists = false;
                ServiceHelper<IDataService>.Call((service) => { isContactExists = service.IsContactExist(email); }, serviceUrl, 10);
                return isContactExists;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading contact through service.");
            }
        }
    }
}
