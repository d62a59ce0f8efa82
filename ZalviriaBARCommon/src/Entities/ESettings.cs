/*
 * Serializable settings for a temporary folder plus maximum file sizes and chunk sizes for FTP,
 * Google and e-mail transfers. The constructor fills every value with a default, taking the folder
 * from the shared Cache singleton. The class performs no checks, so zero or negative sizes are
 * stored as given.
 */
using System.Runtime.Serialization;
using Zalviria.BAR.Common.Caching;

namespace Zalviria.BAR.Common.Entities {

    [DataContract]
    public class ESettings {

        private string tempFolderPath;
        private int ftpFileSize;
        private int googleFileSize;
        private int emailFileSize;
        private int ftpFileChunkSize;
        private int googleFileChunkSize;

        /// <summary>
        /// Creating an instance touches Cache.Instance, so the cache must be usable at that point;
        /// deserialization skips this constructor and leaves missing members at null or 0.
        /// </summary>
        public ESettings() {
            TempFolderPath = Cache.Instance.TemporaryFolder;
            FtpFileSize = 100;
            EmailFileSize = 20;
            GoogleFileSize = 100;
            // Chunk sizes default to 1024 for both FTP and Google, while file sizes default to
            // 100, 100 and 20; no unit is fixed by this class.
            FtpFileChunkSize = 1024;
            GoogleFileChunkSize = 1024;
        }

        [DataMember]
        public string TempFolderPath {
            get { return tempFolderPath; }
            set { tempFolderPath = value; }
        }

        [DataMember]
        public int FtpFileSize {
            get { return ftpFileSize; }
            set { ftpFileSize = value; }
        }

        [DataMember]
        public int GoogleFileSize {
            get { return googleFileSize; }
            set { googleFileSize = value; }
        }

        [DataMember]
        public int EmailFileSize {
            get { return emailFileSize; }
            set { emailFileSize = value; }
        }

        [DataMember]
        public int FtpFileChunkSize {
            get { return ftpFileChunkSize; }
            set { ftpFileChunkSize = value; }
        }

        [DataMember]
        public int GoogleFileChunkSize {
            get { return googleFileChunkSize; }
            set { googleFileChunkSize = value; }
        }
    }
}
