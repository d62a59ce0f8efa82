/*
 * Business-layer wrapper for contacts, built like the alert wrapper. Each method opens a new
 * DAL.Contact in a using block, makes one call, disposes it and returns the result unchanged.
 * Exceptions are logged with LogHelper. CommunicationException is rethrown as is in every method
 * except IsContactExist. DatabaseException and any other error become a BusinessException coded by
 * operation: 400 fields, 401 save, 402 load, 403 delete, 405 import. No method here checks the
 * license edition, and nothing is kept between calls.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;
using System;
using System.Collections.Generic;
namespace Zalviria.Alert.Console.BAL
{
    /// <summary>
    /// Has no fields. Dispose is empty because every DAL.Contact is disposed inside the method that
    /// created it.
    /// </summary>
    public class Contact : BALBase, IDisposable
    {
        #region constructors
        public Contact()
        {

        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns the field-name to string dictionary produced by the DAL.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    fields = contactData.Fields();
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                // The communication error is logged and then rethrown with its own type, so it is
                // not folded into code 400.
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(400, "Error while loading contact fields.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(400, "Error while loading contact fields.");
            }
            return fields;
        }



        /// <summary>
        /// fieldName and fieldValue reach the DAL unchanged. Any rule on which names are valid or
        /// how values match is applied there.
        /// </summary>
        public List<EContact> List(string fieldName, string fieldValue)
        {
            List<EContact> contacts = null;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    contacts = contactData.List(fieldName, fieldValue);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(402, "Error while loading contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(402, "Error while loading contact.");
            }
            return contacts;
        }

        /// <summary>
        /// Returns the id from DAL.Save. Every failure path throws, so a returned value always
        /// comes from the DAL.
        /// </summary>
        public long Save(EContact contact)
        {
            long id = 0;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    id = contactData.Save(contact);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(401, "Error while saving contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(401, "Error while saving contact.");
            }
            return id;
        }

        /// <summary>
        /// The three Import overloads differ only in parameter types, and the compiler picks the
        /// DAL overload from the argument type. This overload and the List&lt;string&gt; one cannot
        /// take a bare null literal for the list: null converts to both List&lt;long&gt; and
        /// List&lt;string&gt;, so such a call does not compile without a cast.
        /// </summary>
        public long Import(string companyCode, long configurationID, List<long> codes, long groupID)
        {
            long id = 0;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    // companyCode, configurationID, the id list and groupID go straight to the
                    // DAL. The long it returns is passed back to the caller.
                    id = contactData.Import(companyCode, configurationID, codes, groupID);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(405, "Error while importing contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(405, "Error while importing contact.");
            }
            return id;
        }


        /// <summary>
        /// Same flow as the List&lt;long&gt; overload but keyed by account names. Failures share
        /// code 405.
        /// </summary>
        public long Import(string companyCode, long configurationID, List<string> accountsName, long groupID)
        {
            long id = 0;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    id = contactData.Import(companyCode, configurationID, accountsName, groupID);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(405, "Error while importing contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(405, "Error while importing contact.");
            }
            return id;
        }


        /// <summary>
        /// File-based import: the file path and sheet name are handed to the DAL. Errors use the
        /// same code 405 as the other imports, so the code does not say which import failed.
        /// </summary>
        public long Import(string file, string sheet)
        {
            long id = 0;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    id = contactData.Import(file, sheet);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(405, "Error while importing contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(405, "Error while importing contact.");
            }

            return id;
        }


        /// <summary>
        /// Returns the contact from DAL.Get for this id. Load failures use code 402, shared with
        /// List and IsContactExist.
        /// </summary>
        public EContact Get(long id)
        {
            EContact contact = null;
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    contact = contactData.Get(id);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(402, "Error while loading contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(402, "Error while loading contact.");
            }
            return contact;
        }


        /// <summary>
        /// The whole id list is sent to the DAL in one call. A failure yields a single
        /// BusinessException 403 for the batch.
        /// </summary>
        public void Delete(List<long> ids)
        {
            try
            {
                using (Zalviria.Alert.Console.DAL.Contact contactData = new DAL.Contact())
                {
                    contactData.Delete(ids);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(403, "Error while deleting contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(403, "Error while deleting contact.");
            }
        }


        /// <summary>
        /// Returns the DAL's answer on whether a contact with this email exists.
        /// </summary>
        public bool IsContactExist(string email)
        {
            bool exist = false;
            try
            {
                // The local is named alertManager but is a DAL.Contact. There is no
                // CommunicationException handler, so such an exception reaches the general catch
                // and becomes BusinessException 402.
                using (Zalviria.Alert.Console.DAL.Contact alertManager = new DAL.Contact())
                {
                    exist = alertManager.IsContactExist(email);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(402, "Error while loading contact.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(402, "Error while loading contact.");
            }
            return exist;
        }



        #endregion
        #region IDisposable Members

        /// <summary>
        /// Nothing to release. It exists so callers can wrap the object in using.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion   
    }
}
