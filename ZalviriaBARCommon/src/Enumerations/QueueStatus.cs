namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// To specify the Database backup status
    /// </summary>
    [DataContract]
    public enum QueueStatus : byte
    {
        /// <summary>
        /// Will indicate the status as Pending
        /// </summary>
        [EnumMember] 
        Pending = 0, 
        /// <summary>
        /// Will indicate the status as InProgress
        /// </summary>
        [EnumMember] 
        InProgress, 
        /// <summary>
        /// Will indicate the status as Skipped
        /// </summary>
        [EnumMember] 
        Skipped, 
        /// <summary>
        /// Will indicate the status as Passed
        /// </summary>
        [EnumMember] 
        Passed, 
        /// <summary>
        /// Will indicate the status as Failed
        /// </summary>
        [EnumMember] 
        Failed ,

        /// <summary>
        /// Will indicate the status as Partial
        /// </summary>
        [EnumMember]
        Partial
    }
}
