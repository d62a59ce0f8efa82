/*
 * WCF service contract for managing data configuration, SMTP, SMS, contact, template and alert
 * records and for looking up companies, accounts and items through a data configuration. Most
 * record areas repeat one shape: a fields dictionary, a Save returning a long, a List filtered by
 * a field name and value, Get and Delete by id, and an existence check on a name, mail or
 * description. Every operation is request-reply, so even void calls wait for completion and report
 * failures as faults.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Zalviria.Alert.Common.Services
{
    /// <summary>
    /// With no Name or Namespace, the contract takes the interface name and the default namespace,
    /// so renaming the interface or a method changes what clients call; names must stay unique
    /// because WCF rejects overloaded operations without explicit names.
    /// </summary>
    [ServiceContract]
    public interface IDataService
    {
        [OperationContract]
        IDictionary<string, string> ListDataConfigurationFields();

        [OperationContract]
        long SaveDataConfiguration(EDataConfiguration configuration);

        [OperationContract]
        List<EDataConfiguration> ListDataConfiguration(string fieldName, string fieldValue);

        [OperationContract]
        EDataConfiguration GetDataConfiguration(long id);

        [OperationContract]
        void DeleteDataConfiguration(long id);

        /// <summary>
        /// Spelled IsDatadDescriptionExist; clients call it by exactly this name.
        /// </summary>
        [OperationContract]
        bool IsDatadDescriptionExist(string desc);

        [OperationContract]
        IDictionary<string, string> ListSMTPConfigurationFields();

        [OperationContract]
        long SaveSMTPConfiguration(ESmtpConfiguration configuration);

        [OperationContract]
        List<ESmtpConfiguration> ListSMTPConfiguration(string fieldName, string fieldValue);

        [OperationContract]
        ESmtpConfiguration GetSMTPConfiguration(long id);

        [OperationContract]
        void DeleteSMTPConfiguration(long id);

        [OperationContract]
        bool IsMailExist(string email);

        [OperationContract]
        void SendTestEmail(ESmtpConfiguration configuration);

        [OperationContract]
        IDictionary<string,string> ListContactGroupFields();

        [OperationContract]
        long SaveContactGroup(EContactGroup group);

        [OperationContract]
        List<EContactGroup> ListContactGroup(string fieldName, string fieldValue, bool contact);

        [OperationContract]
        EContactGroup GetContactGroup(long ID);

        [OperationContract]
        void DeleteContactGroup(long ID);

        [OperationContract]
        bool IsContactGroupExist(string groupName);

        [OperationContract]
        IDictionary<string, string> ListContactFields();

        [OperationContract]
        List<EContact> ListContact(string fieldName, string fieldValue);

        [OperationContract]
        long SaveContact(EContact contact);

        /// <summary>
        /// The Busy and Tally imports both take a company code, a data configuration id and a
        /// target group id, but pick accounts differently: Busy by numeric codes, Tally by account
        /// names.
        /// </summary>
        [OperationContract]
        long ImportContactFromBusy(string companyCode, long configurationID, List<long> codes, long groupID);

        [OperationContract]
        long ImportContactFromTally(string companyCode, long configurationID, List<string> accountsName, long groupID);

        /// <summary>
        /// Takes only a file and a sheet name, with no group or data configuration.
        /// </summary>
        [OperationContract]
        long ImportContactFromExcel(string file, string sheet);

        [OperationContract]
        EContact GetContact(long id);

        /// <summary>
        /// Deletes by a list of ids, while every other Delete takes a single id.
        /// </summary>
        [OperationContract]
        void DeleteContact(List<long> id);

        [OperationContract]
        bool IsContactExist(string mail);

        /// <summary>
        /// The alert operations carry generic names; Get, Delete, UpdateStatus and
        /// UpdateDocumentFile also take an isDraft flag, so an id is always sent together with that
        /// flag.
        /// </summary>
        [OperationContract]
        long Save(EEmailAlert alert);

        [OperationContract]
        string GetNewDescription(long id);

        /// <summary>
        /// Filters by one int named filerValue rather than a field name and value pair.
        /// </summary>
        [OperationContract]
        List<EEmailAlert> List(int filerValue);

        [OperationContract]
        EEmailAlert Get(long id, bool isDraft);

        [OperationContract]
        void Delete(long id, bool isDraft);

        [OperationContract]
        void SendInstantMail(long id);

        [OperationContract]
        void UpdateStatus(long id, bool isDraft, bool enabled);

        [OperationContract]
        bool IsAlertDescriptionExist(string desc);

        [OperationContract]
        void UpdateDocumentFile(long id, bool isDraft, string documentFile);

        /// <summary>
        /// History is read by a from and to DateTime pair, while ClearHistory takes no range at
        /// all.
        /// </summary>
        [OperationContract]
        List<EHistory> ListHistory(DateTime fromDate, DateTime toDate);

        [OperationContract]
        void ClearHistory();
        
        [OperationContract]
        bool TestDatabaseConnection(EDataConfiguration dataConfiguration);

        /// <summary>
        /// From here most lookups are scoped by a company code and a data configuration id;
        /// ListCompanies needs only the id.
        /// </summary>
        [OperationContract]
        IList<ECompany> ListCompanies(long dataConfigurationID);

        [OperationContract]
        IList<EMaterialCenter> ListMaterialCenter(string companyCode, long dataConfigurationID);

        [OperationContract]
        IList<EAccount> ListAccounts(string companyCode, long dataConfigurationID);

        /// <summary>
        /// Takes group codes plus three plain strings: a filter field, a relation operator and an
        /// optional field.
        /// </summary>
        [OperationContract]
        IList<EAccount> ListAccountByGroup(string companyCode, long dataConfigurationID, List<long> codes, string filterQueryField, string relationOperator, string filterQueryOptionalField);

        [OperationContract]
        IList<EAccountGroup> ListAccountGroup(string companyCode, long dataConfigurationID);
        
        [OperationContract]
        IList<EItem> ListItems(string companyCode, long dataConfigurationID);

        [OperationContract]
        IList<EItemGroup> ListItemGroups(string companyCode, long dataConfigurationID);

        /// <summary>
        /// Codes arrive as one string here, unlike the List&lt;long&gt; codes taken by the other
        /// operations.
        /// </summary>
        [OperationContract]
        bool IsAccountMailExist(string companyCode, long dataConfigurationID, bool isGroup, string codes);

        [OperationContract]
        IList<EAccountGroup> ListGroup(string companyCode, long dataConfigurationID, long code);

        [OperationContract]
        IList<EAccountGroup> ListAccountGroupByName(string companyCode, long dataConfigurationID, string groupName);

        /// <summary>
        /// Selects accounts by group names instead of codes, with one filter string and an
        /// isOptionalField flag.
        /// </summary>
        [OperationContract]
        IList<EAccount> ListAccountByGroupName(string companyCode, long dataConfigurationID, List<string> names, string filter, bool isOptionalField);

        [OperationContract]
        List<EQueueEmailTo> ListQueue();

        /// <summary>
        /// The AlertType travels with the queue detail id, so the same id value is paired with
        /// either the Email or the SMS channel.
        /// </summary>
        [OperationContract]
        void CancelQueue(AlertType type, long queueDetailID);
        
        [OperationContract]
        List<ESmtpUsages> ListSmtpUsage(long smtpID, DateTime fromDate, DateTime toDate);

        [OperationContract]
        IDictionary<string, string> ListSMTPGroupFields();

        [OperationContract]
        long SaveSMTPGroup(ESmtpGroup group);

        [OperationContract]
        List<ESmtpGroup> ListSMTPGroup(string fieldName, string fieldValue, bool listConfiguration);

        [OperationContract]
        ESmtpGroup GetSMTPGroup(long ID);

        [OperationContract]
        void DeleteSMTPGroup(long ID);

        [OperationContract]
        bool IsSMTPGroupExist(string groupName);

        [OperationContract]
        IDictionary<string, string> ListSMSConfigurationFields();

        [OperationContract]
        long SaveSMSConfiguration(ESmsConfiguration smsConfiguration);

        [OperationContract]
        List<ESmsConfiguration> ListSMSConfiguration(string fieldName, string fieldValue);

        [OperationContract]
        ESmsConfiguration GetSMSConfiguration(long id);

        [OperationContract]
        void DeleteSMSConfiguration(long id);

        [OperationContract]
        bool IsSmsConfigurationExist(string mobile);
        
        /// <summary>
        /// Returns a string, unlike SendTestEmail, and takes the target mobile apart from the
        /// configuration.
        /// </summary>
        [OperationContract]
        string SendTestSms(ESmsConfiguration smsConfiguration, string mobile);

        [OperationContract]
        List<ESmsUsages> ListSMSUsage(long smsConfigurationID, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Takes raw bytes instead of the enums; they match the byte-backed AlertType and
        /// AlertSubType values, so Email with Stock_Status is passed as 0 and 15.
        /// </summary>
        [OperationContract]
        List<ETemplate> ListTemplate(byte alerttype, byte alertSubtype);

        [OperationContract]
        long SaveTemplate(ETemplate template);
        
        [OperationContract]
        ETemplate GetTemplate(long id);

        [OperationContract]
        void DeleteTemplate(long id);

        [OperationContract]
        bool IsTemplateExist(string name);
    }
}
