/*
 * Serializable tally pairing an SmtpID and a Date with a long Count and a From string.
 */
namespace Zalviria.Alert.Common.Entites
{
    using Zalviria.Alert.Common.Entities;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ESmtpUsages : EBaseID
    {
        [DataMember]
        public long SmtpID { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public long Count { get; set; }

        [DataMember]
        public string From { get; set; }
    }
}
