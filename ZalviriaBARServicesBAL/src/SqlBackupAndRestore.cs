/*
 * Backs up SQL Server databases into timestamped folders under the configured temp folder, passes
 * each folder to ZipHelper.AddToArchive, and adds to the caller's EQueueDetail either one entry
 * per matching archive file or one failure entry. SqlBackup backs up each name in a delimited
 * list. BusyBackup handles company codes instead: for each code it backs up every database whose
 * name matches a pattern, then writes a DISK1.CS info file beside the backups. Both total raw and
 * archived sizes into EBackupFileInfo and set the queue status from success and failure counts.
 * RestoreSQLBackup checks the destination with IsDatabaseExists, then calls RestoreSqlData for a
 * missing database or AlterRestoreSqlData for an existing one. Names and literals placed in T-SQL
 * text pass through QuoteName and QuoteLiteral.
 */
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;
using Zalviria.Logging;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// Holds no state: every member is static and opens its own connection or uses one the caller
    /// passes in.
    /// </summary>
    public class SqlBackupAndRestore
    {
        /// <summary>
        /// Writes a single line of fields separated by the 'ÿ' character: company name, "0", "0",
        /// today's date as dd-MM-yyyy, a fixed prefix plus compCode, a fixed uppercase tag, an
        /// empty field and the SQL version. Any error is logged and swallowed, so BusyBackup goes
        /// on to archive the folder without the info file.
        /// </summary>
        private static void WriteBackupInfo(string destPath, string sqlVersion, string compCode, string compName)
        {
            try
            {
                string fileName = string.Empty;
                // RestoreSQLBackup deletes, rather than restores, any file whose extension ends in
                // "CS", and this name matches that rule.
                fileName = destPath + "\\DISK1.CS";
                string content = string.Empty;
                // The two separators in a row produce an empty field just before sqlVersion.
                // Encoding.Default means the byte written for the separator depends on the
                // machine's ANSI code page.
                content = compName + 'ÿ' + "0" + 'ÿ' + "0" + 'ÿ' + DateTime.Now.Date.ToString("dd-MM-yyyy") + 'ÿ' + "Busy" + compCode + 'ÿ' + "BUSY" + 'ÿ' + 'ÿ' + sqlVersion;
                File.WriteAllText(fileName, content, System.Text.Encoding.Default);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Lists the databases on the caller's open connection whose names match the fixed prefix,
        /// then compCode, then "_db". In LIKE, '_' matches any single character and '%' matches any
        /// tail, so for code "0001" any name made of the prefix, "0001", one character, "db" and
        /// anything after it matches. On error the names read so far are returned, possibly none.
        /// The connection is left open for the caller.
        /// </summary>
        private static List<string> GetDatabases(string compCode, SqlConnection con)
        {
            List<string> lstDatabases = new List<string>();
            try
            {
                string sqlCmd = string.Empty;
                sqlCmd = "SELECT NAME FROM SYSDATABASES WHERE NAME LIKE 'Busy' + @compCode + '_db%'";
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                // A timeout of 0 lets the query run with no time limit.
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sqlCmd;
                cmd.Parameters.AddWithValue("@compCode", compCode);
                SqlDataReader Reader = cmd.ExecuteReader();

                while (Reader.Read())
                {
                    lstDatabases.Add((string)Reader.GetValue(0));
                }
                // The reader is closed before the method returns because BusyBackup runs its
                // BACKUP commands on the same connection, and a SqlConnection cannot run another
                // command while a reader is still open on it.
                Reader.Close();
                Reader.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return lstDatabases;
        }
        private static string GetSqlVersion(SqlConnection con)
        {
            string dbVersion = string.Empty;
            try
            {
                string sqlCmd = string.Empty;
                sqlCmd = "SELECT @@Version AS 'Version'";
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sqlCmd;
                string version = string.Empty;
                SqlDataReader Reader = cmd.ExecuteReader();

                // @@VERSION returns one row, so the loop keeps that single value.
                while (Reader.Read())
                {
                    version = (string)Reader.GetValue(0);
                }
                var subVersions = version.Split(' ');
                if (subVersions.Length > 3)
                {
                    // For "A B C D E" the tokens are A, B, C, D, E and "D" is returned. For "A B C
                    // E", with two spaces, token 3 is empty, so the next token "E" is used
                    // instead.
                    if (string.IsNullOrWhiteSpace(subVersions[3]))
                    {
                        dbVersion = subVersions[4];
                    }
                    else
                    {
                        dbVersion = subVersions[3];
                    }
                }

                Reader.Close();
                Reader.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return dbVersion;
        }

        /// <summary>
        /// Restores over a database that RestoreSQLBackup found to exist. The session moves to
        /// master, the database is created if it is absent, SMO supplies the server's default data
        /// and log folders, and the database is made single-user, restored with REPLACE and made
        /// multi-user again. The backup's logical file names must be databaseName and databaseName
        /// + "_log", or the MOVE clauses make the RESTORE fail. The method either returns true or
        /// logs and rethrows.
        /// </summary>
        private static bool AlterRestoreSqlData(ERestoreSet restoreSet, string databaseName, string path)
        {
            bool restoreStatus = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            try
            {
                using (con = new SqlConnection(restoreSet.Destination.ConnectionString))
                {
                    con.Open();
                    //-- START MASTER DATA BASE 
                    string dataPath = string.Empty;
                    string logPath = string.Empty;
                    string walsh = databaseName;
                    string bakpath = path;

                    // Switches this session to master so that it is not using the target database,
                    // which must be free of every session before it can be set to single-user and
                    // restored.
                    string sqlCmd_4 = "USE master";
                    cmd = new SqlCommand();
                    cmd.CommandText = sqlCmd_4;
                    ExecuteCommand(con, cmd);

                    int intIfDBExists = 0;
                    // COUNT(*) is 0 when no database has this name and 1 when one does.
                    string qCheckDBExists = "SET NOCOUNT OFF; SELECT COUNT(*) FROM master.dbo.sysdatabases where name=@name";
                    using (cmd = new SqlCommand(qCheckDBExists, con))
                    {
                        cmd.Parameters.AddWithValue("@name", walsh);
                        intIfDBExists = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    //--Create database 
                    if (intIfDBExists == 0)
                    {
                        // The database is created first so that the ALTER DATABASE below has a
                        // target, since ALTER fails on a database that does not exist.
                        string q = "CREATE DATABASE " + QuoteName(walsh);
                        using (cmd = new SqlCommand())
                        {
                            cmd.CommandText = q;
                            ExecuteCommand(con, cmd);
                        }
                    }


                    //GET SQL DATA BASE DIRECTORY
                    using (var sqlCon = new Microsoft.Data.SqlClient.SqlConnection(restoreSet.Destination.ConnectionString))
                    {
                        // SMO's ServerConnection takes a Microsoft.Data.SqlClient connection, so a
                        // second connection is built from the same connection string only to read
                        // the server settings.
                        ServerConnection connection = new ServerConnection(sqlCon);
                        Server server = new Server(connection);
                        //Default database data(MDF) directory
                        dataPath = string.IsNullOrEmpty(server.Settings.DefaultFile)
                        ? server.MasterDBPath
                        : server.Settings.DefaultFile;

                        //Default database log(LDF) directory
                        logPath = string.IsNullOrEmpty(server.Settings.DefaultLog)
                            ? server.MasterDBLogPath
                            : server.Settings.DefaultLog;
                    }

                    //-- BEGIN ALTER RESTORE

                    string alterDatabaseSingleUser = "ALTER DATABASE {0} SET Single_User WITH Rollback Immediate";
                    // ROLLBACK IMMEDIATE rolls back the open transactions of other sessions and
                    // disconnects them, which gives the RESTORE the exclusive access it needs.
                    alterDatabaseSingleUser = string.Format(alterDatabaseSingleUser, QuoteName(walsh));
                    cmd = new SqlCommand();
                    cmd.CommandText = alterDatabaseSingleUser;
                    ExecuteCommand(con, cmd);

                    // For databaseName "Sales" and data folder D:\Data this builds: RESTORE
                    // Database [Sales] FROM DISK = N'<path>' WITH FILE = 1, MOVE N'Sales' TO
                    // N'D:\Data\Sales_db.mdf', MOVE N'Sales_log' TO N'<logPath>\Sales_db_log.LDF',
                    // NOUNLOAD, REPLACE. FILE = 1 takes the first backup set in the file, and
                    // REPLACE lets it overwrite the existing database.
                    string sqlCmd_5 = "RESTORE Database " + QuoteName(walsh) + " FROM DISK = N'" + QuoteLiteral(bakpath) + "' WITH" +
                                      "  FILE = 1 " +
                                      ",MOVE N'" + QuoteLiteral(walsh) + "' TO N'" + QuoteLiteral(dataPath + "\\" + walsh + "_db.mdf") + "' " +
                                      ",MOVE N'" + QuoteLiteral(walsh + "_log") + "' TO N'" + QuoteLiteral(logPath + "\\" + walsh + "_db_log.LDF") + "' " +
                                      ",NOUNLOAD" +
                                      ",  REPLACE ";
                    cmd = new SqlCommand();
                    cmd.CommandText = sqlCmd_5;
                    ExecuteCommand(con, cmd);
                    // Runs only after the RESTORE succeeds and opens the database to normal
                    // connections again.
                    string alterDatabaseMultiUser = "ALTER DATABASE {0} SET Multi_User";
                    alterDatabaseMultiUser = string.Format(alterDatabaseMultiUser, QuoteName(walsh));
                    cmd = new SqlCommand();
                    cmd.CommandText = alterDatabaseMultiUser;
                    ExecuteCommand(con, cmd);
                    restoreStatus = true;

                }

            }
            catch (Exception ex)
            {
                // The exception is rethrown, so this method never returns false: it returns true
                // or throws.
                restoreStatus = false;
                LogHelper.WriteLog(ex);
                throw ex;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores a database that does not yet exist on the destination. There are no MOVE
        /// clauses, so SQL Server puts the files at the paths recorded in the backup. For "Sales"
        /// and C:\b\Sales.bak the command is: Restore DATABASE [Sales] FROM DISK ='C:\b\Sales.bak'
        /// WITH REPLACE;. The method returns true or throws.
        /// </summary>
        private static bool RestoreSqlData(ERestoreSet restoreSet, string databaseName, string path)
        {
            bool restoreStatus = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            try
            {
                con = new SqlConnection(restoreSet.Destination.ConnectionString);
                con.Open();
                string sqlCmd_2 = "Restore DATABASE {0} FROM DISK ='{1}' WITH REPLACE;";
                sqlCmd_2 = string.Format(sqlCmd_2, QuoteName(databaseName), QuoteLiteral(path));
                cmd = new SqlCommand();
                cmd.CommandText = sqlCmd_2;
                ExecuteCommand(con, cmd);
                con.Close();
                restoreStatus = true;
            }

            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }
            return restoreStatus;
        }
        /// <summary>
        /// Binds the command to the open connection, removes the timeout and runs it. The caller
        /// still owns the command and the connection and must dispose both.
        /// </summary>
        private static void ExecuteCommand(SqlConnection con, SqlCommand cmd)
        {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Makes a bracketed identifier: trims the name, doubles each ']' and wraps the result, so
        /// "a]b" becomes "[a]]b]" and null becomes "[]". Because of the trim, spaces at either end
        /// of a name are dropped.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? string.Empty).Trim().Replace("]", "]]") + "]";
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal, so "O'Neil"
        /// becomes "O''Neil" and null becomes an empty string. It does not add the surrounding
        /// quotes.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
        /// <summary>
        /// Returns true when sys.databases on the given server has a row with this name. Any error,
        /// such as a bad connection string or a server that cannot be reached, is logged and gives
        /// false, so a caller cannot tell an absent database from a failed check.
        /// </summary>
        public static bool IsDatabaseExists(string connectionString, string databaseName)
        {
            string sqlCmd;
            bool dataBaseExists = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader Reader = null;
            try
            {
                //get data base of given
                con = new SqlConnection(connectionString);
                con.Open();
                sqlCmd = "select * from sys.databases d where name = @name;";
                cmd = new SqlCommand(sqlCmd, con);
                cmd.Parameters.AddWithValue("@name", databaseName);
                Reader = cmd.ExecuteReader();
                if (Reader != null)
                {
                    if (Reader.HasRows)
                    {
                        if (Reader.Read())
                        {
                            dataBaseExists = true;
                        }
                        else {
                            dataBaseExists = false;
                        }
                    }
                    else
                    {
                        dataBaseExists = false;
                    }
                }
                else {
                    dataBaseExists = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            finally
            {
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }
            return dataBaseExists;
        }
        /// <summary>
        /// Backs up each database in backupSet.Source.SQLDataBases into its own folder, archives
        /// that folder and records the result in queueDetail.Files. The return value counts
        /// databases archived successfully, not files. CurrentDateTime is fixed once at the start,
        /// so every folder from one run shares the same timestamp.
        /// </summary>
        public static int SqlBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, out DateTime CurrentDateTime)
        {
            SqlConnection con = null;
            #region local variables
            string destPath = string.Empty;
            int successFileCount = 0;
            int failFileCount = 0;
            #endregion

            long actualDataSize = 0;
            long compressedDatasize = 0;
            CurrentDateTime = DateTime.Now;
            try
            {
                // The file list is replaced here. BusyBackup does not reset it and adds to
                // whatever list the caller supplies.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFile = null;
                string tempFolderPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                if (!Directory.Exists(tempFolderPath))
                {
                    var dir = Directory.CreateDirectory(tempFolderPath);
                }

                var splitChars = new char[] { ',', '.', '!', '?', ';', ':' };
                // "Sales;;HR.Stock" gives "Sales", "HR" and "Stock": empty entries are dropped,
                // and '.' is one of the separators, so a database name containing any of these
                // characters cannot be listed. Entries are not trimmed.
                var dataBaseNames = backupSet.Source.SQLDataBases.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                foreach (var dataBaseName in dataBaseNames)
                {
                    #region taking backup and authenticating shared drive
                    // The previous database's connection is closed before a new one is opened, so
                    // only one is open at a time, and the finally block closes the last one.
                    if (con != null)
                    {
                        con.Close();
                        con.Dispose();
                    }
                    con = new SqlConnection(backupSet.Source.ConnectionString);
                    con.Open();
                    // The folder is TempFolderPath\<name>-<timestamp to the millisecond>, for
                    // example ...\Sales-<timestamp> for "Sales".
                    destPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath + @"\" + dataBaseName + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                    if (!Directory.Exists(destPath))
                    {
                        var dir = Directory.CreateDirectory(destPath);
                    }

                    // For "Sales" this runs BACKUP DATABASE [Sales] TO DISK
                    // ='<destPath>\Sales.bak'. With IncrementalBackup set, " WITH DIFFERENTIAL;"
                    // is added, and SQL Server raises an error unless the database already has a
                    // full backup. That error lands in the SqlException handler.
                    string backQuery = string.Format("BACKUP DATABASE {0} TO DISK ='{1}\\{2}.bak'", QuoteName(dataBaseName), QuoteLiteral(destPath), QuoteLiteral(dataBaseName));
                    if (backupSet.Source.IncrementalBackup)
                    {
                        backQuery = backQuery + " WITH DIFFERENTIAL;";
                    }

                    var cmd = new SqlCommand()
                    {
                        Connection = con,
                        CommandTimeout = 0,
                        CommandType = CommandType.Text,
                        CommandText = backQuery
                    };
                    cmd.ExecuteNonQuery();
                    System.Threading.Thread.Sleep(1000);
                    DirectoryInfo dirInfo = new DirectoryInfo(destPath);


                    // Adds the size of every file in this database's folder, subfolders included,
                    // to the run's raw total.
                    actualDataSize += dirInfo.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);

                    #endregion
                    #region compress the backup files 
                    var archivePath = string.Empty;
                    bool archiveStatus = false;
                    // The settings are reloaded for each database. FTP, Email and Google pass true
                    // with their own file-size setting; Shared and every other type pass false and
                    // 0.
                    var settings = new Zalviria.BAR.Services.BAL.Settings().Load();
                    if (backupSet.Destination.DestinationType == BackupDestination.FTP)
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.FtpFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.Email)
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.Google)
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.Shared)
                    {
                        // For a shared drive the archive is built only after
                        // NetworkHelper.Authenticate returns true. Otherwise archiveStatus stays
                        // false and the database is recorded as a failure.
                        if (NetworkHelper.Authenticate(backupSet.Destination.SharedDriveServer, backupSet.Destination.SharedDriveUsername, backupSet.Destination.SharedDrivePassword))
                        {
                            archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, false, 0, backupSet.Extension, out archivePath, backupFileInfo);
                        }
                    }
                    else
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, false, 0, backupSet.Extension, out archivePath, backupFileInfo);
                    }

                    if (archiveStatus)
                    {
                        // Matches every file in the top level of TempFolderPath whose name starts
                        // with the archive's base name, so "<temp>\Sales-ts.zip" gives the pattern
                        // "Sales-ts*". The backup folder of the same name is not matched because
                        // GetFiles returns files only. Each match becomes its own queue entry.
                        var files = Directory.GetFiles(Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath, Path.GetFileNameWithoutExtension(archivePath) + "*");
                        compressedDatasize += files.Sum(f => new FileInfo(f).Length);
                        foreach (var file in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.BARFilePath = file;
                            queueDetailFile.FileName = dataBaseName;
                            queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(dataBaseName, file));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                        // Counted once per database, however many files matched.
                        successFileCount++;
                    }
                    else
                    {
                        // A failure entry has no BARFilePath and an empty path in
                        // TempDestBarFiles. Its Error is whatever backupFileInfo.Error holds at
                        // this point.
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.FileName = dataBaseName;
                        queueDetailFile.BARFileName = Path.GetFileName(archivePath);
                        queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(dataBaseName, ""));
                        queueDetailFile.Error = backupFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                        failFileCount++;
                    }
                    System.Threading.Thread.Sleep(1000);
                    #endregion

                }
                // The size totals are written only when the loop finishes. After an exception they
                // keep their earlier values.
                backupFileInfo.CompressedDataSize = compressedDatasize;
                backupFileInfo.ActualDataSize = actualDataSize;
                // Zero successes means Failed, and any failure beside a success means Partial.
                // Passed needs at least one success and no failures.
                if (successFileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                }
                else if (failFileCount != 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Partial;
                }
                else if (successFileCount > failFileCount && failFileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                }

            }
            catch (SqlException ex)
            {
                // The status becomes Failed even if earlier databases succeeded. Their queue
                // entries stay and the return value still counts them. Only the folder of the
                // current database is deleted.
                queueDetail.Status = (byte)QueueStatus.Failed;

                #region delete the temp directory
                if (!string.IsNullOrEmpty(destPath) && Directory.Exists(destPath))
                {
                    Directory.Delete(destPath, true);
                }
                #endregion
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            catch (Exception ex)
            {
                // Other errors set the same status and message but leave the current folder on
                // disk.
                queueDetail.Status = (byte)QueueStatus.Failed;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }
            return successFileCount;

        }
        /// <summary>
        /// Backs up the databases of each company code in backupSet.Source.CompanyCodes. Each code
        /// gets one folder holding all its matching databases and a DISK1.CS info file, and each
        /// folder is archived and recorded like SqlBackup does. The return value counts company
        /// codes archived successfully. queueDetail.Files must already be a list.
        /// </summary>
        public static int BusyBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, out DateTime CurrentDateTime)
        {
            SqlConnection con = null;
            #region local variables
            string destPath = string.Empty;
            int successFileCount = 0;
            int failFileCount = 0;
            #endregion
            CurrentDateTime = DateTime.Now;
            long actualDataSize = 0;
            long compressedDataSize = 0;
            try
            {
                EQueueDetailFiles queueDetailFile = null;
                string tempFolderPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                if (!Directory.Exists(tempFolderPath))
                {
                    var dir = Directory.CreateDirectory(tempFolderPath);
                }
                var splitChars = new char[] { ',', '.', '!', '?', ';', ':' };
            
                // The codes use SqlBackup's separators. The names are split only on ';' and are
                // matched to the codes by position.
                var compCodes = backupSet.Source.CompanyCodes.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                var compNames = backupSet.Source.CompanyNames.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                #region take backup of data
                // The source connection string must hold bare values in the form
                // "server;user;password", because each segment is placed whole into the template.
                // "S;u;p" becomes " Data Source = S ; User Id=u; Password=p". With fewer than
                // three segments, indexing throws and the general handler marks the run Failed.
                var strArr = backupSet.Source.ConnectionString.Split(';');
                var strMasterConnection = " Data Source = {0} ; " +
                                          "User Id={1}; Password={2}";
               
                strMasterConnection = string.Format(strMasterConnection, strArr[0], strArr[1], strArr[2]);
                con = new SqlConnection(strMasterConnection);
                con.Open();
                // The version is read once and written into every code's info file.
                var dbVersion = GetSqlVersion(con);
                var i = 0;
                foreach (string comCode in compCodes)
                {
                    destPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath + @"\" + comCode + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                    if (!Directory.Exists(destPath))
                    {
                        var dir = Directory.CreateDirectory(destPath);
                    }
                    // When no database matches, the folder holds only the info file but is still
                    // archived.
                    var dataBases = GetDatabases(comCode, con);
                    foreach (var dataBase in dataBases)
                    {
                        // The backup file is named after the database with no extension. WITH INIT
                        // overwrites any backup sets already in that file.
                        var sqlQuery = string.Format("BACKUP DATABASE {0} TO DISK ='{1}\\{2}' WITH INIT", QuoteName(dataBase), QuoteLiteral(destPath), QuoteLiteral(dataBase));
                        var cmd = new SqlCommand()
                        {
                            Connection = con,
                            CommandTimeout = 0,
                            CommandType = CommandType.Text,
                            CommandText = sqlQuery
                        };
                        cmd.ExecuteNonQuery();
                        System.Threading.Thread.Sleep(1000);
                    }
                    DirectoryInfo dirInfo = new DirectoryInfo(destPath);
                    actualDataSize += dirInfo.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    // A code with no name at the same position gets an empty name. The index
                    // advances whether or not the write succeeds.
                    WriteBackupInfo(destPath, dbVersion, comCode, i < compNames.Length ? compNames[i] : string.Empty);
                    i++;
                    System.Threading.Thread.Sleep(1000);
                    #endregion
                    #region compress the backup and authenticating shared drive
                    //now zip it
                    var archivePath = string.Empty;
                    bool archiveStatus = false;
                    var settings = new Zalviria.BAR.Services.BAL.Settings().Load();
                    // There is no Shared branch here. A shared-drive destination falls to the last
                    // case, with no authentication, false and 0.
                    if (backupSet.Destination.DestinationType == BackupDestination.FTP)
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.FtpFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.Email)
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.Google)
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                    }
                    else
                    {
                        archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, false, 0, backupSet.Extension, out archivePath, backupFileInfo);
                    }

                    if (archiveStatus)
                    {
                        var files = Directory.GetFiles(Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath, Path.GetFileNameWithoutExtension(archivePath) + "*");
                        compressedDataSize += files.Sum(f => new FileInfo(f).Length);
                        foreach (var file in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.BARFilePath = file;
                            queueDetailFile.FileName = comCode;
                            queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(comCode, file));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                        successFileCount++;
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.BARFileName = Path.GetFileName(archivePath);
                        queueDetailFile.FileName = comCode;
                        queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(comCode, ""));
                        queueDetailFile.Error = backupFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                        failFileCount++;
                    }
                    System.Threading.Thread.Sleep(1000);
                    #endregion
                }
                backupFileInfo.CompressedDataSize = compressedDataSize;
                backupFileInfo.ActualDataSize = actualDataSize;
                // Zero successes means Failed, and any failure beside a success means Partial.
                // Passed needs at least one success and no failures.
                if (successFileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                }
                else if (failFileCount != 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Partial;
                }
                else if (successFileCount > failFileCount && failFileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                }

            }
            catch (SqlException ex)
            {
                // SQL errors keep the current folder. Other errors, in the next handler, delete
                // it.
                queueDetail.Status = (byte)QueueStatus.Failed;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                #region deleting the temp folder
                if (!string.IsNullOrEmpty(destPath) && Directory.Exists(destPath))
                {
                    Directory.Delete(destPath, true);
                }
                #endregion
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }

            // This is the number of company codes archived, even when an exception has set the
            // status to Failed.
            return successFileCount; ;

        }
        /// <summary>
        /// Drops the database named by the file name of databasePath without its extension, so
        /// "C:\r\Sales.bak" targets [Sales]. It returns true only after a DROP. When
        /// IsDatabaseExists reports false, which also happens when the check fails, nothing is run
        /// and false is returned. DROP errors, such as other sessions still being connected, are
        /// logged and rethrown.
        /// </summary>
        public static bool DeleteExistingDatabase(ERestoreSet restoreSet, string databasePath)
        {

            bool Status = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            try
            {

                string databaseName = Path.GetFileNameWithoutExtension(databasePath);
                var isExists = IsDatabaseExists(restoreSet.Destination.ConnectionString, databaseName);
                if (isExists)
                {
                    con = new SqlConnection(restoreSet.Destination.ConnectionString);
                    con.Open();
                    string sqlCmd_1 = "DROP DATABASE {0};";
                    sqlCmd_1 = string.Format(sqlCmd_1, QuoteName(databaseName));
                    cmd = new SqlCommand();
                    cmd.CommandText = sqlCmd_1;
                    ExecuteCommand(con, cmd);
                    con.Close();
                    Status = true;
                }

            }

            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }
            return Status;
        }
        /// <summary>
        /// Restores one backup file onto the destination server. The database name is the file name
        /// without its extension. A database that does not exist goes to RestoreSqlData; an
        /// existing one goes to AlterRestoreSqlData.
        /// </summary>
        public static bool RestoreSQLBackup(ERestoreSet restoreSets, string restoreFilePath)
        {
            bool restoreStatus = false;
            string databaseName = string.Empty;

            try
            {
                string extension = Path.GetExtension(restoreFilePath);
                // The check is case-sensitive and matches any extension that ends in CS: ".CS" and
                // ".DOCS" match, ".cs" does not, and a path with no extension gives "", which does
                // not match.
                if (extension.EndsWith("CS"))
                {
                    File.Delete(restoreFilePath);
                    return true;

                }

                databaseName = Path.GetFileNameWithoutExtension(restoreFilePath);
                //First check does the given database is exists 
                bool isExistDatabase = IsDatabaseExists(restoreSets.Destination.ConnectionString, databaseName);
                if (!isExistDatabase)
                {
                    restoreStatus = RestoreSqlData(restoreSets, databaseName, restoreFilePath);
                }
                else
                {
                    restoreStatus = AlterRestoreSqlData(restoreSets, databaseName, restoreFilePath);
                }
            }
            catch (Exception ex)
            {
                // The restore helpers log their own errors and rethrow them, so a restore that
                // fails reaches the caller as an exception, as the senders expect.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return restoreStatus;
        }

    }
}
