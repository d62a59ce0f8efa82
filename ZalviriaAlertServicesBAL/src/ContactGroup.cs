/*
 * Wraps the contact-group data layer for the services: each method opens a fresh DAL.ContactGroup
 * in a using block, returns its answer, and lets the block dispose it. Any exception, including
 * one from creating or disposing the data object, is logged and replaced by a BusinessException
 * carrying a group code. Reads and the name check share one code, while save and delete have their
 * own. No state is held, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Business wrapper for contact groups. Failures are logged and rethrown as BusinessException
    /// codes 250 to 253.
    /// </summary>
    public class ContactGroup : IDisposable
    {
        /// <summary>
        /// No fields to initialise.
        /// </summary>
        public ContactGroup()
        {
        }

        /// <summary>
        /// Does nothing; every method already disposes the data object it created.
        /// </summary>
        public void Dispose()
        {
        }

        public IDictionary<string, string> Fields()
        {
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    // Field names and labels come directly from the data layer.
                    return dal.Fields();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Only the field-list read uses the field code.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_GROUP_FIELD_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_GROUP_FIELD_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// When contact is true each group comes with its contacts.
        /// </summary>
        public List<EContactGroup> List(string fieldName, string fieldValue, bool contact)
        {
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    // Loading each group's contacts is switched by the third flag; the filters go
                    // through unchanged.
                    return dal.List(fieldName, fieldValue, contact);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_GROUP_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_GROUP_EXCEPTION_MSG);
            }
        }

        public EContactGroup Get(long id)
        {
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    // The data layer decides what an unknown id returns.
                    return dal.Get(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_GROUP_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_GROUP_EXCEPTION_MSG);
            }
        }

        public long Save(EContactGroup group)
        {
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    // The value returned by the data layer is passed back unchanged.
                    return dal.Save(group);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SAVE_GROUP_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_GROUP_EXCEPTION_MSG);
            }
        }

        public void Delete(long id)
        {
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    // One group per call; whether its contacts are touched is decided in the data
                    // layer.
                    dal.Delete(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_GROUP_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_GROUP_EXCEPTION_MSG);
            }
        }

        public bool IsGroupExist(string groupName)
        {
            try
            {
                using (DAL.ContactGroup dal = new DAL.ContactGroup())
                {
                    // Failures are reported with the load-group code, the same as List and Get.
                    return dal.IsGroupExist(groupName);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_GROUP_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_GROUP_EXCEPTION_MSG);
            }
        }
    }
}
