using System;
using System.Linq;

namespace Zalviria.BAR.Console.Common.Exceptions
{
    /// <summary>
    /// Class : ExceptionCodes
    /// </summary>
    public class ExceptionCodes
    {
        #region Public Constant(s)
        /// <summary>
        /// exception code : 100
        /// </summary>
        public const int CONFIGURE_REGISTRY_EXCEPTION_CODE = 100;
        /// <summary>
        /// exception message : Error configuring application registry.
        /// </summary>
        public const string CONFIGURE_REGISTRY_EXCEPTION_MSG = "Error configuring application registry.";

        /// <summary>
        /// exception code : 101
        /// </summary>
        public const int UPDATE_CACHE_EXCEPTION_CODE = 101;
        /// <summary>
        /// exception message : Error updating application cache.
        /// </summary>
        public const string UPDATE_CACHE_EXCEPTION_MSG = "Error updating application cache.";

        /// <summary>
        /// exception code : 102
        /// </summary>
        public const int LOAD_CONFIGURATION_GUID_EXCEPTION_CODE = 102;
        /// <summary>
        /// exception message : Error loading configuration guide.
        /// </summary>
        public const string LOAD_CONFIGURATION_GUID_EXCEPTION_MSG = "Error loading configuration guide.";

        /// <summary>
        /// exception code : 103
        /// </summary>
        public const int CHECK_APPLICATION_LICENSE_EXCEPTION_CODE = 103;
        /// <summary>
        /// exception message : Error validating application license.
        /// </summary>
        public const string CHECK_APPLICATION_LICENSE_EXCEPTION_MSG = "Error validating application license.";

        /// <summary>
        /// exception code : 104
        /// </summary>
        public const int INTERNET_CONNECTION_EXCEPTION_CODE = 104;
        /// <summary>
        /// exception message : Could not connect to internet
        /// </summary>
        public const string INTERNET_CONNECTION_EXCEPTION_MSG = "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.";

        /// <summary>
        /// exception code : 105
        /// </summary>
        public const int SERVICE_CONNECTION_EXCEPTION_CODE = 105;
        /// <summary>
        /// exception message : Could not connect to service.
        /// </summary>
        public const string SERVICE_CONNECTION_EXCEPTION_MSG = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";

        /// <summary>
        /// exception code : 106
        /// </summary>
        public const int ACTIVATE_TRIAL_EXCEPTION_CODE = 106;
        /// <summary>
        /// exception message : Zalviria BAR trial could not be activated.
        /// </summary>
        public const string ACTIVATE_TRIAL_EXCEPTION_MSG = "Zalviria BAR trial could not be activated.";

        /// <summary>
        /// exception code : 107
        /// </summary>
        public const int ACTIVATE_LICENSE_EXCEPTION_CODE = 107;
        /// <summary>
        /// exception message : Zalviria BAR could not be activated.
        /// </summary>
        public const string ACTIVATE_LICENSE_EXCEPTION_MSG = "Zalviria BAR could not be activated.";

        /// <summary>
        /// exception code : 108
        /// </summary>
        public const int ACTIVATE_MACHINE_CODE_EXCEPTION_CODE = 108;
        /// <summary>
        /// exception message : License file is not valid for this machine.
        /// </summary>
        public const string ACTIVATE_MACHINE_CODE_EXCEPTION_MSG = "License file is not valid for this machine.";

        /// <summary>
        /// exception code : 109
        /// </summary>
        public const int ACTIVATE_PRODUCT_CODE_EXCEPTION_CODE = 109;
        /// <summary>
        /// exception message : License file is not valid for this product.
        /// </summary>
        public const string ACTIVATE_PRODUCT_CODE_EXCEPTION_MSG = "License file is not valid for this product.";

        /// <summary>
        /// exception code : 110
        /// </summary>
        public const int ACTIVATE_PRODUCT_EXCEPTION_CODE = 110;
        /// <summary>
        /// exception message : Zalviria BAR is not licensed.
        /// </summary>
        public const string ACTIVATE_PRODUCT_EXCEPTION_MSG = "Zalviria BAR is not licensed.\r\n\r\nPlease activate the product before you start using it.";

        /// <summary>
        /// exception code : 111
        /// </summary>
        public const int VALIDATE_LICENSE_EXCEPTION_CODE = 111;
        /// <summary>
        /// exception message : You have consumed all your Zalviria BAR licenses.
        /// </summary>
        public const string VALIDATE_LICENSE_EXCEPTION_MSG = "You have consumed all your Zalviria BAR licenses.\r\n\r\nPlease purchase more licenses to allow more users to connect.";

        /// <summary>
        /// exception code : 112
        /// </summary>
        public const int REPAIR_APPLICATION_EXCEPTION_CODE = 112;
        /// <summary>
        /// exception message : Could not repair application.
        /// </summary>
        public const string REPAIR_APPLICATION_EXCEPTION_MSG = "Could not repair the application.\r\n\r\nPlease uninstall and then install the application again.";

