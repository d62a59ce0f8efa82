/*
 * Builds SQL command text for the data layer. Each public static method returns a new string and
 * runs nothing itself, so the caller executes it and binds every @-named parameter it contains.
 * The statements cover SMTP settings, general settings, backup and restore sets with their
 * sources, destinations and schedules, notifications, a run queue and run history, plus two
 * company reads. Most values arrive as bound parameters, but a few methods write numbers, enum
 * codes, the current time or an escaped email address straight into the text. Inserts whose key
 * the caller needs end with SELECT LAST_INSERT_ROWID(), so the new ID comes back from the same
 * command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Zalviria.BAR.Common.Constants;
using Zalviria.BAR.Services.Common.DataContracts;

namespace Zalviria.BAR.Services.DAL
{
  /// <summary>
  /// The class has no fields and every member is static, so each call builds its own StringBuilder
  /// and calls do not affect one another. Fragments are appended back to back with no separator
  /// added, so each fragment either ends with whitespace or the next one starts with it. An edit
  /// that drops this spacing glues tokens together. For example, "DELETE" followed directly by
  /// "FROM" would read DELETEFROM.
  /// </summary>
  public class QueryHelper
  {
    /// <summary>
    /// Gets the company query that returns the values of company.
    /// </summary>
    /// <returns></returns>
    public static string GetCompanyInfo()
    {
      // Returns one row per row of the Company table, with the columns under the aliases Name,
      // Print and Version.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [Name], ");
      sb.Append("    [PrintName] as [Print], ");
      // STR formats the numeric Major column right-aligned in a ten-character field with no
      // decimals, so 5 becomes nine spaces then 5, and LTRIM and RTRIM strip that padding so
      // Version reads 5. A fractional value such as 5.6 is rounded by STR to 6 before trimming.
      // STR, LTRIM, RTRIM and SysDatabases are SQL Server names, while most statements below use
      // SQLite functions such as LAST_INSERT_ROWID and date(), so each group runs only on an
      // engine that provides its functions.
      sb.Append("    LTRIM(RTRIM(STR(Major))) as [Version] ");
      sb.Append("FROM");
      sb.Append("    [Company] ");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the companies.
    /// </summary>
    /// <returns></returns>
    public static string GetCompanies()
    {
      StringBuilder sb = new StringBuilder();
      // Lists database names from the server catalog that match the LIKE pattern, sorted by name.
      // In LIKE, % matches any run of characters, including none, and _ matches any one character.
      // An empty result means no database on the server matches.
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
    /// Returns the FieldName and FieldValue for dynamic 
    /// SMTP setting criteria.
    /// </summary>
    /// <returns></returns>
    public static string GetSMTPConfigurationFields()
    {
      StringBuilder sb = new StringBuilder();
      // Builds a fixed five-row list from constants with no table access, pairing a label in
      // FieldName with a value in FieldValue. Four of the values (Name, Email, Server, Port) are
      // column names of SMTPConfiguration, and Any is not. UNION ALL keeps every row without a
      // duplicate check. With no ORDER BY, the engine decides the row order.
      sb.Append("SELECT 'Any' as FieldName, 'Any' as FieldValue ");
      // The line breaks around UNION ALL only separate tokens, and plain spaces would work the
      // same. Each SELECT above also ends with a space.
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
    /// gets all the SMTP servers in db
    /// </summary>
    /// <returns>query</returns>
    public static string ListSMTPConfiguration(string filter)
    {
      // Returns every SMTPConfiguration row under the alias S with all eight columns, including
      // the stored Password. There is no WHERE or ORDER BY, so row order is up to the engine.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    S.[ID], ");
      sb.Append("    S.[Email], ");
      sb.Append("    S.[Name],");
      sb.Append("    S.[Password], ");
      sb.Append("    S.[Port], ");
      sb.Append("    S.[UseSSL], ");
      sb.Append("    S.[Provider], ");
      sb.Append("    S.[Server] ");
      sb.Append("From");
      sb.Append("    [SMTPConfiguration] S ");
      return sb.ToString();
    }


    /// <summary>
    /// Gets the SMTP configuration query by email.
    /// </summary>
    /// <param name="email"></param>
    /// <returns></returns>
    public static string GetSMTPConfigurationByEmail(string email)
    {
      // Selects the same eight columns as GetSMTPConfiguration, but matches on the Email column
      // instead of the ID.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [Email], ");
      sb.Append("    [Name], ");
      sb.Append("    [Password], ");
      sb.Append("    [Port], ");
      sb.Append("    [UseSSL], ");
      sb.Append("    [Provider], ");
      sb.Append("    [Server] ");
      sb.Append("FROM");
      sb.Append("    [SMTPConfiguration] ");
      // The address is written into the text instead of being bound. Null becomes an empty string,
      // which matches only rows whose Email is empty text. Each single quote is doubled so the
      // literal stays closed, so a'b is emitted as Email='a''b'. No LOWER is applied, so case must
      // match as the column's collation compares it.
      sb.AppendFormat("WHERE Email='{0}' ", (email ?? string.Empty).Replace("'", "''"));
      // The leading space keeps ORDER BY apart from the closing quote. When several rows share one
      // address, the lowest ID comes first, so a caller reading only the first row gets that one.
      sb.Append(" ORDER BY [ID]");
      return sb.ToString();
    }

    /// <summary>
    /// Saves the SMTP configuration query.
    /// </summary>
    /// <returns></returns>
    public static string SaveSMTPConfiguration()
    {
      // Seven values are bound by name. ID is not in the column list, so the database assigns it.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [SMTPConfiguration] ( ");
      sb.Append("    [Email], ");
      sb.Append("    [Name], ");
      sb.Append("    [Password], ");
      sb.Append("    [Server], ");
      sb.Append("    [UseSSL], ");
      sb.Append("    [Provider], ");
      sb.Append("    [Port]) ");
      sb.Append("VALUES (");
      sb.Append("    @Email, ");
      sb.Append("    @Name, ");
      sb.Append("    @Password, ");
      sb.Append("    @Server, ");
      sb.Append("    @UseSSL, ");
      sb.Append("    @Provider, ");
      sb.Append("    @Port); ");
      // The INSERT and this SELECT form a two-statement batch separated by a semicolon. In SQLite,
      // LAST_INSERT_ROWID() returns the rowid of the most recent successful insert on the same
      // connection, so reading the batch's scalar result gives the new configuration's ID. Both
      // statements must therefore run in one command on one connection.
      sb.Append("SELECT LAST_INSERT_ROWID()");
      return sb.ToString();
    }

    /// <summary>
    /// Edits the SMTP configuration query.
    /// </summary>
    /// <returns></returns>
    public static string EditSMTPConfiguration()
    {
      // Overwrites all seven data columns of the row whose ID is @ID, so every parameter must be
      // bound, including values that did not change. An @ID that matches no row updates nothing
      // and raises no error.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [SMTPConfiguration] SET");
      sb.Append("    [Email] = @Email, ");
      sb.Append("    [Name]= @Name, ");
      sb.Append("    [Password] = @Password, ");
      sb.Append("    [Server] = @Server, ");
      sb.Append("    [UseSSL] = @UseSSL, ");
      sb.Append("    [Provider] = @Provider, ");
      sb.Append("    [Port] = @Port ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @ID");
      return sb.ToString();
    }


    /// <summary>
    /// deletes the SMTP server from db
    /// </summary>
    /// <returns>query</returns>
    public static string DeleteSMTPConfiguration()
    {
      // Removes the configuration row only. IsEmailUsed is the statement that tells whether any
      // Notification still names this configuration's address, and nothing here checks that.
      // Deleting an ID that does not exist affects zero rows.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      // This whitespace fragment keeps DELETE and FROM apart. The same pattern appears in every
      // delete statement below.
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [SMTPConfiguration] ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @ID ");
      return sb.ToString();
    }


    /// <summary>
    /// Get the SMTP server by id
    /// </summary>
    /// <returns>query</returns>
    public static string GetSMTPConfiguration()
    {

      // Uses the same columns and order as GetSMTPConfigurationByEmail, but selects by the bound
      // @ID, so a reader can share one row-mapping routine between the two.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [Email], ");
      sb.Append("    [Name], ");
      sb.Append("    [Password], ");
      sb.Append("    [Port], ");
      sb.Append("    [UseSSL], ");
      sb.Append("    [Provider], ");
      sb.Append("    [Server] ");
      sb.Append("FROM");
      sb.Append("   [SMTPConfiguration] ");
      sb.Append("WHERE");
      sb.Append("   [ID] = @ID");
      return sb.ToString();
    }


    /// <summary>
    /// checks if email server is already exist or not
    /// </summary>
    /// <returns>query</returns>
    public static string IsEmailExist()
    {
      // Yields a row containing 1 for each match and nothing otherwise, so the caller tests
      // whether any row exists rather than reading a count.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append(" 1 ");
      sb.Append("FROM");
      sb.Append("    [SMTPConfiguration] ");
      sb.Append("WHERE");
      // LOWER is applied only to the stored column, so the check ignores case only when @Email is
      // already lower case. A stored AbC matches a bound abc, but not a bound AbC.
      sb.Append("  LOWER([Email]) = @Email");
      return sb.ToString();
    }

    /// <summary>
    /// checks if email server is already used or not
    /// </summary>
    /// <returns>query</returns>
    public static string IsEmailUsed()
    {
      // Returns one row of 1 for each notification linked to the configuration with ID @id. An
      // empty result means no notification uses it.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("   1 ");
      sb.Append("FROM");
      sb.Append("    [Notification] as N ");
      sb.Append("INNER JOIN");
      sb.Append("    [SMTPConfiguration] as Sc");
      // The link is the address text, Sc.Email equal to N.EmailFrom, not a key. Changing a
      // configuration's Email therefore changes which notifications count as using it, and a
      // notification whose EmailFrom has no matching configuration is never counted.
      sb.Append("    ON Sc.[Email]=N.[EmailFrom] ");
      sb.Append("WHERE");
      sb.Append("    Sc.[ID]=@id ");
      return sb.ToString();
    }


    /// <summary>
    /// Gets the settings query
    /// </summary>
    /// <returns>query</returns>
    public static string LoadSettings()
    {
      // SELECT * returns columns in the order of the table definition, so code reading by position
      // depends on that order and code reading by name does not. Every row is returned. If the
      // table holds more than one row, the caller receives them all.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("  * ");
      sb.Append("FROM");
      sb.Append("    [Settings] ");
      return sb.ToString();
    }


    /// <summary>
    /// Return the delete settings query
    /// </summary>
    /// <returns>query</returns>
    public static string DeleteSettings()
    {
      // There is no WHERE clause, so the whole Settings table is emptied. InsertSettings adds a
      // row without removing any, so running the insert without this delete first leaves an extra
      // row for LoadSettings to return.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE FROM [Settings]");
      return sb.ToString();
    }

    /// <summary>
    /// Return the save settings query
    /// </summary>
    /// <returns>query</returns>
    public static string InsertSettings()
    {
      // Binds six values under lower-camel names such as @tempFolderPath and @ftpFileChunkSize.
      // Parameters must be bound under these spellings for the statement to find them.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [Settings] ( ");
      sb.Append("  [TempFolderPath], ");
      sb.Append("  [FtpFileSize], ");
      sb.Append("  [GoogleFileSize], ");
      sb.Append("  [EmailFileSize], ");
      sb.Append("  [FtpFileChunkSize], ");
      sb.Append("  [GoogleFileChunkSize] ");
      sb.Append(") VALUES ( ");
      sb.Append("  @tempFolderPath, ");
      sb.Append("  @ftpFileSize, ");
      sb.Append("  @googleFileSize, ");
      sb.Append("  @emailFileSize, ");
      sb.Append("  @ftpFileChunkSize,");
      sb.Append("  @googleFileChunkSize ");
      sb.Append(" ) ");
      return sb.ToString();
    }


    /// <summary>
    /// Checks if backupset with the same description already exists
    /// </summary>
    /// <returns></returns>
    public static string IsBackupSetDescriptionExist()
    {
      // Returns the ID of each BackupSet whose Name matches, not a constant. A caller can then
      // compare the ID with the set being edited to tell a real clash from a match on that same
      // set.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append(" ID ");
      sb.Append("FROM");
      sb.Append("    [BackupSet] ");
      sb.Append("WHERE");
      // As in IsEmailExist, only the stored side is lowered, so @Name must be passed in lower case
      // for the match to ignore case.
      sb.Append("   LOWER([Name]) = @Name");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts the new backupset in database
    /// </summary>
    /// <returns></returns>
    public static string InsertBackupSet()
    {
      // Binds eight values by name. ID and CreationDate are not listed, so their values come from
      // the table itself: ID as the new rowid, and CreationDate from whatever default the table
      // defines.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [BackupSet] ( ");
      sb.Append("    [Name],");
      sb.Append("    [Enabled], ");
      sb.Append("    [FileExtension], ");
      sb.Append("    [AutoDelete],");
      sb.Append("    [AutoShutdown],");
      sb.Append("    [DeletionPeriod],");
      sb.Append("    [TriggerType],");
      sb.Append("    [ScheduleType] ) ");
      sb.Append("VALUES(");
      sb.Append("    @Name, ");
      sb.Append("    @Enabled, ");
      sb.Append("    @fileExtension, ");
      sb.Append("    @AutoDelete, ");
      sb.Append("    @AutoShutdown, ");
      sb.Append("    @DeletionPeriod, ");
      sb.Append("    @TriggerType,");
      sb.Append("    @ScheduleType ); ");

      // As in SaveSMTPConfiguration, the trailing LAST_INSERT_ROWID() returns the new set's ID
      // from the same command. Schedule, QueueDetail and History rows refer to that ID through
      // their SetID column, as the joins below show.
      sb.Append("  SELECT LAST_INSERT_ROWID();");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the given backupset from database
    /// </summary>
    /// <returns></returns>
    public static string DeleteBackupSet()
    {
      // Removes only the BackupSet row. The related BackupSource, BackupDestination, Schedule and
      // Notification rows each have their own delete statement, and this one does not touch them.
      // History and queue rows of the set drop out of the lists below because those lists use
      // INNER JOINs to BackupSet.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [BackupSet] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id   ");
      return sb.ToString();
    }

    /// <summary>
    /// update the given backupset
    /// </summary>
    /// <returns></returns>
    public static string UpdateBackupSet()
    {
      // Rewrites every column that InsertBackupSet sets, matched on @Id, so all eight values plus
      // @Id must be bound. CreationDate keeps its value.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [BackupSet] SET ");
      sb.Append("    [Name]=@Name,");
      sb.Append("    [Enabled] = @Enabled , ");
      sb.Append("    [FileExtension] = @FileExtension,  ");
      sb.Append("    [AutoDelete] = @AutoDelete,  ");
      sb.Append("    [AutoShutdown] = @AutoShutdown,  ");
      sb.Append("    [DeletionPeriod] = @DeletionPeriod,   ");
      sb.Append("    [TriggerType] = @TriggerType , ");
      sb.Append("    [ScheduleType] = @ScheduleType ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id   ");
      return sb.ToString();
    }

    /// <summary>
    /// update the given backupset status
    /// </summary>
    /// <returns></returns>
    public static string UpdateBackupSetStatus()
    {
      // Changes only Enabled. ListScheduledBackupSet skips any set whose Enabled is 0, so setting
      // it to 0 stops scheduled runs while the Schedule rows stay in place.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [BackupSet] SET");
      sb.Append("    [Enabled] = @Enabled ");
      sb.Append("WHERE");
      sb.Append("  [ID] = @Id ");
      return sb.ToString();
    }

    /// <summary>
    /// Insert the backupsource for the given backupSet
    /// </summary>
    /// <returns></returns>
    public static string InsertBackupSource()
    {
      // Takes ID from @Id instead of letting the database assign it, and GetBackupSource,
      // UpdateBackupSource and DeleteBackupSource find the row by that same @Id. The key is
      // therefore chosen by the caller, and the three lookups expect one source row per key.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [BackupSource] ( ");
      sb.Append("    [ID], ");
      sb.Append("    [SourceType],");
      sb.Append("    [SourcePath],");
      sb.Append("    [SqlConnectionString],");
      sb.Append("    [SqlDatabase],");
      sb.Append("    [DataSource],");
      sb.Append("    [AccessDataDirectory],");
      sb.Append("    [CompanyCodes],");
      sb.Append("    [CompanyNames], ");
      sb.Append("    [IncrementalBackup]) ");
      sb.Append("VALUES(");
      sb.Append("    @Id, ");
      sb.Append("    @SourceType, ");
      sb.Append("    @SourcePath, ");
      sb.Append("    @SqlConnectionString, ");
      sb.Append("    @SqlDatabase, ");
      sb.Append("    @DataSource, ");
      sb.Append("    @AccessDataDirectory, ");
      sb.Append("    @CompanyCodes, ");
      sb.Append("    @CompanyNames, ");
      sb.Append("    @IncrementalBackup)");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the given backupsource for specified backupset
    /// </summary>
    /// <returns></returns>
    public static string DeleteBackupSource()
    {
      // Removes the source row whose ID is @Id. An unknown ID affects nothing.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [BackupSource] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Updates the backupSource info.
    /// </summary>
    /// <returns></returns>
    public static string UpdateBackupSource()
    {
      // Overwrites all nine data columns, IncrementalBackup included, for the row with @Id. The ID
      // itself is never changed.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [BackupSource] SET ");
      sb.Append("    [SourceType]=@SourceType,");
      sb.Append("    [SourcePath]=@SourcePath,");
      sb.Append("    [SqlConnectionString]=@SqlConnectionString,");
      sb.Append("    [SqlDatabase] = @SqlDatabase,");
      sb.Append("    [DataSource] = @DataSource,");
      sb.Append("    [AccessDataDirectory] = @AccessDataDirectory,");
      sb.Append("    [CompanyCodes] = @CompanyCodes,");
      sb.Append("    [CompanyNames] = @CompanyNames,  ");
      sb.Append("    [IncrementalBackup] = @IncrementalBackup  ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts the backupdestination for the given backupset
    /// </summary>
    /// <returns></returns>
    public static string InsertBackupDestination()
    {
      // Seventeen columns place FTP, Google Drive, shared-server and email fields side by side in
      // one row, with DestinationType as a separate column. Every parameter must be bound even
      // when a row uses only some of these fields. As with BackupSource, ID comes from @Id.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [BackupDestination](");
      sb.Append("    [ID], ");
      sb.Append("    [DestinationType], ");
      sb.Append("    [FileStructure], ");
      sb.Append("    [DestinationPath], ");
      sb.Append("    [FTPUserName], ");
      sb.Append("    [FTPPassword], ");
      sb.Append("    [FTPServer], ");
      sb.Append("    [GoogleDriveSecurityKey], ");
      sb.Append("    [GoogleDriveEmailID], ");
      sb.Append("    [GoogleDriveFolder], ");
      sb.Append("    [SharedServer], ");
      sb.Append("    [UserName], ");
      sb.Append("    [Password], ");
      sb.Append("    [FTPFolder],");
      sb.Append("    [FTPPort],  ");
      sb.Append("    [EmailFrom],");
      sb.Append("    [EmailTo] ) ");
      sb.Append("Values ( ");
      sb.Append("    @Id, ");
      sb.Append("    @DestinationType, ");
      sb.Append("    @FileStructure, ");
      sb.Append("    @DestinationPath, ");
      sb.Append("    @FTPUserName, ");
      sb.Append("    @FTPPassword, ");
      sb.Append("    @FTPServer, ");
      sb.Append("    @GoogleDriveSecurityKey, ");
      sb.Append("    @GoogleDriveEmailID,");
      sb.Append("    @GoogleDriveFolder,");
      sb.Append("    @SharedServer, ");
      sb.Append("    @UserName, ");
      sb.Append("    @Password, ");
      sb.Append("    @FTPFolder, ");
      sb.Append("    @FTPPort,  ");
      sb.Append("    @EmailFrom,");
      sb.Append("    @EmailTo )");
      return sb.ToString();
    }

    /// <summary>
    /// Updates the backupDestination info.
    /// </summary>
    /// <returns></returns>
    public static string UpdateBackupDestination()
    {
      // Overwrites the sixteen data columns of the destination with @Id, in the same set
      // InsertBackupDestination writes.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [BackupDestination] SET");
      sb.Append("    [DestinationType] = @DestinationType, ");
      sb.Append("    [FileStructure] = @FileStructure, ");
      sb.Append("    [DestinationPath] = @DestinationPath, ");
      sb.Append("    [FTPUserName] = @FTPUserName, ");
      sb.Append("    [FTPPassword] = @FTPPassword, ");
      sb.Append("    [FTPServer] = @FTPServer, ");
      sb.Append("    [GoogleDriveSecurityKey] = @GoogleDriveSecurityKey, ");
      sb.Append("    [GoogleDriveEmailID] =@GoogleDriveEmailID, ");
      sb.Append("    [GoogleDriveFolder] = @GoogleDriveFolder, ");
      sb.Append("    [SharedServer] = @SharedServer, ");
      sb.Append("    [UserName] = @UserName, ");
      sb.Append("    [Password] = @Password,  ");
      sb.Append("    [FTPFolder] = @FTPFolder, ");
      sb.Append("    [FTPPort] = @FTPPort, ");
      sb.Append("    [EmailFrom] = @EmailFrom, ");
      sb.Append("    [EmailTo] = @EmailTo ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the given backupDestination for specified backupSet
    /// </summary>
    /// <returns></returns>
    public static string DeleteBackupDestination()
    {
      // Removes the destination row with @Id. The trailing spaces in the fragment are only
      // whitespace.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [BackupDestination] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id   ");
      return sb.ToString();
    }

    /// <summary>
    /// Check whether the Backup Set exist or not.
    /// </summary>
    /// <returns></returns>
    public static string IsBackupSetExists()
    {
      // Returns a single 1 when a BackupSet with @Id exists and no row otherwise.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("  1 ");
      sb.Append("FROM");
      sb.Append("    [BackupSet] ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @Id");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the scheduled backupset.
    /// </summary>
    /// <returns></returns>
    public static string ListScheduledBackupSet()
    {
      // These four values are the match keys for the current moment. time is the 24-hour hour and
      // minute, so 2:05 pm gives 14:05. day is the DayOfWeek enum name, such as Monday. date is
      // the day of the month with no leading zero, so the 7th gives 7. month is the full English
      // month name from the invariant culture, such as March. The ':' in HH:mm stands for the
      // current culture's time separator, and no culture is passed, so stored TimeN values must
      // use that same separator.
      var time = DateTime.Now.ToString("HH:mm");
      var day = DateTime.Now.DayOfWeek.ToString();
      var date = DateTime.Now.Day.ToString();
      var month = DateTime.Now.ToString("MMMM", CultureInfo.InvariantCulture);

      // Builds the inner SELECT of the SetIDs due now. It never runs on its own but is placed
      // inside the IN (...) of the outer query below. Schedule holds rows for both set kinds, so
      // the join to BackupSet and the ActionType test together narrow it to backup schedules.
      StringBuilder sbScheduleBackupSet = new StringBuilder();
      sbScheduleBackupSet.Append("SELECT");
      sbScheduleBackupSet.Append("      Sc.[SetID] ");
      sbScheduleBackupSet.Append("FROM");
      sbScheduleBackupSet.Append("      [Schedule] Sc ");
      sbScheduleBackupSet.Append("INNER JOIN");
      sbScheduleBackupSet.Append("      [BackupSet] Bs ");
      sbScheduleBackupSet.Append("   ON Sc.[SetID] = Bs.[ID] ");
      sbScheduleBackupSet.Append("WHERE");
      // The nested CASE picks a test by ScheduleType. Type 0 needs only a time match, 1 also needs
      // WeekDay, 2 also needs MonthDate, and any other value needs Month, MonthDate and time. Each
      // branch returns the truth of its comparison, which WHERE uses as the filter. Any one of the
      // twelve slots, Time1 to Time12, equal to the current minute is enough, and a NULL slot
      // never matches.
      sbScheduleBackupSet.AppendFormat(
        " (select case when Bs.[ScheduleType] = 0 then (Sc.[Time1] ='{0}' OR Sc.[Time2] = '{0}' OR Sc.[Time3] = '{0}' OR Sc.[Time4] = '{0}' OR Sc.[Time5] = '{0}' OR Sc.[Time6] = '{0}' OR Sc.[Time7] = '{0}' OR Sc.[Time8] = '{0}' OR Sc.[Time9] = '{0}' OR Sc.[Time10] = '{0}' OR Sc.[Time11] = '{0}' OR Sc.[Time12] = '{0}')",
        time);
      // For example, at 14:05 on a Monday, a set with ScheduleType 1, WeekDay Monday and Time3
      // 14:05 qualifies, and the same set at 14:05 on a Tuesday does not. Because times are
      // compared to the minute, a slot matches only during the minute it names, from 14:05:00 to
      // 14:05:59.
      sbScheduleBackupSet.AppendFormat(
        " else (select case when Bs.[ScheduleType] = 1 then ([WeekDay]='{0}' AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))",
        day, time);
      // {0} is inserted without quotes, so MonthDate is compared with the number 7 rather than
      // text such as 07. A stored MonthDate of 31 has no day to match in months with fewer days,
      // so no run happens in those months.
      sbScheduleBackupSet.AppendFormat(
        " else (select case when Bs.[ScheduleType] = 2 then ([MonthDate]={0} AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))",
        date, time);
      // This last else tests no ScheduleType value, so every type other than 0, 1 or 2 lands here
      // and needs the English month name, the day number and a time slot all to match.
      sbScheduleBackupSet.AppendFormat(
        " else ([Month]='{0}' AND [MonthDate]={1} AND (Sc.[Time1] ='{2}' OR Sc.[Time2] = '{2}' OR Sc.[Time3] = '{2}' OR Sc.[Time4] = '{2}' OR Sc.[Time5] = '{2}' OR Sc.[Time6] = '{2}' OR Sc.[Time7] = '{2}' OR Sc.[Time8] = '{2}' OR Sc.[Time9] = '{2}' OR Sc.[Time10] = '{2}' OR Sc.[Time11] = '{2}' OR Sc.[Time12] = '{2}'))",
        month, date, time);
      // The three end) closers match the three (select case openers above. Adding or removing a
      // schedule type means changing both sides together, or the statement fails to parse.
      sbScheduleBackupSet.Append(" end) end) end ) AND ");
      // The enum values are cast to byte and written as plain numbers, so rows must store these
      // numeric codes. Sets with any TriggerType other than Automatic are never returned here,
      // whatever their schedule says.
      sbScheduleBackupSet.AppendFormat(" Bs.[TriggerType] = {0} AND",(byte)TriggerType.Automatic);
      sbScheduleBackupSet.AppendFormat(" Sc.[ActionType] = {0}", (byte)ActionType.Backup);

      // sbWeek builds the outer query for every schedule type. It returns full BackupSet rows
      // whose ID appears in the inner list.
      StringBuilder sbWeek = new StringBuilder();
      sbWeek.Append("SELECT");
      sbWeek.Append("      B.[ID], ");
      sbWeek.Append("      B.[Name], ");
      sbWeek.Append("      B.[Enabled], ");
      sbWeek.Append("      B.[FileExtension], ");
      sbWeek.Append("      B.[AutoDelete], ");
      sbWeek.Append("      B.[AutoShutdown], ");
      sbWeek.Append("      B.[DeletionPeriod], ");
      sbWeek.Append("      B.[TriggerType],  ");
      sbWeek.Append("      B.[ScheduleType],  ");
      sbWeek.Append("      B.[Creationdate] ");
      sbWeek.Append("FROM");
      sbWeek.Append("      [BackupSet] B ");
      sbWeek.Append("WHERE");
      // AppendFormat calls ToString on the inner builder, so its finished text is copied in at
      // this point. IN tests only membership, so a set with two matching slots or two matching
      // Schedule rows is still returned once.
      sbWeek.AppendFormat(" B.[ID] in ({0}) AND ", sbScheduleBackupSet);
      // Any nonzero Enabled counts as enabled. Only 0 excludes a set.
      sbWeek.Append("B.[Enabled]!= 0");
      return sbWeek.ToString();
    }

    /// <summary>
    /// List all the backupsets.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupSet()
    {
      // Returns every BackupSet row, enabled or not, with no ORDER BY, using the same ten columns
      // as GetBackupSet.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [Name], ");
      sb.Append("    [Enabled], ");
      sb.Append("    [FileExtension], ");
      sb.Append("    [AutoDelete], ");
      sb.Append("    [AutoShutdown], ");
      sb.Append("    [DeletionPeriod], ");
      sb.Append("    [TriggerType],  ");
      sb.Append("    [ScheduleType],  ");
      sb.Append("    [CreationDate] ");
      sb.Append("FROM");
      sb.Append("    [BackupSet] ");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the Backup Set.
    /// </summary>
    /// <returns></returns>
    public static string GetBackupSet()
    {
      // Returns the set with @Id in the same column layout as ListBackupSet, so one mapping
      // routine can read both results.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [Name], ");
      sb.Append("    [Enabled], ");
      sb.Append("    [FileExtension], ");
      sb.Append("    [AutoDelete], ");
      sb.Append("    [AutoShutdown], ");
      sb.Append("    [DeletionPeriod], ");
      sb.Append("    [TriggerType],  ");
      sb.Append("    [ScheduleType],  ");
      sb.Append("    [CreationDate] ");
      sb.Append("FROM");
      sb.Append("    [BackupSet] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the backup source.
    /// </summary>
    /// <returns></returns>
    public static string GetBackupSource()
    {
      // ID is not selected, because the caller already holds it as @Id. The columns match those
      // written by InsertBackupSource.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [SourceType], ");
      sb.Append("    [SourcePath], ");
      sb.Append("    [SqlConnectionString], ");
      sb.Append("    [SqlDatabase], ");
      sb.Append("    [DataSource], ");
      sb.Append("    [AccessDataDirectory], ");
      sb.Append("    [CompanyCodes], ");
      sb.Append("    [CompanyNames], ");
      sb.Append("    [IncrementalBackup] ");
      sb.Append("FROM");
      sb.Append("    [BackupSource] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the backup destination.
    /// </summary>
    /// <returns></returns>
    public static string GetBackupDestination()
    {
      // Unlike GetBackupSource, this one also returns ID, followed by the sixteen columns
      // UpdateBackupDestination writes.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [DestinationType], ");
      sb.Append("    [FileStructure], ");
      sb.Append("    [DestinationPath], ");
      sb.Append("    [FTPUserName], ");
      sb.Append("    [FTPPassword], ");
      sb.Append("    [FTPServer], ");
      sb.Append("    [GoogleDriveSecurityKey], ");
      sb.Append("    [GoogleDriveEmailID], ");
      sb.Append("    [GoogleDriveFolder], ");
      sb.Append("    [SharedServer], ");
      sb.Append("    [UserName], ");
      sb.Append("    [Password], ");
      sb.Append("    [FTPFolder], ");
      sb.Append("    [FTPPort], ");
      sb.Append("    [EmailFrom], ");
      sb.Append("    [EmailTo] ");
      sb.Append("FROM");
      sb.Append("      [BackupDestination] ");
      sb.Append("WHERE");
      sb.Append("      [ID]=@Id ");
      return sb.ToString();
    }

    /// <summary>
    /// Checks if restoreset with the same description already exists
    /// </summary>
    /// <returns></returns>
    public static string IsRestoreSetDescriptionExist()
    {
      // Returns the IDs of RestoreSet rows whose lowered Name equals @Name, which works the same
      // way as IsBackupSetDescriptionExist does for backup sets.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append(" ID ");
      sb.Append("FROM");
      sb.Append("    [RestoreSet] ");
      sb.Append("WHERE");
      sb.Append("   LOWER([Name]) = @Name");
      return sb.ToString();
    }


    /// <summary>
    /// Inserts the new RestoreSet in database
    /// </summary>
    /// <returns></returns>
    public static string InsertRestoreSet()
    {
      // Restore sets have five data columns and no AutoDelete, AutoShutdown or DeletionPeriod. ID
      // and CreationDate come from the table, as they do for backup sets.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [RestoreSet] ( ");
      sb.Append("    [Name],");
      sb.Append("    [Enabled], ");
      sb.Append("    [FileExtension], ");
      sb.Append("    [TriggerType],");
      sb.Append("    [ScheduleType] ) ");
      sb.Append("VALUES (");
      sb.Append("    @Name, ");
      sb.Append("    @Enabled, ");
      sb.Append("    @FileExtension, ");
      sb.Append("    @TriggerType,");
      sb.Append("    @ScheduleType ); ");
      // Returns the new restore set's ID from the same command through LAST_INSERT_ROWID().
      sb.Append("  SELECT LAST_INSERT_ROWID();");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the given RestoreSet from database
    /// </summary>
    /// <returns></returns>
    public static string DeleteRestoreSet()
    {
      // Removes only the RestoreSet row. The related source, destination, schedule and
      // notification rows have their own delete statements.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [RestoreSet] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Update the given RestoreSet in database
    /// </summary>
    /// <returns></returns>
    public static string UpdateRestoreSet()
    {
      // The leading space is plain whitespace. All five data columns are overwritten for @Id, so
      // each one must be bound.
      StringBuilder sb = new StringBuilder();
      sb.Append(" UPDATE [RestoreSet] SET");
      sb.Append("    [Name]=@Name,");
      sb.Append("    [Enabled] = @Enabled , ");
      sb.Append("    [FileExtension] = @FileExtension,  ");
      sb.Append("    [TriggerType] = @TriggerType , ");
      sb.Append("    [ScheduleType] = @ScheduleType ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }


    /// <summary>
    /// update the given retoreset status
    /// </summary>
    /// <returns></returns>
    public static string UpdateRestoreSetStatus()
    {
      // Changes only Enabled. ListScheduledRestoreSet skips rows where it is 0.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [RestoreSet] SET ");
      sb.Append("    [Enabled] = @Enabled ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @Id ");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts the RestoreSource in database
    /// </summary>
    /// <returns></returns>
    public static string InsertRestoreSource()
    {
      // Sixteen columns, with ID taken from @Id. A restore source carries the same FTP, Google
      // Drive and shared-server fields as a backup destination, plus FileStructure and
      // SourceFilePattern.
      StringBuilder sb = new StringBuilder();
      sb.Append(" INSERT INTO [RestoreSource] ( ");
      sb.Append("    [ID], ");
      sb.Append("    [SourceType],");
      sb.Append("    [FileStructure], ");
      sb.Append("    [SourcePath],");
      sb.Append("    [SourceFilePattern], ");
      sb.Append("    [FTPUserName], ");
      sb.Append("    [FTPPassword], ");
      sb.Append("    [FTPServer], ");
      sb.Append("    [FTPFolder],");
      sb.Append("    [FTPPort],  ");
      sb.Append("    [GoogleDriveSecurityKey], ");
      sb.Append("    [GoogleDriveEmailID], ");
      sb.Append("    [GoogleDriveFolder], ");
      sb.Append("    [SharedServer],");
      sb.Append("    [UserName] ,");
      sb.Append("    [Password]) ");
      sb.Append("VALUES ( ");
      sb.Append("    @Id, ");
      sb.Append("    @SourceType,");
      sb.Append("    @FileStructure, ");
      sb.Append("    @SourcePath,");
      sb.Append("    @SourceFilePattern, ");
      sb.Append("    @FTPUserName,");
      sb.Append("    @FTPPassword,");
      sb.Append("    @FTPServer,");
      sb.Append("    @FTPFolder, ");
      sb.Append("    @FTPPort,  ");
      sb.Append("    @GoogleDriveSecurityKey, ");
      sb.Append("    @GoogleDriveEmailID,");
      sb.Append("    @GoogleDriveFolder,");
      sb.Append("    @SharedServer,");
      sb.Append("    @UserName ,");
      sb.Append("    @Password) ");
      return sb.ToString();
    }

    /// <summary>
    /// Update the RestoreSource in database
    /// </summary>
    /// <returns></returns>
    public static string UpdateRestoreSource()
    {
      // Overwrites all fifteen data columns of the restore source with @Id.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [RestoreSource] SET ");
      sb.Append("    [SourceType] = @SourceType,");
      sb.Append("    [FileStructure] = @FileStructure, ");
      sb.Append("    [SourcePath] = @SourcePath,");
      sb.Append("    [SourceFilePattern] = @SourceFilePattern,");
      sb.Append("    [FTPUserName] = @FTPUserName,");
      sb.Append("    [FTPPassword] = @FTPPassword,");
      sb.Append("    [FTPServer] = @FTPServer, ");
      sb.Append("    [FTPFolder] = @FTPFolder, ");
      sb.Append("    [FTPPort] = @FTPPort, ");
      sb.Append("    [GoogleDriveSecurityKey] = @GoogleDriveSecurityKey, ");
      sb.Append("    [GoogleDriveEmailID] =@GoogleDriveEmailID, ");
      sb.Append("    [GoogleDriveFolder] = @GoogleDriveFolder, ");
      sb.Append("    [SharedServer] = @SharedServer,");
      sb.Append("    [UserName] =  @UserName,");
      sb.Append("    [Password] = @Password ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @Id");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the RestoreSource in database
    /// </summary>
    /// <returns></returns>
    public static string DeleteRestoreSource()
    {
      // Removes the restore source with @Id. An unknown ID affects nothing.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [RestoreSource] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts the RestoreDestination in database
    /// </summary>
    /// <returns></returns>
    public static string InsertRestoreDestination()
    {
      // A restore destination carries the database-side fields that a backup source has
      // (DataSource, SqlConnectionString, AccessDataDirectory) together with path and
      // shared-server credentials. ID comes from @Id.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [RestoreDestination] (");
      sb.Append("    [ID], ");
      sb.Append("    [DestinationType], ");
      sb.Append("    [DestinationPath], ");
      sb.Append("    [SharedServer], ");
      sb.Append("    [UserName], ");
      sb.Append("    [Password], ");
      sb.Append("    [DataSource],");
      sb.Append("    [SqlConnectionString], ");
      sb.Append("    [AccessDataDirectory]) ");
      sb.Append(" VALUES ( ");
      sb.Append("    @Id, ");
      sb.Append("    @DestinationType, ");
      sb.Append("    @DestinationPath, ");
      sb.Append("    @SharedServer, ");
      sb.Append("    @UserName, ");
      sb.Append("    @Password, ");
      sb.Append("    @DataSource, ");
      sb.Append("    @SqlConnectionString, ");
      sb.Append("    @AccessDataDirectory) ");
      return sb.ToString();
    }

    /// <summary>
    /// Update the RestoreDestination in database
    /// </summary>
    /// <returns></returns>
    public static string UpdateRestoreDestination()
    {
      // Overwrites all eight data columns of the restore destination with @Id.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [RestoreDestination] SET");
      sb.Append("    [DestinationType] = @DestinationType, ");
      sb.Append("    [DestinationPath] = @DestinationPath, ");
      sb.Append("    [SharedServer] =@SharedServer , ");
      sb.Append("    [UserName] = @UserName, ");
      sb.Append("    [Password] =@Password,  ");
      sb.Append("    [DataSource]=@DataSource, ");
      sb.Append("    [SqlConnectionString] = @SqlConnectionString, ");
      sb.Append("    [AccessDataDirectory] = @AccessDataDirectory ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the RestoreDestination in database
    /// </summary>
    /// <returns></returns>
    public static string DeleteRestoreDestination()
    {
      // Removes the restore destination with @Id.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [RestoreDestination] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the scheduled restore set.
    /// </summary>
    /// <returns></returns>
    public static string ListScheduledRestoreSet()
    {
      // Built step for step like ListScheduledBackupSet. Only the joined table (RestoreSet), the
      // alias Rs and the ActionType code differ, so a change to the schedule matching rules must
      // be made in both methods to keep them the same.
      var time = DateTime.Now.ToString("HH:mm");
      var day = DateTime.Now.DayOfWeek.ToString();
      var date = DateTime.Now.Day.ToString();
      var month = DateTime.Now.ToString("MMMM", CultureInfo.InvariantCulture);

      StringBuilder sbScheduleRestoreSet = new StringBuilder();
      sbScheduleRestoreSet.Append("SELECT");
      sbScheduleRestoreSet.Append("      Sc.[SetID] ");
      sbScheduleRestoreSet.Append("FROM");
      sbScheduleRestoreSet.Append("      [Schedule] Sc ");
      sbScheduleRestoreSet.Append("INNER JOIN");
      sbScheduleRestoreSet.Append("      [RestoreSet] Rs ");
      sbScheduleRestoreSet.Append("   ON Sc.[SetID] = Rs.[ID] ");
      sbScheduleRestoreSet.Append("WHERE");
      sbScheduleRestoreSet.AppendFormat(
        " (select case when Rs.[ScheduleType] = 0 then (Sc.[Time1] ='{0}' OR Sc.[Time2] = '{0}' OR Sc.[Time3] = '{0}' OR Sc.[Time4] = '{0}' OR Sc.[Time5] = '{0}' OR Sc.[Time6] = '{0}' OR Sc.[Time7] = '{0}' OR Sc.[Time8] = '{0}' OR Sc.[Time9] = '{0}' OR Sc.[Time10] = '{0}' OR Sc.[Time11] = '{0}' OR Sc.[Time12] = '{0}')",
        time);
      // The same branch order applies here: weekday for type 1, day of month for type 2, and month
      // plus day for any other type besides 0.
      sbScheduleRestoreSet.AppendFormat(
        " else (select case when Rs.[ScheduleType] = 1 then ([WeekDay]='{0}' AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))",
        day, time);
      sbScheduleRestoreSet.AppendFormat(
        " else (select case when Rs.[ScheduleType] = 2 then ([MonthDate]={0} AND (Sc.[Time1] ='{1}' OR Sc.[Time2] = '{1}' OR Sc.[Time3] = '{1}' OR Sc.[Time4] = '{1}' OR Sc.[Time5] = '{1}' OR Sc.[Time6] = '{1}' OR Sc.[Time7] = '{1}' OR Sc.[Time8] = '{1}' OR Sc.[Time9] = '{1}' OR Sc.[Time10] = '{1}' OR Sc.[Time11] = '{1}' OR Sc.[Time12] = '{1}'))",
        date, time);
      sbScheduleRestoreSet.AppendFormat(
        " else ([Month]='{0}' AND [MonthDate]={1} AND (Sc.[Time1] ='{2}' OR Sc.[Time2] = '{2}' OR Sc.[Time3] = '{2}' OR Sc.[Time4] = '{2}' OR Sc.[Time5] = '{2}' OR Sc.[Time6] = '{2}' OR Sc.[Time7] = '{2}' OR Sc.[Time8] = '{2}' OR Sc.[Time9] = '{2}' OR Sc.[Time10] = '{2}' OR Sc.[Time11] = '{2}' OR Sc.[Time12] = '{2}'))",
        month, date, time);
      sbScheduleRestoreSet.Append(" end) end) end ) AND ");
      // The ActionType test keeps a backup schedule from starting a restore set that has the same
      // ID.
      sbScheduleRestoreSet.AppendFormat(" Rs.[TriggerType] = {0} AND", (byte)TriggerType.Automatic);
      sbScheduleRestoreSet.AppendFormat(" Sc.[ActionType] = {0}", (byte)ActionType.Restore);

      // The outer query lists seven columns, because RestoreSet has none of the auto-delete or
      // shutdown columns of BackupSet.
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
      // The inner builder's text is copied in here, and Enabled must be nonzero for a due set to
      // be returned.
      sb.AppendFormat(" R.[ID] in ({0}) AND ", sbScheduleRestoreSet);
      sb.Append("R.[Enabled]!= 0");
      return sb.ToString();
    }

    /// <summary>
    /// List all the retoreSet.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreSet()
    {
      // Returns every RestoreSet row, enabled or not, with no ORDER BY.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [Name], ");
      sb.Append("    [Enabled], ");
      sb.Append("    [FileExtension], ");
      sb.Append("    [TriggerType],  ");
      sb.Append("    [ScheduleType],  ");
      sb.Append("    [CreationDate] ");
      sb.Append("FROM");
      sb.Append("    [RestoreSet] ");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the Rerstore Set.
    /// </summary>
    /// <returns></returns>
    public static string GetRestoreSet()
    {
      // Returns the restore set with @Id in the same layout as ListRestoreSet.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID], ");
      sb.Append("    [Name], ");
      sb.Append("    [Enabled], ");
      sb.Append("    [FileExtension], ");
      sb.Append("    [TriggerType],  ");
      sb.Append("    [ScheduleType],  ");
      sb.Append("    [CreationDate] ");
      sb.Append("FROM");
      sb.Append("    [RestoreSet] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the Restore Source.
    /// </summary>
    /// <returns></returns>
    public static string GetRestoreSource()
    {
      // ID is not selected, because the caller already has it as @Id. The other columns match
      // InsertRestoreSource.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [SourceType],");
      sb.Append("    [FileStructure], ");
      sb.Append("    [SourcePath],");
      sb.Append("    [SourceFilePattern],");
      sb.Append("    [FTPUserName],");
      sb.Append("    [FTPPassword],");
      sb.Append("    [FTPServer], ");
      sb.Append("    [FTPFolder], ");
      sb.Append("    [FTPPort], ");
      sb.Append("    [GoogleDriveSecurityKey], ");
      sb.Append("    [GoogleDriveEmailID], ");
      sb.Append("    [GoogleDriveFolder], ");
      sb.Append("    [SharedServer],");
      sb.Append("    [UserName] ,");
      sb.Append("    [Password] ");
      sb.Append("FROM");
      sb.Append("    [RestoreSource] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id ");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the Restore Destination.
    /// </summary>
    /// <returns></returns>
    public static string GetRestoreDestination()
    {
      // Returns the eight data columns of the restore destination with @Id, without ID.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [DestinationType], ");
      sb.Append("    [DestinationPath], ");
      sb.Append("    [SharedServer], ");
      sb.Append("    [UserName], ");
      sb.Append("    [Password],  ");
      sb.Append("    [DataSource], ");
      sb.Append("    [SqlConnectionString], ");
      sb.Append("    [AccessDataDirectory] ");
      sb.Append("FROM");
      sb.Append("    [RestoreDestination] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id ");
      return sb.ToString();
    }

    /// <summary>
    /// Check whether the Restore Set exist or not.
    /// </summary>
    /// <returns></returns>
    public static string IsRestoreSetExists()
    {
      // Returns a single 1 when a RestoreSet with @Id exists and no row otherwise.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("  1 ");
      sb.Append("FROM");
      sb.Append("    [RestoreSet] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id ");
      return sb.ToString();
    }

    /// <summary>
    /// Saves the schedule.
    /// </summary>
    /// <returns></returns>
    public static string SaveSchedule()
    {      
      // Inserts one Schedule row holding up to twelve time slots and the WeekDay, Month and
      // MonthDate fields that the scheduled-set queries compare. ActionType together with SetID
      // says which set table the row belongs to. No new key is returned, and ListSchedule and
      // DeleteSchedule find rows again only by SetID and ActionType.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [Schedule] ( ");
      sb.Append("    [WeekDay], ");
      sb.Append("    [Month], ");
      sb.Append("    [MonthDate], ");
      sb.Append("    [Time1], ");
      sb.Append("    [Time2], ");
      sb.Append("    [Time3], ");
      sb.Append("    [Time4], ");
      sb.Append("    [Time5], ");
      sb.Append("    [Time6], ");
      sb.Append("    [Time7], ");
      sb.Append("    [Time8], ");
      sb.Append("    [Time9], ");
      sb.Append("    [Time10], ");
      sb.Append("    [Time11], ");
      sb.Append("    [Time12], ");
      sb.Append("    [ActionType], ");
      sb.Append("    [SetID]) ");
      sb.Append("VALUES (");
      sb.Append("    @WeekDay, ");
      sb.Append("    @Month, ");
      sb.Append("    @MonthDate, ");
      sb.Append("    @Time1, ");
      sb.Append("    @Time2, ");
      sb.Append("    @Time3, ");
      sb.Append("    @Time4, ");
      sb.Append("    @Time5, ");
      sb.Append("    @Time6, ");
      sb.Append("    @Time7, ");
      sb.Append("    @Time8, ");
      sb.Append("    @Time9, ");
      sb.Append("    @Time10, ");
      sb.Append("    @Time11, ");
      sb.Append("    @Time12, ");
      sb.Append("    @ActionType, ");
      sb.Append("    @SetID); ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the schedule with setId and actionType
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="actionType">Type of the action.</param>
    /// <returns></returns>
    public static string ListSchedule(long id,short actionType)
    {
      // Both arguments are numeric and are written into the text unquoted. For example, id 12 with
      // actionType 1 gives [ActionType] = 1 AND [SetID] = 12. All rows for that pair are returned,
      // one per saved schedule row.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [WeekDay], ");
      sb.Append("    [Month], ");
      sb.Append("    [MonthDate], ");
      sb.Append("    [Time1], ");
      sb.Append("    [Time2], ");
      sb.Append("    [Time3], ");
      sb.Append("    [Time4], ");
      sb.Append("    [Time5], ");
      sb.Append("    [Time6], ");
      sb.Append("    [Time7], ");
      sb.Append("    [Time8], ");
      sb.Append("    [Time9], ");
      sb.Append("    [Time10], ");
      sb.Append("    [Time11], ");
      sb.Append("    [Time12], ");
      sb.Append("    [SetID] ");
      sb.Append(" FROM ");
      // The tab characters in these fragments are ordinary whitespace to SQL.
      sb.Append("   \t[Schedule]  ");
      sb.Append("   \tWHERE  ");
      sb.AppendFormat(" [ActionType] = {0}", actionType);
      sb.AppendFormat("  AND \t[SetID] = {0}", id);
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the schedule
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="actionType">Type of the action.</param>
    /// <returns></returns>
    public static string DeleteSchedule(long id, short actionType)
    {
      // Removes every schedule row of one set and action at once. No update statement for Schedule
      // exists here, so a schedule is changed by calling this and then SaveSchedule once for each
      // row.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [Schedule] ");
      sb.Append("WHERE");
      // Like ListSchedule, this writes the numbers directly into the text, so (12, 1) gives
      // [SetID] = 12 AND [ActionType] = 1.
      sb.AppendFormat("    [SetID] = {0}  AND [ActionType] = {1} ", id, actionType);      
      return sb.ToString();
    }  

    /// <summary>
    /// Inserts into notification.
    /// </summary>
    /// <returns></returns>
    public static string InsertIntoNotification()
    {
      // ID is bound by the caller and paired with ActionType. The update, delete and get
      // statements all match on both, so a single ID can have one backup notification and one
      // restore notification side by side.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [Notification](");
      sb.Append("    [ID], ");
      sb.Append("    [EmailFrom], ");
      sb.Append("    [EmailTo], ");
      sb.Append("    [EmailCc], ");
      sb.Append("    [SendOnFailure], ");
      sb.Append("    [SendOnSuccess],  ");
      sb.Append("    [SubjectFormat],  ");
      sb.Append("    [ActionType]) ");
      sb.Append("VALUES( ");
      sb.Append("    @Id, ");
      sb.Append("    @EmailFrom, ");
      sb.Append("    @EmailTo, ");
      sb.Append("    @EmailCc,  ");
      sb.Append("    @SendOnFailure,  ");
      sb.Append("    @SendOnSuccess,  ");
      sb.Append("    @SubjectFormat, ");
      sb.Append("    @ActionType ) ");
      return sb.ToString();
    }



    /// <summary>
    /// Updates the into notification.
    /// </summary>
    /// <returns></returns>
    public static string UpdateIntoNotification()
    {
      // Changes everything except the key pair. It binds the action as @ActionType, while
      // DeleteFromNotification and GetNotification bind it as @action, so each caller must use the
      // name its statement expects.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [Notification] SET");
      sb.Append("    [EmailFrom] = @EmailFrom, ");
      sb.Append("    [EmailTo] = @EmailTo, ");
      sb.Append("    [EmailCc] = @EmailCc, ");
      sb.Append("    [SendOnFailure] = @SendOnFailure, ");
      sb.Append("    [SendOnSuccess] = @SendOnSuccess,  ");
      sb.Append("    [SubjectFormat] = @SubjectFormat ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @Id AND [ActionType] = @ActionType ");
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the from notification.
    /// </summary>
    /// <returns></returns>
    public static string DeleteFromNotification()
    {
      // Removes the notification for the @Id and @action pair only. A notification of the other
      // action type with the same ID stays.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [Notification] ");
      sb.Append("WHERE");
      sb.Append("    [ID]=@Id And [ActionType]=@action  ");
      return sb.ToString();
    }

    /// <summary>
    /// Gets the notification.
    /// </summary>
    /// <returns></returns>
    public static string GetNotification()
    {
      // Returns the notification with the SMTP server, port, name and password of the
      // configuration whose Email equals the notification's EmailFrom.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    ed.[ID], ");
      sb.Append("    ed.[EmailFrom], ");
      sb.Append("    ed.[EmailTo], ");
      sb.Append("    ed.[EmailCC], ");
      sb.Append("    ed.[SendOnFailure], ");
      sb.Append("    ed.[SendOnSuccess], ");
      sb.Append("    ed.[SubjectFormat], ");
      sb.Append("    ed.[ActionType], ");
      sb.Append("    Sg.[Server], ");
      sb.Append("    Sg.[Port], ");
      sb.Append("    Sg.[Name], ");
      sb.Append("    Sg.[Password] ");
      sb.Append("FROM");
      sb.Append("    [Notification] as ed ");
      sb.Append("LEFT JOIN");
      sb.Append("    [SMTPConfiguration] as Sg ");
      // LEFT JOIN keeps the notification even when no configuration has that address, and Server,
      // Port, Name and Password are then NULL. If two configurations share the address, the
      // notification comes back once for each of them.
      sb.Append("    ON Sg.[Email]=ed.[EmailFrom] ");
      sb.Append("WHERE");
      sb.Append("    ed.[ID]=@Id And ed.[ActionType]=@action");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts into queue detail.
    /// </summary>
    /// <returns></returns>
    public static string InsertIntoQueueDetail()
    {
      // Adds one queue row with set, source, destination, start and completion times, status,
      // trigger type, error and action type. Parameters are bound under lower-camel names such as
      // @setID.
      StringBuilder sb = new StringBuilder();
      sb.Append(" INSERT INTO [QueueDetail] ( ");
      sb.Append("    [SetID],");
      sb.Append("    [SourceType],");
      sb.Append("    [SourceLocation],");
      sb.Append("    [DestinationType],");
      sb.Append("    [DestinationLocation],");
      sb.Append("    [StartedOn],");
      sb.Append("    [CompletedOn],");
      sb.Append("    [Status],");
      sb.Append("    [TriggerType], ");
      sb.Append("    [Error], ");
      sb.Append("    [ActionType] ) ");
      sb.Append("VALUES (");
      sb.Append("    @setID, ");
      sb.Append("    @sourceType, ");
      sb.Append("    @sourceLocation, ");
      sb.Append("    @destinationType, ");
      sb.Append("    @destinationLocation, ");
      sb.Append("    @startedOn, ");
      sb.Append("    @completedOn, ");
      sb.Append("    @status, ");
      sb.Append("    @triggerType, ");
      sb.Append("    @error, ");
      sb.Append("    @actionType ); ");
      // Returns the new queue ID from the same command. UpdateQueueDetailStatus takes this ID as
      // @queueId, and the two deletes and IsBackupCancelled take it as @id.
      sb.Append("  SELECT LAST_INSERT_ROWID();");
      return sb.ToString();
    }
    /// <summary>
    /// Deletes the queue detail.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    public static string DeleteQueueDetail(long id)
    {
      // Writes the numeric id directly into the text and does not test ActionType, unlike the
      // overload below. An id of 42 gives [ID] = 42.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] ");
      sb.Append("WHERE");
      sb.AppendFormat("    [ID] = {0}",id);      
      return sb.ToString();
    }

    /// <summary>
    /// Deletes the queue detail by id and action type.
    /// </summary>
    /// <returns></returns>
    public static string DeleteQueueDetail()
    {
      // Matches both the bound @id and @actionType, so it removes nothing when the ID belongs to a
      // row of the other action type.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @id AND ");
      sb.Append("    [ActionType] = @actionType ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the backup queue detail.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupQueueDetail()
    {
      // Lists the queue rows of one action type with their backup set's name, oldest StartedOn
      // first. Rows with Status 1 are left out, and every other status, 0 included, is listed. The
      // INNER JOIN drops queue rows whose SetID has no BackupSet.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Qd.[ID],");
      sb.Append("    Qd.[SetID],");
      sb.Append("    Bs.[Name] as [SetName],");
      sb.Append("    Qd.[SourceType],");
      sb.Append("    Qd.[SourceLocation],");
      sb.Append("    Qd.[DestinationType],");
      sb.Append("    Qd.[DestinationLocation],");
      sb.Append("    Qd.[StartedOn], ");
      sb.Append("    Qd.[CompletedOn], ");
      sb.Append("    Qd.[Status], ");
      sb.Append("    Qd.[TriggerType], ");
      sb.Append("    Qd.[Error], ");
      sb.Append("    Qd.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] Qd ");
      sb.Append("INNER JOIN");
      sb.Append("    [BackupSet] Bs ");
      sb.Append("    ON  Qd.[SetID]=Bs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType AND ");
      // Status 1 is the value UpdateStatusInProgressToPending turns back into 0.
      sb.Append("    [Status] != 1 ");
      sb.Append("ORDER BY");
      sb.Append("    Qd.[StartedOn] ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the restore queue detail.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreQueueDetail()
    {
      // Same shape as ListBackupQueueDetail, with set names taken from RestoreSet through the
      // INNER JOIN.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Qd.[ID],");
      sb.Append("    Qd.[SetID],");
      sb.Append("    Rs.[Name] as [SetName],");
      sb.Append("    Qd.[SourceType],");
      sb.Append("    Qd.[SourceLocation],");
      sb.Append("    Qd.[DestinationType],");
      sb.Append("    Qd.[DestinationLocation],");
      sb.Append("    Qd.[StartedOn], ");
      sb.Append("    Qd.[CompletedOn], ");
      sb.Append("    Qd.[Status], ");
      sb.Append("    Qd.[TriggerType], ");
      sb.Append("    Qd.[Error], ");
      sb.Append("    Qd.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] Qd ");
      sb.Append("INNER JOIN");
      sb.Append("    [RestoreSet] Rs ");
      sb.Append("    ON Qd.[SetID]=Rs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType AND ");
      sb.Append("    [Status] != 1 ");
      sb.Append("ORDER BY");
      sb.Append("    Qd.[StartedOn] ");
      return sb.ToString();
    }


    /// <summary>
    /// Lists the backup queue detail by date.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupQueueDetailByDate()
    {
      // Unlike ListBackupQueueDetail, this has no Status filter and no ORDER BY, so rows of every
      // status come back in an order the engine chooses.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Qd.[ID],");
      sb.Append("    Qd.[SetID],");
      sb.Append("    Bs.[Name] as [SetName],");
      sb.Append("    Qd.[SourceType],");
      sb.Append("    Qd.[SourceLocation],");
      sb.Append("    Qd.[DestinationType],");
      sb.Append("    Qd.[DestinationLocation],");
      sb.Append("    Qd.[StartedOn], ");
      sb.Append("    Qd.[CompletedOn], ");
      sb.Append("    Qd.[Status], ");
      sb.Append("    Qd.[TriggerType], ");
      sb.Append("    Qd.[Error], ");
      sb.Append("    Qd.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] Qd ");
      sb.Append("INNER JOIN");
      sb.Append("    [BackupSet] Bs ");
      sb.Append("    ON  Qd.[SetID]=Bs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType ");
      // date() reduces both sides to the calendar day, so the range includes both end days. A row
      // started late on the start day still matches.
      sb.Append("    AND date(StartedOn)>=date(@startedOn) ");
      // A NULL CompletedOn gives a NULL date(), and the comparison is then not true, so rows with
      // no completion time are left out of this list.
      sb.Append("    AND date(CompletedOn) <= date(@completedOn) ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the restore queue detail by date.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreQueueDetailByDate()
    {
      // This is the restore form of ListBackupQueueDetailByDate, with the same day-level range and
      // the same exclusion of rows that have no CompletedOn.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Qd.[ID],");
      sb.Append("    Qd.[SetID],");
      sb.Append("    Rs.[Name] as [SetName],");
      sb.Append("    Qd.[SourceType],");
      sb.Append("    Qd.[SourceLocation],");
      sb.Append("    Qd.[DestinationType],");
      sb.Append("    Qd.[DestinationLocation],");
      sb.Append("    Qd.[StartedOn], ");
      sb.Append("    Qd.[CompletedOn], ");
      sb.Append("    Qd.[Status], ");
      sb.Append("    Qd.[TriggerType], ");
      sb.Append("    Qd.[Error], ");
      sb.Append("    Qd.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] Qd ");
      sb.Append("INNER JOIN");
      sb.Append("    [RestoreSet] Rs ");
      sb.Append("    ON  Qd.[SetID]=Rs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    ActionType=@actionType ");
      sb.Append("    AND date(StartedOn)>=date(@startedOn) ");
      sb.Append("    AND date(CompletedOn) <= date(@completedOn) ");
      return sb.ToString();
    }

    /// <summary>
    /// Updates the queue detail when the server is restarted
    /// </summary>
    /// <returns></returns>
    public static string UpdateStatusInProgressToPending()
    {
      // There is no filter on set or action, so every queue row with Status 1, backup or restore,
      // goes back to 0. Those rows then appear again in the two queue lists, which exclude only
      // Status 1.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [QueueDetail] SET");
      sb.Append("    [Status] = 0 ");
      sb.Append("WHERE");
      sb.Append("    [Status] = 1 ");
      return sb.ToString();
    }

    /// <summary>
    /// Updates the queue detail in progress queue
    /// </summary>
    /// <returns></returns>
    public static string UpdateQueueDetailStatus()
    {
      // Sets the status and CompletedOn (from @endDate) of the queue row with @queueId. An unknown
      // ID updates nothing.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [QueueDetail] SET");
      sb.Append("    [Status]=@status, ");
      sb.Append("    [CompletedOn]=@endDate ");
      sb.Append("WHERE");
      sb.Append("    ID=@queueId ");
      return sb.ToString();
    }


    /// <summary>
    /// Checks whether queuedetail exists with backupset id.
    /// </summary>
    /// <returns></returns>
    public static string IsQueueDetailExists()
    {
      // Returns the IDs of queue rows for the given action and set that started at @exTime.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID] ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@action ");
      sb.Append("    AND [SetID] = @setID ");
      // datetime() turns both sides into YYYY-MM-DD HH:MM:SS text, so a stored value and @exTime
      // written in different parseable formats still compare equal. Fractions of a second are
      // dropped, so two starts within the same second count as the same.
      sb.Append("    AND datetime(StartedOn)=datetime(@exTime)");
      return sb.ToString();
    }

    public static string IsBackupCancelled()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("  1 ");
      sb.Append("FROM");
      sb.Append("    [QueueDetail] ");
      sb.Append("WHERE");
      sb.Append("    [ID] = @id AND ");      
      sb.Append("    [ActionType] = @actionType ");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts into history.
    /// </summary>
    /// <returns></returns>
    public static string InsertHistory()
    {
      // Records a finished run. It is like the queue row except that a single Date replaces
      // StartedOn and CompletedOn. The returned LAST_INSERT_ROWID() is the value InsertHistoryFile
      // takes as @historyID.
      StringBuilder sb = new StringBuilder();
      sb.Append(" INSERT INTO [History] ( ");
      sb.Append("    [SetID],");
      sb.Append("    [SourceType],");
      sb.Append("    [SourceLocation],");
      sb.Append("    [DestinationType],");
      sb.Append("    [DestinationLocation],");
      sb.Append("    [Date],");
      sb.Append("    [Status],");
      sb.Append("    [TriggerType], ");
      sb.Append("    [Error], ");
      sb.Append("    [ActionType] ) ");
      sb.Append("VALUES (");
      sb.Append("    @setID, ");
      sb.Append("    @sourceType, ");
      sb.Append("    @sourceLocation, ");
      sb.Append("    @destinationType, ");
      sb.Append("    @destinationLocation, ");
      sb.Append("    @date, ");
      sb.Append("    @status, ");
      sb.Append("    @triggerType, ");
      sb.Append("    @error, ");
      sb.Append("    @actionType ); ");
      sb.Append("  SELECT LAST_INSERT_ROWID();");
      return sb.ToString();
    }

    /// <summary>
    /// Truncates the history.
    /// </summary>
    /// <returns></returns>
    public static string TruncateHistory()
    {
      // Deletes all history rows of one action type, whatever their date or set. HistoryFiles rows
      // that pointed at them stay until TruncateHistoryFiles runs.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [History] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType ");
      return sb.ToString();
    }

    /// <summary>
    /// Truncates the history files.
    /// </summary>
    /// <returns></returns>
    public static string TruncateHistoryFiles()
    {
      // Deletes files whose HistoryID no longer appears in History. Run after TruncateHistory, it
      // clears that call's orphans. Run before it, it finds none of them. It also removes files of
      // history rows removed in any other way.
      StringBuilder sb = new StringBuilder();
      sb.Append("DELETE");
      sb.Append("   ");
      sb.Append("FROM");
      sb.Append("    [HistoryFiles] ");
      sb.Append("WHERE");
      sb.Append("    [HistoryID] NOT IN (SELECT [ID] FROM [History]) ");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts the history file.
    /// </summary>
    /// <returns></returns>
    public static string InsertHistoryFile()
    {
      // FileID is not listed, so the table assigns it. Deleted starts with whatever the caller
      // binds, and UpdateHistoryFileStatus changes it later.
      StringBuilder sb = new StringBuilder();
      sb.Append("INSERT INTO [HistoryFiles](");
      sb.Append("    [HistoryID], ");
      sb.Append("    [BARFileName], ");
      sb.Append("    [RestoreFileName], ");
      sb.Append("    [FileName], ");
      sb.Append("    [Error], ");
      sb.Append("    [Deleted] ) ");
      sb.Append(" Values ( ");
      sb.Append("    @historyID, ");
      sb.Append("    @BARFileName, ");
      sb.Append("    @RestoreFileName, ");
      sb.Append("    @fileName, ");
      sb.Append("    @error, ");
      sb.Append("    @deleted ) ");
      return sb.ToString();
    }

    /// <summary>
    /// Updates the history file status.
    /// </summary>
    /// <returns></returns>
    public static string UpdateHistoryFileStatus()
    {
      // Matches both FileID and HistoryID, so a FileID paired with the wrong history entry changes
      // nothing.
      StringBuilder sb = new StringBuilder();
      sb.Append("UPDATE [HistoryFiles] SET");
      sb.Append("    [Deleted]=@deleted ");
      sb.Append("WHERE");
      sb.Append("    [FileID]=@fileID AND [HistoryID]=@historyID ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the backup history by action.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupHistoryByAction()
    {
      // Joins history to BackupSet for the set name and filters by the bound action type and a
      // day-level date range.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Bs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [BackupSet] Bs ");
      sb.Append("    ON  Hi.[SetID]=Bs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    ActionType=@actionType AND ");
      // date() on both sides compares calendar days, so both ends are inclusive. A row at any time
      // on the end day qualifies, and a startDate later than endDate returns nothing.
      sb.Append(" (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the restore history by action.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreHistoryByAction()
    {
      // The restore counterpart of ListBackupHistoryByAction, with set names taken from
      // RestoreSet.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Rs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [RestoreSet] Rs ");
      sb.Append("    ON  Hi.[SetID]=Rs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType AND ");
      sb.Append("    (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      return sb.ToString();
    }


    /// <summary>
    /// Lists the backup history by date.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupHistoryByDate()
    {
      // Uses the same columns and date test as ListBackupHistoryByAction, but writes the action
      // code into the text, so only @startDate and @endDate need binding.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Bs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [BackupSet] Bs ");
      sb.Append("    ON  Hi.[SetID]=Bs.[ID] ");
      sb.Append("WHERE");
      // Backup and restore sets can share an ID, so only backup rows are returned.
      sb.AppendFormat("    Hi.[ActionType] = {0} AND ", (byte)ActionType.Backup);
      sb.Append("    (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the restore history by date.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreHistoryByDate()
    {
      // Uses the same layout as ListRestoreHistoryByAction, with the restore code written in, so
      // only the two dates are bound.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Rs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [RestoreSet] Rs ");
      sb.Append("    ON  Hi.[SetID]=Rs.[ID] ");
      sb.Append("WHERE");
      // Backup and restore sets can share an ID, so only restore rows are returned.
      sb.AppendFormat("    Hi.[ActionType] = {0} AND ", (byte)ActionType.Restore);
      sb.Append("    (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      return sb.ToString();
    }


    /// <summary>
    /// Lists the backup history by set id and action.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupHistoryBySetIdAndAction(bool backupSet)
    {
      // The flag chooses what the bound @id filters on. When it is true, @id is a set ID. When it
      // is false, @id is a single history entry's ID. An @id of 0 disables the filter in either
      // case.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Bs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [BackupSet] Bs ");
      sb.Append("    ON  Hi.[SetID]=Bs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    ActionType=@actionType ");
      sb.Append("    AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      // For example, with @id 5 the true branch returns every run of set 5 in the range, and the
      // false branch returns at most history entry 5. With @id 0 both return every row in the
      // range.
      if (backupSet)
      {
        sb.Append(" AND (@id = 0 OR SetID = @id) ");
      }
      else            
      {
        // Hi.[ID] is qualified because BackupSet also has an ID column, and an unqualified ID
        // would be ambiguous in this join.
        sb.Append(" AND (@id = 0 OR Hi.[ID] = @id) ");
      }
           
      return sb.ToString();
    }

    /// <summary>
    /// Lists the restore history by set id and action.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreHistoryBySetIdAndAction(bool restoreSet)
    {
      // Works like ListBackupHistoryBySetIdAndAction, joined to RestoreSet. The flag switches @id
      // between a set ID and a history entry ID, and 0 matches all.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Rs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [RestoreSet] Rs ");
      sb.Append("    ON  Hi.[SetID]=Rs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    ActionType=@actionType ");
      sb.Append("    AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      // When true, @id filters by SetID. When false, it filters by the history row's own ID.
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
    /// Lists the backup history by Queue status.
    /// </summary>
    /// <returns></returns>
    public static string ListBackupHistoryByQueueStatus()
    {
      // Adds an exact Status match to the action and day-range filters. @setID narrows the result
      // to one backup set, and 0 means any set.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Bs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [BackupSet] Bs ");
      sb.Append("    ON  Hi.[SetID]=Bs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType ");
      sb.Append("    AND Status=@status ");
      sb.Append("    AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      // For example, @setID 0 returns the matching runs of every set, and @setID 3 returns only
      // those of set 3.
      sb.Append("    AND (@setID = 0 OR SetID = @setID) ");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the restore history by Queue status.
    /// </summary>
    /// <returns></returns>
    public static string ListRestoreHistoryByQueueStatus()
    {
      // The restore form, with the same status, day-range and @setID-0 wildcard rules, and set
      // names taken from RestoreSet.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    Hi.[ID],");
      sb.Append("    Hi.[SetID],");
      sb.Append("    Rs.[Name] as [SetName],");
      sb.Append("    Hi.[SourceType],");
      sb.Append("    Hi.[SourceLocation],");
      sb.Append("    Hi.[DestinationType],");
      sb.Append("    Hi.[DestinationLocation],");
      sb.Append("    Hi.[Date], ");
      sb.Append("    Hi.[Status], ");
      sb.Append("    Hi.[TriggerType], ");
      sb.Append("    Hi.[Error], ");
      sb.Append("    Hi.[ActionType]  ");
      sb.Append("FROM");
      sb.Append("    [History] Hi ");
      sb.Append("INNER JOIN");
      sb.Append("    [RestoreSet] Rs ");
      sb.Append("    ON  Hi.[SetID]=Rs.[ID] ");
      sb.Append("WHERE");
      sb.Append("    [ActionType]=@actionType ");
      sb.Append("    AND Status=@status ");
      sb.Append("    AND (date([Date])>= date(@startDate)  AND date([Date])<= date(@endDate)) ");
      sb.Append("    AND (@setID = 0 OR SetID = @setID) ");
      return sb.ToString();
    }


    /// <summary>
    /// Lists the history files by PK.
    /// </summary>
    /// <returns></returns>
    public static string ListHistoryFiles()
    {
      // Filters on both HistoryID and Deleted, so the caller chooses between live and deleted
      // files of one entry. A @deleted of 0 gives the same files ListHistoryFilesBySetID returns
      // for that entry.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    [FileID],");
      sb.Append("    [FileName],");
      sb.Append("    [Error],");
      sb.Append("    [Deleted] ");
      sb.Append("FROM");
      sb.Append("    [HistoryFiles] ");
      sb.Append("WHERE ");
      sb.Append("    [HistoryID]=@historyID ");
      sb.Append("    AND [Deleted]=@deleted ");
      return sb.ToString();
    }

    /// <summary>
    /// Checks whether history exists with setid and action
    /// </summary>
    /// <returns></returns>
    public static string IsHistoryExists()
    {
      // Returns the IDs of history rows for one action and set recorded at @date, and is used the
      // same way IsQueueDetailExists is used for the queue.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT");
      sb.Append("    [ID] ");
      sb.Append("FROM");
      sb.Append("    [History] ");
      sb.Append("WHERE ");
      sb.Append("    [ActionType]=@action ");
      sb.Append("    AND SetID = @setID ");
      // datetime() makes the comparison independent of the text format and exact to the second,
      // with fractions dropped.
      sb.Append("    AND datetime(Date)=datetime(@date)");
      return sb.ToString();
    }

    /// <summary>
    /// Lists the history files by setid and action.
    /// </summary>
    /// <returns></returns>
    public static string ListHistoryFilesBySetID()
    {
      // Joins each file to its History row to add the run Date, and filters by set and action. The
      // action test matters because history rows of a backup set and a restore set can carry the
      // same SetID.
      StringBuilder sb = new StringBuilder();
      sb.Append("SELECT ");
      sb.Append("    hf.[HistoryID], ");
      sb.Append("    hf.[FileID],");
      sb.Append("    hf.[BARFileName], ");
      sb.Append("    h.[Date], ");
      sb.Append("    hf.[FileName] ");
      sb.Append("FROM");
      sb.Append("    [HistoryFiles] hf ");
      sb.Append("INNER JOIN");
      sb.Append("     [History] h");
      sb.Append("     ON h.[ID]=hf.[HistoryID] ");
      sb.Append("WHERE ");
      sb.Append("     h.[SetID]=@setID ");
      sb.Append("     AND h.[ActionType]=@actionType ");
      // Only files whose Deleted flag is 0 are listed, and with no ORDER BY the engine decides the
      // order.
      sb.Append("     AND hf.[Deleted]=0 ");
      return sb.ToString();
    }
  }
}
