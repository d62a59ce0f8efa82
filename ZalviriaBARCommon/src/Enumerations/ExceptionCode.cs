namespace Zalviria.BAR.Common.Enumerations
{
    /// <summary>
    /// Error codes of the BAR data calls; the numbers are those of the service's DAL codes
    /// (DAL_SEL_COMPANY_EXCEPTION_CODE, DAL_INS_QUEUEDETAIL_EXCEPTION_CODE).
    /// </summary>
    public enum ExceptionCode
    {
        DataLoadFailure = 1250,
        QueueDetailAdditionFailed = 1453
    }
}
