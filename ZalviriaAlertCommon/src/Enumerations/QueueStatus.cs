/*
 * Byte-backed queue item state valued 0 to 3, so an unset field reads as Pending.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum QueueStatus : byte
    {
        [EnumMember]
        Pending,

        [EnumMember]
        Sending,

        [EnumMember]
        Sent,

        [EnumMember]
        Failed
    }
}