        /// <summary>
        /// exception code : 113
        /// </summary>
        public const int BAL_SEL_COMPANY_EXCEPTION_CODE = 113;
        /// <summary>
        /// exception message : Error listing data store companies.
        /// </summary>
        public const string BAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing data store companies.";

        /// <summary>
        /// exception code : 114
        /// </summary>
        public const int DAL_SEL_COMPANY_EXCEPTION_CODE = 114;
        /// <summary>
        /// exception message : Error listing data store companies  through service.
        /// </summary>
        public const string DAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing data store companies through service.";

        /// <summary>
        /// exception code : 250
        /// </summary>
        public const int BAL_LOAD_OPTIONS_EXCEPTION_CODE = 250;
        /// <summary>
        /// exception message : Error loading options.
        /// </summary>
        public const string BAL_LOAD_OPTIONS_EXCEPTION_MSG = "Error loading options.";

        /// <summary>
        /// exception code : 251
        /// </summary>
        public const int BAL_SAVE_OPTIONS_EXCEPTION_CODE = 251;
        /// <summary>
        /// exception message : Error saving options.
        /// </summary>
        public const string BAL_SAVE_OPTIONS_EXCEPTION_MSG = "Error saving options.";

        /// <summary>
        /// exception code : 276
        /// </summary>
        public const int BAL_SERIALIZE_DATA_EXCEPTION_CODE = 276;
        /// <summary>
        /// exception message : Error while serialize data.
        /// </summary>
        public const string BAL_SERIALIZE_DATA_EXCEPTION_MSG = "Error while serialize data.";

        /// <summary>
        /// exception code : 300
        /// </summary>
        public const int BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 300;
        /// <summary>
        /// exception message : Error while saving data configuration.
        /// </summary>
        public const string BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration.";

        /// <summary>
        /// exception code : 301
        /// </summary>
        public const int BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 301;
        /// <summary>
        /// exception message : Error while loading data Configuration.
        /// </summary>
        public const string BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration.";

        /// <summary>
        /// exception code : 302
        /// </summary>
        public const int BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 302;
        /// <summary>
        /// exception message : Error while deleting data Configuration.
        /// </summary>
        public const string BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration.";

        /// <summary>
        /// exception code : 304
        /// </summary>
        public const int BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 304;
        /// <summary>
        /// exception message : Error while SMTP configuration fields.
        /// </summary>
        public const string BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while SMTP configuration fields.";

        /// <summary>
        /// exception code : 305
        /// </summary>
        public const int BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 305;
        /// <summary>
        /// exception message : Error while saving SMTP configuration.
        /// </summary>
        public const string BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration.";

        /// <summary>
        /// exception code : 306
        /// </summary>
        public const int BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 306;
        /// <summary>
        /// exception message : Error while loading SMTP configuration.
        /// </summary>
        public const string BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP configuration.";

        /// <summary>
        /// exception code : 307
        /// </summary>
        public const int BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 307;
        /// <summary>
        /// exception message : Error while deleting SMTP configuration.
        /// </summary>
        public const string BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP configuration.";

        /// <summary>
        /// exception code : 308
        /// </summary>
        public const int BAL_SENDING_SCHEDULE_DATA_EXCEPTION_CODE = 308;
        /// <summary>
        /// exception message : Error while sending mail.
        /// </summary>
        public const string BAL_SENDING_SCHEDULE_DATA_EXCEPTION_MSG = "Error while sending mail.";

        /// <summary>
        /// exception code : 309
        /// </summary>
        public const int BAL_SEND_TEST_EMAIL_EXCEPTION_CODE = 309;
        /// <summary>
        /// exception message : Error while sending test mail.
        /// </summary>
        public const string BAL_SEND_TEST_EMAIL_EXCEPTION_MSG = "Error while sending test mail.";

        /// <summary>
        /// exception code : 350
        /// </summary>
        public const int BAL_SAVE_SCHEDULE_DATA_EXCEPTION_CODE = 350;
        /// <summary>
        /// exception message : Error while saving scheduled data.
        /// </summary>
        public const string BAL_SAVE_SCHEDULE_DATA_EXCEPTION_MSG = "Error while saving scheduled data.";

        /// <summary>
        /// exception code : 351
        /// </summary>
        public const int BAL_LOAD_SCHEDULE_DATA_EXCEPTION_CODE = 351;
        /// <summary>
        /// exception message : Error while loading scheduled data.
        /// </summary>
        public const string BAL_LOAD_SCHEDULE_DATA_EXCEPTION_MSG = "Error while loading scheduled data.";

