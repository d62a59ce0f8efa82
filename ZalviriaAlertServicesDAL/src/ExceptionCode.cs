using Zalviria.Alert.Services.Common.Exceptions;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Codes of the DatabaseExceptions the contact data layer raises (the DAL_*_CONTACT codes of
    /// ExceptionCodes).
    /// </summary>
    public enum ExceptionCode
    {
        ContactFieldListingFailed = ExceptionCodes.DAL_LOAD_CONTACT_FIELD_EXCEPTION_CODE,
        ContactAdditionFailed = ExceptionCodes.DAL_SAVE_CONTACT_EXCEPTION_CODE,
        ContactListingFailed = ExceptionCodes.DAL_LOAD_CONTACT_EXCEPTION_CODE,
        ContactDeletionFailed = ExceptionCodes.DAL_DELETE_CONTACT_EXCEPTION_CODE,
        ContactUpdationFailed = ExceptionCodes.DAL_UPDATE_CONTACT_EXCEPTION_CODE,
        ContactExportFailed = ExceptionCodes.DAL_IMPORT_CONTACT_EXCEPTION_CODE
    }
}
