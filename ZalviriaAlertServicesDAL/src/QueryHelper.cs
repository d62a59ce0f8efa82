using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Provides sql query that is used to save,
    /// update, delete or list objects from/in the
    /// Sql lite database. Values are never put into the text: each query names its parameters,
    /// which the caller binds. Arguments only choose a table, a column or the number of
    /// parameters.
    /// </summary>
    public class QueryHelper
    {
        #region Common

        /// <summary>
        /// Alert and draft columns with the parameter each one is bound from, in insert order.
        /// </summary>
        private static readonly string[,] AlertColumns = new string[,]
        {
            { "Description", "@Description" }, { "To", "@To" }, { "ReplyTo", "@ReplyTo" }, { "Cc", "@Cc" },
            { "SMS", "@SMS" }, { "Subject", "@Subject" }, { "Attachment", "@Attachment" },
            { "DocumentFile", "@DocumentFile" }, { "SendEmailIndividually", "@SendEmailIndividually" },
            { "DataConfigurationID", "@DataConfigurationID" }, { "SmtpGroupID", "@SmtpGroupID" },
            { "SmsConfigurationID", "@SmsConfigurationID" }, { "TemplateID", "@TemplateID" },
            { "MaterialCenterCode", "@MaterialCenterCode" }, { "CompanyCode", "@CompanyCode" },
            { "AccountCode", "@accCode" }, { "AccountByGroup", "@accCodeByGroup" }, { "TriggerType", "@TriggerType" },
            { "ScheduleType", "@ScheduleType" }, { "Enable", "@Enable" }, { "PickDataEmail", "@PickDataEmail" },
            { "IsDraft", "@IsDraft" }, { "ShowAmount", "@ShowAmount" },
            { "IncludePreviousFinancialYear", "@IncludePreviousFinancialYear" }, { "SummaryOnly", "@SummaryOnly" },
            { "TimePeriod", "@TimePeriod" }, { "SendStatusCopy", "@SendStatusCopy" }, { "ItemGroupCode", "@ItemGroupCode" },
            { "Limit", "@Limit" }, { "StockQuantity", "@StockQuantity" }, { "Day", "@Day" }, { "DayInterval", "@DayInterval" },
            { "AlertSubtype", "@AlertSubtype" }, { "Alerttype", "@Alerttype" }, { "StartDate", "@StartDate" },
            { "EndDate", "@EndDate" }, { "SalesAnalysis", "@SalesAnalysis" }, { "AnalysisRange", "@AnalysisRange" }
        };

        private static string AlertTable(bool isDraft)
        {
            return isDraft ? "[Draft]" : "[Alert]";
        }

        /// <summary>
        /// Builds the fields query: one row per choice, 'Any' first, joined with UNION ALL.
        /// </summary>
        private static string Fields(params string[] captionAndColumn)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT 'Any' as FieldName, 'Any' as FieldValue ");
            for (int i = 0; i < captionAndColumn.Length; i += 2)
            {
                sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
                sb.AppendFormat("SELECT '{0}' as FieldName, '{1}' as FieldValue ", captionAndColumn[i], captionAndColumn[i + 1]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the WHERE clause of a filtered list. The field name must be one of the field
        /// values the Fields query offers (or 'Any', which searches all of them); the value is
        /// bound by the caller as @FieldValue and matched as a part of the column text. An empty
        /// or unknown field name, or an empty value, lists everything.
        /// </summary>
        private static string Filter(string fieldName, string fieldValue, IDictionary<string, string> columns)
        {
            if (string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(fieldValue))
                return string.Empty;

            IEnumerable<string> expressions;
            if (fieldName == "Any")
                expressions = columns.Values;
            else if (columns.ContainsKey(fieldName))
                expressions = new string[] { columns[fieldName] };
            else
                return string.Empty;

            return string.Format(" WHERE ({0}) ", string.Join(" OR ", expressions.Select(t => string.Format("{0} LIKE '%' || @FieldValue || '%'", t))));
        }

        /// <summary>
        /// Parameter list "@ID0, @ID1, ..." for an IN clause of count values; the caller binds each.
        /// </summary>
        private static string IdParameters(int count)
        {
            return string.Join(", ", Enumerable.Range(0, count).Select(t => "@ID" + t));
        }

        private static string HourColumn(int hour)
        {
            if (hour < 1 || hour > 24)
                throw new ArgumentOutOfRangeException("hour");
            return string.Format("[Hour{0}]", hour);
        }

        #endregion Common

        #region Alert

        /// <summary>
        /// Gets the query to check whether an alert or draft exists.
        /// </summary>
        public static string IsAlertExist(bool isDraft)
        {
            return string.Format("SELECT 1 FROM {0} WHERE [ID] = @ID", AlertTable(isDraft));
        }

        /// <summary>
        /// Gets the query to save an alert or draft; it returns the new ID.
        /// </summary>
        public static string SaveAlert(bool isDraft)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            for (int i = 0; i < AlertColumns.GetLength(0); i++)
            {
                columns.AppendFormat("[{0}], ", AlertColumns[i, 0]);
                values.AppendFormat("{0}, ", AlertColumns[i, 1]);
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("INSERT INTO {0} ( ", AlertTable(isDraft));
            sb.Append(columns.ToString());
            sb.Append("[CreationDate]) ");
            sb.Append("VALUES (");
            sb.Append(values.ToString());
            sb.Append("@CreationDate); ");
            sb.Append("SELECT LAST_INSERT_ROWID()");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to edit an alert or draft; the creation date is kept.
        /// </summary>
        public static string EditAlert(bool isDraft)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("UPDATE {0} SET ", AlertTable(isDraft));
            for (int i = 0; i < AlertColumns.GetLength(0); i++)
            {
                sb.AppendFormat("{0}[{1}] = {2}", i > 0 ? ", " : string.Empty, AlertColumns[i, 0], AlertColumns[i, 1]);
            }
            sb.Append(" WHERE [ID] = @ID");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to read the description of an alert.
        /// </summary>
        public static string GetDesc()
        {
            return "SELECT [Description] FROM [Alert] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Gets the query to check an alert description; @Description is bound in lower case.
        /// </summary>
        public static string IsAlertDescriptionExist()
        {
            return "SELECT 1 FROM [Alert] WHERE LOWER([Description]) = @Description";
        }

        /// <summary>
        /// Gets the query of the alert list. The filter value 0 (Manual) or 1 (Automatic) lists the
        /// alerts of that trigger type, bound as @FilterValue; any other value lists the drafts.
        /// </summary>
        public static string ListAlerts(int filterValue)
        {
            bool isDraft = filterValue != 0 && filterValue != 1;

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [ID], [Description], [DocumentFile], [Enable], [IsDraft], [TriggerType], [CreationDate] ");
            sb.AppendFormat("FROM {0} ", AlertTable(isDraft));
            if (!isDraft)
                sb.Append("WHERE [TriggerType] = @FilterValue ");
            sb.Append("ORDER BY [ID]");
            return sb.ToString();
        }

        private static string SelectAlert(bool isDraft)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT A.[ID], ");
            for (int i = 0; i < AlertColumns.GetLength(0); i++)
            {
                sb.AppendFormat("A.[{0}], ", AlertColumns[i, 0]);
            }
            sb.Append("A.[CreationDate], ");
            sb.Append("D.[ApplicationType], D.[DatabaseType], D.[DatabaseStore], D.[Description] AS [Desc] ");
            sb.AppendFormat("FROM {0} A ", AlertTable(isDraft));
            sb.Append("LEFT JOIN [DataConfiguration] D ON D.[ID] = A.[DataConfigurationID] ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query of the alerts the scheduler works on: the enabled ones, and of those with
        /// a time period only the ones whose period holds today.
        /// </summary>
        public static string ListAlerts()
        {
            StringBuilder sb = new StringBuilder(SelectAlert(false));
            sb.Append("WHERE A.[Enable] = 1 ");
            sb.Append("AND (A.[TimePeriod] = 0 OR date('now', 'localtime') BETWEEN date(A.[StartDate]) AND date(A.[EndDate])) ");
            sb.Append("ORDER BY A.[ID]");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to load one alert or draft with its data configuration.
        /// </summary>
        public static string GetAlert(bool isDraft)
        {
            return SelectAlert(isDraft) + "WHERE A.[ID] = @ID";
        }

        public static string DeleteAlert(bool isDraft)
        {
            return string.Format("DELETE FROM {0} WHERE [ID] = @ID", AlertTable(isDraft));
        }

        public static string UpdateStatus(bool isDraft)
        {
            return string.Format("UPDATE {0} SET [Enable] = @Enable WHERE [ID] = @ID", AlertTable(isDraft));
        }

        public static string UpdateDocumentFile(bool isDraft)
        {
            return string.Format("UPDATE {0} SET [DocumentFile] = @documentFile WHERE [ID] = @ID", AlertTable(isDraft));
        }

        /// <summary>
        /// Gets the query of the schedules kept in the alert columns before version 13.
        /// </summary>
        public static string ListOldAlertSchedule()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [ID], [TriggerType], [ScheduleType], [Time], [WeekDay], [MonthDate], [ExecutionTime], 0 AS [IsDraft] FROM [Alert] ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT [ID], [TriggerType], [ScheduleType], [Time], [WeekDay], [MonthDate], [ExecutionTime], 1 AS [IsDraft] FROM [Draft]");
            return sb.ToString();
        }

        public static string DeleteColumnFromAlert()
        {
            return "ALTER TABLE [Alert] DROP COLUMN [Time]; ALTER TABLE [Alert] DROP COLUMN [WeekDay]; ALTER TABLE [Alert] DROP COLUMN [MonthDate]; ALTER TABLE [Alert] DROP COLUMN [ExecutionTime]";
        }

        public static string DeleteColumnFromDraft()
        {
            return "ALTER TABLE [Draft] DROP COLUMN [Time]; ALTER TABLE [Draft] DROP COLUMN [WeekDay]; ALTER TABLE [Draft] DROP COLUMN [MonthDate]; ALTER TABLE [Draft] DROP COLUMN [ExecutionTime]";
        }

        /// <summary>
        /// Gets the query of the alerts and drafts whose DocumentFile still holds the RTF text.
        /// </summary>
        public static string ListAlertToConvertRtfMessageIntoFile()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [ID], [DocumentFile], 0 AS [IsDraft] FROM [Alert] ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT [ID], [DocumentFile], 1 AS [IsDraft] FROM [Draft]");
            return sb.ToString();
        }

        public static string UpdateRtfFileIntoAlert(bool isDraft)
        {
            return string.Format("UPDATE {0} SET [DocumentFile] = @DocumentFile WHERE [ID] = @ID", AlertTable(isDraft));
        }

        #endregion Alert

        #region Schedule

        public static string SaveSchedule()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [Schedule] ([WeekDay], [Month], [MonthDate], [Time1], [Time2], [IsDraft], [AlertID]) ");
            sb.Append("VALUES (@WeekDay, @Month, @MonthDate, @Time1, @Time2, @IsDraft, @AlertID)");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query used when the old alert schedules are copied, which have no month.
        /// </summary>
        public static string SaveSchedule1()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [Schedule] ([WeekDay], [MonthDate], [Time1], [Time2], [IsDraft], [AlertID]) ");
            sb.Append("VALUES (@WeekDay, @MonthDate, @Time1, @Time2, @IsDraft, @AlertID)");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query of the schedules of one alert or draft (@AlertID, @IsDraft).
        /// </summary>
        public static string ListSchedule(long alertId, bool isDraft)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [WeekDay], [Month], [MonthDate], [Time1], [Time2], [IsDraft], [AlertID] AS [AlertId] ");
            sb.Append("FROM [Schedule] WHERE [AlertID] = @AlertID AND [IsDraft] = @IsDraft ORDER BY [ID]");
            return sb.ToString();
        }

        public static string DeleteSchedule(long alertId, bool isDraft)
        {
            return "DELETE FROM [Schedule] WHERE [AlertID] = @AlertID AND [IsDraft] = @IsDraft";
        }

        #endregion Schedule

        #region Contact

        private static readonly IDictionary<string, string> ContactColumns = new Dictionary<string, string>
        {
            { "Name", "C.[Name]" }, { "Company", "C.[Company]" }, { "Email", "C.[Email]" }, { "Mobile", "C.[Mobile]" }, { "GroupName", "G.[Name]" }
        };

        private const string CONTACT_COLUMNS = "C.[ID], C.[Name], C.[Company], C.[Email], C.[AlternateEmail], C.[Mobile], C.[AlternateMobile], C.[Address], C.[Description], C.[GroupID], C.[DateOfBirth], C.[AnniversaryDate], C.[Status], C.[DoNotDisturb] ";

        public static string GetContactFields()
        {
            return Fields("Name", "Name", "Company", "Company", "Email", "Email", "Mobile", "Mobile", "Group", "GroupName");
        }

        /// <summary>
        /// Gets the query of the contact list with the group names (@FieldValue, see Filter).
        /// </summary>
        public static string ListContact(string fieldName, string fieldValue)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(CONTACT_COLUMNS);
            sb.Append(", G.[Name] AS [GroupName] ");
            sb.Append("FROM [Contact] C LEFT JOIN [ContactGroup] G ON G.[ID] = C.[GroupID] ");
            sb.Append(Filter(fieldName, fieldValue, ContactColumns));
            sb.Append("ORDER BY C.[Name]");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query of the contacts whose birthday or anniversary is on the given day. Dates
        /// are kept as text in Utility.DateFormat ("MMM dd, yyyy"); the caller binds @Date with the
        /// "MMM dd" part of today, which the stored text must start with.
        /// </summary>
        public static string ListContactToWish(string date, bool isBirthday)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(CONTACT_COLUMNS);
            sb.Append("FROM [Contact] C ");
            sb.AppendFormat("WHERE C.[{0}] LIKE @Date || '%'", isBirthday ? "DateOfBirth" : "AnniversaryDate");
            return sb.ToString();
        }

        public static string ListContactByGroup()
        {
            return "SELECT " + CONTACT_COLUMNS + "FROM [Contact] C WHERE C.[GroupID] = @GroupID ORDER BY C.[Name]";
        }

        public static string GetContact()
        {
            return "SELECT " + CONTACT_COLUMNS + "FROM [Contact] C WHERE C.[ID] = @ID";
        }

        /// <summary>
        /// Gets the query of the contact with the given e-mail address or, for an SMS, mobile
        /// number (bound as @Recipient).
        /// </summary>
        public static string Get(string recipient, bool isSMS)
        {
            return string.Format("SELECT [Name], [Company], [Email], [Mobile] FROM [Contact] WHERE [{0}] = @Recipient LIMIT 1", isSMS ? "Mobile" : "Email");
        }

        public static string SaveContact()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [Contact] ([Name], [Company], [Email], [AlternateEmail], [Mobile], [AlternateMobile], [Address], ");
            sb.Append("[Description], [Status], [DoNotDisturb], [GroupID], [DateOfBirth], [AnniversaryDate]) ");
            sb.Append("VALUES (@Name, @Company, @Email, @AlternateEmail, @Mobile, @AlternateMobile, @Address, ");
            sb.Append("@Description, @Status, @DND, @GroupID, @DateOfBirth, @Annirversary); ");
            sb.Append("SELECT LAST_INSERT_ROWID()");
            return sb.ToString();
        }

        private static string UpdateContact(string where)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [Contact] SET [Name] = @Name, [Company] = @Company, [Email] = @Email, [AlternateEmail] = @AlternateEmail, ");
            sb.Append("[Mobile] = @Mobile, [AlternateMobile] = @AlternateMobile, [Address] = @Address, [Description] = @Description, ");
            sb.Append("[Status] = @Status, [DoNotDisturb] = @DND, [GroupID] = @GroupID, [DateOfBirth] = @DateOfBirth, [AnniversaryDate] = @Annirversary ");
            sb.Append(where);
            return sb.ToString();
        }

        public static string EditContact()
        {
            return UpdateContact("WHERE [ID] = @ID");
        }

        /// <summary>
        /// Gets the query that updates an imported contact found by its name and e-mail address.
        /// </summary>
        public static string EditContactByEmail()
        {
            return UpdateContact("WHERE LOWER([Email]) = LOWER(@Email) AND LOWER([Name]) = LOWER(@Name)");
        }

        /// <summary>
        /// Gets the query that updates an imported contact found by its name and mobile number.
        /// </summary>
        public static string EditContactByMobile()
        {
            return UpdateContact("WHERE [Mobile] = @Mobile AND LOWER([Name]) = LOWER(@Name)");
        }

        /// <summary>
        /// Gets the query that deletes the contacts @ID0 ... @ID(n-1), n being the number of ids.
        /// </summary>
        public static string DeleteContact(List<long> id)
        {
            return string.Format("DELETE FROM [Contact] WHERE [ID] IN ({0})", IdParameters(id.Count));
        }

        public static string IsMailExists()
        {
            return "SELECT 1 FROM [Contact] WHERE LOWER([Email]) = LOWER(@mail)";
        }

        public static string IsContactEmailExists()
        {
            return "SELECT 1 FROM [Contact] WHERE LOWER([Email]) = @Email AND LOWER([Name]) = @Name";
        }

        public static string IsContactMobileExists()
        {
            return "SELECT 1 FROM [Contact] WHERE [Mobile] = @Mobile AND LOWER([Name]) = @Name";
        }

        #endregion Contact

        #region Contact group

        private static readonly IDictionary<string, string> GroupColumns = new Dictionary<string, string>
        {
            { "Name", "[Name]" }, { "Description", "[Description]" }
        };

        /// <summary>
        /// Gets the query of the group fields, shared by contact and SMTP groups.
        /// </summary>
        public static string GetContactGroupFields()
        {
            return Fields("Name", "Name", "Description", "Description");
        }

        public static string ListContactGroup(string fieldName, string fieldValue)
        {
            return "SELECT [ID], [Name], [Description], [Status] FROM [ContactGroup] " + Filter(fieldName, fieldValue, GroupColumns) + "ORDER BY [Name]";
        }

        public static string GetContactGroup()
        {
            return "SELECT [ID], [Name], [Description], [Status] FROM [ContactGroup] WHERE [ID] = @ID";
        }

        public static string SaveContactGroup()
        {
            return "INSERT INTO [ContactGroup] ([Name], [Description], [Status]) VALUES (@GroupName, @Description, @Status); SELECT LAST_INSERT_ROWID()";
        }

        public static string EditContactGroup()
        {
            return "UPDATE [ContactGroup] SET [Name] = @Name, [Description] = @Description, [Status] = @Status WHERE [ID] = @ID";
        }

        public static string DeleteContactGroup()
        {
            return "DELETE FROM [ContactGroup] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Gets the query to check a group name; @Name is bound in lower case.
        /// </summary>
        public static string IsContactGroupExists()
        {
            return "SELECT 1 FROM [ContactGroup] WHERE LOWER([Name]) = @Name";
        }

        /// <summary>
        /// A contact group is in use while a contact belongs to it.
        /// </summary>
        public static string IsContactGroupBeingUse()
        {
            return "SELECT 1 FROM [Contact] WHERE [GroupID] = @GroupID";
        }

        #endregion Contact group

        #region Data configuration

        private static readonly IDictionary<string, string> DataConfigurationColumns = new Dictionary<string, string>
        {
            { "Description", "[Description]" }, { "ApplicationType", "[ApplicationType]" }, { "DatabaseType", "[DatabaseType]" }, { "DatabaseStore", "[DatabaseStore]" }
        };

        private const string DATA_CONFIGURATION_COLUMNS = "SELECT [ID], [ApplicationType], [DatabaseType], [DatabaseStore], [Description], [SecurityFilePath], [Companies] FROM [DataConfiguration] ";

        public static string GetDataConfigurationFields()
        {
            return Fields("Description", "Description", "Application", "ApplicationType", "Database type", "DatabaseType", "Database", "DatabaseStore");
        }

        public static string ListDataConfiguration(string fieldName, string fieldValue)
        {
            return DATA_CONFIGURATION_COLUMNS + Filter(fieldName, fieldValue, DataConfigurationColumns) + "ORDER BY [Description]";
        }

        public static string GetDataConfiguration()
        {
            return DATA_CONFIGURATION_COLUMNS + "WHERE [ID] = @ID";
        }

        public static string SaveDataConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [DataConfiguration] ([ApplicationType], [DatabaseStore], [DatabaseType], [Description], [SecurityFilePath], [Companies]) ");
            sb.Append("VALUES (@ApplicationType, @DatabaseStore, @DatabaseType, @Description, @SecurityFilePath, @Companies); ");
            sb.Append("SELECT LAST_INSERT_ROWID()");
            return sb.ToString();
        }

        public static string EditCompanyConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [DataConfiguration] SET [ApplicationType] = @ApplicationType, [DatabaseStore] = @DatabaseStore, ");
            sb.Append("[DatabaseType] = @DatabaseType, [Description] = @Description, [SecurityFilePath] = @SecurityFilePath, [Companies] = @Companies ");
            sb.Append("WHERE [ID] = @ID");
            return sb.ToString();
        }

        public static string DeleteDataConfiguration()
        {
            return "DELETE FROM [DataConfiguration] WHERE [ID] = @ID";
        }

        public static string IsDataDescriptionExists()
        {
            return "SELECT 1 FROM [DataConfiguration] WHERE LOWER([Description]) = LOWER(@desc)";
        }

        /// <summary>
        /// A data configuration is in use while an alert or a draft reads from it.
        /// </summary>
        public static string IsDataConfigurationBeingUsed()
        {
            return "SELECT 1 FROM [Alert] WHERE [DataConfigurationID] = @ID UNION ALL SELECT 1 FROM [Draft] WHERE [DataConfigurationID] = @ID";
        }

        #endregion Data configuration

        #region SMTP configuration

        private static readonly IDictionary<string, string> SmtpColumns = new Dictionary<string, string>
        {
            { "Email", "S.[Email]" }, { "Server", "S.[Server]" }, { "Provider", "S.[Provider]" }, { "Group", "G.[Name]" }
        };

        private const string SMTP_COLUMNS = "S.[ID], S.[Email], S.[Password], S.[Port], S.[UseSSL], S.[Server], S.[DailyOutgoingQuota], S.[OutgoingActuallimit], S.[Provider], S.[GroupID] ";

        public static string GetSMTPConfigurationFields()
        {
            return Fields("Email", "Email", "SMTP server", "Server", "Provider", "Provider", "Group", "Group");
        }

        public static string ListSMTPConfiguration(string fieldName, string fieldValue)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(SMTP_COLUMNS);
            sb.Append(", G.[Name] AS [Group] ");
            sb.Append("FROM [SmtpConfiguration] S LEFT JOIN [SmtpGroup] G ON G.[ID] = S.[GroupID] ");
            sb.Append(Filter(fieldName, fieldValue, SmtpColumns));
            sb.Append("ORDER BY S.[ID]");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query of the accounts of one SMTP group (@GroupID), in the order the sender
        /// rotates through them.
        /// </summary>
        public static string ListSMTPConfiguration(long groupID)
        {
            return "SELECT " + SMTP_COLUMNS + "FROM [SmtpConfiguration] S WHERE S.[GroupID] = @GroupID ORDER BY S.[ID]";
        }

        public static string GetSMTPConfiguration()
        {
            return "SELECT " + SMTP_COLUMNS + "FROM [SmtpConfiguration] S WHERE S.[ID] = @ID";
        }

        public static string SaveSMTPConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [SmtpConfiguration] ([Email], [Password], [Port], [UseSSL], [Server], [DailyOutgoingQuota], [OutgoingActuallimit], [Provider], [GroupID]) ");
            sb.Append("VALUES (@Email, @Password, @Port, @UseSSL, @Server, @DailyOutgoingQuota, @OutgoingActuallimit, @Provider, @GroupID); ");
            sb.Append("SELECT LAST_INSERT_ROWID()");
            return sb.ToString();
        }

        public static string EditSMTPConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [SmtpConfiguration] SET [Email] = @Email, [Password] = @Password, [Port] = @Port, [UseSSL] = @UseSSL, ");
            sb.Append("[Server] = @Server, [DailyOutgoingQuota] = @DailyOutgoingQuota, [OutgoingActuallimit] = @OutgoingActuallimit, ");
            sb.Append("[Provider] = @Provider, [GroupID] = @GroupID WHERE [ID] = @ID");
            return sb.ToString();
        }

        public static string DeleteSMTPConfiguration()
        {
            return "DELETE FROM [SmtpConfiguration] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Gets the query to check whether an SMTP account with the e-mail address exists.
        /// </summary>
        public static string IsEmailExist()
        {
            return "SELECT 1 FROM [SmtpConfiguration] WHERE LOWER([Email]) = LOWER(@Email)";
        }

        /// <summary>
        /// An account is reported in use while an alert or a draft sends through its group
        /// (@groupID).
        /// </summary>
        public static string IsSMTPConfigurationBeingUsed()
        {
            return "SELECT 1 FROM [Alert] WHERE [SmtpGroupID] = @groupID UNION ALL SELECT 1 FROM [Draft] WHERE [SmtpGroupID] = @groupID";
        }

        #endregion SMTP configuration

        #region SMTP group

        private const string SMTP_GROUP_COLUMNS = "SELECT [ID], [Name], [DisplayName], [Description], [Status] FROM [SmtpGroup] ";

        public static string ListSmtpGroup(string fieldName, string fieldValue)
        {
            return SMTP_GROUP_COLUMNS + Filter(fieldName, fieldValue, GroupColumns) + "ORDER BY [Name]";
        }

        public static string GetSmtpGroup()
        {
            return SMTP_GROUP_COLUMNS + "WHERE [ID] = @ID";
        }

        public static string SaveSmtpGroup()
        {
            return "INSERT INTO [SmtpGroup] ([Name], [DisplayName], [Description], [Status]) VALUES (@GroupName, @DisplayName, @Description, @Status); SELECT LAST_INSERT_ROWID()";
        }

        public static string EditSmtpGroup()
        {
            return "UPDATE [SmtpGroup] SET [Name] = @Name, [DisplayName] = @DisplayName, [Description] = @Description, [Status] = @Status WHERE [ID] = @ID";
        }

        public static string DeleteSmtpGroup()
        {
            return "DELETE FROM [SmtpGroup] WHERE [ID] = @ID";
        }

        public static string IsSmtpGroupExists()
        {
            return "SELECT 1 FROM [SmtpGroup] WHERE LOWER([Name]) = @Name";
        }

        /// <summary>
        /// An SMTP group is in use while an alert or a draft sends through it.
        /// </summary>
        public static string IsSmtpGroupBeingsUse()
        {
            return "SELECT 1 FROM [Alert] WHERE [SmtpGroupID] = @GroupID UNION ALL SELECT 1 FROM [Draft] WHERE [SmtpGroupID] = @GroupID";
        }

        #endregion SMTP group

        #region SMTP usage

        private const string SMTP_USAGE_OF_DAY = "FROM [SmtpUsage] WHERE [SmtpID] = @SmtpID AND date([Date]) = date(@Date)";

        /// <summary>
        /// Gets the query of the mails an account sent on the day of @Date.
        /// </summary>
        public static string GetDailySentMailCount()
        {
            return "SELECT [Count] " + SMTP_USAGE_OF_DAY;
        }

        /// <summary>
        /// Gets the query of the mails an account sent in one hour (1 to 24) of the day of @Date.
        /// </summary>
        public static string GetHourlySentMailCount(int hour)
        {
            return string.Format("SELECT {0} ", HourColumn(hour)) + SMTP_USAGE_OF_DAY;
        }

        public static string IsSMTPUsageExist()
        {
            return "SELECT 1 " + SMTP_USAGE_OF_DAY;
        }

        /// <summary>
        /// Gets the query that adds the day's usage row with its first count; the caller binds the
        /// hour's count as @HourlyCount.
        /// </summary>
        public static string AddSMTPUsage(int hour, long hourlyCount)
        {
            return string.Format("INSERT INTO [SmtpUsage] ([SmtpID], [Date], [Count], {0}) VALUES (@SmtpID, @Date, @Count, @HourlyCount)", HourColumn(hour));
        }

        public static string EditSmtpUsage(int hour, long hourlyCount)
        {
            return string.Format("UPDATE [SmtpUsage] SET [Count] = @Count, {0} = @HourlyCount WHERE [SmtpID] = @SmtpID AND date([Date]) = date(@Date)", HourColumn(hour));
        }

        public static string DeleteSmtpUsage()
        {
            return "DELETE FROM [SmtpUsage] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Gets the query of the daily usage of one account, or of all accounts when @SmtpID is 0,
        /// between @fromDate and @toDate.
        /// </summary>
        public static string ListSmtpUsage(long smtpID)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT U.[ID], U.[SmtpID], date(U.[Date]) AS [Date1], U.[Count], S.[Email] ");
            sb.Append("FROM [SmtpUsage] U LEFT JOIN [SmtpConfiguration] S ON S.[ID] = U.[SmtpID] ");
            sb.Append("WHERE (@SmtpID = 0 OR U.[SmtpID] = @SmtpID) AND date(U.[Date]) BETWEEN date(@fromDate) AND date(@toDate) ");
            sb.Append("ORDER BY U.[Date], S.[Email]");
            return sb.ToString();
        }

        #endregion SMTP usage

        #region SMS configuration and usage

        private static readonly IDictionary<string, string> SmsColumns = new Dictionary<string, string>
        {
            { "SID", "[SID]" }, { "Username", "[Username]" }, { "Provider", "[Provider]" }
        };

        private const string SMS_COLUMNS = "SELECT [ID], [Provider], [SID], [Username], [Password] FROM [SmsConfiguration] ";

        public static string GetSMSConfigurationFields()
        {
            return Fields("Sender ID", "SID", "Username", "Username", "Provider", "Provider");
        }

        public static string ListSMSConfiguration(string fieldName, string fieldValue)
        {
            return SMS_COLUMNS + Filter(fieldName, fieldValue, SmsColumns) + "ORDER BY [ID]";
        }

        public static string GetSMSConfiguration()
        {
            return SMS_COLUMNS + "WHERE [ID] = @ID";
        }

        public static string SaveSMSConfiguration()
        {
            return "INSERT INTO [SmsConfiguration] ([Provider], [SID], [Username], [Password]) VALUES (@Provider, @SID, @Username, @Password); SELECT LAST_INSERT_ROWID()";
        }

        public static string EditSMSConfiguration()
        {
            return "UPDATE [SmsConfiguration] SET [Provider] = @Provider, [SID] = @SID, [Username] = @Username, [Password] = @Password WHERE [ID] = @ID";
        }

        public static string DeleteSMSConfiguration()
        {
            return "DELETE FROM [SmsConfiguration] WHERE [ID] = @ID";
        }

        public static string ISmsConfigurationExist()
        {
            return "SELECT 1 FROM [SmsConfiguration] WHERE LOWER([SID]) = LOWER(@SID)";
        }

        /// <summary>
        /// An SMS configuration is in use while an alert or a draft sends through it.
        /// </summary>
        public static string IsSmsConfigurationBeingUsed()
        {
            return "SELECT 1 FROM [Alert] WHERE [SmsConfigurationID] = @ID UNION ALL SELECT 1 FROM [Draft] WHERE [SmsConfigurationID] = @ID";
        }

        private const string SMS_USAGE_OF_DAY = "WHERE [SmsConfigurationID] = @SmsConfigurationID AND date([Date]) = date(@Date)";

        public static string GetSMSUsage()
        {
            return "SELECT [Count] FROM [SmsUsage] " + SMS_USAGE_OF_DAY;
        }

        public static string AddSMSUsage()
        {
            return "INSERT INTO [SmsUsage] ([SmsConfigurationID], [Date], [Count]) VALUES (@SmsConfigurationID, @Date, @Count)";
        }

        public static string EditSMSUsage()
        {
            return "UPDATE [SmsUsage] SET [Count] = @Count " + SMS_USAGE_OF_DAY;
        }

        /// <summary>
        /// Gets the query of the daily usage of one SMS configuration, or of all when
        /// @SmsConfigurationID is 0, between @fromDate and @toDate.
        /// </summary>
        public static string ListSMSUsage(long smsConfigurationID)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT U.[ID], U.[SmsConfigurationID], date(U.[Date]) AS [Date1], U.[Count], S.[SID] ");
            sb.Append("FROM [SmsUsage] U LEFT JOIN [SmsConfiguration] S ON S.[ID] = U.[SmsConfigurationID] ");
            sb.Append("WHERE (@SmsConfigurationID = 0 OR U.[SmsConfigurationID] = @SmsConfigurationID) AND date(U.[Date]) BETWEEN date(@fromDate) AND date(@toDate) ");
            sb.Append("ORDER BY U.[Date], S.[SID]");
            return sb.ToString();
        }

        #endregion SMS configuration and usage

        #region Template

        private const string TEMPLATE_COLUMNS = "SELECT [ID], [Name], [Format], [Alerttype], [AlertSubtype] FROM [Template] ";

        public static string ListTemplate()
        {
            return TEMPLATE_COLUMNS + "WHERE [Alerttype] = @Alerttype AND [AlertSubtype] = @AlertSubtype ORDER BY [Name]";
        }

        public static string GetTemplate()
        {
            return TEMPLATE_COLUMNS + "WHERE [ID] = @ID";
        }

        public static string SaveTemplate()
        {
            return "INSERT INTO [Template] ([Name], [Format], [Alerttype], [AlertSubtype]) VALUES (@Name, @Format, @Alerttype, @AlertSubtype); SELECT LAST_INSERT_ROWID()";
        }

        public static string EditTemplate()
        {
            return "UPDATE [Template] SET [Name] = @Name, [Format] = @Format, [Alerttype] = @Alerttype, [AlertSubtype] = @AlertSubtype WHERE [ID] = @ID";
        }

        public static string DeleteTemplate()
        {
            return "DELETE FROM [Template] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Gets the query to check a template name; @Name is bound in lower case.
        /// </summary>
        public static string IsTemplateExists()
        {
            return "SELECT 1 FROM [Template] WHERE LOWER([Name]) = @Name";
        }

        public static string IsTemplateBeingUse()
        {
            return "SELECT 1 FROM [Alert] WHERE [TemplateID] = @TemplateID UNION ALL SELECT 1 FROM [Draft] WHERE [TemplateID] = @TemplateID";
        }

        #endregion Template

        #region Queue

        public static string AddQueueDetail()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [QueueDetail] ([AlertSubtype], [Alerttype], [AlertID], [Attachment], [CompanyCode], [Subject], [Message], ");
            sb.Append("[ReplyTo], [SMS], [DocumentImage], [Description], [DataConfigurationID], [SmsConfigurationID], [IsAccountGroup], ");
            sb.Append("[ShowAmount], [SmtpGroupID], [MaterialCenterCode], [ItemGroupCode], [Limit], [IncludePreviousFinancialYear], ");
            sb.Append("[SummaryOnly], [StockQuantity], [Day], [DayInterval], [PickDataEmail], [QueueDate], [AnalysisRange], [QueueStatus], ");
            sb.Append("[SalesAnalysis], [SendEmailIndividually], [SendStatusCopy]) ");
            sb.Append("VALUES (@AlertSubtype, @Alerttype, @AlertID, @Attachnent, @CompanyCode, @Subject, @Message, ");
            sb.Append("@ReplyTo, @SMS, @DocumentImage, @Description, @DataConfigurationID, @SmsConfigurationID, @IsAccountGroup, ");
            sb.Append("@ShowAmount, @SmtpGroupID, @MaterialCenterCode, @ItemGroupCode, @Limit, @IncludePreviousFinancialYear, ");
            sb.Append("@SummaryOnly, @StockQuantity, @Day, @DayInterval, @PickDataEmail, @QueueDate, @AnalysisRange, @QueueStatus, ");
            sb.Append("@SalesAnalysis, @SendEmailIndividually, @SendStatusCopy); ");
            sb.Append("SELECT LAST_INSERT_ROWID()");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query of the details waiting to be sent (status 0, Pending), oldest first.
        /// </summary>
        public static string ListQueueDetail()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [ID], [AlertID], [AlertSubtype], [Alerttype], [Attachment], [CompanyCode], [Subject], [Message], [ReplyTo], [SMS], ");
            sb.Append("[DocumentImage], [Description], [DataConfigurationID], [SmsConfigurationID], [SmtpGroupID], [IsAccountGroup], [ShowAmount], ");
            sb.Append("[MaterialCenterCode], [ItemGroupCode], [Limit], [IncludePreviousFinancialYear], [SummaryOnly], [StockQuantity], [Day], ");
            sb.Append("[DayInterval], [PickDataEmail], [QueueDate], [AnalysisRange], [QueueStatus], [SalesAnalysis], [SendEmailIndividually], [SendStatusCopy] ");
            sb.Append("FROM [QueueDetail] WHERE [QueueStatus] = 0 ORDER BY [ID]");
            return sb.ToString();
        }

        public static string UpdateQueueDetailStatus()
        {
            return "UPDATE [QueueDetail] SET [QueueStatus] = @Status WHERE [ID] = @ID";
        }

        /// <summary>
        /// Gets the query that puts the details left Sending (1) back to Pending (0).
        /// </summary>
        public static string UpdateStatusSendingToPending()
        {
            return "UPDATE [QueueDetail] SET [QueueStatus] = 0 WHERE [QueueStatus] = 1";
        }

        /// <summary>
        /// Gets the query that deletes one detail (@QueueDetailID).
        /// </summary>
        public static string DeleteQueueDetail(long id)
        {
            return "DELETE FROM [QueueDetail] WHERE [ID] = @QueueDetailID";
        }

        /// <summary>
        /// A row means the detail still has To recipients to send to.
        /// </summary>
        public static string IsQueueEmailToEmpty(long id)
        {
            return "SELECT 1 FROM [QueueEmailTo] WHERE [QueueDetailID] = @QueueDetailID";
        }

        /// <summary>
        /// A row means the Cc recipients of the status copy are still waiting.
        /// </summary>
        public static string IsStatusCopySent(long id)
        {
            return "SELECT 1 FROM [QueueEmailCc] WHERE [QueueDetailID] = @QueueDetailID";
        }

        /// <summary>
        /// A row means SMS recipients of the detail are still waiting.
        /// </summary>
        public static string IsQueuedSMSSent(long id)
        {
            return "SELECT 1 FROM [QueueSms] WHERE [QueueDetailID] = @QueueDetailID";
        }

        public static string AddToEmailInQueue()
        {
            return "INSERT INTO [QueueEmailTo] ([Email], [Name], [Code], [QueueDetailID]) VALUES (@Email, @Name, @Code, @QueueDetailID)";
        }

        public static string AddCcEmailInQueue()
        {
            return "INSERT INTO [QueueEmailCc] ([Email], [Name], [QueueDetailID]) VALUES (@Email, @Name, @QueueDetailID)";
        }

        public static string AddSmsQueue()
        {
            return "INSERT INTO [QueueSms] ([Mobile], [Name], [Code], [QueueDetailID]) VALUES (@Mobile, @Name, @Code, @QueueDetailID)";
        }

        /// <summary>
        /// Gets the query of every queued recipient, e-mail (To) and SMS, with its alert.
        /// </summary>
        public static string ListAllQueue()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT Q.[ID], Q.[Email], Q.[Name], D.[Description], D.[Subject], D.[AlertSubtype], D.[Alerttype], Q.[QueueDetailID] ");
            sb.Append("FROM [QueueEmailTo] Q INNER JOIN [QueueDetail] D ON D.[ID] = Q.[QueueDetailID] ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT Q.[ID], Q.[Mobile], Q.[Name], D.[Description], D.[Subject], D.[AlertSubtype], D.[Alerttype], Q.[QueueDetailID] ");
            sb.Append("FROM [QueueSms] Q INNER JOIN [QueueDetail] D ON D.[ID] = Q.[QueueDetailID]");
            return sb.ToString();
        }

        public static string ListEmailQueueToSend()
        {
            return "SELECT [ID], [Email], [Name], [Code], [QueueDetailID] FROM [QueueEmailTo] WHERE [QueueDetailID] = @QueueDetailID ORDER BY [ID]";
        }

        public static string ListQueueCcSend()
        {
            return "SELECT [ID], [Email], [Name], [QueueDetailID] FROM [QueueEmailCc] WHERE [QueueDetailID] = @QueueDetailID ORDER BY [ID]";
        }

        public static string ListSMSQueueToSend()
        {
            return "SELECT [ID], [Mobile], [Name], [Code], [QueueDetailID] FROM [QueueSms] WHERE [QueueDetailID] = @QueueDetailID ORDER BY [ID]";
        }

        /// <summary>
        /// Gets the query that deletes the To or Cc rows @ID0 ... @ID(n-1), n being the number of
        /// ids.
        /// </summary>
        public static string DeleteEmailQueue(List<long> ids, bool isCc)
        {
            return string.Format("DELETE FROM [{0}] WHERE [ID] IN ({1})", isCc ? "QueueEmailCc" : "QueueEmailTo", IdParameters(ids.Count));
        }

        public static string DeleteEmailCcFromQueue(long queueDetailId)
        {
            return "DELETE FROM [QueueEmailCc] WHERE [QueueDetailID] = @QueueDetailID";
        }

        public static string DeleteEmailToFromQueue(long queueDetailId)
        {
            return "DELETE FROM [QueueEmailTo] WHERE [QueueDetailID] = @QueueDetailID";
        }

        public static string DeleteSMSFromQueue(long queueDetailId)
        {
            return "DELETE FROM [QueueSms] WHERE [QueueDetailID] = @QueueDetailID";
        }

        /// <summary>
        /// Gets the query that deletes one SMS row (@ID).
        /// </summary>
        public static string DeleteSmsQueue(long id)
        {
            return "DELETE FROM [QueueSms] WHERE [ID] = @ID";
        }

        #endregion Queue

        #region Recipient

        public static string IsReceipientExists()
        {
            return "SELECT 1 FROM [Recipient] WHERE [Name] = @Name AND [Description] = @Description AND [Email] = @Email AND [QueueDetailID] = @QueueDetailID";
        }

        public static string SaveRecipient()
        {
            return "INSERT INTO [Recipient] ([Name], [Email], [Value], [Type], [Description], [QueueDetailID]) VALUES (@Name, @Email, @Value, @Type, @Description, @QueueDetailID)";
        }

        public static string ListRecipient()
        {
            return "SELECT [Name], [Email], [Value], [Type], [Description], [QueueDetailID] FROM [Recipient] WHERE [QueueDetailID] = @QueueDetailID ORDER BY [ID]";
        }

        public static string DeleteRecipient()
        {
            return "DELETE FROM [Recipient] WHERE [QueueDetailID] = @QueueDetailID";
        }

        #endregion Recipient

        #region History

        private const string HISTORY_COLUMNS = "SELECT [ID], [Description], [Date], [Status], [Error], [Recepient], [From], [QueueDetailID], [Skipped] FROM [History] ";

        public static string AddHistory()
        {
            return "INSERT INTO [History] ([Description], [Date], [Status], [Error], [Recepient], [From], [QueueDetailID], [Skipped]) VALUES (@Description, @Date, @Status, @Error, @Recepient, @From, @QueueDetailID, @Skipped)";
        }

        /// <summary>
        /// Gets the query of the history from the day of @fromDate to the day of @toDate, both
        /// included, newest first.
        /// </summary>
        public static string ListHistory()
        {
            return HISTORY_COLUMNS + "WHERE date([Date]) BETWEEN date(@fromDate) AND date(@toDate) ORDER BY [ID] DESC";
        }

        /// <summary>
        /// Gets the query of the history of one recipient of a queue detail.
        /// </summary>
        public static string ListHistory1()
        {
            return HISTORY_COLUMNS + "WHERE [Recepient] = @Recepient AND [QueueDetailID] = @queueDetailID ORDER BY [ID]";
        }

        public static string TruncateHistory()
        {
            return "DELETE FROM [History]";
        }

        #endregion History
    }
}
