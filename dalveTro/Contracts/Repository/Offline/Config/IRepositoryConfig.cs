namespace dalveTro.Contracts.Repository.Offline.Config
{
    using SQLite.Net.Interop;

    /// <summary>
    /// IRepositoryConfig.
    /// </summary>
    public interface IRepositoryConfig
    {
        /// <summary>
        /// Plataforma.
        /// </summary>
        ISQLitePlatform Plataforma { get; }

        /// <summary>
        /// Diretorio.
        /// </summary>
        string Diretorio { get; }

    }
}
