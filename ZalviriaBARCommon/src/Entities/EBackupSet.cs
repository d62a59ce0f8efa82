/*
 * Data contract for one backup set. It holds the set's identity, whether it is on, when and on
 * which machine it was created, and the archive extension. It links to its source and destination
 * records and carries deletion and shutdown options, trigger and schedule settings, and
 * notification settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities
{
    [DataContract]
    public class EBackupSet : EBackupBase
    {
        /// <summary>
        /// New sets start enabled, as restore sets do.
        /// </summary>
        public EBackupSet()
        {
            // DataContractSerializer does not run constructors, so a deserialized set takes
            // Enabled from the data rather than from this default.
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

        /// <summary>
        /// Source, Destination and Notification stay null until assigned; the constructor creates
        /// none of them.
        /// </summary>
        [DataMember]
        public EBackupSource Source { get; set; }

        [DataMember]
        public EBackupDestination Destination { get; set; }

        /// <summary>
        /// When AutoDelete is set, archives older than DeletionPeriod days are removed from the
        /// destination.
        /// </summary>
        [DataMember]
        public bool AutoDelete { get; set; }

        [DataMember]
        public int DeletionPeriod { get; set; }

        [DataMember]
        public bool AutoShutdown { get; set; }

        [DataMember]
        public TriggerType TriggerType { get; set; }

        /// <summary>
        /// Neither list is created by the constructor, so both are null until set.
        /// </summary>
        [DataMember]
        public List<string> ScheduledTimes { get; set; }

        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        [DataMember]
        public List<ESchedule> Schedules { get; set; }

        [DataMember]
        public ENotification Notification { get; set; }
    }
}
