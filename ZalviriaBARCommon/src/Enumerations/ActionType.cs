namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;
    using Utilities;

    /// <summary>
    /// To specify the requested action type
    /// </summary>
    [DataContract]
    public enum ActionType : byte
    {
        /// <summary>
        /// Backup Settings
        /// </summary>
        [EnumMember]
        Backup = 0,

        /// <summary>
        /// Restore Settings
        /// </summary>
        [EnumMember]
        Restore
    }
}
