/*
 * Manages stored SMTP mail account settings and checks them by sending a message. Each data method
 * opens a fresh DAL.SmtpConfiguration, makes one call, and turns any failure into a logged
 * BusinessException. Its code runs from 200 to 203, and several codes are shared between
 * operations. SendTestEmail works apart from the database: it mails the account to itself using
 * the given server, port, credentials and SSL flag. Unlike the other methods, it lets the original
 * exception reach the caller after logging it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Services.DAL;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using System.Net;
using System.Net.Mail;
using Zalviria.Logging;

namespace Zalviria.BAR.Services.BAL
{
    public class SmtpConfiguration : BALBase
    {
        private ENotification _emailAccounts;
        
        #region Message Constants

        /// <summary>
        /// Subject and body of the message that SendTestEmail builds.
        /// </summary>
        private const string TEST_SUBJECT = "Zalviria BAR Test Message";
        private const string TEST_MESSAGE = "This is a message sent automatically by Zalviria BAR while testing the settings for your account.";

        #endregion
        public SmtpConfiguration()
            : base()
        {
        }

        bool disposed = false;
        /// <summary>
        /// This class has nothing of its own to release; the flag records the first call, and the
        /// BALBase cleanup runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }

            // Call the base class implementation.
            base.Dispose(disposing);
        }


        public ENotification EmailAccounts
        {
            get { return _emailAccounts; }
            set { _emailAccounts = value; }
        }

        /// <summary>
        /// This method retrieves table and field names used in stored procedure from the database.
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, string> Fields()
        {
            // Returns the DAL's string-to-string dictionary as given; error code 200 is used only
            // here.
            IDictionary<string, string> tableAndFieldNames = null;

            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    tableAndFieldNames = dalObject.Fields();
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);

                throw new BusinessException(200, "Error while loading SMTP configuration fields from database.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);

                throw new BusinessException(200, "Error while loading SMTP configuration fields from database.");
            }

            return tableAndFieldNames;
        }

        /// <summary>
        /// This method saves SMTP configuration to the database.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public long Save(ESmtpConfiguration configuration)
        {
            // The DAL returns the ID of the stored configuration. Unlike RestoreSet.Save, this
            // method does not write that ID back onto configuration.
            long configurationID = 0;

            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    configurationID = dalObject.Save(configuration);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);

                throw new BusinessException(201, "Error while saving SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);

                throw new BusinessException(201, "Error while saving SMTP configuration.");
            }

            return configurationID;
        }

        /// <summary>
        /// This method gets the SMTP configurations matching the filter from the database.
        /// </summary>
        /// <returns></returns>
        public List<ESmtpConfiguration> List(string filter)
        {
            // The filter string goes to the DAL unchanged, and the DAL decides how it selects
            // rows.
            List<ESmtpConfiguration> smtpConfigurations = null;

            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    smtpConfigurations = dalObject.List(filter);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }

            return smtpConfigurations;
        }

        /// <summary>
        /// This method gets a particular email SMTP settings from database.
        /// </summary>
        /// <returns></returns>
        public ESmtpConfiguration Get(string emailID)
        {
            // Looks up by email address; the overload below looks up by numeric ID, and both
            // report failure as 202.
            ESmtpConfiguration emailSettings = null;

            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    emailSettings = dalObject.Get(emailID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }

            return emailSettings;
        }

        /// <summary>
        /// This method gets a particular email SMTP settings from database.
        /// </summary>
        /// <returns></returns>
        public ESmtpConfiguration Get(long id)
        {
            ESmtpConfiguration emailSettings = null;

            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    emailSettings = dalObject.Get(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }

            return emailSettings;
        }

        /// <summary>
        /// This method deletes an SMTP Configuration from the Database.
        /// </summary>
        /// <param name="id"></param>
        public void Delete(long id)
        {
            // No in-use check is made here; IsSMTPConfigurationBeingUsed is a separate call the
            // caller makes beforehand if it needs one.
            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    dalObject.Delete(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(203, "Error while deleting SMTP Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(203, "Error while deleting SMTP Configuration.");
            }
        }

        /// <summary>
        /// This method checks whether an SMTP configuration is being used
        /// </summary>
        /// <param name="id"></param>
        public bool IsSMTPConfigurationBeingUsed(long id)
        {
            // True when the DAL reports the configuration as in use; failures share code 202 and
            // the loading message with Get.
            bool status=false;
            
            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    status = dalObject.IsSMTPConfigurationBeingUsed(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(202, "Error while loading SMTP Configuration.");
            }

            return status;
        }

        /// <summary>
        /// This method checks whether an SMTP configuration exists for the email ID
        /// </summary>
        /// <param name="email"></param>
        public bool IsMailExist(string email)
        {           
            // True when a configuration already exists for this address; failures are reported
            // with Save's code 201 and message.
            bool status = false;
            try
            {
                using (DAL.SmtpConfiguration dalObject = new DAL.SmtpConfiguration())
                {
                    status=dalObject.IsMailExist(email);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(201, "Error while saving SMTP configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(201, "Error while saving SMTP configuration.");
            }

            return status;
        }

        /// <summary>
        /// This method sends a test email using the specified SMTP configuration.
        /// </summary>
        /// <param name="configuration"></param>
        public void SendTestEmail(ESmtpConfiguration configuration)
        {
            try
            {
                //Create Message
                MailMessage message = new MailMessage();
                // The account's own address is both recipient and sender, so a successful send
                // shows the server accepted these credentials for that address. To.Add and the
                // MailAddress constructor throw on a malformed address, and that exception reaches
                // the general catch.
                message.To.Add(configuration.Email);
                message.Subject = TEST_SUBJECT;
                message.From = new MailAddress(configuration.Email);
                message.Body = TEST_MESSAGE;

                //Create SMTP client and attach to message
                using (SmtpClient smtp = new SmtpClient(configuration.Server))
                {
                    // Port is converted through its text form; if that text is not a valid
                    // integer, int.Parse throws FormatException and nothing is sent.
                    smtp.Port = int.Parse(configuration.Port.ToString());
                    // The email address serves as the user name, together with the stored
                    // password.
                    smtp.Credentials = new System.Net.NetworkCredential(configuration.Email, configuration.Password);
                    smtp.EnableSsl = configuration.UseSSL;
                    // Send is synchronous and returns only once the server has accepted the
                    // message, or throws if it does not; the using block then disposes the client.
                    smtp.Send(message);
                }

            }
            catch (SmtpFailedRecipientException ex)
            {
                // SmtpFailedRecipientException derives from SmtpException, so this block must come
                // first to be reached. All three blocks log the exception and then throw that same
                // exception object instead of wrapping it.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (SmtpException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }
    }
        
}
