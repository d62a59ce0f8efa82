/*
 * Gives the console client access to contact groups held behind the same remote data service:
 * field names, search, fetch by id, save, delete and a name check. Each method follows the pattern
 * of the contact class. It fills the cached URL with the machine name, runs one IDataService
 * operation through ServiceHelper.Call, and returns the result copied out of the lambda. Faults,
 * other system exceptions and remaining errors are logged and rethrown as CommunicationException,
 * code 105 CommunicationException, or a DatabaseException in the 1200 range.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Keeps no fields, so instances are interchangeable and calls need no particular order.
    /// </summary>
    public class ContactGroup : DALBase, IDisposable
    {
        public ContactGroup() { }

        /// <summary>
        /// Empty body: disposing releases nothing.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Returns the group field map from the service, or null if the lambda never runs; errors
        /// outside the SystemException hierarchy use code 1200. Each method here catches
        /// FaultException before SystemException because FaultException derives from it.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                IDictionary<string, string> fields = null;
                ServiceHelper<IDataService>.Call((service) => { fields = service.ListContactGroupFields(); }, serviceUrl, 10);
                return fields;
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
                throw new DatabaseException(1200, "Error while loading group fields through service.");
            }
        }

        /// <summary>
        /// The contact flag is forwarded unchanged alongside the field filter; its effect on the
        /// result is decided by the service. Data errors use code 1202, shared with Get.
        /// </summary>
        public List<EContactGroup> List(string fieldName, string fieldValue, bool contact)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                List<EContactGroup> groups = null;
                ServiceHelper<IDataService>.Call((service) => { groups = service.ListContactGroup(fieldName, fieldValue, contact); }, serviceUrl, 10);
                return groups;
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
                throw new DatabaseException(1202, "Error while loading groups through service.");
            }
        }

        /// <summary>
        /// Returns the id the service reports for the saved group, or 0 if the lambda never runs;
        /// data errors use code 1201.
        /// </summary>
        public long Save(EContactGroup group)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var ID = (long)0;
                ServiceHelper<IDataService>.Call((service) => { ID = service.SaveContactGroup(group); }, serviceUrl, 10);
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
                throw new DatabaseException(1201, "Error while saving group through service.");
            }
        }

        /// <summary>
        /// Returns the group with this id, or null when the service returns none or the lambda
        /// never runs.
        /// </summary>
        public EContactGroup Get(long ID)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                EContactGroup  group = null;
                ServiceHelper<IDataService>.Call((service) => { group = service.GetContactGroup(ID); }, serviceUrl, 10);
                return group;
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
                throw new DatabaseException(1202, "Error while loading groups through service.");
            }
        }

        /// <summary>
        /// Deletes a single group by id, whereas contact deletion takes a list. Success is shown
        /// only by the absence of an exception; data errors use code 1203.
        /// </summary>
        public void Delete(long ID)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call((service) => { service.DeleteContactGroup(ID); }, serviceUrl, 10);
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
                throw new DatabaseException(1203, "Error while deleting group through service.");
            }
        }


        /// <summary>
        /// Checks whether a group with this name exists; false also results if the lambda never
        /// runs.
        /// </summary>
        public bool IsGroupExist(string groupName)
        {
            try
            {
                var serviceUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                var isGroupExists = false;
                ServiceHelper<IDataService>.Call((service) => { isGroupExists = service.IsContactGroupExist(groupName); }, serviceUrl, 10);
                return isGroupExists;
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
                // Data errors here report code 1201 with the same message as Save.
                throw new DatabaseException(1201, "Error while saving group through service.");
            }
        }
    }
}
