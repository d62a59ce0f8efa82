/*
 * Byte-backed analysis range, numbered 0 to 2 in declaration order.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum AnalysisRange : byte
    {
        [EnumMember]
        Days,
        [EnumMember]
        MTD,
        [EnumMember]
        YTD
    }
}
