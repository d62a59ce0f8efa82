using System.Runtime.Serialization;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// Who is mailed after a backup or restore run, and the SMTP account that sends the mail.
    /// </summary>
    [DataContract]
    public class ENotification
    {
        [DataMember]
        public string SenderAddress { get; set; }

        [DataMember]
        public string SenderName { get; set; }

        [DataMember]
        public string SenderPassword { get; set; }

        [DataMember]
        public string SMTPServer { get; set; }

        [DataMember]
        public long SMTPPort { get; set; }

        [DataMember]
        public string To { get; set; }

        [DataMember]
        public string Cc { get; set; }

        [DataMember]
        public bool SendOnSuccess { get; set; }

        [DataMember]
        public bool SendOnFailure { get; set; }

        [DataMember]
        public SubjectFormat SubjectFormat { get; set; }
    }
}