        /// <summary>
        /// exception code : 352
        /// </summary>
        public const int BAL_DELETE_SCHEDULE_DATA_EXCEPTION_CODE = 352;
        /// <summary>
        /// exception message : Error while deleting scheduled data.
        /// </summary>
        public const string BAL_DELETE_SCHEDULE_DATA_EXCEPTION_MSG = "Error while deleting scheduled data.";

        /// <summary>
        /// exception code : 300
        /// </summary>
        public const int BAL_LOAD_DATABASE_EXCEPTION_CODE = 300;
        /// <summary>
        /// exception message : Error loading database settings.
        /// </summary>
        public const string BAL_LOAD_DATABASE_EXCEPTION_MSG = "Error loading database settings.";

        /// <summary>
        /// exception code : 301
        /// </summary>
        public const int BAL_SAVE_DATABASE_EXCEPTION_CODE = 301;
        /// <summary>
        /// exception message : Error saving database settings.
        /// </summary>
        public const string BAL_SAVE_DATABASE_EXCEPTION_MSG = "Error saving database settings.";

        /// <summary>
        /// exception code : 500
        /// </summary>
        public const int BAL_SEL_HISTORY_EXCEPTION_CODE = 500;
        /// <summary>
        /// exception message : Error while listing history
        /// </summary>
        public const string BAL_SEL_HISTORY_EXCEPTION_MSG = "Error  listing history.";

        /// <summary>
        /// exception code : 500
        /// </summary>
        public const int BAL_GET_HISTORY_EXCEPTION_CODE = 500;
        /// <summary>
        /// exception message : Error while fetching history
        /// </summary>
        public const string BAL_GET_HISTORY_EXCEPTION_MSG = "Error  fetching history.";

        /// <summary>
        /// exception code : 501
        /// </summary>
        public const int BAL_DELETE_HISTORY_EXCEPTION_CODE = 501;
        /// <summary>
        /// exception message : Error while deleteing history
        /// </summary>
        public const string BAL_DELETE_HISTORY_EXCEPTION_MSG = "Error deleting history.";

        /// <summary>
        /// exception code : 550
        /// </summary>
        public const int BAL_SAVE_BACKUP_SET_EXCEPTION_CODE = 550;
        /// <summary>
        /// exception message : Error adding backup set
        /// </summary>
        public const string BAL_SAVE_BACKUP_SET_EXCEPTION_MSG = "Error adding backup set.";

        /// <summary>
        /// exception code : 551
        /// </summary>
        public const int BAL_UPDATE_STATUS_EXCEPTION_CODE = 551;
        /// <summary>
        /// exception message : Error while updating status
        /// </summary>
        public const string BAL_UPDATE_STATUS_EXCEPTION_MSG = "Error  updating status.";

        /// <summary>
        /// exception code : 552
        /// </summary>
        public const int BAL_SEL_BACKUP_SET_EXCEPTION_CODE = 552;
        /// <summary>
        /// exception message : Error while listing backup set
        /// </summary>
        public const string BAL_SEL_BACKUP_SET_EXCEPTION_MSG = "Error listing backup set.";

        /// <summary>
        /// exception code : 553
        /// </summary>
        public const int BAL_GET_BACKUP_SET_EXCEPTION_CODE = 553;
        /// <summary>
        /// exception message : Error while fetching backup set
        /// </summary>
        public const string BAL_GET_BACKUP_SET_EXCEPTION_MSG = "Error fetching backup set.";

        /// <summary>
        /// exception code : 554
        /// </summary>
        public const int BAL_DEL_BACKUP_SET_EXCEPTION_CODE = 554;
        /// <summary>
        /// exception message : Error deleting backup set
        /// </summary>
        public const string BAL_DEL_BACKUP_SET_EXCEPTION_MSG = "Error deleting backup set.";

        /// <summary>
        /// exception code : 555
        /// </summary>
        public const int BAL_UPD_BACKUP_SET_EXCEPTION_CODE = 555;
        /// <summary>
        /// exception message : Error updating backup set
        /// </summary>
        public const string BAL_UPD_BACKUP_SET_EXCEPTION_MSG = "Error updating backup set.";

        /// <summary>
        /// exception code : 557
        /// </summary>
        public const int BAL_IMPORT_BACKUP_SET_EXCEPTION_CODE = 557;
        /// <summary>
        /// exception message : Error while importing backup set
        /// </summary>
        public const string BAL_IMPORT_BACKUP_SET_EXCEPTION_MSG = "Error importing backup set.";

        /// <summary>
        /// exception code : 558
        /// </summary>
        public const int BAL_EXPORT_BACKUP_SET_EXCEPTION_CODE = 558;
        /// <summary>
        /// exception message : Error while exporting backup set
        /// </summary>
        public const string BAL_EXPORT_BACKUP_SET_EXCEPTION_MSG = "Error exporting backup set.";

