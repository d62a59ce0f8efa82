/*
 * Byte-backed data store kind, valued 0 to 3 in order, so SqlServer_SecurityFile is 3.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum DatabaseType : byte
    {
        [EnumMember]
        Access,

        [EnumMember]
        SqlServer,

        [EnumMember]
        FileSystem,

        [EnumMember]
        SqlServer_SecurityFile
    }
}
