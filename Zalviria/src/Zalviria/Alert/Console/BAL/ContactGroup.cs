/*
 * Business-layer wrapper over the data-access contact group class: each public method opens a
 * fresh data-access instance in a using block, forwards the call and disposes the instance before
 * returning. Errors follow one scheme: a CommunicationException is logged and rethrown, while
 * database and any other errors are logged and replaced with a BusinessException carrying a
 * numeric code and a fixed message. ListGroupWithContact and the one-argument List build on the
 * three-argument List overload rather than calling the data layer directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.DAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data;

namespace Zalviria.Alert.Console.BAL
{
    public class ContactGroup : BALBase
    {
        #region Members and Constructors
        
        public ContactGroup ()
        {
        }
        #endregion
                
        #region Public Methods

        /// <summary>
        /// Returns whatever dictionary the data layer yields; on failure the caller sees code 450
        /// instead of the underlying data error.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;

            try
            {
                using (DAL.ContactGroup Group = new DAL.ContactGroup())
                {
                    fields = Group.Fields();
                }
            }
            catch(CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(450, "Error while loading group fields.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(450, "Error while loading group fields.");
            }

            return fields;
        }

        /// <summary>
        /// Passes the entity straight to the data layer and returns its long result; the initial 0
        /// is never returned on its own, because every failure throws with code 451.
        /// </summary>
        public long Save(EContactGroup group)
        {
            long Result = 0;

            try
            {
                using (DAL.ContactGroup Group = new DAL.ContactGroup())
                {
                    Result = Group.Save(group);
                }
            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(451, "Error while saving group.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(451, "Error while saving group.");
            }

            return Result;
        }

        /// <summary>
        /// Delegates to the three-argument overload with an empty field name and an empty field
        /// value, passing contact through unchanged.
        /// </summary>
        public List<EContactGroup> List(bool contact)
        {
            List<EContactGroup> Result = null;

            try
            {
                // An error from the overload arrives already logged: a BusinessException from it
                // lands in the general handler and is wrapped again with the same code 452 and
                // message, while a CommunicationException is logged a second time before it is
                // rethrown.
                Result = List(string.Empty, string.Empty, contact);
            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }

            return Result;
        }

        /// <summary>
        /// Loads groups with their contacts, keeps only groups whose Status is true, sorts them by
        /// Name, then trims each kept group's Contacts to those whose Status is true. For example,
        /// groups C (active), A (inactive) and B (active) come back as B then C.
        /// </summary>
        public List<EContactGroup> ListGroupWithContact()
        {
            List<EContactGroup> Result = null;

            try
            {
                Result = List(string.Empty, string.Empty, true);

                // A null list here, or a null Contacts in the loop below, makes the LINQ call
                // throw, and the general handler turns that into code 452.
                Result = Result.Where (t => t.Status).ToList ().OrderBy(t => t.Name).ToList();
                foreach (EContactGroup egroup in Result)
                {
                    // Replaces the group's contact list with a new filtered list, so the returned
                    // objects no longer hold inactive contacts.
                    egroup.Contacts = egroup.Contacts.Where(t => t.Status).ToList();
                }

            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }

            return Result;
        }

        /// <summary>
        /// The only List overload that reaches the data layer; fieldName, fieldValue and contact
        /// are passed through unchanged as its three arguments.
        /// </summary>
        public List<EContactGroup> List(string fieldName, string fieldValue, bool contact)
        {
            List<EContactGroup> Result = null;

            try
            {
                using (DAL.ContactGroup Group = new DAL.ContactGroup())
                {
                    Result = Group.List(fieldName, fieldValue, contact);                    
                }
            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }

            return Result;
        }

        /// <summary>
        /// Returns the data layer's result for the id as it is; errors reuse the group-loading code
        /// 452 and its message.
        /// </summary>
        public EContactGroup Get(long id)
        {
            EContactGroup Result = null;

            try
            {
                using (DAL.ContactGroup Group = new DAL.ContactGroup())
                {
                    Result = Group.Get(id);
                }
            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(452, "Error while loading groups.");
            }

            return Result;
        }

        /// <summary>
        /// Errors map to code 453; nothing is returned, so success is signalled only by the absence
        /// of an exception.
        /// </summary>
        public void Delete (long Id)
        {
            try
            {
                using (DAL.ContactGroup Group = new DAL.ContactGroup())
                {
                    Group.Delete(Id);
                }
            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(453, "Error while deleting group.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(453, "Error while deleting group.");
            }
        }        

        /// <summary>
        /// Forwards the name check to the data layer; its errors are reported with code 451 and the
        /// save message, the same pair Save uses.
        /// </summary>
        public bool IsGroupExist(string groupName)
        {
            bool Result = false;

            try
            {
                using (DAL.ContactGroup Group = new DAL.ContactGroup())
                {
                    Result = Group.IsGroupExist(groupName);
                }
            }
            catch (CommunicationException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw Ex;
            }
            catch (DatabaseException Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(451, "Error while saving group.");
            }
            catch (Exception Ex)
            {
                LogHelper.WriteLog(Ex);
                throw new BusinessException(451, "Error while saving group.");
            }

            return Result;
        }
        #endregion
    }
}