        /// <summary>
        /// exception code : 556
        /// </summary>
        public const int BAL_GERERATE_DESC_EXCEPTION_CODE = 556;
        /// <summary>
        /// exception message : Error while generating description
        /// </summary>
        public const string BAL_GERERATE_DESC_EXCEPTION_MSG = "Error while generating description.";

        /// <summary>
        /// exception code : 700
        /// </summary>
        public const int BAL_SAVE_RESTORE_SET_EXCEPTION_CODE = 700;
        /// <summary>
        /// exception message : Error adding restore set
        /// </summary>
        public const string BAL_SAVE_RESTORE_SET_EXCEPTION_MSG = "Error adding restore set.";

        /// <summary>
        /// exception code : 701
        /// </summary>
        public const int BAL_SEL_RESTORE_SET_EXCEPTION_CODE = 701;
        /// <summary>
        /// exception message : Error while listing restore set
        /// </summary>
        public const string BAL_SEL_RESTORE_SET_EXCEPTION_MSG = "Error listing restore set.";

        /// <summary>
        /// exception code : 702
        /// </summary>
        public const int BAL_GET_RESTORE_SET_EXCEPTION_CODE = 702;
        /// <summary>
        /// exception message : Error while fetching restore set
        /// </summary>
        public const string BAL_GET_RESTORE_SET_EXCEPTION_MSG = "Error fetching restore set.";

        /// <summary>
        /// exception code : 703
        /// </summary>
        public const int BAL_DEL_RESTORE_SET_EXCEPTION_CODE = 703;
        /// <summary>
        /// exception message : Error deleting restore set
        /// </summary>
        public const string BAL_DEL_RESTORE_SET_EXCEPTION_MSG = "Error deleting restore set.";

        /// <summary>
        /// exception code : 704
        /// </summary>
        public const int BAL_UPD_RESTORE_SET_EXCEPTION_CODE = 704;
        /// <summary>
        /// exception message : Error updating restore set
        /// </summary>
        public const string BAL_UPD_RESTORE_SET_EXCEPTION_MSG = "Error updating restore set.";

        /// <summary>
        /// exception code : 705
        /// </summary>
        public const int BAL_IMPORT_RESTORE_SET_EXCEPTION_CODE = 705;
        /// <summary>
        /// exception message : Error while importing restore set
        /// </summary>
        public const string BAL_IMPORT_RESTORE_SET_EXCEPTION_MSG = "Error importing restore set.";

        /// <summary>
        /// exception code : 706
        /// </summary>
        public const int BAL_EXPORT_RESTORE_SET_EXCEPTION_CODE = 706;
        /// <summary>
        /// exception message : Error while exporting restore set
        /// </summary>
        public const string BAL_EXPORT_RESTORE_SET_EXCEPTION_MSG = "Error exporting restore set.";

        /// <summary>
        /// exception code : 600
        /// </summary>
        public const int BAL_GET_QUEUEDETAIL_EXCEPTION_CODE = 600;
        /// <summary>
        /// exception message : Error while fetching queue detail
        /// </summary>
        public const string BAL_GET_QUEUEDETAIL_EXCEPTION_MSG = "Error fetching queue detail.";

        /// <summary>
        /// exception code : 601
        /// </summary>
        public const int BAL_SEL_QUEUEDETAIL_EXCEPTION_CODE = 601;
        /// <summary>
        /// exception message : Error while listing queue detail
        /// </summary>
        public const string BAL_SEL_QUEUEDETAIL_EXCEPTION_MSG = "Error  listing queue detail.";

        /// <summary>
        /// exception code : 602
        /// </summary>
        public const int BAL_DELETE_QUEUEDETAIL_EXCEPTION_CODE = 602;
        /// <summary>
        /// exception message : Error while deleteing queue detail
        /// </summary>
        public const string BAL_DELETE_QUEUEDETAIL_EXCEPTION_MSG = "Error deleting queue detail.";

        /// <summary>
        /// exception code : 603
        /// </summary>
        public const int BAL_INS_QUEUEDETAIL_EXCEPTION_CODE = 603;
        /// <summary>
        /// exception message : Error adding queue detail.
        /// </summary>
        public const string BAL_INS_QUEUEDETAIL_EXCEPTION_MSG = "Error adding queue detail..";

