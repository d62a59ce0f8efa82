namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// To specify the data source type to take care various types of data source
    /// </summary>
    [DataContract]
    public enum DataSourceType : byte
    {
        /// <summary>
        /// Indicates the data source type as Microsoft Access
        /// </summary>
        [EnumMember]
        Access,

        /// <summary>
        /// Indicates the data source type as SQL Server
        /// </summary>
        [EnumMember]
        SqlServer,

        /// <summary>
        /// Indicates the data source type as File System
        /// </summary>
        [EnumMember]
        FileSystem,
    }
}
