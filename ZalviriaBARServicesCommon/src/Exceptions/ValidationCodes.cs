using System;

namespace Zalviria.BAR.Services.Common.Exceptions
{
    /// <summary>
    /// Holds validation messages. The first four are composite format strings with one {0}
    /// placeholder, so they must go through String.Format with one argument. A literal brace added
    /// to them would need doubling. The two cancellation messages have no placeholder.
    /// </summary>
    public class ValidationCodes
    {
        /// <summary>
        /// File Not Found Exception Message.
        /// </summary>
        public const string FILE_NOT_FOUND_VALIDATION_MSG = "File \"{0}\" not found.";
        /// <summary>
        /// Folder Not Found Exception Message.
        /// </summary>
        public const string FOLDER_NOT_FOUND_VALIDATION_MSG = "Folder \"{0}\" not found.";
        /// <summary>
        /// User Not Logged-In Exception Message.
        /// </summary>
        public const string USER_NOT_LOGGEDIN_VALIDATION_MSG = "User \"{0}\" not logged in. Make sure that the user exits on server machine.";
        /// <summary>
        /// Ftp Location Not Resolved Exception Message.
        /// </summary>
        public const string FTP_LOCATION_NOT_RESOLVED_VALIDATION_MSG = "The remote name could not be resolved: \"{0}\".";

        /// <summary>
        /// Backup Set Cancelled Exception Message.
        /// </summary>
        public const string BACKUP_SET_CANCELLED_VALIDATION_MSG = "BackupSet is cancelled by user.";
        /// <summary>
        /// Cancelled Exception Message.
        /// </summary>
        public const string CANCELLED_VALIDATION_MSG = "cancelled by user.";
    }
}
