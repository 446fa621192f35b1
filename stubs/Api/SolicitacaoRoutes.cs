namespace Api
{
    public static class SolicitacaoRoutes
    {
        public static void Map(RouteGroupBuilder api)
        {
        }
    }
}
