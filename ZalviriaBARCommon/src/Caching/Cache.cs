namespace Zalviria.BAR.Common.Caching
{
    /// <summary>
    /// Process-wide cache of the shared BAR settings, read by the common entities and helpers.
    /// </summary>
    public class Cache : CacheCommon
    {
        private static Cache instance = null;

        private Cache() : base("Zalviria.BAR.Common")
        {
        }

        public static Cache Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Cache();
                }
                return instance;
            }
        }
    }
}