        /// <summary>
        /// exception code : 604
        /// </summary>
        public const int BAL_INS_QUEUEDETAIL_FILES_EXCEPTION_CODE = 604;
        /// <summary>
        /// exception message : Error adding queue detail files
        /// </summary>
        public const string BAL_INS_QUEUEDETAIL_FILES_EXCEPTION_MSG = "Error adding queue detail files..";
        /// <summary>
        /// exception code : 605
        /// </summary>
        public const int BAL_UPD_QUEUEDETAIL_FILES_EXCEPTION_CODE = 605;
        /// <summary>
        /// exception message : Error updating queue detail files.
        /// </summary>
        public const string BAL_UPD_QUEUEDETAIL_FILES_EXCEPTION_MSG = "Error updating queue detail files.";
        /// <summary>
        /// exception code : 606
        /// </summary>
        public const int BAL_SEL_QUEUEDETAIL_FILES_EXCEPTION_CODE = 606;
        /// <summary>
        /// exception message : Error listing queue detail files.
        /// </summary>
        public const string BAL_SEL_QUEUEDETAIL_FILES_EXCEPTION_MSG = "Error  listing queue detail files.";
        /// <summary>
        /// exception code : 607
        /// </summary>
        public const int BAL_DELETE_QUEUE_EXCEPTION_CODE = 607;
        /// <summary>
        /// exception message : Error while deleting queue.
        /// </summary>
        public const string BAL_DELETE_QUEUE_EXCEPTION_MSG = "Error while deleting queue.";

        /// <summary>
        /// exception code : 650
        /// </summary>
        public const int BAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 650;
        /// <summary>
        /// exception message : Error loading application options settings.
        /// </summary>
        public const string BAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error loading application options settings.";

        /// <summary>
        /// exception code : 651
        /// </summary>
        public const int BAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 651;
        /// <summary>
        /// exception message : Error saving application options settings.
        /// </summary>
        public const string BAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error saving application options settings.";

        /// <summary>
        /// exception code : 1000
        /// </summary>
        public const int DAL_LOAD_OPTIONS_EXCEPTION_CODE = 1000;
        /// <summary>
        /// exception message : Error loading options.
        /// </summary>
        public const string DAL_LOAD_OPTIONS_EXCEPTION_MSG = "Error loading options.";

        /// <summary>
        /// exception code : 1001
        /// </summary>
        public const int DAL_SAVE_OPTIONS_EXCEPTION_CODE = 1001;
        /// <summary>
        /// exception message : Error saving options.
        /// </summary>
        public const string DAL_SAVE_OPTIONS_EXCEPTION_MSG = "Error saving options.";

        /// <summary>
        /// exception code : 1050
        /// </summary>
        public const int DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 1050;
        /// <summary>
        /// exception message : Error while saving data configuration.
        /// </summary>
        public const string DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration.";

        /// <summary>
        /// exception code : 1051
        /// </summary>
        public const int DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 1051;
        /// <summary>
        /// exception message : Error while loading data Configuration.
        /// </summary>
        public const string DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration.";

        /// <summary>
        /// exception code : 1052
        /// </summary>
        public const int DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 1052;
        /// <summary>
        /// exception message : Error while deleting data configuration.
        /// </summary>
        public const string DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration.";

        /// <summary>
        /// exception code : 1053
        /// </summary>
        public const int DAL_UPDATE_DATA_CONFIGURATION_EXCEPTION_CODE = 1053;
        /// <summary>
        /// exception message : Error while updating data Configuration.
        /// </summary>
        public const string DAL_DUPDATE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while updating data Configuration.";
        /// <summary>
        /// exception code : 1055
        /// </summary>
        public const int DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 1055;
        /// <summary>
        /// exception message :Error while loading SMTP configuration field.
        /// </summary>
        public const string DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMTP configuration fields through service.";

        /// <summary>
        /// exception code : 1056
        /// </summary>
        public const int DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1056;
        /// <summary>
        /// exception message : Error while saving SMTP configuration.
        /// </summary>
        public const string DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration through service.";

        /// <summary>
        /// exception code : 1057
        /// </summary>
        public const int DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 1057;
        /// <summary>
        /// exception message : Error while loading SMTP configuration.
        /// </summary>
        public const string DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP Configuration through service.";

        /// <summary>
        /// exception code : 1058
        /// </summary>
        public const int DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1058;
        /// <summary>
        /// exception message : Error while deleting SMTP configuration
        /// </summary>
        public const string DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP Configuration through service.";

        /// <summary>
        /// exception code : 1059
        /// </summary>
        public const int DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1059;
        /// <summary>
        /// exception message : Error while updating SMTP configuration.
        /// </summary>
        public const string DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMTP configuration through service.";

        /// <summary>
        /// exception code : 1060
        /// </summary>
        public const int DAL_SEND_TEST_EMAIL_EXCEPTION_CODE = 1060;
        /// <summary>
        /// exception message : Error while sending test mail.
        /// </summary>
        public const string DAL_SEND_TEST_EMAIL_EXCEPTION_MSG = "Error while sending test mail through service.";

        /// <summary>
        /// exception code : 1000
        /// </summary>
        public const int DAL_SAVE_BACKUP_SET_EXCEPTION_CODE = 1000;
        /// <summary>
        /// exception message : Error while adding backup set
        /// </summary>
        public const string DAL_SAVE_BACKUP_SET_EXCEPTION_MSG = "Error adding backup set through service.";

