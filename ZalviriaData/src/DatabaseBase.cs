/*
 * Keeps two pieces of state: the list of connections it has opened and not yet closed, and the
 * transaction from the latest BeginTransaction. CreateCommand(string) checks that transaction to
 * decide between opening a fresh connection and joining it. IsOpen treats a transaction as live
 * while its Connection property is non-null. Values read through GetValue and ExecuteScalar pass
 * through ConvertValue, so a caller names the type it wants and receives that type whatever the
 * provider returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Zalviria.Data
{
    /// <summary>
    /// ADO.NET plumbing shared by SqlLiteBase, AccessBase and SqlServerBase. Each command gets its own
    /// connection, opened from the ConnectionString of that moment, so a query may run while the reader
    /// of another is open; while a transaction of this instance is open, commands use its connection.
    /// DropCommand(command, true) and EndTransaction(transaction, commit, true) close that connection;
    /// Dispose closes every connection still open.
    /// </summary>
    public abstract class DatabaseBase<TConnection, TCommand, TDataReader, TTransaction> : IDisposable
        where TConnection : DbConnection
        where TCommand : DbCommand
        where TDataReader : DbDataReader
        where TTransaction : DbTransaction
    {
        /// <summary>
        /// A connection is added when OpenConnection creates it, and is removed and disposed by one
        /// of the CloseConnection methods.
        /// </summary>
        private readonly List<DbConnection> connections = new List<DbConnection>();
        /// <summary>
        /// A second BeginTransaction overwrites this without ending the first transaction, whose
        /// connection stays in the list until Dispose.
        /// </summary>
        private TTransaction transaction;

        #region Constructor and Destructor

        protected DatabaseBase()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // Subclasses that override Dispose(bool) without calling it still get the connections closed.
            CloseConnection();
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseConnection();
            }
        }

        #endregion

        #region Properties

        protected string ConnectionString { get; set; }

        #endregion

        #region Protected Methods

        protected abstract TConnection CreateConnection(string connectionString);

        protected TCommand CreateCommand(string commandText)
        {
            // While the current transaction is live, the command runs on its connection and within
            // it rather than on a connection of its own.
            if (IsOpen(this.transaction))
                return CreateCommand(commandText, this.transaction);

            // Outside a transaction each command opens a new connection. It stays in the list
            // until the command is dropped with closeConnection true, or until Dispose.
            TCommand command = (TCommand)OpenConnection().CreateCommand();
            command.CommandText = commandText;
            return command;
        }

        protected TCommand CreateCommand(string commandText, TTransaction transaction)
        {
            // No connection is opened here: the command uses the transaction's connection, which
            // must still be set.
            TCommand command = (TCommand)transaction.Connection.CreateCommand();
            command.CommandText = commandText;
            command.Transaction = transaction;
            return command;
        }

        protected T GetValue<T>(IDataRecord reader, string column)
        {
            return ConvertValue<T>(reader[column]);
        }

        protected TDataReader ExecuteReader(TCommand command)
        {
            return (TDataReader)command.ExecuteReader();
        }

        protected int ExecuteQuery(TCommand command)
        {
            return command.ExecuteNonQuery();
        }

        protected T ExecuteScalar<T>(TCommand command)
        {
            return ConvertValue<T>(command.ExecuteScalar());
        }

        protected void DropCommand(TCommand command)
        {
            DropCommand(command, false);
        }

        protected void DropCommand(TCommand command, bool closeConnection)
        {
            if (command == null)
                return;

            // Read before the command is disposed, so the connection can still be closed
            // afterwards.
            DbConnection connection = command.Connection;
            command.Dispose();

            // The current transaction's connection is kept even when closing is asked for, so
            // dropping a command inside a transaction does not end the transaction. Any other
            // connection is removed from the list and disposed.
            if (closeConnection && connection != null && !(IsOpen(this.transaction) && ReferenceEquals(connection, this.transaction.Connection)))
                CloseConnection(connection);
        }

        protected TTransaction BeginTransaction()
        {
            this.transaction = (TTransaction)OpenConnection().BeginTransaction();
            return this.transaction;
        }

        protected void EndTransaction(TTransaction transaction, bool commit)
        {
            EndTransaction(transaction, commit, false);
        }

        /// <summary>
        /// Commits or rolls back the transaction; one that is already finished is only disposed.
        /// </summary>
        protected void EndTransaction(TTransaction transaction, bool commit, bool closeConnection)
        {
            // Captured before Commit or Rollback, since IsOpen treats a finished transaction as
            // one whose Connection is null.
            DbConnection connection = transaction == null ? null : transaction.Connection;
            try
            {
                if (IsOpen(transaction))
                {
                    if (commit)
                        transaction.Commit();
                    else
                        transaction.Rollback();
                }
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }

                // Clears the current transaction only when it is the one being ended; ending any
                // other transaction leaves it current.
                if (ReferenceEquals(transaction, this.transaction))
                {
                    this.transaction = null;
                }

                if (closeConnection && connection != null)
                {
                    CloseConnection(connection);
                }
            }
        }

        #endregion

        #region Private Methods

        private TConnection OpenConnection()
        {
            // ConnectionString is read at each call, so changing it affects later commands while
            // connections already open stay on the old one.
            TConnection connection = CreateConnection(this.ConnectionString);
            connection.Open();
            this.connections.Add(connection);
            return connection;
        }

        private void CloseConnection(DbConnection connection)
        {
            this.connections.Remove(connection);
            connection.Dispose();
        }

        private void CloseConnection()
        {
            foreach (DbConnection connection in this.connections)
            {
                connection.Dispose();
            }

            this.connections.Clear();
            // The transaction is forgotten as well, because its connection has just been disposed.
            this.transaction = null;
        }

        private static bool IsOpen(TTransaction transaction)
        {
            return transaction != null && transaction.Connection != null;
        }

        /// <summary>
        /// DBNull and null give default(T), so a nullable T reads NULL as null. Enums are read from
        /// their number or name; other types through Convert.ChangeType.
        /// </summary>
        private static T ConvertValue<T>(object value)
        {
            if (value == null || value is DBNull)
                return default(T);

            // An exact type match skips conversion; for example, a long column read as long is
            // returned unchanged.
            if (value is T)
                return (T)value;

            // For int? the conversion target is int, so a stored decimal 5 comes back as (int?)5.
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            if (type.IsEnum)
            {
                string name = value as string;
                // For an enum type, a string is parsed by member name ignoring case, and a number
                // such as a byte 2 becomes the member whose value is 2.
                return (T)(name != null ? Enum.Parse(type, name, true) : Enum.ToObject(type, value));
            }

            // Invariant culture keeps conversions independent of the service's locale; for
            // example, "1.5" becomes 1.5 as a double on every machine.
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
