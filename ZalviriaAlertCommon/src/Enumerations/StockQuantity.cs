/*
 * Byte-backed quantity comparison valued 0 to 3: Greater_Than, Equals_To, Less_Than, then All.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum StockQuantity : byte
    {
        [EnumMember]
        Greater_Than,

        [EnumMember]
        Equals_To,

        [EnumMember]
        Less_Than,

        [EnumMember]
        All
    }
}
