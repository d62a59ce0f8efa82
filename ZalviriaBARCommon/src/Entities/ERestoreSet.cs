/*
 * Data contract for a configured restore job, tying together a name, owning machine, file
 * extension, ERestoreSource and ERestoreDestination, trigger and schedule settings, and
 * notification settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities
{
    [DataContract]
    public class ERestoreSet : ERestoreBase 
    {
        public ERestoreSet()
        {
            // New sets start enabled; other members keep their defaults, so ScheduledTimes,
            // Schedules, Source, Destination and Notification are null until assigned.
            this.Enabled = true;
        }

        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public FileExtension Extension { get; set; }

        [DataMember]
        public ERestoreSource Source { get; set; }

        [DataMember]
        public ERestoreDestination Destination { get; set; }

        [DataMember]
        public TriggerType TriggerType { get; set; }

        [DataMember]
        public List<string> ScheduledTimes { get; set; }

        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        [DataMember]
        public List<ESchedule> Schedules { get; set; }

        /// <summary>
        /// Notify and Notification are separate members, and nothing here keeps them consistent.
        /// </summary>
        [DataMember]
        public bool Notify { get; set; }

        [DataMember]
        public ENotification Notification { get; set; }
    }

}
