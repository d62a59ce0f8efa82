using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalviria.BAR.Services.Common.Exceptions
{
    /// <summary>
    /// Holds the numeric codes and user-facing messages for failures in the service. Each code is
    /// paired with a message whose name shares its stem, for example
    /// BAL_SAVE_OPTIONS_EXCEPTION_CODE with BAL_SAVE_OPTIONS_EXCEPTION_MSG. Keep each pair together
    /// when adding or renaming entries. The high-level region holds the unprefixed codes 100 to 109
    /// and every BAL_ code, all of which lie below 1000. Every DAL_ code is 1000 or above,
    /// whichever region it sits in. Within an area, codes count up from a round base, for example
    /// restore sets start at 400 and history at 500. All members are const, so the compiler copies
    /// their values into each assembly that reads them. Changing a number or a message therefore
    /// only takes effect in callers that are rebuilt against this file. Messages holding "\r\n\r\n"
    /// show as two paragraphs with a blank line between them.
    /// </summary>
    public class ExceptionCodes
    {
        #region High Level Exceptions
        /// <summary>
        /// Update Cache Error Exception Code.
        /// </summary>
        public const int UPDATE_CACHE_EXCEPTION_CODE = 100;
        /// <summary>
        /// Update Cache Error Exception Message.
        /// </summary>
        public const string UPDATE_CACHE_EXCEPTION_MSG = "Error updating application cache.";
        /// <summary>
        /// Load Configuration GUID Error Exception Code.
        /// </summary>
        public const int LOAD_CONFIGURATION_GUID_EXCEPTION_CODE = 101;
        /// <summary>
        /// Load Configuration GUID Error Exception Message.
        /// </summary>
        public const string LOAD_CONFIGURATION_GUID_EXCEPTION_MSG = "Error loading configuration guide.";
        /// <summary>
        /// Check Application License Error Exception Code.
        /// </summary>
        public const int CHECK_APPLICATION_LICENSE_EXCEPTION_CODE = 102;
        /// <summary>
        /// Check Application License Error Exception Message.
        /// </summary>
        public const string CHECK_APPLICATION_LICENSE_EXCEPTION_MSG = "Error validating application license.";
        /// <summary>
        /// Internet Connection Exception Code.
        /// </summary>
        public const int INTERNET_CONNECTION_EXCEPTION_CODE = 103;
        /// <summary>
        /// Internet Connection Exception Message.
        /// </summary>
        public const string INTERNET_CONNECTION_EXCEPTION_MSG = "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.";
        /// <summary>
        /// Service Connection Exception Code.
        /// </summary>
        public const int SERVICE_CONNECTION_EXCEPTION_CODE = 104;
        /// <summary>
        /// Service Connection Exception Message.
        /// </summary>
        public const string SERVICE_CONNECTION_EXCEPTION_MSG = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";
        /// <summary>
        /// Activate Trial Error Exception Code.
        /// </summary>
        public const int ACTIVATE_TRIAL_EXCEPTION_CODE = 105;
        /// <summary>
        /// Activate Trial Error Exception Message.
        /// </summary>
        public const string ACTIVATE_TRIAL_EXCEPTION_MSG = "Zalviria BAR trial could not be activated.";
        /// <summary>
        /// Activate License Error Exception Code.
        /// </summary>
        public const int ACTIVATE_LICENSE_EXCEPTION_CODE = 106;
        /// <summary>
        /// Activate License Error Exception Message.
        /// </summary>
        public const string ACTIVATE_LICENSE_EXCEPTION_MSG = "Zalviria BAR could not be activated.";
        /// <summary>
        /// Activate Product Exception Code.
        /// </summary>
        public const int ACTIVATE_PRODUCT_EXCEPTION_CODE = 107;
        /// <summary>
        /// Activate Product Exception Message.
        /// </summary>
        public const string ACTIVATE_PRODUCT_EXCEPTION_MSG = "Zalviria BAR is not licensed.\r\n\r\nPlease activate the product before you start using it.";
        /// <summary>
        /// Validate License Error Exception Code.
        /// </summary>
        public const int VALIDATE_LICENSE_EXCEPTION_CODE = 108;
        /// <summary>
        /// Validate License Error Exception Message.
        /// </summary>
        public const string VALIDATE_LICENSE_EXCEPTION_MSG = "You have consumed all your Zalviria BAR licenses.\r\n\r\nPlease purchase more licenses to allow more users to connect.";
        /// <summary>
        /// Repair Application Error Exception Code.
        /// </summary>
        public const int REPAIR_APPLICATION_EXCEPTION_CODE = 109;
        /// <summary>
        /// Repair Application Error Exception Message.
        /// </summary>
        public const string REPAIR_APPLICATION_EXCEPTION_MSG = "Could not repair the application.\r\n\r\nPlease uninstall and then install the application again.";


        #region Data Store
        /// <summary>
        /// Sel Company Error Exception Code.
        /// </summary>
        public const int BAL_SEL_COMPANY_EXCEPTION_CODE = 450;
        /// <summary>
        /// Sel Company Error Exception Message.
        /// </summary>
        public const string BAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing data store companies.";
        /// <summary>
        /// Sel Company Error Exception Code.
        /// </summary>
        public const int DAL_SEL_COMPANY_EXCEPTION_CODE = 1250;
        /// <summary>
        /// Sel Company Error Exception Message.
        /// </summary>
        public const string DAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing data store companies through service.";
        #endregion

        #region Options
        /// <summary>
        /// Load Options Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_OPTIONS_EXCEPTION_CODE = 250;
        /// <summary>
        /// Load Options Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_OPTIONS_EXCEPTION_MSG = "Error loading options.";
        /// <summary>
        /// Save Options Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_OPTIONS_EXCEPTION_CODE = 251;
        /// <summary>
        /// Save Options Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_OPTIONS_EXCEPTION_MSG = "Error saving options.";
        #endregion

        #region "DataConfiguration"
        /// <summary>
        /// Save DataConfiguration Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 300;
        /// <summary>
        /// Save DataConfiguration Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration.";
        /// <summary>
        /// Load DataConfiguration Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 301;
        /// <summary>
        /// Load DataConfiguration Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration.";
        /// <summary>
        /// Delete DataConfiguration Error Exception Code.
        /// </summary>
        public const int BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 302;
        /// <summary>
        /// Delete DataConfiguration Error Exception Message.
        /// </summary>
        public const string BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration.";
        /// <summary>
        /// Sending Schedule Data Error Exception Code.
        /// </summary>
        public const int BAL_SENDING_SCHEDULE_DATA_EXCEPTION_CODE = 303;
        /// <summary>
        /// Sending Schedule Data Error Exception Message.
        /// </summary>
        public const string BAL_SENDING_SCHEDULE_DATA_EXCEPTION_MSG = "Error while sending mail.";
        #endregion

        #region "SMTP Configuration"
        /// <summary>
        /// Load SMTP Configuration Field Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 200;
        /// <summary>
        /// Load SMTP Configuration Field Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMTP configuration fields from database.";
        /// <summary>
        /// Save SMTP Configuration Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 201;
        /// <summary>
        /// Save SMTP Configuration Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration.";
        /// <summary>
        /// Load SMTP Configuration Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 202;
        /// <summary>
        /// Load SMTP Configuration Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP Configuration.";
        /// <summary>
        /// Delete SMTP Configuration Error Exception Code.
        /// </summary>
        public const int BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 203;
        /// <summary>
        /// Delete SMTP Configuration Error Exception Message.
        /// </summary>
        public const string BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP Configuration.";
        /// <summary>
        /// Update Schedule Data Error Exception Code.
        /// </summary>
        public const int BAL_UPDATE_SCHEDULE_DATA_EXCEPTION_CODE = 204;
        /// <summary>
        /// Update Schedule Data Error Exception Message.
        /// </summary>
        public const string BAL_UPDATE_SCHEDULE_DATA_EXCEPTION_MSG = "Error while updating schedule status.";
        #endregion

        #region "Schedules"
        /// <summary>
        /// Save Schedule Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_SCHEDULE_DATA_EXCEPTION_CODE = 350;
        /// <summary>
        /// Save Schedule Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_SCHEDULE_DATA_EXCEPTION_MSG = "Error while saving scheduled data.";
        /// <summary>
        /// Load Schedule Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_SCHEDULE_DATA_EXCEPTION_CODE = 351;
        /// <summary>
        /// Load Schedule Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_SCHEDULE_DATA_EXCEPTION_MSG = "Error while loading scheduled data.";
        /// <summary>
        /// Delete Schedule Error Exception Code.
        /// </summary>
        public const int BAL_DELETE_SCHEDULE_DATA_EXCEPTION_CODE = 352;
        /// <summary>
        /// Delete Schedule Error Exception Message.
        /// </summary>
        public const string BAL_DELETE_SCHEDULE_DATA_EXCEPTION_MSG = "Error while deleting scheduled data.";
        #endregion

        #region Database
        /// <summary>
        /// Load Database Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_DATABASE_EXCEPTION_CODE = 300;
        /// <summary>
        /// Load Database Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_DATABASE_EXCEPTION_MSG = "Error loading database settings.";
        /// <summary>
        /// Save Database Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_DATABASE_EXCEPTION_CODE = 301;
        /// <summary>
        /// Save Database Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_DATABASE_EXCEPTION_MSG = "Error saving database settings.";
        #endregion

        #region "Backup Set"
        /// <summary>
        /// Save Backup Set Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_BACKUP_SET_EXCEPTION_CODE = 550;
        /// <summary>
        /// Save Backup Set Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_BACKUP_SET_EXCEPTION_MSG = "Error adding backup set.";
        /// <summary>
        /// Update Backup Set Status Exception Code.
        /// </summary>
        public const int BAL_UPDATE_STATUS_EXCEPTION_CODE = 551;
        /// <summary>
        /// Update Backup Set Status Exception Message.
        /// </summary>
        public const string BAL_UPDATE_STATUS_EXCEPTION_MSG = "Error  updating status.";
        /// <summary>
        /// Load Backup Set Error Exception Code.
        /// </summary>
        public const int BAL_GET_BACKUP_SET_EXCEPTION_CODE = 552;
        /// <summary>
        /// Load Backup Set Error Exception Message.
        /// </summary>
        public const string BAL_GET_BACKUP_SET_EXCEPTION_MSG = "Error fetching backup set.";
        /// <summary>
        /// List Backup Set Error Exception Code.
        /// </summary>
        public const int BAL_SEL_BACKUP_SET_EXCEPTION_CODE = 553;
        /// <summary>
        /// List Backup Set Error Exception Message.
        /// </summary>
        public const string BAL_SEL_BACKUP_SET_EXCEPTION_MSG = "Error listing backup set.";
        /// <summary>
        /// Delete Backup Set Error Exception Code.
        /// </summary>
        public const int BAL_DEL_BACKUP_SET_EXCEPTION_CODE = 554;
        /// <summary>
        /// Delete Backup Set Error Exception Message.
        /// </summary>
        public const string BAL_DEL_BACKUP_SET_EXCEPTION_MSG = "Error deleting backup set.";
        /// <summary>
        /// Update Backup Set Error Exception Code.
        /// </summary>
        public const int BAL_UPD_BACKUP_SET_EXCEPTION_CODE = 555;
        /// <summary>
        /// Update Backup Set Error Exception Message.
        /// </summary>
        public const string BAL_UPD_BACKUP_SET_EXCEPTION_MSG = "Error updating backup set.";
        /// <summary>
        /// Add Backup Set Already Exist Exception Code.
        /// </summary>
        public const int BAL_INS_BACKUP_SET_EXIST_EXCEPTION_CODE = 556;
        /// <summary>
        /// Add Backup Set Already Exist Exception Message.
        /// </summary>
        public const string BAL_INS_BACKUP_SET_EXIST_EXCEPTION_MSG = "Backup set already exist.";
        /// <summary>
        /// Generate Description Error Exception Code.
        /// </summary>
        public const int BAL_GERERATE_DESC_EXCEPTION_CODE = 557;
        /// <summary>
        /// Generate Description Error Exception Message.
        /// </summary>
        public const string BAL_GERERATE_DESC_EXCEPTION_MSG = "Error while generating description.";
        #endregion

        #region "Restore Set"
        /// <summary>
        /// Save Restore Set Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_RESTORE_SET_EXCEPTION_CODE = 400;
        /// <summary>
        /// Save Restore Set Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_RESTORE_SET_EXCEPTION_MSG = "Error adding restore set.";
        /// <summary>
        /// Load Restore Set Error Exception Code.
        /// </summary>
        public const int BAL_GET_RESTORE_SET_EXCEPTION_CODE = 401;
        /// <summary>
        /// Load Restore Set Error Exception Message.
        /// </summary>
        public const string BAL_GET_RESTORE_SET_EXCEPTION_MSG = "Error fetching restore set.";
        /// <summary>
        /// List Restore Set Error Exception Code.
        /// </summary>
        public const int BAL_SEL_RESTORE_SET_EXCEPTION_CODE = 402;
        /// <summary>
        /// List Restore Set Error Exception Message.
        /// </summary>
        public const string BAL_SEL_RESTORE_SET_EXCEPTION_MSG = "Error listing restore set.";
        /// <summary>
        /// Delete Restore Set Error Exception Code.
        /// </summary>
        public const int BAL_DEL_RESTORE_SET_EXCEPTION_CODE = 403;
        /// <summary>
        /// Delete Restore Set Error Exception Message.
        /// </summary>
        public const string BAL_DEL_RESTORE_SET_EXCEPTION_MSG = "Error deleting restore set.";
        /// <summary>
        /// Update Restore Set Error Exception Code.
        /// </summary>
        public const int BAL_UPD_RESTORE_SET_EXCEPTION_CODE = 404;
        /// <summary>
        /// Update Restore Set Error Exception Message.
        /// </summary>
        public const string BAL_UPD_RESTORE_SET_EXCEPTION_MSG = "Error updating restore set.";
        /// <summary>
        /// Add Restore Set Already Exist Exception Code.
        /// </summary>
        public const int BAL_INS_RESTORE_SET_EXIST_EXCEPTION_CODE = 405;
        /// <summary>
        /// Add Restore Set Already Exist Exception Message.
        /// </summary>
        public const string BAL_INS_RESTORE_SET_EXIST_EXCEPTION_MSG = "Restore set already exist.";
        #endregion

        #region "History"
        /// <summary>
        /// Load History Error Exception Code.
        /// </summary>
        public const int BAL_GET_HISTORY_EXCEPTION_CODE = 500;
        /// <summary>
        /// Load History Error Exception Message.
        /// </summary>
        public const string BAL_GET_HISTORY_EXCEPTION_MSG = "Error fetching history.";
        /// <summary>
        /// List History Error Exception Code.
        /// </summary>
        public const int BAL_SEL_HISTORY_EXCEPTION_CODE = 501;
        /// <summary>
        /// List History Error Exception Message.
        /// </summary>
        public const string BAL_SEL_HISTORY_EXCEPTION_MSG = "Error  listing history.";
        /// <summary>
        /// Delete History Error Exception Code.
        /// </summary>
        public const int BAL_DELETE_HISTORY_EXCEPTION_CODE = 502;
        /// <summary>
        /// Delete History Error Exception Message.
        /// </summary>
        public const string BAL_DELETE_HISTORY_EXCEPTION_MSG = "Error deleting history.";
        /// <summary>
        /// Save History Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_HISTORY_EXCEPTION_CODE = 502;
        /// <summary>
        /// Save History Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_HISTORY_EXCEPTION_MSG = "Error while saving history.";
        /// <summary>
        /// Save History File Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_HISTORY_FILES_EXCEPTION_CODE = 503;
        /// <summary>
        /// Save History File Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_HISTORY_FILES_EXCEPTION_MSG = "Error while saving history files.";
        /// <summary>
        /// List History File Error Exception Code.
        /// </summary>
        public const int BAL_SEL_HISTORY_FILES_EXCEPTION_CODE = 504;
        /// <summary>
        /// List History File Error Exception Message.
        /// </summary>
        public const string BAL_SEL_HISTORY_FILES_EXCEPTION_MSG = "Error listing history files.";
        /// <summary>
        /// Update History File Error Exception Code.
        /// </summary>
        public const int BAL_UPD_HISTORY_FILES_EXCEPTION_CODE = 505;
        /// <summary>
        /// Update History File Error Exception Message.
        /// </summary>
        public const string BAL_UPD_HISTORY_FILES_EXCEPTION_MSG = "Error updating history files.";
        #endregion
        
        #region "Queue Detail"
        /// <summary>
        /// Load Queue Detail Error Exception Code.
        /// </summary>
        public const int BAL_GET_QUEUEDETAIL_EXCEPTION_CODE = 550;
        /// <summary>
        /// Load Queue Detail Error Exception Message.
        /// </summary>
        public const string BAL_GET_QUEUEDETAIL_EXCEPTION_MSG = "Error fetching queue detail.";
        /// <summary>
        /// List Queue Detail Error Exception Code.
        /// </summary>
        public const int BAL_SEL_QUEUEDETAIL_EXCEPTION_CODE = 551;
        /// <summary>
        /// List Queue Detail Error Exception Message.
        /// </summary>
        public const string BAL_SEL_QUEUEDETAIL_EXCEPTION_MSG = "Error  listing queue detail.";
        /// <summary>
        /// Delete Queue Detail Error Exception Code.
        /// </summary>
        public const int BAL_DELETE_QUEUEDETAIL_EXCEPTION_CODE = 552;
        /// <summary>
        /// Delete Queue Detail Error Exception Message.
        /// </summary>
        public const string BAL_DELETE_QUEUEDETAIL_EXCEPTION_MSG = "Error deleting queue detail.";
        /// <summary>
        /// Save Queue Detail Error Exception Code.
        /// </summary>
        public const int BAL_INS_QUEUEDETAIL_EXCEPTION_CODE = 553;
        /// <summary>
        /// Save Queue Detail Error Exception Message.
        /// </summary>
        public const string BAL_INS_QUEUEDETAIL_EXCEPTION_MSG = "Error  adding queue detail.";
        /// <summary>
        /// Update Queue Detail Status Error Exception Code.
        /// </summary>
        public const int BAL_UPD_QUEUEDETAIL_STATUS_EXCEPTION_CODE = 554;
        /// <summary>
        /// Update Queue Detail Status Error Exception Message.
        /// </summary>
        public const string BAL_UPD_QUEUEDETAIL_STATUS_EXCEPTION_MSG = "Error updating queue detail status.";
        /// <summary>
        /// Set Cancelled Queue Detail Error Exception Code.
        /// </summary>
        public const int BAL_IS_SET_CANCELLED_QUEUEDETAIL_EXCEPTION_CODE = 555;
        /// <summary>
        /// Set Cancelled Queue Detail Error Exception Message.
        /// </summary>
        public const string BAL_IS_SET_CANCELLED_QUEUEDETAIL_EXCEPTION_MSG = "Error checking set exixt or not.";
        #endregion

        #region "Applicaion Options"
        /// <summary>
        /// Load ApplicationOptionsSettings Error Exception Code.
        /// </summary>
        public const int BAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 600;
        /// <summary>
        /// Load ApplicationOptionsSettings Error Exception Message.
        /// </summary>
        public const string BAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error loading application options settings.";
        /// <summary>
        /// Save ApplicationOptionsSettings Error Exception Code.
        /// </summary>
        public const int BAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 601;
        /// <summary>
        /// Save ApplicationOptionsSettings Error Exception Message.
        /// </summary>
        public const string BAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error saving application options settings.";
        #endregion
        #endregion

        #region Low Level Exceptions
        #region Options
        /// <summary>
        /// Load Options Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_OPTIONS_EXCEPTION_CODE = 1000;
        /// <summary>
        /// Load Options Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_OPTIONS_EXCEPTION_MSG = "Error loading options.";
        /// <summary>
        /// Save Options Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_OPTIONS_EXCEPTION_CODE = 1001;
        /// <summary>
        /// Save Options Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_OPTIONS_EXCEPTION_MSG = "Error saving options.";
        #endregion

        #region "DataConfiguration"
        /// <summary>
        /// Save DataConfiguration Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 1050;
        /// <summary>
        /// Save DataConfiguration Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration.";
        /// <summary>
        /// Load DataConfiguration Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 1051;
        /// <summary>
        /// Load DataConfiguration Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration.";
        /// <summary>
        /// Delete DataConfiguration Error Exception Code.
        /// </summary>
        public const int DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 1052;
        /// <summary>
        /// Delete DataConfiguration Error Exception Message.
        /// </summary>
        public const string DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration.";
        /// <summary>
        /// Update DataConfiguration Error Exception Code.
        /// </summary>
        public const int DAL_UPDATE_DATA_CONFIGURATION_EXCEPTION_CODE = 1053;
        /// <summary>
        /// Update DataConfiguration Error Exception Message.
        /// </summary>
        public const string DAL_DUPDATE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while updating data Configuration.";
        #endregion

        #region "SMTP Configuration"
        /// <summary>
        /// Load SMTP Configuration Field Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 1054;
        /// <summary>
        /// Load SMTP Configuration Field Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMTP configuration fields from database.";
        /// <summary>
        /// Save SMTP Configuration Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1055;
        /// <summary>
        /// Save SMTP Configuration Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration to database.";
        /// <summary>
        /// Load SMTP Configuration Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 1056;
        /// <summary>
        /// Load SMTP Configuration Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP Configuration from database.";
        /// <summary>
        /// Delete SMTP Configuration Error Exception Code.
        /// </summary>
        public const int DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1057;
        /// <summary>
        /// Delete SMTP Configuration Error Exception Message.
        /// </summary>
        public const string DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP Configuration from database.";
        /// <summary>
        /// Update SMTP Configuration Error Exception Code.
        /// </summary>
        public const int DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1058;
        /// <summary>
        /// Update SMTP Configuration Error Exception Message.
        /// </summary>
        public const string DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMTP configuration to database.";
        /// <summary>
        /// SMTP Configuration Used Exception Code.
        /// </summary>
        public const int DAL_SMTP_CONFIGURATION_USED_EXCEPTION_CODE = 1058;
        /// <summary>
        /// SMTP Configuration Used Exception Message.
        /// </summary>
        public const string DAL_SMTP_CONFIGURATION_USED_EXCEPTION_MSG = "SMTP configuration is being used.";
        #endregion

        #region "Backup Set"
        /// <summary>
        /// Save Backup Set Error Exception Code.
        /// </summary>
        public const int DAL_INS_BACKUP_SET_EXCEPTION_CODE = 1000;
        /// <summary>
        /// Save Backup Set Error Exception Message.
        /// </summary>
        public const string DAL_INS_BACKUP_SET_EXCEPTION_MSG = "Error adding backup set to database.";
        /// <summary>
        /// Save Backup Set Source Error Exception Code.
        /// </summary>
        public const int DAL_INS_BACKUP_SET_SOURCE_EXCEPTION_CODE = 1001;
        /// <summary>
        /// Save Backup Set Source Error Exception Message.
        /// </summary>
        public const string DAL_INS_BACKUP_SET_SOURCE_EXCEPTION_MSG = "Error adding backup set source to database.";
        /// <summary>
        /// Save Backup Set Destination Error Exception Code.
        /// </summary>
        public const int DAL_INS_BACKUP_SET_DESTINATION_EXCEPTION_CODE = 1002;
        /// <summary>
        /// Save Backup Set Destination Error Exception Message.
        /// </summary>
        public const string DAL_INS_BACKUP_SET_DESTINATION_EXCEPTION_MSG = "Error adding backup set destination to database.";
        /// <summary>
        /// Save Schedule Data Error Exception Code.
        /// </summary>
        public const int DAL_INS_SCHEDULE_DATA_EXCEPTION_CODE = 1003;
        /// <summary>
        /// Save Schedule Data Error Exception Message.
        /// </summary>
        public const string DAL_INS_SCHEDULE_DATA_EXCEPTION_MSG = "Error adding schedule data to database.";
        /// <summary>
        /// Save Email Details Error Exception Code.
        /// </summary>
        public const int DAL_INS_BACKUP_SET_EMAIL_DETAILS_EXCEPTION_CODE = 1004;
        /// <summary>
        /// Save Emaile Details Error Exception Message.
        /// </summary>
        public const string DAL_INS_BACKUP_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error adding backup set email details data to database.";

        /// <summary>
        /// Update Backup Set Status Error Exception Code.
        /// </summary>
        public const int DAL_UPD_BACKUP_SET_STATUS_EXCEPTION_CODE = 1005;
        /// <summary>
        /// Update Backup Set Status Error Exception Message.
        /// </summary>
        public const string DAL_UPD_BACKUP_SET_STATUS_EXCEPTION_MSG = "Error while updating backkup set status to database.";
        /// <summary>
        /// Update Backup Set Error Exception Code.
        /// </summary>
        public const int DAL_UPD_BACKUP_SET_EXCEPTION_CODE = 1006;
        /// <summary>
        /// Update Backup Set Error Exception Message.
        /// </summary>
        public const string DAL_UPD_BACKUP_SET_EXCEPTION_MSG = "Error updating backup set to database.";
        /// <summary>
        /// Update Backup Set Source Error Exception Code.
        /// </summary>
        public const int DAL_UPD_BACKUP_SET_SOURCE_EXCEPTION_CODE = 1007;
        /// <summary>
        /// Update Backup Set Source Error Exception Message.
        /// </summary>
        public const string DAL_UPD_BACKUP_SET_SOURCE_EXCEPTION_MSG = "Error updating backup set source to database.";
        /// <summary>
        /// Update Backup Set Destination Error Exception Code.
        /// </summary>
        public const int DAL_UPD_BACKUP_SET_DESTINATION_EXCEPTION_CODE = 1008;
        /// <summary>
        /// Update Backup Set Destination Error Exception Message.
        /// </summary>
        public const string DAL_UPD_BACKUP_SET_DESTINATION_EXCEPTION_MSG = "Error updating backup set destination to database.";
        /// <summary>
        /// Update Email Details Error Exception Code.
        /// </summary>
        public const int DAL_UPD_BACKUP_SET_EMAIL_DETAILS_EXCEPTION_CODE = 1009;
        /// <summary>
        /// Update Emaile Details Error Exception Message.
        /// </summary>
        public const string DAL_UPD_BACKUP_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error updating backup set email details data to database.";
        /// <summary>
        /// Delete Backup Set Error Exception Code.
        /// </summary>
        public const int DAL_DEL_BACKUP_SET_EXCEPTION_CODE = 1010;
        /// <summary>
        /// Delete Backup Set Error Exception Message.
        /// </summary>
        public const string DAL_DEL_BACKUP_SET_EXCEPTION_MSG = "Error deleting backup set from database.";
        /// <summary>
        /// Delete Schedule Data Error Exception Code.
        /// </summary>
        public const int DAL_DEL_SCHEDULE_DATA_EXCEPTION_CODE = 1011;
        /// <summary>
        /// Delete Schedule Data Error Exception Message.
        /// </summary>
        public const string DAL_DEL_SCHEDULE_DATA_EXCEPTION_MSG = "Error deleting backup set email details from database.";
        /// <summary>
        /// Load Backup Set Error Exception Code.
        /// </summary>
        public const int DAL_GET_BACKUP_SET_EXCEPTION_CODE = 1012;
        /// <summary>
        /// Load Backup Set Error Exception Message.
        /// </summary>
        public const string DAL_GET_BACKUP_SET_EXCEPTION_MSG = "Error fetching backup set from database.";
        /// <summary>
        /// List Backup Set Error Exception Code.
        /// </summary>
        public const int DAL_SEL_BACKUP_SET_EXCEPTION_CODE = 1013;
        /// <summary>
        /// List Backup Set Error Exception Message.
        /// </summary>
        public const string DAL_SEL_BACKUP_SET_EXCEPTION_MSG = "Error listing backup set from database.";
        /// <summary>
        /// Load Backup Set Source Error Exception Code.
        /// </summary>
        public const int DAL_GET_BACKUP_SET_SOURCE_EXCEPTION_CODE = 1014;
        /// <summary>
        /// Load Backup Set Source Error Exception Message.
        /// </summary>
        public const string DAL_GET_BACKUP_SET_SOURCE_EXCEPTION_MSG = "Error fetching backup set source from database.";
        /// <summary>
        /// Load Backup Set Destination Error Exception Code.
        /// </summary>
        public const int DAL_GET_BACKUP_SET_DESTINATION_EXCEPTION_CODE = 1015;
        /// <summary>
        /// Load Backup Set Destination Error Exception Message.
        /// </summary>
        public const string DAL_GET_BACKUP_SET_DESTINATION_EXCEPTION_MSG = "Error fetching backup set destination from database.";
        /// <summary>
        /// Load Backup Set Email Details Error Exception Code.
        /// </summary>
        public const int DAL_GET_BACKUP_SET_EMAIL_DETAILS_EXCEPTION_CODE = 1016;
        /// <summary>
        /// Load Backup Set Email Details Error Exception Message.
        /// </summary>
        public const string DAL_GET_BACKUP_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error fetching backup set email details data from database.";
        /// <summary>
        /// List Schedule Data Error Exception Code.
        /// </summary>
        public const int DAL_SEL_SCHEDULE_DATA_EXCEPTION_CODE = 1017;
        /// <summary>
        /// List Schedule Data Error Exception Message.
        /// </summary>
        public const string DAL_SEL_SCHEDULE_DATA_EXCEPTION_MSG = "Error listing schedule data from database.";
        /// <summary>
        /// Sending Schedule Data Error Exception Code.
        /// </summary>
        public const int DAL_SENDING_SCHEDULE_DATA_EXCEPTION_CODE = 1018;
        /// <summary>
        /// Sending Schedule Data Error Exception Message.
        /// </summary>
        public const string DAL_SENDING_SCHEDULE_DATA_EXCEPTION_MSG = "Error sending mail.";
        /// <summary>
        /// Generate Backup Set Description Error Exception Code.
        /// </summary>
        public const int DAL_GENERATE_BACKUP_SET_DESC_EXCEPTION_CODE = 1019;
        /// <summary>
        /// Generate Backup Set Description Error Exception Message.
        /// </summary>
        public const string DAL_GENERATE_BACKUP_SET_DESC_EXCEPTION_MSG = "Error generating backup set description from database.";
        /// <summary>
        /// Load Data Description Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_DATA_DESC_EXCEPTION_CODE = 1020;
        /// <summary>
        /// Load Data Description Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_DATA_DESC_EXCEPTION_MSG = "Error while loading data description from database.";
        /// <summary>
        /// Load Backup Set Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_BACKUP_SET_EXCEPTION_CODE = 1021;
        /// <summary>
        /// Load Backup Set Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_BACKUP_SET_EXCEPTION_MSG = "Error while loading backup set from database.";
        #endregion

        #region "Restore Set"
        /// <summary>
        /// Save Restore Set Error Exception Code.
        /// </summary>
        public const int DAL_INS_RESTORE_SET_EXCEPTION_CODE = 2000;
        /// <summary>
        /// Save Restore Set Error Exception Message.
        /// </summary>
        public const string DAL_INS_RESTORE_SET_EXCEPTION_MSG = "Error adding restore set to database.";
        /// <summary>
        /// Save Restore Set Source Error Exception Code.
        /// </summary>
        public const int DAL_INS_RESTORE_SET_SOURCE_EXCEPTION_CODE = 2001;
        /// <summary>
        /// Save Restore Set Source Error Exception Message.
        /// </summary>
        public const string DAL_INS_RESTORE_SET_SOURCE_EXCEPTION_MSG = "Error adding restore set source to database.";
        /// <summary>
        /// Save Restore Set Destination Error Exception Code.
        /// </summary>
        public const int DAL_INS_RESTORE_SET_DESTINATION_EXCEPTION_CODE = 2002;
        /// <summary>
        /// Save Restore Set Destination Error Exception Message.
        /// </summary>
        public const string DAL_INS_RESTORE_SET_DESTINATION_EXCEPTION_MSG = "Error adding restore set destination to database.";

        /// <summary>
        /// Save Emaile Details Error Exception Code.
        /// </summary>
        public const int DAL_INS_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_CODE = 2004;
        /// <summary>
        /// Save Emaile Details Error Exception Message.
        /// </summary>
        public const string DAL_INS_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error adding restore set email details data to database.";
        /// <summary>
        /// Update Restore Set Status Error Exception Code.
        /// </summary>
        public const int DAL_UPD_RESTORE_SET_STATUS_EXCEPTION_CODE = 2005;
        /// <summary>
        /// Update Restore Set Status Error Exception Message.
        /// </summary>
        public const string DAL_UPD_RESTORE_SET_STATUS_EXCEPTION_MSG = "Error while updating restore set status to database.";
        /// <summary>
        /// Update Restore Set Error Exception Code.
        /// </summary>
        public const int DAL_UPD_RESTORE_SET_EXCEPTION_CODE = 2006;
        /// <summary>
        /// Update Restore Set Error Exception Message.
        /// </summary>
        public const string DAL_UPD_RESTORE_SET_EXCEPTION_MSG = "Error updating restore set to database.";
        /// <summary>
        /// Update Restore Set Source Error Exception Code.
        /// </summary>
        public const int DAL_UPD_RESTORE_SET_SOURCE_EXCEPTION_CODE = 2007;
        /// <summary>
        /// Update Restore Set Source Error Exception Message.
        /// </summary>
        public const string DAL_UPD_RESTORE_SET_SOURCE_EXCEPTION_MSG = "Error updating restore set source to database.";
        /// <summary>
        /// Update Restore Set Destination Error Exception Code.
        /// </summary>
        public const int DAL_UPD_RESTORE_SET_DESTINATION_EXCEPTION_CODE = 2008;
        /// <summary>
        /// Update Restore Set Destination Error Exception Message.
        /// </summary>
        public const string DAL_UPD_RESTORE_SET_DESTINATION_EXCEPTION_MSG = "Error updating restore set destination to database.";
        /// <summary>
        /// Update Email Details Error Exception Code.
        /// </summary>
        public const int DAL_UPD_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_CODE = 2009;
        /// <summary>
        /// Update Emaile Details Error Exception Message.
        /// </summary>
        public const string DAL_UPD_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error updating restore set email details data to database.";
        /// <summary>
        /// Delete Restore Set Error Exception Code.
        /// </summary>
        public const int DAL_DEL_RESTORE_SET_EXCEPTION_CODE = 2010;
        /// <summary>
        /// Delete Restore Set Error Exception Message.
        /// </summary>
        public const string DAL_DEL_RESTORE_SET_EXCEPTION_MSG = "Error deleting restore set from database.";
        /// <summary>
        /// Delete Email Details Error Exception Code.
        /// </summary>
        public const int DAL_DEL_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_CODE = 2011;
        /// <summary>
        /// Delete Emaile Details Error Exception Message.
        /// </summary>
        public const string DAL_DEL_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error deleting restore set email details from database.";
        /// <summary>
        /// Load Restore Set Error Exception Code.
        /// </summary>
        public const int DAL_GET_RESTORE_SET_EXCEPTION_CODE = 2012;
        /// <summary>
        /// Load Restore Set Error Exception Message.
        /// </summary>
        public const string DAL_GET_RESTORE_SET_EXCEPTION_MSG = "Error fetching restore set from database.";
        /// <summary>
        /// List Restore Set Error Exception Code.
        /// </summary>
        public const int DAL_SEL_RESTORE_SET_EXCEPTION_CODE = 2013;
        /// <summary>
        /// List Restore Set Error Exception Message.
        /// </summary>
        public const string DAL_SEL_RESTORE_SET_EXCEPTION_MSG = "Error listing restore set from database.";
        /// <summary>
        /// Load Restore Set Source Error Exception Code.
        /// </summary>
        public const int DAL_GET_RESTORE_SET_SOURCE_EXCEPTION_CODE = 2014;
        /// <summary>
        /// Load Restore Set Source Error Exception Message.
        /// </summary>
        public const string DAL_GET_RESTORE_SET_SOURCE_EXCEPTION_MSG = "Error fetching restore set source from database.";
        /// <summary>
        /// Load Restore Set Destination Error Exception Code.
        /// </summary>
        public const int DAL_GET_RESTORE_SET_DESTINATION_EXCEPTION_CODE = 2015;
        /// <summary>
        /// Load Restore Set Destination Error Exception Message.
        /// </summary>
        public const string DAL_GET_RESTORE_SET_DESTINATION_EXCEPTION_MSG = "Error fetching restore set destination from database.";
        /// <summary>
        /// Load Restore Set Email Details Error Exception Code.
        /// </summary>
        public const int DAL_GET_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_CODE = 2016;
        /// <summary>
        /// Load Restore Set Email Details Error Exception Message.
        /// </summary>
        public const string DAL_GET_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_MSG = "Error fetching restore set email details data from database.";
        /// <summary>
        /// Generate Restore Set Description Error Exception Code.
        /// </summary>
        public const int DAL_GENERATE_RESTORE_SET_DESC_EXCEPTION_CODE = 2019;
        /// <summary>
        /// Generate Restore Set Description Error Exception Message.
        /// </summary>
        public const string DAL_GENERATE_RESTORE_SET_DESC_EXCEPTION_MSG = "Error while generating restore set description to database.";
        /// <summary>
        /// Load Restore Set Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_RESTORE_SET_EXCEPTION_CODE = 2020;
        /// <summary>
        /// Load Restore Set Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_RESTORE_SET_EXCEPTION_MSG = "Error while loading restore set from database.";
        #endregion

        #region "Cache"
        /// <summary>
        /// Serialize Data Error Exception Code.
        /// </summary>
        public const int DAL_SERIALIZE_DATA_EXCEPTION_CODE = 1250;
        /// <summary>
        /// Serialize Data Error Exception Message.
        /// </summary>
        public const string DAL_SERIALIZE_DATA_EXCEPTION_MSG = "Error while serialize data.";
        /// <summary>
        /// Deserialize Cache Error Exception Code.
        /// </summary>
        public const int DAL_DESERIALIZE_CACHE_EXCEPTION_CODE = 1251;
        /// <summary>
        /// Deserialize Cache Error Exception Message.
        /// </summary>
        public const string DAL_DESERIALIZE_CACHE_EXCEPTION_MSG = "Error deserializing cache.";
        /// <summary>
        /// Serialize Cache Error Exception Code.
        /// </summary>
        public const int DAL_SERIALIZE_CACHE_EXCEPTION_CODE = 1252;
        /// <summary>
        /// Serialize Cache Error Exception Message.
        /// </summary>
        public const string DAL_SERIALIZE_CACHE_EXCEPTION_MSG = "Error serializing cache.";
        /// <summary>
        /// Encrypt Cache Error Exception Code.
        /// </summary>
        public const int DAL_ENCRYPT_CACHE_EXCEPTION_CODE = 1253;
        /// <summary>
        /// Encrypt Cache Error Exception Message.
        /// </summary>
        public const string DAL_ENCRYPT_CACHE_EXCEPTION_MSG = "Error encrypting cache.";
        /// <summary>
        /// Decrypt Cache Error Exception Code.
        /// </summary>
        public const int DAL_DECRYPT_CACHE_EXCEPTION_CODE = 1254;
        /// <summary>
        /// Decrypt Cache Error Exception Message.
        /// </summary>
        public const string DAL_DECRYPT_CACHE_EXCEPTION_MSG = "Error decrypting cache.";
        /// <summary>
        /// Load Cache Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_CACHE_EXCEPTION_CODE = 1255;
        /// <summary>
        /// Load Cache Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_CACHE_EXCEPTION_MSG = "Error loading cache.";
        /// <summary>
        /// Save Cache Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_CACHE_EXCEPTION_CODE = 1256;
        /// <summary>
        /// Save Cache Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_CACHE_EXCEPTION_MSG = "Error saving cache.";
        /// <summary>
        /// Save Service Setting, Cache Error Exception Code.
        /// </summary>
        public const int DAL_APPLY_SERVICE_SETTINGS_EXCEPTION_CODE = 1257;
        /// <summary>
        /// Save Service Setting, Cache Error Exception Message.
        /// </summary>
        public const string DAL_APPLY_SERVICE_SETTINGS_EXCEPTION_MSG = "Error applying service settings.";
        #endregion

        #region "Schedules"
        /// <summary>
        /// Load Schedule Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_SCHEDULES_EXCEPTION_CODE = 1400;
        /// <summary>
        /// Load Schedule Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_SCHEDULES_EXCEPTION_MSG = "Error while loading schedule from database.";
        /// <summary>
        /// Save Schedule Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_SCHEDULES_EXCEPTION_CODE = 1401;
        /// <summary>
        /// Save Schedule Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_SCHEDULES_EXCEPTION_MSG = "Error while saving schedule to database.";
        /// <summary>
        /// Delete Schedule Error Exception Code.
        /// </summary>
        public const int DAL_DELETE_SCHEDULES_EXCEPTION_CODE = 1402;
        /// <summary>
        /// Delete Schedule Error Exception Message.
        /// </summary>
        public const string DAL_DELETE_SCHEDULES_EXCEPTION_MSG = "Error while deleting schedule from database.";
        #endregion
        
        #region Database
        /// <summary>
        /// Load Database Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_DATABASE_EXCEPTION_CODE = 1350;
        /// <summary>
        /// Load Database Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_DATABASE_EXCEPTION_MSG = "Error loading database settings through service.";
        /// <summary>
        /// Save Database Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_DATABASE_EXCEPTION_CODE = 1351;
        /// <summary>
        /// Save Database Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_DATABASE_EXCEPTION_MSG = "Error saving database settings through service.";
        #endregion

        #region "History"
        /// <summary>
        /// Load History Error Exception Code.
        /// </summary>
        public const int DAL_GET_HISTORY_EXCEPTION_CODE = 1400;
        /// <summary>
        /// Load History Error Exception Message.
        /// </summary>
        public const string DAL_GET_HISTORY_EXCEPTION_MSG = "Error fetching history from database.";
        /// <summary>
        /// List History Error Exception Code.
        /// </summary>
        public const int DAL_SEL_HISTORY_EXCEPTION_CODE = 1401;
        /// <summary>
        /// List History Error Exception Message.
        /// </summary>
        public const string DAL_SEL_HISTORY_EXCEPTION_MSG = "Error  listing history from database.";
        /// <summary>
        /// Delete History Error Exception Code.
        /// </summary>
        public const int DAL_DELETE_HISTORY_EXCEPTION_CODE = 1402;
        /// <summary>
        /// Delete History Error Exception Message.
        /// </summary>
        public const string DAL_DELETE_HISTORY_EXCEPTION_MSG = "Error deleting history from database.";
        /// <summary>
        /// Save History Error Exception Code.
        /// </summary>
        public const int DAL_INS_HISTORY_EXCEPTION_CODE = 1403;
        /// <summary>
        /// Save History Error Exception Message.
        /// </summary>
        public const string DAL_INS_HISTORY_EXCEPTION_MSG = "Error adding history to database.";
        /// <summary>
        /// Save History File Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_HISTORY_FILES_EXCEPTION_CODE = 1404;
        /// <summary>
        /// Save History File Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_HISTORY_FILES_EXCEPTION_MSG = "Error adding history files to database.";
        /// <summary>
        /// Update History File Error Exception Code.
        /// </summary>
        public const int DAL_UPD_HISTORY_FILES_EXCEPTION_CODE = 1405;
        /// <summary>
        /// Update History File Error Exception Message.
        /// </summary>
        public const string DAL_UPD_HISTORY_FILES_EXCEPTION_MSG = "Error updating history files in database.";
        /// <summary>
        /// List History File Error Exception Code.
        /// </summary>
        public const int DAL_SEL_HISTORY_FILES_EXCEPTION_CODE = 1406;
        /// <summary>
        /// List History File Error Exception Message.
        /// </summary>
        public const string DAL_SEL_HISTORY_FILES_EXCEPTION_MSG = "Error  listing history files from database.";
        #endregion

        #region "Queue Detail"
        /// <summary>
        /// Load Queue Detail Error Exception Code.
        /// </summary>
        public const int DAL_GET_QUEUEDETAIL_EXCEPTION_CODE = 1450;
        /// <summary>
        /// Load Queue Detail Error Exception Message.
        /// </summary>
        public const string DAL_GET_QUEUEDETAIL_EXCEPTION_MSG = "Error fetching queue detail from database.";
        /// <summary>
        /// List Queue Detail Error Exception Code.
        /// </summary>
        public const int DAL_SEL_QUEUEDETAIL_EXCEPTION_CODE = 1451;
        /// <summary>
        /// List Queue Detail Error Exception Message.
        /// </summary>
        public const string DAL_SEL_QUEUEDETAIL_EXCEPTION_MSG = "Error  listing queue detail from database.";
        /// <summary>
        /// Delete Queue Detail Error Exception Code.
        /// </summary>
        public const int DAL_DELETE_QUEUEDETAIL_EXCEPTION_CODE = 1452;
        /// <summary>
        /// Delete Queue Detail Error Exception Message.
        /// </summary>
        public const string DAL_DELETE_QUEUEDETAIL_EXCEPTION_MSG = "Error deleting queue detail from database.";
        /// <summary>
        /// Save Queue Detail Error Exception Code.
        /// </summary>
        public const int DAL_INS_QUEUEDETAIL_EXCEPTION_CODE = 1453;
        /// <summary>
        /// Save Queue Detail Error Exception Message.
        /// </summary>
        public const string DAL_INS_QUEUEDETAIL_EXCEPTION_MSG = "Error adding queue detail to database.";
        /// <summary>
        /// Update Queue Detail Status Error Exception Code.
        /// </summary>
        public const int DAL_UPD_QUEUEDETAIL_STATUS_EXCEPTION_CODE = 1454;
        /// <summary>
        /// Update Queue Detail Status Error Exception Message.
        /// </summary>
        public const string DAL_UPD_QUEUEDETAIL_STATUS_EXCEPTION_MSG = "Error updating queue detail status in database.";
        /// <summary>
        /// Set Cancelled Queue Detail Error Exception Code.
        /// </summary>
        public const int DAL_IS_SET_CANCELLED_QUEUEDETAIL_EXCEPTION_CODE = 1455;
        /// <summary>
        /// Set Cancelled Queue Detail Error Exception Message.
        /// </summary>
        public const string DAL_IS_SET_CANCELLED_QUEUEDETAIL_EXCEPTION_MSG = "Error checking set exixt or not from database.";
        #endregion

        #region "Applicaion Options"
        /// <summary>
        /// Load ApplicationOptionsSettings Error Exception Code.
        /// </summary>
        public const int DAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 1500;
        /// <summary>
        /// Load ApplicationOptionsSettings Error Exception Message.
        /// </summary>
        public const string DAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error loading application options settings from database.";
        /// <summary>
        /// Save ApplicationOptionsSettings Error Exception Code.
        /// </summary>
        public const int DAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 1501;
        /// <summary>
        /// Save ApplicationOptionsSettings Error Exception Message.
        /// </summary>
        public const string DAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error saving application options settings to database.";
        #endregion
        #endregion
    }
}
