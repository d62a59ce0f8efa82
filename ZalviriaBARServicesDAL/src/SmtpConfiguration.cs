/*
 * Stores and reads SMTP account settings in a SQLite database through the base class's command
 * helpers, with the SQL text supplied by QueryHelper. Each public method follows the same steps:
 * create a command, bind parameters, execute it, map reader rows onto ESmtpConfiguration objects,
 * and release the command in a finally block. Save chooses between insert and update by first
 * running the lookup-by-ID query, and on insert it writes the new key back into the caller's
 * object. Every failure is logged and rethrown as a DatabaseException that carries only a numeric
 * code and a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;

using Zalviria.BAR.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.DAL
{
    public class SmtpConfiguration : DALBase, IDisposable
    {
        /// <summary>
        /// Set once the first Dispose call has run, so the managed-resource branch runs at most
        /// once per instance.
        /// </summary>
        private bool disposed = false;

        public SmtpConfiguration()
            : base()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                }
                this.disposed = true;
            }

            // Called on every Dispose, even repeated ones, so the base class must handle being
            // disposed more than once.
            base.Dispose(disposing);
        }

        #region Private Methods

        /// <summary>
        /// Binds the insert's parameters and returns the scalar the insert query yields, which Save
        /// treats as the new row's ID. Port is bound as a string and UseSSL as the integer 1 or 0,
        /// and List and the Get methods read them back in those forms.
        /// </summary>
        private long AddSMTPConfiguration(ESmtpConfiguration configuration, SQLiteCommand cmd)
        {
            long ID = 0;
            
            try
            {
                base.AddInParameter(cmd, "@Email", DbType.String, configuration.Email);
                base.AddInParameter(cmd, "@Name", DbType.String, configuration.Name);
                base.AddInParameter(cmd, "@Password", DbType.String, configuration.Password);
                base.AddInParameter(cmd, "@Port", DbType.String, configuration.Port);
                base.AddInParameter(cmd, "@UseSSL", DbType.Boolean, configuration.UseSSL ? 1 : 0);
                base.AddInParameter(cmd, "@Server", DbType.String, configuration.Server);
                base.AddInParameter(cmd, "@Provider", DbType.String, configuration.Provider);

                // If the query produces no usable scalar, the conversion happens inside
                // ExecuteScalar, and any exception it raises ends up in the catch below.
                ID = base.ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Uses the same code, 1055, as Save, and Save rewraps this exception anyway, so
                // callers see 1055 for every insert failure.
                throw new DatabaseException(1055, "Error while saving SMTP configuration to database.");
            }

            return ID;
        }

        private void EditSMTPConfiguration(ESmtpConfiguration configuration, SQLiteCommand cmd)
        {
            try
            {
                base.AddInParameter(cmd, "@ID", DbType.Int64, configuration.ID);
                base.AddInParameter(cmd, "@Email", DbType.String, configuration.Email);
                base.AddInParameter(cmd, "@Name", DbType.String, configuration.Name);
                base.AddInParameter(cmd, "@Password", DbType.String, configuration.Password);
                base.AddInParameter(cmd, "@Port", DbType.String, configuration.Port);
                base.AddInParameter(cmd, "@UseSSL", DbType.Boolean, configuration.UseSSL ? 1 : 0);
                base.AddInParameter(cmd, "@Server", DbType.String, configuration.Server);
                base.AddInParameter(cmd, "@Provider", DbType.String, configuration.Provider);

                base.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 1058 never reaches Save's callers, because Save's catch rewraps every
                // exception, including this one, as 1055.
                throw new DatabaseException(1058, "Error while updating SMTP configuration to database.");
            }
        }

        private bool IsSMTPConfigurationExists(SQLiteCommand cmd, long ID)
        {
            bool IsExist = false;
            
            try
            {
                base.AddInParameter(cmd, "@ID", DbType.Int64, ID);

                using (SQLiteDataReader rdr = base.ExecuteReader(cmd))
                {
                    if (rdr.HasRows)
                        IsExist = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1056, "Error while loading SMTP Configuration from database.");
            }

            return IsExist;
        }

        #endregion

        /// <summary>
        /// Builds a name-to-value map from the FieldName and FieldValue columns. An empty result
        /// gives an empty dictionary rather than null. A repeated FieldName makes Dictionary.Add
        /// throw, and that is reported as code 1054.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            SQLiteCommand cmd = null;
            IDictionary<string, string> fields = null;

            try
            {
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfigurationFields());

                using (SQLiteDataReader rdr = base.ExecuteReader(cmd))
                {
                    fields = new Dictionary<string, string>();
                    while (rdr.Read())
                    {
                        fields.Add(base.GetValue<string>(rdr, "FieldName"), base.GetValue<string>(rdr, "FieldValue"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1054, "Error while loading SMTP configuration fields from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }

            return fields;
        }

        /// <summary>
        /// Insert-or-update keyed on configuration.ID. For example, ID 0 with no matching row is
        /// inserted: if the insert returns 7, configuration.ID becomes 7 and 7 is returned. An ID
        /// that already exists is updated, and the method returns 0.
        /// </summary>
        public long Save(ESmtpConfiguration configuration)
        {
            SQLiteCommand cmd = null;
            long ID = 0;

            try
            {
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfiguration());
                
                // The lookup command is only used for this existence check. The branch then
                // replaces cmd with a fresh command for the write.
                if (IsSMTPConfigurationExists(cmd, configuration.ID))
                {
                    cmd = base.CreateCommand(QueryHelper.EditSMTPConfiguration());
                    EditSMTPConfiguration(configuration, cmd);
                }
                else
                {
                    cmd = base.CreateCommand(QueryHelper.SaveSMTPConfiguration());
                    // The chained assignment updates the caller's object as well, so a later Save
                    // of the same object takes the update branch.
                    ID = configuration.ID = AddSMTPConfiguration(configuration, cmd);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Any failure in the check, the insert or the update surfaces here as code 1055.
                throw new DatabaseException(1055, "Error while saving SMTP configuration to database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }

            return ID;
        }

        /// <summary>
        /// The filter string is handed to QueryHelper to build the SQL text, and nothing is bound
        /// as a parameter. No matching rows gives an empty list, not null.
        /// </summary>
        public List<ESmtpConfiguration> List(string filter)
        {
            SQLiteCommand cmd = null;
            List<ESmtpConfiguration> configurations = null;
            ESmtpConfiguration configuration = null;

            try
            {
                configurations = new List<ESmtpConfiguration>();
                cmd = base.CreateCommand(QueryHelper.ListSMTPConfiguration(filter));

                using (SQLiteDataReader rdr = base.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        // A new object is created for each row, so each list entry is independent
                        // of the others.
                        configuration = new ESmtpConfiguration();
                        configuration.ID = base.GetValue<long>(rdr, "ID");
                        configuration.Email = base.GetValue<string>(rdr, "Email");
                        configuration.Name = base.GetValue<string>(rdr, "Name");
                        configuration.Password = base.GetValue<string>(rdr, "Password");
                        // Port is read as an object and parsed from its string form, which accepts
                        // a column holding the text "587" or the integer 587. A non-numeric value
                        // throws FormatException, reported as code 1056.
                        configuration.Port = int.Parse(base.GetValue<object>(rdr, "Port").ToString());
                        // UseSSL was written as 1 or 0, and GetValue<bool> is relied on to turn
                        // that back into a bool.
                        configuration.UseSSL = base.GetValue<bool>(rdr, "UseSSL");
                        configuration.Server = base.GetValue<string>(rdr, "Server");
                        configuration.Provider = base.GetValue<string>(rdr, "Provider");

                        configurations.Add(configuration);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1056, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }

            return configurations;
        }

        /// <summary>
        /// The email is built into the SQL text by QueryHelper. Returns null when nothing matches.
        /// If several rows match, each one overwrites the last, so the final row wins.
        /// </summary>
        public ESmtpConfiguration Get(string emailID)
        {
            SQLiteCommand cmd = null;
            ESmtpConfiguration configuration = null;

            try
            {
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfigurationByEmail(emailID));

                using (SQLiteDataReader rdr = base.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        configuration = new ESmtpConfiguration();
                        configuration.ID = base.GetValue<long>(rdr, "ID");
                        configuration.Email = base.GetValue<string>(rdr, "Email");
                        configuration.Name = base.GetValue<string>(rdr, "Name");
                        configuration.Password = base.GetValue<string>(rdr, "Password");
                        configuration.Port = int.Parse(base.GetValue<object>(rdr, "Port").ToString());
                        configuration.UseSSL = base.GetValue<bool>(rdr, "UseSSL");
                        configuration.Server = base.GetValue<string>(rdr, "Server");
                        configuration.Provider = base.GetValue<string>(rdr, "Provider");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1056, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }

            return configuration;
        }

        /// <summary>
        /// Reuses the same lookup query that Save uses for its existence check. Like the email
        /// overload, it returns null when no row matches and the last row when several do.
        /// </summary>
        public ESmtpConfiguration Get(long ID)
        {
            SQLiteCommand cmd = null;
            ESmtpConfiguration configuration = null;

            try
            {
                cmd = base.CreateCommand(QueryHelper.GetSMTPConfiguration());

                base.AddInParameter(cmd, "@ID", DbType.String, ID);

                using (SQLiteDataReader rdr = base.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        configuration = new ESmtpConfiguration();
                        configuration.ID = base.GetValue<long>(rdr, "ID");
                        configuration.Email = base.GetValue<string>(rdr, "Email");
                        configuration.Name = base.GetValue<string>(rdr, "Name");
                        configuration.Password = base.GetValue<string>(rdr, "Password");
                        configuration.Port = int.Parse(base.GetValue<object>(rdr, "Port").ToString());
                        configuration.UseSSL = base.GetValue<bool>(rdr, "UseSSL");
                        configuration.Server = base.GetValue<string>(rdr, "Server");
                        configuration.Provider = base.GetValue<string>(rdr, "Provider");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1056, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }

            return configuration;
        }

        /// <summary>
        /// Removes the row with the given ID. The query's result is not read, so deleting an ID
        /// that doesn't exist gives no feedback.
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
                throw new DatabaseException(1057, "Error while deleting SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }
        }

        public bool IsMailExist(string email)
        {
            bool IsExist = false;
            SQLiteCommand cmd = null;

            try
            {
                cmd = base.CreateCommand(QueryHelper.IsEmailExist());

                base.AddInParameter(cmd, "@Email", DbType.String, email);

                using (SQLiteDataReader rdr = base.ExecuteReader(cmd))
                {
                    if (rdr.HasRows)
                        IsExist = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1056, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }

            return IsExist;
        }


        public bool IsSMTPConfigurationBeingUsed(long id)
        {
            SQLiteCommand cmd = null;
            bool IsUsed = false;

            try
            {
                cmd = base.CreateCommand(QueryHelper.IsEmailUsed());

                base.AddInParameter(cmd, "@id", DbType.Int64, id);

                // Runs the reader directly on the command instead of through the base
                // ExecuteReader helper that the other methods use.
                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // The loop reads every row, but the result after one row is the same as
                        // after many.
                        IsUsed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1056, "Error while loading SMTP Configuration from database.");
            }
            finally
            {
                base.DropCommand(cmd);
            }
            return IsUsed;
        }
    }
}