        /// <summary>
        /// exception code : 1002
        /// </summary>
        public const int DAL_UPDATE_STATUS_EXCEPTION_CODE = 1002;
        /// <summary>
        /// exception message : Error while updating status
        /// </summary>
        public const string DAL_UPDATE_STATUS_EXCEPTION_MSG = "Error while updating status through service.";

        /// <summary>
        /// exception code : 1003
        /// </summary>
        public const int DAL_SEL_BACKUP_SET_EXCEPTION_CODE = 1003;
        /// <summary>
        /// exception message : Error while listing backup set
        /// </summary>
        public const string DAL_SEL_BACKUP_SET_EXCEPTION_MSG = "Error listing backup set through service.";

        /// <summary>
        /// exception code : 1004
        /// </summary>
        public const int DAL_GET_BACKUP_SET_EXCEPTION_CODE = 1004;
        /// <summary>
        /// exception message : Error while fetching backup set
        /// </summary>
        public const string DAL_GET_BACKUP_SET_EXCEPTION_MSG = "Error fetching backup set through service.";

        /// <summary>
        /// exception code : 1005
        /// </summary>
        public const int DAL_DEL_BACKUP_SET_EXCEPTION_CODE = 1005;
        /// <summary>
        /// exception message : Error deleting backup set
        /// </summary>
        public const string DAL_DEL_BACKUP_SET_EXCEPTION_MSG = "Error deleting backup set through service.";

        /// <summary>
        /// exception code : 1006
        /// </summary>
        public const int DAL_UPD_BACKUP_SET_EXCEPTION_CODE = 1006;
        /// <summary>
        /// exception message : Error updating backup set
        /// </summary>
        public const string DAL_UPD_BACKUP_SET_EXCEPTION_MSG = "Error updating backup set through service.";

        /// <summary>
        /// exception code : 1008
        /// </summary>
        public const int DAL_IMPORT_BACKUP_SET_EXCEPTION_CODE = 1008;
        /// <summary>
        /// exception message : Error while importing backup set
        /// </summary>
        public const string DAL_IMPORT_BACKUP_SET_EXCEPTION_MSG = "Error importing backup set through service.";

        /// <summary>
        /// exception code : 1009
        /// </summary>
        public const int DAL_EXPORT_BACKUP_SET_EXCEPTION_CODE = 1009;
        /// <summary>
        /// exception message : Error while exporting backup set
        /// </summary>
        public const string DAL_EXPORT_BACKUP_SET_EXCEPTION_MSG = "Error exporting backup set.";
        /// <summary>
        /// exception code : 1007
        /// </summary>
        public const int DAL_GERERATE_DESC_EXCEPTION_CODE = 1007;
        /// <summary>
        /// exception message : Error while generating description
        /// </summary>
        public const string DAL_GERERATE_DESC_EXCEPTION_MSG = "Error while generating description through service.";

        /// <summary>
        /// exception code : 2000
        /// </summary>
        public const int DAL_SAVE_RESTORE_SET_EXCEPTION_CODE = 2000;
        /// <summary>
        /// exception message : Error adding restore set.
        /// </summary>
        public const string DAL_SAVE_RESTORE_SET_EXCEPTION_MSG = "Error adding restore set through service.";

        /// <summary>
        /// exception code : 2001
        /// </summary>
        public const int DAL_SEL_RESTORE_SET_EXCEPTION_CODE = 2001;
        /// <summary>
        /// exception message : Error listing restore set.
        /// </summary>
        public const string DAL_SEL_RESTORE_SET_EXCEPTION_MSG = "Error listing restore set through service.";

        /// <summary>
        /// exception code : 2002
        /// </summary>
        public const int DAL_GET_RESTORE_SET_EXCEPTION_CODE = 2002;
        /// <summary>
        /// exception message : Error while fetching restore set.
        /// </summary>
        public const string DAL_GET_RESTORE_SET_EXCEPTION_MSG = "Error fetching restore set through service.";

        /// <summary>
        /// exception code : 2003
        /// </summary>
        public const int DAL_DEL_RESTORE_SET_EXCEPTION_CODE = 2003;
        /// <summary>
        /// exception message : Error deleting restore set 
        /// </summary>
        public const string DAL_DEL_RESTORE_SET_EXCEPTION_MSG = "Error deleting restore set through service.";

        /// <summary>
        /// exception code : 2004
        /// </summary>
        public const int DAL_UPD_RESTORE_SET_EXCEPTION_CODE = 2004;
        /// <summary>
        /// exception message : Error updating restore set 
        /// </summary>
        public const string DAL_UPD_RESTORE_SET_EXCEPTION_MSG = "Error updating restore set through service.";

        /// <summary>
        /// exception code : 2005
        /// </summary>
        public const int DAL_IMPORT_RESTORE_SET_EXCEPTION_CODE = 2005;
        /// <summary>
        /// exception message : Error while importing restore set
        /// </summary>
        public const string DAL_IMPORT_RESTORE_SET_EXCEPTION_MSG = "Error importing restore set through service.";

