namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// To specify the type of backup with respective to the backup action
    /// </summary>
    [DataContract]
    public enum FileStructure : byte
    {
        /// <summary>
        /// To specify the backup file to be stored with date as file name in the destination
        /// </summary>
        [EnumMember]
        Date_Wise_File = 0,

        /// <summary>
        /// To specify the backup file to be stored with date as directory name in the destination
        /// </summary>
        [EnumMember]
        Date_Wise_Folder
    }
}
