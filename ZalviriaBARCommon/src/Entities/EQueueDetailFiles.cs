/*
 * Per-file working state for a queue entry: original, stored and restored names with their paths,
 * lists of temporary destination pairs, an error and a deleted flag.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    public class EQueueDetailFiles
    {
        [DataMember]
        public long FileID { get; set; }

        [DataMember]
        public long QueueID { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string BARFileName { get; set; }

        [DataMember]
        public string BARFilePath { get; set; }

        /// <summary>
        /// Not initialized here, so TempDestBarFiles and TempDestRestoreFiles stay null until
        /// assigned; each entry is a pair of a string key and a string value.
        /// </summary>
        [DataMember]
        public List<KeyValuePair<string, string>> TempDestBarFiles { get; set; }

        [DataMember]
        public string RestoreFileName { get; set; }

        [DataMember]
        public string RestoreFilePath { get; set; }        

        [DataMember]
        public List<KeyValuePair<string, string>> TempDestRestoreFiles { get; set; }

        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public bool Deleted { get; set; }
    }
}
