/*
 * Stores and loads SMTP mail-account configurations in SQLite through DALBase helpers and
 * QueryHelper SQL: sender email, password, server, port, SSL flag, daily quota, actual limit,
 * provider and owning group. Each public method creates a command, binds parameters, runs it and
 * drops it in a finally block. The private add, edit and existence helpers work on a command their
 * caller created and owns. Save chooses between update and insert by first running the single-row
 * lookup. Both list methods run a group-level usage check for every row they read. Caught failures
 * are logged and rethrown as DatabaseException with codes from 1100 to 1104.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Exceptions;
using System.Data.SQLite;
using System.Data;
using Zalviria.Logging;
namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Declares no fields, so an instance carries no state of its own between calls. SmtpGroup
    /// creates one of these to load the configurations belonging to each group.
    /// </summary>
    public class SmtpConfiguration : DALBase,IDisposable
    {
        #region Constructor
        public SmtpConfiguration()
        {

        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases nothing. Every command is dropped in the finally block of the public method
        /// that created it, and every reader is closed by a using block.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region Private Save Methods
        /// <summary>
        /// Binds every column except ID, so the insert statement itself must produce the row's
        /// identity, which ExecuteScalar returns as a long. The command belongs to the caller, and
        /// Save drops it.
        /// </summary>
        private long AddSMTPConfiguration(ESmtpConfiguration configuration, SQLiteCommand cmd)
        {
            long iIdentity = 0;
            try
            {
                base.AddInParameter(cmd, "@Email", DbType.String, configuration.Email);
                base.AddInParameter(cmd, "@Password", DbType.String, configuration.Password);
                base.AddInParameter(cmd, "@Port", DbType.String, configuration.Port);
                // The boolean is sent as 1 or 0, the integer form SQLite stores for true and
                // false.
                base.AddInParameter(cmd, "@UseSSL", DbType.Boolean, configuration.UseSSL?1:0);
                base.AddInParameter(cmd, "@Server", DbType.String, configuration.Server);
                base.AddInParameter(cmd, "@DailyOutgoingQuota", DbType.Int32, configuration.DailyOutgoingQuota);
                base.AddInParameter(cmd, "@OutgoingActuallimit", DbType.Int32, configuration.OutgoingActuallimit);
                base.AddInParameter(cmd, "@Provider", DbType.String, configuration.Provider);
                base.AddInParameter(cmd, "@GroupID", DbType.Int64, configuration.GroupID);
                iIdentity = base.ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1101, "Error while saving SMTP configuration to database.");
            }
            return iIdentity;
        }
        /// <summary>
        /// Binds ID first so the update can find the row, then the same nine values the insert path
        /// binds. Nothing is returned to show whether a row matched.
        /// </summary>
        private void EditSMTPConfiguration(ESmtpConfiguration configuration, SQLiteCommand cmd)
        {
            try
            {
                base.AddInParameter(cmd, "@ID", DbType.Int64, configuration.ID);
                base.AddInParameter(cmd, "@Email", DbType.String, configuration.Email);
                base.AddInParameter(cmd, "@Password", DbType.String, configuration.Password);
                base.AddInParameter(cmd, "@Port", DbType.Int32, configuration.Port);
                base.AddInParameter(cmd, "@UseSSL", DbType.Boolean, configuration.UseSSL?1:0);
                base.AddInParameter(cmd, "@Server", DbType.String, configuration.Server);
                base.AddInParameter(cmd, "@DailyOutgoingQuota", DbType.Int32, configuration.DailyOutgoingQuota);
                base.AddInParameter(cmd, "@OutgoingActuallimit", DbType.Int32, configuration.OutgoingActuallimit);
                base.AddInParameter(cmd, "@Provider", DbType.String, configuration.Provider);
                base.AddInParameter(cmd, "@GroupID", DbType.Int64, configuration.GroupID);
                base.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Through Save, this 1104 is caught again and replaced by 1101, so only a direct
                // caller would see it.
                throw new DatabaseException(1104, "Error while updating SMTP configuration to database.");
            }
        }
       
        /// <summary>
        /// Checks usage by group, not by configuration: the argument is a group ID, so all
        /// configurations sharing a GroupID get the same answer. Any returned row means "in use".
        /// It creates and drops its own command, which lets the list methods call it while their
        /// reader is open.
        /// </summary>
        private bool IsSMTPConfigurationBeingUsed(long groupID)
        {
            bool bIsSMTPConfigurationBeingUsed = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = base.CreateCommand(QueryHelper.IsSMTPConfigurationBeingUsed());
                base.AddInParameter(cmd, "@groupID", DbType.Int64, groupID);
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        bIsSMTPConfigurationBeingUsed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1102, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return bIsSMTPConfigurationBeingUsed;
        }
        private bool IsSMTPConfigurationExists(SQLiteCommand cmd, long ID)
        {
            bool bIsExists = false;
            try
            {
                base.AddInParameter(cmd, "@ID", DbType.Int64, ID);
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        bIsExists = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1102, "Error while loading SMTP Configuration from database.");
            }
            return bIsExists;
        }
        #endregion

        #region Public Load Methods
        /// <summary>
        /// Maps each FieldName to its FieldValue. A repeated FieldName makes Dictionary.Add throw,
        /// which surfaces as 1100. A query with no rows yields an empty dictionary rather than
        /// null.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            SQLiteCommand cmd = null;
            IDictionary<string, string> fields = null;
            try
            {
                
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfigurationFields());
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    fields = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        fields.Add(base.GetValue<string>(reader, "FieldName"), base.GetValue<string>(reader, "FieldValue"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1100, "Error while loading SMTP configuration fields from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return fields;
        }
        #endregion

        #region Save Methods
        /// <summary>
        /// Update-or-insert keyed on ID. Example: an entity whose ID matches a stored row is
        /// updated, and Save returns 0. One whose ID matches nothing is inserted, and the new ID is
        /// both written into configuration.ID and returned.
        /// </summary>
        public long Save(ESmtpConfiguration configuration)
        {
            SQLiteCommand cmd = null;
            long iIdentity = 0;
            try
            {
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfiguration());
                bool exists = IsSMTPConfigurationExists(cmd, configuration.ID);
                // The lookup command is dropped and the reference cleared before the next command
                // is created. If that creation throws, the finally block therefore does not drop
                // the same command twice.
                base.DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {
                    cmd = base.CreateCommand(QueryHelper.EditSMTPConfiguration());
                    EditSMTPConfiguration(configuration, cmd);
                }
                else
                {
                    cmd = base.CreateCommand(QueryHelper.SaveSMTPConfiguration());
                    iIdentity = configuration.ID = AddSMTPConfiguration(configuration, cmd);
                }
            }
            catch (Exception ex)
            {
                // Catches the helpers' DatabaseExceptions as well, so the caller always sees 1101
                // and the failure is logged at both levels.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1101, "Error while saving SMTP configuration to database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            // Stays 0 when an existing row was updated; only the insert path assigns it.
            return iIdentity;
        }
        #endregion

        #region Load Methods
        public List<ESmtpConfiguration> List(string fieldName,string fieldValue)
        {
            SQLiteCommand cmd = null;
            List<ESmtpConfiguration> smtpList = null;
            ESmtpConfiguration configuration = null;
            try
            {
                smtpList = new List<ESmtpConfiguration>();
                cmd = base.CreateCommand(QueryHelper.ListSMTPConfiguration(fieldName,fieldValue));
                base.AddInParameter(cmd, "@FieldValue", DbType.String, fieldValue);
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        configuration = new ESmtpConfiguration();
                        configuration.ID = base.GetValue<long>(reader, "ID");
                        configuration.Email = base.GetValue<string>(reader, "Email");
                        configuration.Password = base.GetValue<string>(reader, "Password");
                        // Port is read as an object and reparsed through its string form, so it
                        // loads whether SQLite returns an integer or numeric text. A value that
                        // does not parse as an int throws FormatException, which is reported as
                        // 1102.
                        configuration.Port = int.Parse(base.GetValue<object>(reader, "Port").ToString());
                        configuration.UseSSL = base.GetValue<bool>(reader, "UseSSL");
                        configuration.Server = base.GetValue<string>(reader, "Server");
                        // The two quota columns take the same string round trip as Port. Example:
                        // a stored 500 comes back as "500" and parses to 500.
                        configuration.DailyOutgoingQuota = int.Parse(base.GetValue<object>(reader, "DailyOutgoingQuota").ToString());
                        configuration.OutgoingActuallimit = int.Parse(base.GetValue<object>(reader, "OutgoingActuallimit").ToString());
                        configuration.Provider = base.GetValue<string>(reader, "Provider");
                        configuration.GroupID = base.GetValue<long>(reader, "GroupID");
                        configuration.Group = base.GetValue<string>(reader, "Group");
                        // Runs one extra query per row, keyed on GroupID, while this reader is
                        // still open, so listing n configurations issues n + 1 queries.
                        configuration.Status = IsSMTPConfigurationBeingUsed(configuration.GroupID);
                        smtpList.Add(configuration);
                    }                
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1102, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            // Empty rather than null when nothing matches.
            return smtpList;

        }
        public List<ESmtpConfiguration> List(long groupID)
        {
            SQLiteCommand cmd = null;
            List<ESmtpConfiguration> smtpList = null;
            ESmtpConfiguration configuration = null;
            try
            {
                smtpList = new List<ESmtpConfiguration>();
                cmd = base.CreateCommand(QueryHelper.ListSMTPConfiguration(groupID));
                base.AddInParameter(cmd, "@GroupID", DbType.Int64, groupID);
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        configuration = new ESmtpConfiguration();
                        configuration.ID = base.GetValue<long>(reader, "ID");
                        configuration.Email = base.GetValue<string>(reader, "Email");
                        configuration.Password = base.GetValue<string>(reader, "Password");
                        configuration.Port = int.Parse(base.GetValue<object>(reader, "Port").ToString());
                        configuration.UseSSL = base.GetValue<bool>(reader, "UseSSL");
                        configuration.Server = base.GetValue<string>(reader, "Server");
                        configuration.DailyOutgoingQuota = int.Parse(base.GetValue<object>(reader, "DailyOutgoingQuota").ToString());
                        configuration.OutgoingActuallimit = int.Parse(base.GetValue<object>(reader, "OutgoingActuallimit").ToString());
                        configuration.Provider = base.GetValue<string>(reader, "Provider");
                        configuration.GroupID = base.GetValue<long>(reader, "GroupID");
                        // Status again depends only on the row's GroupID and costs one query per
                        // row.
                        configuration.Status = IsSMTPConfigurationBeingUsed(configuration.GroupID);
                        smtpList.Add(configuration);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1102, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return smtpList;

        }
        /// <summary>
        /// Loads one configuration by ID, using the same lookup Save uses for its existence check.
        /// Group and Status are not filled here.
        /// </summary>
        public ESmtpConfiguration Get(long ID)
        {
            SQLiteCommand cmd = null;
            ESmtpConfiguration configuration = null;
            try
            {
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfiguration());
                base.AddInParameter(cmd, "@ID", DbType.String, ID);
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    // Each row read replaces configuration, so with several matches the last one
                    // wins, and with no match the method returns null.
                    while (reader.Read())
                    {
                        configuration = new ESmtpConfiguration();
                        configuration.ID = base.GetValue<long>(reader, "ID");
                        configuration.Email = base.GetValue<string>(reader, "Email");
                        configuration.Password = base.GetValue<string>(reader, "Password");
                        configuration.Port = int.Parse(base.GetValue<object>(reader, "Port").ToString());
                        configuration.UseSSL = base.GetValue<bool>(reader, "UseSSL");
                        configuration.Server = base.GetValue<string>(reader, "Server");
                        configuration.DailyOutgoingQuota = int.Parse(base.GetValue<object>(reader, "DailyOutgoingQuota").ToString());
                        configuration.OutgoingActuallimit = int.Parse(base.GetValue<object>(reader, "OutgoingActuallimit").ToString());
                        configuration.Provider = base.GetValue<string>(reader, "Provider");
                        configuration.GroupID = base.GetValue<long>(reader, "GroupID");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1102, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return configuration;
        }
        #endregion

        #region Delete methods
        /// <summary>
        /// Deletes by ID with no prior existence or usage check. The code here does not report a
        /// missing ID.
        /// </summary>
        public void Delete(long ID)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = base.CreateCommand(QueryHelper.DeleteSMTPConfiguration());
                base.AddInParameter(cmd, "@ID", DbType.Int64, ID);
                base.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1103, "Error while deleting SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
        }
        #endregion

        #region 
        /// <summary>
        /// Reports whether any stored configuration matches the given email. Any returned row
        /// counts. A failure surfaces as 1102, the same code the loaders use.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool IsMailExist = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = base.CreateCommand(QueryHelper.IsEmailExist());
                base.AddInParameter(cmd, "@Email", DbType.String, email);
                using (SQLiteDataReader reader = base.ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        IsMailExist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1102, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd, true);
            }
            return IsMailExist;
        }
        #endregion
    }
}
