/*
 * Business-layer front for SMS configuration records, their field list, a test send and usage
 * history. Every public method opens a fresh DAL.SmsConfiguration inside a using block, makes one
 * call, and returns that call's result unchanged. No state is kept between calls. A
 * CommunicationException is logged and rethrown as it is, so callers can tell it apart. Any other
 * failure is logged and replaced by a BusinessException whose code names the operation: 650
 * fields, 651 save, test and existence check, 652 list and get, 653 delete, 655 usage.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Console.DAL;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;

namespace Zalviria.Alert.Console.BAL
{
    public class SmsConfiguration:BALBase,IDisposable
    {
        public SmsConfiguration():base()
        {

        }


        /// <summary>
        /// Returns the dictionary the DAL builds. The null it starts with is returned only if the
        /// DAL itself returns null, because every failure throws instead.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (var dal= new DAL.SmsConfiguration())
                {
                    fields = dal.Fields();
                }

            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                // The communication failure is passed on as the same exception object rather than
                // wrapped, unlike the database and general branches below.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(650, "Error while loading SMS configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(650, "Error while loading SMS configuration.");
            }
            return fields;
        }
        /// <summary>
        /// The field name and value go to the DAL untouched; any meaning they have as a filter is
        /// decided there.
        /// </summary>
        public List<ESmsConfiguration> List(string fieldName, string fieldValue)
        {
            List<ESmsConfiguration> smsConfigurations = null;
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    smsConfigurations = dal.List(fieldName, fieldValue);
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
                throw new Win.Core.Exceptions.BusinessException(652, "Error while loading SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(652, "Error while loading SMS Configuration.");
            }
            return smsConfigurations;
        }

        public List<ESmsConfiguration> List()
        {
            List<ESmsConfiguration> configs = null;
            try
            {
                // Calls the overload above with two empty strings. Failures from it arrive here
                // already logged and converted. A CommunicationException is caught and logged a
                // second time, and a BusinessException from the inner call lands in the general
                // branch, which logs it again and throws a fresh 652.
                configs = List(string.Empty, string.Empty);
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(652, "Error while loading SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(652, "Error while loading SMS Configuration.");
            }
            return configs;
        }

        /// <summary>
        /// Returns the id that dal.Save gives back. The starting value 0 is never returned after a
        /// failure, because every failure throws.
        /// </summary>
        public long Save(ESmsConfiguration configuration)
        {
            long id = 0;
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    id = dal.Save(configuration);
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
                throw new Win.Core.Exceptions.BusinessException(651, "Error while saving SMS configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(651, "Error while saving SMS configuration.");
            }
            return id;
        }

        /// <summary>
        /// Returns the DAL's response text for a test against the given configuration and mobile
        /// number. Its failures are reported as code 651 with the saving message, the same code
        /// Save uses.
        /// </summary>
        public string Test(ESmsConfiguration configuration,string mobile)
        {
            string response = string.Empty;
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    response = dal.Test(configuration,mobile);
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
                throw new Win.Core.Exceptions.BusinessException(651, "Error while saving SMS configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(651, "Error while saving SMS configuration.");
            }
            return response;
        }

        /// <summary>
        /// Returns what dal.Get gives for the id. Whether an unknown id yields null or throws is
        /// decided in the DAL; a throw ends as code 652.
        /// </summary>
        public ESmsConfiguration Get(long id)
        {
            ESmsConfiguration config = null;
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    config = dal.Get(id);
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
                throw new Win.Core.Exceptions.BusinessException(652, "Error while loading SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(652, "Error while loading SMS Configuration.");
            }
            return config;
        }

        /// <summary>
        /// Nothing is returned, so a caller learns of a failed delete only through the exception.
        /// Database and other failures become code 653.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    dal.Delete(id);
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
                throw new Win.Core.Exceptions.BusinessException(653, "Error while deleting SMS Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(653, "Error while deleting SMS Configuration.");
            }
        }

        /// <summary>
        /// Passes the mobile value to the DAL and returns its answer. The false it starts with is
        /// returned only when the DAL says false, never on failure. Failures share code 651 with
        /// Save.
        /// </summary>
        public bool IsConfigurationExist(string mobile)
        {
            bool isSmsExist = false;
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    isSmsExist = dal.IsConfigurationExist(mobile);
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
                throw new Win.Core.Exceptions.BusinessException(651, "Error while saving SMS configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(651, "Error while saving SMS configuration.");
            }
            return isSmsExist;
        }

        /// <summary>
        /// The id and both dates go to the DAL as given; the range is not checked or reordered
        /// here.
        /// </summary>
        public List<ESmsUsages> ListSmsUsage(long smsID, DateTime fromDate, DateTime toDate)
        {
            List<ESmsUsages> smsUsages = null;
            try
            {
                using (var dal = new DAL.SmsConfiguration())
                {
                    smsUsages = dal.ListSmsUsage(smsID, fromDate, toDate);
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
                // Failures here carry code 655 and the "updating SMS usage" message, even though
                // this method only reads usage records.
                throw new Win.Core.Exceptions.BusinessException(655, "Error while updating SMS usage.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(655, "Error while updating SMS usage.");
            }
            return smsUsages;
        }
    }
}
