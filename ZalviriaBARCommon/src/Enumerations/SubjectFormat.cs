namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// To specify the type of email subject format
    /// </summary>
    [DataContract]
    public enum SubjectFormat : byte
    {
        /// <summary>
        /// To specify that there wont be any subject for the emil
        /// </summary>
        [EnumMember] 
        None = 0, 
        /// <summary>
        /// To specify that email subject format as Set Name
        /// </summary>
        [EnumMember] 
        SetName, 
        /// <summary>
        /// To specify that email subject format as Machine Name
        /// </summary>
        [EnumMember] 
        MachineName, 
        /// <summary>
        /// To specify that email subject format as Set Name and Machine Name
        /// </summary>
        [EnumMember] 
        SetNameMachineName, 
        /// <summary>
        /// To specify that email subject format as Machine Name and Set Name
        /// </summary>
        [EnumMember] 
        MachineNameSetName
    }
}
