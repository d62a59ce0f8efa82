using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;

using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Services;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Alert.Common.Services;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Provide access to ZALVIRIA_ALERT.SMTP_Group table to maintain the groups.
    /// </summary>
    public class SmtpGroup : DALBase, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Create data access layer for ZALVIRIA_ALERT.SMTP_Group table.
        /// </summary>
        public SmtpGroup()
        {
            //NOP
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Dispose the current object.
        /// </summary>
        public new void Dispose()
        {
            //NOP
        }

        #endregion

        #region Fields

        /// <summary>
        /// List all fields name and value of SMTP_Group table.
        /// </summary>
        /// <returns>Return collection of field of SMTP_Group table.</returns>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;

            try
            {
                // Same machine-name substitution as every other call: the URL always points at the
                // local data service.
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    fields = service.ListSMTPGroupFields();
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Codes in the 1200 range belong to group operations.
                throw new DatabaseException(1200, "Error while loading group fields through service.");
            }
             
            return fields;
        }

        #endregion

        #region List

        /// <summary>
        /// List all SMTP groups by another field to group.
        /// </summary>
        /// <param name="fieldName">Name of field to list the group by.</param>
        /// <param name="fieldValue">Value of field to list the group by.</param>
        /// <param name="listConfiguration">Indicate whether to load SMS configuration list or not.</param>
        /// <returns>Return list of groups.</returns>
        public List<ESmtpGroup> List(string fieldName, string fieldValue, bool listConfiguration)
        {
            // If the service returns null, the sort below throws and the caller receives a
            // DatabaseException 1202.
            List<ESmtpGroup> groups = null;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    groups = service.ListSMTPGroup(fieldName, fieldValue, listConfiguration);
                }, serviceUrl, 10);

                // Sorted by name on the client so callers always get groups in alphabetical order,
                // whatever order the service returns.
                groups = groups.OrderBy(t => t.Name).ToList();
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1202, "Error while loading groups through service.");
            }

            return groups;
        }

        #endregion

        #region Save

        /// <summary>
        /// Save group; Insert/Update (Identify the action automatically). 
        /// </summary>
        /// <param name="group">Group object to save.</param>
        /// <returns>Return the ID field of table.</returns>
        public Int64 Save(ESmtpGroup group)
        {
            Int64 ID = 0;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Insert or update is decided by the service; the returned value is the
                    // group's ID.
                    ID = service.SaveSMTPGroup(group);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1201, "Error while saving group through service.");
            }

            return ID;
        }

        #endregion

        #region Get

        /// <summary>
        /// Get group from database by passing ID.
        /// </summary>
        /// <param name="ID">ESmtpGroup ID to search in database.</param>
        /// <returns>Return single group matching the criteria.</returns>
        public ESmtpGroup Get(Int64 ID)
        {
            // Null is returned when no group matches the ID.
            ESmtpGroup group = null;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    group = service.GetSMTPGroup(ID);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1202, "Error while loading groups through service.");
            }

            return group;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete group object provided.
        /// </summary>
        /// <param name="ID">ID of the ESmtp Group to delete.</param>
        public void Delete(Int64 ID)
        {
            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // No result is returned; success means no exception was thrown.
                    service.DeleteSMTPGroup(ID);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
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

        #endregion

        #region Is Group Exist

        /// <summary>
        /// Check whether group in current context exist or not.
        /// </summary>
        /// <param name="groupName">Group name to check whether exist or not.</param>
        /// <returns>Return the whether group exist or not. 
        /// True represents group exist and false not.
        /// </returns>
        public bool IsGroupExist(string groupName)
        {
            bool isGroupExists = false;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The name is sent as is; any case or whitespace handling is left to the
                    // service.
                    isGroupExists = service.IsSMTPGroupExist(groupName);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Failures here are reported with the save code 1201 and a save message.
                throw new DatabaseException(1201, "Error while saving group through service.");
            }

            return isGroupExists;
        }

        #endregion
    }
}
