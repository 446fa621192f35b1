namespace Api
{
    public static class HubEndpoint
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
