/*
 * Business-layer wrapper for SMTP configuration records: field listing, filtered and full listing,
 * single lookup, save, delete, sending a test mail, and checks for whether a record is in use or
 * an address already exists. Every method except the parameterless List creates its own
 * DAL.SmtpConfiguration in a using block and forwards its arguments unchanged. Failures are logged
 * and CommunicationException is rethrown unchanged. Database or other errors become a
 * BusinessException whose code depends on the method: 304 for fields, 305 for save and the mail
 * check, 306 for loads and the usage check, 307 for delete, 309 for the test mail. The
 * parameterless List simply calls List with string.Empty.
 */
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Entities;

namespace Zalviria.BAR.Console.BAL
{
    public class SmtpConfiguration : BALBase
    {
        /// <summary>
        /// Makes the body of Dispose run only once; base.Dispose is still called every time.
        /// </summary>
        bool disposed = false;

        public SmtpConfiguration()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing) {
                    // free managed resources
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the dictionary built by the DAL; which keys and values it holds is decided
        /// there.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;

            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    fields = dalSmtpConfiguration.Fields();
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(304, "Error while SMTP configuration fields.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(304, "Error while SMTP configuration fields.");
            }

            return fields;
        }

        /// <summary>
        /// The filter string is passed to the DAL unchanged; how it matches records is decided
        /// there.
        /// </summary>
        public List<ESmtpConfiguration> List(string filter)
        {
            List<ESmtpConfiguration> eSmtpConfigurations = null;

            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    eSmtpConfigurations = dalSmtpConfiguration.List(filter);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }

            return eSmtpConfigurations;
        }

        /// <summary>
        /// Does not open a data-access object itself but reuses the filtered overload with an empty
        /// filter.
        /// </summary>
        public List<ESmtpConfiguration> List()
        {
            List<ESmtpConfiguration> eSmtpConfigurations = null;

            try
            {
                // Any exception from the inner List has already been logged there, so it is logged
                // a second time below before being rethrown or replaced with code 306.
                eSmtpConfigurations = List(string.Empty);
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }

            return eSmtpConfigurations;
        }

        public long Save(ESmtpConfiguration configuration)
        {
            // The initial 0 is returned only if the DAL itself returns 0, since every catch clause
            // throws.
            long identity = 0;
            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    // The DAL's return value is passed back to the caller as the saved record's
                    // identity.
                    identity = dalSmtpConfiguration.Save(configuration);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(305, "Error while saving SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(305, "Error while saving SMTP configuration.");
            }

            return identity;
        }

        /// <summary>
        /// Any failure from the DAL while sending is reported as BusinessException 309, unless it
        /// is a CommunicationException, which passes through unchanged.
        /// </summary>
        public void Test(ESmtpConfiguration configuration)
        {
            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    dalSmtpConfiguration.Test(configuration);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(309, "Error while sending test mail.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(309, "Error while sending test mail.");
            }
        }

        /// <summary>
        /// Returns null only if the DAL returns null for the id; failures throw code 306.
        /// </summary>
        public ESmtpConfiguration Get(long id)
        {
            ESmtpConfiguration configuration = null;

            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    configuration = dalSmtpConfiguration.Get(id);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }

            return configuration;
        }

        /// <summary>
        /// No in-use check is made here; IsSMTPConfigurationBeingUsed must be called separately
        /// before deleting if that matters.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    dalSmtpConfiguration.Delete(id);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(307, "Error while deleting SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(307, "Error while deleting SMTP configuration.");
            }
        }

        /// <summary>
        /// Errors from the usage check are reported with the same code 306 and loading message as
        /// List and Get.
        /// </summary>
        public bool IsSMTPConfigurationBeingUsed(long id)
        {
            bool isBeingUsed = false;

            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    isBeingUsed = dalSmtpConfiguration.IsSMTPConfigurationBeingUsed(id);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(306, "Error while loading SMTP configuration.");
            }

            return isBeingUsed;
        }

        /// <summary>
        /// Errors from the address check are reported with the same code 305 and saving message as
        /// Save.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool exists = false;
            try
            {
                using (DAL.SmtpConfiguration dalSmtpConfiguration = new DAL.SmtpConfiguration())
                {
                    exists = dalSmtpConfiguration.IsMailExist(email);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(305, "Error while saving SMTP configuration.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(305, "Error while saving SMTP configuration.");
            }

            return exists;
        }
    }
}
