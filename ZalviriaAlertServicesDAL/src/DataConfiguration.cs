/*
 * Stores and reads data configuration rows in the SQLite database through the command helpers
 * inherited from DALBase. Save looks the ID up first and then either updates or inserts. List
 * filters rows by a field and marks each row as in use or not. Get loads one row, Delete removes
 * one, and Fields and IsDataDescriptionExist answer lookups. Each public method creates its own
 * command, logs any failure and rethrows it as a DatabaseException with a numeric code, and drops
 * the command in finally. The private helpers that take a command from the caller bind parameters
 * on it and run it, but leave dropping it to the caller.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;
using Zalviria.Alert.Common.Enumerations;
using SQLite = System.Data.SQLite;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Inherits DALBase, so every new instance also sets the connection string. While the cached
    /// connection string is still empty, it also creates or upgrades the database.
    /// </summary>
    public class DataConfiguration : DALBase, IDisposable
    {
        /// <summary>
        /// The DALBase constructor runs before this empty body, so the connection string is in
        /// place before any method below creates a command.
        /// </summary>
        public DataConfiguration() { }

        /// <summary>
        /// Disposing an instance, as the using blocks in DALBase do, runs this empty method.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Method to add data configuration
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private long AddDataConfiguration(EDataConfiguration configuration, SQLite.SQLiteCommand cmd)
        {
            long id = 0;
            try
            {
                // Both enum values are bound as Byte, the same numeric form that List and Get read
                // back into the enums.
                AddInParameter(cmd, "@ApplicationType", System.Data.DbType.Byte, configuration.ApplicationType);
                AddInParameter(cmd, "@DatabaseStore", System.Data.DbType.String, configuration.DatabaseStore);
                AddInParameter(cmd, "@DatabaseType", System.Data.DbType.Byte, configuration.DatabaseType);
                AddInParameter(cmd, "@Description", System.Data.DbType.String, configuration.Desc);
                // A null security file path or company list is stored as an empty string rather
                // than as NULL.
                AddInParameter(cmd, "@SecurityFilePath", System.Data.DbType.String, configuration.SecurityFilePath ?? string.Empty);
                AddInParameter(cmd, "@Companies", System.Data.DbType.String, configuration.Companies ?? string.Empty);
                // The command's scalar result is taken as the new row's ID; Save writes it back
                // onto the configuration and returns it.
                id = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Uses the same code, 1051, as Save, which catches this exception anyway and
                // replaces it with its own 1051 exception.
                throw new DatabaseException(1051, "Error while saving data configuration to database.");
            }
            return id;
        }

        /// <summary>
        /// Method to edit data configuration
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="cmd"></param>
        private void EditDataConfiguration(EDataConfiguration configuration, SQLite.SQLiteCommand cmd)
        {
            try
            {
                // Only the update binds @ID, so the row to change is picked by the configuration's
                // ID; the other values match those bound by the insert.
                AddInParameter(cmd, "@ID", System.Data.DbType.Int64, configuration.ID);
                AddInParameter(cmd, "@ApplicationType", System.Data.DbType.Byte, configuration.ApplicationType);
                AddInParameter(cmd, "@DatabaseStore", System.Data.DbType.String, configuration.DatabaseStore);
                AddInParameter(cmd, "@DatabaseType", System.Data.DbType.Byte, configuration.DatabaseType);
                AddInParameter(cmd, "@Description", System.Data.DbType.String, configuration.Desc);
                AddInParameter(cmd, "@SecurityFilePath", System.Data.DbType.String, configuration.SecurityFilePath ?? string.Empty);
                AddInParameter(cmd, "@Companies", System.Data.DbType.String, configuration.Companies ?? string.Empty);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1054, "Error while updating data Configuration to database.");
            }
        }

        /// <summary>
        /// Method to check data configuration is being used
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool IsDataConfigurationBeingUsed(long id)
        {
            // Builds and drops its own command, so List can call it once per row while List's own
            // reader is still open.
            var status = false;
            SQLite.SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsDataConfigurationBeingUsed());
                AddInParameter(cmd, "@ID", System.Data.DbType.Int64, id);
                using (var reader = ExecuteReader(cmd))
                {
                    // The configuration counts as in use when the query returns at least one row;
                    // the values in those rows are never read.
                    if (reader.HasRows)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1052, "Error while loading data Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return status;
        }

        /// <summary>
        /// Method to check datatconfiguration is exits
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool isDataConfigurationExists(SQLite.SQLiteCommand cmd, long id)
        {
            bool status = false;
            try
            {
                AddInParameter(cmd, "@ID", System.Data.DbType.Int64, id);
                using (var reader = ExecuteReader(cmd))
                {
                    // Any returned row means the ID exists; no column is read.
                    if (reader.HasRows)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1052, "Error while loading data Configuration from database.");
            }
            return status;
        }

        /// <summary>
        /// Method to get data configuration fields
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, string> Fields()
        {
            SQLite.SQLiteCommand cmd = null;
            IDictionary<string, string> fields = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetDataConfigurationFields());
                using (var reader = ExecuteReader(cmd))
                {
                    fields = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        // Dictionary.Add throws on a repeated FieldName, and that is caught below
                        // and reported as code 1050, so two rows with the same name make the whole
                        // call fail.
                        fields.Add(GetValue<string>(reader, "FieldName"), GetValue<string>(reader, "FieldValue"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1050, "Error while loading data configuration fields from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return fields;
        }

        /// <summary>
        /// Method to list data configuration
        /// </summary>
        /// <returns></returns>
        public List<EDataConfiguration> List(string fieldName,string fieldValue)
        {
            SQLite.SQLiteCommand cmd = null;
            List<EDataConfiguration> configurations = null;
            EDataConfiguration configuration = null;
            try
            {
                configurations = new List<EDataConfiguration>();
                // For the enum fields, a member name in fieldValue is turned into that member's
                // byte value as text, so a name whose member has value 2 becomes "2". If parsing
                // fails, the empty catch keeps the original text. Any other field name leaves
                // fieldValue as given.
                switch (fieldName)
                {
                    case "ApplicationType":
                        try
                        {
                            fieldValue = ((byte)WinUtility.ParseEnum<ApplicationType>(fieldValue)).ToString();
                        }
                        catch 
                        { 
                        }
                        break;

                    case "DatabaseType":
                        try
                        {
                            fieldValue = ((byte)WinUtility.ParseEnum<DatabaseType>(fieldValue)).ToString();
                        }
                        catch
                        {
                        }
                        break;

                    case "Any":
                        try
                        {
                            // For "Any", both conversions are tried in order, so when the first
                            // succeeds the second runs on the already converted numeric text.
                            fieldValue = ((byte)WinUtility.ParseEnum<ApplicationType>(fieldValue)).ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            fieldValue = ((byte)WinUtility.ParseEnum<DatabaseType>(fieldValue)).ToString();
                        }
                        catch
                        {
                        }
                        break;

                }
                // QueryHelper builds the query text from both arguments, and the possibly
                // converted value is also bound as @FieldValue.
                cmd = CreateCommand(QueryHelper.ListDataConfiguration(fieldName, fieldValue));
                AddInParameter(cmd, "@FieldValue", System.Data.DbType.String, fieldValue);
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        configuration = new EDataConfiguration();
                        configuration.ID = GetValue<long>(reader, "ID");
                        // The stored byte values are read back as the enums, reversing the Byte
                        // binding used by Save.
                        configuration.ApplicationType = GetValue<ApplicationType>(reader, "ApplicationType");
                        configuration.DatabaseType = GetValue<DatabaseType>(reader, "DatabaseType");
                        configuration.DatabaseStore = GetValue<string>(reader, "DatabaseStore");
                        configuration.Desc = GetValue<string>(reader, "Description");
                        configuration.SecurityFilePath = GetValue<string>(reader, "SecurityFilePath");
                        configuration.Companies = GetValue<string>(reader, "Companies");
                        // Runs a separate query for each row while this reader is open, so listing
                        // n configurations runs n + 1 queries.
                        configuration.Status = IsDataConfigurationBeingUsed(configuration.ID);
                        configurations.Add(configuration);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // This failure is reported as code 1102, while a failure in Get is reported as
                // 1052.
                throw new DatabaseException(1102, "Error while loading data Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return configurations;
        }

        /// <summary>
        /// Method to save data configuration
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public long Save(EDataConfiguration configuration)
        {
            SQLite.SQLiteCommand cmd = null;
            Int64 id = 0;
            try
            {
                // The existence check reuses the single-row query from Get, bound to the
                // configuration's ID.
                cmd = CreateCommand(QueryHelper.GetDataConfiguration());
                var exists = isDataConfigurationExists(cmd, configuration.ID);
                DropCommand(cmd, true);
                // Nulled after the drop, so if creating the next command throws, finally drops
                // null instead of dropping this command a second time.
                cmd = null;
                // An existing ID is updated in place and Save returns 0; a new one is inserted,
                // its new ID is written onto the configuration and returned. For example, saving
                // ID 5 when row 5 exists returns 0.
                if (exists)
                {
                    cmd = CreateCommand(QueryHelper.EditCompanyConfiguration());
                    EditDataConfiguration(configuration, cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.SaveDataConfiguration());
                    id = configuration.ID=AddDataConfiguration(configuration, cmd);
                }
            }
            catch (Exception ex)
            {
                // Failures inside the helpers are already logged with their own codes (1051, 1052
                // or 1054). They are logged again here and always replaced by code 1051.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1051, "Error while saving data configuration to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return id;
        }

        /// <summary>
        /// Method to get data configuration
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public EDataConfiguration Get(long id)
        {
            SQLite.SQLiteCommand cmd = null;
            EDataConfiguration configuration = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetDataConfiguration());
                AddInParameter(cmd, "@ID", System.Data.DbType.Int64, id);
                using (var reader = ExecuteReader(cmd))
                {
                    // If no row matches, configuration stays null and null is returned; if several
                    // rows came back, the last one read would win.
                    while (reader.Read())
                    {
                        configuration = new EDataConfiguration();
                        configuration.ID = GetValue<long>(reader, "ID");
                        configuration.ApplicationType = GetValue<ApplicationType>(reader, "ApplicationType");
                        configuration.DatabaseType = GetValue<DatabaseType>(reader, "DatabaseType");
                        configuration.DatabaseStore = GetValue<string>(reader, "DatabaseStore");
                        configuration.Desc = GetValue<string>(reader, "Description");
                        configuration.SecurityFilePath = GetValue<string>(reader, "SecurityFilePath");
                        configuration.Companies = GetValue<string>(reader, "Companies");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1052, "Error while loading data Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return configuration;
        }

        /// <summary>
        /// Method to delte data configuration
        /// </summary>
        /// <param name="id"></param>
        public void Delete(long id)
        {
            SQLite.SQLiteCommand cmd = null;
            try
            {
                // Runs without the in-use check that List reports as Status, so a configuration
                // still in use is deleted like any other.
                cmd = CreateCommand(QueryHelper.DeleteDataConfiguration());
                AddInParameter(cmd, "@ID", System.Data.DbType.Int64, id);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1053, "Error while deleting data Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Method to check data description exist
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public bool IsDataDescriptionExist(string desc)
        {
            var status = false;
            SQLite.SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsDataDescriptionExists());
                AddInParameter(cmd, "@desc", System.Data.DbType.String, desc);
                using (var reader = ExecuteReader(cmd))
                {
                    // Returns true as soon as the query returns any row for the given description;
                    // the row's contents are not read.
                    if (reader.HasRows)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Reported under code 1008, separate from the 1050 to 1054 and 1102 codes used
                // elsewhere in this class.
                throw new DatabaseException(1008, "Error while loading alert description from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return status;
        }

    }
}
