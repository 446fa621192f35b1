namespace dalveTro.Domain.Helpers
{
    /// <summary>
    /// NullHelper.
    /// </summary>
    public sealed class NullHelper
    {
        public static NullHelper Instance { get; } = new NullHelper();

        /// <summary>
        /// True when obj is there (not null).
        /// </summary>
        public bool Verify(object obj)
        {
            return obj != null;
        }
    }
}
