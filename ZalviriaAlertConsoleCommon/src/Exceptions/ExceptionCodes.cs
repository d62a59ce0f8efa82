/*
 * Defines a flat catalogue of numeric error codes, with every code constant followed directly by a
 * message string, for the alert console's application, business (BAL) and data (DAL) layers.
 * Entries are grouped first by layer and then by screen or window. Application configuration uses
 * the low hundreds, BAL codes start at 250 and DAL codes start at 1000. Callers reference the
 * constants by type name to tag a failure with a number and a readable text. The class holds no
 * state and runs no logic; every value is a compile-time constant.
 */
namespace Zalviria.Alert.Console.Common.Exceptions
{
    /// <summary>
    /// Only const members are declared, so the type carries no instance data and is used through
    /// its name, as in ExceptionCodes.BAL_SAVE_ALERT_EXCEPTION_CODE. C# copies const values into
    /// every assembly that reads them at compile time. A changed number or message therefore
    /// reaches another project only after that project is rebuilt. Because the codes are constants,
    /// they can also be used as case labels in a switch over an error number.
    /// </summary>
    public class ExceptionCodes
    {

        #region Application Config

        /// <summary>
        /// Application-level codes run from 100 to 110 in steps of one and carry no BAL or DAL
        /// prefix. They cover setup and environment failures: registry, cache, configuration
        /// loading, licensing, connectivity and repair.
        /// </summary>
        public const int CONFIGURE_REGISTRY_EXCEPTION_CODE = 100;
        public const string CONFIGURE_REGISTRY_EXCEPTION_MSG = "Error configuring application registry.";

        /// <summary>
        /// This is the general cache failure. The DAL section further down has separate codes for
        /// the individual cache steps (serialize, deserialize, encrypt, decrypt, load, save), and
        /// those name the exact stage that failed.
        /// </summary>
        public const int UPDATE_CACHE_EXCEPTION_CODE = 101;
        public const string UPDATE_CACHE_EXCEPTION_MSG = "Error updating application cache.";

        public const int LOAD_CONFIGURATION_GUID_EXCEPTION_CODE = 102;
        public const string LOAD_CONFIGURATION_GUID_EXCEPTION_MSG = "Error loading configuration guide.";

        /// <summary>
        /// Code 103 covers failure of the license check itself. The activation and seat-count
        /// outcomes below use their own codes, 106 to 109.
        /// </summary>
        public const int CHECK_APPLICATION_LICENSE_EXCEPTION_CODE = 103;
        public const string CHECK_APPLICATION_LICENSE_EXCEPTION_MSG = "Error validating application license.";

        /// <summary>
        /// The two \r\n pairs put a blank line between the failure sentence and the advice sentence
        /// when the text is shown with Windows line breaks. The same layout appears in the other
        /// multi-sentence messages in this block.
        /// </summary>
        public const int INTERNET_CONNECTION_EXCEPTION_CODE = 104;
        public const string INTERNET_CONNECTION_EXCEPTION_MSG = "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.";

        /// <summary>
        /// Code 105 differs from 104 in what could not be reached: the local service rather than
        /// the internet. The two messages give matching advice, each naming what to start again.
        /// </summary>
        public const int SERVICE_CONNECTION_EXCEPTION_CODE = 105;
        public const string SERVICE_CONNECTION_EXCEPTION_MSG = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";

        /// <summary>
        /// Codes 106 and 107 separate a failed trial activation from a failed full activation. Both
        /// messages use the product name directly.
        /// </summary>
        public const int ACTIVATE_TRIAL_EXCEPTION_CODE = 106;
        public const string ACTIVATE_TRIAL_EXCEPTION_MSG = "Zalviria Alert trial could not be activated.";

        public const int ACTIVATE_LICENSE_EXCEPTION_CODE = 107;
        public const string ACTIVATE_LICENSE_EXCEPTION_MSG = "Zalviria Alert could not be activated.";

        /// <summary>
        /// Unlike 106 and 107, which report an activation attempt that failed, code 108's text says
        /// the product has not been activated yet. It asks the user to do that before going
        /// further.
        /// </summary>
        public const int ACTIVATE_PRODUCT_EXCEPTION_CODE = 108;
        public const string ACTIVATE_PRODUCT_EXCEPTION_MSG = "Zalviria Alert is not licensed.\r\n\r\nPlease activate the product before you start using it.";

        /// <summary>
        /// Despite the validate wording of the name, the message tells the user that every license
        /// has been consumed and more must be bought for more users to connect. A failure raised
        /// with 109 is therefore worded to the user as a seat limit.
        /// </summary>
        public const int VALIDATE_LICENSE_EXCEPTION_CODE = 109;
        public const string VALIDATE_LICENSE_EXCEPTION_MSG = "You have consumed all your Zalviria Alert licenses.\r\n\r\nPlease purchase more licenses to allow more users to connect.";

