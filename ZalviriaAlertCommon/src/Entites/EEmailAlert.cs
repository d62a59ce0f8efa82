/*
 * Carries the full settings of one alert as a data contract, extending EDataConfiguration. It
 * holds the message fields (recipients, subject, attachment), the trigger and schedule choice,
 * report options, and the links to SMTP, SMS and template records. No logic runs here; values are
 * only stored and serialized.
 */
namespace Zalviria.Alert.Common.Entites
{
    using Zalviria.Alert.Common.Entities;
    using Zalviria.Alert.Common.Enumerations;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EEmailAlert : EDataConfiguration
    {
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// To, Cc and ReplyTo are each a single string, and this type does no splitting or
        /// validation of addresses.
        /// </summary>
        [DataMember]
        public string To { get; set; }

        [DataMember]
        public string ReplyTo { get; set; }

        [DataMember]
        public string Cc { get; set; }

        [DataMember]
        public string SMS { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Attachment { get; set; }

        [DataMember]
        public string DocumentFile { get; set; }

        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        [DataMember]
        public TriggerType TriggerType { get; set; }

        /// <summary>
        /// Nullable, so an alert can hold no limit at all, which is distinct from a limit of zero.
        /// </summary>
        [DataMember]
        public double? Limit { get; set; }

        [DataMember]
        public StockQuantity StockQuantity { get; set; }

        [DataMember]
        public int DayInterval { get; set; }

        [DataMember]
        public int Day { get; set; }

        [DataMember]
        public bool SendEmailIndividually { get; set; }

        [DataMember]
        public string AccountCode { get; set; }

        [DataMember]
        public bool AccountByGroup { get; set; }

        #region Database Fields

        /// <summary>
        /// The ID members below hold raw keys, while Group further down can carry the loaded SMTP
        /// group object. Nothing ties SmtpGroupID to Group.Id.
        /// </summary>
        [DataMember]
        public long DataConfigurationID { get; set; }

        [DataMember]
        public long SmtpGroupID { get; set; }

        [DataMember]
        public long SmsConfigurationID { get; set; }

        [DataMember]
        public long TemplateID { get; set; }

        [DataMember]
        public string CompanyCode { get; set; }

        [DataMember]
        public string MaterialCenterCode { get; set; }

        [DataMember]
        public bool Enable { get; set; }

        [DataMember]
        public bool PickDataEmail { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public bool IsDraft { get; set; }

        [DataMember]
        public AlertSubType Subtype { get; set; }

        [DataMember]
        public AlertType Type { get; set; }

        [DataMember]
        public bool SendStatusCopy { get; set; }

        [DataMember]
        public bool TimePeriod { get; set; }

        /// <summary>
        /// StartDate and EndDate are non-nullable, so when unset they hold DateTime.MinValue rather
        /// than null.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// The list members are not initialized, so DocumentImages and Schedules are null until
        /// assigned.
        /// </summary>
        [DataMember]
        public List<string> DocumentImages { get; set; }

        [DataMember]
        public List<ESchedule> Schedules { get; set; }

        [DataMember]
        public ESmtpGroup Group { get; set; }

        [DataMember]
        public SalesAnalysis SalesAnalysis { get; set; }

        [DataMember]
        public AnalysisRange AnalysisRange { get; set; }

        [DataMember]
        public long ItemGroupCode { get; set; }

        [DataMember]
        public bool ShowAmount { get; set; }

        [DataMember]
        public bool IncludePreviousFinancialYear { get; set; }

        [DataMember]
        public bool SummaryOnly { get; set; }

        #endregion Database Fields
    }
}
