namespace Zalviria.BAR.Console.Common.Exceptions
{
    /// <summary>
    /// Codes of the data-layer errors, the same numbers as the ExceptionCodes constants.
    /// </summary>
    public enum ExceptionMessageCode
    {
        /// <summary>
        /// The service could not be reached (SERVICE_CONNECTION_EXCEPTION_CODE).
        /// </summary>
        PendingError = ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE,
        ErrorSMTPeConfigurationFieldsListing = ExceptionCodes.DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE,
        ErrorSMTPConfigurationSave = ExceptionCodes.DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE,
        ErrorSMTPConfigurationListing = ExceptionCodes.DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE,
        ErrorSMTPConfigurationDelete = ExceptionCodes.DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE,
        ErrorSendTestMail = ExceptionCodes.DAL_SEND_TEST_EMAIL_EXCEPTION_CODE,
        ErrorhistoryListing = ExceptionCodes.DAL_SEL_HISTORY_EXCEPTION_CODE,
        ErrorhistoryClear = ExceptionCodes.DAL_DELETE_HISTORY_EXCEPTION_CODE,
        ErrorQueueDetailListing = ExceptionCodes.DAL_SEL_QUEUEDETAIL_EXCEPTION_CODE,
        ErrorQueueDetailDelete = ExceptionCodes.DAL_DELETE_QUEUE_EXCEPTION_CODE
    }
}
