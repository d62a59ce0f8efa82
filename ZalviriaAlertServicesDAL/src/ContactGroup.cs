/*
 * Reads and writes contact group rows in SQLite through the DALBase helpers, taking each SQL text
 * from QueryHelper. Every public method creates its own command, runs it, and drops it in a
 * finally block, while the private helpers fill and run a command their caller owns. Save first
 * looks a group up by ID, then chooses between an update and an insert. Get and List mark each
 * group as in use or not by running a second query per row. Any failure is logged and rethrown as
 * a DatabaseException with a numeric code.
 */
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Data access for contact groups; the class keeps no fields, so each call stands alone and
    /// creates and releases its own commands.
    /// </summary>
    public class ContactGroup : DALBase, IDisposable
    {
        public ContactGroup()
        {
        }
        public void Dispose()
        {
        }
        /// <summary>
        /// Binds the group's name, description and status to the insert command handed in by Save
        /// and returns the scalar the query yields as the new ID; Save keeps ownership of cmd and
        /// drops it.
        /// </summary>
        private long AddGroup(EContactGroup group, SQLiteCommand cmd)
        {
            long ID = 0;
            try
            {
                AddInParameter(cmd, "@GroupName", DbType.String, group.Name);
                AddInParameter(cmd, "@Description", DbType.String, group.Description);
                // Status is written as 1 only when it equals true and as 0 otherwise, so false is
                // stored as 0.
                AddInParameter(cmd, "@Status", DbType.Boolean, group.Status == true ? 1 : 0);
                ID = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1150, "Error while saving group to database.");
            }
            return ID;
        }
        private void EditGroup(EContactGroup group, SQLiteCommand cmd)
        {
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, group.ID);
                AddInParameter(cmd, "@Name", DbType.String, group.Name);
                AddInParameter(cmd, "@Description", DbType.String, group.Description);
                AddInParameter(cmd, "@Status", DbType.Boolean, group.Status == true ? 1 : 0);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1154, "Error while updating group to database.");
            }
        }
        /// <summary>
        /// Runs the lookup command supplied by Save with the ID bound and reports whether any row
        /// came back, without reading its columns.
        /// </summary>
        private bool isGroupExists(SQLiteCommand cmd, long ID)
        {
            bool isExist = false;
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, ID);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        isExist = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            return isExist;
        }
        /// <summary>
        /// Runs its own usage query for one group and returns true if it yields any row; Get and
        /// List call it once per group, each time with a fresh command that is dropped in finally.
        /// </summary>
        private bool isGroupBeingUsed(long groupID)
        {
            bool isBeingUsed = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsContactGroupBeingUse());
                AddInParameter(cmd, "@GroupID", DbType.String, groupID);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        isBeingUsed = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return isBeingUsed;
        }
        /// <summary>
        /// Loads FieldName/FieldValue pairs into a dictionary; an empty result gives an empty
        /// dictionary, not null, and a duplicate FieldName makes Dictionary.Add throw, which
        /// surfaces as DatabaseException 400.
        /// </summary>
        public IDictionary<string,string> Fields()
        {
            SQLiteCommand cmd = null;
            IDictionary<string, string> Field = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetContactGroupFields());
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    Field = new Dictionary<string, string>();
                    while (dataReader.Read())
                    {
                        Field.Add(GetValue<string>(dataReader, "FieldName"), GetValue<string>(dataReader, "FieldValue"));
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
                DropCommand(cmd);
            }
            return Field;
        }
        public List<EContactGroup> List(string fieldName,string fieldValue,bool contact)
        {
            SQLiteCommand cmd = null;
            List<EContactGroup> groups = null;
            EContactGroup group = null;
            Contact contacts = null;
            try
            {
                groups = new List<EContactGroup>();
                // One Contact instance serves the contact lookup of every row.
                contacts = new Contact();
                cmd = CreateCommand(QueryHelper.ListContactGroup(fieldName,fieldValue));
                AddInParameter(cmd, "@FieldValue", DbType.String, fieldValue);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        group = new EContactGroup();
                        group.ID = GetValue<long>(dataReader, "ID");
                        group.Name = GetValue<string>(dataReader, "Name");
                        group.Description = GetValue<string>(dataReader, "Description");
                        group.Status = GetValue<bool>(dataReader, "Status");
                        // This runs while the outer reader is still open, so a second command
                        // works alongside it for each row.
                        group.BeingUsed = isGroupBeingUsed(group.ID);
                        if (contact)
                        {
                            group.Contacts = contacts.ListByGroup(group.ID);
                        }
                        groups.Add(group);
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
                DropCommand(cmd);
            }
            return groups;
        }
        /// <summary>
        /// Inserts or updates a group depending on whether its ID already has a row. On insert the
        /// new ID is written back to group.ID and returned; on update the method returns 0, because
        /// ID is assigned only in the insert branch.
        /// </summary>
        public long Save(EContactGroup group)
        {
            SQLiteCommand cmd = null;
            long ID = 0;
            try
            {
                cmd = CreateCommand(QueryHelper.GetContactGroup());
                bool exists = isGroupExists(cmd, group.ID);
                // The lookup command is dropped here and cmd cleared, so the finally block drops
                // only the insert or update command created next.
                DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {
                    cmd = CreateCommand(QueryHelper.EditContactGroup());
                    EditGroup(group, cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.SaveContactGroup());
                    ID = group.ID = AddGroup(group, cmd);
                }
            }
            catch (Exception ex)
            {
                // Errors from the helpers, including the 1154 raised by EditGroup, are logged a
                // second time here and reach the caller as 1150.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1150, "Error while saving group to database.");
            }
            finally 
            {
                DropCommand(cmd);
            }
            return ID;
        }
        /// <summary>
        /// Returns the group with the given ID, or null when no row matches, with BeingUsed filled
        /// by an extra query.
        /// </summary>
        public EContactGroup Get(long ID)
        {
            SQLiteCommand cmd = null;
            EContactGroup group = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetContactGroup());
                AddInParameter(cmd, "@ID", DbType.String, ID);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        group = new EContactGroup();
                        group.ID = GetValue<long>(dataReader, "ID");
                        group.Name = GetValue<string>(dataReader, "Name");
                        group.Description = GetValue<string>(dataReader, "Description");
                        group.Status = GetValue<bool>(dataReader, "Status");
                        group.BeingUsed = isGroupBeingUsed(group.ID);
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
                DropCommand(cmd);
            }
            return group;
        }
        /// <summary>
        /// Runs the delete query for the ID; it does not consult isGroupBeingUsed itself.
        /// </summary>
        public void Delete(long ID)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.DeleteContactGroup());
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
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Reports whether any group matches the name, which is lowercased before binding, so
        /// "Staff" is sent as "staff". A null name makes ToLower throw inside the try, so it
        /// surfaces as DatabaseException 1152.
        /// </summary>
        public bool IsGroupExist(string groupName)
        {
            SQLiteCommand cmd = null;
            bool IsExist = false;
            try
            {
                cmd = CreateCommand(QueryHelper.IsContactGroupExists());
                AddInParameter(cmd, "@Name", DbType.String, groupName.ToLower());
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        IsExist = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1152, "Error while loading groups from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return IsExist;
        }
    }
}