        /// <summary>
        /// Code 110 closes the application-config block. Its advice is a full uninstall and
        /// reinstall rather than a retry.
        /// </summary>
        public const int REPAIR_APPLICATION_EXCEPTION_CODE = 110;
        public const string REPAIR_APPLICATION_EXCEPTION_MSG = "Could not repair the application.\r\n\r\nPlease uninstall and then install the application again.";

        #endregion

        #region Business Abstraction Layer

        #region Options Screen

        /// <summary>
        /// The BAL options codes are 250 and 251. Their texts match DAL 1000 and 1001 word for
        /// word, so only the number shows which layer raised the error.
        /// </summary>
        public const int BAL_LOAD_OPTIONS_EXCEPTION_CODE = 250;
        public const string BAL_LOAD_OPTIONS_EXCEPTION_MSG = "Error loading options.";

        public const int BAL_SAVE_OPTIONS_EXCEPTION_CODE = 251;
        public const string BAL_SAVE_OPTIONS_EXCEPTION_MSG = "Error saving options.";

        /// <summary>
        /// Code 276 sits inside the Options region, well above the 250 and 251 next to it. Its text
        /// is identical to DAL_SERIALIZE_DATA_EXCEPTION_MSG, so again the code is what tells the
        /// layers apart.
        /// </summary>
        public const int BAL_SERIALIZE_DATA_EXCEPTION_CODE = 276;
        public const string BAL_SERIALIZE_DATA_EXCEPTION_MSG = "Error while serialize data.";

        #endregion Options Screen

        #region Data Configuration Screen

        /// <summary>
        /// The Data Configuration screen uses 300 to 303 in the order fields, save, load, delete.
        /// The DAL messages for the same operations add the suffix "through service".
        /// </summary>
        public const int BAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_CODE = 300;
        public const string BAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading data configuration fields.";

        public const int BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 301;
        public const string BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration.";

        public const int BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 302;
        public const string BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data configuration.";

        public const int BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 303;
        public const string BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data configuration.";

        #endregion Data Configuration Screen

        #region SMTP Configuration Screen

        /// <summary>
        /// SMTP configuration continues the same hundred at 304 to 309. It follows the fields,
        /// save, load, delete order of the data configuration block and then adds usage and
        /// test-mail entries.
        /// </summary>
        public const int BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 304;
        public const string BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while SMTP configuration fields.";

        public const int BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 305;
        public const string BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration.";

        public const int BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 306;
        public const string BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP configuration.";

        public const int BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 307;
        public const string BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP configuration.";

        /// <summary>
        /// Code 308 covers reading SMTP usage. The DAL counterpart is
        /// DAL_LOAD_SMTP_USAGE_EXCEPTION_CODE (1060).
        /// </summary>
        public const int BAL_LOAD_SMTP_USAGE_EXCEPTION_CODE = 308;
        public const string BAL_LOAD_SMTP_USAGE_EXCEPTION_MSG = "Error while loading SMTP usage.";

        /// <summary>
        /// Code 309 is for a failed test mail sent from the SMTP screen. The DAL side uses 1061 for
        /// the same step.
        /// </summary>
        public const int BAL_SEND_TEST_EMAIL_EXCEPTION_CODE = 309;
        public const string BAL_SEND_TEST_EMAIL_EXCEPTION_MSG = "Error while sending test mail.";

        #endregion SMTP Configuration Screen

        #region Send Alert Screen

        /// <summary>
        /// The Send Alert screen has the largest BAL block, 350 to 362. It covers alert CRUD,
        /// description generation, locking, status, drafts, sending and document files. For
        /// example, a save failure is 350 here and 1101 in the DAL block.
        /// </summary>
        public const int BAL_SAVE_ALERT_EXCEPTION_CODE = 350;
        public const string BAL_SAVE_ALERT_EXCEPTION_MSG = "Error while saving alert.";

        public const int BAL_LOAD_ALERT_EXCEPTION_CODE = 351;
        public const string BAL_LOAD_ALERT_EXCEPTION_MSG = "Error while loading alerts.";

        public const int BAL_DELETE_ALERT_EXCEPTION_CODE = 352;
        public const string BAL_DELETE_ALERT_EXCEPTION_MSG = "Error while deleting alert.";

        /// <summary>
        /// Code 353 has no DAL counterpart in this class. Description generation shows up only at
        /// the business layer.
        /// </summary>
        public const int BAL_GERERATE_DESC_EXCEPTION_CODE = 353;
        public const string BAL_GERERATE_DESC_EXCEPTION_MSG = "Error while generating description.";

        /// <summary>
        /// Codes 354 and 355 cover reading and updating a lock. In the DAL block these operations
        /// are 1106 and 1107.
        /// </summary>
        public const int BAL_GET_LOCK_EXCEPTION_CODE = 354;
        public const string BAL_GET_LOCK_EXCEPTION_MSG = "Error while getting lock.";

        public const int BAL_UPDATE_LOCK_EXCEPTION_CODE = 355;
        public const string BAL_UPDATE_LOCK_EXCEPTION_MSG = "Error while updating lock.";

