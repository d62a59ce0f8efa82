namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;
    using Utilities;

    /// <summary>
    /// To specify the enums of backup sources
    /// </summary>
    [DataContract]
    public enum BackupSource : byte
    {
        /// <summary>
        /// To backup Busy
        /// </summary>
        [EnumMember]
        Busy,

        /// <summary>
        /// To backup Marg
        /// </summary>
        [EnumMember]
        Marg,

        /// <summary>
        /// To backup Tally
        /// </summary>
        [EnumMember]
        Tally,

        /// <summary>
        /// To backup File
        /// </summary>
        [EnumMember]
        File,

        /// <summary>
        /// To backup Folder
        /// </summary>
        [EnumMember]
        Folder,

        /// <summary>
        /// To backup SqlServer Database
        /// </summary>
        [EnumMember]
        SqlServer
    }
}
