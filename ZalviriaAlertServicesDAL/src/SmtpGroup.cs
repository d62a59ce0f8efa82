/*
 * Manages SMTP groups in SQLite through DALBase helpers and QueryHelper SQL; a group has a name,
 * display name, description and status. It can also attach the SMTP configurations that belong to
 * each group. Public methods create, run and drop their own command, while the private add, edit
 * and existence helpers work on a command their caller owns. Save runs the single-row lookup to
 * choose update or insert. The list and get methods run a usage check per group and, when asked,
 * call SmtpConfiguration.List(long) to load each group's configurations. Caught failures are
 * logged and rethrown as DatabaseException with codes from 1150 to 1154, except the fields query,
 * which uses 400.
 */
namespace Zalviria.Alert.Services.DAL
{
    #region references

    using Zalviria.Alert.Common.Entites;
    using Zalviria.Alert.Common.Entities;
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
    /// Declares no fields, and Dispose does nothing, so wrapping an instance in using releases
    /// nothing beyond what each method drops itself.
    /// </summary>
    public class SmtpGroup : DALBase, IDisposable
    {
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SmtpGroup() { }

        #endregion

        #region IDispose implementation

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose() { }

        #endregion

        #region methods

        /// <summary>
        /// Add group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private long Add(ESmtpGroup group, SQLiteCommand cmd)
        {
            // Binds the name as @GroupName along with display name, description and status. ID is
            // left out, so the insert must produce it, and ExecuteScalar's result is returned as
            // the new ID. The caller created the command and drops it.
            long ID = 0;
            try
            {
                AddInParameter(cmd, "@GroupName", DbType.String, group.Name);
                AddInParameter(cmd, "@DisplayName", DbType.String, group.DisplayName);
                AddInParameter(cmd, "@Description", DbType.String, group.Description);
                // Status is sent as 1 or 0, SQLite's integer form for a boolean.
                AddInParameter(cmd, "@Status", DbType.Boolean, group.Status ? 1 : 0);
                ID = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1150, "Error while saving group to database.");
            }
            return ID;
        }

