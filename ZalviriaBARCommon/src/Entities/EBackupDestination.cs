/*
 * Data contract for a backup set's target. It holds the destination kind, a path and a file
 * structure, then separate groups of settings for a shared drive, FTP, Google Drive and email.
 * Every property is a data member, so all of them are serialized whatever the kind.
 */
using System.Runtime.Serialization;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// Where a backup set sends its archives. Which fields apply depends on DestinationType.
    /// </summary>
    [DataContract]
    public class EBackupDestination : EBackupBase
    {
        [DataMember]
        public BackupDestination DestinationType { get; set; }

        [DataMember]
        public string DestinationPath { get; set; }

        /// <summary>
        /// The property has the same name as its enum type; C# works out from context which one is
        /// meant.
        /// </summary>
        [DataMember]
        public FileStructure FileStructure { get; set; }

        [DataMember]
        public string SharedDriveServer { get; set; }

        [DataMember]
        public string SharedDriveUsername { get; set; }

        [DataMember]
        public string SharedDrivePassword { get; set; }

        [DataMember]
        public string FTPServer { get; set; }

        /// <summary>
        /// The port is kept as text, so nothing here checks that it is a number.
        /// </summary>
        [DataMember]
        public string FTPPort { get; set; }

        [DataMember]
        public string FTPFolder { get; set; }

        [DataMember]
        public string FTPUsername { get; set; }

        [DataMember]
        public string FTPPassword { get; set; }

        [DataMember]
        public string GoogleDriveSecurityKey { get; set; }

        [DataMember]
        public string GoogleDriveEmailAddress { get; set; }

        [DataMember]
        public string GoogleDriveFolder { get; set; }

        [DataMember]
        public string EmailFrom { get; set; }

        [DataMember]
        public string EmailID { get; set; }
    }
}
