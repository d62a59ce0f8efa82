/*
 * Byte-backed source application kind: Busy is 0 and Tally is 1.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum ApplicationType : byte
    {
        [EnumMember]
        Busy,

        [EnumMember]
        Tally
    }
}
