namespace Zalviria.Alert.Console.Common.Entities
{
    /// <summary>
    /// Page the console opens on; stored as a byte in Cache.StartupPage and EOptions.StartupPage.
    /// </summary>
    public enum StartupPage : byte
    {
        ProductInsight,
        ConfigurationGuide,
        Gateway
    }
}
