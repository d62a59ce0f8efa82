using Zalviria.Alert.Services.Common.Exceptions;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Codes of the DatabaseExceptions the alert data layer raises (the DAL_*_ALERT codes of
    /// ExceptionCodes).
    /// </summary>
    public enum DataExceptionCode
    {
        SaveAlert = ExceptionCodes.DAL_SAVE_ALERT_EXCEPTION_CODE,
        GetEmailAlert = ExceptionCodes.DAL_LOAD_ALERT_EXCEPTION_CODE,
        DeleteAlert = ExceptionCodes.DAL_DELETE_ALERT_EXCEPTION_CODE,
        EditAlert = ExceptionCodes.DAL_UPDATE_ALERT_EXCEPTION_CODE,
        GetDescription = ExceptionCodes.DAL_GENERATE_DESC_EXCEPTION_CODE,
        UpdateStatus = ExceptionCodes.DAL_UPDATE_STATUS_EXCEPTION_CODE,
        DescriptionExist = ExceptionCodes.DAL_LOAD_ALERT_DESC_EXCEPTION_CODE,
        UpdateDocFile = ExceptionCodes.DAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE
    }
}
