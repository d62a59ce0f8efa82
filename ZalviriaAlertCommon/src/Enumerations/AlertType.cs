/*
 * Byte-backed alert channel: Email is 0 and SMS is 1.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum AlertType : byte
    {
        [EnumMember]
        Email,

        [EnumMember]
        SMS
    }
}
