namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;
    using Utilities;

    /// <summary>
    /// To Specify the restore source type
    /// </summary>
    [DataContract]
    public enum RestoreSource
    {
        /// <summary>
        /// To represent the restore to Local.
        /// </summary>
        [EnumMember]
        Local = 0,

        /// <summary>
        /// To represent the restore to Shared.
        /// </summary>
        [EnumMember]
        Shared,

        /// <summary>
        /// To represent the restore to Google.
        /// </summary>
        [EnumMember]
        Google,

        /// <summary>
        /// To represent the restore to Ftp.
        /// </summary>
        [EnumMember]
        FTP,

        /// <summary>
        /// To represent the restore to Email.
        /// </summary>
        [EnumMember]
        Email
    }
}
