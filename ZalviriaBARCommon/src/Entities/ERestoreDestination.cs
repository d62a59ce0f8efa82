/*
 * Data contract describing where a restore writes: a RestoreDestination kind and path,
 * shared-drive server credentials, and data-source settings for SQL Server, a connection string or
 * an Access data directory. Each public property reads and writes one private field with no
 * validation. Only the properties carry DataMember, so the serialized names are the property names
 * rather than the field names.
 */
using System.Runtime.Serialization;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Common.Entities
{
    [DataContract]
    public class ERestoreDestination : ERestoreBase
    {
        #region private variables
        /// <summary>
        /// Several backing fields differ from their property names; for example, serverName backs
        /// SharedDriveServer and accessDBDir backs AccessDataDirectory.
        /// </summary>
        RestoreDestination destinationType;
        string destinationPath;

        string serverName;
        string serverUser;
        string serverPassword;

        DataSourceType dataSourceType;
        string sqlServer;
        string sqlUser;
        string sqlPassword;
        string connectionString;
        string accessDBDir;
        #endregion

        public ERestoreDestination()
        {
            // New instances default to LocalDrive; a deserialized instance takes DestinationType
            // from the payload instead, since the constructor is not run.
            this.DestinationType = RestoreDestination.LocalDrive;
        }

        [DataMember]
        public RestoreDestination DestinationType
        {
            get { return destinationType; }
            set { destinationType = value; }
        }

        [DataMember]
        public string DestinationPath
        {
            get { return destinationPath; }
            set { destinationPath = value; }
        }

        [DataMember]
        public string SharedDriveServer
        {
            get { return serverName; }
            set { serverName = value; }
        }

        [DataMember]
        public string SharedDriveUsername
        {
            get { return serverUser; }
            set { serverUser = value; }
        }

        [DataMember]
        public string SharedDrivePassword
        {
            get { return serverPassword; }
            set { serverPassword = value; }
        }

        /// <summary>
        /// The property and its enum type share the name DataSourceType; in this declaration the
        /// type still resolves to the enum from Zalviria.BAR.Common.Enumerations.
        /// </summary>
        [DataMember]
        public DataSourceType DataSourceType
        {
            get { return dataSourceType; }
            set { dataSourceType = value; }
        }

        [DataMember]
        public string SQLServer
        {
            get { return sqlServer; }
            set { sqlServer = value; }
        }

        [DataMember]
        public string SQLUser
        {
            get { return sqlUser; }
            set { sqlUser = value; }
        }

        [DataMember]
        public string SQLPassword
        {
            get { return sqlPassword; }
            set { sqlPassword = value; }
        }

        [DataMember]
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        [DataMember]
        public string AccessDataDirectory
        {
            get { return accessDBDir; }
            set { accessDBDir = value; }
        }

    }
}
