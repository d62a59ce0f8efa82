/*
 * Business-layer front for SMTP group records: field list, save, list, get, delete and a
 * name-existence check. Each public method makes one call to a DAL.SmtpGroup that is opened and
 * disposed within that call, so no state is kept between calls. A CommunicationException is logged
 * and rethrown as it is. Database and other failures are logged and replaced by a
 * BusinessException: 450 fields, 451 save and existence check, 452 list and get, 453 delete.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Console.DAL;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;

namespace Zalviria.Alert.Console.BAL
{
    public class SmtpGroup:BALBase,IDisposable
    {
        public SmtpGroup():base()
        {

        }
        /// <summary>
        /// The result is the DAL's dictionary as returned. The null it starts with is reached only
        /// if the DAL returns null.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (var dal= new DAL.SmtpGroup())
                {
                    fields = dal.Fields();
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
                throw new Win.Core.Exceptions.BusinessException(450, "Error while loading group fields.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(450, "Error while loading group fields.");
            }
            return fields;
        }
 
        /// <summary>
        /// Returns the id produced by dal.Save. A failure throws rather than returning the starting
        /// 0.
        /// </summary>
        public long Save(ESmtpGroup group)
        {
            long id = 0;
            try
            {
                using (var dal = new DAL.SmtpGroup())
                {
                    id = dal.Save(group);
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
                throw new Win.Core.Exceptions.BusinessException(451, "Error while saving group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(451, "Error while saving group.");
            }
            return id;
        }

        /// <summary>
        /// Sends two empty strings and the caller's listConfiguration flag to the three-argument
        /// overload. Errors from that call are already logged there; a CommunicationException is
        /// logged again and rethrown, and a BusinessException falls into the general branch, which
        /// logs it again and throws a new 452.
        /// </summary>
        public List<ESmtpGroup> List(bool listConfiguration)
        {
            List<ESmtpGroup> groups = null;
            try
            {
                groups = List(string.Empty, string.Empty,listConfiguration);
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(452, "Error while loading groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(452, "Error while loading groups.");
            }
            return groups;
        }
        
        /// <summary>
        /// All three arguments go to the DAL untouched. listConfiguration decides, inside the DAL,
        /// what the returned groups carry.
        /// </summary>
        public List<ESmtpGroup> List(string fieldName, string fieldValue, bool listConfiguration)
        {
            List<ESmtpGroup> groups = null;
            try
            {
                using (var dal = new DAL.SmtpGroup())
                {
                    groups = dal.List(fieldName, fieldValue,listConfiguration);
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
                throw new Win.Core.Exceptions.BusinessException(452, "Error while loading groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(452, "Error while loading groups.");
            }
            return groups;
        }

        /// <summary>
        /// Uses the same 452 code and message as the list methods, so a caller cannot tell a failed
        /// get from a failed list by code alone.
        /// </summary>
        public ESmtpGroup Get(long id)
        {
            ESmtpGroup group = null;
            try
            {
                using (var dal = new DAL.SmtpGroup())
                {
                    group = dal.Get(id);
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
                throw new Win.Core.Exceptions.BusinessException(452, "Error while loading groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(452, "Error while loading groups.");
            }
            return group;
        }

        /// <summary>
        /// Only the exception reports failure, because nothing is returned; the code is 453.
        /// </summary>
        public void Delete(long Id)
        {
            try
            {
                using (var dal = new DAL.SmtpGroup())
                {
                    dal.Delete(Id);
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
                throw new Win.Core.Exceptions.BusinessException(453, "Error while deleting group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(453, "Error while deleting group.");
            }
        }

        /// <summary>
        /// Returns the DAL's answer for the given name, starting from false, which is never
        /// returned on failure. Errors carry code 451 and the saving message, the same as Save.
        /// </summary>
        public bool IsGroupExist(string groupName)
        {
            bool isGroupExist = false;
            try
            {
                using (var dal = new DAL.SmtpGroup())
                {
                    isGroupExist = dal.IsGroupExist(groupName);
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
                throw new Win.Core.Exceptions.BusinessException(451, "Error while saving group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(451, "Error while saving group.");
            }
            return isGroupExist;
        }
    }
}