        /// <summary>
        /// Edit group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="cmd"></param>
        private void Edit(ESmtpGroup group, SQLiteCommand cmd)
        {
            // Binds ID so the update can find the row, then the name as @Name plus the other three
            // values. Nothing reports whether a row matched.
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, group.ID);
                AddInParameter(cmd, "@Name", DbType.String, group.Name);
                AddInParameter(cmd, "@DisplayName", DbType.String, group.DisplayName);
                AddInParameter(cmd, "@Description", DbType.String, group.Description);
                AddInParameter(cmd, "@Status", DbType.Boolean, group.Status ? 1 : 0);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                // Save is the only caller in this class, and it catches this 1154 and rethrows
                // 1150.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1154, "Error while updating group to database.");
            }
        }

        /// <summary>
        /// Determine weather group is exist by its ID
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        private bool IsGroupExists(SQLiteCommand cmd, long ID)
        {
            // Adds @ID to the lookup command Save created and reports whether that query returned
            // any row. The command is not dropped here.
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
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            return exists;
        }

        /// <summary>
        /// Determines weather group being used
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        private bool IsGroupBeingUsed(long groupID)
        {
            // Reports whether any row references the group, binding the group ID as @GroupID. It
            // runs its own command, so List and the get methods can call it while their reader is
            // still open. Failures surface as 1153.
            bool exists = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsSmtpGroupBeingsUse());
                AddInParameter(cmd, "@GroupID", DbType.String, groupID);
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
                throw new DatabaseException(1153, "Error while deleting group from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return exists;
        }

        #region public methods

        /// <summary>
        /// List group fields
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, string> Fields()
        {
            // Maps each FieldName to its FieldValue. A repeated FieldName makes Dictionary.Add
            // throw, which surfaces as code 400. An empty result gives an empty dictionary rather
            // than null.
            SQLiteCommand cmd = null;
            IDictionary<string, string> fields = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetContactGroupFields());
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    fields = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        fields.Add(GetValue<string>(reader, "FieldName"), GetValue<string>(reader, "FieldValue"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(400, "Error while loading group fields from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return fields;
        }

        /// <summary>
        /// List Groups
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public List<ESmtpGroup> List(string fieldName, string fieldValue, bool listConfiguration)
        {
            // Both fieldName and fieldValue shape the SQL via QueryHelper, and fieldValue is also
            // bound. One SmtpConfiguration instance is created up front and reused for every group
            // read.
            SQLiteCommand cmd = null;
            List<ESmtpGroup> groups = null;
            ESmtpGroup group = null;
            SmtpConfiguration configuration = null;
            try
            {
                groups = new List<ESmtpGroup>();
                configuration = new SmtpConfiguration();
                cmd = CreateCommand(QueryHelper.ListSmtpGroup(fieldName, fieldValue));
                AddInParameter(cmd, "@FieldValue", DbType.String, fieldValue);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        group = new ESmtpGroup
                        {
                            ID = GetValue<long>(reader, "ID"),
                            Name = GetValue<string>(reader, "Name"),
                            DisplayName = GetValue<string>(reader, "DisplayName"),
                            Description = GetValue<string>(reader, "Description"),
                            Status = GetValue<bool>(reader, "Status")
                        };
                        // BeingUsed costs one extra query per group. When listConfiguration is
                        // set, another query per group loads its configurations, and each of those
                        // runs one usage query per configuration. Example: 3 groups with 2
                        // configurations each issue 1 + 3 + 3 + 6 = 13 queries.
                        group.BeingUsed = IsGroupBeingUsed(group.ID);

                        if (listConfiguration)
                        {
                            group.SmtpConfigurations = configuration.List(group.ID);
                        }
                        groups.Add(group);
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches DatabaseExceptions from the nested calls, so a failure while
                // loading configurations surfaces here as 1152 rather than 1102.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            // An empty list, not null, when no group matches.
            return groups;
        }

        /// <summary>
        /// Save group
        /// </summary>
        /// <param name="group"></param>
        public long Save(ESmtpGroup group)
        {
            // Update-or-insert keyed on ID. Example: a group whose ID matches a stored row is
            // updated, and Save returns 0. Otherwise the group is inserted, and the new ID is
            // written into group.ID and returned.
            SQLiteCommand cmd = null;
            long ID = 0;
            try
            {
                cmd = CreateCommand(QueryHelper.GetSmtpGroup());
                bool exists = IsGroupExists(cmd, group.ID);
                // Drops the lookup command and clears the reference before creating the next one.
                // If that creation throws, the finally block therefore does not drop the same
                // command a second time.
                DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {
                    cmd = CreateCommand(QueryHelper.EditSmtpGroup());
                    Edit(group, cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.SaveSmtpGroup());
                    ID = group.ID = Add(group, cmd);
                }
            }
            catch (Exception ex)
            {
                // Catches the helpers' exceptions too, so the caller sees 1150 for both insert and
                // update failures.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1150, "Error while saving group to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            // Remains 0 on the update path.
            return ID;
        }

        /// <summary>
        /// Get group by its ID
        /// </summary>
        /// <param name="id"></param>
        public ESmtpGroup Get(long id)
        {
            // Loads one group by ID with its BeingUsed flag but without its configurations;
            // GetGroupWithSmtpConfigurations adds those.
            SQLiteCommand cmd = null;
            ESmtpGroup group = null;

            SmtpConfiguration configuration = null;
            try
            {
                configuration = new SmtpConfiguration();
                cmd = CreateCommand(QueryHelper.GetSmtpGroup());
                AddInParameter(cmd, "@ID", DbType.String, id);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    // Each row read replaces group, so the last match wins, and with no match the
                    // method returns null.
                    while (reader.Read())
                    {
                        group = new ESmtpGroup();
                        group.ID = GetValue<long>(reader, "ID");
                        group.Name = GetValue<string>(reader, "Name");
                        group.DisplayName = GetValue<string>(reader, "DisplayName");
                        group.Description = GetValue<string>(reader, "Description");
                        group.Status = GetValue<bool>(reader, "Status");
                        group.BeingUsed = IsGroupBeingUsed(group.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return group;
        }

        /// <summary>
        /// Get group with its configuraiton by its ID
        /// </summary>
        /// <param name="id"></param>
        public ESmtpGroup GetGroupWithSmtpConfigurations(long id)
        {
            // Same lookup as Get, plus one SmtpConfiguration.List call for the group, which itself
            // runs one usage query per configuration it returns.
            SQLiteCommand cmd = null;
            ESmtpGroup group = null;

            SmtpConfiguration configuration = null;
            try
            {
                configuration = new SmtpConfiguration();
                cmd = CreateCommand(QueryHelper.GetSmtpGroup());
                AddInParameter(cmd, "@ID", DbType.String, id);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        group = new ESmtpGroup();
                        group.ID = GetValue<long>(reader, "ID");
                        group.Name = GetValue<string>(reader, "Name");
                        group.DisplayName = GetValue<string>(reader, "DisplayName");
                        group.Description = GetValue<string>(reader, "Description");
                        group.Status = GetValue<bool>(reader, "Status");
                        group.BeingUsed = IsGroupBeingUsed(group.ID);

                        // A failure in this nested load is caught below and rethrown as 1152.
                        group.SmtpConfigurations = configuration.List(group.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return group;
        }

        /// <summary>
        /// Delete group
        /// </summary>
        /// <param name="ID"></param>
        public void Delete(long ID)
        {
            SQLiteCommand cmd = null;
            try
            {
                // Deletes without consulting IsGroupBeingUsed. The BeingUsed flag filled by List
                // and the get methods is the only usage information this class exposes to callers.
                cmd = CreateCommand(QueryHelper.DeleteSmtpGroup());
                AddInParameter(cmd, "@ID", DbType.String, ID);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1153, "Error while deleting group from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Determines weather a group exist by its name
        /// </summary>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public bool IsGroupExist(string groupName)
        {
            SQLiteCommand cmd = null;
            bool exists = false;
            try
            {
                cmd = CreateCommand(QueryHelper.IsSmtpGroupExists());
                // The name is lowercased before binding, so "Sales" is sent as "sales"; whether
                // the match ignores case depends on the query. A null name throws inside the try
                // block and surfaces as 1152.
                AddInParameter(cmd, "@Name", DbType.String, groupName.ToLower());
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
                throw new DatabaseException(1152, "Error while loading groups from database.");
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
