/*
 * Data contract recording one run of a set: the set, raw byte codes for action, trigger, source,
 * destination and status, when it ran, any error, and a list of per-file results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    [DataContract]
    public class EHistory
    {
        public EHistory()
        {
            // Files starts empty so entries can be added without a null check; deserialization
            // does not run this constructor.
            this.Files = new List<EHistoryFiles>();
        }

        [DataMember]
        public long ID { get; set; }        

        [DataMember]
        public long SetID { get; set; }

        [DataMember]
        public string SetName { get; set; }

        [DataMember]
        public byte ActionType { get; set; }

        [DataMember]
        public byte TriggerType { get; set; }

        [DataMember]
        public byte SourceType { get; set; }

        [DataMember]
        public string SourceLocation { get; set; }

        [DataMember]
        public byte DestinationType { get; set; }

        [DataMember]
        public string DestinationLocation { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public byte Status { get; set; }

        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public List<EHistoryFiles> Files { get; set; }

    }
}
