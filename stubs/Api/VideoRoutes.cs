namespace Api
{
    public static class VideoRoutes
    {
        public static void Map(RouteGroupBuilder api)
        {
        }
    }
}
