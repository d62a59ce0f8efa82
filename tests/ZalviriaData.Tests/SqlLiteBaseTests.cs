using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Xunit;
using Zalviria.Data.SqlLite;

namespace Zalviria.Data.Tests
{
    public class SqlLiteBaseTests : IDisposable
    {
        private enum Kind : byte { None, Daily, Weekly }

        /// <summary>A data-access class as 006/021 write them.</summary>
        private class Store : SqlLiteBase
        {
            public Store(string file)
            {
                ConnectionString = "Data Source=" + file;
            }

            public void Run(string sql)
            {
                SQLiteCommand cmd = null;
                try
                {
                    cmd = CreateCommand(sql);
                    ExecuteQuery(cmd);
                }
                finally
                {
                    DropCommand(cmd, true);
                }
            }

            public void SaveRows(long firstId, Kind kind, double? limit, int count)
            {
                SQLiteCommand cmd = CreateCommand("INSERT INTO [Alert] ([ID], [Kind], [Limit], [When], [Enable]) VALUES (@ID, @Kind, @Limit, @When, @Enable)");
                for (int i = 0; i < count; i++)
                {
                    AddInParameter(cmd, "@ID", DbType.Int64, firstId + i);
                    AddInParameter(cmd, "@Kind", DbType.Byte, (byte)kind);
                    AddInParameter(cmd, "@Limit", DbType.Double, limit);
                    AddInParameter(cmd, "@When", DbType.DateTime, new DateTime(2024, 3, 15, 10, 30, 0));
                    AddInParameter(cmd, "@Enable", DbType.Boolean, 1);
                    ExecuteQuery(cmd);
                }
                DropCommand(cmd);
            }

            public Tuple<Kind, double?, DateTime, bool, string> Read(long id)
            {
                SQLiteCommand cmd = null;
                try
                {
                    cmd = CreateCommand("SELECT * FROM [Alert] WHERE [ID] = @ID");
                    AddInParameter(cmd, "@ID", DbType.Int64, id);
                    using (SQLiteDataReader reader = ExecuteReader(cmd))
                    {
                        reader.Read();
                        return Tuple.Create(GetValue<Kind>(reader, "Kind"), GetValue<double?>(reader, "Limit"),
                            GetValue<DateTime>(reader, "When"), GetValue<bool>(reader, "Enable"), GetValue<string>(reader, "Note"));
                    }
                }
                finally
                {
                    DropCommand(cmd, true);
                }
            }

            public long Count()
            {
                SQLiteCommand cmd = null;
                try
                {
                    cmd = CreateCommand("SELECT COUNT(*) FROM [Alert]");
                    return ExecuteScalar<long>(cmd);
                }
                finally
                {
                    DropCommand(cmd, true);
                }
            }

            /// <summary>Writes through the transaction and through a plain command, as 021's Contact import does.</summary>
            public void SaveInTransaction(bool commit)
            {
                SQLiteTransaction trans = null;
                try
                {
                    trans = BeginTransaction();
                    SQLiteCommand cmd = CreateCommand("INSERT INTO [Alert] ([ID]) VALUES (100)", trans);
                    ExecuteQuery(cmd);
                    cmd = CreateCommand("INSERT INTO [Alert] ([ID]) VALUES (101)");
                    ExecuteQuery(cmd);
                }
                finally
                {
                    EndTransaction(trans, commit, true);
                }
            }

            /// <summary>A query per row while the reader is open, each closing its own connection, as 021's List methods do.</summary>
            public long SumOfCountsWhileReading()
            {
                SQLiteCommand cmd = null;
                long sum = 0;
                try
                {
                    cmd = CreateCommand("SELECT [ID] FROM [Alert]");
                    using (SQLiteDataReader reader = ExecuteReader(cmd))
                    {
                        while (reader.Read())
                        {
                            GetValue<long>(reader, "ID");
                            sum += Count();
                        }
                    }
                }
                finally
                {
                    DropCommand(cmd, true);
                }
                return sum;
            }

            public void UseFile(string file)
            {
                ConnectionString = "Data Source=" + file;
            }
        }

        private readonly string folder = Path.Combine(Path.GetTempPath(), "sqllitebase-" + Guid.NewGuid().ToString("N"));
        private readonly string file;

        public SqlLiteBaseTests()
        {
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "alert.db");
            using (Store store = new Store(file))
                store.Run("CREATE TABLE [Alert] ([ID] INTEGER, [Kind] INTEGER, [Limit] REAL, [When] DATETIME, [Enable] BOOLEAN, [Note] TEXT)");
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RowsWrittenWithOneReusedCommandReadBackTyped()
        {
            using (Store store = new Store(file))
            {
                store.SaveRows(1, Kind.Weekly, null, 3);
                store.SaveRows(10, Kind.Daily, 2.5, 1);

                Assert.Equal(4, store.Count());
                Tuple<Kind, double?, DateTime, bool, string> row = store.Read(3);
                Assert.Equal(Kind.Weekly, row.Item1);
                Assert.Null(row.Item2);
                Assert.Equal(new DateTime(2024, 3, 15, 10, 30, 0), row.Item3);
                Assert.True(row.Item4);
                Assert.Null(row.Item5);
                Assert.Equal(2.5, store.Read(10).Item2);
                Assert.Equal(16, store.SumOfCountsWhileReading());
            }
        }

        [Fact]
        public void TransactionCommitsOrRollsBackEveryCommandOfTheConnection()
        {
            using (Store store = new Store(file))
            {
                store.SaveInTransaction(false);
                Assert.Equal(0, store.Count());

                store.SaveInTransaction(true);
                Assert.Equal(2, store.Count());
            }
        }

        [Fact]
        public void ChangedConnectionStringOpensTheOtherDatabase()
        {
            string other = Path.Combine(folder, "other.db");
            using (Store store = new Store(file))
            {
                store.SaveRows(1, Kind.Daily, null, 2);
                store.UseFile(other);
                store.Run("CREATE TABLE [Alert] ([ID] INTEGER, [Kind] INTEGER, [Limit] REAL, [When] DATETIME, [Enable] BOOLEAN, [Note] TEXT)");
                Assert.Equal(0, store.Count());
                store.UseFile(file);
                Assert.Equal(2, store.Count());
            }
        }
    }
}