        /// <summary>
        /// Code 356 is a general status update. Code 362 below is the separate code for the Send
        /// Alert status.
        /// </summary>
        public const int BAL_UPDATE_STATUS_EXCEPTION_CODE = 356;
        public const string BAL_UPDATE_STATUS_EXCEPTION_MSG = "Error while updating status.";

        /// <summary>
        /// Drafts have their own save, load and delete codes, 357 to 359. These sit beside the
        /// alert codes rather than reusing them.
        /// </summary>
        public const int BAL_SAVE_DRAFT_EXCEPTION_CODE = 357;
        public const string BAL_SAVE_DRAFT_EXCEPTION_MSG = "Error while saving draft.";

        public const int BAL_LOAD_DRAFT_EXCEPTION_CODE = 358;
        public const string BAL_LOAD_DRAFT_EXCEPTION_MSG = "Error while loading draft.";

        public const int BAL_DELETE_DRAFT_EXCEPTION_CODE = 359;
        public const string BAL_DELETE_DRAFT_EXCEPTION_MSG = "Error while deleting draft.";

        /// <summary>
        /// Code 360 marks a failure while sending an alert. The DAL counterpart at 1105 words the
        /// same step as sending mail.
        /// </summary>
        public const int BAL_SENDING_ALERT_EXCEPTION_CODE = 360;
        public const string BAL_SENDING_ALERT_EXCEPTION_MSG = "Error while sending alert.";

        /// <summary>
        /// Code 361 covers updating a document file attached to the alert workflow. The DAL block
        /// uses 1111 for it.
        /// </summary>
        public const int BAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE = 361;
        public const string BAL_UPDATE_DOCUMENT_FILE_EXCEPTION_MSG = "Error while updating document file.";

        /// <summary>
        /// The text of code 362 is identical to DAL_UPDATE_SEND_ALERT_STATUS_EXCEPTION_MSG, which
        /// has no "through service" suffix. Only the code separates the two layers here.
        /// </summary>
        public const int BAL_UPDATE_SEND_ALERT_STATUS_EXCEPTION_CODE = 362;
        public const string BAL_UPDATE_SEND_ALERT_STATUS_EXCEPTION_MSG = "Error while updating Send Alert status.";

        #endregion send Alert Screen
        #region Contacts Screen

        /// <summary>
        /// Contacts use 400 to 405 in the order fields, save, load, delete, update, import.
        /// </summary>
        public const int BAL_LOAD_CONTACT_FIELD_EXCEPTION_CODE = 400;
        public const string BAL_LOAD_CONTACT_FIELD_EXCEPTION_MSG = "Error while loading contact fields.";

        public const int BAL_SAVE_CONTACT_EXCEPTION_CODE = 401;
        public const string BAL_SAVE_CONTACT_EXCEPTION_MSG = "Error while saving contact.";

        public const int BAL_LOAD_CONTACT_EXCEPTION_CODE = 402;
        public const string BAL_LOAD_CONTACT_EXCEPTION_MSG = "Error while loading contact.";

        public const int BAL_DELETE_CONTACT_EXCEPTION_CODE = 403;
        public const string BAL_DELETE_CONTACT_EXCEPTION_MSG = "Error while deleting contact.";

        public const int BAL_UPDATE_CONTACT_EXCEPTION_CODE = 404;
        public const string BAL_UPDATE_CONTACT_EXCEPTION_MSG = "Error while updating contact.";

        /// <summary>
        /// Code 405 covers importing contacts. It is the only import operation in the catalogue.
        /// </summary>
        public const int BAL_IMPORT_CONTACT_EXCEPTION_CODE = 405;
        public const string BAL_IMPORT_CONTACT_EXCEPTION_MSG = "Error while importing contact.";
        #endregion Contacts Screen

        #region Groups Editor Screen

        /// <summary>
        /// The Groups Editor uses 450 to 453. The DAL side adds an update code (1204) that has no
        /// BAL entry here.
        /// </summary>
        public const int BAL_LOAD_GROUP_FIELD_EXCEPTION_CODE = 450;
        public const string BAL_LOAD_GROUP_FIELD_EXCEPTION_MSG = "Error while loading group fields.";

        public const int BAL_SAVE_GROUP_EXCEPTION_CODE = 451;
        public const string BAL_SAVE_GROUP_EXCEPTION_MSG = "Error while saving group.";

        public const int BAL_LOAD_GROUP_EXCEPTION_CODE = 452;
        public const string BAL_LOAD_GROUP_EXCEPTION_MSG = "Error while loading groups.";

        public const int BAL_DELETE_GROUP_EXCEPTION_CODE = 453;
        public const string BAL_DELETE_GROUP_EXCEPTION_MSG = "Error while deleting group.";

        #endregion Groups Editor Screen

        #region History Viewer Screen

