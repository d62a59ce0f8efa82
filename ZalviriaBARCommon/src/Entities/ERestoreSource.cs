/*
 * Serializable settings object naming where restore files come from: a source type, a file
 * structure, a path and file pattern, and separate credential sets for a shared drive, an FTP
 * server and Google Drive. Each property is a plain get/set over its backing field, with no
 * validation and no link between the groups, so nothing stops FTP fields from being filled while
 * SourceType names another source. Only the members marked DataMember take part in data-contract
 * serialization, alongside whatever the ERestoreBase base class contributes.
 */
using System.Runtime.Serialization;

using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities {

    [DataContract]
    public class ERestoreSource : ERestoreBase {

        private RestoreSource sourceType;
        private FileStructure fileStructure;
        private string sourcePath;
        private string sourceFilePattern;
        private string sharedDriveServer;
        private string sharedDriveUsername;
        private string sharedDrivePassword;
        private string ftpServer;
        private string ftpPort;
        private string ftpFolder;
        private string ftpUsername;
        private string ftpPassword;
        private string googleDriveSecurityKey;
        private string googleDriveEmailAddress;
        private string googleDriveFolder;

        /// <summary>
        /// Defaults apply only to instances created with new; DataContractSerializer does not run
        /// constructors when deserializing, so a payload that lacks FTPPort or SourceType leaves
        /// them null or at the enum's zero value rather than these defaults.
        /// </summary>
        public ERestoreSource() {
            FTPPort = "21";
            SourceType = RestoreSource.Google;
        }

        [DataMember]
        public RestoreSource SourceType {
            get { return sourceType; }
            set { sourceType = value; }
        }

        [DataMember]
        public FileStructure FileStructure {
            get { return fileStructure; }
            set { fileStructure = value; }
        }

        /// <summary>
        /// Used together with SourceFilePattern; neither is checked for null or emptiness in this
        /// class.
        /// </summary>
        [DataMember]
        public string SourcePath {
            get { return sourcePath; }
            set { sourcePath = value; }
        }

        [DataMember]
        public string SourceFilePattern {
            get { return sourceFilePattern; }
            set { sourceFilePattern = value; }
        }

        [DataMember]
        public string SharedDriveServer {
            get { return sharedDriveServer; }
            set { sharedDriveServer = value; }
        }

        [DataMember]
        public string SharedDriveUsername {
            get { return sharedDriveUsername; }
            set { sharedDriveUsername = value; }
        }

        [DataMember]
        public string SharedDrivePassword {
            get { return sharedDrivePassword; }
            set { sharedDrivePassword = value; }
        }

        [DataMember]
        public string FTPServer {
            get { return ftpServer; }
            set { ftpServer = value; }
        }

        /// <summary>
        /// Held as a string, so no numeric or range check is made here; the default "21" is the
        /// standard FTP control port, and callers must parse the value themselves.
        /// </summary>
        [DataMember]
        public string FTPPort {
            get { return ftpPort; }
            set { ftpPort = value; }
        }

        [DataMember]
        public string FTPFolder {
            get { return ftpFolder; }
            set { ftpFolder = value; }
        }

        [DataMember]
        public string FTPUsername {
            get { return ftpUsername; }
            set { ftpUsername = value; }
        }

        [DataMember]
        public string FTPPassword {
            get { return ftpPassword; }
            set { ftpPassword = value; }
        }

        [DataMember]
        public string GoogleDriveSecurityKey {
            get { return googleDriveSecurityKey; }
            set { googleDriveSecurityKey = value; }
        }

        [DataMember]
        public string GoogleDriveEmailAddress {
            get { return googleDriveEmailAddress; }
            set { googleDriveEmailAddress = value; }
        }

        [DataMember]
        public string GoogleDriveFolder {
            get { return googleDriveFolder; }
            set { googleDriveFolder = value; }
        }
    }
}
