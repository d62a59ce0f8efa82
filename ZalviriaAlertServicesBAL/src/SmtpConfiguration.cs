/*
 * Exposes SMTP account operations by forwarding each call to a new data-layer SmtpConfiguration
 * object that is created and disposed within that call. The class keeps no fields, so calls need
 * no particular order and an instance can be reused after Dispose. Every method follows the same
 * path: open the data-layer object and return its result. On any exception it writes the exception
 * to the log and throws a BusinessException whose code and message come from ExceptionCodes.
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
    /// Business wrapper for SMTP accounts. Failures are logged and rethrown as BusinessException
    /// codes 200 to 203.
    /// </summary>
    public class SmtpConfiguration : IDisposable
    {
        public SmtpConfiguration()
        {
        }

        /// <summary>
        /// Releases nothing, since each method disposes its own data-layer object before returning.
        /// </summary>
        public void Dispose()
        {
        }

        public IDictionary<string, string> Fields()
        {
            try
            {
                // The using block disposes the data-layer object even when Fields throws, and an
                // exception from that disposal is caught below too.
                using (DAL.SmtpConfiguration dal = new DAL.SmtpConfiguration())
                {
                    return dal.Fields();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception is kept only in the log; callers see just the fixed code
                // and message.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG);
            }
        }

        public List<ESmtpConfiguration> List(string fieldName, string fieldValue)
        {
            try
            {
                using (DAL.SmtpConfiguration dal = new DAL.SmtpConfiguration())
                {
                    // fieldName and fieldValue are forwarded unchanged, and any filtering rules
                    // live in the data layer.
                    return dal.List(fieldName, fieldValue);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG);
            }
        }

        public ESmtpConfiguration Get(long id)
        {
            try
            {
                using (DAL.SmtpConfiguration dal = new DAL.SmtpConfiguration())
                {
                    return dal.Get(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Uses the same load code as List, so a single-record failure looks like a list
                // failure to callers.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG);
            }
        }

        public long Save(ESmtpConfiguration configuration)
        {
            try
            {
                using (DAL.SmtpConfiguration dal = new DAL.SmtpConfiguration())
                {
                    // Returns whatever id the data layer reports for the saved account.
                    return dal.Save(configuration);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG);
            }
        }

        public void Delete(long id)
        {
            try
            {
                using (DAL.SmtpConfiguration dal = new DAL.SmtpConfiguration())
                {
                    dal.Delete(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG);
            }
        }

        public bool IsMailExist(string email)
        {
            try
            {
                using (DAL.SmtpConfiguration dal = new DAL.SmtpConfiguration())
                {
                    return dal.IsMailExist(email);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Lookup failures also reuse the load code rather than a code of their own.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG);
            }
        }
    }
}