        /// <summary>
        /// History Viewer codes run from 500 to 502.
        /// </summary>
        public const int BAL_LOAD_HISTORY_FIELD_EXCEPTION_CODE = 500;
        public const string BAL_LOAD_HISTORY_FIELD_EXCEPTION_MSG = "Error while loading group fields through service.";

        public const int BAL_LOAD_HISTORY_EXCEPTION_CODE = 501;
        public const string BAL_LOAD_HISTORY_EXCEPTION_MSG = "Error while loading history.";

        public const int BAL_DELETE_HISTORY_EXCEPTION_CODE = 502;
        public const string BAL_DELETE_HISTORY_EXCEPTION_MSG = "Error while deleting history.";

        #endregion History Viewer Screen

        #region Selection Window

        /// <summary>
        /// The Selection Window codes, 550 to 556, cover list lookups for companies, accounts,
        /// groups, account mail, item groups, items and material centers. The DAL block repeats
        /// them one for one from 1300.
        /// </summary>
        public const int BAL_SEL_COMPANY_EXCEPTION_CODE = 550;
        public const string BAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing companies.";

        public const int BAL_SEL_ACCOUNT_EXCEPTION_CODE = 551;
        public const string BAL_SEL_ACCOUNT_EXCEPTION_MSG = "Error listing accounts.";

        public const int BAL_SEL_GROUP_EXCEPTION_CODE = 552;
        public const string BAL_SEL_GROUP_EXCEPTION_MSG = "Error listing groups.";

        /// <summary>
        /// Code 553 fetches a single account's mail rather than listing records. Its text says
        /// "getting" where the neighbouring entries say "listing".
        /// </summary>
        public const int BAL_SEL_ACCOUNT_MAIL_EXCEPTION_CODE = 553;
        public const string BAL_SEL_ACCOUNT_MAIL_EXCEPTION_MSG = "Error while getting account mail.";

        public const int BAL_SEL_ITEM_GROUP_EXCEPTION_CODE = 554;
        public const string BAL_SEL_ITEM_GROUP_EXCEPTION_MSG = "Error listing item group.";

        public const int BAL_SEL_ITEM_EXCEPTION_CODE = 555;
        public const string BAL_SEL_ITEM_EXCEPTION_MSG = "Error listing items.";

        public const int BAL_SEL_MATERIAL_CENTER_EXCEPTION_CODE = 556;
        public const string BAL_SEL_MATERIAL_CENTER_EXCEPTION_MSG = "Error listing material center.";

        /// <summary>
        /// This database-connection test is declared in the Selection Window region next to the
        /// list lookups.
        /// </summary>
        public const int BAL_TEST_CONNECTION_EXCEPTION_CODE = 1307;
        public const string BAL_TEST_CONNECTION_EXCEPTION_MSG = "Error while testing database connection.";

        #endregion Selection Window

        #region Database Screen

        /// <summary>
        /// Database settings load and save use 600 and 601. The DAL pair is 1350 and 1351.
        /// </summary>
        public const int BAL_LOAD_DATABASE_EXCEPTION_CODE = 600;
        public const string BAL_LOAD_DATABASE_EXCEPTION_MSG = "Error loading database settings.";

        public const int BAL_SAVE_DATABASE_EXCEPTION_CODE = 601;
        public const string BAL_SAVE_DATABASE_EXCEPTION_MSG = "Error saving database settings.";

        #endregion Database Screen

        #region SMS Configuration Screen

        /// <summary>
        /// SMS configuration uses 650 to 656. It follows the same fields, save, load, delete order
        /// as SMTP, with update, usage and test-message entries added.
        /// </summary>
        public const int BAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_CODE = 650;
        public const string BAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMS configuration.";

        public const int BAL_SAVE_SMS_CONFIGURATION_EXCEPTION_CODE = 651;
        public const string BAL_SAVE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMS configuration.";

        public const int BAL_LOAD_SMS_CONFIGURATION_EXCEPTION_CODE = 652;
        public const string BAL_LOAD_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMS Configuration.";

        public const int BAL_DELETE_SMS_CONFIGURATION_EXCEPTION_CODE = 653;
        public const string BAL_DELETE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMS Configuration.";

        public const int BAL_UPDATE_SMS_CONFIGURATION_EXCEPTION_CODE = 654;
        public const string BAL_UPDATE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMS configuration.";

        public const int BAL_LOAD_SMS_USAGE_EXCEPTION_CODE = 655;
        public const string BAL_LOAD_SMS_USAGE_EXCEPTION_MSG = "Error while updating SMS usage.";

        /// <summary>
        /// Code 656 is the SMS counterpart of the SMTP test-mail code 309.
        /// </summary>
        public const int BAL_SENDING_TEST_MESSAGE_EXCEPTION_CODE = 656;
        public const string BAL_SENDING_TEST_MESSAGE_EXCEPTION_MSG = "Error while sending test message.";

        #endregion SMS Configuration Screen

        #region Upload Window

        /// <summary>
        /// These are the upload window's queue load and delete codes.
        /// </summary>
        public const int BAL_LOAD_QUEUE_EXCEPTION_CODE = 700;
        public const string BAL_LOAD_QUEUE_EXCEPTION_MSG = "Error while loading queue.";

