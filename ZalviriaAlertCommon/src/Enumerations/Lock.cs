/*
 * Byte-backed lock state: None is 0, Edit is 1 and Send is 2.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum Lock : byte
    {
        [EnumMember]
        None,

        [EnumMember]
        Edit,

        [EnumMember]
        Send
    }
}
