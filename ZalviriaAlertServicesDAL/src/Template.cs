/*
 * Stores and loads message templates in SQLite through DALBase, with the SQL text supplied by
 * QueryHelper. Save probes for an existing row by ID, then either updates it or inserts a new one
 * and writes the generated ID back to the template. Get and List map reader columns onto
 * ETemplate, converting the alert type and subtype columns to their enums, and run a further usage
 * query per template to set BeingUsed. Public methods own and drop their commands in finally
 * blocks, while the private Add, Edit and ID lookup fill a command handed in by Save; failures are
 * logged and rethrown as a DatabaseException.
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
    /// Template data access; the class keeps no fields, so each call stands alone.
    /// </summary>
    public class Template : DALBase, IDisposable
    {
        public Template()
        {

        }

        public void Dispose()
        {

        }
        /// <summary>
        /// Binds name, format, alert type and subtype to Save's insert command and returns the
        /// query's scalar as the new ID; both enums are bound as DbType.Byte.
        /// </summary>
        private long Add(ETemplate template, SQLiteCommand cmd)
        {
            long ID = 0;
            try
            {
                AddInParameter(cmd, "@Name", DbType.String, template.Name);
                AddInParameter(cmd, "@Format", DbType.String, template.Format);
                AddInParameter(cmd, "@Alerttype", DbType.Byte, template.Alerttype);
                AddInParameter(cmd, "@AlertSubtype", DbType.Byte, template.AlertSubtype);
                ID = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1801, "Error while saving template to database.");
            }
            return ID;
        }

        private void Edit(ETemplate template, SQLiteCommand cmd)
        {
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, template.ID);
                AddInParameter(cmd, "@Name", DbType.String, template.Name);
                AddInParameter(cmd, "@Format", DbType.String, template.Format);
                AddInParameter(cmd, "@Alerttype", DbType.Byte, template.Alerttype);
                AddInParameter(cmd, "@AlertSubtype", DbType.Byte, template.AlertSubtype);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1803, "Error while updating template from database.");
            }
        }

        /// <summary>
        /// Overload of the public name check that runs the ID lookup command from Save and returns
        /// true as soon as the reader has any row.
        /// </summary>
        private bool IsTemplateExist(SQLiteCommand cmd, long id)
        {
            bool isExist = false;
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        isExist = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1800, "Error while loading template from database.");
            }
            return isExist;
        }

        /// <summary>
        /// Opens its own usage query for one template ID; Get and List call it per row while their
        /// reader is still open.
        /// </summary>
        private bool IsTemplateBeingUsed(long id)
        {
            bool isBeingUsed = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsTemplateBeingUse());
                AddInParameter(cmd, "@TemplateID", DbType.String, id);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        isBeingUsed = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1800, "Error while loading template from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return isBeingUsed;
        }
        /// <summary>
        /// Returns the new ID after an insert, or 0 after an update, since ID is assigned only in
        /// the insert branch. A new template with ID 0 takes the insert path only when no row has
        /// ID 0.
        /// </summary>
        public long Save(ETemplate template)
        {
            SQLiteCommand cmd = null;
            long ID = 0;
            try
            {
                cmd = CreateCommand(QueryHelper.GetTemplate());
                bool exists = IsTemplateExist(cmd, template.ID);
                // The probe command is released and cmd set to null, so the finally block drops
                // only the insert or update command.
                DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {
                    cmd = CreateCommand(QueryHelper.EditTemplate());
                    Edit(template, cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.SaveTemplate());
                    ID = template.ID = Add(template, cmd);
                }
            }
            catch (Exception ex)
            {
                // Errors raised by Add or Edit are logged again here and all surface as 1801.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1801, "Error while saving template to database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return ID;
        }

        /// <summary>
        /// Returns null when no template has the ID; otherwise it returns the mapped row with
        /// BeingUsed set by IsTemplateBeingUsed.
        /// </summary>
        public ETemplate Get(long ID)
        {
            SQLiteCommand cmd = null;
            ETemplate template = null;
            try
            {
                cmd = CreateCommand(QueryHelper.GetTemplate());
                AddInParameter(cmd, "@ID", DbType.String, ID);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        template = new ETemplate();
                        template.ID = GetValue<long>(dataReader, "ID");
                        template.Name = GetValue<string>(dataReader, "Name");
                        template.Format = GetValue<string>(dataReader, "Format");
                        // GetValue converts the stored column value to the AlertType and
                        // AlertSubType enums.
                        template.Alerttype = GetValue<Alert.Common.Enumerations.AlertType>(dataReader, "Alerttype");
                        template.AlertSubtype = GetValue<Alert.Common.Enumerations.AlertSubType>(dataReader, "AlertSubtype");
                        template.BeingUsed = IsTemplateBeingUsed(template.ID);

                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1800, "Error while loading template from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return template;
        }
        /// <summary>
        /// Lists the templates for one alert type and subtype pair, both bound as bytes. No match
        /// gives an empty list, and n matching rows cost n + 1 queries because of the per-row usage
        /// check.
        /// </summary>
        public List<ETemplate> List(byte alerttype, byte alertSubtype)
        {
            SQLiteCommand cmd = null;
            List<ETemplate> templates = null;
            ETemplate template = null;
            try
            {
                templates = new List<ETemplate>();
                cmd = CreateCommand(QueryHelper.ListTemplate());
                AddInParameter(cmd, "@Alerttype", DbType.Byte, alerttype);
                AddInParameter(cmd, "@AlertSubtype", DbType.Byte, alertSubtype);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        template = new ETemplate();
                        template.ID = GetValue<long>(dataReader, "ID");
                        template.Name = GetValue<string>(dataReader, "Name");
                        template.Format = GetValue<string>(dataReader, "Format");
                        template.Alerttype = GetValue<Alert.Common.Enumerations.AlertType>(dataReader, "Alerttype");
                        template.AlertSubtype = GetValue<Alert.Common.Enumerations.AlertSubType>(dataReader, "AlertSubtype");
                        template.BeingUsed = IsTemplateBeingUsed(template.ID);
                        templates.Add(template);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1800, "Error while loading template from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return templates;
        }

        /// <summary>
        /// Runs the delete query for the ID without checking IsTemplateBeingUsed.
        /// </summary>
        public void Delete(long ID)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.DeleteTemplate());
                AddInParameter(cmd, "@ID", DbType.String, ID);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1802, "Error while deleting template from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
        }

        /// <summary>
        /// Checks for a template by name after lowercasing it, so "Welcome" is bound as "welcome".
        /// A null name throws in ToLower inside the try and comes back as DatabaseException 1800.
        /// </summary>
        public bool IsTemplateExist(string name)
        {
            SQLiteCommand cmd = null;
            bool IsExist = false;
            try
            {
                cmd = CreateCommand(QueryHelper.IsTemplateExists());
                AddInParameter(cmd, "@Name", DbType.String, name.ToLower());
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        IsExist = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1800, "Error while loading template from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return IsExist;
        }
    }
}
