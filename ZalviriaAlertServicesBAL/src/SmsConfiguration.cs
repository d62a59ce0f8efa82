/*
 * Business-layer wrapper for SMS configuration records: it reads the field map, saves, lists,
 * fetches, deletes and checks whether a configuration exists. Most methods open a fresh
 * DAL.SmsConfiguration in a using block and return its result unchanged; the parameterless List
 * instead calls the filtered List on this instance. No state is kept, so calls need no order.
 * Errors are logged through LogHelper and rethrown as BusinessException 551 for fields, 552 for
 * saving and the existence check, and 553 for loading and deleting.
 */
using Zalviria.Alert.Services.DAL;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System;
using System.Collections.Generic;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Has no fields; Dispose releases nothing, since each DAL object is disposed within its own
    /// method.
    /// </summary>
    public class SmsConfiguration : IDisposable
    {
        public SmsConfiguration()
        {
        }
        public void Dispose()
        {
        }
        /// <summary>
        /// The field map's keys and values come straight from the DAL; failures raise code 551.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            System.Collections.Generic.IDictionary<string, string> fields = null;
            try
            {
                using (DAL.SmsConfiguration smsConfigurationDAL = new DAL.SmsConfiguration())
                {
                    fields = smsConfigurationDAL.Fields();
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(551, "Error while loading SMS configuration fields from database.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(551, "Error while loading SMS configuration fields from database.");
            }
            return fields;
        }
        /// <summary>
        /// Returns the ID the DAL reports for the saved record; 0 reaches the caller only if the
        /// DAL returns 0, because failures throw code 552.
        /// </summary>
        public long Save(Alert.Common.Entites.ESmsConfiguration configuration)
        {
            long smsConfigurationID = 0;
            try
            {
                using (DAL.SmsConfiguration smsConfigurationDAL = new DAL.SmsConfiguration())
                {
                    smsConfigurationID = smsConfigurationDAL.Save(configuration);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(552, "Error while saving SMS configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(552, "Error while saving SMS configuration.");
            }
            return smsConfigurationID;
        }

        /// <summary>
        /// fieldName and fieldValue go straight to the DAL, which builds the filter; nothing is
        /// validated here.
        /// </summary>
        public List<Alert.Common.Entites.ESmsConfiguration> List(string fieldName, string fieldValue)
        {
            List<Alert.Common.Entites.ESmsConfiguration> configurations = null;
            try
            {
                using (DAL.SmsConfiguration smsConfigurationDAL = new DAL.SmsConfiguration())
                {
                    configurations = smsConfigurationDAL.List(fieldName, fieldValue);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while loading SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while loading SMS Configuration.");
            }

            return configurations;
        }

        public List<Alert.Common.Entites.ESmsConfiguration> List()
        {
            List<Alert.Common.Entites.ESmsConfiguration> configurations = null;
            try
            {
                // Passes string.Empty for both arguments to the filtered overload. That overload
                // already logs and wraps its errors, so a failure is caught again by the general
                // handler below, logged a second time, and replaced by a new BusinessException
                // with the same code 553.
                configurations = this.List(string.Empty, string.Empty);
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while loading SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while loading SMS Configuration.");
            }

            return configurations;
        }

        /// <summary>
        /// Fetches one configuration by ID; a null result can only come from the DAL, since errors
        /// throw code 553.
        /// </summary>
        public Alert.Common.Entites.ESmsConfiguration Get(long id)
        {
            Alert.Common.Entites.ESmsConfiguration configurations = null;
            try
            {
                using (DAL.SmsConfiguration smsConfigurationDAL = new DAL.SmsConfiguration())
                {
                    configurations = smsConfigurationDAL.Get(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while loading SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while loading SMS Configuration.");
            }

            return configurations;
        }

        /// <summary>
        /// Delete reports code 553, like the load methods; only the message text marks it as a
        /// delete failure.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                using (DAL.SmsConfiguration smsConfigurationDAL = new DAL.SmsConfiguration())
                {
                    smsConfigurationDAL.Delete(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while deleting SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(553, "Error while deleting SMS Configuration.");
            }
        }

        /// <summary>
        /// The mobile value is forwarded to the DAL IsConfigurationExist check, and the result is
        /// whatever that call reports; failures raise code 552 with the saving message.
        /// </summary>
        public bool IsMailExist(string mobile)
        {
            bool isExist = false;
            try
            {
                using (DAL.SmsConfiguration smsConfigurationDAL = new DAL.SmsConfiguration())
                {
                    isExist = smsConfigurationDAL.IsConfigurationExist(mobile);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(552, "Error while saving SMS configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(552, "Error while saving SMS configuration.");
            }

            return isExist;
        }
    }
}
