/*
 * Builds the SQL text for the reads and writes against a SQLite store of SMTP settings,
 * notifications, backup and restore sets with their sources, destinations and schedules, program
 * settings, a run queue and run history. Each static method only assembles a string with
 * StringBuilder and returns it. Nothing here opens a connection, so the caller runs the text and
 * binds each @-named parameter under exactly the name the text uses. Set, queue and history
 * inserts end with SELECT LAST_INSERT_ROWID() so one scalar call returns the new ID, while source,
 * destination and notification rows are written under an explicit @Id. A few methods write values
 * into the text itself instead of binding them: the clock readings in the two scheduled-set lists,
 * the enum bytes, the long and short IDs of the schedule and queue deletes, and the quote-doubled
 * email lookup. Backup and restore rows share the Schedule, QueueDetail and History tables and are
 * told apart there only by ActionType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Services.DAL
{
    /// <summary>
    /// Provides sql query that is used to save,
    /// update, delete or list objects from/in the
    /// Sql lite database.
    /// </summary>
    public class QueryHelper
    {
        /// <summary>
        /// Gets the query to get the smtp configeration fields.
        /// </summary>
        /// <returns></returns>
        public static string GetSMTPConfigurationFields()
        {
            // Returns five literal rows without reading any table. Each SELECT has no FROM and
            // yields one FieldName/FieldValue pair, and UNION ALL stacks them without removing
            // duplicates or sorting. The FieldValue entries Name, Email, Server and Port match
            // SMTPConfiguration column names, while 'Any' matches none. Environment.NewLine on
            // both sides of each UNION ALL keeps the keyword apart from the SELECTs around it,
            // since those fragments carry only a trailing space.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT 'Any' as FieldName, 'Any' as FieldValue ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT 'Name' as FieldName, 'Name' as FieldValue ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT 'Email' as FieldName, 'Email' as FieldValue ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT 'SMTP server' as FieldName, 'Server' as FieldValue ");
            sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
            sb.Append("SELECT 'SMTP port' as FieldName, 'Port' as FieldValue "); 
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get all smtp configeration.
        /// </summary>
        /// <returns></returns>
        public static string ListSMTPConfiguration(string filter)
        {
            // Lists every SMTPConfiguration row with all eight columns under the alias S, in no
            // stated order since there is no ORDER BY. Append inserts no separators, so each
            // fragment keeps a leading or trailing space. 'From' is kept apart from S.[Server]
            // only by the trailing space after [Server], and removing that space would fuse the
            // two words.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  S.[ID], ");
            sb.Append("  S.[Email], ");
            sb.Append("  S.[Name],");
            sb.Append("  S.[Password], ");
            sb.Append("  S.[Port], ");
            sb.Append("  S.[UseSSL], ");
            sb.Append("  S.[Provider], ");
            sb.Append("  S.[Server] ");
            sb.Append("From");
            sb.Append(" [SMTPConfiguration] S ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to get smtp configeration by email.
        /// </summary>
        /// <returns></returns>
        public static string GetSMTPConfigurationByEmail(string email)
        {
            // Unlike most queries here, the email is written into the SQL text instead of being
            // bound as a parameter, so the value is prepared before it is placed.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  [ID], ");
            sb.Append("  [Email], ");
            sb.Append("  [Name], ");
            sb.Append("  [Password], ");
            sb.Append("  [Port], ");
            sb.Append("  [UseSSL], ");
            sb.Append("  [Provider], ");
            sb.Append("  [Server] ");
            sb.Append(" FROM ");
            sb.Append(" [SMTPConfiguration] ");
            // A null email becomes an empty string, so the filter reads Email='' and matches only
            // rows with an empty email. Each single quote is doubled, which is how SQL writes a
            // quote inside a quoted literal: an input of a'b@c becomes WHERE Email='a''b@c'.
            sb.AppendFormat("WHERE Email='{0}' ", (email ?? string.Empty).Replace("'", "''"));
            // Several rows can hold the same email, so ordering by ID puts the lowest ID first and
            // gives a caller that takes the first row a stable choice.
            sb.Append(" ORDER BY [ID]");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to save smtp configeration.
        /// </summary>
        /// <returns></returns>
        public static string SaveSMTPConfiguration()
        {
            // Inserts one SMTP configuration from seven parameters and, in the same batch, selects
            // LAST_INSERT_ROWID(), so running it as a scalar returns the new row's ID. ID is not
            // in the column list and is left to the database. The VALUES list must stay in the
            // same order as the column list, since SQL pairs them by position, not by name.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [SMTPConfiguration] ( ");
            sb.Append("  [Email], ");
            sb.Append("  [Name], ");
            sb.Append("  [Password], ");
            sb.Append("  [Server], ");
            sb.Append("  [UseSSL], ");
            sb.Append("  [Provider], ");
            sb.Append("  [Port]) ");
            sb.Append("  VALUES (");
            sb.Append("  @Email, ");
            sb.Append("  @Name, ");
            sb.Append("  @Password, ");
            sb.Append("  @Server, ");
            sb.Append("  @UseSSL, ");
            sb.Append("  @Provider, ");
            sb.Append("  @Port); ");
            // LAST_INSERT_ROWID() reports the rowid of the last insert on the same connection, so
            // this SELECT has to run on the connection that ran the INSERT, which sending both
            // statements as one command text ensures.
            sb.Append("SELECT LAST_INSERT_ROWID()");
            return sb.ToString();            
        }

        /// <summary>
        /// Gets the query to edit smtp configeration.
        /// </summary>
        /// <returns></returns>
        public static string EditSMTPConfiguration()
        {
            // Every editable column is set, so an edit that changes only the port must still pass
            // the current values of the other six. ID is only the filter and is never written.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [SMTPConfiguration] SET");
            sb.Append(" [Email] = @Email, ");
            sb.Append(" [Name]= @Name, ");
            sb.Append(" [Password] = @Password, ");
            sb.Append(" [Server] = @Server, ");
            sb.Append(" [UseSSL] = @UseSSL, ");
            sb.Append(" [Provider] = @Provider, ");
            sb.Append(" [Port] = @Port ");
            sb.Append("WHERE");
            sb.Append("   [ID] = @ID");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete smtp configeration.
        /// </summary>
        /// <returns></returns>
        public static string DeleteSMTPConfiguration()
        {
            // Removes one SMTP configuration by @ID. This statement touches no Notification row;
            // IsEmailUsed is the query that finds notifications still sending from a
            // configuration's email.
            StringBuilder sb = new StringBuilder();
            sb.Append("  DELETE FROM [SMTPConfiguration] WHERE [ID] = @ID ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to get smtp configeration.
        /// </summary>
        /// <returns></returns>
        public static string GetSMTPConfiguration()
        {
            // Reads one SMTP configuration by @ID with the same eight columns, in the same order,
            // as GetSMTPConfigurationByEmail, so one row reader can serve both. An unknown ID
            // yields no rows.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  [ID], ");
            sb.Append("  [Email], ");
            sb.Append("  [Name], ");
            sb.Append("  [Password], ");
            sb.Append("  [Port], ");
            sb.Append("  [UseSSL], ");
            sb.Append("  [Provider], ");
            sb.Append("  [Server] ");
            sb.Append(" FROM ");
            sb.Append(" [SMTPConfiguration] ");
            sb.Append("WHERE");
            sb.Append("   [ID] = @ID");
            return sb.ToString();

        }

        public static string IsEmailExist()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" 1 ");
            sb.Append(" FROM ");
            sb.Append(" [SMTPConfiguration] ");
            sb.Append("WHERE");
            sb.Append("  LOWER([Email]) = @Email");
            return sb.ToString();
        }

        public static string IsEmailUsed()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("   1 ");
            sb.Append(" FROM Notification as N INNER JOIN SMTPConfiguration as Sc ON Sc.Email=N.EmailFrom ");
            sb.Append(" WHERE Sc.ID=@id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert notification.
        /// </summary>
        /// <returns></returns>
        public static string InsertIntoNotification()
        {
            // Adds one notification. Its ID comes in as @Id instead of being generated, and the
            // update, delete and read all pick a row by ID together with ActionType, so rows are
            // told apart by that pair. No LAST_INSERT_ROWID follows, since the caller already
            // holds the key.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [Notification](");
            sb.Append("   [ID], ");
            sb.Append("   [EmailFrom], ");
            sb.Append("   [EmailTo], ");
            sb.Append("   [EmailCc], ");
            sb.Append("   [SendOnFailure], ");
            sb.Append("   [SendOnSuccess],  ");
            sb.Append("   [SubjectFormat],  ");
            sb.Append("   [ActionType] )");
            sb.Append("   VALUES ( ");
            sb.Append("   @Id, ");
            sb.Append("   @EmailFrom, ");
            sb.Append("   @EmailTo, ");
            sb.Append("   @EmailCc,  ");
            sb.Append("   @SendOnFailure,  ");
            sb.Append("   @SendOnSuccess,  ");
            sb.Append("   @SubjectFormat, ");
            sb.Append("   @ActionType ) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to update notification.
        /// </summary>
        /// <returns></returns>
        public static string UpdateIntoNotification()
        {
            // Rewrites six fields of the notification matching both @Id and @ActionType;
            // ActionType is only a filter and is never changed. A pair with no row updates
            // nothing, so the caller can tell an edit from a miss only through the affected row
            // count.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [Notification] ");
            sb.Append("  SET [EmailFrom] = @EmailFrom, ");
            sb.Append("   [EmailTo] = @EmailTo, ");
            sb.Append("   [EmailCc] = @EmailCc, ");
            sb.Append("   [SendOnFailure] = @SendOnFailure, ");
            sb.Append("   [SendOnSuccess] = @SendOnSuccess,  ");
            sb.Append("   [SubjectFormat] = @SubjectFormat ");
            sb.Append("WHERE ID = @Id AND [ActionType] = @ActionType ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete notification.
        /// </summary>
        /// <returns></returns>
        public static string DeleteFromNotification()
        {
            StringBuilder sb = new StringBuilder();
            // Deletes the notification for one ID and action type. The action parameter is named
            // @action here, while the insert and update use @ActionType, so each call site binds
            // the name its own text uses.
            sb.Append("  DELETE FROM Notification WHERE ID=@Id And ActionType=@action  ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to get notification.
        /// </summary>
        /// <returns></returns>
        public static string GetNotification()
        {
            // Reads one notification by @Id and @action and adds Server, Port, Name and Password
            // from the SMTP configuration whose Email equals the notification's EmailFrom. The
            // LEFT JOIN keeps the notification when no configuration has that email, and the four
            // SMTP columns are then NULL. If several configurations share the email, the
            // notification comes back once for each of them.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  ed.ID, ");
            sb.Append("  ed.EmailFrom, ");
            sb.Append("  ed.EmailTo, ");
            sb.Append("  ed.EmailCC, ");
            sb.Append("  ed.SendOnFailure, ");
            sb.Append("  ed.SendOnSuccess, ");
            sb.Append("  ed.SubjectFormat, ");
            sb.Append("  ed.ActionType, ");
            sb.Append("  Sg.Server, ");
            sb.Append("  Sg.Port, ");
            sb.Append("  Sg.Name, ");
            sb.Append("  Sg.Password ");
            sb.Append("FROM Notification as ed LEFT JOIN SMTPConfiguration as Sg ON Sg.Email=ed.EmailFrom ");
            sb.Append("WHERE ed.ID=@Id And ed.ActionType=@action");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get description.
        /// </summary>
        /// <returns></returns>
        public static string GetBackupDesc()
        {
            // Reads only the Name of the backup set with @Id. An unknown ID returns no row, so a
            // scalar call gets null.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" [Name] ");
            sb.Append(" FROM ");
            sb.Append(" [BackupSet] ");
            sb.Append("WHERE");
            sb.Append("   [ID] = @Id");
            return sb.ToString();
        }
        /// <summary>
        /// Gets the query to get description that already exist.
        /// </summary>
        public static string IsBackupSetDescriptionExist()
        {
            // Returns 1 when some backup set's lowered Name equals @Name. As with IsEmailExist,
            // @Name is not lowered here, so the caller passes it in lower case for a case-blind
            // check. No ID is excluded, so while a set is being edited its own current name also
            // counts as a match.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" 1 ");
            sb.Append(" FROM ");
            sb.Append(" [BackupSet] ");
            sb.Append("WHERE");
            sb.Append("   LOWER([Name]) = @Name");
            return sb.ToString();
        }
        /// <summary>
        /// Gets the query to save backup set.
        /// </summary>
        /// <returns></returns>
        public static string InsertBackupSet()
        {
            // Adds a backup set and selects LAST_INSERT_ROWID() in the same batch, so a scalar
            // call returns the generated ID. The source and destination inserts take their ID as a
            // parameter instead.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [BackupSet] ( ");
            sb.Append("  [Name],");
            sb.Append("  [Enabled], ");
            sb.Append("  [FileExtension], ");
            sb.Append("  [AutoDelete],");
            sb.Append("  [AutoShutdown],");
            sb.Append("  [DeletionPeriod],");
            sb.Append("  [TriggerType],");
            sb.Append("  [ScheduleType] ) ");
            sb.Append("  VALUES (");
            sb.Append("   @Name, ");
            sb.Append("   @Enabled, ");
            // The file extension is bound as @fileExtension here but as @FileExtension in
            // UpdateBackupSet, so copy the spelling from the text being run.
            sb.Append("   @fileExtension, ");
            sb.Append("   @AutoDelete, ");
            sb.Append("   @AutoShutdown, ");
            sb.Append("   @DeletionPeriod, ");
            sb.Append("   @TriggerType,");
            sb.Append("   @ScheduleType ); ");
            sb.Append("  SELECT LAST_INSERT_ROWID();");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete backup set.
        /// </summary>
        /// <returns></returns>
        public static string DeleteBackupSet()
        {
            // Deletes only the BackupSet row. DeleteBackupSource, DeleteBackupDestination,
            // DeleteSchedule and DeleteFromNotification cover the other tables that use the set's
            // ID. The queue and history lists join BackupSet with inner joins, so rows of a
            // deleted set no longer appear in them.
            StringBuilder sb = new StringBuilder();
            sb.Append("  DELETE FROM BackupSet WHERE ID=@Id   ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to update backup set.
        /// </summary>
        /// <returns></returns>
        public static string UpdateBackupSet()
        {
            // Rewrites every stored setting of the backup set with @Id except ID and CreationDate,
            // so the caller passes the full set, not just the changed fields.
            // UpdateBackupSetStatus also writes Enabled but changes nothing else.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE [BackupSet] ");
            sb.Append("  SET [Name]=@Name,");
            sb.Append("  [Enabled] = @Enabled , ");
            sb.Append("  [FileExtension] = @FileExtension,  ");
            sb.Append("  [AutoDelete] = @AutoDelete,  ");
            sb.Append("  [AutoShutdown] = @AutoShutdown,  ");
            sb.Append("  [DeletionPeriod] = @DeletionPeriod,   ");
            sb.Append("  [TriggerType] = @TriggerType , ");
            sb.Append("  [ScheduleType] = @ScheduleType ");
            sb.Append(" WHERE ID = @Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to update backup Job State.
        /// </summary>
        /// <returns></returns>
        public static string UpdateBackupSetStatus()
        {
            // Changes only Enabled for one set. ListScheduledBackupSet keeps just rows whose
            // Enabled is not 0, so writing 0 here stops scheduled runs of that set without
            // touching its schedule rows.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [BackupSet] SET ");
            sb.Append(" [Enabled] = @Enabled ");
            sb.Append("WHERE");
            sb.Append("  [ID] = @Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert bakup source 
        /// </summary>
        /// <returns></returns>
        public static string InsertBackupSource()
        {
            // Writes the source of a set under the explicit @Id. The row holds file and database
            // fields side by side: SourcePath next to SqlConnectionString, SqlDatabase, DataSource
            // and AccessDataDirectory. The ten values pair with the ten columns by position.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [BackupSource] ( ");
            sb.Append("  [ID], ");
            sb.Append("  [SourceType],");
            sb.Append("  [SourcePath],");
            sb.Append("  [SqlConnectionString],");
            sb.Append("  [SqlDatabase],");
            sb.Append("  [DataSource],");
            sb.Append("  [AccessDataDirectory],");
            sb.Append("  [CompanyCodes],");
            sb.Append("  [CompanyNames], ");
            sb.Append("  [IncrementalBackup])");
            sb.Append("  VALUES (");
            sb.Append("   @Id, ");
            sb.Append("   @SourceType, ");
            sb.Append("   @SourcePath, ");
            sb.Append("   @SqlConnectionString, ");
            sb.Append("   @SqlDatabase, ");
            sb.Append("   @DataSource, ");
            sb.Append("   @AccessDataDirectory, ");
            sb.Append("   @CompanyCodes, ");
            sb.Append("   @CompanyNames, ");
            sb.Append("   @IncrementalBackup)");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete backup source.
        /// </summary>
        /// <returns></returns>
        public static string DeleteBackupSource()
        {
            // Removes the backup source row stored under @Id; the set row itself is left as it is.
            StringBuilder sb = new StringBuilder();
            sb.Append("  DELETE FROM BackupSource WHERE ID=@Id   ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to update backup source.
        /// </summary>
        /// <returns></returns>
        public static string UpdateBackupSource()
        {
            // Overwrites all nine source fields for @Id. Unlike the insert, ID is the filter and
            // is not written. When @Id has no row nothing is created, so a source that was never
            // inserted is still missing after this runs.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE [BackupSource] SET ");
            sb.Append("  [SourceType]=@SourceType,");
            sb.Append("  [SourcePath]=@SourcePath,");
            sb.Append("  [SqlConnectionString]=@SqlConnectionString,");
            sb.Append("  [SqlDatabase] = @SqlDatabase,");
            sb.Append("  [DataSource] = @DataSource,");
            sb.Append("  [AccessDataDirectory] = @AccessDataDirectory,");
            sb.Append("  [CompanyCodes] = @CompanyCodes,");
            sb.Append("  [CompanyNames] = @CompanyNames,  ");
            sb.Append("  [IncrementalBackup] = @IncrementalBackup  ");
            sb.Append(" WHERE ID = @Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert bakup destination
        /// </summary>
        /// <returns></returns>
        public static string InsertBackupDestination()
        {
            // Writes a destination under the explicit @Id. The row has fields for several
            // destination kinds at once (FTP, Google Drive, a shared server and email), so the
            // caller supplies a value for each of the seventeen parameters whatever the
            // DestinationType is.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [BackupDestination](");
            sb.Append("   [ID], ");
            sb.Append("   [DestinationType], ");
            sb.Append("   [FileStructure], ");
            sb.Append("   [DestinationPath], ");
            sb.Append("   [FTPUserName], ");
            sb.Append("   [FTPPassword], ");
            sb.Append("   [FTPServer], ");
            sb.Append("   [GoogleDriveEmailID], ");
            sb.Append("   [GoogleDriveSecurityKey], ");
            sb.Append("   [GoogleDriveFolder], ");
            sb.Append("   [SharedServer], ");
            sb.Append("   [UserName], ");
            sb.Append("   [Password], ");
            sb.Append("   [FTPFolder],");
            sb.Append("   [FTPPort],  ");
            sb.Append("   [EmailFrom],");
            sb.Append("   [EmailTo] )");
            sb.Append(" Values ( ");
            sb.Append("   @Id, ");
            sb.Append("   @DestinationType, ");
            sb.Append("   @FileStructure, ");
            sb.Append("   @DestinationPath, ");
            sb.Append("   @FTPUserName, ");
            sb.Append("   @FTPPassword, ");
            sb.Append("   @FTPServer, ");
            // The insert binds these two as @googleDriveEmailID and @SecurityKey, but
            // UpdateBackupDestination uses @GoogleDriveEmailID and @GoogleDriveSecurityKey for the
            // same columns, so the parameter lists built for the two statements differ.
            sb.Append("   @googleDriveEmailID,");
            sb.Append("   @SecurityKey, ");
            sb.Append("   @GoogleDriveFolder, ");
            sb.Append("   @SharedServer, ");
            sb.Append("   @UserName, ");
            sb.Append("   @Password, ");
            sb.Append("   @FTPFolder, ");
            sb.Append("   @FTPPort,  ");
            sb.Append("   @EmailFrom,");
            sb.Append("   @EmailTo )");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to update bakup destination.
        /// </summary>
        /// <returns></returns>
        public static string UpdateBackupDestination()
        {
            // Rewrites every destination field for @Id, with ID excluded. Here the Google Drive
            // parameters take their column names, which differ from the insert's spelling.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [BackupDestination] ");
            sb.Append("  SET [DestinationType] = @DestinationType, ");
            sb.Append("   [FileStructure] = @FileStructure, ");
            sb.Append("   [DestinationPath] = @DestinationPath, ");
            sb.Append("   [FTPUserName] = @FTPUserName, ");
            sb.Append("   [FTPPassword] = @FTPPassword, ");
            sb.Append("   [FTPServer] = @FTPServer, ");
            sb.Append("   [GoogleDriveEmailID] =@GoogleDriveEmailID, ");
            sb.Append("   [GoogleDriveSecurityKey] = @GoogleDriveSecurityKey, ");
            sb.Append("   [GoogleDriveFolder] = @GoogleDriveFolder, ");
            sb.Append("   [SharedServer] = @SharedServer, ");
            sb.Append("   [UserName] = @UserName, ");
            sb.Append("   [Password] = @Password,  ");
            sb.Append("   [FTPFolder] = @FTPFolder, ");
            sb.Append("   [FTPPort] = @FTPPort, ");
            sb.Append("   [EmailFrom] = @EmailFrom, ");
            sb.Append("   [EmailTo] = @EmailTo ");
            sb.Append(" WHERE ID = @Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete bakup destination.
        /// </summary>
        /// <returns></returns>
        public static string DeleteBackupDestination()
        {
            // Removes the destination stored under @Id; neither the set nor its source is touched
            // by this text.
            StringBuilder sb = new StringBuilder();
            sb.Append("  DELETE FROM BackupDestination WHERE ID=@Id   ");
            return sb.ToString();

        }


        /// <summary>
        /// Gets the query to check if id exists.
        /// </summary>
        /// <returns></returns>
        public static string IsBackupSetExists()
        {
            // Returns 1 if a backup set with @Id exists and no row otherwise, which lets a caller
            // test existence without reading the set's columns.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  1 ");
            sb.Append("FROM BackupSet ");
            sb.Append("  WHERE [ID] = @Id");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to list the  backup sets to be performed.
        /// </summary>
        /// <returns></returns>
        public static string ListScheduledBackupSet()
        {
            //Get todays time
            string time = DateTime.Now.ToString("HH:mm");

            //Get the day of the week
            string weekDay = DateTime.Now.DayOfWeek.ToString();

            //Get the date
            string date = DateTime.Now.Day.ToString();

            //Gets the current month
            string month = DateTime.Now.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture);

            // Lists the enabled, automatically triggered backup sets that have a schedule slot
            // equal to the current minute. The clock is read in .NET and written into the text as
            // literals: time as 24-hour 'HH:mm' (e.g. '14:05'), weekDay as the DayOfWeek enum name
            // (e.g. 'Monday'), date as the unpadded day of the month (e.g. '7'), and month as the
            // invariant English month name (e.g. 'March'). Because a slot matches only during that
            // exact minute, a run of this query in any other minute does not list the set. The
            // inner query picks matching set IDs and the outer query returns the set rows.
            StringBuilder subquery = new StringBuilder();

            //Get the backup set to be performed
            subquery.Append("SELECT");
            // Only SetID is selected, since the result feeds the outer IN list. A set with several
            // matching Schedule rows is still returned once, because IN tests membership.
            subquery.Append("      Sc.[SetID] ");

            subquery.Append("FROM");
            subquery.Append("      [Schedule] Sc ");

            // The inner join keeps schedule rows only when their set exists and makes
            // Bs.[ScheduleType] and Bs.[TriggerType] available to the filter.
            subquery.Append("INNER JOIN");
            subquery.Append("      [BackupSet] Bs ");
            subquery.Append("   ON Sc.[SetID] = Bs.[ID] ");

            subquery.Append("WHERE");
            // The filter is a CASE on ScheduleType, and only the branch for the set's type is
            // tested. Type 0 needs just one of Time1 to Time12 to equal the current time, so a row
            // with Time1 '09:00' and Time2 '14:05' matches at 14:05 on any day. The comparison is
            // on text, so stored times must use the same two-digit 'HH:mm' form; '9:00' never
            // equals '09:00'.
            subquery.AppendFormat(" (select case when Bs.[ScheduleType] = 0 then (Sc.[Time1] ='{0}' OR Sc.[Time2] = '{0}' OR Sc.[Time3] = '{0}' OR Sc.[Time4] = '{0}' OR Sc.[Time5] = '{0}' OR Sc.[Time6] = '{0}' OR Sc.[Time7] = '{0}' OR Sc.[Time8] = '{0}' OR Sc.[Time9] = '{0}' OR Sc.[Time10] = '{0}' OR Sc.[Time11] = '{0}' OR Sc.[Time12] = '{0}')", time);

            // Type 1 also needs [WeekDay] to equal the English DayOfWeek name, such as 'Monday',
            // besides one matching time slot. Each else opens a further (select case ...), so the
            // types are tried in the order 0, 1, 2, and the first one that equals the set's type
            // decides.
            subquery.AppendFormat(" else (select case when Bs.[ScheduleType] = 1 then ([WeekDay]='{0}' AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))", weekDay, time);

            // Type 2 compares [MonthDate] with the day number written without quotes, so on the
            // 7th the text reads [MonthDate]=7 next to the time-slot test.
            subquery.AppendFormat(" else (select case when Bs.[ScheduleType] = 2 then ([MonthDate]={0} AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))", date, time);

            // Any other ScheduleType falls into this last branch, which needs Month equal to the
            // current English month name, MonthDate equal to today's day number and a matching
            // time slot, all at once.
            subquery.AppendFormat(" else ([Month]='{0}' AND [MonthDate]={1} AND (Sc.[Time1] ='{2}' OR Sc.[Time2] = '{2}' OR Sc.[Time3] = '{2}' OR Sc.[Time4] = '{2}' OR Sc.[Time5] = '{2}' OR Sc.[Time6] = '{2}' OR Sc.[Time7] = '{2}' OR Sc.[Time8] = '{2}' OR Sc.[Time9] = '{2}' OR Sc.[Time10] = '{2}' OR Sc.[Time11] = '{2}' OR Sc.[Time12] = '{2}'))", month, date, time);
            // Closes the three nested CASE expressions and their three opening parentheses in
            // reverse order. Adding or removing a branch means changing both the end count and the
            // parenthesis count here, or the text stops parsing.
            subquery.Append(" end) end) end ) AND ");

            //Only get the sets that are triggered by schedule
            subquery.AppendFormat(" Bs.[TriggerType] = {0} AND", (byte)TriggerType.Automatic);

            //Only get the backup ones..restore will be gettin separately. action Type backup
            subquery.AppendFormat(" Sc.[ActionType] = {0}", (byte)ActionType.Backup);

            // The outer query returns the set columns for running it. AutoShutdown is not among
            // them, unlike GetBackupSet, and [Creationdate] differs in case from CreationDate
            // elsewhere, which SQLite accepts because it matches column names without regard to
            // case.
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT");
            sb.Append("      B.[ID], ");
            sb.Append("      B.[Name], ");
            sb.Append("      B.[Enabled], ");
            sb.Append("      B.[FileExtension], ");
            sb.Append("      B.[AutoDelete], ");
            sb.Append("      B.[DeletionPeriod], ");
            sb.Append("      B.[TriggerType],  ");
            sb.Append("      B.[ScheduleType],  ");
            sb.Append("      B.[Creationdate] ");
            sb.Append("FROM");
            sb.Append("      [BackupSet] B ");
            sb.Append("WHERE");
            // The StringBuilder is formatted through its ToString, so the complete inner SELECT
            // lands inside IN (...), and the trailing ' AND ' joins it to the Enabled test that
            // follows.
            sb.AppendFormat(" B.[ID] in ({0}) AND ", subquery);
            sb.Append("B.[Enabled]!= 0");//Dont work on disabled jobs
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list the  backup sets.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupSet()
        {
            // Lists every backup set with no filter or order. AutoShutdown is left out, so rows
            // from this list carry no shutdown setting; GetBackupSet is the query that reads it.
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT");
            sb.Append("      [ID], ");
            sb.Append("      [Name], ");
            sb.Append("      [Enabled], ");
            sb.Append("      [FileExtension], ");
            sb.Append("      [AutoDelete], ");
            sb.Append("      [DeletionPeriod], ");
            sb.Append("      [TriggerType],  ");
            sb.Append("      [ScheduleType],  ");
            sb.Append("      [CreationDate] ");
            sb.Append("FROM");
            sb.Append("      [BackupSet] ");
            return sb.ToString();
        }
       

        /// <summary>
        /// Gets the query to get backup set.
        /// </summary>
        /// <returns></returns>
        public static string GetBackupSet()
        {
            // Reads one backup set by @Id with all its stored columns, including AutoShutdown,
            // which the lists omit. An unknown ID gives an empty result.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  ID, ");
            sb.Append("  Name, ");
            sb.Append("  Enabled, ");
            sb.Append("  FileExtension, ");
            sb.Append("  AutoDelete, ");
            sb.Append("  AutoShutdown, ");
            sb.Append("  DeletionPeriod, ");
            sb.Append("  TriggerType,  ");
            sb.Append("  ScheduleType,  ");
            sb.Append("  CreationDate ");
            sb.Append("FROM BackupSet ");
            sb.Append("WHERE ID=@Id");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get backup source.
        /// </summary>
        /// <returns></returns>
        public static string GetBackupSource()
        {
            // Reads the source of the set stored under @Id. ID is not selected, since the caller
            // already filters by it, and an ID without a source row gives an empty result.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  SourceType, ");
            sb.Append("  SourcePath, ");
            sb.Append("  SqlConnectionString, ");
            sb.Append("  SqlDatabase, ");
            sb.Append("  DataSource, ");
            sb.Append("  AccessDataDirectory, ");
            sb.Append("  CompanyCodes, ");
            sb.Append("  CompanyNames, ");
            sb.Append("  IncrementalBackup");
            sb.Append(" FROM BackupSource ");
            sb.Append("WHERE ID=@Id");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get backup destination.
        /// </summary>
        /// <returns></returns>
        public static string GetBackupDestination()
        {
            // Reads the destination under @Id with all seventeen columns, ID included, in the same
            // order InsertBackupDestination writes them.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  ID, ");
            sb.Append("  DestinationType, ");
            sb.Append("  FileStructure, ");
            sb.Append("  DestinationPath, ");
            sb.Append("  FTPUserName, ");
            sb.Append("  FTPPassword, ");
            sb.Append("  FTPServer, ");
            sb.Append("  GoogleDriveEmailID, ");
            sb.Append("  GoogleDriveSecurityKey, ");
            sb.Append("  GoogleDriveFolder, ");
            sb.Append("  SharedServer, ");
            sb.Append("  UserName, ");
            sb.Append("  Password, ");
            sb.Append("  FTPFolder, ");
            sb.Append("  FTPPort, ");
            sb.Append("  EmailFrom, ");
            sb.Append("  EmailTo ");
            sb.Append("FROM BackupDestination ");
            sb.Append("WHERE ID=@Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Save Schedule.
        /// </summary>
        /// <returns></returns>
        public static string SaveSchedule()
        {
            // Adds one schedule row for a set and action type, with no ID returned. The twelve
            // time slots are what the scheduled-set lists compare against the clock as 'HH:mm'
            // text. WeekDay, Month and MonthDate are consulted only by the schedule-type branches
            // that test them.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [Schedule] ( ");
            sb.Append("  [WeekDay], ");
            sb.Append("  [Month], ");
            sb.Append("  [MonthDate], ");
            sb.Append("  [Time1], ");
            sb.Append("  [Time2], ");
            sb.Append("  [Time3], ");
            sb.Append("  [Time4], ");
            sb.Append("  [Time5], ");
            sb.Append("  [Time6], ");
            sb.Append("  [Time7], ");
            sb.Append("  [Time8], ");
            sb.Append("  [Time9], ");
            sb.Append("  [Time10], ");
            sb.Append("  [Time11], ");
            sb.Append("  [Time12], ");
            sb.Append("  [ActionType], ");
            sb.Append("  [SetID]) ");
            sb.Append("  VALUES (");
            sb.Append("  @WeekDay, ");
            sb.Append("  @Month, ");
            sb.Append("  @MonthDate, ");
            sb.Append("  @Time1, ");
            sb.Append("  @Time2, ");
            sb.Append("  @Time3, ");
            sb.Append("  @Time4, ");
            sb.Append("  @Time5, ");
            sb.Append("  @Time6, ");
            sb.Append("  @Time7, ");
            sb.Append("  @Time8, ");
            sb.Append("  @Time9, ");
            sb.Append("  @Time10, ");
            sb.Append("  @Time11, ");
            sb.Append("  @Time12, ");
            sb.Append("  @ActionType, ");
            sb.Append("  @SetID); ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Get Schedule by backup job id.
        /// </summary>
        /// <returns></returns>
        public static string ListSchedule(long id, short actionType)
        {
            // Lists the schedule rows of one set and action type. The long id and short actionType
            // are formatted straight into the text as plain digits, so this query takes no
            // parameters; a negative value still formats as a number, e.g. -1 gives [SetID] = -1.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("   [WeekDay], ");
            sb.Append("   [Month], ");
            sb.Append("   [MonthDate], ");
            sb.Append("   [Time1], ");
            sb.Append("   [Time2], ");
            sb.Append("   [Time3], ");
            sb.Append("   [Time4], ");
            sb.Append("   [Time5], ");
            sb.Append("   [Time6], ");
            sb.Append("   [Time7], ");
            sb.Append("   [Time8], ");
            sb.Append("   [Time9], ");
            sb.Append("   [Time10], ");
            sb.Append("   [Time11], ");
            sb.Append("   [Time12], ");
            sb.Append("   [SetID] ");
            sb.Append(" FROM ");
            sb.Append("   	[Schedule]  ");
            sb.Append("   	WHERE  ");
            sb.AppendFormat(" [ActionType] = {0}", actionType);
            sb.AppendFormat("  AND 	[SetID] = {0}", id);
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Delete Schedule by backupId and actionType.
        /// </summary>
        /// <returns></returns>
        public static string DeleteSchedule(long id, short actionType)
        {
            StringBuilder sb = new StringBuilder();
            // Removes every schedule row of one set and action type in one statement, with both
            // numbers inlined as digits. A caller that writes a new schedule with SaveSchedule can
            // run this first so the old rows do not remain beside the new ones.
            sb.AppendFormat("  DELETE FROM Schedule WHERE [SetID] = {0}  AND [ActionType] = {1} ", id, actionType);
            return sb.ToString();
        }

     

        /// <summary>
        /// Gets the query to get description.
        /// </summary>
        /// <returns></returns>
        public static string GetRestoreDesc()
        {
            // Reads only the Name of the restore set with @Id; this is the RestoreSet counterpart
            // of GetBackupDesc, and an unknown ID gives no row.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" [Name] ");
            sb.Append(" FROM ");
            sb.Append(" [RestoreSet] ");
            sb.Append("WHERE");
            sb.Append("   [ID] = @Id");
            return sb.ToString();
        }
        /// <summary>
        /// Gets the query to get description that already exist.
        /// </summary>
        public static string IsRestoreSetDescriptionExist()
        {
            // Returns 1 when a restore set's lowered Name equals @Name. As with the backup check,
            // @Name must already be lower case for the match to ignore case, and the set being
            // edited matches its own name.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" 1 ");
            sb.Append(" FROM ");
            sb.Append(" [RestoreSet] ");
            sb.Append("WHERE");
            sb.Append("   LOWER([Name]) = @Name");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to save Restore set.
        /// </summary>
        /// <returns></returns>
        public static string InsertRestoreSet()
        {
            // Adds a restore set and returns its new ID through LAST_INSERT_ROWID() in the same
            // batch. Restore sets store five settings; AutoDelete, AutoShutdown and DeletionPeriod
            // exist only on backup sets.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [RestoreSet] ( ");
            sb.Append("  [Name],");
            sb.Append("  [Enabled], ");
            sb.Append("  [FileExtension], ");
            sb.Append("  [TriggerType],");
            sb.Append("  [ScheduleType] ) ");
            sb.Append("  VALUES (");
            sb.Append("   @Name, ");
            sb.Append("   @Enabled, ");
            sb.Append("   @FileExtension, ");
            sb.Append("   @TriggerType,");
            sb.Append("   @ScheduleType ); ");
            sb.Append("  SELECT LAST_INSERT_ROWID();");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete rest set.
        /// </summary>
        /// <returns></returns>
        public static string DeleteRestoreSet()
        {
            // Deletes only the RestoreSet row; its source, destination and schedule rows have
            // their own deletes in this class.
            StringBuilder sb = new StringBuilder();
            sb.Append("  DELETE FROM RestoreSet WHERE ID=@Id   ");
            return sb.ToString();

        }
        /// <summary>
        /// Gets the query to update restret.
        /// </summary>
        /// <returns></returns>
        public static string UpdateRestoreSet()
        {
            // Overwrites all five settings of the restore set with @Id; UpdateRestoreSetStatus
            // changes Enabled alone.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE [RestoreSet] ");
            sb.Append("  SET [Name]=@Name,");
            sb.Append("  [Enabled] = @Enabled , ");
            sb.Append("  [FileExtension] = @FileExtension,  ");
            sb.Append("  [TriggerType] = @TriggerType , ");
            sb.Append("  [ScheduleType] = @ScheduleType ");
            sb.Append(" WHERE ID = @Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to update restore Set State.
        /// </summary>
        /// <returns></returns>
        public static string UpdateRestoreSetStatus()
        {
            // Changes only Enabled. ListScheduledRestoreSet skips sets whose Enabled is 0, so this
            // keeps a restore set out of scheduled runs without editing its schedule.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [RestoreSet] SET ");
            sb.Append(" [Enabled] = @Enabled ");
            sb.Append("WHERE");
            sb.Append("  [ID] = @Id ");
            return sb.ToString();
        }
        /// <summary>
        /// Gets the query to insert restore source 
        /// </summary>
        /// <returns></returns>
        public static string InsertRestoreSource()
        {
            // Writes the restore source under the explicit @Id. The row carries the same FTP,
            // Google Drive and shared-server fields as a backup destination, plus
            // SourceFilePattern, and the sixteen values pair with the columns by position.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [RestoreSource] ( ");
            sb.Append("  [ID], ");
            sb.Append("  [SourceType],");
            sb.Append("  [SourcePath],");
            sb.Append("  [FileStructure],");
            sb.Append("  [SourceFilePattern],");
            sb.Append("  [FTPUserName], ");
            sb.Append("  [FTPPassword], ");
            sb.Append("  [FTPServer], ");
            sb.Append("  [FTPFolder],");
            sb.Append("  [FTPPort],  ");
            sb.Append("  [GoogleDriveEmailID], ");
            sb.Append("  [GoogleDriveSecurityKey], ");
            sb.Append("  [GoogleDriveFolder], ");
            sb.Append("  [SharedServer],");
            sb.Append("  [UserName] ,");
            sb.Append("  [Password]) ");
            sb.Append("  VALUES ( ");
            sb.Append("  @Id, ");
            sb.Append("  @SourceType,");
            sb.Append("  @SourcePath,");
            sb.Append("  @FileStructure,");
            sb.Append("  @SourceFilePattern,");
            sb.Append("  @FTPUserName,");
            sb.Append("  @FTPPassword,");
            sb.Append("  @FTPServer,");
            sb.Append("  @FTPFolder, ");
            sb.Append("  @FTPPort,  ");
            // As in InsertBackupDestination, the Google Drive values are bound here as
            // @googleDriveEmailID and @SecurityKey, while UpdateRestoreSource names them after
            // their columns.
            sb.Append("  @googleDriveEmailID,");
            sb.Append("  @SecurityKey, ");
            sb.Append("  @GoogleDriveFolder, ");
            sb.Append("  @SharedServer,");
            sb.Append("  @UserName ,");
            sb.Append("  @Password) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to update Restore source.
        /// </summary>
        /// <returns></returns>
        public static string UpdateRestoreSource()
        {
            // Overwrites all fifteen source fields for @Id. The Google Drive parameters here match
            // their column names, unlike in the insert.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE [RestoreSource] SET ");
            sb.Append("  [SourceType] = @SourceType,");
            sb.Append("  [SourcePath] = @SourcePath,");
            sb.Append("  [FileStructure] = @FileStructure,");
            sb.Append("  [SourceFilePattern] = @SourceFilePattern,");
            sb.Append("  [FTPUserName] = @FTPUserName,");
            sb.Append("  [FTPPassword] = @FTPPassword,");
            sb.Append("  [FTPServer] = @FTPServer, ");
            sb.Append("  [FTPFolder] = @FTPFolder, ");
            sb.Append("  [FTPPort] = @FTPPort, ");
            sb.Append("  [GoogleDriveEmailID] =@GoogleDriveEmailID, ");
            sb.Append("  [GoogleDriveSecurityKey] = @GoogleDriveSecurityKey, ");
            sb.Append("  [GoogleDriveFolder] = @GoogleDriveFolder, ");
            sb.Append("  [SharedServer] = @SharedServer,");
            sb.Append("  [UserName] =  @UserName,");
            sb.Append("  [Password] = @Password ");
            sb.Append(" WHERE ID = @Id");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete Restore source.
        /// </summary>
        /// <returns></returns>
        public static string DeleteRestoreSource()
        {
            StringBuilder sb = new StringBuilder();
            // Removes the restore source stored under @Id.
            sb.Append("  DELETE FROM RestoreSource WHERE ID=@Id   ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to insert restore destination 
        /// </summary>
        /// <returns></returns>
        public static string InsertRestoreDestination()
        {
            // Writes the restore destination under the explicit @Id. It holds file target fields
            // (path, shared server, user name, password) and database target fields (DataSource,
            // SqlConnectionString, AccessDataDirectory) side by side, the same database fields a
            // backup source has.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [RestoreDestination] (");
            sb.Append("   [ID], ");
            sb.Append("   [DestinationType], ");
            sb.Append("   [DestinationPath], ");
            sb.Append("   [SharedServer], ");
            sb.Append("   [UserName], ");
            sb.Append("   [Password], ");
            sb.Append("   [DataSource],");
            sb.Append("   [SqlConnectionString], ");
            sb.Append("   [AccessDataDirectory]) ");
            sb.Append(" VALUES ( ");
            sb.Append("   @Id, ");
            sb.Append("   @DestinationType, ");
            sb.Append("   @DestinationPath, ");
            sb.Append("   @SharedServer, ");
            sb.Append("   @UserName, ");
            sb.Append("   @Password, ");
            sb.Append("   @DataSource, ");
            sb.Append("   @SqlConnectionString, ");
            sb.Append("   @AccessDataDirectory) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to update restore destination.
        /// </summary>
        /// <returns></returns>
        public static string UpdateRestoreDestination()
        {
            // Overwrites all eight destination fields for @Id; ID is only the filter.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [RestoreDestination] ");
            sb.Append("   SET [DestinationType] = @DestinationType, ");
            sb.Append("   [DestinationPath] = @DestinationPath, ");
            sb.Append("   [SharedServer] =@SharedServer , ");
            sb.Append("   [UserName] = @UserName, ");
            sb.Append("   [Password] =@Password,  ");
            sb.Append("   [DataSource]=@DataSource, ");
            sb.Append("   [SqlConnectionString] = @SqlConnectionString, ");
            sb.Append("   [AccessDataDirectory] = @AccessDataDirectory ");
            sb.Append(" WHERE ID = @Id");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete restore destination.
        /// </summary>
        /// <returns></returns>
        public static string DeleteRestoreDestination()
        {
            StringBuilder sb = new StringBuilder();
            // Removes the restore destination stored under @Id.
            sb.Append("  DELETE FROM RestoreDestination WHERE ID=@Id   ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to list the  restore sets to be performed.
        /// </summary>
        /// <returns></returns>
        public static string ListScheduledRestoreSet()
        {
            //Get todays time
            string time = DateTime.Now.ToString("HH:mm");

            //Get the day of the week
            string weekDay = DateTime.Now.DayOfWeek.ToString();

            //Get the date
            string date = DateTime.Now.Day.ToString();

            //Gets the current month
            string month = DateTime.Now.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture);

            // Works as ListScheduledBackupSet does, with RestoreSet in place of BackupSet. The
            // clock is inlined as 'HH:mm' time, English weekday name, unpadded day number and
            // invariant month name. The inner query finds restore set IDs with a slot for this
            // minute, and the outer query returns those sets.
            StringBuilder subquery = new StringBuilder();

            //Write the query to get the restore set to be performed
            subquery.Append("SELECT");
            subquery.Append("      Sc.[SetID] ");
            subquery.Append("FROM");
            subquery.Append("      [Schedule] Sc ");
            subquery.Append("INNER JOIN");
            subquery.Append("      [RestoreSet] Rs ");
            // The join gives the filter Rs.[ScheduleType] and Rs.[TriggerType], and a schedule row
            // whose restore set is gone drops out here.
            subquery.Append("   ON Sc.[SetID] = Rs.[ID] ");

            subquery.Append("WHERE");
            // The branch rules match the backup query: type 0 matches on a time slot alone, type 1
            // adds WeekDay, type 2 adds MonthDate, and any other type needs Month and MonthDate
            // together.
            subquery.AppendFormat(" (select case when Rs.[ScheduleType] = 0 then (Sc.[Time1] ='{0}' OR Sc.[Time2] = '{0}' OR Sc.[Time3] = '{0}' OR Sc.[Time4] = '{0}' OR Sc.[Time5] = '{0}' OR Sc.[Time6] = '{0}' OR Sc.[Time7] = '{0}' OR Sc.[Time8] = '{0}' OR Sc.[Time9] = '{0}' OR Sc.[Time10] = '{0}' OR Sc.[Time11] = '{0}' OR Sc.[Time12] = '{0}')", time);

            subquery.AppendFormat(" else (select case when Rs.[ScheduleType] = 1 then ([WeekDay]='{0}' AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))", weekDay, time);

            subquery.AppendFormat(" else (select case when Rs.[ScheduleType] = 2 then ([MonthDate]={0} AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))", date, time);

            subquery.AppendFormat(" else ([Month]='{0}' AND [MonthDate]={1} AND (Sc.[Time1] ='{2}' OR Sc.[Time2] = '{2}' OR Sc.[Time3] = '{2}' OR Sc.[Time4] = '{2}' OR Sc.[Time5] = '{2}' OR Sc.[Time6] = '{2}' OR Sc.[Time7] = '{2}' OR Sc.[Time8] = '{2}' OR Sc.[Time9] = '{2}' OR Sc.[Time10] = '{2}' OR Sc.[Time11] = '{2}' OR Sc.[Time12] = '{2}'))", month, date, time);
            // Closes the three nested CASE expressions and their parentheses; the count has to
            // follow any change in the number of branches.
            subquery.Append(" end) end) end ) AND ");

            //Only get the sets that are triggered by schedule
            subquery.AppendFormat(" Rs.[TriggerType] = {0} AND", (byte)TriggerType.Automatic);

            //Only get the restore ones. action Type restore
            subquery.AppendFormat(" Sc.[ActionType] = {0}", (byte)ActionType.Restore);

            // Restore sets have no AutoDelete or DeletionPeriod, so this column list is shorter
            // than the backup one. The inner query is embedded in IN (...), and disabled sets are
            // dropped by the Enabled test.
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT");
            sb.Append("      R.[ID], ");
            sb.Append("      R.[Name], ");
            sb.Append("      R.[Enabled], ");
            sb.Append("      R.[FileExtension], ");
            sb.Append("      R.[TriggerType],  ");
            sb.Append("      R.[ScheduleType],  ");
            sb.Append("      R.[Creationdate] ");
            sb.Append("FROM");
            sb.Append("      [RestoreSet] R ");
            sb.Append("WHERE");
            sb.AppendFormat(" R.[ID] in ({0}) AND ", subquery);
            sb.Append("R.[Enabled]!= 0");//Dont work on disabled jobs
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list the  restore sets.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreSet()
        {
            // Lists every restore set without filter or order.
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT");
            sb.Append("      [ID], ");
            sb.Append("      [Name], ");
            sb.Append("      [Enabled], ");
            sb.Append("      [FileExtension], ");
            sb.Append("      [TriggerType],  ");
            sb.Append("      [ScheduleType],  ");
            sb.Append("      [CreationDate] ");
            sb.Append("FROM");
            sb.Append("      [RestoreSet] ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get restoreSet.
        /// </summary>
        /// <returns></returns>
        public static string GetRestoreSet()
        {
            // Reads one restore set by @Id with all its columns; an unknown ID gives no rows.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  ID, ");
            sb.Append("  Name, ");
            sb.Append("  Enabled, ");
            sb.Append("  FileExtension, ");
            sb.Append("  TriggerType,  ");
            sb.Append("  ScheduleType,  ");
            sb.Append("  CreationDate ");
            sb.Append("FROM RestoreSet ");
            sb.Append("WHERE ID=@Id");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get restoreSource.
        /// </summary>
        /// <returns></returns>
        public static string GetRestoreSource()
        {
            // Reads the fifteen restore source fields for @Id in the order InsertRestoreSource
            // writes them, without ID.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  [SourceType],");
            sb.Append("  [SourcePath],");
            sb.Append("  [FileStructure],");
            sb.Append("  [SourceFilePattern],");
            sb.Append("  [FTPUserName],");
            sb.Append("  [FTPPassword],");
            sb.Append("  [FTPServer], ");
            sb.Append("  [FTPFolder], ");
            sb.Append("  [FTPPort], ");
            sb.Append("  [GoogleDriveEmailID], ");
            sb.Append("  [GoogleDriveSecurityKey], ");
            sb.Append("  [GoogleDriveFolder], ");
            sb.Append("  [SharedServer],");
            sb.Append("  [UserName] ,");
            sb.Append("  [Password] ");
            sb.Append("FROM RestoreSource ");
            sb.Append("WHERE ID=@Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get restoreDestination.
        /// </summary>
        /// <returns></returns>
        public static string GetRestoreDestination()
        {
            // Reads the eight restore destination fields for @Id, without ID.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("   [DestinationType], ");
            sb.Append("   [DestinationPath], ");
            sb.Append("   [SharedServer], ");
            sb.Append("   [UserName], ");
            sb.Append("   [Password],  ");
            sb.Append("   [DataSource], ");
            sb.Append("   [SqlConnectionString], ");
            sb.Append("   [AccessDataDirectory] ");
            sb.Append("FROM RestoreDestination ");
            sb.Append("WHERE ID=@Id ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to check if id exists.
        /// </summary>
        /// <returns></returns>
        public static string IsRestoreSetExists()
        {
            // Returns 1 when a restore set with @Id exists and nothing otherwise. The backup and
            // restore checks read different tables, so the same number can exist in one and not in
            // the other.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("  1 ");
            sb.Append("FROM RestoreSet ");
            sb.Append(" WHERE  [ID] = @Id");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to get Company Info.
        /// </summary>
        /// <returns></returns>
        public static string GetCompanyInfo()
        {
            // Reads Name, PrintName renamed to Print, and Major turned into text as Version from
            // every Company row, with no filter. LTRIM and RTRIM strip the spaces around the text
            // STR produces, so the result holds only the number's characters.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append("       [Name], ");
            sb.Append("       [PrintName] as [Print], ");
            sb.Append("       LTRIM(RTRIM(STR(Major))) as [Version] ");
            sb.Append("FROM");
            sb.Append("       [Company] ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to get companies.
        /// </summary>
        /// <returns></returns>
        public static string GetCompanies()
        {
            // Lists database names from SysDatabases that match the LIKE pattern, sorted by name.
            // In LIKE, % stands for any run of characters and _ for exactly one, so a name needs
            // at least one character between the fixed prefix and the final 'db'.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("       [Name] ");
            sb.Append("FROM");
            sb.Append("       [SysDatabases] ");
            sb.Append("WHERE");
            sb.Append("       [NAME] LIKE 'BusyComp%_db' ");
            sb.Append("ORDER BY");
            sb.Append("       [Name] ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert program settings to db.
        /// </summary>
        /// <returns></returns>
        public static string InsertSettings()
        {
            // Adds one settings row with the temp folder path and the size and chunk-size values
            // for FTP, Google Drive and email. Nothing here removes an earlier row, so
            // DeleteSettings runs first when the table should hold only the new values.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [Settings] ( ");
            sb.Append(" [TempFolderPath], ");
            sb.Append(" [FTPFileSize], ");
            sb.Append(" [GoogleFileSize], ");
            sb.Append(" [EmailFileSize], ");
            sb.Append(" [FTPFileChunkSize],");
            sb.Append(" [GoogleFileChunkSize])");
            sb.Append("  VALUES (");
            sb.Append("   @TempFolderPath,");
            sb.Append("   @ftpFileSize, ");
            sb.Append("   @googleFileSize, ");
            sb.Append("   @emailFileSize, ");
            sb.Append("   @ftpFileChunkSize, ");
            sb.Append("   @googleFileChunkSize) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to delete program settings to db.
        /// </summary>
        /// <returns></returns>
        public static string DeleteSettings()
        {
            // Deletes every Settings row, since there is no WHERE; followed by InsertSettings, the
            // table holds just the new row.
            StringBuilder sb = new StringBuilder();
            sb.Append(" DELETE  ");
            sb.Append(" FROM [Settings]");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to get program settings.
        /// </summary>
        /// <returns></returns>
        public static string GetSettings()
        {
            // Returns all Settings columns with SELECT *, so their order follows the table
            // definition, and a reader that fetches by position depends on it. If more than one
            // row is present, all of them come back.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT ");
            sb.Append("  * ");
            sb.Append("FROM [Settings]");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert queue details.
        /// </summary>
        /// <returns></returns>
        public static string InsertIntoQueueDetail()
        {
            // Adds a queue entry for one run of a set and returns its generated ID via
            // LAST_INSERT_ROWID(). The entry stores its own source, destination, trigger and
            // action values, so later edits to the set do not change it.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [QueueDetail] ( ");
            sb.Append("  [SetID],");
            sb.Append("  [SourceType],");
            sb.Append("  [SourceLocation],");
            sb.Append("  [DestinationType],");
            sb.Append("  [DestinationLocation],");
            sb.Append("  [StartedOn],");
            sb.Append("  [CompletedOn],");
            sb.Append("  [Status],");
            sb.Append("  [TriggerType], ");
            sb.Append("  [Error], ");
            sb.Append("  [ActionType] ) ");
            sb.Append("  VALUES (");
            sb.Append("   @setID, ");
            sb.Append("   @sourceType, ");
            sb.Append("   @sourceLocation, ");
            sb.Append("   @destinationType, ");
            sb.Append("   @destinationLocation, ");
            sb.Append("   @startedOn, ");
            sb.Append("   @completedOn, ");
            sb.Append("   @status, ");
            sb.Append("   @triggerType, ");
            sb.Append("   @error, ");
            sb.Append("   @actionType ); ");
            sb.Append("  SELECT LAST_INSERT_ROWID();");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Delete queue details.
        /// </summary>
        /// <returns></returns>
        public static string DeleteQueueDetail(long id)
        {
            StringBuilder sb = new StringBuilder();
            // Deletes one queue entry by ID, with the number written into the text as digits. This
            // overload does not test ActionType, while the parameterless one also requires it.
            sb.AppendFormat("  DELETE FROM [QueueDetail] WHERE [ID] = {0}", id);
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Delete queue details.
        /// </summary>
        /// <returns></returns>
        public static string DeleteQueueDetail()
        {
            StringBuilder sb = new StringBuilder();

            // Deletes the queue entry only when both @id and @actionType match, so a wrong action
            // type leaves the row in place. IsBackupCancelled tests for the same pair.
            sb.Append("  DELETE ");
            sb.Append("  FROM ");
            sb.Append("  [QueueDetail] ");
            sb.Append("  WHERE ");
            sb.Append("  [ID] = @id AND ");
            sb.Append("  [ActionType] = @actionType ");

            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to List Fresh Backup queue.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupQueueDetail()
        {
            StringBuilder sb = new StringBuilder();

            // Lists queue entries of @actionType, oldest StartedOn first, with the backup set's
            // name as SetName. The inner join drops entries whose set no longer exists. ActionType
            // and Status are unqualified and resolve to QueueDetail only as long as BackupSet has
            // no column of either name.
            sb.Append("SELECT ");
            sb.Append("  Qd.[ID],");
            sb.Append("  Qd.[SetID],");
            sb.Append("  Bs.[Name] as [SetName],");
            sb.Append("  Qd.[SourceType],");
            sb.Append("  Qd.[SourceLocation],");
            sb.Append("  Qd.[DestinationType],");
            sb.Append("  Qd.[DestinationLocation],");
            sb.Append("  Qd.[StartedOn], ");
            sb.Append("  Qd.[CompletedOn], ");
            sb.Append("  Qd.[Status], ");
            sb.Append("  Qd.[TriggerType], ");
            sb.Append("  Qd.[Error], ");
            sb.Append("  Qd.[ActionType]  ");
            sb.Append("FROM [QueueDetail] Qd ");
            sb.Append("INNER JOIN ");
            sb.Append("  [BackupSet] Bs ");
            sb.Append("  ON  Qd.[SetID]=Bs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType AND ");
            // Status 1 is the value UpdateStatusInProgressToPending resets to 0; entries with it
            // are left out of this list.
            sb.Append("   [Status] != 1 ");
            sb.Append(" ORDER BY  Qd.[StartedOn] ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to List Fresh restore queue.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreQueueDetail()
        {
            StringBuilder sb = new StringBuilder();

            // Same list for restore runs, joined to RestoreSet. Backup and restore sets can have
            // the same ID, so the set name is right only when @actionType is the restore value;
            // otherwise an entry would pick up the name of a restore set with the same number.
            sb.Append("SELECT ");
            sb.Append("  Qd.[ID],");
            sb.Append("  Qd.[SetID],");
            sb.Append("  Rs.[Name] as [SetName],");
            sb.Append("  Qd.[SourceType],");
            sb.Append("  Qd.[SourceLocation],");
            sb.Append("  Qd.[DestinationType],");
            sb.Append("  Qd.[DestinationLocation],");
            sb.Append("  Qd.[StartedOn], ");
            sb.Append("  Qd.[CompletedOn], ");
            sb.Append("  Qd.[Status], ");
            sb.Append("  Qd.[TriggerType], ");
            sb.Append("  Qd.[Error], ");
            sb.Append("  Qd.[ActionType]  ");
            sb.Append("FROM [QueueDetail] Qd ");
            sb.Append("INNER JOIN ");
            sb.Append("  [RestoreSet] Rs ");
            sb.Append("  ON  Qd.[SetID]=Rs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType AND ");
            sb.Append("   [Status] != 1 ");
            sb.Append(" ORDER BY  Qd.[StartedOn] ");

            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to List Backup queue by date.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupQueueDetailByDate()
        {
            StringBuilder sb = new StringBuilder();

            // Lists backup queue entries of @actionType inside a day range, with no ORDER BY. The
            // same join rules as the fresh-queue list apply.
            sb.Append("SELECT ");
            sb.Append("  Qd.[ID],");
            sb.Append("  Qd.[SetID],");
            sb.Append("  Bs.[Name] as [SetName],");
            sb.Append("  Qd.[SourceType],");
            sb.Append("  Qd.[SourceLocation],");
            sb.Append("  Qd.[DestinationType],");
            sb.Append("  Qd.[DestinationLocation],");
            sb.Append("  Qd.[StartedOn], ");
            sb.Append("  Qd.[CompletedOn], ");
            sb.Append("  Qd.[Status], ");
            sb.Append("  Qd.[TriggerType], ");
            sb.Append("  Qd.[Error], ");
            sb.Append("  Qd.[ActionType]  ");
            sb.Append("FROM [QueueDetail] Qd ");
            sb.Append("INNER JOIN ");
            sb.Append("  [BackupSet] Bs ");
            sb.Append("  ON  Qd.[SetID]=Bs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType ");
            // date() cuts both sides to YYYY-MM-DD, so the bounds are whole days and inclusive: an
            // entry started at 23:50 on the start day is kept. An entry with NULL CompletedOn is
            // left out, since date(NULL) is NULL and the comparison is not true.
            sb.Append("  AND date(StartedOn)>=date(@startedOn) ");
            sb.Append("  AND date(CompletedOn) <= date(@completedOn) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to List restore queue by date.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreQueueDetailByDate()
        {
            StringBuilder sb = new StringBuilder();

            // Restore counterpart of the dated list: joined to RestoreSet, with the same inclusive
            // day bounds, and an entry without CompletedOn again drops out.
            sb.Append("SELECT ");
            sb.Append("  Qd.[ID],");
            sb.Append("  Qd.[SetID],");
            sb.Append("  Rs.[Name] as [SetName],");
            sb.Append("  Qd.[SourceType],");
            sb.Append("  Qd.[SourceLocation],");
            sb.Append("  Qd.[DestinationType],");
            sb.Append("  Qd.[DestinationLocation],");
            sb.Append("  Qd.[StartedOn], ");
            sb.Append("  Qd.[CompletedOn], ");
            sb.Append("  Qd.[Status], ");
            sb.Append("  Qd.[TriggerType], ");
            sb.Append("  Qd.[Error], ");
            sb.Append("  Qd.[ActionType]  ");
            sb.Append("FROM [QueueDetail] Qd ");
            sb.Append("INNER JOIN ");
            sb.Append("  [RestoreSet] Rs ");
            sb.Append("  ON  Qd.[SetID]=Rs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType ");
            sb.Append("  AND date(StartedOn)>=date(@startedOn) ");
            sb.Append("  AND date(CompletedOn) <= date(@completedOn) ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to reset in-progress queue details to pending.
        /// </summary>
        /// <returns></returns>
        public static string UpdateStatusInProgressToPending()
        {
            // Sets every queue entry with Status 1 back to 0 across both action types, with no
            // parameters; entries in other states stay as they are.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE");
            sb.Append(" [QueueDetail] ");
            sb.Append("SET");
            sb.Append(" [Status] = 0 ");
            sb.Append("WHERE");
            sb.Append(" [Status] = 1 ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Update queue details.
        /// </summary>
        /// <returns></returns>
        public static string UpdateQueueDetailStatus()
        {
            // Writes @status and the completion time @endDate to the queue entry @queueId; the
            // parameter names differ from the columns they set.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [QueueDetail] SET");
            sb.Append("   [Status]=@status, ");
            sb.Append("   [CompletedOn]=@endDate ");
            sb.Append("   WHERE  ID=@queueId ");
            return sb.ToString();
        }

        /// <summary>
        /// Query to find if the queue exists.
        /// </summary>
        public static string IsQueueDetailExists()
        {
            // Returns the ID of any queue entry for @action and @setID whose start time equals
            // @exTime.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  [ID] ");
            sb.Append("FROM [QueueDetail] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@action ");
            sb.Append(" AND SetID = @setID ");
            // datetime() turns both sides into 'YYYY-MM-DD HH:MM:SS' text before comparing, so
            // values stored and passed in different accepted formats still match, and a fractional
            // second is dropped, so values within the same second compare equal.
            sb.Append(" AND datetime(StartedOn)=datetime(@exTime)");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to check if backup has been cancelled.
        /// </summary>
        /// <returns></returns>
        public static string IsBackupCancelled()
        {

            // Returns 1 while a queue entry with @id and @actionType is still present and nothing
            // once it is gone, so a row removed by the parameterless DeleteQueueDetail makes this
            // query come back empty.
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append("  1 ");
            sb.Append("FROM ");
            sb.Append(" [QueueDetail] ");
            sb.Append("WHERE ");
            sb.Append("  [ID] = @id AND ");
            sb.Append("  [ActionType] = @actionType ");

            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert history table.
        /// </summary>
        /// <returns></returns>
        public static string InsertHistory()
        {
            // Adds a history record of a run and returns its ID through LAST_INSERT_ROWID(). That
            // ID is the HistoryID under which InsertHistoryFile stores the run's files, as the
            // join in ListHistoryFilesBySetID shows.
            StringBuilder sb = new StringBuilder();
            sb.Append(" INSERT INTO [History] ( ");
            sb.Append("  [SetID],");
            sb.Append("  [SourceType],");
            sb.Append("  [SourceLocation],");
            sb.Append("  [DestinationType],");
            sb.Append("  [DestinationLocation],");
            sb.Append("  [Date],");
            sb.Append("  [Status],");
            sb.Append("  [TriggerType], ");
            sb.Append("  [Error], ");
            sb.Append("  [ActionType] ) ");
            sb.Append("  VALUES (");
            sb.Append("   @setID, ");
            sb.Append("   @sourceType, ");
            sb.Append("   @sourceLocation, ");
            sb.Append("   @destinationType, ");
            sb.Append("   @destinationLocation, ");
            sb.Append("   @date, ");
            sb.Append("   @status, ");
            sb.Append("   @triggerType, ");
            sb.Append("   @error, ");
            sb.Append("   @actionType ); ");
            sb.Append("  SELECT LAST_INSERT_ROWID();");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to truncate the history table.
        /// </summary>
        /// <returns></returns>
        public static string TruncateHistory()
        {
            StringBuilder sb = new StringBuilder();
            // SQLite has no TRUNCATE, so this is a DELETE of one action type's runs. AppendFormat
            // with no arguments still parses the text, so a '{' or '}' added here would throw
            // FormatException.
            sb.AppendFormat(" DELETE FROM  History WHERE ActionType=@actionType ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to truncate the history Files table.
        /// </summary>
        /// <returns></returns>
        public static string TruncateHistoryFiles()
        {
            StringBuilder sb = new StringBuilder();
            // File rows reach their set only through History, so after TruncateHistory this
            // removes the file rows whose run is gone.
            sb.AppendFormat(" DELETE FROM  HistoryFiles WHERE HistoryID NOT IN (SELECT ID FROM History) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to insert historyFiles table.
        /// </summary>
        /// <returns></returns>
        public static string InsertHistoryFile()
        {
            // Adds one file row under the history record @historyID. FileID is not in the column
            // list; UpdateHistoryFileStatus and the file lists refer to rows by it.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [HistoryFiles](");
            sb.Append("   [HistoryID], ");
            sb.Append("   [BARFileName], ");
            sb.Append("   [RestoreFileName], ");
            sb.Append("   [FileName], ");
            sb.Append("   [Error], ");
            sb.Append("   [Deleted] ) ");
            sb.Append(" Values ( ");
            sb.Append("   @historyID, ");
            sb.Append("   @BARFileName, ");
            sb.Append("   @RestoreFileName, ");
            sb.Append("   @fileName, ");
            sb.Append("   @error, ");
            sb.Append("   @deleted ) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to Update history File Status
        /// </summary>
        /// <returns></returns>
        public static string UpdateHistoryFileStatus()
        {
            // Sets Deleted on the file row matching both @fileID and @historyID; a FileID paired
            // with another history ID updates nothing.
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE [HistoryFiles] SET");
            sb.Append("   [Deleted]=@deleted ");
            sb.Append("   WHERE FileID=@fileID AND HistoryID=@historyID ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list backup histories based on action.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupHistoryByAction()
        {
            StringBuilder sb = new StringBuilder();

            // Lists backup history of @actionType whose Date falls on a day from @startDate to
            // @endDate inclusive, with the set name from BackupSet. date() drops the time of day,
            // so runs late on the end day are still included.
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Bs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [BackupSet] Bs ");
            sb.Append(" ON  Hi.[SetID]=Bs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType AND ");
            sb.Append(" (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list restore histories based on action.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreHistoryByAction()
        {
            StringBuilder sb = new StringBuilder();

            // Restore counterpart, joined to RestoreSet for the name; the same inclusive day range
            // applies.
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Rs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [RestoreSet] Rs ");
            sb.Append(" ON  Hi.[SetID]=Rs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType AND ");
            sb.Append(" (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list backup histories based on date.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupHistoryByDate()
        {
            StringBuilder sb = new StringBuilder();

            // Lists backup history for an inclusive day range without an action parameter: the
            // backup action is written into the text as its byte value, and date() on both sides
            // makes the range whole days.
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Bs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [BackupSet] Bs ");
            sb.Append(" ON  Hi.[SetID]=Bs.[ID] ");
            sb.Append("WHERE ");
            // Backup and restore sets can share an ID, so the date-only lists also keep to their
            // own action type.
            sb.AppendFormat(" Hi.[ActionType] = {0} AND ", (byte)ActionType.Backup);
            sb.Append(" (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list restore histories based on date.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreHistoryByDate()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Rs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [RestoreSet] Rs ");
            sb.Append(" ON  Hi.[SetID]=Rs.[ID] ");
            sb.Append("WHERE ");
            // The restore action byte is written into the text, so only restore history rows are
            // paired with RestoreSet names.
            sb.AppendFormat(" Hi.[ActionType] = {0} AND ", (byte)ActionType.Restore);
            sb.Append(" (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list backup histories for report.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupHistoryBySetIdAndAction(bool backupSet)
        {
            // Report list of one action type over an inclusive day range, narrowed by @id in one
            // of two ways that the .NET flag chooses. An @id of 0 turns the extra test off in both
            // forms.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Bs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [BackupSet] Bs ");
            sb.Append(" ON  Hi.[SetID]=Bs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType ");
            sb.Append(" AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            // With backupSet true, @id is a set ID: @id 5 keeps the runs of set 5, and @id 0 keeps
            // all of them. With false, @id is a history record's own ID, so only that run is kept.
            if (backupSet)
            {
                sb.Append(" AND (@id = 0 OR SetID = @id) ");
            }
            else
            {
                // Hi.[ID] needs its prefix, since BackupSet has an ID column too and a bare ID
                // would be ambiguous.
                sb.Append(" AND (@id = 0 OR Hi.[ID] = @id) ");
            }
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to list restore histories for report.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreHistoryBySetIdAndAction(bool restoreSet)
        {
            // Restore version of the report list, joined to RestoreSet. The flag chooses between a
            // set filter and a single history record filter, and @id 0 keeps every row.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Rs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [RestoreSet] Rs ");
            sb.Append(" ON  Hi.[SetID]=Rs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType ");
            sb.Append(" AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            // restoreSet true filters on SetID; false filters on the history row's own ID,
            // qualified as Hi.[ID] because RestoreSet also has an ID.
            if (restoreSet)
            {
                sb.Append(" AND (@id = 0 OR SetID = @id) ");
            }
            else
            {
                sb.Append(" AND (@id = 0 OR Hi.[ID] = @id) ");
            }
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to list backup histories based on queue status.
        /// </summary>
        /// <returns></returns>
        public static string ListBackupHistoryByQueueStatus()
        {
            // Lists backup history of @actionType with exactly @status inside the inclusive day
            // range. @setID 0 keeps all sets; any other value keeps only that set's runs. All four
            // parameters must be bound.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Bs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [BackupSet] Bs ");
            sb.Append(" ON  Hi.[SetID]=Bs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType ");
            sb.Append(" AND Status=@status ");
            sb.Append(" AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            sb.Append(" AND (@setID = 0 OR SetID = @setID) ");
            return sb.ToString();

        }
        /// <summary>
        /// Gets the query to list restore histories based on queue status.
        /// </summary>
        /// <returns></returns>
        public static string ListRestoreHistoryByQueueStatus()
        {
            // Restore version of the status list, joined to RestoreSet, with the same rule that
            // @setID 0 keeps every set.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  Hi.[ID],");
            sb.Append("  Hi.[SetID],");
            sb.Append("  Rs.[Name] as [SetName],");
            sb.Append("  Hi.[SourceType],");
            sb.Append("  Hi.[SourceLocation],");
            sb.Append("  Hi.[DestinationType],");
            sb.Append("  Hi.[DestinationLocation],");
            sb.Append("  Hi.[Date], ");
            sb.Append("  Hi.[Status], ");
            sb.Append("  Hi.[TriggerType], ");
            sb.Append("  Hi.[Error], ");
            sb.Append("  Hi.[ActionType]  ");
            sb.Append("FROM [History] Hi ");
            sb.Append("INNER JOIN ");
            sb.Append("  [RestoreSet] Rs ");
            sb.Append(" ON  Hi.[SetID]=Rs.[ID] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@actionType ");
            sb.Append(" AND Status=@status ");
            sb.Append(" AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
            sb.Append(" AND (@setID = 0 OR SetID = @setID) ");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the query to list history files.
        /// </summary>
        /// <returns></returns>
        public static string ListHistoryFiles()
        {
            // Lists the file rows of one history record, keeping only those whose Deleted equals
            // @deleted, so one call returns the files of a single Deleted value.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  [FileID],");
            sb.Append("  [FileName],");
            sb.Append("  [Error],");
            sb.Append("  [Deleted] ");
            sb.Append("FROM [HistoryFiles] ");
            sb.Append("WHERE ");
            sb.Append("  HistoryID=@historyID ");
            sb.Append(" AND Deleted=@deleted ");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to check if history exists.
        /// </summary>
        public static string IsHistoryExists()
        {
            // Returns the ID of history records for @action and @setID whose Date falls in the
            // same second as @date once datetime() has brought both sides to 'YYYY-MM-DD
            // HH:MM:SS', the same comparison as IsQueueDetailExists.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  [ID] ");
            sb.Append("FROM [History] ");
            sb.Append("WHERE ");
            sb.Append("  ActionType=@action ");
            sb.Append(" AND SetID = @setID ");
            sb.Append(" AND datetime(Date)=datetime(@date)");
            return sb.ToString();
        }

        /// <summary>
        /// Gets the query to list the undeleted history files of a set.
        /// </summary>
        public static string ListHistoryFilesBySetID()
        {
            // Lists the files of a set's history with their history ID, BARFileName and run date.
            // The join goes through History, because file rows carry only HistoryID; the set and
            // action type are taken from the History row.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("  hf.[HistoryID], ");
            sb.Append("  hf.[FileID],");
            sb.Append("  hf.[BARFileName], ");
            sb.Append("  h.[Date], ");
            sb.Append("  hf.[FileName] ");
            sb.Append("FROM [HistoryFiles] hf INNER JOIN [History] h ON h.ID=hf.HistoryID ");
            sb.Append("WHERE ");
            sb.Append("  h.SetID=@setID ");
            sb.Append(" AND h.[ActionType]=@actionType ");
            // Deleted=0 is fixed in the text here, unlike ListHistoryFiles, which takes the value
            // as @deleted.
            sb.Append(" AND hf.Deleted=0 ");
            return sb.ToString();
        }
    }
}
