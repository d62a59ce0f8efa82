/*
 * Carries the same set, action, source and destination fields as EHistory, but with StartedOn and
 * CompletedOn instead of a single date, and with EQueueDetailFiles entries instead of
 * EHistoryFiles. The class itself has no DataContract attribute, while its properties carry
 * DataMember.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    public class EQueueDetail
    {
        public EQueueDetail()
        {
            // Files begins empty, so a new queue entry can collect file entries immediately.
            this.Files = new List<EQueueDetailFiles>();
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
        public DateTime StartedOn { get; set; }

        /// <summary>
        /// CompletedOn holds DateTime.MinValue until something assigns it.
        /// </summary>
        [DataMember]
        public DateTime CompletedOn { get; set; }

        [DataMember]
        public byte Status { get; set; }

        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public List<EQueueDetailFiles> Files { get; set; }
    }
}
