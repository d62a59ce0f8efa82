/*
 * Byte-backed skip reason: None is 0 and the default, NoData is 1.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum Skipped : byte
    {
        [EnumMember]
        None,

        [EnumMember]
        NoData
    }
}
