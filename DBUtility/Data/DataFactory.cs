/*
 * Gives callers an ICommonAccess for a provider and connection string; SQLite is the only provider
 * handled. SQLiteAccess opens its SqliteConnection on first use and reuses it, so every command
 * built from CommandString runs on that one connection and joins any transaction BeginTrans
 * started. Close disposes an open transaction and closes the connection, and a later command opens
 * a fresh one. CommitTrans and RollbackTrans need a prior BeginTrans.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace DBUtility.Data
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataProvider
    {
        SQLite
    }

    /// <summary>
    /// 数据访问对象：一个对象一个连接，第一次使用时打开，Close()时关闭
    /// </summary>
    public interface ICommonAccess
    {
        string CommandString { get; set; }
        DataTable GetDataTable();
        int RunSql();
        object GetScalar();
        void Close();
        void BeginTrans();
        void CommitTrans();
        void RollbackTrans();
    }

    public class DataFactory
    {
        public static ICommonAccess GetInstance(DataProvider provider, string connectionString)
        {
            switch (provider)
            {
                case DataProvider.SQLite:
                    return new SQLiteAccess(connectionString);
                default:
                    // Reached only by a value cast to DataProvider that is not a named member,
                    // since SQLite is the enum's only member.
                    throw new NotSupportedException(provider.ToString());
            }
        }
    }

    public class SQLiteAccess : ICommonAccess
    {
        private readonly string _connectionString;
        private SqliteConnection _connection;
        private SqliteTransaction _transaction;

        public SQLiteAccess(string connectionString)
        {
            // 调用方用反斜杠拼接Windows路径，打开文件前换成本平台的分隔符
            _connectionString = connectionString.Replace('\\', Path.DirectorySeparatorChar);
        }

        public string CommandString { get; set; }

        private SqliteConnection Connection
        {
            get
            {
                // The connection string is used only here, once per connection; after Close sets
                // _connection to null, the next access opens a new connection.
                if (_connection == null)
                {
                    _connection = new SqliteConnection(_connectionString);
                    _connection.Open();
                }
                return _connection;
            }
        }

        private SqliteCommand CreateCommand()
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = CommandString;
            // Null outside a transaction, so the command runs on its own; after BeginTrans each
            // command is enlisted in the open transaction.
            command.Transaction = _transaction;
            return command;
        }

        public DataTable GetDataTable()
        {
            using (SqliteCommand command = CreateCommand())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                DataTable table = new DataTable();
                // A query matching no rows gives an empty table, not null.
                adapter.Fill(table);
                return table;
            }
        }

        public int RunSql()
        {
            using (SqliteCommand command = CreateCommand())
            {
                return command.ExecuteNonQuery();
            }
        }

        public object GetScalar()
        {
            using (SqliteCommand command = CreateCommand())
            {
                return command.ExecuteScalar();
            }
        }

        public void BeginTrans()
        {
            _transaction = Connection.BeginTransaction();
        }

        public void CommitTrans()
        {
            // Throws NullReferenceException when no BeginTrans came first; clearing the field lets
            // later commands run outside any transaction.
            _transaction.Commit();
            _transaction = null;
        }

        public void RollbackTrans()
        {
            _transaction.Rollback();
            _transaction = null;
        }

        public void Close()
        {
            // Disposing before the connection closes discards a transaction that was neither
            // committed nor rolled back.
            if (_transaction != null)
            {
                _transaction.Dispose();
                _transaction = null;
            }
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
        }
    }
}