        public const int BAL_DELETE_QUEUE_EXCEPTION_CODE = 700;
        public const string BAL_DELETE_QUEUE_EXCEPTION_MSG = "Error while deleting queue.";

        #endregion Upload Window

        #region Templates Screen

        /// <summary>
        /// Templates use 750 to 753 in the same fields, save, load, delete order as the other
        /// editor screens.
        /// </summary>
        public const int BAL_LOAD_TEMPLATE_FIELD_EXCEPTION_CODE = 750;
        public const string BAL_LOAD_TEMPLATE_FIELD_EXCEPTION_MSG = "Error while loading template fields.";

        public const int BAL_SAVE_TEMPLATE_EXCEPTION_CODE = 751;
        public const string BAL_SAVE_TEMPLATE_EXCEPTION_MSG = "Error while saving template.";

        public const int BAL_LOAD_TEMPLATE_EXCEPTION_CODE = 752;
        public const string BAL_LOAD_TEMPLATE_EXCEPTION_MSG = "Error while loading template.";

        public const int BAL_DELETE_TEMPLATE_EXCEPTION_CODE = 753;
        public const string BAL_DELETE_TEMPLATE_EXCEPTION_MSG = "Error while deleting template.";

        #endregion Templates Screen

        #region About File

        /// <summary>
        /// The About File codes, 800 and 801, cover reading and writing the security file. They are
        /// the last entries in the BAL section.
        /// </summary>
        public const int BAL_LOAD_SECURITY_FILE_INFO_EXCEPTION_CODE = 800;
        public const string BAL_LOAD_SECURITY_FILE_INFO_EXCEPTION_MSG = "Error while loading security file.";

        public const int BAL_SAVE_SECURITY_FILE_INFO_EXCEPTION_CODE = 801;
        public const string BAL_SAVE_SECURITY_FILE_INFO_EXCEPTION_MSG = "Error while saving security file.";

        #endregion About File

        #endregion Business Abstraction Layer

        #region Data Abstraction Layer

        #region Options Screen

        /// <summary>
        /// The DAL section starts at 1000. Unlike most DAL messages, these two options texts have
        /// no "through service" suffix and match the BAL options text exactly.
        /// </summary>
        public const int DAL_LOAD_OPTIONS_EXCEPTION_CODE = 1000;
        public const string DAL_LOAD_OPTIONS_EXCEPTION_MSG = "Error loading options.";

        public const int DAL_SAVE_OPTIONS_EXCEPTION_CODE = 1001;
        public const string DAL_SAVE_OPTIONS_EXCEPTION_MSG = "Error saving options.";

        #endregion Options Screen

        #region Data Configuration Screen

        /// <summary>
        /// These are the DAL counterparts to the BAL data configuration codes. Beyond save, load
        /// and delete, they add an update code (1054).
        /// </summary>
        public const int DAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_CODE = 1150;
        public const string DAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading data configuration fields through service.";

        public const int DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 1051;
        public const string DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration through service.";

        public const int DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 1052;
        public const string DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration through service.";

        public const int DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 1053;
        public const string DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration through service.";

        public const int DAL_UPDATE_DATA_CONFIGURATION_EXCEPTION_CODE = 1054;
        public const string DAL_DUPDATE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while updating data Configuration through service.";

        #endregion Data Configuration Screen

        #region SMTP Configuration Screen

        /// <summary>
        /// The SMTP configuration DAL codes add an update entry (1059) that has no BAL counterpart
        /// in this class.
        /// </summary>
        public const int DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 1155;
        public const string DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMTP configuration fields through service.";

        public const int DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1056;
        public const string DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration through service.";

        public const int DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 1057;
        public const string DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP Configuration through service.";

        public const int DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1058;
        public const string DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP Configuration through service.";

        public const int DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1059;
        public const string DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMTP configuration through service.";

        /// <summary>
        /// Code 1060 is the DAL side of BAL_LOAD_SMTP_USAGE_EXCEPTION_CODE.
        /// </summary>
        public const int DAL_LOAD_SMTP_USAGE_EXCEPTION_CODE = 1060;
        public const string DAL_SMTP_USAGE_EXCEPTION_MSG = "Error while updating SMTP usage through service.";

        public const int DAL_SEND_TEST_EMAIL_EXCEPTION_CODE = 1061;
        public const string DAL_SEND_TEST_EMAIL_EXCEPTION_MSG = "Error while sending test mail through service.";

        #endregion SMTP Configuration Screen

        #region Send Alert Screen

        /// <summary>
        /// Send Alert DAL codes run from 1101 to 1112. They add an update-alert code (1104) but
        /// have no entry for description generation.
        /// </summary>
        public const int DAL_SAVE_ALERT_EXCEPTION_CODE = 1101;
        public const string DAL_SAVE_ALERT_EXCEPTION_MSG = "Error while saving alert through service.";

