/*
 * A serialized data-contract record describing the source of a backup set. It holds a source path,
 * a connection string with a database string, a data source type with a data directory, company
 * code and name strings, and an incremental flag. Every property is a DataMember.
 */
using System.Runtime.Serialization;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// What a backup set copies. Which fields apply depends on SourceType.
    /// </summary>
    [DataContract]
    public class EBackupSource : EBackupBase
    {
        [DataMember]
        public BackupSource SourceType { get; set; }

        [DataMember]
        public string SourcePath { get; set; }

        [DataMember]
        public string ConnectionString { get; set; }

        [DataMember]
        public string SQLDataBases { get; set; }

        [DataMember]
        public DataSourceType DataSourceType { get; set; }

        [DataMember]
        public string AccessDataDirectory { get; set; }

        [DataMember]
        public string CompanyCodes { get; set; }

        [DataMember]
        public string CompanyNames { get; set; }

        [DataMember]
        public bool IncrementalBackup { get; set; }
    }
}
