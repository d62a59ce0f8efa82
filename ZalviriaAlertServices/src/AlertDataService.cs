/*
 * Gives callers a single entry point for the alert module's data work: data-source configurations,
 * mail and SMS server settings, contact groups and contacts, alerts, history, data-store browsing,
 * the send queue, usage figures, mail-server groups and templates. Each public method hands its
 * arguments unchanged to one business object from the BAL namespace and passes that object's
 * result straight back. The class has no fields, so its methods can be called in any order and
 * from any number of instances without affecting each other. ListCompanies is the only method with
 * logic of its own: it filters the companies by a list stored on the data configuration.
 * ListAccountGroupByName is the only method that returns normally, with null, after a
 * BusinessException instead of throwing it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Services.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services
{
    /// <summary>
    /// Facade that the forms call for every data operation. Each method creates a fresh
    /// business-layer object, makes one call on it and disposes it through a using block, so no
    /// state is kept between calls and the object is disposed even when the call throws. Every
    /// catch block logs the exception and then throws it again, so callers still see each failure
    /// after it has been written to the log.
    /// </summary>
    public class AlertDataService : IDataService
    {
        #region Constructor

        /// <summary>
        /// The constructor has nothing to set up because the class has no fields. All work happens
        /// inside each method, on a business object created for that call alone.
        /// </summary>
        public AlertDataService()
        {

        }

        #endregion

        #region DataConfiguration

        /// <summary>
        /// Returns the field names that the data-configuration list can be filtered on. The pair is
        /// passed back unchanged as fieldName in ListDataConfiguration. ValidationException has its
        /// own catch here, but it is logged and rethrown just like the other exceptions.
        /// </summary>
        public IDictionary<string, string> ListDataConfigurationFields()
        {
            // The null start value only satisfies definite assignment. It can never reach the
            // caller, because either Fields returns a value or the exception is thrown again.
            IDictionary<string,string> fields = null;
            try
            {
                using (DataConfiguration bal = new DataConfiguration())
                {
                    // The dictionary is returned exactly as Fields built it. This method does not
                    // copy, sort or check it.
                    fields = bal.Fields();
                }
            }
            catch (ValidationException vex)
            {
                // This clause must stay above the BusinessException and Exception clauses. C# will
                // not compile a catch for a type placed after a catch for one of its base types,
                // and Exception is a base of every exception.
                LogHelper.WriteLog(vex);
                // Logging comes first and the throw second. A form that calls this method still
                // has to handle the exception itself, and the log already holds a record of it.
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                // The last clause takes any exception the two above did not match, so no failure
                // leaves this method without first being written to the log.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            // This line runs only after Fields has returned normally.
            return fields;
        }

        /// <summary>
        /// fieldName and fieldValue are handed to the business layer unchanged. How an empty or
        /// unknown field name is treated is decided there.
        /// </summary>
        public List<EDataConfiguration> ListDataConfiguration(string fieldName, string fieldValue)
        {
            // Like fields above, this null is replaced before any normal return, so callers never
            // get it from this method.
            List<EDataConfiguration> dataConfiguration = null;
            try
            {
                using (DataConfiguration bal = new DataConfiguration())
                {
                    // The list goes back as the business layer built it. This method adds no
                    // sorting, paging or further filtering.
                    dataConfiguration = bal.List(fieldName, fieldValue);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                // Anything other than a BusinessException is logged here and thrown again, so the
                // caller sees the failure in either case.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return dataConfiguration;
        }

        /// <summary>
        /// Returns the id produced by the business layer's Save. The initial 0 is never returned on
        /// failure, because every exception is rethrown.
        /// </summary>
        public long SaveDataConfiguration(EDataConfiguration dataConfiguration)
        {
            // Zero is only a start value. The id that is returned always comes from bal.Save,
            // because a failed Save throws past the return.
            long id = 0;
            try
            {
                using (DataConfiguration bal = new DataConfiguration())
                {
                    // The entity is handed over as the caller built it. This method sets none of
                    // its fields before saving.
                    id = bal.Save(dataConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Loads one data configuration by id. The value from bal.Get is returned with no null
        /// check, so every caller, ListCompanies included, gets whatever it yields for an id that
        /// does not exist.
        /// </summary>
        public EDataConfiguration GetDataConfiguration(long id)
        {
            EDataConfiguration dataConfiguration = null;
            try
            {
                using (DataConfiguration bal = new DataConfiguration())
                {
                    // The id is passed on unchanged. Zero or negative ids get no special handling
                    // in this method.
                    dataConfiguration = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return dataConfiguration;
        }

        /// <summary>
        /// Deletes one data configuration by id. Because nothing is returned, a caller learns of a
        /// failed delete only through the rethrown exception.
        /// </summary>
        public void DeleteDataConfiguration(long id)
        {
            try
            {
                using (DataConfiguration bal = new DataConfiguration())
                {
                    // Records that refer to this configuration, such as alerts or imported
                    // contacts, are not touched by this method itself.
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// The name is kept as it stands because other code calls it by that name.
        /// </summary>
        public bool IsDatadDescriptionExist(string desc)
        {
            // Starts at false. The returned value is always the answer from the business layer,
            // since any failure is thrown again.
            bool exist = false;
            try
            {
                using (DataConfiguration bal = new DataConfiguration())
                {
                    // desc is passed on exactly as given. This method neither trims it nor changes
                    // its case before the check.
                    exist = bal.IsDatadDescriptionExist(desc);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        #endregion

        #region SMTP Configuration

        /// <summary>
        /// Gives the filter field names for mail server settings. As with the other Fields methods,
        /// ValidationException has its own clause ahead of the broader ones.
        /// </summary>
        public IDictionary<string, string> ListSMTPConfigurationFields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (SmtpConfiguration bal = new SmtpConfiguration())
                {
                    // The returned dictionary is not copied or checked before it goes back to the
                    // caller.
                    fields = bal.Fields();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// Saves one set of mail server settings and returns the id that the business layer's Save
        /// produces for it.
        /// </summary>
        public long SaveSMTPConfiguration(ESmtpConfiguration smtpConfiguration)
        {
            long id = 0;
            try
            {
                using (SmtpConfiguration bal = new SmtpConfiguration())
                {
                    // The zero start value of id is never returned, because a failed Save throws
                    // past the return statement.
                    id = bal.Save(smtpConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// fieldName and fieldValue go through unchanged, as in ListDataConfiguration. Any rule
        /// about blank or unknown filters is applied by SmtpConfiguration.List.
        /// </summary>
        public List<ESmtpConfiguration> ListSMTPConfiguration(string fieldName, string fieldValue)
        {
            List<ESmtpConfiguration> smtpConfiguration = null;
            try
            {
                using (SmtpConfiguration bal = new SmtpConfiguration())
                {
                    // The list is returned as built by the business layer, with no further
                    // filtering here.
                    smtpConfiguration = bal.List(fieldName, fieldValue);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtpConfiguration;
        }

        /// <summary>
        /// Loads one set of mail server settings by id. The result is passed back without a null
        /// check.
        /// </summary>
        public ESmtpConfiguration GetSMTPConfiguration(long id)
        {
            ESmtpConfiguration smtpConfiguration = null;
            try
            {
                using (SmtpConfiguration bal = new SmtpConfiguration())
                {
                    smtpConfiguration = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtpConfiguration;
        }

        /// <summary>
        /// Deletes one set of mail server settings by id. Success is signalled only by the method
        /// returning without an exception.
        /// </summary>
        public void DeleteSMTPConfiguration(long id)
        {
            try
            {
                using (SmtpConfiguration bal = new SmtpConfiguration())
                {
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This check goes to the mail-server business object, not the contact one, so it looks
        /// among saved server settings. IsContactExist below makes the contact check.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool exist = false;
            try
            {
                using (SmtpConfiguration bal = new SmtpConfiguration())
                {
                    // email is passed unchanged. Any matching rule on case or spaces is not
                    // applied in this method.
                    exist = bal.IsMailExist(email);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        /// <summary>
        /// The settings are passed in directly rather than loaded by id, so a mail server can be
        /// tested before it is saved.
        /// </summary>
        public void SendTestEmail(ESmtpConfiguration smtpConfiguration)
        {
            try
            {
                // The test goes through AlertSenderService rather than SmtpConfiguration. The
                // sender is disposed once SendTestEmail returns or throws.
                using (AlertSenderService bal = new AlertSenderService())
                {
                    bal.SendTestEmail(smtpConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                // SendTestEmail returns nothing, so a failed test reaches the caller only as this
                // rethrown exception.
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        #endregion

        #region ContactGroup

        /// <summary>
        /// Gives the filter field names for contact groups, with the same three-stage catch order
        /// as the other Fields methods.
        /// </summary>
        public IDictionary<string, string> ListContactGroupFields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (ContactGroup bal = new ContactGroup())
                {
                    // The dictionary from Fields is returned unchanged.
                    fields = bal.Fields();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// The contact flag is passed through to the business layer with the filter values.
        /// </summary>
        public List<EContactGroup> ListContactGroup(string fieldName, string fieldValue, bool contact)
        {
            List<EContactGroup> contcatGroup = null;
            try
            {
                using (ContactGroup bal = new ContactGroup())
                {
                    // fieldName and fieldValue are not checked or trimmed here before being passed
                    // on.
                    contcatGroup = bal.List(fieldName, fieldValue, contact);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return contcatGroup;
        }

        /// <summary>
        /// Saves a contact group and returns the id that the business layer's Save produces.
        /// </summary>
        public long SaveContactGroup(EContactGroup group)
        {
            long id = 0;
            try
            {
                using (ContactGroup bal = new ContactGroup())
                {
                    // The group entity is handed over as built by the caller. No fields are set on
                    // it in this method.
                    id = bal.Save(group);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Loads one contact group by id. Whatever bal.Get returns goes back to the caller
        /// unchanged.
        /// </summary>
        public EContactGroup GetContactGroup(long id)
        {
            EContactGroup group = null;
            try
            {
                using (ContactGroup bal = new ContactGroup())
                {
                    group = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return group;
        }

        /// <summary>
        /// Deletes one contact group by id. Whether the group's contacts are affected is decided
        /// inside ContactGroup.Delete, not here.
        /// </summary>
        public void DeleteContactGroup(long id)
        {
            try
            {
                using (ContactGroup bal = new ContactGroup())
                {
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// The facade name IsContactGroupExist maps to the business method IsGroupExist. A separate
        /// IsSMTPGroupExist further down asks SmtpGroup instead.
        /// </summary>
        public bool IsContactGroupExist(string groupName)
        {
            bool exist = false;
            try
            {
                using (ContactGroup bal = new ContactGroup())
                {
                    // groupName is passed through unchanged. This method neither trims it nor
                    // changes its case.
                    exist = bal.IsGroupExist(groupName);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        #endregion

        #region Contact

        /// <summary>
        /// Gives the filter field names for contacts. ValidationException is again caught in its
        /// own clause ahead of the broader ones.
        /// </summary>
        public IDictionary<string, string> ListContactFields()
        {
            IDictionary<string, string> contactFields = null;
            try
            {
                using (Contact bal = new Contact())
                {
                    // The field dictionary goes back unchanged.
                    contactFields = bal.Fields();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return contactFields;
        }

        public List<EContact> ListContact(string fieldName, string fieldValue)
        {
            List<EContact> contacts = null;
            try
            {
                using (Contact bal = new Contact())
                {
                    // The filter pair is forwarded as given. This method adds no sorting or paging
                    // of its own.
                    contacts = bal.List(fieldName, fieldValue);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return contacts;
        }

        /// <summary>
        /// Saves one contact and returns the id that Contact.Save produces.
        /// </summary>
        public long SaveContact(EContact contact)
        {
            long id = 0;
            try
            {
                using (Contact bal = new Contact())
                {
                    // The contact entity is passed on without any field being set here.
                    id = bal.Save(contact);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// The codes are numeric account codes from the data source. The Tally overload below
        /// selects accounts by name instead.
        /// </summary>
        public long ImportContactFromBusy(string companyCode, long configurationID, List<long> codes, long groupID)
        {
            long id = 0;
            try
            {
                using (Contact bal = new Contact())
                {
                    // The List<long> argument selects the numeric-code Import overload. The whole
                    // list, empty or not, is passed in one call, and the returned long is whatever
                    // that overload yields.
                    id = bal.Import(companyCode, configurationID, codes, groupID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Calls the same Import method as the Busy path. The overload is chosen by the type of the
        /// third argument, here a list of names.
        /// </summary>
        public long ImportContactFromTally(string companyCode, long configurationID, List<string> accountsName, long groupID)
        {
            long id = 0;
            try
            {
                using (Contact bal = new Contact())
                {
                    // companyCode, configurationID and groupID have the same positions as in the
                    // Busy path. Only the type of the third argument differs, so swapping the two
                    // lists would pick the other overload.
                    id = bal.Import(companyCode, configurationID, accountsName, groupID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Imports from a spreadsheet file and sheet, so no data configuration or group is taken
        /// here.
        /// </summary>
        public long ImportContactFromExcel(string file, string sheet)
        {
            long id = 0;
            try
            {
                using (Contact bal = new Contact())
                {
                    // The two-string overload of Import is a third path. It shares the name of the
                    // other two but takes a file path and a sheet name.
                    id = bal.Import(file, sheet);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Loads one contact by id. The result of bal.Get is returned without a null check.
        /// </summary>
        public EContact GetContact(long id)
        {
            EContact contact = null;
            try
            {
                using (Contact bal = new Contact())
                {
                    contact = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return contact;
        }

        /// <summary>
        /// Takes a list of ids, so several contacts can be deleted in one call.
        /// </summary>
        public void DeleteContact(List<long> id)
        {
            try
            {
                using (Contact bal = new Contact())
                {
                    // The whole list goes to one Delete call. An empty or null list is passed on
                    // as is, with no check in this method.
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Checks the contact records, through the Contact business object, for the given email.
        /// The SMTP IsMailExist above checks server settings instead.
        /// </summary>
        public bool IsContactExist(string email)
        {
            bool exist = false;
            try
            {
                using (Contact bal = new Contact())
                {
                    // email is forwarded unchanged, so any case or spacing rule is applied by
                    // Contact.IsContactExist.
                    exist = bal.IsContactExist(email);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        #endregion

        #region AlertManager

        /// <summary>
        /// Saves an alert and returns the id produced by the business layer.
        /// </summary>
        public long Save(EEmailAlert alert)
        {
            long id = 0;
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // The alert entity is handed over as the caller built it. The id that comes
                    // back is the business layer's, and the zero start value is never returned.
                    id = bal.Save(alert);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Returns the business layer's description for the given id. It starts as string.Empty
        /// rather than null, but that start value never reaches the caller, because any failure is
        /// thrown again.
        /// </summary>
        public string GetNewDescription(long id)
        {
            string description = string.Empty;
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // The id is passed on unchanged. This method adds no formatting or check on
                    // the description it gets back.
                    description = bal.GetNewDescription(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return description;
        }

        /// <summary>
        /// filterValue is a plain int passed straight on. What each value selects is defined by
        /// AlertManager.List, not here.
        /// </summary>
        public List<EEmailAlert> List(int filterValue)
        {
            List<EEmailAlert> alerts = null;
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // The alert list is returned as built, with no sorting here.
                    alerts = bal.List(filterValue);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return alerts;
        }

        /// <summary>
        /// isDraft chooses whether the id refers to a draft or a saved alert. The same id may point
        /// to different records depending on the flag.
        /// </summary>
        public EEmailAlert Get(long id, bool isDraft)
        {
            EEmailAlert alert = null;
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // Both arguments go through unchanged. Passing the wrong isDraft for an id
                    // asks for a different record than the one intended.
                    alert = bal.Get(id, isDraft);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return alert;
        }

        /// <summary>
        /// isDraft has the same meaning as in Get.
        /// </summary>
        public void Delete(long id, bool isDraft)
        {
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // The same id and flag pairing as Get applies here. Only the record chosen by
                    // isDraft is deleted by this call.
                    bal.Delete(id, isDraft);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Only queues the alert for sending. Nothing is sent within this call. Unlike the other
        /// methods, the service object here is not created in a using block.
        /// </summary>
        public void SendInstantMail(long id)
        {
            try
            {
                AlertMakerService bal = new AlertMakerService();
                // Only the alert id is passed, and nothing comes back, so the caller can tell that
                // AddToQueue failed only by the exception thrown below.
                bal.AddToQueue(id);
            }
            catch (BusinessException bex)
            {
                // The queue call's failures are logged and thrown again like all others, so a form
                // calling SendInstantMail must handle them.
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Turns an alert on or off, using the same draft and saved split as Get and Delete.
        /// </summary>
        public void UpdateStatus(long id, bool isDraft, bool enabled)
        {
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // The enabled flag is passed as given. Setting a status the alert already has
                    // is not detected in this method.
                    bal.UpdateStatus(id, isDraft, enabled);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Checks whether an alert description is already in use, by asking AlertManager.
        /// </summary>
        public bool IsAlertDescriptionExist(string desc)
        {
            bool exist = false;
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // desc is passed on unchanged. No trimming or change of case happens here.
                    exist = bal.IsAlertDescriptionExist(desc);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        /// <summary>
        /// Stores the document file reference against either the draft or the saved alert, chosen
        /// by isDraft.
        /// </summary>
        public void UpdateDocumentFile(long id, bool isDraft, string documentFile)
        {
            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    // documentFile is passed on unchanged. This method does not check that the
                    // file exists or that the string is not empty.
                    bal.UpdateDocumentFile(id, isDraft, documentFile);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        #endregion

        #region History

        /// <summary>
        /// The date range is passed through unchanged. Whether the end date is inclusive is decided
        /// by the business layer.
        /// </summary>
        public List<EHistory> ListHistory(DateTime fromDate, DateTime toDate)
        {
            List<EHistory> histories = null;
            try
            {
                using (History bal = new History())
                {
                    // fromDate and toDate are not swapped or checked here, so a range whose start
                    // falls after its end is passed on as is.
                    histories = bal.List(fromDate, toDate);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return histories;
        }

        /// <summary>
        /// Removes all history in one call. No date range or filter is taken.
        /// </summary>
        public void ClearHistory()
        {
            try
            {
                using (History bal = new History())
                {
                    // Clear takes no argument, so this single call is the only step. This method
                    // does no confirmation of its own.
                    bal.Clear();
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        #endregion

        #region DataStoreExplorer

        /// <summary>
        /// Tests the supplied settings before they are saved, in the same way as SendTestEmail.
        /// </summary>
        public bool TestDatabaseConnection(EDataConfiguration dataConfiguration)
        {
            bool connected = false;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // The result can only be the value that TestDatabaseConnection returns. A
                    // failure that the business layer raises as an exception reaches the caller as
                    // that exception, not as false.
                    connected = bal.TestDatabaseConnection(dataConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            // Reached only after the test call has returned, so connected always holds its answer
            // rather than the false start value.
            return connected;
        }

        /// <summary>
        /// Lists the companies found in the data source. For SqlServer_SecurityFile sources the list can then be
        /// narrowed to a configured subset.
        /// </summary>
        public IList<ECompany> ListCompanies(long dataConfigurationID)
        {
            // Unlike its neighbours, this variable may be replaced after the using block by the
            // filtered list built below.
            IList<ECompany> companies = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // The full company list is read first, and the configuration is loaded
                    // afterwards in a separate call. This business object is already disposed
                    // before the filter below runs.
                    companies = bal.ListCompanies(dataConfigurationID);
                }

                // The configuration is loaded through this class's own method. A failure in that
                // call is logged there and then logged again by the catch below.
                EDataConfiguration config = GetDataConfiguration(dataConfigurationID);
                // Config.Companies holds a semicolon-separated list of company codes. An empty or
                // null list leaves every company in place.
                if (config.DatabaseType == DatabaseType.SqlServer_SecurityFile && !string.IsNullOrEmpty(config.Companies)) // If companies are specified only list them
                {
                    // Both sides are upper-cased, so the match ignores case. For example, "ab;Cd"
                    // keeps companies with the codes "AB" and "cd" and drops all others.
                    string[] companyCodes = config.Companies.ToUpper().Split(';');
                    // ToList on the IList gives a List for Where to run on, and the result is a
                    // new list holding only the matches, in their original order. Entries are not
                    // trimmed, so "AB; CD" yields " CD", which matches no company with the code
                    // "CD". A trailing semicolon adds an empty entry, which matches a company
                    // whose code is empty. Every company needs a non-null Code, because ToUpper is
                    // called on it.
                    companies = companies.ToList().Where(t => companyCodes.Contains(t.Code.ToUpper())).ToList();
                    if (companies == null) return new List<ECompany>();
                }
            }
            catch (BusinessException bex)
            {
                // This clause also receives a BusinessException from the nested
                // GetDataConfiguration call, which logs it once itself before this clause logs it
                // again.
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                // Exceptions raised while filtering, for example from a configuration or company
                // code that is null, are caught here and thrown again.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            // For any other database type, or when no company list is set, this is the unfiltered
            // list from the business layer.
            return companies;
        }

        public IList<EMaterialCenter> ListMaterialCenter(string companyCode, long dataConfigurationID)
        {
            IList<EMaterialCenter> materialCenter = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // companyCode picks the company within the data source named by
                    // dataConfigurationID. The filter from ListCompanies is not applied here, so a
                    // code outside that list is still passed on.
                    materialCenter = bal.ListMaterialCenter(companyCode, dataConfigurationID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return materialCenter;
        }

        public IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID)
        {
            IList<EAccount> accounts = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // This call uses the two-argument ListAccounts overload. ListAccountByGroup
                    // and ListAccountByGroupName below reach other overloads of the same name.
                    accounts = bal.ListAccounts(companyCode, dataConfigurationID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return accounts;
        }

        /// <summary>
        /// The filter field, relation operator and optional field are passed to the business layer
        /// unchanged, together with the group codes.
        /// </summary>
        public IList<EAccount> ListAccountByGroup(string companyCode, long dataConfigurationID, List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField)
        {
            IList<EAccount> accounts = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // This calls the six-argument ListAccounts overload, and the facade name
                    // differs from the business method's. The codes list and the three filter
                    // strings are passed unchanged, with no check for null or empty.
                    accounts = bal.ListAccounts(companyCode, dataConfigurationID, codes, filterQueryField, relationOperator, filterQueryOptionalField);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return accounts;
        }

        public IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID)
        {
            IList<EAccountGroup> accountGroups = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // This is the two-argument ListAccountGroup. ListGroup adds a long code and
                    // ListAccountGroupByName adds a string name, and each picks a different
                    // overload.
                    accountGroups = bal.ListAccountGroup(companyCode, dataConfigurationID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return accountGroups;
        }

        /// <summary>
        /// Returns the account groups under the single group code given.
        /// </summary>
        public IList<EAccountGroup> ListGroup(string companyCode, long dataConfigurationID, long code)
        {
            IList<EAccountGroup> accountGroups = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // The third argument is a long, which selects the code-based ListAccountGroup
                    // overload rather than the name-based one used below.
                    accountGroups = bal.ListAccountGroup(companyCode, dataConfigurationID, code);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return accountGroups;
        }

        /// <summary>
        /// codes is a single string, and isGroup says whether it holds group codes or account
        /// codes. The result always comes from the business layer, because every exception is
        /// rethrown.
        /// </summary>
        public bool IsAccountMailExist(string companyCode, long dataConfigurationID, bool isGroup, string codes)
        {
            // Starts as true rather than false. The value is still replaced before any normal
            // return, because each failure is thrown again.
            bool exist = true;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // codes is one string passed as given. This method does not split or check it,
                    // and isGroup tells the business layer how to read it.
                    exist = bal.IsAccountMailExist(companyCode, dataConfigurationID, isGroup, codes);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        public IList<EItemGroup> ListItemGroups(string companyCode, long dataConfigurationID)
        {
            IList<EItemGroup> itemGroups = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // Company and configuration are passed unchanged. The company filter from
                    // ListCompanies is not applied here.
                    itemGroups = bal.ListItemGroups(companyCode, dataConfigurationID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return itemGroups;
        }

        public IList<EItem> ListItems(string companyCode, long dataConfigurationID)
        {
            IList<EItem> items = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // Returns the item list for one company as the business layer built it, with
                    // no grouping or filtering here.
                    items = bal.ListItems(companyCode, dataConfigurationID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return items;
        }

        #region Tally Specific

        /// <summary>
        /// A BusinessException from this call is logged but not rethrown, so the caller gets null
        /// back instead of an exception. Any other exception is still rethrown.
        /// </summary>
        public IList<EAccountGroup> ListAccountGroupByName(string companyCode, long dataConfigurationID, string groupName)
        {
            IList<EAccountGroup> accountGroups = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // The string groupName selects the name-based ListAccountGroup overload.
                    accountGroups = bal.ListAccountGroup(companyCode, dataConfigurationID, groupName);
                }
            }
            catch (BusinessException bex)
            {
                // No throw follows, so control moves on to the return below with accountGroups
                // still null, because the assignment in the using block never finished.
                LogHelper.WriteLog(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Exceptions other than BusinessException are still thrown again, so this method
                // can end either with null or with an exception, depending on the exception type.
                throw ex;
            }
            // A caller has to check for null here, because of the BusinessException clause above.
            return accountGroups;
        }

        /// <summary>
        /// isOptionalField chooses whether filter is applied to an optional field.
        /// </summary>
        public IList<EAccount> ListAccountByGroupName(string companyCode, long dataConfigurationID, List<string> names, string filter, bool isOptionalField)
        {
            IList<EAccount> accounts = null;
            try
            {
                using (DataStoreExplorer bal = new DataStoreExplorer())
                {
                    // List<string> names together with a string and a bool select a fourth
                    // ListAccounts overload. names is passed unchanged, with no check for empty or
                    // null.
                    accounts = bal.ListAccounts(companyCode, dataConfigurationID, names, filter, isOptionalField);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return accounts;
        }

        #endregion

        #endregion

        #region QueueEmail

        /// <summary>
        /// Returns the pending queue entries as individual recipient rows.
        /// </summary>
        public List<EQueueEmailTo> ListQueue()
        {
            List<EQueueEmailTo> queue = null;
            try
            {
                using (QueueEmail bal = new QueueEmail())
                {
                    // The queue is read once per call, so later changes to the queue are not
                    // reflected in the list already returned.
                    queue = bal.ListQueue();
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return queue;
        }

        /// <summary>
        /// The alert type is needed together with the detail id to find the queue entry to cancel.
        /// </summary>
        public void CancelQueue(AlertType type, long queueDetailID)
        {
            try
            {
                using (QueueEmail bal = new QueueEmail())
                {
                    // Both type and queueDetailID are passed unchanged. A detail id given with the
                    // wrong alert type asks Cancel for a different entry.
                    bal.Cancel(type, queueDetailID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        #endregion

        #region SmtpUsage

        /// <summary>
        /// Usage figures for one mail server within the given date range.
        /// </summary>
        public List<ESmtpUsages> ListSmtpUsage(long smtpID, DateTime fromDate, DateTime toDate)
        {
            List<ESmtpUsages> smtpUsage = null;
            try
            {
                using (SmtpUsage bal = new SmtpUsage())
                {
                    // smtpID and the two dates are passed unchanged, with the same lack of range
                    // checks as ListHistory.
                    smtpUsage = bal.List(smtpID, fromDate, toDate);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtpUsage;
        }

        #endregion

        #region SMTP Group

        /// <summary>
        /// Gives the filter field names for mail-server groups. ValidationException is caught
        /// first, as in the other Fields methods.
        /// </summary>
        public IDictionary<string, string> ListSMTPGroupFields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (SmtpGroup bal = new SmtpGroup())
                {
                    // The dictionary from Fields goes back unchanged.
                    fields = bal.Fields();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// listConfiguration is passed through with the filter values.
        /// </summary>
        public List<ESmtpGroup> ListSMTPGroup(string fieldName, string fieldValue, bool listConfiguration)
        {
            List<ESmtpGroup> smtpGroup = null;
            try
            {
                using (SmtpGroup bal = new SmtpGroup())
                {
                    // All three arguments go through as given, and the list comes back as the
                    // business layer built it.
                    smtpGroup = bal.List(fieldName, fieldValue, listConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtpGroup;
        }

        /// <summary>
        /// Saves a mail-server group and returns the id that SmtpGroup.Save produces. The zero
        /// start value is never returned.
        /// </summary>
        public long SaveSMTPGroup(ESmtpGroup group)
        {
            long id = 0;
            try
            {
                using (SmtpGroup bal = new SmtpGroup())
                {
                    id = bal.Save(group);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// Loads one mail-server group by id. The result is returned without a null check.
        /// </summary>
        public ESmtpGroup GetSMTPGroup(long id)
        {
            ESmtpGroup smtpGroup = null;
            try
            {
                using (SmtpGroup bal = new SmtpGroup())
                {
                    smtpGroup = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtpGroup;
        }

        /// <summary>
        /// Deletes one mail-server group by id. Only a returned call without an exception signals
        /// success.
        /// </summary>
        public void DeleteSMTPGroup(long id)
        {
            try
            {
                using (SmtpGroup bal = new SmtpGroup())
                {
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Asks SmtpGroup.IsGroupExist, the counterpart of the contact group check in
        /// IsContactGroupExist, with groupName passed unchanged.
        /// </summary>
        public bool IsSMTPGroupExist(string groupName)
        {
            bool exist = false;
            try
            {
                using (SmtpGroup bal = new SmtpGroup())
                {
                    exist = bal.IsGroupExist(groupName);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        #endregion

        #region SMS Configuration

        /// <summary>
        /// Gives the filter field names for SMS settings, with the same catch order as the other
        /// Fields methods.
        /// </summary>
        public IDictionary<string, string> ListSMSConfigurationFields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (SmsConfiguration bal = new SmsConfiguration())
                {
                    // The dictionary is returned unchanged.
                    fields = bal.Fields();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// Saves one set of SMS settings and returns the id that SmsConfiguration.Save produces.
        /// </summary>
        public long SaveSMSConfiguration(ESmsConfiguration smsConfiguration)
        {
            long id = 0;
            try
            {
                using (SmsConfiguration bal = new SmsConfiguration())
                {
                    // The entity is passed as the caller built it, with no field set here.
                    id = bal.Save(smsConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        /// <summary>
        /// fieldName and fieldValue go through unchanged, as in the other List methods.
        /// </summary>
        public List<ESmsConfiguration> ListSMSConfiguration(string fieldName, string fieldValue)
        {
            List<ESmsConfiguration> smsConfiguration = null;
            try
            {
                using (SmsConfiguration bal = new SmsConfiguration())
                {
                    smsConfiguration = bal.List(fieldName, fieldValue);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smsConfiguration;
        }

        /// <summary>
        /// Loads one set of SMS settings by id. The value from bal.Get is returned with no null
        /// check.
        /// </summary>
        public ESmsConfiguration GetSMSConfiguration(long id)
        {
            ESmsConfiguration smsConfiguration = null;
            try
            {
                using (SmsConfiguration bal = new SmsConfiguration())
                {
                    smsConfiguration = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smsConfiguration;
        }

        /// <summary>
        /// Deletes one set of SMS settings by id. The method returns nothing, so failure shows only
        /// as an exception.
        /// </summary>
        public void DeleteSMSConfiguration(long id)
        {
            try
            {
                using (SmsConfiguration bal = new SmsConfiguration())
                {
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Checks by mobile number, but calls the business method named IsMailExist.
        /// </summary>
        public bool IsSmsConfigurationExist(string mobile)
        {
            bool exist = false;
            try
            {
                using (SmsConfiguration bal = new SmsConfiguration())
                {
                    // This call goes to SmsConfiguration, not SmtpConfiguration, so it searches
                    // the SMS settings even though the business method shares its name with the
                    // mail-server check.
                    exist = bal.IsMailExist(mobile);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        /// <summary>
        /// Returns the status text produced by the business layer for the test message.
        /// </summary>
        public string SendTestSms(ESmsConfiguration configuration, string mobile)
        {
            string status = string.Empty;
            try
            {
                using (AlertSenderService bal = new AlertSenderService())
                {
                    // Both the settings and the mobile number are passed unchanged. A failure
                    // raised as an exception yields no status text, and the empty start value is
                    // never returned.
                    status = bal.SendTestSms(configuration, mobile);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return status;
        }

        #endregion

        #region SmsUsage

        /// <summary>
        /// Usage figures for one SMS gateway within the given date range.
        /// </summary>
        public List<ESmsUsages> ListSMSUsage(long smsConfigurationID, DateTime fromDate, DateTime toDate)
        {
            List<ESmsUsages> smsUsage = null;
            try
            {
                using (SmsUsage bal = new SmsUsage())
                {
                    // smsConfigurationID and the date range are passed unchanged. This method does
                    // not check the order of the dates.
                    smsUsage = bal.List(smsConfigurationID, fromDate, toDate);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smsUsage;
        }

        #endregion

        #region Template

        /// <summary>
        /// The templates are filtered by alert type and subtype, both passed as raw bytes.
        /// </summary>
        public List<ETemplate> ListTemplate(byte alerttype, byte alertSubtype)
        {
            List<ETemplate> templates = null;
            try
            {
                using (Template bal = new Template())
                {
                    // Both bytes are passed straight on. This method does not check that they are
                    // valid alert type or subtype values.
                    templates = bal.List(alerttype, alertSubtype);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return templates;
        }

        public long SaveTemplate(ETemplate template)
        {
            long id = 0;
            try
            {
                using (Template bal = new Template())
                {
                    // Saves a template and returns the id that Template.Save produces. The zero
                    // start value is never returned.
                    id = bal.Save(template);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return id;
        }

        public ETemplate GetTemplate(long id)
        {
            ETemplate template = null;
            try
            {
                using (Template bal = new Template())
                {
                    // Loads one template by id. Whatever bal.Get returns goes back unchanged.
                    template = bal.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return template;
        }

        public void DeleteTemplate(long id)
        {
            try
            {
                using (Template bal = new Template())
                {
                    // Deletes one template by id. Nothing is returned, so only an exception
                    // reports a failure.
                    bal.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        public bool IsTemplateExist(string name)
        {
            bool exist = false;
            try
            {
                using (Template bal = new Template())
                {
                    // name is forwarded unchanged to IsTemplateExist. Any case or spacing rule is
                    // applied there, not in this method.
                    exist = bal.IsTemplateExist(name);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        #endregion
    }
}
