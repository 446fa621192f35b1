/*
 * Registers this class with the Xamarin.Forms dependency service and lazily opens a SQLite
 * connection to App.db3 in the configured directory, creating the Solicitacao table on first use.
 */
[assembly: Xamarin.Forms.Dependency(typeof(dalveTro.Repositories.LocalDatabase.LocalDatabaseRepository))]

namespace dalveTro.Repositories.LocalDatabase
{
    using System.IO;
    using Contracts.Repository.Offline.Config;
    using Contracts.Repository.Offline.LocalDatabase;
    using Domain.Entities;
    using SQLite.Net;
    using SQLite.Net.Async;
    using Xamarin.Forms;

    /// <summary>
    /// LocalDatabaseRepository.
    /// </summary>
    public class LocalDatabaseRepository : ILocalDatabaseRepository
    {
        #region Fields
        private SQLiteAsyncConnection _connection;
        #endregion

        #region Properties
        /// <summary>
        /// Connection.
        /// </summary>
        public SQLiteAsyncConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    var config = DependencyService.Get<IRepositoryConfig>();
                    // The false argument is passed as storeDateTimeAsTicks.
                    var connectionString = new SQLiteConnectionString(Path.Combine(config.Diretorio, "App.db3"), false);
                    var cwLock = new SQLiteConnectionWithLock(config.Plataforma, connectionString);

                    // Every async call gets the same locked connection from this factory.
                    _connection = new SQLiteAsyncConnection(() => cwLock);
                    // Runs only after the field is set: CreateTables reads Connection, and with
                    // the field still null the getter would call itself again.
                    CreateTables();
                }

                return _connection;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// CreateTables.
        /// </summary>
        public void CreateTables()
        {
            Connection.CreateTableAsync<Solicitacao>().Wait();
        }
        #endregion
    }
}
