/*
 * Carries one queued alert between processes as a data contract: its message text, alert
 * classification and status, scheduling numbers, report options, recipient lists, and the ID and
 * object of each linked mail, SMS and data configuration. Each property is a plain get and set
 * over a private field, with no validation, defaults or events, so any value a caller sets is
 * stored and serialized as given. Only the properties marked DataMember go on the wire, under
 * their property names, so renaming a backing field changes nothing there, while renaming a
 * property breaks the data exchanged with peers.
 */
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    /// <summary>
    /// One queued alert: the message content, its recipients, and the provider and configuration
    /// records used to send it.
    /// </summary>
    [DataContract]
    public class EQueueDetail : EBaseID
    {
        private long alertID;
        /// <summary>
        /// With no Name or Order given on any member, DataContractSerializer writes this class's
        /// members in alphabetical order after the base class's members, and none is IsRequired, so
        /// a member missing from the payload leaves that field at its default (zero, false or
        /// null).
        /// </summary>
        [DataMember]
        public long AlertID 
        {
            get { return alertID; }
            set { alertID = value; }
        }

        private string subject;
        /// <summary>
        /// Subject, ReplyTo and Message accept null or empty strings; nothing here checks that
        /// ReplyTo is a well-formed address.
        /// </summary>
        [DataMember]
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        private string replyTo;
        [DataMember]
        public string ReplyTo
        {
            get { return replyTo; }
            set { replyTo = value; }
        }

        private string message;
        [DataMember]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// SMS text, kept apart from Message, which holds the e-mail body.
        /// </summary>
        private string sMS;
        [DataMember]
        public string SMS
        {
            get { return sMS; }
            set { sMS = value; }
        }

        private string attachment;
        /// <summary>
        /// Attachment and DocumentImage are each one string, not a collection, and this class does
        /// not fix their format.
        /// </summary>
        [DataMember]
        public string Attachment
        {
            get { return attachment; }
            set { attachment = value; }
        }

        private string documentImage;
        [DataMember]
        public string DocumentImage
        {
            get { return documentImage; }
            set { documentImage = value; }
        }

        private string description;
        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Spelled AlertSubtype here but AlertSubType on EQueueEmailCc; the serialized member names
        /// differ too.
        /// </summary>
        private AlertSubType alertSubtype;
        [DataMember]
        public AlertSubType AlertSubtype
        {
            get { return alertSubtype; }
            set { alertSubtype = value; }
        }

        private AlertType alertType;
        /// <summary>
        /// AlertType and AlertSubtype are set independently, and nothing here checks that a subtype
        /// belongs to the chosen type.
        /// </summary>
        [DataMember]
        public AlertType AlertType
        {
            get { return alertType; }
            set { alertType = value; }
        }

        private QueueStatus queueStatus;
        /// <summary>
        /// Until it is set, QueueStatus holds the enum's zero value, whether or not that value is a
        /// named member.
        /// </summary>
        [DataMember]
        public QueueStatus QueueStatus
        {
            get { return queueStatus; }
            set { queueStatus = value; }
        }

        /// <summary>
        /// Nullable, so "no limit" stays apart from a limit of zero.
        /// </summary>
        private double? limit;
        [DataMember]
        public double? Limit
        {
            get { return limit; }
            set { limit = value; }
        }

        private StockQuantity stockQuantity;
        [DataMember]
        public StockQuantity StockQuantity
        {
            get { return stockQuantity; }
            set { stockQuantity = value; }
        }

        private int day;
        /// <summary>
        /// Day stays zero until set; zero is not told apart from a value that was never supplied.
        /// </summary>
        [DataMember]
        public int Day
        {
            get { return day; }
            set { day = value; }
        }

        /// <summary>
        /// Day and DayInterval are plain ints with no range check here.
        /// </summary>
        private int dayInterval;
        [DataMember]
        public int DayInterval
        {
            get { return dayInterval; }
            set { dayInterval = value; }
        }

        private bool sendEmailIndividually;
        /// <summary>
        /// The bool flags from here down to PickDataEmail are independent; no combination of them
        /// is rejected here.
        /// </summary>
        [DataMember]
        public bool SendEmailIndividually
        {
            get { return sendEmailIndividually; }
            set { sendEmailIndividually = value; }
        }

        /// <summary>
        /// The backing field is spelled sendStatuCopy; the public name SendStatusCopy is what gets
        /// serialized.
        /// </summary>
        private bool sendStatuCopy;
        [DataMember]
        public bool SendStatusCopy
        {
            get { return sendStatuCopy; }
            set { sendStatuCopy = value; }
        }

        private bool isAccountGroup;
        [DataMember]
        public bool IsAccountGroup
        {
            get { return isAccountGroup; }
            set { isAccountGroup = value; }
        }

        private bool pickDataEmail;
        [DataMember]
        public bool PickDataEmail
        {
            get { return pickDataEmail; }
            set { pickDataEmail = value; }
        }

        private string companyCode;
        /// <summary>
        /// CompanyCode and MaterialCenterCode are strings, so null and empty are distinct states,
        /// unlike ItemGroupCode further down, which is a long and defaults to zero.
        /// </summary>
        [DataMember]
        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        private string materialCenterCode;
        [DataMember]
        public string MaterialCenterCode
        {
            get { return materialCenterCode; }
            set { materialCenterCode = value; }
        }

        /// <summary>
        /// Holds the same ID as the SmtpGroup object below. The two are set separately and nothing
        /// here keeps them in step.
        /// </summary>
        private long smtpGroupID;
        [DataMember]
        public long SmtpGroupID
        {
            get { return smtpGroupID; }
            set { smtpGroupID = value; }
        }

        private long smsConfigurationID;
        /// <summary>
        /// An ID of zero and a null SmsConfiguration object are both possible together or
        /// separately; code that reads one should not assume the other is filled.
        /// </summary>
        [DataMember]
        public long SmsConfigurationID
        {
            get { return smsConfigurationID; }
            set { smsConfigurationID = value; }
        }

        /// <summary>
        /// The same applies to DataConfigurationID and DataConfiguration, and to SmsConfigurationID
        /// and SmsConfiguration.
        /// </summary>
        private long dataConfigurationID;
        [DataMember]
        public long DataConfigurationID
        {
            get { return dataConfigurationID; }
            set { dataConfigurationID = value; }
        }

        private DateTime queueDate;
        /// <summary>
        /// A QueueDate never set stays DateTime.MinValue, which a reader can mistake for a real
        /// date if it does not check for it.
        /// </summary>
        [DataMember]
        public DateTime QueueDate
        {
            get { return queueDate; }
            set { queueDate = value; }
        }

        /// <summary>
        /// The recipient lists start as null, not empty. Check for null before iterating.
        /// </summary>
        private List<EQueueEmailTo> emailsTo;
        [DataMember]
        public List<EQueueEmailTo> EmailsTo
        {
            // The getter returns the list itself, not a copy, so adding to or removing from the
            // returned list changes this record directly.
            get { return emailsTo; }
            set { emailsTo = value; }
        }

        private List<EQueueEmailCc> emailsCc;
        [DataMember]
        public List<EQueueEmailCc> EmailsCc
        {
            get { return emailsCc; }
            set { emailsCc = value; }
        }

        /// <summary>
        /// Each EQueueSms here should carry this record's ID in QueueDetailID.
        /// </summary>
        private List<EQueueSms> queueSMS;
        /// <summary>
        /// Assigning a new list replaces the reference; the old list is not merged in or cleared.
        /// </summary>
        [DataMember]
        public List<EQueueSms> QueueSMS
        {
            get { return queueSMS; }
            set { queueSMS = value; }
        }

        private EDataConfiguration dataConfiguration;
        /// <summary>
        /// When these nested configuration objects are filled, they serialize in full alongside
        /// their IDs, so the payload grows with each object that is set.
        /// </summary>
        [DataMember]
        public EDataConfiguration DataConfiguration
        {
            get { return dataConfiguration; }
            set { dataConfiguration = value; }
        }

        private ESmtpGroup smtpGroup;
        [DataMember]
        public ESmtpGroup SmtpGroup
        {
            get { return smtpGroup; }
            set { smtpGroup = value; }
        }

        private ESmsConfiguration smsConfiguration;
        [DataMember]
        public ESmsConfiguration SmsConfiguration
        {
            get { return smsConfiguration; }
            set { smsConfiguration = value; }
        }

        private SalesAnalysis salesAnalysis;
        /// <summary>
        /// SalesAnalysis and AnalysisRange are stored as given; nothing here ties them to
        /// ItemGroupCode or to the report flags that follow.
        /// </summary>
        [DataMember]
        public SalesAnalysis SalesAnalysis
        {
            get { return salesAnalysis; }
            set { salesAnalysis = value; }
        }

        private AnalysisRange analysisRange;
        [DataMember]
        public AnalysisRange AnalysisRange
        {
            get { return analysisRange; }
            set { analysisRange = value; }
        }

        private long itemGroupCode;
        /// <summary>
        /// ItemGroupCode is numeric; a value of zero cannot be told apart from one that was never
        /// set.
        /// </summary>
        [DataMember]
        public long ItemGroupCode
        {
            get { return itemGroupCode; }
            set { itemGroupCode = value; }
        }

        private bool showAmount;
        /// <summary>
        /// ShowAmount, IncludePreviousFinancialYear and SummaryOnly are false by default and stay
        /// false when absent from an incoming payload.
        /// </summary>
        [DataMember]
        public bool ShowAmount
        {
            get { return showAmount; }
            set { showAmount = value; }
        }

        private bool includePreviousFinancialYear;
        [DataMember]
        public bool IncludePreviousFinancialYear
        {
            get { return includePreviousFinancialYear; }
            set { includePreviousFinancialYear = value; }
        }

        private bool summaryOnly;
        [DataMember]
        public bool SummaryOnly
        {
            get { return summaryOnly; }
            set { summaryOnly = value; }
        }

        /// <summary>
        /// The unit is not stated here; confirm it with the sender before changing values.
        /// </summary>
        private int sendingMailInterval;
        /// <summary>
        /// Zero and negative values are stored without complaint; any check on the interval must
        /// come from the code that reads it.
        /// </summary>
        [DataMember]
        public int SendingMailInterval
        {
            get { return sendingMailInterval; }
            set { sendingMailInterval = value; }
        }
    }

}
