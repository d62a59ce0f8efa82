namespace Zalviria.BAR.Common.Enumerations
{
    /// <summary>
    /// To specify whether history should be refreshed
    /// </summary>
    public enum HistoryRefresh : byte
    {
        /// <summary>
        /// All refreshes both backup and restore history; the other values refresh a single kind.
        /// </summary>
        All = 0,
        BackupSet,
        RestoreSet
    }
}