        /// <summary>
        /// exception code : 2006
        /// </summary>
        public const int DAL_EXPORT_RESTORE_SET_EXCEPTION_CODE = 2006;
        /// <summary>
        /// exception message : Error while exporting restore set
        /// </summary>
        public const string DAL_EXPORT_RESTORE_SET_EXCEPTION_MSG = "Error exporting restore set through service.";

        /// <summary>
        /// exception code : 1251
        /// </summary>
        public const int DAL_SEL_HISTORY_EXCEPTION_CODE = 1251;
        /// <summary>
        /// exception message : Error listing history
        /// </summary>
        public const string DAL_SEL_HISTORY_EXCEPTION_MSG = "Error listing history through service.";

        /// <summary>
        /// exception code : 1252
        /// </summary>
        public const int DAL_GET_HISTORY_EXCEPTION_CODE = 1252;
        /// <summary>
        /// exception message : Error while fetching history
        /// </summary>
        public const string DAL_GET_HISTORY_EXCEPTION_MSG = "Error fetching  history through service.";

        /// <summary>
        /// exception code : 1253
        /// </summary>
        public const int DAL_DELETE_HISTORY_EXCEPTION_CODE = 1253;
        /// <summary>
        /// exception message : Error while deleteing history.
        /// </summary>
        public const string DAL_DELETE_HISTORY_EXCEPTION_MSG = "Error while deleting history through service.";

        /// <summary>
        /// exception code : 1450
        /// </summary>
        public const int DAL_GET_QUEUEDETAIL_EXCEPTION_CODE = 1450;
        /// <summary>
        /// exception message : Error while fetching queue detail.
        /// </summary>
        public const string DAL_GET_QUEUEDETAIL_EXCEPTION_MSG = "Error fetching queue detail through service.";

        /// <summary>
        /// exception code : 1451
        /// </summary>
        public const int DAL_SEL_QUEUEDETAIL_EXCEPTION_CODE = 1451;
        /// <summary>
        /// exception message : Error while listing queue detail.
        /// </summary>
        public const string DAL_SEL_QUEUEDETAIL_EXCEPTION_MSG = "Error  listing queue detail through service.";

        /// <summary>
        /// exception code : 1452
        /// </summary>
        public const int DAL_DELETE_QUEUEDETAIL_EXCEPTION_CODE = 1452;
        /// <summary>
        /// exception message : Error while deleteing queue detail
        /// </summary>
        public const string DAL_DELETE_QUEUEDETAIL_EXCEPTION_MSG = "Error deleting queue detail through service.";

        /// <summary>
        /// exception code : 1453
        /// </summary>
        public const int DAL_INS_QUEUEDETAIL_EXCEPTION_CODE = 1453;
        /// <summary>
        /// exception message : Error while adding queue detail.
        /// </summary>
        public const string DAL_INS_QUEUEDETAIL_EXCEPTION_MSG = "Error adding queue detail through service..";

        /// <summary>
        /// exception code : 1454
        /// </summary>
        public const int DAL_INS_QUEUEDETAIL_FILES_EXCEPTION_CODE = 1454;
        /// <summary>
        /// exception message : Error adding queue detail files
        /// </summary>
        public const string DAL_INS_QUEUEDETAIL_FILES_EXCEPTION_MSG = "Error adding queue detail files through service..";

        /// <summary>
        /// exception code : 1455
        /// </summary>
        public const int DAL_UPD_QUEUEDETAIL_FILES_EXCEPTION_CODE = 1455;
        /// <summary>
        /// exception message : Error while updateing queue detail files.
        /// </summary>
        public const string DAL_UPD_QUEUEDETAIL_FILES_EXCEPTION_MSG = "Error updating queue detail files through service..";

        /// <summary>
        /// exception code : 1456
        /// </summary>
        public const int DAL_SEL_QUEUEDETAIL_FILES_EXCEPTION_CODE = 1456;
        /// <summary>
        /// exception message : Error listing queue detail files.
        /// </summary>
        public const string DAL_SEL_QUEUEDETAIL_FILES_EXCEPTION_MSG = "Error  listing queue detail files through service.";

        /// <summary>
        /// exception code : 1457
        /// </summary>
        public const int DAL_DELETE_QUEUE_EXCEPTION_CODE = 1457;
        /// <summary>
        /// exception message : Error deleting queue.
        /// </summary>
        public const string DAL_DELETE_QUEUE_EXCEPTION_MSG = "Error while deleteing queue through service.";

        /// <summary>
        /// exception code : 1250
        /// </summary>
        public const int DAL_SERIALIZE_DATA_EXCEPTION_CODE = 1250;
        /// <summary>
        /// exception message : Error while serialize data.
        /// </summary>
        public const string DAL_SERIALIZE_DATA_EXCEPTION_MSG = "Error while serialize data.";