        public const int DAL_LOAD_ALERT_EXCEPTION_CODE = 1102;
        public const string DAL_LOAD_ALERT_EXCEPTION_MSG = "Error while loading alert through service.";

        public const int DAL_DELETE_ALERT_EXCEPTION_CODE = 1103;
        public const string DAL_DELETE_ALERT_EXCEPTION_MSG = "Error while deleting alert through service.";

        public const int DAL_UPDATE_ALERT_EXCEPTION_CODE = 1104;
        public const string DAL_UPDATE_ALERT_EXCEPTION_MSG = "Error while updating alert through service.";

        /// <summary>
        /// The text of code 1105 reports a mail-sending failure. The BAL text for the same step, at
        /// 360, reports an alert-sending failure.
        /// </summary>
        public const int DAL_SENDING_ALERT_EXCEPTION_CODE = 1105;
        public const string DAL_SENDING_ALERT_EXCEPTION_MSG = "Error while sending mail through service.";

        /// <summary>
        /// These lock operations pair with BAL 354 and 355.
        /// </summary>
        public const int DAL_GET_LOCK_EXCEPTION_CODE = 1106;
        public const string DAL_GET_LOCK_EXCEPTION_MSG = "Error while getting lock through service.";

        public const int DAL_UPDATE_LOCK_EXCEPTION_CODE = 1107;
        public const string DAL_UPDATE_LOCK_EXCEPTION_MSG = "Error while updating lock through service.";

        public const int DAL_UPDATE_STATUS_EXCEPTION_CODE = 1107;
        public const string DAL_UPDATE_STATUS_EXCEPTION_MSG = "Error while updating status through service.";

        /// <summary>
        /// Draft save, load and delete use 1108 to 1110, matching BAL 357 to 359.
        /// </summary>
        public const int DAL_SAVE_DRAFT_EXCEPTION_CODE = 1108;
        public const string DAL_SAVE_DRAFT_EXCEPTION_MSG = "Error while saving draft through service.";

        public const int DAL_LOAD_DRAFT_EXCEPTION_CODE = 1109;
        public const string DAL_LOAD_DRAFT_EXCEPTION_MSG = "Error while loading draft through service.";

        public const int DAL_DELETE_DRAFT_EXCEPTION_CODE = 1110;
        public const string DAL_DELETE_DRAFT_EXCEPTION_MSG = "Error while deleting draft through service.";

        public const int DAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE = 1111;
        public const string DAL_UPDATE_DOCUMENT_FILE_EXCEPTION_MSG = "Error while updating document file through service.";

        /// <summary>
        /// The text of code 1112 has no "through service" suffix. It reads exactly like
        /// BAL_UPDATE_SEND_ALERT_STATUS_EXCEPTION_MSG.
        /// </summary>
        public const int DAL_UPDATE_SEND_ALERT_STATUS_EXCEPTION_CODE = 1112;
        public const string DAL_UPDATE_SEND_ALERT_STATUS_EXCEPTION_MSG = "Error while updating Send Alert status.";

        #endregion send Alert Screen
        #region Contacts Screen

        /// <summary>
        /// Contacts DAL codes run from 1150 to 1154. They cover fields, save, load, delete and
        /// update, with no import entry.
        /// </summary>
        public const int DAL_LOAD_CONTACT_FIELD_EXCEPTION_CODE = 1150;
        public const string DAL_LOAD_CONTACT_FIELD_EXCEPTION_MSG = "Error while loading contact fields through service.";

        public const int DAL_SAVE_CONTACT_EXCEPTION_CODE = 1151;
        public const string DAL_SAVE_CONTACT_EXCEPTION_MSG = "Error while saving contact through service.";

        public const int DAL_LOAD_CONTACT_EXCEPTION_CODE = 1152;
        public const string DAL_LOAD_CONTACT_EXCEPTION_MSG = "Error while loading contact through service.";

        public const int DAL_DELETE_CONTACT_EXCEPTION_CODE = 1153;
        public const string DAL_DELETE_CONTACT_EXCEPTION_MSG = "Error while deleting contact through service.";

        public const int DAL_UPDATE_CONTACT_EXCEPTION_CODE = 1154;
        public const string DAL_UPDATE_CONTACT_EXCEPTION_MSG = "Error while updating contact through service.";

        #endregion Contacts Screen

        #region Groups Editor Screen

        /// <summary>
        /// Groups DAL codes run from 1200 to 1204 and include the update operation.
        /// </summary>
        public const int DAL_LOAD_GROUP_FIELD_EXCEPTION_CODE = 1200;
        public const string DAL_LOAD_GROUP_FIELD_EXCEPTION_MSG = "Error while loading group fields through service.";

        public const int DAL_SAVE_GROUP_EXCEPTION_CODE = 1201;
        public const string DAL_SAVE_GROUP_EXCEPTION_MSG = "Error while saving group through service.";

        public const int DAL_LOAD_GROUP_EXCEPTION_CODE = 1202;
        public const string DAL_LOAD_GROUP_EXCEPTION_MSG = "Error while loading groups through service.";

