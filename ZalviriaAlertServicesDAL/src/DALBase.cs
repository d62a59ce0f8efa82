/*
 * Gives every data-access class built on it a SQLite connection string and, on first use in the
 * process, makes sure the local database file exists and is upgraded to the schema matching the
 * executing assembly's version. The constructor reads a connection-string template from the
 * machine registry, fills in the database folder and key, copies an empty template database when
 * the file is missing, and then steps the stored version forward one embedded script at a time.
 * Two upgrade steps also migrate data: old schedules are split into per-day rows, and RTF message
 * bodies are moved out of the database into files. The finished connection string is kept in the
 * shared Cache so later instances skip all of this. Protected helpers turn a data configuration
 * into a DataStoreManager for subclasses.
 */
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Caching;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Data.SqlLite;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Alert.Services.Common.Caching;
using Zalviria.Alert.Services.Common.Entites;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Each instance sets ConnectionString in its constructor, so by the time a subclass
    /// constructor body runs, the database file exists and has been upgraded, or construction has
    /// thrown.
    /// </summary>
    public class DALBase : SqlLiteBase
    {
        #region Constants

        //Don't forget to add or update same key in Zalviria.Alert.Services.DAL project for DALBase Class.
        private const string ENCRYPTION_KEY = "<ENCRYPTION_KEY>";

        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE that holds the connection-string template.
        /// </summary>
        private const string REG_PATH_ZALVIRIA_ALERT = @"SOFTWARE\Zalviria\Alert";

        /// <summary>
        /// Registry value read as the template; its text is used as a composite format string, so
        /// any literal braces in it would have to be doubled.
        /// </summary>
        private const string REG_KEY_CONNECTION_STRING = "ConnectionString";

        #endregion Constants

        #region Variable Declaration

        /// <summary>
        /// Guards the one-time part of Dispose; this class holds nothing of its own to release, so
        /// the flag only records that disposal happened.
        /// </summary>
        private bool disposed = false;

        #endregion Variable Declaration

        #region Constructors

        public DALBase()
            : base()
        {
            // Runs before any subclass code can issue commands, so the first instance in a process
            // pays for the file copy and any schema upgrade.
            SetConnectionString();
        }

        #endregion Constructors

        #region Overriden Methods

        /// <summary>
        /// Releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">True, when called from Dispose and False, when called from finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated calls skip this block, but base.Dispose is still called each time.
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                this.disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Overriden Methods

        #region Private Methods

        /// <summary>
        /// Sets a connection string for the database
        /// </summary>
        private void SetConnectionString()
        {
            // An empty cache means no instance in this process has finished setup yet; the cache
            // is written only at the end, so if any step below throws, the next instance tries the
            // whole setup again.
            if (string.IsNullOrWhiteSpace(Cache.Instance.ConnectionString))
            {
                // The template's {0} receives the database folder and {1} the encryption key.
                string connectionString = WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_ALERT, REG_KEY_CONNECTION_STRING);
                connectionString = string.Format(connectionString, Cache.Instance.DatabasePath, ENCRYPTION_KEY);
                ConnectionString = connectionString;

                // Takes the value of the first semicolon-separated pair as the database file path,
                // e.g. a string starting "Data Source=C:\Data\alert.db;" gives C:\Data\alert.db; a
                // first pair without '=' throws IndexOutOfRangeException.
                string[] str = connectionString.Split(';');
                string str1 = str[0].Split('=')[1];

                // The folder must exist before File.Copy below can create the file in it.
                if (!Directory.Exists(Cache.Instance.DatabasePath))
                {
                    Directory.CreateDirectory(Cache.Instance.DatabasePath);
                }

                // An existing file has an unknown stored version, so passing null makes
                // PrepareDatabase read it from Metadata.
                if (File.Exists(str1))
                {
                    this.PrepareDatabase(null);
                }
                else
                {
                    // Finds the empty template beside the console application by rewriting the
                    // service's start-up path, e.g. C:\App\Services\DataService\bin becomes
                    // C:\App\Console\DataService\bin and then C:\App\Console\; if "DataService" is
                    // absent, IndexOf returns -1 and Remove throws.
                    string startUpPath = Application.StartupPath;
                    startUpPath = startUpPath.Replace("Services\\", "Console\\");
                    startUpPath = startUpPath.Remove(startUpPath.IndexOf("DataService"));
                    // With the paths above this names C:\App\Console\Sys\alert.s3db: the same base
                    // name with an .s3db extension.
                    string dbEmpty = string.Format("{0}Sys\\{1}.{2}", startUpPath, Path.GetFileNameWithoutExtension(str1), "s3db");

                    // File.Copy does not overwrite and throws if the template is missing.
                    File.Copy(dbEmpty, str1);
                    // The copied template is treated as version 10 without reading its Metadata,
                    // so the upgrade starts with script 10.
                    this.PrepareDatabase(10);
                }

                Cache.Instance.ConnectionString = connectionString;
            }
            else
            {
                // Later instances reuse the stored string and skip the file check and upgrade.
                ConnectionString = Cache.Instance.ConnectionString;
            }
        }

        /// <summary>
        /// Derives the target version by joining the assembly version's Major and Minor numbers as
        /// text, e.g. 2.1 gives "21" and so 21, while 1.10 would give 110.
        /// </summary>
        private void PrepareDatabase(int? oldVersion)
        {
            AssemblyName aName = Assembly.GetExecutingAssembly().GetName();
            string temp = string.Format("{0}{1}", aName.Version.Major, aName.Version.Minor);
            this.PrepareDatabase(oldVersion, int.Parse(temp));
        }

        /// <summary>
        /// Upgrades one step per call and recurses until the stored version equals newVersion.
        /// </summary>
        private void PrepareDatabase(int? oldVersion, int newVersion)
        {
            if (!oldVersion.HasValue)
            {
                // Because the version is read again after each step, the upgrade only advances if
                // the script just run changed VersionNumber in Metadata; otherwise the same script
                // runs again.
                oldVersion = this.GetDatabaseVersion();
            }

            // Only exact equality ends the upgrade; a stored version that differs in either
            // direction is passed to the switch.
            if (oldVersion == newVersion)
            {
                return;
            }

            // Only listed versions have a script; a version with no case stops the upgrade with an
            // exception.
            switch (oldVersion.GetValueOrDefault())
            {
                case 10:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 11:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 12:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    // Schedule data is migrated right after script 12 runs, in the same step, and
                    // the migration finishes by running the column-removal queries.
                    this.CopyScheduleToNewTable();
                    break;
                case 13:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    // RTF bodies are moved to files right after script 13 runs, within the same
                    // upgrade step.
                    this.ConverRtfMessageIntoFile();
                    break;
                case 14:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 15:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 16:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 17:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 18:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 19:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                case 21:
                    this.RunDatabaseScript(this.GetDatabaseScript(oldVersion.Value));
                    break;
                default:
                    throw new Exception(string.Format("Database version {0} cannot be upgraded to version {1}.", oldVersion.Value, newVersion));
            }

            // Passing null forces a fresh read of the stored version rather than assuming the next
            // number.
            this.PrepareDatabase(null, newVersion);
        }

        /// <summary>
        /// Get version of the database.
        /// </summary>
        /// <returns>Returns the version of the database.</returns>
        private int GetDatabaseVersion()
        {
            SQLiteCommand cmd = null;
            int version;

            try
            {
                // SQLite integers come back as 64-bit values, hence the read as long and the
                // narrowing cast to int.
                cmd = CreateCommand(@"SELECT [VersionNumber] FROM [Metadata]");
                version = (int)ExecuteScalar<long>(cmd);
            }
            finally
            {
                // Runs whether the query succeeds or throws.
                DropCommand(cmd, true);
            }

            return version;
        }

        /// <summary>
        /// Get database script from the embedded resources.
        /// </summary>
        /// <param name="oldVersion">Specifies old version of the database to update.</param>
        /// <returns>Returns database update script.</returns>
        private string GetDatabaseScript(int oldVersion)
        {
            string sr = string.Empty;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string scriptFile = string.Format("DatabaseScriptForUpgrade_{0}.txt", oldVersion);
            // Manifest resource names carry a namespace prefix, so the script is matched by
            // suffix; if none matches, the bare file name is tried and a null stream raises the
            // not-found exception below.
            string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(t => t.EndsWith(scriptFile));

            using (Stream sm = assembly.GetManifestResourceStream(resourceName ?? scriptFile))
            {
                if (sm == null)
                    throw new Exception(scriptFile + " is not found in embedded resources.");

                using (StreamReader reader = new StreamReader(sm))
                    sr = reader.ReadToEnd();
            }

            return sr;
        }

        /// <summary>
        /// Run a database script. It can be either script to create, update, or drop database' objects.
        /// </summary>
        /// <param name="dbScript">Specifies database script.</param>
        private void RunDatabaseScript(string dbScript)
        {
            SQLiteCommand cmd = null;

            try
            {
                // The whole script is sent as one command text.
                cmd = this.CreateCommand(dbScript);
                this.ExecuteQuery(cmd);
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Delete unused columns from alerts and drafts.
        /// </summary>
        /// <param name="cmd">Use for delete unused columns.</param>
        private void DeleteUnusedColumns(SQLiteCommand cmd)
        {
            // Assigning to cmd replaces only this method's copy of the reference; the caller's
            // variable keeps pointing at its own command.
            cmd = this.CreateCommand(QueryHelper.DeleteColumnFromAlert());
            this.ExecuteQuery(cmd);

            cmd = this.CreateCommand(QueryHelper.DeleteColumnFromDraft());
            this.ExecuteQuery(cmd);
        }

        /// <summary>
        /// List old schedules.
        /// </summary>
        /// <param name="cmd">Command used to read the schedules.</param>
        /// <returns>Returns the old schedules.</returns>
        private List<ETemp> ListOldSchedule(SQLiteCommand cmd)
        {
            List<ETemp> obj = new List<ETemp>();
            ETemp temp = null;
            string sprocName = QueryHelper.ListOldAlertSchedule();

            // The incoming cmd is not used; a new command is created here for the read query.
            cmd = this.CreateCommand(sprocName);

            using (SQLiteDataReader sReader = this.ExecuteReader(cmd))
            {
                while (sReader.Read())
                {
                    temp = new ETemp();
                    // Each column is read by name; TriggerType and ScheduleType are read directly
                    // as their enum types.
                    temp.ID = this.GetValue<long>(sReader, "ID");
                    temp.TriggerType = this.GetValue<TriggerType>(sReader, "TriggerType");
                    temp.ScheduleType = this.GetValue<ScheduleType>(sReader, "ScheduleType");
                    temp.Time = this.GetValue<string>(sReader, "Time");
                    temp.Weekday = this.GetValue<string>(sReader, "WeekDay");
                    temp.MonthDate = this.GetValue<string>(sReader, "MonthDate");
                    temp.ExecutionTime = this.GetValue<string>(sReader, "ExecutionTime");
                    temp.IsDraft = this.GetValue<bool>(sReader, "IsDraft");

                    obj.Add(temp);
                }
            }

            return obj;
        }

        /// <summary>
        /// Move schedule from old table to new one.
        /// </summary>
        private void CopyScheduleToNewTable()
        {
            SQLiteCommand cmd = null;
            List<string> listValueOne = null;
            List<string> listValueTwo = null;

            try
            {
                // cmd is still null here, and the reader's command does not come back through it,
                // so afterwards cmd holds only the insert command created next.
                List<ETemp> oldSchedules = this.ListOldSchedule(cmd);
                cmd = this.CreateCommand(QueryHelper.SaveSchedule1());

                foreach (ETemp temp in oldSchedules)
                {
                    listValueOne = null;
                    listValueTwo = null;
                    listValueOne = new List<string>();
                    listValueTwo = new List<string>();

                    // A Daily schedule gives one row with its Time and empty day fields.
                    if (temp.ScheduleType == ScheduleType.Daily)
                    {
                        listValueTwo.Add(temp.Time);
                    }
                    else if (temp.ScheduleType == ScheduleType.Weekly)
                    {
                        // A Weekly schedule gives one row per listed day, all using the first
                        // ExecutionTime entry, e.g. WeekDay "Mon,Wed" with ExecutionTime
                        // "09:00,10:00" gives two rows at "09:00".
                        foreach (string day in temp.Weekday.Split(','))
                        {
                            listValueOne.Add(day);
                            listValueTwo.Add(temp.ExecutionTime.Split(',')[0]);
                        }
                    }
                    else
                    {
                        // Every type other than Daily and Weekly takes the MonthDate path, e.g.
                        // MonthDate "1,15" with ExecutionTime "08:00" gives rows for days 1 and 15
                        // at 08:00; an empty MonthDate still splits into one empty entry and so
                        // gives one row.
                        foreach (string day in temp.MonthDate.Split(','))
                        {
                            listValueOne.Add(day);
                            listValueTwo.Add(temp.ExecutionTime.Split(',')[0]);
                        }
                    }

                    // Daily writes exactly one row, with Time as Time1.
                    if (temp.ScheduleType == ScheduleType.Daily)
                    {
                        this.AddInParameter(cmd, "@WeekDay", DbType.String, string.Empty);
                        this.AddInParameter(cmd, "@MonthDate", DbType.String, string.Empty);
                        this.AddInParameter(cmd, "@Time1", DbType.String, listValueTwo[0]);
                        this.AddInParameter(cmd, "@Time2", DbType.String, string.Empty);
                        // IsDraft is bound as 1 or 0, and the numeric ID is bound with
                        // DbType.String.
                        this.AddInParameter(cmd, "@IsDraft", DbType.Boolean, temp.IsDraft ? 1 : 0);
                        this.AddInParameter(cmd, "@AlertID", DbType.String, temp.ID);

                        this.ExecuteQuery(cmd);
                    }
                    else
                    {
                        // Every row in a Weekly or Monthly schedule reuses the same prepared
                        // command; only the day value differs between rows.
                        for (int i = 0; i < listValueOne.Count; i++)
                        {
                            this.AddInParameter(cmd, "@WeekDay", DbType.String, temp.ScheduleType == ScheduleType.Weekly ? listValueOne[i] : string.Empty);
                            // For a type that is neither Weekly nor Monthly, both day columns get
                            // empty strings while the row count still follows MonthDate.
                            this.AddInParameter(cmd, "@MonthDate", DbType.String, temp.ScheduleType == ScheduleType.Monthly ? listValueOne[i] : string.Empty);
                            this.AddInParameter(cmd, "@Time1", DbType.String, listValueTwo[i]);
                            this.AddInParameter(cmd, "@Time2", DbType.String, string.Empty);
                            this.AddInParameter(cmd, "@IsDraft", DbType.Boolean, temp.IsDraft ? 1 : 0);
                            this.AddInParameter(cmd, "@AlertID", DbType.String, temp.ID);

                            this.ExecuteQuery(cmd);
                        }
                    }
                }

                // Reached only after every schedule row has been written, since an exception in
                // the loop jumps to the catch.
                this.DeleteUnusedColumns(cmd);
            }
            catch (Exception e)
            {
                // The original exception is only logged; callers see DatabaseException 1401 with a
                // fixed message, which also ends the constructor.
                LogHelper.WriteLog(e);
                throw new DatabaseException(1401, "Error while saving schedule to database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// List alerts whose RTF message is to be moved into a file.
        /// </summary>
        /// <param name="cmd">Command used to read the alerts.</param>
        /// <returns>Returns the alerts.</returns>
        private List<EEmailAlert> ListAlert(SQLiteCommand cmd)
        {
            List<EEmailAlert> obj = new List<EEmailAlert>();
            EEmailAlert alert = null;
            string sprocName = QueryHelper.ListAlertToConvertRtfMessageIntoFile();

            // The passed cmd is ignored and replaced locally.
            cmd = this.CreateCommand(sprocName);

            using (SQLiteDataReader sReader = this.ExecuteReader(cmd))
            {
                while (sReader.Read())
                {
                    alert = new EEmailAlert();
                    ((EBaseID)alert).ID = this.GetValue<long>(sReader, "ID");
                    // At this stage DocumentFile still holds the RTF text itself, which
                    // ConverRtfMessageIntoFile writes out and then replaces with a file name.
                    alert.DocumentFile = this.GetValue<string>(sReader, "DocumentFile");
                    alert.IsDraft = this.GetValue<bool>(sReader, "IsDraft");
                    obj.Add(alert);
                }
            }

            return obj;
        }

        /// <summary>
        /// Update RTF file into Alert.
        /// </summary>
        /// <param name="cmd">Command used for the update.</param>
        /// <param name="alert">Alert to update.</param>
        /// <param name="documentFile">Name of the RTF file.</param>
        private void UpdateDocumentFileIntoAlert(SQLiteCommand cmd, EEmailAlert alert, string documentFile)
        {
            // The query text depends on IsDraft, so drafts and alerts get different update
            // statements.
            cmd = this.CreateCommand(QueryHelper.UpdateRtfFileIntoAlert(alert.IsDraft));
            this.AddInParameter(cmd, "@ID", DbType.Int64, ((EBaseID)alert).ID);
            this.AddInParameter(cmd, "@DocumentFile", DbType.String, documentFile);

            this.ExecuteQuery(cmd);
        }

        /// <summary>
        /// Move RTF Message from Database to File.
        /// </summary>
        private void ConverRtfMessageIntoFile()
        {
            SQLiteCommand cmd = null;

            try
            {
                List<EEmailAlert> alerts = this.ListAlert(cmd);

                // Files go into a Documents folder under the database folder, created if needed.
                string path = string.Format(@"{0}\{1}", Cache.Instance.DatabasePath, "Documents");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                foreach (EEmailAlert alert in alerts)
                {
                    // E.g. a draft with ID 5 gives Draft-ID-5.rtf and an alert with ID 5 gives
                    // Alert-ID-5.rtf, so the two kinds never share a name.
                    string fileName = string.Format("{0}-ID-{1}.{2}", (alert.IsDraft ? "Draft" : "Alert"), ((EBaseID)alert).ID, "rtf");
                    string file = string.Format(@"{0}\{1}", path, fileName);

                    // AppendAllText creates the file, or adds to an existing file of the same
                    // name.
                    File.AppendAllText(file, alert.DocumentFile);

                    // Only the bare file name is stored, so readers must combine it with the
                    // Documents folder.
                    this.UpdateDocumentFileIntoAlert(cmd, alert, fileName);
                }
            }
            finally
            {
                // There is no catch here, so any failure reaches PrepareDatabase unchanged; alerts
                // already handled keep their files and updated rows.
                this.DropCommand(cmd, true);
            }
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Create a DataStore for the application.
        /// </summary>
        /// <param name="dataConfiguration">Data configuration to build the DataStore from.</param>
        /// <returns>Returns the DataStore.</returns>
        protected DataStoreManager CreateDataStoreObject(EDataConfiguration dataConfiguration)
        {
            // Builds the manager straight from the given configuration with no database lookup;
            // both enums are parsed from the configuration's text fields.
            DataStoreManager dataStore = new DataStoreManager();
            dataStore.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(dataConfiguration.ApplicationType);
            dataStore.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(dataConfiguration.DatabaseType);

            // A data configuration of type SqlServer_SecurityFile is always handed on as SqlServer.
            if (dataStore.DatabaseType == DSDatabaseType.SqlServer_SecurityFile)
            {
                dataStore.DatabaseType = DSDatabaseType.SqlServer;
            }

            dataStore.DatabaseStore = dataConfiguration.DatabaseStore;
            return dataStore;
        }

        /// <summary>
        /// Create a DataStore for the application.
        /// </summary>
        /// <param name="dataConfigurationID">ID of the data configuration.</param>
        /// <returns>Returns the DataStore.</returns>
        protected DataStoreManager CreateDataStoreObject(long dataConfigurationID)
        {
            EDataConfiguration dataConfiguration = null;

            // The configuration is loaded by ID, and its loader is disposed before the manager is
            // built; a null result would fail at the first property read below.
            using (var data = new DataConfiguration())
            {
                dataConfiguration = data.Get(dataConfigurationID);
            }

            DataStoreManager dataStore = new DataStoreManager();
            dataStore.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(dataConfiguration.ApplicationType);
            dataStore.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(dataConfiguration.DatabaseType);

            // A data configuration of type SqlServer_SecurityFile is always handed on as SqlServer.
            if (dataStore.DatabaseType == DSDatabaseType.SqlServer_SecurityFile)
            {
                dataStore.DatabaseType = DSDatabaseType.SqlServer;
            }

            dataStore.DatabaseStore = dataConfiguration.DatabaseStore;
            return dataStore;
        }

        /// <summary>
        /// Create a DataStore for the application.
        /// </summary>
        /// <param name="CompanyCode">Company code set on the DataStore.</param>
        /// <param name="dataConfigurationID">ID of the data configuration.</param>
        /// <returns>Returns the DataStore.</returns>
        protected DataStoreManager CreateDataStoreObject(string CompanyCode, long dataConfigurationID)
        {
            EDataConfiguration dataConfiguration = null;

            using (var data = new DataConfiguration())
            {
                dataConfiguration = data.Get(dataConfigurationID);
            }

            DataStoreManager dataStore = new DataStoreManager();
            dataStore.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(dataConfiguration.ApplicationType);
            dataStore.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(dataConfiguration.DatabaseType);

            // A data configuration of type SqlServer_SecurityFile is always handed on as SqlServer.
            if (dataStore.DatabaseType == DSDatabaseType.SqlServer_SecurityFile)
            {
                dataStore.DatabaseType = DSDatabaseType.SqlServer;
            }

            dataStore.DatabaseStore = dataConfiguration.DatabaseStore;
            // Identical to the ID-only overload except that the company code is also set.
            dataStore.CompanyCode = CompanyCode;
            return dataStore;
        }

        #endregion Protected Methods
    }
}
