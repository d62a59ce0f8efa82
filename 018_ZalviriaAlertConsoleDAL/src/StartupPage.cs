namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Page the console opens with; the byte value is what Cache.StartupPage stores (default 2).
    /// </summary>
    public enum StartupPage : byte
    {
        ProductInsight,
        ConfigurationGuide,
        Gateway
    }
}
