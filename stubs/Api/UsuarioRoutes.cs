namespace Api
{
    public static class UsuarioRoutes
    {
        public static void Map(WebApplication app, RouteGroupBuilder api)
        {
        }
    }
}
