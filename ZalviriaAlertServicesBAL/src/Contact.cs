/*
 * Gives the service layer one place to read, search, save, import and delete contacts, each method
 * delegating to a fresh DAL.Contact and hiding data-layer errors behind business codes. A method
 * creates the data object in a using block and returns its result. The using block disposes the
 * object before the value reaches the caller or the catch runs. Any exception, whether from the
 * constructor, the call or the disposal, is logged and replaced, so callers never see the original
 * type. The class keeps no state, so one instance can serve any number of calls in any order.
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
    /// Business wrapper for contacts. Each method opens and disposes its own data-layer object;
    /// failures are logged and rethrown as BusinessException codes 300 to 304.
    /// </summary>
    public class Contact : IDisposable
    {
        /// <summary>
        /// Nothing to set up, as the class has no fields.
        /// </summary>
        public Contact()
        {
        }

        /// <summary>
        /// Has nothing to release because each method disposes its own data object; calling it any
        /// number of times changes nothing.
        /// </summary>
        public void Dispose()
        {
        }

        public IDictionary<string, string> Fields()
        {
            try
            {
                // A new data object per call means nothing from one call carries into the next
                // through this class.
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The dictionary comes straight from the data layer; its keys and values are
                    // whatever that layer defines.
                    return dal.Fields();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception reaches only the log; the caller sees the load-field code
                // and message.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_CONTACT_FIELD_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_CONTACT_FIELD_EXCEPTION_MSG);
            }
        }

        public List<EContact> List(string fieldName, string fieldValue)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // Both filter values go to the data layer as given, including the two empty
                    // strings the parameterless overload passes.
                    return dal.ListContact(fieldName, fieldValue);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Search failures share the load-contact code with Get and IsContactExist, so the
                // code alone does not tell which read failed.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Every contact: the list without a filter.
        /// </summary>
        public List<EContact> List()
        {
            return this.List(string.Empty, string.Empty);
        }

        /// <summary>
        /// The contacts whose birthday (or, when isBirthday is false, anniversary) falls on the day
        /// of date, given in Utility.DateFormat.
        /// </summary>
        public List<EContact> List(string date, bool isBirthday)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The date string is passed untouched; parsing it and matching the day happen
                    // in the data layer.
                    return dal.ListContact(date, isBirthday);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Reported with the same load-contact code as the filtered list.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_MSG);
            }
        }

        public long Save(EContact contact)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The value from the data layer is returned unchanged; this wrapper adds no
                    // validation of the contact.
                    return dal.SaveContact(contact);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Save failures get their own code, separate from the load codes.
                throw new BusinessException(ExceptionCodes.BAL_SAVE_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_CONTACT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Imports the contacts of an Excel sheet; returns how many rows were stored.
        /// </summary>
        public long Import(string file, string sheet)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The row count returned by the data layer goes back unchanged.
                    return dal.Import(file, sheet);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // All three Import overloads report failure with the same import code.
                throw new BusinessException(ExceptionCodes.BAL_IMPORT_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_IMPORT_CONTACT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Imports the accounts of the given groups of an accounting company into a contact group.
        /// </summary>
        public long Import(string companyCode, long configurationID, List<long> codes, long groupID)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The codes list is handed on as is; an empty list is not treated specially
                    // here.
                    return dal.Import(companyCode, configurationID, codes, groupID);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_IMPORT_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_IMPORT_CONTACT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Imports the named accounts of an accounting company into a contact group.
        /// </summary>
        public long Import(string companyCode, long configurationID, List<string> accountsName, long groupID)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // Differs from the previous overload only in selecting accounts by name
                    // instead of by code.
                    return dal.Import(companyCode, configurationID, accountsName, groupID);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_IMPORT_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_IMPORT_CONTACT_EXCEPTION_MSG);
            }
        }

        public EContact Get(long id)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // Whether an unknown id gives null or an error is decided by the data layer.
                    return dal.Get(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The contact with the e-mail address, or with the mobile number when isSms is true.
        /// </summary>
        public EContact Get(string recipient, bool isSms)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // isSms only switches which field the data layer matches recipient against.
                    return dal.Get(recipient, isSms);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_MSG);
            }
        }

        public void Delete(List<long> id)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The whole list goes to the data layer in one call; how an empty list or
                    // unknown ids behave is decided there.
                    dal.Delete(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Delete failures have their own code.
                throw new BusinessException(ExceptionCodes.BAL_DELETE_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_CONTACT_EXCEPTION_MSG);
            }
        }

        public bool IsContactExist(string email)
        {
            try
            {
                using (DAL.Contact dal = new DAL.Contact())
                {
                    // The existence check reports failure with the load-contact code rather than a
                    // code of its own.
                    return dal.IsContactExist(email);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_CONTACT_EXCEPTION_MSG);
            }
        }
    }
}
