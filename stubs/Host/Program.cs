namespace Host
{
    /// <summary>
    /// The program's start; the platform itself is Platform (Init, then Load the app).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
