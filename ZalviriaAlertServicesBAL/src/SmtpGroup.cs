/*
 * Business-layer wrapper for SMTP groups: it reads the group field map, lists groups, fetches or
 * saves one, deletes by ID, and checks whether a name is taken. Each method opens a fresh DAL
 * object in a using block for a single call, so the class keeps no state and calls need no order.
 * Errors are logged through LogHelper and rethrown as BusinessException 250 for fields, 251 for
 * saving and the name check, 252 for loading, and 253 for deleting.
 */
using Zalviria.Alert.Services.DAL;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System;
using System.Collections.Generic;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// No fields are held; Dispose is empty because DAL objects are disposed inside each method.
    /// </summary>
    public class SmtpGroup : IDisposable
    {
        public SmtpGroup()
        {
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// The field map is read from a DAL.ContactGroup object, not from DAL.SmtpGroup as in the
        /// other methods here.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            System.Collections.Generic.IDictionary<string, string> fields = null;
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    fields = dal.Fields();
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(250, "Error while loading group fields.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(250, "Error while loading group fields.");
            }

            return fields;
        }

        /// <summary>
        /// listConfiguration is forwarded to the DAL unchanged, together with the field filter; the
        /// DAL decides what it adds to each group.
        /// </summary>
        public List<Alert.Common.Entites.ESmtpGroup> List(string fieldName, string fieldValue, bool listConfiguration)
        {
            System.Collections.Generic.List<Alert.Common.Entites.ESmtpGroup> groups = null;
            try
            {
                // The DAL object is disposed as the block exits, including when List throws,
                // before the handlers below run.
                using (DAL.SmtpGroup smtpConfigurationDAL = new DAL.SmtpGroup())
                {
                    groups = smtpConfigurationDAL.List(fieldName, fieldValue, listConfiguration);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(252, "Error while loading groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(252, "Error while loading groups.");
            }

            return groups;
        }

        /// <summary>
        /// Returns whatever the DAL finds for the ID, null included; errors use code 252, like
        /// List.
        /// </summary>
        public Alert.Common.Entites.ESmtpGroup Get(long id)
        {
            Alert.Common.Entites.ESmtpGroup group = null;
            try
            {
                using (DAL.SmtpGroup dal = new DAL.SmtpGroup())
                {
                    group = dal.Get(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(252, "Error while loading groups.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(252, "Error while loading groups.");
            }

            return group;
        }

        /// <summary>
        /// Returns the group ID the DAL reports; failures throw code 251, so 0 is returned only if
        /// the DAL itself gives 0.
        /// </summary>
        public long Save(Alert.Common.Entites.ESmtpGroup group)
        {
            long groupID = 0;
            try
            {
                using (DAL.SmtpGroup dal = new DAL.SmtpGroup())
                {
                    groupID = dal.Save(group);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(251, "Error while saving group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(251, "Error while saving group.");
            }

            return groupID;
        }


        /// <summary>
        /// Deletes by ID with no existence check here; any error becomes code 253.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                using (DAL.SmtpGroup dal = new DAL.SmtpGroup())
                {
                    dal.Delete(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(253, "Error while deleting group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(253, "Error while deleting group.");
            }
        }


        /// <summary>
        /// The name check shares code 251 and the saving message with Save; the DAL decides how
        /// names are matched.
        /// </summary>
        public bool IsGroupExist(string groupName)
        {
            bool isExist = false;
            try
            {
                using (DAL.SmtpGroup dal = new DAL.SmtpGroup())
                {
                    isExist = dal.IsGroupExist(groupName);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(251, "Error while saving group.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(251, "Error while saving group.");
            }

            return isExist;
        }
    }
}