        public const int DAL_DELETE_GROUP_EXCEPTION_CODE = 1203;
        public const string DAL_DELETE_GROUP_EXCEPTION_MSG = "Error while deleting group through service.";

        public const int DAL_UPDATE_GROUP_EXCEPTION_CODE = 1204;
        public const string DAL_UPDATE_GROUP_EXCEPTION_MSG = "Error while updating group through service.";

        #endregion Groups Editor Screen

        #region History Viewer Screen

        /// <summary>
        /// These are the history DAL codes for loading fields, loading entries and deleting.
        /// </summary>
        public const int DAL_LOAD_HISTORY_FIELD_EXCEPTION_CODE = 1251;
        public const string DAL_LOAD_HISTORY_FIELD_EXCEPTION_MSG = "Error while loading group fields through service.";

        public const int DAL_LOAD_HISTORY_EXCEPTION_CODE = 1252;
        public const string DAL_LOAD_HISTORY_EXCEPTION_MSG = "Error while loading history through service.";

        public const int DAL_DELETE_HISTORY_EXCEPTION_CODE = 1253;
        public const string DAL_DELETE_HISTORY_EXCEPTION_MSG = "Error while deleting history through service.";

        /// <summary>
        /// From here the History Viewer region also holds general data-layer codes: data
        /// serialization, cache handling and service settings. Their texts carry no "through
        /// service" suffix.
        /// </summary>
        public const int DAL_SERIALIZE_DATA_EXCEPTION_CODE = 1250;
        public const string DAL_SERIALIZE_DATA_EXCEPTION_MSG = "Error while serialize data.";

        /// <summary>
        /// The cache has separate codes for deserializing and serializing, encrypting and
        /// decrypting, and loading and saving. A caller can name the exact step of a cache read or
        /// write that failed.
        /// </summary>
        public const int DAL_DESERIALIZE_CACHE_EXCEPTION_CODE = 1251;
        public const string DAL_DESERIALIZE_CACHE_EXCEPTION_MSG = "Error deserializing cache.";

        public const int DAL_SERIALIZE_CACHE_EXCEPTION_CODE = 1252;
        public const string DAL_SERIALIZE_CACHE_EXCEPTION_MSG = "Error serializing cache.";

        public const int DAL_ENCRYPT_CACHE_EXCEPTION_CODE = 1253;
        public const string DAL_ENCRYPT_CACHE_EXCEPTION_MSG = "Error encrypting cache.";

        public const int DAL_DECRYPT_CACHE_EXCEPTION_CODE = 1254;
        public const string DAL_DECRYPT_CACHE_EXCEPTION_MSG = "Error decrypting cache.";

        public const int DAL_LOAD_CACHE_EXCEPTION_CODE = 1255;
        public const string DAL_LOAD_CACHE_EXCEPTION_MSG = "Error loading cache.";

        public const int DAL_SAVE_CACHE_EXCEPTION_CODE = 1256;
        public const string DAL_SAVE_CACHE_EXCEPTION_MSG = "Error saving cache.";

        /// <summary>
        /// Code 1257 covers applying service settings. It is the last of the general data-layer
        /// codes in this region.
        /// </summary>
        public const int DAL_APPLY_SERVICE_SETTINGS_EXCEPTION_CODE = 1257;
        public const string DAL_APPLY_SERVICE_SETTINGS_EXCEPTION_MSG = "Error applying service settings.";

        #endregion History Viewer Screen

        #region Selection Window

        /// <summary>
        /// Selection Window DAL codes run from 1300 to 1307 and mirror the BAL lookups 550 to 556,
        /// plus the connection test.
        /// </summary>
        public const int DAL_SEL_COMPANY_EXCEPTION_CODE = 1300;
        public const string DAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing companies through service.";

        public const int DAL_SEL_ACCOUNT_EXCEPTION_CODE = 1301;
        public const string DAL_SEL_ACCOUNT_EXCEPTION_MSG = "Error listing accounts through service.";

        public const int DAL_SEL_GROUP_EXCEPTION_CODE = 1302;
        /// <summary>
        /// The DAL text for code 1302 speaks of account groups, while the BAL text at 552 just says
        /// groups.
        /// </summary>
        public const string DAL_SEL_GROUP_EXCEPTION_MSG = "Error listing account group through service.";

        public const int DAL_SEL_ACCOUNT_MAIL_EXCEPTION_CODE = 1303;
        public const string DAL_SEL_ACCOUNT_MAIL_EXCEPTION_MSG = "Error while getting account mail through service.";

        public const int DAL_SEL_ITEM_GROUP_EXCEPTION_CODE = 1304;
        public const string DAL_SEL_ITEM_GROUP_EXCEPTION_MSG = "Error listing item groups through service.";

        public const int DAL_SEL_ITEM_EXCEPTION_CODE = 1305;
        public const string DAL_SEL_ITEM_EXCEPTION_MSG = "Error listing items through service.";

