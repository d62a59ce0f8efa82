namespace Zalviria.BAR.License.Enumerations
{
    /// <summary>
    /// The edition this machine runs under. Community is the unlicensed edition: it is what a
    /// machine without a valid licence file gets.
    /// </summary>
    public enum Edition : byte
    {
        Community = 0,
        SyncTrial,
        SyncLicense
    }
}
