/*
 * Data contract holding one file's outcome within a history record: its stored and restored names,
 * original name, a deleted flag and any error text.
 */
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    [DataContract]
    public class EHistoryFiles
    {
        [DataMember]
        public long FileID { get; set; }

        [DataMember]
        public long HistoryID { get; set; }

        [DataMember]
        public string BARFileName { get; set; }

        [DataMember]
        public string RestoreFileName { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Error { get; set; }
    }
}
