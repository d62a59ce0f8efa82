/*
 * Byte-backed recurrence from Daily (0) to Yearly (3), so an unset value reads as Daily.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum ScheduleType : byte
    {
        [EnumMember]
        Daily,

        [EnumMember]
        Weekly,

        [EnumMember]
        Monthly,

        [EnumMember]
        Yearly
    }
}
