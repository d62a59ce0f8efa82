/*
 * Serializable recipient entry of a queued alert: address and name, subject and description, alert
 * type and subtype, a string code, an SMTP group name and the queue detail it belongs to.
 */
using Zalviria.Alert.Common.Enumerations;
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EQueueEmailTo
    {
        public EQueueEmailTo()
        {
        }

        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public String Email { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public String Subject { get; set; }

        [DataMember]
        public AlertSubType AlertSubType { get; set; }

        [DataMember]
        public AlertType AlertType { get; set; }

        /// <summary>
        /// String code, separate from the numeric ID key.
        /// </summary>
        [DataMember]
        public String Code { get; set; }

        [DataMember]
        public long QueueDetailID { get; set; }

        [DataMember]
        public String SmtpGroup { get; set; }                
    }
}
