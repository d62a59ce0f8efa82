/*
 * Reads and writes SMS provider configurations (provider, SID, username, password) in an SQLite
 * database, using the helpers inherited from DALBase and SQL text built by QueryHelper. Each
 * public method creates its own command, binds parameters, runs it and drops the command in a
 * finally block. The private add, edit and existence helpers instead work on a command their
 * caller created, and that caller drops it. Save first runs the single-row lookup to choose
 * between the update and the insert path, and List runs a separate usage check for every row it
 * reads. Each caught failure is logged and rethrown as a DatabaseException with a code from 1550
 * to 1554.
 */
namespace Zalviria.Alert.Services.DAL
{
    #region references

    using Zalviria.Alert.Common.Entities;
    using Zalviria.Alert.Common.Entites;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.Linq;

    #endregion

    /// <summary>
    /// Declares no fields of its own, and Dispose does nothing, so wrapping an instance in using
    /// releases nothing beyond what each method already drops in its own finally block.
    /// </summary>
    public class SmsConfiguration : DALBase, IDisposable
    {
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SmsConfiguration()
        {

        }

        #endregion

        #region IDispose implementation

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose() { }

        #endregion

        #region methods

        /// <summary>
        /// Add SMS Configuration
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        private long AddSMSConfiguration(ESmsConfiguration configuration, SQLiteCommand cmd)
        {
            // Binds all five values, the ID included, onto the insert command the caller created,
            // and returns the scalar that statement yields as the row's ID. The command is not
            // dropped here; Save drops it in its finally block.
            long ID = 0;
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, configuration.ID);
                AddInParameter(cmd, "@Provider", DbType.String, configuration.Provider);
                AddInParameter(cmd, "@SID", DbType.String, configuration.SID);
                AddInParameter(cmd, "@Username", DbType.String, configuration.Username);
                AddInParameter(cmd, "@Password", DbType.String, configuration.Password);