        /// <summary>
        /// exception code : 1251
        /// </summary>
        public const int DAL_DESERIALIZE_CACHE_EXCEPTION_CODE = 1251;
        /// <summary>
        /// exception message : Error deserializing cache.
        /// </summary>
        public const string DAL_DESERIALIZE_CACHE_EXCEPTION_MSG = "Error deserializing cache.";

        /// <summary>
        /// exception code : 1252
        /// </summary>
        public const int DAL_SERIALIZE_CACHE_EXCEPTION_CODE = 1252;
        /// <summary>
        /// exception message : Error serializing cache.
        /// </summary>
        public const string DAL_SERIALIZE_CACHE_EXCEPTION_MSG = "Error serializing cache.";

        /// <summary>
        /// exception code : 1253
        /// </summary>
        public const int DAL_ENCRYPT_CACHE_EXCEPTION_CODE = 1253;
        /// <summary>
        /// exception message : Error encrypting cache.
        /// </summary>
        public const string DAL_ENCRYPT_CACHE_EXCEPTION_MSG = "Error encrypting cache.";

        /// <summary>
        /// exception code : 1254
        /// </summary>
        public const int DAL_DECRYPT_CACHE_EXCEPTION_CODE = 1254;
        /// <summary>
        /// exception message : Error decrypting cache.
        /// </summary>
        public const string DAL_DECRYPT_CACHE_EXCEPTION_MSG = "Error decrypting cache.";

        /// <summary>
        /// exception code : 1255
        /// </summary>
        public const int DAL_LOAD_CACHE_EXCEPTION_CODE = 1255;
        /// <summary>
        /// exception message : Error loading cache.
        /// </summary>
        public const string DAL_LOAD_CACHE_EXCEPTION_MSG = "Error loading cache.";

        /// <summary>
        /// exception code : 1256
        /// </summary>
        public const int DAL_SAVE_CACHE_EXCEPTION_CODE = 1256;
        /// <summary>
        /// exception message : Error saving cache.
        /// </summary>
        public const string DAL_SAVE_CACHE_EXCEPTION_MSG = "Error saving cache.";

        /// <summary>
        /// exception code : 1257
        /// </summary>
        public const int DAL_APPLY_SERVICE_SETTINGS_EXCEPTION_CODE = 1257;
        /// <summary>
        /// exception message : Error applying service settings.
        /// </summary>
        public const string DAL_APPLY_SERVICE_SETTINGS_EXCEPTION_MSG = "Error applying service settings.";

        /// <summary>
        /// exception code : 1400
        /// </summary>
        public const int DAL_LOAD_SCHEDULES_EXCEPTION_CODE = 1400;
        /// <summary>
        /// exception message : Error while loading schedule from database.
        /// </summary>
        public const string DAL_LOAD_SCHEDULES_EXCEPTION_MSG = "Error while loading schedule from database.";

        /// <summary>
        /// exception code : 1401
        /// </summary>
        public const int DAL_SAVE_SCHEDULES_EXCEPTION_CODE = 1401;
        /// <summary>
        /// exception message : Error while saving schedule to database.
        /// </summary>
        public const string DAL_SAVE_SCHEDULES_EXCEPTION_MSG = "Error while saving schedule to database.";

        /// <summary>
        /// exception code : 1402
        /// </summary>
        public const int DAL_DELETE_SCHEDULES_EXCEPTION_CODE = 1402;
        /// <summary>
        /// exception message : Error while deleting schedule from database.
        /// </summary>
        public const string DAL_DELETE_SCHEDULES_EXCEPTION_MSG = "Error while deleting schedule from database.";

        /// <summary>
        /// exception code : 1350
        /// </summary>
        public const int DAL_LOAD_DATABASE_EXCEPTION_CODE = 1350;
        /// <summary>
        /// exception message : Error loading database settings through service.
        /// </summary>
        public const string DAL_LOAD_DATABASE_EXCEPTION_MSG = "Error loading database settings through service.";

        /// <summary>
        /// exception code : 1351
        /// </summary>
        public const int DAL_SAVE_DATABASE_EXCEPTION_CODE = 1351;
        /// <summary>
        /// exception message : Error saving database settings.
        /// </summary>
        public const string DAL_SAVE_DATABASE_EXCEPTION_MSG = "Error saving database settings through service.";

        /// <summary>
        /// exception code : 1550
        /// </summary>
        public const int DAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 1550;
        /// <summary>
        /// exception message : Error loading application options settings through service.
        /// </summary>
        public const string DAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error loading application options settings through service.";

        /// <summary>
        /// exception code : 1551
        /// </summary>
        public const int DAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE = 1551;
        /// <summary>
        /// exception message : Error saving application options settings.
        /// </summary>
        public const string DAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_MSG = "Error saving application options settings through service.";

        #endregion Public Constant(s)
    }
}
