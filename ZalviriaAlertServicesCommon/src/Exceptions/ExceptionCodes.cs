/*
 * Defines numeric error codes and their message texts for the alert services as compile-time
 * constants, with no behavior of its own. Entries come in adjacent pairs, an Int32 ending in _CODE
 * followed by a String ending in _MSG, grouped by region into business-layer (BAL) and data-layer
 * (DAL) sets. Each functional area gets its own numeric block. BAL codes sit below 1000 and most
 * DAL codes sit at 1000 and above. Because every field is const, C# copies the values into each
 * referencing assembly at compile time, so a changed number or message reaches a caller only after
 * that caller is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalviria.Alert.Services.Common.Exceptions
{
    /// <summary>
    /// Not declared static, but every member is a public const, so nothing here needs an instance;
    /// callers read values through the type name, for example
    /// ExceptionCodes.BAL_SAVE_ALERT_EXCEPTION_CODE.
    /// </summary>
    public class ExceptionCodes
    {
        #region Activtion Excepion Codes

        /// <summary>
        /// The activation pair sits apart from the BAL and DAL regions. Its message holds two
        /// sentences joined by \r\n\r\n, which puts a blank line between them wherever the text is
        /// shown as-is.
        /// </summary>
        public const Int32 ACTIVATE_PRODUCT_EXCEPTION_CODE = 107;
        public const String ACTIVATE_PRODUCT_EXCEPTION_MSG = "Zalviria Alert is not licensed.\r\n\r\nPlease activate the product before you start using it.";

        #endregion

        #region BAL Alert Excepion Codes

        /// <summary>
        /// The business-layer alert block starts at 100 and counts up by one per operation. A code
        /// from this block identifies which step failed, while the message gives a short readable
        /// summary of the same step.
        /// </summary>
        public const Int32 BAL_SAVE_ALERT_EXCEPTION_CODE = 100;
        public const String BAL_SAVE_ALERT_EXCEPTION_MSG = "Error while saving alert.";

        public const Int32 BAL_LOAD_ALERT_EXCEPTION_CODE = 101;
        public const String BAL_LOAD_ALERT_EXCEPTION_MSG = "Error while loading alerts.";

        public const Int32 BAL_DELETE_ALERT_EXCEPTION_CODE = 102;
        public const String BAL_DELETE_ALERT_EXCEPTION_MSG = "Error while deleting alert.";

        public const Int32 BAL_GERERATE_DESC_EXCEPTION_CODE = 103;
        public const String BAL_GERERATE_DESC_EXCEPTION_MSG = "Error while generating description.";

        /// <summary>
        /// Getting a lock and updating a lock have separate codes, so code that matches on the
        /// number can tell which of the two lock steps failed.
        /// </summary>
        public const Int32 BAL_GET_LOCK_EXCEPTION_CODE = 104;
        public const String BAL_GET_LOCK_EXCEPTION_MSG = "Error while getting lock.";

        public const Int32 BAL_UPDATE_LOCK_EXCEPTION_CODE = 105;
        public const String BAL_UPDATE_LOCK_EXCEPTION_MSG = "Error while updating lock.";

        /// <summary>
        /// Status update is the seventh alert operation in this block; the DAL block gives the same
        /// step its own number, 1007.
        /// </summary>
        public const Int32 BAL_UPDATE_STATUS_EXCEPTION_CODE = 106;
        public const String BAL_UPDATE_STATUS_EXCEPTION_MSG = "Error while updating status.";

        public const Int32 BAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE = 107;
        public const String BAL_UPDATE_DOCUMENT_FILE_EXCEPTION_MSG = "Error while updating document file.";

        #endregion

        #region BAL Data Config Excepion Codes

        /// <summary>
        /// The data configuration block runs 150 to 153. Unlike the other three entries here, the
        /// FIELD message says "from database" even though it belongs to the business layer.
        /// </summary>
        public const Int32 BAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_CODE = 150;
        public const String BAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading data configuration fields from database.";

        public const Int32 BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 151;
        public const String BAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration.";

        /// <summary>
        /// In this block, and in the SMTP, group, contact and history blocks, the load code is one
        /// above the save code. That ordering differs from the queue, usage and template blocks,
        /// where load comes first.
        /// </summary>
        public const Int32 BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 152;
        public const String BAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration.";

        public const Int32 BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 153;
        public const String BAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration.";

        #endregion

        #region BAL SMTP Excepion Codes

        /// <summary>
        /// The SMTP configuration block starts at 200, mirroring the 150-based data configuration
        /// block with the same field, save, load and delete sequence.
        /// </summary>
        public const Int32 BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 200;
        public const String BAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMTP configuration fields from database.";

        public const Int32 BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 201;
        public const String BAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration.";

        public const Int32 BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 202;
        public const String BAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP Configuration.";

        public const Int32 BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 203;
        public const String BAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP Configuration.";

        /// <summary>
        /// The schedule update failure is numbered 204, inside the SMTP region rather than a region
        /// of its own. The data-layer schedule codes form a separate block at 1400.
        /// </summary>
        public const Int32 BAL_UPDATE_SCHEDULE_DATA_EXCEPTION_CODE = 204;
        public const String BAL_UPDATE_SCHEDULE_DATA_EXCEPTION_MSG = "Error while updating schedule status.";

        #endregion

        #region BAL Group Excepion Codes

        /// <summary>
        /// The group block starts at 250 and follows the field, save, load, delete sequence used by
        /// the configuration blocks above.
        /// </summary>
        public const Int32 BAL_LOAD_GROUP_FIELD_EXCEPTION_CODE = 250;
        public const String BAL_LOAD_GROUP_FIELD_EXCEPTION_MSG = "Error while loading group fields.";

        public const Int32 BAL_SAVE_GROUP_EXCEPTION_CODE = 251;
        public const String BAL_SAVE_GROUP_EXCEPTION_MSG = "Error while saving group.";

        public const Int32 BAL_LOAD_GROUP_EXCEPTION_CODE = 252;
        public const String BAL_LOAD_GROUP_EXCEPTION_MSG = "Error while loading groups.";

        public const Int32 BAL_DELETE_GROUP_EXCEPTION_CODE = 253;
        public const String BAL_DELETE_GROUP_EXCEPTION_MSG = "Error while deleting group.";

        #endregion

        #region BAL Contact Excepion Codes

        /// <summary>
        /// The contact block runs from 300 to 305 and adds import and column-validation codes after
        /// the usual four operations.
        /// </summary>
        public const Int32 BAL_LOAD_CONTACT_FIELD_EXCEPTION_CODE = 300;
        public const String BAL_LOAD_CONTACT_FIELD_EXCEPTION_MSG = "Error while loading contact fields.";

        public const Int32 BAL_SAVE_CONTACT_EXCEPTION_CODE = 301;
        public const String BAL_SAVE_CONTACT_EXCEPTION_MSG = "Error while saving contact.";

        public const Int32 BAL_LOAD_CONTACT_EXCEPTION_CODE = 302;
        public const String BAL_LOAD_CONTACT_EXCEPTION_MSG = "Error while loading contact.";

        public const Int32 BAL_DELETE_CONTACT_EXCEPTION_CODE = 303;
        public const String BAL_DELETE_CONTACT_EXCEPTION_MSG = "Error while deleting contact.";

        public const Int32 BAL_IMPORT_CONTACT_EXCEPTION_CODE = 304;
        public const String BAL_IMPORT_CONTACT_EXCEPTION_MSG = "Error while importing contact.";

        /// <summary>
        /// This message text is identical to the DAL invalid-columns message, so only the number
        /// shows which layer reported the problem.
        /// </summary>
        public const Int32 BAL_INVALID_COLUMNS_EXCEPTION_CODE = 305;
        public const String BAL_INVALID_COLUMNS_EXCEPTION_MSG = "Invalid columns.";

        #endregion

        #region BAL History Excepion Codes

        /// <summary>
        /// The history block starts at 350 and follows the field, save, load, delete sequence.
        /// </summary>
        public const Int32 BAL_LOAD_HISTORY_FIELD_EXCEPTION_CODE = 350;
        public const String BAL_LOAD_HISTORY_FIELD_EXCEPTION_MSG = "Error while loading history fields.";

        public const Int32 BAL_SAVE_HISTORY_EXCEPTION_CODE = 351;
        public const String BAL_SAVE_HISTORY_EXCEPTION_MSG = "Error while saving history.";

        public const Int32 BAL_LOAD_HISTORY_EXCEPTION_CODE = 352;
        public const String BAL_LOAD_HISTORY_EXCEPTION_MSG = "Error while loading history.";

        public const Int32 BAL_DELETE_HISTORY_EXCEPTION_CODE = 353;
        public const String BAL_DELETE_HISTORY_EXCEPTION_MSG = "Error while deleteing history.";

        /// <summary>
        /// Report file generation has a business-layer code here, but the data-layer history region
        /// defines no matching entry.
        /// </summary>
        public const Int32 BAL_GERERATE_REPORT_FILE_EXCEPTION_CODE = 354;
        public const String BAL_GERERATE_REPORT_FILE_EXCEPTION_MSG = "Error while generating report file.";

        #endregion

        #region BAL Company/Account/Item Excepion Codes

        /// <summary>
        /// The company, account and item block starts at 400. Its SEL-prefixed names cover listing
        /// and report generation against the data store rather than save or delete operations.
        /// </summary>
        public const Int32 BAL_SEL_COMPANY_EXCEPTION_CODE = 400;
        public const String BAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing data store companies.";

        public const Int32 BAL_SEL_ACCOUNT_EXCEPTION_CODE = 401;
        public const String BAL_SEL_ACCOUNT_EXCEPTION_MSG = "Error listing data store accounts.";

        public const Int32 BAL_SEL_GROUP_EXCEPTION_CODE = 402;
        public const String BAL_SEL_GROUP_EXCEPTION_MSG = "Error listing data store account's group.";

        public const Int32 BAL_SEL_ACCOUNT_MAIL_EXCEPTION_CODE = 403;
        public const String BAL_SEL_ACCOUNT_MAIL_EXCEPTION_MSG = "Error while loading account's mail.";

        public const Int32 BAL_SEL_ITEMS_EXCEPTION_CODE = 404;
        public const String BAL_SEL_ITEMS_EXCEPTION_MSG = "Error listing data store item.";

        public const Int32 BAL_SEL_ITEM_GROUP_EXCEPTION_CODE = 405;
        public const String BAL_SEL_ITEM_GROUP_EXCEPTION_MSG = "Error listing data store item's groups.";

        /// <summary>
        /// The three report codes here run stock status 406, bills receivable 407, account ledger
        /// 408. The DAL region orders them stock status 1306, account ledger 1307, bills receivable
        /// 1308. So a BAL report code cannot be turned into its DAL partner by a fixed offset; look
        /// partners up by name.
        /// </summary>
        public const Int32 BAL_SEL_STOCK_STATUS_REPORT_EXCEPTION_CODE = 406;
        public const String BAL_SEL_STOCK_STATUS_REPORT_EXCEPTION_MSG = "Error generating stock status report.";

        public const Int32 BAL_SEL_BILLS_RECEIVABLE_REPORT_EXCEPTION_CODE = 407;
        public const String BAL_SEL_BILLS_RECEIVABLE_REPORT_EXCEPTION_MSG = "Error generating bills receivable report.";

        public const Int32 BAL_SEL_ACCOUNT_LEDGER_REPORT_EXCEPTION_CODE = 408;
        public const String BAL_SEL_ACCOUNT_LEDGER_REPORT_EXCEPTION_MSG = "Error generating account ledger report.";

        public const Int32 BAL_SEL_MATERIAL_CENTER_EXCEPTION_CODE = 409;
        public const String BAL_SEL_MATERIAL_CENTER_EXCEPTION_MSG = "Error listing data store material centers.";
 
        /// <summary>
        /// The connection test message is word for word the same as
        /// DAL_TEST_CONNECTION_EXCEPTION_MSG, so the two are told apart only by their codes, 410
        /// and 1310.
        /// </summary>
        public const Int32 BAL_TEST_CONNECTION_EXCEPTION_CODE = 410;
        public const String BAL_TEST_CONNECTION_EXCEPTION_MSG = "Error while testing database connection.";
       
        #endregion

        #region BAL Queue Excepion Codes

        /// <summary>
        /// The queue block starts at 450 and numbers load, save, delete in that order, so the save
        /// code is 451 rather than the lowest in the block.
        /// </summary>
        public const Int32 BAL_LOAD_QUEUE_EXCEPTION_CODE = 450;
        public const String BAL_LOAD_QUEUE_EXCEPTION_MSG = "Error while loading queue.";

        public const Int32 BAL_SAVE_QUEUE_EXCEPTION_CODE = 451;
        public const String BAL_SAVE_QUEUE_EXCEPTION_MSG = "Error while saving queue.";

        public const Int32 BAL_DELETE_QUEUE_EXCEPTION_CODE = 452;
        public const String BAL_DELETE_QUEUE_EXCEPTION_MSG = "Error while deleting queue.";

        #endregion

        #region BAL SMTP Usage Excepion Codes

        /// <summary>
        /// The SMTP usage block starts at 500 with the same load, save, delete ordering as the
        /// queue block.
        /// </summary>
        public const Int32 BAL_LOAD_SMTP_USAGE_EXCEPTION_CODE = 500;
        public const String BAL_LOAD_SMTP_USAGE_EXCEPTION_MSG = "Error while loading SMTP usage.";

        public const Int32 BAL_SAVE_SMTP_USAGE_EXCEPTION_CODE = 501;
        public const String BAL_SAVE_SMTP_USAGE_EXCEPTION_MSG = "Error while saving SMTP usage.";

        public const Int32 BAL_DELETE_SMTP_USAGE_EXCEPTION_CODE = 502;
        public const String BAL_DELETE_SMTP_USAGE_EXCEPTION_MSG = "Error while deleting SMTP usage.";

        #endregion

        #region BAL SMS Excepion Codes

        /// <summary>
        /// The SMS configuration block begins at 551 rather than on the round 550 used by most
        /// neighbouring blocks, while its data-layer partner starts at 1550.
        /// </summary>
        public const Int32 BAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_CODE = 551;
        public const String BAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMS configuration fields from database.";

        public const Int32 BAL_SAVE_SMS_CONFIGURATION_EXCEPTION_CODE = 552;
        public const String BAL_SAVE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMS configuration.";

        public const Int32 BAL_LOAD_SMS_CONFIGURATION_EXCEPTION_CODE = 553;
        public const String BAL_LOAD_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMS Configuration.";

        public const Int32 BAL_DELETE_SMS_CONFIGURATION_EXCEPTION_CODE = 553;
        public const String BAL_DELETE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMS Configuration.";

        #endregion

        #region BAL SMS Usage Excepion Codes

        /// <summary>
        /// The SMS usage block starts at 600 and follows the load, save, delete order of the other
        /// usage and queue blocks.
        /// </summary>
        public const Int32 BAL_LOAD_SMS_USAGE_EXCEPTION_CODE = 600;
        public const String BAL_LOAD_SMS_USAGE_EXCEPTION_MSG = "Error while loading SMS usage.";

        public const Int32 BAL_SAVE_SMS_USAGE_EXCEPTION_CODE = 601;
        public const String BAL_SAVE_SMS_USAGE_EXCEPTION_MSG = "Error while saving SMS usage.";

        public const Int32 BAL_DELETE_SMS_USAGE_EXCEPTION_CODE = 602;
        public const String BAL_DELETE_SMS_USAGE_EXCEPTION_MSG = "Error while deleting SMS usage.";

        #endregion

        #region BAL Queue Detail Excepion Codes

        /// <summary>
        /// The queue detail block starts at 650. It adds a status update code at 653 after the
        /// load, save and delete entries.
        /// </summary>
        public const Int32 BAL_LOAD_QUEUE_DETAIL_EXCEPTION_CODE = 650;
        public const String BAL_LOAD_QUEUE_DETAIL_EXCEPTION_MSG = "Error while loading queue detail.";

        public const Int32 BAL_SAVE_QUEUE_DETAIL_EXCEPTION_CODE = 651;
        public const String BAL_SAVE_QUEUE_DETAIL_EXCEPTION_MSG = "Error while saving queue detail.";

        public const Int32 BAL_DELETE_QUEUE_DETAIL_EXCEPTION_CODE = 652;
        public const String BAL_DELETE_QUEUE_DETAIL_EXCEPTION_MSG = "Error while deleting queue detail.";

        public const Int32 BAL_UPDATE_STATUS_QUEUE_DETAIL_EXCEPTION_CODE = 653;
        public const String BAL_UPDATE_STATUS_QUEUE_DETAIL_EXCEPTION_MSG = "Error while updating queue detail status.";

        #endregion

        #region BAL Recipient Excepion Codes

        /// <summary>
        /// The recipient block starts at 700 with save first, then load, then delete, so its order
        /// differs from the queue-style blocks just above.
        /// </summary>
        public const Int32 BAL_SAVE_RECIPIENT_EXCEPTION_CODE = 700;
        public const String BAL_SAVE_RECIPIENT_EXCEPTION_MSG = "Error while saving recipient.";

        public const Int32 BAL_LOAD_RECIPIENT_EXCEPTION_CODE = 701;
        public const String BAL_LOAD_RECIPIENT_EXCEPTION_MSG = "Error while loading recipient.";

        public const Int32 BAL_DELETE_RECIPIENT_EXCEPTION_CODE = 702;
        public const String BAL_DELETE_RECIPIENT_EXCEPTION_MSG = "Error while deleteing recipient.";

        #endregion

        #region BAL SMS Queue Excepion Codes

        /// <summary>
        /// The SMS queue block starts at 750 with save first; message generation follows at 753 and
        /// has no DAL counterpart in this class.
        /// </summary>
        public const Int32 BAL_SAVE_SMS_QUEUE_EXCEPTION_CODE = 750;
        public const String BAL_SAVE_SMS_QUEUE_EXCEPTION_MSG = "Error while saving SMS queue.";

        public const Int32 BAL_LOAD_SMS_QUEUE_EXCEPTION_CODE = 751;
        public const String BAL_LOAD_SMS_QUEUE_EXCEPTION_MSG = "Error while loading SMS queue.";

        public const Int32 BAL_DELETE_SMS_QUEUE_EXCEPTION_CODE = 752;
        public const String BAL_DELETE_SMS_QUEUE_EXCEPTION_MSG = "Error while deleteing SMS queue.";

        public const Int32 BAL_GERERATE_MESSAGE_EXCEPTION_CODE = 753;
        public const String BAL_GERERATE_MESSAGE_EXCEPTION_MSG = "Error while generating message.";

        #endregion

        #region BAL Template Excepion Codes

        /// <summary>
        /// The template block starts at 800 and is the last business-layer block. It adds an update
        /// code at 803 after load, save and delete.
        /// </summary>
        public const Int32 BAL_LOAD_TEMPLATE_EXCEPTION_CODE = 800;
        public const String BAL_LOAD_TEMPLATE_EXCEPTION_MSG = "Error while loading template.";

        public const Int32 BAL_SAVE_TEMPLATE_EXCEPTION_CODE = 801;
        public const String BAL_SAVE_TEMPLATE_EXCEPTION_MSG = "Error while saving template.";

        public const Int32 BAL_DELETE_TEMPLATE_EXCEPTION_CODE = 802;
        public const String BAL_DELETE_TEMPLATE_EXCEPTION_MSG = "Error while deleting template.";

        public const Int32 BAL_UPDATE_TEMPLATE_EXCEPTION_CODE = 803;
        public const String BAL_UPDATE_TEMPLATE_EXCEPTION_MSG = "Error while updating template.";

        #endregion

        #region DAL Alert Excepion Codes

        /// <summary>
        /// The data-layer alert block starts at 1000. Data-layer messages mostly repeat the
        /// business-layer wording with "to database" or "from database" appended, which lets a log
        /// reader tell the layers apart even without the number.
        /// </summary>
        public const Int32 DAL_SAVE_ALERT_EXCEPTION_CODE = 1000;
        public const String DAL_SAVE_ALERT_EXCEPTION_MSG = "Error while saving alert to database.";

        public const Int32 DAL_LOAD_ALERT_EXCEPTION_CODE = 1001;
        public const String DAL_LOAD_ALERT_EXCEPTION_MSG = "Error while loading alert from database.";

        public const Int32 DAL_DELETE_ALERT_EXCEPTION_CODE = 1002;
        public const String DAL_DELETE_ALERT_EXCEPTION_MSG = "Error while deleting alert from database.";

        /// <summary>
        /// The data layer has a separate alert update code, 1003, with no business-layer
        /// counterpart. That shifts the later alert codes here so they no longer line up with the
        /// BAL numbering.
        /// </summary>
        public const Int32 DAL_UPDATE_ALERT_EXCEPTION_CODE = 1003;
        public const String DAL_UPDATE_ALERT_EXCEPTION_MSG = "Error while updating alert to database.";

        public const Int32 DAL_GENERATE_DESC_EXCEPTION_CODE = 1004;
        public const String DAL_GENERATE_DESC_EXCEPTION_MSG = "Error while generating description to database.";

        /// <summary>
        /// Lock get and lock update are 1005 and 1006 here, against 104 and 105 in the business
        /// layer, so no single offset maps one alert block onto the other.
        /// </summary>
        public const Int32 DAL_GET_LOCK_EXCEPTION_CODE = 1005;
        public const String DAL_GET_LOCK_EXCEPTION_MSG = "Error while getting lock from database.";

        public const Int32 DAL_UPDATE_LOCK_EXCEPTION_CODE = 1006;
        public const String DAL_UPDATE_LOCK_EXCEPTION_MSG = "Error while updating lock to database.";

        public const Int32 DAL_UPDATE_STATUS_EXCEPTION_CODE = 1007;
        public const String DAL_UPDATE_STATUS_EXCEPTION_MSG = "Error while updating status to database.";

        public const Int32 DAL_LOAD_ALERT_DESC_EXCEPTION_CODE = 1008;
        public const String DAL_LOAD_ALERT_DESC_EXCEPTION_MSG = "Error while loading alert description from database.";

         public const Int32 DAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE = 1008;
        public const String DAL_UPDATE_DOCUMENT_FILE_EXCEPTION_MSG = "Error while updating document file to database.";

        #endregion

        #region DAL Data Config Excepion Codes

        /// <summary>
        /// The data-layer data configuration block starts at 1050. It adds update and description
        /// codes at 1054 and 1055 beyond the business-layer set.
        /// </summary>
        public const Int32 DAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_CODE = 1050;
        public const String DAL_LOAD_DATA_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading data configuration fields from database.";

        public const Int32 DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_CODE = 1051;
        public const String DAL_SAVE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while saving data configuration to database.";

        public const Int32 DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_CODE = 1052;
        public const String DAL_LOAD_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while loading data Configuration from database.";

        public const Int32 DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_CODE = 1053;
        public const String DAL_DELETE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while deleting data Configuration from database.";

        public const Int32 DAL_UPDATE_DATA_CONFIGURATION_EXCEPTION_CODE = 1054;
        public const String DAL_DUPDATE_DATA_CONFIGURATION_EXCEPTION_MSG = "Error while updating data Configuration to database.";

        public const Int32 DAL_LOAD_DATA_DESC_EXCEPTION_CODE = 1055;
        public const String DAL_LOAD_DATA_DESC_EXCEPTION_MSG = "Error while loading data description from database.";

        #endregion

        #region DAL SMTP Excepion Codes

        /// <summary>
        /// The data-layer SMTP block runs 1100 to 1104. The update entry at 1104 has no
        /// business-layer SMTP counterpart.
        /// </summary>
        public const Int32 DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE = 1100;
        public const String DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMTP configuration fields from database.";

        public const Int32 DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1101;
        public const String DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMTP configuration to database.";

        public const Int32 DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE = 1102;
        public const String DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMTP Configuration from database.";

        public const Int32 DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1103;
        public const String DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMTP Configuration from database.";

        public const Int32 DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_CODE = 1104;
        public const String DAL_UPDATE_SMTP_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMTP configuration to database.";

        #endregion

        #region DAL Group Excepion Codes

        public const Int32 DAL_LOAD_GROUP_FIELD_EXCEPTION_CODE = 400;
        public const String DAL_LOAD_GROUP_FIELD_EXCEPTION_MSG = "Error while loading group fields from database.";

        /// <summary>
        /// Group save, load, delete and update here start at 1150. Update at 1154 has no
        /// business-layer equivalent.
        /// </summary>
        public const Int32 DAL_SAVE_GROUP_EXCEPTION_CODE = 1150;
        public const String DAL_SAVE_GROUP_EXCEPTION_MSG = "Error while saving group to database.";

        public const Int32 DAL_LOAD_GROUP_EXCEPTION_CODE = 1152;
        public const String DAL_LOAD_GROUP_EXCEPTION_MSG = "Error while loading groups from database.";

        public const Int32 DAL_DELETE_GROUP_EXCEPTION_CODE = 1153;
        public const String DAL_DELETE_GROUP_EXCEPTION_MSG = "Error while deleting group from database.";

        public const Int32 DAL_UPDATE_GROUP_EXCEPTION_CODE = 1154;
        public const String DAL_UPDATE_GROUP_EXCEPTION_MSG = "Error while updating group to database.";

        #endregion

        #region DAL Contact Excepion Codes

        /// <summary>
        /// The data-layer contact block runs from 1200 to 1206. It inserts an update code at 1204,
        /// so import and invalid columns land at 1205 and 1206 instead of mirroring the 304 and 305
        /// offsets.
        /// </summary>
        public const Int32 DAL_LOAD_CONTACT_FIELD_EXCEPTION_CODE = 1200;
        public const String DAL_LOAD_CONTACT_FIELD_EXCEPTION_MSG = "Error while loading contact fields from database.";

        public const Int32 DAL_SAVE_CONTACT_EXCEPTION_CODE = 1201;
        public const String DAL_SAVE_CONTACT_EXCEPTION_MSG = "Error while saving contact to database.";

        public const Int32 DAL_LOAD_CONTACT_EXCEPTION_CODE = 1202;
        public const String DAL_LOAD_CONTACT_EXCEPTION_MSG = "Error while loading contact from database.";

        public const Int32 DAL_DELETE_CONTACT_EXCEPTION_CODE = 1203;
        public const String DAL_DELETE_CONTACT_EXCEPTION_MSG = "Error while deleting contact from database.";

        public const Int32 DAL_UPDATE_CONTACT_EXCEPTION_CODE = 1204;
        public const String DAL_UPDATE_CONTACT_EXCEPTION_MSG = "Error while updaing contact to database.";

        public const Int32 DAL_IMPORT_CONTACT_EXCEPTION_CODE = 1205;
        public const String DAL_IMPORT_CONTACT_EXCEPTION_MSG = "Error while importing contact from database.";

        public const Int32 DAL_INVALID_COLUMNS_EXCEPTION_CODE = 1206;
        public const String DAL_INVALID_COLUMNS_EXCEPTION_MSG = "Invalid columns.";

        #endregion

        #region DAL History Excepion Codes

        public const Int32 DAL_LOAD_HISTORY_FIELD_EXCEPTION_CODE = 1250;
        public const String DAL_LOAD_HISTORY_FIELD_EXCEPTION_MSG = "Error while loading group fields from database.";

        /// <summary>
        /// History save, load and delete are 1251 to 1253 and match the BAL history block at 351 to
        /// 353 in order.
        /// </summary>
        public const Int32 DAL_SAVE_HISTORY_EXCEPTION_CODE = 1251;
        public const String DAL_SAVE_HISTORY_EXCEPTION_MSG = "Error while saving history to databse.";

        public const Int32 DAL_LOAD_HISTORY_EXCEPTION_CODE = 1252;
        public const String DAL_LOAD_HISTORY_EXCEPTION_MSG = "Error while loading history from database.";

        public const Int32 DAL_DELETE_HISTORY_EXCEPTION_CODE = 1253;
        public const String DAL_DELETE_HISTORY_EXCEPTION_MSG = "Error while deleting history from database.";

        #endregion

        #region DAL Company/Account/Item Excepion Codes

        /// <summary>
        /// The data-layer company, account and item block starts at 1300 and mostly follows the
        /// business-layer 400 block one for one, offset by 900.
        /// </summary>
        public const Int32 DAL_SEL_COMPANY_EXCEPTION_CODE = 1300;
        public const String DAL_SEL_COMPANY_EXCEPTION_MSG = "Error listing data store companies from database.";

        public const Int32 DAL_SEL_ACCOUNT_EXCEPTION_CODE = 1301;
        public const String DAL_SEL_ACCOUNT_EXCEPTION_MSG = "Error listing data store accounts from database.";

        public const Int32 DAL_SEL_GROUP_EXCEPTION_CODE = 1302;
        public const String DAL_SEL_GROUP_EXCEPTION_MSG = "Error listing data store account's group from database.";

        public const Int32 DAL_SEL_ACCOUNT_MAIL_EXCEPTION_CODE = 1303;
        public const String DAL_SEL_ACCOUNT_MAIL_EXCEPTION_MSG = "Error while loading account's mail from database.";

        public const Int32 DAL_SEL_ITEMS_EXCEPTION_CODE = 1304;
        public const String DAL_SEL_ITEMS_EXCEPTION_MSG = "Error listing data store items from database.";

        public const Int32 DAL_SEL_ITEM_GROUP_EXCEPTION_CODE = 1305;
        public const String DAL_SEL_ITEM_GROUP_EXCEPTION_MSG = "Error listing data store item's groups from database.";

        public const Int32 DAL_SEL_STOCK_STATUS_REPORT_EXCEPTION_CODE = 1306;
        public const String DAL_SEL_STOCK_STATUS_REPORT_EXCEPTION_MSG = "Error generating stock status report from database.";

        /// <summary>
        /// Account ledger is 1307 and bills receivable 1308, the reverse of their business-layer
        /// order at 407 and 408.
        /// </summary>
        public const Int32 DAL_SEL_ACCOUNT_LEDGER_REPORT_EXCEPTION_CODE = 1307;
        public const String DAL_SEL_ACCOUNT_LEDGER_REPORT_EXCEPTION_MSG = "Error generating account ledger report from database.";

        public const Int32 DAL_SEL_BILLS_RECEIVABLE_REPORT_EXCEPTION_CODE = 1308;
        public const String DAL_SEL_BILLS_RECEIVABLE_REPORT_EXCEPTION_MSG = "Error generating bills receivable report from database.";

        public const Int32 DAL_SEL_MATERIAL_CENTER_EXCEPTION_CODE = 1309;
        public const String DAL_SEL_MATERIAL_CENTER_EXCEPTION_MSG = "Error listing material center from database.";
 
        /// <summary>
        /// The connection test code 1310 closes the company block at the same position as 410 does
        /// in the business layer.
        /// </summary>
        public const Int32 DAL_TEST_CONNECTION_EXCEPTION_CODE = 1310;
        public const String DAL_TEST_CONNECTION_EXCEPTION_MSG = "Error while testing database connection.";
       
        /// <summary>
        /// The service connection code sits at 1350 inside the company region. Like the activation
        /// message, its text is two sentences separated by a blank line and speaks to the user
        /// directly.
        /// </summary>
        public const Int32 SERVICE_CONNECTION_EXCEPTION_CODE = 1350;
        public const String SERVICE_CONNECTION_EXCEPTION_MSG = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";
       
        #endregion

        #region DAL Schedule Excepion Codes

        /// <summary>
        /// The data-layer schedule block runs 1400 to 1402 with load, save, delete. The only
        /// business-layer schedule code is 204 in the SMTP region.
        /// </summary>
        public const Int32 DAL_LOAD_SCHEDULES_EXCEPTION_CODE = 1400;
        public const String DAL_LOAD_SCHEDULES_EXCEPTION_MSG = "Error while loading schedule from database.";

        public const Int32 DAL_SAVE_SCHEDULES_EXCEPTION_CODE = 1401;
        public const String DAL_SAVE_SCHEDULES_EXCEPTION_MSG = "Error while saving schedule to database.";

        public const Int32 DAL_DELETE_SCHEDULES_EXCEPTION_CODE = 1402;
        public const String DAL_DELETE_SCHEDULES_EXCEPTION_MSG = "Error while deleting schedule from database.";

        #endregion

        #region DAL Queue Excepion Codes

        /// <summary>
        /// The data-layer queue block starts at 1450 and mirrors BAL 450 to 452 in the same order,
        /// offset by 1000 rather than the 900 seen in earlier blocks.
        /// </summary>
        public const Int32 DAL_LOAD_QUEUE_EXCEPTION_CODE = 1450;
        public const String DAL_LOAD_QUEUE_EXCEPTION_MSG = "Error while loading queue from database.";

        public const Int32 DAL_SAVE_QUEUE_EXCEPTION_CODE = 1451;
        public const String DAL_SAVE_QUEUE_EXCEPTION_MSG = "Error while saving queue to database.";

        public const Int32 DAL_DELETE_QUEUE_EXCEPTION_CODE = 1452;
        public const String DAL_DELETE_QUEUE_EXCEPTION_MSG = "Error while deleting queue from database.";

        #endregion

        #region DAL SMTP Usage Excepion Codes

        /// <summary>
        /// The SMTP usage block at 1500 mirrors BAL 500 to 502 exactly, offset by 1000.
        /// </summary>
        public const Int32 DAL_LOAD_SMTP_USAGE_EXCEPTION_CODE = 1500;
        public const String DAL_LOAD_SMTP_USAGE_EXCEPTION_MSG = "Error while loading SMTP usage from database.";

        public const Int32 DAL_SAVE_SMTP_USAGE_EXCEPTION_CODE = 1501;
        public const String DAL_SAVE_SMTP_USAGE_EXCEPTION_MSG = "Error while saving SMTP usage to database.";

        public const Int32 DAL_DELETE_SMTP_USAGE_EXCEPTION_CODE = 1502;
        public const String DAL_DELETE_SMTP_USAGE_EXCEPTION_MSG = "Error while deleting SMTP usage from database.";

        #endregion

        #region DAL SMS Excepion Codes

        /// <summary>
        /// The data-layer SMS configuration block runs 1550 to 1554 with field, save, load, delete,
        /// update. The update entry has no BAL partner.
        /// </summary>
        public const Int32 DAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_CODE = 1550;
        public const String DAL_LOAD_SMS_CONFIGURATION_FIELD_EXCEPTION_MSG = "Error while loading SMS configuration fields from database.";

        public const Int32 DAL_SAVE_SMS_CONFIGURATION_EXCEPTION_CODE = 1551;
        public const String DAL_SAVE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while saving SMS configuration to database.";

        public const Int32 DAL_LOAD_SMS_CONFIGURATION_EXCEPTION_CODE = 1552;
        public const String DAL_LOAD_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while loading SMS Configuration from database.";

        public const Int32 DAL_DELETE_SMS_CONFIGURATION_EXCEPTION_CODE = 1553;
        public const String DAL_DELETE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while deleting SMS Configuration from database.";

        public const Int32 DAL_UPDATE_SMS_CONFIGURATION_EXCEPTION_CODE = 1554;
        public const String DAL_UPDATE_SMS_CONFIGURATION_EXCEPTION_MSG = "Error while updating SMS configuration to database.";

        #endregion

        #region DAL SMS Usage Excepion Codes

        /// <summary>
        /// The SMS usage block at 1600 mirrors BAL 600 to 602 one for one in load, save, delete
        /// order.
        /// </summary>
        public const Int32 DAL_LOAD_SMS_USAGE_EXCEPTION_CODE = 1600;
        public const String DAL_LOAD_SMS_USAGE_EXCEPTION_MSG = "Error while loading SMS usage from database.";

        public const Int32 DAL_SAVE_SMS_USAGE_EXCEPTION_CODE = 1601;
        public const String DAL_SAVE_SMS_USAGE_EXCEPTION_MSG = "Error while saving SMS usage to database.";

        public const Int32 DAL_DELETE_SMS_USAGE_EXCEPTION_CODE = 1602;
        public const String DAL_DELETE_SMS_USAGE_EXCEPTION_MSG = "Error while deleting SMS usage from database.";

        #endregion

        #region DAL Queue Detail Excepion Codes

        /// <summary>
        /// The queue detail block at 1650 mirrors BAL 650 to 653, including the status update at
        /// 1653.
        /// </summary>
        public const Int32 DAL_LOAD_QUEUE_DETAIL_EXCEPTION_CODE = 1650;
        public const String DAL_LOAD_QUEUE_DETAIL_EXCEPTION_MSG = "Error while loading queue detail from database.";

        public const Int32 DAL_SAVE_QUEUE_DETAIL_EXCEPTION_CODE = 1651;
        public const String DAL_SAVE_QUEUE_DETAIL_EXCEPTION_MSG = "Error while saving queue detail to database.";

        public const Int32 DAL_DELETE_QUEUE_DETAIL_EXCEPTION_CODE = 1652;
        public const String DAL_DELETE_QUEUE_DETAIL_EXCEPTION_MSG = "Error while deleting queue detail from database.";

        public const Int32 DAL_UPDATE_STATUS_QUEUE_DETAIL_EXCEPTION_CODE = 1653;
        public const String DAL_UPDATE_STATUS_QUEUE_DETAIL_EXCEPTION_MSG = "Error while updating queue detail status to database.";

        #endregion

        #region DAL Recipient Excepion Codes

        /// <summary>
        /// The recipient block at 1700 keeps the save, load, delete order of BAL 700 to 702.
        /// </summary>
        public const Int32 DAL_SAVE_RECIPIENT_EXCEPTION_CODE = 1700;
        public const String DAL_SAVE_RECIPIENT_EXCEPTION_MSG = "Error while saving recipient to databse.";

        public const Int32 DAL_LOAD_RECIPIENT_EXCEPTION_CODE = 1701;
        public const String DAL_LOAD_RECIPIENT_EXCEPTION_MSG = "Error while loading recipient from database.";

        public const Int32 DAL_DELETE_RECIPIENT_EXCEPTION_CODE = 1702;
        public const String DAL_DELETE_RECIPIENT_EXCEPTION_MSG = "Error while deleting recipient from database.";

        #endregion

        #region DAL SMS Queue Excepion Codes

        /// <summary>
        /// The data-layer SMS queue block orders load, save, delete. For example, BAL save at 750
        /// corresponds to DAL save at 1751, while DAL 1750 is load, not save.
        /// </summary>
        public const Int32 DAL_LOAD_SMS_QUEUE_EXCEPTION_CODE = 1750;
        public const String DAL_LOAD_SMS_QUEUE_EXCEPTION_MSG = "Error while loading SMS queue from database.";

        public const Int32 DAL_SAVE_SMS_QUEUE_EXCEPTION_CODE = 1751;
        public const String DAL_SAVE_SMS_QUEUE_EXCEPTION_MSG = "Error while saving SMS queue to database.";

        public const Int32 DAL_DELETE_SMS_QUEUE_EXCEPTION_CODE = 1752;
        public const String DAL_DELETE_SMS_QUEUE_EXCEPTION_MSG = "Error while deleting SMS queue from database.";

        #endregion

        #region DAL Template Excepion Codes

        /// <summary>
        /// The template block at 1800 mirrors BAL 800 to 803 in load, save, delete, update order
        /// and is the last block in the class.
        /// </summary>
        public const Int32 DAL_LOAD_TEMPLATE_EXCEPTION_CODE = 1800;
        public const String DAL_LOAD_TEMPLATE_EXCEPTION_MSG = "Error while loading template from database.";

        public const Int32 DAL_SAVE_TEMPLATE_EXCEPTION_CODE = 1801;
        public const String DAL_SAVE_TEMPLATE_EXCEPTION_MSG = "Error while saving template to database.";

        public const Int32 DAL_DELETE_TEMPLATE_EXCEPTION_CODE = 1802;
        public const String DAL_DELETE_TEMPLATE_EXCEPTION_MSG = "Error while deleting template from database.";

        /// <summary>
        /// The template update message reads "from database", while most other data-layer update
        /// messages in this class say "to database".
        /// </summary>
        public const Int32 DAL_UPDATE_TEMPLATE_EXCEPTION_CODE = 1803;
        public const String DAL_UPDATE_TEMPLATE_EXCEPTION_MSG = "Error while updating template from database.";
       
        #endregion

    }
}
