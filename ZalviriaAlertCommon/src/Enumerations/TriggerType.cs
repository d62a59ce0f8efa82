/*
 * Byte-backed trigger kind: Manual is 0 and the default, Automatic is 1.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum TriggerType : byte
    {
        [EnumMember]
        Manual,

        [EnumMember]
        Automatic
    }
}
