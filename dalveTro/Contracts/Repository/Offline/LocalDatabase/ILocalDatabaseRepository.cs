namespace dalveTro.Contracts.Repository.Offline.LocalDatabase
{
    using SQLite.Net.Async;

    /// <summary>
    /// ILocalDatabaseRepository.
    /// </summary>
    public interface ILocalDatabaseRepository
    {
        /// <summary>
        /// Connection.
        /// </summary>
        SQLiteAsyncConnection Connection { get; }

        /// <summary>
        /// CreateTables.
        /// </summary>
        void CreateTables();
    }
}
