namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;
    using Utilities;

    /// <summary>
    /// To specify the schedule type to take care of various types of schedule
    /// </summary>
    [DataContract]
    public enum ScheduleType : byte
    {
        /// <summary>
        /// To specify the schedule to be started on daily basis
        /// </summary>
        [EnumMember]
        Daily = 0,

        /// <summary>
        /// To specify the schedule to be started on weekly basis
        /// </summary>
        [EnumMember]
        Weekly = 1,

        /// <summary>
        /// To specify the schedule to be started on monthly basis
        /// </summary>
        [EnumMember]
        Monthly = 2,

        /// <summary>
        /// To specify the schedule to be started on yearly basis
        /// </summary>
        [EnumMember]
        Yearly = 3,

        /// <summary>
        /// Can be triggered through Backup Now only
        /// </summary>
        [EnumMember]
        None = 4
    }
}
