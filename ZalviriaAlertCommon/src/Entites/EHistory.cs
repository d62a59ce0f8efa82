/*
 * Serializable history entry tied to a queue detail by QueueDetailID, recording a date, queue
 * status, skip marker, sender and recipient, a description and error text.
 */
using Zalviria.Alert.Common.Enumerations;
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EHistory
    {
        public EHistory()
        {
            
        }
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public QueueStatus Status { get; set; }

        [DataMember]
        public long QueueDetailID { get; set; }

        [DataMember]
        public Skipped Skipped { get; set; }

        /// <summary>
        /// The property name keeps this spelling, so it is also the serialized member name.
        /// </summary>
        [DataMember]
        public String Recepient { get; set; }

        [DataMember]
        public String From { get; set; }

        [DataMember]
        public String Error { get; set; }
    }
}
