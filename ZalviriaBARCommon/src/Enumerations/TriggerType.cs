namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// To specify the type of schedule to be started
    /// </summary>
    [DataContract]
    public enum TriggerType : byte
    {
        /// <summary>
        /// To specify the schedule to be started manually
        /// </summary>
        [EnumMember]
        Manual = 0,

        /// <summary>
        /// To specify the schedule to be started automatically
        /// </summary>
        [EnumMember]
        Automatic

    }
}
