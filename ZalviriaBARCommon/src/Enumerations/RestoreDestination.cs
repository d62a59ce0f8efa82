namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;
    using Utilities;

    /// <summary>
    /// To specify the Restore destinationType as local path or server
    /// </summary>
    [DataContract]
    public enum RestoreDestination : byte
    {
        /// <summary>
        /// To restore Busy
        /// </summary>
        [EnumMember]
        Busy,

        /// <summary>
        /// To restore Marg
        /// </summary>
        [EnumMember]
        Marg,

        /// <summary>
        /// To restore Tally
        /// </summary>
        [EnumMember]
        Tally,

        /// <summary>
        /// To restore on Local Drive
        /// </summary>
        [EnumMember]
        LocalDrive,

        /// <summary>
        /// To restore on a shared location
        /// </summary>
        [EnumMember]
        SharedDrive,

        /// <summary>
        /// To restore on a Sql Server Database
        /// </summary>
        [EnumMember]
        SqlServer
    }
}
