using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Zalviria.Data
{
    /// <summary>
    /// ADO.NET plumbing shared by SqlLiteBase, AccessBase and SqlServerBase. Each instance keeps one
    /// connection, opened on demand from ConnectionString and reopened when ConnectionString has
    /// changed (except while a transaction is open). It is closed by DropCommand(command, true),
    /// EndTransaction(transaction, commit, true) or Dispose.
    /// </summary>
    public abstract class DatabaseBase<TConnection, TCommand, TDataReader, TTransaction> : IDisposable
        where TConnection : DbConnection
        where TCommand : DbCommand
        where TDataReader : DbDataReader
        where TTransaction : DbTransaction
    {
        private TConnection connection;
        private string connectionStringInUse;
        private TTransaction transaction;

        #region Constructor and Destructor

        protected DatabaseBase()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // Subclasses that override Dispose(bool) without calling it still get the connection closed.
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
            TCommand command = (TCommand)GetConnection().CreateCommand();
            command.CommandText = commandText;

            if (IsOpen(this.transaction))
            {
                command.Transaction = this.transaction;
            }

            return command;
        }

        protected TCommand CreateCommand(string commandText, TTransaction transaction)
        {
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
            if (command != null)
            {
                command.Dispose();
            }

            if (closeConnection)
            {
                CloseConnection();
            }
        }

        protected TTransaction BeginTransaction()
        {
            this.transaction = (TTransaction)GetConnection().BeginTransaction();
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

                if (ReferenceEquals(transaction, this.transaction))
                {
                    this.transaction = null;
                }

                if (closeConnection)
                {
                    CloseConnection();
                }
            }
        }

        #endregion

        #region Private Methods

        private TConnection GetConnection()
        {
            if (this.connection != null && !IsOpen(this.transaction) && this.connectionStringInUse != this.ConnectionString)
            {
                CloseConnection();
            }

            if (this.connection == null)
            {
                this.connection = CreateConnection(this.ConnectionString);
                this.connectionStringInUse = this.ConnectionString;
            }

            if (this.connection.State != ConnectionState.Open)
            {
                this.connection.Open();
            }

            return this.connection;
        }

        private void CloseConnection()
        {
            if (this.connection != null)
            {
                this.connection.Dispose();
                this.connection = null;
                this.connectionStringInUse = null;
            }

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

            if (value is T)
                return (T)value;

            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            if (type.IsEnum)
            {
                string name = value as string;
                return (T)(name != null ? Enum.Parse(type, name, true) : Enum.ToObject(type, value));
            }

            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
