using System;
using System.Data.OleDb;

namespace Zalviria.Data.Access
{
    /// <summary>
    /// Base of the MS Access data-access classes (OLE DB). OLE DB binds parameters by position, so
    /// every AddInParameter call adds one, in the order of the placeholders in the query.
    /// </summary>
    public abstract class AccessBase : DatabaseBase<OleDbConnection, OleDbCommand, OleDbDataReader, OleDbTransaction>
    {
        protected AccessBase()
        {
        }

        protected override OleDbConnection CreateConnection(string connectionString)
        {
            return new OleDbConnection(connectionString);
        }

        protected void AddInParameter(OleDbCommand command, string name, OleDbType dbType, object value)
        {
            command.Parameters.Add(name, dbType).Value = value ?? DBNull.Value;
        }

        protected void AddInParameter(OleDbCommand command, string name, OleDbType dbType, int size, object value)
        {
            command.Parameters.Add(name, dbType, size).Value = value ?? DBNull.Value;
        }
    }
}
