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

        /// <summary>
        /// In write-ahead-log mode. Each command has a connection of its own, so a query run while
        /// the reader of another is open (a history row's files) needs a second read lock; in the
        /// rollback-journal mode a writer committing between the two blocks it, and both wait out
        /// the busy timeout and fail with "database is locked".
        /// </summary>
        protected override SQLiteConnection CreateConnection(string connectionString)
        {
            return new SQLiteConnection(new SQLiteConnectionStringBuilder(connectionString) { JournalMode = SQLiteJournalModeEnum.Wal }.ConnectionString);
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
