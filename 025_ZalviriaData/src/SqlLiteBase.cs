using System;
using System.Data;
using System.Data.SQLite;

namespace Zalviria.Data.SqlLite
{
    /// <summary>
    /// Base of the SQLite data-access classes (System.Data.SQLite).
    /// </summary>
    public abstract class SqlLiteBase : DatabaseBase<SQLiteConnection, SQLiteCommand, SQLiteDataReader, SQLiteTransaction>
    {
        protected SqlLiteBase()
        {
        }

        protected override SQLiteConnection CreateConnection(string connectionString)
        {
            return new SQLiteConnection(connectionString);
        }

        /// <summary>
        /// Adding a name the command already holds sets that parameter again, so one command can be
        /// run once per row.
        /// </summary>
        protected void AddInParameter(SQLiteCommand command, string name, DbType dbType, object value)
        {
            SQLiteParameter parameter = command.Parameters.Contains(name) ? command.Parameters[name] : command.Parameters.Add(name, dbType);
            parameter.DbType = dbType;
            parameter.Value = value ?? DBNull.Value;
        }
    }
}
