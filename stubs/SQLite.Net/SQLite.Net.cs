// Stand-in for SQLite.Net-PCL, which NuGet does not serve: only the members the offline store
// calls, handing the work on to sqlite-net-pcl (namespace SQLite). Entities take sqlite-net-pcl's
// own attributes (SQLite.PrimaryKey, SQLite.Table, ...).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite.Net.Interop;

namespace SQLite.Net.Interop
{
    /// <summary>The native SQLite of one platform, handed in by the host.</summary>
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Platform
{
    /// <summary>This machine's platform: the native SQLite that sqlite-net-pcl's bundle loads.</summary>
    public class SQLitePlatformGeneric : ISQLitePlatform
    {
    }
}

namespace SQLite.Net
{
    public class SQLiteConnectionString
    {
        public SQLiteConnectionString(string databasePath, bool storeDateTimeAsTicks)
        {
            DatabasePath = databasePath;
            StoreDateTimeAsTicks = storeDateTimeAsTicks;
        }

        public string DatabasePath { get; }

        public bool StoreDateTimeAsTicks { get; }
    }

    /// <summary>One connection whose calls run one at a time under its lock.</summary>
    public class SQLiteConnectionWithLock : global::SQLite.SQLiteConnection
    {
        public SQLiteConnectionWithLock(ISQLitePlatform sqlitePlatform, SQLiteConnectionString connectionString)
            : base(connectionString.DatabasePath, connectionString.StoreDateTimeAsTicks)
        {
        }

        internal T Run<T>(Func<global::SQLite.SQLiteConnection, T> action)
        {
            lock (this)
                return action(this);
        }
    }
}

namespace SQLite.Net.Async
{
    public class SQLiteAsyncConnection
    {
        private readonly Func<SQLiteConnectionWithLock> _connectionFactory;

        public SQLiteAsyncConnection(Func<SQLiteConnectionWithLock> connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        private Task<T> Run<T>(Func<global::SQLite.SQLiteConnection, T> action)
        {
            return Task.Run(() => _connectionFactory().Run(action));
        }

        public Task<global::SQLite.CreateTableResult> CreateTableAsync<T>() where T : class, new()
        {
            return Run(c => c.CreateTable<T>());
        }

        public AsyncTableQuery<T> Table<T>() where T : class, new()
        {
            return new AsyncTableQuery<T>(this);
        }

        internal Task<List<T>> ToListAsync<T>() where T : class, new()
        {
            return Run(c => c.Table<T>().ToList());
        }

        public Task<T> FindAsync<T>(object pk) where T : class, new()
        {
            return Run(c => c.Find<T>(pk));
        }

        public Task<int> InsertAsync(object item)
        {
            return Run(c => c.Insert(item));
        }

        public Task<int> UpdateAsync(object item)
        {
            return Run(c => c.Update(item));
        }

        public Task<int> DeleteAsync(object item)
        {
            return Run(c => c.Delete(item));
        }
    }

    public class AsyncTableQuery<T> where T : class, new()
    {
        private readonly SQLiteAsyncConnection _connection;

        internal AsyncTableQuery(SQLiteAsyncConnection connection)
        {
            _connection = connection;
        }

        public Task<List<T>> ToListAsync()
        {
            return _connection.ToListAsync<T>();
        }
    }
}