                ID = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only code 1551 and a message, so the original
                // exception's details survive only in the log written here.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1551, "Error while saving SMS configuration to database.");
            }
            return ID;
        }

        /// <summary>
        /// Edit SMS Configuration
        /// </summary>
        /// <param name="configuration"></param>
        private void EditSMSConfiguration(ESmsConfiguration configuration, SQLiteCommand cmd)
        {
            // Binds the same five parameters as the insert path, so the update statement can find
            // the row by @ID. Nothing is returned, so the caller cannot tell from this method
            // whether any row matched.
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, configuration.ID);
                AddInParameter(cmd, "@Provider", DbType.String, configuration.Provider);
                AddInParameter(cmd, "@SID", DbType.String, configuration.SID);
                AddInParameter(cmd, "@Username", DbType.String, configuration.Username);
                AddInParameter(cmd, "@Password", DbType.String, configuration.Password);

                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Save catches this exception again and rethrows 1551, so the caller of Save never
                // sees 1554.
                throw new DatabaseException(1554, "Error while updating SMS configuration to database.");
            }
        }

        /// <summary>
        /// Is configuration being used
        /// </summary>
        /// <param name="configurationID"></param>
        /// <returns></returns>
        private bool IsSMSConfigurationBeingUsed(long configurationID)
        {
            // Treats any row returned by the usage query as "in use", and never reads the row
            // contents. Unlike the other private helpers, it creates and drops its own command,
            // which lets List call it while List's reader is still open.
            bool inUse = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsSmsConfigurationBeingUsed());
                AddInParameter(cmd, "@ID", DbType.Int64, configurationID);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    // HasRows only tests for at least one row. The using block closes the reader
                    // before the finally block drops the command.
                    if (reader.HasRows)
                    {
                        inUse = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1552, "Error while loading SMS Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return inUse;
        }

        /// <summary>
        /// Determine weather configuration is exist by its ID
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        private bool IsSMSConfigurationExists(SQLiteCommand cmd, long ID)
        {
            // Adds @ID to whatever command the caller built (Save passes the single-row lookup)
            // and reports whether that query returned any row. The command stays owned by the
            // caller, which drops it once it has the answer.
            bool exists = false;
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, ID);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        exists = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1552, "Error while loading SMS Configuration from database.");
            }
            return exists;
        }

        #region public methods

        /// <summary>
        /// List SMS Configuration Fields
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, string> Fields()
        {
            // Maps each FieldName to its FieldValue. The dictionary is created before the first
            // row is read, so a query that returns no rows gives an empty dictionary rather than
            // null.
            SQLiteCommand cmd = null;
            IDictionary<string, string> fields = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetSMSConfigurationFields());
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    fields = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        // Dictionary.Add throws on a repeated FieldName. That exception is caught
                        // below and surfaces as DatabaseException 1550.
                        fields.Add(GetValue<string>(reader, "FieldName"), GetValue<string>(reader, "FieldValue"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1550, "Error while loading SMS configuration fields from database.");
            }
            finally
            {
                // Runs whether the read succeeded or threw, so the command is released on both
                // paths.
                DropCommand(cmd, true);
            }
            return fields;
        }

        /// <summary>
        /// Save SMS Configuration
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public long Save(ESmsConfiguration configuration)
        {
            // Chooses update or insert by looking up the ID first. Example: an entity with ID 7
            // that matches a stored row is updated, and Save returns 0. An entity whose ID matches
            // nothing is inserted, its ID property is overwritten with the new ID, and that same
            // value is returned.
            SQLiteCommand cmd = null;
            long ID = 0;
            try
            {
                cmd = CreateCommand(QueryHelper.GetSMSConfiguration());
                bool exists = IsSMSConfigurationExists(cmd, configuration.ID);
                // The lookup command is dropped before the next command is created. The reference
                // is then cleared, so if creating the next command throws, the finally block does
                // not drop the same command a second time.
                DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {
                    cmd = CreateCommand(QueryHelper.EditSMSConfiguration());
                    EditSMSConfiguration(configuration, cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.SaveSMSConfiguration());
                    // The chained assignment writes the new ID into the caller's entity and into
                    // the return value in one step.
                    ID = configuration.ID = AddSMSConfiguration(configuration, cmd);
                }
            }
            catch (Exception ex)
            {
                // Also catches the DatabaseExceptions thrown by the helpers, so the caller
                // receives 1551 whatever the inner code was, and the failure is logged at both
                // levels.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1551, "Error while saving SMS configuration to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            // Stays 0 on the update path, because only the insert branch assigns it.
            return ID;
        }

        /// <summary>
        /// Get list of sms configurations
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public List<ESmsConfiguration> List(string fieldName, string fieldValue)
        {
            SQLiteCommand cmd = null;
            List<ESmsConfiguration> configrations = null;
            ESmsConfiguration configuration = null;
            try
            {
                configrations = new List<ESmsConfiguration>();
                // fieldName and fieldValue both go to QueryHelper to shape the SQL text, and
                // fieldValue is also bound as @FieldValue. How each one is used depends on the
                // generated query.
                cmd = CreateCommand(QueryHelper.ListSMSConfiguration(fieldName, fieldValue));
                AddInParameter(cmd, "@FieldValue", DbType.String, fieldValue);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        configuration = new ESmsConfiguration();
                        configuration.ID = GetValue<long>(reader, "ID");
                        configuration.Provider = GetValue<string>(reader, "Provider");
                        configuration.Password = GetValue<string>(reader, "Password");
                        configuration.Username = GetValue<string>(reader, "Username");
                        configuration.SID = GetValue<string>(reader, "SID");
                        // Status comes from a separate query per row, issued while this reader is
                        // still open, so listing n configurations runs n + 1 queries. A failure in
                        // that check surfaces here as 1552.
                        configuration.Status = IsSMSConfigurationBeingUsed(configuration.ID);

                        configrations.Add(configuration);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1552, "Error while loading SMS Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            // An empty list, not null, when no rows match.
            return configrations;
        }

        /// <summary>
        /// Get sms configuration by ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public ESmsConfiguration Get(long ID)
        {
            SQLiteCommand cmd = null;
            ESmsConfiguration configuration = null;
            try
            {
                // Uses the same single-row lookup that Save uses for its existence check.
                cmd = CreateCommand(QueryHelper.GetSMSConfiguration());
                AddInParameter(cmd, "@ID", DbType.String, ID);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    // Each row read replaces configuration, so with several matches the last row
                    // wins, and with no match the method returns null. Status is left unset here,
                    // unlike in List.
                    while (reader.Read())
                    {
                        configuration = new ESmsConfiguration();
                        configuration.ID = GetValue<long>(reader, "ID");
                        configuration.Provider = GetValue<string>(reader, "Provider");
                        configuration.Password = GetValue<string>(reader, "Password");
                        configuration.Username = GetValue<string>(reader, "Username");
                        configuration.SID = GetValue<string>(reader, "SID");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1552, "Error while loading SMS Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return configuration;
        }

        /// <summary>
        /// Delete SMS configuration
        /// </summary>
        /// <param name="ID"></param>
        public void Delete(long ID)
        {
            SQLiteCommand cmd = null;
            try
            {
                // Deletes by ID without first checking whether the row exists or is in use. A
                // missing ID is not reported as an error by this code.
                cmd = CreateCommand(QueryHelper.DeleteSMSConfiguration());
                AddInParameter(cmd, "@ID", DbType.Int64, ID);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1553, "Error while deleting SMS Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Determines weather configuration exists by its SID
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public bool IsConfigurationExist(string sID)
        {
            bool exists = false;
            SQLiteCommand cmd = null;
            try
            {
                // Matches on SID rather than ID. Any returned row counts, so the result does not
                // say how many configurations share the SID.
                cmd = CreateCommand(QueryHelper.ISmsConfigurationExist());
                AddInParameter(cmd, "@SID", DbType.String, sID);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        exists = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1552, "Error while loading SMS Configuration from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return exists;
        }

        #endregion

        #endregion
    }
}