        public const int DAL_SEL_MATERIAL_CENTER_EXCEPTION_CODE = 1306;
        public const string DAL_SEL_MATERIAL_CENTER_EXCEPTION_MSG = "Error listing material center through service.";

        /// <summary>
        /// Code 1307 reports a database connection test failure at the service level.
        /// </summary>
        public const int DAL_TEST_CONNECTION_EXCEPTION_CODE = 1307;
        public const string DAL_TEST_CONNECTION_EXCEPTION_MSG = "Error while testing database connection through service.";

        #endregion Selection Window

        #region Database Screen

        /// <summary>
        /// Database settings DAL codes are 1350 and 1351.
        /// </summary>
        public const int DAL_LOAD_DATABASE_EXCEPTION_CODE = 1350;
        public const string DAL_LOAD_DATABASE_EXCEPTION_MSG = "Error loading database settings through service.";

        public const int DAL_SAVE_DATABASE_EXCEPTION_CODE = 1351;
        public const string DAL_SAVE_DATABASE_EXCEPTION_MSG = "Error saving database settings through service.";

        #endregion Database Screen

        #region SMS Configuration Screen

        /// <summary>
        /// SMS configuration DAL codes run from 1400 to 1406 and line up with BAL 650 to 656 in the
        /// same order.
        /// </summary>
        public const int DAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_CODE = 1400;
        public const string DAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMS configuration fields through service.";

        public const int DAL_SAVE_SMS_CONFIGURATION_EXCEPTION_CODE = 1401;
        public const string DAL_SAVE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMS configuration through service.";

        public const int DAL_LOAD_SMS_CONFIGURATION_EXCEPTION_CODE = 1402;
        public const string DAL_LOAD_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMS Configuration through service.";

        public const int DAL_DELETE_SMS_CONFIGURATION_EXCEPTION_CODE = 1403;
        public const string DAL_DELETE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMS Configuration through service.";

        public const int DAL_UPDATE_SMS_CONFIGURATION_EXCEPTION_CODE = 1404;
        public const string DAL_UPDATE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMS configuration through service.";

        public const int DAL_LOAD_SMS_USAGE_EXCEPTION_CODE = 1405;
        public const string DAL_LAOD_SMS_USAGE_EXCEPTION_MSG = "Error while loading SMS usage through service.";

        public const int DAL_SENDING_TEST_MESSAGE_EXCEPTION_CODE = 1406;
        public const string DAL_SENDING_TEST_MESSAGE_EXCEPTION_MSG = "Error while sending test message through service.";

        #endregion SMS Configuration Screen

        #region Upload Window

        /// <summary>
        /// Upload queue DAL codes are 1450 and 1451.
        /// </summary>
        public const int DAL_LOAD_QUEUE_EXCEPTION_CODE = 1450;
        public const string DAL_LOAD_QUEUE_EXCEPTION_MSG = "Error while loading queue through service.";

        public const int DAL_DELETE_QUEUE_EXCEPTION_CODE = 1451;
        public const string DAL_DELETE_QUEUE_EXCEPTION_MSG = "Error while deleteing queue through service.";

        #endregion Upload Window

        #region Template Screen

        /// <summary>
        /// Template DAL codes run from 1500 to 1503, in the same fields, save, load, delete order
        /// as BAL 750 to 753.
        /// </summary>
        public const int DAL_LOAD_TEMPLATE_FIELD_EXCEPTION_CODE = 1500;
        public const string DAL_LOAD_TEMPLATE_FIELD_EXCEPTION_MSG = "Error while loading template fields through service.";

        public const int DAL_SAVE_TEMPLATE_EXCEPTION_CODE = 1501;
        public const string DAL_SAVE_TEMPLATE_EXCEPTION_MSG = "Error while saving template through service.";

        public const int DAL_LOAD_TEMPLATE_EXCEPTION_CODE = 1502;
        public const string DAL_LOAD_TEMPLATE_EXCEPTION_MSG = "Error while loading template through service.";

        public const int DAL_DELETE_TEMPLATE_EXCEPTION_CODE = 1503;
        public const string DAL_DELETE_TEMPLATE_EXCEPTION_MSG = "Error while deleting template through service.";

        #endregion Templates Screen

        #region About File

        /// <summary>
        /// The security file DAL codes, 1550 and 1551, have no "through service" suffix and mention
        /// file information rather than the file itself.
        /// </summary>
        public const int DAL_LOAD_SECURITY_FILE_INFO_EXCEPTION_CODE = 1550;
        public const string DAL_LOAD_SECURITY_FILE_INFO_EXCEPTION_MSG = "Error while loading security file information.";

        public const int DAL_SAVE_SECURITY_FILE_INFO_EXCEPTION_CODE = 1551;
        public const string DAL_SAVE_SECURITY_FILE_INFO_EXCEPTION_MSG = "Error while saving security file information.";

        #endregion About File

        #endregion Data Abstraction Layer
    }
}
