namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;
    using Utilities;

    /// <summary>
    /// To specify the enums of backup destination
    /// </summary>
    [DataContract]
    public enum BackupDestination : byte
    {
        /// <summary>
        /// To represent the backup to Local.
        /// </summary>
        [EnumMember]
        Local = 0,

        /// <summary>
        /// To represent the backup to Shared.
        /// </summary>
        [EnumMember]
        Shared,

        /// <summary>
        /// To represent the backup to Google.
        /// </summary>
        [EnumMember]
        Google,

        /// <summary>
        /// To represent the backup to Ftp.
        /// </summary>
        [EnumMember]
        FTP,

        /// <summary>
        /// To represent the backup to Email.
        /// </summary>
        [EnumMember]
        Email
    }
}
