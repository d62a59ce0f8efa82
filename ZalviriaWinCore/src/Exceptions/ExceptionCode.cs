namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Codes of the console's service-call failures (the same numbers as the console's ExceptionCodes constants).
    /// </summary>
    public enum ExceptionCode
    {
        ServiceNotRunning = 105,
        GeneralSaveFailure = 1000,
        DatabaseUpdateFailure = 1002,
        DatabaseListFailure = 1003,
        DatabaseFetchFailure = 1004,
        DatabaseDeleteFailure = 1005,
        DataLoadFailure = 1350,
        DataSaveFailure = 1351
    }
}
