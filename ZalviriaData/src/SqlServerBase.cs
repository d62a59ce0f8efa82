using System;
using System.Data;
using System.Data.SqlClient;

namespace Zalviria.Data.SqlServer
{
    /// <summary>
    /// Base of the SQL Server data-access classes (SqlClient).
    /// </summary>
    public abstract class SqlServerBase : DatabaseBase<SqlConnection, SqlCommand, SqlDataReader, SqlTransaction>
    {
        protected SqlServerBase()
        {
        }

        protected override SqlConnection CreateConnection(string connectionString)
        {
            return new SqlConnection(connectionString);
        }

        /// <summary>
        /// Adding a name the command already holds sets that parameter again, so one command can be
        /// run once per row.
        /// </summary>
        protected void AddInParameter(SqlCommand command, string name, SqlDbType dbType, object value)
        {
            SqlParameter parameter = command.Parameters.Contains(name) ? command.Parameters[name] : command.Parameters.Add(name, dbType);
            parameter.SqlDbType = dbType;
            parameter.Value = value ?? DBNull.Value;
        }
    }
}
