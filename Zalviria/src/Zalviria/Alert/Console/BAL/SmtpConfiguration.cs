/*
 * Forwards each SMTP configuration operation to a new DAL.SmtpConfiguration that is created and
 * disposed within one call, so no state carries over between calls. The operations are the field
 * map, listing, save, test mail, lookup, delete, mail-address check and usage report. Each method
 * logs any failure, rethrows a CommunicationException as the same object, and replaces a
 * DatabaseException or any other exception with a BusinessException whose code identifies the
 * operation.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;

namespace Zalviria.Alert.Console.BAL
{
    /// <summary>
    /// Business wrapper over the data-layer SMTP configuration; errors map to codes 304 to 309.
    /// </summary>
    public class SmtpConfiguration : BALBase, IDisposable
    {
        /// <summary>
        /// Failures map to 304; on success the result is whatever map the data layer builds.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> result = null;
            try
            {
                // The data-layer object is disposed when the using block exits, before any catch
                // clause runs.
                using (var dal = new DAL.SmtpConfiguration())
                {
                    result = dal.Fields();
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                // The exception is rethrown after logging without a code, so connection problems
                // stay distinguishable from the numbered business errors.
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(304, "Error while SMTP configuration fields.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(304, "Error while SMTP configuration fields.");
            }
            return result;
        }

        /// <summary>
        /// The listing and the single Get below share code 306; both filter strings are forwarded
        /// unchanged.
        /// </summary>
        public List<ESmtpConfiguration> List(string fieldName, string fieldValue)
        {
            List<ESmtpConfiguration> result = null;
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
                {
                    result = dal.List(fieldName, fieldValue);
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
                throw new Win.Core.Exceptions.BusinessException(306, "Error while loading SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(306, "Error while loading SMTP configuration.");
            }
            return result;
        }

        /// <summary>
        /// Returns the data layer's result; the initial zero is never returned from a failure,
        /// since every catch throws. Failures map to 305, which IsMailExist also uses.
        /// </summary>
        public long Save(ESmtpConfiguration configuration)
        {
            long result = 0;
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
                {
                    result = dal.Save(configuration);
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
                throw new Win.Core.Exceptions.BusinessException(305, "Error while saving SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(305, "Error while saving SMTP configuration.");
            }
            return result;
        }

        /// <summary>
        /// Sending a test mail returns nothing, so success is signalled only by the absence of an
        /// exception. A failed send that is not a communication error becomes BusinessException
        /// 309.
        /// </summary>
        public void Test(ESmtpConfiguration configuration)
        {
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
                {
                    dal.Test(configuration);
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
                throw new Win.Core.Exceptions.BusinessException(309, "Error while sending test mail.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(309, "Error while sending test mail.");
            }
        }

        /// <summary>
        /// The result stays null only if the data layer returns null for this id.
        /// </summary>
        public ESmtpConfiguration Get(long id)
        {
            ESmtpConfiguration result = null;
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
                {
                    result = dal.Get(id);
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
                throw new Win.Core.Exceptions.BusinessException(306, "Error while loading SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(306, "Error while loading SMTP configuration.");
            }
            return result;
        }

        /// <summary>
        /// Failures map to 307; there is no return value to confirm the delete.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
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
                throw new Win.Core.Exceptions.BusinessException(307, "Error while deleting SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(307, "Error while deleting SMTP configuration.");
            }
        }

        /// <summary>
        /// The address is forwarded unchanged. Failures of this check carry the save code 305 and
        /// the save message, so in logs and to callers they read as save errors.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool result = false;
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
                {
                    result = dal.IsMailExist(email);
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
                throw new Win.Core.Exceptions.BusinessException(305, "Error while saving SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(305, "Error while saving SMTP configuration.");
            }
            return result;
        }

        /// <summary>
        /// The id and both dates pass through unchanged, so whether the range is inclusive and how
        /// time-of-day parts count are decided by the data layer. Failures map to 308.
        /// </summary>
        public List<ESmtpUsages> ListSmtpUsage(long smtpID, DateTime fromDate, DateTime toDate)
        {
            List<ESmtpUsages> result = null;
            try
            {
                using (var dal = new DAL.SmtpConfiguration())
                {
                    result = dal.ListSmtpUsage(smtpID, fromDate, toDate);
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
                throw new Win.Core.Exceptions.BusinessException(308, "Error while loading SMTP usage.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(308, "Error while loading SMTP usage.");
            }
            return result;
        }
    }
}
