/*
 * Byte-backed choice between Itemwise and Partywise, numbered 0 and 1.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum SalesAnalysis : byte
    {
        [EnumMember]
        Itemwise,

        [EnumMember]
        Partywise
    }
}
