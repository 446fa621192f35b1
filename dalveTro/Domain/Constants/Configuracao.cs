namespace dalveTro.Domain.Constants
{
    /// <summary>
    /// Addresses of the back end; a host may point them elsewhere before the first call.
    /// </summary>
    public static class Configuracao
    {
        public static string UrlApi = "https://videos-api.example/api/";

        public static string UrlHub = "https://videos-api.example/";
    }
}
